/*
 * Builds and runs a SQL report of freight bills joined to their gain sums, then turns the rows
 * into a JavaScript array-literal string. Each row carries its own RMB, USD, other-currency and
 * total amounts, each as debit minus credit. Alongside each amount is a grand total over all bills
 * that pass the same filters. The optional filters are appended in the same order to every
 * subquery and to the outer WHERE. Each filter is skipped when its value is empty, "undefined" or
 * "null". The public action reads the company ID from session and passes it, with its own
 * arguments, to a list method, returning that method's string unchanged.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using System.Text;

namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public partial class MsRptOpProfitPerCentController : Controller
    {      
        /// <summary>
        /// Builds the SQL text in sqldet from four scalar subqueries plus the main select, binds
        /// every filter as a string parameter, and reads the rows into a string of objects with
        /// unquoted keys, one object per row.
        /// </summary>
        private string GetCompareCustomerGainInfoList(string companyID, string objName, string strOPLB, string strBSTYPE, string strSALES,
           string strOP, string strCUSTOMER, string strBSSOURCE, string strBSSOURCEDETAIL, string strVESSEL, string strVOYNO, string strEXPDATEBGN, string strEXPDATEEND, string strETDDATEBGN, string strETDDATEEND, string strACCDATEBGN, string strACCDATEEND)
        {
            StringBuilder sqldet = new StringBuilder();
            // Stays "1=1" and is appended after the filters, so it adds a condition that is always
            // true.
            string wherestr = "1=1";
            // Turns null filters into "" so the three-way sentinel checks below never compare
            // against null; objName is left as is and is null-checked on its own.
            strOPLB = strOPLB ?? ""; strBSTYPE = strBSTYPE ?? ""; strSALES = strSALES ?? ""; strOP = strOP ?? "";
            strCUSTOMER = strCUSTOMER ?? ""; strBSSOURCE = strBSSOURCE ?? ""; strBSSOURCEDETAIL = strBSSOURCEDETAIL ?? "";
            strVESSEL = strVESSEL ?? ""; strVOYNO = strVOYNO ?? "";
            strEXPDATEBGN = strEXPDATEBGN ?? ""; strEXPDATEEND = strEXPDATEEND ?? ""; strETDDATEBGN = strETDDATEBGN ?? "";
            strETDDATEEND = strETDDATEEND ?? ""; strACCDATEBGN = strACCDATEBGN ?? ""; strACCDATEEND = strACCDATEEND ?? "";

            // Style 111 formats OPDATE as year/month/day with slashes, and the first ten
            // characters keep the whole day, so MONTHNAME holds a day, not a month.
            sqldet.AppendLine("select SUBSTRING(CONVERT(char(15),A.OPDATE, 111), 1, 10) MONTHNAME,A.MBLNO,  ");
            sqldet.AppendLine("A.CUSTOMERNAME, ");
            sqldet.AppendLine("A.CNTRTOTAL, ");
            sqldet.AppendLine("A.PORTDISCHARGE, ");
            sqldet.AppendLine("A.OP, ");
            sqldet.AppendLine("A.SALE, ");
            sqldet.AppendLine("A.BSSOURCE, ");
            sqldet.AppendLine("A.BSTYPE, ");
            sqldet.AppendLine("A.LANE,  ");
            // Per-row net amount, e.g. RMBDR 500 and RMBCR 120 give RMBAMOUNT 380.
            sqldet.AppendLine("(B.RMBDR-B.RMBCR) AS RMBAMOUNT, ");
            // This subquery does not reference the outer alias A, so it returns one grand sum over
            // all matching bills, repeated unchanged on every row.
            sqldet.AppendLine("(select SUM(B1.RMBDR-B1.RMBCR) from v_op_bill as A1  ");
            sqldet.AppendLine("left join v_op_gain_sum as B1 on A1.BSNO=B1.BSNO  ");
            // Requiring non-NULL B1 columns drops bills with no gain row, so this left join
            // behaves like an inner join.
            sqldet.AppendLine("where A1.CUSTOMERNAME is not NULL and B1.RMBDR is not NULL and B1.RMBCR is not NULL ");
            // "undefined" and "null" arrive as literal text from client script and count as no
            // filter, the same as an empty string.
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                sqldet.AppendLine("and A1.OPDATE>=@EXPDATEBGN");
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                sqldet.AppendLine("and A1.OPDATE<=@EXPDATEEND");
            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                sqldet.AppendLine("and A1.ETD>=@ETDDATEBGN");
            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                sqldet.AppendLine("and A1.ETD<=@ETDDATEEND");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                sqldet.AppendLine("and A1.ACCDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                sqldet.AppendLine("and A1.ACCDATE<=@ACCDATEEND");
            }
            // objName takes precedence over strCUSTOMER, and both bind to CUSTOMERNAME; an empty
            // but non-null objName still adds this clause, so only bills with an empty customer
            // name match and strCUSTOMER is ignored.
            if (objName != "undefined" && objName != null && objName != "null")
            {
                sqldet.AppendLine("and A1.CUSTOMERNAME=@OBJNAME ");
            }
            else if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                sqldet.AppendLine("and A1.CUSTOMERNAME=@CUSTOMER");
            }
            if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                sqldet.AppendLine("and A1.SALE=@SALES");
            }
            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                sqldet.AppendLine("and A1.OP=@OP");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                sqldet.AppendLine("and A1.BSTYPE=@BSTYPE");
            }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                sqldet.AppendLine("and A1.OPLBNAME=@OPLB");
            }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                sqldet.AppendLine("and A1.VESSEL=@VESSEL");
            }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                sqldet.AppendLine("and A1.VOYNO=@VOYNO");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                sqldet.AppendLine("and A1.BSSOURCE=@BSSOURCE");
            }
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                sqldet.AppendLine("and A1.BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }
            // Closes the RMB subquery; the trailing comma keeps the select list going into the USD
            // columns.
            sqldet.AppendLine(") as SUMRMBAMOUNT, ");
            sqldet.AppendLine("(B.USDDR-B.USDCR) AS USDAMOUNT, ");
            // Same grand-sum pattern as the RMB subquery, but over the USD debit and credit
            // columns, with its own null checks on those columns.
            sqldet.AppendLine("(select SUM(B2.USDDR-B2.USDCR) from v_op_bill as A2  ");
            sqldet.AppendLine("left join v_op_gain_sum as B2 on A2.BSNO=B2.BSNO  ");
            sqldet.AppendLine("where A2.CUSTOMERNAME is not NULL and B2.USDDR is not NULL and B2.USDCR is not NULL ");
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                sqldet.AppendLine("and A2.OPDATE>=@EXPDATEBGN");
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                sqldet.AppendLine("and A2.OPDATE<=@EXPDATEEND");
            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                sqldet.AppendLine("and A2.ETD>=@ETDDATEBGN");
            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                sqldet.AppendLine("and A2.ETD<=@ETDDATEEND");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                sqldet.AppendLine("and A2.ACCDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                sqldet.AppendLine("and A2.ACCDATE<=@ACCDATEEND");
            }
            if (objName != "undefined" && objName != null && objName != "null")
            {
                sqldet.AppendLine("and A2.CUSTOMERNAME=@OBJNAME ");
            }
            else if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                sqldet.AppendLine("and A2.CUSTOMERNAME=@CUSTOMER");
            }
            if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                sqldet.AppendLine("and A2.SALE=@SALES");
            }
            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                sqldet.AppendLine("and A2.OP=@OP");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                sqldet.AppendLine("and A2.BSTYPE=@BSTYPE");
            }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                sqldet.AppendLine("and A2.OPLBNAME=@OPLB");
            }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                sqldet.AppendLine("and A2.VESSEL=@VESSEL");
            }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                sqldet.AppendLine("and A2.VOYNO=@VOYNO");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                sqldet.AppendLine("and A2.BSSOURCE=@BSSOURCE");
            }
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                sqldet.AppendLine("and A2.BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }
            sqldet.AppendLine(") as SUMUSDAMOUNT, ");
            sqldet.AppendLine("(B.OTDR-B.OTCR) AS OTAMOUNT, ");
            // Grand sum of other-currency net amounts; its aliases A4/B4 are independent of the
            // outer A/B, and the filter block mirrors the other subqueries.
            sqldet.AppendLine("(select SUM(B4.OTDR-B4.OTCR) from v_op_bill as A4  ");
            sqldet.AppendLine("left join v_op_gain_sum as B4 on A4.BSNO=B4.BSNO  ");
            sqldet.AppendLine("where A4.CUSTOMERNAME is not NULL and B4.OTDR is not NULL and B4.OTCR is not NULL ");
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                sqldet.AppendLine("and A4.OPDATE>=@EXPDATEBGN");
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                sqldet.AppendLine("and A4.OPDATE<=@EXPDATEEND");
            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                sqldet.AppendLine("and A4.ETD>=@ETDDATEBGN");
            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                sqldet.AppendLine("and A4.ETD<=@ETDDATEEND");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                sqldet.AppendLine("and A4.ACCDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                sqldet.AppendLine("and A4.ACCDATE<=@ACCDATEEND");
            }
            if (objName != "undefined" && objName != null && objName != "null")
            {
                sqldet.AppendLine("and A4.CUSTOMERNAME=@OBJNAME ");
            }
            else if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                sqldet.AppendLine("and A4.CUSTOMERNAME=@CUSTOMER");
            }
            if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                sqldet.AppendLine("and A4.SALE=@SALES");
            }
            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                sqldet.AppendLine("and A4.OP=@OP");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                sqldet.AppendLine("and A4.BSTYPE=@BSTYPE");
            }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                sqldet.AppendLine("and A4.OPLBNAME=@OPLB");
            }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                sqldet.AppendLine("and A4.VESSEL=@VESSEL");
            }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                sqldet.AppendLine("and A4.VOYNO=@VOYNO");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                sqldet.AppendLine("and A4.BSSOURCE=@BSSOURCE");
            }
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                sqldet.AppendLine("and A4.BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }     
            sqldet.AppendLine(") as SUMOTAMOUNT, ");
            sqldet.AppendLine("(B.TTLDR-B.TTLCR) AS TTLAMOUNT,  ");
            // Grand sum of total net amounts; its null checks on TTLDR/TTLCR match the outer
            // query's, so every listed row is also counted in this sum.
            sqldet.AppendLine("(select SUM(B3.TTLDR-B3.TTLCR) from v_op_bill as A3  ");
            sqldet.AppendLine("left join v_op_gain_sum as B3 on A3.BSNO=B3.BSNO  ");
            sqldet.AppendLine("where A3.CUSTOMERNAME is not NULL and B3.TTLDR is not NULL and B3.TTLCR is not NULL ");
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                sqldet.AppendLine("and A3.OPDATE>=@EXPDATEBGN");
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                sqldet.AppendLine("and A3.OPDATE<=@EXPDATEEND");
            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                sqldet.AppendLine("and A3.ETD>=@ETDDATEBGN");
            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                sqldet.AppendLine("and A3.ETD<=@ETDDATEEND");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                sqldet.AppendLine("and A3.ACCDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                sqldet.AppendLine("and A3.ACCDATE<=@ACCDATEEND");
            }
            if (objName != "undefined" && objName != null && objName != "null")
            {
                sqldet.AppendLine("and A3.CUSTOMERNAME=@OBJNAME ");
            }
            else if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                sqldet.AppendLine("and A3.CUSTOMERNAME=@CUSTOMER");
            }
            if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                sqldet.AppendLine("and A3.SALE=@SALES");
            }
            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                sqldet.AppendLine("and A3.OP=@OP");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                sqldet.AppendLine("and A3.BSTYPE=@BSTYPE");
            }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                sqldet.AppendLine("and A3.OPLBNAME=@OPLB");
            }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                sqldet.AppendLine("and A3.VESSEL=@VESSEL");
            }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                sqldet.AppendLine("and A3.VOYNO=@VOYNO");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                sqldet.AppendLine("and A3.BSSOURCE=@BSSOURCE");
            }
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                sqldet.AppendLine("and A3.BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }
            // Closing this subquery ends the repeated filter blocks; any new filter must be added
            // to all four subqueries and to the outer WHERE to keep the sums and rows in step.
            sqldet.AppendLine(") as SUMTTLAMOUNT, ");
            // The outer query lists one row per bill that has a gain row with non-NULL total debit
            // and credit.
            sqldet.AppendLine("A.INPUTBY ");
            sqldet.AppendLine("from v_op_bill as A ");
            sqldet.AppendLine("left join v_op_gain_sum as B on A.BSNO=B.BSNO ");
            sqldet.AppendLine("where A.CUSTOMERNAME is not NULL ");
            // Guarantees TTLAMOUNT is never NULL, which the decimal.Parse in the reader loop
            // depends on.
            sqldet.AppendLine("and B.TTLDR is not NULL and B.TTLCR is not NULL  ");
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                sqldet.AppendLine("and A.OPDATE>=@EXPDATEBGN");
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                sqldet.AppendLine("and A.OPDATE<=@EXPDATEEND");
            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                sqldet.AppendLine("and A.ETD>=@ETDDATEBGN");
            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                sqldet.AppendLine("and A.ETD<=@ETDDATEEND");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                sqldet.AppendLine("and A.ACCDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                sqldet.AppendLine("and A.ACCDATE<=@ACCDATEEND");
            }
            if (objName != "undefined" && objName != null && objName != "null")
            {
                sqldet.AppendLine("and A.CUSTOMERNAME=@OBJNAME ");
            }
            else if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                sqldet.AppendLine("and A.CUSTOMERNAME=@CUSTOMER");
            }
            if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                sqldet.AppendLine("and A.SALE=@SALES");
            }
            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                sqldet.AppendLine("and A.OP=@OP");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                sqldet.AppendLine("and A.BSTYPE=@BSTYPE");
            }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                sqldet.AppendLine("and A.OPLBNAME=@OPLB");
            }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                sqldet.AppendLine("and A.VESSEL=@VESSEL");
            }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                sqldet.AppendLine("and A.VOYNO=@VOYNO");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                sqldet.AppendLine("and A.BSSOURCE=@BSSOURCE");
            }
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                sqldet.AppendLine("and A.BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }
            // wherestr is never empty here, so "and 1=1" is always appended.
            if (!string.IsNullOrEmpty(wherestr))
            {
                sqldet.AppendLine("and " + wherestr);
            }
            // The day string is zero-padded year/month/day, so sorting it as text gives
            // chronological order; rows within a day are ordered by net total, lowest first.
            sqldet.AppendLine("order by  SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 1, 10),TTLAMOUNT ");

            // Enterprise Library opens the default database named in configuration.
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(sqldet.ToString());
            // Every parameter is bound whether or not its clause was appended, so the SQL text
            // alone decides which filters apply.
            db.AddInParameter(cmd, "@EXPDATEBGN", DbType.String, strEXPDATEBGN ?? "");
            // Appending " 23:59:59" makes a date-only end value include the whole day, e.g. an end
            // day D becomes D 23:59:59; when the end is empty the value is unused because its
            // clause was not added.
            db.AddInParameter(cmd, "@EXPDATEEND", DbType.String, strEXPDATEEND + " 23:59:59");
            db.AddInParameter(cmd, "@ETDDATEBGN", DbType.String, strETDDATEBGN ?? "");
            db.AddInParameter(cmd, "@ETDDATEEND", DbType.String, strETDDATEEND + " 23:59:59");
            db.AddInParameter(cmd, "@ACCDATEBGN", DbType.String, strACCDATEBGN ?? "");
            db.AddInParameter(cmd, "@ACCDATEEND", DbType.String, strACCDATEEND + " 23:59:59");
            // The ?? is needed because objName was not normalized at the top.
            db.AddInParameter(cmd, "@OBJNAME", DbType.String, objName ?? "");
            db.AddInParameter(cmd, "@CUSTOMER", DbType.String, strCUSTOMER ?? "");
            db.AddInParameter(cmd, "@SALES", DbType.String, strSALES ?? "");
            db.AddInParameter(cmd, "@OP", DbType.String, strOP ?? "");
            db.AddInParameter(cmd, "@BSTYPE", DbType.String, strBSTYPE ?? "");
            db.AddInParameter(cmd, "@OPLB", DbType.String, strOPLB ?? "");
            db.AddInParameter(cmd, "@VESSEL", DbType.String, strVESSEL ?? "");
            db.AddInParameter(cmd, "@VOYNO", DbType.String, strVOYNO ?? "");
            db.AddInParameter(cmd, "@BSSOURCE", DbType.String, strBSSOURCE ?? "");
            db.AddInParameter(cmd, "@BSSOURCEDETAIL", DbType.String, strBSSOURCEDETAIL ?? "");
            // Rows are built by plain string concatenation; each object ends with a comma that is
            // trimmed after the loop.
            string json = string.Empty;
            //记录集
            json = "[";
            // The using block disposes the reader even if parsing a row throws.
            using (IDataReader read = db.ExecuteReader(cmd))
            {
                int iseq = 1;
                while (read.Read())
                {
                    json += "{";
                    // Text fields go through JavaScriptStringEncode so quotes and backslashes
                    // cannot break out of the quoted values; the keys themselves are written
                    // unquoted.
                    json += "MONTHNAME:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(read["MONTHNAME"])) + "\"," +
                            "MBLNO:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(read["MBLNO"])) + "\"," +
                            "CUSTOMERNAME:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(read["CUSTOMERNAME"])) + "\"," +
                            "CNTRTOTAL:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(read["CNTRTOTAL"])) + "\"," +
                            "PORTDISCHARGE:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(read["PORTDISCHARGE"])) + "\"," +
                            "OP:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(read["OP"])) + "\"," +
                            "SALE:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(read["SALE"])) + "\"," +
                            "BSSOURCE:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(read["BSSOURCE"])) + "\"," +
                            "BSTYPE:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(read["BSTYPE"])) + "\"," +
                            "LANE:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(read["LANE"])) + "\"," +
                            "RMBAMOUNT:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(read["RMBAMOUNT"])) + "\"," +
                            "SUMRMBAMOUNT:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(read["SUMRMBAMOUNT"])) + "\"," +
                            "USDAMOUNT:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(read["USDAMOUNT"])) + "\"," +
                            "SUMUSDAMOUNT:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(read["SUMUSDAMOUNT"])) + "\"," +
                            "OTAMOUNT:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(read["OTAMOUNT"])) + "\"," +
                            "SUMOTAMOUNT:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(read["SUMOTAMOUNT"])) + "\"," +
                            "TTLAMOUNT:\"" + Math.Round(decimal.Parse(Convert.ToString(read["TTLAMOUNT"])), 2, MidpointRounding.AwayFromZero) + "\"," +
                            "SUMTTLAMOUNT:\"" + Math.Round(decimal.Parse(Convert.ToString(read["SUMTTLAMOUNT"])), 2, MidpointRounding.AwayFromZero) + "\"," +
                            "INPUTBY:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(read["INPUTBY"])) + "\"";
                    // The trailing comma after each object is removed once, after the loop ends.
                    json += "},";
                    iseq++;
                }
                read.Close();
            }
            // With no rows the string is "[" and becomes "[]"; otherwise only the final comma is
            // removed.
            json = json.TrimEnd(',');
            json += "]";
            return json;
        }
        
        /// <summary>
        /// Convert.ToString turns a missing session entry into "", and that company ID is passed
        /// first, ahead of the action's own arguments in their original order.
        /// </summary>
        public string GetCompareCustomerArrearageInfo(string objName, string strOPLB, string strBSTYPE, string strSALES,
           string strOP, string strCUSTOMER, string strBSSOURCE, string strBSSOURCEDETAIL, string strVESSEL, string strVOYNO, string strEXPDATEBGN, string strEXPDATEEND, string strETDDATEBGN, string strETDDATEEND, string strACCDATEBGN, string strACCDATEEND)
        {
            string json = GetCompareCustomerArrearageInfoList(Convert.ToString(Session["COMPANYID"]), objName, strOPLB, strBSTYPE, strSALES, strOP, strCUSTOMER, strBSSOURCE, strBSSOURCEDETAIL, strVESSEL, strVOYNO, strEXPDATEBGN, strEXPDATEEND, strETDDATEBGN, strETDDATEEND, strACCDATEBGN, strACCDATEEND);
            return json;
        }
    }
}
