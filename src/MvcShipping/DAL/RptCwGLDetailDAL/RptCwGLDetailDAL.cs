/*
 * Builds a general-ledger detail report for one account, currency and period by filling a scratch
 * table keyed by user and company, then reading it back. GetDataListSQL does the heavy work. It
 * clamps the requested months to the ledger start month and assembles a four-part UNION of voucher
 * lines, opening balances, period totals and year-to-date totals. It replaces the caller's old
 * rows in cw_glDetail_rpt_temp with that result and rewrites every running balance in report
 * order. GetDataList runs that rebuild and then reads the rows through SetData, while GetDataList2
 * and GetDataListStr only read the scratch table, so they show whatever the last rebuild for the
 * same userid and companyid left there. GetCodeCurrencyList supplies the currency choices,
 * including the combined-currency entry that selects the first branch of the rebuild.
 */
using System;
using CalbeRo.DataAccess;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;

using CalbeRo.MvcShipping.Models.RptCwGLDetail;

using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.Areas.CommMng.DAL;

namespace CalbeRo.MvcShipping.DAL.RptCwGLDetailDAL
{
    /// <summary>
    /// Static members only; the shared state is the rows in cw_glDetail_rpt_temp selected by
    /// CREATEUSER and CORPID, so a second rebuild for the same user and company deletes and
    /// replaces the rows of the first.
    /// </summary>
    public class RptCwGLDetailDAL
    {
        /// <summary>
        /// Calls GetDataListSQL first, which deletes, inserts and rebalances the caller's scratch
        /// rows as a side effect and returns a plain SELECT over them; this method then adds an
        /// ORDER BY and materialises the rows with SetData.
        /// </summary>
        public static List<CalbeRo.MvcShipping.Models.RptCwGLDetail.RptCwGLDetail> GetDataList(string strCondition, string ACCDATEbgn, string ACCDATEend, string strCURRENCY, string strACCID, string strCustNAME, string strDeptName, string strSALE,string strITEMNAME, string userid, string usercode, string companyid, string sort = null)
        {
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            string strInsSQL = GetDataListSQL(strCondition, ACCDATEbgn, ACCDATEend, strCURRENCY, strACCID,strCustNAME,strDeptName,strSALE,strITEMNAME, userid, usercode, companyid);
            strSql.Append(strInsSQL);

            // A non-empty sort expression from DatasetSort replaces the default order entirely; an
            // empty or null result keeps the report order.
            string strRes = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);

            if (!String.IsNullOrEmpty(strRes))
            {
                strSql.Append(" order by " + strRes);
            }
            else
            {
                // Default report order: VOUDATE first, then EXPLAN2 (1 opening, 2 voucher line, 3
                // period total, 4 year total) breaks ties on the same day, so an opening row dated
                // the 1st comes before that day's voucher lines and both totals dated the month's
                // last day come after its lines. VOUNO is converted to INT so voucher 9 sorts
                // before 10.
                strSql.Append(" order by VOUDATE,EXPLAN2,VKNO,convert(INT,VOUNO),ITEMNO");
            }

            return SetData(strSql);
        }
        /// <summary>
        /// Reads the scratch rows exactly as the last GetDataListSQL call for this userid and
        /// companyid left them, without rebuilding; with no earlier rebuild the list is empty.
        /// </summary>
        public static List<CalbeRo.MvcShipping.Models.RptCwGLDetail.RptCwGLDetail> GetDataList2(string strCondition, string ACCDATEbgn, string ACCDATEend, string strCURRENCY, string strACCID, string strCustNAME, string strDeptName, string strSALE, string strITEMNAME, string userid, string usercode, string companyid, string sort = null)
        {
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            strSql.Append("SELECT * from [cw_glDetail_rpt_temp] where CREATEUSER='" + userid + "' and CORPID='" + companyid + "'");

            string strRes = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);

            if (!String.IsNullOrEmpty(strRes))
            {
                strSql.Append(" order by " + strRes);
            }
            else
            {
                // Same default order as GetDataList, so both list methods present the rows
                // identically unless a sort is given.
                strSql.Append(" order by VOUDATE,EXPLAN2,VKNO,convert(INT,VOUNO),ITEMNO");
            }

