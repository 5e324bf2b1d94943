/*
 * Builds and runs a general-ledger balance report from the cw_genleg_accitems ledger table and the
 * cw_accitems_gl account table. GetDataListSQL assembles one SQL Server query as text from WHERE
 * fragments the caller supplies. GetDataList appends an ORDER BY and passes the text to SetData,
 * which executes it and maps each row onto an MsCwGenlegAccitems; GetDataListStr wraps the same
 * text with display headings and returns it without running it. The query is always two
 * parenthesized selects joined by union: detail rows per account, or per account and
 * auxiliary-account combination, plus one total row whose LINKCODE is '合计：'. strCURRENCY decides
 * which ledger columns feed the amounts, strCbHSKM decides whether auxiliary accounts are broken
 * out, and no state is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using CalbeRo.MvcShipping.Models.MsCwGenlegAccitems;
using CalbeRo.MvcShipping.Models;
using System.Web.Mvc;

namespace CalbeRo.MvcShipping.DAL.RptCwGenlegAccitemsDAL
{
    /// <summary>
    /// Holds only static methods and no fields, so calls need no instance, no setup and no
    /// particular order, and each call builds its own SQL text.
    /// </summary>
    public class RptCwGenlegAccitemsDAL
    {

        /// <summary>
        /// Returns the report rows for one period range: the detail rows and the total row, both
        /// built by GetDataListSQL, sorted by the caller's sort or by LINKCODE. userid, usercode
        /// and companyid are handed to GetDataListSQL as they are. The date and filter fragments
        /// are pasted into the SQL as written, so their form must follow the preconditions of
        /// GetDataListSQL.
        /// </summary>
        public static List<MsCwGenlegAccitems> GetDataList(string strCondition, string ACCDATEbgn, string ACCDATEend, string strCbHSKM, string strCURRENCY, string strCbJZF, string userid, string usercode, string companyid, string sort = null)
        {
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            //查询条件       
            string strSqlTemp = GetDataListSQL(strCondition, ACCDATEbgn, ACCDATEend, strCbHSKM, strCURRENCY, strCbJZF, userid, usercode, companyid);

            // The built text is "(...) union (...)" with no outer SELECT, so the ORDER BY appended
            // next sorts the combined result of both halves, total row included.
            strSql.Append(strSqlTemp);

            //排序    
            string strSort = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            // When Getsortstring yields null or an empty string the report falls back to ordering
            // by account code; otherwise its text becomes the ORDER BY list verbatim.
            if (!string.IsNullOrEmpty(strSort))
            {
                // In a union, ORDER BY takes its column names from the first select, so the sort
                // text must name output columns such as LINKCODE or YEARDR; any other name makes
                // the query fail only when SetData executes it.
                strSql.Append(" order by " + strSort);
            }
            else
            {
                // Default order is by account code; where the total row lands among the accounts
                // depends on how the database collation compares '合计：' with the codes.
                strSql.Append(" order by LINKCODE");
            }

            // SetData reads every row into the list before returning, so no reader is left open
            // once the caller has the result.
            return SetData(strSql);
        }
        /// <summary>
        /// Executes the given SQL text against the default database and turns each result row into
        /// an MsCwGenlegAccitems, keeping the order in which rows arrive. The reader must expose
        /// every column named below, or its indexer throws; any change to the SELECT lists in
        /// GetDataListSQL has to keep these names in both halves of the union.
        /// </summary>
        private static List<MsCwGenlegAccitems> SetData(System.Text.StringBuilder strSql)
        {
            List<MsCwGenlegAccitems> lc = new List<MsCwGenlegAccitems>();
            // With no name, CreateDatabase uses the default database configured for the Enterprise
            // Library data block in the application's configuration.
            Database db = DatabaseFactory.CreateDatabase();
            // The using block disposes the reader even when a conversion below throws partway
            // through the rows.
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                // Each row, including the single total row, yields one new object; a result with
                // no rows gives an empty list, not null.
                while (dr.Read())
                {
                    MsCwGenlegAccitems info = new MsCwGenlegAccitems();
                    // GID comes from newid() in the query, so it is a fresh GUID on every
                    // execution and cannot identify the same account row across two calls.
                    info.GID = dr["GID"] == null ? "" : Convert.ToString(dr["GID"]);

                    // These hold the auxiliary account codes only when strCbHSKM contained
                    // "CORPACC"; otherwise the query returns '' for all four, and the total row
                    // always carries ''.
                    info.DEPTACC = dr["DEPTACC"] == null ? "" : Convert.ToString(dr["DEPTACC"]);
                    info.EMPLACC = dr["EMPLACC"] == null ? "" : Convert.ToString(dr["EMPLACC"]);
                    info.CORPACC = dr["CORPACC"] == null ? "" : Convert.ToString(dr["CORPACC"]);
                    info.ITEMACC = dr["ITEMACC"] == null ? "" : Convert.ToString(dr["ITEMACC"]);

                    // Every amount column is wrapped in isnull(...,0) on both sides of the union,
                    // so each arrives as a number. The query's unprefixed YEARDR, DR and LAST
                    // families land in the AMT properties: they are 0 in the combined
                    // base-currency mode, AMT ledger values for RMB, and FCY ledger values for any
                    // other currency.
                    info.AMTYEARDR = dr["YEARDR"] == null ? 0 : Convert.ToDecimal(dr["YEARDR"]);
                    info.AMTYEARCR = dr["YEARCR"] == null ? 0 : Convert.ToDecimal(dr["YEARCR"]);
                    info.AMTYEARBLC = dr["YEARBLC"] == null ? 0 : Convert.ToDecimal(dr["YEARBLC"]);
                    // DR, CR and BLC are sums over every period from the start to the end period,
                    // both ends included, whereas YEARDR, YEARCR and YEARBLC come from the start
                    // period alone.
                    info.AMTDR = dr["DR"] == null ? 0 : Convert.ToDecimal(dr["DR"]);
                    info.AMTCR = dr["CR"] == null ? 0 : Convert.ToDecimal(dr["CR"]);
                    info.AMTBLC = dr["BLC"] == null ? 0 : Convert.ToDecimal(dr["BLC"]);
                    // LASTDR and LASTCR run from the first month of the start period's year
                    // through the end period, while LASTBLC is read from the end period's rows
                    // alone.
                    info.AMTLASTDR = dr["LASTDR"] == null ? 0 : Convert.ToDecimal(dr["LASTDR"]);
                    info.AMTLASTCR = dr["LASTCR"] == null ? 0 : Convert.ToDecimal(dr["LASTCR"]);
                    info.AMTLASTBLC = dr["LASTBLC"] == null ? 0 : Convert.ToDecimal(dr["LASTBLC"]);

                    // The QTY values are the figures GetDataListStr labels as amounts converted to
                    // base currency; they follow the same period rules as the AMT properties above
                    // and are filled in every currency mode.
                    info.QTYYEARDR = dr["QTYYEARDR"] == null ? 0 : Convert.ToDecimal(dr["QTYYEARDR"]);
                    info.QTYYEARCR = dr["QTYYEARCR"] == null ? 0 : Convert.ToDecimal(dr["QTYYEARCR"]);
                    info.QTYYEARBLC = dr["QTYYEARBLC"] == null ? 0 : Convert.ToDecimal(dr["QTYYEARBLC"]);
                    info.QTYDR = dr["QTYDR"] == null ? 0 : Convert.ToDecimal(dr["QTYDR"]);
                    info.QTYCR = dr["QTYCR"] == null ? 0 : Convert.ToDecimal(dr["QTYCR"]);
                    info.QTYBLC = dr["QTYBLC"] == null ? 0 : Convert.ToDecimal(dr["QTYBLC"]);
                    info.QTYLASTDR = dr["QTYLASTDR"] == null ? 0 : Convert.ToDecimal(dr["QTYLASTDR"]);
                    info.QTYLASTCR = dr["QTYLASTCR"] == null ? 0 : Convert.ToDecimal(dr["QTYLASTCR"]);
                    info.QTYLASTBLC = dr["QTYLASTBLC"] == null ? 0 : Convert.ToDecimal(dr["QTYLASTBLC"]);

                    // The closing columns split one balance by account direction: for a debit
                    // account the credit column is 0 and for a credit account the debit column is
                    // 0, and a balance on the opposite side shows as a negative number instead of
                    // moving across.
                    info.AMTCPDR = dr["AMTCPDR"] == null ? 0 : Convert.ToDecimal(dr["AMTCPDR"]);
                    info.AMTCPCR = dr["AMTCPCR"] == null ? 0 : Convert.ToDecimal(dr["AMTCPCR"]);
                    info.QTYCPDR = dr["QTYCPDR"] == null ? 0 : Convert.ToDecimal(dr["QTYCPDR"]);
                    info.QTYCPCR = dr["QTYCPCR"] == null ? 0 : Convert.ToDecimal(dr["QTYCPCR"]);

                    // For detail rows LINKNAME may carry '▁'-joined auxiliary codes appended in
                    // the query; for the total row LINKCODE is '合计：' and LINKNAME is ''.
                    info.LINKNAME = dr["LINKNAME"] == null ? "" : Convert.ToString(dr["LINKNAME"]);
                    info.LINKCODE = dr["LINKCODE"] == null ? "" : Convert.ToString(dr["LINKCODE"]);

                    lc.Add(info);
                }
                // The reader is closed once every row has been read; the using block still
                // disposes it if an exception leaves the loop early.
                dr.Close();
            }
            // Rows keep the order the SQL returned, which is the ORDER BY chosen in GetDataList.
            return lc;
        }
        /// <summary>
        /// Returns, without executing, a SELECT over the report query that renames each output
        /// column to a Chinese display heading, for a caller to execute. Its column set is narrower
        /// than SetData's: the auxiliary codes, DC and the PF columns are left out. It takes the
        /// same filter fragments as GetDataList but has no sort parameter.
        /// </summary>
        public static string GetDataListStr(string strCondition, string ACCDATEbgn, string ACCDATEend, string strCbHSKM, string strCURRENCY, string strCbJZF, string userid, string usercode, string companyid)
        {
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            //查询条件       
            string strSqlTemp = GetDataListSQL(strCondition, ACCDATEbgn, ACCDATEend, strCbHSKM, strCURRENCY, strCbJZF, userid, usercode, companyid);

            // GID keeps its own name, and every other output column is renamed, for example
            // LINKCODE to 科目代码 and YEARDR to 期初借方, so whoever reads the result must use the
            // headings, not the SQL names.
            string strSqlnow = "select ";
            strSqlnow += "GID" +
            ",LINKCODE as 科目代码,LINKNAME 科目名称" +

            ",YEARDR 期初借方,YEARCR 期初贷方,YEARBLC 期初余额" +

            ",DR 本期发生借方,CR 本期发生贷方,BLC 本期发生余额" +

            ",LASTDR 本年累计借方,LASTCR 本年累计贷方,LASTBLC 本年累计余额" +

            ",QTYYEARDR 折合本位币期初借方,QTYYEARCR 折合本位币期初贷方,QTYYEARBLC 折合本位币期初余额" +

            ",QTYDR 折合本位币本期发生借方,QTYCR 折合本位币本期发生贷方,QTYBLC 折合本位币本期发生余额" +

            ",QTYLASTDR 折合本位币本年累计借方,QTYLASTCR 折合本位币本年累计贷方,QTYLASTBLC 折合本位币本年累计余额" +

            ",QTYCPDR 折合本位币期末余额借方,QTYCPCR 折合本位币期末余额贷方" +

            ",AMTCPDR 期末余额借方,AMTCPCR 期末余额贷方";
            // The "(...) union (...)" text becomes derived table z, which lets a single outer
            // SELECT rename and order both halves together; the order is always by LINKCODE.
            strSqlnow += " from (" + strSqlTemp + ") as z order by LINKCODE";

            strSql.Append(strSqlnow);

            // The string is returned as built; the StringBuilder only ever holds this one
            // statement.
            return strSql.ToString();
        }

        /// <summary>
        /// Builds the report query as "(detail select) union (total select)" with no ORDER BY.
        /// ACCDATEbgn and ACCDATEend must be fragments of the form " and
        /// ACCDATE='&lt;year&gt;-&lt;month&gt;'" holding no other '=' or quote, strCbHSKM must be
        /// empty or begin with a space, and strCURRENCY, strCbHSKM, ACCDATEbgn and ACCDATEend must
        /// not be null, or the string calls on them throw. strCondition and strCbJZF may be null or
        /// empty, and then their clauses are skipped. Every fragment except the currency is pasted
        /// in as given.
        /// </summary>
        public static string GetDataListSQL(string strCondition, string ACCDATEbgn, string ACCDATEend, string strCbHSKM, string strCURRENCY, string strCbJZF, string userid, string usercode, string companyid)
        {
            // Strips the fixed prefix and the quotes to leave the period text, so " and
            // ACCDATE='<year>-03'" becomes "<year>-03". That text feeds both the year-start date
            // below and the SUBSTRING year filter on cw_accitems_gl.
            string s_y = ACCDATEbgn.Replace(" and ACCDATE='", "").Replace("'", "");
            // Turns the two equality fragments into a closed range: with start "<year>-03" and end
            // "<year>-05", d is " and ACCDATE>='<year>-03' and ACCDATE<='<year>-05'". Every '=' is
            // replaced, which is why each fragment may hold only one.
            string d = ACCDATEbgn.Replace("=", ">=") + ACCDATEend.Replace("=", "<=");
            // Year-to-date range from the first month of the start period's year through the end
            // period: for the same inputs, s_Y is " and ACCDATE>='<year>-01' and
            // ACCDATE<='<year>-05'". DateTime.Parse throws FormatException when s_y plus "-01" is
            // not a date, so a malformed ACCDATEbgn fails here before any SQL is built.
            string s_Y = " and ACCDATE>='" + (DateTime.Parse(s_y + "-01").Year.ToString()) + "-01'" + ACCDATEend.Replace("=", "<=");
            // Doubles every single quote so the currency text stays inside the CURRENCY='...'
            // literals below; the comparisons with "综合本位币" and "RMB" come after this and are
            // unaffected because neither contains a quote.
            strCURRENCY = strCURRENCY.Replace("'", "''");
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();

            // Combined mode, chosen only by this exact text after trimming: no CURRENCY filter
            // appears anywhere in it, so rows of every currency add into the QTY columns, and the
            // unprefixed amount columns are forced to 0.
            if (strCURRENCY.Trim() == "综合本位币")//------------------综合
            {
                //综合本位币统计的都是折合本位币，有外币时，分币种反而计算不自动精确
                strSql.Append("(");
                #region  按 科目+科目账套    (+币种) 统计---------------有辅助时，也要出数据
                // Outer level of the detail half: it regroups the per-combination rows of b, so
                // that when auxiliary accounts are not broken out, all combinations of one account
                // merge into a single row.
                strSql.Append("SELECT newid() as GID,LINKCODE,DC,LINKNAME,DEPTACC,EMPLACC,CORPACC,ITEMACC");
                // Each sum here adds the per-combination values already computed in b; isnull
                // turns a group with no contributing values into 0 rather than NULL.
                strSql.Append(",isnull(sum(YEARDR),0) as YEARDR,isnull(sum(YEARCR),0) as YEARCR,isnull(sum(YEARBLC),0) as YEARBLC,isnull(sum(DR),0) as DR,isnull(sum(CR),0) as CR,isnull(sum(BLC),0) as BLC,isnull(sum(LASTDR),0) as LASTDR,isnull(sum(LASTCR),0) as LASTCR,isnull(sum(LASTBLC),0) as LASTBLC,isnull(sum(AMTCPDR),0) as AMTCPDR,isnull(sum(AMTCPCR),0) as AMTCPCR,isnull(sum(QTYYEARDR),0) as QTYYEARDR,isnull(sum(QTYYEARCR),0) as QTYYEARCR,isnull(sum(QTYYEARBLC),0) as QTYYEARBLC,isnull(sum(QTYDR),0) as QTYDR,isnull(sum(QTYCR),0) as QTYCR,isnull(sum(QTYBLC),0) as QTYBLC,isnull(sum(QTYLASTDR),0) as QTYLASTDR,isnull(sum(QTYLASTCR),0) as QTYLASTCR,isnull(sum(QTYLASTBLC),0) as QTYLASTBLC,isnull(sum(PFADR),0) as PFADR,isnull(sum(PFACR),0) as PFACR");

                // Closing balance on the debit side, from opening figures plus period movement:
                // with QTYYEARDR 100, QTYDR 30, QTYYEARCR 0 and QTYCR 50, a debit account gets
                // (100+30)-(0+50) = 80. Any DC other than '借' gives 0 here.
                strSql.Append(",QTYCPDR=isnull((case when DC='借' then (isnull(sum(QTYYEARDR),0)+isnull(sum(QTYDR),0))-(isnull(sum(QTYYEARCR),0)+isnull(sum(QTYCR),0)) else 0 end),0)");
                // Mirror of the debit rule for credit accounts: the same numbers on a '贷' account
                // give (0+50)-(100+30) = -80 in QTYCPCR and 0 in QTYCPDR. An account whose DC
                // lookup found no row gets 0 in both columns.
                strSql.Append(",QTYCPCR=isnull((case when DC='贷' then (isnull(sum(QTYYEARCR),0)+isnull(sum(QTYCR),0))-(isnull(sum(QTYYEARDR),0)+isnull(sum(QTYDR),0)) else 0 end),0)");

                strSql.Append(" from (");
                // Middle level b: one row per account and auxiliary combination, with each figure
                // fetched by a correlated subquery over the whole ledger rather than summed from
                // the grouped rows.
                strSql.Append("SELECT newid() as GID,LINKCODE,DC");
                //账户1
                if (strCbHSKM.IndexOf("CORPACC") > -1)
                {
                    // Builds a display name by appending each non-empty auxiliary code after a '▁'
                    // separator, in the order CORPACC, DEPTACC, EMPLACC, ITEMACC: name 'Cash' with
                    // CORPACC 'C1', DEPTACC '', EMPLACC 'E7' and ITEMACC NULL becomes
                    // 'Cash▁C1▁E7'. If LINKNAME itself is NULL the whole expression is NULL.
                    strSql.Append(",(LINKNAME+(case when (CORPACC='' or CORPACC is null) then '' else ('▁'+CORPACC) end)+(case when (DEPTACC='' or DEPTACC is null) then '' else ('▁'+DEPTACC) end)+(case when (EMPLACC='' or EMPLACC is null) then '' else ('▁'+EMPLACC) end)+(case when (ITEMACC='' or ITEMACC is null) then '' else ('▁'+ITEMACC) end)) as LINKNAME,DEPTACC,EMPLACC,CORPACC,ITEMACC");
                }
                else
                {
                    // Replacing the auxiliary codes with '' is what lets the outer GROUP BY
                    // collapse every combination of an account into one row, since the outer level
                    // groups on these blanked columns.
                    strSql.Append(",LINKNAME,'' as DEPTACC,'' as EMPLACC,'' as CORPACC,'' as ITEMACC");
                }       
                // These placeholders keep the column list, and so the column positions, in step
                // with the total half; union pairs columns by position, so adding or reordering a
                // column on one side only misaligns the result.
                strSql.Append(",0 as YEARDR");
                strSql.Append(",0 as YEARCR");
                strSql.Append(",0 as YEARBLC");
                strSql.Append(",0 as DR");
                strSql.Append(",0 as CR");
                strSql.Append(",0 as BLC");
                strSql.Append(",0 as LASTDR");
                strSql.Append(",0 as LASTCR");
                strSql.Append(",0 as LASTBLC");
                strSql.Append(",0 as AMTCPDR");
                strSql.Append(",0 as AMTCPCR");
                // Opening figure for this row's account and auxiliary combination, summed over all
                // enabled, undeleted ledger rows of the start period that also match strCbHSKM.
                // strCondition is not repeated inside the subquery, so it decides which
                // combinations appear, not which rows are added up. The equality tests on the
                // auxiliary columns never match NULL, so a row with a NULL auxiliary code adds
                // nothing.
                strSql.Append(",QTYYEARDR=isnull((select sum(QTYYEARDR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 " + strCbHSKM + ACCDATEbgn + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                strSql.Append(",QTYYEARCR=isnull((select sum(QTYYEARCR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 " + strCbHSKM + ACCDATEbgn + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                strSql.Append(",QTYYEARBLC=isnull((select sum(QTYYEARBLC) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 " + strCbHSKM + ACCDATEbgn + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                // Period movement uses range d, so every period from start to end, both included,
                // is added.
                strSql.Append(",QTYDR=isnull((select sum(QTYDR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 " + strCbHSKM + d + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                strSql.Append(",QTYCR=isnull((select sum(QTYCR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 " + strCbHSKM + d + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                strSql.Append(",QTYBLC=isnull((select sum(QTYBLC) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 " + strCbHSKM + d + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                // Year-to-date debit sums the period column QTYDR, not a LAST column, over range
                // s_Y; with a start period in March and an end in May this adds January through
                // May.
                strSql.Append(",QTYLASTDR=isnull((select sum(QTYDR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 " + strCbHSKM + s_Y + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                strSql.Append(",QTYLASTCR=isnull((select sum(QTYCR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 " + strCbHSKM + s_Y + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                // Unlike the year-to-date debit and credit, the year-to-date balance is read from
                // the LAST column of the end period's rows alone rather than summed across
                // periods.
                strSql.Append(",QTYLASTBLC=isnull((select sum(QTYLASTBLC) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 " + strCbHSKM + ACCDATEend + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                // The PF columns are the only figures summed directly from the grouped rows of a,
                // so for them strCondition does narrow what is added.
                strSql.Append(",isnull(sum(PFADR),0) as PFADR,isnull(sum(PFACR),0) as PFACR");
                strSql.Append(" from (");
                // Derived table a holds every enabled, undeleted ledger row passing strCbHSKM,
                // with the account code, name and debit/credit direction looked up from
                // cw_accitems_gl by LINKGID; a row whose LINKGID matches no account gets NULL for
                // all three. with(nolock) reads without taking shared locks, so rows from
                // uncommitted writes can be seen.
                strSql.Append("select *,LINKCODE=(select top 1 ACCID from [cw_accitems_gl] with(nolock) where gid=cw_genleg_accitems.LINKGID),LINKNAME=(select top 1 ACCNAME from [cw_accitems_gl] with(nolock) where gid=cw_genleg_accitems.LINKGID),DC=(select top 1 DC from [cw_accitems_gl] with(nolock) where gid=cw_genleg_accitems.LINKGID) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 " + strCbHSKM);
                // strCondition is ANDed in as raw SQL, so it may name any column of
                // cw_genleg_accitems.
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strSql.Append(" and " + strCondition);
                }
                strSql.Append(") as a");
                //账户2
                if (strCbHSKM.IndexOf("CORPACC") > -1)
                {
                    // Grouping by LINKGID as well as by code and name keeps two accounts that
                    // share a code and name apart at this level; the outer level then merges them,
                    // because it groups without LINKGID.
                    strSql.Append(" group by LINKGID,LINKCODE,LINKNAME,DEPTACC,EMPLACC,CORPACC,ITEMACC,DC");
                }
                else
                {
                    // Same columns as the other branch in another order; the groups formed are
                    // identical, only the listed order differs.
                    strSql.Append(" group by LINKGID,LINKCODE,LINKNAME,DC,DEPTACC,EMPLACC,CORPACC,ITEMACC");
                }   
                // where 1=1 gives the optional strCbJZF clause a place to start with " and "
                // whether or not it is present.
                strSql.Append(") as b where 1=1");
                
                // strCbJZF filters the already computed rows of b, so it can test figures such as
                // YEARDR or QTYBLC for one account combination; rows it drops vanish from the
                // detail rows, and the total half applies it again on its own groups.
                if (!string.IsNullOrEmpty(strCbJZF))
                {
                    strSql.Append(" and " + strCbJZF);
                }
                //账户3
                if (strCbHSKM.IndexOf("CORPACC") > -1)
                {
                    // Groups b's rows a second time: with auxiliary breakout each combination
                    // stays its own row; without it, every combination of an account shares the
                    // blanked codes and merges into one.
                    strSql.Append(" group by LINKCODE,LINKNAME,DEPTACC,EMPLACC,CORPACC,ITEMACC,DC");
                }
                else
                {
                    // Here DEPTACC and the other auxiliary names refer to b's '' columns, so this
                    // grouping is by account code, name and direction only.
                    strSql.Append(" group by LINKCODE,LINKNAME,DC,DEPTACC,EMPLACC,CORPACC,ITEMACC");
                }
                #endregion
                // union, unlike union all, drops identical rows, but every row carries a new
                // newid() GID, so no row is ever removed.
                strSql.Append(") union (");
                #region 合计行
                // Total row: this select aggregates without GROUP BY, so it always returns exactly
                // one row, and when no ledger row qualifies that row holds zeros.
                strSql.Append("SELECT NEWID() as GID,'合计：' as LINKCODE,'' as DC,'' as LINKNAME,'' as DEPTACC,'' as EMPLACC,'' as CORPACC,'' as ITEMACC");
                // In combined mode the unprefixed amounts of the total are 0, matching the detail
                // half.
                strSql.Append(",0 as YEARDR,0 as YEARCR,0 as YEARBLC,0 as DR,0 as CR,0 as BLC,0 as LASTDR,0 as LASTCR,0 as LASTBLC,0 as AMTCPDR,0 as AMTCPCR");

                // Sums the per-group figures of c; these groups are by LINKGID and auxiliary
                // codes, independent of whether the detail half broke auxiliary accounts out.
                strSql.Append(",isnull(sum(QTYYEARDR),0) as QTYYEARDR");
                strSql.Append(",isnull(sum(QTYYEARCR),0) as QTYYEARCR");
                strSql.Append(",isnull(sum(QTYYEARBLC),0) as QTYYEARBLC");
                strSql.Append(",isnull(sum(QTYDR),0) as QTYDR");
                strSql.Append(",isnull(sum(QTYCR),0) as QTYCR");
                strSql.Append(",isnull(sum(QTYBLC),0) as QTYBLC");
                strSql.Append(",isnull(sum(QTYLASTDR),0) as QTYLASTDR");
                strSql.Append(",isnull(sum(QTYLASTCR),0) as QTYLASTCR");
                strSql.Append(",isnull(sum(QTYLASTBLC),0) as QTYLASTBLC");
                strSql.Append(",isnull(sum(PFADR),0) as PFADR");
                strSql.Append(",isnull(sum(PFACR),0) as PFACR");
                // The total closing columns add each group's own closing figure, so debit-side and
                // credit-side balances are totalled in separate columns rather than netted against
                // each other.
                strSql.Append(",isnull(sum(QTYCPDR),0) as QTYCPDR");
                strSql.Append(",isnull(sum(QTYCPCR),0) as QTYCPCR");

                strSql.Append(" from (");

                strSql.Append("SELECT *");
                // Per-group closing figure computed before summing, with the same rule as the
                // detail half; plain additions suffice here because the subqueries in b already
                // turned missing values into 0.
                strSql.Append(",QTYCPDR=isnull((case when DC='借' then (QTYYEARDR+QTYDR)-(QTYYEARCR+QTYCR) else 0 end),0)");
                strSql.Append(",QTYCPCR=isnull((case when DC='贷' then (QTYYEARCR+QTYCR)-(QTYYEARDR+QTYDR) else 0 end),0)");
                strSql.Append(" from (");

                // Inner level of the total half: one row per LINKGID and auxiliary combination.
                // Its subqueries and its WHERE do not include strCbHSKM, so the total covers every
                // enabled, undeleted ledger row of the qualifying accounts rather than only the
                // rows the detail half selected. ACCDATEbgn is appended right after "ISENABLE=1",
                // so its leading space is needed here.
                strSql.Append("SELECT");
                //账户
                //===2015-07-21 修改 变成所有核算科目 会计科目树的左联 去总账中把条件筛选去掉==========
                strSql.Append(" QTYYEARDR=isnull((select sum(QTYYEARDR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1" + ACCDATEbgn + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                strSql.Append(",QTYYEARCR=isnull((select sum(QTYYEARCR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1" + ACCDATEbgn + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                strSql.Append(",QTYYEARBLC=isnull((select sum(QTYYEARBLC) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1" + ACCDATEbgn + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                // Same start-to-end range d as in the detail half.
                strSql.Append(",QTYDR=isnull((select sum(QTYDR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1" + d + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                strSql.Append(",QTYCR=isnull((select sum(QTYCR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1" + d + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                strSql.Append(",QTYBLC=isnull((select sum(QTYBLC) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1" + d + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                // Year-to-date movement again sums QTYDR and QTYCR over s_Y, matching the detail
                // half.
                strSql.Append(",QTYLASTDR=isnull((select sum(QTYDR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1" + s_Y + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                strSql.Append(",QTYLASTCR=isnull((select sum(QTYCR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1" + s_Y + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                strSql.Append(",QTYLASTBLC=isnull((select sum(QTYLASTBLC) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1" + ACCDATEend + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                strSql.Append(",isnull(sum(PFADR),0) as PFADR,isnull(sum(PFACR),0) as PFACR");
                // DC is looked up per LINKGID straight from cw_accitems_gl, since this level has
                // no derived table carrying the lookup.
                strSql.Append(",DC=(select top 1 DC from [cw_accitems_gl] with(nolock) where gid=a.LINKGID)");
                strSql.Append(" from cw_genleg_accitems as a");
                // Beyond the enabled and undeleted filter, the next clause keeps only accounts
                // listed in cw_accitems_gl with DETAILED=1 for the year given by the first four
                // characters of s_y.
                strSql.Append(" where ISDELETE=0 and ISENABLE=1");

                //===2015-07-21 修改 变成所有核算科目 会计科目树的左联==========
                strSql.Append(" and LINKGID in (select GID from [cw_accitems_gl] with(nolock) where [YEAR]=SUBSTRING('" + s_y + "',1,4) and DETAILED=1)");
                // strCondition narrows the rows that form groups, as in the detail half, but is
                // not repeated in the subqueries.
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strSql.Append(" and " + strCondition);
                }
                // Groups by LINKGID and auxiliary codes only; the total never uses the '▁' names
                // or the blanked codes, so it comes out the same whether or not auxiliary accounts
                // are broken out.
                strSql.Append(" group by LINKGID,DEPTACC,EMPLACC,CORPACC,ITEMACC");
                // strCbJZF is applied here as well, to the per-group rows, so it must name only
                // columns both b levels produce, such as QTYDR or PFADR; in this combined mode
                // YEARDR and the other unprefixed amounts do not exist at this level.
                strSql.Append(") as b where 1=1");
                if (!string.IsNullOrEmpty(strCbJZF))
                {
                    strSql.Append(" and " + strCbJZF);
                }
                strSql.Append(") as c");
                #endregion
                // Closes the total half; the returned text starts with "(" and ends with ")", so
                // callers can append ORDER BY or wrap it as a derived table.
                strSql.Append(")");
            }
            else//---------------- 非综合
            {
                // Exact "RMB" after trimming selects this branch; any other non-combined value
                // falls to the specific-currency branch below.
                if (strCURRENCY.Trim() == "RMB")
                {
                    strSql.Append("(");
                    #region  按 科目(+科目账套)+期间(+辅助核算) 统计   //RMB有外币，且辅助全为空时
                    // Same three-level shape as the combined mode, but every subquery and the row
                    // source also require CURRENCY to equal strCURRENCY, and the unprefixed
                    // amounts carry real values instead of 0.
                    strSql.Append("SELECT newid() as GID,LINKCODE,DC,LINKNAME,DEPTACC,EMPLACC,CORPACC,ITEMACC");
                    strSql.Append(",isnull(sum(YEARDR),0) as YEARDR,isnull(sum(YEARCR),0) as YEARCR,isnull(sum(YEARBLC),0) as YEARBLC,isnull(sum(DR),0) as DR,isnull(sum(CR),0) as CR,isnull(sum(BLC),0) as BLC,isnull(sum(LASTDR),0) as LASTDR,isnull(sum(LASTCR),0) as LASTCR,isnull(sum(LASTBLC),0) as LASTBLC,isnull(sum(QTYYEARDR),0) as QTYYEARDR,isnull(sum(QTYYEARCR),0) as QTYYEARCR,isnull(sum(QTYYEARBLC),0) as QTYYEARBLC,isnull(sum(QTYDR),0) as QTYDR,isnull(sum(QTYCR),0) as QTYCR,isnull(sum(QTYBLC),0) as QTYBLC,isnull(sum(QTYLASTDR),0) as QTYLASTDR,isnull(sum(QTYLASTCR),0) as QTYLASTCR,isnull(sum(QTYLASTBLC),0) as QTYLASTBLC,isnull(sum(PFADR),0) as PFADR,isnull(sum(PFACR),0) as PFACR");
                    // Amount closing balance with the same rule as the QTY one: a debit account
                    // with YEARDR 500, DR 200, YEARCR 100 and CR 50 gets (500+200)-(100+50) = 550
                    // in AMTCPDR and 0 in AMTCPCR.
                    strSql.Append(",AMTCPDR=isnull((case when DC='借' then (isnull(sum(YEARDR),0)+isnull(sum(DR),0))-(isnull(sum(YEARCR),0)+isnull(sum(CR),0)) else 0 end),0)");
                    strSql.Append(",AMTCPCR=isnull((case when DC='贷' then (isnull(sum(YEARCR),0)+isnull(sum(CR),0))-(isnull(sum(YEARDR),0)+isnull(sum(DR),0)) else 0 end),0)");
                    // The QTY closing columns follow the same rule on the QTY figures, so one row
                    // carries both balances side by side.
                    strSql.Append(",QTYCPDR=isnull((case when DC='借' then (isnull(sum(QTYYEARDR),0)+isnull(sum(QTYDR),0))-(isnull(sum(QTYYEARCR),0)+isnull(sum(QTYCR),0)) else 0 end),0)");
                    strSql.Append(",QTYCPCR=isnull((case when DC='贷' then (isnull(sum(QTYYEARCR),0)+isnull(sum(QTYCR),0))-(isnull(sum(QTYYEARDR),0)+isnull(sum(QTYDR),0)) else 0 end),0)");
                    strSql.Append(" from (");

                    strSql.Append("SELECT newid() as GID,LINKCODE,DC");
                    //账户1
                    if (strCbHSKM.IndexOf("CORPACC") > -1)
                    {
                        // Same '▁'-joined display name as in the combined mode; detail rows of the
                        // two modes differ only in which figures are filled.
                        strSql.Append(",(LINKNAME+(case when (CORPACC='' or CORPACC is null) then '' else ('▁'+CORPACC) end)+(case when (DEPTACC='' or DEPTACC is null) then '' else ('▁'+DEPTACC) end)+(case when (EMPLACC='' or EMPLACC is null) then '' else ('▁'+EMPLACC) end)+(case when (ITEMACC='' or ITEMACC is null) then '' else ('▁'+ITEMACC) end)) as LINKNAME,DEPTACC,EMPLACC,CORPACC,ITEMACC");
                    }
                    else
                    {
                        strSql.Append(",LINKNAME,'' as DEPTACC,'' as EMPLACC,'' as CORPACC,'' as ITEMACC");
                    }   
               
                    //账户
                    //经核实：旧数据不适合新数据的应用场景；从数据精确度考虑，原RMB中取错了外币字段（原RMB中外币从QTY字段取，本意是此处应为AMT）
                    //所以下面判断为RMB者，取AMT(表中RMB应都存储在AMT字段及折合本位币字段)
                    
                    strSql.Append(",YEARDR=isnull((select sum(AMTYEARDR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + strCbHSKM + ACCDATEbgn + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    // Each subquery inserts the escaped currency literal between ISENABLE and
                    // strCbHSKM; the literal's closing quote is followed directly by strCbHSKM, so
                    // that fragment must bring its own leading space.
                    strSql.Append(",YEARCR=isnull((select sum(AMTYEARCR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + strCbHSKM + ACCDATEbgn + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    strSql.Append(",YEARBLC=isnull((select sum(AMTYEARBLC) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + strCbHSKM + ACCDATEbgn + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    //======发生数=============
                    strSql.Append(",DR=isnull((select sum(AMTDR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + strCbHSKM + d + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    // Period movement over range d, read from the AMT ledger columns for the
                    // chosen currency.
                    strSql.Append(",CR=isnull((select sum(AMTCR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + strCbHSKM + d + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    strSql.Append(",BLC=isnull((select sum(AMTBLC) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + strCbHSKM + d + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    //=======本期累计=============
                    strSql.Append(",LASTDR=isnull((select sum(AMTDR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + strCbHSKM + s_Y + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    // Year-to-date debit and credit sum the period columns AMTDR and AMTCR over
                    // s_Y, the same way the QTY figures do.
                    strSql.Append(",LASTCR=isnull((select sum(AMTCR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + strCbHSKM + s_Y + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    //======期末余额=============
                    strSql.Append(",LASTBLC=isnull((select sum(AMTLASTBLC) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + strCbHSKM + ACCDATEend + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    //======期初数量=============
                    strSql.Append(",QTYYEARDR=isnull((select sum(QTYYEARDR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + strCbHSKM + ACCDATEbgn + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    strSql.Append(",QTYYEARCR=isnull((select sum(QTYYEARCR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + strCbHSKM + ACCDATEbgn + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    strSql.Append(",QTYYEARBLC=isnull((select sum(QTYYEARBLC) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + strCbHSKM + ACCDATEbgn + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    //======发生数=============
                    strSql.Append(",QTYDR=isnull((select sum(QTYDR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + strCbHSKM + d + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    strSql.Append(",QTYCR=isnull((select sum(QTYCR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + strCbHSKM + d + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    strSql.Append(",QTYBLC=isnull((select sum(QTYBLC) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + strCbHSKM + d + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    //=======本期累计=============
                    strSql.Append(",QTYLASTDR=isnull((select sum(QTYDR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + strCbHSKM + s_Y + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    strSql.Append(",QTYLASTCR=isnull((select sum(QTYCR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + strCbHSKM + s_Y + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    //======期末余额=============
                    strSql.Append(",QTYLASTBLC=isnull((select sum(QTYLASTBLC) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + strCbHSKM + ACCDATEend + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    // The PF columns again come from the grouped rows of a, which here are limited
                    // to the chosen currency.
                    strSql.Append(",isnull(sum(PFADR),0) as PFADR,isnull(sum(PFACR),0) as PFACR ");
                    strSql.Append(" from (");
                    // Row source a as in the combined mode, but restricted to ledger rows in the
                    // chosen currency before grouping, so an account with no rows in that currency
                    // produces no detail row.
                    strSql.Append("select *,LINKCODE=(select top 1 ACCID from [cw_accitems_gl] with(nolock) where gid=cw_genleg_accitems.LINKGID),LINKNAME=(select top 1 ACCNAME from [cw_accitems_gl] with(nolock) where gid=cw_genleg_accitems.LINKGID),DC=(select top 1 DC from [cw_accitems_gl] with(nolock) where gid=cw_genleg_accitems.LINKGID) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + strCbHSKM);
                    if (!string.IsNullOrEmpty(strCondition))
                    {
                        strSql.Append(" and " + strCondition);
                    }
                    strSql.Append(") as a");
                    //账户2
                    if (strCbHSKM.IndexOf("CORPACC") > -1)
                    {
                        strSql.Append(" group by LINKGID,LINKCODE,LINKNAME,DEPTACC,EMPLACC,CORPACC,ITEMACC,DC");
                    }
                    else
                    {
                        strSql.Append(" group by LINKGID,LINKCODE,LINKNAME,DC,DEPTACC,EMPLACC,CORPACC,ITEMACC");
                    } 
                    
                    strSql.Append(") as b where 1=1");
                    // strCbJZF here may test any of b's columns, including the AMT-based YEARDR or
                    // DR, since this branch computes them at every level.
                    if (!string.IsNullOrEmpty(strCbJZF))
                    {
                        strSql.Append(" and " + strCbJZF);
                    }
                    //账户3
                    if (strCbHSKM.IndexOf("CORPACC") > -1)
                    {
                        strSql.Append(" group by LINKCODE,LINKNAME,DEPTACC,EMPLACC,CORPACC,ITEMACC,DC");
                    }
                    else
                    {
                        strSql.Append(" group by LINKCODE,LINKNAME,DC,DEPTACC,EMPLACC,CORPACC,ITEMACC");
                    }                    
                    #endregion
                    // The detail half ends before the union; its column order must stay identical
                    // to the total select below.
                    strSql.Append(") union (");
                    #region 合计行
                    // Total row for RMB: one aggregate row over per-group figures, with both the
                    // amounts and the QTY values summed.
                    strSql.Append("SELECT NEWID() as GID,'合计：' as LINKCODE,'' as DC,'' as LINKNAME,'' as DEPTACC,'' as EMPLACC,'' as CORPACC,'' as ITEMACC");
                    strSql.Append(",isnull(sum(YEARDR),0) as YEARDR");
                    strSql.Append(",isnull(sum(YEARCR),0) as YEARCR");
                    strSql.Append(",isnull(sum(YEARBLC),0) as YEARBLC");
                    strSql.Append(",isnull(sum(DR),0) as DR");
                    strSql.Append(",isnull(sum(CR),0) as CR");
                    strSql.Append(",isnull(sum(BLC),0) as BLC");
                    strSql.Append(",isnull(sum(LASTDR),0) as LASTDR");
                    strSql.Append(",isnull(sum(LASTCR),0) as LASTCR");
                    strSql.Append(",isnull(sum(LASTBLC),0) as LASTBLC");

                    strSql.Append(",isnull(sum(QTYYEARDR),0) as QTYYEARDR");
                    strSql.Append(",isnull(sum(QTYYEARCR),0) as QTYYEARCR");
                    strSql.Append(",isnull(sum(QTYYEARBLC),0) as QTYYEARBLC");
                    strSql.Append(",isnull(sum(QTYDR),0) as QTYDR");
                    strSql.Append(",isnull(sum(QTYCR),0) as QTYCR");
                    strSql.Append(",isnull(sum(QTYBLC),0) as QTYBLC");
                    strSql.Append(",isnull(sum(QTYLASTDR),0) as QTYLASTDR");
                    strSql.Append(",isnull(sum(QTYLASTCR),0) as QTYLASTCR");
                    strSql.Append(",isnull(sum(QTYLASTBLC),0) as QTYLASTBLC");
                    strSql.Append(",isnull(sum(PFADR),0) as PFADR");
                    strSql.Append(",isnull(sum(PFACR),0) as PFACR");
                    
                    // Sums of the per-group closing figures of c: AMTCPDR totals the debit-side
                    // balances and AMTCPCR the credit-side ones, each as computed for its own
                    // group.
                    strSql.Append(",isnull(sum(AMTCPDR),0) as AMTCPDR");
                    strSql.Append(",isnull(sum(AMTCPCR),0) as AMTCPCR");
                    strSql.Append(",isnull(sum(QTYCPDR),0) as QTYCPDR");
                    strSql.Append(",isnull(sum(QTYCPCR),0) as QTYCPCR");

                    strSql.Append(" from (");
                    
                    strSql.Append("SELECT *");
                    // Per-group closing amounts are computed from the subquery results, which are
                    // already zero where nothing matched, before the total adds them up.
                    strSql.Append(",AMTCPDR=isnull((case when DC='借' then (YEARDR+DR)-(YEARCR+CR) else 0 end),0)");
                    // A credit account with YEARCR 300, CR 120, YEARDR 0 and DR 20 gets
                    // (300+120)-(0+20) = 400 here and 0 in AMTCPDR.
                    strSql.Append(",AMTCPCR=isnull((case when DC='贷' then (YEARCR+CR)-(YEARDR+DR) else 0 end),0)");
                    strSql.Append(",QTYCPDR=isnull((case when DC='借' then (QTYYEARDR+QTYDR)-(QTYYEARCR+QTYCR) else 0 end),0)");
                    strSql.Append(",QTYCPCR=isnull((case when DC='贷' then (QTYYEARCR+QTYCR)-(QTYYEARDR+QTYDR) else 0 end),0)");
                    strSql.Append(" from (");                    
                    

                    // Inner level of the RMB total: like the combined total it leaves strCbHSKM
                    // out of every subquery and of the WHERE, but it keeps the currency filter.
                    strSql.Append("SELECT");
                    //账户
                    //===2015-07-21 修改 变成所有核算科目 会计科目树的左联 去总账中把条件筛选去掉==========
                    //经核实：旧数据不适合新数据的应用场景；从数据精确度考虑，原RMB中取错了外币字段（原RMB中外币从QTY字段取，本意是此处应为AMT）
                    //所以下面判断为RMB者，取AMT(表中RMB应都存储在AMT字段及折合本位币字段)

                    strSql.Append(" YEARDR=isnull((select sum(AMTYEARDR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + ACCDATEbgn + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    strSql.Append(",YEARCR=isnull((select sum(AMTYEARCR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + ACCDATEbgn + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    strSql.Append(",YEARBLC=isnull((select sum(AMTYEARBLC) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + ACCDATEbgn + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    //======发生数=============
                    strSql.Append(",DR=isnull((select sum(AMTDR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + d + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    strSql.Append(",CR=isnull((select sum(AMTCR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + d + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    strSql.Append(",BLC=isnull((select sum(AMTBLC) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + d + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    //=======本期累计=============
                    strSql.Append(",LASTDR=isnull((select sum(AMTDR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + s_Y + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    strSql.Append(",LASTCR=isnull((select sum(AMTCR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + s_Y + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    //======期末余额=============
                    strSql.Append(",LASTBLC=isnull((select sum(AMTLASTBLC) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + ACCDATEend + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    //======期初数量=============
                    strSql.Append(",QTYYEARDR=isnull((select sum(QTYYEARDR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + ACCDATEbgn + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    strSql.Append(",QTYYEARCR=isnull((select sum(QTYYEARCR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + ACCDATEbgn + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    strSql.Append(",QTYYEARBLC=isnull((select sum(QTYYEARBLC) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + ACCDATEbgn + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    //======发生数=============
                    strSql.Append(",QTYDR=isnull((select sum(QTYDR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + d + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    strSql.Append(",QTYCR=isnull((select sum(QTYCR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + d + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    strSql.Append(",QTYBLC=isnull((select sum(QTYBLC) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + d + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    //=======本期累计=============
                    strSql.Append(",QTYLASTDR=isnull((select sum(QTYDR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + s_Y + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    strSql.Append(",QTYLASTCR=isnull((select sum(QTYCR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + s_Y + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    //======期末余额=============
                    strSql.Append(",QTYLASTBLC=isnull((select sum(QTYLASTBLC) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + ACCDATEend + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    strSql.Append(",isnull(sum(PFADR),0) as PFADR,isnull(sum(PFACR),0) as PFACR");
                    strSql.Append(",DC=(select top 1 DC from [cw_accitems_gl] with(nolock) where gid=a.LINKGID)");
                    strSql.Append(" from cw_genleg_accitems as a");
                    // Only ledger rows in the chosen currency form groups here, matching the
                    // currency filter inside each subquery.
                    strSql.Append(" where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'");

                    //===2015-07-21 修改 变成所有核算科目 会计科目树的左联==========
                    strSql.Append(" and LINKGID in (select GID from [cw_accitems_gl] with(nolock) where [YEAR]=SUBSTRING('" + s_y + "',1,4) and DETAILED=1)");
                    // strCondition narrows which groups exist but, as elsewhere, not the sums the
                    // subqueries return.
                    if (!string.IsNullOrEmpty(strCondition))
                    {
                        strSql.Append(" and " + strCondition);
                    }
                    // One group per account and auxiliary combination, with no account code or
                    // name, so accounts sharing a code stay separate in the total.
                    strSql.Append(" group by LINKGID,DEPTACC,EMPLACC,CORPACC,ITEMACC");
                    strSql.Append(") as b where 1=1");
                    // Both b levels in this branch produce the unprefixed amount columns, so a
                    // strCbJZF clause on YEARDR or DR works in both halves here.
                    if (!string.IsNullOrEmpty(strCbJZF))
                    {
                        strSql.Append(" and " + strCbJZF);
                    }
                    strSql.Append(") as c");
                    #endregion
                    strSql.Append(")");
                }
                else//----具体币种
                {
                    // Any other currency text, after trimming, is treated as a currency code and
                    // compared with CURRENCY exactly; the amounts come from the FCY ledger
                    // columns, while the QTY columns still hold the converted figures.
                    strSql.Append("(");
                    #region  按 科目(+科目账套)+期间(+辅助核算) 统计   //具体外币时
                    strSql.Append("SELECT newid() as GID,LINKCODE,DC,LINKNAME,DEPTACC,EMPLACC,CORPACC,ITEMACC");
                    strSql.Append(",isnull(sum(YEARDR),0) as YEARDR,isnull(sum(YEARCR),0) as YEARCR,isnull(sum(YEARBLC),0) as YEARBLC,isnull(sum(DR),0) as DR,isnull(sum(CR),0) as CR,isnull(sum(BLC),0) as BLC,isnull(sum(LASTDR),0) as LASTDR,isnull(sum(LASTCR),0) as LASTCR,isnull(sum(LASTBLC),0) as LASTBLC,isnull(sum(QTYYEARDR),0) as QTYYEARDR,isnull(sum(QTYYEARCR),0) as QTYYEARCR,isnull(sum(QTYYEARBLC),0) as QTYYEARBLC,isnull(sum(QTYDR),0) as QTYDR,isnull(sum(QTYCR),0) as QTYCR,isnull(sum(QTYBLC),0) as QTYBLC,isnull(sum(QTYLASTDR),0) as QTYLASTDR,isnull(sum(QTYLASTCR),0) as QTYLASTCR,isnull(sum(QTYLASTBLC),0) as QTYLASTBLC,isnull(sum(PFADR),0) as PFADR,isnull(sum(PFACR),0) as PFACR");
                    // The AMT closing columns here are in the chosen foreign currency, because
                    // YEARDR, DR and the others come from FCY columns.
                    strSql.Append(",AMTCPDR=isnull((case when DC='借' then (isnull(sum(YEARDR),0)+isnull(sum(DR),0))-(isnull(sum(YEARCR),0)+isnull(sum(CR),0)) else 0 end),0)");
                    strSql.Append(",AMTCPCR=isnull((case when DC='贷' then (isnull(sum(YEARCR),0)+isnull(sum(CR),0))-(isnull(sum(YEARDR),0)+isnull(sum(DR),0)) else 0 end),0)");
                    strSql.Append(",QTYCPDR=isnull((case when DC='借' then (isnull(sum(QTYYEARDR),0)+isnull(sum(QTYDR),0))-(isnull(sum(QTYYEARCR),0)+isnull(sum(QTYCR),0)) else 0 end),0)");
                    strSql.Append(",QTYCPCR=isnull((case when DC='贷' then (isnull(sum(QTYYEARCR),0)+isnull(sum(QTYCR),0))-(isnull(sum(QTYYEARDR),0)+isnull(sum(QTYDR),0)) else 0 end),0)");
                    strSql.Append(" from (");

                    strSql.Append("SELECT newid() as GID,LINKCODE,DC");
                    //账户1
                    if (strCbHSKM.IndexOf("CORPACC") > -1)
                    {
                        strSql.Append(",(LINKNAME+(case when (CORPACC='' or CORPACC is null) then '' else ('▁'+CORPACC) end)+(case when (DEPTACC='' or DEPTACC is null) then '' else ('▁'+DEPTACC) end)+(case when (EMPLACC='' or EMPLACC is null) then '' else ('▁'+EMPLACC) end)+(case when (ITEMACC='' or ITEMACC is null) then '' else ('▁'+ITEMACC) end)) as LINKNAME,DEPTACC,EMPLACC,CORPACC,ITEMACC");
                      
                    }
                    else
                    {
                        strSql.Append(",LINKNAME,'' as DEPTACC,'' as EMPLACC,'' as CORPACC,'' as ITEMACC");
                    }              
                    //账户
                    strSql.Append(",YEARDR=isnull((select sum(FCYYEARDR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + strCbHSKM + ACCDATEbgn + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    // Opening figures come from the FCY columns of the start period, limited to
                    // the chosen currency and strCbHSKM.
                    strSql.Append(",YEARCR=isnull((select sum(FCYYEARCR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + strCbHSKM + ACCDATEbgn + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    strSql.Append(",YEARBLC=isnull((select sum(FCYYEARBLC) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + strCbHSKM + ACCDATEbgn + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    //======发生数=============
                    strSql.Append(",DR=isnull((select sum(FCYDR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + strCbHSKM + d + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    // Period movement over range d from FCYDR, FCYCR and FCYBLC.
                    strSql.Append(",CR=isnull((select sum(FCYCR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + strCbHSKM + d + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    strSql.Append(",BLC=isnull((select sum(FCYBLC) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + strCbHSKM + d + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    //=======本期累计=============
                    strSql.Append(",LASTDR=isnull((select sum(FCYDR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + strCbHSKM + s_Y + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    // Year-to-date foreign-currency debit and credit sum the period columns over
                    // s_Y.
                    strSql.Append(",LASTCR=isnull((select sum(FCYCR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + strCbHSKM + s_Y + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    //======期末余额=============
                    strSql.Append(",LASTBLC=isnull((select sum(FCYLASTBLC) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + strCbHSKM + ACCDATEend + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    //======期初数量=============
                    strSql.Append(",QTYYEARDR=isnull((select sum(QTYYEARDR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + strCbHSKM + ACCDATEbgn + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    // The QTY figures are still filtered by this currency, so they are only this
                    // currency's share of the converted amounts, unlike the combined mode, which
                    // adds all currencies together.
                    strSql.Append(",QTYYEARCR=isnull((select sum(QTYYEARCR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + strCbHSKM + ACCDATEbgn + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    strSql.Append(",QTYYEARBLC=isnull((select sum(QTYYEARBLC) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + strCbHSKM + ACCDATEbgn + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    //======发生数=============
                    strSql.Append(",QTYDR=isnull((select sum(QTYDR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + strCbHSKM + d + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    strSql.Append(",QTYCR=isnull((select sum(QTYCR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + strCbHSKM + d + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    strSql.Append(",QTYBLC=isnull((select sum(QTYBLC) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + strCbHSKM + d + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    //=======本期累计=============
                    strSql.Append(",QTYLASTDR=isnull((select sum(QTYDR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + strCbHSKM + s_Y + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    strSql.Append(",QTYLASTCR=isnull((select sum(QTYCR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + strCbHSKM + s_Y + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    //======期末余额=============
                    strSql.Append(",QTYLASTBLC=isnull((select sum(QTYLASTBLC) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + strCbHSKM + ACCDATEend + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    strSql.Append(",isnull(sum(PFADR),0) as PFADR,isnull(sum(PFACR),0) as PFACR ");
                    strSql.Append(" from (");
                    // Row source a restricted to the chosen currency; accounts with no rows in it
                    // produce no detail row.
                    strSql.Append("select *,LINKCODE=(select top 1 ACCID from [cw_accitems_gl] with(nolock) where gid=cw_genleg_accitems.LINKGID),LINKNAME=(select top 1 ACCNAME from [cw_accitems_gl] with(nolock) where gid=cw_genleg_accitems.LINKGID),DC=(select top 1 DC from [cw_accitems_gl] with(nolock) where gid=cw_genleg_accitems.LINKGID) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + strCbHSKM);
                    if (!string.IsNullOrEmpty(strCondition))
                    {
                        strSql.Append(" and " + strCondition);
                    }
                    strSql.Append(") as a");
                    //账户2
                    if (strCbHSKM.IndexOf("CORPACC") > -1)
                    {
                        strSql.Append(" group by LINKGID,LINKCODE,LINKNAME,DEPTACC,EMPLACC,CORPACC,ITEMACC,DC");
                    }
                    else
                    {
                        strSql.Append(" group by LINKGID,LINKCODE,LINKNAME,DC,DEPTACC,EMPLACC,CORPACC,ITEMACC");
                    } 
                    strSql.Append(") as b where 1=1");
                    // strCbJZF filters on the FCY-based figures of b in this branch, since YEARDR
                    // and the rest hold foreign-currency values here.
                    if (!string.IsNullOrEmpty(strCbJZF))
                    {
                        strSql.Append(" and " + strCbJZF);
                    }
                    //账户3
                    if (strCbHSKM.IndexOf("CORPACC") > -1)
                    {
                        strSql.Append(" group by LINKCODE,LINKNAME,DEPTACC,EMPLACC,CORPACC,ITEMACC,DC");
                    }
                    else
                    {
                        strSql.Append(" group by LINKCODE,LINKNAME,DC,DEPTACC,EMPLACC,CORPACC,ITEMACC");
                    }                    
                    #endregion
                    // As in the other modes, the two halves must keep identical column order for
                    // the union.
                    strSql.Append(") union (");
                    #region 合计行
                    // Total row for a specific currency: a single aggregate row whose amount
                    // columns add foreign-currency figures and whose QTY columns add converted
                    // figures.
                    strSql.Append("SELECT NEWID() as GID,'合计：' as LINKCODE,'' as DC,'' as LINKNAME,'' as DEPTACC,'' as EMPLACC,'' as CORPACC,'' as ITEMACC");
                    strSql.Append(",isnull(sum(YEARDR),0) as YEARDR");
                    strSql.Append(",isnull(sum(YEARCR),0) as YEARCR");
                    strSql.Append(",isnull(sum(YEARBLC),0) as YEARBLC");
                    strSql.Append(",isnull(sum(DR),0) as DR");
                    strSql.Append(",isnull(sum(CR),0) as CR");
                    strSql.Append(",isnull(sum(BLC),0) as BLC");
                    strSql.Append(",isnull(sum(LASTDR),0) as LASTDR");
                    strSql.Append(",isnull(sum(LASTCR),0) as LASTCR");
                    strSql.Append(",isnull(sum(LASTBLC),0) as LASTBLC");
                    strSql.Append(",isnull(sum(QTYYEARDR),0) as QTYYEARDR");
                    strSql.Append(",isnull(sum(QTYYEARCR),0) as QTYYEARCR");
                    strSql.Append(",isnull(sum(QTYYEARBLC),0) as QTYYEARBLC");
                    strSql.Append(",isnull(sum(QTYDR),0) as QTYDR");
                    strSql.Append(",isnull(sum(QTYCR),0) as QTYCR");
                    strSql.Append(",isnull(sum(QTYBLC),0) as QTYBLC");
                    strSql.Append(",isnull(sum(QTYLASTDR),0) as QTYLASTDR");
                    strSql.Append(",isnull(sum(QTYLASTCR),0) as QTYLASTCR");
                    strSql.Append(",isnull(sum(QTYLASTBLC),0) as QTYLASTBLC");
                    strSql.Append(",isnull(sum(PFADR),0) as PFADR");
                    strSql.Append(",isnull(sum(PFACR),0) as PFACR");
                    // Sums of per-group closing figures, debit and credit sides totalled
                    // separately.
                    strSql.Append(",isnull(sum(AMTCPDR),0) as AMTCPDR");
                    strSql.Append(",isnull(sum(AMTCPCR),0) as AMTCPCR");
                    strSql.Append(",isnull(sum(QTYCPDR),0) as QTYCPDR");
                    strSql.Append(",isnull(sum(QTYCPCR),0) as QTYCPCR");

                    strSql.Append(" from (");
                    strSql.Append("SELECT *");
                    // Per-group closing figures from FCY-based opening and movement, using the
                    // same direction rule as the other modes.
                    strSql.Append(",AMTCPDR=isnull((case when DC='借' then (YEARDR+DR)-(YEARCR+CR) else 0 end),0)");
                    strSql.Append(",AMTCPCR=isnull((case when DC='贷' then (YEARCR+CR)-(YEARDR+DR) else 0 end),0)");
                    strSql.Append(",QTYCPDR=isnull((case when DC='借' then (QTYYEARDR+QTYDR)-(QTYYEARCR+QTYCR) else 0 end),0)");
                    strSql.Append(",QTYCPCR=isnull((case when DC='贷' then (QTYYEARCR+QTYCR)-(QTYYEARDR+QTYDR) else 0 end),0)");
                    strSql.Append(" from (");
                    

                    // Inner level of the foreign-currency total, mirroring the RMB one with FCY
                    // columns in place of AMT columns and without strCbHSKM.
                    strSql.Append("SELECT");
                    //账户
                    //===2015-07-21 修改 变成所有核算科目 会计科目树的左联 去总账中把条件筛选去掉==========
                    strSql.Append(" YEARDR=isnull((select sum(FCYYEARDR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + ACCDATEbgn + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    // Opening credit from the start period's rows in this currency.
                    strSql.Append(",YEARCR=isnull((select sum(FCYYEARCR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + ACCDATEbgn + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    strSql.Append(",YEARBLC=isnull((select sum(FCYYEARBLC) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + ACCDATEbgn + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    //======发生数=============
                    strSql.Append(",DR=isnull((select sum(FCYDR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + d + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    // Period credit over range d.
                    strSql.Append(",CR=isnull((select sum(FCYCR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + d + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    strSql.Append(",BLC=isnull((select sum(FCYBLC) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + d + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    //=======本期累计=============
                    strSql.Append(",LASTDR=isnull((select sum(FCYDR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + s_Y + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    // Year-to-date credit over s_Y.
                    strSql.Append(",LASTCR=isnull((select sum(FCYCR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + s_Y + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    //======期末余额=============
                    strSql.Append(",LASTBLC=isnull((select sum(FCYLASTBLC) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + ACCDATEend + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    //======期初数量=============
                    strSql.Append(",QTYYEARDR=isnull((select sum(QTYYEARDR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + ACCDATEbgn + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    // Converted opening credit for this currency only.
                    strSql.Append(",QTYYEARCR=isnull((select sum(QTYYEARCR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + ACCDATEbgn + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    strSql.Append(",QTYYEARBLC=isnull((select sum(QTYYEARBLC) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + ACCDATEbgn + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    //======发生数=============
                    strSql.Append(",QTYDR=isnull((select sum(QTYDR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + d + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    strSql.Append(",QTYCR=isnull((select sum(QTYCR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + d + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    strSql.Append(",QTYBLC=isnull((select sum(QTYBLC) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + d + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    //=======本期累计=============
                    strSql.Append(",QTYLASTDR=isnull((select sum(QTYDR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + s_Y + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    strSql.Append(",QTYLASTCR=isnull((select sum(QTYCR) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + s_Y + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    //======期末余额=============
                    strSql.Append(",QTYLASTBLC=isnull((select sum(QTYLASTBLC) from cw_genleg_accitems with(nolock) where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'" + ACCDATEend + " and LINKGID=a.LINKGID and DEPTACC=a.DEPTACC and EMPLACC=a.EMPLACC and CORPACC=a.CORPACC and ITEMACC=a.ITEMACC),0)");
                    strSql.Append(",isnull(sum(PFADR),0) as PFADR,isnull(sum(PFACR),0) as PFACR");
                    // DC is looked up per LINKGID, as in the other totals.
                    strSql.Append(",DC=(select top 1 DC from [cw_accitems_gl] with(nolock) where gid=a.LINKGID)");
                    strSql.Append(" from cw_genleg_accitems as a");
                    // The currency filter limits the groups in the same way it limits each
                    // subquery.
                    strSql.Append(" where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "'");
                    //===2015-07-21 修改 变成所有核算科目 会计科目树的左联==========
                    strSql.Append(" and LINKGID in (select GID from [cw_accitems_gl] with(nolock) where [YEAR]=SUBSTRING('" + s_y + "',1,4) and DETAILED=1)");
                    if (!string.IsNullOrEmpty(strCondition))
                    {
                        strSql.Append(" and " + strCondition);
                    }
                    // Grouping matches the other totals, so accounts with equal codes stay
                    // separate.
                    strSql.Append(" group by LINKGID,DEPTACC,EMPLACC,CORPACC,ITEMACC");
                    strSql.Append(") as b where 1=1");
                    // strCbJZF may test FCY-based YEARDR or QTY columns here, since both levels
                    // produce them.
                    if (!string.IsNullOrEmpty(strCbJZF))
                    {
                        strSql.Append(" and " + strCbJZF);
                    }
                    strSql.Append(") as c");
                    #endregion
                    // Closes the total half, leaving the text wrapped in parentheses like the
                    // other branches.
                    strSql.Append(")");
                }




            }
            // Returns the text as built; a label other than the two exact ones is treated as a
            // currency code, and if no ledger row carries it the detail half is empty and the
            // total row is all zeros.
            return strSql.ToString();
        }
        /// <summary>
        /// Returns whatever BasicDataRefDAL.GetACCDATE yields, unchanged; it plays no part in
        /// building or running the report query.
        /// </summary>
        public static String GetData()
        {
            string newdate = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.GetACCDATE();
            return newdate;

        }
    }
}
