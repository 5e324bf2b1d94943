/*
 * Builds and runs the monthly account summary over ct_genleg_accitems, returning either entity
 * rows or a query string for export. GetDataListSQL does the core work. It escapes its inputs,
 * then back-fills missing month-end rows for detailed accounts through insertRow and SaveRow. It
 * then returns a SELECT that totals each account's period movements and picks its opening and
 * closing figures. GetDataList appends an ORDER BY and hands the text to SetData, which executes
 * it into RptCtGenlegAccitems objects; GetDataListStr wraps the same SELECT in an outer select
 * with Chinese column headers. Because the back-fill writes to the database, each call to either
 * public query method can change data before the report reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.MvcShipping.Models.RptCtGenlegAccitems;
using CalbeRo.Areas.CommMng.Models;

namespace CalbeRo.MvcShipping.DAL.RptCtGenlegAccitemsMonthDAL
{
    /// <summary>
    /// Every member is static and each query opens its own database through DatabaseFactory, so no
    /// state is shared between calls.
    /// </summary>
    public class RptCtGenlegAccitemsMonthDAL
    {
        /// <summary>
        /// 获取科目月报数据列表
        /// </summary>
        /// <returns></returns>
        public static List<RptCtGenlegAccitems> GetDataList(string ACCDATEbgn,string ACCDATEend,string sACCID, string sCURRENCY,string userid, string usercode, string companyid, string sort = null)
        {
            var sbData = new StringBuilder();
            // The returned SELECT ends after its derived table and has no ORDER BY, so one can be
            // appended here. Building it also runs the month-end back-fill inside GetDataListSQL.
            var strSql = GetDataListSQL(ACCDATEbgn, ACCDATEend, sACCID, sCURRENCY, userid, usercode, companyid);
            sbData.Append(strSql);

            // Getsortstring turns the caller's sort argument into an ORDER BY list. When its
            // result is null or empty, the report falls back to account code order.
            string sortstring = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstring))
            {
                sbData.Append(" order by " + sortstring);
            }
            else
            {
                sbData.Append(" order by LINKCODE");
            }
            return SetData(sbData);
        }
        private static List<RptCtGenlegAccitems> SetData(StringBuilder strSql)
        {
            var RptList = new List<CalbeRo.MvcShipping.Models.RptCtGenlegAccitems.RptCtGenlegAccitems>();

            // CreateDatabase with no name uses the default database from configuration. The using
            // block disposes the reader even if mapping a row throws.
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    CalbeRo.MvcShipping.Models.RptCtGenlegAccitems.RptCtGenlegAccitems Entity = new CalbeRo.MvcShipping.Models.RptCtGenlegAccitems.RptCtGenlegAccitems();
                    Entity.GID = dr["GID"] == null ? "" : Convert.ToString(dr["GID"]);
                    Entity.LINKGID = dr["LINKGID"] == null ? "" : Convert.ToString(dr["LINKGID"]);
                    Entity.CURRENCY = dr["CURRENCY"] == null ? "" : Convert.ToString(dr["CURRENCY"]);

                    // The opening-year columns come from top 1 subqueries, which return NULL when
                    // the account has no row in the begin month. DBNull is therefore mapped to 0
                    // for these columns.
                    Entity.AMTYEARDR = dr["AMTYEARDR"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["AMTYEARDR"]);
                    Entity.AMTYEARCR = dr["AMTYEARCR"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["AMTYEARCR"]);
                    Entity.AMTYEARBLC = dr["AMTYEARBLC"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["AMTYEARBLC"]);

                    Entity.AMTDR = dr["AMTDR"] == null ? 0 : Convert.ToDecimal(dr["AMTDR"]);
                    Entity.AMTCR = dr["AMTCR"] == null ? 0 : Convert.ToDecimal(dr["AMTCR"]);
                    Entity.AMTBLC = dr["AMTBLC"] == null ? 0 : Convert.ToDecimal(dr["AMTBLC"]);

                    Entity.AMTLASTDR = dr["AMTLASTDR"] == null ? 0 : Convert.ToDecimal(dr["AMTLASTDR"]);
                    Entity.AMTLASTCR = dr["AMTLASTCR"] == null ? 0 : Convert.ToDecimal(dr["AMTLASTCR"]);
                    Entity.AMTLASTBLC = dr["AMTLASTBLC"] == null ? 0 : Convert.ToDecimal(dr["AMTLASTBLC"]);

                    Entity.FCYYEARDR = dr["FCYYEARDR"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["FCYYEARDR"]);
                    Entity.FCYYEARCR = dr["FCYYEARCR"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["FCYYEARCR"]);
                    Entity.FCYYEARBLC = dr["FCYYEARBLC"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["FCYYEARBLC"]);

                    Entity.FCYDR = dr["FCYDR"] == null ? 0 : Convert.ToDecimal(dr["FCYDR"]);
                    Entity.FCYCR = dr["FCYCR"] == null ? 0 : Convert.ToDecimal(dr["FCYCR"]);
                    Entity.FCYBLC = dr["FCYBLC"] == null ? 0 : Convert.ToDecimal(dr["FCYBLC"]);

                    Entity.FCYLASTDR = dr["FCYLASTDR"] == null ? 0 : Convert.ToDecimal(dr["FCYLASTDR"]);
                    Entity.FCYLASTCR = dr["FCYLASTCR"] == null ? 0 : Convert.ToDecimal(dr["FCYLASTCR"]);
                    Entity.FCYLASTBLC = dr["FCYLASTBLC"] == null ? 0 : Convert.ToDecimal(dr["FCYLASTBLC"]);

                    Entity.QTYYEARDR = dr["QTYYEARDR"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["QTYYEARDR"]);
                    Entity.QTYYEARCR = dr["QTYYEARCR"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["QTYYEARCR"]);
                    Entity.QTYYEARBLC = dr["QTYYEARBLC"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["QTYYEARBLC"]);

                    Entity.QTYDR = dr["QTYDR"] == null ? 0 : Convert.ToDecimal(dr["QTYDR"]);
                    Entity.QTYCR = dr["QTYCR"] == null ? 0 : Convert.ToDecimal(dr["QTYCR"]);
                    Entity.QTYBLC = dr["QTYBLC"] == null ? 0 : Convert.ToDecimal(dr["QTYBLC"]);

                    Entity.QTYLASTDR = dr["QTYLASTDR"] == null ? 0 : Convert.ToDecimal(dr["QTYLASTDR"]);
                    Entity.QTYLASTCR = dr["QTYLASTCR"] == null ? 0 : Convert.ToDecimal(dr["QTYLASTCR"]);
                    Entity.QTYLASTBLC = dr["QTYLASTBLC"] == null ? 0 : Convert.ToDecimal(dr["QTYLASTBLC"]);

                    Entity.LINKNAME = dr["LINKNAME"] == null ? "" : Convert.ToString(dr["LINKNAME"]);
                    Entity.LINKCODE = dr["LINKCODE"] == null ? "" : Convert.ToString(dr["LINKCODE"]);

                    Entity.DC = dr["DC"] == null ? "" : Convert.ToString(dr["DC"]);
                    Entity.DC2 = dr["DC2"] == null ? "" : Convert.ToString(dr["DC2"]);

                    // iDR and iCR are COUNT results in the SQL but are stored as strings on the
                    // entity.
                    Entity.iDR = dr["iDR"] == null ? "" : Convert.ToString(dr["iDR"]);
                    Entity.iCR = dr["iCR"] == null ? "" : Convert.ToString(dr["iCR"]);
                    RptList.Add(Entity);
                }
                dr.Close();
            }

            return RptList;
        }

        /// <summary>
        /// 取得导出用的查询语句
        /// </summary>
        /// <returns></returns>
        public static string GetDataListStr(string ACCDATEbgn, string ACCDATEend, string sACCID,string sCURRENCY, string sTYPE, string userid, string usercode, string companyid)
        {
            var sbData = new StringBuilder();
            // sqlwhere holds the full report SELECT, not a WHERE fragment. It becomes the derived
            // table ls below.
            string sqlwhere = GetDataListSQL(ACCDATEbgn, ACCDATEend, sACCID, sCURRENCY, userid, usercode, companyid);
            // Only the exact string RMB gets the single-currency layout with base-currency QTY
            // columns. Any other value, including null or empty, gets paired original-currency and
            // base-currency columns.
            if (sCURRENCY == "RMB")
            {
                sbData.Append("select ");
                sbData.Append("LINKCODE as 科目代码,");
                sbData.Append("LINKNAME as 科目名称,");
                sbData.Append("DC as 方向,");
                sbData.Append("QTYYEARBLC as 期初余额,");
                sbData.Append("QTYDR as 本期借方,");
                sbData.Append("QTYCR as 本期贷方,");
                sbData.Append("DC2 as 方向,");
                sbData.Append("QTYLASTBLC as 期末余额,");
                sbData.Append("iDR as 借方笔数,");
                sbData.Append("iCR as 贷方笔数 ");
                sbData.Append("from (");
                sbData.Append(sqlwhere);
                sbData.Append(") as ls");
            }
            else
            {
                sbData.Append("select ");
                sbData.Append("LINKCODE as [科目代码],");
                sbData.Append("LINKNAME as [科目名称],");
                sbData.Append("DC as 方向,");
                sbData.Append("FCYYEARBLC as [期初余额（原币）],");
                sbData.Append("QTYYEARBLC as [期初余额（本位币）],");
                sbData.Append("FCYDR as [本期借方（原币）],");
                sbData.Append("QTYDR as [本期借方（本位币）],");
                sbData.Append("FCYCR as [本期贷方（原币）],");
                sbData.Append("QTYCR as [本期贷方（本位币）],");
                sbData.Append("DC2 as [方向],");
                sbData.Append("FCYLASTBLC as [期末余额（原币）],");
                sbData.Append("QTYLASTBLC as [期末余额（本位币）],");
                sbData.Append("iDR as [借方笔数],");
                sbData.Append("iCR as [贷方笔数] ");
                sbData.Append("from (");
                sbData.Append(sqlwhere);
                sbData.Append(") as ls");
            }
            // Only the literal value export suppresses the ORDER BY; any other sTYPE, including
            // null, sorts by account code.
            if (sTYPE != "export")
            {
                sbData.Append(" order by LINKCODE");
            }
            return sbData.ToString();
        }

        /// <summary>
        /// 科目月报查询语句
        /// </summary>
        /// <returns></returns>
        public static string GetDataListSQL(string ACCDATEbgn,string ACCDATEend, string sACCID, string sCURRENCY, string userid, string usercode, string companyid)
        {
            // These are the four caller values that are concatenated into SQL text below. They are
            // escaped first so that every later splice uses the escaped form.
            ACCDATEbgn = EscapeSql(ACCDATEbgn);
            ACCDATEend = EscapeSql(ACCDATEend);
            sACCID = EscapeSql(sACCID);
            sCURRENCY = EscapeSql(sCURRENCY);

            // STARTGID is fetched once and passed unchanged to every back-fill row.
            string STARTGID = Areas.CommMng.DAL.BasicDataRefDAL.GetCtSTARTGID();
            string strWhere = "";
            string iwhere = "";
            if (!string.IsNullOrEmpty(ACCDATEbgn))
            {
                // The period test compares text built from YEAR and MONTH, so ACCDATEbgn and
                // ACCDATEend must use the same yyyy-MM layout those columns produce.
                strWhere += " and ([YEAR]+'-'+[MONTH])>='" + ACCDATEbgn + "'";
            }
            if (!string.IsNullOrEmpty(ACCDATEend))
            {
                strWhere += " and ([YEAR]+'-'+[MONTH])<='" + ACCDATEend + "'";
            }
            if (!string.IsNullOrEmpty(sACCID))
            {
                // Account GIDs are looked up in the year taken from the first four characters of
                // ACCDATEbgn. iwhere carries the same ACCID filter into the back-fill query on
                // cw_accitems_gl.
                strWhere += " and LINKGID in (select GID from cw_accitems_gl where [YEAR]=SUBSTRING('" + ACCDATEbgn + "',1,4) and ACCID='" + sACCID + "')";
                iwhere += " and ACCID='" + sACCID + "'";
            }
            if (!string.IsNullOrEmpty(sCURRENCY))
            {
                strWhere += " and CURRENCY='" + sCURRENCY + "'";
            }

            //将最后一天数据更改为本月最后一天
            DateTime ACCDATEend2 = DateTime.Parse(ACCDATEend+"-01");
            // For a February period in a leap year, the parsed first day moves to the first of
            // March and then back one day to the 29th. ACCDATEend must parse as a date once -01 is
            // appended; otherwise DateTime.Parse throws before any SQL runs.
            ACCDATEend2 = ACCDATEend2.AddMonths(1);
            ACCDATEend2 = ACCDATEend2.AddDays(-1);
            string ACCDATEend3 = ACCDATEend2.ToString("yyyy-MM-dd");

            //取得cw_accitems_gl表中有，但是ct_genleg_accitems表中还没有生成数据的数据进行生成处理。2016-04-22
            CalbeRo.EntityDA.T_ALL_DA dal=new EntityDA.T_ALL_DA();
            // Selects detailed accounts whose ACCID starts with 1002 in the year of ACCDATEend.
            // Each must already have some ct_genleg_accitems row but lack one dated on the
            // month-end day in this currency, so accounts that already have that row are skipped.
            string sql="select * from cw_accitems_gl where ACCID like '1002%' and DETAILED=1 and [YEAR]=SUBSTRING('"+ACCDATEend+"',1,4) and gid in (select LINKGID from ct_genleg_accitems GROUP BY LINKGID) and gid not in (select LINKGID from ct_genleg_accitems where 1=1 and ([YEAR]+'-'+[MONTH]+'-'+[DAY])='"+ACCDATEend3+"' and CURRENCY='"+sCURRENCY+"')"+iwhere;
            DataSet ds = dal.GetAllSQL(sql);
            // A null DataSet skips the back-fill, and the report query is still built and
            // returned.
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count>0)
                {
                    for(int i=0;i<ds.Tables[0].Rows.Count;i++)
                    {
                        // Each missing account gets a row for the month-end date through
                        // insertRow, then SaveRow runs with the same account, currency, date and
                        // STARTGID. Both run before the report SELECT is returned, so the report
                        // reads what they write.
                        RptCtGenlegAccitemsDAL.RptCtGenlegAccitemsDAL.insertRow(ds.Tables[0].Rows[i]["GID"].ToString(), ds.Tables[0].Rows[i]["DC"].ToString(), sCURRENCY, ACCDATEend3, STARTGID, companyid, userid);
                        MsCtInitialBalanceDAL.MsCtInitialBalanceDAL.SaveRow(ds.Tables[0].Rows[i]["GID"].ToString(), sCURRENCY, ACCDATEend3, STARTGID, false, companyid, userid);//取得科目，将其期初余额放入计算
                    }
                }
            }
            //取得cw_accitems_gl表中有，但是ct_genleg_accitems表中还没有生成数据的数据进行生成处理。2016-04-22

            //主查询
            StringBuilder strSqlBld = new StringBuilder();
            // newid() gives each row a fresh GID on every run, so GID cannot match rows between
            // two runs of the report.
            strSqlBld.Append("SELECT newid() as GID,[LINKGID],[CURRENCY]");
            // The account code and name are looked up per row from cw_accitems_gl by LINKGID.
            // LINKCODE is also the default sort key in GetDataList and GetDataListStr.
            strSqlBld.Append(",LINKCODE=(select top 1 ACCID from [cw_accitems_gl] where gid=b.LINKGID)");
            strSqlBld.Append(",LINKNAME=(select top 1 ACCNAME from [cw_accitems_gl] where gid=b.LINKGID)");
            strSqlBld.Append(",[AMTYEARDR],[AMTYEARCR],[AMTYEARBLC],[AMTDR],[AMTCR],[AMTBLC],[AMTLASTDR],[AMTLASTCR]");
            // AMTLASTBLC, FCYYEARBLC, FCYLASTBLC, QTYYEARBLC and QTYLASTBLC become absolute
            // values. AMTYEARBLC, AMTBLC, FCYBLC and QTYBLC keep their signs.
            strSqlBld.Append(",[AMTLASTBLC]=(case when AMTLASTBLC<0 then (0-AMTLASTBLC) else AMTLASTBLC end)");
            strSqlBld.Append(",[FCYYEARDR],[FCYYEARCR]");
            strSqlBld.Append(",[FCYYEARBLC]=(case when FCYYEARBLC<0 then (0-FCYYEARBLC) else FCYYEARBLC end)");
            strSqlBld.Append(",[FCYDR],[FCYCR],[FCYBLC],[FCYLASTDR],[FCYLASTCR]");
            strSqlBld.Append(",[FCYLASTBLC]=(case when FCYLASTBLC<0 then (0-FCYLASTBLC) else FCYLASTBLC end)");
            strSqlBld.Append(",[QTYYEARDR],[QTYYEARCR]");
            strSqlBld.Append(",[QTYYEARBLC]=(case when QTYYEARBLC<0 then (0-QTYYEARBLC) else QTYYEARBLC end)");
            strSqlBld.Append(",[QTYDR],[QTYCR],[QTYBLC],[QTYLASTDR],[QTYLASTCR]");
            strSqlBld.Append(",[QTYLASTBLC]=(case when QTYLASTBLC<0 then (0-QTYLASTBLC) else QTYLASTBLC end)");

            // DC and DC2 test the signed QTYYEARBLC and QTYLASTBLC from derived table b, not the
            // absolute values above. A balance of -500 is therefore shown as 500 with 贷, 500 is
            // shown with 借, and zero counts as 借.
            strSqlBld.Append(",DC=(CASE WHEN QTYYEARBLC<0 THEN '贷' ELSE '借' END)");
            strSqlBld.Append(",DC2=(CASE WHEN QTYLASTBLC<0 THEN '贷' ELSE '借' END)");

            // Debit and credit counts come from ct_bank_journal for the same account and currency,
            // from ACCDATEbgn through the month-end date ACCDATEend3. A journal line with both DR
            // and CR non-zero is counted in both columns.
            strSqlBld.Append(",iDR=(SELECT COUNT(*) AS inum from ct_bank_journal WHERE DR<>0 AND ACCGID=b.LINKGID and ACCDATE>='" + ACCDATEbgn + "' and ACCDATE<='" + ACCDATEend3 + "' and FCYNO='" + sCURRENCY + "')");
            strSqlBld.Append(",iCR=(SELECT COUNT(*) AS inum from ct_bank_journal WHERE CR<>0 AND ACCGID=b.LINKGID and ACCDATE>='" + ACCDATEbgn + "' and ACCDATE<='" + ACCDATEend3 + "' and FCYNO='" + sCURRENCY + "') ");

            strSqlBld.Append(" from ");

            //合计
            strSqlBld.Append(" (");
            // Derived table b collapses ct_genleg_accitems to one row per LINKGID, CURRENCY and
            // STARTGID within the period filter. An account with rows under two STARTGID values
            // therefore yields two report rows.
            strSqlBld.Append(" select [LINKGID],[CURRENCY]");
            // Opening figures come only from the earliest-day row of the begin month, picked by
            // top 1 with ORDER BY [DAY]. These subqueries ignore strWhere and filter on currency
            // themselves.
            strSqlBld.Append(",[AMTYEARDR]=(select top 1 [AMTYEARDR] from ct_genleg_accitems where LINKGID=a.LINKGID AND ([YEAR]+'-'+[MONTH])='" + ACCDATEbgn + "' and CURRENCY='" + sCURRENCY + "' ORDER BY [DAY])");
            strSqlBld.Append(",[AMTYEARCR]=(select top 1 [AMTYEARCR] from ct_genleg_accitems where LINKGID=a.LINKGID AND ([YEAR]+'-'+[MONTH])='" + ACCDATEbgn + "' and CURRENCY='" + sCURRENCY + "' ORDER BY [DAY])");
            strSqlBld.Append(",[AMTYEARBLC]=(select top 1 [AMTYEARBLC] from ct_genleg_accitems where LINKGID=a.LINKGID AND ([YEAR]+'-'+[MONTH])='" + ACCDATEbgn + "' and CURRENCY='" + sCURRENCY + "' ORDER BY [DAY])");
            // Period movements are summed over every row that passed strWhere. ISNULL returns 0
            // when every value in the group is NULL.
            strSqlBld.Append(",ISNULL(sum([AMTDR]),0) as [AMTDR]");
            strSqlBld.Append(",ISNULL(sum([AMTCR]),0) as [AMTCR]");
            strSqlBld.Append(",ISNULL(sum([AMTBLC]),0) as [AMTBLC]");
            // Closing figures take the latest row at or before the end month, ordered by year,
            // month and day descending. An account with no rows in the end month shows the closing
            // from its last earlier row.
            strSqlBld.Append(",[AMTLASTDR]=(select top 1 [AMTLASTDR] from ct_genleg_accitems where LINKGID=a.LINKGID AND ([YEAR]+'-'+[MONTH])<='" + ACCDATEend + "' and CURRENCY='" + sCURRENCY + "' ORDER BY [YEAR] DESC,[MONTH] DESC,[DAY] DESC)");
            strSqlBld.Append(",[AMTLASTCR]=(select top 1 [AMTLASTCR] from ct_genleg_accitems where LINKGID=a.LINKGID AND ([YEAR]+'-'+[MONTH])<='" + ACCDATEend + "' and CURRENCY='" + sCURRENCY + "' ORDER BY [YEAR] DESC,[MONTH] DESC,[DAY] DESC)");
            strSqlBld.Append(",[AMTLASTBLC]=(select top 1 [AMTLASTBLC] from ct_genleg_accitems where LINKGID=a.LINKGID AND ([YEAR]+'-'+[MONTH])<='" + ACCDATEend + "' and CURRENCY='" + sCURRENCY + "' ORDER BY [YEAR] DESC,[MONTH] DESC,[DAY] DESC)");

            strSqlBld.Append(",[FCYYEARDR]=(select top 1 [FCYYEARDR] from ct_genleg_accitems where LINKGID=a.LINKGID AND ([YEAR]+'-'+[MONTH])='" + ACCDATEbgn + "' and CURRENCY='" + sCURRENCY + "' ORDER BY [DAY])");
            strSqlBld.Append(",[FCYYEARCR]=(select top 1 [FCYYEARCR] from ct_genleg_accitems where LINKGID=a.LINKGID AND ([YEAR]+'-'+[MONTH])='" + ACCDATEbgn + "' and CURRENCY='" + sCURRENCY + "' ORDER BY [DAY])");
            strSqlBld.Append(",[FCYYEARBLC]=(select top 1 [FCYYEARBLC] from ct_genleg_accitems where LINKGID=a.LINKGID AND ([YEAR]+'-'+[MONTH])='" + ACCDATEbgn + "' and CURRENCY='" + sCURRENCY + "' ORDER BY [DAY])");
            strSqlBld.Append(",ISNULL(sum([FCYDR]),0) as [FCYDR]");
            strSqlBld.Append(",ISNULL(sum([FCYCR]),0) as [FCYCR]");
            strSqlBld.Append(",ISNULL(sum([FCYBLC]),0) as [FCYBLC]");
            strSqlBld.Append(",[FCYLASTDR]=(select top 1 [FCYLASTDR] from ct_genleg_accitems where LINKGID=a.LINKGID AND ([YEAR]+'-'+[MONTH])<='" + ACCDATEend + "' and CURRENCY='" + sCURRENCY + "' ORDER BY [YEAR] DESC,[MONTH] DESC,[DAY] DESC)");
            strSqlBld.Append(",[FCYLASTCR]=(select top 1 [FCYLASTCR] from ct_genleg_accitems where LINKGID=a.LINKGID AND ([YEAR]+'-'+[MONTH])<='" + ACCDATEend + "' and CURRENCY='" + sCURRENCY + "' ORDER BY [YEAR] DESC,[MONTH] DESC,[DAY] DESC)");
            strSqlBld.Append(",[FCYLASTBLC]=(select top 1 [FCYLASTBLC] from ct_genleg_accitems where LINKGID=a.LINKGID AND ([YEAR]+'-'+[MONTH])<='" + ACCDATEend + "' and CURRENCY='" + sCURRENCY + "' ORDER BY [YEAR] DESC,[MONTH] DESC,[DAY] DESC)");

            strSqlBld.Append(",[QTYYEARDR]=(select top 1 [QTYYEARDR] from ct_genleg_accitems where LINKGID=a.LINKGID AND ([YEAR]+'-'+[MONTH])='" + ACCDATEbgn + "' and CURRENCY='" + sCURRENCY + "' ORDER BY [DAY])");
            strSqlBld.Append(",[QTYYEARCR]=(select top 1 [QTYYEARCR] from ct_genleg_accitems where LINKGID=a.LINKGID AND ([YEAR]+'-'+[MONTH])='" + ACCDATEbgn + "' and CURRENCY='" + sCURRENCY + "' ORDER BY [DAY])");
            strSqlBld.Append(",[QTYYEARBLC]=(select top 1 [QTYYEARBLC] from ct_genleg_accitems where LINKGID=a.LINKGID AND ([YEAR]+'-'+[MONTH])='" + ACCDATEbgn + "' and CURRENCY='" + sCURRENCY + "' ORDER BY [DAY])");
            strSqlBld.Append(",ISNULL(sum([QTYDR]),0) as [QTYDR]");
            strSqlBld.Append(",ISNULL(sum([QTYCR]),0) as [QTYCR]");
            strSqlBld.Append(",ISNULL(sum([QTYBLC]),0) as [QTYBLC]");
            strSqlBld.Append(",[QTYLASTDR]=(select top 1 [QTYLASTDR] from ct_genleg_accitems where LINKGID=a.LINKGID AND ([YEAR]+'-'+[MONTH])<='" + ACCDATEend + "' and CURRENCY='" + sCURRENCY + "' ORDER BY [YEAR] DESC,[MONTH] DESC,[DAY] DESC)");
            strSqlBld.Append(",[QTYLASTCR]=(select top 1 [QTYLASTCR] from ct_genleg_accitems where LINKGID=a.LINKGID AND ([YEAR]+'-'+[MONTH])<='" + ACCDATEend + "' and CURRENCY='" + sCURRENCY + "' ORDER BY [YEAR] DESC,[MONTH] DESC,[DAY] DESC)");
            strSqlBld.Append(",[QTYLASTBLC]=(select top 1 [QTYLASTBLC] from ct_genleg_accitems where LINKGID=a.LINKGID AND ([YEAR]+'-'+[MONTH])<='" + ACCDATEend + "' and CURRENCY='" + sCURRENCY + "' ORDER BY [YEAR] DESC,[MONTH] DESC,[DAY] DESC)");

            strSqlBld.Append(" from ct_genleg_accitems as a");
            // Each strWhere part begins with and, which is why the clause starts with 1=1. With no
            // filters at all, every row in the table is grouped.
            strSqlBld.Append(" where 1=1 " + strWhere);
            strSqlBld.Append(" GROUP BY [LINKGID],[CURRENCY],[STARTGID]");
            strSqlBld.Append(") as b");

            return strSqlBld.ToString();
        }

        /// <summary>
        /// 转义字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubling quotes keeps a value such as it's inside its SQL literal as it''s. Null
            // passes through unchanged, so the later IsNullOrEmpty checks still see it.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 取得系统当前参数账期
        /// </summary>
        /// <returns></returns>
        public static string GetData()
        {
            // The current period comes from BasicDataRefDAL.GetACCDATE and is returned as is, with
            // no parsing or formatting.
            string sACCDATE = Areas.CommMng.DAL.BasicDataRefDAL.GetACCDATE();
            return sACCDATE;
        }
    }
}
