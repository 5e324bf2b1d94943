/*
 * Reads and writes ledger balance rows in cw_genleg_accitems, each tied through LINKGID to an
 * account item in cw_accitems_gl, together with the start-using records in cw_design_startusing.
 * Queries are built as SQL text and turned into model objects by three row mappers: SetData for
 * ledger rows, SetDataCA for account tree nodes and SetDataHJ for the single totals row. SaveRow
 * walks up the account parent chain and writes or recomputes each ancestor's initial-entry balance
 * row. DeleteDetail removes a row in a transaction and then calls SaveRow after the commit.
 * setISENABLE posts the current year and setSTARTMONTH creates or removes start records. Almost
 * every method reads the current accounting period from BasicDataRefDAL.GetACCDATE, in the form
 * yyyy-MM, and uses its first four characters as the year filter.
 */
using CalbeRo.MvcShipping.Models.MsCwAccitemsGl;
using CalbeRo.MvcShipping.Models.MsCwGenlegAccitems;
using CalbeRo.Areas.CommMng.Models;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Data;
using HcUtility.Core;
using HcUtility.Comm;
using Newtonsoft.Json;
using CalbeRo.EntityDA;

namespace CalbeRo.MvcShipping.DAL.MsCwGenlegAccitemsDAL
{
    /// <summary>
    /// Holds only static methods and no fields, so there is no shared instance state. Each method
    /// gets its own connection to the default database from DatabaseFactory.CreateDatabase or
    /// through T_ALL_DA.
    /// </summary>
    public class MsCwGenlegAccitemsDAL
    {
        #region 获取明细表记录

        /// <summary>
        /// 获取记录
        /// </summary>
        /// <param name="strCondition">条件</param>
        /// <param name="userid">登录号</param>
        /// <param name="usercode">工号</param>
        /// <param name="companyid">登录公司名称</param>
        /// <param name="sort">排序条件</param>
        /// <returns>实体集合</returns>
        public static List<MsCwGenlegAccitems> GetDataList(string strCondition, string userid, string usercode, string companyid,string sort = null)
        {

            // Selects every ledger column plus computed ones. LINKNAME is the linked account's
            // name. MODIFIEDUSERNAME is the modifier's display name from [user]. DR and CR show
            // the RMB year amounts when CURRENCY is 'RMB' and the foreign-currency year amounts
            // otherwise, with NULL becoming 0. For example, a row with CURRENCY 'USD', FCYYEARDR
            // 100 and AMTYEARDR 650 gets DR 100.
            StringBuilder strSql = new StringBuilder();

            strSql.Append("SELECT *,LINKNAME=(select top 1 ACCNAME from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID),MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=cw_genleg_accitems.MODIFIEDUSER),DR=isnull((case when CURRENCY='RMB' then AMTYEARDR else FCYYEARDR end),0),CR=isnull((case when CURRENCY='RMB' then AMTYEARCR else FCYYEARCR end),0)");
            // Results are always limited to the given company and to rows with ISDELETE=0,
            // whatever the caller's condition says.
            strSql.Append(" from cw_genleg_accitems where CORPID='" + companyid + "' and ISDELETE=0");

            if (!string.IsNullOrEmpty(strCondition))
            {
                // strCondition is pasted in after " and " exactly as given. It must be a complete
                // SQL predicate over the table's own columns, because computed aliases such as
                // LINKNAME or DR are not visible in a WHERE clause.
                strSql.Append(" and " + strCondition);
            }

            //排序字符串构造
            string strOrder = DatasetSort.Getsortstring(sort);

            // Uses the ORDER BY fragment from DatasetSort.Getsortstring when it is non-empty.
            // Otherwise the default ordering below applies.
            if (!string.IsNullOrEmpty(strOrder))
            {
                strSql.Append(" order by " + strOrder);
            }
            else
            {
                // The default order puts the newest year and month first and then sorts by account
                // name. ORDER BY can refer to the LINKNAME alias even though WHERE cannot.
                strSql.Append(" order by YEAR desc,MONTH desc,LINKNAME");
            }

            // SetData runs the text and maps each row. It needs every column this SELECT produces.
            return SetData(strSql);
        }
        /// <summary>
        /// Builds exactly the same SQL text as GetDataList but returns the string instead of
        /// running it. The two builders must change together or callers that run this text will see
        /// different rows.
        /// </summary>
        public static string GetDataListStr(string strCondition, string userid, string usercode, string companyid, string sort = null)
        {

            StringBuilder strSql = new StringBuilder();

            strSql.Append("SELECT *,LINKNAME=(select top 1 ACCNAME from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID),MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=cw_genleg_accitems.MODIFIEDUSER),DR=isnull((case when CURRENCY='RMB' then AMTYEARDR else FCYYEARDR end),0),CR=isnull((case when CURRENCY='RMB' then AMTYEARCR else FCYYEARCR end),0)");
            strSql.Append(" from cw_genleg_accitems where CORPID='" + companyid + "' and ISDELETE=0");

            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }

            //排序字符串构造
            string strOrder = DatasetSort.Getsortstring(sort);

            if (!string.IsNullOrEmpty(strOrder))
            {
                strSql.Append(" order by " + strOrder);
            }
            else
            {
                strSql.Append(" order by YEAR desc,MONTH desc,LINKNAME");
            }
            return strSql.ToString();
        }

