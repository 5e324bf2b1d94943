/*
 * Turns report filters into SQL Server queries over the v_op_bill view, runs them through the
 * Enterprise Library Database object, and returns the rows as a hand-built array of JavaScript
 * object text. Each report builder writes one outer query plus scalar subqueries that repeat the
 * outer filters, so every row carries a total for the filtered set next to its own value. A filter
 * string that is empty, "undefined" or "null" counts as absent and adds no condition, yet every
 * parameter is bound either way. The public actions read the company ID from session state and
 * hand it, with the raw filters, to a private builder.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Web;
using System.Web.Mvc;
using System.Web.Script.Serialization;
using JsonHelper;
using CalbeRo.MvcShipping.Helper;
using System.Text;
using CalbeRo.MvcShipping.Models;
using System.Xml.Serialization;
namespace CalbeRo.MvcShipping.Controllers
{
    public partial class MsRptOpProfitCompareController : Controller
    {
        #region 增加代码

        #region  各客户app金额和提单数量成本费用的对比分析报表
        //GET: 各客户app金额和提单数量成本费用的对比分析报表
        private string GetCompareCustomerArrearageInfoList(string companyID, string strOPYear, string strOPMonth, string strParam, string strBSSOURCE, string strSALE, string strBSTYPE, string strCUSTOMERNAME, string strLANE, string strOPLBNAME, string strACCDATEBGN, string strACCDATEEND)
        {
            // Lists bills whose outstanding total is above zero, one row per v_op_bill record
            // joined to its v_op_gain_sum figures, where each outstanding amount is a debit minus
            // its settled part. The query text is assembled piece by piece, so the four subqueries
            // and the outer WHERE must keep the same filter blocks; editing one copy without the
            // others makes a total describe a different set of bills than the rows.
            System.Text.StringBuilder strSQL = new System.Text.StringBuilder();
            // Stays "1=1", so the check near the end of the query always appends "and 1=1", which
            // keeps the WHERE tail valid but narrows nothing.
            string strWhere = "1=1";
            // Null filters become empty strings so the '!= ""' tests below treat null as absent;
            // strParam and strLANE are not normalized here and carry their own null checks.
            strOPYear = strOPYear ?? ""; strOPMonth = strOPMonth ?? ""; strACCDATEBGN = strACCDATEBGN ?? ""; strACCDATEEND = strACCDATEEND ?? "";
            strCUSTOMERNAME = strCUSTOMERNAME ?? ""; strSALE = strSALE ?? ""; strBSTYPE = strBSTYPE ?? ""; strOPLBNAME = strOPLBNAME ?? ""; strBSSOURCE = strBSSOURCE ?? "";

            // CONVERT style 111 renders OPDATE as yyyy/mm/dd and the first ten characters are the
            // whole date, so MONTHNAME holds a day rather than a month; the year and month filters
            // cut characters 1–4 and 6–7 from the same text.
            strSQL.AppendLine("select SUBSTRING(CONVERT(char(15),A.OPDATE, 111), 1, 10) MONTHNAME,A.MBLNO,  ");

          
            strSQL.AppendLine("A.CUSTOMERNAME, ");
            strSQL.AppendLine("A.CNTRTOTAL, ");
            strSQL.AppendLine("A.PORTDISCHARGE, ");
            strSQL.AppendLine("A.OP, ");
            strSQL.AppendLine("A.SALE, ");
            strSQL.AppendLine("A.BSSOURCE, ");
            strSQL.AppendLine("A.BSTYPE, ");
            strSQL.AppendLine("A.LANE,  ");

            // Outstanding RMB for this bill, debit minus settled debit: RMBDR 1200 with STLRMBDR
            // 200 gives 1000.
            strSQL.AppendLine("(B.RMBDR-B.STLRMBDR) AS RMBAMOUNT, ");
            // The subquery uses its own aliases A1/B1 and does not refer to the outer row, so it
            // returns the same RMB total on every row; it repeats the outer filters but not the
            // outer "TTLDR-STLTTLDR>0" test, so its sum also takes in bills the row list leaves
            // out.
            strSQL.AppendLine("(select SUM(B1.RMBDR-B1.STLRMBDR) from v_op_bill as A1 ");
            strSQL.AppendLine("left join v_op_gain_sum as B1 on A1.BSNO=B1.BSNO ");
            // Requiring both RMB columns to be non-null keeps null differences out of the sum, and
            // because the test is on B1 columns it also drops bills with no matching v_op_gain_sum
            // row despite the left join.
            strSQL.AppendLine("where A1.CUSTOMERNAME is not NULL and A1.CUSTOMERNAME<>'' and B1.RMBDR is not NULL and B1.STLRMBDR is not NULL ");
            // The year test compares the first four characters of the yyyy/mm/dd text with @OPYEAR
            // as strings, so the caller must pass four digits.
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                strSQL.AppendLine("and SUBSTRING(CONVERT(char(15), A1.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            // Characters 6–7 of the style-111 text are zero-padded, so @OPMONTH must have two
            // digits: "05" matches May, while "5" matches nothing.
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                strSQL.AppendLine("and SUBSTRING(CONVERT(char(15), A1.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            // Inclusive lower bound on OPDATE, compared against a string-typed parameter.
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                strSQL.AppendLine("and A1.OPDATE>=@ACCDATEBGN");
            }
            // Inclusive upper bound; the bound value gets " 23:59:59" appended at binding time, so
            // an end date given without a time covers that whole day.
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                strSQL.AppendLine("and A1.OPDATE<=@ACCDATEEND");
            }
            // strParam selects one of three filters. Any present value that is not a yyyy/m/d date
            // is used as the customer name. A value matching that date pattern falls through to an
            // exact OPDATE match. Otherwise strCUSTOMERNAME applies. A drill-down value in
            // strParam therefore overrides the customer-name filter.
            if ((strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$")))
            {
                strSQL.AppendLine("and A1.CUSTOMERNAME=@PARAM");
            }
            else if (strParam != null && strParam.IndexOf("/") != -1)
            {
                // Only date-pattern values reach this branch, because any other value containing
                // "/" was already taken as a customer name in the branch above.
                strSQL.AppendLine("and A1.OPDATE=@PARAM ");
            }
            else
            {
                // Reached when strParam is null, empty, "undefined" or "null", none of which
                // contain "/".
                if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
                {
                    strSQL.AppendLine("and A1.CUSTOMERNAME=@CUSTOMERNAME");
                }
            }
            // The remaining filters (SALE, BSTYPE, OPLB, LANE, BSSOURCE) are independent equality
            // tests, each added only when its value is present.
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                strSQL.AppendLine("and A1.SALE=@SALE");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                strSQL.AppendLine("and A1.BSTYPE=@BSTYPE");
            }
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                strSQL.AppendLine("and A1.OPLB=@OPLBNAME");
            }
            // strLANE was not normalized at the top, so this test has to check for null itself.
            if ((strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != ""))
            {
                strSQL.AppendLine("and A1.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSQL.AppendLine("and A1.BSSOURCE=@BSSOURCE");
            }
            // Closes the RMB subquery; the JSON loop reads the alias SUMRMBAMOUNT by name.
            strSQL.AppendLine(") as SUMRMBAMOUNT, ");

            // USD follows the RMB pattern: the row's outstanding USD, then a filtered total under
            // aliases A2/B2 that requires only the USD columns to be non-null.
            strSQL.AppendLine("(B.USDDR-B.STLUSDDR) AS USDAMOUNT, ");
            // As with the RMB total, nothing here refers to the outer row, so SUMUSDAMOUNT is the
            // same on every row.
            strSQL.AppendLine("(select SUM(B2.USDDR-B2.STLUSDDR) from v_op_bill as A2 ");
            strSQL.AppendLine("left join v_op_gain_sum as B2 on A2.BSNO=B2.BSNO ");
            strSQL.AppendLine("where A2.CUSTOMERNAME is not NULL and A2.CUSTOMERNAME<>'' and B2.USDDR is not NULL and B2.STLUSDDR is not NULL ");
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                strSQL.AppendLine("and SUBSTRING(CONVERT(char(15), A2.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                strSQL.AppendLine("and SUBSTRING(CONVERT(char(15), A2.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                strSQL.AppendLine("and A2.OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                strSQL.AppendLine("and A2.OPDATE<=@ACCDATEEND");
            }
            if ((strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$")))
            {
                strSQL.AppendLine("and A2.CUSTOMERNAME=@PARAM");
            }
            else if (strParam != null && strParam.IndexOf("/") != -1)
            {
                strSQL.AppendLine("and A2.OPDATE=@PARAM ");
            }
            else
            {
                if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
                {
                    strSQL.AppendLine("and A2.CUSTOMERNAME=@CUSTOMERNAME");
                }
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                strSQL.AppendLine("and A2.SALE=@SALE");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                strSQL.AppendLine("and A2.BSTYPE=@BSTYPE");
            }
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                strSQL.AppendLine("and A2.OPLB=@OPLBNAME");
            }
            if ((strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != ""))
            {
                strSQL.AppendLine("and A2.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSQL.AppendLine("and A2.BSSOURCE=@BSSOURCE");
            }
            strSQL.AppendLine(") as SUMUSDAMOUNT, ");


            // OT amounts repeat the pattern under aliases A4/B4; since each subquery is
            // self-contained, the alias order A1, A2, A4, A3 changes nothing.
            strSQL.AppendLine("(B.OTDR-B.STLOTDR) OTAMOUNT, ");
            strSQL.AppendLine("(select SUM(B4.OTDR-B4.STLOTDR) from v_op_bill as A4 ");
            strSQL.AppendLine("left join v_op_gain_sum as B4 on A4.BSNO=B4.BSNO ");
            strSQL.AppendLine("where A4.CUSTOMERNAME is not NULL and A4.CUSTOMERNAME<>'' and B4.OTDR is not NULL and B4.STLOTDR is not NULL ");
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                strSQL.AppendLine("and SUBSTRING(CONVERT(char(15), A4.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                strSQL.AppendLine("and SUBSTRING(CONVERT(char(15), A4.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                strSQL.AppendLine("and A4.OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                strSQL.AppendLine("and A4.OPDATE<=@ACCDATEEND");
            }
            if ((strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$")))
            {
                strSQL.AppendLine("and A4.CUSTOMERNAME=@PARAM");
            }
            else if (strParam != null && strParam.IndexOf("/") != -1)
            {
                strSQL.AppendLine("and A4.OPDATE=@PARAM ");
            }
            else
            {
                if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
                {
                    strSQL.AppendLine("and A4.CUSTOMERNAME=@CUSTOMERNAME");
                }
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                strSQL.AppendLine("and A4.SALE=@SALE");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                strSQL.AppendLine("and A4.BSTYPE=@BSTYPE");
            }
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                strSQL.AppendLine("and A4.OPLB=@OPLBNAME");
            }
            if ((strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != ""))
            {
                strSQL.AppendLine("and A4.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSQL.AppendLine("and A4.BSSOURCE=@BSSOURCE");
            }
            strSQL.AppendLine(") as SUMOTAMOUNT, ");

            // TTLAMOUNT is the row's outstanding total and the second sort key; the A3/B3 subquery
            // mirrors the outer filters without the ">0" test.
            strSQL.AppendLine("(B.TTLDR-B.STLTTLDR) TTLAMOUNT,  ");
            strSQL.AppendLine("(select SUM(B3.TTLDR-B3.STLTTLDR) from v_op_bill as A3 ");
            strSQL.AppendLine("left join v_op_gain_sum as B3 on A3.BSNO=B3.BSNO ");
            strSQL.AppendLine("where A3.CUSTOMERNAME is not NULL and A3.CUSTOMERNAME<>'' and B3.TTLDR is not NULL and B3.STLTTLDR is not NULL ");
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                strSQL.AppendLine("and SUBSTRING(CONVERT(char(15), A3.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                strSQL.AppendLine("and SUBSTRING(CONVERT(char(15), A3.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                strSQL.AppendLine("and A3.OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                strSQL.AppendLine("and A3.OPDATE<=@ACCDATEEND");
            }
            if ((strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$")))
            {
                strSQL.AppendLine("and A3.CUSTOMERNAME=@PARAM");
            }
            else if (strParam != null && strParam.IndexOf("/") != -1)
            {
                strSQL.AppendLine("and A3.OPDATE=@PARAM ");
            }
            else
            {
                if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
                {
                    strSQL.AppendLine("and A3.CUSTOMERNAME=@CUSTOMERNAME");
                }
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                strSQL.AppendLine("and A3.SALE=@SALE");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                strSQL.AppendLine("and A3.BSTYPE=@BSTYPE");
            }
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                strSQL.AppendLine("and A3.OPLB=@OPLBNAME");
            }
            if ((strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != ""))
            {
                strSQL.AppendLine("and A3.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSQL.AppendLine("and A3.BSSOURCE=@BSSOURCE");
            }
            strSQL.AppendLine(") as SUMTTLAMOUNT, ");

            // Outer query: one row per v_op_bill record that has a matching v_op_gain_sum row.
            strSQL.AppendLine("A.INPUTBY ");
            strSQL.AppendLine("from v_op_bill as A ");
            strSQL.AppendLine("left join v_op_gain_sum as B on A.BSNO=B.BSNO ");
            // A listed bill needs a non-empty customer name and a positive outstanding total, so a
            // bill whose settled total equals or exceeds its debit is left out.
            strSQL.AppendLine("where A.CUSTOMERNAME is not NULL and A.CUSTOMERNAME<>'' ");
            // Every listed row also passes all of the A3 subquery's filters, so SUMTTLAMOUNT is
            // non-null whenever a row comes back. The decimal.Parse in the loop relies on this,
            // and on TTLAMOUNT being positive here.
            strSQL.AppendLine("and B.TTLDR is not NULL and B.STLTTLDR is not NULL and B.TTLDR-B.STLTTLDR>0  ");
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                strSQL.AppendLine("and SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                strSQL.AppendLine("and SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                strSQL.AppendLine("and A.OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                strSQL.AppendLine("and A.OPDATE<=@ACCDATEEND");
            }
            if ((strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$")))
            {
                strSQL.AppendLine("and A.CUSTOMERNAME=@PARAM");
            }
            else if (strParam != null && strParam.IndexOf("/") != -1)
            {
                strSQL.AppendLine("and A.OPDATE=@PARAM ");
            }
            else
            {
                if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
                {
                    strSQL.AppendLine("and A.CUSTOMERNAME=@CUSTOMERNAME");
                }
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                strSQL.AppendLine("and A.SALE=@SALE");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                strSQL.AppendLine("and A.BSTYPE=@BSTYPE");
            }
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                strSQL.AppendLine("and A.OPLB=@OPLBNAME");
            }
            if ((strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != ""))
            {
                strSQL.AppendLine("and A.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSQL.AppendLine("and A.BSSOURCE=@BSSOURCE");
            }

            // strWhere is still "1=1" at this point, so this appends "and 1=1".
            if (!string.IsNullOrEmpty(strWhere))
            {
                strSQL.AppendLine("and " + strWhere);
            }
            // The yyyy/mm/dd text sorts in date order, so rows come out by day and then by
            // ascending outstanding total.
            strSQL.AppendLine("order by  SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 1, 10),TTLAMOUNT ");

            // CreateDatabase with no argument uses the default database named in configuration.
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSQL.ToString());
            // All eleven parameters are bound whatever conditions were written, so the SQL text
            // alone decides which of them take effect.
            db.AddInParameter(cmd, "@OPYEAR", DbType.String, (object)strOPYear ?? DBNull.Value);
            db.AddInParameter(cmd, "@OPMONTH", DbType.String, (object)strOPMonth ?? DBNull.Value);
            db.AddInParameter(cmd, "@ACCDATEBGN", DbType.String, (object)strACCDATEBGN ?? DBNull.Value);
            // Appending " 23:59:59" lets "OPDATE<=@ACCDATEEND" take in the whole final day; with
            // no end date the value is just " 23:59:59", and no condition refers to it.
            db.AddInParameter(cmd, "@ACCDATEEND", DbType.String, strACCDATEEND + " 23:59:59");
            // strParam and strLANE may still be null, so the DBNull.Value fallback applies to
            // them; the other values became empty strings at the top.
            db.AddInParameter(cmd, "@PARAM", DbType.String, (object)strParam ?? DBNull.Value);
            db.AddInParameter(cmd, "@CUSTOMERNAME", DbType.String, (object)strCUSTOMERNAME ?? DBNull.Value);
            db.AddInParameter(cmd, "@SALE", DbType.String, (object)strSALE ?? DBNull.Value);
            db.AddInParameter(cmd, "@BSTYPE", DbType.String, (object)strBSTYPE ?? DBNull.Value);
            db.AddInParameter(cmd, "@OPLBNAME", DbType.String, (object)strOPLBNAME ?? DBNull.Value);
            db.AddInParameter(cmd, "@LANE", DbType.String, (object)strLANE ?? DBNull.Value);
            db.AddInParameter(cmd, "@BSSOURCE", DbType.String, (object)strBSSOURCE ?? DBNull.Value);
            string json = string.Empty;
            // The result is plain string concatenation: "[" plus one "{...}," per row, then the
            // trailing comma is cut and "]" closes it. Keys are written without quotes.
            json = "[";


            // The using block disposes the reader even if building a row throws; the Close inside
            // releases it earlier on the normal path.
            using (IDataReader reader = db.ExecuteReader(cmd))
            {
                int i = 1;
                while (reader.Read())
                {
                    json += "{";

                    // Text columns go through ToJsonText, while the date and amount columns go
                    // through Convert.ToString, which gives "" for DBNull. TTLAMOUNT and
                    // SUMTTLAMOUNT are parsed as decimals and rounded to two places with midpoints
                    // away from zero, so 12.345 becomes 12.35 and -12.345 becomes -12.35.
                    json += "MONTHNAME:\"" + Convert.ToString(reader["MONTHNAME"]) + "\",MBLNO:\"" + ToJsonText(reader["MBLNO"]) + "\",CUSTOMERNAME:\"" + ToJsonText(reader["CUSTOMERNAME"]) + "\",CNTRTOTAL:\"" + ToJsonText(reader["CNTRTOTAL"]) + "\",PORTDISCHARGE:\"" + ToJsonText(reader["PORTDISCHARGE"]) + "\",OP:\"" + ToJsonText(reader["OP"]) + "\",SALE:\"" + ToJsonText(reader["SALE"]) + "\",BSSOURCE:\"" + ToJsonText(reader["BSSOURCE"]) + "\",BSTYPE:\"" + ToJsonText(reader["BSTYPE"]) + "\",LANE:\"" + ToJsonText(reader["LANE"]) + "\",RMBAMOUNT:\"" + Convert.ToString(reader["RMBAMOUNT"]) + "\",SUMRMBAMOUNT:\"" + Convert.ToString(reader["SUMRMBAMOUNT"]) + "\",USDAMOUNT:\"" + Convert.ToString(reader["USDAMOUNT"]) + "\",SUMUSDAMOUNT:\"" + Convert.ToString(reader["SUMUSDAMOUNT"]) + "\",OTAMOUNT:\"" + Convert.ToString(reader["OTAMOUNT"]) + "\",SUMOTAMOUNT:\"" + Convert.ToString(reader["SUMOTAMOUNT"]) + "\",TTLAMOUNT:\"" + Math.Round(decimal.Parse(Convert.ToString(reader["TTLAMOUNT"])),2,MidpointRounding.AwayFromZero) + "\",SUMTTLAMOUNT:\"" + Math.Round(decimal.Parse(Convert.ToString(reader["SUMTTLAMOUNT"])),2,MidpointRounding.AwayFromZero) + "\",INPUTBY:\"" + ToJsonText(reader["INPUTBY"]) + "\"";

                    json += "},";
                    i++;
                }
                reader.Close();
            }
            // With at least one row the text ends in "}," and the comma is removed; with no rows
            // it is only "[", so the result is "[]".
            if (json.EndsWith(",")) json = json.Substring(0, json.Length - 1);
            json += "]";
            return json;

        }
        #endregion

        #region 各个客户TEU装柜数的对比分析报表
        //GET: 各个客户TEU装柜数的对比分析报表
        public string GetCompareCustomerTEUInfo(string strOPYear, string strOPMonth, string strParam, string strBSSOURCE, string strSALE, string strBSTYPE, string strCUSTOMERNAME, string strLANE, string strOPLBNAME, string strACCDATEBGN, string strACCDATEEND)
        {
            // If COMPANYID is missing from the session, Convert.ToString of null gives an empty
            // string. The filters pass through unchanged and the builder's text is returned as is.
            string jsonStr = GetCompareCustomerTEUInfoList(Convert.ToString(Session["COMPANYID"]), strOPYear, strOPMonth, strParam, strBSSOURCE, strSALE, strBSTYPE, strCUSTOMERNAME, strLANE, strOPLBNAME, strACCDATEBGN, strACCDATEEND);
            return jsonStr;
        }

        /// <summary>
        /// Lists v_op_bill rows that have a customer name and a TEU value, each carrying TEUAMOUNT,
        /// the summed TEU of all rows passing the same filters. Only one view is read, so the
        /// unqualified columns inside the subquery resolve to its own v_op_bill and do not tie it
        /// to the outer row.
        /// </summary>
        private string GetCompareCustomerTEUInfoList(string companyID, string strOPYear, string strOPMonth, string strParam, string strBSSOURCE, string strSALE, string strBSTYPE, string strCUSTOMERNAME, string strLANE, string strOPLBNAME, string strACCDATEBGN, string strACCDATEEND)
        {
            System.Text.StringBuilder strSQL = new System.Text.StringBuilder();
            // As in the arrears query, this "1=1" is appended at the end and filters nothing.
            string strWhere = "1=1";
            strOPYear = strOPYear ?? ""; strOPMonth = strOPMonth ?? ""; strACCDATEBGN = strACCDATEBGN ?? ""; strACCDATEEND = strACCDATEEND ?? "";
            strCUSTOMERNAME = strCUSTOMERNAME ?? ""; strSALE = strSALE ?? ""; strBSTYPE = strBSTYPE ?? ""; strOPLBNAME = strOPLBNAME ?? ""; strBSSOURCE = strBSSOURCE ?? "";

            // MONTHNAME again holds the full yyyy/mm/dd text of OPDATE, which is also the first
            // sort key.
            strSQL.AppendLine("select SUBSTRING(CONVERT(char(15), OPDATE, 111), 1, 10) MONTHNAME,MBLNO,  ");
            strSQL.AppendLine("CUSTOMERNAME, ");
            strSQL.AppendLine("CNTRTOTAL, ");
            strSQL.AppendLine("PORTDISCHARGE, ");
            strSQL.AppendLine("OP, ");
            strSQL.AppendLine("SALE, ");
            strSQL.AppendLine("BSSOURCE, ");
            strSQL.AppendLine("BSTYPE, ");
            strSQL.AppendLine("LANE,  ");
            strSQL.AppendLine("TEU,  ");
            strSQL.AppendLine("INPUTBY, ");


            // The subquery and the outer WHERE share the same filters, so TEUAMOUNT equals the TEU
            // sum over exactly the rows returned and repeats on each of them: three rows with TEU
            // 2, 1 and 4 each carry TEUAMOUNT 7.
            strSQL.AppendLine("(select SUM(TEU) from v_op_bill ");
            strSQL.AppendLine("where CUSTOMERNAME is not NULL and CUSTOMERNAME<>'' ");
            // Rows with a null or empty TEU are dropped here and in the outer query alike, which
            // keeps the total and the row list in step.
            strSQL.AppendLine("and TEU is not NULL and TEU<>'' ");

            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                strSQL.AppendLine("and SUBSTRING(CONVERT(char(15), OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                strSQL.AppendLine("and SUBSTRING(CONVERT(char(15), OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                strSQL.AppendLine("and OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                strSQL.AppendLine("and OPDATE<=@ACCDATEEND");
            }
            // A non-empty strParam filters by customer name in place of strCUSTOMERNAME, or by
            // OPDATE when it is a date, as in the outer query.
            if ((strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$")))
            {
                strSQL.AppendLine("and CUSTOMERNAME=@PARAM");
            }
            else if (strParam != null && strParam.IndexOf("/") != -1)
            {
                strSQL.AppendLine("and OPDATE=@PARAM ");
            }
            else
            {
                if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
                {
                    strSQL.AppendLine("and CUSTOMERNAME=@CUSTOMERNAME");
                }
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                strSQL.AppendLine("and SALE=@SALE");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                strSQL.AppendLine("and BSTYPE=@BSTYPE");
            }
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                strSQL.AppendLine("and OPLB=@OPLBNAME");
            }
            if ((strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != ""))
            {
                strSQL.AppendLine("and LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSQL.AppendLine("and BSSOURCE=@BSSOURCE");
            }
            // Any filter change must be made in both copies of these blocks, or TEUAMOUNT stops
            // matching the listed rows.
            strSQL.AppendLine(") as TEUAMOUNT ");
            // Outer query: the same view with the same conditions, yielding one row per bill.
            strSQL.AppendLine("from v_op_bill ");
            strSQL.AppendLine("where CUSTOMERNAME is not NULL and CUSTOMERNAME<>'' ");
            strSQL.AppendLine("and TEU is not NULL and TEU<>'' ");
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                strSQL.AppendLine("and SUBSTRING(CONVERT(char(15), OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                strSQL.AppendLine("and SUBSTRING(CONVERT(char(15), OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                strSQL.AppendLine("and OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                strSQL.AppendLine("and OPDATE<=@ACCDATEEND");
            }
            if ((strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$")))
            {
                strSQL.AppendLine("and CUSTOMERNAME=@PARAM");
            }
            else if (strParam != null && strParam.IndexOf("/") != -1)
            {
                strSQL.AppendLine("and OPDATE=@PARAM ");
            }
            else
            {
                if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
                {
                    strSQL.AppendLine("and CUSTOMERNAME=@CUSTOMERNAME");
                }
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                strSQL.AppendLine("and SALE=@SALE");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                strSQL.AppendLine("and BSTYPE=@BSTYPE");
            }
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                strSQL.AppendLine("and OPLB=@OPLBNAME");
            }
            if ((strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != ""))
            {
                strSQL.AppendLine("and LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSQL.AppendLine("and BSSOURCE=@BSSOURCE");
            }

            if (!string.IsNullOrEmpty(strWhere))
            {
                strSQL.AppendLine("and " + strWhere);
            }
            // Rows are sorted by day, then by ascending TEU.
            strSQL.AppendLine("order by  SUBSTRING(CONVERT(char(15), OPDATE, 111), 1, 10),TEU ");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSQL.ToString());
            // Binding matches the arrears query: all eleven parameters are added whether used or
            // not, and strParam and strLANE are the only values that can still be null.
            db.AddInParameter(cmd, "@OPYEAR", DbType.String, (object)strOPYear ?? DBNull.Value);
            db.AddInParameter(cmd, "@OPMONTH", DbType.String, (object)strOPMonth ?? DBNull.Value);
            db.AddInParameter(cmd, "@ACCDATEBGN", DbType.String, (object)strACCDATEBGN ?? DBNull.Value);
            db.AddInParameter(cmd, "@ACCDATEEND", DbType.String, strACCDATEEND + " 23:59:59");
            db.AddInParameter(cmd, "@PARAM", DbType.String, (object)strParam ?? DBNull.Value);
            db.AddInParameter(cmd, "@CUSTOMERNAME", DbType.String, (object)strCUSTOMERNAME ?? DBNull.Value);
            db.AddInParameter(cmd, "@SALE", DbType.String, (object)strSALE ?? DBNull.Value);
            db.AddInParameter(cmd, "@BSTYPE", DbType.String, (object)strBSTYPE ?? DBNull.Value);
            db.AddInParameter(cmd, "@OPLBNAME", DbType.String, (object)strOPLBNAME ?? DBNull.Value);
            db.AddInParameter(cmd, "@LANE", DbType.String, (object)strLANE ?? DBNull.Value);
            db.AddInParameter(cmd, "@BSSOURCE", DbType.String, (object)strBSSOURCE ?? DBNull.Value);
            string json = string.Empty;
            json = "[";


            // Rows are read in the SQL order, and each adds one object to the array text.
            using (IDataReader reader = db.ExecuteReader(cmd))
            {
                int i = 1;
                while (reader.Read())
                {
                    json += "{";

                    // TEU and TEUAMOUNT go through Convert.ToString without rounding, so they
                    // appear as the database returns them; the text columns go through ToJsonText.
                    json += "MONTHNAME:\"" + Convert.ToString(reader["MONTHNAME"]) + "\",MBLNO:\"" + ToJsonText(reader["MBLNO"]) + "\",CUSTOMERNAME:\"" + ToJsonText(reader["CUSTOMERNAME"]) + "\",CNTRTOTAL:\"" + ToJsonText(reader["CNTRTOTAL"]) + "\",PORTDISCHARGE:\"" + ToJsonText(reader["PORTDISCHARGE"]) + "\",OP:\"" + ToJsonText(reader["OP"]) + "\",SALE:\"" + ToJsonText(reader["SALE"]) + "\",BSSOURCE:\"" + ToJsonText(reader["BSSOURCE"]) + "\",BSTYPE:\"" + ToJsonText(reader["BSTYPE"]) + "\",LANE:\"" + ToJsonText(reader["LANE"]) + "\",TEU:\"" + Convert.ToString(reader["TEU"]) + "\",INPUTBY:\"" + ToJsonText(reader["INPUTBY"]) + "\",TEUAMOUNT:\"" + Convert.ToString(reader["TEUAMOUNT"]) + "\"";
                    json += "},";
                    i++;
                }
                reader.Close();
            }
            // A result with no rows comes back as "[]".
            if (json.EndsWith(",")) json = json.Substring(0, json.Length - 1);
            json += "]";
            return json;

        }
        #endregion

        #region 视图（同模板）：各客户的RMB和USD总金额对比结果
        //视图（同模板）：各客户的RMB和USD金额对比表
        public string GetCompareAmountGainInfo(string strOPYear, string strOPMonth, string strParam, string strBSSOURCE, string strSALE, string strBSTYPE, string strCUSTOMERNAME, string strLANE, string strOPLBNAME, string strACCDATEBGN, string strACCDATEEND)
        {
            // Delegates like GetCompareCustomerTEUInfo: the session company ID and the raw filters
            // go to GetCompareAmountGainInfoList, and its string is returned unchanged.
            string jsonStr = GetCompareAmountGainInfoList(Convert.ToString(Session["COMPANYID"]), strOPYear, strOPMonth, strParam, strBSSOURCE, strSALE, strBSTYPE, strCUSTOMERNAME, strLANE, strOPLBNAME, strACCDATEBGN, strACCDATEEND);
            return jsonStr;
        }
        #endregion

        #endregion
    }
}
