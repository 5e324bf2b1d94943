/*
 * Reads and writes container applications in op_ctnapply, together with their cost, sale and
 * container item rows, and creates the fee, repair and price-audit rows that follow from them, all
 * through Enterprise Library's Database using the default configured connection. List reads build
 * SQL text from three parts: a WHERE fragment from the caller, a visibility fragment from
 * GetRangDAStr for the current user, and a sort clause. A private Set*Data method then maps each
 * reader row onto a model. Every write opens its own connection and transaction and commits once.
 * On any exception it rolls back and returns a failed DBResult rather than throwing. Status
 * columns advance through separate single-purpose update methods.
 */
using CalbeRo.EntityDA;
using CalbeRo.MvcContainer.Models.MsOpCtnApply;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;

namespace CalbeRo.MvcContainer.DAL.MsOpCtnApply
{
    /// <summary>
    /// Holds no state: every method is static and gets a fresh Database from
    /// DatabaseFactory.CreateDatabase, so no transaction ever spans two methods. A caller that runs
    /// SaveCtnApplyCostItems and then SaveFee gets two independent commits, and the second can fail
    /// after the first has already been stored.
    /// </summary>
    public class MsOpCtnApplyDAL
    {
        /// <summary>
        /// 获取业务通知单列表
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="userid"></param>
        /// <returns></returns>
        public static List<Models.MsOpCtnApply.OpCtnApply> GetDataList(string strCondition, string pricetype, string companyid, string userid, string username, string sort = null)
        {
            // Returns every matching op_ctnapply row visible to the user, newest entry first
            // unless a sort is given. The visibility fragment is merged into strCondition before
            // the query is built. Both refer to the table through alias b, so caller conditions
            // must use b. as well. A user with no authority row gets 1=2 and therefore an empty
            // list. An authority value outside 1 to 4 gives an empty fragment and no restriction.
            string RangeDA = GetRangDAStr(pricetype, userid, username, companyid);
            if (!string.IsNullOrEmpty(RangeDA))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    // The two parts are joined with a plain and, for example strCondition b.OP='a'
                    // with range b.COMPANYID='c1' becomes b.OP='a' and b.COMPANYID='c1'.
                    strCondition = strCondition + " and " + RangeDA;
                }
                else
                {
                    // With no caller condition, the range fragment becomes the whole WHERE text,
                    // so the visibility rule still applies when everything is requested.
                    strCondition = RangeDA;
                }
            }
            StringBuilder strSql = new StringBuilder();
            // The selected column names must match what SetData reads by name. Every column
            // SetData indexes, including the computed ones further down, has to appear here or the
            // reader lookup throws for that row.
            strSql.Append("SELECT [GID],[BSNO],[BSDATE],BSSTATUS,[SALE],[OP],[GOODSNAME],[GOODTYPE],[PORTLOAD],[PORTDISCHARGE]");
            strSql.Append(",[CTNALL],[CTNNUM],[ISOWNERBOOKING],[CUSTOMERNAME],[FACTORYNAME],[FACTORYADDR],[REMARKS]");
            strSql.Append(",[INPUTBY],[INPUTTIME],[ISGOODSNAMESAME],[PREGOODSNAME],[CURGOODSNAME],[PRODUCTGOODSNAME]");
            strSql.Append(",[PH],[DENSITY],[UNNO],[DCLASS],[SDCLASS],[PACKINGGROUP],[ISPOLLUTEOCEAN],[MELTINGPOINT]");
            strSql.Append(",[BOILINGPOINT],[FLASHPOINT],[IMDG],[AUDITSTATUS],[AUDITBY],[AUDITTIME],[AUDITRESULT]");
            strSql.Append(",[AGENTINPUTBY],[CYCLEDAYS],[CHANGERATE],[FULL_CTN_FREE_STORAGE_DAY],[FULL_CTN_OVER_STORAGE_RATE]");
            strSql.Append(",[CLEAR_CTN_FREE_STORAGE_DAY],[CLEAR_CTN_OVER_STORAGE_RATE],[NO_CLEAR_CTN_FREE_STORAGE_DAY]");
            strSql.Append(",[NO_CLEAR_CTN_OVER_STORAGE_RATE],[CTN_PRICE],[CTN_INCOME],[LOAD_FREE_USECTNE_DAY],[LOAD_OVER_USECTNE_RATE]");
            strSql.Append(",[DEST_FREE_USECTNE_DAY],[DEST_OVER_USECTNE_RATE],[COSTAUDITSTATUS],[COSTAUDITBY],[COSTAUDITTIME]");
            strSql.Append(",[COSTAUDITRESULT],[COMPANYID],PLANCTNDATE");
            strSql.Append(",[SLOAD_FREE_USECTNE_DAY],[SLOAD_OVER_USECTNE_RATE],[SDEST_FREE_USECTNE_DAY],[SDEST_OVER_USECTNE_RATE]");
            strSql.Append(",[MNGAUDITRESULT],[AGENTNAME]");
            // Each of these correlated subqueries turns a user GID stored on the row into that
            // user's ShowName. A GID with no user row yields NULL, which SetData maps to an empty
            // string through Convert.ToString.
            strSql.Append(",(select ShowName from [user] where GID=b.INPUTBY) as INPUTBYREF");
            strSql.Append(",(select ShowName from [user] where GID=b.AUDITBY) as AUDITBYREF");
            strSql.Append(",(select ShowName from [user] where GID=b.COSTAUDITBY) as COSTAUDITBYREF");
            // USDCOST sums only cost items in USD; RMBCOST sums every other currency after
            // multiplying by that item's own EXCHANGERATE. Items of 100 USD and 700 in another
            // currency at rate 1 give USDCOST 100 and RMBCOST 700. With no cost items both sums
            // are NULL.
            strSql.Append(",(select SUM(case CURRENCY when 'USD' THEN AMOUNT ELSE 0 END) from [op_ctnapplycostitems] where LINKGID=b.GID) as USDCOST");
            strSql.Append(",(select SUM(case when CURRENCY<>'USD' THEN AMOUNT*EXCHANGERATE ELSE 0 END) from [op_ctnapplycostitems] where LINKGID=b.GID) as RMBCOST");
            // CTNNUMS counts the container items whose AUDITSTATUS equals the literal that
            // UpOpCtnApplyCtnItems writes, so it rises by one for each item of this application
            // that method marks.
            strSql.Append(",(select count(*) from op_ctnapplyctnitems where AUDITSTATUS='生成业务卡' AND LINKGID=b.GID) as CTNNUMS");