        /// <summary>
        /// Returns the first ledger row of the company that matches condition. There is no ORDER
        /// BY, so when several rows match, which one comes first depends on the server.
        /// </summary>
        public static MsCwGenlegAccitems GetData(string condition, string companyid)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT *,LINKNAME=(select top 1 ACCNAME from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID),MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=cw_genleg_accitems.MODIFIEDUSER),DR=isnull((case when CURRENCY='RMB' then AMTYEARDR else FCYYEARDR end),0),CR=isnull((case when CURRENCY='RMB' then AMTYEARCR else FCYYEARCR end),0) from cw_genleg_accitems where CORPID='" + companyid + "' and ISDELETE=0");
            if (!string.IsNullOrEmpty(condition))
            {
                strSql.Append(" and " + condition);
            }

            List<MsCwGenlegAccitems> data = SetData(strSql);
            // The method never returns null. With no match it returns a freshly constructed
            // entity, so callers must test a field such as GID to detect "not found".
            if(data.Count>0)
            {
                return data[0];
            }
            else
            {
                return new MsCwGenlegAccitems();
            }
        }


        /// <summary>
        /// Runs the query on the default database and builds one MsCwGenlegAccitems per row. The
        /// reader must expose every column read below, including the computed LINKNAME,
        /// MODIFIEDUSERNAME, DR and CR and the PFADR, PFACR, ACCDATE and IsInitialEntry columns.
        /// Any query passed here has to produce them all, or the column lookup throws.
        /// </summary>
        private static List<MsCwGenlegAccitems> SetData(StringBuilder strSql)
        {
            var OrganizeData = new List<MsCwGenlegAccitems>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    MsCwGenlegAccitems _data = new MsCwGenlegAccitems();
                    // The null test never matches a database NULL, which arrives as DBNull.Value.
                    // Convert.ToString turns DBNull into an empty string, so NULL text columns
                    // still end up as "".
                    _data.GID = dataReader["GID"] == null ? "" : Convert.ToString(dataReader["GID"]);
                    _data.YEAR = dataReader["YEAR"] == null ? "" : Convert.ToString(dataReader["YEAR"]);
                    _data.MONTH = dataReader["MONTH"] == null ? "" : Convert.ToString(dataReader["MONTH"]);
                    _data.LINKGID = dataReader["LINKGID"] == null ? "" : Convert.ToString(dataReader["LINKGID"]);
                    // The "RMB" fallback only applies to a null reference. A NULL CURRENCY column
                    // reaches Convert.ToString and becomes an empty string.
                    _data.CURRENCY = dataReader["CURRENCY"] == null ? "RMB" : Convert.ToString(dataReader["CURRENCY"]);
                    _data.DEPTACC = dataReader["DEPTACC"] == null ? "" : Convert.ToString(dataReader["DEPTACC"]);
                    _data.EMPLACC = dataReader["EMPLACC"] == null ? "" : Convert.ToString(dataReader["EMPLACC"]);
                    _data.CORPACC = dataReader["CORPACC"] == null ? "" : Convert.ToString(dataReader["CORPACC"]);
                    _data.ITEMACC = dataReader["ITEMACC"] == null ? "" : Convert.ToString(dataReader["ITEMACC"]);
                    // Numeric columns are checked against DBNull.Value, so a NULL amount becomes 0
                    // rather than throwing in Convert.ToDecimal.
                    _data.AMTYEARDR = dataReader["AMTYEARDR"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["AMTYEARDR"]);
                    _data.AMTYEARCR = dataReader["AMTYEARCR"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["AMTYEARCR"]);
                    _data.AMTYEARBLC = dataReader["AMTYEARBLC"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["AMTYEARBLC"]);
                    _data.AMTDR = dataReader["AMTDR"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["AMTDR"]);
                    _data.AMTCR = dataReader["AMTCR"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["AMTCR"]);
                    _data.AMTBLC = dataReader["AMTBLC"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["AMTBLC"]);
                    _data.AMTLASTDR = dataReader["AMTLASTDR"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["AMTLASTDR"]);
                    _data.AMTLASTCR = dataReader["AMTLASTCR"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["AMTLASTCR"]);
                    _data.AMTLASTBLC = dataReader["AMTLASTBLC"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["AMTLASTBLC"]);
                    _data.FCYYEARDR = dataReader["FCYYEARDR"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["FCYYEARDR"]);
                    _data.FCYYEARCR = dataReader["FCYYEARCR"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["FCYYEARCR"]);
                    _data.FCYYEARBLC = dataReader["FCYYEARBLC"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["FCYYEARBLC"]);
                    _data.FCYDR = dataReader["FCYDR"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["FCYDR"]);
                    _data.FCYCR = dataReader["FCYCR"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["FCYCR"]);
                    _data.FCYBLC = dataReader["FCYBLC"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["FCYBLC"]);
                    _data.FCYLASTDR = dataReader["FCYLASTDR"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["FCYLASTDR"]);
                    _data.FCYLASTCR = dataReader["FCYLASTCR"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["FCYLASTCR"]);
                    _data.FCYLASTBLC = dataReader["FCYLASTBLC"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["FCYLASTBLC"]);
                    _data.QTYYEARDR = dataReader["QTYYEARDR"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["QTYYEARDR"]);
                    _data.QTYYEARCR = dataReader["QTYYEARCR"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["QTYYEARCR"]);
                    _data.QTYYEARBLC = dataReader["QTYYEARBLC"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["QTYYEARBLC"]);
                    _data.QTYDR = dataReader["QTYDR"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["QTYDR"]);
                    _data.QTYCR = dataReader["QTYCR"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["QTYCR"]);
                    _data.QTYBLC = dataReader["QTYBLC"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["QTYBLC"]);
                    _data.QTYLASTDR = dataReader["QTYLASTDR"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["QTYLASTDR"]);
                    _data.QTYLASTCR = dataReader["QTYLASTCR"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["QTYLASTCR"]);
                    _data.QTYLASTBLC = dataReader["QTYLASTBLC"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["QTYLASTBLC"]);
                    _data.CORPID = dataReader["CORPID"] == null ? "" : Convert.ToString(dataReader["CORPID"]);
                    // Bit columns become false when NULL. Otherwise they take the stored value.
                    _data.ISDELETE = dataReader["ISDELETE"] != DBNull.Value && Convert.ToBoolean(dataReader["ISDELETE"]);
                    _data.DELETEUSER = dataReader["DELETEUSER"] == null ? "" : Convert.ToString(dataReader["DELETEUSER"]);
                    // DELETETIME is only set when its text is non-empty and contains neither
                    // "0001" (the year of DateTime.MinValue) nor "1900". Otherwise the property
                    // keeps its default value.
                    if (dataReader["DELETETIME"] != null && dataReader["DELETETIME"].ToString().Trim().IndexOf("0001") < 0 && dataReader["DELETETIME"].ToString().Trim().IndexOf("1900") < 0 && dataReader["DELETETIME"].ToString().Trim() != "")
                    {
                        _data.DELETETIME = Convert.ToDateTime(dataReader["DELETETIME"]);
                    }

                    _data.CREATEUSER = dataReader["CREATEUSER"] == null ? "" : Convert.ToString(dataReader["CREATEUSER"]);
                    // CREATETIME and MODIFIEDTIME are converted without a DBNull check, so these
                    // columns must be non-null or Convert.ToDateTime throws for the row.
                    _data.CREATETIME = Convert.ToDateTime(dataReader["CREATETIME"]);
                    _data.MODIFIEDUSER = dataReader["MODIFIEDUSER"] == null ? "" : Convert.ToString(dataReader["MODIFIEDUSER"]);
                    _data.MODIFIEDTIME = Convert.ToDateTime(dataReader["MODIFIEDTIME"]);
                    _data.LINKNAME = dataReader["LINKNAME"] == null ? "" : Convert.ToString(dataReader["LINKNAME"]);
                    _data.MODIFIEDUSERNAME = dataReader["MODIFIEDUSERNAME"] == null ? "" : Convert.ToString(dataReader["MODIFIEDUSERNAME"]);
                    _data.DR = dataReader["DR"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["DR"]);
                    _data.CR = dataReader["CR"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["CR"]);
                    _data.ISENABLE = dataReader["ISENABLE"] != DBNull.Value && Convert.ToBoolean(dataReader["ISENABLE"]);
                    _data.PFADR = dataReader["PFADR"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["PFADR"]);
                    _data.PFACR = dataReader["PFACR"] == DBNull.Value ? 0 : Convert.ToDecimal(dataReader["PFACR"]);
                    _data.ACCDATE = dataReader["ACCDATE"] == null ? "" : Convert.ToString(dataReader["ACCDATE"]);
                    _data.IsInitialEntry = dataReader["IsInitialEntry"] != DBNull.Value && Convert.ToBoolean(dataReader["IsInitialEntry"]);

                    OrganizeData.Add(_data);
                }
                dataReader.Close();
            }

            return OrganizeData;
        }

        /// <summary>
        /// 获取会计科目
        /// </summary>
        /// <param name="strCondition">条件</param>
        /// <returns></returns>
        public static List<MsCwAccitemsGl> GetDataListCA(string strCondition)
        {
            // Builds the account tree for the current accounting year, with each account's
            // initial-entry totals from the ledger. The year comes from the first four characters
            // of ACCDATE.
            string ACCDATE = Areas.CommMng.DAL.BasicDataRefDAL.GetACCDATE();

            StringBuilder strSql = new StringBuilder();

            strSql.Append("SELECT GID,ACCID,ACCNAME,DETAILED,DC,ISFCY,ISDEPTACC,ISEMPLACC,ISCORPACC,");
            strSql.Append("ISITEMACC,REMARKS,[YEAR],[MONTH],");
            // Any of the six codes ZC, FZ, GT, QY, CB or SY in PACCGID is reported as '0'. This
            // gives every top-level account the same parent value, which SaveRow also treats as
            // the top of the chain.
            strSql.Append("PACCGID=(case when (PACCGID='ZC' or PACCGID='FZ' or PACCGID='GT' or PACCGID='QY' or PACCGID='CB' or PACCGID='SY') then '0' else PACCGID end),");
            strSql.Append("ACCATTRIBUTE,ACCTYPE,");
            // PACCID and PACCNAME look up the parent account's code and name by GID. For top-level
            // accounts no row matches, and they come back NULL.
            strSql.Append("PACCID=(select top 1 ACCID from [cw_accitems_gl] as a where a.gid=cw_accitems_gl.PACCGID),");
            strSql.Append("PACCNAME=(select top 1 ACCNAME from [cw_accitems_gl] as b where b.gid=cw_accitems_gl.PACCGID),");
            // id repeats the GID and NAME joins code and name with a space, for example "1001
            // Cash", as the tree node's key and label.
            strSql.Append("gid as [id],ACCID+' '+ACCNAME as [NAME],");
            // DR and CR add up QTYYEARDR and QTYYEARCR over the account's ledger rows flagged
            // IsInitialEntry=1. SaveRow fills the QTY columns with amount times exchange rate, so
            // these totals are converted amounts. For example, a foreign DR of 100 at rate 6.5
            // contributes 650.
            strSql.Append("DR=isnull((select isnull(sum(QTYYEARDR),0) as QTYYEARDR from [cw_genleg_accitems] as c where c.LINKGID=cw_accitems_gl.GID and IsInitialEntry=1),0),");
            strSql.Append("CR=isnull((select isnull(sum(QTYYEARCR),0) as QTYYEARCR from [cw_genleg_accitems] as d where d.LINKGID=cw_accitems_gl.GID and IsInitialEntry=1),0),");
            // ISENABLE is taken from any one ledger row of the account, initial entry or not. It
            // is 0 when the account has no ledger row at all.
            strSql.Append("ISENABLE=isnull((select top 1 isnull(ISENABLE,0) as ISENABLE from [cw_genleg_accitems] as e where e.LINKGID=cw_accitems_gl.GID),0),");
            strSql.Append("PFADR=isnull((select isnull(sum(PFADR),0) as PFADR from [cw_genleg_accitems] as c where c.LINKGID=cw_accitems_gl.GID and IsInitialEntry=1),0),");
            strSql.Append("PFACR=isnull((select isnull(sum(PFACR),0) as PFACR from [cw_genleg_accitems] as d where d.LINKGID=cw_accitems_gl.GID and IsInitialEntry=1),0),");
            // STARTMONTH comes from the active start record whose GID equals the GID of the
            // account's first initial-entry ledger row. It is 0 when nothing matches.
            strSql.Append("STARTMONTH=isnull((select top 1 STARTMONTH from [cw_design_startusing] where (ISDELETE=0 or ISDELETE is null) and gid=(select top 1 GID from [cw_genleg_accitems] as d where d.LINKGID=cw_accitems_gl.GID and IsInitialEntry=1)),0)");
            strSql.Append(" from [cw_accitems_gl] ");
            // Only accounts of the current accounting year are listed.
            strSql.Append(" where [YEAR]=SUBSTRING('" + ACCDATE + "',1,4)");

            if (!string.IsNullOrEmpty(strCondition))
            {
                // Unlike GetDataList, no " and " is added here. strCondition must begin with its
                // own connector, for example " and DETAILED=1".
                strSql.Append(strCondition);
            }

            strSql.Append(" order by [YEAR],ACCID");

            return SetDataCA(strSql);
        }

        /// <summary>
        /// Maps account rows into tree nodes, trimming every text field. It expects the columns
        /// produced by GetDataListCA.
        /// </summary>
        private static List<MsCwAccitemsGl> SetDataCA(StringBuilder strSql)
        {
            var OrganizeData = new List<MsCwAccitemsGl>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    MsCwAccitemsGl _data = new MsCwAccitemsGl();
                    _data.GID = dataReader["GID"] == null ? "" : Convert.ToString(dataReader["GID"]).Trim();
                    _data.ACCID = dataReader["ACCID"] == null ? "" : Convert.ToString(dataReader["ACCID"]).Trim();
                    _data.ACCNAME = dataReader["ACCNAME"] == null ? "" : Convert.ToString(dataReader["ACCNAME"]).Trim();
                    // These boolean columns are only compared with null, which never happens for a
                    // reader value. The stored bits must therefore be non-null, or
                    // Convert.ToBoolean throws on DBNull.
                    _data.DETAILED = dataReader["DETAILED"] != null && Convert.ToBoolean(dataReader["DETAILED"]);
                    _data.DC = dataReader["DC"] == null ? "" : Convert.ToString(dataReader["DC"]).Trim();
                    _data.ISFCY = dataReader["ISFCY"] != null && Convert.ToBoolean(dataReader["ISFCY"]);
                    _data.ISDEPTACC = dataReader["ISDEPTACC"] != null && Convert.ToBoolean(dataReader["ISDEPTACC"]);
                    _data.ISEMPLACC = dataReader["ISEMPLACC"] != null && Convert.ToBoolean(dataReader["ISEMPLACC"]);
                    _data.ISCORPACC = dataReader["ISCORPACC"] != null && Convert.ToBoolean(dataReader["ISCORPACC"]);
                    _data.ISITEMACC = dataReader["ISITEMACC"] != null && Convert.ToBoolean(dataReader["ISITEMACC"]);
                    _data.REMARKS = dataReader["REMARKS"] == null ? "" : Convert.ToString(dataReader["REMARKS"]).Trim();
                    _data.YEAR = dataReader["YEAR"] == null ? "" : Convert.ToString(dataReader["YEAR"]).Trim();
                    _data.MONTH = dataReader["MONTH"] == null ? "" : Convert.ToString(dataReader["MONTH"]).Trim();
                    _data.PACCGID = dataReader["PACCGID"] == null ? "" : Convert.ToString(dataReader["PACCGID"]).Trim();
                    _data.PACCID = dataReader["PACCID"] == null ? "" : Convert.ToString(dataReader["PACCID"]).Trim();
                    _data.ACCATTRIBUTE = dataReader["ACCATTRIBUTE"] == null ? "" : Convert.ToString(dataReader["ACCATTRIBUTE"]).Trim();
                    // The query wraps ISENABLE in isnull(...,0), so this value is always 0 or 1
                    // here.
                    _data.ISENABLE = dataReader["ISENABLE"] != null && Convert.ToBoolean(dataReader["ISENABLE"]);
                    _data.ACCTYPE = dataReader["ACCTYPE"] == null ? "" : Convert.ToString(dataReader["ACCTYPE"]).Trim();
                    _data.id = dataReader["GID"] == null ? "" : Convert.ToString(dataReader["GID"]).Trim();
                    _data.NAME = dataReader["NAME"] == null ? "" : Convert.ToString(dataReader["NAME"]).Trim();

                    // DETAILED true marks a leaf node that is shown collapsed. Any other account
                    // is a branch that starts expanded. The bool's ToString gives "True", which is
                    // lower-cased before the comparison.
                    if (_data.DETAILED.ToString().Trim().ToLower() == "true")
                    {
                        _data.leaf = true;
                        _data.expanded = false;
                    }
                    else
                    {
                        _data.leaf = false;
                        _data.expanded = true;
                    }
                    // These sums are wrapped in isnull in the query, so they never arrive as
                    // DBNull. STARTMONTH likewise arrives as "0" when no start record matches.
                    _data.DR = dataReader["DR"] == null ? 0 : Convert.ToDecimal(dataReader["DR"]);
                    _data.CR = dataReader["CR"] == null ? 0 : Convert.ToDecimal(dataReader["CR"]);
                    _data.PFADR = dataReader["PFADR"] == null ? 0 : Convert.ToDecimal(dataReader["PFADR"]);
                    _data.PFACR = dataReader["PFACR"] == null ? 0 : Convert.ToDecimal(dataReader["PFACR"]);
                    _data.STARTMONTH = dataReader["STARTMONTH"] == null ? "" : Convert.ToString(dataReader["STARTMONTH"]).Trim();

                    OrganizeData.Add(_data);
                }
                dataReader.Close();
            }

            return OrganizeData;
        }

        /// <summary>
        /// 获取合计
        /// </summary>
        /// <returns></returns>
        public static List<MsCwAccitemsGl> GetDataListHJ()
        {
            T_ALL_DA t_all_da = new T_ALL_DA();

            // Produces a one-row summary of initial-entry totals for the current year, for
            // checking that debits and credits match.
            string ACCDATE = Areas.CommMng.DAL.BasicDataRefDAL.GetACCDATE();

            StringBuilder strSql = new StringBuilder();

            // The GID column carries one of two fixed text labels, chosen by whether total DR
            // equals total CR. For example, DR 500 with CR 500 gives the first label, while DR 500
            // with CR 480 gives the second.
            strSql.Append("select (case when isnull(sum(DR),0)=isnull(sum(CR),0) then '借贷平衡' else '借贷不平衡' end) as GID,");
            strSql.Append("isnull(sum(DR),0) as DR,isnull(sum(CR),0) as CR,isnull(sum(PFADR),0) as PFADR,isnull(sum(PFACR),0) as PFACR");
            strSql.Append(" from (SELECT ");
            // The inner query computes each account's initial-entry sums in the same way as
            // GetDataListCA.
            strSql.Append("DR=isnull((select isnull(sum(QTYYEARDR),0) as QTYYEARDR from [cw_genleg_accitems] as c where c.LINKGID=cw_accitems_gl.GID and IsInitialEntry=1),0),");
            strSql.Append("CR=isnull((select isnull(sum(QTYYEARCR),0) as QTYYEARCR from [cw_genleg_accitems] as d where d.LINKGID=cw_accitems_gl.GID and IsInitialEntry=1),0),");
            strSql.Append("PFADR=isnull((select isnull(sum(PFADR),0) as PFADR from [cw_genleg_accitems] as c where c.LINKGID=cw_accitems_gl.GID and IsInitialEntry=1),0),");
            strSql.Append("PFACR=isnull((select isnull(sum(PFACR),0) as PFACR from [cw_genleg_accitems] as d where d.LINKGID=cw_accitems_gl.GID and IsInitialEntry=1),0)");
            // Only detailed accounts are counted. SaveRow writes rolled-up initial-entry rows for
            // parent accounts too, so including parents would count the same amounts more than
            // once.
            strSql.Append(" from [cw_accitems_gl] WHERE DETAILED=1 and [YEAR]=SUBSTRING('" + ACCDATE + "',1,4)");
            strSql.Append(") as a");

            return SetDataHJ(strSql);
        }
        /// <summary>
        /// The outer SELECT aggregates with no GROUP BY, so it always returns exactly one row, even
        /// when no account matches. The list therefore has exactly one element, with zeros in that
        /// case.
        /// </summary>
        private static List<MsCwAccitemsGl> SetDataHJ(StringBuilder strSql)
        {
            var OrganizeData = new List<MsCwAccitemsGl>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataReader.Read())
                {
                    MsCwAccitemsGl _data = new MsCwAccitemsGl();
                    _data.GID = dataReader["GID"] == null ? "" : Convert.ToString(dataReader["GID"]).Trim();
                    _data.DR = dataReader["DR"] == null ? 0 : Convert.ToDecimal(dataReader["DR"]);
                    _data.CR = dataReader["CR"] == null ? 0 : Convert.ToDecimal(dataReader["CR"]);
                    _data.PFADR = dataReader["PFADR"] == null ? 0 : Convert.ToDecimal(dataReader["PFADR"]);
                    _data.PFACR = dataReader["PFACR"] == null ? 0 : Convert.ToDecimal(dataReader["PFACR"]);
                    
                    OrganizeData.Add(_data);
                }
                dataReader.Close();
            }

            return OrganizeData;
        }


        /// <summary>
        /// 保存记录
        /// </summary>
        /// <param name="headData">主表提交数据</param>
        /// <param name="strUSERID">登录号</param>
        /// <param name="strCOMPANYID">登录公司</param>
        /// <param name="CURRENCY">币种</param>
        public static void SaveRow(MsCwAccitemsGl headData, string strUSERID, string strCOMPANYID,string CURRENCY)
        {
            bool isVerify = true;

            T_ALL_DA t_all_da = new T_ALL_DA();

            // lastGID is the account whose ledger row is being written, starting at
            // headData.PACCGID. Each pass of the loop below writes that account's initial-entry
            // row and then moves lastGID to its parent, until a top-level code is reached.
            string lastGID = headData.PACCGID.ToString().Trim();
            // ACCDATE (yyyy-MM) fixes the year and month written into every row. STARTGID stamps
            // which start record the rows belong to.
            string ACCDATE = Areas.CommMng.DAL.BasicDataRefDAL.GetACCDATE();
            string STARTGID = Areas.CommMng.DAL.BasicDataRefDAL.GetCwSTARTGID();

            #region 处理会计科目
            // When the starting GID is '0' or one of the six top-level codes, there is no parent
            // chain to update and nothing is written.
            if (headData.PACCGID.ToString().Trim() != "0" && headData.PACCGID.ToString().Trim() != "ZC" && headData.PACCGID.ToString().Trim() != "FZ" && headData.PACCGID.ToString().Trim() != "GT" && headData.PACCGID.ToString().Trim() != "QY" && headData.PACCGID.ToString().Trim() != "CB" && headData.PACCGID.ToString().Trim() != "SY")
            {
                string strSQL = "SELECT GID,ACCID,ACCNAME,DETAILED,DC,ISFCY,ISDEPTACC,ISEMPLACC,ISCORPACC,";
                strSQL += "ISITEMACC,REMARKS,[YEAR],[MONTH],";
                strSQL += "PACCGID=(case when (PACCGID='ZC' or PACCGID='FZ' or PACCGID='GT' or PACCGID='QY' or PACCGID='CB' or PACCGID='SY') then '0' else PACCGID end),";
                strSQL += "ACCATTRIBUTE,ISENABLE,ACCTYPE,";
                strSQL += "PACCID=(select top 1 ACCID from [cw_accitems_gl] as a where a.gid=cw_accitems_gl.PACCGID),";
                strSQL += "PACCNAME=(select top 1 ACCNAME from [cw_accitems_gl] as b where b.gid=cw_accitems_gl.PACCGID),";
                strSQL += "gid as [id],ACCID+' '+ACCNAME as [NAME],0 as DR,0 as CR";
                strSQL += " from [cw_accitems_gl]";
                // All accounts of the year are loaded once. The walk then looks up each parent in
                // memory instead of querying again.
                strSQL += " where [YEAR]=SUBSTRING('" + ACCDATE + "',1,4) order by [YEAR],ACCID";

                System.Data.DataSet ds = t_all_da.GetAllSQL(strSQL);
                if (ds != null)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        while (lastGID.Trim()!= "")
                        {
                            // currentGID remembers where this pass began, so the check at the end
                            // of the loop can tell whether the walk made progress.
                            string currentGID = lastGID;
                            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                            {
                                if (ds.Tables[0].Rows[i]["GID"].ToString().Trim() == lastGID)
                                {
                                    MsCwGenlegAccitems head = new MsCwGenlegAccitems();
                                    // Looks for this account's existing ledger row for the year
                                    // with all four auxiliary accounts empty. An empty result
                                    // means there is no such row and one is created. A non-empty
                                    // result is the GID to update.
                                    string GID = t_all_da.GetStrSQL("gid"," select top 1 isnull(gid,'') as gid from cw_genleg_accitems where [YEAR]=SUBSTRING('" + ACCDATE + "',1,4) and LINKGID='" + SqlValue(lastGID.Trim()) + "' and DEPTACC='' and EMPLACC='' and CORPACC='' and ITEMACC=''");

                                    if (GID.Trim() == "")
                                    {
                                        #region 如果不存在，则新增

                                        // Year and month come from ACCDATE plus "-01". A one-digit
                                        // month is zero-padded, so month 3 becomes "03", and
                                        // ACCDATE is rebuilt as year + "-03".
                                        head.YEAR = DateTime.Parse(ACCDATE+"-01").Year.ToString();
                                        head.MONTH = DateTime.Parse(ACCDATE+ "-01").Month.ToString();
                                        if(DateTime.Parse(ACCDATE+ "-01").Month.ToString().Length==1)
                                        {
                                            head.MONTH = "0"+ DateTime.Parse(ACCDATE + "-01").Month.ToString();
                                        }
                                        head.ACCDATE = head.YEAR.ToString() + "-" + head.MONTH.ToString();
                                        head.LINKGID = lastGID;
                                        head.DEPTACC = "";
                                        head.EMPLACC = "";
                                        head.CORPACC = "";
                                        head.ITEMACC = "";
                                        head.CURRENCY = CURRENCY;

                                        // In the RMB case, the entered DR and CR become both the
                                        // year and the previous-period amounts, and the period
                                        // amounts are 0. Balances are DR minus CR, so DR 300 and
                                        // CR 120 give 180.
                                        head.AMTYEARDR = headData.DR;
                                        head.AMTYEARCR = headData.CR;
                                        head.AMTYEARBLC = head.AMTYEARDR - head.AMTYEARCR;
                                        head.AMTDR = 0;
                                        head.AMTCR = 0;
                                        head.AMTBLC = 0;
                                        head.AMTLASTDR = headData.DR;
                                        head.AMTLASTCR = headData.CR;
                                        head.AMTLASTBLC = head.AMTLASTDR - head.AMTLASTCR;

                                        head.FCYYEARDR = 0;
                                        head.FCYYEARCR = 0;
                                        head.FCYYEARBLC = 0;
                                        head.FCYDR = 0;
                                        head.FCYCR = 0;
                                        head.FCYBLC = 0;
                                        head.FCYLASTDR = 0;
                                        head.FCYLASTCR = 0;
                                        head.FCYLASTBLC = 0;

                                        // The rate stays 1 for RMB, so the QTY columns equal the
                                        // RMB amounts.
                                        decimal DEFAULTRATE = 1;
                                        // For a foreign currency, the entered amounts move into
                                        // the FCY columns and all RMB columns are zeroed.
                                        if (CURRENCY.Trim() != "RMB")
                                        {
                                            head.AMTYEARDR = 0;
                                            head.AMTYEARCR = 0;
                                            head.AMTYEARBLC = 0;
                                            head.AMTDR = 0;
                                            head.AMTCR = 0;
                                            head.AMTBLC = 0;
                                            head.AMTLASTDR = 0;
                                            head.AMTLASTCR = 0;
                                            head.AMTLASTBLC = 0;

                                            head.FCYYEARDR = headData.DR;
                                            head.FCYYEARCR = headData.CR;
                                            head.FCYYEARBLC = head.FCYYEARDR - head.FCYYEARCR;
                                            head.FCYDR = 0;
                                            head.FCYCR = 0;
                                            head.FCYBLC = 0;
                                            head.FCYLASTDR = headData.DR;
                                            head.FCYLASTCR = headData.CR;
                                            head.FCYLASTBLC = head.FCYLASTDR - head.FCYLASTCR;

                                            // The rate is the currency's BEGRATE for this company
                                            // and ACCDATE from cw_currency_rate, falling back to
                                            // code_currency.DEFAULTRATE. If the currency code is
                                            // not found, the lookup returns an empty string and
                                            // decimal.Parse throws.
                                            DEFAULTRATE = decimal.Parse(t_all_da.GetStrSQL("DEFAULTRATE", "SELECT top 1 DEFAULTRATE=isnull((select top 1 BEGRATE from cw_currency_rate where LINKGID=code_currency.GID and CORPID='" + strCOMPANYID + "' and ISDELETE=0 and ACCDATE= '" + ACCDATE + "'),DEFAULTRATE) from code_currency WITH(NOLOCK) where CODENAME='" + SqlValue(CURRENCY.Trim()) + "'"));
                                        }

                                        // QTY holds the converted amount: DR 100 at rate 6.5 gives
                                        // QTYYEARDR 650. These are the columns that GetDataListCA
                                        // and GetDataListHJ sum.
                                        head.QTYYEARDR = headData.DR * DEFAULTRATE;
                                        head.QTYYEARCR = headData.CR * DEFAULTRATE;
                                        head.QTYYEARBLC = head.QTYYEARDR - head.QTYYEARCR;
                                        head.QTYDR = 0;
                                        head.QTYCR = 0;
                                        head.QTYBLC = 0;
                                        head.QTYLASTDR = headData.DR * DEFAULTRATE;
                                        head.QTYLASTCR = headData.CR * DEFAULTRATE;
                                        head.QTYLASTBLC = head.QTYLASTDR - head.QTYLASTCR;

                                        // PFADR and PFACR are copied unchanged, with no currency
                                        // conversion.
                                        head.PFADR = headData.PFADR;
                                        head.PFACR = headData.PFACR;

                                        // IsInitialEntry true is what makes this row count in the
                                        // initial-entry sums. Rows generated by setISENABLE carry
                                        // 0 instead.
                                        head.CORPID = strCOMPANYID;
                                        head.ISDELETE = false;
                                        head.DELETEUSER = strUSERID;
                                        head.DELETETIME = System.DateTime.Now;
                                        head.CREATEUSER = strUSERID;
                                        head.CREATETIME = System.DateTime.Now;
                                        head.MODIFIEDUSER = strUSERID;
                                        head.MODIFIEDTIME = System.DateTime.Now;
                                        head.STARTGID = STARTGID;
                                        head.IsInitialEntry = true;

                                        // A new row gets a fresh GUID and the Add operation type,
                                        // which ModelObjectDB.Save uses to choose between insert
                                        // and update.
                                        head.GID = Guid.NewGuid().ToString();
                                        head.DbOperationType = DbOperationType.Add;
                                        #endregion
                                    }
                                    else
                                    {
                                        #region 如果存在，则修改
                                        // An existing row is recomputed from scratch. Every amount
                                        // column is summed over the year's initial-entry rows of
                                        // the accounts directly beneath this one. The walk goes
                                        // upward, so each level reads children that were already
                                        // saved in the previous pass.
                                        strSQL = "SELECT isnull(sum(AMTYEARDR),0) as AMTYEARDR,isnull(sum(AMTYEARCR),0) as AMTYEARCR,isnull(sum(AMTYEARBLC),0) as AMTYEARBLC,isnull(sum(AMTDR),0) as AMTDR,isnull(sum(AMTCR),0) as AMTCR,isnull(sum(AMTBLC),0) as AMTBLC,isnull(sum(AMTLASTDR),0) as AMTLASTDR,isnull(sum(AMTLASTCR),0) as AMTLASTCR,isnull(sum(AMTLASTBLC),0) as AMTLASTBLC,isnull(sum(FCYYEARDR),0) as FCYYEARDR,isnull(sum(FCYYEARCR),0) as FCYYEARCR,isnull(sum(FCYYEARBLC),0) as FCYYEARBLC,isnull(sum(FCYDR),0) as FCYDR,isnull(sum(FCYCR),0) as FCYCR,isnull(sum(FCYBLC),0) as FCYBLC,isnull(sum(FCYLASTDR),0) as FCYLASTDR,isnull(sum(FCYLASTCR),0) as FCYLASTCR,isnull(sum(FCYLASTBLC),0) as FCYLASTBLC,isnull(sum(QTYYEARDR),0) as QTYYEARDR,isnull(sum(QTYYEARCR),0) as QTYYEARCR,isnull(sum(QTYYEARBLC),0) as QTYYEARBLC,isnull(sum(QTYDR),0) as QTYDR,isnull(sum(QTYCR),0) as QTYCR,isnull(sum(QTYBLC),0) as QTYBLC,isnull(sum(QTYLASTDR),0) as QTYLASTDR,isnull(sum(QTYLASTCR),0) as QTYLASTCR,isnull(sum(QTYLASTBLC),0) as QTYLASTBLC,isnull(sum(PFADR),0) as PFADR,isnull(sum(PFACR),0) as PFACR from [cw_genleg_accitems] where LINKGID in(select gid from cw_accitems_gl where PACCGID='" + SqlValue(lastGID.Trim()) + "') and [YEAR]=SUBSTRING('" + ACCDATE + "',1,4) and IsInitialEntry=1";

                                        System.Data.DataSet ds1 = t_all_da.GetAllSQL(strSQL);
                                        if (ds1 != null)
                                        {
                                            // SUM with no GROUP BY always yields one row, with
                                            // every value at 0 when there are no children, so this
                                            // branch always fills head.
                                            if (ds1.Tables[0].Rows.Count > 0)
                                            {
                                                
                                                head.YEAR = DateTime.Parse(ACCDATE+"-01").Year.ToString();
                                                head.MONTH = DateTime.Parse(ACCDATE+ "-01").Month.ToString();
                                                if(DateTime.Parse(ACCDATE+ "-01").Month.ToString().Length==1)
                                                {
                                                    head.MONTH = "0"+ DateTime.Parse(ACCDATE+ "-01").Month.ToString();
                                                }
                                                head.ACCDATE = head.YEAR.ToString() + "-" + head.MONTH.ToString();
                                                head.LINKGID = lastGID.Trim();
                                                head.DEPTACC = "";
                                                head.EMPLACC = "";
                                                head.CORPACC = "";
                                                head.ITEMACC = "";
                                                head.CURRENCY = CURRENCY;
                                                head.AMTYEARDR = decimal.Parse(ds1.Tables[0].Rows[0]["AMTYEARDR"].ToString().Trim());
                                                head.AMTYEARCR = decimal.Parse(ds1.Tables[0].Rows[0]["AMTYEARCR"].ToString().Trim());
                                                head.AMTYEARBLC = decimal.Parse(ds1.Tables[0].Rows[0]["AMTYEARBLC"].ToString().Trim());
                                                head.AMTDR = decimal.Parse(ds1.Tables[0].Rows[0]["AMTDR"].ToString().Trim());
                                                head.AMTCR = decimal.Parse(ds1.Tables[0].Rows[0]["AMTCR"].ToString().Trim());
                                                head.AMTBLC = decimal.Parse(ds1.Tables[0].Rows[0]["AMTBLC"].ToString().Trim());
                                                head.AMTLASTDR = decimal.Parse(ds1.Tables[0].Rows[0]["AMTLASTDR"].ToString().Trim());
                                                head.AMTLASTCR = decimal.Parse(ds1.Tables[0].Rows[0]["AMTLASTCR"].ToString().Trim());
                                                head.AMTLASTBLC = decimal.Parse(ds1.Tables[0].Rows[0]["AMTLASTBLC"].ToString().Trim());
                                                head.FCYYEARDR = decimal.Parse(ds1.Tables[0].Rows[0]["FCYYEARDR"].ToString().Trim());
                                                head.FCYYEARCR = decimal.Parse(ds1.Tables[0].Rows[0]["FCYYEARCR"].ToString().Trim());
                                                head.FCYYEARBLC = decimal.Parse(ds1.Tables[0].Rows[0]["FCYYEARBLC"].ToString().Trim());
                                                head.FCYDR = decimal.Parse(ds1.Tables[0].Rows[0]["FCYDR"].ToString().Trim());
                                                head.FCYCR = decimal.Parse(ds1.Tables[0].Rows[0]["FCYCR"].ToString().Trim());
                                                head.FCYBLC = decimal.Parse(ds1.Tables[0].Rows[0]["FCYBLC"].ToString().Trim());
                                                head.FCYLASTDR = decimal.Parse(ds1.Tables[0].Rows[0]["FCYLASTDR"].ToString().Trim());
                                                head.FCYLASTCR = decimal.Parse(ds1.Tables[0].Rows[0]["FCYLASTCR"].ToString().Trim());
                                                head.FCYLASTBLC = decimal.Parse(ds1.Tables[0].Rows[0]["FCYLASTBLC"].ToString().Trim());
                                                head.QTYYEARDR = decimal.Parse(ds1.Tables[0].Rows[0]["QTYYEARDR"].ToString().Trim());
                                                head.QTYYEARCR = decimal.Parse(ds1.Tables[0].Rows[0]["QTYYEARCR"].ToString().Trim());
                                                head.QTYYEARBLC = decimal.Parse(ds1.Tables[0].Rows[0]["QTYYEARBLC"].ToString().Trim());
                                                head.QTYDR = decimal.Parse(ds1.Tables[0].Rows[0]["QTYDR"].ToString().Trim());
                                                head.QTYCR = decimal.Parse(ds1.Tables[0].Rows[0]["QTYCR"].ToString().Trim());
                                                head.QTYBLC = decimal.Parse(ds1.Tables[0].Rows[0]["QTYBLC"].ToString().Trim());
                                                head.QTYLASTDR = decimal.Parse(ds1.Tables[0].Rows[0]["QTYLASTDR"].ToString().Trim());
                                                head.QTYLASTCR = decimal.Parse(ds1.Tables[0].Rows[0]["QTYLASTCR"].ToString().Trim());
                                                head.QTYLASTBLC = decimal.Parse(ds1.Tables[0].Rows[0]["QTYLASTBLC"].ToString().Trim());
                                                head.PFADR = decimal.Parse(ds1.Tables[0].Rows[0]["PFADR"].ToString().Trim());
                                                head.PFACR = decimal.Parse(ds1.Tables[0].Rows[0]["PFACR"].ToString().Trim());

                                                head.CORPID = strCOMPANYID;
                                                head.ISDELETE = false;
                                                head.DELETEUSER = strUSERID;
                                                head.DELETETIME = System.DateTime.Now;
                                                head.CREATEUSER = strUSERID;
                                                head.CREATETIME = System.DateTime.Now;
                                                head.MODIFIEDUSER = strUSERID;
                                                head.MODIFIEDTIME = System.DateTime.Now;
                                                head.STARTGID = STARTGID;
                                                head.IsInitialEntry = true;

                                                // The existing GID is kept and the operation is
                                                // Update, so the row is overwritten in place rather
                                                // than duplicated.
                                                head.GID = GID.Trim();
                                                head.DbOperationType = DbOperationType.Update;
                                                head.ModelUIStatus = "E";
                                            }
                                        }
                                        #endregion
                                    }

                                    if (isVerify)
                                    {
                                        if (head != null)
                                        {
                                            ModelObjectDB db = new ModelObjectDB();

                                            // Saves this level before the walk climbs, so that the
                                            // next ancestor's sum at the previous step sees the
                                            // new values.
                                            DBResult dbResult = db.Save(head, "");

                                        }
                                    }

                                    // The matched account's parent decides the next step. '0' or a
                                    // top-level code ends the walk, and any other value becomes
                                    // the next account to write.
                                    if (ds.Tables[0].Rows[i]["PACCGID"].ToString().Trim() == "0" || ds.Tables[0].Rows[i]["PACCGID"].ToString().Trim() == "ZC" || ds.Tables[0].Rows[i]["PACCGID"].ToString().Trim() == "FZ" || ds.Tables[0].Rows[i]["PACCGID"].ToString().Trim() == "GT" || ds.Tables[0].Rows[i]["PACCGID"].ToString().Trim() == "QY" || ds.Tables[0].Rows[i]["PACCGID"].ToString().Trim() == "CB" || ds.Tables[0].Rows[i]["PACCGID"].ToString().Trim() == "SY")
                                    {
                                        lastGID = "";
                                    }
                                    else
                                    {
                                        lastGID = ds.Tables[0].Rows[i]["PACCGID"].ToString().Trim();
                                    }

                                    // Only the first account row with this GID is processed in
                                    // each pass.
                                    break;
                                }
                            }
                            // If no account row matched lastGID, the walk made no progress.
                            // Clearing lastGID here stops the while loop instead of letting it
                            // spin forever.
                            if (lastGID == currentGID)
                            {
                                lastGID = "";
                            }
                        }
                    }
                }
            }
            #endregion
            
        }

        /// <summary>
        /// 删除记录
        /// </summary>
        /// <param name="headData">主表提交数据</param>
        /// <param name="head">明细表提交数据</param>
        /// <param name="strUSERID">登录号</param>
        /// <param name="strCOMPANYID">登录公司</param>
        /// <returns>处理结果</returns>
        public static DBResult DeleteDetail(MsCwAccitemsGl headData, MsCwGenlegAccitems head, string strUSERID, string strCOMPANYID)
        {
            // REDONUM becomes 1 when sibling rows remain and the parent chain must be recomputed
            // after the delete. committed records whether the transaction already ended.
            int REDONUM = 0;
            bool committed = false;

            T_ALL_DA t_all_da = new T_ALL_DA();

            DBResult result = new DBResult();
            //开始事务
            Database database = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection Connection = database.CreateConnection())
            {
                Connection.Open();
                System.Data.Common.DbTransaction Transaction = Connection.BeginTransaction();
                try
                {
                    // An account already posted cannot have its rows deleted. The transaction is
                    // rolled back before returning so the connection is left clean.
                    if (headData.ISENABLE == true)
                    {
                        Transaction.Rollback();
                        result.Success = false;
                        result.Message = "错误，已经入账的项目不允许删除！";
                        return result;
                    }

                    // Deletes only the given row, and only while it is unposted. ISENABLE=0 is
                    // false for NULL, so rows with a NULL flag are not deleted either.
                    System.Data.Common.DbCommand dc = database.GetSqlStringCommand("delete from cw_genleg_accitems where GID='" + SqlValue(head.GID) + "' and ISENABLE=0");
                    database.ExecuteNonQuery(dc, Transaction);

                    // Looks for any remaining ledger row among the accounts under the same parent,
                    // taking its currency. This query runs through T_ALL_DA on its own connection,
                    // not inside this transaction.
                    string strsql = "select top 1 isnull(CURRENCY,'RMB') as CURRENCY from cw_genleg_accitems WITH(NOLOCK) where LINKGID in(select gid from cw_accitems_gl where PACCGID='" + SqlValue(headData.PACCGID.ToString().Trim()) + "')";
                    string CURRENCY = t_all_da.GetStrSQL("CURRENCY", strsql);
                    // With no siblings left, the parent's own unposted row is deleted too, since
                    // there is nothing left for it to total.
                    if (CURRENCY.Trim() == "")
                    {
                        dc = database.GetSqlStringCommand("delete from cw_genleg_accitems where LINKGID='" + SqlValue(headData.PACCGID.ToString().Trim()) + "' and ISENABLE=0");
                        database.ExecuteNonQuery(dc, Transaction);

                        CURRENCY = "RMB";
                    }
                    else
                    {
                        // When siblings remain, the parent rows are rebuilt after the commit,
                        // using the surviving sibling's currency.
                        REDONUM = 1;
                    }

                    // The commit must come before SaveRow, which writes through separate
                    // connections and would otherwise wait on or miss this transaction's delete.
                    Transaction.Commit();
                    committed = true;

                    if (REDONUM == 1)
                    {
                        SaveRow(headData, strUSERID, strCOMPANYID, CURRENCY);
                    }
                }
                catch (Exception)
                {
                    // If SaveRow throws after the commit, the delete stays committed and is not
                    // rolled back, but the caller still receives the failure message.
                    if (!committed)
                    {
                        Transaction.Rollback();
                    }

                    result.Success = false;
                    result.Message = "删除出现错误，请重试或联系系统管理员";
                    return result;
                }
            }

            result.Success = true;
            result.Message = "操作成功";

            return result;
        }

        /// <summary>
        /// 判断是否已经入账
        /// </summary>
        /// <returns>处理结果</returns>
        public static int GetISENABLE()
        {
            // Counts the current year's unposted ledger rows, meaning ISENABLE is 0 or NULL. When
            // a start record is current, only rows stamped with it are counted. A result of 0
            // means every row is posted, or that the year has no rows yet.
            string ACCDATE = Areas.CommMng.DAL.BasicDataRefDAL.GetACCDATE();
            string STARTGID = Areas.CommMng.DAL.BasicDataRefDAL.GetCwSTARTGID();

            T_ALL_DA t_all_da = new T_ALL_DA();
            string strSQL = "select count(*) as icount from cw_genleg_accitems where (ISENABLE=0 or ISENABLE is null) and [YEAR]=SUBSTRING('" + ACCDATE + "',1,4)";
            if (STARTGID.Trim() != "")
            {
                strSQL = strSQL + " and STARTGID='" + STARTGID + "'";
            }
            // GetStrSQL returns the count as text, which is parsed back to an int.
            int icount = int.Parse(t_all_da.GetStrSQL("icount", strSQL));
            return icount;
        }

        /// <summary>
        /// 设置会计科目是否已经入账
        /// </summary>
        /// <param name="ISENABLE">是否</param>
        /// <param name="strUSERID">登录号</param>
        /// <param name="strCOMPANYID">登录公司</param>
        /// <returns>处理结果</returns>
        public static DBResult setISENABLE(string ISENABLE, string strUSERID, string strCOMPANYID)
        {
            DBResult result = new DBResult();
            string ACCDATE = Areas.CommMng.DAL.BasicDataRefDAL.GetACCDATE();
            string STARTGID = Areas.CommMng.DAL.BasicDataRefDAL.GetCwSTARTGID();

            // A count of 0 refuses the operation. That also happens when the current year has no
            // ledger rows at all.
            int icount = GetISENABLE();
            if(icount == 0)
            {
                result.Success = false;
                result.Message = "数据已入账，不予以操作！";
                return result;
            }

            //开始事务
            Database database = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection Connection = database.CreateConnection())
            {
                Connection.Open();
                System.Data.Common.DbTransaction Transaction = Connection.BeginTransaction();
                try
                {
                    // Only "1" posts. Any other input writes 0, and because every UPDATE below
                    // only touches rows where ISENABLE=0, already-posted rows are never turned
                    // back here.
                    string enableFlag = ISENABLE.Trim() == "1" ? "1" : "0";
                    // Marks the year's unposted accounts as posted. This runs inside the
                    // transaction, so it is undone if a later step fails.
                    System.Data.Common.DbCommand dc = database.GetSqlStringCommand("update cw_accitems_gl set ISENABLE="+ enableFlag + " where [YEAR]=SUBSTRING('" + ACCDATE + "',1,4) and ISENABLE=0");
                    database.ExecuteNonQuery(dc, Transaction);

                    //如果是入账，则生成明细账，且保存当前月份
                    if (ISENABLE.Trim() == "1")
                    {
                        #region 生成明细账，保存期初账套
                        // When posting, inserts a zero-amount RMB ledger row for every
                        // current-year account that has no ledger row in that year. Each new row
                        // is already marked posted, has IsInitialEntry 0 so it stays out of the
                        // initial-entry sums, and takes its month from characters 6–7 of ACCDATE.
                        string strSQL = "insert into cw_genleg_accitems(GID,YEAR,MONTH,LINKGID,DEPTACC,EMPLACC,CORPACC,ITEMACC,CURRENCY,AMTYEARDR,AMTYEARCR,AMTYEARBLC,AMTDR,AMTCR,AMTBLC,AMTLASTDR,AMTLASTCR,AMTLASTBLC,FCYYEARDR,FCYYEARCR,FCYYEARBLC,FCYDR,FCYCR,FCYBLC,FCYLASTDR,FCYLASTCR,FCYLASTBLC,QTYYEARDR,QTYYEARCR,QTYYEARBLC,QTYDR,QTYCR,QTYBLC,QTYLASTDR,QTYLASTCR,QTYLASTBLC,CORPID,ISDELETE,DELETEUSER,DELETETIME,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,ISENABLE,STARTGID,ACCDATE,IsInitialEntry)";
                        strSQL = strSQL + " (";
                        strSQL = strSQL + "select newid() as GID, SUBSTRING('" + ACCDATE+ "',1,4) as [YEAR],SUBSTRING('" + ACCDATE + "',6,2) as [MONTH],GID as LINKGID,'' as DEPTACC,'' as EMPLACC,'' as CORPACC,'' as ITEMACC,'RMB' as CURRENCY,0 as AMTYEARDR,0 as AMTYEARCR,0 as AMTYEARBLC,0 as AMTDR,0 as AMTCR,0 as AMTBLC,0 as AMTLASTDR,0 as AMTLASTCR,0 as AMTLASTBLC,0 as FCYYEARDR,0 as FCYYEARCR,0 as FCYYEARBLC,0 as FCYDR,0 as FCYCR,0 as FCYBLC,0 as FCYLASTDR,0 as FCYLASTCR,0 as FCYLASTBLC,0 as QTYYEARDR,0 as QTYYEARCR,0 as QTYYEARBLC,0 as QTYDR,0 as QTYCR,0 as QTYBLC,0 as QTYLASTDR,0 as QTYLASTCR,0 as QTYLASTBLC,'" + strCOMPANYID + "' as CORPID,0 as ISDELETE,'" + strUSERID + "' as DELETEUSER,getdate() as DELETETIME,'" + strUSERID + "' as CREATEUSER,getdate() as CREATETIME,'" + strUSERID + "' as MODIFIEDUSER,getdate() as MODIFIEDTIME,1 as ISENABLE,'" + STARTGID + "','"+ACCDATE+"',0 from cw_accitems_gl where [YEAR]=SUBSTRING('" + ACCDATE + "',1,4) and gid not in (select LINKGID from cw_genleg_accitems where [YEAR]=SUBSTRING('" + ACCDATE + "',1,4))";
                        strSQL = strSQL + ")";
                        dc = database.GetSqlStringCommand(strSQL);
                        database.ExecuteNonQuery(dc, Transaction);

                        // Gives every current-year row without a STARTGID the GID of the first
                        // active start record, or an empty string if there is none.
                        dc = database.GetSqlStringCommand("update [cw_genleg_accitems] set STARTGID=isnull((select top 1 GID from [cw_design_startusing] where (ISDELETE=0 or ISDELETE is null)),'') where [YEAR]=SUBSTRING('" + ACCDATE + "',1,4) and (STARTGID='' or STARTGID is null)");
                        database.ExecuteNonQuery(dc, Transaction);
                        #endregion

                    }

                    // Finally posts every remaining unposted row of the year and stamps the
                    // company, modifier and time on it. The rows inserted above already have
                    // ISENABLE 1 and are not touched again.
                    dc = database.GetSqlStringCommand("update cw_genleg_accitems set ISENABLE=" + enableFlag + ",CORPID='" + strCOMPANYID + "',MODIFIEDUSER='" + strUSERID + "',MODIFIEDTIME=GETDATE() where [YEAR]=SUBSTRING('" + ACCDATE + "',1,4) and ISENABLE=0");
                    database.ExecuteNonQuery(dc, Transaction);

                    // All three or four statements commit together. Any exception rolls them all
                    // back and returns the error message.
                    Transaction.Commit();


                }
                catch (Exception)
                {
                    Transaction.Rollback();

                    result.Success = false;
                    result.Message = "“入账”出现错误，请重试！";
                    return result;
                }
            }

            result.Success = true;
            result.Message = "操作完成";

            return result;
        }

        /// <summary>
        /// 是否启用账套
        /// </summary>
        /// <param name="isSTART">是否启用</param>
        /// <param name="STARTMONTH">启用的账套</param>
        /// <param name="strUSERID">登录号</param>
        /// <param name="strCOMPANYID">登录公司</param>
        /// <returns>处理结果</returns>
        public static DBResult setSTARTMONTH(string isSTART, string STARTMONTH,string strUSERID, string strCOMPANYID)
        {
            DBResult result = new DBResult();
            //开始事务
            Database database = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection Connection = database.CreateConnection())
            {
                Connection.Open();
                System.Data.Common.DbTransaction Transaction = Connection.BeginTransaction();

                try
                {
                    // "1" creates a start record for STARTMONTH. Any other value removes the
                    // active one.
                    if (isSTART.Trim() == "1")
                    {
                        T_ALL_DA t_all_da = new T_ALL_DA();
                        // The duplicate check runs through T_ALL_DA outside the transaction. An
                        // active record for the same month refuses the request, and the
                        // still-empty transaction is rolled back.
                        string strSQL = "select count(*) as iSTART from cw_design_startusing where STARTMONTH='"+ SqlValue(STARTMONTH.Trim()) + "' and (ISDELETE=0 or ISDELETE is null)";
                        int iSTART = int.Parse(t_all_da.GetStrSQL("iSTART", strSQL));
                        if(iSTART>0)
                        {
                            Transaction.Rollback();
                            result.Success = false;
                            result.Message = "账套已经启用！";
                            return result;
                        }
                        

                        string GID = System.Guid.NewGuid().ToString().Trim();
                        // The new record's name is a fixed prefix followed by the month text.
                        // CORPID and the audit users come from the parameters.
                        System.Data.Common.DbCommand dc = database.GetSqlStringCommand("INSERT INTO [cw_design_startusing]([GID],[STARTNAME],[STARTMONTH],[CORPID],[ISDELETE],[DELETEUSER],[DELETETIME],[CREATEUSER],[CREATETIME],[MODIFIEDUSER],[MODIFIEDTIME]) VALUES('" + GID + "','账套" + SqlValue(STARTMONTH) + "','"+ SqlValue(STARTMONTH) + "','" + strCOMPANYID + "',0,'" + strUSERID + "',GETDATE(),'" + strUSERID + "',GETDATE(),'" + strUSERID + "',GETDATE())");
                        database.ExecuteNonQuery(dc, Transaction);

                        // Ledger rows of STARTMONTH's year (its first four characters) that have
                        // no STARTGID are attached to the new record.
                        dc = database.GetSqlStringCommand("update [cw_genleg_accitems] set STARTGID='"+ GID + "' where [YEAR]=SUBSTRING('" + SqlValue(STARTMONTH) + "',1,4) and (STARTGID='' or STARTGID is null)");
                        database.ExecuteNonQuery(dc, Transaction);
                    }
                    else
                    {
                        T_ALL_DA t_all_da = new T_ALL_DA();
                        // Removal is refused while any ledger row still points at an active start
                        // record for this month.
                        string strSQL = "select count(*) as iSTART from cw_genleg_accitems WITH(NOLOCK) where STARTGID in (select gid from cw_design_startusing where STARTMONTH='" + SqlValue(STARTMONTH.Trim()) + "' and (ISDELETE=0 or ISDELETE is null))";
                        int iSTART = int.Parse(t_all_da.GetStrSQL("iSTART",strSQL));
                        if(iSTART>0)
                        {
                            Transaction.Rollback();
                            result.Success = false;
                            result.Message = "账套已经被使用，不允许更改！";
                            return result;
                        }

                        // The start record is deleted outright rather than flagged with ISDELETE.
                        System.Data.Common.DbCommand dc = database.GetSqlStringCommand("delete from [cw_design_startusing] where STARTMONTH='" + SqlValue(STARTMONTH) + "' and (ISDELETE=0 or ISDELETE is null)");
                        database.ExecuteNonQuery(dc, Transaction);
                    }

                    

                    // The commit is only reached when no refusal returned early. Refusals roll
                    // back before returning.
                    Transaction.Commit();

                }
                catch(Exception)
                {
                    Transaction.Rollback();
                    result.Success = false;
                    result.Message = "操作错误，请重试！";
                    return result;
                }
                
            }

            result.Success = true;
            result.Message = "操作成功";
            return result;
        }

        /// <summary>
        /// 获取启用期
        /// </summary>
        /// <param name="STARTGID"></param>
        /// <param name="strCompanyID"></param>
        /// <returns></returns>
        public static string GetSTARTMONTH(string STARTGID,string strCompanyID)
        {
            // Returns the latest active STARTMONTH among all start records, ordered descending as
            // text. When there are none it returns "-1" instead of an empty string.
            T_ALL_DA t_all_da = new T_ALL_DA();
            string strSQL = "select top 1 STARTMONTH from [cw_design_startusing] WITH(NOLOCK) where (ISDELETE=0 or ISDELETE is null) order by STARTMONTH desc";
            string STARTMONTH = t_all_da.GetStrSQL("STARTMONTH", strSQL);
            if(STARTMONTH.Trim()=="")
            {
                return "-1";
            }
            else return STARTMONTH.Trim();

        }

        /// <summary>
        /// 获取记录
        /// </summary>
        /// <param name="strCondition">条件</param>
        /// <returns></returns>
        public static List<MsCwGenlegAccitems> GetDataEdit(string strCondition,string companyid)
        {
            // Same ledger query as GetDataList, with PFADR added as a computed column and a fixed
            // order of year descending, then creation time. Company and ISDELETE=0 filtering still
            // always apply.
            StringBuilder strSql = new StringBuilder();

            strSql.Append("SELECT *,LINKNAME=(select top 1 ACCNAME from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID),MODIFIEDUSERNAME=(select top 1 SHOWNAME from [user] where gid=cw_genleg_accitems.MODIFIEDUSER),DR=isnull((case when CURRENCY='RMB' then AMTYEARDR else FCYYEARDR end),0),CR=isnull((case when CURRENCY='RMB' then AMTYEARCR else FCYYEARCR end),0),PFADR=isnull(PFADR,0),CR=isnull(PFACR,0)");
            strSql.Append(" from cw_genleg_accitems where CORPID='" + companyid + "' and ISDELETE=0");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // As in GetDataList, strCondition is appended after " and " and must be a complete
                // predicate.
                strSql.Append(" and " + strCondition);
            }
            strSql.Append(" order by [YEAR] desc,CREATETIME");

            return SetData(strSql);
        }

        /// <summary>
        /// SQL 字符串值转义
        /// </summary>
        /// <param name="value">值</param>
        /// <returns>转义后的值</returns>
        private static string SqlValue(string value)
        {
            // Doubles every single quote so the value can sit inside a '...' SQL literal: a'b
            // becomes a''b. A null value becomes an empty string, so callers never get null back.
            return value == null ? "" : value.Replace("'", "''");
        }

        #endregion
    }

}
