/*
 * Lists bills with their net profit amounts, broken down by bill type, for the comparison board,
 * and returns them to the caller as a JSON-style array string. The private builder assembles one
 * SQL statement over v_op_bill left-joined to v_op_gain_sum. Each optional filter adds the same
 * clause to the outer WHERE and to four scalar subqueries. Those subqueries compute grand totals
 * in RMB, USD, other currency and overall, and each total is repeated on every row. Rows are read
 * in date order and concatenated into text by hand. The public method below only reads the company
 * ID from session and delegates to GetCompareBsTypeArrearageInfoList.
 */
#region

using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using CalbeRo.MvcShipping.Helper;
using Microsoft.Practices.EnterpriseLibrary.Data;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.HPSF;
using NPOI.POIFS.FileSystem;
using NPOI.OpenXmlFormats.Dml.WordProcessing;
using CalbeRo.MvcShipping.Models;

#endregion

namespace CalbeRo.MvcShipping.Controllers
{
    public partial class MsRptOpProfitCompareController : Controller
    {
        //获取帐单类型构成损益信息(分业务差异看板)
        private string GetCompareBsTypeGainInfoList(string companyID, string strOPYear, string strOPMonth, string strParam, string strBSSOURCE,
            string strSALE, string strBSTYPE, string strCUSTOMERNAME, string strLANE, string strOPLBNAME, string strACCDATEBGN, string strACCDATEEND)
        {
            // The query text is assembled piece by piece, and each optional filter adds a clause
            // only when its value is set. All parameter values are bound once, after the text is
            // complete.
            StringBuilder mySelectSql = new StringBuilder();
            // Holds a fixed always-true condition that is appended to the outer WHERE after all
            // other filters.
            string strConditionSql = "1=1";
            // A missing filter value is treated the same as an empty one.
            strOPYear = strOPYear ?? string.Empty;
            strOPMonth = strOPMonth ?? string.Empty;
            strParam = strParam ?? string.Empty;
            strBSSOURCE = strBSSOURCE ?? string.Empty;
            strSALE = strSALE ?? string.Empty;
            strBSTYPE = strBSTYPE ?? string.Empty;
            strCUSTOMERNAME = strCUSTOMERNAME ?? string.Empty;
            strOPLBNAME = strOPLBNAME ?? string.Empty;
            strACCDATEBGN = strACCDATEBGN ?? string.Empty;
            strACCDATEEND = strACCDATEEND ?? string.Empty;
            // strLANE is not defaulted above, so each LANE check below tests it for null itself.
            // MONTHNAME takes the first 10 characters of style 111 (yyyy/mm/dd), so it holds the
            // full operation date, not just the month.
            mySelectSql.AppendLine("select SUBSTRING(CONVERT(char(15),A.OPDATE, 111), 1, 10) MONTHNAME,A.MBLNO,  ");
            mySelectSql.AppendLine("A.CUSTOMERNAME, ");
            mySelectSql.AppendLine("A.CNTRTOTAL, ");
            mySelectSql.AppendLine("A.PORTDISCHARGE, ");
            mySelectSql.AppendLine("A.OP, ");
            mySelectSql.AppendLine("A.SALE, ");
            mySelectSql.AppendLine("A.BSSOURCE, ");
            mySelectSql.AppendLine("A.BSTYPE, ");
            mySelectSql.AppendLine("A.LANE,  ");
            // The per-row net is debit minus credit, so a credit larger than the debit gives a
            // negative amount.
            mySelectSql.AppendLine("(B.RMBDR-B.RMBCR) AS RMBAMOUNT, ");

            // This subquery has its own aliases A1/B1 and is not tied to the outer row, so it
            // returns one grand total that repeats on every row. Its filters mirror the outer
            // WHERE, except that it requires the RMB columns to be non-null while the outer query
            // requires the TTL columns.
            mySelectSql.AppendLine("(select SUM(B1.RMBDR-B1.RMBCR) from v_op_bill as A1 ");
            mySelectSql.AppendLine("left join v_op_gain_sum as B1 on A1.BSNO=B1.BSNO ");
            mySelectSql.AppendLine("where A1.BSTYPE is not NULL and A1.BSTYPE<>'' and B1.RMBDR is not NULL and B1.RMBCR is not NULL ");
            // An empty value and the literal strings "undefined" and "null" all count as unset, so
            // no clause is added for them.
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                // Style 111 renders dates as yyyy/mm/dd, so characters 1-4 are the year and 6-7
                // are the zero-padded month. @OPMONTH must therefore be two digits: "03" matches,
                // but "3" never does.
                mySelectSql.AppendLine("and SUBSTRING(CONVERT(char(15), A1.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                mySelectSql.AppendLine("and SUBSTRING(CONVERT(char(15), A1.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                // AppendLine supplies the newline that separates this clause from the next one,
                // even though the text has no trailing space.
                mySelectSql.AppendLine("and A1.OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                // The end value is bound with " 23:59:59" appended, so bills on the whole end day
                // are included.
                mySelectSql.AppendLine("and A1.OPDATE<=@ACCDATEEND");
            }
            if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                mySelectSql.AppendLine("and A1.CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                mySelectSql.AppendLine("and A1.SALE=@SALE");
            }
            // Decides what strParam means. Any set value that is not date-shaped (four digits,
            // slash, one or two digits, slash, one or two digits) is treated as a bill type. Unset
            // values contain no slash, and slashed non-dates such as "AB/C" are caught here. So
            // only a yyyy/m/d-shaped value reaches the OPDATE branch.
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                mySelectSql.AppendLine("and A1.BSTYPE=@PARAM");
            }
            else if (strParam.IndexOf("/") != -1)
            {
                // A date-shaped strParam narrows the set to one operation date, on top of any
                // year, month or range filters.
                mySelectSql.AppendLine("and A1.OPDATE=@PARAM ");
            }
            else if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                // strBSTYPE is consulted only when strParam is unset, so a bill type passed in
                // strParam takes precedence over it.
                mySelectSql.AppendLine("and A1.BSTYPE=@BSTYPE");
            }
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                // The OPLBNAME value is matched against the OPLB column.
                mySelectSql.AppendLine("and A1.OPLB=@OPLBNAME");
            }
            if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                // Unlike the other checks, this one also tests for null, because strLANE was not
                // defaulted to empty at the top.
                mySelectSql.AppendLine("and A1.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                mySelectSql.AppendLine("and A1.BSSOURCE=@BSSOURCE");
            }
            // Closes the scalar subquery. The alias is later read by name when the output text is
            // built.
            mySelectSql.AppendLine(") as SUMRMBAMOUNT, ");
            mySelectSql.AppendLine("(B.USDDR-B.USDCR) AS USDAMOUNT, ");

            // Same structure as the RMB total, applied to the USD debit and credit columns. A
            // filter change must be made in all four subqueries and in the outer WHERE, or the
            // totals will stop matching the listed rows.
            mySelectSql.AppendLine("(select SUM(B2.USDDR-B2.USDCR) from v_op_bill as A2 ");
            mySelectSql.AppendLine("left join v_op_gain_sum as B2 on A2.BSNO=B2.BSNO ");
            mySelectSql.AppendLine("where A2.BSTYPE is not NULL and A2.BSTYPE<>'' and B2.USDDR is not NULL and B2.USDCR is not NULL ");
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                mySelectSql.AppendLine("and SUBSTRING(CONVERT(char(15), A2.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                mySelectSql.AppendLine("and SUBSTRING(CONVERT(char(15), A2.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                mySelectSql.AppendLine("and A2.OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                mySelectSql.AppendLine("and A2.OPDATE<=@ACCDATEEND");
            }
            if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                mySelectSql.AppendLine("and A2.CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                mySelectSql.AppendLine("and A2.SALE=@SALE");
            }
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                mySelectSql.AppendLine("and A2.BSTYPE=@PARAM");
            }
            else if (strParam.IndexOf("/") != -1)
            {
                mySelectSql.AppendLine("and A2.OPDATE=@PARAM ");
            }
            else if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                mySelectSql.AppendLine("and A2.BSTYPE=@BSTYPE");
            }
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                mySelectSql.AppendLine("and A2.OPLB=@OPLBNAME");
            }
            if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                mySelectSql.AppendLine("and A2.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                mySelectSql.AppendLine("and A2.BSSOURCE=@BSSOURCE");
            }
            mySelectSql.AppendLine(") as SUMUSDAMOUNT, ");


            // The other-currency net per row and its filtered total follow, built the same way
            // with aliases A4/B4.
            mySelectSql.AppendLine("(B.OTDR-B.OTCR) OTAMOUNT, ");
            mySelectSql.AppendLine("(select SUM(B4.OTDR-B4.OTCR) from v_op_bill as A4 ");
            mySelectSql.AppendLine("left join v_op_gain_sum as B4 on A4.BSNO=B4.BSNO ");
            mySelectSql.AppendLine("where A4.BSTYPE is not NULL and A4.BSTYPE<>'' and B4.OTDR is not NULL and B4.OTCR is not NULL ");
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                mySelectSql.AppendLine("and SUBSTRING(CONVERT(char(15), A4.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                mySelectSql.AppendLine("and SUBSTRING(CONVERT(char(15), A4.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                mySelectSql.AppendLine("and A4.OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                mySelectSql.AppendLine("and A4.OPDATE<=@ACCDATEEND");
            }
            if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                mySelectSql.AppendLine("and A4.CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                mySelectSql.AppendLine("and A4.SALE=@SALE");
            }
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                mySelectSql.AppendLine("and A4.BSTYPE=@PARAM");
            }
            else if (strParam.IndexOf("/") != -1)
            {
                mySelectSql.AppendLine("and A4.OPDATE=@PARAM ");
            }
            else if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                mySelectSql.AppendLine("and A4.BSTYPE=@BSTYPE");
            }
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                mySelectSql.AppendLine("and A4.OPLB=@OPLBNAME");
            }
            if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                mySelectSql.AppendLine("and A4.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                mySelectSql.AppendLine("and A4.BSSOURCE=@BSSOURCE");
            }
            mySelectSql.AppendLine(") as SUMOTAMOUNT, ");




            // This subquery filters on the TTL columns exactly like the outer query. So whenever a
            // row is returned, SUMTTLAMOUNT includes it and is not null, which the decimal.Parse
            // of that column below relies on.
            mySelectSql.AppendLine("(B.TTLDR-B.TTLCR) TTLAMOUNT,  ");
            mySelectSql.AppendLine("(select SUM(B3.TTLDR-B3.TTLCR) from v_op_bill as A3 ");
            mySelectSql.AppendLine("left join v_op_gain_sum as B3 on A3.BSNO=B3.BSNO ");
            mySelectSql.AppendLine("where A3.BSTYPE is not NULL and A3.BSTYPE<>'' and B3.TTLDR is not NULL and B3.TTLCR is not NULL ");
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                mySelectSql.AppendLine("and SUBSTRING(CONVERT(char(15), A3.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                mySelectSql.AppendLine("and SUBSTRING(CONVERT(char(15), A3.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                mySelectSql.AppendLine("and A3.OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                mySelectSql.AppendLine("and A3.OPDATE<=@ACCDATEEND");
            }
            if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                mySelectSql.AppendLine("and A3.CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                mySelectSql.AppendLine("and A3.SALE=@SALE");
            }
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                mySelectSql.AppendLine("and A3.BSTYPE=@PARAM");
            }
            else if (strParam.IndexOf("/") != -1)
            {
                mySelectSql.AppendLine("and A3.OPDATE=@PARAM ");
            }
            else if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                mySelectSql.AppendLine("and A3.BSTYPE=@BSTYPE");
            }
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                mySelectSql.AppendLine("and A3.OPLB=@OPLBNAME");
            }
            if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                mySelectSql.AppendLine("and A3.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                mySelectSql.AppendLine("and A3.BSSOURCE=@BSSOURCE");
            }
            mySelectSql.AppendLine(") as SUMTTLAMOUNT, ");
            mySelectSql.AppendLine("A.INPUTBY ");
            // The outer query lists one row per bill. The left join still drops bills without gain
            // data, because the TTL columns of B must be non-null.
            mySelectSql.AppendLine("from v_op_bill as A ");
            mySelectSql.AppendLine("left join v_op_gain_sum as B on A.BSNO=B.BSNO ");
            // Bills with a null or empty BSTYPE are excluded here and in every subquery, so the
            // bill type is always present in the output.
            mySelectSql.AppendLine("where A.BSTYPE is not NULL and A.BSTYPE<>'' ");
            mySelectSql.AppendLine("and B.TTLDR is not NULL and B.TTLCR is not NULL  ");
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                mySelectSql.AppendLine("and SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                mySelectSql.AppendLine("and SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                mySelectSql.AppendLine("and A.OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                mySelectSql.AppendLine("and A.OPDATE<=@ACCDATEEND");
            }
            if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                mySelectSql.AppendLine("and A.CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                mySelectSql.AppendLine("and A.SALE=@SALE");
            }
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                mySelectSql.AppendLine("and A.BSTYPE=@PARAM");
            }
            else if (strParam.IndexOf("/") != -1)
            {
                mySelectSql.AppendLine("and A.OPDATE=@PARAM ");
            }
            else if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                mySelectSql.AppendLine("and A.BSTYPE=@BSTYPE");
            }
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                mySelectSql.AppendLine("and A.OPLB=@OPLBNAME");
            }
            if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                mySelectSql.AppendLine("and A.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                mySelectSql.AppendLine("and A.BSSOURCE=@BSSOURCE");
            }
            if (!string.IsNullOrEmpty(strConditionSql))
            {
                // strConditionSql is fixed at "1=1", so this adds "and 1=1", which does not change
                // the result.
                mySelectSql.AppendLine("and " + strConditionSql);
            }
            // Ordering by the yyyy/mm/dd string sorts chronologically. Within a day, rows are
            // ordered by total net amount, ascending.
            mySelectSql.AppendLine("order by  SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 1, 10),TTLAMOUNT ");
            // The default database comes from the Enterprise Library data configuration.
            Microsoft.Practices.EnterpriseLibrary.Data.Database defaultDatabase = DatabaseFactory.CreateDatabase();
            DbCommand selectCommand = defaultDatabase.GetSqlStringCommand(mySelectSql.ToString());
            // Every parameter is bound whether or not its clause was appended; the SQL text simply
            // does not reference the unused ones.
            defaultDatabase.AddInParameter(selectCommand, "@OPYEAR", DbType.String, strOPYear ?? string.Empty);
            defaultDatabase.AddInParameter(selectCommand, "@OPMONTH", DbType.String, strOPMonth ?? string.Empty);
            defaultDatabase.AddInParameter(selectCommand, "@ACCDATEBGN", DbType.String, strACCDATEBGN ?? string.Empty);
            // Appending " 23:59:59" turns a plain end date into the last second of that day. If no
            // end date was given, the bound value is just " 23:59:59", but no clause uses it.
            defaultDatabase.AddInParameter(selectCommand, "@ACCDATEEND", DbType.String, strACCDATEEND + " 23:59:59");
            defaultDatabase.AddInParameter(selectCommand, "@CUSTOMERNAME", DbType.String, strCUSTOMERNAME ?? string.Empty);
            defaultDatabase.AddInParameter(selectCommand, "@SALE", DbType.String, strSALE ?? string.Empty);
            defaultDatabase.AddInParameter(selectCommand, "@PARAM", DbType.String, strParam ?? string.Empty);
            defaultDatabase.AddInParameter(selectCommand, "@BSTYPE", DbType.String, strBSTYPE ?? string.Empty);
            defaultDatabase.AddInParameter(selectCommand, "@OPLBNAME", DbType.String, strOPLBNAME ?? string.Empty);
            defaultDatabase.AddInParameter(selectCommand, "@LANE", DbType.String, strLANE ?? string.Empty);
            defaultDatabase.AddInParameter(selectCommand, "@BSSOURCE", DbType.String, strBSSOURCE ?? string.Empty);
            string strResult = string.Empty;
            // The array is concatenated by hand. Keys are unquoted, and every value, numbers
            // included, is written as a quoted string.
            strResult = "[";
            using (IDataReader reader = defaultDatabase.ExecuteReader(selectCommand))
            {
                int i = 1;
                while (reader.Read())
                {
                    strResult = strResult + "{";
                    // Text columns go through ToJsonText, while the date and the RMB, USD and
                    // other amounts use Convert.ToString, so a null amount becomes an empty
                    // string. TTLAMOUNT and SUMTTLAMOUNT are parsed as decimal and rounded to two
                    // places away from zero: 12.345 becomes 12.35 and -12.345 becomes -12.35.
                    strResult = strResult + "MONTHNAME:\"" + Convert.ToString(reader["MONTHNAME"]) + "\"," +
                              "MBLNO:\"" + ToJsonText(reader["MBLNO"]) + "\"," +
                              "CUSTOMERNAME:\"" + ToJsonText(reader["CUSTOMERNAME"]) + "\"," +
                              "CNTRTOTAL:\"" + ToJsonText(reader["CNTRTOTAL"]) + "\"," +
                              "PORTDISCHARGE:\"" + ToJsonText(reader["PORTDISCHARGE"]) + "\"," +
                              "OP:\"" + ToJsonText(reader["OP"]) + "\"," +
                              "SALE:\"" + ToJsonText(reader["SALE"]) + "\"," +
                              "BSSOURCE:\"" + ToJsonText(reader["BSSOURCE"]) + "\"," +
                              "BSTYPE:\"" + ToJsonText(reader["BSTYPE"]) + "\"," +
                              "LANE:\"" + ToJsonText(reader["LANE"]) + "\"," +
                              "RMBAMOUNT:\"" + Convert.ToString(reader["RMBAMOUNT"]) + "\"," +
                              "SUMRMBAMOUNT:\"" + Convert.ToString(reader["SUMRMBAMOUNT"]) + "\"," +
                              "USDAMOUNT:\"" + Convert.ToString(reader["USDAMOUNT"]) + "\"," +
                              "SUMUSDAMOUNT:\"" + Convert.ToString(reader["SUMUSDAMOUNT"]) + "\"," +
                              "OTAMOUNT:\"" + Convert.ToString(reader["OTAMOUNT"]) + "\"," +
                              "SUMOTAMOUNT:\"" + Convert.ToString(reader["SUMOTAMOUNT"]) + "\"," +
                              "TTLAMOUNT:\"" + Math.Round(decimal.Parse(Convert.ToString(reader["TTLAMOUNT"])), 2, MidpointRounding.AwayFromZero) + "\"," +
                              "SUMTTLAMOUNT:\"" + Math.Round(decimal.Parse(Convert.ToString(reader["SUMTTLAMOUNT"])), 2, MidpointRounding.AwayFromZero) + "\"," +
                              "INPUTBY:\"" + ToJsonText(reader["INPUTBY"]) + "\"";
                    // A comma follows every object, and the last one is trimmed after the loop.
                    strResult = strResult + "},";
                    i = i + 1;
                }
                reader.Close();
            }
            // With no rows the string is still "[", so nothing is trimmed and the result is "[]".
            if (strResult.EndsWith(","))
            {
                strResult = strResult.Substring(0, strResult.Length - 1);
            }
            strResult = strResult + "]";
            return strResult;
        }





        //获取帐单类型构成应收信息(分业务差异看板)
        public string GetCompareBsTypeArrearageInfo(string strOPYear,string strOPMonth,string strParam,string strBSSOURCE,string strSALE,string strBSTYPE,
            string strCUSTOMERNAME,string strLANE,string strOPLBNAME,string strACCDATEBGN,string strACCDATEEND)
        {
            // Reads the company ID from session; Convert.ToString gives an empty string if the key
            // is absent. It passes the ID with the filters to GetCompareBsTypeArrearageInfoList
            // and returns that string unchanged.
            string strResult = GetCompareBsTypeArrearageInfoList(Convert.ToString(Session["COMPANYID"]), strOPYear,
                strOPMonth, strParam, strBSSOURCE, strSALE, strBSTYPE, strCUSTOMERNAME, strLANE, strOPLBNAME,
                strACCDATEBGN, strACCDATEEND);
            return strResult;
        }
    }
}
