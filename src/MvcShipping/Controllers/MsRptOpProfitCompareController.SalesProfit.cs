/*
 * Builds the per-bill sales profit comparison and returns it as a script array string.
 * GetCompareSaleGainInfoList assembles one SQL statement over v_op_bill left-joined to
 * v_op_gain_sum. Each search argument that is not empty, "undefined" or "null" adds a matching
 * clause. The same filter set is repeated inside four scalar subqueries, so each row carries its
 * own RMB, USD, OT and total amounts next to the totals for the whole filtered set. The parameters
 * are then bound, the reader rows are written out as object literals, and the text is returned.
 * GetCompareSaleArrearageInfo reads COMPANYID from the session and passes it, with its own
 * arguments unchanged, to GetCompareSaleArrearageInfoList.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.Security;
using System.Web.Configuration;
using System.Web.Mvc;
using System.Text;
using System.Data;
using System.Data.Common;
using System.IO.Compression;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.SqlClient;
using WebSqlHelper;
using CalbeRo.MvcShipping.Helper;

namespace CalbeRo.MvcShipping.Controllers
{
    public partial class MsRptOpProfitCompareController : Controller
    {
        /// <summary>
        /// Returns one object per matching bill, in a "[{...},{...}]" string. Each object holds the
        /// bill's fields, its four amount differences (debit minus credit) and the four grand
        /// totals over every bill that passes the same filters. Every text filter treats the
        /// literal strings "undefined" and "null" the same as an empty value, so a page that posts
        /// those words gets no clause for that field.
        /// </summary>
        private string GetCompareSaleGainInfoList(string companyID, string strOPYear, string strOPMonth, string strParam, string strBSSOURCE,
            string strSALE, string strBSTYPE, string strCUSTOMERNAME, string strLANE, string strOPLBNAME, string strACCDATEBGN, string strACCDATEEND)
        {
            StringBuilder StrSql = new StringBuilder();

            // A fixed always-true condition, appended near the end as " and 1=1 ". It never
            // narrows the result.
            string strSearchForWhere = " 1=1 ";
            // Null arguments become empty strings here, so the later != "" checks are enough for
            // them. strLANE and strParam are not coalesced, which is why their checks test for
            // null explicitly.
            strOPYear = strOPYear ?? ""; strOPMonth = strOPMonth ?? ""; strACCDATEBGN = strACCDATEBGN ?? ""; strACCDATEEND = strACCDATEEND ?? "";
            strCUSTOMERNAME = strCUSTOMERNAME ?? ""; strSALE = strSALE ?? ""; strBSTYPE = strBSTYPE ?? ""; strOPLBNAME = strOPLBNAME ?? ""; strBSSOURCE = strBSSOURCE ?? "";

            // CONVERT style 111 renders OPDATE as yyyy/mm/dd, so the first 10 characters give the
            // full date text. Despite its alias, MONTHNAME is that whole date, not just the month.
            StrSql.AppendLine(" select  SUBSTRING(CONVERT(char(15),A.OPDATE, 111), 1, 10) MONTHNAME,A.MBLNO,  ");
            StrSql.AppendLine(" A.CUSTOMERNAME, ");
            StrSql.AppendLine(" A.CNTRTOTAL, ");
            StrSql.AppendLine(" A.PORTDISCHARGE, ");
            StrSql.AppendLine(" A.OP, ");
            StrSql.AppendLine(" A.SALE, ");
            StrSql.AppendLine(" A.BSSOURCE, ");
            StrSql.AppendLine(" A.BSTYPE, ");
            StrSql.AppendLine(" A.LANE,  ");
            // Per-bill RMB difference. The outer query filters only on the TTL columns, so this
            // can be NULL and then becomes an empty string in the output.
            StrSql.AppendLine(" (B.RMBDR-B.RMBCR) AS RMBAMOUNT, ");
            // Scalar subquery that sums the RMB difference over all bills passing the same search.
            // It repeats the outer WHERE under aliases A1/B1. Any filter added or changed in the
            // outer query must be mirrored in all four subqueries, or the SUM columns stop
            // describing the same set of bills as the listed rows.
            StrSql.AppendLine(" (select SUM(B1.RMBDR-B1.RMBCR) from v_op_bill as A1 ");
            StrSql.AppendLine("  left join v_op_gain_sum as B1 on A1.BSNO=B1.BSNO ");
            // The subquery also requires both RMB sides to be present, so bills with a NULL RMB
            // side drop out of the total rather than turning it NULL.
            StrSql.AppendLine(" where A1.SALE is not NULL and A1.SALE<>'' and B1.RMBDR is not NULL and B1.RMBCR is not NULL ");
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                // With style 111, characters 1-4 are the year. The year must be posted as four
                // digits to match.
                StrSql.AppendLine(" and SUBSTRING(CONVERT(char(15), A1.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                // Characters 6-7 are the zero-padded month. @OPMONTH "05" matches May rows, while
                // "5" matches nothing.
                StrSql.AppendLine(" and SUBSTRING(CONVERT(char(15), A1.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                // The begin bound is inclusive. The end bound uses the value given the " 23:59:59"
                // suffix when parameters are bound.
                StrSql.AppendLine(" and A1.OPDATE>=@ACCDATEBGN");
            }

            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                StrSql.AppendLine(" and A1.OPDATE<=@ACCDATEEND");
            }

            if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                StrSql.AppendLine(" and A1.CUSTOMERNAME=@CUSTOMERNAME");
            }
            // strParam chooses among three filters. A non-empty value that is not shaped like
            // yyyy/m/d is taken as a SALE name. A value shaped like yyyy/m/d falls to the "/"
            // branch and filters OPDATE. Otherwise (null, empty, "undefined", "null", none of
            // which contain "/") the separate strSALE filter applies. So a usable strParam always
            // overrides strSALE.
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                StrSql.AppendLine(" and A1.SALE=@PARAM");
            }
            else if (strParam != null && (strParam.IndexOf("/") != -1))
            {
                // Only date-shaped values reach here, since any other value containing "/" was
                // already taken by the SALE branch above.
                StrSql.AppendLine(" and A1.OPDATE=@PARAM ");
            }
            else
            {
                if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
                {
                    StrSql.AppendLine(" and A1.SALE=@SALE");
                }
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                StrSql.AppendLine(" and A1.BSTYPE=@BSTYPE");
            }

            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                StrSql.AppendLine(" and A1.OPLB=@OPLBNAME");
            }
            if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                StrSql.AppendLine(" and A1.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                StrSql.AppendLine(" and A1.BSSOURCE=@BSSOURCE");
            }
            // Closes the RMB subquery. The USD, OT and TTL subqueries below repeat the identical
            // filter chain under aliases A2/B2, A4/B4 and A3/B3.
            StrSql.AppendLine(") as SUMRMBAMOUNT, ");
            StrSql.AppendLine(" (B.USDDR-B.USDCR) AS USDAMOUNT, ");
            // USD total over the filtered set. It requires both USD sides to be non-NULL,
            // independently of the RMB and TTL checks.
            StrSql.AppendLine(" (select SUM(B2.USDDR-B2.USDCR) from v_op_bill as A2 ");
            StrSql.AppendLine("  left join v_op_gain_sum as B2 on A2.BSNO=B2.BSNO ");
            StrSql.AppendLine(" where A2.SALE is not NULL and A2.SALE<>'' and B2.USDDR is not NULL and B2.USDCR is not NULL ");
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                StrSql.AppendLine(" and SUBSTRING(CONVERT(char(15), A2.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                StrSql.AppendLine(" and SUBSTRING(CONVERT(char(15), A2.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                StrSql.AppendLine(" and A2.OPDATE>=@ACCDATEBGN");
            }

            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                StrSql.AppendLine(" and A2.OPDATE<=@ACCDATEEND");
            }

            if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                StrSql.AppendLine(" and A2.CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                StrSql.AppendLine(" and A2.SALE=@PARAM");
            }
            else if (strParam != null && (strParam.IndexOf("/") != -1))
            {
                StrSql.AppendLine(" and A2.OPDATE=@PARAM ");
            }
            else
            {
                if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
                {
                    StrSql.AppendLine(" and A2.SALE=@SALE");
                }
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                StrSql.AppendLine(" and A2.BSTYPE=@BSTYPE");
            }

            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                StrSql.AppendLine(" and A2.OPLB=@OPLBNAME");
            }
            if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                StrSql.AppendLine(" and A2.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                StrSql.AppendLine(" and A2.BSSOURCE=@BSSOURCE");
            }
            StrSql.AppendLine(") as SUMUSDAMOUNT, ");
            StrSql.AppendLine(" (B.OTDR-B.OTCR) OTAMOUNT, ");
            // OT total, built the same way with its own NULL checks on the OT columns.
            StrSql.AppendLine(" (select SUM(B4.OTDR-B4.OTCR) from v_op_bill as A4 ");
            StrSql.AppendLine("  left join v_op_gain_sum as B4 on A4.BSNO=B4.BSNO ");
            StrSql.AppendLine(" where A4.SALE is not NULL and A4.SALE<>'' and B4.OTDR is not NULL and B4.OTCR is not NULL ");
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                StrSql.AppendLine(" and SUBSTRING(CONVERT(char(15), A4.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                StrSql.AppendLine(" and SUBSTRING(CONVERT(char(15), A4.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                StrSql.AppendLine(" and A4.OPDATE>=@ACCDATEBGN");
            }

            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                StrSql.AppendLine(" and A4.OPDATE<=@ACCDATEEND");
            }

            if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                StrSql.AppendLine(" and A4.CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                StrSql.AppendLine(" and A4.SALE=@PARAM");
            }
            else if (strParam != null && (strParam.IndexOf("/") != -1))
            {
                StrSql.AppendLine(" and A4.OPDATE=@PARAM ");
            }
            else
            {
                if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
                {
                    StrSql.AppendLine(" and A4.SALE=@SALE");
                }
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                StrSql.AppendLine(" and A4.BSTYPE=@BSTYPE");
            }

            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                StrSql.AppendLine(" and A4.OPLB=@OPLBNAME");
            }
            if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                StrSql.AppendLine(" and A4.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                StrSql.AppendLine(" and A4.BSSOURCE=@BSSOURCE");
            }
            StrSql.AppendLine(") as SUMOTAMOUNT, ");
            StrSql.AppendLine(" (B.TTLDR-B.TTLCR) TTLAMOUNT,  ");
            // Total-amount sum. Its NULL checks on TTLDR/TTLCR match the outer WHERE exactly.
            // Every listed row therefore falls inside this subquery's set, so SUMTTLAMOUNT is
            // never NULL for a returned row, and the later decimal.Parse on it receives a number.
            StrSql.AppendLine(" (select SUM(B3.TTLDR-B3.TTLCR) from v_op_bill as A3 ");
            StrSql.AppendLine(" left join v_op_gain_sum as B3 on A3.BSNO=B3.BSNO ");
            StrSql.AppendLine(" where A3.SALE is not NULL and A3.SALE<>'' and B3.TTLDR is not NULL and B3.TTLCR is not NULL ");
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                StrSql.AppendLine(" and SUBSTRING(CONVERT(char(15), A3.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                StrSql.AppendLine(" and SUBSTRING(CONVERT(char(15), A3.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                StrSql.AppendLine(" and A3.OPDATE>=@ACCDATEBGN");
            }

            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                StrSql.AppendLine(" and A3.OPDATE<=@ACCDATEEND");
            }

            if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                StrSql.AppendLine(" and A3.CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                StrSql.AppendLine(" and A3.SALE=@PARAM");
            }
            else if (strParam != null && (strParam.IndexOf("/") != -1))
            {
                StrSql.AppendLine(" and A3.OPDATE=@PARAM ");
            }
            else
            {
                if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
                {
                    StrSql.AppendLine(" and A3.SALE=@SALE");
                }
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                StrSql.AppendLine(" and A3.BSTYPE=@BSTYPE");
            }

            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                StrSql.AppendLine(" and A3.OPLB=@OPLBNAME");
            }
            if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                StrSql.AppendLine(" and A3.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                StrSql.AppendLine(" and A3.BSSOURCE=@BSSOURCE");
            }
            StrSql.AppendLine(") as SUMTTLAMOUNT, ");

            // INPUTBY is the last select item, so it carries no trailing comma.
            StrSql.AppendLine(" A.INPUTBY ");
            
            // Main row source. The left join behaves like an inner join because the WHERE below
            // requires B's TTL columns to be non-NULL.
            StrSql.AppendLine(" from v_op_bill as A ");
            StrSql.AppendLine(" left join v_op_gain_sum as B on A.BSNO=B.BSNO ");
            StrSql.AppendLine(" where A.SALE is not NULL and A.SALE<>'' ");
            // Guarantees a non-NULL TTLAMOUNT on every row, which the decimal.Parse rounding in
            // the output loop relies on.
            StrSql.AppendLine(" and B.TTLDR is not NULL and B.TTLCR is not NULL  ");

            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                StrSql.AppendLine(" and SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 1, 4)=@OPYEAR ");
            }

            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                StrSql.AppendLine(" and SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 6, 2)=@OPMONTH ");
            }

            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                StrSql.AppendLine(" and A.OPDATE>=@ACCDATEBGN");
            }

            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                StrSql.AppendLine(" and A.OPDATE<=@ACCDATEEND");
            }

            if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                StrSql.AppendLine(" and A.CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                StrSql.AppendLine(" and A.SALE=@PARAM");
            }
            else if (strParam != null && (strParam.IndexOf("/") != -1))
            {
                StrSql.AppendLine(" and A.OPDATE=@PARAM ");
            }
            else
            {
                if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
                {
                    StrSql.AppendLine(" and A.SALE=@SALE");
                }
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                StrSql.AppendLine(" and A.BSTYPE=@BSTYPE");
            }

            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                StrSql.AppendLine(" and A.OPLB=@OPLBNAME");
            }
            if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                StrSql.AppendLine(" and A.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                StrSql.AppendLine(" and A.BSSOURCE=@BSSOURCE");
            }

            // Always true for the fixed " 1=1 " value, so " and 1=1 " is always appended.
            if (!string.IsNullOrEmpty(strSearchForWhere))
            {
                StrSql.AppendLine(" and " + strSearchForWhere);
            }
            // The zero-padded yyyy/mm/dd text sorts chronologically, so rows come out by date,
            // then by total amount ascending within a day.
            StrSql.AppendLine(" order by  SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 1, 10),TTLAMOUNT ");
            // Called with no name, so Enterprise Library opens the default database set in
            // configuration.
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(StrSql.ToString());
            // All eleven parameters are bound on every call, whether or not the built SQL
            // references them. The names here must match the @ names used in the appended clauses.
            db.AddInParameter(cmd, "@OPYEAR", DbType.String, strOPYear ?? "");
            db.AddInParameter(cmd, "@OPMONTH", DbType.String, strOPMonth ?? "");
            db.AddInParameter(cmd, "@ACCDATEBGN", DbType.String, strACCDATEBGN ?? "");
            // Appending " 23:59:59" makes the date-only end bound cover the whole last day. A date
            // posted as yyyy/mm/dd becomes "yyyy/mm/dd 23:59:59", so the OPDATE <= check includes
            // that day's later times.
            db.AddInParameter(cmd, "@ACCDATEEND", DbType.String, strACCDATEEND + " 23:59:59");
            db.AddInParameter(cmd, "@CUSTOMERNAME", DbType.String, strCUSTOMERNAME ?? "");
            // The same @PARAM value serves both the SALE and the OPDATE use, depending on which
            // branch added the clause.
            db.AddInParameter(cmd, "@PARAM", DbType.String, strParam ?? "");
            db.AddInParameter(cmd, "@SALE", DbType.String, strSALE ?? "");
            db.AddInParameter(cmd, "@BSTYPE", DbType.String, strBSTYPE ?? "");
            db.AddInParameter(cmd, "@OPLBNAME", DbType.String, strOPLBNAME ?? "");
            db.AddInParameter(cmd, "@LANE", DbType.String, strLANE ?? "");
            db.AddInParameter(cmd, "@BSSOURCE", DbType.String, strBSSOURCE ?? "");
            string strJosn = string.Empty;
            // The result is built by plain string concatenation, one object per reader row.
            strJosn = "[";
            // The using block disposes the reader even if a Read or a decimal.Parse below throws,
            // so no data reader is left open on failure.
            using (IDataReader reader = db.ExecuteReader(cmd))
            {
                int i = 1;
                while (reader.Read())
                {
                    // Keys are written unquoted and every value is wrapped in double quotes,
                    // amounts included. The output is therefore a script object literal, not
                    // strict JSON, and the client receives numbers as strings. The RMB, USD and OT
                    // amounts go through Convert.ToString, so a DBNull becomes "".
                    strJosn += "{";
                    // Text values are escaped for a quoted script string before they are inserted.
                    strJosn += "MONTHNAME:\"" + ToJsonText(reader["MONTHNAME"]) + "\"" + ",MBLNO:\"" + ToJsonText(reader["MBLNO"]) + "\""
                        + ",CUSTOMERNAME:\"" + ToJsonText(reader["CUSTOMERNAME"]) + "\""
                        + ",CNTRTOTAL:\"" + ToJsonText(reader["CNTRTOTAL"]) + "\""
                        + ",PORTDISCHARGE:\"" + ToJsonText(reader["PORTDISCHARGE"]) + "\""
                        + ",OP:\"" + ToJsonText(reader["OP"]) + "\""
                        + ",SALE:\"" + ToJsonText(reader["SALE"]) + "\""
                        + ",BSSOURCE:\"" + ToJsonText(reader["BSSOURCE"]) + "\""
                        + ",BSTYPE:\"" + ToJsonText(reader["BSTYPE"]) + "\""
                        + ",LANE:\"" + ToJsonText(reader["LANE"]) + "\""
                        + ",RMBAMOUNT:\"" + Convert.ToString(reader["RMBAMOUNT"]) + "\""
                        + ",SUMRMBAMOUNT:\"" + Convert.ToString(reader["SUMRMBAMOUNT"]) + "\""
                        + ",USDAMOUNT:\"" + Convert.ToString(reader["USDAMOUNT"]) + "\""
                        + ",SUMUSDAMOUNT:\"" + Convert.ToString(reader["SUMUSDAMOUNT"]) + "\""
                        + ",OTAMOUNT:\"" + Convert.ToString(reader["OTAMOUNT"]) + "\""
                        + ",SUMOTAMOUNT:\"" + Convert.ToString(reader["SUMOTAMOUNT"]) + "\""
                        + ",TTLAMOUNT:\"" + Math.Round(decimal.Parse(Convert.ToString(reader["TTLAMOUNT"])), 2, MidpointRounding.AwayFromZero) + "\""
                        + ",SUMTTLAMOUNT:\"" + Math.Round(decimal.Parse(Convert.ToString(reader["SUMTTLAMOUNT"])), 2, MidpointRounding.AwayFromZero) + "\""
                        + ",INPUTBY:\"" + ToJsonText(reader["INPUTBY"]) + "\"";

                    // Each object is followed by a comma. The final one is trimmed after the loop.
                    strJosn += "},";
                    i++;
                }
                reader.Close();
            }
            // 删除最后一个","字符before添加"]"字符结束。
            strJosn = strJosn.TrimEnd(',');
            strJosn += "]";

            // With no matching rows, nothing is added between the brackets, so "[]" is returned.
            return strJosn;

        }

        #region 与营业比较备付
        /// <summary>
        /// Action entry point for the arrearage comparison. It forwards every argument unchanged,
        /// adding the session's company id first. Convert.ToString turns a missing COMPANYID
        /// session value into an empty string rather than null.
        /// </summary>
        public string GetCompareSaleArrearageInfo(string strOPYear, string strOPMonth, string strParam, string strBSSOURCE,
            string strSALE, string strBSTYPE, string strCUSTOMERNAME, string strLANE, string strOPLBNAME, string strACCDATEBGN, string strACCDATEEND)
        {
            string resultValue = GetCompareSaleArrearageInfoList(Convert.ToString(Session["COMPANYID"]), strOPYear, strOPMonth, strParam, strBSSOURCE, strSALE, strBSTYPE, strCUSTOMERNAME, strLANE, strOPLBNAME, strACCDATEBGN, strACCDATEEND);
            return resultValue;
        }
        #endregion

    }
}
