/*
 * Builds and runs the general-ledger report query over cw_genleg_accitems, and rolls monthly
 * ledger totals up an account's parent chain. GetDataList and GetDataListStr both take their SQL
 * text from GetDataListSQL. That method picks one of three column families by currency and unions
 * an opening-balance row, a period-total row and a year-to-date row for each account group.
 * GetDataList then adds an ORDER BY and maps the rows through SetData into MsCwGenlegAccitems
 * objects. SaveRow works on its own: starting from a row's parent account, it rebuilds each
 * ancestor's month row from the sums of its children and saves it through ModelObjectDB.
 * GetCodeCurrencyList returns the currency entries and appends the combined entry that
 * GetDataListSQL recognises.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Text;
using CalbeRo.MvcShipping.Models.MsCwGenlegAccitems;
using CalbeRo.MvcShipping.Models.MsCwAccitemsGl;
using CalbeRo.EntityDA;
using HcUtility.Core;
using CalbeRo.Areas.CommMng.Models;

namespace CalbeRo.MvcShipping.DAL.RptCwGLDAL
{
    /// <summary>
    /// 总账报表
    /// </summary>
    public class RptCwGLDAL
    {
        /// <summary>
        /// 总账报表
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <param name="strCbHSKM">核算科目选择</param> 
        /// <returns>MsCwGenlegAccitems</returns>
        public static List<MsCwGenlegAccitems> GetDataList(string strCondition, string ACCDATEbgn, string ACCDATEend, string strCbHSKM, string strCURRENCY, string userid, string usercode, string companyid, string sort = null)
        {
            StringBuilder strSql = new StringBuilder();

            // The returned text is a union of three parenthesised selects, so the ORDER BY added
            // below applies to the whole union rather than to one part.
            string strSql2 = GetDataListSQL(strCondition, ACCDATEbgn, ACCDATEend, strCbHSKM, strCURRENCY, userid, usercode, companyid);
            strSql.Append(strSql2);

            // Getsortstring turns the sort argument into column text; when the result is null or
            // empty, the fixed order below is used instead.
            string strsortstring = Areas.CommMng.Models.DatasetSort.Getsortstring(sort); //列表排序
            if (!String.IsNullOrEmpty(strsortstring))
            {
                // The sort text is appended as-is after the whole union.
                strSql.Append(" order by " + strsortstring);
            }
            else
            {
                // Sorting by EXPLAN2 last puts, for each account and month, the opening balance
                // (1) before the period total (2) and the year-to-date row (3).
                strSql.Append(" order by LINKCODE,LINKNAME,ACCDATE,EXPLAN2");
            }
            // SetData opens its own reader and returns an empty list when the query yields no
            // rows.
            return SetData(strSql);
        }

        /// <summary>
        /// 总账报表(字符串)
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <param name="strCbHSKM">核算科目选择</param> 
        /// <returns>SQL语句</returns>
        public static string GetDataListStr(string strCondition, string ACCDATEbgn, string ACCDATEend, string strCbHSKM, string strCURRENCY, string userid, string usercode, string companyid)
        {
            StringBuilder strSql = new StringBuilder();

            string strSql2 = GetDataListSQL(strCondition, ACCDATEbgn, ACCDATEend, strCbHSKM, strCURRENCY, userid, usercode, companyid);
            strSql.Append(strSql2);

            // Uses the same default order as GetDataList, but no caller sort is ever applied here.
            strSql.Append(" order by LINKCODE,LINKNAME,ACCDATE,EXPLAN2");

            // The text is returned without being executed; the caller is responsible for running
            // it.
            return strSql.ToString();
        }

        /// <summary>
        /// 总账报表(SQL)
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <param name="strCbHSKM">核算科目选择</param> 
        /// <returns>SQL语句</returns>
        public static string GetDataListSQL(string strCondition, string ACCDATEbgn, string ACCDATEend, string strCbHSKM, string strCURRENCY, string userid, string usercode, string companyid)
        {
            // Every branch emits the same column list in the same order: GID, LINKCODE, ACCDATE,
            // EXPLAN, EXPLAN2, DC, LINKNAME, the four dimension columns, DR, CR and BLC. UNION
            // requires this, and SetData relies on it. Only the summed source columns and the
            // CURRENCY filter differ between branches.
            StringBuilder strSql = new StringBuilder();

            // The exact text 综合本位币 is the extra entry that GetCodeCurrencyList appends. It selects
            // the QTY* columns and applies no CURRENCY filter, so rows of every currency are
            // summed together. Surrounding spaces are ignored because of Trim.
            if (strCURRENCY.Trim() == "综合本位币")
            {
                // newid() gives each output row a fresh GUID, so no two rows can be equal and
                // UNION removes nothing from the three parts. The GID is therefore not stable
                // between calls. EXPLAN2 1 marks this part as the year-opening balance.
                strSql.Append("(SELECT newid() as GID,LINKCODE" +
                              ",ACCDATE,'年初余额' as EXPLAN,1 as EXPLAN2,DC");
                // strCbHSKM is a raw SQL fragment, and a plain substring test for CORPACC decides
                // whether results are broken down by the four auxiliary dimensions. The same test
                // must give the same answer for the SELECT and for the GROUP BY below. Otherwise
                // the dimension columns would be selected without being grouped, and the statement
                // would not run.
                if (strCbHSKM.IndexOf("CORPACC") > -1)
                {
                    // With dimensions, LINKNAME becomes the account name followed by each
                    // non-empty, non-null dimension value prefixed by ▁, in the order CORPACC,
                    // DEPTACC, EMPLACC, ITEMACC. Example: name X with CORPACC C1, DEPTACC empty,
                    // EMPLACC null and ITEMACC I2 gives X▁C1▁I2.
                    strSql.Append(",(LINKNAME+(case when (CORPACC='' or CORPACC is null) then '' else ('▁'+CORPACC) end)+(case when (DEPTACC='' or DEPTACC is null) then '' else ('▁'+DEPTACC) end)+(case when (EMPLACC='' or EMPLACC is null) then '' else ('▁'+EMPLACC) end)+(case when (ITEMACC='' or ITEMACC is null) then '' else ('▁'+ITEMACC) end)) as LINKNAME,DEPTACC,EMPLACC,CORPACC,ITEMACC");
                }
                else
                {
                    // Without dimensions, the four columns are filled with empty strings so the
                    // column count and order still match the dimensioned form.
                    strSql.Append(",LINKNAME,'' as DEPTACC,'' as EMPLACC,'' as CORPACC,'' as ITEMACC");
                }
                // Because each sum is wrapped in isnull, DR, CR and BLC never come back as NULL,
                // so SetData's Convert.ToDecimal always receives a number.
                strSql.Append(",isnull(sum(QTYYEARDR),0) as DR,isnull(sum(QTYYEARCR),0) as CR,isnull(sum(QTYYEARBLC),0) as BLC");
                strSql.Append(" from (");
                // The inner query adds LINKCODE, LINKNAME and DC by looking up the account in
                // cw_accitems_gl by LINKGID with top 1; an unmatched LINKGID leaves them NULL.
                // Only this year-opening part appends ACCDATEbgn, directly after strCbHSKM. Each
                // of the two must therefore be empty or a complete condition that starts with its
                // own connector.
                strSql.Append("select *,LINKCODE=(select top 1 ACCID from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID),LINKNAME=(select top 1 ACCNAME from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID),DC=(select top 1 DC from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 " + strCbHSKM + ACCDATEbgn);
                // strCondition is joined with and only when it is non-empty, so an empty condition
                // leaves just the fixed ISDELETE and ISENABLE filters.
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strSql.Append(" and " + strCondition);
                }
                // The derived table is given the alias a because SQL Server requires a name for a
                // subquery in FROM.
                strSql.Append(") as a");
                if (strCbHSKM.IndexOf("CORPACC") > -1)
                {
                    // LINKGID is grouped but not selected, so two accounts that share a code and
                    // name still produce separate rows.
                    strSql.Append(" group by LINKGID,LINKCODE,LINKNAME,ACCDATE,DC,DEPTACC,EMPLACC,CORPACC,ITEMACC)");
                }
                else
                {
                    // ACCDATE is part of the grouping key, so each account yields one row per
                    // distinct ACCDATE value.
                    strSql.Append(" group by LINKGID,LINKCODE,LINKNAME,ACCDATE,DC)");
                }
                // The closing parenthesis of the previous part was added together with its GROUP
                // BY text, so the next part opens its own.
                strSql.Append(" union ");
                strSql.Append("(SELECT newid() as GID,LINKCODE" +
                              ",ACCDATE,'本期合计' as EXPLAN,2 as EXPLAN2,DC");
                if (strCbHSKM.IndexOf("CORPACC") > -1)
                {
                    strSql.Append(",(LINKNAME+(case when (CORPACC='' or CORPACC is null) then '' else ('▁'+CORPACC) end)+(case when (DEPTACC='' or DEPTACC is null) then '' else ('▁'+DEPTACC) end)+(case when (EMPLACC='' or EMPLACC is null) then '' else ('▁'+EMPLACC) end)+(case when (ITEMACC='' or ITEMACC is null) then '' else ('▁'+ITEMACC) end)) as LINKNAME,DEPTACC,EMPLACC,CORPACC,ITEMACC");
                }
                else
                {
                    strSql.Append(",LINKNAME,'' as DEPTACC,'' as EMPLACC,'' as CORPACC,'' as ITEMACC");
                }
                // The period total (EXPLAN2 2) sums the QTYDR, QTYCR and QTYBLC columns.
                strSql.Append(",isnull(sum(QTYDR),0) as DR,isnull(sum(QTYCR),0) as CR,isnull(sum(QTYBLC),0) as BLC");
                strSql.Append(" from (");
                // This subquery is identical to the opening one except that ACCDATEbgn is left
                // out; only strCbHSKM and strCondition limit the rows.
                strSql.Append("select *,LINKCODE=(select top 1 ACCID from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID),LINKNAME=(select top 1 ACCNAME from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID),DC=(select top 1 DC from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 " + strCbHSKM);
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strSql.Append(" and " + strCondition);
                }
                strSql.Append(") as a");
                if (strCbHSKM.IndexOf("CORPACC") > -1)
                {
                    strSql.Append(" group by LINKGID,LINKCODE,LINKNAME,ACCDATE,DC,DEPTACC,EMPLACC,CORPACC,ITEMACC)");
                }
                else
                {
                    strSql.Append(" group by LINKGID,LINKCODE,LINKNAME,ACCDATE,DC)");
                }
                strSql.Append(" union ");
                // The year-to-date part is marked EXPLAN2 3 and is labelled 本年累计.
                strSql.Append("(SELECT newid() as GID,LINKCODE" +
                              ",ACCDATE,'本年累计' as EXPLAN,3 as EXPLAN2,DC");
                if (strCbHSKM.IndexOf("CORPACC") > -1)
                {
                    strSql.Append(",(LINKNAME+(case when (CORPACC='' or CORPACC is null) then '' else ('▁'+CORPACC) end)+(case when (DEPTACC='' or DEPTACC is null) then '' else ('▁'+DEPTACC) end)+(case when (EMPLACC='' or EMPLACC is null) then '' else ('▁'+EMPLACC) end)+(case when (ITEMACC='' or ITEMACC is null) then '' else ('▁'+ITEMACC) end)) as LINKNAME,DEPTACC,EMPLACC,CORPACC,ITEMACC");
                }
                else
                {
                    strSql.Append(",LINKNAME,'' as DEPTACC,'' as EMPLACC,'' as CORPACC,'' as ITEMACC");
                }
                // Year-to-date figures come from the QTYLAST* columns.
                strSql.Append(",isnull(sum(QTYLASTDR),0) as DR,isnull(sum(QTYLASTCR),0) as CR,isnull(sum(QTYLASTBLC),0) as BLC");
                strSql.Append(" from (");
                strSql.Append("select *,LINKCODE=(select top 1 ACCID from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID),LINKNAME=(select top 1 ACCNAME from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID),DC=(select top 1 DC from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 " + strCbHSKM);
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strSql.Append(" and " + strCondition);
                }
                strSql.Append(") as a");
                if (strCbHSKM.IndexOf("CORPACC") > -1)
                {
                    strSql.Append(" group by LINKGID,LINKCODE,LINKNAME,ACCDATE,DC,DEPTACC,EMPLACC,CORPACC,ITEMACC)");
                }
                else
                {
                    strSql.Append(" group by LINKGID,LINKCODE,LINKNAME,ACCDATE,DC)");
                }
            }
            else
            {
                // Single quotes in the currency are doubled so the value can sit inside the
                // CURRENCY='...' literal; for example, O'X becomes O''X.
                string strCurrencySql = strCURRENCY.Replace("'", "''");
                // RMB selects the AMT* columns, and every other currency falls through to the FCY*
                // branch below. Both branches filter by CURRENCY, unlike the combined branch.
                if (strCURRENCY.Trim() == "RMB")
                {
                    strSql.Append("(SELECT newid() as GID,LINKCODE" +
                                  ",ACCDATE,'年初余额' as EXPLAN,1 as EXPLAN2,DC");
                    if (strCbHSKM.IndexOf("CORPACC") > -1)
                    {
                        strSql.Append(",(LINKNAME+(case when (CORPACC='' or CORPACC is null) then '' else ('▁'+CORPACC) end)+(case when (DEPTACC='' or DEPTACC is null) then '' else ('▁'+DEPTACC) end)+(case when (EMPLACC='' or EMPLACC is null) then '' else ('▁'+EMPLACC) end)+(case when (ITEMACC='' or ITEMACC is null) then '' else ('▁'+ITEMACC) end)) as LINKNAME,DEPTACC,EMPLACC,CORPACC,ITEMACC");
                    }
                    else
                    {
                        strSql.Append(",LINKNAME,'' as DEPTACC,'' as EMPLACC,'' as CORPACC,'' as ITEMACC");
                    }
                    // Year-opening amounts come from AMTYEARDR, AMTYEARCR and AMTYEARBLC.
                    strSql.Append(",isnull(sum(AMTYEARDR),0) as DR,isnull(sum(AMTYEARCR),0) as CR,isnull(sum(AMTYEARBLC),0) as BLC");
                    strSql.Append(" from (");
                    // A space follows the CURRENCY literal here, so strCbHSKM may start directly
                    // with and.
                    strSql.Append("select *,LINKCODE=(select top 1 ACCID from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID),LINKNAME=(select top 1 ACCNAME from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID),DC=(select top 1 DC from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCurrencySql + "' " + strCbHSKM + ACCDATEbgn);
                    if (!string.IsNullOrEmpty(strCondition))
                    {
                        strSql.Append(" and " + strCondition);
                    }
                    strSql.Append(") as a");
                    if (strCbHSKM.IndexOf("CORPACC") > -1)
                    {
                        strSql.Append(" group by LINKGID,LINKCODE,LINKNAME,ACCDATE,DC,DEPTACC,EMPLACC,CORPACC,ITEMACC)");
                    }
                    else
                    {
                        strSql.Append(" group by LINKGID,LINKCODE,LINKNAME,ACCDATE,DC)");
                    }
                    strSql.Append(" union ");
                    strSql.Append("(SELECT newid() as GID,LINKCODE" +
                                  ",ACCDATE,'本期合计' as EXPLAN,2 as EXPLAN2,DC");
                    if (strCbHSKM.IndexOf("CORPACC") > -1)
                    {
                        strSql.Append(",(LINKNAME+(case when (CORPACC='' or CORPACC is null) then '' else ('▁'+CORPACC) end)+(case when (DEPTACC='' or DEPTACC is null) then '' else ('▁'+DEPTACC) end)+(case when (EMPLACC='' or EMPLACC is null) then '' else ('▁'+EMPLACC) end)+(case when (ITEMACC='' or ITEMACC is null) then '' else ('▁'+ITEMACC) end)) as LINKNAME,DEPTACC,EMPLACC,CORPACC,ITEMACC");
                    }
                    else
                    {
                        strSql.Append(",LINKNAME,'' as DEPTACC,'' as EMPLACC,'' as CORPACC,'' as ITEMACC");
                    }
                    // Period totals use AMTDR, AMTCR and AMTBLC.
                    strSql.Append(",isnull(sum(AMTDR),0) as DR,isnull(sum(AMTCR),0) as CR,isnull(sum(AMTBLC),0) as BLC");
                    strSql.Append(" from (");
                    strSql.Append("select *,LINKCODE=(select top 1 ACCID from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID),LINKNAME=(select top 1 ACCNAME from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID),DC=(select top 1 DC from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCurrencySql + "' " + strCbHSKM);
                    if (!string.IsNullOrEmpty(strCondition))
                    {
                        strSql.Append(" and " + strCondition);
                    }
                    strSql.Append(") as a");
                    if (strCbHSKM.IndexOf("CORPACC") > -1)
                    {
                        strSql.Append(" group by LINKGID,LINKCODE,LINKNAME,ACCDATE,DC,DEPTACC,EMPLACC,CORPACC,ITEMACC)");
                    }
                    else
                    {
                        strSql.Append(" group by LINKGID,LINKCODE,LINKNAME,ACCDATE,DC)");
                    }
                    strSql.Append(" union ");
                    strSql.Append("(SELECT newid() as GID,LINKCODE" +
                                  ",ACCDATE,'本年累计' as EXPLAN,3 as EXPLAN2,DC");
                    if (strCbHSKM.IndexOf("CORPACC") > -1)
                    {
                        strSql.Append(",(LINKNAME+(case when (CORPACC='' or CORPACC is null) then '' else ('▁'+CORPACC) end)+(case when (DEPTACC='' or DEPTACC is null) then '' else ('▁'+DEPTACC) end)+(case when (EMPLACC='' or EMPLACC is null) then '' else ('▁'+EMPLACC) end)+(case when (ITEMACC='' or ITEMACC is null) then '' else ('▁'+ITEMACC) end)) as LINKNAME,DEPTACC,EMPLACC,CORPACC,ITEMACC");
                    }
                    else
                    {
                        strSql.Append(",LINKNAME,'' as DEPTACC,'' as EMPLACC,'' as CORPACC,'' as ITEMACC");
                    }
                    // The year-to-date figures use the AMTLAST* columns.
                    strSql.Append(",isnull(sum(AMTLASTDR),0) as DR,isnull(sum(AMTLASTCR),0) as CR,isnull(sum(AMTLASTBLC),0) as BLC");
                    strSql.Append(" from (");
                    strSql.Append("select *,LINKCODE=(select top 1 ACCID from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID),LINKNAME=(select top 1 ACCNAME from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID),DC=(select top 1 DC from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCurrencySql + "' " + strCbHSKM);
                    if (!string.IsNullOrEmpty(strCondition))
                    {
                        strSql.Append(" and " + strCondition);
                    }
                    strSql.Append(") as a");
                    if (strCbHSKM.IndexOf("CORPACC") > -1)
                    {
                        strSql.Append(" group by LINKGID,LINKCODE,LINKNAME,ACCDATE,DC,DEPTACC,EMPLACC,CORPACC,ITEMACC)");
                    }
                    else
                    {
                        strSql.Append(" group by LINKGID,LINKCODE,LINKNAME,ACCDATE,DC)");
                    }
                }
                else
                {
                    // Any currency other than the combined entry and RMB, including an unknown
                    // code, reaches this branch and sums the FCY* columns. A code with no ledger
                    // rows simply yields an empty result.
                    strSql.Append("(SELECT newid() as GID,LINKCODE" +
                                  ",ACCDATE,'年初余额' as EXPLAN,1 as EXPLAN2,DC");
                    if (strCbHSKM.IndexOf("CORPACC") > -1)
                    {
                        strSql.Append(",(LINKNAME+(case when (CORPACC='' or CORPACC is null) then '' else ('▁'+CORPACC) end)+(case when (DEPTACC='' or DEPTACC is null) then '' else ('▁'+DEPTACC) end)+(case when (EMPLACC='' or EMPLACC is null) then '' else ('▁'+EMPLACC) end)+(case when (ITEMACC='' or ITEMACC is null) then '' else ('▁'+ITEMACC) end)) as LINKNAME,DEPTACC,EMPLACC,CORPACC,ITEMACC");
                    }
                    else
                    {
                        strSql.Append(",LINKNAME,'' as DEPTACC,'' as EMPLACC,'' as CORPACC,'' as ITEMACC");
                    }
                    // Year-opening figures here come from FCYYEARDR, FCYYEARCR and FCYYEARBLC.
                    strSql.Append(",isnull(sum(FCYYEARDR),0) as DR,isnull(sum(FCYYEARCR),0) as CR,isnull(sum(FCYYEARBLC),0) as BLC");
                    strSql.Append(" from (");
                    // In this statement no space separates the closing quote from strCbHSKM, so a
                    // non-empty fragment must bring its own leading space for the SQL to parse.
                    strSql.Append("select *,LINKCODE=(select top 1 ACCID from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID),LINKNAME=(select top 1 ACCNAME from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID),DC=(select top 1 DC from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCurrencySql + "'" + strCbHSKM + ACCDATEbgn);
                    if (!string.IsNullOrEmpty(strCondition))
                    {
                        strSql.Append(" and " + strCondition);
                    }
                    strSql.Append(") as a");
                    if (strCbHSKM.IndexOf("CORPACC") > -1)
                    {
                        strSql.Append(" group by LINKGID,LINKCODE,LINKNAME,ACCDATE,DC,DEPTACC,EMPLACC,CORPACC,ITEMACC)");
                    }
                    else
                    {
                        strSql.Append(" group by LINKGID,LINKCODE,LINKNAME,ACCDATE,DC)");
                    }
                    strSql.Append(" union ");
                    strSql.Append("(SELECT newid() as GID,LINKCODE" +
                                  ",ACCDATE,'本期合计' as EXPLAN,2 as EXPLAN2,DC");
                    if (strCbHSKM.IndexOf("CORPACC") > -1)
                    {
                        strSql.Append(",(LINKNAME+(case when (CORPACC='' or CORPACC is null) then '' else ('▁'+CORPACC) end)+(case when (DEPTACC='' or DEPTACC is null) then '' else ('▁'+DEPTACC) end)+(case when (EMPLACC='' or EMPLACC is null) then '' else ('▁'+EMPLACC) end)+(case when (ITEMACC='' or ITEMACC is null) then '' else ('▁'+ITEMACC) end)) as LINKNAME,DEPTACC,EMPLACC,CORPACC,ITEMACC");
                    }
                    else
                    {
                        strSql.Append(",LINKNAME,'' as DEPTACC,'' as EMPLACC,'' as CORPACC,'' as ITEMACC");
                    }
                    // Period totals come from FCYDR, FCYCR and FCYBLC.
                    strSql.Append(",isnull(sum(FCYDR),0) as DR,isnull(sum(FCYCR),0) as CR,isnull(sum(FCYBLC),0) as BLC");
                    strSql.Append(" from (");
                    strSql.Append("select *,LINKCODE=(select top 1 ACCID from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID),LINKNAME=(select top 1 ACCNAME from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID),DC=(select top 1 DC from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCurrencySql + "' " + strCbHSKM);
                    if (!string.IsNullOrEmpty(strCondition))
                    {
                        strSql.Append(" and " + strCondition);
                    }
                    strSql.Append(") as a");
                    if (strCbHSKM.IndexOf("CORPACC") > -1)
                    {
                        strSql.Append(" group by LINKGID,LINKCODE,LINKNAME,ACCDATE,DC,DEPTACC,EMPLACC,CORPACC,ITEMACC)");
                    }
                    else
                    {
                        strSql.Append(" group by LINKGID,LINKCODE,LINKNAME,ACCDATE,DC)");
                    }
                    strSql.Append(" union ");
                    strSql.Append("(SELECT newid() as GID,LINKCODE" +
                                  ",ACCDATE,'本年累计' as EXPLAN,3 as EXPLAN2,DC");
                    if (strCbHSKM.IndexOf("CORPACC") > -1)
                    {
                        strSql.Append(",(LINKNAME+(case when (CORPACC='' or CORPACC is null) then '' else ('▁'+CORPACC) end)+(case when (DEPTACC='' or DEPTACC is null) then '' else ('▁'+DEPTACC) end)+(case when (EMPLACC='' or EMPLACC is null) then '' else ('▁'+EMPLACC) end)+(case when (ITEMACC='' or ITEMACC is null) then '' else ('▁'+ITEMACC) end)) as LINKNAME,DEPTACC,EMPLACC,CORPACC,ITEMACC");
                    }
                    else
                    {
                        strSql.Append(",LINKNAME,'' as DEPTACC,'' as EMPLACC,'' as CORPACC,'' as ITEMACC");
                    }
                    // Year-to-date figures come from the FCYLAST* columns.
                    strSql.Append(",isnull(sum(FCYLASTDR),0) as DR,isnull(sum(FCYLASTCR),0) as CR,isnull(sum(FCYLASTBLC),0) as BLC");
                    strSql.Append(" from (");
                    strSql.Append("select *,LINKCODE=(select top 1 ACCID from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID),LINKNAME=(select top 1 ACCNAME from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID),DC=(select top 1 DC from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCurrencySql + "' " + strCbHSKM);
                    if (!string.IsNullOrEmpty(strCondition))
                    {
                        strSql.Append(" and " + strCondition);
                    }
                    strSql.Append(") as a");
                    if (strCbHSKM.IndexOf("CORPACC") > -1)
                    {
                        strSql.Append(" group by LINKGID,LINKCODE,LINKNAME,ACCDATE,DC,DEPTACC,EMPLACC,CORPACC,ITEMACC)");
                    }
                    else
                    {
                        strSql.Append(" group by LINKGID,LINKCODE,LINKNAME,ACCDATE,DC)");
                    }
                }
            }
            // No ORDER BY is added here; GetDataList and GetDataListStr append it after the whole
            // union.
            return strSql.ToString();
        }

        /// <summary>
        /// 将SQL结果集转换为Model类集合--总账报表
        /// </summary>
        /// <param name="strSql">查询SQL语句</param>
        /// <returns>MsCwGenlegAccitems</returns>
        private static List<MsCwGenlegAccitems> SetData(StringBuilder strSql)
        {
            // Uses the default database configured for Enterprise Library's DatabaseFactory. The
            // using block disposes the reader even if mapping a row throws.
            List<MsCwGenlegAccitems> listData = new List<MsCwGenlegAccitems>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    //实例GL科目类
                    MsCwGenlegAccitems info = new MsCwGenlegAccitems();
                    // For database NULLs, dr[...] returns DBNull.Value rather than null, so these
                    // checks never fire. Convert.ToString still maps DBNull to an empty string,
                    // which gives the same result for the text columns.
                    info.GID = dr["GID"] == null ? "" : Convert.ToString(dr["GID"]);
                    info.DEPTACC = dr["DEPTACC"] == null ? "" : Convert.ToString(dr["DEPTACC"]);
                    info.EMPLACC = dr["EMPLACC"] == null ? "" : Convert.ToString(dr["EMPLACC"]);
                    info.CORPACC = dr["CORPACC"] == null ? "" : Convert.ToString(dr["CORPACC"]);
                    info.ITEMACC = dr["ITEMACC"] == null ? "" : Convert.ToString(dr["ITEMACC"]);
                    // The decimal columns depend on the isnull wrapping in the SQL so that they
                    // are never DBNull here.
                    info.DR = dr["DR"] == null ? 0 : Convert.ToDecimal(dr["DR"]);
                    info.CR = dr["CR"] == null ? 0 : Convert.ToDecimal(dr["CR"]);
                    info.BLC = dr["BLC"] == null ? 0 : Convert.ToDecimal(dr["BLC"]);
                    info.LINKNAME = dr["LINKNAME"] == null ? "" : Convert.ToString(dr["LINKNAME"]);
                    info.LINKCODE = dr["LINKCODE"] == null ? "" : Convert.ToString(dr["LINKCODE"]);
                    // ACCDATE is kept as text in whatever form the ledger table stores it.
                    info.ACCDATE = dr["ACCDATE"] == null ? "" : Convert.ToString(dr["ACCDATE"]);
                    info.DC = dr["DC"] == null ? "" : Convert.ToString(dr["DC"]);
                    // EXPLAN carries the row label; EXPLAN2, used only for ordering, is not copied
                    // into the model.
                    info.EXPLAN = dr["EXPLAN"] == null ? "" : Convert.ToString(dr["EXPLAN"]);
                    listData.Add(info);
                }
                // Close is explicit, although disposing the reader at the end of the using block
                // also closes it.
                dr.Close();
            }
            return listData;
        }

        /// <summary>
        /// 结转历史余额更新
        /// </summary>
        /// <param name="myRow">行记录</param>
        /// <param name="strUSERID">用户ID</param>
        /// <param name="strCOMPANYID">企业ID</param>
        public static void SaveRow(DataRow myRow, string strUSERID, string strCOMPANYID)
        {
            bool tag = true;
            // ACCDATE is expected as year-month text. DateTime.Parse below appends -01 to make a
            // full date, and the SQL takes the first 4 characters as the year and the first 7 as
            // the month key.
            string accdate0 = myRow["ACCDATE"].ToString().Trim();
            string paccgid0 = myRow["PACCGID"].ToString().Trim();
            T_ALL_DA objda = new T_ALL_DA();
            DateTime rqtmp = DateTime.Parse(accdate0 + "-01");
            // The timestamp comes from the database server's getdate(), so every audit time
            // written below shares one server-side value.
            DateTime rqdate = DateTime.Parse(objda.GetStrSQL("rq", "select getdate() as rq"));
            // The walk starts only when the row's parent is an actual account GID. The value 0 and
            // the markers ZC, FZ, GT, QY, CB and SY are treated as having no parent account to
            // update.
            if (myRow["PACCGID"].ToString().Trim() != "0" && myRow["PACCGID"].ToString().Trim() != "ZC" && myRow["PACCGID"].ToString().Trim() != "FZ" && myRow["PACCGID"].ToString().Trim() != "GT" && myRow["PACCGID"].ToString().Trim() != "QY" && myRow["PACCGID"].ToString().Trim() != "CB" && myRow["PACCGID"].ToString().Trim() != "SY")
            {
                // Loads every account of the row's year. The PACCGID expression maps the six
                // markers to 0, so a top-level account's parent always reads 0 in this result.
                string SELECT_SQL = "SELECT GID,ACCID,ACCNAME,DETAILED,DC,ISFCY,ISDEPTACC,ISEMPLACC,ISCORPACC,ISITEMACC,REMARKS,[YEAR],[MONTH],PACCGID=(case when (PACCGID='ZC' or PACCGID='FZ' or PACCGID='GT' or PACCGID='QY' or PACCGID='CB' or PACCGID='SY') then '0' else PACCGID end),ACCATTRIBUTE,ISENABLE,ACCTYPE,PACCID=(select top 1 ACCID from [cw_accitems_gl] as a where a.gid=cw_accitems_gl.PACCGID),PACCNAME=(select top 1 ACCNAME from [cw_accitems_gl] as b where b.gid=cw_accitems_gl.PACCGID),gid as [id],ACCID+' '+ACCNAME as [NAME],0 as DR,0 as CR from [cw_accitems_gl] WITH(NOLOCK) where [YEAR]=SUBSTRING('" + accdate0 + "',1,4) order by [YEAR],ACCID";
                DataSet ds1 = objda.GetAllSQL(SELECT_SQL);
                if (ds1 != null)
                {
                    if (ds1.Tables[0].Rows.Count > 0)
                    {
                        // Walks up the parent chain: each pass rebuilds the month row for paccgid0
                        // and then replaces paccgid0 with that account's own parent, stopping when
                        // paccgid0 becomes empty. Example: for a row whose PACCGID is C, where C's
                        // parent is B, B's parent is A and A's PACCGID is ZC, the passes rebuild
                        // C, then B, then A, and end because A's parent reads 0.
                        while (paccgid0.Trim() != "")
                        {
                            bool found = false;
                            // This is a linear search of the year's accounts for the current GID;
                            // the loop is left early through the break once a match is found.
                            for (int j = 0; j < ds1.Tables[0].Rows.Count; j++)
                            {
                                if (ds1.Tables[0].Rows[j]["GID"].ToString().Trim() == paccgid0)
                                {
                                    found = true;
                                    MsCwGenlegAccitems info1 = new MsCwGenlegAccitems();
                                    // Looks up the existing summary row for this parent account
                                    // and month that has all four dimensions empty. The rebuild
                                    // below runs only if such a row exists, and that row's GID is
                                    // copied into the model.
                                    string strGid0 = objda.GetStrSQL("gid", "select top 1 isnull(gid,'') as gid from cw_genleg_accitems WITH(NOLOCK) where ACCDATE=SUBSTRING(convert(varchar,'" + accdate0 + "',23),1,7) and [YEAR]=SUBSTRING('" + accdate0 + "',1,4) and LINKGID='" + paccgid0.Trim().Replace("'", "''") + "' and DEPTACC='' and EMPLACC='' and CORPACC='' and ITEMACC=''");
                                    if (strGid0.Trim() != "")
                                    {
                                        // Sums every ledger column over all ledger rows of that
                                        // month whose account is a direct child of paccgid0 in the
                                        // same year. The children's dimension rows are included,
                                        // because DEPTACC and the other dimension columns are not
                                        // filtered here.
                                        SELECT_SQL = "SELECT sum(AMTYEARDR) as AMTYEARDR,sum(AMTYEARCR) as AMTYEARCR,sum(AMTYEARBLC) as AMTYEARBLC,sum(AMTDR) as AMTDR,sum(AMTCR) as AMTCR,sum(AMTBLC) as AMTBLC,sum(AMTLASTDR) as AMTLASTDR,sum(AMTLASTCR) as AMTLASTCR,sum(AMTLASTBLC) as AMTLASTBLC,sum(FCYYEARDR) as FCYYEARDR,sum(FCYYEARCR) as FCYYEARCR,sum(FCYYEARBLC) as FCYYEARBLC,sum(FCYDR) as FCYDR,sum(FCYCR) as FCYCR,sum(FCYBLC) as FCYBLC,sum(FCYLASTDR) as FCYLASTDR,sum(FCYLASTCR) as FCYLASTCR,sum(FCYLASTBLC) as FCYLASTBLC,sum(QTYYEARDR) as QTYYEARDR,sum(QTYYEARCR) as QTYYEARCR,sum(QTYYEARBLC) as QTYYEARBLC,sum(QTYDR) as QTYDR,sum(QTYCR) as QTYCR,sum(QTYBLC) as QTYBLC,sum(QTYLASTDR) as QTYLASTDR,sum(QTYLASTCR) as QTYLASTCR,sum(QTYLASTBLC) as QTYLASTBLC,sum(PFADR) as PFADR,sum(PFACR) as PFACR from [cw_genleg_accitems] WITH(NOLOCK) where ACCDATE=SUBSTRING(convert(varchar,'" + accdate0 + "',23),1,7) and LINKGID in(select gid from cw_accitems_gl where PACCGID='" + paccgid0.Trim().Replace("'", "''") + "' and [YEAR]=SUBSTRING('" + accdate0 + "',1,4))";
                                        DataSet ds2 = objda.GetAllSQL(SELECT_SQL);
                                        if (ds2 != null)
                                        {
                                            if (ds2.Tables[0].Rows.Count > 0)
                                            {
                                                // YEAR and MONTH come from the parsed ACCDATE. A
                                                // single-digit month is zero-padded (month 5 becomes
                                                // 05), so ACCDATE is rebuilt in yyyy-MM form.
                                                info1.YEAR = rqtmp.Year.ToString();
                                                info1.MONTH = rqtmp.Month.ToString();
                                                if (rqtmp.Month.ToString().Length == 1)
                                                {
                                                    info1.MONTH = "0" + rqtmp.Month.ToString();
                                                }
                                                info1.ACCDATE = info1.YEAR.ToString() + "-" + info1.MONTH.ToString();
                                                info1.LINKGID = paccgid0.Trim();
                                                info1.DEPTACC = "";
                                                info1.EMPLACC = "";
                                                info1.CORPACC = "";
                                                info1.ITEMACC = "";
                                                // CURRENCY is inferred from the sums: any non-zero
                                                // foreign-currency period debit or credit marks the
                                                // row USD, and otherwise it is RMB.
                                                if (decimal.Parse(ds2.Tables[0].Rows[0]["FCYDR"].ToString().Trim()) != 0 || decimal.Parse(ds2.Tables[0].Rows[0]["FCYCR"].ToString().Trim()) != 0)
                                                {
                                                    info1.CURRENCY = "USD";
                                                }
                                                else
                                                {
                                                    info1.CURRENCY = "RMB";
                                                }
                                                // Each summed column is copied through ToString and
                                                // decimal.Parse, so the parent row holds the
                                                // children's totals for the month.
                                                info1.AMTYEARDR = decimal.Parse(ds2.Tables[0].Rows[0]["AMTYEARDR"].ToString().Trim());
                                                info1.AMTYEARCR = decimal.Parse(ds2.Tables[0].Rows[0]["AMTYEARCR"].ToString().Trim());
                                                info1.AMTYEARBLC = decimal.Parse(ds2.Tables[0].Rows[0]["AMTYEARBLC"].ToString().Trim());
                                                info1.AMTDR = decimal.Parse(ds2.Tables[0].Rows[0]["AMTDR"].ToString().Trim());
                                                info1.AMTCR = decimal.Parse(ds2.Tables[0].Rows[0]["AMTCR"].ToString().Trim());
                                                info1.AMTBLC = decimal.Parse(ds2.Tables[0].Rows[0]["AMTBLC"].ToString().Trim());
                                                info1.AMTLASTDR = decimal.Parse(ds2.Tables[0].Rows[0]["AMTLASTDR"].ToString().Trim());
                                                info1.AMTLASTCR = decimal.Parse(ds2.Tables[0].Rows[0]["AMTLASTCR"].ToString().Trim());
                                                info1.AMTLASTBLC = decimal.Parse(ds2.Tables[0].Rows[0]["AMTLASTBLC"].ToString().Trim());
                                                info1.FCYYEARDR = decimal.Parse(ds2.Tables[0].Rows[0]["FCYYEARDR"].ToString().Trim());
                                                info1.FCYYEARCR = decimal.Parse(ds2.Tables[0].Rows[0]["FCYYEARCR"].ToString().Trim());
                                                info1.FCYYEARBLC = decimal.Parse(ds2.Tables[0].Rows[0]["FCYYEARBLC"].ToString().Trim());
                                                info1.FCYDR = decimal.Parse(ds2.Tables[0].Rows[0]["FCYDR"].ToString().Trim());
                                                info1.FCYCR = decimal.Parse(ds2.Tables[0].Rows[0]["FCYCR"].ToString().Trim());
                                                info1.FCYBLC = decimal.Parse(ds2.Tables[0].Rows[0]["FCYBLC"].ToString().Trim());
                                                info1.FCYLASTDR = decimal.Parse(ds2.Tables[0].Rows[0]["FCYLASTDR"].ToString().Trim());
                                                info1.FCYLASTCR = decimal.Parse(ds2.Tables[0].Rows[0]["FCYLASTCR"].ToString().Trim());
                                                info1.FCYLASTBLC = decimal.Parse(ds2.Tables[0].Rows[0]["FCYLASTBLC"].ToString().Trim());
                                                info1.QTYYEARDR = decimal.Parse(ds2.Tables[0].Rows[0]["QTYYEARDR"].ToString().Trim());
                                                info1.QTYYEARCR = decimal.Parse(ds2.Tables[0].Rows[0]["QTYYEARCR"].ToString().Trim());
                                                info1.QTYYEARBLC = decimal.Parse(ds2.Tables[0].Rows[0]["QTYYEARBLC"].ToString().Trim());
                                                info1.QTYDR = decimal.Parse(ds2.Tables[0].Rows[0]["QTYDR"].ToString().Trim());
                                                info1.QTYCR = decimal.Parse(ds2.Tables[0].Rows[0]["QTYCR"].ToString().Trim());
                                                info1.QTYBLC = decimal.Parse(ds2.Tables[0].Rows[0]["QTYBLC"].ToString().Trim());
                                                info1.QTYLASTDR = decimal.Parse(ds2.Tables[0].Rows[0]["QTYLASTDR"].ToString().Trim());
                                                info1.QTYLASTCR = decimal.Parse(ds2.Tables[0].Rows[0]["QTYLASTCR"].ToString().Trim());
                                                info1.QTYLASTBLC = decimal.Parse(ds2.Tables[0].Rows[0]["QTYLASTBLC"].ToString().Trim());
                                                info1.PFADR = decimal.Parse(ds2.Tables[0].Rows[0]["PFADR"].ToString().Trim());
                                                info1.PFACR = decimal.Parse(ds2.Tables[0].Rows[0]["PFACR"].ToString().Trim());
                                                // The company ID comes from the caller, not from the
                                                // source rows.
                                                info1.CORPID = strCOMPANYID;
                                                info1.ISDELETE = false;
                                                info1.DELETEUSER = "";
                                                // The delete, create and modify times all take the
                                                // server timestamp read at the start.
                                                info1.DELETETIME = rqdate;
                                                info1.CREATEUSER = strUSERID;
                                                info1.CREATETIME = rqdate;
                                                info1.MODIFIEDUSER = strUSERID;
                                                info1.MODIFIEDTIME = rqdate;
                                                info1.GID = strGid0.Trim();
                                                // The model is flagged DbOperationType.Add with
                                                // ModelUIStatus E while carrying the existing row's
                                                // GID; ModelObjectDB.Save works from these values.
                                                info1.DbOperationType = HcUtility.Comm.DbOperationType.Add;
                                                info1.ModelUIStatus = "E";
                                            }
                                        }
                                    }
                                    if (tag)
                                    {
                                        if (info1 != null)
                                        {
                                            ModelObjectDB modelDB = new ModelObjectDB();
                                            HcUtility.Comm.DBResult result1 = modelDB.Save(info1, "");
                                        }
                                    }
                                    // After saving, the walk moves to the parent of the account
                                    // just processed; reaching 0 or a marker ends it with an empty
                                    // paccgid0.
                                    if (ds1.Tables[0].Rows[j]["PACCGID"].ToString().Trim() == "0" || ds1.Tables[0].Rows[j]["PACCGID"].ToString().Trim() == "ZC" || ds1.Tables[0].Rows[j]["PACCGID"].ToString().Trim() == "FZ" || ds1.Tables[0].Rows[j]["PACCGID"].ToString().Trim() == "GT" || ds1.Tables[0].Rows[j]["PACCGID"].ToString().Trim() == "QY" || ds1.Tables[0].Rows[j]["PACCGID"].ToString().Trim() == "CB" || ds1.Tables[0].Rows[j]["PACCGID"].ToString().Trim() == "SY")
                                    {
                                        paccgid0 = "";
                                    }
                                    else
                                    {
                                        paccgid0 = ds1.Tables[0].Rows[j]["PACCGID"].ToString().Trim();
                                    }
                                    break;
                                }
                            }
                            // If the current GID is not among the year's accounts, the walk ends
                            // instead of repeating the same search on the same value.
                            if (!found)
                            {
                                paccgid0 = "";
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获取CodeCurrency--CbCurrency()
        /// </summary>
        public static List<CodeCurrencyModel> GetCodeCurrencyList()
        {
            // Reads every row of code_currency, but only CODENAME is mapped.
            string strSql = "select * from [code_currency]";
            return SetCodeCurrencyData(strSql);
        }

        /// <summary>
        /// 将SQL结果集转换为Model类集合--CodeCurrency
        /// </summary>
        /// <param name="strSql">查询SQL语句</param>
        /// <returns> CodeCurrencyModel 类</returns>
        private static List<CodeCurrencyModel> SetCodeCurrencyData(string strSql)
        {
            List<CodeCurrencyModel> listData = new List<CodeCurrencyModel>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = database.ExecuteReader(CommandType.Text, strSql))
            {
                while (dr.Read())
                {
                    CodeCurrencyModel info = new CodeCurrencyModel();
                    info.CODENAME = Convert.ToString(dr["CODENAME"]);
                    listData.Add(info);
                }
                dr.Close();
            }
            // The combined entry is always added last, after the table's currencies. Its text must
            // stay identical to the string GetDataListSQL compares against; otherwise choosing it
            // would fall into the foreign-currency branch.
            CodeCurrencyModel info1 = new CodeCurrencyModel();
            info1.CODENAME = "综合本位币";
            listData.Add(info1);
            return listData;
        }
    }
}