            return SetData(strSql);
        }

        /// <summary>
        /// Returns, without running it, a query over the caller's scratch rows with columns renamed
        /// to the report headings: 日期 date, 凭证字 voucher word, 凭证号 voucher number, 摘要 summary, 借方
        /// debit, 贷方 credit, 方向 direction, 余额 balance.
        /// </summary>
        public static string GetDataListStr(string strCondition, string ACCDATEbgn, string ACCDATEend, string strCURRENCY, string strACCID, string strCustNAME, string strDeptName, string strSALE, string strITEMNAME, bool isPrint, string userid, string usercode, string companyid)
        {
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            string strInsSQL = "SELECT * from [cw_glDetail_rpt_temp] where CREATEUSER='" + userid + "' and CORPID='" + companyid + "'";
            // In print mode each column appears twice, once under its field name and once under
            // its heading, so the result carries both sets of names.
            if (isPrint)
            {
                strInsSQL = "select VOUDATE,VOUDATE as 日期,VKNO,VKNO as 凭证字,VOUNO,VOUNO as 凭证号,EXPLAN,EXPLAN as 摘要,DR,DR as 借方,CR,CR as 贷方,DC,DC as 方向,BLC,BLC as 余额 from (" + strInsSQL + ") as y ";
            }
            else
            {
                strInsSQL = "select VOUDATE as 日期,VKNO as 凭证字,VOUNO as 凭证号,EXPLAN as 摘要,DR as 借方,CR as 贷方,DC as 方向,BLC as 余额 from (" + strInsSQL + ") as y ";
            }
            strSql.Append(strInsSQL);

            // The ORDER BY can name EXPLAN2 and ITEMNO although the outer SELECT drops them,
            // because SQL Server resolves them against the derived table y; there is no caller
            // sort override here.
            strSql.Append(" order by VOUDATE,EXPLAN2,VKNO,convert(INT,VOUNO),ITEMNO");

            return strSql.ToString();
        }

        /// <summary>
        /// Expects ACCDATEbgn and ACCDATEend as fragments of the form " and ACCDATE='yyyy-MM'";
        /// strCondition, when given, is ANDed into every part, and its ACCDATE bounds are later
        /// rewritten by exact text match. strCURRENCY must not be null because it is trimmed. Work
        /// is done in three separately committed steps (delete, insert, balance update), and the
        /// returned string is only an unordered SELECT of the resulting rows.
        /// </summary>
        public static string GetDataListSQL(string strCondition, string ACCDATEbgn, string ACCDATEend, string strCURRENCY, string strACCID, string strCustNAME, string strDeptName, string strSALE, string strITEMNAME, string userid, string usercode, string companyid)
        {
            CalbeRo.EntityDA.T_ALL_DA baseDA = new CalbeRo.EntityDA.T_ALL_DA();
            int resCount = 0, resResult = 0;

            // Strips the fragment to the bare month, e.g. " and ACCDATE='2023-03'" becomes
            // "2023-03", parsed as 2023-03-01; yearStr is then "2023" and is used for every [YEAR]
            // match on cw_accitems_gl.
            string ACCDATEbgnNew = ACCDATEbgn.Replace(" and ACCDATE='", "").Replace("'", "");
            string yearStr = System.DateTime.Parse(ACCDATEbgnNew + "-01").Year.ToString();
            // The start month is handled as a yyyy-MM text, since "-01" is appended before every
            // parse.
            string CwSTARTMONTH = BasicDataRefDAL.GetCwSTARTMONTH();
            // A start month outside the report year that lies before it is moved to January of the
            // report year. Example: start 2021-07 with report 2023-03 becomes 2023-01; a start of
            // 2024-02 is left as is because it is later.
            if (CwSTARTMONTH.IndexOf(yearStr) < 0)
            {
                string dt = yearStr + "-01";
                if (System.DateTime.Parse(CwSTARTMONTH + "-01") < System.DateTime.Parse(dt + "-01"))
                {
                    CwSTARTMONTH = dt;
                }
            }
            // Clamps the begin month up to the start month in both the fragment and strCondition
            // by plain text replacement. Example: start 2023-05 and begin 2023-03 turn
            // ACCDATE='2023-03' into ACCDATE='2023-05'; every occurrence of the old month text in
            // strCondition is replaced.
            if (System.DateTime.Parse(CwSTARTMONTH + "-01") > System.DateTime.Parse(ACCDATEbgnNew + "-01"))
            {
                ACCDATEbgn = ACCDATEbgn.Replace(ACCDATEbgnNew, CwSTARTMONTH);
                strCondition = strCondition.Replace(ACCDATEbgnNew, CwSTARTMONTH);
                // ACCDATEbgnNew must follow the change because the year-to-date rewrite below
                // searches strCondition for this exact value.
                ACCDATEbgnNew = CwSTARTMONTH;
            }
            // The end month is stripped the same way, after the begin clamp, and compared with the
            // same start month.
            string ACCDATEendNew = ACCDATEend.Replace(" and ACCDATE='", "").Replace("'", "");

            // An end month before the start month becomes the start month, so a range lying wholly
            // before the start collapses to that single month.
            if (System.DateTime.Parse(CwSTARTMONTH + "-01") > System.DateTime.Parse(ACCDATEendNew + "-01"))
            {
                ACCDATEend = ACCDATEend.Replace(ACCDATEendNew, CwSTARTMONTH);
                strCondition = strCondition.Replace(ACCDATEendNew, CwSTARTMONTH);
                ACCDATEendNew = CwSTARTMONTH;
            }

            // Doubles single quotes so each filter value sits whole inside its quoted literal;
            // null stays null.
            strCustNAME = SqlSafe(strCustNAME);
            strDeptName = SqlSafe(strDeptName);
            strSALE = SqlSafe(strSALE);
            strITEMNAME = SqlSafe(strITEMNAME);
            strACCID = SqlSafe(strACCID);
            strCURRENCY = SqlSafe(strCURRENCY);

            // Each filter yields two fragments: one against the voucher view columns
            // (CUSTOMERNAME, DEPTNAME, SALE, ITEMNAME) and one against the ledger table columns
            // (CORPACC, DEPTACC, EMPLACC, ITEMACC). An empty filter leaves the fragment as the
            // empty or null input, and C# concatenation treats null as empty, so that filter drops
            // out of every part.
            string CORPACCSQL = strCustNAME;
            if (!String.IsNullOrEmpty(strCustNAME))
            {
                CORPACCSQL = " and CUSTOMERNAME='" + strCustNAME + "'";
            }
            string CORPACCSQLForGen = strCustNAME;
            if (!String.IsNullOrEmpty(strCustNAME))
            {
                CORPACCSQLForGen = " and CORPACC='" + strCustNAME + "'";
            }

            string DEPTACCSQL = strDeptName;
            if (!String.IsNullOrEmpty(strDeptName))
            {
                DEPTACCSQL = " and DEPTNAME='" + strDeptName + "'";
            }
            string DEPTACCSQLForGen = strDeptName;
            if (!String.IsNullOrEmpty(strDeptName))
            {
                DEPTACCSQLForGen = " and DEPTACC='" + strDeptName + "'";
            }

            string EMPLACCSQL = strSALE;
            if (!String.IsNullOrEmpty(strSALE))
            {
                EMPLACCSQL = " and SALE='" + strSALE + "'";
            }
            string EMPLACCSQLForGen = strSALE;
            if (!String.IsNullOrEmpty(strSALE))
            {
                EMPLACCSQLForGen = " and EMPLACC='" + strSALE + "'";
            }

            string ITEMACCSQL = strITEMNAME;
            if (!String.IsNullOrEmpty(strITEMNAME))
            {
                ITEMACCSQL = " and ITEMNAME='" + strITEMNAME + "'";
            }
            string ITEMACCSQLForGen = strITEMNAME;
            if (!String.IsNullOrEmpty(strITEMNAME))
            {
                ITEMACCSQLForGen = " and ITEMACC='" + strITEMNAME + "'";
            }

            // Collects the four-part UNION whose columns map by position onto the INSERT list
            // below: GID, ORDNO, VKNO, VOUNO, ITEMNO, VOUDATE, EXPLAN, EXPLAN2, DC, DR, CR, BLC,
            // CREATEUSER, CORPID.
            System.Text.StringBuilder strDatalistSelectSQL = new System.Text.StringBuilder();
            // The combined entry 综合本位币, added by SetCodeCurrencyData, reports all currencies
            // together with no currency filter; "RMB" reports AMT amounts for RMB rows only; any
            // other code reports the FCY amounts for that currency.
            if (strCURRENCY.Trim() == "综合本位币")
            {
                // Part 1, EXPLAN2=2: each checked, undeleted voucher line, with D mapped to 借
                // (debit) and anything else to 贷 (credit). DR and CR come from AMTDR and AMTCR,
                // but a zero or null amount is replaced by the foreign amount times FCYEXRATE
                // rounded to 2 places, e.g. FCYDR 100.00 at 7.1234 gives 712.34. LINKGID maps the
                // line's ACCID to that year's cw_accitems_gl row, only accounts whose ACCID starts
                // with strACCID are kept, and lines with both sides zero are dropped.
                strDatalistSelectSQL.Append("(select GID,ORDNO,VKNO,VOUNO,ITEMNO,VOUDATE,EXPLAN,EXPLAN2"
                + ",DC=(SELECT top 1 DC FROM cw_accitems_gl WHERE GID=a.LINKGID),DR,CR,isnull((CASE WHEN DC='借' THEN (DR-CR) ELSE (CR-DR) END),0) as BLC,'" + userid + "' as [CREATEUSER],'" + companyid + "' as [CORPID] from (select GID,ORDNO,LINKGID=(SELECT top 1 GID FROM cw_accitems_gl WHERE ACCID=VW_cw_vouchers_vouitems_gl.ACCID and [YEAR]='" + yearStr + "')"
                + ",VKNO,VOUNO,ITEMNO,VOUDATE,(ACCYEAR+'-'+ACCMONTH) as ACCDATE,EXPLAN,2 as EXPLAN2"
                + ",DC=(CASE WHEN DC='D' THEN '借' ELSE '贷' END)"
                + ",(case when isnull(AMTDR,0)=0 THEN isnull(convert(numeric(18,2),round(FCYDR*FCYEXRATE,2)),0) else isnull(AMTDR,0) END) as DR"
                + ",(case when isnull(AMTCR,0)=0 THEN isnull(convert(numeric(18,2),round(FCYCR*FCYEXRATE,2)),0) else isnull(AMTCR,0) END) as CR"
                + " from VW_cw_vouchers_vouitems_gl where ISDELETE=0 and ISCHECKED=1" + CORPACCSQL + DEPTACCSQL + EMPLACCSQL + ITEMACCSQL + ") as a where (DR<>0 OR CR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "%' and [YEAR]='" + yearStr + "')");
                // strCondition is appended to every part, so it may only name columns that exist
                // in each of them, such as ACCDATE.
                if (!String.IsNullOrEmpty(strCondition))
                {
                    strDatalistSelectSQL.Append(" and " + strCondition);
                }
                strDatalistSelectSQL.Append(")");
                strDatalistSelectSQL.Append(" union ");
                // Part 2, EXPLAN2=1: opening balance per account and month, dated the 1st, summed
                // from the year-to-date ledger columns. NEWID gives each summary row its own GID,
                // which keeps UNION from merging identical summary rows and lets the balance pass
                // update each row by GID.
                strDatalistSelectSQL.Append("(SELECT newid() as GID,'' as VKNO,'' as ORDNO,0 as VOUNO,0 as ITEMNO,ACCDATE+'-01' as VOUDATE,'期初余额' as EXPLAN,1 as EXPLAN2"
                                            + ",DC"
                                            + ",isnull(sum(QTYYEARDR),0) as DR,isnull(sum(QTYYEARCR),0) as CR,isnull(sum(QTYYEARBLC),0) as BLC,'" + userid + "' as [CREATEUSER],'" + companyid + "' as [CORPID]");
                strDatalistSelectSQL.Append(" from (");
                // The ledger parts match ACCID with LIKE on strACCID as given, without the
                // trailing % used for voucher lines, and keep only rows with some nonzero movement
                // or carried balance. ACCDATEbgn is added to this part alone, so opening rows
                // exist only for the begin month.
                strDatalistSelectSQL.Append("select *,DC=(select top 1 DC from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and (QTYLASTBLC<>0 OR QTYDR<>0 OR QTYCR<>0 or QTYLASTDR<>0 or QTYLASTCR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "' and [YEAR]='" + yearStr + "')" + ACCDATEbgn + CORPACCSQLForGen + DEPTACCSQLForGen + EMPLACCSQLForGen + ITEMACCSQLForGen);
                if (!String.IsNullOrEmpty(strCondition))
                {
                    strDatalistSelectSQL.Append(" and " + strCondition);
                }
                strDatalistSelectSQL.Append(") as a");
                
                // Grouping by LINKGID, ACCDATE and DC yields one row per account per month.
                strDatalistSelectSQL.Append(" group by LINKGID,ACCDATE,DC)");
                strDatalistSelectSQL.Append(" union ");
                // Part 3, EXPLAN2=3: period total per account and month, dated the month's last
                // day: DATEADD adds a month to the 1st and subtracts one day, and style 23 formats
                // it as yyyy-mm-dd, e.g. 2023-02 gives 2023-02-28.
                strDatalistSelectSQL.Append("(SELECT newid() as GID,'' as ORDNO,'' as VKNO,0 as VOUNO,0 as ITEMNO,CONVERT(varchar(100),(DATEADD(mm,1,(ACCDATE+'-01'))-1),23) as VOUDATE,'本期合计' as EXPLAN,3 as EXPLAN2"
                                            + ",DC"
                                            + ",isnull(sum(QTYDR),0) as DR,isnull(sum(QTYCR),0) as CR,isnull(sum(QTYBLC),0) as BLC,'" + userid + "' as [CREATEUSER],'" + companyid + "' as [CORPID]");
                strDatalistSelectSQL.Append(" from (");
                // Same ledger filters as the opening part but without ACCDATEbgn, so the
                // strCondition range alone decides which months get a total.
                strDatalistSelectSQL.Append("select *,DC=(select top 1 DC from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and (QTYLASTBLC<>0 OR QTYDR<>0 OR QTYCR<>0 or QTYLASTDR<>0 or QTYLASTCR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "' and [YEAR]='" + yearStr + "')" + CORPACCSQLForGen + DEPTACCSQLForGen + EMPLACCSQLForGen + ITEMACCSQLForGen);
                if (!String.IsNullOrEmpty(strCondition))
                {
                    strDatalistSelectSQL.Append(" and " + strCondition);
                }
                strDatalistSelectSQL.Append(") as a");
                strDatalistSelectSQL.Append(" group by LINKGID,ACCDATE,DC)");
                strDatalistSelectSQL.Append(" union ");
                // Part 4, EXPLAN2=4: year-to-date total per account and month on the same last-day
                // date, sorting right after the period total. BLC is the month's summed
                // QTYLASTBLC; DR and CR come from the correlated sums below.
                strDatalistSelectSQL.Append("(SELECT newid() as GID,'' as ORDNO,'' as VKNO,0 as VOUNO,0 as ITEMNO,CONVERT(varchar(100),(DATEADD(mm,1,(ACCDATE+'-01'))-1),23) as VOUDATE,'本年累计' as EXPLAN,4 as EXPLAN2"
                                            + ",DC"
                                            + ",isnull(sum(QTYDR),0) as DR,isnull(sum(QTYCR),0) as CR,isnull(sum(QTYLASTBLC),0) as BLC,'" + userid + "' as [CREATEUSER],'" + companyid + "' as [CORPID]");
                strDatalistSelectSQL.Append(" from (");
                // Inner query over alias f: one row per account, month and company, carrying the
                // month's QTYLASTBLC sum plus subquery totals of debits and credits from January
                // up to f's month.
                strDatalistSelectSQL.Append("select LINKGID,ACCDATE,[CORPID],isnull(sum(QTYLASTBLC),0) as [QTYLASTBLC],DC=(select top 1 DC from [cw_accitems_gl] where gid=f.LINKGID)");
                strDatalistSelectSQL.Append(",QTYDR=((select isnull(sum(QTYDR),0) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and (QTYLASTBLC<>0 OR QTYDR<>0 OR QTYCR<>0 or QTYLASTDR<>0 or QTYLASTCR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "' and [YEAR]='" + yearStr + "')" + CORPACCSQLForGen + DEPTACCSQLForGen + EMPLACCSQLForGen + ITEMACCSQLForGen);
                if (!String.IsNullOrEmpty(strCondition))
                {
                    // The date bounds are rewritten by exact text match so the sum runs from
                    // January to the row's own month. Example: "ACCDATE>='2023-03' and
                    // ACCDATE<='2023-06'" becomes "ACCDATE>='2023-01' and ACCDATE<=f.ACCDATE",
                    // which for f.ACCDATE 2023-04 covers 2023-01 to 2023-04. If strCondition words
                    // the bounds differently, nothing is replaced and the original range applies.
                    string strConditionForGen = strCondition.Replace("ACCDATE>='" + ACCDATEbgnNew + "'", "ACCDATE>='" + yearStr + "-01'");
                    strConditionForGen = strConditionForGen.Replace("ACCDATE<='" + ACCDATEendNew + "'", "ACCDATE<=f.ACCDATE");
                    strDatalistSelectSQL.Append(" and " + strConditionForGen);
                }
                strDatalistSelectSQL.Append(")");
                strDatalistSelectSQL.Append(")");
                // Same rewrite for the credit side; the debit and credit subqueries must stay in
                // step.
                strDatalistSelectSQL.Append(",QTYCR=((select isnull(sum(QTYCR),0) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and (QTYLASTBLC<>0 OR QTYDR<>0 OR QTYCR<>0 or QTYLASTDR<>0 or QTYLASTCR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "' and [YEAR]='" + yearStr + "')" + CORPACCSQLForGen + DEPTACCSQLForGen + EMPLACCSQLForGen + ITEMACCSQLForGen);
                if (!String.IsNullOrEmpty(strCondition))
                {
                    string strConditionForGen = strCondition.Replace("ACCDATE>='" + ACCDATEbgnNew + "'", "ACCDATE>='" + yearStr + "-01'");
                    strConditionForGen = strConditionForGen.Replace("ACCDATE<='" + ACCDATEendNew + "'", "ACCDATE<=f.ACCDATE");
                    strDatalistSelectSQL.Append(" and " + strConditionForGen);
                }
                strDatalistSelectSQL.Append(")");
                strDatalistSelectSQL.Append(")");
                // The rows of f still use the original strCondition, so year totals appear only
                // for months inside the requested range.
                strDatalistSelectSQL.Append(" from cw_genleg_accitems as f where ISDELETE=0 and ISENABLE=1 and (QTYLASTBLC<>0 OR QTYDR<>0 OR QTYCR<>0 or QTYLASTDR<>0 or QTYLASTCR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "' and [YEAR]='" + yearStr + "')" + CORPACCSQLForGen + DEPTACCSQLForGen + EMPLACCSQLForGen + ITEMACCSQLForGen);
                if (!String.IsNullOrEmpty(strCondition))
                {
                    strDatalistSelectSQL.Append(" and " + strCondition);
                }
                // Groups by company as well as account and month; the outer query then groups
                // again by account, month and DC.
                strDatalistSelectSQL.Append(" GROUP BY LINKGID,ACCDATE,[CORPID]");
                strDatalistSelectSQL.Append(") as a");
                strDatalistSelectSQL.Append(" group by LINKGID,ACCDATE,DC)");
            }
            else if (strCURRENCY.Trim() == "RMB")
            {
                // RMB branch: the same four parts, but voucher lines take AMTDR and AMTCR without
                // conversion and must match FCYNO, ledger rows must match CURRENCY, and the
                // summaries use the AMT columns. The row's DC is the account's own direction from
                // cw_accitems_gl, while this first BLC uses the line's own side and is overwritten
                // by the balance pass.
                strDatalistSelectSQL.Append("(select GID,ORDNO,VKNO,VOUNO,ITEMNO,VOUDATE,EXPLAN,EXPLAN2"
                + ",DC=(SELECT top 1 DC FROM cw_accitems_gl WHERE GID=a.LINKGID),DR,CR,BLC,'" + userid + "' as [CREATEUSER],'" + companyid + "' as [CORPID] from (select GID,ORDNO,LINKGID=(SELECT top 1 GID FROM cw_accitems_gl WHERE ACCID=VW_cw_vouchers_vouitems_gl.ACCID and [YEAR]='" + yearStr + "')"
                + ",VKNO,VOUNO,ITEMNO,VOUDATE,(ACCYEAR+'-'+ACCMONTH) as ACCDATE,EXPLAN,2 as EXPLAN2"
                + ",DC=(CASE WHEN DC='D' THEN '借' ELSE '贷' END)"
                + ",AMTDR as DR"
                + ",AMTCR as CR"
                + ",isnull((CASE WHEN DC='D' THEN (AMTDR-AMTCR) ELSE (AMTCR-AMTDR) END),0) as BLC"
                + " from VW_cw_vouchers_vouitems_gl where ISDELETE=0 and ISCHECKED=1 and (AMTDR<>0 OR AMTCR<>0)" + CORPACCSQL + DEPTACCSQL + EMPLACCSQL + ITEMACCSQL + " and FCYNO='" + strCURRENCY + "') as a where LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "%' and [YEAR]='" + yearStr + "')");
                if (!String.IsNullOrEmpty(strCondition))
                {
                    strDatalistSelectSQL.Append(" and " + strCondition);
                }
                strDatalistSelectSQL.Append(")");
                strDatalistSelectSQL.Append(" union ");
                // Opening balance in RMB from AMTYEARDR, AMTYEARCR and AMTYEARBLC, limited to the
                // begin month by ACCDATEbgn.
                strDatalistSelectSQL.Append("(SELECT newid() as GID,'' as ORDNO,'' as VKNO,0 as VOUNO,0 as ITEMNO,ACCDATE+'-01' as VOUDATE,'期初余额' as EXPLAN,1 as EXPLAN2"
                                            + ",DC"
                                            + ",isnull(sum(AMTYEARDR),0) as DR,isnull(sum(AMTYEARCR),0) as CR,isnull(sum(AMTYEARBLC),0) as BLC,'" + userid + "' as [CREATEUSER],'" + companyid + "' as [CORPID]");
                strDatalistSelectSQL.Append(" from (");
                // Unlike the combined branch, ledger rows are restricted to the chosen currency
                // here.
                strDatalistSelectSQL.Append("select *,DC=(select top 1 DC from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "' and (AMTLASTBLC<>0 OR AMTDR<>0 OR AMTCR<>0 or AMTLASTDR<>0 or AMTLASTCR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "' and [YEAR]='" + yearStr + "')" + ACCDATEbgn + CORPACCSQLForGen + DEPTACCSQLForGen + EMPLACCSQLForGen + ITEMACCSQLForGen);
                if (!String.IsNullOrEmpty(strCondition))
                {
                    strDatalistSelectSQL.Append(" and " + strCondition);
                }
                strDatalistSelectSQL.Append(") as a");
                
                strDatalistSelectSQL.Append(" group by LINKGID,ACCDATE,DC)");
                strDatalistSelectSQL.Append(" union ");
                // Period total in RMB; EXPLAN2=3 and the month-end date place it after the month's
                // voucher lines.
                strDatalistSelectSQL.Append("(SELECT newid() as GID,'' as ORDNO,'' as VKNO,0 as VOUNO,0 as ITEMNO,CONVERT(varchar(100),(DATEADD(mm,1,(ACCDATE+'-01'))-1),23) as VOUDATE,'本期合计' as EXPLAN,3 as EXPLAN2"
                                            + ",DC"
                                            + ",isnull(sum(AMTDR),0) as DR,isnull(sum(AMTCR),0) as CR,isnull(sum(AMTBLC),0) as BLC,'" + userid + "' as [CREATEUSER],'" + companyid + "' as [CORPID]");
                strDatalistSelectSQL.Append(" from (");
                strDatalistSelectSQL.Append("select *,DC=(select top 1 DC from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "' and (AMTLASTBLC<>0 OR AMTDR<>0 OR AMTCR<>0 or AMTLASTDR<>0 or AMTLASTCR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "' and [YEAR]='" + yearStr + "')" + CORPACCSQLForGen + DEPTACCSQLForGen + EMPLACCSQLForGen + ITEMACCSQLForGen);
                if (!String.IsNullOrEmpty(strCondition))
                {
                    strDatalistSelectSQL.Append(" and " + strCondition);
                }
                strDatalistSelectSQL.Append(") as a");
                strDatalistSelectSQL.Append(" group by LINKGID,ACCDATE,DC)");
                strDatalistSelectSQL.Append(" union ");
                // Year-to-date in RMB, built exactly like the combined branch with AMT columns in
                // place of QTY columns.
                strDatalistSelectSQL.Append("(SELECT newid() as GID,'' as ORDNO,'' as VKNO,0 as VOUNO,0 as ITEMNO,CONVERT(varchar(100),(DATEADD(mm,1,(ACCDATE+'-01'))-1),23) as VOUDATE,'本年累计' as EXPLAN,4 as EXPLAN2"
                                            + ",DC"
                                            + ",isnull(sum(AMTDR),0) as DR,isnull(sum(AMTCR),0) as CR,isnull(sum(AMTLASTBLC),0) as BLC,'" + userid + "' as [CREATEUSER],'" + companyid + "' as [CORPID]");
                strDatalistSelectSQL.Append(" from (");
                strDatalistSelectSQL.Append("select LINKGID,ACCDATE,[CORPID],isnull(sum(AMTLASTBLC),0) as [AMTLASTBLC],DC=(select top 1 DC from [cw_accitems_gl] where gid=f.LINKGID)");
                strDatalistSelectSQL.Append(",AMTDR=((select isnull(sum(AMTDR),0) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "' and (AMTLASTBLC<>0 OR AMTDR<>0 OR AMTCR<>0 or AMTLASTDR<>0 or AMTLASTCR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "' and [YEAR]='" + yearStr + "')" + CORPACCSQLForGen + DEPTACCSQLForGen + EMPLACCSQLForGen + ITEMACCSQLForGen);
                if (!String.IsNullOrEmpty(strCondition))
                {
                    // Same January-to-f.ACCDATE rewrite as in the combined branch, applied to each
                    // correlated sum.
                    string strConditionForGen = strCondition.Replace("ACCDATE>='" + ACCDATEbgnNew + "'", "ACCDATE>='" + yearStr + "-01'");
                    strConditionForGen = strConditionForGen.Replace("ACCDATE<='" + ACCDATEendNew + "'", "ACCDATE<=f.ACCDATE");
                    strDatalistSelectSQL.Append(" and " + strConditionForGen);
                }
                strDatalistSelectSQL.Append(")");
                strDatalistSelectSQL.Append(")");
                strDatalistSelectSQL.Append(",AMTCR=((select isnull(sum(AMTCR),0) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "' and (AMTLASTBLC<>0 OR AMTDR<>0 OR AMTCR<>0 or AMTLASTDR<>0 or AMTLASTCR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "' and [YEAR]='" + yearStr + "')" + CORPACCSQLForGen + DEPTACCSQLForGen + EMPLACCSQLForGen + ITEMACCSQLForGen);
                if (!String.IsNullOrEmpty(strCondition))
                {
                    string strConditionForGen = strCondition.Replace("ACCDATE>='" + ACCDATEbgnNew + "'", "ACCDATE>='" + yearStr + "-01'");
                    strConditionForGen = strConditionForGen.Replace("ACCDATE<='" + ACCDATEendNew + "'", "ACCDATE<=f.ACCDATE");
                    strDatalistSelectSQL.Append(" and " + strConditionForGen);
                }
                strDatalistSelectSQL.Append(")");
                strDatalistSelectSQL.Append(")");
                strDatalistSelectSQL.Append(" from cw_genleg_accitems as f where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "' and (AMTLASTBLC<>0 OR AMTDR<>0 OR AMTCR<>0 or AMTLASTDR<>0 or AMTLASTCR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "' and [YEAR]='" + yearStr + "')" + CORPACCSQLForGen + DEPTACCSQLForGen + EMPLACCSQLForGen + ITEMACCSQLForGen);
                if (!String.IsNullOrEmpty(strCondition))
                {
                    strDatalistSelectSQL.Append(" and " + strCondition);
                }
                strDatalistSelectSQL.Append(" GROUP BY LINKGID,ACCDATE,[CORPID]");
                strDatalistSelectSQL.Append(") as a");
                strDatalistSelectSQL.Append(" group by LINKGID,ACCDATE,DC)");
            }
            else
            {
                // Foreign-currency branch for any other code, matched against FCYNO and CURRENCY,
                // reporting FCY amounts in that currency with no exchange-rate conversion.
                strDatalistSelectSQL.Append("(select GID,ORDNO,VKNO,VOUNO,ITEMNO,VOUDATE,EXPLAN,EXPLAN2"
                + ",DC=(SELECT top 1 DC FROM cw_accitems_gl WHERE GID=a.LINKGID),DR,CR,BLC,'" + userid + "' as [CREATEUSER],'" + companyid + "' as [CORPID] from (select GID,ORDNO,LINKGID=(SELECT top 1 GID FROM cw_accitems_gl WHERE ACCID=VW_cw_vouchers_vouitems_gl.ACCID and [YEAR]='" + yearStr + "')"
                + ",VKNO,VOUNO,ITEMNO,VOUDATE,(ACCYEAR+'-'+ACCMONTH) as ACCDATE,EXPLAN,2 as EXPLAN2"
                + ",DC=(CASE WHEN DC='D' THEN '借' ELSE '贷' END)"
                + ",FCYDR as DR"
                + ",FCYCR as CR"
                + ",isnull((CASE WHEN DC='D' THEN (FCYDR-FCYCR) ELSE (FCYCR-FCYDR) END),0) as BLC"
                + " from VW_cw_vouchers_vouitems_gl where ISDELETE=0 and ISCHECKED=1 and (FCYDR<>0 OR FCYCR<>0)" + CORPACCSQL + DEPTACCSQL + EMPLACCSQL + ITEMACCSQL + " and FCYNO='" + strCURRENCY + "') as a where LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "%' and [YEAR]='" + yearStr + "')");
                if (!String.IsNullOrEmpty(strCondition))
                {
                    strDatalistSelectSQL.Append(" and " + strCondition);
                }
                strDatalistSelectSQL.Append(")");
                strDatalistSelectSQL.Append(" union ");
                // Opening balance in the foreign currency from the FCYYEAR columns, begin month
                // only.
                strDatalistSelectSQL.Append("(SELECT newid() as GID,'' as ORDNO,'' as VKNO,0 as VOUNO,0 as ITEMNO,ACCDATE+'-01' as VOUDATE,'期初余额' as EXPLAN,1 as EXPLAN2"
                                            + ",DC"
                                            + ",isnull(sum(FCYYEARDR),0) as DR,isnull(sum(FCYYEARCR),0) as CR,isnull(sum(FCYYEARBLC),0) as BLC,'" + userid + "' as [CREATEUSER],'" + companyid + "' as [CORPID]");
                strDatalistSelectSQL.Append(" from (");
                strDatalistSelectSQL.Append("select *,DC=(select top 1 DC from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "' and (FCYLASTBLC<>0 OR FCYDR<>0 OR FCYCR<>0 or FCYLASTDR<>0 or FCYLASTCR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "' and [YEAR]='" + yearStr + "')" + ACCDATEbgn + CORPACCSQLForGen + DEPTACCSQLForGen + EMPLACCSQLForGen + ITEMACCSQLForGen);
                if (!String.IsNullOrEmpty(strCondition))
                {
                    strDatalistSelectSQL.Append(" and " + strCondition);
                }
                strDatalistSelectSQL.Append(") as a");
                strDatalistSelectSQL.Append(" group by LINKGID,ACCDATE,DC)");
                strDatalistSelectSQL.Append(" union ");
                // Period total in the foreign currency from FCYDR, FCYCR and FCYBLC.
                strDatalistSelectSQL.Append("(SELECT newid() as GID,'' as ORDNO,'' as VKNO,0 as VOUNO,0 as ITEMNO,CONVERT(varchar(100),(DATEADD(mm,1,(ACCDATE+'-01'))-1),23) as VOUDATE,'本期合计' as EXPLAN,3 as EXPLAN2"
                                            + ",DC"
                                            + ",isnull(sum(FCYDR),0) as DR,isnull(sum(FCYCR),0) as CR,isnull(sum(FCYBLC),0) as BLC,'" + userid + "' as [CREATEUSER],'" + companyid + "' as [CORPID]");
                strDatalistSelectSQL.Append(" from (");
                strDatalistSelectSQL.Append("select *,DC=(select top 1 DC from [cw_accitems_gl] where gid=cw_genleg_accitems.LINKGID) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "' and (FCYLASTBLC<>0 OR FCYDR<>0 OR FCYCR<>0 or FCYLASTDR<>0 or FCYLASTCR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "' and [YEAR]='" + yearStr + "')" + CORPACCSQLForGen + DEPTACCSQLForGen + EMPLACCSQLForGen + ITEMACCSQLForGen);
                if (!String.IsNullOrEmpty(strCondition))
                {
                    strDatalistSelectSQL.Append(" and " + strCondition);
                }
                strDatalistSelectSQL.Append(") as a");
                strDatalistSelectSQL.Append(" group by LINKGID,ACCDATE,DC)");
                strDatalistSelectSQL.Append(" union ");
                // Year-to-date in the foreign currency; BLC from FCYLASTBLC, DR and CR from the
                // January-to-month sums.
                strDatalistSelectSQL.Append("(SELECT newid() as GID,'' as ORDNO,'' as VKNO,0 as VOUNO,0 as ITEMNO,CONVERT(varchar(100),(DATEADD(mm,1,(ACCDATE+'-01'))-1),23) as VOUDATE,'本年累计' as EXPLAN,4 as EXPLAN2"
                                            + ",DC"
                                            + ",isnull(sum(FCYDR),0) as DR,isnull(sum(FCYCR),0) as CR,isnull(sum(FCYLASTBLC),0) as BLC,'" + userid + "' as [CREATEUSER],'" + companyid + "' as [CORPID]");
                strDatalistSelectSQL.Append(" from (");
                strDatalistSelectSQL.Append("select LINKGID,ACCDATE,[CORPID],isnull(sum(FCYLASTBLC),0) as [FCYLASTBLC],DC=(select top 1 DC from [cw_accitems_gl] where gid=f.LINKGID)");
                strDatalistSelectSQL.Append(",FCYDR=((select isnull(sum(FCYDR),0) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "' and (FCYLASTBLC<>0 OR FCYDR<>0 OR FCYCR<>0 or FCYLASTDR<>0 or FCYLASTCR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "' and [YEAR]='" + yearStr + "')" + CORPACCSQLForGen + DEPTACCSQLForGen + EMPLACCSQLForGen + ITEMACCSQLForGen);
                if (!String.IsNullOrEmpty(strCondition))
                {
                    string strConditionForGen = strCondition.Replace("ACCDATE>='" + ACCDATEbgnNew + "'", "ACCDATE>='" + yearStr + "-01'");
                    strConditionForGen = strConditionForGen.Replace("ACCDATE<='" + ACCDATEendNew + "'", "ACCDATE<=f.ACCDATE");
                    strDatalistSelectSQL.Append(" and " + strConditionForGen);
                }
                strDatalistSelectSQL.Append(")");
                strDatalistSelectSQL.Append(")");
                strDatalistSelectSQL.Append(",FCYCR=((select isnull(sum(FCYCR),0) from cw_genleg_accitems where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "' and (FCYLASTBLC<>0 OR FCYDR<>0 OR FCYCR<>0 or FCYLASTDR<>0 or FCYLASTCR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "' and [YEAR]='" + yearStr + "')" + CORPACCSQLForGen + DEPTACCSQLForGen + EMPLACCSQLForGen + ITEMACCSQLForGen);
                if (!String.IsNullOrEmpty(strCondition))
                {
                    string strConditionForGen = strCondition.Replace("ACCDATE>='" + ACCDATEbgnNew + "'", "ACCDATE>='" + yearStr + "-01'");
                    strConditionForGen = strConditionForGen.Replace("ACCDATE<='" + ACCDATEendNew + "'", "ACCDATE<=f.ACCDATE");
                    strDatalistSelectSQL.Append(" and " + strConditionForGen);
                }
                strDatalistSelectSQL.Append(")");
                strDatalistSelectSQL.Append(")");
                strDatalistSelectSQL.Append(" from cw_genleg_accitems as f where ISDELETE=0 and ISENABLE=1 and CURRENCY='" + strCURRENCY + "' and (FCYLASTBLC<>0 OR FCYDR<>0 OR FCYCR<>0 or FCYLASTDR<>0 or FCYLASTCR<>0) and LINKGID in (select GID from cw_accitems_gl where ACCID like '" + strACCID + "' and [YEAR]='" + yearStr + "')" + CORPACCSQLForGen + DEPTACCSQLForGen + EMPLACCSQLForGen + ITEMACCSQLForGen);
                if (!String.IsNullOrEmpty(strCondition))
                {
                    strDatalistSelectSQL.Append(" and " + strCondition);
                }
                strDatalistSelectSQL.Append(" GROUP BY LINKGID,ACCDATE,[CORPID]");
                strDatalistSelectSQL.Append(") as a");
                strDatalistSelectSQL.Append(" group by LINKGID,ACCDATE,DC)");
            }

            // Step 1 clears this user's and company's earlier rows in its own transaction,
            // committed before the insert starts.
            System.Data.SqlClient.SqlTransaction mytran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction);//创建事务
            try
            {
                string sqlStr = "delete from [cw_glDetail_rpt_temp] where CREATEUSER='" + userid + "' and CORPID='" + companyid + "'";
                resCount = SqlHelper.ExecuteNonQuery(mytran, System.Data.CommandType.Text, sqlStr, null);
                if (resCount < 0)
                {
                    resResult = -3;
                    mytran.Rollback();
                }
                resResult = 1;
                mytran.Commit();
            }
            catch (Exception ex)
            {
                mytran.Rollback();
                resResult = -6;
                throw ex;
            }
            finally
            {
                // Closes the helper's connection and disposes the transaction whether the step
                // succeeded or threw, before the next step opens a new one.
                SqlHelper.CloseConnection();
                if (mytran != null) mytran.Dispose();
            }

            mytran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction);//创建事务
            try
            {
                // Step 2 is a single INSERT ... SELECT of the UNION; positions, not names, map the
                // union columns to this list, so any change to either list must keep them aligned.
                string strInsSQL2 = "insert into [cw_glDetail_rpt_temp]([GID],[ORDNO],[VKNO],[VOUNO],ITEMNO,[VOUDATE],[EXPLAN],[EXPLAN2],[DC],[DR],[CR],[BLC],[CREATEUSER],[CORPID]) " + strDatalistSelectSQL;
                resCount = SqlHelper.ExecuteNonQuery(mytran, System.Data.CommandType.Text, strInsSQL2, null);
                if (resCount < 0)
                {
                    resResult = -4;
                    mytran.Rollback();
                }
                resResult = 1;
                mytran.Commit();
            }
            catch (Exception ex)
            {
                mytran.Rollback();
                resResult = -6;
                throw ex;
            }
            finally
            {
                SqlHelper.CloseConnection();
                if (mytran != null) mytran.Dispose();
            }

            mytran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction);//创建事务
            try
            {
                // Step 3 reads the new rows back in report order, which the running balance
                // depends on: each row's balance includes every row sorted before it.
                string strSqlbak = "select * from cw_glDetail_rpt_temp where 1=1 and [CREATEUSER]='" + userid + "' and [CORPID]='" + companyid + "' order by VOUDATE,EXPLAN2,VKNO,convert(INT,VOUNO),ITEMNO";
                DataSet dsbak;
                dsbak = baseDA.GetAllSQL(strSqlbak);
                // A null DataSet or an empty first table skips the balance pass, leaving the
                // inserted balances as they are.
                if (dsbak != null)
                {
                    if (dsbak.Tables[0].Rows.Count > 0)
                    {
                        // Running debit and credit totals span the whole ordered row set.
                        decimal CR = 0;
                        decimal DR = 0;
                        decimal BLC = 0;
                        for (int iDs = 0; iDs < dsbak.Tables[0].Rows.Count; iDs++)
                        {
                            string DCDs = dsbak.Tables[0].Rows[iDs]["DC"].ToString();
                            // Year-to-date rows (本年累计) are skipped, so they keep the BLC inserted
                            // from the ledger.
                            if (dsbak.Tables[0].Rows[iDs]["EXPLAN"].ToString() != "本年累计")
                            {
                                // Opening rows and voucher lines feed the running totals; period
                                // total rows (本期合计) only receive the current balance.
                                if (dsbak.Tables[0].Rows[iDs]["EXPLAN"].ToString() != "本期合计")
                                {
                                    // Each row adds to one side only, whichever has the larger
                                    // absolute value, using its signed value; ties, including both
                                    // zero, go to credit. Example on a 借 account: opening DR 500
                                    // CR 200 adds 500 to DR, balance 500; a line DR 0 CR 100 adds
                                    // 100 to CR, balance 400.
                                    decimal drThis = decimal.Parse(dsbak.Tables[0].Rows[iDs]["DR"].ToString());
                                    if (drThis < 0)
                                    {
                                        drThis = drThis * -1;
                                    }
                                    decimal crThis = decimal.Parse(dsbak.Tables[0].Rows[iDs]["CR"].ToString());
                                    if (crThis < 0)
                                    {
                                        crThis = crThis * -1;
                                    }
                                    if (drThis > crThis)
                                    {
                                        DR = DR + decimal.Parse(dsbak.Tables[0].Rows[iDs]["DR"].ToString());
                                    }
                                    else
                                    {
                                        CR = CR + decimal.Parse(dsbak.Tables[0].Rows[iDs]["CR"].ToString());
                                    }
                                    BLC = DR - CR;

                                    // The balance direction follows the row's DC: 借 accounts
                                    // report DR minus CR, all others CR minus DR.
                                    if (DCDs.Trim() == "借")
                                    {
                                        BLC = DR - CR;
                                    }
                                    else
                                    {
                                        BLC = CR - DR;
                                    }
                                    // Writes the balance back to this row only, matched by its GID
                                    // within the caller's rows.
                                    string strInsDS = "update [cw_glDetail_rpt_temp] set BLC=" + BLC + " where GID='" + dsbak.Tables[0].Rows[iDs]["GID"].ToString() + "' and [CREATEUSER]='" + userid + "' and [CORPID]='" + companyid + "'";

                                    resCount = SqlHelper.ExecuteNonQuery(mytran, System.Data.CommandType.Text, strInsDS, null);
                                    if (resCount < 0)
                                    {
                                        resResult = -5;
                                        mytran.Rollback();
                                    }
                                }
                                else
                                {
                                    // A period total row takes the balance reached after all rows
                                    // sorted before it, i.e. including that month's opening and
                                    // voucher lines.
                                    string strInsDS = "update [cw_glDetail_rpt_temp] set BLC=" + BLC + " where GID='" + dsbak.Tables[0].Rows[iDs]["GID"].ToString() + "' and [CREATEUSER]='" + userid + "' and [CORPID]='" + companyid + "'";

                                    resCount = SqlHelper.ExecuteNonQuery(mytran, System.Data.CommandType.Text, strInsDS, null);
                                    if (resCount < 0)
                                    {
                                        resResult = -5;
                                        mytran.Rollback();
                                    }
                                }
                            }
                        }
                    }
                }
                resResult = 1;
                mytran.Commit();
            }
            catch (Exception ex)
            {
                mytran.Rollback();
                resResult = -6;
                throw ex;
            }
            finally
            {
                SqlHelper.CloseConnection();
                if (mytran != null) mytran.Dispose();
            }

            // Returns only the unordered SELECT text; callers add their own ORDER BY, as
            // GetDataList does.
            System.Text.StringBuilder strSqlRes = new System.Text.StringBuilder();
            strSqlRes.Append("SELECT * from [cw_glDetail_rpt_temp] where CREATEUSER='" + userid + "' and CORPID='" + companyid + "'");

            return strSqlRes.ToString();
        }

        /// <summary>
        /// Doubles each single quote so the value can sit between quotes in a SQL literal, e.g. a'b
        /// becomes a''b; null is returned as null.
        /// </summary>
        private static string SqlSafe(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Runs the query on the Enterprise Library default database and maps each row, in reader
        /// order, to a RptCwGLDetail with GID, VKNO, VOUNO, VOUDATE, DR, CR, BLC, EXPLAN, DC and
        /// ORDNO; EXPLAN2 and ITEMNO are not copied. The using block disposes the reader.
        /// </summary>
        private static List<CalbeRo.MvcShipping.Models.RptCwGLDetail.RptCwGLDetail> SetData(System.Text.StringBuilder strSql)
        {
            List<CalbeRo.MvcShipping.Models.RptCwGLDetail.RptCwGLDetail> CwvouchersList = new List<CalbeRo.MvcShipping.Models.RptCwGLDetail.RptCwGLDetail>();
            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    CalbeRo.MvcShipping.Models.RptCwGLDetail.RptCwGLDetail tmodel = new CalbeRo.MvcShipping.Models.RptCwGLDetail.RptCwGLDetail();
                    tmodel.GID = dr["GID"] == null ? "" : Convert.ToString(dr["GID"]);
                    tmodel.VKNO = dr["VKNO"] == null ? "" : Convert.ToString(dr["VKNO"]);
                    tmodel.VOUNO = dr["VOUNO"] == null ? "" : Convert.ToString(dr["VOUNO"]);
                    // VOUDATE stays text, so detail dates and the yyyy-mm-dd summary dates keep
                    // the format the scratch table returns.
                    tmodel.VOUDATE = dr["VOUDATE"] == null ? "" : Convert.ToString(dr["VOUDATE"]);
                    tmodel.DR = dr["DR"] == null ? 0 : Convert.ToDecimal(dr["DR"]);
                    tmodel.CR = dr["CR"] == null ? 0 : Convert.ToDecimal(dr["CR"]);
                    tmodel.BLC = dr["BLC"] == null ? 0 : Convert.ToDecimal(dr["BLC"]);
                    tmodel.EXPLAN = dr["EXPLAN"] == null ? "" : Convert.ToString(dr["EXPLAN"]);
                    tmodel.DC = dr["DC"] == null ? "" : Convert.ToString(dr["DC"]);
                    tmodel.ORDNO = dr["ORDNO"] == null ? "" : Convert.ToString(dr["ORDNO"]);
                    CwvouchersList.Add(tmodel);
                }
                dr.Close();
            }
            return CwvouchersList;
        }

        #region

        /// <summary>
        /// Lists every CODENAME from code_currency, followed by the combined-currency entry.
        /// </summary>
        public static List<CalbeRo.Areas.CommMng.Models.CodeCurrencyModel> GetCodeCurrencyList()
        {
            string strSql = "select * from [code_currency]";
            return SetCodeCurrencyData(strSql);
        }

        private static List<CalbeRo.Areas.CommMng.Models.CodeCurrencyModel> SetCodeCurrencyData(string strSql)
        {
            List<CalbeRo.Areas.CommMng.Models.CodeCurrencyModel> CodeCurrencyList = new List<CalbeRo.Areas.CommMng.Models.CodeCurrencyModel>();
            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql))
            {
                while (dr.Read())
                {
                    CalbeRo.Areas.CommMng.Models.CodeCurrencyModel tmodel = new CalbeRo.Areas.CommMng.Models.CodeCurrencyModel();
                    tmodel.CODENAME = Convert.ToString(dr["CODENAME"]);
                    CodeCurrencyList.Add(tmodel);
                }
                dr.Close();
            }
            // Appends 综合本位币 last; GetDataListSQL compares the trimmed currency with this exact
            // text to choose its combined branch, so the two strings must stay identical.
            CalbeRo.Areas.CommMng.Models.CodeCurrencyModel tmodelnew = new CalbeRo.Areas.CommMng.Models.CodeCurrencyModel();
            tmodelnew.CODENAME = "综合本位币";
            CodeCurrencyList.Add(tmodelnew);
            return CodeCurrencyList;
        }
        #endregion
    }
}