            strSql.Append(",[MNGAUDITSTATUS],[MNGAUDITBY],[MNGAUDITTIME],(select ShowName from [user] where GID=b.MNGAUDITBY) as MNGAUDITBYREF");
            // The alias b is what GetRangDAStr's fragments and the correlated subqueries above
            // refer to; renaming it breaks both.
            strSql.Append(" from op_ctnapply b ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // Getsortstring turns the caller's sort key into ORDER BY text. An empty result falls
            // back to INPUTTIME DESC, so the most recently entered applications come first.
            string sortSql = Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortSql))
            {
                strSql.Append(" order by " + sortSql);
            }
            else
            {
                strSql.Append(" order by INPUTTIME DESC ");
            }

            // SetData runs the text as a plain command with no parameters, so everything in
            // strCondition and the range fragment is already literal SQL at this point.
            return SetData(strSql);
        }

        /// <summary>
        /// Builds the same query text as GetDataList, with the same visibility merge and ordering,
        /// but returns the SQL instead of running it. Its select has no CTNNUMS column, so the text
        /// differs from GetDataList's query and carries no count of marked container items.
        /// </summary>
        public static string GetDataListStr(string strCondition, string pricetype, string companyid, string userid, string username, string sort = null)
        {
            string RangeDA = GetRangDAStr(pricetype, userid, username, companyid);
            if (!string.IsNullOrEmpty(RangeDA))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + RangeDA;
                }
                else
                {
                    strCondition = RangeDA;
                }
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT [GID],[BSNO],[BSDATE],BSSTATUS,[SALE],[OP],[GOODSNAME],[GOODTYPE],[PORTLOAD],[PORTDISCHARGE]");
            strSql.Append(",[CTNALL],[CTNNUM],[ISOWNERBOOKING],[CUSTOMERNAME],[FACTORYNAME],[FACTORYADDR],[REMARKS]");
            strSql.Append(",[INPUTBY],[INPUTTIME],[ISGOODSNAMESAME],[PREGOODSNAME],[CURGOODSNAME],[PRODUCTGOODSNAME]");
            strSql.Append(",[PH],[DENSITY],[UNNO],[DCLASS],[SDCLASS],[PACKINGGROUP],[ISPOLLUTEOCEAN],[MELTINGPOINT]");
            strSql.Append(",[BOILINGPOINT],[FLASHPOINT],[IMDG],[AUDITSTATUS],[AUDITBY],[AUDITTIME],[AUDITRESULT]");
            strSql.Append(",[AGENTINPUTBY],[CYCLEDAYS],[CHANGERATE],[FULL_CTN_FREE_STORAGE_DAY],[FULL_CTN_OVER_STORAGE_RATE]");
            strSql.Append(",[CLEAR_CTN_FREE_STORAGE_DAY],[CLEAR_CTN_OVER_STORAGE_RATE],[NO_CLEAR_CTN_FREE_STORAGE_DAY]");
            strSql.Append(",[NO_CLEAR_CTN_OVER_STORAGE_RATE],[CTN_PRICE],[CTN_INCOME],[LOAD_FREE_USECTNE_DAY],[LOAD_OVER_USECTNE_RATE]");
            strSql.Append(",[DEST_FREE_USECTNE_DAY],[DEST_OVER_USECTNE_RATE],[COSTAUDITSTATUS],[COSTAUDITBY],[COSTAUDITTIME]");
            strSql.Append(",[COSTAUDITRESULT],[COMPANYID],PLANCTNDATE");
            strSql.Append(",[SLOAD_FREE_USECTNE_DAY],[SLOAD_OVER_USECTNE_RATE],[SDEST_FREE_USECTNE_DAY],[SDEST_OVER_USECTNE_RATE]");
            strSql.Append(",[MNGAUDITRESULT],[AGENTNAME]");
            strSql.Append(",(select ShowName from [user] where GID=b.INPUTBY) as INPUTBYREF");
            strSql.Append(",(select ShowName from [user] where GID=b.AUDITBY) as AUDITBYREF");
            strSql.Append(",(select ShowName from [user] where GID=b.COSTAUDITBY) as COSTAUDITBYREF");
            strSql.Append(",(select SUM(case CURRENCY when 'USD' THEN AMOUNT ELSE 0 END) from [op_ctnapplycostitems] where LINKGID=b.GID) as USDCOST");
            strSql.Append(",(select SUM(case when CURRENCY<>'USD' THEN AMOUNT*EXCHANGERATE ELSE 0 END) from [op_ctnapplycostitems] where LINKGID=b.GID) as RMBCOST");

            strSql.Append(",[MNGAUDITSTATUS],[MNGAUDITBY],[MNGAUDITTIME],(select ShowName from [user] where GID=b.MNGAUDITBY) as MNGAUDITBYREF");
            strSql.Append(" from op_ctnapply b ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            string sortSql = Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortSql))
            {
                strSql.Append(" order by " + sortSql);
            }
            else
            {
                strSql.Append(" order by INPUTTIME DESC ");
            }

            return strSql.ToString();
        }

        /// <summary>
        /// 获取业务通知单明细
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static OpCtnApply GetData(string condition, string pricetype, string companyid, string userid, string username)
        {
            // Reads through GetDataList, so the visibility rule and the INPUTTIME DESC order both
            // apply. When several rows match, the most recently entered one is returned.
            OpCtnApply data = null;
            List<OpCtnApply> dataList = MsOpCtnApplyDAL.GetDataList(condition, pricetype, companyid, userid, username);
            if (dataList.Count > 0)
                data = dataList[0];
            // Never returns null. A miss, including a row the user is not allowed to see, gives a
            // blank OpCtnApply stamped only with the caller's companyid.
            if (data == null)
            {
                data = new OpCtnApply();
                data.COMPANYID = companyid;
            }
            return data;
        }
        /// <summary>
        /// Loads one application without the visibility rule and without an ORDER BY, so if several
        /// rows match, the database decides which comes first. Here CTNNUMS counts op_ctnbscard
        /// rows whose applyno equals the application's BSNO, not marked container items. A miss
        /// returns a blank OpCtnApply with no COMPANYID set.
        /// </summary>
        public static OpCtnApply GetData(string condition, string userid)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT [GID],[BSNO],[BSDATE],BSSTATUS,[SALE],[OP],[GOODSNAME],[GOODTYPE],[PORTLOAD],[PORTDISCHARGE]");
            strSql.Append(",[CTNALL],[CTNNUM],[ISOWNERBOOKING],[CUSTOMERNAME],[FACTORYNAME],[FACTORYADDR],[REMARKS]");
            strSql.Append(",[INPUTBY],[INPUTTIME],[ISGOODSNAMESAME],[PREGOODSNAME],[CURGOODSNAME],[PRODUCTGOODSNAME]");
            strSql.Append(",[PH],[DENSITY],[UNNO],[DCLASS],[SDCLASS],[PACKINGGROUP],[ISPOLLUTEOCEAN],[MELTINGPOINT]");
            strSql.Append(",[BOILINGPOINT],[FLASHPOINT],[IMDG],[AUDITSTATUS],[AUDITBY],[AUDITTIME],[AUDITRESULT]");
            strSql.Append(",[AGENTINPUTBY],[CYCLEDAYS],[CHANGERATE],[FULL_CTN_FREE_STORAGE_DAY],[FULL_CTN_OVER_STORAGE_RATE]");
            strSql.Append(",[CLEAR_CTN_FREE_STORAGE_DAY],[CLEAR_CTN_OVER_STORAGE_RATE],[NO_CLEAR_CTN_FREE_STORAGE_DAY]");
            strSql.Append(",[NO_CLEAR_CTN_OVER_STORAGE_RATE],[CTN_PRICE],[CTN_INCOME],[LOAD_FREE_USECTNE_DAY],[LOAD_OVER_USECTNE_RATE]");
            strSql.Append(",[DEST_FREE_USECTNE_DAY],[DEST_OVER_USECTNE_RATE],[COSTAUDITSTATUS],[COSTAUDITBY],[COSTAUDITTIME]");
            strSql.Append(",[COSTAUDITRESULT],[COMPANYID],PLANCTNDATE");
            strSql.Append(",[SLOAD_FREE_USECTNE_DAY],[SLOAD_OVER_USECTNE_RATE],[SDEST_FREE_USECTNE_DAY],[SDEST_OVER_USECTNE_RATE]");
            strSql.Append(",[MNGAUDITRESULT],[AGENTNAME]");
            strSql.Append(",(select ShowName from [user] where GID=b.INPUTBY) as INPUTBYREF");
            strSql.Append(",(select ShowName from [user] where GID=b.AUDITBY) as AUDITBYREF");
            strSql.Append(",(select ShowName from [user] where GID=b.COSTAUDITBY) as COSTAUDITBYREF");
            strSql.Append(",(select SUM(case CURRENCY when 'USD' THEN AMOUNT ELSE 0 END) from [op_ctnapplycostitems] where LINKGID=b.GID) as USDCOST");
            strSql.Append(",(select SUM(case when CURRENCY<>'USD' THEN AMOUNT*EXCHANGERATE ELSE 0 END) from [op_ctnapplycostitems] where LINKGID=b.GID) as RMBCOST");
            strSql.Append(",(select count(*) from op_ctnbscard where applyno=b.bsno) as CTNNUMS");

            strSql.Append(",[MNGAUDITSTATUS],[MNGAUDITBY],[MNGAUDITTIME],(select ShowName from [user] where GID=b.MNGAUDITBY) as MNGAUDITBYREF");
            strSql.Append(" from op_ctnapply b ");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" where " + condition);
            }

            List<OpCtnApply> dataList = SetData(strSql);
            if (dataList.Count > 0) return dataList[0]; else return new OpCtnApply();
        }

        /// <summary>
        /// 获取数据集
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<OpCtnApply> SetData(StringBuilder strSql)
        {
            // Maps each reader row onto an OpCtnApply and computes the derived cost totals. BSDATE
            // and PLANCTNDATE become yyyy-MM-dd strings; input and audit times become yyyy-MM-dd
            // HH:mm:ss strings. Nullable numeric, boolean and date columns are checked against
            // DBNull and otherwise left at the model's defaults. Text columns go through
            // Convert.ToString, which yields an empty string for DBNull.
            List<OpCtnApply> dataList = new List<OpCtnApply>();
            // Resolves the default configured database, the same way every other method in this
            // class does.
            Database db = DatabaseFactory.CreateDatabase();

            // The using block disposes the reader even if mapping a row throws; the explicit Close
            // further down is reached only on the normal path.
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    OpCtnApply data = new OpCtnApply();
                    data.GID = Convert.ToString(dr["GID"]);
                    data.BSNO = Convert.ToString(dr["BSNO"]);
                    data.BSDATE = Convert.ToDateTime(dr["BSDATE"]).ToString("yyyy-MM-dd");
                    // The USD rate is looked up for the application's own BSDATE, one extra
                    // database call per row. It is used only by the cost total below. GetUsdExrate
                    // first tries a dated rate and then falls back to the default USD rate.
                    decimal usdrate = GetUsdExrate(data.BSDATE, "USD");
                    data.BSSTATUS = Convert.ToString(dr["BSSTATUS"]);
                    data.SALE = Convert.ToString(dr["SALE"]);
                    data.OP = Convert.ToString(dr["OP"]);
                    data.GOODSNAME = Convert.ToString(dr["GOODSNAME"]);
                    data.GOODTYPE = Convert.ToString(dr["GOODTYPE"]);
                    data.PORTLOAD = Convert.ToString(dr["PORTLOAD"]);
                    data.PORTDISCHARGE = Convert.ToString(dr["PORTDISCHARGE"]);
                    data.CTNALL = Convert.ToString(dr["CTNALL"]);
                    // CTNNUM is read as a 16-bit integer and later divides the total cost in the
                    // per-container income.
                    if (dr["CTNNUM"] != DBNull.Value) data.CTNNUM = Convert.ToInt16(dr["CTNNUM"]);
                    if (dr["ISOWNERBOOKING"] != DBNull.Value) data.ISOWNERBOOKING = Convert.ToBoolean(dr["ISOWNERBOOKING"]);
                    data.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    data.FACTORYNAME = Convert.ToString(dr["FACTORYNAME"]);
                    data.FACTORYADDR = Convert.ToString(dr["FACTORYADDR"]);
                    data.REMARKS = Convert.ToString(dr["REMARKS"]);
                    data.INPUTBY = Convert.ToString(dr["INPUTBY"]);
                    data.INPUTBYREF = Convert.ToString(dr["INPUTBYREF"]);
                    // CTNNUMS is kept as text; its meaning depends on which query produced the
                    // row, marked container items for GetDataList and op_ctnbscard rows for the
                    // two-argument GetData.
                    data.CTNNUMS = Convert.ToString(dr["CTNNUMS"]);
                    if (dr["INPUTTIME"] != DBNull.Value) data.INPUTTIME = Convert.ToDateTime(dr["INPUTTIME"]).ToString("yyyy-MM-dd HH:mm:ss");
                    if (dr["PLANCTNDATE"] != DBNull.Value) data.PLANCTNDATE = Convert.ToDateTime(dr["PLANCTNDATE"]).ToString("yyyy-MM-dd");
                    if (dr["ISGOODSNAMESAME"] != DBNull.Value) data.ISGOODSNAMESAME = Convert.ToBoolean(dr["ISGOODSNAMESAME"]);
                    data.PREGOODSNAME = Convert.ToString(dr["PREGOODSNAME"]);
                    data.CURGOODSNAME = Convert.ToString(dr["CURGOODSNAME"]);
                    data.PRODUCTGOODSNAME = Convert.ToString(dr["PRODUCTGOODSNAME"]);
                    data.PH = Convert.ToString(dr["PH"]);
                    data.DENSITY = Convert.ToString(dr["DENSITY"]);
                    data.UNNO = Convert.ToString(dr["UNNO"]);
                    data.DCLASS = Convert.ToString(dr["DCLASS"]);
                    data.SDCLASS = Convert.ToString(dr["SDCLASS"]);
                    data.PACKINGGROUP = Convert.ToString(dr["PACKINGGROUP"]);
                    if (dr["ISPOLLUTEOCEAN"] != DBNull.Value) data.ISPOLLUTEOCEAN = Convert.ToBoolean(dr["ISPOLLUTEOCEAN"]);
                    data.MELTINGPOINT = Convert.ToString(dr["MELTINGPOINT"]);
                    data.BOILINGPOINT = Convert.ToString(dr["BOILINGPOINT"]);
                    data.FLASHPOINT = Convert.ToString(dr["FLASHPOINT"]);
                    data.IMDG = Convert.ToString(dr["IMDG"]);
                    data.AUDITSTATUS = Convert.ToString(dr["AUDITSTATUS"]);
                    data.AUDITBY = Convert.ToString(dr["AUDITBY"]);
                    data.AUDITBYREF = Convert.ToString(dr["AUDITBYREF"]);
                    if (dr["AUDITTIME"] != DBNull.Value) data.AUDITTIME= Convert.ToDateTime(dr["AUDITTIME"]).ToString("yyyy-MM-dd HH:mm:ss");
                    data.AUDITRESULT = Convert.ToString(dr["AUDITRESULT"]);
                    data.AGENTINPUTBY = Convert.ToString(dr["AGENTINPUTBY"]);
                    if (dr["CYCLEDAYS"] != DBNull.Value) data.CYCLEDAYS = Convert.ToDecimal(dr["CYCLEDAYS"]);
                    if (dr["CHANGERATE"] != DBNull.Value) data.CHANGERATE = Convert.ToDecimal(dr["CHANGERATE"]);
                    if (dr["FULL_CTN_FREE_STORAGE_DAY"] != DBNull.Value) data.FULL_CTN_FREE_STORAGE_DAY = Convert.ToDecimal(dr["FULL_CTN_FREE_STORAGE_DAY"]);
                    if (dr["FULL_CTN_OVER_STORAGE_RATE"] != DBNull.Value) data.FULL_CTN_OVER_STORAGE_RATE = Convert.ToDecimal(dr["FULL_CTN_OVER_STORAGE_RATE"]);
                    if (dr["CLEAR_CTN_FREE_STORAGE_DAY"] != DBNull.Value) data.CLEAR_CTN_FREE_STORAGE_DAY = Convert.ToDecimal(dr["CLEAR_CTN_FREE_STORAGE_DAY"]);
                    if (dr["CLEAR_CTN_OVER_STORAGE_RATE"] != DBNull.Value) data.CLEAR_CTN_OVER_STORAGE_RATE = Convert.ToDecimal(dr["CLEAR_CTN_OVER_STORAGE_RATE"]);
                    if (dr["NO_CLEAR_CTN_FREE_STORAGE_DAY"] != DBNull.Value) data.NO_CLEAR_CTN_FREE_STORAGE_DAY = Convert.ToDecimal(dr["NO_CLEAR_CTN_FREE_STORAGE_DAY"]);
                    if (dr["NO_CLEAR_CTN_OVER_STORAGE_RATE"] != DBNull.Value) data.NO_CLEAR_CTN_OVER_STORAGE_RATE = Convert.ToDecimal(dr["NO_CLEAR_CTN_OVER_STORAGE_RATE"]);
                    if (dr["CTN_PRICE"] != DBNull.Value) data.CTN_PRICE = Convert.ToDecimal(dr["CTN_PRICE"]);
                    if (dr["LOAD_FREE_USECTNE_DAY"] != DBNull.Value) data.LOAD_FREE_USECTNE_DAY = Convert.ToDecimal(dr["LOAD_FREE_USECTNE_DAY"]);
                    if (dr["LOAD_OVER_USECTNE_RATE"] != DBNull.Value) data.LOAD_OVER_USECTNE_RATE = Convert.ToDecimal(dr["LOAD_OVER_USECTNE_RATE"]);
                    if (dr["DEST_FREE_USECTNE_DAY"] != DBNull.Value) data.DEST_FREE_USECTNE_DAY = Convert.ToDecimal(dr["DEST_FREE_USECTNE_DAY"]);
                    if (dr["DEST_OVER_USECTNE_RATE"] != DBNull.Value) data.DEST_OVER_USECTNE_RATE = Convert.ToDecimal(dr["DEST_OVER_USECTNE_RATE"]);
                    if (dr["SLOAD_FREE_USECTNE_DAY"] != DBNull.Value) data.SLOAD_FREE_USECTNE_DAY = Convert.ToDecimal(dr["SLOAD_FREE_USECTNE_DAY"]);
                    if (dr["SLOAD_OVER_USECTNE_RATE"] != DBNull.Value) data.SLOAD_OVER_USECTNE_RATE = Convert.ToDecimal(dr["SLOAD_OVER_USECTNE_RATE"]);
                    if (dr["SDEST_FREE_USECTNE_DAY"] != DBNull.Value) data.SDEST_FREE_USECTNE_DAY = Convert.ToDecimal(dr["SDEST_FREE_USECTNE_DAY"]);
                    if (dr["SDEST_OVER_USECTNE_RATE"] != DBNull.Value) data.SDEST_OVER_USECTNE_RATE = Convert.ToDecimal(dr["SDEST_OVER_USECTNE_RATE"]);

                    data.COSTAUDITSTATUS = Convert.ToString(dr["COSTAUDITSTATUS"]);
                    data.COSTAUDITBY = Convert.ToString(dr["COSTAUDITBY"]);
                    data.COSTAUDITBYREF = Convert.ToString(dr["COSTAUDITBYREF"]);
                    if (dr["COSTAUDITTIME"] != DBNull.Value) data.COSTAUDITTIME = Convert.ToDateTime(dr["COSTAUDITTIME"]).ToString("yyyy-MM-dd HH:mm:ss");
                    data.COSTAUDITRESULT = Convert.ToString(dr["COSTAUDITRESULT"]);
                    // NULL sums, which mean the application has no cost items, leave COSTUSD and
                    // COSTRMB at their model defaults.
                    if (dr["USDCOST"] != DBNull.Value) data.COSTUSD = Convert.ToDecimal(dr["USDCOST"]);
                    if (dr["RMBCOST"] != DBNull.Value) data.COSTRMB = Convert.ToDecimal(dr["RMBCOST"]);
                    // Division binds before addition, so only the non-USD part is converted.
                    // COSTUSD 100, COSTRMB 700 and usdrate 7 give 100 + 700 / 7 = 200, rounded to
                    // two decimals.
                    data.COSTTTL = Math.Round(data.COSTUSD + data.COSTRMB / usdrate, 2);
                    // Both guards keep the next line from dividing by zero. CTN_PRICE 500, COSTTTL
                    // 200, CTNNUM 2 and CYCLEDAYS 10 give (500 - 200 / 2) / 10 = 40. When either
                    // guard fails, CTN_INCOME is not set here. The CTN_INCOME column in the select
                    // is never read into the model.
                    if (data.CYCLEDAYS != 0 && data.CTNNUM != 0)
                        data.CTN_INCOME = Math.Round((data.CTN_PRICE - data.COSTTTL / data.CTNNUM) / data.CYCLEDAYS, 2);

                    data.MNGAUDITSTATUS = Convert.ToString(dr["MNGAUDITSTATUS"]);
                    data.MNGAUDITBY = Convert.ToString(dr["MNGAUDITBY"]);
                    data.MNGAUDITBYREF = Convert.ToString(dr["MNGAUDITBYREF"]);
                    if (dr["MNGAUDITTIME"] != DBNull.Value) data.MNGAUDITTIME = Convert.ToDateTime(dr["MNGAUDITTIME"]).ToString("yyyy-MM-dd HH:mm:ss");

                    data.AGENTNAME = Convert.ToString(dr["AGENTNAME"]);
                    data.MNGAUDITRESULT = Convert.ToString(dr["MNGAUDITRESULT"]);
                    data.COMPANYID = Convert.ToString(dr["COMPANYID"]);
                    dataList.Add(data);
                }
                // Closing explicitly before the using block ends has no further effect, because
                // disposal closes the reader as well.
                dr.Close();
            }
            return dataList;
        }

        /// <summary>
        /// 删除业务通知单
        /// </summary>
        /// <param name="headData"></param>
        /// <returns></returns>
        public static DBResult DeleteOpCtnApply(List<OpCtnApply> headData)
        {
            // Deletes the given applications by GID in one transaction, so either all named rows
            // go or none do. Only head rows in op_ctnapply are removed; cost, sale and container
            // items linked by LINKGID are not touched. A null list commits an empty transaction
            // and reports success. A GID with no row deletes nothing and raises no error.
            DBResult dbResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                // The transaction lives on this connection. Every command below must receive
                // trans, so that the rollback in the catch block covers it.
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    if (headData != null)
                    {
                        DbCommand hddb;
                        foreach (var item in headData)
                        {
                            // A new command is built for each item, so no parameters carry over
                            // from the previous item.
                            hddb = db.GetSqlStringCommand("delete from op_ctnapply where GID=@GID");
                            db.AddInParameter(hddb, "@GID", DbType.String, item.GID);
                            db.ExecuteNonQuery(hddb, trans);
                            
                        }
                    }
                    trans.Commit();
                }
                catch (Exception)
                {
                    // Any failure, even on the last item, undoes every earlier delete. The
                    // exception itself is discarded and only the generic message reaches the
                    // caller.
                    trans.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "删除出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }
            // Reached only after a commit, because the catch block returns early.
            dbResult.Success = true;
            dbResult.Message = "删除成功";
            return dbResult;
        }

        /// <summary>
        /// 审核
        /// </summary>
        /// <param name="headData"></param>
        /// <param name="userid"></param>
        /// <returns></returns>
        public static DBResult AuditGoods(OpCtnApply headdata, string userid)
        {
            // Records the goods audit on one application. ISGOODSNAMESAME, PRODUCTGOODSNAME,
            // AUDITSTATUS, AUDITRESULT and BSSTATUS come from headdata. AUDITBY is the caller's
            // userid and AUDITTIME the server's current local time. A GID that matches no row
            // updates nothing and still reports success.
            DBResult dbResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    DbCommand hddb = db.GetSqlStringCommand(@"update op_ctnapply set ISGOODSNAMESAME=@ISGOODSNAMESAME,PRODUCTGOODSNAME=@PRODUCTGOODSNAME,AUDITSTATUS=@AUDITSTATUS,AUDITBY=@AUDITBY,AUDITTIME=@AUDITTIME,
                                    AUDITRESULT=@AUDITRESULT,BSSTATUS=@BSSTATUS where GID=@GID  ");
                    // The command is freshly created, so clearing has nothing to remove.
                    // Parameters bind by name, so the order of the AddInParameter calls does not
                    // matter.
                    hddb.Parameters.Clear();
                    db.AddInParameter(hddb, "@GID", DbType.String, headdata.GID);
                    db.AddInParameter(hddb, "@ISGOODSNAMESAME", DbType.Boolean, headdata.ISGOODSNAMESAME);
                    db.AddInParameter(hddb, "@PRODUCTGOODSNAME", DbType.String, headdata.PRODUCTGOODSNAME);
                    db.AddInParameter(hddb, "@AUDITSTATUS", DbType.String, headdata.AUDITSTATUS);
                    db.AddInParameter(hddb, "@BSSTATUS", DbType.String, headdata.BSSTATUS);
                    db.AddInParameter(hddb, "@AUDITBY", DbType.String, userid);
                    // The time is sent as text in yyyy-MM-dd HH:mm:ss form and converted by the
                    // database. Every timestamp this class writes uses the same format.
                    db.AddInParameter(hddb, "@AUDITTIME", DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    db.AddInParameter(hddb, "@AUDITRESULT", DbType.String, headdata.AUDITRESULT);
                    db.ExecuteNonQuery(hddb, trans);
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }
            dbResult.Success = true;
            // Appends whatever Message the DBResult was constructed with; nothing in this method
            // sets it before this point.
            dbResult.Message = "保存成功" + dbResult.Message;
            return dbResult;
        }

        /// <summary>
        ///保存费用
        /// </summary>
        /// <param name="headdata"></param>
        /// <returns></returns>
        public static DBResult SaveCost(OpCtnApply headdata)
        {
            // Saves the cost fields of one application: AGENTINPUTBY, CYCLEDAYS, CHANGERATE, the
            // FULL_CTN, CLEAR_CTN and NO_CLEAR_CTN storage day and rate pairs, CTN_PRICE,
            // AGENTNAME, the LOAD and DEST free-use day and rate pairs, COSTAUDITSTATUS and
            // BSSTATUS. CYCLEDAYS and CTN_PRICE stored here are what SetData later uses for
            // CTN_INCOME. The SLOAD and SDEST columns are not written by this method.
            DBResult dbResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    DbCommand hddb = db.GetSqlStringCommand(@"update op_ctnapply set AGENTINPUTBY=@AGENTINPUTBY,CYCLEDAYS=@CYCLEDAYS,CHANGERATE=@CHANGERATE,
                                FULL_CTN_FREE_STORAGE_DAY=@FULL_CTN_FREE_STORAGE_DAY,FULL_CTN_OVER_STORAGE_RATE=@FULL_CTN_OVER_STORAGE_RATE,
                                CLEAR_CTN_FREE_STORAGE_DAY=@CLEAR_CTN_FREE_STORAGE_DAY,CLEAR_CTN_OVER_STORAGE_RATE=@CLEAR_CTN_OVER_STORAGE_RATE,
                                NO_CLEAR_CTN_FREE_STORAGE_DAY=@NO_CLEAR_CTN_FREE_STORAGE_DAY,NO_CLEAR_CTN_OVER_STORAGE_RATE=@NO_CLEAR_CTN_OVER_STORAGE_RATE,
                                CTN_PRICE=@CTN_PRICE,AGENTNAME=@AGENTNAME,
                                LOAD_FREE_USECTNE_DAY=@LOAD_FREE_USECTNE_DAY,
                                LOAD_OVER_USECTNE_RATE=@LOAD_OVER_USECTNE_RATE, 
                                DEST_FREE_USECTNE_DAY=@DEST_FREE_USECTNE_DAY,
                                DEST_OVER_USECTNE_RATE=@DEST_OVER_USECTNE_RATE,
                                COSTAUDITSTATUS=@COSTAUDITSTATUS,BSSTATUS=@BSSTATUS where GID=@GID  ");
                    hddb.Parameters.Clear();
                    db.AddInParameter(hddb, "@GID", DbType.String, headdata.GID);
                    db.AddInParameter(hddb, "@AGENTINPUTBY", DbType.String, headdata.AGENTINPUTBY);
                    db.AddInParameter(hddb, "@CYCLEDAYS", DbType.Decimal, headdata.CYCLEDAYS);
                    db.AddInParameter(hddb, "@CHANGERATE", DbType.Decimal, headdata.CHANGERATE);
                    db.AddInParameter(hddb, "@FULL_CTN_FREE_STORAGE_DAY", DbType.Decimal, headdata.FULL_CTN_FREE_STORAGE_DAY);
                    db.AddInParameter(hddb, "@FULL_CTN_OVER_STORAGE_RATE", DbType.Decimal, headdata.FULL_CTN_OVER_STORAGE_RATE);
                    db.AddInParameter(hddb, "@CLEAR_CTN_FREE_STORAGE_DAY", DbType.Decimal, headdata.CLEAR_CTN_FREE_STORAGE_DAY);
                    db.AddInParameter(hddb, "@CLEAR_CTN_OVER_STORAGE_RATE", DbType.Decimal, headdata.CLEAR_CTN_OVER_STORAGE_RATE);
                    db.AddInParameter(hddb, "@NO_CLEAR_CTN_FREE_STORAGE_DAY", DbType.Decimal, headdata.NO_CLEAR_CTN_FREE_STORAGE_DAY);
                    db.AddInParameter(hddb, "@NO_CLEAR_CTN_OVER_STORAGE_RATE", DbType.Decimal, headdata.NO_CLEAR_CTN_OVER_STORAGE_RATE);
                    db.AddInParameter(hddb, "@CTN_PRICE", DbType.Decimal, headdata.CTN_PRICE);
                    db.AddInParameter(hddb, "@COSTAUDITSTATUS", DbType.String, headdata.COSTAUDITSTATUS);
                    db.AddInParameter(hddb, "@BSSTATUS", DbType.String, headdata.BSSTATUS);
                    db.AddInParameter(hddb, "@AGENTNAME", DbType.String, headdata.AGENTNAME);
                    db.AddInParameter(hddb, "@LOAD_FREE_USECTNE_DAY", DbType.String, headdata.LOAD_FREE_USECTNE_DAY);
                    db.AddInParameter(hddb, "@LOAD_OVER_USECTNE_RATE", DbType.String, headdata.LOAD_OVER_USECTNE_RATE);
                    db.AddInParameter(hddb, "@DEST_FREE_USECTNE_DAY", DbType.String, headdata.DEST_FREE_USECTNE_DAY);
                    db.AddInParameter(hddb, "@DEST_OVER_USECTNE_RATE", DbType.String, headdata.DEST_OVER_USECTNE_RATE);
                    db.ExecuteNonQuery(hddb, trans);
                    // A single update needs no batch handling, but it still runs inside the
                    // transaction so the rollback and failure message work the same as in the
                    // multi-row methods.
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }
            dbResult.Success = true;
            dbResult.Message = "保存成功" + dbResult.Message;
            return dbResult;
        }

        /// <summary>
        /// 撤销成本审核提交
        /// </summary>
        /// <param name="GID"></param>
        /// <returns></returns>
        public static DBResult SubmitCostAuditBack(string GID)
        {
            // Withdraws a cost-audit submission. COSTAUDITSTATUS returns to the same not-submitted
            // literal that SubmitGoodsAuditBack uses, and BSSTATUS is set to a fixed literal. The
            // current status is not checked, so the update also applies to a row that was never
            // submitted.
            DBResult dbResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    DbCommand hddb = db.GetSqlStringCommand("update op_ctnapply set COSTAUDITSTATUS='未提交',BSSTATUS='成本审核撤销提交' where GID=@GID");
                    db.AddInParameter(hddb, "@GID", DbType.String, GID);
                    db.ExecuteNonQuery(hddb, trans);
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "撤销审核出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }
            dbResult.Success = true;
            dbResult.Message = "撤销审核成功";
            return dbResult;
        }

        /// <summary>
        ///保存财务审核
        /// </summary>
        /// <param name="headdata"></param>
        /// <returns></returns>
        public static DBResult AuditCost(OpCtnApply headdata, string userid)
        {
            // Records the finance cost audit. Besides the audit fields, it rewrites CTN_PRICE, the
            // LOAD and DEST free-use pairs and AGENTNAME, so the values given here replace what
            // SaveCost stored. It also sets MNGAUDITSTATUS from headdata, the field MNGAudit
            // writes. COSTAUDITBY is the caller's userid and COSTAUDITTIME the current time.
            DBResult dbResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    DbCommand hddb = db.GetSqlStringCommand(@"update op_ctnapply set CTN_PRICE=@CTN_PRICE,LOAD_FREE_USECTNE_DAY=@LOAD_FREE_USECTNE_DAY,
                                  LOAD_OVER_USECTNE_RATE=@LOAD_OVER_USECTNE_RATE,DEST_FREE_USECTNE_DAY=@DEST_FREE_USECTNE_DAY,DEST_OVER_USECTNE_RATE=@DEST_OVER_USECTNE_RATE,
                                   COSTAUDITSTATUS=@COSTAUDITSTATUS,COSTAUDITBY=@COSTAUDITBY,COSTAUDITTIME=@COSTAUDITTIME,
                                    COSTAUDITRESULT=@COSTAUDITRESULT,BSSTATUS=@BSSTATUS,MNGAUDITSTATUS=@MNGAUDITSTATUS
                                   ,AGENTNAME=@AGENTNAME where GID=@GID  ");
                    // Clearing has no effect on a new command; all thirteen parameters are added
                    // by name below.
                    hddb.Parameters.Clear();
                    db.AddInParameter(hddb, "@GID", DbType.String, headdata.GID);
                    db.AddInParameter(hddb, "@CTN_PRICE", DbType.Decimal, headdata.CTN_PRICE);
                    db.AddInParameter(hddb, "@LOAD_FREE_USECTNE_DAY", DbType.Decimal, headdata.LOAD_FREE_USECTNE_DAY);
                    db.AddInParameter(hddb, "@LOAD_OVER_USECTNE_RATE", DbType.Decimal, headdata.LOAD_OVER_USECTNE_RATE);
                    db.AddInParameter(hddb, "@DEST_FREE_USECTNE_DAY", DbType.Decimal, headdata.DEST_FREE_USECTNE_DAY);
                    db.AddInParameter(hddb, "@DEST_OVER_USECTNE_RATE", DbType.Decimal, headdata.DEST_OVER_USECTNE_RATE);
                    db.AddInParameter(hddb, "@COSTAUDITSTATUS", DbType.String, headdata.COSTAUDITSTATUS);
                    db.AddInParameter(hddb, "@BSSTATUS", DbType.String, headdata.BSSTATUS);
                    db.AddInParameter(hddb, "@COSTAUDITBY", DbType.String, userid);
                    db.AddInParameter(hddb, "@COSTAUDITTIME", DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    db.AddInParameter(hddb, "@COSTAUDITRESULT", DbType.String, headdata.COSTAUDITRESULT);
                    db.AddInParameter(hddb, "@MNGAUDITSTATUS", DbType.String, headdata.MNGAUDITSTATUS);
                    db.AddInParameter(hddb, "@AGENTNAME", DbType.String, headdata.AGENTNAME);
                    db.ExecuteNonQuery(hddb, trans);
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }
            dbResult.Success = true;
            dbResult.Message = "保存成功" + dbResult.Message;
            return dbResult;
        }
        /// <summary>
        ///保存总经理审核
        /// </summary>
        /// <param name="headdata"></param>
        /// <returns></returns>
        public static DBResult MNGAudit(OpCtnApply headdata, string userid)
        {
            // Records the manager's decision. The branch is chosen by an exact match of
            // headdata.BSSTATUS against the approval literal. On a match, only the manager fields
            // and BSSTATUS change. Any other BSSTATUS also copies MNGAUDITSTATUS into
            // COSTAUDITSTATUS, restamps COSTAUDITBY and COSTAUDITTIME with this user and time, and
            // stores MNGAUDITRESULT.
            DBResult dbResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    DbCommand hddb;
                    // The string comparison is ordinal and case sensitive, so a BSSTATUS with
                    // extra spaces or different text falls into the second branch.
                    if (headdata.BSSTATUS == "总经理审核通过")
                    {
                        hddb = db.GetSqlStringCommand(@"update op_ctnapply set MNGAUDITSTATUS=@MNGAUDITSTATUS,MNGAUDITBY=@MNGAUDITBY,MNGAUDITTIME=@MNGAUDITTIME,BSSTATUS=@BSSTATUS where GID=@GID  ");
                        hddb.Parameters.Clear();
                        db.AddInParameter(hddb, "@GID", DbType.String, headdata.GID);
                        db.AddInParameter(hddb, "@MNGAUDITSTATUS", DbType.String, headdata.MNGAUDITSTATUS);
                        db.AddInParameter(hddb, "@BSSTATUS", DbType.String, headdata.BSSTATUS);
                        db.AddInParameter(hddb, "@MNGAUDITBY", DbType.String, userid);
                        db.AddInParameter(hddb, "@MNGAUDITTIME", DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                        db.ExecuteNonQuery(hddb, trans);
                    }
                    else
                    {
                        // MNGAUDITRESULT is written only in this branch, so an approval keeps
                        // whatever result text an earlier decision left.
                        hddb = db.GetSqlStringCommand(@"update op_ctnapply set MNGAUDITSTATUS=@MNGAUDITSTATUS,MNGAUDITBY=@MNGAUDITBY,MNGAUDITTIME=@MNGAUDITTIME,BSSTATUS=@BSSTATUS,
                      COSTAUDITSTATUS=@COSTAUDITSTATUS, COSTAUDITBY=@COSTAUDITBY
                     ,COSTAUDITTIME=@COSTAUDITTIME,MNGAUDITRESULT=@MNGAUDITRESULT where GID=@GID  ");
                        hddb.Parameters.Clear();
                        db.AddInParameter(hddb, "@GID", DbType.String, headdata.GID);
                        db.AddInParameter(hddb, "@MNGAUDITSTATUS", DbType.String, headdata.MNGAUDITSTATUS);
                        db.AddInParameter(hddb, "@BSSTATUS", DbType.String, headdata.BSSTATUS);
                        db.AddInParameter(hddb, "@MNGAUDITBY", DbType.String, userid);
                        db.AddInParameter(hddb, "@MNGAUDITTIME", DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                        // COSTAUDITSTATUS is bound to headdata.MNGAUDITSTATUS, so after this
                        // update the two status columns hold the same text.
                        db.AddInParameter(hddb, "@COSTAUDITSTATUS", DbType.String, headdata.MNGAUDITSTATUS);
                        db.AddInParameter(hddb, "@COSTAUDITBY", DbType.String, userid);
                        db.AddInParameter(hddb, "@COSTAUDITTIME", DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                        db.AddInParameter(hddb, "@MNGAUDITRESULT", DbType.String, headdata.MNGAUDITRESULT);
                        db.ExecuteNonQuery(hddb, trans);
                    }
                    // Both branches share this single commit; only one of the two updates ever
                    // runs per call.
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }
            dbResult.Success = true;
            dbResult.Message = "保存成功" + dbResult.Message;
            return dbResult;
        }

        /// <summary>
        /// 设置业务状态
        /// </summary>
        /// <param name="GID"></param>
        /// <param name="bsstatus"></param>
        /// <returns></returns>
        public static DBResult SubmitAddCtn(string GID, string bsstatus)
        {
            // Sets BSSTATUS of one application to whatever text the caller passes, without
            // checking the current value. The success and failure messages are fixed texts, the
            // same whatever status is written.
            DBResult dbResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    DbCommand hddb = db.GetSqlStringCommand("update op_ctnapply set BSSTATUS=@BSSTATUS where GID=@GID");
                    db.AddInParameter(hddb, "@BSSTATUS", DbType.String, bsstatus);
                    db.AddInParameter(hddb, "@GID", DbType.String, GID);

                    db.ExecuteNonQuery(hddb, trans);
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "撤销审核出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }
            dbResult.Success = true;
            dbResult.Message = "撤销审核成功";
            return dbResult;
        }

        /// <summary>
        /// 获取成本项
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public static List<OpCtnApplyCostitems> GetCtnApplyCostItemsList(string strCondition, string sort = null)
        {
            // Lists cost items. strCondition is appended without an alias, so it names columns of
            // op_ctnapplycostitems directly. The default order is ITEMSNO, a column the select
            // does not return, which a plain SELECT without DISTINCT accepts.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT [GID],[LINKGID],PRICETYPE,[FEENAME],[UNITPRICE] ,[UNIT],[CURRENCY],QUANTITY");
            strSql.Append(",[AMOUNT],[AUDITSTATUS],[AUDITBY],[AUDITTIME],[AUDITRESULT],[REMARKS]");
            strSql.Append(",[INPUTBY],[INPUTTIME],[COMPANYID],[CUSTOMERNAME],EXCHANGERATE ");
            strSql.Append(" from op_ctnapplycostitems  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            string sortSql = Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortSql))
            {
                strSql.Append(" order by " + sortSql);
            }
            else
            {
                strSql.Append(" order by ITEMSNO");
            }

            return SetCtnApplyCostItemsData(strSql);
        }

        /// <summary>
        /// 获取数据集
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<OpCtnApplyCostitems> SetCtnApplyCostItemsData(StringBuilder strSql)
        {
            // Maps cost item rows. UNITPRICE, QUANTITY, AMOUNT and EXCHANGERATE are checked for
            // DBNull and otherwise left at defaults. ITEMSNO and COMPANYID are not mapped onto the
            // model, although COMPANYID is selected.
            List<OpCtnApplyCostitems> dataList = new List<OpCtnApplyCostitems>();
            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    OpCtnApplyCostitems data = new OpCtnApplyCostitems();
                    data.GID = Convert.ToString(dr["GID"]);
                    data.LINKGID = Convert.ToString(dr["LINKGID"]);
                    data.FEENAME = Convert.ToString(dr["FEENAME"]);
                    data.UNIT = Convert.ToString(dr["UNIT"]);
                    if (dr["UNITPRICE"] != DBNull.Value) data.UNITPRICE = Convert.ToDecimal(dr["UNITPRICE"]);
                    data.CURRENCY = Convert.ToString(dr["CURRENCY"]);
                    if (dr["QUANTITY"] != DBNull.Value) data.QUANTITY = Convert.ToDecimal(dr["QUANTITY"]);
                    if (dr["AMOUNT"] != DBNull.Value) data.AMOUNT = Convert.ToDecimal(dr["AMOUNT"]);
                    if (dr["EXCHANGERATE"] != DBNull.Value) data.EXCHANGERATE = Convert.ToDecimal(dr["EXCHANGERATE"]);
                    data.REMARKS = Convert.ToString(dr["REMARKS"]);
                    data.INPUTBY = Convert.ToString(dr["INPUTBY"]);
                    if (dr["INPUTTIME"] != DBNull.Value) data.INPUTTIME = Convert.ToDateTime(dr["INPUTTIME"]).ToString("yyyy-MM-dd HH:mm:ss");
                    if (dr["AUDITTIME"] != DBNull.Value) data.AUDITTIME = Convert.ToDateTime(dr["AUDITTIME"]).ToString("yyyy-MM-dd HH:mm:ss");
                    data.AUDITSTATUS = Convert.ToString(dr["AUDITSTATUS"]);
                    data.AUDITBY = Convert.ToString(dr["AUDITBY"]);
                    data.AUDITRESULT = Convert.ToString(dr["AUDITRESULT"]);
                    data.PRICETYPE = Convert.ToString(dr["PRICETYPE"]);
                    data.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    dataList.Add(data);
                }
                dr.Close();
            }
            return dataList;
        }

        /// <summary>
        /// 保存成本项
        /// </summary>
        /// <param name="bodyList"></param>
        /// <param name="PID"></param>
        /// <param name="userid"></param>
        /// <returns></returns>
        public static DBResult SaveCtnApplyCostItems(List<OpCtnApplyCostitems> bodyList, string PID, string userid)
        {
            // Inserts or updates cost items for application PID, all in one transaction. One
            // insert and one update command are prepared once and reused, with their parameters
            // cleared for each item.
            DBResult dbResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    // The insert stores the caller's ITEMSNO as a String parameter, and that
                    // column drives the default ITEMSNO ordering of GetCtnApplyCostItemsList.
                    DbCommand hddb = db.GetSqlStringCommand(@"insert into op_ctnapplycostitems (GID,LINKGID,ITEMSNO,PRICETYPE,FEENAME,UNIT,UNITPRICE,CURRENCY,INPUTBY,INPUTTIME,REMARKS,
                                  QUANTITY,AMOUNT,CUSTOMERNAME,EXCHANGERATE) 
                                   values (@GID,@LINKGID,@ITEMSNO,@PRICETYPE,@FEENAME,@UNIT,@UNITPRICE,@CURRENCY,@INPUTBY,@INPUTTIME,@REMARKS,@QUANTITY,
                                  @AMOUNT,@CUSTOMERNAME,@EXCHANGERATE) ");

                    DbCommand bidb = db.GetSqlStringCommand(@"update op_ctnapplycostitems set FEENAME=@FEENAME,UNIT=@UNIT,UNITPRICE=@UNITPRICE,CURRENCY=@CURRENCY,QUANTITY=@QUANTITY,AMOUNT=@AMOUNT,
                                    REMARKS=@REMARKS,ITEMSNO=@ITEMSNO,CUSTOMERNAME=@CUSTOMERNAME,EXCHANGERATE=@EXCHANGERATE where GID=@GID  ");
                    if (bodyList != null)
                    {
                        foreach (var item in bodyList)
                        {
                            // The comparison is exact. A LINKGID of '*' or empty takes the insert
                            // path. Any other value, including null, updates the row with the
                            // item's own GID. The update leaves LINKGID, INPUTBY, INPUTTIME and
                            // PRICETYPE unchanged.
                            if (item.LINKGID == "*" || item.LINKGID == "")
                            {
                                // Clearing is needed because the command object is reused. Without
                                // it, each item would add its parameters next to those left by the
                                // previous item.
                                hddb.Parameters.Clear();
                                // The key is generated here, so any GID sent by the caller for a
                                // new row is ignored; PID becomes the link to the application.
                                db.AddInParameter(hddb, "@GID", DbType.String, System.Guid.NewGuid().ToString());
                                db.AddInParameter(hddb, "@LINKGID", DbType.String, PID);
                                db.AddInParameter(hddb, "@FEENAME", DbType.String, item.FEENAME);
                                db.AddInParameter(hddb, "@UNIT", DbType.String, item.UNIT);
                                db.AddInParameter(hddb, "@UNITPRICE", DbType.Decimal, item.UNITPRICE);
                                db.AddInParameter(hddb, "@CURRENCY", DbType.String, item.CURRENCY);
                                db.AddInParameter(hddb, "@QUANTITY", DbType.Decimal, item.QUANTITY);
                                db.AddInParameter(hddb, "@AMOUNT", DbType.Decimal, item.AMOUNT);
                                db.AddInParameter(hddb, "@EXCHANGERATE", DbType.Decimal, item.EXCHANGERATE);
                                db.AddInParameter(hddb, "@INPUTBY", DbType.String, userid);
                                db.AddInParameter(hddb, "@INPUTTIME", DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                db.AddInParameter(hddb, "@REMARKS", DbType.String, item.REMARKS);
                                db.AddInParameter(hddb, "@PRICETYPE", DbType.String, item.PRICETYPE);
                                db.AddInParameter(hddb, "@CUSTOMERNAME", DbType.String, item.CUSTOMERNAME);
                                db.AddInParameter(hddb, "@ITEMSNO", DbType.String, item.ITEMSNO);
                                db.ExecuteNonQuery(hddb, trans);
                            }
                            else
                            {
                                // The update branch never touches PRICETYPE, so the INPUTMODE that
                                // SaveFee derives from it stays as first inserted.
                                bidb.Parameters.Clear();
                                db.AddInParameter(bidb, "@GID", DbType.String, item.GID);
                                db.AddInParameter(bidb, "@FEENAME", DbType.String, item.FEENAME);
                                db.AddInParameter(bidb, "@UNIT", DbType.String, item.UNIT);
                                db.AddInParameter(bidb, "@UNITPRICE", DbType.Decimal, item.UNITPRICE);
                                db.AddInParameter(bidb, "@CURRENCY", DbType.String, item.CURRENCY);
                                db.AddInParameter(bidb, "@QUANTITY", DbType.Decimal, item.QUANTITY);
                                db.AddInParameter(bidb, "@AMOUNT", DbType.Decimal, item.AMOUNT);
                                db.AddInParameter(bidb, "@EXCHANGERATE", DbType.Decimal, item.EXCHANGERATE);
                                db.AddInParameter(bidb, "@REMARKS", DbType.String, item.REMARKS);
                                db.AddInParameter(bidb, "@CUSTOMERNAME", DbType.String, item.CUSTOMERNAME);
                                db.AddInParameter(bidb, "@ITEMSNO", DbType.String, item.ITEMSNO);
                                db.ExecuteNonQuery(bidb, trans);
                            }
                        }
                    }
                    // The commit happens once after the loop, so one bad item rolls back every
                    // earlier insert and update in the batch.
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }
            dbResult.Success = true;
            dbResult.Message = "保存成功" + dbResult.Message;
            return dbResult;
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="headData"></param>
        /// <returns></returns>
        public static DBResult DeleteOpCtnApplyCostItems(List<OpCtnApplyCostitems> headData)
        {
            // Deletes cost items by GID in one transaction. USDCOST and RMBCOST are computed
            // inside the list query, so the next GetDataList reflects the removal without any
            // further update to the head row.
            DBResult dbResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    if (headData != null)
                    {
                        DbCommand hddb;
                        foreach (var item in headData)
                        {
                            hddb = db.GetSqlStringCommand("delete from op_ctnapplycostitems where GID=@GID");
                            db.AddInParameter(hddb, "@GID", DbType.String, item.GID);
                            db.ExecuteNonQuery(hddb, trans);

                        }
                    }
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "删除出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }
            dbResult.Success = true;
            dbResult.Message = "删除成功";
            return dbResult;
        }

        /// <summary>
        /// 获取销售项目
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public static List<OpCtnApplySaleitems> GetCtnApplySaleItemsList(string strCondition, string sort = null)
        {
            // Lists sale items from op_ctnapplysalesitems. strCondition is appended without an
            // alias, and the default order is ITEMSNO.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT [GID],[LINKGID],ITEMSNO,[ITEMNAME],[REMARKS]");
            strSql.Append(",[INPUTBY],[INPUTTIME],[COMPANYID]");
            strSql.Append(" from op_ctnapplysalesitems  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            string sortSql = Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortSql))
            {
                strSql.Append(" order by " + sortSql);
            }
            else
            {
                strSql.Append(" order by ITEMSNO");
            }

            return SetCtnApplySaleItemsData(strSql);
        }
        /// <summary>
        /// 获取数据集
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<OpCtnApplySaleitems> SetCtnApplySaleItemsData(StringBuilder strSql)
        {
            // ITEMSNO is read as a 16-bit integer, matching the Int16 binding
            // SaveCtnApplySaleItems uses when writing it. COMPANYID is selected but not placed on
            // the model.
            List<OpCtnApplySaleitems> dataList = new List<OpCtnApplySaleitems>();
            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    OpCtnApplySaleitems data = new OpCtnApplySaleitems();
                    data.GID = Convert.ToString(dr["GID"]);
                    data.LINKGID = Convert.ToString(dr["LINKGID"]);
                    if (dr["ITEMSNO"] != DBNull.Value) data.ITEMSNO = Convert.ToInt16(dr["ITEMSNO"]);
                    data.ITEMNAME = Convert.ToString(dr["ITEMNAME"]);
                    data.REMARKS = Convert.ToString(dr["REMARKS"]);
                    data.INPUTBY = Convert.ToString(dr["INPUTBY"]);
                    if (dr["INPUTTIME"] != DBNull.Value) data.INPUTTIME = Convert.ToDateTime(dr["INPUTTIME"]).ToString("yyyy-MM-dd HH:mm:ss");
                    dataList.Add(data);
                }
                dr.Close();
            }
            return dataList;
        }

        /// <summary>
        /// 保存业务通知单销售项目
        /// </summary>
        /// <param name="bodyList"></param>
        /// <param name="PID"></param>
        /// <param name="userid"></param>
        /// <returns></returns>
        public static DBResult SaveCtnApplySaleItems(List<OpCtnApplySaleitems> bodyList, string PID, string userid)
        {
            // Inserts or updates sale items for PID using the same rule as the cost items. A
            // LINKGID of '*' or empty inserts a new GUID row under PID, with the caller and
            // current time as INPUTBY and INPUTTIME. Any other value rewrites ITEMSNO, ITEMNAME
            // and REMARKS of the row with the item's GID. All items share one transaction.
            DBResult dbResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    DbCommand hddb = db.GetSqlStringCommand(@"insert into op_ctnapplysalesitems (GID,LINKGID,ITEMSNO,ITEMNAME,INPUTBY,INPUTTIME,REMARKS) 
                                   values (@GID,@LINKGID,@ITEMSNO,@ITEMNAME,@INPUTBY,@INPUTTIME,@REMARKS
                                  ) ");
                    DbCommand bdb = db.GetSqlStringCommand(@"update op_ctnapplysalesitems set ITEMSNO=@ITEMSNO,ITEMNAME=@ITEMNAME,REMARKS=@REMARKS where GID=@GID  ");
                    if (bodyList != null)
                    {
                        foreach (var item in bodyList)
                        {
                            if (item.LINKGID == "*" || item.LINKGID == "")
                            {
                                hddb.Parameters.Clear();
                                db.AddInParameter(hddb, "@GID", DbType.String, System.Guid.NewGuid().ToString());
                                db.AddInParameter(hddb, "@LINKGID", DbType.String, PID);
                                // ITEMSNO is bound as Int16 in both branches, so a value outside
                                // the 16-bit range fails the conversion and rolls back the whole
                                // batch.
                                db.AddInParameter(hddb, "@ITEMSNO", DbType.Int16, item.ITEMSNO);
                                db.AddInParameter(hddb, "@ITEMNAME", DbType.String, item.ITEMNAME);
                                db.AddInParameter(hddb, "@INPUTBY", DbType.String, userid);
                                db.AddInParameter(hddb, "@INPUTTIME", DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                db.AddInParameter(hddb, "@REMARKS", DbType.String, item.REMARKS);
                                db.ExecuteNonQuery(hddb, trans);
                            }
                            else
                            {
                                bdb.Parameters.Clear();
                                db.AddInParameter(bdb, "@GID", DbType.String, item.GID);
                                db.AddInParameter(bdb, "@ITEMSNO", DbType.Int16, item.ITEMSNO);
                                db.AddInParameter(bdb, "@ITEMNAME", DbType.String, item.ITEMNAME);
                                db.AddInParameter(bdb, "@REMARKS", DbType.String, item.REMARKS);
                                db.ExecuteNonQuery(bdb, trans);
                            }
                        }
                    }
                    // A null bodyList reaches this commit with no statements run and is reported
                    // as a success.
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }
            dbResult.Success = true;
            dbResult.Message = "保存成功" + dbResult.Message;
            return dbResult;
        }

        /// <summary>
        /// Removes sale items by GID in one transaction. Repair rows that SaveSaleToOpCtnRepair
        /// already created from them are separate op_ctnrepair rows and remain.
        /// </summary>
        public static DBResult DeleteOpCtnApplySaleItems(List<OpCtnApplySaleitems> headData)
        {
            DBResult dbResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    if (headData != null)
                    {
                        DbCommand hddb;
                        foreach (var item in headData)
                        {
                            hddb = db.GetSqlStringCommand("delete from op_ctnapplysalesitems where GID=@GID");
                            db.AddInParameter(hddb, "@GID", DbType.String, item.GID);
                            db.ExecuteNonQuery(hddb, trans);

                        }
                    }
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "删除出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }
            dbResult.Success = true;
            dbResult.Message = "删除成功";
            return dbResult;
        }

        /// <summary>
        /// 获取箱号
        /// </summary>
        /// <param name="strCondition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public static List<OpCtnApplyCtnitems> GetCtnApplyCtnItemsList(string strCondition, string sort = null)
        {
            // Lists container items. CTNPROP is looked up in code_ctntk by CTNNO. A container
            // number with no row there gives NULL, mapped to an empty string. One with several
            // rows makes the scalar subquery raise an error for the whole query.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT [GID],[LINKGID],ITEMSNO,[CTNNO],[REMARKS],OWNERCTN,TANKVOLUMN,AUDITSTATUS,AUDITBY,AUDITTIME,AUDITRESULT");
            strSql.Append(",[INPUTBY],[INPUTTIME],[COMPANYID],INSPECTION_EXPIRE_DATE,INSURANCE_EXPIRE_DATE,CURPORT,CURSTATOIN,PREGOODNAME");
            strSql.Append(",(select CTNPROP from [code_ctntk] where CTNNO=b.CTNNO) as CTNPROP");
            strSql.Append(" from op_ctnapplyctnitems b  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            string sortSql = Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortSql))
            {
                strSql.Append(" order by " + sortSql);
            }
            else
            {
                strSql.Append(" order by ITEMSNO");
            }

            return SetCtnApplyCtnItemsData(strSql);
        }

        /// <summary>
        /// 获取数据集
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<OpCtnApplyCtnitems> SetCtnApplyCtnItemsData(StringBuilder strSql)
        {
            // AUDITTIME is formatted as a date only here, unlike the date-and-time form used for
            // the other tables' audit times, so the clock time of the marking by
            // UpOpCtnApplyCtnItems is not shown.
            List<OpCtnApplyCtnitems> dataList = new List<OpCtnApplyCtnitems>();
            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    OpCtnApplyCtnitems data = new OpCtnApplyCtnitems();
                    data.GID = Convert.ToString(dr["GID"]);
                    data.LINKGID = Convert.ToString(dr["LINKGID"]);
                    if (dr["ITEMSNO"] != DBNull.Value) data.ITEMSNO = Convert.ToInt16(dr["ITEMSNO"]);
                    data.CTNNO = Convert.ToString(dr["CTNNO"]);
                    data.CTNPROP = Convert.ToString(dr["CTNPROP"]);
                    data.OWNERCTN = Convert.ToString(dr["OWNERCTN"]);
                    data.REMARKS = Convert.ToString(dr["REMARKS"]);
                    data.TANKVOLUMN = Convert.ToString(dr["TANKVOLUMN"]);
                    data.INPUTBY = Convert.ToString(dr["INPUTBY"]);
                    if (dr["INPUTTIME"] != DBNull.Value) data.INPUTTIME = Convert.ToDateTime(dr["INPUTTIME"]).ToString("yyyy-MM-dd HH:mm:ss");
                    if (dr["INSPECTION_EXPIRE_DATE"] != DBNull.Value) data.INSPECTION_EXPIRE_DATE = Convert.ToDateTime(dr["INSPECTION_EXPIRE_DATE"]).ToString("yyyy-MM-dd");
                    if (dr["INSURANCE_EXPIRE_DATE"] != DBNull.Value) data.INSURANCE_EXPIRE_DATE = Convert.ToDateTime(dr["INSURANCE_EXPIRE_DATE"]).ToString("yyyy-MM-dd");
                    data.CURPORT = Convert.ToString(dr["CURPORT"]);
                    data.CURSTATOIN = Convert.ToString(dr["CURSTATOIN"]);
                    data.PREGOODNAME = Convert.ToString(dr["PREGOODNAME"]);
                    data.AUDITSTATUS = Convert.ToString(dr["AUDITSTATUS"]);
                    data.AUDITBY = Convert.ToString(dr["AUDITBY"]);
                    if (dr["AUDITTIME"] != DBNull.Value) data.AUDITTIME = Convert.ToDateTime(dr["AUDITTIME"]).ToString("yyyy-MM-dd");
                    data.AUDITRESULT = Convert.ToString(dr["AUDITRESULT"]);
                    dataList.Add(data);
                }
                dr.Close();
            }
            return dataList;
        }

        /// <summary>
        /// 保存业务通知单箱号
        /// </summary>
        /// <param name="bodyList"></param>
        /// <param name="PID"></param>
        /// <param name="userid"></param>
        /// <returns></returns>
        public static DBResult SaveCtnApplyCtnItems(List<OpCtnApplyCtnitems> bodyList, string PID, string userid)
        {
            // Inserts or updates container items for PID. Each saved container is also given a
            // fixed CTNSTATUS literal in code_ctntk, all in one transaction, so an item is never
            // stored without its container status changing, and never the other way round.
            DBResult dbResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    DbCommand hddb = db.GetSqlStringCommand(@"insert into op_ctnapplyctnitems (GID,LINKGID,ITEMSNO,CTNNO,INPUTBY,INPUTTIME,REMARKS,OWNERCTN,TANKVOLUMN
                                ,INSPECTION_EXPIRE_DATE,INSURANCE_EXPIRE_DATE,CURPORT,CURSTATOIN,PREGOODNAME) 
                                   values (@GID,@LINKGID,@ITEMSNO,@CTNNO,@INPUTBY,@INPUTTIME,@REMARKS,@OWNERCTN,@TANKVOLUMN
                                 ,@INSPECTION_EXPIRE_DATE,@INSURANCE_EXPIRE_DATE,@CURPORT,@CURSTATOIN,@PREGOODNAME ) ");
                    DbCommand hddb1 = db.GetSqlStringCommand(@"update op_ctnapplyctnitems set ITEMSNO=@ITEMSNO,CTNNO=@CTNNO,REMARKS=@REMARKS,OWNERCTN=@OWNERCTN,TANKVOLUMN=@TANKVOLUMN
                                ,INSPECTION_EXPIRE_DATE=@INSPECTION_EXPIRE_DATE,INSURANCE_EXPIRE_DATE=@INSURANCE_EXPIRE_DATE,
                             CURPORT=@CURPORT,CURSTATOIN=@CURSTATOIN,PREGOODNAME=@PREGOODNAME where GID=@GID  ");
                    // Prepared once and run after every item, whether that item was inserted or
                    // updated.
                    DbCommand hddb3 = db.GetSqlStringCommand(@"update code_ctntk set CTNSTATUS='不可用' where CTNNO=@CTNNO  ");
                    if (bodyList != null)
                    {
                        foreach (var item in bodyList)
                        {
                            // Empty expiry dates become null before binding, so the date columns
                            // receive null instead of an empty string. The item objects inside
                            // bodyList are changed in place.
                            if (item.INSPECTION_EXPIRE_DATE == "") item.INSPECTION_EXPIRE_DATE = null;
                            if (item.INSURANCE_EXPIRE_DATE == "") item.INSURANCE_EXPIRE_DATE = null;
                            // Unlike the cost and sale saves, the insert decision here looks at
                            // the item's own GID. '*' or empty inserts; any other value, including
                            // null, updates by GID. Updates leave LINKGID, INPUTBY and INPUTTIME
                            // unchanged.
                            if (item.GID == "*" || item.GID == "")
                            {
                                hddb.Parameters.Clear();
                                db.AddInParameter(hddb, "@GID", DbType.String, System.Guid.NewGuid().ToString());
                                db.AddInParameter(hddb, "@LINKGID", DbType.String, PID);
                                db.AddInParameter(hddb, "@ITEMSNO", DbType.Int16, item.ITEMSNO);
                                db.AddInParameter(hddb, "@CTNNO", DbType.String, item.CTNNO);
                                db.AddInParameter(hddb, "@INPUTBY", DbType.String, userid);
                                db.AddInParameter(hddb, "@INPUTTIME", DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                                db.AddInParameter(hddb, "@OWNERCTN", DbType.String, item.OWNERCTN);
                                db.AddInParameter(hddb, "@TANKVOLUMN", DbType.String, item.TANKVOLUMN);
                                db.AddInParameter(hddb, "@INSPECTION_EXPIRE_DATE", DbType.String, item.INSPECTION_EXPIRE_DATE);
                                db.AddInParameter(hddb, "@INSURANCE_EXPIRE_DATE", DbType.String, item.INSURANCE_EXPIRE_DATE);
                                db.AddInParameter(hddb, "@CURPORT", DbType.String, item.CURPORT);
                                db.AddInParameter(hddb, "@CURSTATOIN", DbType.String, item.CURSTATOIN);
                                db.AddInParameter(hddb, "@PREGOODNAME", DbType.String, item.PREGOODNAME);
                                db.AddInParameter(hddb, "@REMARKS", DbType.String, item.REMARKS);
                                db.ExecuteNonQuery(hddb, trans);
                            }
                            else
                            {
                                hddb1.Parameters.Clear();
                                db.AddInParameter(hddb1, "@GID", DbType.String, item.GID);
                                db.AddInParameter(hddb1, "@ITEMSNO", DbType.Int16, item.ITEMSNO);
                                db.AddInParameter(hddb1, "@CTNNO", DbType.String, item.CTNNO);
                                db.AddInParameter(hddb1, "@REMARKS", DbType.String, item.REMARKS);
                                db.AddInParameter(hddb1, "@OWNERCTN", DbType.String, item.OWNERCTN);
                                db.AddInParameter(hddb1, "@TANKVOLUMN", DbType.String, item.TANKVOLUMN);
                                db.AddInParameter(hddb1, "@INSPECTION_EXPIRE_DATE", DbType.String, item.INSPECTION_EXPIRE_DATE);
                                db.AddInParameter(hddb1, "@INSURANCE_EXPIRE_DATE", DbType.String, item.INSURANCE_EXPIRE_DATE);
                                db.AddInParameter(hddb1, "@CURPORT", DbType.String, item.CURPORT);
                                db.AddInParameter(hddb1, "@CURSTATOIN", DbType.String, item.CURSTATOIN);
                                db.AddInParameter(hddb1, "@PREGOODNAME", DbType.String, item.PREGOODNAME);
                                db.ExecuteNonQuery(hddb1, trans);
                            }
                            // Runs for inserts and updates alike. If a re-saved item's CTNNO has
                            // changed, the new container is marked, while the old container keeps
                            // its status; DeleteOpCtnApplyCtnItems does not reset it either.
                            hddb3.Parameters.Clear();
                            db.AddInParameter(hddb3, "@CTNNO", DbType.String, item.CTNNO);
                            db.ExecuteNonQuery(hddb3, trans);
                        }
                    }
                    // One commit covers the item rows and the code_ctntk updates together, so a
                    // failure on any container undoes both for the whole batch.
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }
            dbResult.Success = true;
            dbResult.Message = "保存成功" + dbResult.Message;
            return dbResult;
        }

        /// <summary>
        /// Deletes container items by GID in one transaction without touching code_ctntk. The
        /// deleted rows no longer count toward CTNNUMS in GetDataList.
        /// </summary>
        public static DBResult DeleteOpCtnApplyCtnItems(List<OpCtnApplyCtnitems> headData)
        {
            DBResult dbResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    if (headData != null)
                    {
                        DbCommand hddb;
                        foreach (var item in headData)
                        {
                            hddb = db.GetSqlStringCommand("delete from op_ctnapplyctnitems where GID=@GID");
                            db.AddInParameter(hddb, "@GID", DbType.String, item.GID);
                            db.ExecuteNonQuery(hddb, trans);

                        }
                    }
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "删除出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }
            dbResult.Success = true;
            dbResult.Message = "删除成功";
            return dbResult;
        }

        /// <summary>
        /// Marks one container item with the literal that GetDataList counts into CTNNUMS, stamping
        /// AUDITBY with the caller and AUDITTIME with the current time. The current status is not
        /// checked, so calling it twice leaves one marked row and only refreshes the stamp.
        /// </summary>
        public static DBResult UpOpCtnApplyCtnItems(string GID, string userid)
        {
            DBResult dbResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    DbCommand hddb = db.GetSqlStringCommand(@"update op_ctnapplyctnitems set AUDITSTATUS=@AUDITSTATUS,AUDITBY=@AUDITBY,AUDITTIME=@AUDITTIME where GID=@GID  ");
                    hddb.Parameters.Clear();
                    db.AddInParameter(hddb, "@AUDITSTATUS", DbType.String, "生成业务卡");
                    db.AddInParameter(hddb, "@AUDITBY", DbType.String, userid);
                    db.AddInParameter(hddb, "@AUDITTIME", DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    db.AddInParameter(hddb, "@GID", DbType.String, GID);
                    db.ExecuteNonQuery(hddb, trans);
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "删除出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }
            dbResult.Success = true;
            dbResult.Message = "删除成功";
            return dbResult;
        }
        /// <summary>
        /// 保存修箱项
        /// </summary>
        /// <param name="bodyList"></param>
        /// <param name="PID"></param>
        /// <param name="userid"></param>
        /// <returns></returns>
        public static DBResult SaveSaleToOpCtnRepair(List<OpCtnApplySaleitems> bodyList, string PID, string userid)
        {
            // Creates one op_ctnrepair row per sale item under PID, copying ITEMNAME into
            // REPAIRITEMS and starting each row with a fixed entry-status literal. Rows are always
            // inserted and never matched against existing ones, so calling it twice with the same
            // list creates duplicates. A null list commits nothing and reports success.
            DBResult dbResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    DbCommand hddb = db.GetSqlStringCommand(@"insert into op_ctnrepair (GID,LINKGID,REPAIRITEMS,INPUTBY,INPUTTIME,AUDITSTATUS) 
                                   values (@GID,@LINKGID,@REPAIRITEMS,@INPUTBY,@INPUTTIME,@AUDITSTATUS) ");
                    if (bodyList != null)
                    {
                        foreach (var item in bodyList)
                        {
                            // The single insert command is reused, so parameters must be cleared
                            // before each item adds its own.
                            hddb.Parameters.Clear();
                            db.AddInParameter(hddb, "@GID", DbType.String, System.Guid.NewGuid().ToString());
                            db.AddInParameter(hddb, "@LINKGID", DbType.String, PID);
                            db.AddInParameter(hddb, "@REPAIRITEMS", DbType.String, item.ITEMNAME);
                            db.AddInParameter(hddb, "@INPUTBY", DbType.String, userid);
                            db.AddInParameter(hddb, "@INPUTTIME", DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                            db.AddInParameter(hddb, "@AUDITSTATUS", DbType.String, "录入状态");
                            db.ExecuteNonQuery(hddb, trans);
                        }
                    }
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }
            dbResult.Success = true;
            dbResult.Message = "保存成功" + dbResult.Message;
            return dbResult;
        }

        /// <summary>
        /// 自动生成费用
        /// </summary>
        /// <param name="bodyList"></param>
        /// <param name="bsno"></param>
        /// <param name="userid"></param>
        /// <param name="ctnnum"></param>
        /// <returns></returns>
        public static DBResult SaveFee(List<OpCtnApplyCostitems> bodyList, string bsno, string userid, short ctnnum)
        {
            // Copies cost items into ch_fee rows for business number bsno as per-container fees.
            // Each row gets FEETYPE 2 and quantity 1. The item's AMOUNT divided by ctnnum becomes
            // the unit price, amount, untaxed amount, taxed unit price and PREAMOUNT; for AMOUNT
            // 300 and ctnnum 3 all five are 100. A ctnnum of 0 keeps the full amount. ITEMSNO
            // supplies both SORT and LINENUM.
            DBResult dbResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    DbCommand hddb = db.GetSqlStringCommand(@"INSERT INTO ch_fee(GID, BSNO, FEETYPE, FEENAME, FEEDESCRIPTION, CUSTOMERTYPE, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY, AMOUNT, CURRENCY,
                                             EXCHANGERATE, REASON, REMARK, COMMISSIONRATE,ENTEROPERATOR, ENTERDATE,ISOPEN, ISADVANCEDPAY, SORT, FEESTATUS, FEEFRT,  
                                             TAXRATE,NOTAXAMOUNT,ACCTAXRATE,LINENUM,TAXUNITPRICE,MODIFIEDUSER,MODIFIEDTIME,WMSOUTBSNO,PREAMOUNT,INPUTMODE) 
                                             VALUES 
                                             (@gid,@bsno,@fee_type,@fee_name,@fee_description,@customer_type,@customer_name,@unit,@unit_price,@quantity,@amount,@currency, 
                                             @exchange_rate,@reason,@remark,@comm_rate,@enter_operator,@enter_date,@is_open,@is_advance_pay,@sort,@fee_status,@fee_frt, 
                                             @taxrate,@notaxamount,@acctaxrate,@LINENUM,@taxunit_price,@MODIFIEDUSER,@MODIFIEDTIME,@WMSOUTBSNO,@PREAMOUNT,@INPUTMODE) ");
                    if (bodyList != null)
                    {
                        foreach (var item in bodyList)
                        {
                            hddb.Parameters.Clear();
                            db.AddInParameter(hddb, "@gid", DbType.String, System.Guid.NewGuid().ToString());
                            db.AddInParameter(hddb, "@bsno", DbType.String, bsno);
                            // FEETYPE is 2 for these rows and 1 for the single row SaveFeeDR
                            // writes; both are bound as Int16.
                            db.AddInParameter(hddb, "@fee_type", DbType.Int16, 2);
                            db.AddInParameter(hddb, "@fee_name", DbType.String, item.FEENAME);
                            db.AddInParameter(hddb, "@customer_type", DbType.String, "");
                            db.AddInParameter(hddb, "@customer_name", DbType.String, item.CUSTOMERNAME);
                            db.AddInParameter(hddb, "@unit", DbType.String, item.UNIT);
                            // Decimal division keeps the fraction, so AMOUNT 100 over ctnnum 3
                            // gives 33.333…; how much precision is stored depends on the column.
                            if (ctnnum != 0)
                                db.AddInParameter(hddb, "@unit_price", DbType.Decimal, item.AMOUNT / ctnnum);
                            else
                                db.AddInParameter(hddb, "@unit_price", DbType.Decimal, item.AMOUNT);
                            db.AddInParameter(hddb, "@fee_description", DbType.String, "");
                            db.AddInParameter(hddb, "@quantity", DbType.Decimal, 1);
                            if (ctnnum != 0)
                                db.AddInParameter(hddb, "@amount", DbType.Decimal, item.AMOUNT / ctnnum);
                            else
                                db.AddInParameter(hddb, "@amount", DbType.Decimal, item.AMOUNT);
                            db.AddInParameter(hddb, "@currency", DbType.String, item.CURRENCY);
                            db.AddInParameter(hddb, "@exchange_rate", DbType.Decimal, item.EXCHANGERATE);
                            db.AddInParameter(hddb, "@reason", DbType.String, "");
                            db.AddInParameter(hddb, "@remark", DbType.String, item.REMARKS);
                            db.AddInParameter(hddb, "@comm_rate", DbType.Decimal, 0);
                            db.AddInParameter(hddb, "@enter_operator", DbType.String, userid);
                            db.AddInParameter(hddb, "@enter_date", DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                            db.AddInParameter(hddb, "@is_open", DbType.String, "0");
                            db.AddInParameter(hddb, "@is_advance_pay", DbType.String, "0");
                            db.AddInParameter(hddb, "@sort", DbType.Int16, item.ITEMSNO);
                            db.AddInParameter(hddb, "@fee_status", DbType.Int16, 1);
                            db.AddInParameter(hddb, "@fee_frt", DbType.String, "");
                            // Tax rates are written as 0, which is why the untaxed amount equals
                            // the amount on every row this method creates.
                            db.AddInParameter(hddb, "@taxrate", DbType.Decimal, 0);
                            if (ctnnum != 0)
                                db.AddInParameter(hddb, "@notaxamount", DbType.Decimal, item.AMOUNT / ctnnum);
                            else
                                db.AddInParameter(hddb, "@notaxamount", DbType.Decimal, item.AMOUNT);
                            db.AddInParameter(hddb, "@acctaxrate", DbType.Decimal, 0);
                            db.AddInParameter(hddb, "@LINENUM", DbType.Int16, item.ITEMSNO);
                            if (ctnnum != 0)
                                db.AddInParameter(hddb, "@taxunit_price", DbType.Decimal, item.AMOUNT / ctnnum);
                            else
                                db.AddInParameter(hddb, "@taxunit_price", DbType.Decimal, item.AMOUNT);
                            db.AddInParameter(hddb, "@MODIFIEDUSER", DbType.String, userid);
                            db.AddInParameter(hddb, "@MODIFIEDTIME", DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                            db.AddInParameter(hddb, "@WMSOUTBSNO", DbType.String, "");
                            if (ctnnum != 0)
                                db.AddInParameter(hddb, "@PREAMOUNT", DbType.Decimal, item.AMOUNT / ctnnum);
                            else
                                db.AddInParameter(hddb, "@PREAMOUNT", DbType.Decimal, item.AMOUNT);
                            // PRICETYPE codes 1 to 4 map to fixed INPUTMODE literals. Any other
                            // value, including null, writes an empty string.
                            if (item.PRICETYPE == "1")
                                db.AddInParameter(hddb, "@INPUTMODE", DbType.String, "海运出口报价");
                            else if (item.PRICETYPE == "2")
                                db.AddInParameter(hddb, "@INPUTMODE", DbType.String, "海运进口报价");
                            else if (item.PRICETYPE == "3")
                                db.AddInParameter(hddb, "@INPUTMODE", DbType.String, "代理报价");
                            else if (item.PRICETYPE == "4")
                                db.AddInParameter(hddb, "@INPUTMODE", DbType.String, "场站报价");
                            else
                                db.AddInParameter(hddb, "@INPUTMODE", DbType.String, "");

                            db.ExecuteNonQuery(hddb, trans);
                        }
                    }
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }
            dbResult.Success = true;
            dbResult.Message = "保存成功" + dbResult.Message;
            return dbResult;
        }

        /// <summary>
        /// Writes one ch_fee row for bsno with FEETYPE 1, a fixed fee name, customer name and unit,
        /// and currency USD. ctnprice is the unit price and ctnnum the quantity, so ctnprice 500
        /// and ctnnum 4 give an amount, untaxed amount and PREAMOUNT of 2000. With ctnnum 0 the
        /// amount falls back to ctnprice while the quantity stays 0.
        /// </summary>
        public static DBResult SaveFeeDR(decimal ctnprice, string bsno, string userid, short ctnnum)
        {
            DBResult dbResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    DbCommand hddb = db.GetSqlStringCommand(@"INSERT INTO ch_fee(GID, BSNO, FEETYPE, FEENAME, FEEDESCRIPTION, CUSTOMERTYPE, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY, AMOUNT, CURRENCY,
                                             EXCHANGERATE, REASON, REMARK, COMMISSIONRATE,ENTEROPERATOR, ENTERDATE,ISOPEN, ISADVANCEDPAY, SORT, FEESTATUS, FEEFRT,  
                                             TAXRATE,NOTAXAMOUNT,ACCTAXRATE,LINENUM,TAXUNITPRICE,MODIFIEDUSER,MODIFIEDTIME,WMSOUTBSNO,PREAMOUNT,INPUTMODE) 
                                             VALUES 
                                             (@gid,@bsno,@fee_type,@fee_name,@fee_description,@customer_type,@customer_name,@unit,@unit_price,@quantity,@amount,@currency, 
                                             @exchange_rate,@reason,@remark,@comm_rate,@enter_operator,@enter_date,@is_open,@is_advance_pay,@sort,@fee_status,@fee_frt, 
                                             @taxrate,@notaxamount,@acctaxrate,@LINENUM,@taxunit_price,@MODIFIEDUSER,@MODIFIEDTIME,@WMSOUTBSNO,@PREAMOUNT,@INPUTMODE) ");
                    // Only an empty string skips the insert; a null bsno passes the check and is
                    // written. When skipped, the empty transaction still commits and success is
                    // reported.
                    if (bsno != "")
                    {
                        hddb.Parameters.Clear();
                        db.AddInParameter(hddb, "@gid", DbType.String, System.Guid.NewGuid().ToString());
                        db.AddInParameter(hddb, "@bsno", DbType.String, bsno);
                        db.AddInParameter(hddb, "@fee_type", DbType.Int16, 1);
                        db.AddInParameter(hddb, "@fee_name", DbType.String, "海运费");
                        db.AddInParameter(hddb, "@customer_type", DbType.String, "");
                        db.AddInParameter(hddb, "@customer_name", DbType.String, "示例物流公司");
                        db.AddInParameter(hddb, "@unit", DbType.String, "TEU");
                        db.AddInParameter(hddb, "@unit_price", DbType.Decimal, ctnprice);
                        db.AddInParameter(hddb, "@fee_description", DbType.String, "");
                        db.AddInParameter(hddb, "@quantity", DbType.Decimal, ctnnum);
                        if (ctnnum != 0)
                            db.AddInParameter(hddb, "@amount", DbType.Decimal, ctnprice * ctnnum);
                        else
                            db.AddInParameter(hddb, "@amount", DbType.Decimal, ctnprice);
                        db.AddInParameter(hddb, "@currency", DbType.String, "USD");
                        // The exchange rate comes from MsChFeeDAL.GetUsdExrate called with two
                        // empty strings, not from this class's GetUsdExrate. It is evaluated
                        // inside the try block, so a failure there also rolls back and returns the
                        // generic message.
                        db.AddInParameter(hddb, "@exchange_rate", DbType.Decimal, CalbeRo.MvcShipping.DAL.MsChFeeDAL.MsChFeeDAL.GetUsdExrate("", ""));
                        db.AddInParameter(hddb, "@reason", DbType.String, "");
                        db.AddInParameter(hddb, "@remark", DbType.String, "");
                        db.AddInParameter(hddb, "@comm_rate", DbType.Decimal, 0);
                        db.AddInParameter(hddb, "@enter_operator", DbType.String, userid);
                        db.AddInParameter(hddb, "@enter_date", DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                        db.AddInParameter(hddb, "@is_open", DbType.String, "0");
                        db.AddInParameter(hddb, "@is_advance_pay", DbType.String, "0");
                        db.AddInParameter(hddb, "@sort", DbType.Int16, 0);
                        db.AddInParameter(hddb, "@fee_status", DbType.Int16, 1);
                        db.AddInParameter(hddb, "@fee_frt", DbType.String, "");
                        db.AddInParameter(hddb, "@taxrate", DbType.Decimal, 0);
                        if (ctnnum != 0)
                            db.AddInParameter(hddb, "@notaxamount", DbType.Decimal, ctnprice * ctnnum);
                        else
                            db.AddInParameter(hddb, "@notaxamount", DbType.Decimal, ctnprice);
                        db.AddInParameter(hddb, "@acctaxrate", DbType.Decimal, 0);
                        db.AddInParameter(hddb, "@LINENUM", DbType.Int16, 0);
                        // TAXUNITPRICE is written as 0 here, whereas SaveFee fills it with the
                        // per-container amount.
                        db.AddInParameter(hddb, "@taxunit_price", DbType.Decimal, 0);
                        db.AddInParameter(hddb, "@MODIFIEDUSER", DbType.String, userid);
                        db.AddInParameter(hddb, "@MODIFIEDTIME", DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                        db.AddInParameter(hddb, "@WMSOUTBSNO", DbType.String, "");
                        if (ctnnum != 0)
                            db.AddInParameter(hddb, "@PREAMOUNT", DbType.Decimal, ctnprice * ctnnum);
                        else
                            db.AddInParameter(hddb, "@PREAMOUNT", DbType.Decimal, ctnprice);
                        db.AddInParameter(hddb, "@INPUTMODE", DbType.String, "手工");
                        db.ExecuteNonQuery(hddb, trans);
                    }
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "保存出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }
            dbResult.Success = true;
            dbResult.Message = "保存成功" + dbResult.Message;
            return dbResult;
        }

        /// <summary>
        /// 审核操作
        /// </summary>
        /// <param name="GID"></param>
        /// <returns></returns>
        public static DBResult SubmitGoodsAudit(string GID)
        {
            // Sets the goods AUDITSTATUS of one application to the submitted literal.
            // SubmitGoodsAuditBack restores the not-submitted literal and AuditGoods records the
            // outcome. None of the three checks the current status first.
            DBResult dbResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    DbCommand hddb = db.GetSqlStringCommand("update op_ctnapply set AUDITSTATUS='提交审核' where GID=@GID");
                    db.AddInParameter(hddb, "@GID", DbType.String, GID);
                    db.ExecuteNonQuery(hddb, trans);
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "提交审核出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }
            dbResult.Success = true;
            dbResult.Message = "提交审核成功";
            return dbResult;
        }
        /// <summary>
        /// 撤销操作
        /// </summary>
        /// <param name="GID"></param>
        /// <returns></returns>
        public static DBResult SubmitGoodsAuditBack(string GID)
        {
            // Resets AUDITSTATUS to the not-submitted literal whatever its current value, leaving
            // BSSTATUS and any audit result already recorded as they are.
            DBResult dbResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    DbCommand hddb = db.GetSqlStringCommand("update op_ctnapply set AUDITSTATUS='未提交' where GID=@GID");
                    db.AddInParameter(hddb, "@GID", DbType.String, GID);
                    db.ExecuteNonQuery(hddb, trans);
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "撤销审核出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }
            dbResult.Success = true;
            dbResult.Message = "撤销审核成功";
            return dbResult;
        }

        /// <summary>
        /// Stamps each listed op_price_items row with FEESTATUS 0 and the caller and current time
        /// as auditor, one update per GID inside a single transaction. AuditBack sets FEESTATUS 6
        /// and clears the auditor and date, so the two methods move a row between those two values.
        /// </summary>
        public static DBResult AuditFee(List<Models.MsOpPrice.OpPriceItems> headData, string userid)
        {
            DBResult dbResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    if (headData != null)
                    {
                        DbCommand hddb;
                        foreach (var item in headData)
                        {
                            hddb = db.GetSqlStringCommand("update op_price_items set FEESTATUS=0,AUDITOPERATOR=@AUDITOPERATOR,AUDITDATE=@AUDITDATE where GID=@GID");
                            db.AddInParameter(hddb, "@AUDITOPERATOR", DbType.String, userid);
                            db.AddInParameter(hddb, "@AUDITDATE", DbType.String, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                            db.AddInParameter(hddb, "@GID", DbType.String, item.GID);
                            db.ExecuteNonQuery(hddb, trans);

                        }
                    }
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "删除出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }
            dbResult.Success = true;
            dbResult.Message = "删除成功";
            return dbResult;
        }

        /// <summary>
        /// Reverses AuditFee for each GID, writing FEESTATUS 6, an empty AUDITOPERATOR and a NULL
        /// AUDITDATE, all in one transaction. A null list commits nothing and reports success.
        /// </summary>
        public static DBResult AuditBack(List<Models.MsOpPrice.OpPriceItems> headData)
        {
            DBResult dbResult = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction trans = conn.BeginTransaction();
                try
                {
                    if (headData != null)
                    {
                        DbCommand hddb;
                        foreach (var item in headData)
                        {
                            hddb = db.GetSqlStringCommand("update op_price_items set FEESTATUS=6,AUDITOPERATOR='',AUDITDATE=null where GID=@GID");
                            db.AddInParameter(hddb, "@GID", DbType.String, item.GID);
                            db.ExecuteNonQuery(hddb, trans);

                        }
                    }
                    trans.Commit();
                }
                catch (Exception)
                {
                    trans.Rollback();
                    dbResult.Success = false;
                    dbResult.Message = "删除出现错误，请重试或联系系统管理员";
                    return dbResult;
                }
            }
            dbResult.Success = true;
            dbResult.Message = "删除成功";
            return dbResult;
        }

        /// <summary>
        /// 生成业务卡编号
        /// </summary>
        /// <param name="masterbsno"></param>
        /// <returns></returns>
        public static string GetBillBsNo(string masterbsno)
        {
            // Derives the next card number under masterbsno from the highest existing op_ctnbscard
            // bsno that contains it. With masterbsno A100 and a highest match A10003, the suffix
            // 03 parses to 3 and the result is A10004. With no match the result is A10001.
            EntityDA.T_ALL_DA dData = new EntityDA.T_ALL_DA();

            StringBuilder sql = new StringBuilder();
            // The LIKE pattern accepts masterbsno anywhere inside bsno, and ordering is by text,
            // so the top row is the lexically greatest match. The value is bound as a parameter
            // and concatenated with the wildcards in SQL.
            sql.Append("select top 1 bsno from op_ctnbscard where bsno like '%' + @MASTERBSNO + '%' order by bsno desc ");
            int bsnonum = 1;
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(sql.ToString());
            db.AddInParameter(cmd, "@MASTERBSNO", DbType.String, masterbsno);
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                string bsno, strno;
                while (dr.Read())
                {
                    bsno = Convert.ToString(dr["bsno"]);
                    // Replace removes every occurrence of masterbsno, leaving the suffix. A suffix
                    // that is empty, not numeric, or outside the 16-bit range makes
                    // Convert.ToInt16 throw, and the empty catch then leaves bsnonum at 1.
                    strno = bsno.Replace(masterbsno, "");
                    try
                    {
                        bsnonum = Convert.ToInt16(strno) + 1;
                    }
                    catch (Exception)
                    {
                    }
                }
                dr.Close();
            }
            string bsnostr = bsnonum.ToString();
            // Only a single digit gets a leading zero: 4 becomes 04, while 12 and 100 are appended
            // unchanged.
            if (bsnostr.Length == 1) bsnostr = "0" + bsnostr;
            return masterbsno + bsnostr;
        }

        /// <summary>
        /// 获取汇率
        /// </summary>
        /// <param name="currdate"></param>
        /// <param name="curr"></param>
        /// <returns></returns>
        public static decimal GetUsdExrate(string currdate, string curr)
        {
            // Returns an exchange rate, or -1 when no rate row is found. An empty currdate reads
            // DEFAULTRATE of the USD row in code_currency. Otherwise it reads the
            // currency_exchange VALUE for curr whose STARTTIME to ENDTIME range includes currdate,
            // both ends inclusive. If none matches, it falls back to the USD DEFAULTRATE, whatever
            // curr was.
            decimal rate = -1;
            if (currdate == "")
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("Select CODENAME,DEFAULTRATE ");
                strSql.Append(" from code_currency where CODENAME='USD'");
                Database db = DatabaseFactory.CreateDatabase();
                using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
                {
                    // If several rows match, the loop keeps the last one read. The query has no
                    // ORDER BY, so the database decides which row that is.
                    while (dr.Read())
                    {
                        rate = Convert.ToDecimal(dr["DEFAULTRATE"]);
                    }
                    dr.Close();
                }
            }
            else
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("Select CURRENCYID,VALUE ");
                strSql.Append(" from currency_exchange ");
                strSql.Append(" left join code_currency c on (c.GID=currency_exchange.CURRENCYID) ");
                // currdate is bound as text and compared with STARTTIME and ENDTIME by the
                // database. SetData passes BSDATE in yyyy-MM-dd form.
                strSql.Append(" where c.CODENAME=@CURR and STARTTIME<=@CURRDATE and ENDTIME>=@CURRDATE");
                Database db = DatabaseFactory.CreateDatabase();
                DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
                db.AddInParameter(cmd, "@CURR", DbType.String, curr);
                db.AddInParameter(cmd, "@CURRDATE", DbType.String, currdate);
                using (IDataReader dr = db.ExecuteReader(cmd))
                {
                    while (dr.Read())
                    {
                        rate = Convert.ToDecimal(dr["VALUE"]);
                    }
                    dr.Close();
                }

                // -1 doubles as the not-found marker, so a stored rate of exactly -1 would also
                // trigger this fallback.
                if (rate == -1)
                {
                    StringBuilder strSql1 = new StringBuilder();
                    strSql1.Append("Select CODENAME,DEFAULTRATE ");
                    strSql1.Append(" from code_currency where CODENAME='USD'");

                    using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql1.ToString()))
                    {
                        while (dr.Read())
                        {
                            rate = Convert.ToDecimal(dr["DEFAULTRATE"]);
                        }
                        dr.Close();
                    }
                }
            }
            return rate;
        }
        #region 数据范围相关


        /// <summary>
        /// 根据条件设置数据范围
        /// </summary>
        /// <param name="tb"></param>
        /// <param name="userid"></param>
        /// <param name="username"></param>
        /// <param name="companyid"></param>
        /// <returns></returns>
        public static string GetRangDAStr(string tb,string userid,string username,string companyid)
        {
            // Turns the user's VISIBLERANGE for the modOpCtnApply authority entry into a WHERE
            // fragment on alias b. 4, or no matching authority row, gives 1=2, which matches
            // nothing. 3 limits to rows the user entered or is named on as OP, SALE or
            // AGENTINPUTBY. 2 limits to the department or the company. 1 limits to the company.
            // Any other value returns an empty string.
            string rtn = "";
            string name = "modOpCtnApply";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            // ISDELETE=0 skips removed authority rows, and only the first returned row is used,
            // because the loop below breaks after one read.
            strSql.Append("  where [NAME]=@NAME and USERID=@USERID and ISDELETE=0");
            // Both start at 4, so a user with no authority row sees nothing rather than
            // everything.
            string visiblerange = "4";
            string operaterange = "4";
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "@NAME", DbType.String, name);
            db.AddInParameter(cmd, "@USERID", DbType.String, userid);
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                while (dr.Read())
                {
                    visiblerange = Convert.ToString(dr["VISIBLERANGE"]);
                    operaterange = Convert.ToString(dr["OPERATERANGE"]);
                    break;
                }
                dr.Close();
            }
            if (visiblerange == "4")
            {
                rtn = "1=2";
            }
            else if (visiblerange == "3")//本人
            {
                // User id and name are inlined as quoted literals through SqlText. For user u1
                // named ab the fragment is (b.inputby='u1' or b.OP='ab' OR b.SALE='ab' or
                // b.AGENTINPUTBY='ab').
                rtn = " (b.inputby='" + SqlText(userid) + "' or b.OP='" + SqlText(username) + "' OR b.SALE='" + SqlText(username) + "' or b.AGENTINPUTBY='" + SqlText(username) + "' )";
            }
            else if (visiblerange == "2")//业务部门
            {
                // Only tb equal to index expands the department. Every other tb, including the
                // pricetype that GetDataList passes through, gets the company filter.
                if (tb == "index")
                {
                    RangeDA rdata = new RangeDA();
                    string deptname = rdata.GetDEPTNAME(userid);
                    StringBuilder strSqlEmp = new StringBuilder();
                    // Selects users who belong to companyid in user_company and whose
                    // user_baseinfo DEPTNAME equals the user's department, so a colleague in the
                    // same department but another company is left out.
                    strSqlEmp.Append(" select GID,SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID=@COMPANYID) and GID in (select userid from user_baseinfo where DEPTNAME=@DEPTNAME)");
                    DbCommand cmdEmp = db.GetSqlStringCommand(strSqlEmp.ToString());
                    db.AddInParameter(cmdEmp, "@COMPANYID", DbType.String, companyid);
                    db.AddInParameter(cmdEmp, "@DEPTNAME", DbType.String, deptname);

                    using (IDataReader dremp = db.ExecuteReader(cmdEmp))
                    {
                        rtn = "";
                        while (dremp.Read())
                        {
                            // Each user adds four OR terms, the first of which opens a
                            // parenthesis. Two users g1 and g2 give (b.INPUTBY='g1' or … or
                            // b.INPUTBY='g2' or … ) once the closing parenthesis is appended after
                            // the loop.
                            if (rtn == "")
                            {
                                rtn = " (b.INPUTBY='" + SqlText(Convert.ToString(dremp["GID"])) + "' or b.OP='" + SqlText(Convert.ToString(dremp["SHOWNAME"])) + "' OR b.SALE='" + SqlText(Convert.ToString(dremp["SHOWNAME"])) + "' OR b.AGENTINPUTBY='" + SqlText(Convert.ToString(dremp["SHOWNAME"])) + "' ";
                            }
                            else
                            {
                                rtn = rtn + " or b.INPUTBY='" + SqlText(Convert.ToString(dremp["GID"])) + "' or b.OP='" + SqlText(Convert.ToString(dremp["SHOWNAME"])) + "' OR b.SALE='" + SqlText(Convert.ToString(dremp["SHOWNAME"])) + "' OR b.AGENTINPUTBY='" + SqlText(Convert.ToString(dremp["SHOWNAME"])) + "' ";
                            }
                        }
                        // An empty department list falls back to 1=2, so a user whose department
                        // has no members in this company sees nothing.
                        if (rtn == "") rtn = "1=2"; else rtn = rtn + ")";
                        dremp.Close();
                    }
                }
                else
                {
                    rtn = " b.COMPANYID='" + SqlText(companyid) + "'";
                }
            }
            else if (visiblerange == "1")//全部
            {
                // The company filter is the same as the non-index case of range 2; companyid is
                // inlined through SqlText.
                rtn = " b.COMPANYID='" + SqlText(companyid) + "'";
            }
            return rtn;
        }

        /// <summary>
        /// 转义条件文本中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlText(string value)
        {
            // Doubles every single quote so a value can sit inside a quoted SQL literal: a'b
            // becomes a''b. Null passes through unchanged, and string concatenation in
            // GetRangDAStr then renders it as an empty literal such as b.COMPANYID=''.
            return value == null ? null : value.Replace("'", "''");
        }

        #endregion
    }
}
