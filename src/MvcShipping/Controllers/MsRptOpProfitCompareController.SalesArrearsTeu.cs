/*
 * Builds two report queries over v_op_bill as JSON-like array text: bills with an outstanding
 * receivable balance, and bills with TEU values. Both list builders follow the same path. They
 * normalise the filter arguments, then append an `and` clause for each filter that is not empty,
 * "undefined" or "null". They bind every named parameter, read the rows, and concatenate one
 * object per row. Each row carries its own amounts plus a grand total from a subquery that repeats
 * the outer filters. The public TEU and business-type actions read the company ID from Session and
 * forward the request filters to their list builders.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.MvcShipping.Models;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;


namespace CalbeRo.MvcShipping.Controllers
{
    public partial class MsRptOpProfitCompareController : Controller
    {
       
        /// <summary>
        /// 获取应收账款比较信息列表
        /// </summary>
        private string GetCompareSaleArrearageInfoList(string companyID, string strOPYear, string strOPMonth, string strParam, string strBSSOURCE, string strSALE, string strBSTYPE,string strCUSTOMERNAME, string strLANE, string strOPLBNAME,string strACCDATEBGN,string strACCDATEEND)
        {

            // Builds one SQL statement with four scalar subqueries (RMB, USD, other-currency and
            // total outstanding sums) followed by the outer row query. Each filter block below
            // appears five times, once per subquery and once for the outer query. Changing a
            // filter in one place without the other four makes the per-row amounts and the totals
            // use different row sets.
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            // Always non-empty, so the check near the end always appends "and 1=1", which leaves
            // the result unchanged.
            string strColumn = "1=1";
            // Turning nulls into empty strings lets the `!=` checks below treat null, "",
            // "undefined" and "null" alike. They also stop `strParam.IndexOf` from throwing.
            // strLANE is not normalised here, so its own checks test for null directly.
            strParam = strParam ?? "";
            strOPYear = strOPYear ?? ""; strOPMonth = strOPMonth ?? ""; strACCDATEBGN = strACCDATEBGN ?? ""; strACCDATEEND = strACCDATEEND ?? "";
            strCUSTOMERNAME = strCUSTOMERNAME ?? ""; strSALE = strSALE ?? ""; strBSTYPE = strBSTYPE ?? ""; strOPLBNAME = strOPLBNAME ?? ""; strBSSOURCE = strBSSOURCE ?? "";
            // Date style 111 renders OPDATE as yyyy/mm/dd, so the first 10 characters hold the
            // full day, not just the month, despite the column alias. The same rendering drives
            // the year and month filters and the ORDER BY.
            strSql.AppendLine("select SUBSTRING(CONVERT(char(15),A.OPDATE, 111), 1, 10) MONTHNAME,A.MBLNO,  ");
            strSql.AppendLine("A.CUSTOMERNAME, ");
            strSql.AppendLine("A.CNTRTOTAL, ");
            strSql.AppendLine("A.PORTDISCHARGE, ");
            strSql.AppendLine("A.OP, ");
            strSql.AppendLine("A.SALE, ");
            strSql.AppendLine("A.BSSOURCE, ");
            strSql.AppendLine("A.BSTYPE, ");
            strSql.AppendLine("A.LANE,  ");

            // Outstanding RMB for this bill is debit minus settled debit, for example 1000 - 400 =
            // 600. When either column is null the result is null, and it is later emitted as an
            // empty string.
            strSql.AppendLine("(B.RMBDR-B.STLRMBDR) AS RMBAMOUNT, ");
            // The subquery uses its own aliases A1/B1 and has no reference to the outer row. It is
            // therefore one grand total over all bills that pass the same filters, repeated
            // unchanged on every output row.
            strSql.AppendLine("(select SUM(B1.RMBDR-B1.STLRMBDR) from v_op_bill as A1 ");
            strSql.AppendLine("left join v_op_gain_sum as B1 on A1.BSNO=B1.BSNO ");
            // Unlike the outer query, this total does not require the overall outstanding amount
            // to be positive. It only needs the RMB columns to be non-null, so it can include
            // bills that are not listed as rows.
            strSql.AppendLine("where A1.SALE is not NULL and A1.SALE<>'' and B1.RMBDR is not NULL and B1.STLRMBDR is not NULL ");
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                // Characters 1–4 of the yyyy/mm/dd text are the year, so @OPYEAR must be a
                // four-digit string.
                strSql.AppendLine("and SUBSTRING(CONVERT(char(15), A1.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                // Characters 6–7 are the zero-padded month, so @OPMONTH must be two digits: "05"
                // matches May, while "5" matches nothing.
                strSql.AppendLine("and SUBSTRING(CONVERT(char(15), A1.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                // Compared against OPDATE directly. The end bound is sent with " 23:59:59"
                // appended, so the whole last day is included.
                strSql.AppendLine("and A1.OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                strSql.AppendLine("and A1.OPDATE<=@ACCDATEEND");
            }
            if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                strSql.AppendLine("and A1.CUSTOMERNAME=@CUSTOMERNAME");
            }
            // strParam has three meanings. Any present value that is not a date of the form four
            // digits/one-or-two digits/one-or-two digits filters by salesperson. A value in that
            // date form filters by OPDATE. If strParam is absent, strSALE is used instead.
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                strSql.AppendLine("and A1.SALE=@PARAM");
            }                    
            else if (strParam.IndexOf("/") != -1)
            {
                strSql.AppendLine("and A1.OPDATE=@PARAM ");
            }
            else if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                strSql.AppendLine("and A1.SALE=@SALE");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                strSql.AppendLine("and A1.BSTYPE=@BSTYPE");
            }
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                strSql.AppendLine("and A1.OPLB=@OPLBNAME");
            }
            // strLANE was not coalesced, so null is excluded here explicitly. The bound parameter
            // later falls back to an empty string.
            if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                strSql.AppendLine("and A1.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSql.AppendLine("and A1.BSSOURCE=@BSSOURCE");
            }
            // Closes the RMB subquery. The trailing comma continues the select list with the USD
            // columns.
            strSql.AppendLine(") as SUMRMBAMOUNT, ");

            strSql.AppendLine("(B.USDDR-B.STLUSDDR) AS USDAMOUNT, ");
            // Same construction as the RMB total, using the USD debit and settled columns and
            // aliases A2/B2. Its filter blocks must stay identical to the other four copies.
            strSql.AppendLine("(select SUM(B2.USDDR-B2.STLUSDDR) from v_op_bill as A2 ");
            strSql.AppendLine("left join v_op_gain_sum as B2 on A2.BSNO=B2.BSNO ");
            strSql.AppendLine("where A2.SALE is not NULL and A2.SALE<>'' and B2.USDDR is not NULL and B2.STLUSDDR is not NULL ");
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
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                strSql.AppendLine("and A2.SALE=@PARAM");
            }                
            else if (strParam.IndexOf("/") != -1)
            {
                strSql.AppendLine("and A2.OPDATE=@PARAM ");
            }
            else if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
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
            strSql.AppendLine(") as SUMUSDAMOUNT, ");



            strSql.AppendLine("(B.OTDR-B.STLOTDR) OTAMOUNT, ");
            // Other-currency total with aliases A4/B4. Alias numbering does not follow block
            // order, but each subquery's aliases are independent, so the order of these blocks
            // does not matter.
            strSql.AppendLine("(select SUM(B4.OTDR-B4.STLOTDR) from v_op_bill as A4 ");
            strSql.AppendLine("left join v_op_gain_sum as B4 on A4.BSNO=B4.BSNO ");
            strSql.AppendLine("where A4.SALE is not NULL and A4.SALE<>'' and B4.OTDR is not NULL and B4.STLOTDR is not NULL ");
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
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                strSql.AppendLine("and A4.SALE=@PARAM");
            }                    
            else if (strParam.IndexOf("/") != -1)
            {
                strSql.AppendLine("and A4.OPDATE=@PARAM ");
            }
            else if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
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

            strSql.AppendLine("(B.TTLDR-B.STLTTLDR) TTLAMOUNT,  ");
            // Total-amount subquery, aliases A3/B3. Its null checks match the outer query's
            // TTLDR/STLTTLDR checks, which matters for parsing SUMTTLAMOUNT below.
            strSql.AppendLine("(select SUM(B3.TTLDR-B3.STLTTLDR) from v_op_bill as A3 ");
            strSql.AppendLine("left join v_op_gain_sum as B3 on A3.BSNO=B3.BSNO ");
            strSql.AppendLine("where A3.SALE is not NULL and A3.SALE<>'' and B3.TTLDR is not NULL and B3.STLTTLDR is not NULL ");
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
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                strSql.AppendLine("and A3.SALE=@PARAM");
            }                    
            else if (strParam.IndexOf("/") != -1)
            {
                strSql.AppendLine("and A3.OPDATE=@PARAM ");
            }
            else if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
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

            // The outer query starts here. Everything above is only the select list.
            strSql.AppendLine("A.INPUTBY ");
            strSql.AppendLine("from v_op_bill as A ");
            // Although this is a left join, the WHERE clause requires non-null B columns. Bills
            // without a gain summary row therefore never appear.
            strSql.AppendLine("left join v_op_gain_sum as B on A.BSNO=B.BSNO ");
            strSql.AppendLine("where A.SALE is not NULL and A.SALE<>'' ");
            // Only bills whose total outstanding amount is strictly positive become rows. Fully
            // settled or overpaid bills are omitted.
            strSql.AppendLine("and B.TTLDR is not NULL and B.STLTTLDR is not NULL and B.TTLDR-B.STLTTLDR>0  ");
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
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                strSql.AppendLine("and A.SALE=@PARAM");
            }                    
            else if (strParam.IndexOf("/") != -1)
            {
                strSql.AppendLine("and A.OPDATE=@PARAM ");
            }
            else if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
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
            if (!string.IsNullOrEmpty(strColumn))
            {
                // Appends "and 1=1". The value is a fixed literal from this method, not request
                // input.
                strSql.AppendLine("and " + strColumn);
            }
            // Rows are ordered by day first, then by outstanding total ascending within each day.
            strSql.AppendLine("order by  SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 1, 10),TTLAMOUNT ");
            // Enterprise Library's CreateDatabase with no name returns the default database
            // configured for the application.
            Microsoft.Practices.EnterpriseLibrary.Data.Database sqlDB = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = sqlDB.GetSqlStringCommand(strSql.ToString());
            // Every parameter is bound whether or not its clause was appended. The query text
            // decides which ones are actually referenced, so the names here must match the @names
            // above exactly.
            sqlDB.AddInParameter(dbCommand, "@OPYEAR", DbType.String, strOPYear ?? "");
            sqlDB.AddInParameter(dbCommand, "@OPMONTH", DbType.String, strOPMonth ?? "");
            sqlDB.AddInParameter(dbCommand, "@ACCDATEBGN", DbType.String, strACCDATEBGN ?? "");
            // Appending " 23:59:59" makes an end date such as a plain day value cover that entire
            // day. When the filter is absent the parameter is still bound as " 23:59:59" but is
            // not used.
            sqlDB.AddInParameter(dbCommand, "@ACCDATEEND", DbType.String, strACCDATEEND + " 23:59:59");
            sqlDB.AddInParameter(dbCommand, "@CUSTOMERNAME", DbType.String, strCUSTOMERNAME ?? "");
            sqlDB.AddInParameter(dbCommand, "@PARAM", DbType.String, strParam ?? "");
            sqlDB.AddInParameter(dbCommand, "@SALE", DbType.String, strSALE ?? "");
            sqlDB.AddInParameter(dbCommand, "@BSTYPE", DbType.String, strBSTYPE ?? "");
            sqlDB.AddInParameter(dbCommand, "@OPLBNAME", DbType.String, strOPLBNAME ?? "");
            sqlDB.AddInParameter(dbCommand, "@LANE", DbType.String, strLANE ?? "");
            sqlDB.AddInParameter(dbCommand, "@BSSOURCE", DbType.String, strBSSOURCE ?? "");
            string returnValue = string.Empty;
            // The result is assembled by string concatenation. Keys are unquoted and every value,
            // numbers included, is wrapped in double quotes.
            returnValue = "[";
            using (IDataReader dr = sqlDB.ExecuteReader(dbCommand))
            {
                int i = 1;
                while (dr.Read())
                {
                    returnValue += "{";
                    // TTLAMOUNT and SUMTTLAMOUNT are parsed as decimals and rounded to two places
                    // away from zero, so 12.345 becomes 12.35. Both are non-null for any returned
                    // row: the outer filters require TTLDR and STLTTLDR to be non-null, and the
                    // identical subquery filters include that same row in the sum. The other
                    // amounts use Convert.ToString, so nulls become empty strings without
                    // rounding.
                    returnValue +=
                            "MONTHNAME:\"" + Convert.ToString(dr["MONTHNAME"]) +
                            "\",MBLNO:\"" + ToJsonText(dr["MBLNO"]) +
                            "\",CUSTOMERNAME:\"" + ToJsonText(dr["CUSTOMERNAME"]) +
                            "\",CNTRTOTAL:\"" + ToJsonText(dr["CNTRTOTAL"]) +
                            "\",PORTDISCHARGE:\"" + ToJsonText(dr["PORTDISCHARGE"]) +
                            "\",OP:\"" + ToJsonText(dr["OP"]) +
                            "\",SALE:\"" + ToJsonText(dr["SALE"]) +
                            "\",BSSOURCE:\"" + ToJsonText(dr["BSSOURCE"]) +
                            "\",BSTYPE:\"" + ToJsonText(dr["BSTYPE"]) +
                            "\",LANE:\"" + ToJsonText(dr["LANE"]) +
                            "\",RMBAMOUNT:\"" + Convert.ToString(dr["RMBAMOUNT"]) +
                            "\",SUMRMBAMOUNT:\"" + Convert.ToString(dr["SUMRMBAMOUNT"]) +
                            "\",USDAMOUNT:\"" + Convert.ToString(dr["USDAMOUNT"]) +
                            "\",SUMUSDAMOUNT:\"" + Convert.ToString(dr["SUMUSDAMOUNT"]) +
                            "\",OTAMOUNT:\"" + Convert.ToString(dr["OTAMOUNT"]) +
                            "\",SUMOTAMOUNT:\"" + Convert.ToString(dr["SUMOTAMOUNT"]) +
                            "\",TTLAMOUNT:\"" + Math.Round(decimal.Parse(Convert.ToString(dr["TTLAMOUNT"])), 2, MidpointRounding.AwayFromZero) +
                            "\",SUMTTLAMOUNT:\"" + Math.Round(decimal.Parse(Convert.ToString(dr["SUMTTLAMOUNT"])), 2, MidpointRounding.AwayFromZero) +
                            "\",INPUTBY:\"" + ToJsonText(dr["INPUTBY"]) +
                            "\"";
                    // Each object is followed by a comma. The comma after the last object is
                    // removed after the loop.
                    returnValue += "},";
                    i++;
                }
                dr.Close();
            }
            // With no rows the text is just "[", which has no trailing comma, so the result
            // becomes "[]".
            if (returnValue.EndsWith(",")) returnValue = returnValue.Substring(0, returnValue.Length - 1);
            returnValue += "]";
            return returnValue;
        }

        /// <summary>
        /// 获取TEU比较信息列表
        /// </summary>
        public string GetCompareSaleTEUInfo(string strOPYear, string strOPMonth, string strParam, string strBSSOURCE, string strSALE, string strBSTYPE, string strCUSTOMERNAME, string strLANE, string strOPLBNAME, string strACCDATEBGN, string strACCDATEEND)
        {
            // Convert.ToString turns a missing session value into an empty string instead of null.
            // The filter arguments are passed through in the same order the list builder expects.
            string returnString = GetCompareSaleTEUInfoList(Convert.ToString(Session["COMPANYID"]), strOPYear, strOPMonth, strParam, strBSSOURCE, strSALE, strBSTYPE, strCUSTOMERNAME, strLANE, strOPLBNAME, strACCDATEBGN, strACCDATEEND);
            return returnString;
        }
        private string GetCompareSaleTEUInfoList(string companyID, string strOPYear, string strOPMonth, string strParam, string strBSSOURCE, string strSALE, string strBSTYPE, string strCUSTOMERNAME, string strLANE, string strOPLBNAME, string strACCDATEBGN, string strACCDATEEND)
        {

            // Same pattern as the receivables list, but over v_op_bill alone. It returns each
            // bill's TEU plus one TEU grand total. Here strParam is not coalesced, and its check
            // tests for null directly.
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            string strColumn = "1=1";           
            strOPYear = strOPYear ?? ""; strOPMonth = strOPMonth ?? ""; strACCDATEBGN = strACCDATEBGN ?? ""; strACCDATEEND = strACCDATEEND ?? "";
            strCUSTOMERNAME = strCUSTOMERNAME ?? ""; strSALE = strSALE ?? ""; strBSTYPE = strBSTYPE ?? ""; strOPLBNAME = strOPLBNAME ?? ""; strBSSOURCE = strBSSOURCE ?? "";
            // No table aliases are used. Inside the subquery, unqualified columns bind to the
            // inner v_op_bill, so the subquery is not correlated with the outer row.
            strSql.AppendLine("select SUBSTRING(CONVERT(char(15), OPDATE, 111), 1, 10) MONTHNAME,MBLNO,  ");
            strSql.AppendLine("CUSTOMERNAME, ");
            strSql.AppendLine("CNTRTOTAL, ");
            strSql.AppendLine("PORTDISCHARGE, ");
            strSql.AppendLine("OP, ");
            strSql.AppendLine("SALE, ");
            strSql.AppendLine("BSSOURCE, ");
            strSql.AppendLine("BSTYPE, ");
            strSql.AppendLine("LANE,  ");
            strSql.AppendLine("TEU,  ");
            strSql.AppendLine("INPUTBY, ");
            // SUM(TEU) over every bill that passes the same filters as the outer query. It is
            // repeated on every row and is non-null whenever at least one row is returned.
            strSql.AppendLine("(select SUM(TEU) from v_op_bill ");
            strSql.AppendLine("where SALE is not NULL and SALE<>'' ");
            // Bills whose TEU is null or compares equal to an empty string are excluded, both from
            // the total and from the rows.
            strSql.AppendLine("and TEU is not NULL and TEU<>'' ");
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
            // Unlike the receivables list, there is no date-pattern branch here. Any present
            // strParam, including one containing "/", is matched against SALE.
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "")
            {
                strSql.AppendLine("and SALE=@PARAM");
            }
            else if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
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

            // Closes the TEU total subquery. The outer query below must repeat its filters exactly
            // so each row's TEU is counted in TEUAMOUNT.
            strSql.AppendLine(") as TEUAMOUNT ");
            strSql.AppendLine("from v_op_bill ");
            strSql.AppendLine("where SALE is not NULL and SALE<>'' ");
            // Same TEU exclusion as the subquery. Keeping the two in step ensures that every
            // listed bill's TEU is counted in TEUAMOUNT.
            strSql.AppendLine("and TEU is not NULL and TEU<>'' ");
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
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "")
            {
                strSql.AppendLine("and SALE=@PARAM");
            }
            else if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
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
            if (!string.IsNullOrEmpty(strColumn))
            {
                // Appends the constant "and 1=1", which leaves the rows unchanged.
                strSql.AppendLine("and " + strColumn);
            }
            // Rows are ordered by day, then by TEU ascending.
            strSql.AppendLine("order by  SUBSTRING(CONVERT(char(15), OPDATE, 111), 1, 10),TEU ");
            Microsoft.Practices.EnterpriseLibrary.Data.Database sqlDB = DatabaseFactory.CreateDatabase();
            DbCommand dbCommand = sqlDB.GetSqlStringCommand(strSql.ToString());
            // All eleven parameters are bound unconditionally. Only those whose clauses were
            // appended are referenced by the query.
            sqlDB.AddInParameter(dbCommand, "@OPYEAR", DbType.String, strOPYear ?? "");
            sqlDB.AddInParameter(dbCommand, "@OPMONTH", DbType.String, strOPMonth ?? "");
            sqlDB.AddInParameter(dbCommand, "@ACCDATEBGN", DbType.String, strACCDATEBGN ?? "");
            // As in the receivables list, the end date is made inclusive of the whole day by
            // appending " 23:59:59".
            sqlDB.AddInParameter(dbCommand, "@ACCDATEEND", DbType.String, strACCDATEEND + " 23:59:59");
            sqlDB.AddInParameter(dbCommand, "@CUSTOMERNAME", DbType.String, strCUSTOMERNAME ?? "");
            sqlDB.AddInParameter(dbCommand, "@PARAM", DbType.String, strParam ?? "");
            sqlDB.AddInParameter(dbCommand, "@SALE", DbType.String, strSALE ?? "");
            sqlDB.AddInParameter(dbCommand, "@BSTYPE", DbType.String, strBSTYPE ?? "");
            sqlDB.AddInParameter(dbCommand, "@OPLBNAME", DbType.String, strOPLBNAME ?? "");
            sqlDB.AddInParameter(dbCommand, "@LANE", DbType.String, strLANE ?? "");
            sqlDB.AddInParameter(dbCommand, "@BSSOURCE", DbType.String, strBSSOURCE ?? "");
            string returnValue = string.Empty;
            returnValue = "[";
            using (IDataReader dr = sqlDB.ExecuteReader(dbCommand))
            {
                int i = 1;
                while (dr.Read())
                {
                    returnValue += "{";
                    // TEU and TEUAMOUNT go through Convert.ToString without rounding or parsing,
                    // so their text follows the database value's default formatting.
                    returnValue +=
                            "MONTHNAME:\"" + Convert.ToString(dr["MONTHNAME"]) +
                            "\",MBLNO:\"" + ToJsonText(dr["MBLNO"]) +
                            "\",CUSTOMERNAME:\"" + ToJsonText(dr["CUSTOMERNAME"]) +
                            "\",CNTRTOTAL:\"" + ToJsonText(dr["CNTRTOTAL"]) +
                            "\",PORTDISCHARGE:\"" + ToJsonText(dr["PORTDISCHARGE"]) +
                            "\",OP:\"" + ToJsonText(dr["OP"]) +
                            "\",SALE:\"" + ToJsonText(dr["SALE"]) +
                            "\",BSSOURCE:\"" + ToJsonText(dr["BSSOURCE"]) +
                            "\",BSTYPE:\"" + ToJsonText(dr["BSTYPE"]) +
                            "\",LANE:\"" + ToJsonText(dr["LANE"]) +
                            "\",TEU:\"" + Convert.ToString(dr["TEU"])+
                            "\",INPUTBY:\"" + ToJsonText(dr["INPUTBY"])+
                            "\",TEUAMOUNT:\"" + Convert.ToString(dr["TEUAMOUNT"]) +
                            "\"";
                    returnValue += "},";                    
                    i++;
                }
                dr.Close();
                
            }
            // Strips the final comma. An empty result becomes "[]".
            if (returnValue.EndsWith(",")) returnValue = returnValue.Substring(0, returnValue.Length - 1);
            returnValue += "]";
            return returnValue;
        }

        /// <summary>
        /// 获取业务类型利润比较信息列表
        /// </summary>
        public string GetCompareBsTypeGainInfo(string strOPYear, string strOPMonth, string strParam, string strBSSOURCE, string strSALE, string strBSTYPE, string strCUSTOMERNAME, string strLANE, string strOPLBNAME, string strACCDATEBGN, string strACCDATEEND)
        {
            // Forwards the request filters and the session company ID to
            // GetCompareBsTypeGainInfoList, returning its text unchanged.
            string returnString = GetCompareBsTypeGainInfoList(Convert.ToString(Session["COMPANYID"]), strOPYear, strOPMonth, strParam, strBSSOURCE, strSALE, strBSTYPE, strCUSTOMERNAME, strLANE, strOPLBNAME, strACCDATEBGN, strACCDATEEND);
            return returnString;
        }
    }
}
