/*
 * Builds one parameterised SQL query over the v_op_bill and v_op_gain_sum views and returns the
 * matching bills as a JavaScript array literal. Each row carries its own net amounts (debit minus
 * settled) in RMB, USD, other and total, plus the same four sums taken over every bill that passes
 * the filters. About fifteen optional text filters each add the same condition to the four sum
 * subqueries, to the outer WHERE and to the command parameters. All of these places must be kept
 * in step. The public method reads the company ID from the session and passes it, with the other
 * filters, to a list builder.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Text;
using System.Web;
using System.Web.Mvc;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.MvcShipping.Helper;


namespace CalbeRo.MvcShipping.Controllers
{
    public partial class MsRptOpProfitPerCentController : Controller
    {
        /// <summary>
        /// Reads the matching rows and writes each one as an object with unquoted keys inside a
        /// bracketed string. Each filter is switched on by the same three-way check in three
        /// places: the subquery blocks, the outer WHERE and the parameter block. Adding or removing
        /// a filter means editing all of these places. If they differ, the SQL names a variable
        /// that has no parameter and the command fails when it runs. The SUM columns hold the same
        /// value on every returned row.
        /// </summary>
        private String GetCompareSourceArrearageInfoList(String companyID, String objName, String strOPLB, String strBSTYPE, String strSALES, String strOP, String strCUSTOMER, String strBSSOURCE, String strBSSOURCEDETAIL, String strVESSEL, String strVOYNO, String strEXPDATEBGN, String strEXPDATEEND, String strETDDATEBGN, String strETDDATEEND, String strACCDATEBGN, String strACCDATEEND)
        {
            StringBuilder sbSql = new StringBuilder();
            // After this, every filter string is non-null, so each one has exactly three unset
            // forms: an empty string, the text "undefined" and the text "null". Any other value,
            // including a single space, turns the filter on.
            strOPLB = strOPLB ?? ""; strBSTYPE = strBSTYPE ?? ""; strSALES = strSALES ?? ""; strOP = strOP ?? ""; strCUSTOMER = strCUSTOMER ?? "";
            strBSSOURCE = strBSSOURCE ?? ""; strBSSOURCEDETAIL = strBSSOURCEDETAIL ?? ""; strVESSEL = strVESSEL ?? ""; strVOYNO = strVOYNO ?? "";
            strEXPDATEBGN = strEXPDATEBGN ?? ""; strEXPDATEEND = strEXPDATEEND ?? ""; strETDDATEBGN = strETDDATEBGN ?? ""; strETDDATEEND = strETDDATEEND ?? "";
            strACCDATEBGN = strACCDATEBGN ?? ""; strACCDATEEND = strACCDATEEND ?? "";
            // This condition is appended to the outer WHERE further down as "and 1=1". It matches
            // every row, so it leaves the result unchanged.
            String cotainersWhere = "1=1";


            // Style 111 formats the date as yyyy/mm/dd, and the first 10 characters are that whole
            // date. MONTHNAME therefore holds a day-level date string, not a month. The ORDER BY
            // uses the same expression.
            sbSql.AppendLine("select SUBSTRING(CONVERT(char(15),A.OPDATE, 111), 1, 10) MONTHNAME,A.MBLNO,  ");
            sbSql.AppendLine("A.CUSTOMERNAME, ");
            sbSql.AppendLine("A.CNTRTOTAL, ");
            sbSql.AppendLine("A.PORTDISCHARGE, ");
            sbSql.AppendLine("A.OP, ");
            sbSql.AppendLine("A.SALE, ");
            sbSql.AppendLine("A.BSSOURCE, ");
            sbSql.AppendLine("A.BSTYPE, ");
            sbSql.AppendLine("A.LANE,  ");
            //本币净额
            sbSql.AppendLine("(B.RMBDR-B.STLRMBDR) AS RMBAMOUNT, ");
            // This subquery never refers to the outer A or B aliases, so it is uncorrelated. SQL
            // Server computes it once, and every output row gets the same SUMRMBAMOUNT.
            sbSql.AppendLine("(select SUM(B1.RMBDR-B1.STLRMBDR) from v_op_bill as A1 ");
            sbSql.AppendLine("left join v_op_gain_sum as B1 on A1.BSNO=B1.BSNO ");
            // These IS NOT NULL tests on B1 drop bills that have no gain row. The LEFT JOIN
            // therefore acts like an inner join here. They also drop bills whose RMB columns are
            // null, so one null never turns a subtraction into null inside the sum.
            sbSql.AppendLine("where A1.BSSOURCE is not NULL and B1.RMBDR is not NULL and B1.STLRMBDR is not NULL ");
            // Each of the following blocks adds one condition only when its filter is set. The
            // begin dates compare with ">=". The end dates compare against the end value with "
            // 23:59:59" appended, which is added when the parameter is created.
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                sbSql.AppendLine("and A1.OPDATE>=@EXPDATEBGN");
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                // The inclusive "<=" works together with the appended time of day. A bare end date
                // would otherwise compare as midnight and leave out that last day.
                sbSql.AppendLine("and A1.OPDATE<=@EXPDATEEND");
            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                sbSql.AppendLine("and A1.ETD>=@ETDDATEBGN");
            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                sbSql.AppendLine("and A1.ETD<=@ETDDATEEND");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                sbSql.AppendLine("and A1.ACCDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                sbSql.AppendLine("and A1.ACCDATE<=@ACCDATEEND");
            }
            // Customer, sales, operator, type, category, vessel and voyage filters are exact
            // equality matches, with no wildcard or partial matching.
            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                sbSql.AppendLine("and A1.CUSTOMERNAME=@CUSTOMER");
            }
            if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                sbSql.AppendLine("and A1.SALE=@SALES");
            }
            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                sbSql.AppendLine("and A1.OP=@OP");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                sbSql.AppendLine("and A1.BSTYPE=@BSTYPE");
            }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                sbSql.AppendLine("and A1.OPLBNAME=@OPLB");
            }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                sbSql.AppendLine("and A1.VESSEL=@VESSEL");
            }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                sbSql.AppendLine("and A1.VOYNO=@VOYNO");
            }
            // objName takes priority over strBSSOURCE for the @BSSOURCE condition. Unlike the
            // other filters, it is not normalised and not compared with "". An empty objName
            // therefore counts as set and requires BSSOURCE to equal the empty string.
            if (objName != "undefined" && objName != null && objName != "null")
            {
                sbSql.AppendLine("and A1.BSSOURCE=@BSSOURCE ");
            }
            else
            {
                // This branch is reached only when objName is null, "undefined" or "null". Only
                // then can the strBSSOURCE filter apply.
                if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
                {
                    sbSql.AppendLine("and A1.BSSOURCE=@BSSOURCE");
                }
            }
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                sbSql.AppendLine("and A1.BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }
            // Closing the parenthesis here ends the scalar subquery. With no matching rows, SUM
            // returns NULL, which the reader sees as DBNull.
            sbSql.AppendLine(") as SUMRMBAMOUNT, ");
            // USD net for this bill alone, taken from the outer B row.
            sbSql.AppendLine("(B.USDDR-B.STLUSDDR) AS USDAMOUNT, ");
            // This block repeats the RMB subquery's filter block using the A2/B2 aliases. A change
            // to any filter must be copied into all four subquery blocks and the outer WHERE.
            sbSql.AppendLine("(select SUM(B2.USDDR-B2.STLUSDDR) from v_op_bill as A2 ");
            sbSql.AppendLine("left join v_op_gain_sum as B2 on A2.BSNO=B2.BSNO ");
            // The non-null test uses only the USD columns. A bill with null RMB values but valid
            // USD values is counted here but not in SUMRMBAMOUNT.
            sbSql.AppendLine("where A2.BSSOURCE is not NULL and B2.USDDR is not NULL and B2.STLUSDDR is not NULL ");
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                sbSql.AppendLine("and A2.OPDATE>=@EXPDATEBGN");
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                sbSql.AppendLine("and A2.OPDATE<=@EXPDATEEND");
            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                sbSql.AppendLine("and A2.ETD>=@ETDDATEBGN");
            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                sbSql.AppendLine("and A2.ETD<=@ETDDATEEND");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                sbSql.AppendLine("and A2.ACCDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                sbSql.AppendLine("and A2.ACCDATE<=@ACCDATEEND");
            }
            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                sbSql.AppendLine("and A2.CUSTOMERNAME=@CUSTOMER");
            }
            if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                sbSql.AppendLine("and A2.SALE=@SALES");
            }
            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                sbSql.AppendLine("and A2.OP=@OP");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                sbSql.AppendLine("and A2.BSTYPE=@BSTYPE");
            }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                sbSql.AppendLine("and A2.OPLBNAME=@OPLB");
            }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                sbSql.AppendLine("and A2.VESSEL=@VESSEL");
            }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                sbSql.AppendLine("and A2.VOYNO=@VOYNO");
            }
            if (objName != "undefined" && objName != null && objName != "null")
            {
                sbSql.AppendLine("and A2.BSSOURCE=@BSSOURCE ");
            }
            else
            {
                if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
                {
                    sbSql.AppendLine("and A2.BSSOURCE=@BSSOURCE");
                }
            }
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                sbSql.AppendLine("and A2.BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }
            sbSql.AppendLine(") as SUMUSDAMOUNT, ");
            // Net amount in the other-currency columns for this bill.
            sbSql.AppendLine("(B.OTDR-B.STLOTDR) OTAMOUNT, ");
            // Each subquery has its own aliases (A1/B1, A2/B2, A4/B4, A3/B3). If a condition here
            // used an unqualified or A/B-qualified column, it would bind to the outer row and make
            // the subquery correlated.
            sbSql.AppendLine("(select SUM(B4.OTDR-B4.STLOTDR) from v_op_bill as A4 ");
            sbSql.AppendLine("left join v_op_gain_sum as B4 on A4.BSNO=B4.BSNO ");
            sbSql.AppendLine("where A4.BSSOURCE is not NULL and B4.OTDR is not NULL and B4.STLOTDR is not NULL ");
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                sbSql.AppendLine("and A4.OPDATE>=@EXPDATEBGN");
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                sbSql.AppendLine("and A4.OPDATE<=@EXPDATEEND");
            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                sbSql.AppendLine("and A4.ETD>=@ETDDATEBGN");
            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                sbSql.AppendLine("and A4.ETD<=@ETDDATEEND");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                sbSql.AppendLine("and A4.ACCDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                sbSql.AppendLine("and A4.ACCDATE<=@ACCDATEEND");
            }
            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                sbSql.AppendLine("and A4.CUSTOMERNAME=@CUSTOMER");
            }
            if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                sbSql.AppendLine("and A4.SALE=@SALES");
            }
            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                sbSql.AppendLine("and A4.OP=@OP");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                sbSql.AppendLine("and A4.BSTYPE=@BSTYPE");
            }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                sbSql.AppendLine("and A4.OPLBNAME=@OPLB");
            }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                sbSql.AppendLine("and A4.VESSEL=@VESSEL");
            }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                sbSql.AppendLine("and A4.VOYNO=@VOYNO");
            }
            if (objName != "undefined" && objName != null && objName != "null")
            {
                sbSql.AppendLine("and A4.BSSOURCE=@BSSOURCE ");
            }
            else
            {
                if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
                {
                    sbSql.AppendLine("and A4.BSSOURCE=@BSSOURCE");
                }
            }
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                sbSql.AppendLine("and A4.BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }
            sbSql.AppendLine(") as SUMOTAMOUNT, ");
            // Total net for this bill. The outer WHERE also requires this expression to be
            // non-zero, and the ORDER BY sorts by its alias.
            sbSql.AppendLine("(B.TTLDR-B.STLTTLDR) TTLAMOUNT,  ");
            // Every row that the outer query returns also passes this subquery's conditions: the
            // same filters and non-null TTL columns. So whenever at least one row exists,
            // SUMTTLAMOUNT is not NULL. That matters because the value is later parsed as a
            // decimal.
            sbSql.AppendLine("(select SUM(B3.TTLDR-B3.STLTTLDR) from v_op_bill as A3 ");
            sbSql.AppendLine("left join v_op_gain_sum as B3 on A3.BSNO=B3.BSNO ");
            sbSql.AppendLine("where A3.BSSOURCE is not NULL and B3.TTLDR is not NULL and B3.STLTTLDR is not NULL ");
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                sbSql.AppendLine("and A3.OPDATE>=@EXPDATEBGN");
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                sbSql.AppendLine("and A3.OPDATE<=@EXPDATEEND");
            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                sbSql.AppendLine("and A3.ETD>=@ETDDATEBGN");
            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                sbSql.AppendLine("and A3.ETD<=@ETDDATEEND");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                sbSql.AppendLine("and A3.ACCDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                sbSql.AppendLine("and A3.ACCDATE<=@ACCDATEEND");
            }
            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                sbSql.AppendLine("and A3.CUSTOMERNAME=@CUSTOMER");
            }
            if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                sbSql.AppendLine("and A3.SALE=@SALES");
            }
            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                sbSql.AppendLine("and A3.OP=@OP");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                sbSql.AppendLine("and A3.BSTYPE=@BSTYPE");
            }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                sbSql.AppendLine("and A3.OPLBNAME=@OPLB");
            }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                sbSql.AppendLine("and A3.VESSEL=@VESSEL");
            }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                sbSql.AppendLine("and A3.VOYNO=@VOYNO");
            }
            if (objName != "undefined" && objName != null && objName != "null")
            {
                sbSql.AppendLine("and A3.BSSOURCE=@BSSOURCE ");
            }
            else
            {
                if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
                {
                    sbSql.AppendLine("and A3.BSSOURCE=@BSSOURCE");
                }
            }
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                sbSql.AppendLine("and A3.BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }
            sbSql.AppendLine(") as SUMTTLAMOUNT, ");
            // INPUTBY is the last column, so it carries no trailing comma before FROM.
            sbSql.AppendLine("A.INPUTBY ");

            // The outer query lists one row per bill, joined to its gain totals by BSNO.
            sbSql.AppendLine("from v_op_bill as A ");
            sbSql.AppendLine("left join v_op_gain_sum as B on A.BSNO=B.BSNO ");
            sbSql.AppendLine("where A.BSSOURCE is not NULL ");
            // Only bills whose total is not fully settled are listed. The SUM subqueries have no
            // "<>0" test. For example, a bill with a total net of 0 is left out of the list, but
            // its RMB net still adds to SUMRMBAMOUNT.
            sbSql.AppendLine("and B.TTLDR is not NULL and B.STLTTLDR is not NULL  and B.TTLDR-B.STLTTLDR<>0 ");
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                sbSql.AppendLine("and A.OPDATE>=@EXPDATEBGN");
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                sbSql.AppendLine("and A.OPDATE<=@EXPDATEEND");
            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                sbSql.AppendLine("and A.ETD>=@ETDDATEBGN");
            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                sbSql.AppendLine("and A.ETD<=@ETDDATEEND");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                sbSql.AppendLine("and A.ACCDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                sbSql.AppendLine("and A.ACCDATE<=@ACCDATEEND");
            }
            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                sbSql.AppendLine("and A.CUSTOMERNAME=@CUSTOMER");
            }
            if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                sbSql.AppendLine("and A.SALE=@SALES");
            }
            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                sbSql.AppendLine("and A.OP=@OP");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                sbSql.AppendLine("and A.BSTYPE=@BSTYPE");
            }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                sbSql.AppendLine("and A.OPLBNAME=@OPLB");
            }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                sbSql.AppendLine("and A.VESSEL=@VESSEL");
            }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                sbSql.AppendLine("and A.VOYNO=@VOYNO");
            }
            // The same objName-over-strBSSOURCE rule applies here as in the subqueries, so the
            // list and its sums filter on the same source value.
            if (objName != "undefined" && objName != null && objName != "null")
            {
                sbSql.AppendLine("and A.BSSOURCE=@BSSOURCE ");
            }
            else
            {
                if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
                {
                    sbSql.AppendLine("and A.BSSOURCE=@BSSOURCE");
                }
            }
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                sbSql.AppendLine("and A.BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }
            // cotainersWhere is "1=1", so this check always passes and appends a condition that is
            // always true.
            if (!string.IsNullOrEmpty(cotainersWhere))
            {
                sbSql.AppendLine("and " + cotainersWhere);
            }

            // Rows are sorted by date, then by total net in ascending order. Within a day, the
            // most negative totals come first and the largest debts come last.
            sbSql.AppendLine("order by  SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 1, 10),TTLAMOUNT ");

            // CreateDatabase with no name returns the default database set in the Enterprise
            // Library configuration.
            Database db = DatabaseFactory.CreateDatabase();
            // The SQL is fully built before the command is created. Parameters are attached
            // afterwards, and each named parameter serves every place that name appears in the
            // text.
            DbCommand cmd = db.GetSqlStringCommand(sbSql.ToString());
            // Each condition below must match the one that wrote the same @name into the SQL. A
            // name used in the text with no parameter added causes an error when the command runs.
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                // The "?? string.Empty" never changes anything here, because a null filter string
                // has already been turned into an empty string at the start, and so counts as unset.
                db.AddInParameter(cmd, "@EXPDATEBGN", DbType.String, strEXPDATEBGN ?? string.Empty);
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                // For example, an end value D becomes "D 23:59:59". The filter then includes rows
                // with any time on that day. All dates are passed as strings, so the server
                // converts them when comparing.
                db.AddInParameter(cmd, "@EXPDATEEND", DbType.String, strEXPDATEEND + " 23:59:59");
            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                db.AddInParameter(cmd, "@ETDDATEBGN", DbType.String, strETDDATEBGN ?? string.Empty);
            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                // The ETD end bound is widened to the end of the day in the same way.
                db.AddInParameter(cmd, "@ETDDATEEND", DbType.String, strETDDATEEND + " 23:59:59");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                db.AddInParameter(cmd, "@ACCDATEBGN", DbType.String, strACCDATEBGN ?? string.Empty);
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                // The ACCDATE end bound is widened to the end of the day in the same way.
                db.AddInParameter(cmd, "@ACCDATEEND", DbType.String, strACCDATEEND + " 23:59:59");
            }
            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                db.AddInParameter(cmd, "@CUSTOMER", DbType.String, strCUSTOMER ?? string.Empty);
            }
            if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                db.AddInParameter(cmd, "@SALES", DbType.String, strSALES ?? string.Empty);
            }
            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                db.AddInParameter(cmd, "@OP", DbType.String, strOP ?? string.Empty);
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                db.AddInParameter(cmd, "@BSTYPE", DbType.String, strBSTYPE ?? string.Empty);
            }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                db.AddInParameter(cmd, "@OPLB", DbType.String, strOPLB ?? string.Empty);
            }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                db.AddInParameter(cmd, "@VESSEL", DbType.String, strVESSEL ?? string.Empty);
            }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                db.AddInParameter(cmd, "@VOYNO", DbType.String, strVOYNO ?? string.Empty);
            }
            // The value source follows the same precedence as the SQL. objName is bound as given,
            // so the text in the command matches the parameter that is added.
            if (objName != "undefined" && objName != null && objName != "null")
            {
                db.AddInParameter(cmd, "@BSSOURCE", DbType.String, objName);
            }
            else
            {
                // strBSSOURCE is bound only when objName did not already supply @BSSOURCE, so the
                // parameter is never added twice.
                if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
                {
                    db.AddInParameter(cmd, "@BSSOURCE", DbType.String, strBSSOURCE ?? string.Empty);
                }
            }
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                db.AddInParameter(cmd, "@BSSOURCEDETAIL", DbType.String, strBSSOURCEDETAIL ?? string.Empty);
            }
            //开始拼接json数据
            string jsonStr = string.Empty;
            // The JSON is built by string concatenation. Text values are escaped, so a quote or
            // backslash in a column cannot end its string early. Keys are unquoted, so
            // the result is a JavaScript literal, not strict JSON.
            jsonStr = "[";
            // The using block disposes the reader, and with it the connection the reader holds,
            // even if building a row throws.
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                int i = 1;
                // Each row appends an object followed by a comma. The final comma is removed after
                // the loop.
                while (dr.Read())
                {
                    jsonStr += "{";
                    // TTLAMOUNT and SUMTTLAMOUNT are converted to text, parsed back as decimals
                    // and rounded to two places with midpoint-away-from-zero: 12.345 becomes 12.35
                    // and -12.345 becomes -12.35. Parsing depends on the current culture's number
                    // format. The other amounts are written as the reader formats them, without
                    // rounding. MONTHNAME and the amount columns are not passed through
                    // EscapeJsonText.
                    jsonStr += "MONTHNAME:\"" + Convert.ToString(dr["MONTHNAME"]) + "\",MBLNO:\"" + EscapeJsonText(dr["MBLNO"]) + "\",CUSTOMERNAME:\"" + EscapeJsonText(dr["CUSTOMERNAME"]) + "\",CNTRTOTAL:\"" + EscapeJsonText(dr["CNTRTOTAL"]) + "\",PORTDISCHARGE:\"" + EscapeJsonText(dr["PORTDISCHARGE"]) + "\",OP:\"" + EscapeJsonText(dr["OP"]) + "\",SALE:\"" + EscapeJsonText(dr["SALE"]) + "\",BSSOURCE:\"" + EscapeJsonText(dr["BSSOURCE"]) + "\",BSTYPE:\"" + EscapeJsonText(dr["BSTYPE"]) + "\",LANE:\"" + EscapeJsonText(dr["LANE"]) + "\",RMBAMOUNT:\"" + Convert.ToString(dr["RMBAMOUNT"]) + "\",SUMRMBAMOUNT:\"" + Convert.ToString(dr["SUMRMBAMOUNT"]) + "\",USDAMOUNT:\"" + Convert.ToString(dr["USDAMOUNT"]) + "\",SUMUSDAMOUNT:\"" + Convert.ToString(dr["SUMUSDAMOUNT"]) + "\",OTAMOUNT:\"" + Convert.ToString(dr["OTAMOUNT"]) + "\",SUMOTAMOUNT:\"" + Convert.ToString(dr["SUMOTAMOUNT"]) + "\",TTLAMOUNT:\"" + Math.Round(decimal.Parse(Convert.ToString(dr["TTLAMOUNT"])), 2, MidpointRounding.AwayFromZero) + "\",SUMTTLAMOUNT:\"" + Math.Round(decimal.Parse(Convert.ToString(dr["SUMTTLAMOUNT"])), 2, MidpointRounding.AwayFromZero) + "\",INPUTBY:\"" + EscapeJsonText(dr["INPUTBY"]) + "\"";

                    jsonStr += "},";
                    i = i + 1;
                }
                dr.Close();
            }
            // The trailing comma from the last row is removed. When no rows match, the string is
            // still just "[" and ends up as "[]".
            if (jsonStr.EndsWith(","))
            {
                jsonStr = jsonStr.Substring(0, jsonStr.Length - 1);
            }

            jsonStr += "]";
            return jsonStr;
        }
        /// <summary>
        /// Public action that takes the same filter set without a company ID, supplies that ID from
        /// the session and returns the produced string as is.
        /// </summary>
        public String GetCompareSourceTEUInfo(String objName, String strOPLB, String strBSTYPE, String strSALES, String strOP, String strCUSTOMER, String strBSSOURCE, String strBSSOURCEDETAIL, String strVESSEL, String strVOYNO, String strEXPDATEBGN, String strEXPDATEEND, String strETDDATEBGN, String strETDDATEEND, String strACCDATEBGN, String strACCDATEEND)
        {
            // Convert.ToString on a missing session entry yields an empty string, so a session
            // without COMPANYID passes "" rather than null.
            String jsonStr = GetCompareSourceTEUInfoList(Convert.ToString(Session["COMPANYID"]), objName, strOPLB, strBSTYPE, strSALES, strOP, strCUSTOMER, strBSSOURCE, strBSSOURCEDETAIL, strVESSEL, strVOYNO, strEXPDATEBGN, strEXPDATEEND, strETDDATEBGN, strETDDATEEND, strACCDATEBGN, strACCDATEEND);
            return jsonStr;
        }
    }
}
