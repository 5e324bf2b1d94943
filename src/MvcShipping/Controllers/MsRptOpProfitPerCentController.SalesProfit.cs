/*
 * Builds a per-bill profit list with grand totals and returns it as JSON-like text for a front-end
 * grid, plus a public entry that returns the arrearage list. GetCompareSaleGainInfoList assembles
 * one SQL statement. Its outer query lists filtered bills joined to their gain sums, and four
 * scalar subqueries repeat the same filters to total the RMB, USD, OT and TTL amounts. Most
 * filters arrive as strings and are added only when the value is not empty, "undefined" or "null".
 * The user's data range from GetRangDAStr restricts every block, and the rows are read in turn and
 * concatenated into an array of objects.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Mvc;
using System.Web.Script.Serialization;
using Newtonsoft.Json;
using  CalbeRo.MvcShipping.Helper;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.MvcShipping.Models;
using ICSharpCode.SharpZipLib.Zip;


namespace CalbeRo.MvcShipping.Controllers
{
    public partial class MsRptOpProfitPerCentController : Controller
    {
        /// <summary>
        /// 生成前端表格的Json数据模型数据源
        /// </summary>
        /// <param name="objName"></param>
        /// <returns></returns>
        private string GetCompareSaleGainInfoList(string companyID, string objName, string strOPLB, string strBSTYPE, string strSALES, string strOP, string strCUSTOMER, string strBSSOURCE, string strBSSOURCEDETAIL, string strVESSEL, string strVOYNO, string strEXPDATEBGN, string strEXPDATEEND, string strETDDATEBGN, string strETDDATEEND, string strACCDATEBGN, string strACCDATEEND)
        {
            // The statement is assembled as text. Every user value goes in as a named parameter;
            // only the range string from GetRangDAStr is inserted directly.
            StringBuilder queryStr = new StringBuilder();
            // After these four lines no filter argument is null, so each later check only compares
            // against the three texts "", "undefined" and "null".
            strOPLB = strOPLB ?? ""; strBSTYPE = strBSTYPE ?? ""; strSALES = strSALES ?? ""; strOP = strOP ?? ""; strCUSTOMER = strCUSTOMER ?? "";
            strBSSOURCE = strBSSOURCE ?? ""; strBSSOURCEDETAIL = strBSSOURCEDETAIL ?? ""; strVESSEL = strVESSEL ?? ""; strVOYNO = strVOYNO ?? "";
            strEXPDATEBGN = strEXPDATEBGN ?? ""; strEXPDATEEND = strEXPDATEEND ?? ""; strETDDATEBGN = strETDDATEBGN ?? ""; strETDDATEEND = strETDDATEEND ?? "";
            strACCDATEBGN = strACCDATEBGN ?? ""; strACCDATEEND = strACCDATEEND ?? "";
            // The user's data range (own, department or company bills), as SumListData reads it; it names
            // the bill B, so each of the five blocks takes its shipments from the bills in the range.
            string lockqueryString = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), companyID);
            // MONTHNAME is OPDATE converted with style 111 (yyyy/mm/dd) and cut to its first 10
            // characters, so it holds the full day rather than only the month. The same expression
            // is the first sort key.
            queryStr.AppendLine("select SUBSTRING(CONVERT(char(15),A.OPDATE, 111), 1, 10) MONTHNAME,A.MBLNO,  ");
            queryStr.AppendLine("A.CUSTOMERNAME, ");
            queryStr.AppendLine("A.CNTRTOTAL, ");
            queryStr.AppendLine("A.PORTDISCHARGE, ");
            queryStr.AppendLine("A.OP, ");
            queryStr.AppendLine("A.SALE, ");
            queryStr.AppendLine("A.BSSOURCE, ");
            queryStr.AppendLine("A.BSTYPE, ");
            queryStr.AppendLine("A.LANE,  ");
            // Per-bill amounts are debit minus credit for each currency: with RMBDR 1000 and RMBCR
            // 600, RMBAMOUNT is 400. RMBAMOUNT can still be NULL here, because the outer WHERE
            // only demands non-null TTL columns.
            queryStr.AppendLine("(B.RMBDR-B.RMBCR) AS RMBAMOUNT, ");
            // This subquery is not correlated with the outer row, so its single total is repeated
            // on every row. Its filters must mirror the outer WHERE for the total to cover the
            // listed bills. It checks only the RMB columns for NULL, so a bill whose TTL columns
            // are NULL still counts here.
            queryStr.AppendLine("(select SUM(B1.RMBDR-B1.RMBCR) from v_op_bill as A1  ");
            queryStr.AppendLine("left join v_op_gain_sum as B1 on A1.BSNO=B1.BSNO  ");
            // Requiring non-null debit and credit makes the left join behave as an inner join, so
            // bills without a gain-sum row drop out of this total.
            queryStr.AppendLine("where A1.SALE is not NULL and B1.RMBDR is not NULL and B1.RMBCR is not NULL " );
            // Each begin and end bound is applied on its own and is inclusive. A begin date alone
            // gives an open-ended range.
            if (strEXPDATEBGN != ""&& strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                queryStr.AppendLine("and A1.OPDATE>=@EXPDATEBGN");
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                queryStr.AppendLine("and A1.OPDATE<=@EXPDATEEND");
            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                queryStr.AppendLine("and A1.ETD>=@ETDDATEBGN");
            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                queryStr.AppendLine("and A1.ETD<=@ETDDATEEND");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                queryStr.AppendLine("and A1.ACCDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                queryStr.AppendLine("and A1.ACCDATE<=@ACCDATEEND");
            }
            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                queryStr.AppendLine("and A1.CUSTOMERNAME=@CUSTOMER");
            }
            // A non-null objName takes precedence over strSALES, so the two salesperson filters
            // never both apply in the same block.
            if (objName != "undefined" && objName != null && objName != "null")
            {
                queryStr.AppendLine("and A1.SALE=@OBJNAME ");
            }
            else if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                queryStr.AppendLine("and A1.SALE=@SALES");
            }
            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                queryStr.AppendLine("and A1.OP=@OP");
            }

            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                queryStr.AppendLine("and A1.BSTYPE=@BSTYPE");
            }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                queryStr.AppendLine("and A1.OPLBNAME=@OPLB");
            }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                queryStr.AppendLine("and A1.VESSEL=@VESSEL");
            }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                queryStr.AppendLine("and A1.VOYNO=@VOYNO");
            }

            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                queryStr.AppendLine("and A1.BSSOURCE=@BSSOURCE");
            }
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                queryStr.AppendLine("and A1.BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }

            // An empty range string adds no restriction, so the block then covers every bill that
            // passes the other filters.
            if (!string.IsNullOrEmpty(lockqueryString))
            {
                queryStr.AppendLine("and A1.BSNO in (select B.BSNO from v_op_bill as B where " + lockqueryString + ")");
            }
            queryStr.AppendLine(") as SUMRMBAMOUNT, ");

            // The USD block repeats the RMB block with USDDR/USDCR and the alias pair A2/B2. A new
            // filter has to be added to all five blocks alike.
            queryStr.AppendLine("(B.USDDR-B.USDCR) AS USDAMOUNT, ");
            queryStr.AppendLine("(select SUM(B2.USDDR-B2.USDCR) from v_op_bill as A2  ");
            queryStr.AppendLine("left join v_op_gain_sum as B2 on A2.BSNO=B2.BSNO  ");
            queryStr.AppendLine("where A2.SALE is not NULL and B2.USDDR is not NULL and B2.USDCR is not NULL ");
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                queryStr.AppendLine("and A2.OPDATE>=@EXPDATEBGN");
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                queryStr.AppendLine("and A2.OPDATE<=@EXPDATEEND");
            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                queryStr.AppendLine("and A2.ETD>=@ETDDATEBGN");
            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                queryStr.AppendLine("and A2.ETD<=@ETDDATEEND");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                queryStr.AppendLine("and A2.ACCDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                queryStr.AppendLine("and A2.ACCDATE<=@ACCDATEEND");
            }
            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                queryStr.AppendLine("and A2.CUSTOMERNAME=@CUSTOMER");
            }
            if (objName != "undefined" && objName != null && objName != "null")
            {
                queryStr.AppendLine("and A2.SALE=@OBJNAME ");
            }
            else if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                queryStr.AppendLine("and A2.SALE=@SALES");
            }
            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                queryStr.AppendLine("and A2.OP=@OP");
            }

            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                queryStr.AppendLine("and A2.BSTYPE=@BSTYPE");
            }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                queryStr.AppendLine("and A2.OPLBNAME=@OPLB");
            }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                queryStr.AppendLine("and A2.VESSEL=@VESSEL");
            }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                queryStr.AppendLine("and A2.VOYNO=@VOYNO");
            }

            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                queryStr.AppendLine("and A2.BSSOURCE=@BSSOURCE");
            }
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                queryStr.AppendLine("and A2.BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }

            if (!string.IsNullOrEmpty(lockqueryString))
            {
                queryStr.AppendLine("and A2.BSNO in (select B.BSNO from v_op_bill as B where " + lockqueryString + ")");
            }
            queryStr.AppendLine(") as SUMUSDAMOUNT, ");

            // The OT block uses aliases A4/B4 although it comes third. The aliases only need to
            // differ from one another inside the statement.
            queryStr.AppendLine("(B.OTDR-B.OTCR) AS OTAMOUNT, ");
            queryStr.AppendLine("(select SUM(B4.OTDR-B4.OTCR) from v_op_bill as A4  ");
            queryStr.AppendLine("left join v_op_gain_sum as B4 on A4.BSNO=B4.BSNO  ");
            queryStr.AppendLine("where A4.SALE is not NULL and B4.OTDR is not NULL and B4.OTCR is not NULL ");
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                queryStr.AppendLine("and A4.OPDATE>=@EXPDATEBGN");
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                queryStr.AppendLine("and A4.OPDATE<=@EXPDATEEND");
            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                queryStr.AppendLine("and A4.ETD>=@ETDDATEBGN");
            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                queryStr.AppendLine("and A4.ETD<=@ETDDATEEND");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                queryStr.AppendLine("and A4.ACCDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                queryStr.AppendLine("and A4.ACCDATE<=@ACCDATEEND");
            }
            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                queryStr.AppendLine("and A4.CUSTOMERNAME=@CUSTOMER");
            }
            if (objName != "undefined" && objName != null && objName != "null")
            {
                queryStr.AppendLine("and A4.SALE=@OBJNAME ");
            }
            else if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                queryStr.AppendLine("and A4.SALE=@SALES");
            }
            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                queryStr.AppendLine("and A4.OP=@OP");
            }

            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                queryStr.AppendLine("and A4.BSTYPE=@BSTYPE");
            }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                queryStr.AppendLine("and A4.OPLBNAME=@OPLB");
            }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                queryStr.AppendLine("and A4.VESSEL=@VESSEL");
            }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                queryStr.AppendLine("and A4.VOYNO=@VOYNO");
            }

            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                queryStr.AppendLine("and A4.BSSOURCE=@BSSOURCE");
            }
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                queryStr.AppendLine("and A4.BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }

            if (!string.IsNullOrEmpty(lockqueryString))
            {
                queryStr.AppendLine("and A4.BSNO in (select B.BSNO from v_op_bill as B where " + lockqueryString + ")");
            }
            queryStr.AppendLine(") as SUMOTAMOUNT, ");


            // The TTL subquery adds exactly the conditions of the outer WHERE, including non-null
            // TTLDR/TTLCR. Whenever a row is returned, its bill is part of this sum, so
            // SUMTTLAMOUNT is not NULL on any returned row and its decimal.Parse below gets a
            // number.
            queryStr.AppendLine("(B.TTLDR-B.TTLCR) AS TTLAMOUNT,  ");
            queryStr.AppendLine("(select SUM(B3.TTLDR-B3.TTLCR) from v_op_bill as A3  ");
            queryStr.AppendLine("left join v_op_gain_sum as B3 on A3.BSNO=B3.BSNO  ");
            queryStr.AppendLine("where A3.SALE is not NULL and B3.TTLDR is not NULL and B3.TTLCR is not NULL ");
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                queryStr.AppendLine("and A3.OPDATE>=@EXPDATEBGN");
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                queryStr.AppendLine("and A3.OPDATE<=@EXPDATEEND");
            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                queryStr.AppendLine("and A3.ETD>=@ETDDATEBGN");
            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                queryStr.AppendLine("and A3.ETD<=@ETDDATEEND");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                queryStr.AppendLine("and A3.ACCDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                queryStr.AppendLine("and A3.ACCDATE<=@ACCDATEEND");
            }
            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                queryStr.AppendLine("and A3.CUSTOMERNAME=@CUSTOMER");
            }
            if (objName != "undefined" && objName != null && objName != "null")
            {
                queryStr.AppendLine("and A3.SALE=@OBJNAME ");
            }
            else if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                queryStr.AppendLine("and A3.SALE=@SALES");
            }
            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                queryStr.AppendLine("and A3.OP=@OP");
            }

            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                queryStr.AppendLine("and A3.BSTYPE=@BSTYPE");
            }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                queryStr.AppendLine("and A3.OPLBNAME=@OPLB");
            }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                queryStr.AppendLine("and A3.VESSEL=@VESSEL");
            }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                queryStr.AppendLine("and A3.VOYNO=@VOYNO");
            }

            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                queryStr.AppendLine("and A3.BSSOURCE=@BSSOURCE");
            }
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                queryStr.AppendLine("and A3.BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }

            if (!string.IsNullOrEmpty(lockqueryString))
            {
                queryStr.AppendLine("and A3.BSNO in (select B.BSNO from v_op_bill as B where " + lockqueryString + ")");
            }
            queryStr.AppendLine(") as SUMTTLAMOUNT, ");
            // INPUTBY is the last selected column, so no comma follows it before FROM.
            queryStr.AppendLine("A.INPUTBY ");
            // The outer query yields one row per joined bill and gain-sum row that passes the
            // filters.
            queryStr.AppendLine("from v_op_bill as A ");
            queryStr.AppendLine("left join v_op_gain_sum as B on A.BSNO=B.BSNO ");
            // A.SALE must be present here and in every subquery, so bills without a salesperson
            // appear neither as rows nor in any total.
            queryStr.AppendLine("where A.SALE is not NULL " );
            // Non-null TTL columns make TTLAMOUNT non-null on every returned row, which the later
            // decimal.Parse relies on.
            queryStr.AppendLine("and B.TTLDR is not NULL and B.TTLCR is not NULL  ");
            
            // These outer filters are the same list, in the same order, as in each subquery, apart
            // from each block's own non-null checks. Keep them identical so the subtotals describe
            // the listed rows.
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                queryStr.AppendLine("and A.OPDATE>=@EXPDATEBGN");
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                queryStr.AppendLine("and A.OPDATE<=@EXPDATEEND");
            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                queryStr.AppendLine("and A.ETD>=@ETDDATEBGN");
            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                queryStr.AppendLine("and A.ETD<=@ETDDATEEND");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                queryStr.AppendLine("and A.ACCDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                queryStr.AppendLine("and A.ACCDATE<=@ACCDATEEND");
            }
            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                queryStr.AppendLine("and A.CUSTOMERNAME=@CUSTOMER");
            }
            if (objName != "undefined" && objName != null && objName != "null")
            {
                queryStr.AppendLine("and A.SALE=@OBJNAME ");
            }
            else if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                queryStr.AppendLine("and A.SALE=@SALES");
            }
            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                queryStr.AppendLine("and A.OP=@OP");
            }

            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                queryStr.AppendLine("and A.BSTYPE=@BSTYPE");
            }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                queryStr.AppendLine("and A.OPLBNAME=@OPLB");
            }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                queryStr.AppendLine("and A.VESSEL=@VESSEL");
            }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                queryStr.AppendLine("and A.VOYNO=@VOYNO");
            }

            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                queryStr.AppendLine("and A.BSSOURCE=@BSSOURCE");
            }
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                queryStr.AppendLine("and A.BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }


            if (!string.IsNullOrEmpty(lockqueryString))
            {
                // Inside this IN, B is the inner v_op_bill alias and hides the outer gain-sum
                // alias B, so the range text written against B reads bill columns.
                queryStr.AppendLine("and A.BSNO in (select B.BSNO from v_op_bill as B where " + lockqueryString + ")");
            }
            // Rows sort by day first and then by TTLAMOUNT ascending, so within each day the
            // lowest profit comes first.
            queryStr.AppendLine("order by  SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 1, 10),TTLAMOUNT ");


            // CreateDatabase with no name uses the default database configured for the Enterprise
            // Library data block.
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand command = database.GetSqlStringCommand(queryStr.ToString());
            // All sixteen parameters are added whether or not the text uses them, and unreferenced
            // ones do not affect the result. Dates go in as strings and are compared with the date
            // columns by the database.
            database.AddInParameter(command, "@EXPDATEBGN", DbType.String, strEXPDATEBGN ?? string.Empty);
            // Each end date gets " 23:59:59" appended so the whole end day is included: an end
            // value D is compared as "D 23:59:59". With no end date the parameter is just "
            // 23:59:59", but then no clause references it.
            database.AddInParameter(command, "@EXPDATEEND", DbType.String, strEXPDATEEND + " 23:59:59");
            database.AddInParameter(command, "@ETDDATEBGN", DbType.String, strETDDATEBGN ?? string.Empty);
            database.AddInParameter(command, "@ETDDATEEND", DbType.String, strETDDATEEND + " 23:59:59");
            database.AddInParameter(command, "@ACCDATEBGN", DbType.String, strACCDATEBGN ?? string.Empty);
            database.AddInParameter(command, "@ACCDATEEND", DbType.String, strACCDATEEND + " 23:59:59");
            database.AddInParameter(command, "@CUSTOMER", DbType.String, strCUSTOMER ?? string.Empty);
            database.AddInParameter(command, "@OBJNAME", DbType.String, objName ?? string.Empty);
            database.AddInParameter(command, "@SALES", DbType.String, strSALES ?? string.Empty);
            database.AddInParameter(command, "@OP", DbType.String, strOP ?? string.Empty);
            database.AddInParameter(command, "@BSTYPE", DbType.String, strBSTYPE ?? string.Empty);
            database.AddInParameter(command, "@OPLB", DbType.String, strOPLB ?? string.Empty);
            database.AddInParameter(command, "@VESSEL", DbType.String, strVESSEL ?? string.Empty);
            database.AddInParameter(command, "@VOYNO", DbType.String, strVOYNO ?? string.Empty);
            database.AddInParameter(command, "@BSSOURCE", DbType.String, strBSSOURCE ?? string.Empty);
            database.AddInParameter(command, "@BSSOURCEDETAIL", DbType.String, strBSSOURCEDETAIL ?? string.Empty);
            // The JSON is built by string concatenation. Text values are escaped, so a quote or
            // backslash in a name cannot end its string early.
            string jsonlist = string.Empty;
            // The array is grown by string concatenation, one object per row, each followed by a
            // comma that is trimmed once the reader is done.
            jsonlist = "[";
            using (IDataReader dataReader = database.ExecuteReader(command))
            {
                int k = 1;
                while (dataReader.Read())
                {
                    jsonlist += "{";
                    // Keys are written without quotes, and every value, numbers included, becomes
                    // a quoted string. A NULL amount or subtotal turns into an empty string
                    // through Convert.ToString. TTLAMOUNT and SUMTTLAMOUNT are rounded to two
                    // places with midpoints away from zero, so 12.345 gives 12.35 and -12.345
                    // gives -12.35. The other amounts keep the scale the database returns.
                    // MONTHNAME and the amounts pass without escaping.
                    jsonlist += "MONTHNAME:\"" + Convert.ToString(dataReader["MONTHNAME"]) + "\",MBLNO:\"" + EscapeJsonText(dataReader["MBLNO"]) + "\",CUSTOMERNAME:\"" + EscapeJsonText(dataReader["CUSTOMERNAME"]) + "\",CNTRTOTAL:\"" + EscapeJsonText(dataReader["CNTRTOTAL"]) + "\",PORTDISCHARGE:\"" + EscapeJsonText(dataReader["PORTDISCHARGE"]) + "\",OP:\"" + EscapeJsonText(dataReader["OP"]) + "\",SALE:\"" + EscapeJsonText(dataReader["SALE"]) + "\",BSSOURCE:\"" + EscapeJsonText(dataReader["BSSOURCE"]) + "\",BSTYPE:\"" + EscapeJsonText(dataReader["BSTYPE"]) + "\",LANE:\"" + EscapeJsonText(dataReader["LANE"]) + "\",RMBAMOUNT:\"" + Convert.ToString(dataReader["RMBAMOUNT"]) + "\",SUMRMBAMOUNT:\"" + Convert.ToString(dataReader["SUMRMBAMOUNT"]) + "\",USDAMOUNT:\"" + Convert.ToString(dataReader["USDAMOUNT"]) + "\",SUMUSDAMOUNT:\"" + Convert.ToString(dataReader["SUMUSDAMOUNT"]) + "\",OTAMOUNT:\"" + Convert.ToString(dataReader["OTAMOUNT"]) + "\",SUMOTAMOUNT:\"" + Convert.ToString(dataReader["SUMOTAMOUNT"]) + "\",TTLAMOUNT:\"" + Math.Round(decimal.Parse(Convert.ToString(dataReader["TTLAMOUNT"])), 2, MidpointRounding.AwayFromZero) + "\",SUMTTLAMOUNT:\"" + Math.Round(decimal.Parse(Convert.ToString(dataReader["SUMTTLAMOUNT"])), 2, MidpointRounding.AwayFromZero) + "\",INPUTBY:\"" + EscapeJsonText(dataReader["INPUTBY"]) + "\"";
                    jsonlist += "},";
                    k++;
                }
                dataReader.Close();
            }
            // With no rows the text is still "[" and has no comma, so the result is "[]".
            // Otherwise the last object's comma is cut off before the array is closed.
            if (jsonlist.EndsWith(","))
            {
                jsonlist = jsonlist.Substring(0, jsonlist.Length - 1);
            }
            jsonlist += "]";
            return jsonlist;

        }

        /// <summary>
        /// 业务员月业绩统计（欠款明细查询）
        /// </summary>
        public string GetCompareSaleArrearageInfo(string objName, string strOPLB, string strBSTYPE, string strSALES, string strOP, string strCUSTOMER, string strBSSOURCE, string strBSSOURCEDETAIL, string strVESSEL, string strVOYNO, string strEXPDATEBGN, string strEXPDATEEND, string strETDDATEBGN, string strETDDATEEND, string strACCDATEBGN, string strACCDATEEND)
        {
            // The company comes from the session value COMPANYID rather than from a parameter, and
            // all other arguments pass through unchanged. The returned string is whatever
            // GetCompareSaleArrearageInfoList builds.
            string jsonlist = GetCompareSaleArrearageInfoList(Convert.ToString(Session["COMPANYID"]), objName, strOPLB, strBSTYPE, strSALES, strOP, strCUSTOMER, strBSSOURCE, strBSSOURCEDETAIL, strVESSEL, strVOYNO, strEXPDATEBGN, strEXPDATEEND, strETDDATEBGN, strETDDATEEND, strACCDATEBGN, strACCDATEEND);
            return jsonlist;
        }

    }
}
