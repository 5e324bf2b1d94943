/*
 * Builds and runs the SQL for statements of account kept in ch_dui. It reads statement headers
 * with fee totals, the bills (BSNO) and fees attached to a statement, the bills and fees that can
 * still be added, and print queries shaped by each statement format's fee and sort settings. Read
 * methods assemble a text query and hand it to a private SetXxx mapper, which opens a reader and
 * copies each row into a model, skipping DBNull for most numeric columns. Write methods each open
 * their own connection and transaction, link fees by setting ch_fee.ISDEBIT and DEBITNO or by
 * inserting ch_dui_detail and ch_dui_bill rows, and report through a DBResult. Callers pass raw
 * WHERE bodies, to which GetRangDAStr and GetBillRangDAStr add an OP/SALE filter taken from the
 * user's authority row.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.MvcShipping.Models.MsChDui;
using CalbeRo.MvcShipping.Models.MsSysParamSet;
using CalbeRo.MvcShipping.DAL.MsSysParamSet;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.EntityDA;
using HcUtility.Comm;
using System.Collections.Generic;
using ChDuiView = CalbeRo.MvcShipping.Models.MsChDuiView;

namespace CalbeRo.MvcShipping.DAL.MsChDui
{
    /// <summary>
    /// 对账单DAL
    /// </summary>
    public class MsChDuiDAL
    {
        #region 对账单明细操作
        /// <summary>
        /// 查询操作
        /// </summary>
        /// <returns></returns>
        public static List<ChDui> GetDataList(string strCondition,string userid, string usercode, string orgcode,string sort=null)
        {
            // Builds the user's row-visibility filter on OP from the modChDuiFeeList authority
            // row. An empty result means no extra filter is added.
            string userdasql = GetRangDAStr("", userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(userdasql))
            {
                // Example: strCondition "DUINO='D1'" with userdasql " (OP='op1')" becomes
                // "DUINO='D1' and  (OP='op1')". With no caller condition, the filter alone becomes
                // the WHERE body.
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + userdasql;
                }
                else
                {
                    strCondition = userdasql;
                }
            }

            // Selects the ch_dui header columns and sums the fee figures per statement. Every
            // non-aggregated column must also appear in the GROUP BY below, so adding a header
            // column means adding it in both places.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("DUINO,CUSTNAME");
            strSql.Append(",DUIDATE");
            strSql.Append(",OP,DUINAME");
            strSql.Append(",DM_ID,REMARKS,DC,ISNOSTL,ISNOTAX,BILLSTATUS");
            // Correlated subquery that turns the numeric BILLSTATUS into its display name from
            // tSysEnumValue for language 0. It yields null when no enum row matches, and SetData
            // reads that null back as an empty string.
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97006 and EnumValueID=ch_dui.BILLSTATUS) as BILLSTATUSREF");
            // Each balance is a debit or credit total minus its settled part, per currency bucket.
            // With RMBDR summing to 1000 and STLRMBDR to 400, BALRMBDR is 600. The same pattern
            // repeats for USD, OT and TTL.
            strSql.Append(",SUM(f.RMBDR) AS RMBDR,SUM(f.RMBCR) RMBCR,SUM(f.RMBDR-f.STLRMBDR) AS BALRMBDR,SUM(f.RMBCR-f.STLRMBCR) AS BALRMBCR,");
            strSql.Append("SUM(f.USDDR) AS USDDR,SUM(f.USDCR) USDCR");
            strSql.Append(",SUM(f.USDDR-f.STLUSDDR) AS BALUSDDR,SUM(f.USDCR-f.STLUSDCR) AS BALUSDCR,SUM(f.OTDR) OTDR,SUM(f.OTCR) OTCR,");
            strSql.Append("SUM(f.OTDR-f.STLOTDR) AS BALOTDR,SUM(f.OTCR-f.STLOTCR) as BALOTCR");
            strSql.Append(",SUM(f.TTLDR) AS TTLDR,SUM(f.TTLCR) AS TTLCR,SUM(f.TTLDR-f.STLTTLDR) AS BALTTLDR,SUM(f.TTLCR-f.STLTTLCR) as BALTTLCR,SUM(f.NOINVOICE) as NOINVOICE");
            strSql.Append(" from ch_dui  ");
            // The left join keeps statements that have no fees. Their SUM columns come back null,
            // and SetData then leaves those model amounts unset.
            strSql.Append(" left join v_dui_allfee_sum f on (f.DEBITNO=ch_dui.DUINO)");
            // strCondition is inserted as-is, so it may reference ch_dui columns and the alias f
            // of the fee view.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // Grouping by every header column yields one row per statement, so all the fee sums
            // are per DUINO.
            strSql.Append("GROUP BY DUINO,CUSTNAME");
            strSql.Append(",DUIDATE");
            strSql.Append(",OP,DUINAME");
            strSql.Append(",DM_ID,REMARKS,DC,ISNOSTL,BILLSTATUS,ISNOTAX");
            // DatasetSort.Getsortstring turns the caller's sort argument into an ORDER BY list.
            // When it returns empty, the highest statement numbers come first.
            string sortStr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortStr))
            {
                strSql.Append(" order by " + sortStr);
            }
            else
            {
                strSql.Append(" order by DUINO DESC");
            }
            return SetData(strSql);
        }


        /// <summary>
        /// 根据条件获取一条记录
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static ChDui GetData(string condition,string userid, string usercode, string orgcode)
        {
            ChDui chDui = null;
            // Reuses GetDataList with no sort argument, so the same visibility filter applies.
            // When several statements match, the first one in DUINO DESC order is returned.
            List<ChDui> matchChDuiList = GetDataList(condition, userid, usercode, orgcode);
            if (matchChDuiList.Count > 0)
                chDui = matchChDuiList[0];
            // Never returns null. With no match the caller gets a new, empty ChDui, so callers
            // must test a key field such as DUINO rather than null.
            if (chDui == null)
            {
                chDui = new ChDui();
            }
            return chDui;
        }

        /// <summary>
        /// Maps the rows of GetDataList's query onto ChDui models, using the default database from
        /// DatabaseFactory. The column names read here must match the aliases in that SELECT.
        /// </summary>
        private static List<ChDui> SetData(StringBuilder strSql)
        {
            List<ChDui> list = new List<ChDui>();
            Database db = DatabaseFactory.CreateDatabase();
            // The using block disposes the reader even if a conversion throws. The exception then
            // propagates, and no partial list is returned.
            using (IDataReader rdr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (rdr.Read())
                {
                    ChDui model = new ChDui();
                    // Convert.ToString maps DBNull to an empty string, so the text columns need no
                    // null check.
                    model.DUINO = Convert.ToString(rdr["DUINO"]);
                    model.CUSTNAME = Convert.ToString(rdr["CUSTNAME"]);
                    model.OP = Convert.ToString(rdr["OP"]);
                    model.DUINAME = Convert.ToString(rdr["DUINAME"]);
                    // Numeric columns are checked for DBNull before Convert.ToInt32 or ToDecimal,
                    // because converting DBNull to a number throws. A skipped field keeps the
                    // model's default value.
                    if (rdr["BILLSTATUS"] != DBNull.Value) model.BILLSTATUS = Convert.ToInt32(rdr["BILLSTATUS"]);
                    model.BILLSTATUSREF = Convert.ToString(rdr["BILLSTATUSREF"]);
                    model.DM_ID  = Convert.ToString(rdr["DM_ID"]);
                    model.DC  = Convert.ToString(rdr["DC"]);
                    model.ISNOSTL = Convert.ToString(rdr["ISNOSTL"]);
                    model.ISNOTAX = Convert.ToString(rdr["ISNOTAX"]);
                    if (rdr["DUIDATE"] != DBNull.Value) model.DUIDATE = Convert.ToString(rdr["DUIDATE"]);
                    model.REMARKS = Convert.ToString(rdr["REMARKS"]);
                    if (rdr["RMBDR"] != DBNull.Value) model.RMBDR = Convert.ToDecimal(rdr["RMBDR"]);
                    if (rdr["RMBCR"] != DBNull.Value) model.RMBCR = Convert.ToDecimal(rdr["RMBCR"]);
                    if (rdr["BALRMBDR"] != DBNull.Value) model.BALRMBDR = Convert.ToDecimal(rdr["BALRMBDR"]);
                    if (rdr["BALRMBCR"] != DBNull.Value) model.BALRMBCR = Convert.ToDecimal(rdr["BALRMBCR"]);
                    if (rdr["USDDR"] != DBNull.Value) model.USDDR = Convert.ToDecimal(rdr["USDDR"]);
                    if (rdr["USDCR"] != DBNull.Value) model.USDCR = Convert.ToDecimal(rdr["USDCR"]);
                    if (rdr["BALUSDDR"] != DBNull.Value) model.BALUSDDR = Convert.ToDecimal(rdr["BALUSDDR"]);
                    if (rdr["BALUSDCR"] != DBNull.Value) model.BALUSDCR = Convert.ToDecimal(rdr["BALUSDCR"]);
                    if (rdr["OTDR"] != DBNull.Value) model.OTDR = Convert.ToDecimal(rdr["OTDR"]);
                    if (rdr["OTCR"] != DBNull.Value) model.OTCR = Convert.ToDecimal(rdr["OTCR"]);
                    if (rdr["BALOTDR"] != DBNull.Value) model.BALOTDR = Convert.ToDecimal(rdr["BALOTDR"]);
                    if (rdr["BALOTCR"] != DBNull.Value) model.BALOTCR = Convert.ToDecimal(rdr["BALOTCR"]);

                    if (rdr["TTLDR"] != DBNull.Value) model.TTLDR = Convert.ToDecimal(rdr["TTLDR"]);
                    if (rdr["TTLCR"] != DBNull.Value) model.TTLCR = Convert.ToDecimal(rdr["TTLCR"]);
                    if (rdr["BALTTLDR"] != DBNull.Value) model.BALTTLDR = Convert.ToDecimal(rdr["BALTTLDR"]);
                    if (rdr["BALTTLCR"] != DBNull.Value) model.BALTTLCR = Convert.ToDecimal(rdr["BALTTLCR"]);

                    // ISINVOICE becomes 是 only when NOINVOICE sums to exactly 0. A statement with
                    // no fee rows (null sum) or with any non-zero sum keeps the model default.
                    // Example: NOINVOICE 0 gives 是; NOINVOICE 2 leaves the field unset.
                    if (rdr["NOINVOICE"] != DBNull.Value && Convert.ToDecimal(rdr["NOINVOICE"])==0) model.ISINVOICE="是";

                    list.Add(model);
                }
                rdr.Close();
            }
            return list;
        }

        /// <summary>
        /// 根据条件查询账单对应的费用汇总
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<ChDuiView.ChDuiBillView> GetBillList(string strCondition,string sort=null)
        {
            // Lists the bills attached to statements (ch_dui_bill), with operation data from
            // v_op_bill and per-bill, per-statement totals from v_dui_allfee_sum. No visibility
            // filter is added here; the caller's strCondition is the only restriction.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            // DISTINCT drops fully identical result rows, so a bill appears once per statement
            // unless its joined columns differ.
            strSql.Append(" Distinct d.BSNO,d.DUINO");
            strSql.Append(",b.OPLBNAME,b.MBLNO,b.CUSTNO,b.CUSTOMERNAME,b.VESSEL,b.VOYNO,b.ETD,b.CUSTOMNO");
            strSql.Append(",b.ACCDATE,b.SALE,b.OP");
            strSql.Append(",f.RMBDR,f.RMBCR,f.RMBDR-f.STLRMBDR AS BALRMBDR,f.RMBCR-f.STLRMBCR AS BALRMBCR,f.USDDR,f.USDCR");
            strSql.Append(",f.USDDR-f.STLUSDDR AS BALUSDDR,f.USDCR-f.STLUSDCR AS BALUSDCR,f.OTDR,f.OTCR,f.OTDR-f.STLOTDR AS BALOTDR,f.OTCR-f.STLOTCR as BALOTCR");
            strSql.Append(",f.TTLDR,f.TTLCR,f.TTLDR-f.STLTTLDR AS BALTTLDR,f.TTLCR-f.STLTTLCR as BALTTLCR");
            strSql.Append(" from ch_dui_bill d ");
            strSql.Append(" left join v_op_bill b on (b.BSNO=d.BSNO)");
            // The fee view is joined on both BSNO and DEBITNO, so only this bill's fees charged to
            // this statement are summed. A bill on two statements gets separate figures on each.
            strSql.Append(" left join v_dui_allfee_sum f on (f.BSNO=d.BSNO and f.DEBITNO=d.DUINO)");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            string sortStr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortStr))
            {
                strSql.Append(" order by "+sortStr);
            }
            else
            {
                // The default order is by sailing date, then master bill number.
                strSql.Append(" order by b.ETD,b.MBLNO ");
            }
            return SetBillData(strSql);
        }
        
        /// <summary>
        /// Copies GetBillList rows into ChDuiBillView. Amount columns are set only when not DBNull,
        /// which is the case for bills with no fees on the statement because of the left join.
        /// </summary>
        private static List<ChDuiView.ChDuiBillView> SetBillData(StringBuilder strSql)
        {
            List<ChDuiView.ChDuiBillView> list = new List<ChDuiView.ChDuiBillView>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader rdr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (rdr.Read())
                {
                    ChDuiView.ChDuiBillView model = new ChDuiView.ChDuiBillView();
                    model.DUINO = Convert.ToString(rdr["DUINO"]);
                    model.BSNO = Convert.ToString(rdr["BSNO"]);//业务类型编号
                    model.MBLNO = Convert.ToString(rdr["MBLNO"]);//主提单号
                    model.CUSTNO = Convert.ToString(rdr["CUSTNO"]);
                    model.OPLBNAME = Convert.ToString(rdr["OPLBNAME"]);
                    model.CUSTOMERNAME = Convert.ToString(rdr["CUSTOMERNAME"]);
                    model.VESSEL = Convert.ToString(rdr["VESSEL"]);
                    model.ETD = Convert.ToString(rdr["ETD"]);
                    model.CUSTOMERNAME = Convert.ToString(rdr["CUSTOMERNAME"]);//货主名称
                    model.VESSEL = Convert.ToString(rdr["VESSEL"]);//船名
                    model.VOYNO = Convert.ToString(rdr["VOYNO"]);//航次
                    model.ETD = Convert.ToString(rdr["ETD"]);//开船日期
                    model.ACCDATE = Convert.ToString(rdr["ACCDATE"]);//立帐日期
                    model.SALE = Convert.ToString(rdr["SALE"]);//销售
                    model.OP = Convert.ToString(rdr["OP"]);//经营
                    model.CUSTOMNO = Convert.ToString(rdr["CUSTOMNO"]);
                    if (rdr["RMBDR"] != DBNull.Value) model.RMBDR = Convert.ToDecimal(rdr["RMBDR"]);
                    if (rdr["RMBCR"] != DBNull.Value) model.RMBCR = Convert.ToDecimal(rdr["RMBCR"]);
                    if (rdr["BALRMBDR"] != DBNull.Value) model.BALRMBDR = Convert.ToDecimal(rdr["BALRMBDR"]);
                    if (rdr["BALRMBCR"] != DBNull.Value) model.BALRMBCR = Convert.ToDecimal(rdr["BALRMBCR"]);
                    if (rdr["USDDR"] != DBNull.Value) model.USDDR = Convert.ToDecimal(rdr["USDDR"]);
                    if (rdr["USDCR"] != DBNull.Value) model.USDCR = Convert.ToDecimal(rdr["USDCR"]);
                    if (rdr["BALUSDDR"] != DBNull.Value) model.BALUSDDR = Convert.ToDecimal(rdr["BALUSDDR"]);
                    if (rdr["BALUSDCR"] != DBNull.Value) model.BALUSDCR = Convert.ToDecimal(rdr["BALUSDCR"]);
                    if (rdr["OTDR"] != DBNull.Value) model.OTDR = Convert.ToDecimal(rdr["OTDR"]);
                    if (rdr["OTCR"] != DBNull.Value) model.OTCR = Convert.ToDecimal(rdr["OTCR"]);
                    if (rdr["BALOTDR"] != DBNull.Value) model.BALOTDR = Convert.ToDecimal(rdr["BALOTDR"]);
                    if (rdr["BALOTCR"] != DBNull.Value) model.BALOTCR = Convert.ToDecimal(rdr["BALOTCR"]);
                    if (rdr["TTLDR"] != DBNull.Value) model.TTLDR = Convert.ToDecimal(rdr["TTLDR"]);
                    if (rdr["TTLCR"] != DBNull.Value) model.TTLCR = Convert.ToDecimal(rdr["TTLCR"]);
                    if (rdr["BALTTLDR"] != DBNull.Value) model.BALTTLDR = Convert.ToDecimal(rdr["BALTTLDR"]);
                    if (rdr["BALTTLCR"] != DBNull.Value) model.BALTTLCR = Convert.ToDecimal(rdr["BALTTLCR"]);

                    list.Add(model);
                }
                rdr.Close();
            }
            return list;
        }

        /// <summary>
        /// 根据条件查询账单对应的费用
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<ChDuiView.ChDuiDetailView> GetDetailList(string strCondition)
        {
            // Reads the individual fees of statements from v_dui_fee. The fee GID is exposed as
            // CH_ID, the value AddDetail writes into ch_dui_detail.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("f.DUINO,f.BSNO,f.GID AS CH_ID");
            // Translates the fee type code to its name through tSysEnumValue for language 0, as
            // GetDataList does for status, but under a different enum type.
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=f.FeeType) as FeeType_Ref");
            // balamount is the unsettled part: amount 500 with Settlement 200 gives 300.
            strSql.Append(",f.feeName,f.customerName,f.amount,f.amount-f.Settlement as balamount,f.currency,f.exChangerate,f.NoTaxAmount");
            strSql.Append(" from v_dui_fee f");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            return SetDetailData(strSql);
        }

        /// <summary>
        /// 根据条件获取一条费用记录
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static ChDuiView.ChDuiDetailView GetDetailData(string condition)
        {
            // Same pattern as GetData: returns the first match or a new empty detail, never null.
            ChDuiView.ChDuiDetailView chDuiDetail = null;
            List<ChDuiView.ChDuiDetailView> aryChDui = GetDetailList(condition);
            if (aryChDui.Count > 0)
                chDuiDetail = aryChDui[0];
            if (chDuiDetail == null)
                chDuiDetail = new ChDuiView.ChDuiDetailView();
            return chDuiDetail;
        }

        /// <summary>
        /// Maps v_dui_fee rows to ChDuiDetailView. Columns are looked up by name, so the SELECT
        /// aliases in GetDetailList and these indexers must stay in step.
        /// </summary>
        private static List<ChDuiView.ChDuiDetailView> SetDetailData(StringBuilder strSql)
        {
            List<ChDuiView.ChDuiDetailView> list = new List<ChDuiView.ChDuiDetailView>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader rdr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (rdr.Read())
                {
                    ChDuiView.ChDuiDetailView model = new ChDuiView.ChDuiDetailView();
                    model.DUINO = Convert.ToString(rdr["DUINO"]);
                    model.BSNO = Convert.ToString(rdr["BSNO"]);//业务号
                    model.CH_ID = Convert.ToString(rdr["CH_ID"]);
                    model.FeeType_Ref = Convert.ToString(rdr["FeeType_Ref"]);//费用类型
                    model.FeeName = Convert.ToString(rdr["feeName"]);//费用名称
                    model.CustomerName = Convert.ToString(rdr["customerName"]);//客户名称
                    // Amount, BalAmount and ExChangerate are converted without a DBNull check, so
                    // a null in any of them makes Convert.ToDecimal throw. Only NoTaxAmount is
                    // treated as optional.
                    model.Amount = Convert.ToDecimal(rdr["Amount"]);//金额
                    model.BalAmount = Convert.ToDecimal(rdr["BalAmount"]);//金额
                    model.Currency = Convert.ToString(rdr["Currency"]); //币种
                    model.ExChangerate = Convert.ToDecimal(rdr["exChangerate"]);//汇率
                    if (rdr["NoTaxAmount"] != DBNull.Value) model.NoTaxAmount = Convert.ToDecimal(rdr["NoTaxAmount"]);
                    list.Add(model);
                }
                rdr.Close();
            }
            return list;
        }

        /// <summary>
        /// Returns the bills in v_op_bill that match strCondition as unlinked rows. When isdebit is
        /// "1", a UNION adds the statement bills from v_dui_opbill that match strduiCondition. Both
        /// halves must keep the same column list in the same order for the UNION to be valid.
        /// </summary>
        public static List<ChDuiView.MsOpDuiBill> GetFeeDataList(string strCondition,string strduiCondition,string isdebit,string userid,string usercode,string orgcode,string sort)
        {
            StringBuilder strSql = new StringBuilder();
            // The constant DUINO and ISDEBIT columns let readers tell the two sources apart: ''
            // and 否 for plain bills, the real DUINO and 是 for statement bills.
            strSql.Append("SELECT '' AS DUINO,'否' as ISDEBIT,");
            strSql.Append("BSNO,OPLB,OPLBNAME,BSSTATUS,ACCDATE,MBLNO,HBLNO,CUSTNO");
            strSql.Append(",CUSTOMERNAME");
            strSql.Append(",VESSEL,VOYNO,ETD,PORTLOAD");
            strSql.Append(",PORTDISCHARGE,INPUTBY,OP,CUSTSERVICE");
            strSql.Append(",DOC,SALE");
            strSql.Append(" from v_op_bill B ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // The sort string is computed before the optional UNION but appended after it. The
            // ORDER BY therefore applies to the combined result and may name only output columns.
            string sortStr = DatasetSort.Getsortstring(sort);
            if (isdebit == "1")
            {
                strSql.Append(" UNION ");
                strSql.Append("SELECT DUINO,'是' as ISDEBIT,");
                strSql.Append("BSNO,OPLB,OPLBNAME,BSSTATUS,ACCDATE,MBLNO,HBLNO,CUSTNO");
                strSql.Append(",CUSTOMERNAME");
                strSql.Append(",VESSEL,VOYNO,ETD,PORTLOAD");
                strSql.Append(",PORTDISCHARGE,INPUTBY,OP,CUSTSERVICE");
                strSql.Append(",DOC,SALE");
                strSql.Append(" from v_dui_opbill  B");
                if (!string.IsNullOrEmpty(strduiCondition))
                {
                    strSql.Append(" where " + strduiCondition);
                }
            }
            if (!string.IsNullOrEmpty(sortStr))
            {
                strSql.Append(" order by " + sortStr);
            }
            else
            {
                // The default order sorts the output by bill number.
                strSql.Append(" order by BsNo");
            }
            return SetFeeData(strSql);
        }

        /// <summary>
        /// 给添加明细费用窗体显示数据用的
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<ChDuiView.MsOpDuiBill> SetFeeData(StringBuilder strSql)
        {
            // Maps GetFeeDataList rows into MsOpDuiBill models. Most text fields go through
            // Convert.ToString, which turns DBNull into an empty string.
            List<ChDuiView.MsOpDuiBill> list = new List<ChDuiView.MsOpDuiBill>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader rdr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (rdr.Read())
                {
                    ChDuiView.MsOpDuiBill model = new ChDuiView.MsOpDuiBill();
                    model.BSNO = Convert.ToString(rdr["BSNO"]);
                    model.DUINO = Convert.ToString(rdr["DUINO"]);
                    model.ISDEBIT=Convert.ToString(rdr["ISDEBIT"]);
                    if (rdr["ETD"] != DBNull.Value) model.ETD = Convert.ToString(rdr["ETD"]);
                    model.ACCDATE = Convert.ToString(rdr["ACCDATE"]);
                    model.OPLB = Convert.ToString(rdr["OPLB"]);//板块类型
                    model.OPLBNAME = Convert.ToString(rdr["OPLBNAME"]);//板块类型
                    model.MBLNO = Convert.ToString(rdr["MBLNO"]);//提单号
                    model.HBLNO = Convert.ToString(rdr["HBLNO"]);//提单号
                    model.CUSTNO = Convert.ToString(rdr["CUSTNO"]);//客户代码
                    model.CUSTOMERNAME = Convert.ToString(rdr["CUSTOMERNAME"]);
                    model.VESSEL = Convert.ToString(rdr["VESSEL"]);//船名
                    model.VOYNO = Convert.ToString(rdr["VOYNO"]);//航次
                    model.PORTLOAD = Convert.ToString(rdr["PORTLOAD"]);
                    model.PORTDISCHARGE = Convert.ToString(rdr["PORTDISCHARGE"]);
                    model.INPUTBY = Convert.ToString(rdr["INPUTBY"]);
                    model.OP = Convert.ToString(rdr["OP"]);//经营
                    model.CUSTSERVICE = Convert.ToString(rdr["CUSTSERVICE"]);//客服
                    model.DOC = Convert.ToString(rdr["DOC"]);//单证
                    model.SALE = Convert.ToString(rdr["SALE"]);//销售
                    // BSSTATUS is converted with Convert.ToBoolean and no DBNull check, so a null
                    // status throws and ends the whole read.
                    model.BSSTATUS = Convert.ToBoolean(rdr["BSSTATUS"]);
                    list.Add(model);
                }
                rdr.Close();
            }
            return list;
        }

        /// <summary>
        /// 给添加明细账单窗体显示数据用的
        /// </summary>
        /// <returns></returns>
        public static List<ChDuiView.ChDuiBillView> GetAddBillList(string strCondition,string strduiCondition,string isdebit,string userid, string usercode, string orgcode, string sort)
        {
            // Builds the candidate list for adding bills to a statement: one row per bill and fee
            // customer, with per-currency totals computed directly from CH_FEE. GetBillRangDAStr
            // supplies the visibility filter (written against alias b), and DUIFEESTATUS supplies
            // a fee-status filter. Both go into strCondition only; strduiCondition, used by the
            // second half, gets neither.
            string userdasql = "";
            userdasql = GetBillRangDAStr("index", userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(userdasql))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + userdasql;
                }
                else
                {
                    strCondition = userdasql;
                }
            }

            // The fee-status rule is re-read from the system parameter table on every call, so a
            // change takes effect on the next query.
            SysParamSet sys = MsSysParamSetDAL.GetData("PARAMNAME='DUIFEESTATUS'");
            string FEESTATUSSTR;
            // An empty value or "1" adds nothing. "2" adds f.FEESTATUS<>1, "0" adds f.FEESTATUS IN
            // (0,8,9), and any other value falls back to the neutral 1=1. Example: "0" with
            // "b.OPLB='X'" becomes "b.OPLB='X' and  f.FEESTATUS IN (0,8,9) ".
            if (sys.PARAMVALUE != "" && sys.PARAMVALUE != "1")//1：不作限制，0：费用未放账的不生成账单,2：费用靠不放账的不生成账单
            {
                FEESTATUSSTR = " 1=1 ";
                if (sys.PARAMVALUE == "2")
                    FEESTATUSSTR = " f.FEESTATUS<>1 ";
                else if (sys.PARAMVALUE == "0")
                    FEESTATUSSTR = " f.FEESTATUS IN (0,8,9) ";
                // The status filter uses alias f, so it fits only the first query below, which
                // reads CH_FEE as f.
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + FEESTATUSSTR;
                }
                else
                {
                    strCondition = FEESTATUSSTR;
                }
            }

            // Each output row is one bill and one fee customer, because F.CUSTOMERNAME (returned
            // as CUSTNAME) is in the GROUP BY. A bill whose fees go to two customers yields two
            // rows.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT  '' AS DUINO,'否' as ISDEBIT,");
            strSql.Append("b.BSNO,b.OPLB,b.OPLBNAME,b.BSSTATUS,b.ACCDATE,b.MBLNO,b.HBLNO,b.CUSTNO,b.ORDERNO");
            strSql.Append(",b.CUSTOMERNAME");
            strSql.Append(",b.VESSEL,b.VOYNO,b.ETD,b.PORTLOAD");
            strSql.Append(",b.PORTDISCHARGE,b.INPUTBY,b.OP,b.CUSTSERVICE");
            strSql.Append(",b.DOC,b.SALE,b.ENTERP,b.CUSTOMNO");
            strSql.Append(",F.CUSTOMERNAME AS CUSTNAME ");
            // Conditional sums bucket each fee by FEETYPE (1 into the DR columns, 2 into CR) and
            // by currency: RMB, USD, or anything else into OT. Example: a fee with FEETYPE 1,
            // CURRENCY EUR, AMOUNT 50 and null SETTLEMENT adds 50 to OTDR and BALOTDR and 0 to
            // every RMB and USD column. Fees of any other FEETYPE fall into no column.
            strSql.Append(",isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBCR,");
            // Balance terms wrap SETTLEMENT in isnull, so an unsettled fee counts in full. AMOUNT
            // itself is not wrapped here, so a null amount yields a null term, which SUM ignores.
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN f.AMOUNT-isnull(f.SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS BALRMBDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN f.AMOUNT-isnull(f.SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALRMBCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN f.AMOUNT-isnull(f.SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN f.AMOUNT-isnull(f.SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTCR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE f.AMOUNT-isnull(f.SETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTDR,");
            strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE f.AMOUNT-isnull(f.SETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTCR");
            // The inner join drops fees whose BSNO has no row in V_OP_BILL, and a bill without any
            // fee never appears.
            strSql.Append(" FROM CH_FEE f ");
            strSql.Append(" INNER JOIN V_OP_BILL B ON (F.BSNO=B.BSNO)  ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            // The GROUP BY lists every selected non-aggregate column. Both halves of the UNION
            // must keep exactly this shape.
            strSql.Append(" GROUP BY b.BSNO,b.OPLB,b.OPLBNAME,b.BSSTATUS,b.ACCDATE,b.MBLNO,b.HBLNO,b.CUSTNO,b.ORDERNO");
            strSql.Append(",b.CUSTOMERNAME");
            strSql.Append(",b.VESSEL,b.VOYNO,b.ETD,b.PORTLOAD");
            strSql.Append(",b.PORTDISCHARGE,b.INPUTBY,b.OP,b.CUSTSERVICE");
            strSql.Append(",b.DOC,b.SALE,b.ENTERP,b.CUSTOMNO,f.CUSTOMERNAME");

            string sortStr = DatasetSort.Getsortstring(sort);
            // With isdebit "1", the query also returns fees already linked to a statement
            // (F.ISDEBIT=1). These are additionally grouped by F.DEBITNO, so each existing
            // statement gives its own row with DUINO filled and ISDEBIT 是.
            if (isdebit == "1")
            {
                strSql.Append(" UNION ");
                strSql.Append("SELECT F.DEBITNO DUINO,'是' as ISDEBIT,");
                strSql.Append("b.BSNO,b.OPLB,b.OPLBNAME,b.BSSTATUS,b.ACCDATE,b.MBLNO,b.HBLNO,b.CUSTNO,b.ORDERNO");
                strSql.Append(",b.CUSTOMERNAME");
                strSql.Append(",b.VESSEL,b.VOYNO,b.ETD,b.PORTLOAD");
                strSql.Append(",b.PORTDISCHARGE,b.INPUTBY,b.OP,b.CUSTSERVICE");
                strSql.Append(",b.DOC,b.SALE,b.ENTERP,b.CUSTOMNO");
                strSql.Append(",F.CUSTOMERNAME AS CUSTNAME ");
                strSql.Append(",isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBDR,");
                strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS RMBCR,");
                strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN f.AMOUNT-isnull(f.SETTLEMENT,0) ELSE 0 END) ELSE 0 END),0) AS BALRMBDR,");
                strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN f.AMOUNT-isnull(f.SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALRMBCR,");
                strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDDR,");
                strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)ELSE 0 END),0) AS USDCR,");
                strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN f.AMOUNT-isnull(f.SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDDR,");
                strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN f.AMOUNT-isnull(f.SETTLEMENT,0) ELSE 0 END)ELSE 0 END),0) AS BALUSDCR,");
                strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTDR,");
                strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)ELSE 0 END),0) AS OTCR,");
                strSql.Append("isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE f.AMOUNT-isnull(f.SETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTDR,");
                strSql.Append("isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE f.AMOUNT-isnull(f.SETTLEMENT,0) END) END) ELSE 0 END),0) AS BALOTCR");
                strSql.Append(" FROM CH_FEE F ");
                strSql.Append(" INNER JOIN V_OP_BILL B ON (F.BSNO=B.BSNO)  ");
                // ISDEBIT=1 is always applied to this half. strduiCondition, when given, is ANDed
                // to it.
                if (!string.IsNullOrEmpty(strduiCondition))
                {
                    strSql.Append(" where F.ISDEBIT=1 AND " + strduiCondition);
                }
                else {
                    strSql.Append(" where F.ISDEBIT=1 ");
                }
                strSql.Append(" GROUP BY F.DEBITNO,b.BSNO,b.OPLB,b.OPLBNAME,b.BSSTATUS,b.ACCDATE,b.MBLNO,b.HBLNO,b.CUSTNO,b.ORDERNO");
                strSql.Append(",b.CUSTOMERNAME");
                strSql.Append(",b.VESSEL,b.VOYNO,b.ETD,b.PORTLOAD");
                strSql.Append(",b.PORTDISCHARGE,b.INPUTBY,b.OP,b.CUSTSERVICE");
                strSql.Append(",b.DOC,b.SALE,b.ENTERP,b.CUSTOMNO,f.CUSTOMERNAME");
            }
            // The ORDER BY applies to the whole UNION. The default sorts by sailing date, master
            // bill number and bill number.
            if (!string.IsNullOrEmpty(sortStr))
            {
                strSql.Append(" order by " + sortStr);
            }
            else
            {
                strSql.Append(" order by b.ETD,b.MBLNO,b.BsNo");
            }
            return SetAddBillData(strSql);
        }

        /// <summary>
        /// 给添加账单窗体显示数据用的
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<ChDuiView.ChDuiBillView> SetAddBillData(StringBuilder strSql)
        {
            // Maps GetAddBillList rows. DUINO and ISDEBIT identify the source half of the UNION:
            // empty and 否 for unlinked fees, or the existing statement number and 是 for linked
            // ones.
            List<ChDuiView.ChDuiBillView> list = new List<ChDuiView.ChDuiBillView>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader rdr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (rdr.Read())
                {
                    ChDuiView.ChDuiBillView model = new ChDuiView.ChDuiBillView();
                    model.BSNO = Convert.ToString(rdr["BSNO"]);
                    model.DUINO = Convert.ToString(rdr["DUINO"]);
                    model.ISDEBIT = Convert.ToString(rdr["ISDEBIT"]);
                    if (rdr["ETD"] != DBNull.Value) model.ETD = Convert.ToString(rdr["ETD"]);
                    model.ACCDATE = Convert.ToString(rdr["ACCDATE"]);
                    model.OPLB = Convert.ToString(rdr["OPLB"]);//板块类型
                    model.OPLBNAME = Convert.ToString(rdr["OPLBNAME"]);//板块类型
                    model.MBLNO = Convert.ToString(rdr["MBLNO"]);//提单号
                    model.CUSTNO = Convert.ToString(rdr["CUSTNO"]);//客户代码
                    model.ORDERNO = Convert.ToString(rdr["ORDERNO"]);
                    model.CUSTOMERNAME = Convert.ToString(rdr["CUSTOMERNAME"]);
                    model.VESSEL = Convert.ToString(rdr["VESSEL"]);//船名
                    model.VOYNO = Convert.ToString(rdr["VOYNO"]);//航次
                    model.PORTLOAD = Convert.ToString(rdr["PORTLOAD"]);
                    model.PORTDISCHARGE = Convert.ToString(rdr["PORTDISCHARGE"]);
                    model.OP = Convert.ToString(rdr["OP"]);//经营
                    model.CUSTSERVICE = Convert.ToString(rdr["CUSTSERVICE"]);//客服
                    model.DOC = Convert.ToString(rdr["DOC"]);//单证
                    model.SALE = Convert.ToString(rdr["SALE"]);//销售
                    // FEEOBJNAME takes the fee customer aliased as CUSTNAME, not the bill's
                    // CUSTOMERNAME, so two rows for the same bill differ in this field.
                    model.FEEOBJNAME = Convert.ToString(rdr["CUSTNAME"]);//费用结算对象
                    model.CUSTOMNO = Convert.ToString(rdr["CUSTOMNO"]);
                    // GetAddBillList selects no TTL columns, so the TTL fields of these models
                    // keep their defaults.
                    if (rdr["RMBDR"] != DBNull.Value) model.RMBDR = Convert.ToDecimal(rdr["RMBDR"]);
                    if (rdr["BALRMBDR"] != DBNull.Value) model.BALRMBDR = Convert.ToDecimal(rdr["BALRMBDR"]);
                    if (rdr["RMBCR"] != DBNull.Value) model.RMBCR = Convert.ToDecimal(rdr["RMBCR"]);
                    if (rdr["BALRMBCR"] != DBNull.Value) model.BALRMBCR = Convert.ToDecimal(rdr["BALRMBCR"]);
                    if (rdr["USDDR"] != DBNull.Value) model.USDDR = Convert.ToDecimal(rdr["USDDR"]);
                    if (rdr["BALUSDDR"] != DBNull.Value) model.BALUSDDR = Convert.ToDecimal(rdr["BALUSDDR"]);
                    if (rdr["USDCR"] != DBNull.Value) model.USDCR = Convert.ToDecimal(rdr["USDCR"]);
                    if (rdr["BALUSDCR"] != DBNull.Value) model.BALUSDCR = Convert.ToDecimal(rdr["BALUSDCR"]);
                    if (rdr["OTDR"] != DBNull.Value) model.OTDR = Convert.ToDecimal(rdr["OTDR"]);
                    if (rdr["BALOTDR"] != DBNull.Value) model.BALOTDR = Convert.ToDecimal(rdr["BALOTDR"]);
                    if (rdr["OTCR"] != DBNull.Value) model.OTCR = Convert.ToDecimal(rdr["OTCR"]);
                    if (rdr["BALOTCR"] != DBNull.Value) model.BALOTCR = Convert.ToDecimal(rdr["BALOTCR"]);

                    list.Add(model);
                }
                rdr.Close();
            }
            return list;
        }

        /// <summary>
        /// Totals a selection per currency in three steps: it takes the unlinked ch_fee fees
        /// matching feesql, adds the statement fees from v_dui_fee matching duisql, and leaves out
        /// fees already on statement duino. It returns an empty list without touching the database
        /// when feesql is an empty string.
        /// </summary>
        public static List<ChDuiView.SelectSum> GetSelectSum(string feesql,string duisql,string duino)
        {
            List<ChDuiView.SelectSum> list = new List<ChDuiView.SelectSum>();
            Database db = DatabaseFactory.CreateDatabase();
            if (feesql != "")
            {
                StringBuilder strSql = new StringBuilder();
                // The inner query produces per-currency rows from each source, and the outer GROUP
                // BY A.CURRENCY adds them so each currency appears once. Example: RMB DR 100 from
                // ch_fee and RMB DR 40 from v_dui_fee give one RMB row with DR 140.
                strSql.Append("SELECT A.CURRENCY,SUM(A.DR) DR,SUM(A.CR) CR,SUM(A.NODR) NODR,SUM(A.NOCR) NOCR FROM ");
                strSql.Append("(SELECT CURRENCY,isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(AMOUNT,0) ELSE 0 END),0) AS DR ");
                strSql.Append(",isnull(SUM(CASE FEETYPE WHEN 2 THEN ISNULL(AMOUNT,0) ELSE 0 END),0) AS CR ");
                // NODR and NOCR are the unsettled amounts: AMOUNT minus SETTLEMENT, with nulls in
                // either taken as 0. FEETYPE 1 goes to the DR side and 2 to CR.
                strSql.Append(",isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(AMOUNT,0)-ISNULL(SETTLEMENT,0) ELSE 0 END),0) AS NODR ");
                // Only fees not yet linked to any statement (ISDEBIT 0 or null) are counted from
                // ch_fee.
                strSql.Append(",isnull(SUM(CASE FEETYPE WHEN 2 THEN ISNULL(AMOUNT,0)-ISNULL(SETTLEMENT,0) ELSE 0 END),0) AS NOCR from ch_fee F WHERE " + feesql + " AND (ISDEBIT=0 or ISDEBIT IS NULL) ");
                strSql.Append(" GROUP BY CURRENCY");
                strSql.Append(" UNION ");
                strSql.Append("SELECT CURRENCY,isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(AMOUNT,0) ELSE 0 END),0) AS DR ");
                strSql.Append(",isnull(SUM(CASE FEETYPE WHEN 2 THEN ISNULL(AMOUNT,0) ELSE 0 END),0) AS CR ");
                strSql.Append(",isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(AMOUNT,0)-ISNULL(SETTLEMENT,0) ELSE 0 END),0) AS NODR ");
                // The NOT IN subquery removes fees already on the current statement, passed as
                // @DUINO, so they are left out of the selection totals.
                strSql.Append(",isnull(SUM(CASE FEETYPE WHEN 2 THEN ISNULL(AMOUNT,0)-ISNULL(SETTLEMENT,0) ELSE 0 END),0) AS NOCR from v_dui_fee F WHERE " + duisql + "and GID NOT IN (SELECT GID from v_dui_fee where duino=@DUINO)");
                strSql.Append(" GROUP BY CURRENCY) AS A ");
                strSql.Append(" GROUP BY A.CURRENCY ");
                // duino is bound as a parameter, while feesql and duisql are placed into the text
                // as written, so the caller must supply them as complete predicates.
                DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
                db.AddInParameter(cmd, "@DUINO", DbType.String, duino);
                using (IDataReader rdr = db.ExecuteReader(cmd))
                {
                    while (rdr.Read())
                    {
                        ChDuiView.SelectSum model = new ChDuiView.SelectSum();
                        model.CURRENCY = Convert.ToString(rdr["CURRENCY"]);
                        // The outer SUM adds values that are already isnull-wrapped, so it returns
                        // no null here and these converts need no DBNull check.
                        model.DR = Convert.ToDecimal(rdr["DR"]);
                        model.NODR = Convert.ToDecimal(rdr["NODR"]);
                        model.CR = Convert.ToDecimal(rdr["CR"]);
                        model.NOCR = Convert.ToDecimal(rdr["NOCR"]);
                        list.Add(model);
                    }
                    rdr.Close();
                }
            }
            return list;
        }

        /// <summary>
        /// 根据条件查询账单或者对账单对应的费用
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        public static List<ChDuiView.ChFeeDetail> GetFeeDetailList(string strCondition,string isdebit)
        {
            // Lists the fees of a selected row. isdebit 是 reads from v_dui_fee, which already
            // carries balamount. Any other value, including null, reads from ch_fee and computes
            // the balance as amount minus Settlement.
            StringBuilder strSql = new StringBuilder();
            if (isdebit == "是")
            {
                strSql.Append("SELECT ");
                strSql.Append("f.BSNO,f.GID AS CH_ID");
                strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=f.FeeType) as FeeType_Ref");
                strSql.Append(",f.feeName,f.customerName,f.amount,f.balamount,f.currency,f.exChangerate,f.notaxamount");
                strSql.Append(" from v_dui_fee f  ");
            }
            else
            {
                strSql.Append("SELECT ");
                strSql.Append("f.BSNO,f.GID AS CH_ID");
                strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=f.FeeType) as FeeType_Ref");
                strSql.Append(",f.feeName,f.customerName,f.amount,f.amount-f.Settlement as balamount,f.currency,f.exChangerate,f.notaxamount");
                strSql.Append(" from ch_fee f  ");
            }
            // Both branches alias their source as f, so the same condition text works for either.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            return SetFeeDetailData(strSql);
        }

        /// <summary>
        /// Same mapping as SetDetailData, but without DUINO, which neither branch of
        /// GetFeeDetailList selects.
        /// </summary>
        private static List<ChDuiView.ChFeeDetail> SetFeeDetailData(StringBuilder strSql)
        {
            List<ChDuiView.ChFeeDetail> list = new List<ChDuiView.ChFeeDetail>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader rdr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (rdr.Read())
                {
                    ChDuiView.ChFeeDetail model = new ChDuiView.ChFeeDetail();
                    model.BSNO = Convert.ToString(rdr["BSNO"]);//业务号
                    model.CH_ID = Convert.ToString(rdr["CH_ID"]);
                    model.FeeType_Ref = Convert.ToString(rdr["FeeType_Ref"]);//费用类型
                    model.FeeName = Convert.ToString(rdr["feeName"]);//费用名称
                    model.CustomerName = Convert.ToString(rdr["customerName"]);//客户名称
                    // Amount, BalAmount and ExChangerate have no DBNull guard. On the ch_fee
                    // branch, balamount is null whenever Settlement is null, and converting that
                    // null throws.
                    model.Amount = Convert.ToDecimal(rdr["Amount"]);//金额
                    model.BalAmount = Convert.ToDecimal(rdr["BalAmount"]);//金额
                    model.Currency = Convert.ToString(rdr["Currency"]); //币种
                    model.ExChangerate = Convert.ToDecimal(rdr["exChangerate"]);//汇率
                    if (rdr["NoTaxAmount"] != DBNull.Value) model.NoTaxAmount = Convert.ToDecimal(rdr["NoTaxAmount"]);
                    list.Add(model);
                }
                rdr.Close();
            }
            return list;
        }
        #endregion

        #region 对账单操作
        /// <summary>
        /// 添加明细费用
        /// </summary>
        /// <param name="bodyList"></param>
        /// <returns></returns>
        public static DBResult AddDetail(string duino, List<ChDuiView.ChDuiDetailView> bodyList, string isdebit)
        {
            // Attaches selected fees to statement duino in one transaction, then calls
            // sMsAddChDuiBill. The procedure's result decides between commit and rollback. With
            // isdebit 是 each fee is recorded as a ch_dui_detail row; otherwise the ch_fee rows
            // themselves are flagged.
            DBResult Result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            // The transaction belongs to this connection. Every command below passes tran, so all
            // writes and the procedure call commit or roll back together.
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    // bsno keeps the BSNO of the last item processed, and that is the bill number
                    // passed to sMsAddChDuiBill. With a null or empty bodyList it stays an empty
                    // string.
                    string bsno = "";
                    if (isdebit == "是")
                    {
                        // The 是 branch records each fee GID (CH_ID) against the statement in
                        // ch_dui_detail without touching ch_fee.
                        DbCommand cmd = db.GetSqlStringCommand("insert into ch_dui_detail(DUINO,BSNO,CH_ID) values (@DUINO,@BSNO,@CH_ID)");
                        if (bodyList != null)
                        {
                            foreach (ChDuiView.ChDuiDetailView chDuiDetailView in bodyList)
                            {
                                ChDuiView.ChDuiDetailView detailModel = chDuiDetailView;
                                bsno = detailModel.BSNO;
                                // One command object is reused for every item. Clearing its
                                // parameters first means each execution carries exactly one value
                                // per parameter name.
                                cmd.Parameters.Clear();
                                db.AddInParameter(cmd, "@DUINO", DbType.String, duino);
                                db.AddInParameter(cmd, "@BSNO", DbType.String, detailModel.BSNO);
                                db.AddInParameter(cmd, "@CH_ID", DbType.String, detailModel.CH_ID);
                                db.ExecuteNonQuery(cmd, tran);
                            }
                        }
                    }
                    else
                    {
                        // Marks each ch_fee row, found by Gid, as linked (ISDEBIT=1) and points
                        // DEBITNO at this statement. The update has no ISDEBIT condition, so a fee
                        // already linked elsewhere is repointed.
                        DbCommand cmda = db.GetSqlStringCommand(" update ch_fee set ISDEBIT=1,DEBITNO=@DUINO WHERE Gid=@CH_ID");
                        if (bodyList != null)
                        {
                            foreach (ChDuiView.ChDuiDetailView chDuiDetailView in bodyList)
                            {
                                ChDuiView.ChDuiDetailView detailModel = chDuiDetailView;
                                bsno = detailModel.BSNO;
                                cmda.Parameters.Clear();
                                db.AddInParameter(cmda, "@CH_ID", DbType.String, detailModel.CH_ID);
                                db.AddInParameter(cmda, "@DUINO", DbType.String, duino);
                                db.ExecuteNonQuery(cmda, tran);
                            }
                        }
                    }
                    // The procedure runs in the same transaction, so it sees the uncommitted
                    // inserts or updates made above.
                    DbCommand cmdsa = db.GetStoredProcCommand("sMsAddChDuiBill");
                    db.AddInParameter(cmdsa, "@ps_BsNo", DbType.String, bsno);
                    db.AddInParameter(cmdsa, "@ps_DuiNo", DbType.String, duino);
                    // @pi_Result is an Int32 and @ps_Message holds up to 2000 characters; both are
                    // read back after execution.
                    db.AddOutParameter(cmdsa, "@pi_Result", DbType.Int32, 20);
                    db.AddOutParameter(cmdsa, "@ps_Message", DbType.String, 2000);
                    db.ExecuteNonQuery(cmdsa, tran);

                    Result = new DBResult();
                    // Only a result of exactly 1 counts as success; any other value rolls back all
                    // changes and returns the procedure's message. A null result makes
                    // Convert.ToInt32 throw, which leads to the catch block.
                    Result.Success = Convert.ToInt32(db.GetParameterValue(cmdsa, "@pi_Result")) == 1;
                    Result.Message = Convert.ToString(db.GetParameterValue(cmdsa, "@ps_Message"));
                    if (Result.Success)
                        tran.Commit();
                    else
                        tran.Rollback();
                    return Result;
                }
                catch (Exception e)
                {
                    // Any exception, including one raised by the procedure, rolls back and returns
                    // a generic message; the exception detail is not passed to the caller.
                    tran.Rollback();
                    Result.Success = false;
                    Result.Message = "保存出现错误，请重试或联系系统管理员";
                    return Result;
                }
            }
            Result.Success = true;
            Result.Message = "保存成功";
            return Result;
        }

        /// <summary>
        /// 删除明细费用
        /// </summary>
        /// <param name="bodyList"></param>
        /// <returns></returns>
        public static DBResult DelDetail(string feesql,string duisql)
        {
            // Removes fees from statements in one transaction. feesql picks the ch_fee rows to
            // unlink, which get ISDEBIT 0 and DEBITNO empty, and duisql picks the ch_dui_detail
            // rows to delete. Both are WHERE bodies without the keyword, so an empty string leaves
            // a bare WHERE, and the resulting error rolls back.
            DBResult Result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    DbCommand cmdx = db.GetSqlStringCommand("update ch_fee set ISDEBIT=0,DEBITNO='' WHERE " + feesql);
                    db.ExecuteNonQuery(cmdx, tran);
                    DbCommand cmd = db.GetSqlStringCommand("delete from ch_dui_detail WHERE " + duisql);
                    db.ExecuteNonQuery(cmd, tran);
                    Result = new DBResult();
                    Result.Success = true;
                    Result.Message = "成功";
                    // On success the 成功 message set here is replaced by 保存成功 after the using
                    // block. A caught error returns early with the error text instead.
                    tran.Commit();
                }
                catch (Exception e)
                {
                    tran.Rollback();
                    Result.Success = false;
                    Result.Message = "保存出现错误，请重试或联系系统管理员";
                    return Result;
                }
            }
            Result.Success = true;
            Result.Message = "保存成功";
            return Result;
        }


        /// <summary>
        /// 添加账单
        /// </summary>
        /// <param name="bodyList"></param>
        /// <returns></returns>
        public static DBResult AddBill(string duino,string duicust, List<ChDuiView.MsOpDuiBill> workList,string feesql)
        {
            // Attaches whole bills to statement duino in one transaction. When feesql is not
            // empty, the unlinked fees of customer duicust that match it are flagged to the
            // statement, and every bill that has such fees gets a ch_dui_bill row. Then, for each
            // workList row, the fee links of that bill on the statement named in its DUINO are
            // copied into ch_dui_detail under duino.
            DBResult Result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                    try
                    {
                        if (feesql != "")
                        {
                            // feesql is written for alias F, and replacing " F." with a space lets
                            // it run against the unaliased ch_fee. Example: " F.BSNO='B1'" becomes
                            // "  BSNO='B1'". A prefix not preceded by a space, such as "(F.BSNO",
                            // is left unchanged.
                            feesql = feesql.Replace(" F.", " ");
                            // Only fees of the statement customer that are not yet linked (ISDEBIT
                            // 0 or null) are claimed, so fees already on another statement stay
                            // where they are.
                            DbCommand cmda = db.GetSqlStringCommand("update ch_fee set ISDEBIT=1,DEBITNO=@DUINO WHERE " + feesql + " AND CUSTOMERNAME=@CUSTOMERNAME AND (ISDEBIT=0 or ISDEBIT IS NULL) ");
                            db.AddInParameter(cmda, "@DUINO", DbType.String, duino);
                            db.AddInParameter(cmda, "@CUSTOMERNAME", DbType.String, duicust);
                            db.ExecuteNonQuery(cmda, tran);
                            // Adds a ch_dui_bill row for every bill that now has a fee with
                            // DEBITNO=duino, skipping bills already listed for this statement, so
                            // running it again creates no duplicates. It must run after the update
                            // so that the fees just linked are found.
                            DbCommand cmd = db.GetSqlStringCommand("insert ch_dui_bill(DUINO,BSNO) SELECT @DUINO,BSNO from v_op_bill where EXISTS (select 1 FROM ch_fee where DEBITNO=@DUINO and ch_fee.BSNO=v_op_bill.BSNO) and not EXISTS (select 1 from ch_dui_bill where duino=@DUINO2 and ch_dui_bill.BSNO=v_op_bill.BSNO)");
                            db.AddInParameter(cmd, "@DUINO", DbType.String, duino);
                            db.AddInParameter(cmd, "@DUINO2", DbType.String, duino);
                            db.ExecuteNonQuery(cmd, tran);
                        }
                        if (workList != null)
                        {
                            // For each work row, inserts into ch_dui_detail, under the new duino,
                            // every ch_fee GID whose DEBITNO and BSNO equal that row's own DUINO
                            // and BSNO. A row with no fees linked to its DUINO inserts nothing.
                            DbCommand cmdx = db.GetSqlStringCommand("insert ch_dui_detail(DUINO,BSNO,CH_ID) SELECT @DUINO,@BSNO,GID from ch_fee  where DEBITNO=@DUINO2 AND BSNO=@BSNO2");
                            foreach (ChDuiView.MsOpDuiBill opbill in workList)
                            {
                                cmdx.Parameters.Clear();
                                db.AddInParameter(cmdx, "@DUINO", DbType.String, duino);
                                // @DUINO2 is the source statement taken from the work row; @DUINO
                                // is the target statement.
                                db.AddInParameter(cmdx, "@DUINO2", DbType.String, opbill.DUINO);
                                db.AddInParameter(cmdx, "@BSNO", DbType.String, opbill.BSNO);
                                db.AddInParameter(cmdx, "@BSNO2", DbType.String, opbill.BSNO);
                                db.ExecuteNonQuery(cmdx, tran);
                            }
                        }

                        Result = new DBResult();
                        Result.Success = true;
                        Result.Message = "成功";
                        // Commit comes only after every step has run, so any failure undoes both
                        // the fee flags and the inserted bill and detail rows.
                        tran.Commit();
                    }
                    catch (Exception e)
                    {
                        tran.Rollback();
                        Result.Success = false;
                        Result.Message = "保存出现错误，请重试或联系系统管理员";
                        return Result;
                    }
            }
            Result.Success = true;
            Result.Message = "保存成功";
            return Result;
        }

        /// <summary>
        /// Brings ch_dui_bill in line with ch_dui_detail for one statement: each distinct BSNO in
        /// its detail rows that has no bill row yet gets one, and existing pairs are skipped.
        /// </summary>
        public static DBResult UpdateBill(string duino)
        {
            DBResult Result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    // INSERT ... SELECT matches columns by position, so the DEBITNO alias on
                    // d.DUINO has no effect on where the value goes.
                    DbCommand cmdx = db.GetSqlStringCommand("insert ch_dui_bill(DUINO,BSNO) SELECT DISTINCT d.DUINO DEBITNO,d.BSNO from ch_dui_detail d WHERE d.DUINO=@DUINO and not EXISTS (select 1 from ch_dui_bill where ch_dui_bill.DUINO=d.DUINO and ch_dui_bill.BSNO=d.BSNO)");
                    db.AddInParameter(cmdx, "@DUINO", DbType.String, duino);
                    db.ExecuteNonQuery(cmdx, tran);
                    Result = new DBResult();
                    Result.Success = true;
                    Result.Message = "成功";
                    tran.Commit();
                }
                catch (Exception e)
                {
                    tran.Rollback();
                    Result.Success = false;
                    Result.Message = "保存出现错误，请重试或联系系统管理员";
                    return Result;
                }
            }
            Result.Success = true;
            Result.Message = "保存成功";
            return Result;
        }

        /// <summary>
        /// 删除账单
        /// </summary>
        /// <param name="bodyList"></param>
        /// <returns></returns>
        public static DBResult DelBill(string duino, string feesql)
        {
            // Removes bills from statement duino in one transaction: it unlinks their ch_fee rows,
            // then deletes the matching ch_dui_bill and ch_dui_detail rows. The same feesql is
            // ANDed into all three statements, so it may use only columns that all three tables
            // share, without an alias. Example: "BSNO in ('B1','B2')" clears those two bills from
            // duino.
            DBResult Result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    // DEBITNO=@DUINO limits the unlink to fees on this statement, so the same
                    // bill's fees on other statements are untouched.
                    DbCommand cmdx = db.GetSqlStringCommand("update ch_fee set ISDEBIT=0,DEBITNO='' WHERE DEBITNO=@DUINO and " + feesql);
                    db.AddInParameter(cmdx, "@DUINO", DbType.String, duino);
                    db.ExecuteNonQuery(cmdx, tran);
                    // The bill and detail rows are deleted after the fee flags are cleared, all
                    // inside the same transaction.
                    DbCommand cmda = db.GetSqlStringCommand("delete from ch_dui_bill WHERE DUINO=@DUINO and " + feesql);
                    db.AddInParameter(cmda, "@DUINO", DbType.String, duino);
                    db.ExecuteNonQuery(cmda, tran);
                    DbCommand cmdb = db.GetSqlStringCommand("delete from ch_dui_detail WHERE DUINO=@DUINO and " + feesql);
                    db.AddInParameter(cmdb, "@DUINO", DbType.String, duino);
                    db.ExecuteNonQuery(cmdb, tran);

                    Result = new DBResult();
                    Result.Success = true;
                    Result.Message = "成功";
                    tran.Commit();
                }
                catch (Exception e)
                {
                    tran.Rollback();
                    Result.Success = false;
                    Result.Message = "保存出现错误，请重试或联系系统管理员";
                    return Result;
                }
            }
            Result.Success = true;
            Result.Message = "保存成功";
            return Result;
        }
        #endregion

        #region 现有的数据库操作方法
        #region 现在的数据库操作DB代码
        /// <summary>
        /// 保存dub
        /// </summary>
        /// <param name="headData">对账单表头</param>
        /// <param name="bodyList">对账单表身</param>
        /// <returns>成功或者失败</returns>
        public static DBResult SaveDetail(ChDui headData, List<ChDuiBill> bodyList, List<ChDuiDetail> workList)
        {
            // Clears the code_op_service_detail and code_op_service_work rows for headData.DUINO
            // inside one transaction, so a failure later in the method also rolls the deletes
            // back.
            DBResult Result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    DbCommand cmdsql = db.GetSqlStringCommand("delete from code_op_service_detail where DUINO=@DUINO");
                    db.AddInParameter(cmdsql, "@DUINO", DbType.String, headData.DUINO);
                    db.ExecuteNonQuery(cmdsql, tran);
                    DbCommand cmdsql1 = db.GetSqlStringCommand("delete from code_op_service_work where DUINO=@DUINO");
                    db.AddInParameter(cmdsql1, "@DUINO", DbType.String, headData.DUINO);
                    db.ExecuteNonQuery(cmdsql1, tran);
                    DbCommand cmd = db.GetSqlStringCommand(
                               @"insert into code_op_service_detail (OS_ID, SerialNo, NAME,WORKLOAD,REMARK) 
                                   values (@OS_ID, @SerialNo, @NAME,@WORKLOAD,@REMARK) ");

                    if (bodyList != null)
                    {
                        foreach (ChDuiBill chDuiBill in bodyList)
                        {
                            cmd.Parameters.Clear();
                            db.ExecuteNonQuery(cmd, tran);
                        }
                    }
                    if (workList != null)
                    {
                        DbCommand cmdw = db.GetSqlStringCommand(
                                   @"insert into code_op_service_work (OS_ID, SerialNo, NAME,REMARK) 
                                   values (@OS_ID, @SerialNo, @NAME, @REMARK) ");

                        foreach (ChDuiDetail chWorkView in workList)
                        {
                            cmdw.Parameters.Clear();
                            db.ExecuteNonQuery(cmdw, tran);
                        }
                    }
                    tran.Commit();
                }
                catch (Exception e)
                {
                    // Any failure rolls back, including the deletes, and returns a generic error
                    // message.
                    tran.Rollback();
                    Result.Success = false;
                    Result.Message = "保存出现错误，请重试或联系系统管理员";
                    return Result;
                }
            }

            Result.Success = true;
            Result.Message = "保存成功";
            return Result;
        }
        #endregion

        /// <summary>
        /// Doubles each single quote so that a value placed between quotes in the SQL text built
        /// below is read as one literal string. null passes through as null, which C# concatenation
        /// turns into an empty string.
        /// </summary>
        private static string SqlStr(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region 获取打印Sql语句
        /// <summary>
        /// Returns, without running it, the SQL text for printing statement headData: one row per
        /// bill, with bill columns, fee totals, one column per fee configured in
        /// code_dui_format_fee for format DM_ID, and OTHER totals for fees not configured. ISNOSTL
        /// "B" bases the per-fee and OTHER columns on BALAMOUNT; any other value uses AMOUNT. The
        /// ORDER BY comes from code_dui_format_sort.
        /// </summary>
        public static string GetPrintStr(ChDui headData)
        {
            // dbo.GetOtherFee is called per bill, once with 1 and once with 2, receiving the bill,
            // the statement, the format and the ISNOSTL flag quoted through SqlStr.
            string sqlstr = " SELECT d.DB_ID,d.DUINO,b.*,dbo.GetOtherFee(b.bsno,d.DUINO,u.DM_ID,1,'" + SqlStr(headData.ISNOSTL) + "') as OTHERDRFEESTR,dbo.GetOtherFee(b.bsno,d.DUINO,u.DM_ID,2,'" + SqlStr(headData.ISNOSTL) + "') as OTHERCRFEESTR,f.RMBDR,f.RMBCR,f.RMBDR-f.STLRMBDR AS BALRMBDR,f.RMBCR-f.STLRMBCR AS BALRMBCR,f.USDDR,f.USDCR,f.USDDR-f.STLUSDDR AS BALUSDDR,f.USDCR-f.STLUSDCR AS BALUSDCR,f.OTDR,f.OTCR,f.OTDR-f.STLOTDR AS BALOTDR,f.OTCR-f.STLOTCR as BALOTCR,O.OTHERUSDDR,O.OTHERUSDCR,O.OTHEROTDR,O.OTHEROTCR,O.OTHERRMBDR,O.OTHERRMBCR,O.OTHERTTLDR,O.OTHERTTLCR";
            // sqlstra collects the dynamic column names for the outer select, and sqlstrb builds
            // the derived table m that computes them. Both are filled in the same loop, so they
            // always carry the same names in the same order.
            string sqlstra = "";
            string sqlstrb = "SELECT BSNO ";

            //给格式化费用汇总里面的动态列赋值
            StringBuilder str = new StringBuilder();
            // Reading the configured fees ordered by FEENAME fixes the order of the dynamic
            // columns in the printed result.
            str.Append("Select FEETYPE,FEENAME,CURRENCY ");
            str.Append(" from code_dui_format_fee ");
            str.Append(" where DM_ID=@DM_ID");
            str.Append(" order by FEENAME");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmdfee = db.GetSqlStringCommand(str.ToString());
            db.AddInParameter(cmdfee, "@DM_ID", DbType.String, headData.DM_ID);


            // The two branches differ only in the amount column summed; each runs the fee lookup
            // once on its own connection, outside any transaction.
            if (headData.ISNOSTL == "B")
            {
                using (IDataReader rdr = db.ExecuteReader(cmdfee))
                {
                    while (rdr.Read())
                    {
                        // The column name is FEENAME, FEETYPE and CURRENCY run together: THC, 1
                        // and USD give THC1USD. It is used unquoted as an alias, so it must form a
                        // valid SQL identifier.
                        string fieldname = Convert.ToString(rdr["FEENAME"]) + Convert.ToString(rdr["FEETYPE"]) + Convert.ToString(rdr["CURRENCY"]);
                        sqlstra = sqlstra + "," + fieldname;
                        // Each dynamic column sums BALAMOUNT only for fees matching all three
                        // values. In the example, only FEETYPE 1 USD fees named THC contribute to
                        // THC1USD.
                        sqlstrb = sqlstrb + ",isnull(SUM(CASE FEENAME WHEN '" + SqlStr(Convert.ToString(rdr["FEENAME"])) + "' THEN (CASE FEETYPE WHEN " + Convert.ToString(rdr["FEETYPE"]) + " THEN (CASE CURRENCY WHEN '" + SqlStr(Convert.ToString(rdr["CURRENCY"])) + "' THEN ISNULL(BALAMOUNT,0) ELSE 0 END) ELSE 0 END) ELSE 0 END),0) AS " + fieldname;
                    }
                    rdr.Close();
                }
                // The dynamic names go right after the fixed list and before FROM, and they
                // resolve to the columns of m by name.
                sqlstr = sqlstr + sqlstra + " from ch_dui_bill d ";
                sqlstr = sqlstr + " left join v_op_bill b on (b.BSNO=d.BSNO) left join ch_dui u on (u.DUINO=d.DUINO) ";
                sqlstr = sqlstr + " left join v_dui_allfee_sum f on (f.BSNO=d.BSNO and f.DEBITNO=d.DUINO) ";
                // m groups v_dui_fee by bill for this statement only. Bills with no matching fee
                // get nulls in the dynamic columns through the left join.
                sqlstr = sqlstr + " left join (" + sqlstrb + " from v_dui_fee where DUINO='" + SqlStr(headData.DUINO) + "'" + "group by bsno) as m on (m.BSNO=d.bsno) ";
                // O sums, per bill, the statement's fees that match no configured format row (NOT
                // EXISTS on CURRENCY, FEETYPE and FEENAME) into USD, RMB and other buckets.
                // OTHERTTL is amount times exchange rate: an unconfigured USD debit fee with
                // BALAMOUNT 100 and rate 7 adds 100 to OTHERUSDDR and 700 to OTHERTTLDR.
                sqlstr = sqlstr + " left join ( SELECT BSNO,isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(BALAMOUNT,0) ELSE 0 END)  ELSE 0 END),0) AS OTHERUSDDR,isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(BALAMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS OTHERUSDCR,isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(BALAMOUNT,0) END) END) ELSE 0 END),0) AS OTHEROTDR,isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(BALAMOUNT,0) END) END)  ELSE 0 END),0) AS OTHEROTCR,isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(BALAMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS OTHERRMBDR,isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(BALAMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS OTHERRMBCR,isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(BALAMOUNT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS OTHERTTLDR, isnull(SUM(CASE FEETYPE WHEN 2 THEN ISNULL(BALAMOUNT,0) *ISNULL( EXCHANGERATE,0) ELSE 0 END),0) AS OTHERTTLCR from v_dui_fee f where f.DUINO='" + SqlStr(headData.DUINO) + "' AND NOT EXISTS ( SELECT 1 from code_dui_format_fee m where m.DM_ID='" + SqlStr(headData.DM_ID) + "' and m.CURRENCY=f.CURRENCY and m.FEETYPE=f.FEETYPE and m.FEENAME=f.FEENAME) group by bsno) as O on (O.BSNO=d.BSNO) where d.DUINO='" + SqlStr(headData.DUINO) + "'";
            }
            else
            {
                // Non-B branch: the same shape as above, but every dynamic and OTHER column sums
                // AMOUNT instead of BALAMOUNT.
                using (IDataReader rdr = db.ExecuteReader(cmdfee))
                {
                    while (rdr.Read())
                    {
                        string fieldname = Convert.ToString(rdr["FEENAME"]) + Convert.ToString(rdr["FEETYPE"]) + Convert.ToString(rdr["CURRENCY"]);
                        sqlstra = sqlstra + "," + fieldname;
                        sqlstrb = sqlstrb + ",isnull(SUM(CASE FEENAME WHEN '" + SqlStr(Convert.ToString(rdr["FEENAME"])) + "' THEN (CASE FEETYPE WHEN " + Convert.ToString(rdr["FEETYPE"]) + " THEN (CASE CURRENCY WHEN '" + SqlStr(Convert.ToString(rdr["CURRENCY"])) + "' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END) ELSE 0 END),0) AS " + fieldname;
                    }
                    rdr.Close();
                }
                sqlstr = sqlstr + sqlstra + " from ch_dui_bill d ";
                sqlstr = sqlstr + " left join v_op_bill b on (b.BSNO=d.BSNO) left join ch_dui u on (u.DUINO=d.DUINO) ";
                sqlstr = sqlstr + " left join v_dui_allfee_sum f on (f.BSNO=d.BSNO and f.DEBITNO=d.DUINO) ";
                sqlstr = sqlstr + " left join (" + sqlstrb + " from v_dui_fee where DUINO='" + SqlStr(headData.DUINO) + "'" + "group by bsno) as m on (m.BSNO=d.bsno) ";
                sqlstr = sqlstr + " left join ( SELECT BSNO,isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END)  ELSE 0 END),0) AS OTHERUSDDR,isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS OTHERUSDCR,isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END) ELSE 0 END),0) AS OTHEROTDR,isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(AMOUNT,0) END) END)  ELSE 0 END),0) AS OTHEROTCR,isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS OTHERRMBDR,isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(AMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS OTHERRMBCR,isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(AMOUNT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS OTHERTTLDR, isnull(SUM(CASE FEETYPE WHEN 2 THEN ISNULL(AMOUNT,0) *ISNULL( EXCHANGERATE,0) ELSE 0 END),0) AS OTHERTTLCR from v_dui_fee f where f.DUINO='" + SqlStr(headData.DUINO) + "' AND NOT EXISTS ( SELECT 1 from code_dui_format_fee m where m.DM_ID='" + SqlStr(headData.DM_ID) + "' and m.CURRENCY=f.CURRENCY and m.FEETYPE=f.FEETYPE and m.FEENAME=f.FEENAME) group by bsno) as O on (O.BSNO=d.BSNO) where d.DUINO='" + SqlStr(headData.DUINO) + "'";
            }


            //给账单格式化里的明细排序赋值
            StringBuilder str1 = new StringBuilder();
            // Reads the format's sort fields in SORTNUM order to build the print ORDER BY.
            str1.Append("Select FIELDNAME,SORTTYPE ");
            str1.Append(" from code_dui_format_sort ");
            str1.Append(" where DM_ID=@DM_ID");
            str1.Append(" order by SORTNUM");
            DbCommand cmdsort = db.GetSqlStringCommand(str1.ToString());
            db.AddInParameter(cmdsort, "@DM_ID", DbType.String, headData.DM_ID);
            string sortStr = "";
            using (IDataReader rdr = db.ExecuteReader(cmdsort))
            {
                while (rdr.Read())
                {
                    // Each field is prefixed with b., so sort fields must be v_op_bill columns.
                    // SORTTYPE 2 adds DESC, and any other value sorts ascending. Example: ETD with
                    // 2, then MBLNO with 1, gives "b.ETD DESC ,b.MBLNO".
                    string fieldname = "b." + Convert.ToString(rdr["FIELDNAME"]); ;
                    if (Convert.ToInt16(rdr["SORTTYPE"]) == 2)
                    {
                        fieldname = fieldname + " DESC ";
                    }
                    if (sortStr == "")
                    {
                        sortStr = fieldname;
                    }
                    else
                    {
                        sortStr = sortStr + "," + fieldname;
                    }
                }
                rdr.Close();
            }

            // With no sort rows the query has no ORDER BY, and the database decides the row order.
            if (sortStr != "")
                sqlstr = sqlstr + " order by " + sortStr;
            return sqlstr;
        }
        #endregion

        #region 获取非记账币种打印Sql语句
        /// <summary>
        /// Same construction as GetPrintStr, with two differences. The main DR/CR columns come from
        /// the NOTAX totals of v_dui_allfee_sum, and the other-fee text comes from
        /// dbo.GetNoTaxOtherFee. Balance columns still subtract settlement from the taxed totals.
        /// With ISNOSTL "B" the dynamic and OTHER columns use BALAMOUNT, as in GetPrintStr;
        /// otherwise they use NOTAXAMOUNT.
        /// </summary>
        public static string GetNoTaxPrintStr(ChDui headData)
        {
            // The NOTAX columns are aliased to the plain names RMBDR, USDDR and so on, so the
            // result carries the same column names as GetPrintStr's.
            string sqlstr = " SELECT d.DB_ID,d.DUINO,b.*,dbo.GetNoTaxOtherFee(b.bsno,d.DUINO,u.DM_ID,1,'" + SqlStr(headData.ISNOSTL) + "') as OTHERDRFEESTR,dbo.GetNoTaxOtherFee(b.bsno,d.DUINO,u.DM_ID,2,'" + SqlStr(headData.ISNOSTL) + "') as OTHERCRFEESTR,f.NOTAXRMBDR RMBDR,f.NOTAXRMBCR RMBCR,f.RMBDR-f.STLRMBDR AS BALRMBDR,f.RMBCR-f.STLRMBCR AS BALRMBCR,f.NOTAXUSDDR USDDR,f.NOTAXUSDCR USDCR,f.USDDR-f.STLUSDDR AS BALUSDDR,f.USDCR-f.STLUSDCR AS BALUSDCR,f.NOTAXOTDR OTDR,f.NOTAXOTCR OTCR,f.OTDR-f.STLOTDR AS BALOTDR,f.OTCR-f.STLOTCR as BALOTCR,O.OTHERUSDDR,O.OTHERUSDCR,O.OTHEROTDR,O.OTHEROTCR,O.OTHERRMBDR,O.OTHERRMBCR,O.OTHERTTLDR,O.OTHERTTLCR";
            string sqlstra = "";
            string sqlstrb = "SELECT BSNO ";

            //给格式化费用汇总里面的动态列赋值
            StringBuilder str = new StringBuilder();
            str.Append("Select FEETYPE,FEENAME,CURRENCY ");
            str.Append(" from code_dui_format_fee ");
            str.Append(" where DM_ID=@DM_ID");
            str.Append(" order by FEENAME");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmdfee = db.GetSqlStringCommand(str.ToString());
            db.AddInParameter(cmdfee, "@DM_ID", DbType.String, headData.DM_ID);

            if (headData.ISNOSTL == "B")
            {
                using (IDataReader rdr = db.ExecuteReader(cmdfee))
                {
                    while (rdr.Read())
                    {
                        string fieldname = Convert.ToString(rdr["FEENAME"]) + Convert.ToString(rdr["FEETYPE"]) + Convert.ToString(rdr["CURRENCY"]);
                        sqlstra = sqlstra + "," + fieldname;
                        sqlstrb = sqlstrb + ",isnull(SUM(CASE FEENAME WHEN '" + SqlStr(Convert.ToString(rdr["FEENAME"])) + "' THEN (CASE FEETYPE WHEN " + Convert.ToString(rdr["FEETYPE"]) + " THEN (CASE CURRENCY WHEN '" + SqlStr(Convert.ToString(rdr["CURRENCY"])) + "' THEN ISNULL(BALAMOUNT,0) ELSE 0 END) ELSE 0 END) ELSE 0 END),0) AS " + fieldname;
                    }
                    rdr.Close();
                }
                sqlstr = sqlstr + sqlstra + " from ch_dui_bill d ";
                sqlstr = sqlstr + " left join v_op_bill b on (b.BSNO=d.BSNO) left join ch_dui u on (u.DUINO=d.DUINO) ";
                sqlstr = sqlstr + " left join v_dui_allfee_sum f on (f.BSNO=d.BSNO and f.DEBITNO=d.DUINO) ";
                sqlstr = sqlstr + " left join (" + sqlstrb + " from v_dui_fee where DUINO='" + SqlStr(headData.DUINO) + "'" + "group by bsno) as m on (m.BSNO=d.bsno) ";
                sqlstr = sqlstr + " left join ( SELECT BSNO,isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(BALAMOUNT,0) ELSE 0 END)  ELSE 0 END),0) AS OTHERUSDDR,isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(BALAMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS OTHERUSDCR,isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(BALAMOUNT,0) END) END) ELSE 0 END),0) AS OTHEROTDR,isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(BALAMOUNT,0) END) END)  ELSE 0 END),0) AS OTHEROTCR,isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(BALAMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS OTHERRMBDR,isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(BALAMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS OTHERRMBCR,isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(BALAMOUNT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS OTHERTTLDR, isnull(SUM(CASE FEETYPE WHEN 2 THEN ISNULL(BALAMOUNT,0) *ISNULL( EXCHANGERATE,0) ELSE 0 END),0) AS OTHERTTLCR from v_dui_fee f where f.DUINO='" + SqlStr(headData.DUINO) + "' AND NOT EXISTS ( SELECT 1 from code_dui_format_fee m where m.DM_ID='" + SqlStr(headData.DM_ID) + "' and m.CURRENCY=f.CURRENCY and m.FEETYPE=f.FEETYPE and m.FEENAME=f.FEENAME) group by bsno) as O on (O.BSNO=d.BSNO) where d.DUINO='" + SqlStr(headData.DUINO) + "'";
            }
            else
            {
                using (IDataReader rdr = db.ExecuteReader(cmdfee))
                {
                    while (rdr.Read())
                    {
                        string fieldname = Convert.ToString(rdr["FEENAME"]) + Convert.ToString(rdr["FEETYPE"]) + Convert.ToString(rdr["CURRENCY"]);
                        sqlstra = sqlstra + "," + fieldname;
                        // Non-B branch: each configured fee column sums NOTAXAMOUNT for the
                        // matching name, type and currency.
                        sqlstrb = sqlstrb + ",isnull(SUM(CASE FEENAME WHEN '" + SqlStr(Convert.ToString(rdr["FEENAME"])) + "' THEN (CASE FEETYPE WHEN " + Convert.ToString(rdr["FEETYPE"]) + " THEN (CASE CURRENCY WHEN '" + SqlStr(Convert.ToString(rdr["CURRENCY"])) + "' THEN ISNULL(NOTAXAMOUNT,0) ELSE 0 END) ELSE 0 END) ELSE 0 END),0) AS " + fieldname;
                    }
                    rdr.Close();
                }
                sqlstr = sqlstr + sqlstra + " from ch_dui_bill d ";
                sqlstr = sqlstr + " left join v_op_bill b on (b.BSNO=d.BSNO) left join ch_dui u on (u.DUINO=d.DUINO) ";
                sqlstr = sqlstr + " left join v_dui_allfee_sum f on (f.BSNO=d.BSNO and f.DEBITNO=d.DUINO) ";
                sqlstr = sqlstr + " left join (" + sqlstrb + " from v_dui_fee where DUINO='" + SqlStr(headData.DUINO) + "'" + "group by bsno) as m on (m.BSNO=d.bsno) ";
                // OTHERTTL multiplies NOTAXAMOUNT by EXCHANGERATE here: an unconfigured fee with
                // NOTAXAMOUNT 50 and rate 7 adds 350.
                sqlstr = sqlstr + " left join ( SELECT BSNO,isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(NOTAXAMOUNT,0) ELSE 0 END)  ELSE 0 END),0) AS OTHERUSDDR,isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN ISNULL(NOTAXAMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS OTHERUSDCR,isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(NOTAXAMOUNT,0) END) END) ELSE 0 END),0) AS OTHEROTDR,isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'USD' THEN 0  ELSE (CASE CURRENCY WHEN 'RMB' THEN 0 ELSE ISNULL(NOTAXAMOUNT,0) END) END)  ELSE 0 END),0) AS OTHEROTCR,isnull(SUM(CASE FEETYPE WHEN 1 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(NOTAXAMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS OTHERRMBDR,isnull(SUM(CASE FEETYPE WHEN 2 THEN (CASE CURRENCY WHEN 'RMB' THEN ISNULL(NOTAXAMOUNT,0) ELSE 0 END) ELSE 0 END),0) AS OTHERRMBCR,isnull(SUM(CASE FEETYPE WHEN 1 THEN ISNULL(NOTAXAMOUNT,0) * ISNULL(EXCHANGERATE,0) ELSE 0 END),0) AS OTHERTTLDR, isnull(SUM(CASE FEETYPE WHEN 2 THEN ISNULL(NOTAXAMOUNT,0) *ISNULL( EXCHANGERATE,0) ELSE 0 END),0) AS OTHERTTLCR from v_dui_fee f where f.DUINO='" + SqlStr(headData.DUINO) + "' AND NOT EXISTS ( SELECT 1 from code_dui_format_fee m where m.DM_ID='" + SqlStr(headData.DM_ID) + "' and m.CURRENCY=f.CURRENCY and m.FEETYPE=f.FEETYPE and m.FEENAME=f.FEENAME) group by bsno) as O on (O.BSNO=d.BSNO) where d.DUINO='" + SqlStr(headData.DUINO) + "'";
            }


            //给账单格式化里的明细排序赋值
            StringBuilder str1 = new StringBuilder();
            // Sort handling repeats GetPrintStr: fields from code_dui_format_sort in SORTNUM
            // order, prefixed with b., and DESC when SORTTYPE is 2.
            str1.Append("Select FIELDNAME,SORTTYPE ");
            str1.Append(" from code_dui_format_sort ");
            str1.Append(" where DM_ID=@DM_ID");
            str1.Append(" order by SORTNUM");
            DbCommand cmdsort = db.GetSqlStringCommand(str1.ToString());
            db.AddInParameter(cmdsort, "@DM_ID", DbType.String, headData.DM_ID);
            string sortStr = "";
            using (IDataReader rdr = db.ExecuteReader(cmdsort))
            {
                while (rdr.Read())
                {
                    string fieldname = "b." + Convert.ToString(rdr["FIELDNAME"]); ;
                    if (Convert.ToInt16(rdr["SORTTYPE"]) == 2)
                    {
                        fieldname = fieldname + " DESC ";
                    }
                    if (sortStr == "")
                    {
                        sortStr = fieldname;
                    }
                    else
                    {
                        sortStr = sortStr + "," + fieldname;
                    }
                }
                rdr.Close();
            }

            if (sortStr != "")
                sqlstr = sqlstr + " order by " + sortStr;
            return sqlstr;
        }
        #endregion

        #region 锁定（释放）对账单
        /// <summary>
        /// 锁定对账单
        /// </summary>
        /// <param name="bill">要锁定的对账单编号</param>
        /// <returns></returns>
        public static DBResult Lock(string bill)
        {
            // Sets BILLSTATUS to 1 for one statement inside a transaction. A DUINO with no
            // matching row updates nothing and still reports success.
            DBResult Result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    DbCommand cmd = db.GetSqlStringCommand(@"update ch_dui set BILLSTATUS=1 where DUINO=@DUINO"
                                                        );
                    cmd.Parameters.Clear();
                    db.AddInParameter(cmd, "@DUINO", DbType.String, bill);
                    db.ExecuteNonQuery(cmd, tran);
                    Result = new DBResult();
                    Result.Success = true;
                    Result.Message = "锁定成功";
                    tran.Commit();
                }
                catch (Exception e)
                {
                    tran.Rollback();
                    Result.Success = false;
                    Result.Message = "锁定错误，请重试或联系系统管理员";
                    return Result;
                }
            }
            // Returns the success result built in the try block; the catch path has already
            // returned.
            return Result;
        }

        /// <summary>
        /// Locks several statements given as one comma-separated string, all in a single
        /// transaction, so a failed update rolls back the others.
        /// </summary>
        public static DBResult LockList(string bills)
        {
            DBResult Result = new DBResult();
            // Split keeps empty entries and does not trim: "D1, D2" yields "D1" and " D2", and ""
            // yields one empty number. Each entry becomes its own update.
            string[] arrbill = bills.Split(new char[] { ',' });
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    // A new command is built for each number. Result is rebuilt on every pass, so
                    // without an exception the method always reports success.
                    foreach (string strbill in arrbill)
                    {
                        DbCommand cmd = db.GetSqlStringCommand(@"update ch_dui set BILLSTATUS=1 where DUINO=@DUINO"
                                                        );
                        cmd.Parameters.Clear();
                        db.AddInParameter(cmd, "@DUINO", DbType.String, strbill);
                        db.ExecuteNonQuery(cmd, tran);
                        Result = new DBResult();
                        Result.Success = true;
                        Result.Message = "锁定成功";
                    }
                    tran.Commit();
                }
                catch (Exception e)
                {
                    tran.Rollback();
                    Result.Success = false;
                    Result.Message = "锁定错误，请重试或联系系统管理员";
                    return Result;
                }
            }
            return Result;
        }

        /// <summary>
        /// 解除对账单锁定状态
        /// </summary>
        /// <param name="bill">要解除锁定的对账单编号</param>
        /// <returns></returns>
        public static DBResult UnLock(string bill)
        {
            // Mirrors Lock but writes BILLSTATUS 2, with the same transaction and message
            // handling.
            DBResult Result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    DbCommand cmd = db.GetSqlStringCommand(@"update ch_dui set BILLSTATUS=2 where DUINO=@DUINO"
                                                        );
                    cmd.Parameters.Clear();
                    db.AddInParameter(cmd, "@DUINO", DbType.String, bill);
                    db.ExecuteNonQuery(cmd, tran);
                    Result = new DBResult();
                    Result.Success = true;
                    Result.Message = "撤销锁定成功";
                    tran.Commit();
                }
                catch (Exception e)
                {
                    tran.Rollback();
                    Result.Success = false;
                    Result.Message = "撤销锁定错误，请重试或联系系统管理员";
                    return Result;
                }
            }
            return Result;
        }

        /// <summary>
        /// Comma-separated form of UnLock, with the same splitting rules and single transaction as
        /// LockList.
        /// </summary>
        public static DBResult UnLockList(string bills)
        {
            DBResult Result = new DBResult();
            string[] arrbill = bills.Split(new char[] { ',' });
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    foreach (string strbill in arrbill)
                    {
                        DbCommand cmd = db.GetSqlStringCommand(@"update ch_dui set BILLSTATUS=2 where DUINO=@DUINO"
                                                            );
                        cmd.Parameters.Clear();
                        db.AddInParameter(cmd, "@DUINO", DbType.String, strbill);
                        db.ExecuteNonQuery(cmd, tran);
                        Result = new DBResult();
                        Result.Success = true;
                        Result.Message = "撤销锁定成功";
                    }
                    tran.Commit();
                }
                catch (Exception e)
                {
                    tran.Rollback();
                    Result.Success = false;
                    Result.Message = "撤销锁定错误，请重试或联系系统管理员";
                    return Result;
                }
            }
            return Result;
        }

        #region 获取数据权限控制账单SQL
        /// <summary>
        /// 获取数据权限控制账单SQL
        /// </summary>
        /// <param name="tb">表头ID</param>
        /// <param name="userid">用户ID</param>
        /// <param name="username">业务员姓名</param>
        /// <param name="companyid">部门CODE</param>
        /// <returns>SQL语句</returns>
        public static string GetBillRangDAStr(string tb, string userid, string username, string companyid)
        {
            // Returns a WHERE fragment that limits bills (alias b) to those whose OP or SALE is
            // visible to the user under the modChDuiAddBillList authority. username is compared
            // with OP and SALE, and companyid directly with user_company.COMPANYID.
            string thestr = "";

            #region 获得当前用户权限设置

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            // Only non-deleted authority rows for this module and user count. The loop reads the
            // first row and breaks, ignoring any further rows.
            strSql.Append("  where [NAME]='modChDuiAddBillList' and USERID=@USERID and ISDELETE=0");

            // With no authority row both values stay "4", so such a user is limited to bills where
            // they are OP or SALE.
            string visible = "4";
            string operate = "4";
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "@USERID", DbType.String, userid);
            using (IDataReader rdr = db.ExecuteReader(cmd))
            {
                while (rdr.Read())
                {
                    visible = Convert.ToString(rdr["VISIBLERANGE"]);
                    operate = Convert.ToString(rdr["OPERATERANGE"]);
                    break;
                }
                rdr.Close();
            }

            #endregion

            // Scopes "4" and "3" both give OP or SALE equal to the user name. "2" allows staff of
            // the same company and department, "1" all staff of the company, and "0" adds the
            // neutral 1=1. Any other value returns an empty string, and callers then add no
            // filter. Example: username op1 at scope 3 gives " (b.OP='op1' OR b.SALE='op1')".
            if (visible == "4")//个人
            {
                //仅当前操作人
                thestr = " (b.OP='" + SqlStr(username) + "' OR b.SALE='" + SqlStr(username) + "')";
            }
            else if (visible == "3")//个人
            {
                //业务员过滤账单  OP或SALE匹配登录姓名的记录
                thestr = " (b.OP='" + SqlStr(username) + "' OR b.SALE='" + SqlStr(username) + "')";
            }
            else if (visible == "2")//部门
            {
                //同部门
                #region 部门范围业务员SQL
                RangeDA rda = new RangeDA();
                // RangeDA.GetDEPTNAME supplies the department name that is matched against
                // user_baseinfo.DEPTNAME.
                string dept = rda.GetDEPTNAME(userid);
                // Users qualify when they belong to company companyid and their department name
                // matches. b.OP and b.SALE are compared with those users' showname values.
                thestr = " (b.OP in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + SqlStr(companyid) + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + SqlStr(dept) + "')) OR b.SALE in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + SqlStr(companyid) + "') and GID in (select userid from user_baseinfo where DEPTNAME='" + SqlStr(dept) + "')) )";
                #endregion

            }
            else if (visible == "1")//公司
            {
                //公司范围业务员

                thestr = " (b.OP in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + SqlStr(companyid) + "')) OR b.SALE in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + SqlStr(companyid) + "')) )";
            }
            else if (visible == "0")//全部
            {
                //全部
                thestr = " 1=1 ";
            }
            return thestr;
        }


        /// <summary>
        /// Same scope logic as GetBillRangDAStr, but for the modChDuiFeeList authority and with an
        /// unqualified OP column only (no SALE), as used by GetDataList over ch_dui. Here companyid
        /// is a company code, resolved to a GID through company.codename.
        /// </summary>
        public static string GetRangDAStr(string tb, string userid, string username, string companyid)
        {
            string thestr = "";

            #region 获得当前用户权限设置

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            strSql.Append("  where [NAME]='modChDuiFeeList' and USERID=@USERID and ISDELETE=0");

            // Without an authority row both values stay "4", the OP-only personal scope.
            string visible = "4";
            string operate = "4";
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "@USERID", DbType.String, userid);
            using (IDataReader rdr = db.ExecuteReader(cmd))
            {
                while (rdr.Read())
                {
                    visible = Convert.ToString(rdr["VISIBLERANGE"]);
                    operate = Convert.ToString(rdr["OPERATERANGE"]);
                    break;
                }
                rdr.Close();
            }

            #endregion

            // Scopes "4" and "3" match OP to the user name. "2" means the same company and
            // department, "1" the same company, and "0" gives 1=1. Any other value yields an empty
            // string, so no filter is added.
            if (visible == "4")//个人
            {
                //仅当前操作人
                thestr = " (OP='" + SqlStr(username) + "')";
            }
            else if (visible == "3")//个人
            {
                //业务员过滤账单  OP匹配登录姓名的记录
                thestr = " (OP='" + SqlStr(username) + "')";
            }
            else if (visible == "2")//部门
            {
                //同部门
                #region 部门范围业务员SQL
                RangeDA rda = new RangeDA();
                string dept = rda.GetDEPTNAME(userid);
                // The company code is resolved through a scalar subquery on company.codename. If
                // no company has that code, no user qualifies and the filter matches nothing.
                thestr = " (OP in (select showname from [user] where GID in (select USERID from user_company where COMPANYID=(select GID from [company] where codename='" + SqlStr(companyid) + "')) and GID in (select userid from user_baseinfo where DEPTNAME='" + SqlStr(dept) + "')))";
                #endregion

            }
            else if (visible == "1")//公司
            {
                //公司范围业务员

                thestr = " (OP in (select showname from [user] where GID in (select USERID from user_company where COMPANYID=(select GID from [company] where codename='" + SqlStr(companyid) + "'))))";
            }
            else if (visible == "0")//全部
            {
                //全部
                thestr = " 1=1 ";
            }
            return thestr;
        }
        #endregion
        #endregion
        #endregion
    }
}
