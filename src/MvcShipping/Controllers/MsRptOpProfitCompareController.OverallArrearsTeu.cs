/*
 * Builds the receivables and TEU comparison reports as hand-assembled, JSON-like array strings,
 * one object per shipment row. Each list method turns null filters into empty strings and builds
 * SQL that adds an optional condition only for a real filter value. It then binds every
 * placeholder through AddCompareFilterParameters and streams the reader into the output text.
 * Period totals come from subqueries that repeat the outer filters, so a filter has to appear in
 * every block for the totals to describe the same shipments as the rows. The public methods read
 * the company from the session, pass it with the request filters to a private list method and
 * return that method's string unchanged.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Text;
using System.Data.SqlClient;
using NPOI.XSSF.UserModel;
using NPOI.SS.Util;

using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Text;
using NPOI.HSSF.UserModel;
using NPOI.XSSF.UserModel;
using NPOI.SS.Util;

namespace CalbeRo.MvcShipping.Controllers
{
    public partial class MsRptOpProfitCompareController : Controller
    {
        /// <summary>
        /// Builds a JSON-style array with one entry per shipment whose total receivable (TTLDR
        /// minus settled STLTTLDR) is still above zero. Each entry carries the shipment's own RMB,
        /// USD, other-currency and total balances next to the sum of that balance over the whole
        /// filtered period.
        /// </summary>
        private string GetCompareAmountArrearageInfoList(string companyID, string strOPYear, string strOPMonth, string strParam, string strBSSOURCE, string strSALE, string strBSTYPE, string strCUSTOMERNAME, string strLANE, string strOPLBNAME, string strACCDATEBGN, string strACCDATEEND)
        {
            // Null arguments become empty strings, so the sentinel checks below treat them as
            // absent and AddCompareFilterParameters gets a defined value. strLANE is left as
            // passed, which is why its checks test null themselves.
            strOPYear = strOPYear ?? string.Empty;
            strOPMonth = strOPMonth ?? string.Empty;
            strACCDATEBGN = strACCDATEBGN ?? string.Empty;
            strACCDATEEND = strACCDATEEND ?? string.Empty;
            strCUSTOMERNAME = strCUSTOMERNAME ?? string.Empty;
            strSALE = strSALE ?? string.Empty;
            strBSTYPE = strBSTYPE ?? string.Empty;
            strOPLBNAME = strOPLBNAME ?? string.Empty;
            strBSSOURCE = strBSSOURCE ?? string.Empty;
            // AppendLine ends each fragment with a newline. That newline is what separates
            // fragments with no trailing space, such as "and A1.OPDATE>=@ACCDATEBGN", from the
            // next "and" clause, so switching to Append would join them into invalid SQL.
            StringBuilder strSql = new StringBuilder();
            // strZDHWAre is "1=1" here, so the clause appended from it is true for every row, and
            // the rows returned are decided only by the other conditions.
            string strZDHWAre = "1=1";

            // Style 111 formats OPDATE as yyyy/mm/dd, so characters 1-10 give the day, for example
            // "2015/03/07". Rows are ordered by this day string.
            strSql.AppendLine("select SUBSTRING(CONVERT(char(15),A.OPDATE, 111), 1, 10) MONTHNAME,A.MBLNO,  ");
            strSql.AppendLine("A.CUSTOMERNAME, ");
            strSql.AppendLine("A.CNTRTOTAL, ");
            strSql.AppendLine("A.PORTDISCHARGE, ");
            strSql.AppendLine("A.OP, ");
            strSql.AppendLine("A.SALE, ");
            strSql.AppendLine("A.BSSOURCE, ");
            strSql.AppendLine("A.BSTYPE, ");
            strSql.AppendLine("A.LANE,  ");
            // The per-shipment balance in each currency is the billed amount less the settled
            // amount.
            strSql.AppendLine("(B.RMBDR-B.STLRMBDR) AS RMBAMOUNT, ");
            // Each period total is a correlated-free subquery with its own aliases, so it gives
            // the same value on every row. It repeats the outer filters so that the total covers
            // the same shipments the filters select.
            strSql.AppendLine("(select SUM(B1.RMBDR-B1.STLRMBDR) from v_op_bill as A1 ");
            strSql.AppendLine("left join v_op_gain_sum as B1 on A1.BSNO=B1.BSNO ");
            // A shipment enters the RMB total only when both its debit and settled amounts are
            // non-null. When no shipment qualifies, SUM returns NULL, and Convert.ToString writes
            // that as an empty string instead of 0.
            strSql.AppendLine("where B1.RMBDR is not NULL and B1.STLRMBDR is not NULL ");
            // Every optional filter uses the same test: an empty string, "undefined" and "null"
            // all mean no filter. A client that sends the literal text "null" for a field
            // therefore gets that field unfiltered, not matched against the word.
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                // Characters 1-4 of the yyyy/mm/dd form give the year, so @OPYEAR must be four
                // digits, for example "2015".
                strSql.AppendLine("and SUBSTRING(CONVERT(char(15), A1.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                // Characters 6-7 give the month with a leading zero, so @OPMONTH must be two
                // digits. "03" matches March and "3" matches nothing.
                strSql.AppendLine("and SUBSTRING(CONVERT(char(15), A1.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            // Year, month and date range are all joined with AND. With @OPYEAR "2015" and a range
            // from "2014-12-01" to "2015-01-31", only the January 2015 days remain, and a month
            // outside the range returns nothing.
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                strSql.AppendLine("and A1.OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                // @ACCDATEEND arrives with " 23:59:59" appended, so this bound includes every time
                // on the last day.
                strSql.AppendLine("and A1.OPDATE<=@ACCDATEEND");
            }
            // Customer, sales, type, category and source filters use "=" against the view column,
            // so only an exact value matches and a partial name returns no rows.
            if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                strSql.AppendLine("and A1.CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                strSql.AppendLine("and A1.SALE=@SALE");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                strSql.AppendLine("and A1.BSTYPE=@BSTYPE");
            }
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                // The OPLBNAME parameter is compared with the OPLB column, not a column of the
                // same name. Keep this pairing in all five blocks.
                strSql.AppendLine("and A1.OPLB=@OPLBNAME");
            }
            // Only the lane check also tests for null. The filter is added only when a real value
            // is present, not for "", "undefined" or "null".
            if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                strSql.AppendLine("and A1.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSql.AppendLine("and A1.BSSOURCE=@BSSOURCE");
            }
            // The four currency blocks differ only in their column pair and alias (B1/A1, B2/A2,
            // B4/A4, B3/A3). Any filter added to one block has to be added to every block and to
            // the outer WHERE, or a total stops matching its rows.
            strSql.AppendLine(") as SUMRMBAMOUNT, ");
            // The USD balance is computed per row like RMBAMOUNT. A null USDDR or STLUSDDR makes
            // it NULL for that row, written as an empty string. The row is still listed, because
            // the outer WHERE checks only the overall balance.
            strSql.AppendLine("(B.USDDR-B.STLUSDDR) AS USDAMOUNT, ");
            // Unlike the outer query, this subquery has no test for a balance above zero.
            // SUMUSDAMOUNT therefore also counts shipments whose USD balance is zero or negative.
            strSql.AppendLine("(select SUM(B2.USDDR-B2.STLUSDDR) from v_op_bill as A2 ");
            strSql.AppendLine("left join v_op_gain_sum as B2 on A2.BSNO=B2.BSNO ");
            strSql.AppendLine("where B2.USDDR is not NULL and B2.STLUSDDR is not NULL ");
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                strSql.AppendLine("and SUBSTRING(CONVERT(char(15), A2.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                strSql.AppendLine("and SUBSTRING(CONVERT(char(15), A2.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                strSql.AppendLine("and A2.OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                strSql.AppendLine("and A2.OPDATE<=@ACCDATEEND");
            }
            if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                strSql.AppendLine("and A2.CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                strSql.AppendLine("and A2.SALE=@SALE");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                strSql.AppendLine("and A2.BSTYPE=@BSTYPE");
            }
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                strSql.AppendLine("and A2.OPLB=@OPLBNAME");
            }
            if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                strSql.AppendLine("and A2.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSql.AppendLine("and A2.BSSOURCE=@BSSOURCE");
            }
            // This closes the USD subquery. The next two columns give the other-currency balance
            // for the row and its period total, built the same way.
            strSql.AppendLine(") as SUMUSDAMOUNT, ");
            strSql.AppendLine("(B.OTDR-B.STLOTDR) OTAMOUNT, ");
            // The alias pairs are B4/A4 for the other-currency total and B3/A3 for the overall
            // total, so their numbers do not follow the order of the columns.
            strSql.AppendLine("(select SUM(B4.OTDR-B4.STLOTDR) from v_op_bill as A4 ");
            strSql.AppendLine("left join v_op_gain_sum as B4 on A4.BSNO=B4.BSNO ");
            strSql.AppendLine("where B4.OTDR is not NULL and B4.STLOTDR is not NULL ");
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                strSql.AppendLine("and SUBSTRING(CONVERT(char(15), A4.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                strSql.AppendLine("and SUBSTRING(CONVERT(char(15), A4.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                strSql.AppendLine("and A4.OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                strSql.AppendLine("and A4.OPDATE<=@ACCDATEEND");
            }
            if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                strSql.AppendLine("and A4.CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                strSql.AppendLine("and A4.SALE=@SALE");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                strSql.AppendLine("and A4.BSTYPE=@BSTYPE");
            }
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                strSql.AppendLine("and A4.OPLB=@OPLBNAME");
            }
            if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                strSql.AppendLine("and A4.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSql.AppendLine("and A4.BSSOURCE=@BSSOURCE");
            }
            strSql.AppendLine(") as SUMOTAMOUNT, ");
            // TTLAMOUNT is the value the outer WHERE requires to be above zero. It is therefore
            // non-null and positive on every returned row, which the decimal.Parse in the read
            // loop depends on.
            strSql.AppendLine("(B.TTLDR-B.STLTTLDR) TTLAMOUNT,  ");
            // The total includes zero and negative balances, so it can differ from the sum of the
            // listed rows. Balances of 100, -30 and 0 list one row with TTLAMOUNT 100 and
            // SUMTTLAMOUNT 70. Each listed row also meets this subquery's conditions, so the total
            // is never NULL on a returned row.
            strSql.AppendLine("(select SUM(B3.TTLDR-B3.STLTTLDR) from v_op_bill as A3 ");
            strSql.AppendLine("left join v_op_gain_sum as B3 on A3.BSNO=B3.BSNO ");
            strSql.AppendLine("where B3.TTLDR is not NULL and B3.STLTTLDR is not NULL ");
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                strSql.AppendLine("and SUBSTRING(CONVERT(char(15), A3.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                strSql.AppendLine("and SUBSTRING(CONVERT(char(15), A3.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                strSql.AppendLine("and A3.OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                strSql.AppendLine("and A3.OPDATE<=@ACCDATEEND");
            }
            if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                strSql.AppendLine("and A3.CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                strSql.AppendLine("and A3.SALE=@SALE");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                strSql.AppendLine("and A3.BSTYPE=@BSTYPE");
            }
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                strSql.AppendLine("and A3.OPLB=@OPLBNAME");
            }
            if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                strSql.AppendLine("and A3.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSql.AppendLine("and A3.BSSOURCE=@BSSOURCE");
            }
            strSql.AppendLine(") as SUMTTLAMOUNT, ");
            // INPUTBY ends the select list, so it has no trailing comma. A column added after it
            // needs a comma placed here.
            strSql.AppendLine("A.INPUTBY ");
            // v_op_bill supplies the shipment fields and v_op_gain_sum the amounts, joined on
            // BSNO. The left join keeps bills without a gain row, but the non-null checks in the
            // WHERE then remove them.
            strSql.AppendLine("from v_op_bill as A ");
            strSql.AppendLine("left join v_op_gain_sum as B on A.BSNO=B.BSNO ");
            // The WHERE opens with the fixed balance test, so every optional filter below can
            // begin with "and" whether or not any other filter is present.
            strSql.AppendLine("where  ");
            // Only shipments with an outstanding overall balance above zero are listed. Null debit
            // or settled values drop the row.
            strSql.AppendLine("B.TTLDR is not NULL and B.STLTTLDR is not NULL and B.TTLDR-B.STLTTLDR>0  ");
            // From here the outer filters repeat each subquery's filters condition for condition,
            // tested on the same variables. One request therefore always produces matching
            // condition sets.
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                strSql.AppendLine("and SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                strSql.AppendLine("and SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                strSql.AppendLine("and A.OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                strSql.AppendLine("and A.OPDATE<=@ACCDATEEND");
            }
            if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                strSql.AppendLine("and A.CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                strSql.AppendLine("and A.SALE=@SALE");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                strSql.AppendLine("and A.BSTYPE=@BSTYPE");
            }
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                strSql.AppendLine("and A.OPLB=@OPLBNAME");
            }
            if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                strSql.AppendLine("and A.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSql.AppendLine("and A.BSSOURCE=@BSSOURCE");
            }
            if (!string.IsNullOrEmpty(strZDHWAre))
            {
                // This appends a fixed extra condition after the optional filters.
                strSql.AppendLine("and " + strZDHWAre);
            }
            // Rows are sorted by operation day and then by outstanding total, ascending.
            strSql.AppendLine("order by  SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 1, 10),TTLAMOUNT ");
            // CreateDatabase with no name uses the default database configured for the Enterprise
            // Library data block. Each call builds its own Database and command.
            Database db = DatabaseFactory.CreateDatabase();
            // The SQL text contains only placeholders for filter values, and the values reach the
            // command through the parameters bound next.
            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            // Every filter parameter is supplied whether or not its condition was appended. This
            // lets one helper serve every query shape.
            AddCompareFilterParameters(db, dbCommand, strOPYear, strOPMonth, strBSSOURCE, strSALE, strBSTYPE, strCUSTOMERNAME, strLANE, strOPLBNAME, strACCDATEBGN, strACCDATEEND);
            string strResultInfo = string.Empty;
            strResultInfo = "[";

            // The reader is disposed by the using block even if a row conversion throws.
            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                int i = 1;
                // One object is appended per reader row, so the output keeps the SQL order of day
                // and then outstanding total.
                while (dr.Read())
                {
                    // TTLAMOUNT and SUMTTLAMOUNT are turned into text and parsed back with
                    // decimal.Parse under the current culture before rounding. Both are non-null
                    // on every returned row, so the parse gets a number. The other amounts are
                    // written as read and can be empty strings.
                    strResultInfo = strResultInfo + "{";
                    // Values are written as quoted strings after unquoted keys. The total columns
                    // are rounded to two places with midpoint away from zero, for example 12.345
                    // becomes 12.35 and -12.345 becomes -12.35.
                    strResultInfo = strResultInfo + "MONTHNAME:\"" + Convert.ToString(dr["MONTHNAME"]) + "\"" + ",MBLNO:\"" + ToJsonText(dr["MBLNO"]) + "\"" + ",CUSTOMERNAME:\"" + ToJsonText(dr["CUSTOMERNAME"]) + "\"" + ",CNTRTOTAL:\"" + ToJsonText(dr["CNTRTOTAL"]) + "\"" + ",PORTDISCHARGE:\"" + ToJsonText(dr["PORTDISCHARGE"]) + "\"" + ",OP:\"" + ToJsonText(dr["OP"]) + "\"" + ",SALE:\"" + ToJsonText(dr["SALE"]) + "\"" + ",BSSOURCE:\"" + ToJsonText(dr["BSSOURCE"]) + "\"" + ",BSTYPE:\"" + ToJsonText(dr["BSTYPE"]) + "\"" + ",LANE:\"" + ToJsonText(dr["LANE"]) + "\"" + ",RMBAMOUNT:\"" + Convert.ToString(dr["RMBAMOUNT"]) + "\"" + ",SUMRMBAMOUNT:\"" + Convert.ToString(dr["SUMRMBAMOUNT"]) + "\"" + ",USDAMOUNT:\"" + Convert.ToString(dr["USDAMOUNT"]) + "\"" + ",SUMUSDAMOUNT:\"" + Convert.ToString(dr["SUMUSDAMOUNT"]) + "\"" + ",OTAMOUNT:\"" + Convert.ToString(dr["OTAMOUNT"]) + "\"" + ",SUMOTAMOUNT:\"" + Convert.ToString(dr["SUMOTAMOUNT"]) + "\"" + ",TTLAMOUNT:\"" + Math.Round(decimal.Parse(Convert.ToString(dr["TTLAMOUNT"])), 2, MidpointRounding.AwayFromZero) + "\"" + ",SUMTTLAMOUNT:\"" + Math.Round(decimal.Parse(Convert.ToString(dr["SUMTTLAMOUNT"])), 2, MidpointRounding.AwayFromZero) + "\"" + ",INPUTBY:\"" + ToJsonText(dr["INPUTBY"]) + "\"";
                    strResultInfo = strResultInfo + "},";
                    i = i + 1;
                }
                dr.Close();
            }
            // Each entry ends with a comma, so the last one is trimmed. When no rows match, the
            // result is "[]".
            if (strResultInfo.EndsWith(","))
            {
                strResultInfo = strResultInfo.Substring(0, strResultInfo.Length - 1);
            }
            strResultInfo = strResultInfo + "]";
            return strResultInfo;
        }

        /// <summary>
        /// Entry point for the TEU report. The company is read from the session, not from the
        /// request.
        /// </summary>
        public string GetCompareAmountTEUInfo(string strOPYear, string strOPMonth, string strParam, string strBSSOURCE, string strSALE, string strBSTYPE, string strCUSTOMERNAME, string strLANE, string strOPLBNAME, string strACCDATEBGN, string strACCDATEEND)
        {
            // Convert.ToString returns an empty string when COMPANYID is missing from the session.
            // The call then goes ahead with an empty company ID rather than throwing.
            string strOperList = GetCompareAmountTEUInfoList(Convert.ToString(Session["COMPANYID"]), strOPYear, strOPMonth, strParam, strBSSOURCE, strSALE, strBSTYPE, strCUSTOMERNAME, strLANE, strOPLBNAME, strACCDATEBGN, strACCDATEEND);
            return strOperList;
        }

        /// <summary>
        /// Lists shipments with a non-blank TEU value. Each row repeats TEUAMOUNT, the sum of TEU
        /// over all shipments that pass the same filters.
        /// </summary>
        private string GetCompareAmountTEUInfoList(string companyID, string strOPYear, string strOPMonth, string strParam, string strBSSOURCE, string strSALE, string strBSTYPE, string strCUSTOMERNAME, string strLANE, string strOPLBNAME, string strACCDATEBGN, string strACCDATEEND)
        {
            // The same normalization as in the receivables list applies: null filters become empty
            // strings before the sentinel checks and parameter binding.
            strOPYear = strOPYear ?? string.Empty;
            strOPMonth = strOPMonth ?? string.Empty;
            strACCDATEBGN = strACCDATEBGN ?? string.Empty;
            strACCDATEEND = strACCDATEEND ?? string.Empty;
            strCUSTOMERNAME = strCUSTOMERNAME ?? string.Empty;
            strSALE = strSALE ?? string.Empty;
            strBSTYPE = strBSTYPE ?? string.Empty;
            strOPLBNAME = strOPLBNAME ?? string.Empty;
            strBSSOURCE = strBSSOURCE ?? string.Empty;
            StringBuilder strSql = new StringBuilder();
            // As in the receivables list, this fixed condition is appended after the optional
            // filters and is true for every row.
            string strZDHWAre = "1=1";

            strSql.AppendLine("select SUBSTRING(CONVERT(char(15), OPDATE, 111), 1, 10) MONTHNAME,MBLNO,  ");
            strSql.AppendLine("CUSTOMERNAME, ");
            strSql.AppendLine("CNTRTOTAL, ");
            strSql.AppendLine("PORTDISCHARGE, ");
            strSql.AppendLine("OP, ");
            strSql.AppendLine("SALE, ");
            strSql.AppendLine("BSSOURCE, ");
            strSql.AppendLine("BSTYPE, ");
            strSql.AppendLine("LANE,  ");
            // TEU is emitted per row and also summed into TEUAMOUNT. The subquery never refers to
            // the outer row, so TEUAMOUNT has the same value on every row of one result.
            strSql.AppendLine("TEU,  ");
            strSql.AppendLine("INPUTBY, ");
            // This subquery has no aliases, so its column names refer to the inner v_op_bill. Its
            // filters must match the outer WHERE for the total to agree with the listed rows.
            strSql.AppendLine("(select SUM(TEU) from v_op_bill ");
            strSql.AppendLine("where ");
            // Blank and null TEU values are excluded from both the total and the list.
            strSql.AppendLine("TEU is not NULL and TEU<>'' ");
            // The subquery's filters test the same variables with the same sentinels as the outer
            // WHERE. A filter that is present narrows both the list and the total.
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                strSql.AppendLine("and SUBSTRING(CONVERT(char(15), OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                strSql.AppendLine("and SUBSTRING(CONVERT(char(15), OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                strSql.AppendLine("and OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                strSql.AppendLine("and OPDATE<=@ACCDATEEND");
            }
            if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                strSql.AppendLine("and CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                strSql.AppendLine("and SALE=@SALE");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                strSql.AppendLine("and BSTYPE=@BSTYPE");
            }
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                strSql.AppendLine("and OPLB=@OPLBNAME");
            }
            if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                strSql.AppendLine("and LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSql.AppendLine("and BSSOURCE=@BSSOURCE");
            }
            strSql.AppendLine(") as TEUAMOUNT ");
            strSql.AppendLine("from v_op_bill ");
            strSql.AppendLine("where ");
            // Rows with a NULL or empty TEU are left out here as in the total, so every listed TEU
            // is counted in TEUAMOUNT. Three shipments with TEU 1, 2 and 2 list three rows, each
            // with TEUAMOUNT 5.
            strSql.AppendLine("TEU is not NULL and TEU<>'' ");
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                strSql.AppendLine("and SUBSTRING(CONVERT(char(15), OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                strSql.AppendLine("and SUBSTRING(CONVERT(char(15), OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                strSql.AppendLine("and OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                strSql.AppendLine("and OPDATE<=@ACCDATEEND");
            }
            if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                strSql.AppendLine("and CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                strSql.AppendLine("and SALE=@SALE");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                strSql.AppendLine("and BSTYPE=@BSTYPE");
            }
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                strSql.AppendLine("and OPLB=@OPLBNAME");
            }
            if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                strSql.AppendLine("and LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSql.AppendLine("and BSSOURCE=@BSSOURCE");
            }
            if (!string.IsNullOrEmpty(strZDHWAre))
            {
                strSql.AppendLine("and " + strZDHWAre);
            }
            // Rows are sorted by operation day and then by TEU.
            strSql.AppendLine("order by  SUBSTRING(CONVERT(char(15), OPDATE, 111), 1, 10),TEU ");
            // As in the receivables list, the default database and a plain SQL-text command are
            // created for this single query.
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = db.GetSqlStringCommand(strSql.ToString());
            // The same binder is used as for the receivables query, so the placeholder names in
            // this SQL must match the names it adds.
            AddCompareFilterParameters(db, dbCommand, strOPYear, strOPMonth, strBSSOURCE, strSALE, strBSTYPE, strCUSTOMERNAME, strLANE, strOPLBNAME, strACCDATEBGN, strACCDATEEND);
            string strResultInfo = string.Empty;
            strResultInfo = "[";

            using (IDataReader dr = db.ExecuteReader(dbCommand))
            {
                int i = 1;
                while (dr.Read())
                {
                    strResultInfo = strResultInfo + "{";
                    // Values are emitted as strings exactly as read, with no rounding, unlike the
                    // receivables report.
                    strResultInfo = strResultInfo + "MONTHNAME:\"" + Convert.ToString(dr["MONTHNAME"]) + "\"" + ",MBLNO:\"" + ToJsonText(dr["MBLNO"]) + "\"" + ",CUSTOMERNAME:\"" + ToJsonText(dr["CUSTOMERNAME"]) + "\"" + ",CNTRTOTAL:\"" + ToJsonText(dr["CNTRTOTAL"]) + "\"" + ",PORTDISCHARGE:\"" + ToJsonText(dr["PORTDISCHARGE"]) + "\"" + ",OP:\"" + ToJsonText(dr["OP"]) + "\"" + ",SALE:\"" + ToJsonText(dr["SALE"]) + "\"" + ",BSSOURCE:\"" + ToJsonText(dr["BSSOURCE"]) + "\"" + ",BSTYPE:\"" + ToJsonText(dr["BSTYPE"]) + "\"" + ",LANE:\"" + ToJsonText(dr["LANE"]) + "\"" + ",TEU:\"" + Convert.ToString(dr["TEU"]) + "\"" + ",INPUTBY:\"" + ToJsonText(dr["INPUTBY"]) + "\"" + ",TEUAMOUNT:\"" + Convert.ToString(dr["TEUAMOUNT"]) + "\"";
                    // As in the receivables list, each object ends with a comma, and the check
                    // after the loop removes the last one.
                    strResultInfo = strResultInfo + "},";
                    i = i + 1;
                }
                // The reader is closed inside the using block, before the output string is
                // finished.
                dr.Close();
            }
            if (strResultInfo.EndsWith(","))
            {
                strResultInfo = strResultInfo.Substring(0, strResultInfo.Length - 1);
            }
            // With no matching rows, only "[" was built and no comma was trimmed, so the method
            // returns "[]".
            strResultInfo = strResultInfo + "]";
            return strResultInfo;
        }

        /// <summary>
        /// Binds every filter placeholder used by the compare queries. All values are sent as
        /// strings, and a null input becomes an empty string, except for the end date.
        /// </summary>
        private void AddCompareFilterParameters(Database db, DbCommand dbCommand, string strOPYear, string strOPMonth, string strBSSOURCE, string strSALE, string strBSTYPE, string strCUSTOMERNAME, string strLANE, string strOPLBNAME, string strACCDATEBGN, string strACCDATEEND)
        {
            // Parameter names carry the "@" prefix used in the SQL text, so each one must match
            // its placeholder exactly. SQL Server rejects a command that refers to a placeholder
            // with no bound parameter.
            db.AddInParameter(dbCommand, "@OPYEAR", DbType.String, strOPYear ?? string.Empty);
            db.AddInParameter(dbCommand, "@OPMONTH", DbType.String, strOPMonth ?? string.Empty);
            // The begin date is passed unchanged. A date-only value such as "2015-03-01" therefore
            // starts at 00:00:00 of that day, and together with the end bound the range covers
            // whole days.
            db.AddInParameter(dbCommand, "@ACCDATEBGN", DbType.String, strACCDATEBGN ?? string.Empty);
            // Appending the end of day makes a date-only end bound inclusive, for example
            // "2015-03-31" becomes "2015-03-31 23:59:59".
            db.AddInParameter(dbCommand, "@ACCDATEEND", DbType.String, strACCDATEEND + " 23:59:59");
            // Each remaining filter is bound as DbType.String, and SQL Server compares that text
            // with the view column named in the matching condition.
            db.AddInParameter(dbCommand, "@CUSTOMERNAME", DbType.String, strCUSTOMERNAME ?? string.Empty);
            db.AddInParameter(dbCommand, "@SALE", DbType.String, strSALE ?? string.Empty);
            db.AddInParameter(dbCommand, "@BSTYPE", DbType.String, strBSTYPE ?? string.Empty);
            db.AddInParameter(dbCommand, "@OPLBNAME", DbType.String, strOPLBNAME ?? string.Empty);
            // The lane falls back to an empty string here because callers pass strLANE without
            // normalizing it. An empty lane is still bound, but its condition was not appended, so
            // it has no effect.
            db.AddInParameter(dbCommand, "@LANE", DbType.String, strLANE ?? string.Empty);
            db.AddInParameter(dbCommand, "@BSSOURCE", DbType.String, strBSSOURCE ?? string.Empty);
        }

        /// <summary>
        /// Entry point for the lane report. As with the other entry points, the company comes from
        /// the session.
        /// </summary>
        public string GetCompareLaneGainInfo(string strOPYear, string strOPMonth, string strParam, string strBSSOURCE, string strSALE, string strBSTYPE, string strCUSTOMERNAME, string strLANE, string strOPLBNAME, string strACCDATEBGN, string strACCDATEEND)
        {
            // This passes the session company and every request filter to
            // GetCompareLaneGainInfoList and returns that method's string unchanged.
            string strOperList = GetCompareLaneGainInfoList(Convert.ToString(Session["COMPANYID"]), strOPYear, strOPMonth, strParam, strBSSOURCE, strSALE, strBSTYPE, strCUSTOMERNAME, strLANE, strOPLBNAME, strACCDATEBGN, strACCDATEEND);
            return strOperList;
        }
    }
}
