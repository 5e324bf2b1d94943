/*
 * Builds and runs a SQL Server report query that lists business bills whose total profit
 * difference (TTLDR minus STLTTLDR from v_op_gain_sum) is nonzero. Each row carries its RMB, USD,
 * other-currency and total differences, plus grand totals of each over the filtered set, and the
 * rows are returned as an array string. Request filters arrive as strings. The same filter set is
 * appended clause by clause to the outer WHERE and to four scalar subqueries, and every filter
 * value is bound as a named parameter rather than spliced into the SQL. The public action at the
 * end reads the company ID from session and hands it, with its filters, to
 * GetCompareBsTypeTEUInfoList, returning that string unchanged.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using Newtonsoft.Json;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.HPSF;
using NPOI.POIFS.FileSystem;
using NPOI.SS.UserModel;
using Newtonsoft.Json.Converters;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Newtonsoft.Json.Linq;
using CalbeRo.MvcShipping.Helper;
namespace CalbeRo.MvcShipping.Controllers
{
    public partial class MsRptOpProfitPerCentController : Controller
    {
/// <summary>
/// Returns one object per matching bill, ordered by operation day and then by total amount
/// ascending. Every filter argument is optional: null, "", "undefined" and "null" all mean the
/// filter is not applied.
/// </summary>
private string GetCompareBsTypeArrearageInfoList(string companyID, string objName, string strOPLB, string strBSTYPE, string strSALES, string strOP, string strCUSTOMER, string strBSSOURCE, string strBSSOURCEDETAIL, string strVESSEL, string strVOYNO, string strEXPDATEBGN, string strEXPDATEEND, string strETDDATEBGN, string strETDDATEEND, string strACCDATEBGN, string strACCDATEEND)
        {
            StringBuilder strSql = new StringBuilder();
            
            // Nothing below changes strWhere, so the condition it adds near the end of the query
            // is "and 1=1", which keeps every row.
            string strWhere = "1=1";
            // Nulls become empty strings so each filter test below only has to compare against "",
            // "undefined" and "null". objName is not normalised here and is tested against null
            // separately.
            strOPLB = strOPLB ?? ""; strBSTYPE = strBSTYPE ?? ""; strSALES = strSALES ?? ""; strOP = strOP ?? "";
            strCUSTOMER = strCUSTOMER ?? ""; strBSSOURCE = strBSSOURCE ?? ""; strBSSOURCEDETAIL = strBSSOURCEDETAIL ?? "";
            strVESSEL = strVESSEL ?? ""; strVOYNO = strVOYNO ?? "";
            strEXPDATEBGN = strEXPDATEBGN ?? ""; strEXPDATEEND = strEXPDATEEND ?? "";
            strETDDATEBGN = strETDDATEBGN ?? ""; strETDDATEEND = strETDDATEEND ?? "";
            strACCDATEBGN = strACCDATEBGN ?? ""; strACCDATEEND = strACCDATEEND ?? "";

            
            // CONVERT style 111 gives yyyy/mm/dd and SUBSTRING keeps its first ten characters, so
            // MONTHNAME holds a full day, not a month; the same expression is the first sort key.
            strSql.AppendLine("select SUBSTRING(CONVERT(char(15),A.OPDATE, 111), 1, 10) MONTHNAME,A.MBLNO,  ");
            strSql.AppendLine("A.CUSTOMERNAME, ");
            strSql.AppendLine("A.CNTRTOTAL, ");
            strSql.AppendLine("A.PORTDISCHARGE, ");
            strSql.AppendLine("A.OP, ");
            strSql.AppendLine("A.SALE, ");
            strSql.AppendLine("A.BSSOURCE, ");
            strSql.AppendLine("A.BSTYPE, ");
            strSql.AppendLine("A.LANE,  ");
            //人民币利润
            strSql.AppendLine("(B.RMBDR-B.STLRMBDR) AS RMBAMOUNT, ");
            // This SUM subquery has no link to the outer row, so SUMRMBAMOUNT is the same grand
            // total on every row. It applies the same optional filters but checks only the RMB
            // columns for NULL and has no nonzero-total condition, so it can include bills that
            // the row list leaves out. The left join behaves as an inner join because the WHERE
            // rejects NULL B1 columns.
            strSql.AppendLine("(select SUM(B1.RMBDR-B1.STLRMBDR) from v_op_bill as A1 ");
            strSql.AppendLine("left join v_op_gain_sum as B1 on A1.BSNO=B1.BSNO ");
            strSql.AppendLine("where A1.BSTYPE is not NULL and B1.RMBDR is not NULL and B1.STLRMBDR is not NULL ");
            // Each clause is emitted only when its value is present. Parameter names are shared
            // across all five WHERE blocks, so one bound value serves every occurrence of
            // @EXPDATEBGN.
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                strSql.AppendLine("and A1.OPDATE>=@EXPDATEBGN");
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                strSql.AppendLine("and A1.OPDATE<=@EXPDATEEND");
            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                strSql.AppendLine("and A1.ETD>=@ETDDATEBGN");
            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                strSql.AppendLine("and A1.ETD<=@ETDDATEEND");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                strSql.AppendLine("and A1.ACCDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                strSql.AppendLine("and A1.ACCDATE<=@ACCDATEEND");
            }
            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                strSql.AppendLine("and A1.CUSTOMERNAME=@CUSTOMER");
            }
            if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                strSql.AppendLine("and A1.SALE=@SALES");
            }
            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                strSql.AppendLine("and A1.OP=@OP");
            }
            // objName takes precedence over strBSTYPE: when it is present, the business-type
            // filter uses it and strBSTYPE is ignored. Only null, "undefined" and "null" count as
            // absent for objName, so an empty objName still adds BSTYPE=@OBJNAME and then matches
            // only an empty business type.
            if (objName != "undefined" && objName != null && objName != "null")
            {
                strSql.AppendLine("and A1.BSTYPE=@OBJNAME ");
            }
            else if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                strSql.AppendLine("and A1.BSTYPE=@BSTYPE");
            }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                strSql.AppendLine("and A1.OPLBNAME=@OPLB");
            }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                strSql.AppendLine("and A1.VESSEL=@VESSEL");
            }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                strSql.AppendLine("and A1.VOYNO=@VOYNO");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSql.AppendLine("and A1.BSSOURCE=@BSSOURCE");
            }
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                strSql.AppendLine("and A1.BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }

            // Closes the RMB subquery. Every fragment is written with AppendLine, so the newline
            // keeps concatenated clauses apart even where a fragment has no trailing space.
            strSql.AppendLine(") as SUMRMBAMOUNT, ");


            //美元利润
            strSql.AppendLine("(B.USDDR-B.STLUSDDR) AS USDAMOUNT, ");
            // The USD block repeats the same structure with its own aliases A2/B2, so its column
            // references never bind to the outer A/B or to another subquery.
            strSql.AppendLine("(select SUM(B2.USDDR-B2.STLUSDDR) from v_op_bill as A2 ");
            strSql.AppendLine("left join v_op_gain_sum as B2 on A2.BSNO=B2.BSNO ");
            strSql.AppendLine("where A2.BSTYPE is not NULL and B2.USDDR is not NULL and B2.STLUSDDR is not NULL ");
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                strSql.AppendLine("and A2.OPDATE>=@EXPDATEBGN");
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                strSql.AppendLine("and A2.OPDATE<=@EXPDATEEND");
            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                strSql.AppendLine("and A2.ETD>=@ETDDATEBGN");
            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                strSql.AppendLine("and A2.ETD<=@ETDDATEEND");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                strSql.AppendLine("and A2.ACCDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                strSql.AppendLine("and A2.ACCDATE<=@ACCDATEEND");
            }
            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                strSql.AppendLine("and A2.CUSTOMERNAME=@CUSTOMER");
            }
            if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                strSql.AppendLine("and A2.SALE=@SALES");
            }
            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                strSql.AppendLine("and A2.OP=@OP");
            }
            if (objName != "undefined" && objName != null && objName != "null")
            {
                strSql.AppendLine("and A2.BSTYPE=@OBJNAME ");
            }
            else if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                strSql.AppendLine("and A2.BSTYPE=@BSTYPE");
            }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                strSql.AppendLine("and A2.OPLBNAME=@OPLB");
            }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                strSql.AppendLine("and A2.VESSEL=@VESSEL");
            }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                strSql.AppendLine("and A2.VOYNO=@VOYNO");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSql.AppendLine("and A2.BSSOURCE=@BSSOURCE");
            }
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                strSql.AppendLine("and A2.BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }
            strSql.AppendLine(") as SUMUSDAMOUNT, ");

            //外币利润
            strSql.AppendLine("(B.OTDR-B.STLOTDR) OTAMOUNT, ");
            // The other-currency block uses A4/B4, while the total block below uses A3/B3. Alias
            // numbers do not follow column order, so match blocks by alias and column name when
            // editing.
            strSql.AppendLine("(select SUM(B4.OTDR-B4.STLOTDR) from v_op_bill as A4 ");
            strSql.AppendLine("left join v_op_gain_sum as B4 on A4.BSNO=B4.BSNO ");
            strSql.AppendLine("where A4.BSTYPE is not NULL and B4.OTDR is not NULL and B4.STLOTDR is not NULL ");
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                strSql.AppendLine("and A4.OPDATE>=@EXPDATEBGN");
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                strSql.AppendLine("and A4.OPDATE<=@EXPDATEEND");
            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                strSql.AppendLine("and A4.ETD>=@ETDDATEBGN");
            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                strSql.AppendLine("and A4.ETD<=@ETDDATEEND");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                strSql.AppendLine("and A4.ACCDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                strSql.AppendLine("and A4.ACCDATE<=@ACCDATEEND");
            }
            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                strSql.AppendLine("and A4.CUSTOMERNAME=@CUSTOMER");
            }
            if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                strSql.AppendLine("and A4.SALE=@SALES");
            }
            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                strSql.AppendLine("and A4.OP=@OP");
            }
            if (objName != "undefined" && objName != null && objName != "null")
            {
                strSql.AppendLine("and A4.BSTYPE=@OBJNAME ");
            }
            else if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                strSql.AppendLine("and A4.BSTYPE=@BSTYPE");
            }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                strSql.AppendLine("and A4.OPLBNAME=@OPLB");
            }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                strSql.AppendLine("and A4.VESSEL=@VESSEL");
            }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                strSql.AppendLine("and A4.VOYNO=@VOYNO");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSql.AppendLine("and A4.BSSOURCE=@BSSOURCE");
            }
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                strSql.AppendLine("and A4.BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }
            strSql.AppendLine(") as SUMOTAMOUNT, ");

            strSql.AppendLine("(B.TTLDR-B.STLTTLDR) TTLAMOUNT,  ");
            // Like the other subqueries, this one omits the nonzero condition. Bills with a zero
            // TTL difference add nothing to this sum, though, so with identical filters
            // SUMTTLAMOUNT equals the sum of TTLAMOUNT over the listed rows. For example, listed
            // rows of 100 and -40 plus an unlisted zero bill give 60.
            strSql.AppendLine("(select SUM(B3.TTLDR-B3.STLTTLDR) from v_op_bill as A3 ");
            strSql.AppendLine("left join v_op_gain_sum as B3 on A3.BSNO=B3.BSNO ");
            strSql.AppendLine("where A3.BSTYPE is not NULL and B3.TTLDR is not NULL and B3.STLTTLDR is not NULL ");
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                strSql.AppendLine("and A3.OPDATE>=@EXPDATEBGN");
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                strSql.AppendLine("and A3.OPDATE<=@EXPDATEEND");
            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                strSql.AppendLine("and A3.ETD>=@ETDDATEBGN");
            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                strSql.AppendLine("and A3.ETD<=@ETDDATEEND");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                strSql.AppendLine("and A3.ACCDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                strSql.AppendLine("and A3.ACCDATE<=@ACCDATEEND");
            }
            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                strSql.AppendLine("and A3.CUSTOMERNAME=@CUSTOMER");
            }
            if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                strSql.AppendLine("and A3.SALE=@SALES");
            }
            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                strSql.AppendLine("and A3.OP=@OP");
            }
            if (objName != "undefined" && objName != null && objName != "null")
            {
                strSql.AppendLine("and A3.BSTYPE=@OBJNAME ");
            }
            else if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                strSql.AppendLine("and A3.BSTYPE=@BSTYPE");
            }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                strSql.AppendLine("and A3.OPLBNAME=@OPLB");
            }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                strSql.AppendLine("and A3.VESSEL=@VESSEL");
            }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                strSql.AppendLine("and A3.VOYNO=@VOYNO");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSql.AppendLine("and A3.BSSOURCE=@BSSOURCE");
            }
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                strSql.AppendLine("and A3.BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }
            strSql.AppendLine(") as SUMTTLAMOUNT, ");

            strSql.AppendLine("A.INPUTBY ");
            strSql.AppendLine("from v_op_bill as A ");
            // Each bill in v_op_bill is paired with its gain summary by BSNO. If one bill has
            // several summary rows, it is listed once per summary row.
            strSql.AppendLine("left join v_op_gain_sum as B on A.BSNO=B.BSNO ");

            // Outer rows need a business type, non-NULL total columns and a nonzero difference. A
            // bill whose TTLDR equals STLTTLDR is dropped, and so is a bill with no summary row,
            // because its NULL B columns fail the test.
            strSql.AppendLine("where A.BSTYPE is not NULL ");
            strSql.AppendLine("and B.TTLDR is not NULL and B.STLTTLDR is not NULL  and B.TTLDR-B.STLTTLDR<>0 ");


            // This outer filter block mirrors the four subqueries. Adding or changing a filter
            // means editing all five blocks the same way, or the grand totals will cover a
            // different set of bills from the listed rows.
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                strSql.AppendLine("and A.OPDATE>=@EXPDATEBGN");
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                strSql.AppendLine("and A.OPDATE<=@EXPDATEEND");
            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                strSql.AppendLine("and A.ETD>=@ETDDATEBGN");
            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                strSql.AppendLine("and A.ETD<=@ETDDATEEND");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                strSql.AppendLine("and A.ACCDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                strSql.AppendLine("and A.ACCDATE<=@ACCDATEEND");
            }
            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                strSql.AppendLine("and A.CUSTOMERNAME=@CUSTOMER");
            }
            if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                strSql.AppendLine("and A.SALE=@SALES");
            }
            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                strSql.AppendLine("and A.OP=@OP");
            }
            if (objName != "undefined" && objName != null && objName != "null")
            {
                strSql.AppendLine("and A.BSTYPE=@OBJNAME ");
            }
            else if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                strSql.AppendLine("and A.BSTYPE=@BSTYPE");
            }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                strSql.AppendLine("and A.OPLBNAME=@OPLB");
            }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                strSql.AppendLine("and A.VESSEL=@VESSEL");
            }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                strSql.AppendLine("and A.VOYNO=@VOYNO");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSql.AppendLine("and A.BSSOURCE=@BSSOURCE");
            }
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                strSql.AppendLine("and A.BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }

            // Always taken while strWhere stays "1=1".
            if (!string.IsNullOrEmpty(strWhere))
            {
                strSql.AppendLine("and " + strWhere);  //以后添加必在strWhere 字符未尾加空格
            }

            // TTLAMOUNT here is the select-list alias, sorted ascending, so within one day the
            // most negative differences come first.
            strSql.AppendLine("order by  SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 1, 10),TTLAMOUNT ");
            // With no name given, CreateDatabase uses the default database configured for
            // Enterprise Library data access.
            Database database = DatabaseFactory.CreateDatabase();

            // All sixteen parameters are added whether or not their clause was emitted, and the
            // SQL text references only the ones its clauses use. Every value is bound as
            // DbType.String, so date comparisons depend on SQL Server converting the string to the
            // column's type.
            DbCommand cmd = database.GetSqlStringCommand(strSql.ToString());
            database.AddInParameter(cmd, "@EXPDATEBGN", DbType.String, strEXPDATEBGN ?? "");
            // End dates get " 23:59:59" appended so that a date-only value covers the whole day.
            // For example, "yyyy-mm-dd" becomes "yyyy-mm-dd 23:59:59", so an OPDATE later that
            // same day still passes the <= test.
            database.AddInParameter(cmd, "@EXPDATEEND", DbType.String, strEXPDATEEND + " 23:59:59");
            database.AddInParameter(cmd, "@ETDDATEBGN", DbType.String, strETDDATEBGN ?? "");
            database.AddInParameter(cmd, "@ETDDATEEND", DbType.String, strETDDATEEND + " 23:59:59");
            database.AddInParameter(cmd, "@ACCDATEBGN", DbType.String, strACCDATEBGN ?? "");
            database.AddInParameter(cmd, "@ACCDATEEND", DbType.String, strACCDATEEND + " 23:59:59");
            database.AddInParameter(cmd, "@CUSTOMER", DbType.String, strCUSTOMER ?? "");
            database.AddInParameter(cmd, "@SALES", DbType.String, strSALES ?? "");
            database.AddInParameter(cmd, "@OP", DbType.String, strOP ?? "");
            // objName can still be null at this point, since it was never normalised, so ?? ""
            // supplies a non-null value.
            database.AddInParameter(cmd, "@OBJNAME", DbType.String, objName ?? "");
            database.AddInParameter(cmd, "@BSTYPE", DbType.String, strBSTYPE ?? "");
            database.AddInParameter(cmd, "@OPLB", DbType.String, strOPLB ?? "");
            database.AddInParameter(cmd, "@VESSEL", DbType.String, strVESSEL ?? "");
            database.AddInParameter(cmd, "@VOYNO", DbType.String, strVOYNO ?? "");
            database.AddInParameter(cmd, "@BSSOURCE", DbType.String, strBSSOURCE ?? "");
            database.AddInParameter(cmd, "@BSSOURCEDETAIL", DbType.String, strBSSOURCEDETAIL ?? "");

            // The output is built by string concatenation. Keys are bare identifiers and every
            // value, numbers included, is written as a quoted string, so the result is JavaScript
            // object-literal text rather than strict JSON.
            string strJson = string.Empty;
            strJson = "[";
            // The using block disposes the reader even if a row conversion throws.
            using (IDataReader dr = database.ExecuteReader(cmd))
            {
                int i = 1;
          
                while (dr.Read())
                {
                    strJson += "{";
                    // MONTHNAME and the amount columns are written with Convert.ToString only,
                    // while text columns go through EscapeJsonText. A DBNull amount becomes an
                    // empty string between the quotes.
                    strJson += "MONTHNAME:\"" + Convert.ToString(dr["MONTHNAME"]) + "\",";
                    strJson += "MBLNO:\"" + EscapeJsonText(dr["MBLNO"]) + "\",";
                    strJson += "CUSTOMERNAME:\"" + EscapeJsonText(dr["CUSTOMERNAME"]) + "\",";
                    strJson += "CNTRTOTAL:\"" + EscapeJsonText(dr["CNTRTOTAL"]) + "\",";
                    strJson += "PORTDISCHARGE:\"" + EscapeJsonText(dr["PORTDISCHARGE"]) + "\",";
                    strJson += "OP:\"" + EscapeJsonText(dr["OP"]) + "\",";
                    strJson += "SALE:\"" + EscapeJsonText(dr["SALE"]) + "\",";
                    strJson += "BSSOURCE:\"" + EscapeJsonText(dr["BSSOURCE"]) + "\",";
                    strJson += "BSTYPE:\"" + EscapeJsonText(dr["BSTYPE"]) + "\",";
                    strJson += "LANE:\"" + EscapeJsonText(dr["LANE"]) + "\",";

                    //人民币利润
                    strJson += "RMBAMOUNT:\"" + Convert.ToString(dr["RMBAMOUNT"]) + "\",";
                    strJson += "SUMRMBAMOUNT:\"" + Convert.ToString(dr["SUMRMBAMOUNT"]) + "\",";

                    //美元利润
                    strJson += "USDAMOUNT:\"" + Convert.ToString(dr["USDAMOUNT"]) + "\",";
                    strJson += "SUMUSDAMOUNT:\"" + Convert.ToString(dr["SUMUSDAMOUNT"]) + "\",";

                    //外币利润
                    strJson += "OTAMOUNT:\"" + Convert.ToString(dr["OTAMOUNT"]) + "\",";
                    strJson += "SUMOTAMOUNT:\"" + Convert.ToString(dr["SUMOTAMOUNT"]) + "\",";


                    //总利润
                    strJson += "TTLAMOUNT:\"" + Math.Round(decimal.Parse(Convert.ToString(dr["TTLAMOUNT"])),2,MidpointRounding.AwayFromZero) + "\",";
                    // Both total columns are rounded to two places with
                    // MidpointRounding.AwayFromZero, so 12.345 becomes 12.35 and -12.345 becomes
                    // -12.35. decimal.Parse always gets a number here: the outer WHERE keeps
                    // TTLAMOUNT non-NULL, and SUMTTLAMOUNT's subquery always includes at least the
                    // current row.
                    strJson += "SUMTTLAMOUNT:\"" + Math.Round(decimal.Parse(Convert.ToString(dr["SUMTTLAMOUNT"])), 2, MidpointRounding.AwayFromZero) + "\",";

                    // INPUTBY is the last key, so it has no trailing comma. The "}," that follows
                    // leaves exactly one extra comma after the final object.
                    strJson += "INPUTBY:\"" + EscapeJsonText(dr["INPUTBY"]) + "\"";

                    strJson += "},";

                    i = i + 1;
                }
                dr.Close();
            }

            // TrimEnd removes that final comma. With no rows the string is still "[", so the
            // result becomes "[]".
            strJson = strJson.TrimEnd(',');
            strJson += "]";

            return strJson;
        }

        /// <summary>
        /// Public action that takes the same filters as the private builder but gets the company ID
        /// from session instead of from its arguments.
        /// </summary>
        public string GetCompareBsTypeTEUInfo(string objName, string strOPLB, string strBSTYPE, string strSALES, string strOP, string strCUSTOMER, string strBSSOURCE, string strBSSOURCEDETAIL, string strVESSEL, string strVOYNO, string strEXPDATEBGN, string strEXPDATEEND, string strETDDATEBGN, string strETDDATEEND, string strACCDATEBGN, string strACCDATEEND)
        {
            // Convert.ToString turns a missing COMPANYID session entry into an empty string rather
            // than null. The combined result is returned unchanged.
            string strCombin = GetCompareBsTypeTEUInfoList(Convert.ToString(Session["COMPANYID"]), objName, strOPLB, strBSTYPE, strSALES, strOP, strCUSTOMER, strBSSOURCE, strBSSOURCEDETAIL, strVESSEL, strVOYNO, strEXPDATEBGN, strEXPDATEEND, strETDDATEBGN, strETDDATEEND, strACCDATEBGN, strACCDATEEND); 
            return strCombin;
        }
    }
}
