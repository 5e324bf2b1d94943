/*
 * Builds comparison report data for bills that carry a business source (BSSOURCE): outstanding
 * amounts per bill and TEU per bill, each returned as a JSON array string. Every list builder
 * assembles parameterized SQL text, adding one equality or range clause for each filter argument
 * that is not blank. It runs the statement through the Enterprise Library default database and
 * writes the result rows into a string by hand. The same filter block is emitted for the outer row
 * query and for each total subquery, so the totals cover the same set of bills as the rows. The
 * public actions read COMPANYID from the session and pass it, together with the caller's filters,
 * to a private list builder.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Web.Security;

using Microsoft.Practices.EnterpriseLibrary.Data;


using System.Data.OleDb;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using ICSharpCode.SharpZipLib.Zip;

using System.Web.Mvc;

using CalbeRo.MvcShipping.Models;
using CalbeRo.MvcShipping.Helper;

namespace CalbeRo.MvcShipping.Controllers
{
    public partial class MsRptOpProfitCompareController : Controller
    {

        #region 读取预付尾款登账表

         /// <summary>
         /// Returns one JSON object per sourced bill whose total outstanding amount (TTLDR minus
         /// STLTTLDR) is positive. Each object carries that bill's outstanding RMB, USD, OT and
         /// total amounts, plus four totals computed over all bills that match the same filters.
         /// Those totals are the same on every row of one call.
         /// </summary>
         private string GetCompareSourceArrearageInfoList(string companyID, string strOPYear, string strOPMonth, string strParam,
             string strBSSOURCE, string strSALE, string strBSTYPE, string strCUSTOMERNAME, string strLANE, string strOPLBNAME,
             string strACCDATEBGN, string strACCDATEEND)
         {
             // The statement is built strictly in order: the select list with its four total
             // subqueries, then the from clause, the where clause and the order by. Moving a block
             // changes the SQL text itself.
             StringBuilder strSqlCondition = new StringBuilder();
             // Null arguments become "" so that the blank checks below treat null like empty.
             // strLANE and strParam are not normalized here, which is why their checks test for
             // null explicitly.
             strOPYear = strOPYear ?? ""; strOPMonth = strOPMonth ?? ""; strACCDATEBGN = strACCDATEBGN ?? ""; strACCDATEEND = strACCDATEEND ?? "";
             strCUSTOMERNAME = strCUSTOMERNAME ?? ""; strSALE = strSALE ?? ""; strBSTYPE = strBSTYPE ?? ""; strOPLBNAME = strOPLBNAME ?? ""; strBSSOURCE = strBSSOURCE ?? "";
             // Holds "1=1", which is appended as "and 1=1" further down and so never narrows the
             // result.
             string strCondition = "1=1";//条件
                                        //关键字查询：订舱流水号（BSSOURCE）/订舱日期（OPDATE）--strParam
             strSqlCondition.AppendLine("select SUBSTRING(CONVERT(char(15),A.OPDATE, 111), 1, 10) MONTHNAME,A.MBLNO,  ");
             strSqlCondition.AppendLine("A.CUSTOMERNAME, ");
             strSqlCondition.AppendLine("A.CNTRTOTAL, ");
             strSqlCondition.AppendLine("A.PORTDISCHARGE, ");
             strSqlCondition.AppendLine("A.OP, ");
             strSqlCondition.AppendLine("A.SALE, ");
             strSqlCondition.AppendLine("A.BSSOURCE, ");
             strSqlCondition.AppendLine("A.BSTYPE, ");
             strSqlCondition.AppendLine("A.LANE,  ");
             // Outstanding RMB for this bill. The outer where only requires the TTL columns to be
             // non-null, so this can be NULL and then reaches the JSON as "".
             strSqlCondition.AppendLine("(B.RMBDR-B.STLRMBDR) AS RMBAMOUNT, ");
             // This subquery is not tied to the outer row. It sums RMB outstanding over every bill
             // passing the filters, so all rows get the same value. It requires RMBDR and STLRMBDR
             // to be non-null but not a positive total, so its set of bills can differ from the
             // rows returned.
             strSqlCondition.AppendLine("(select SUM(B1.RMBDR-B1.STLRMBDR) from v_op_bill as A1 ");
             strSqlCondition.AppendLine("left join v_op_gain_sum as B1 on A1.BSNO=B1.BSNO ");
             strSqlCondition.AppendLine("where A1.BSSOURCE is not NULL and A1.BSSOURCE<>'' and B1.RMBDR is not NULL and B1.STLRMBDR is not NULL ");
             // The literal texts "undefined" and "null" count as absent, just like an empty value.
             // This rule is repeated for every filter in every block.
             if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
             {
                 // Compares characters 1–4 of the yyyy/mm/dd text, so @OPYEAR must be a four-digit
                 // year string to match.
                 strSqlCondition.AppendLine("and SUBSTRING(CONVERT(char(15), A1.OPDATE, 111), 1, 4)=@OPYEAR ");
             }
             if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
             {
                 // Characters 6–7 are the zero-padded month, so @OPMONTH must be two digits: "03"
                 // matches, "3" never does.
                 strSqlCondition.AppendLine("and SUBSTRING(CONVERT(char(15), A1.OPDATE, 111), 6, 2)=@OPMONTH ");
             }
             if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
             {
                 // The text parameter is compared against the OPDATE column, so it must be in a
                 // date format the database can convert.
                 strSqlCondition.AppendLine("and A1.OPDATE>=@ACCDATEBGN");
             }
             if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
             {
                 // Used together with the " 23:59:59" suffix added when binding, so the whole end
                 // day is included.
                 strSqlCondition.AppendLine("and A1.OPDATE<=@ACCDATEEND");
             }
             if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
             {
                 // Exact match on the full customer name; no partial matching.
                 strSqlCondition.AppendLine("and A1.CUSTOMERNAME=@CUSTOMERNAME");
             }
             if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
             {
                 strSqlCondition.AppendLine("and A1.SALE=@SALE");
             }
             if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
             {
                 strSqlCondition.AppendLine("and A1.BSTYPE=@BSTYPE");
             }
             if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
             {
                 strSqlCondition.AppendLine("and A1.OPLB=@OPLBNAME");
             }
             if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
             {
                 strSqlCondition.AppendLine("and A1.LANE=@LANE ");
             }
             // Only one of the three keyword branches applies. A non-blank strParam that is not
             // shaped like four digits/one or two digits/one or two digits filters by BSSOURCE,
             // e.g. "AB/12" takes this branch. A date-shaped strParam filters by OPDATE.
             // strBSSOURCE is used only when strParam is null, blank, "undefined" or "null" (these
             // contain no slash).
             if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
             {
                 strSqlCondition.AppendLine("and A1.BSSOURCE=@PARAM");
             }
             else if (strParam != null && strParam.IndexOf("/") != -1)
             {
                 // A date-only value converts to midnight of that day, so only bills whose OPDATE
                 // equals that exact instant match.
                 strSqlCondition.AppendLine("and A1.OPDATE=@PARAM ");
             }
             else if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
             {
                 strSqlCondition.AppendLine("and A1.BSSOURCE=@BSSOURCE");
             }
             // Closes the RMB total. The comma keeps the select list valid for the next column.
             strSqlCondition.AppendLine(") as SUMRMBAMOUNT, ");
             // Outstanding USD for this bill; it can be NULL for the same reason as the RMB
             // amount.
             strSqlCondition.AppendLine("(B.USDDR-B.STLUSDDR) AS USDAMOUNT, ");
             // USD total, built exactly like the RMB total. Its filter block must stay identical
             // to the outer where clause, or the totals stop describing the listed bills.
             strSqlCondition.AppendLine("(select SUM(B2.USDDR-B2.STLUSDDR) from v_op_bill as A2 ");
             strSqlCondition.AppendLine("left join v_op_gain_sum as B2 on A2.BSNO=B2.BSNO ");
             strSqlCondition.AppendLine("where A2.BSSOURCE is not NULL and A2.BSSOURCE<>'' and B2.USDDR is not NULL and B2.STLUSDDR is not NULL ");
             if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
             {
                 strSqlCondition.AppendLine("and SUBSTRING(CONVERT(char(15), A2.OPDATE, 111), 1, 4)=@OPYEAR ");
             }
             if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
             {
                 strSqlCondition.AppendLine("and SUBSTRING(CONVERT(char(15), A2.OPDATE, 111), 6, 2)=@OPMONTH ");
             }
             if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
             {
                 strSqlCondition.AppendLine("and A2.OPDATE>=@ACCDATEBGN");
             }
             if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
             {
                 strSqlCondition.AppendLine("and A2.OPDATE<=@ACCDATEEND");
             }
             if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
             {
                 strSqlCondition.AppendLine("and A2.CUSTOMERNAME=@CUSTOMERNAME");
             }
             if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
             {
                 strSqlCondition.AppendLine("and A2.SALE=@SALE");
             }
             if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
             {
                 strSqlCondition.AppendLine("and A2.BSTYPE=@BSTYPE");
             }
             if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
             {
                 strSqlCondition.AppendLine("and A2.OPLB=@OPLBNAME");
             }
             if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
             {
                 strSqlCondition.AppendLine("and A2.LANE=@LANE ");
             }
             if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
             {
                 strSqlCondition.AppendLine("and A2.BSSOURCE=@PARAM");
             }
             else if (strParam != null && strParam.IndexOf("/") != -1)
             {
                 strSqlCondition.AppendLine("and A2.OPDATE=@PARAM ");
             }
             else if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
             {
                 strSqlCondition.AppendLine("and A2.BSSOURCE=@BSSOURCE");
             }
             strSqlCondition.AppendLine(") as SUMUSDAMOUNT, ");
             // Outstanding amount in the OT columns for this bill.
             strSqlCondition.AppendLine("(B.OTDR-B.STLOTDR) OTAMOUNT, ");
             // OT total, using the A4/B4 aliases. The aliases only need to be distinct from the
             // other subqueries and the outer query.
             strSqlCondition.AppendLine("(select SUM(B4.OTDR-B4.STLOTDR) from v_op_bill as A4 ");
             strSqlCondition.AppendLine("left join v_op_gain_sum as B4 on A4.BSNO=B4.BSNO ");
             strSqlCondition.AppendLine("where A4.BSSOURCE is not NULL and A4.BSSOURCE<>'' and B4.OTDR is not NULL and B4.STLOTDR is not NULL ");
             if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
             {
                 strSqlCondition.AppendLine("and SUBSTRING(CONVERT(char(15), A4.OPDATE, 111), 1, 4)=@OPYEAR ");
             }
             if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
             {
                 strSqlCondition.AppendLine("and SUBSTRING(CONVERT(char(15), A4.OPDATE, 111), 6, 2)=@OPMONTH ");
             }
             if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
             {
                 strSqlCondition.AppendLine("and A4.OPDATE>=@ACCDATEBGN");
             }
             if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
             {
                 strSqlCondition.AppendLine("and A4.OPDATE<=@ACCDATEEND");
             }
             if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
             {
                 strSqlCondition.AppendLine("and A4.CUSTOMERNAME=@CUSTOMERNAME");
             }
             if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
             {
                 strSqlCondition.AppendLine("and A4.SALE=@SALE");
             }
             if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
             {
                 strSqlCondition.AppendLine("and A4.BSTYPE=@BSTYPE");
             }
             if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
             {
                 strSqlCondition.AppendLine("and A4.OPLB=@OPLBNAME");
             }
             if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
             {
                 strSqlCondition.AppendLine("and A4.LANE=@LANE ");
             }
             if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
             {
                 strSqlCondition.AppendLine("and A4.BSSOURCE=@PARAM");
             }
             else if (strParam != null && strParam.IndexOf("/") != -1)
             {
                 strSqlCondition.AppendLine("and A4.OPDATE=@PARAM ");
             }
             else if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
             {
                 strSqlCondition.AppendLine("and A4.BSSOURCE=@BSSOURCE");
             }
             strSqlCondition.AppendLine(") as SUMOTAMOUNT, ");
             // Total outstanding for this bill. The outer where guarantees that it is non-null and
             // greater than zero.
             strSqlCondition.AppendLine("(B.TTLDR-B.STLTTLDR) TTLAMOUNT,  ");
             // Any returned row also satisfies this subquery's conditions, because the outer
             // filters are the same plus the positive check. So SUMTTLAMOUNT is never NULL on a
             // returned row, which the decimal.Parse call when building the JSON depends on.
             strSqlCondition.AppendLine("(select SUM(B3.TTLDR-B3.STLTTLDR) from v_op_bill as A3 ");
             strSqlCondition.AppendLine("left join v_op_gain_sum as B3 on A3.BSNO=B3.BSNO ");
             strSqlCondition.AppendLine("where A3.BSSOURCE is not NULL and A3.BSSOURCE<>'' and B3.TTLDR is not NULL and B3.STLTTLDR is not NULL ");
             if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
             {
                 strSqlCondition.AppendLine("and SUBSTRING(CONVERT(char(15), A3.OPDATE, 111), 1, 4)=@OPYEAR ");
             }
             if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
             {
                 strSqlCondition.AppendLine("and SUBSTRING(CONVERT(char(15), A3.OPDATE, 111), 6, 2)=@OPMONTH ");
             }
             if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
             {
                 strSqlCondition.AppendLine("and A3.OPDATE>=@ACCDATEBGN");
             }
             if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
             {
                 strSqlCondition.AppendLine("and A3.OPDATE<=@ACCDATEEND");
             }
             if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
             {
                 strSqlCondition.AppendLine("and A3.CUSTOMERNAME=@CUSTOMERNAME");
             }
             if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
             {
                 strSqlCondition.AppendLine("and A3.SALE=@SALE");
             }
             if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
             {
                 strSqlCondition.AppendLine("and A3.BSTYPE=@BSTYPE");
             }
             if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
             {
                 strSqlCondition.AppendLine("and A3.OPLB=@OPLBNAME");
             }
             if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
             {
                 strSqlCondition.AppendLine("and A3.LANE=@LANE ");
             }
             if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
             {
                 strSqlCondition.AppendLine("and A3.BSSOURCE=@PARAM");
             }
             else if (strParam != null && strParam.IndexOf("/") != -1)
             {
                 strSqlCondition.AppendLine("and A3.OPDATE=@PARAM ");
             }
             else if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
             {
                 strSqlCondition.AppendLine("and A3.BSSOURCE=@BSSOURCE");
             }
             strSqlCondition.AppendLine(") as SUMTTLAMOUNT, ");
             strSqlCondition.AppendLine("A.INPUTBY ");
             // Row source for the listed bills. Each bill is matched to its gain summary by BSNO.
             strSqlCondition.AppendLine("from v_op_bill as A ");
             // Written as a left join, but the non-null tests on B in the where clause drop bills
             // without a gain row, so it behaves like an inner join.
             strSqlCondition.AppendLine("left join v_op_gain_sum as B on A.BSNO=B.BSNO ");
             strSqlCondition.AppendLine("where A.BSSOURCE is not NULL and A.BSSOURCE<>'' ");
             // Limits the listed rows to bills that still have a positive total outstanding
             // amount.
             strSqlCondition.AppendLine("and B.TTLDR is not NULL and B.STLTTLDR is not NULL and B.TTLDR-B.STLTTLDR>0  ");
             if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
             {
                 strSqlCondition.AppendLine("and SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 1, 4)=@OPYEAR ");
             }
             if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
             {
                 strSqlCondition.AppendLine("and SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 6, 2)=@OPMONTH ");
             }
             if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
             {
                 strSqlCondition.AppendLine("and A.OPDATE>=@ACCDATEBGN");
             }
             if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
             {
                 strSqlCondition.AppendLine("and A.OPDATE<=@ACCDATEEND");
             }
             if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
             {
                 strSqlCondition.AppendLine("and A.CUSTOMERNAME=@CUSTOMERNAME");
             }
             if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
             {
                 strSqlCondition.AppendLine("and A.SALE=@SALE");
             }
             if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
             {
                 strSqlCondition.AppendLine("and A.BSTYPE=@BSTYPE");
             }
             if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
             {
                 strSqlCondition.AppendLine("and A.OPLB=@OPLBNAME");
             }
             if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
             {
                 strSqlCondition.AppendLine("and A.LANE=@LANE ");
             }
             if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
             {
                 strSqlCondition.AppendLine("and A.BSSOURCE=@PARAM");
             }
             else if (strParam != null && strParam.IndexOf("/") != -1)
             {
                 strSqlCondition.AppendLine("and A.OPDATE=@PARAM ");
             }
             else if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
             {
                 strSqlCondition.AppendLine("and A.BSSOURCE=@BSSOURCE");
             }
             // strCondition is never empty here, so this always appends "and 1=1".
             if (!string.IsNullOrEmpty(strCondition)) { strSqlCondition.AppendLine("and " + strCondition); }
             // The yyyy/mm/dd text sorts in date order; within a day, rows go from the smallest to
             // the largest outstanding total.
             strSqlCondition.AppendLine("order by  SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 1, 10),TTLAMOUNT ");

             // Uses the default database from configuration; each call creates its own command.
             Database db = DatabaseFactory.CreateDatabase();
             DbCommand cmd = db.GetSqlStringCommand(strSqlCondition.ToString());
             // Every parameter is bound whatever its value, including "undefined". Parameters
             // whose clause was not appended are simply not referenced by the statement.
             db.AddInParameter(cmd, "@OPYEAR", DbType.String, strOPYear);
             db.AddInParameter(cmd, "@OPMONTH", DbType.String, strOPMonth);
             db.AddInParameter(cmd, "@ACCDATEBGN", DbType.String, strACCDATEBGN);
             // Turns an end date "yyyy/mm/dd" into "yyyy/mm/dd 23:59:59". If no end date was
             // given, the value is just " 23:59:59", and no clause uses it.
             db.AddInParameter(cmd, "@ACCDATEEND", DbType.String, strACCDATEEND + " 23:59:59");
             db.AddInParameter(cmd, "@CUSTOMERNAME", DbType.String, strCUSTOMERNAME);
             db.AddInParameter(cmd, "@SALE", DbType.String, strSALE);
             db.AddInParameter(cmd, "@BSTYPE", DbType.String, strBSTYPE);
             db.AddInParameter(cmd, "@OPLBNAME", DbType.String, strOPLBNAME);
             db.AddInParameter(cmd, "@LANE", DbType.String, strLANE);
             db.AddInParameter(cmd, "@PARAM", DbType.String, strParam);
             db.AddInParameter(cmd, "@BSSOURCE", DbType.String, strBSSOURCE);
             string strJson = string.Empty;
             // The array is built by string concatenation, one object per row, each followed by a
             // comma.
             strJson = "[";
             // The using block disposes the reader even if building a row throws.
             using (IDataReader reader = db.ExecuteReader(cmd))
             {
                 int i = 1;
                 while (reader.Read())
                 {
                     strJson += "{";
                     // Field names are written without quotes and every value is written as a
                     // quoted string. Text columns go through ToJsonText. MONTHNAME and the RMB,
                     // USD and OT amounts use Convert.ToString, which gives "" for DBNull.
                     // TTLAMOUNT and SUMTTLAMOUNT are rounded to two places away from zero, e.g.
                     // 12.345 becomes 12.35 and -12.345 becomes -12.35. decimal.Parse uses the
                     // current culture.
                     strJson += "MONTHNAME:\"" + Convert.ToString(reader["MONTHNAME"]) + "\",MBLNO:\"" + ToJsonText(reader["MBLNO"]) + "\",CUSTOMERNAME:\"" + ToJsonText(reader["CUSTOMERNAME"]) + "\",CNTRTOTAL:\"" + ToJsonText(reader["CNTRTOTAL"]) + "\",PORTDISCHARGE:\"" + ToJsonText(reader["PORTDISCHARGE"]) + "\",OP:\"" + ToJsonText(reader["OP"]) + "\",SALE:\"" + ToJsonText(reader["SALE"]) + "\",BSSOURCE:\"" + ToJsonText(reader["BSSOURCE"]) + "\",BSTYPE:\"" + ToJsonText(reader["BSTYPE"]) + "\",LANE:\"" + ToJsonText(reader["LANE"]) + "\",RMBAMOUNT:\"" + Convert.ToString(reader["RMBAMOUNT"]) + "\",SUMRMBAMOUNT:\"" + Convert.ToString(reader["SUMRMBAMOUNT"]) + "\",USDAMOUNT:\"" + Convert.ToString(reader["USDAMOUNT"]) + "\",SUMUSDAMOUNT:\"" + Convert.ToString(reader["SUMUSDAMOUNT"]) + "\",OTAMOUNT:\"" + Convert.ToString(reader["OTAMOUNT"]) + "\",SUMOTAMOUNT:\"" + Convert.ToString(reader["SUMOTAMOUNT"]) + "\",TTLAMOUNT:\"" + Math.Round(decimal.Parse(Convert.ToString(reader["TTLAMOUNT"])), 2, MidpointRounding.AwayFromZero) + "\",SUMTTLAMOUNT:\"" + Math.Round(decimal.Parse(Convert.ToString(reader["SUMTTLAMOUNT"])), 2, MidpointRounding.AwayFromZero) + "\",INPUTBY:\"" + ToJsonText(reader["INPUTBY"]) + "\"";
                     strJson += "},";
                     i++;
                 }
                 reader.Close();
             }
             // Removes the comma after the last object. With no rows, nothing is removed and the
             // result is "[]".
             if (strJson.EndsWith(","))
             {
                 strJson = strJson.Substring(0, strJson.Length - 1);
             }
             strJson += "]";
             return strJson;
         }
         #endregion

         /// <summary>
         /// 比较来源TEU取得数据对象
         /// </summary>
         /// <returns>JSON字符串</returns>
         public string GetCompareSourceTEUInfo(string strOPYear, string strOPMonth, string strParam,
             string strBSSOURCE, string strSALE, string strBSTYPE, string strCUSTOMERNAME, string strLANE, string strOPLBNAME,
             string strACCDATEBGN, string strACCDATEEND)
         {
             // A missing session value becomes "" through Convert.ToString. All other arguments
             // pass through unchanged, and the builder's JSON string is returned as is.
             string aaa = GetCompareSourceTEUInfoList(Convert.ToString(Session["COMPANYID"]), strOPYear, strOPMonth, strParam,
             strBSSOURCE, strSALE, strBSTYPE, strCUSTOMERNAME, strLANE, strOPLBNAME,
             strACCDATEBGN, strACCDATEEND);
             return aaa;
         }

         #region 比较来源TEU取得数据对象

         /// <summary>
         /// Lists sourced bills with a non-blank TEU, one JSON object each, plus TEUAMOUNT, the TEU
         /// sum over all bills passing the same filters. Unlike the arrearage list, it reads
         /// v_op_bill alone and applies no year or month filter. Only the date range restricts it
         /// by date.
         /// </summary>
         private string GetCompareSourceTEUInfoList(string companyID, string strOPYear, string strOPMonth, string strParam,
             string strBSSOURCE, string strSALE, string strBSTYPE, string strCUSTOMERNAME, string strLANE, string strOPLBNAME,
             string strACCDATEBGN, string strACCDATEEND)
         {
             // Same building order as the arrearage query: select list, total subquery, from,
             // where, order by.
             StringBuilder strSqlCondition = new StringBuilder();
             strOPYear = strOPYear ?? ""; strOPMonth = strOPMonth ?? ""; strACCDATEBGN = strACCDATEBGN ?? ""; strACCDATEEND = strACCDATEEND ?? "";
             strCUSTOMERNAME = strCUSTOMERNAME ?? ""; strSALE = strSALE ?? ""; strBSTYPE = strBSTYPE ?? ""; strOPLBNAME = strOPLBNAME ?? ""; strBSSOURCE = strBSSOURCE ?? "";
             // Appended later as "and 1=1", which never narrows the result.
             string strCondition = "1=1";//条件
                                        //关键字查询：订舱流水号（BSSOURCE）/订舱日期（OPDATE）--strParam
             strSqlCondition.AppendLine("select SUBSTRING(CONVERT(char(15), OPDATE, 111), 1, 10) MONTHNAME,MBLNO,  ");
             strSqlCondition.AppendLine("CUSTOMERNAME, ");
             strSqlCondition.AppendLine("CNTRTOTAL, ");
             strSqlCondition.AppendLine("PORTDISCHARGE, ");
             strSqlCondition.AppendLine("OP, ");
             strSqlCondition.AppendLine("SALE, ");
             strSqlCondition.AppendLine("BSSOURCE, ");
             strSqlCondition.AppendLine("BSTYPE, ");
             strSqlCondition.AppendLine("LANE,  ");
             strSqlCondition.AppendLine("TEU,  ");
             strSqlCondition.AppendLine("INPUTBY, ");
             // The total is not tied to the outer row, so every row carries the same TEUAMOUNT.
             // Each returned row also satisfies these conditions, so the sum is non-null whenever
             // any row comes back.
             strSqlCondition.AppendLine("(select SUM(TEU) from v_op_bill ");
             strSqlCondition.AppendLine("where BSSOURCE is not NULL and BSSOURCE<>'' ");
             // Bills with a NULL or blank TEU are left out of both the total and the rows.
             strSqlCondition.AppendLine("and TEU is not NULL and TEU<>'' ");
             // The date range, customer, sales, type, OPLB and lane filters follow the same blank
             // rules as in the arrearage query.
             if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
             {
                 strSqlCondition.AppendLine("and OPDATE>=@ACCDATEBGN");
             }
             if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
             {
                 strSqlCondition.AppendLine("and OPDATE<=@ACCDATEEND");
             }
             if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
             {
                 strSqlCondition.AppendLine("and CUSTOMERNAME=@CUSTOMERNAME");
             }
             if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
             {
                 strSqlCondition.AppendLine("and SALE=@SALE");
             }
             if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
             {
                 strSqlCondition.AppendLine("and BSTYPE=@BSTYPE");
             }
             if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
             {
                 strSqlCondition.AppendLine("and OPLB=@OPLBNAME");
             }
             if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
             {
                 strSqlCondition.AppendLine("and LANE=@LANE ");
             }
             // Same precedence as before: a non-date strParam filters by BSSOURCE, a date-shaped
             // one filters by OPDATE, and otherwise strBSSOURCE is used.
             if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
             {
                 strSqlCondition.AppendLine("and BSSOURCE=@PARAM");
             }
             else if (strParam != null && strParam.IndexOf("/") != -1)
             {
                 strSqlCondition.AppendLine("and OPDATE=@PARAM ");
             }
             else if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
             {
                 strSqlCondition.AppendLine("and BSSOURCE=@BSSOURCE");
             }
             // Closes the TEU total. No comma follows because it is the last select column.
             strSqlCondition.AppendLine(") as TEUAMOUNT ");
             strSqlCondition.AppendLine("from v_op_bill ");
             // The outer filters must mirror the subquery's filters, so that TEUAMOUNT is the sum
             // of the listed TEU values.
             strSqlCondition.AppendLine("where BSSOURCE is not NULL and BSSOURCE<>'' ");
             strSqlCondition.AppendLine("and TEU is not NULL and TEU<>'' ");
             if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
             {
                 strSqlCondition.AppendLine("and OPDATE>=@ACCDATEBGN");
             }
             if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
             {
                 strSqlCondition.AppendLine("and OPDATE<=@ACCDATEEND");
             }
             if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
             {
                 strSqlCondition.AppendLine("and CUSTOMERNAME=@CUSTOMERNAME");
             }
             if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
             {
                 strSqlCondition.AppendLine("and SALE=@SALE");
             }
             if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
             {
                 strSqlCondition.AppendLine("and BSTYPE=@BSTYPE");
             }
             if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
             {
                 strSqlCondition.AppendLine("and OPLB=@OPLBNAME");
             }
             if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
             {
                 strSqlCondition.AppendLine("and LANE=@LANE ");
             }
             if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
             {
                 strSqlCondition.AppendLine("and BSSOURCE=@PARAM");
             }
             else if (strParam != null && strParam.IndexOf("/") != -1)
             {
                 strSqlCondition.AppendLine("and OPDATE=@PARAM ");
             }
             else if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
             {
                 strSqlCondition.AppendLine("and BSSOURCE=@BSSOURCE");
             }
             // Always appends "and 1=1".
             if (!string.IsNullOrEmpty(strCondition)) { strSqlCondition.AppendLine("and " + strCondition); }
             // Sorts by the yyyy/mm/dd date text, then by TEU ascending within each day.
             strSqlCondition.AppendLine("order by  SUBSTRING(CONVERT(char(15), OPDATE, 111), 1, 10),TEU ");

             Database db = DatabaseFactory.CreateDatabase();
             DbCommand cmd = db.GetSqlStringCommand(strSqlCondition.ToString());
             // @OPYEAR and @OPMONTH are not bound because this statement never references them.
             // The end date gets the same " 23:59:59" suffix so the last day counts in full.
             db.AddInParameter(cmd, "@ACCDATEBGN", DbType.String, strACCDATEBGN);
             db.AddInParameter(cmd, "@ACCDATEEND", DbType.String, strACCDATEEND + " 23:59:59");
             db.AddInParameter(cmd, "@CUSTOMERNAME", DbType.String, strCUSTOMERNAME);
             db.AddInParameter(cmd, "@SALE", DbType.String, strSALE);
             db.AddInParameter(cmd, "@BSTYPE", DbType.String, strBSTYPE);
             db.AddInParameter(cmd, "@OPLBNAME", DbType.String, strOPLBNAME);
             db.AddInParameter(cmd, "@LANE", DbType.String, strLANE);
             db.AddInParameter(cmd, "@PARAM", DbType.String, strParam);
             db.AddInParameter(cmd, "@BSSOURCE", DbType.String, strBSSOURCE);
             string strJson = string.Empty;
             strJson = "[";
             // The reader is disposed by the using block.
             using (IDataReader reader = db.ExecuteReader(cmd))
             {
                 int i = 1;
                 while (reader.Read())
                 {
                     strJson += "{";
                     // TEU and TEUAMOUNT are written with Convert.ToString and no rounding. Text
                     // columns go through ToJsonText, and all values are quoted strings.
                     strJson += "MONTHNAME:\"" + Convert.ToString(reader["MONTHNAME"]) + "\",MBLNO:\"" + ToJsonText(reader["MBLNO"]) + "\",CUSTOMERNAME:\"" + ToJsonText(reader["CUSTOMERNAME"]) + "\",CNTRTOTAL:\"" + ToJsonText(reader["CNTRTOTAL"]) + "\",PORTDISCHARGE:\"" + ToJsonText(reader["PORTDISCHARGE"]) + "\",OP:\"" + ToJsonText(reader["OP"]) + "\",SALE:\"" + ToJsonText(reader["SALE"]) + "\",BSSOURCE:\"" + ToJsonText(reader["BSSOURCE"]) + "\",BSTYPE:\"" + ToJsonText(reader["BSTYPE"]) + "\",LANE:\"" + ToJsonText(reader["LANE"]) + "\",TEU:\"" + Convert.ToString(reader["TEU"]) + "\",INPUTBY:\"" + ToJsonText(reader["INPUTBY"]) + "\",TEUAMOUNT:\"" + Convert.ToString(reader["TEUAMOUNT"]) + "\"";
                     strJson += "},";
                     i++;
                 }
                 reader.Close();
             }
             // Drops the trailing comma. An empty result yields "[]".
             if (strJson.EndsWith(","))
             {
                 strJson = strJson.Substring(0, strJson.Length - 1);
             }
             strJson += "]";
             return strJson;
         }
         #endregion
         #region 比较来源利润取得数据对象
         /// <summary>
         /// 比较来源利润取得数据对象
         /// </summary>
         /// <returns>JSON字符串</returns>
         public string GetCompareSaleGainInfo(string strOPYear, string strOPMonth, string strParam,
             string strBSSOURCE, string strSALE, string strBSTYPE, string strCUSTOMERNAME, string strLANE, string strOPLBNAME,
             string strACCDATEBGN, string strACCDATEEND)
         {
             // Passes the session's COMPANYID and all filter arguments through unchanged, and
             // returns the resulting string directly.
             string aaa = GetCompareSaleGainInfoList(Convert.ToString(Session["COMPANYID"]), strOPYear, strOPMonth, strParam,
             strBSSOURCE, strSALE, strBSTYPE, strCUSTOMERNAME, strLANE, strOPLBNAME,
             strACCDATEBGN, strACCDATEEND);
             return aaa;
         }

         #endregion

    }
}
