/*
 * Builds the data for a customer profit comparison report by running one parameterized SQL query
 * over the bill view v_op_bill, left-joined to the gain summary view v_op_gain_sum on BSNO. Each
 * returned bill row carries its own RMB, USD, other and total amounts. It also carries four grand
 * totals, and each total comes from a scalar subquery that repeats the outer filter block, so any
 * change to a filter must be made in all five copies. The reader writes the rows by hand into a
 * JavaScript array string. The public arrearage method takes the company ID from session, passes
 * it with the filters to GetCompareCustomerArrearageInfoList and returns that method's string
 * unchanged.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Newtonsoft.Json;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Text;
using CalbeRo.MvcShipping.Models;
using CalbeRo.MvcShipping.Helper;
using System.Resources;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using NPOI.SS.Util;
using NPOI.HSSF.Util;

namespace CalbeRo.MvcShipping.Controllers
{
    /// <summary>
    /// 利润比较报表分析
    /// </summary>
    public partial class MsRptOpProfitCompareController : Controller
    {
        /// <summary>
        /// 客户收益信息
        /// </summary>
        private string GetCompareCustomerGainInfoList(string companyID, string strOPYear, string strOPMonth, string strParam, 
            string strBSSOURCE, string strSALE, string strBSTYPE, string strCUSTOMERNAME, string strLANE, string strOPLBNAME, 
            string strACCDATEBGN, string strACCDATEEND)
        {
            // The SQL text is built only from fixed fragments, with each filter added as a
            // condition only when its input is present. All input values are bound later as named
            // parameters, so the text never contains caller data. The query text must be complete
            // before the command is created below.
            StringBuilder strSqlBd = new StringBuilder();
            string strFilter = "1=1";
            // After this, null, "", "undefined" and "null" all mean "no filter" for these inputs,
            // because the later tests only compare strings. strParam and strLANE are not
            // normalized here, so their own tests check for null explicitly.
            strOPYear = strOPYear ?? ""; strOPMonth = strOPMonth ?? ""; strACCDATEBGN = strACCDATEBGN ?? ""; strACCDATEEND = strACCDATEEND ?? "";
            strCUSTOMERNAME = strCUSTOMERNAME ?? ""; strSALE = strSALE ?? ""; strBSTYPE = strBSTYPE ?? ""; strOPLBNAME = strOPLBNAME ?? ""; strBSSOURCE = strBSSOURCE ?? "";

            // Despite its name, MONTHNAME is the whole date. Style 111 renders OPDATE as
            // yyyy/mm/dd, and taking the first 10 characters keeps year, month and day; the final
            // ORDER BY uses the same expression.
            strSqlBd.AppendLine("select SUBSTRING(CONVERT(char(15),A.OPDATE, 111), 1, 10) MONTHNAME,A.MBLNO,  ");
            strSqlBd.AppendLine("A.CUSTOMERNAME, ");
            strSqlBd.AppendLine("A.CNTRTOTAL, ");
            strSqlBd.AppendLine("A.PORTDISCHARGE, ");
            strSqlBd.AppendLine("A.OP, ");
            strSqlBd.AppendLine("A.SALE, ");
            strSqlBd.AppendLine("A.BSSOURCE, ");
            strSqlBd.AppendLine("A.BSTYPE, ");
            strSqlBd.AppendLine("A.LANE,  ");

            //人民币、美元
            strSqlBd.AppendLine("(B.RMBDR-B.RMBCR) AS RMBAMOUNT, ");
            // This scalar subquery is not correlated with the outer row. It sums RMB debit minus
            // credit over every bill that matches the same filters, so all returned rows carry the
            // same SUMRMBAMOUNT. If its conditions drift from the outer WHERE, the grand total
            // will no longer match the listed rows.
            strSqlBd.AppendLine("(select SUM(B1.RMBDR-B1.RMBCR) from v_op_bill as A1 ");
            strSqlBd.AppendLine("left join v_op_gain_sum as B1 on A1.BSNO=B1.BSNO ");
            // The non-NULL tests on the B1 columns discard bills that have no gain summary row or
            // no RMB figures, even though the join is a left join.
            strSqlBd.AppendLine("where A1.CUSTOMERNAME is not NULL and A1.CUSTOMERNAME<>'' and B1.RMBDR is not NULL and B1.RMBCR is not NULL ");
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                // The year test takes characters 1 to 4 of the yyyy/mm/dd text, so @OPYEAR has to
                // be the four-digit year.
                strSqlBd.AppendLine("and SUBSTRING(CONVERT(char(15), A1.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                // The month test takes characters 6 and 7, which are zero-padded. A month value of
                // "07" matches, but "7" can never match because the comparison is between strings.
                strSqlBd.AppendLine("and SUBSTRING(CONVERT(char(15), A1.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                // Both range bounds arrive as strings and are compared directly with OPDATE. The
                // end bound gets a time suffix when its parameter is bound further down.
                strSqlBd.AppendLine("and A1.OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                strSqlBd.AppendLine("and A1.OPDATE<=@ACCDATEEND");
            }
            // A non-empty strParam without a "/" is treated as a customer name and takes precedence
            // over strCUSTOMERNAME; only one of the two customer conditions is appended.
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                strSqlBd.AppendLine("and A1.CUSTOMERNAME=@PARAM");
            }
            else if (strParam != null && strParam.IndexOf("/") != -1)
            {
                // This branch is reached only when strParam matches the yyyy/m/d pattern, since
                // any other value containing "/" already took the customer branch. The test is an
                // exact equality with OPDATE, not a day range.
                strSqlBd.AppendLine("and A1.OPDATE=@PARAM ");
            }
            else if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                // strCUSTOMERNAME applies only when strParam is null, "", "undefined" or "null".
                // In those cases neither of the two branches above is taken.
                strSqlBd.AppendLine("and A1.CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                strSqlBd.AppendLine("and A1.SALE=@SALE");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                strSqlBd.AppendLine("and A1.BSTYPE=@BSTYPE");
            }
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                // The input is named OPLBNAME but is compared with the OPLB column.
                strSqlBd.AppendLine("and A1.OPLB=@OPLBNAME");
            }
            // strLANE was not normalized at the top, so null is excluded here before the string
            // comparisons.
            if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                strSqlBd.AppendLine("and A1.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSqlBd.AppendLine("and A1.BSSOURCE=@BSSOURCE");
            }
            // This closes the RMB subquery. The trailing comma continues the outer select list.
            strSqlBd.AppendLine(") as SUMRMBAMOUNT, ");

            //美元
            strSqlBd.AppendLine("(B.USDDR-B.USDCR) AS USDAMOUNT, ");
            // The USD total follows the RMB pattern but tests the USD columns for NULL. A bill
            // whose USD figures are missing can therefore count toward SUMRMBAMOUNT but not toward
            // SUMUSDAMOUNT.
            strSqlBd.AppendLine("(select SUM(B2.USDDR-B2.USDCR) from v_op_bill as A2 ");
            strSqlBd.AppendLine("left join v_op_gain_sum as B2 on A2.BSNO=B2.BSNO ");
            strSqlBd.AppendLine("where A2.CUSTOMERNAME is not NULL and A2.CUSTOMERNAME<>'' and B2.USDDR is not NULL and B2.USDCR is not NULL ");
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                strSqlBd.AppendLine("and SUBSTRING(CONVERT(char(15), A2.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                strSqlBd.AppendLine("and SUBSTRING(CONVERT(char(15), A2.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                strSqlBd.AppendLine("and A2.OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                strSqlBd.AppendLine("and A2.OPDATE<=@ACCDATEEND");
            }
            // This is the same customer-or-date choice as in the RMB block, using alias A2. All
            // subqueries and the outer query reuse the same parameter names, and each name is
            // bound once for the whole command.
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                strSqlBd.AppendLine("and A2.CUSTOMERNAME=@PARAM");
            }
            else if (strParam != null && strParam.IndexOf("/") != -1)
            {
                strSqlBd.AppendLine("and A2.OPDATE=@PARAM ");
            }
            else if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                strSqlBd.AppendLine("and A2.CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                strSqlBd.AppendLine("and A2.SALE=@SALE");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                strSqlBd.AppendLine("and A2.BSTYPE=@BSTYPE");
            }
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                strSqlBd.AppendLine("and A2.OPLB=@OPLBNAME");
            }
            if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                strSqlBd.AppendLine("and A2.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSqlBd.AppendLine("and A2.BSSOURCE=@BSSOURCE");
            }
            strSqlBd.AppendLine(") as SUMUSDAMOUNT, ");

            //其他
            strSqlBd.AppendLine("(B.OTDR-B.OTCR) OTAMOUNT, ");
            // The other-currency total uses aliases A4 and B4 and is listed before the overall
            // total, which uses A3 and B3. The aliases only need to differ from each other and
            // from the outer A and B.
            strSqlBd.AppendLine("(select SUM(B4.OTDR-B4.OTCR) from v_op_bill as A4 ");
            strSqlBd.AppendLine("left join v_op_gain_sum as B4 on A4.BSNO=B4.BSNO ");
            strSqlBd.AppendLine("where A4.CUSTOMERNAME is not NULL and A4.CUSTOMERNAME<>'' and B4.OTDR is not NULL and B4.OTCR is not NULL ");
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                strSqlBd.AppendLine("and SUBSTRING(CONVERT(char(15), A4.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                strSqlBd.AppendLine("and SUBSTRING(CONVERT(char(15), A4.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                strSqlBd.AppendLine("and A4.OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                strSqlBd.AppendLine("and A4.OPDATE<=@ACCDATEEND");
            }
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                strSqlBd.AppendLine("and A4.CUSTOMERNAME=@PARAM");
            }
            else if (strParam != null && strParam.IndexOf("/") != -1)
            {
                strSqlBd.AppendLine("and A4.OPDATE=@PARAM ");
            }
            else if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                strSqlBd.AppendLine("and A4.CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                strSqlBd.AppendLine("and A4.SALE=@SALE");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                strSqlBd.AppendLine("and A4.BSTYPE=@BSTYPE");
            }
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                strSqlBd.AppendLine("and A4.OPLB=@OPLBNAME");
            }
            if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                strSqlBd.AppendLine("and A4.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSqlBd.AppendLine("and A4.BSSOURCE=@BSSOURCE");
            }
            strSqlBd.AppendLine(") as SUMOTAMOUNT, ");

            //总计
            strSqlBd.AppendLine("(B.TTLDR-B.TTLCR) TTLAMOUNT,  ");
            // The overall total subquery uses the same TTLDR/TTLCR non-NULL test as the outer
            // WHERE, along with identical filters. So whenever the outer query returns a row, that
            // row is inside this sum, and SUMTTLAMOUNT is not NULL. The reader depends on this
            // when it parses the value as a decimal.
            strSqlBd.AppendLine("(select SUM(B3.TTLDR-B3.TTLCR) from v_op_bill as A3 ");
            strSqlBd.AppendLine("left join v_op_gain_sum as B3 on A3.BSNO=B3.BSNO ");
            strSqlBd.AppendLine("where A3.CUSTOMERNAME is not NULL and A3.CUSTOMERNAME<>'' and B3.TTLDR is not NULL and B3.TTLCR is not NULL ");
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                strSqlBd.AppendLine("and SUBSTRING(CONVERT(char(15), A3.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                strSqlBd.AppendLine("and SUBSTRING(CONVERT(char(15), A3.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                strSqlBd.AppendLine("and A3.OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                strSqlBd.AppendLine("and A3.OPDATE<=@ACCDATEEND");
            }
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                strSqlBd.AppendLine("and A3.CUSTOMERNAME=@PARAM");
            }
            else if (strParam != null && strParam.IndexOf("/") != -1)
            {
                strSqlBd.AppendLine("and A3.OPDATE=@PARAM ");
            }
            else if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                strSqlBd.AppendLine("and A3.CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                strSqlBd.AppendLine("and A3.SALE=@SALE");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                strSqlBd.AppendLine("and A3.BSTYPE=@BSTYPE");
            }
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                strSqlBd.AppendLine("and A3.OPLB=@OPLBNAME");
            }
            if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                strSqlBd.AppendLine("and A3.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSqlBd.AppendLine("and A3.BSSOURCE=@BSSOURCE");
            }
            strSqlBd.AppendLine(") as SUMTTLAMOUNT, ");
            
            strSqlBd.AppendLine("A.INPUTBY ");
            // The outer query produces one row for each bill that passes the filters.
            strSqlBd.AppendLine("from v_op_bill as A ");
            strSqlBd.AppendLine("left join v_op_gain_sum as B on A.BSNO=B.BSNO ");
            strSqlBd.AppendLine("where A.CUSTOMERNAME is not NULL and A.CUSTOMERNAME<>'' ");
            // Only bills with both total columns present are listed. The RMB, USD and other
            // amounts on a listed row can still be NULL, and they appear in the output as empty
            // strings.
            strSqlBd.AppendLine("and B.TTLDR is not NULL and B.TTLCR is not NULL  ");
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                strSqlBd.AppendLine("and SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                strSqlBd.AppendLine("and SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                strSqlBd.AppendLine("and A.OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                strSqlBd.AppendLine("and A.OPDATE<=@ACCDATEEND");
            }
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                strSqlBd.AppendLine("and A.CUSTOMERNAME=@PARAM");
            }
            else if (strParam != null && strParam.IndexOf("/") != -1)
            {
                strSqlBd.AppendLine("and A.OPDATE=@PARAM ");
            }
            else if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                strSqlBd.AppendLine("and A.CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                strSqlBd.AppendLine("and A.SALE=@SALE");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                strSqlBd.AppendLine("and A.BSTYPE=@BSTYPE");
            }
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                strSqlBd.AppendLine("and A.OPLB=@OPLBNAME");
            }
            if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                strSqlBd.AppendLine("and A.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSqlBd.AppendLine("and A.BSSOURCE=@BSSOURCE");
            }
            // strFilter is always "1=1" in this method, so this appends a condition that keeps
            // every row. Any extra condition placed in strFilter would be concatenated
            // unparameterized.
            if (!string.IsNullOrEmpty(strFilter))
            {
                strSqlBd.AppendLine("and " + strFilter);
            }
            // The date text is yyyy/mm/dd, so sorting it as a string gives chronological order.
            // Rows on the same day are then ordered by TTLAMOUNT ascending.
            strSqlBd.AppendLine("order by  SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 1, 10),TTLAMOUNT ");
            // CreateDatabase with no name returns the default database from the Enterprise Library
            // data configuration.
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSqlBd.ToString());
            // Every parameter is bound whether or not its condition was appended; a parameter the
            // SQL text does not reference has no effect. The ?? "" here only matters for strParam
            // and strLANE, because the other inputs were normalized at the top.
            db.AddInParameter(cmd, "@OPYEAR", DbType.String, strOPYear ?? "");
            db.AddInParameter(cmd, "@OPMONTH", DbType.String, strOPMonth ?? "");
            db.AddInParameter(cmd, "@ACCDATEBGN", DbType.String, strACCDATEBGN ?? "");
            // The end date D is bound as "D 23:59:59", so OPDATE<=@ACCDATEEND also includes times
            // later on the last day. When the end date is empty, the value is just " 23:59:59",
            // but no condition refers to it.
            db.AddInParameter(cmd, "@ACCDATEEND", DbType.String, strACCDATEEND + " 23:59:59");
            db.AddInParameter(cmd, "@PARAM", DbType.String, strParam ?? "");
            db.AddInParameter(cmd, "@CUSTOMERNAME", DbType.String, strCUSTOMERNAME ?? "");
            db.AddInParameter(cmd, "@SALE", DbType.String, strSALE ?? "");
            db.AddInParameter(cmd, "@BSTYPE", DbType.String, strBSTYPE ?? "");
            db.AddInParameter(cmd, "@OPLBNAME", DbType.String, strOPLBNAME ?? "");
            db.AddInParameter(cmd, "@LANE", DbType.String, strLANE ?? "");
            db.AddInParameter(cmd, "@BSSOURCE", DbType.String, strBSSOURCE ?? "");
            string returnValue = string.Empty;
            // The result is assembled by string concatenation rather than with the Json.NET
            // serializer that is imported. The keys are bare names, and every value is written as
            // a quoted string.
            returnValue = "[";
            // Each row is written as an object literal with unquoted keys and all values quoted as
            // strings. Text fields are escaped for use inside a quoted string before they are
            // concatenated.
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                int cur = 1;
                while (dr.Read())
                {
                    returnValue += "{";

                    // Text columns pass through JavaScriptStringEncode so that quotes, backslashes
                    // and control characters cannot end the quoted value early, and DBNull becomes
                    // "". The other amount columns are written as plain text without rounding.
                    // TTLAMOUNT and SUMTTLAMOUNT are parsed and rounded to two places with
                    // midpoints away from zero: 12.345 gives "12.35", and -0.005 gives "-0.01".
                    returnValue += "MONTHNAME:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["MONTHNAME"])) + "\"," +
                                    "MBLNO:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["MBLNO"])) + "\"," +
                                    "CUSTOMERNAME:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["CUSTOMERNAME"])) + "\"," +
                                    "CNTRTOTAL:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["CNTRTOTAL"])) + "\"," +
                                    "PORTDISCHARGE:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["PORTDISCHARGE"])) + "\"," +
                                    "OP:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["OP"])) + "\"," +
                                    "SALE:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["SALE"])) + "\"," +
                                    "BSSOURCE:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["BSSOURCE"])) + "\"," +
                                    "BSTYPE:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["BSTYPE"])) + "\"," +
                                    "LANE:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["LANE"])) + "\"," +

                                    //人民币、美元
                                    "RMBAMOUNT:\"" + Convert.ToString(dr["RMBAMOUNT"]) + "\"," +
                                    "SUMRMBAMOUNT:\"" + Convert.ToString(dr["SUMRMBAMOUNT"]) + "\"," +
                                    "USDAMOUNT:\"" + Convert.ToString(dr["USDAMOUNT"]) + "\"," +
                                    "SUMUSDAMOUNT:\"" + Convert.ToString(dr["SUMUSDAMOUNT"]) + "\"," +

                                    //其他
                                    "OTAMOUNT:\"" + Convert.ToString(dr["OTAMOUNT"]) + "\"," +
                                    "SUMOTAMOUNT:\"" + Convert.ToString(dr["SUMOTAMOUNT"]) + "\"," +

                                    //总计金额
                                    "TTLAMOUNT:\"" + Math.Round(decimal.Parse(Convert.ToString(dr["TTLAMOUNT"])),
                                        2, MidpointRounding.AwayFromZero) + "\"," +
                                    "SUMTTLAMOUNT:\"" + Math.Round(decimal.Parse(Convert.ToString(dr["SUMTTLAMOUNT"])), 
                                        2, MidpointRounding.AwayFromZero) + "\"," +
                                    "INPUTBY:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["INPUTBY"])) + "\"";
                    // Each object is followed by a comma. The comma after the last object is
                    // removed below, once the reader loop has finished.
                    returnValue += "},";
                    cur = cur + 1;
                }
                // The reader is also disposed when the using block ends, so this Close only
                // releases it a little earlier.
                dr.Close();
            }
            //解决ie下 json格式不能最后一位不能多',' 的bug
            if (returnValue.EndsWith(","))
                returnValue = returnValue.Substring(0, returnValue.Length - 1);
            // With no rows, the string is still "[" when this runs, nothing is trimmed, and the
            // method returns "[]".
            returnValue += "]";
            return returnValue;
        }

        /// <summary>
        /// 客户应收欠款信息
        /// </summary>
        public string GetCompareCustomerArrearageInfo(string strOPYear, string strOPMonth, string strParam, 
            string strBSSOURCE, string strSALE, string strBSTYPE, string strCUSTOMERNAME, string strLANE, string strOPLBNAME, 
            string strACCDATEBGN, string strACCDATEEND)
        {
            // Convert.ToString turns a missing COMPANYID session entry into "", so the list method
            // receives an empty company ID rather than null. Its JSON string is returned without
            // change.
            string datajson = GetCompareCustomerArrearageInfoList(Convert.ToString(Session["COMPANYID"]), 
                strOPYear, strOPMonth, strParam, strBSSOURCE, strSALE, strBSTYPE, strCUSTOMERNAME, strLANE, strOPLBNAME,
                strACCDATEBGN, strACCDATEEND);
            return datajson;
        }
    }
}
