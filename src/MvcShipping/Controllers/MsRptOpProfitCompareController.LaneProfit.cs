/*
 * Builds and runs a lane profit report over shipping bills that have a lane. It returns one record
 * per bill with its RMB, USD, OT and TTL debit-minus-credit amounts, each paired with a grand
 * total for the same filters. GetCompareLaneGainInfoList builds one SQL statement in which the
 * outer row query and four scalar subqueries get the same optional filter clauses. It binds every
 * filter as a string parameter and builds a JavaScript array literal by hand from the reader. The
 * public GetCompareLaneArrearageInfo action reads the company ID from the session, passes its
 * request values to GetCompareLaneArrearageInfoList and returns that string unchanged.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;

using System.Text;

using Microsoft.Practices.EnterpriseLibrary.Data;

using System.Data.Common;
using System.Data;
using System.Data.SqlClient;



namespace CalbeRo.MvcShipping.Controllers
{
    [CalbeRo.MvcShipping.Helper.JsonRequestBehavior]
    public partial class MsRptOpProfitCompareController : Controller
    {       
        //综合毛利数据列表.
        private string GetCompareLaneGainInfoList(string companyID, string strOPYear, string strOPMonth, string strParam,
            string strBSSOURCE, string strSALE, string strBSTYPE, string strCUSTOMERNAME, string strLANE, string strOPLBNAME, string strACCDATEBGN, string strACCDATEEND)
        {
            // The result is a string shaped like [{MONTHNAME:"…",…},…]. Each SUM subquery repeats
            // the outer WHERE conditions under its own aliases (A1/B1, A2/B2, A4/B4, A3/B3), so
            // its total covers the rows the list shows, apart from its own not-NULL check on that
            // currency's columns. A new filter must be added to all five blocks, or the totals and
            // the rows stop matching.
            StringBuilder sqlCmd = new StringBuilder();
            
            // The clause text is fixed as 1=1 and is appended only to the outer query at the end,
            // so it adds a condition that every row meets.
            string strFilter = "1=1";

            // Null inputs become empty strings, so the later != "" checks treat null like a
            // missing value. A filter value of "", "undefined" or "null" counts as absent
            // throughout. strParam and strLANE are not normalised here and are null-checked
            // separately, so only those two can reach the database as DBNull.
            strOPYear = strOPYear ?? "";
            strOPMonth = strOPMonth ?? "";
            strACCDATEBGN = strACCDATEBGN ?? "";
            strACCDATEEND = strACCDATEEND ?? "";
            strCUSTOMERNAME = strCUSTOMERNAME ?? "";
            strSALE = strSALE ?? "";
            strBSTYPE = strBSTYPE ?? "";
            strOPLBNAME = strOPLBNAME ?? "";
            strBSSOURCE = strBSSOURCE ?? "";

            // CONVERT style 111 renders OPDATE as yyyy/mm/dd, so the first 10 characters are the
            // whole date. Despite its alias, MONTHNAME holds the full day, and the same expression
            // drives the ordering.
            sqlCmd.AppendLine("select SUBSTRING(CONVERT(char(15),A.OPDATE, 111), 1, 10) MONTHNAME,A.MBLNO,  ");
            sqlCmd.AppendLine("A.CUSTOMERNAME, ");
            sqlCmd.AppendLine("A.CNTRTOTAL, ");
            sqlCmd.AppendLine("A.PORTDISCHARGE, ");
            sqlCmd.AppendLine("A.OP, ");
            sqlCmd.AppendLine("A.SALE, ");
            sqlCmd.AppendLine("A.BSSOURCE, ");
            sqlCmd.AppendLine("A.BSTYPE, ");
            sqlCmd.AppendLine("A.LANE,  ");
            // Per-bill RMB profit is debit minus credit from the gain view. It is NULL when either
            // column is NULL, and Convert.ToString later turns that into an empty string.
            sqlCmd.AppendLine("(B.RMBDR-B.RMBCR) AS RMBAMOUNT, ");
            // This subquery does not reference the outer row, so every output row carries the same
            // grand total. For example, three matching bills with RMB profits 100, -20 and 50 all
            // show SUMRMBAMOUNT 130.
            sqlCmd.AppendLine("(select SUM(B1.RMBDR-B1.RMBCR) from v_op_bill as A1 ");
            sqlCmd.AppendLine("left join v_op_gain_sum as B1 on A1.BSNO=B1.BSNO ");
            // Only bills with a non-empty lane and both RMB columns present add to this total.
            sqlCmd.AppendLine("where A1.LANE is not NULL and A1.LANE<>'' and B1.RMBDR is not NULL and B1.RMBCR is not NULL ");
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                // Characters 1 to 4 of the yyyy/mm/dd text are the year, so @OPYEAR matches only
                // as a four-digit string.
                sqlCmd.AppendLine("and SUBSTRING(CONVERT(char(15), A1.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                // Characters 6 and 7 are the zero-padded month, so @OPMONTH matches only in
                // two-digit form: "03" finds that month's rows, while "3" finds none.
                sqlCmd.AppendLine("and SUBSTRING(CONVERT(char(15), A1.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                // AppendLine ends each fragment with a newline, so fragments without a trailing
                // space still stay separate tokens. The begin bound is inclusive.
                sqlCmd.AppendLine("and A1.OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                sqlCmd.AppendLine("and A1.OPDATE<=@ACCDATEEND");
            }
            if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                sqlCmd.AppendLine("and A1.CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                sqlCmd.AppendLine("and A1.SALE=@SALE");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                sqlCmd.AppendLine("and A1.BSTYPE=@BSTYPE");
            }
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                sqlCmd.AppendLine("and A1.OPLB=@OPLBNAME");
            }
            // strParam picks one of three exclusive filters. A real value that does not have the
            // shape four digits, slash, one or two digits, slash, one or two digits is treated as
            // a lane name. A value with a slash, which after the first test can only be that date
            // shape, filters OPDATE. Otherwise strLANE filters the lane if it is given. So strLANE
            // is ignored whenever strParam holds a lane or a date.
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                sqlCmd.AppendLine("and A1.LANE=@PARAM ");
            }
            else if (strParam != null && strParam.IndexOf("/") != -1)
            {
                // This is exact equality with the bound date text, not a whole-day range like the
                // begin and end bounds.
                sqlCmd.AppendLine("and A1.OPDATE=@PARAM ");
            }
            else if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                sqlCmd.AppendLine("and A1.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                sqlCmd.AppendLine("and A1.BSSOURCE=@BSSOURCE");
            }
            // This closes the RMB total. The same block pattern follows for USD (A2/B2), OT
            // (A4/B4) and TTL (A3/B3), each with its own alias pair so the subqueries stay
            // independent of the outer A and B.
            sqlCmd.AppendLine(") as SUMRMBAMOUNT, ");
            sqlCmd.AppendLine("(B.USDDR-B.USDCR) AS USDAMOUNT, ");
            // Same filter sequence as the RMB total, over the USD debit and credit columns.
            sqlCmd.AppendLine("(select SUM(B2.USDDR-B2.USDCR) from v_op_bill as A2 ");
            sqlCmd.AppendLine("left join v_op_gain_sum as B2 on A2.BSNO=B2.BSNO ");
            sqlCmd.AppendLine("where A2.LANE is not NULL and A2.LANE<>'' and B2.USDDR is not NULL and B2.USDCR is not NULL ");
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                sqlCmd.AppendLine("and SUBSTRING(CONVERT(char(15), A2.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                sqlCmd.AppendLine("and SUBSTRING(CONVERT(char(15), A2.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                sqlCmd.AppendLine("and A2.OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                sqlCmd.AppendLine("and A2.OPDATE<=@ACCDATEEND");
            }
            if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                sqlCmd.AppendLine("and A2.CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                sqlCmd.AppendLine("and A2.SALE=@SALE");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                sqlCmd.AppendLine("and A2.BSTYPE=@BSTYPE");
            }
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                sqlCmd.AppendLine("and A2.OPLB=@OPLBNAME");
            }
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                sqlCmd.AppendLine("and A2.LANE=@PARAM ");
            }
            else if (strParam != null && strParam.IndexOf("/") != -1)
            {
                sqlCmd.AppendLine("and A2.OPDATE=@PARAM ");
            }
            else if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                sqlCmd.AppendLine("and A2.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                sqlCmd.AppendLine("and A2.BSSOURCE=@BSSOURCE");
            }
            sqlCmd.AppendLine(") as SUMUSDAMOUNT, ");
            // Same filter sequence again, over the OT columns. This block uses aliases A4/B4 even
            // though it comes before the A3/B3 block.
            sqlCmd.AppendLine("(B.OTDR-B.OTCR) OTAMOUNT, ");
            sqlCmd.AppendLine("(select SUM(B4.OTDR-B4.OTCR) from v_op_bill as A4 ");
            sqlCmd.AppendLine("left join v_op_gain_sum as B4 on A4.BSNO=B4.BSNO ");
            sqlCmd.AppendLine("where A4.LANE is not NULL and A4.LANE<>'' and B4.OTDR is not NULL and B4.OTCR is not NULL ");
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                sqlCmd.AppendLine("and SUBSTRING(CONVERT(char(15), A4.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                sqlCmd.AppendLine("and SUBSTRING(CONVERT(char(15), A4.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                sqlCmd.AppendLine("and A4.OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                sqlCmd.AppendLine("and A4.OPDATE<=@ACCDATEEND");
            }
            if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                sqlCmd.AppendLine("and A4.CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                sqlCmd.AppendLine("and A4.SALE=@SALE");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                sqlCmd.AppendLine("and A4.BSTYPE=@BSTYPE");
            }
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                sqlCmd.AppendLine("and A4.OPLB=@OPLBNAME");
            }
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                sqlCmd.AppendLine("and A4.LANE=@PARAM ");
            }
            else if (strParam != null && strParam.IndexOf("/") != -1)
            {
                sqlCmd.AppendLine("and A4.OPDATE=@PARAM ");
            }
            else if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                sqlCmd.AppendLine("and A4.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                sqlCmd.AppendLine("and A4.BSSOURCE=@BSSOURCE");
            }
            sqlCmd.AppendLine(") as SUMOTAMOUNT, ");
            // The TTL difference is also the secondary sort key. TTL is the only amount pair that
            // is rounded when the output is built.
            sqlCmd.AppendLine("(B.TTLDR-B.TTLCR) TTLAMOUNT,  ");
            sqlCmd.AppendLine("(select SUM(B3.TTLDR-B3.TTLCR) from v_op_bill as A3 ");
            sqlCmd.AppendLine("left join v_op_gain_sum as B3 on A3.BSNO=B3.BSNO ");
            sqlCmd.AppendLine("where A3.LANE is not NULL and A3.LANE<>'' and B3.TTLDR is not NULL and B3.TTLCR is not NULL ");
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                sqlCmd.AppendLine("and SUBSTRING(CONVERT(char(15), A3.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                sqlCmd.AppendLine("and SUBSTRING(CONVERT(char(15), A3.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                sqlCmd.AppendLine("and A3.OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                sqlCmd.AppendLine("and A3.OPDATE<=@ACCDATEEND");
            }
            if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                sqlCmd.AppendLine("and A3.CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                sqlCmd.AppendLine("and A3.SALE=@SALE");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                sqlCmd.AppendLine("and A3.BSTYPE=@BSTYPE");
            }
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                sqlCmd.AppendLine("and A3.OPLB=@OPLBNAME");
            }
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                sqlCmd.AppendLine("and A3.LANE=@PARAM ");
            }
            else if (strParam != null && strParam.IndexOf("/") != -1)
            {
                sqlCmd.AppendLine("and A3.OPDATE=@PARAM ");
            }
            else if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                sqlCmd.AppendLine("and A3.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                sqlCmd.AppendLine("and A3.BSSOURCE=@BSSOURCE");
            }
            // INPUTBY closes the select list, so no comma follows it.
            sqlCmd.AppendLine(") as SUMTTLAMOUNT, ");
            sqlCmd.AppendLine("A.INPUTBY ");
            // Although this is a left join, the TTL not-NULL test below drops bills with no
            // matching gain row. In effect only bills with gain data are listed.
            sqlCmd.AppendLine("from v_op_bill as A ");
            sqlCmd.AppendLine("left join v_op_gain_sum as B on A.BSNO=B.BSNO ");
            // The outer filters start here and must mirror those in the four subqueries. If they
            // do, every listed row is also counted in each total whose currency columns are
            // present.
            sqlCmd.AppendLine("where A.LANE is not NULL and A.LANE<>'' ");
            sqlCmd.AppendLine("and B.TTLDR is not NULL and B.TTLCR is not NULL  ");
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                sqlCmd.AppendLine("and SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                sqlCmd.AppendLine("and SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                sqlCmd.AppendLine("and A.OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                sqlCmd.AppendLine("and A.OPDATE<=@ACCDATEEND");
            }
            if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                sqlCmd.AppendLine("and A.CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                sqlCmd.AppendLine("and A.SALE=@SALE");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                sqlCmd.AppendLine("and A.BSTYPE=@BSTYPE");
            }
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                sqlCmd.AppendLine("and A.OPLB=@OPLBNAME");
            }
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                sqlCmd.AppendLine("and A.LANE=@PARAM ");
            }
            else if (strParam != null && strParam.IndexOf("/") != -1)
            {
                sqlCmd.AppendLine("and A.OPDATE=@PARAM ");
            }
            else if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                sqlCmd.AppendLine("and A.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                sqlCmd.AppendLine("and A.BSSOURCE=@BSSOURCE");
            }

            // strFilter is fixed, so this always runs. Any raw condition placed in strFilter would
            // reach only the outer query and not the totals.
            if (!string.IsNullOrEmpty(strFilter))
            {
                sqlCmd.AppendLine("and " + strFilter);
            }
            
            // Rows sort by operation date text, then by TTL profit ascending. The yyyy/mm/dd text
            // sorts in date order.
            sqlCmd.AppendLine("order by  SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 1, 10),TTLAMOUNT ");


            // Uses the default database configured for the Enterprise Library data block.
            Database database = DatabaseFactory.CreateDatabase();
            string strJSON = string.Empty;

            // Every parameter is added even when its clause was not emitted. The statement text
            // simply does not reference the unused ones.
            DbCommand command = database.GetSqlStringCommand(sqlCmd.ToString());
            // After the normalisation above these values are never null, so the DBNull fallback
            // can take effect only for strParam and strLANE.
            database.AddInParameter(command, "@OPYEAR", DbType.String, (object)strOPYear ?? DBNull.Value);
            database.AddInParameter(command, "@OPMONTH", DbType.String, (object)strOPMonth ?? DBNull.Value);
            database.AddInParameter(command, "@ACCDATEBGN", DbType.String, (object)strACCDATEBGN ?? DBNull.Value);
            // Appending 23:59:59 makes the inclusive end bound cover the whole end day. For an
            // empty end date the text is just " 23:59:59", but then no clause references it.
            database.AddInParameter(command, "@ACCDATEEND", DbType.String, strACCDATEEND + " 23:59:59");
            database.AddInParameter(command, "@CUSTOMERNAME", DbType.String, (object)strCUSTOMERNAME ?? DBNull.Value);
            database.AddInParameter(command, "@SALE", DbType.String, (object)strSALE ?? DBNull.Value);
            database.AddInParameter(command, "@BSTYPE", DbType.String, (object)strBSTYPE ?? DBNull.Value);
            database.AddInParameter(command, "@OPLBNAME", DbType.String, (object)strOPLBNAME ?? DBNull.Value);
            database.AddInParameter(command, "@PARAM", DbType.String, (object)strParam ?? DBNull.Value);
            database.AddInParameter(command, "@LANE", DbType.String, (object)strLANE ?? DBNull.Value);
            database.AddInParameter(command, "@BSSOURCE", DbType.String, (object)strBSSOURCE ?? DBNull.Value);

            // The output uses unquoted keys, so it is a JavaScript object literal rather than
            // strict JSON. Text column values are escaped and inserted between quotes.
            strJSON = "[";
            // The using block disposes the reader even if formatting a row throws.
            using (IDataReader reader = database.ExecuteReader(command))
            {
                int i = 1;
                // Each row appends one object followed by a comma, and the trailing comma is
                // removed after the loop.
                while (reader.Read())
                {
                    strJSON = strJSON + "{";
                    // Text columns pass through ToJsonText. The RMB, USD and OT amounts use
                    // Convert.ToString, so a NULL becomes "" and numbers keep the scale they had
                    // in the database. TTLAMOUNT and SUMTTLAMOUNT are parsed and rounded to two
                    // decimals away from zero, so 12.345 gives 12.35 and -12.345 gives -12.35.
                    // decimal.Parse needs text, and the TTL not-NULL conditions, shared by the row
                    // and its total, keep both values non-NULL.
                    strJSON = strJSON + "MONTHNAME:\"" + ToJsonText(reader["MONTHNAME"]) + "\",MBLNO:\"" + ToJsonText(reader["MBLNO"]) + "\",CUSTOMERNAME:\"" + ToJsonText(reader["CUSTOMERNAME"]) + "\",CNTRTOTAL:\"" + ToJsonText(reader["CNTRTOTAL"]) + "\",PORTDISCHARGE:\"" + ToJsonText(reader["PORTDISCHARGE"]) + "\",OP:\"" + ToJsonText(reader["OP"]) + "\",SALE:\"" + ToJsonText(reader["SALE"]) + "\",BSSOURCE:\"" + ToJsonText(reader["BSSOURCE"]) + "\",BSTYPE:\"" + ToJsonText(reader["BSTYPE"]) + "\",LANE:\"" + ToJsonText(reader["LANE"]) + "\",RMBAMOUNT:\"" + Convert.ToString(reader["RMBAMOUNT"]) + "\",SUMRMBAMOUNT:\""
                        + Convert.ToString(reader["SUMRMBAMOUNT"]) + "\",USDAMOUNT:\"" + Convert.ToString(reader["USDAMOUNT"]) + "\",SUMUSDAMOUNT:\"" + Convert.ToString(reader["SUMUSDAMOUNT"]) + "\",OTAMOUNT:\"" + Convert.ToString(reader["OTAMOUNT"]) + "\",SUMOTAMOUNT:\"" + Convert.ToString(reader["SUMOTAMOUNT"]) + "\",TTLAMOUNT:\"" + Math.Round(decimal.Parse((Convert.ToString(reader["TTLAMOUNT"]))), 2, MidpointRounding.AwayFromZero) + "\",SUMTTLAMOUNT:\"" + Math.Round(decimal.Parse((Convert.ToString(reader["SUMTTLAMOUNT"]))), 2, MidpointRounding.AwayFromZero) + "\",INPUTBY:\"" + ToJsonText(reader["INPUTBY"]) + "\"";
                    strJSON = strJSON + "},";
                    i++;
                }
                reader.Close();
            }

            // With no rows the string is just "[" with no comma, so the result becomes "[]".
            if (strJSON.EndsWith(","))
            {
                // This drops only the one trailing comma left by the last row.
                strJSON = strJSON.Substring(0, strJSON.Length - 1);
            }
            strJSON = strJSON + "]";
            return strJSON;
            
        }

        /// <summary>
        /// 航线 毛利比较报表 
        /// </summary>
        /// <returns></returns>
        public string GetCompareLaneArrearageInfo(string strOPYear, string strOPMonth, string strParam,
            string strBSSOURCE, string strSALE, string strBSTYPE, string strCUSTOMERNAME, string strLANE, string strOPLBNAME, string strACCDATEBGN, string strACCDATEEND)
        {
            // The string is passed through unchanged from the list method.
            string strJSON;

            // Convert.ToString turns a missing session entry into an empty company ID. This calls
            // GetCompareLaneArrearageInfoList, not the gain list builder above, and passes the
            // request values in the same order as the parameters.
            strJSON = GetCompareLaneArrearageInfoList(Convert.ToString(Session["COMPANYID"]), strOPYear, strOPMonth,
                strParam, strBSSOURCE, strSALE, strBSTYPE, strCUSTOMERNAME, strLANE, strOPLBNAME, strACCDATEBGN, strACCDATEEND);
            return strJSON;
            
        }

    }
}
