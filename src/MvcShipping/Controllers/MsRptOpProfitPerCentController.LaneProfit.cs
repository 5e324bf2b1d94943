/*
 * Lists shipping bills with their profit in RMB, USD, other currencies and in total, as text for a
 * browser client, by building one SQL Server query, running it and writing each row as an object
 * in an array. The optional search fields decide which "and" lines join the query's where clauses.
 * The same fields then decide which parameters are added, so the SQL text and the parameter list
 * must be built under the same conditions. Text cells pass through EscapeJsonText, and the two
 * total columns are parsed and rounded. GetCompareLaneArrearageInfo reads the company ID from
 * session state and passes it, with its arguments unchanged, to GetCompareLaneArrearageInfoList.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using System.Data.SqlClient;
using NPOI.HSSF.Util;
using NPOI.SS.Util;
using CalbeRo.MvcShipping.Helper;
using System.Data.OleDb;
using Newtonsoft.Json;
namespace CalbeRo.MvcShipping.Controllers
{
    /// <summary>
    /// 操作部 - OP毛利率
    /// </summary>
    public partial class MsRptOpProfitPerCentController : Controller
    {
        #region 外贸月度比较表
        /// <summary>
        /// 外贸月度比较表_AJAX_查询列表信息
        /// </summary>
        /// <returns></returns>
        private string GetCompareLaneGainInfoList(string companyID, string objName, string strOPLB, string strBSTYPE, string strSALES, string strOP, string strCUSTOMER, string strBSSOURCE, string strBSSOURCEDETAIL, string strVESSEL, string strVOYNO, string strEXPDATEBGN, string strEXPDATEEND, string strETDDATEBGN, string strETDDATEEND, string strACCDATEBGN, string strACCDATEEND)
        {
            // The query text is built in one pass, in SQL order: the select list with its four SUM
            // subqueries, then the from clause, the outer where clause and the order by clause.
            // Every later AppendLine depends on what came before, so blocks cannot be moved around
            // freely.
            StringBuilder sbSqlQuery = new StringBuilder();

            // The user's data range (own, department or company bills), as SumListData reads it; it names
            // the bill B, so each of the five blocks below takes its bills from the bills in the range.
            string sbwhere = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), companyID);
            // Turning null into "" lets each later check treat a missing field like an empty one,
            // so a null never reaches a parameter. objName is not handled here, which is why its
            // checks test for null directly.
            strOPLB = strOPLB ?? ""; strBSTYPE = strBSTYPE ?? ""; strSALES = strSALES ?? ""; strOP = strOP ?? ""; strCUSTOMER = strCUSTOMER ?? "";
            strBSSOURCE = strBSSOURCE ?? ""; strBSSOURCEDETAIL = strBSSOURCEDETAIL ?? ""; strVESSEL = strVESSEL ?? ""; strVOYNO = strVOYNO ?? "";
            strEXPDATEBGN = strEXPDATEBGN ?? ""; strEXPDATEEND = strEXPDATEEND ?? ""; strETDDATEBGN = strETDDATEBGN ?? ""; strETDDATEEND = strETDDATEEND ?? "";
            strACCDATEBGN = strACCDATEBGN ?? ""; strACCDATEEND = strACCDATEEND ?? "";

            // MONTHNAME holds the full day, e.g. 2020/01/31, not just the month, so rows are
            // grouped by operation date.
            sbSqlQuery.AppendLine(@"select SUBSTRING(CONVERT(char(15),A.OPDATE, 111), 1, 10) MONTHNAME,A.MBLNO,  ");
            // Customer, container total, discharge port, operator, sales, source, type and lane
            // are copied from the bill row as they are, and each becomes one quoted string field
            // in the output.
            sbSqlQuery.AppendLine(@"A.CUSTOMERNAME, ");
            sbSqlQuery.AppendLine(@"A.CNTRTOTAL, ");
            sbSqlQuery.AppendLine(@"A.PORTDISCHARGE, ");
            sbSqlQuery.AppendLine(@"A.OP, ");
            sbSqlQuery.AppendLine(@"A.SALE, ");
            sbSqlQuery.AppendLine(@"A.BSSOURCE, ");
            sbSqlQuery.AppendLine(@"A.BSTYPE, ");
            sbSqlQuery.AppendLine(@"A.LANE,  ");
            // The per-row RMB figure is debit minus credit from the gain sum. The outer where
            // clause checks only the TTL columns, so this can be NULL for a listed row, and it is
            // then written as "".
            sbSqlQuery.AppendLine(@"(B.RMBDR-B.RMBCR) AS RMBAMOUNT, ");
            // Each SUM subquery repeats every filter of the outer query so the per-row total
            // covers the same set of shipments as the list. A filter added to the outer where
            // clause must also go into all four subqueries (A1, A2, A4, A3), or the totals will
            // drift from the rows shown.
            sbSqlQuery.AppendLine(@"(select SUM(B1.RMBDR-B1.RMBCR) from v_op_bill as A1  ");
            // No subquery refers to the outer alias A, so each one works out a single grand total
            // over all matching bills, and every row carries the same value. For example, three
            // rows with RMBAMOUNT 100, 50 and -20 each show SUMRMBAMOUNT 130.
            sbSqlQuery.AppendLine(@"left join v_op_gain_sum as B1 on A1.BSNO=B1.BSNO  ");
            // The NULL checks on the currency columns keep shipments without a value in that
            // currency out of the sum, since DR minus CR is NULL when either side is NULL.
            sbSqlQuery.AppendLine(@"where A1.LANE is not NULL and B1.RMBDR is not NULL and B1.RMBCR is not NULL ");
            // A filter is skipped when its value is "", "undefined" or "null", the last two being
            // text a browser client can send for a missing field. A real null would pass these
            // checks and produce "@X" bound to an empty string.
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                // The EXPDATE pair filters on the OPDATE column, not on any column named EXPDATE.
                // The column is compared with a string parameter, so SQL Server must convert the
                // text to a date, and the text has to be in a format it can read.
                sbSqlQuery.AppendLine("and A1.OPDATE>=@EXPDATEBGN");
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                sbSqlQuery.AppendLine("and A1.OPDATE<=@EXPDATEEND");
            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                sbSqlQuery.AppendLine("and A1.ETD>=@ETDDATEBGN");
            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                sbSqlQuery.AppendLine("and A1.ETD<=@ETDDATEEND");
            }

            // Each bound is added on its own, so a begin date with no end date gives an open-ended
            // range.
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                sbSqlQuery.AppendLine("and A1.ACCDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                sbSqlQuery.AppendLine("and A1.ACCDATE<=@ACCDATEEND");
            }
            // Customer, sales, operator, type, operation category, vessel and voyage are
            // exact-match filters. There is no wildcard or partial match, so any difference in
            // case handling or trailing spaces depends on the database collation.
            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                sbSqlQuery.AppendLine("and A1.CUSTOMERNAME=@CUSTOMER");
            }
            if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                sbSqlQuery.AppendLine("and A1.SALE=@SALES");
            }
            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                sbSqlQuery.AppendLine("and A1.OP=@OP");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                sbSqlQuery.AppendLine("and A1.BSTYPE=@BSTYPE");
            }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                sbSqlQuery.AppendLine("and A1.OPLBNAME=@OPLB");
            }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                sbSqlQuery.AppendLine("and A1.VESSEL=@VESSEL");
            }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                sbSqlQuery.AppendLine("and A1.VOYNO=@VOYNO");
            }
            // The lane filter is the only one with no check for an empty string: an empty objName
            // still adds "LANE=@LANE" and matches only rows whose LANE is an empty string. A null
            // objName skips the filter.
            if (objName != "undefined" && objName != null && objName != "null")
            {
                // In the subquery this lane filter narrows the grand total to one lane. When it is
                // applied, every row and every total belong to that single lane.
                sbSqlQuery.AppendLine("and A1.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                sbSqlQuery.AppendLine("and A1.BSSOURCE=@BSSOURCE");
            }
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                sbSqlQuery.AppendLine("and A1.BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }
            // Inside the IN subquery the alias B names v_op_bill again and hides the outer B,
            // which is v_op_gain_sum. The range text therefore resolves its columns against the
            // bill view. An empty range text adds no limit at all, so every bill that passes the
            // other filters is counted.
            if (!string.IsNullOrEmpty(sbwhere))
            { sbSqlQuery.AppendLine("and A1.BSNO in (select B.BSNO from v_op_bill as B where " + sbwhere + ")"); }
            // The closing parenthesis ends the RMB subquery and names its result. The trailing
            // comma is needed because the USD columns follow in the same select list.
            sbSqlQuery.AppendLine(") as SUMRMBAMOUNT, ");

            // Same shape as the RMB pair, using the USD debit and credit columns. This row value
            // can also be NULL, because the outer where clause does not check USD.
            sbSqlQuery.AppendLine(@"(B.USDDR-B.USDCR) AS USDAMOUNT, ");
            sbSqlQuery.AppendLine(@"(select SUM(B2.USDDR-B2.USDCR) from v_op_bill as A2  ");
            sbSqlQuery.AppendLine(@"left join v_op_gain_sum as B2 on A2.BSNO=B2.BSNO  ");
            // The not-NULL checks here test only the USD columns, so a bill with USD figures but
            // no RMB figures is counted in this total and left out of the RMB total.
            sbSqlQuery.AppendLine(@"where A2.LANE is not NULL and B2.USDDR is not NULL and B2.USDCR is not NULL ");
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                sbSqlQuery.AppendLine("and A2.OPDATE>=@EXPDATEBGN");
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                sbSqlQuery.AppendLine("and A2.OPDATE<=@EXPDATEEND");
            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                sbSqlQuery.AppendLine("and A2.ETD>=@ETDDATEBGN");
            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                sbSqlQuery.AppendLine("and A2.ETD<=@ETDDATEEND");
            }

            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                sbSqlQuery.AppendLine("and A2.ACCDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                sbSqlQuery.AppendLine("and A2.ACCDATE<=@ACCDATEEND");
            }
            // The filter list is copied in the same order as the RMB block. Keeping the blocks in
            // step makes it easier to check that every subquery applies the same filters.
            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                sbSqlQuery.AppendLine("and A2.CUSTOMERNAME=@CUSTOMER");
            }
            if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                sbSqlQuery.AppendLine("and A2.SALE=@SALES");
            }
            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                sbSqlQuery.AppendLine("and A2.OP=@OP");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                sbSqlQuery.AppendLine("and A2.BSTYPE=@BSTYPE");
            }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                sbSqlQuery.AppendLine("and A2.OPLBNAME=@OPLB");
            }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                sbSqlQuery.AppendLine("and A2.VESSEL=@VESSEL");
            }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                sbSqlQuery.AppendLine("and A2.VOYNO=@VOYNO");
            }
            if (objName != "undefined" && objName != null && objName != "null")
            {
                sbSqlQuery.AppendLine("and A2.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                sbSqlQuery.AppendLine("and A2.BSSOURCE=@BSSOURCE");
            }
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                sbSqlQuery.AppendLine("and A2.BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }
            if (!string.IsNullOrEmpty(sbwhere))
            { sbSqlQuery.AppendLine("and A2.BSNO in (select B.BSNO from v_op_bill as B where " + sbwhere + ")"); }
            sbSqlQuery.AppendLine(") as SUMUSDAMOUNT, ");

            // The other-currency pair, aliased A4/B4, sits third in the select list, before the
            // A3/B3 total block.
            sbSqlQuery.AppendLine(@"(B.OTDR-B.OTCR) AS OTAMOUNT, ");
            sbSqlQuery.AppendLine(@"(select SUM(B4.OTDR-B4.OTCR) from v_op_bill as A4  ");
            sbSqlQuery.AppendLine(@"left join v_op_gain_sum as B4 on A4.BSNO=B4.BSNO  ");
            // Like the other subqueries, this one adds up only bills that have both OT sides
            // filled in. Its total can therefore cover fewer bills than the list shows.
            sbSqlQuery.AppendLine(@"where A4.LANE is not NULL and B4.OTDR is not NULL and B4.OTCR is not NULL ");
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                sbSqlQuery.AppendLine("and A4.OPDATE>=@EXPDATEBGN");
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                sbSqlQuery.AppendLine("and A4.OPDATE<=@EXPDATEEND");
            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                sbSqlQuery.AppendLine("and A4.ETD>=@ETDDATEBGN");
            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                sbSqlQuery.AppendLine("and A4.ETD<=@ETDDATEEND");
            }

            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                sbSqlQuery.AppendLine("and A4.ACCDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                sbSqlQuery.AppendLine("and A4.ACCDATE<=@ACCDATEEND");
            }
            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                sbSqlQuery.AppendLine("and A4.CUSTOMERNAME=@CUSTOMER");
            }
            if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                sbSqlQuery.AppendLine("and A4.SALE=@SALES");
            }
            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                sbSqlQuery.AppendLine("and A4.OP=@OP");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                sbSqlQuery.AppendLine("and A4.BSTYPE=@BSTYPE");
            }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                sbSqlQuery.AppendLine("and A4.OPLBNAME=@OPLB");
            }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                sbSqlQuery.AppendLine("and A4.VESSEL=@VESSEL");
            }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                sbSqlQuery.AppendLine("and A4.VOYNO=@VOYNO");
            }
            // The lane filter uses the same null, "undefined" and "null" test as in the other
            // three subqueries and the outer query, which keeps the SQL text and the @LANE
            // parameter consistent.
            if (objName != "undefined" && objName != null && objName != "null")
            {
                sbSqlQuery.AppendLine("and A4.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                sbSqlQuery.AppendLine("and A4.BSSOURCE=@BSSOURCE");
            }
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                sbSqlQuery.AppendLine("and A4.BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }
            if (!string.IsNullOrEmpty(sbwhere))
            { sbSqlQuery.AppendLine("and A4.BSNO in (select B.BSNO from v_op_bill as B where " + sbwhere + ")"); }
            sbSqlQuery.AppendLine(") as SUMOTAMOUNT, ");
            // TTLAMOUNT is also the second sort key in the order by clause, which refers to this
            // alias by name, so renaming it means changing both places.
            sbSqlQuery.AppendLine(@"(B.TTLDR-B.TTLCR) AS TTLAMOUNT,  ");
            sbSqlQuery.AppendLine(@"(select SUM(B3.TTLDR-B3.TTLCR) from v_op_bill as A3  ");
            sbSqlQuery.AppendLine(@"left join v_op_gain_sum as B3 on A3.BSNO=B3.BSNO  ");
            // This is the only subquery whose not-NULL checks match the outer where clause.
            // Because of that, its total covers at least every listed row that meets its filters.
            sbSqlQuery.AppendLine(@"where A3.LANE is not NULL and B3.TTLDR is not NULL and B3.TTLCR is not NULL ");
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                sbSqlQuery.AppendLine("and A3.OPDATE>=@EXPDATEBGN");
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                sbSqlQuery.AppendLine("and A3.OPDATE<=@EXPDATEEND");
            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                sbSqlQuery.AppendLine("and A3.ETD>=@ETDDATEBGN");
            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                sbSqlQuery.AppendLine("and A3.ETD<=@ETDDATEEND");
            }

            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                sbSqlQuery.AppendLine("and A3.ACCDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                sbSqlQuery.AppendLine("and A3.ACCDATE<=@ACCDATEEND");
            }
            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                sbSqlQuery.AppendLine("and A3.CUSTOMERNAME=@CUSTOMER");
            }
            if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                sbSqlQuery.AppendLine("and A3.SALE=@SALES");
            }
            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                sbSqlQuery.AppendLine("and A3.OP=@OP");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                sbSqlQuery.AppendLine("and A3.BSTYPE=@BSTYPE");
            }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                sbSqlQuery.AppendLine("and A3.OPLBNAME=@OPLB");
            }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                sbSqlQuery.AppendLine("and A3.VESSEL=@VESSEL");
            }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                sbSqlQuery.AppendLine("and A3.VOYNO=@VOYNO");
            }
            if (objName != "undefined" && objName != null && objName != "null")
            {
                sbSqlQuery.AppendLine("and A3.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                sbSqlQuery.AppendLine("and A3.BSSOURCE=@BSSOURCE");
            }
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                sbSqlQuery.AppendLine("and A3.BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }
            if (!string.IsNullOrEmpty(sbwhere))
            { sbSqlQuery.AppendLine("and A3.BSNO in (select B.BSNO from v_op_bill as B where " + sbwhere + ")"); }
            // The last subquery still ends with a comma because INPUTBY closes the select list,
            // and that line has no comma of its own.
            sbSqlQuery.AppendLine(") as SUMTTLAMOUNT, ");
            sbSqlQuery.AppendLine(@"A.INPUTBY ");
            sbSqlQuery.AppendLine(@"from v_op_bill as A ");
            // The join is written as left join, but the not-NULL checks on B columns in the where
            // clause throw out rows with no v_op_gain_sum match, so it acts as an inner join.
            sbSqlQuery.AppendLine(@"left join v_op_gain_sum as B on A.BSNO=B.BSNO ");
            // Bills with no lane are left out here and in all four subqueries, so the row list and
            // the totals both cover only bills with a lane.
            sbSqlQuery.AppendLine(@"where A.LANE is not NULL ");
            // Only the total debit and credit must be present. A bill with totals but no RMB, USD
            // or OT figures still appears, and those cells come out empty.
            sbSqlQuery.AppendLine(@"and B.TTLDR is not NULL and B.TTLCR is not NULL  ");
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                sbSqlQuery.AppendLine("and A.OPDATE>=@EXPDATEBGN");
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                sbSqlQuery.AppendLine("and A.OPDATE<=@EXPDATEEND");
            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                sbSqlQuery.AppendLine("and A.ETD>=@ETDDATEBGN");
            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                sbSqlQuery.AppendLine("and A.ETD<=@ETDDATEEND");
            }

            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                sbSqlQuery.AppendLine("and A.ACCDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                sbSqlQuery.AppendLine("and A.ACCDATE<=@ACCDATEEND");
            }
            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                sbSqlQuery.AppendLine("and A.CUSTOMERNAME=@CUSTOMER");
            }
            if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                sbSqlQuery.AppendLine("and A.SALE=@SALES");
            }
            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                sbSqlQuery.AppendLine("and A.OP=@OP");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                sbSqlQuery.AppendLine("and A.BSTYPE=@BSTYPE");
            }
            // The operation category filter compares against the OPLBNAME column, so the client
            // must send the category name as stored, not a code.
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                sbSqlQuery.AppendLine("and A.OPLBNAME=@OPLB");
            }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                sbSqlQuery.AppendLine("and A.VESSEL=@VESSEL");
            }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                sbSqlQuery.AppendLine("and A.VOYNO=@VOYNO");
            }
            if (objName != "undefined" && objName != null && objName != "null")
            {
                sbSqlQuery.AppendLine("and A.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                sbSqlQuery.AppendLine("and A.BSSOURCE=@BSSOURCE");
            }
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                sbSqlQuery.AppendLine("and A.BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }

            //获取数据的权限..
            if (!string.IsNullOrEmpty(sbwhere))
            { sbSqlQuery.AppendLine("and A.BSNO in (select B.BSNO from v_op_bill as B where " + sbwhere + ")"); }

            // Rows are sorted first by the day text yyyy/mm/dd (style 111, cut to 10 characters)
            // and then by total profit, lowest first, within each day.
            sbSqlQuery.AppendLine(@"order by  SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 1, 10),TTLAMOUNT ");

            // Called with no name, Enterprise Library uses the default database from
            // configuration. Each call makes a new Database object, and the connection is opened
            // and closed by ExecuteReader and the reader.
            Database db = DatabaseFactory.CreateDatabase();
            // The SQL text is fixed before any parameter is added. Parameters are matched by name,
            // not by position, so the order of the AddInParameter calls below does not matter.
            DbCommand cmd = db.GetSqlStringCommand(sbSqlQuery.ToString());
            // Each parameter is added under the same condition that put its placeholder into the
            // SQL text. One named parameter serves both the outer query and all four subqueries.
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                // Date bounds are passed as DbType.String rather than DateTime, so SQL Server
                // converts them when it compares them with the date columns.
                db.AddInParameter(cmd, "@EXPDATEBGN", DbType.String, strEXPDATEBGN ?? string.Empty);
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                // The end date gets " 23:59:59" appended so the whole last day is included; e.g.
                // "2020-01-31" matches up to 2020-01-31 23:59:59 instead of stopping at midnight.
                // The begin dates are passed unchanged, so they start at midnight.
                db.AddInParameter(cmd, "@EXPDATEEND", DbType.String, strEXPDATEEND + " 23:59:59");
            }
            // ETD bounds follow the same rule as the operation-date bounds: the begin date is
            // passed as sent.
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                db.AddInParameter(cmd, "@ETDDATEBGN", DbType.String, strETDDATEBGN ?? string.Empty);
            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                db.AddInParameter(cmd, "@ETDDATEEND", DbType.String, strETDDATEEND + " 23:59:59");
            }
            // Accounting-date bounds are handled the same way. An end date sent with its own time
            // part would get a second time appended and would then fail to convert.
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                db.AddInParameter(cmd, "@ACCDATEBGN", DbType.String, strACCDATEBGN ?? string.Empty);
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                db.AddInParameter(cmd, "@ACCDATEEND", DbType.String, strACCDATEEND + " 23:59:59");
            }
            // Each text filter is bound once and reused by name in all five places it appears in
            // the SQL.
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
            // This condition must match the ones that append "@LANE" to the SQL text, or the
            // command will name a parameter that was never added.
            if (objName != "undefined" && objName != null && objName != "null")
            {
                // objName is bound as it is, including an empty string, which then makes the query
                // match only rows whose LANE is empty.
                db.AddInParameter(cmd, "@LANE", DbType.String, objName);
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                db.AddInParameter(cmd, "@BSSOURCE", DbType.String, strBSSOURCE ?? string.Empty);
            }
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                db.AddInParameter(cmd, "@BSSOURCEDETAIL", DbType.String, strBSSOURCEDETAIL ?? string.Empty);
            }

            // The JSON is written by hand with keys not quoted, so the client must read it as a
            // JavaScript object literal. Strict JSON parsers will reject it.
            StringBuilder sbJson = new StringBuilder();
            // A trailing comma is added after each object and then trimmed. With no rows the
            // length stays 1, nothing is cut, and the result is "[]".
            sbJson.Append("[");
            // The using block disposes of the reader, and so releases the connection, even if
            // building a row throws partway through, for example when a total fails to parse.
            using (IDataReader reader = db.ExecuteReader(cmd))
            {
                // Each row read adds one object. Rows come in the query's sort order, by day and
                // then by total profit, and that order is kept in the array.
                while (reader.Read())
                {
                    sbJson.Append("{");
                    // Every value is written inside double quotes, even the numeric ones, so the
                    // client gets strings and has to convert amounts itself.
                    sbJson.Append("MONTHNAME:\"").Append(EscapeJsonText(reader["MONTHNAME"]));
                    sbJson.Append("\",MBLNO:\"").Append(EscapeJsonText(reader["MBLNO"]));
                    sbJson.Append("\",CUSTOMERNAME:\"").Append(EscapeJsonText(reader["CUSTOMERNAME"]));
                    sbJson.Append("\",CNTRTOTAL:\"").Append(EscapeJsonText(reader["CNTRTOTAL"]));
                    sbJson.Append("\",PORTDISCHARGE:\"").Append(EscapeJsonText(reader["PORTDISCHARGE"]));
                    sbJson.Append("\",OP:\"").Append(EscapeJsonText(reader["OP"]));
                    sbJson.Append("\",SALE:\"").Append(EscapeJsonText(reader["SALE"]));
                    sbJson.Append("\",BSSOURCE:\"").Append(EscapeJsonText(reader["BSSOURCE"]));
                    sbJson.Append("\",BSTYPE:\"").Append(EscapeJsonText(reader["BSTYPE"]));
                    sbJson.Append("\",LANE:\"").Append(EscapeJsonText(reader["LANE"]));
                    // The RMB, USD and OT row values and their totals go through EscapeJsonText
                    // without rounding. They keep the database's full scale, and NULL values
                    // become "".
                    sbJson.Append("\",RMBAMOUNT:\"").Append(EscapeJsonText(reader["RMBAMOUNT"]));
                    sbJson.Append("\",SUMRMBAMOUNT:\"").Append(EscapeJsonText(reader["SUMRMBAMOUNT"]));
                    sbJson.Append("\",USDAMOUNT:\"").Append(EscapeJsonText(reader["USDAMOUNT"]));
                    sbJson.Append("\",SUMUSDAMOUNT:\"").Append(EscapeJsonText(reader["SUMUSDAMOUNT"]));
                    sbJson.Append("\",OTAMOUNT:\"").Append(EscapeJsonText(reader["OTAMOUNT"]));
                    sbJson.Append("\",SUMOTAMOUNT:\"").Append(EscapeJsonText(reader["SUMOTAMOUNT"]));
                    // TTLAMOUNT is parsed with decimal.Parse instead of escaped, so a null cell
                    // becomes an empty string and throws; the outer where clause requires B.TTLDR
                    // and B.TTLCR non-null, which keeps each row's value present. Rounding is to 2
                    // places away from zero, e.g. 12.345 becomes 12.35 and -12.345 becomes -12.35.
                    sbJson.Append("\",TTLAMOUNT:\"").Append(Math.Round(decimal.Parse(Convert.ToString(reader["TTLAMOUNT"])), 2, MidpointRounding.AwayFromZero));
                    // SUMTTLAMOUNT comes from a SUM subquery, which returns NULL when no row
                    // matches; decimal.Parse would then throw, so that subquery's filters must
                    // keep matching at least the current row.
                    sbJson.Append("\",SUMTTLAMOUNT:\"").Append(Math.Round(decimal.Parse(Convert.ToString(reader["SUMTTLAMOUNT"])), 2, MidpointRounding.AwayFromZero));
                    // INPUTBY is the last field. The closing quote is added separately because
                    // each field line opens a value but leaves it for the next line to close.
                    sbJson.Append("\",INPUTBY:\"").Append(EscapeJsonText(reader["INPUTBY"]));
                    sbJson.Append("\"");
                    // Every object ends with "},", including the last one. The comma after the
                    // final object is removed after the loop.
                    sbJson.Append("},");
                }
                reader.Close();
            }
            // Cutting one character removes only the final comma. With no rows the builder holds
            // just "[", so its length check keeps that bracket.
            if (sbJson.Length > 1)
            {
                sbJson.Length = sbJson.Length - 1;
            }
            sbJson.Append("]");
            // The result is one string that the caller returns or embeds directly. No encoding or
            // content type is set here.
            return sbJson.ToString();
        }

        /// <summary>
        /// Turns a column value into text for a JSON string literal. Convert.ToString gives an
        /// empty string for DBNull, so empty cells come out as "".
        /// </summary>
        private static string EscapeJsonText(object value)
        {
            // Convert.ToString uses the current culture, so decimal and date cells come out in the
            // server's culture format. For example, a date cell is not converted to yyyy/mm/dd
            // here.
            string text = Convert.ToString(value);
            // The starting capacity is the input length. Each escaped character takes six
            // characters, so text with many escapes makes the builder grow.
            StringBuilder sb = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                // Quotes and backslashes would end or break the string literal. Apostrophes, angle
                // brackets and ampersands would matter if the output were placed in HTML or in a
                // single-quoted string. Control characters and U+2028/U+2029 cannot appear raw in
                // older JavaScript string literals.
                if (c == '"' || c == '\\' || c == '\'' || c == '<' || c == '>' || c == '&' || c < 0x20 || c == '\u2028' || c == '\u2029')
                {
                    sb.Append("\\u").Append(((int)c).ToString("x4"));
                }
                else
                {
                    // Any other character, including non-ASCII text such as Chinese customer
                    // names, is copied as it is. The output keeps those characters instead of
                    // escaping them.
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// 外贸月度比较表_AJAX_差额部分
        /// </summary>
        /// <returns></returns>
        public string GetCompareLaneArrearageInfo(string objName, string strOPLB, string strBSTYPE, string strSALES, string strOP, string strCUSTOMER, string strBSSOURCE, string strBSSOURCEDETAIL, string strVESSEL, string strVOYNO, string strEXPDATEBGN, string strEXPDATEEND, string strETDDATEBGN, string strETDDATEEND, string strACCDATEBGN, string strACCDATEEND)
        {
            // The company ID is read from session state; if the session has no "COMPANYID",
            // Convert.ToString returns an empty string instead of throwing.
            string strLaneInfoList = GetCompareLaneArrearageInfoList(Convert.ToString(Session["COMPANYID"]), objName, strOPLB, strBSTYPE, strSALES, strOP, strCUSTOMER, strBSSOURCE, strBSSOURCEDETAIL, strVESSEL, strVOYNO, strEXPDATEBGN, strEXPDATEEND, strETDDATEBGN, strETDDATEEND, strACCDATEBGN, strACCDATEEND); ;
            // The returned text is whatever the list method produced; this method adds no wrapping
            // or error handling of its own.
            return strLaneInfoList;
        }
        #endregion
    }
}
