/*
 * Produces the detail rows of the lane arrears view: every bill with a lane and a non-zero
 * outstanding total. Each row carries its own outstanding RMB, USD, other and total amounts, each
 * computed as a DR column minus its STL counterpart, plus four grand totals over the same filters.
 * GetCompareLaneArrearageInfoList builds one text query whose outer WHERE and four scalar
 * subqueries repeat an identical filter list. It then reads the rows and writes a JavaScript array
 * of object literals by hand. GetCompareLaneTEUInfo is the action reached with the session, and it
 * forwards the company id and filters to GetCompareLaneTEUInfoList and returns that text
 * unchanged.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using CalbeRo.MvcShipping.Models;

using System.Security.Cryptography;
using System.Text;
using CalbeRo;
using CalbeRo.MvcShipping.Helper;
using System.Linq;
using CalbeRo.MvcShipping.Controllers;

namespace CalbeRo.MvcShipping.Controllers {
    [JsonRequestBehavior]
    public partial class MsRptOpProfitPerCentController : Controller {

        # region 船名占比（营利）(获取)/GetCompareLaneArrearageInfoList

        /// <summary>
        /// Every string filter is optional. A value of "", "undefined" or "null" skips that filter,
        /// and any other value must equal the column exactly, or bound it for dates. Begin dates
        /// are inclusive from the start of the day, and end dates include the whole end day.
        /// </summary>
        private string GetCompareLaneArrearageInfoList(String companyID, String objName, string strOPLB, string strBSTYPE, string strSALES, string strOP, string strCUSTOMER, string strBSSOURCE, string strBSSOURCEDETAIL, string strVESSEL, string strVOYNO, string strEXPDATEBGN, string strEXPDATEEND, string strETDDATEBGN, string strETDDATEEND, string strACCDATEBGN, string strACCDATEEND) {

            StringBuilder strSql = new StringBuilder();
            // strWhere is always "1=1", so the clause it adds near the end of the outer WHERE is
            // always true.
            var strWhere = "1=1";
            // Nulls become empty so the != "" tests below never meet null. objName is not
            // defaulted: a null objName skips the lane filter, while an empty one adds LANE='' and
            // matches only empty lanes.
            strOPLB = strOPLB ?? ""; strBSTYPE = strBSTYPE ?? ""; strSALES = strSALES ?? ""; strOP = strOP ?? ""; strCUSTOMER = strCUSTOMER ?? "";
            strBSSOURCE = strBSSOURCE ?? ""; strBSSOURCEDETAIL = strBSSOURCEDETAIL ?? ""; strVESSEL = strVESSEL ?? ""; strVOYNO = strVOYNO ?? "";
            strEXPDATEBGN = strEXPDATEBGN ?? ""; strEXPDATEEND = strEXPDATEEND ?? ""; strETDDATEBGN = strETDDATEBGN ?? ""; strETDDATEEND = strETDDATEEND ?? "";
            strACCDATEBGN = strACCDATEBGN ?? ""; strACCDATEEND = strACCDATEEND ?? "";

            // Single quotes in every filter are doubled before the values are spliced into the
            // quoted literals below. A null input stays null.
            Func<string, string> escapeSql = s => s == null ? null : s.Replace("'", "''");
            objName = escapeSql(objName);
            strOPLB = escapeSql(strOPLB);
            strBSTYPE = escapeSql(strBSTYPE);
            strSALES = escapeSql(strSALES);
            strOP = escapeSql(strOP);
            strCUSTOMER = escapeSql(strCUSTOMER);
            strBSSOURCE = escapeSql(strBSSOURCE);
            strBSSOURCEDETAIL = escapeSql(strBSSOURCEDETAIL);
            strVESSEL = escapeSql(strVESSEL);
            strVOYNO = escapeSql(strVOYNO);
            strEXPDATEBGN = escapeSql(strEXPDATEBGN);
            strEXPDATEEND = escapeSql(strEXPDATEEND);
            strETDDATEBGN = escapeSql(strETDDATEBGN);
            strETDDATEEND = escapeSql(strETDDATEEND);
            strACCDATEBGN = escapeSql(strACCDATEBGN);
            strACCDATEEND = escapeSql(strACCDATEEND);

            // Style 111 gives yyyy/mm/dd and all ten characters are kept. Despite the alias
            // MONTHNAME, each row holds the day of OPDATE, and the final ORDER BY sorts on it.
            strSql.AppendLine("select SUBSTRING(CONVERT(char(15),A.OPDATE, 111), 1, 10) MONTHNAME,A.MBLNO,  ");

            strSql.AppendLine("A.CUSTOMERNAME, ");
            strSql.AppendLine("A.CNTRTOTAL, ");
            strSql.AppendLine("A.PORTDISCHARGE, ");
            strSql.AppendLine("A.OP, ");
            strSql.AppendLine("A.SALE, ");
            strSql.AppendLine("A.BSSOURCE, ");
            strSql.AppendLine("A.BSTYPE, ");






            strSql.AppendLine("A.LANE,  ");
            // The outer WHERE tests only the TTL columns for null, so this per-row RMB figure is
            // NULL when RMBDR or STLRMBDR is null for the bill.
            strSql.AppendLine("(B.RMBDR-B.STLRMBDR) AS RMBAMOUNT, ");

            //人民币合计
            strSql.AppendLine("(select SUM(B1.RMBDR-B1.STLRMBDR) from v_op_bill as A1 ");

            // The subquery uses its own aliases A1/B1 and never refers to A, so it does not depend
            // on the outer row. Every returned row repeats the same RMB grand total. It requires
            // only the RMB columns to be non-null and has no non-zero test, so it also counts
            // bills the outer query leaves out.
            strSql.AppendLine("left join v_op_gain_sum as B1 on A1.BSNO=B1.BSNO ");
            strSql.AppendLine("where A1.LANE is not NULL and B1.RMBDR is not NULL and B1.STLRMBDR is not NULL ");
            //日期
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null") {
                // Begin bounds compare the datetime column with the literal as given. A bare day
                // value therefore starts at midnight of that day.
                strSql.AppendLine("and A1.OPDATE>='" + strEXPDATEBGN + "'");
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null") {
                // Appending 23:59:59 stretches the end bound over the whole day, so an end value D
                // becomes 'D 23:59:59'.
                strSql.AppendLine("and A1.OPDATE<='" + strEXPDATEEND + " 23:59:59'");
            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null") {
                strSql.AppendLine("and A1.ETD>='" + strETDDATEBGN + "'");
            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null") {
                strSql.AppendLine("and A1.ETD<='" + strETDDATEEND + " 23:59:59'");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null") {
                strSql.AppendLine("and A1.ACCDATE>='" + strACCDATEBGN + "'");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null") {
                strSql.AppendLine("and A1.ACCDATE<='" + strACCDATEEND + " 23:59:59'");
            }

            //客户名称
            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null") {
                // This and the following filters are exact equality tests on the bill view's
                // columns. They are repeated word for word for A2, A4, A3 and the outer A, so the
                // totals cover the same bills as the detail rows. A change to one list has to be
                // copied to all five.
                strSql.AppendLine("and A1.CUSTOMERNAME='" + strCUSTOMER + "'");
            }

            //销售
            if (strSALES != "" && strSALES != "undefined" && strSALES != "null") {
                strSql.AppendLine("and A1.SALE='" + strSALES + "'");
            }

            //操作
            if (strOP != "" && strOP != "undefined" && strOP != "null") {
                strSql.AppendLine("and A1.OP='" + strOP + "'");
            }

            //单据类型
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null") {
                strSql.AppendLine("and A1.BSTYPE='" + strBSTYPE + "'");
            }
            //操作类型
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null") {
                strSql.AppendLine("and A1.OPLBNAME='" + strOPLB + "'");
            }
            //船名
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null") {
                strSql.AppendLine("and A1.VESSEL='" + strVESSEL + "'");
            }
            //航次
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null") {
                strSql.AppendLine("and A1.VOYNO='" + strVOYNO + "'");
            }

            // objName restricts every part of the query to one lane. The null test appears twice
            // but has the same effect as once.
            if (null != objName && objName != "undefined" && objName != null && objName != "null") {
                strSql.AppendLine("and A1.LANE='" + objName + "' ");
            }
            //业务来源
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null") {
                strSql.AppendLine("and A1.BSSOURCE='" + strBSSOURCE + "'");
            }
            //业务来源详情
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null") {
                strSql.AppendLine("and A1.BSSOURCEDETAIL='" + strBSSOURCEDETAIL + "'");
            }
            // Closes the RMB subquery. Its value fills SUMRMBAMOUNT on every row.
            strSql.AppendLine(") as SUMRMBAMOUNT, ");



            // This is the per-row USD outstanding amount, and it is NULL under the same conditions
            // as the RMB column.
            strSql.AppendLine("(B.USDDR-B.STLUSDDR) AS USDAMOUNT, ");
            //美元合计
            strSql.AppendLine("(select SUM(B2.USDDR-B2.STLUSDDR) from v_op_bill as A2 ");
            // The USD grand total uses aliases A2/B2 and requires only the USD columns to be
            // non-null. Otherwise it has the same independence from the outer row as the RMB
            // subquery.
            strSql.AppendLine("left join v_op_gain_sum as B2 on A2.BSNO=B2.BSNO ");
            strSql.AppendLine("where A2.LANE is not NULL and B2.USDDR is not NULL and B2.STLUSDDR is not NULL ");
            //日期
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null") {
                // The same date bounds as the RMB subquery, applied to A2.
                strSql.AppendLine("and A2.OPDATE>='" + strEXPDATEBGN + "'");
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null") {
                strSql.AppendLine("and A2.OPDATE<='" + strEXPDATEEND + " 23:59:59'");
            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null") {
                strSql.AppendLine("and A2.ETD>='" + strETDDATEBGN + "'");
            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null") {
                strSql.AppendLine("and A2.ETD<='" + strETDDATEEND + " 23:59:59'");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null") {
                strSql.AppendLine("and A2.ACCDATE>='" + strACCDATEBGN + "'");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null") {
                strSql.AppendLine("and A2.ACCDATE<='" + strACCDATEEND + " 23:59:59'");
            }

            //客户名称
            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null") {
                // The same exact-match filters, applied to A2.
                strSql.AppendLine("and A2.CUSTOMERNAME='" + strCUSTOMER + "'");
            }

            //销售
            if (strSALES != "" && strSALES != "undefined" && strSALES != "null") {
                strSql.AppendLine("and A2.SALE='" + strSALES + "'");
            }

            //操作
            if (strOP != "" && strOP != "undefined" && strOP != "null") {
                strSql.AppendLine("and A2.OP='" + strOP + "'");
            }

            //单据类型
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null") {
                strSql.AppendLine("and A2.BSTYPE='" + strBSTYPE + "'");
            }
            //操作类型
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null") {
                strSql.AppendLine("and A2.OPLBNAME='" + strOPLB + "'");
            }
            //船名
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null") {
                strSql.AppendLine("and A2.VESSEL='" + strVESSEL + "'");
            }
            //航次
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null") {
                strSql.AppendLine("and A2.VOYNO='" + strVOYNO + "'");
            }
            // This is the lane restriction for the USD total, with the same null and empty-string
            // behaviour as above.
            if (null != objName && objName != "undefined" && objName != null && objName != "null") {
                strSql.AppendLine("and A2.LANE='" + objName + "' ");
            }
            //业务来源
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null") {
                strSql.AppendLine("and A2.BSSOURCE='" + strBSSOURCE + "'");
            }
            //业务来源详情
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null") {
                strSql.AppendLine("and A2.BSSOURCEDETAIL='" + strBSSOURCEDETAIL + "'");
            }

            // Closes the USD subquery, which becomes SUMUSDAMOUNT.
            strSql.AppendLine(") as SUMUSDAMOUNT, ");

            // This is the per-row outstanding amount in the other currency, taken from the OT
            // columns.
            strSql.AppendLine("(B.OTDR-B.STLOTDR) OTAMOUNT, ");
            //Other合计
            strSql.AppendLine("(select SUM(B4.OTDR-B4.STLOTDR) from v_op_bill as A4 ");
            // The other-currency total uses A4/B4. Each subquery needs aliases distinct from the
            // others and from A/B so its columns never bind to the outer row.
            strSql.AppendLine("left join v_op_gain_sum as B4 on A4.BSNO=B4.BSNO ");
            strSql.AppendLine("where A4.LANE is not NULL and B4.OTDR is not NULL and B4.STLOTDR is not NULL ");
            //日期
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null") {
                // The same date bounds again, for A4.
                strSql.AppendLine("and A4.OPDATE>='" + strEXPDATEBGN + "'");
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null") {
                strSql.AppendLine("and A4.OPDATE<='" + strEXPDATEEND + " 23:59:59'");
            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null") {
                strSql.AppendLine("and A4.ETD>='" + strETDDATEBGN + "'");
            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null") {
                strSql.AppendLine("and A4.ETD<='" + strETDDATEEND + " 23:59:59'");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null") {
                strSql.AppendLine("and A4.ACCDATE>='" + strACCDATEBGN + "'");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null") {
                strSql.AppendLine("and A4.ACCDATE<='" + strACCDATEEND + " 23:59:59'");
            }

            //客户名称
            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null") {
                // The same exact-match filters, for A4.
                strSql.AppendLine("and A4.CUSTOMERNAME='" + strCUSTOMER + "'");
            }

            //销售
            if (strSALES != "" && strSALES != "undefined" && strSALES != "null") {
                strSql.AppendLine("and A4.SALE='" + strSALES + "'");
            }

            //操作
            if (strOP != "" && strOP != "undefined" && strOP != "null") {
                strSql.AppendLine("and A4.OP='" + strOP + "'");
            }

            //单据类型
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null") {
                strSql.AppendLine("and A4.BSTYPE='" + strBSTYPE + "'");
            }
            //操作类型
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null") {
                strSql.AppendLine("and A4.OPLBNAME='" + strOPLB + "'");
            }
            //船名
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null") {
                strSql.AppendLine("and A4.VESSEL='" + strVESSEL + "'");
            }
            //航次
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null") {
                strSql.AppendLine("and A4.VOYNO='" + strVOYNO + "'");
            }
            // This is the lane restriction for the other-currency total.
            if (null != objName && objName != "undefined" && objName != null && objName != "null") {
                strSql.AppendLine("and A4.LANE='" + objName + "' ");
            }
            //业务来源
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null") {
                strSql.AppendLine("and A4.BSSOURCE='" + strBSSOURCE + "'");
            }
            //业务来源详情
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null") {
                strSql.AppendLine("and A4.BSSOURCEDETAIL='" + strBSSOURCEDETAIL + "'");
            }
            // Closes the other-currency subquery, which becomes SUMOTAMOUNT.
            strSql.AppendLine(") as SUMOTAMOUNT, ");



            // This is the per-row total outstanding. The outer WHERE requires it to be non-null
            // and non-zero, so it always has a value for the rounding below.
            strSql.AppendLine("(B.TTLDR-B.STLTTLDR) TTLAMOUNT,  ");
            //总合计
            strSql.AppendLine("(select SUM(B3.TTLDR-B3.STLTTLDR) from v_op_bill as A3 ");
            // Every outer row also meets this subquery's conditions: non-null TTL columns and the
            // same filters. So whenever a row is returned, this sum includes it and is not NULL,
            // which the Decimal.Parse of SUMTTLAMOUNT depends on.
            strSql.AppendLine("left join v_op_gain_sum as B3 on A3.BSNO=B3.BSNO ");
            strSql.AppendLine("where A3.LANE is not NULL and B3.TTLDR is not NULL and B3.STLTTLDR is not NULL ");
            //日期
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null") {
                // The same date bounds for A3.
                strSql.AppendLine("and A3.OPDATE>='" + strEXPDATEBGN + "'");
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null") {
                strSql.AppendLine("and A3.OPDATE<='" + strEXPDATEEND + " 23:59:59'");
            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null") {
                strSql.AppendLine("and A3.ETD>='" + strETDDATEBGN + "'");
            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null") {
                strSql.AppendLine("and A3.ETD<='" + strETDDATEEND + " 23:59:59'");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null") {
                strSql.AppendLine("and A3.ACCDATE>='" + strACCDATEBGN + "'");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null") {
                strSql.AppendLine("and A3.ACCDATE<='" + strACCDATEEND + " 23:59:59'");
            }

            //客户名称
            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null") {
                // The same exact-match filters for A3.
                strSql.AppendLine("and A3.CUSTOMERNAME='" + strCUSTOMER + "'");
            }

            //销售
            if (strSALES != "" && strSALES != "undefined" && strSALES != "null") {
                strSql.AppendLine("and A3.SALE='" + strSALES + "'");
            }

            //操作
            if (strOP != "" && strOP != "undefined" && strOP != "null") {
                strSql.AppendLine("and A3.OP='" + strOP + "'");
            }

            //单据类型
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null") {
                strSql.AppendLine("and A3.BSTYPE='" + strBSTYPE + "'");
            }
            //操作类型
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null") {
                strSql.AppendLine("and A3.OPLBNAME='" + strOPLB + "'");
            }
            //船名
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null") {
                strSql.AppendLine("and A3.VESSEL='" + strVESSEL + "'");
            }
            //航次
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null") {
                strSql.AppendLine("and A3.VOYNO='" + strVOYNO + "'");
            }
            // This is the lane restriction for the grand total.
            if (null != objName && objName != "undefined" && objName != null && objName != "null") {
                strSql.AppendLine("and A3.LANE='" + objName + "' ");
            }
            //业务来源
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null") {
                strSql.AppendLine("and A3.BSSOURCE='" + strBSSOURCE + "'");
            }
            //业务来源详情
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null") {
                strSql.AppendLine("and A3.BSSOURCEDETAIL='" + strBSSOURCEDETAIL + "'");
            }
            // Closes the total subquery, which becomes SUMTTLAMOUNT.
            strSql.AppendLine(") as SUMTTLAMOUNT, ");

            // INPUTBY is the last select column and carries no trailing comma before FROM.
            strSql.AppendLine("A.INPUTBY ");






            strSql.AppendLine("from v_op_bill as A ");
            // B is left-joined, but the non-null tests on B.TTLDR and B.STLTTLDR that follow keep
            // only bills that have a gain row.
            strSql.AppendLine("left join v_op_gain_sum as B on A.BSNO=B.BSNO ");
            strSql.AppendLine("where A.LANE is not NULL ");
            // Only bills whose outstanding total is non-zero are listed. For example, TTLDR 500
            // with STLTTLDR 500 gives 0 and the bill is dropped, while 500 with 300 gives 200 and
            // the bill is listed.
            strSql.AppendLine("and B.TTLDR is not NULL and B.STLTTLDR is not NULL  and B.TTLDR-B.STLTTLDR<>0 ");

            //日期
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null") {
                // The outer filters repeat the subquery lists, so the detail rows are a subset of
                // what the grand totals sum.
                strSql.AppendLine("and A.OPDATE>='" + strEXPDATEBGN + "'");
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null") {
                strSql.AppendLine("and A.OPDATE<='" + strEXPDATEEND + " 23:59:59'");
            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null") {
                strSql.AppendLine("and A.ETD>='" + strETDDATEBGN + "'");
            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null") {
                strSql.AppendLine("and A.ETD<='" + strETDDATEEND + " 23:59:59'");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null") {
                strSql.AppendLine("and A.ACCDATE>='" + strACCDATEBGN + "'");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null") {
                strSql.AppendLine("and A.ACCDATE<='" + strACCDATEEND + " 23:59:59'");
            }

            //客户名称
            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null") {
                strSql.AppendLine("and A.CUSTOMERNAME='" + strCUSTOMER + "'");
            }

            //销售
            if (strSALES != "" && strSALES != "undefined" && strSALES != "null") {
                strSql.AppendLine("and A.SALE='" + strSALES + "'");
            }

            //操作
            if (strOP != "" && strOP != "undefined" && strOP != "null") {
                strSql.AppendLine("and A.OP='" + strOP + "'");
            }

            //单据类型
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null") {
                strSql.AppendLine("and A.BSTYPE='" + strBSTYPE + "'");
            }
            //操作类型
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null") {
                strSql.AppendLine("and A.OPLBNAME='" + strOPLB + "'");
            }
            //船名
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null") {
                strSql.AppendLine("and A.VESSEL='" + strVESSEL + "'");
            }
            //航次
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null") {
                strSql.AppendLine("and A.VOYNO='" + strVOYNO + "'");
            }

            if (null != objName && objName != "undefined" && objName != null && objName != "null") {
                // This is the outer lane restriction, and it matches the lane test in each
                // subquery.
                strSql.AppendLine("and A.LANE='" + objName + "' ");
            }
            //业务来源
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null") {
                strSql.AppendLine("and A.BSSOURCE='" + strBSSOURCE + "'");
            }
            //业务来源详情
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null") {
                strSql.AppendLine("and A.BSSOURCEDETAIL='" + strBSSOURCEDETAIL + "'");
            }
            if (!string.IsNullOrEmpty(strWhere)) {
                // With strWhere fixed at "1=1", this appends "and 1=1", which selects the same
                // rows.
                strSql.AppendLine("and " + strWhere);
            }


            // Rows are ordered by day, then by ascending outstanding total. Within a day, negative
            // balances therefore come first.
            strSql.AppendLine("order by  SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 1, 10),TTLAMOUNT ");
            Database dbWeb = DatabaseFactory.CreateDatabase();
            string strResult = string.Empty;
            strResult = "[";
            // jsText turns each value into text for a double-quoted JavaScript string, so quotes,
            // backslashes and line breaks in the data do not end the literal. A DBNull value
            // becomes an empty string.
            Func<object, string> jsText = v => HttpUtility.JavaScriptStringEncode(Convert.ToString(v));
            using (IDataReader dr = dbWeb.ExecuteReader(System.Data.CommandType.Text, strSql.ToString())) {

                int i = 1;
                while (dr.Read()) {
                    strResult += "{";
                    // The keys are unquoted, so the output is JavaScript object-literal text
                    // rather than strict JSON, and every value sits in quotes. TTLAMOUNT and
                    // SUMTTLAMOUNT are parsed as decimal under the current culture and rounded to
                    // two places away from zero: 12.345 becomes 12.35 and -12.345 becomes -12.35.
                    // The other amounts are sent as the database's text.
                    strResult += "MONTHNAME:\"" + jsText(dr["MONTHNAME"]) + "\",MBLNO:\"" + jsText(dr["MBLNO"]) + "\",CUSTOMERNAME:\"" + jsText(dr["CUSTOMERNAME"]) + "\",CNTRTOTAL:\"" + jsText(dr["CNTRTOTAL"]) + "\",PORTDISCHARGE:\"" + jsText(dr["PORTDISCHARGE"]) + "\",OP:\"" + jsText(dr["OP"]) + "\",SALE:\"" + jsText(dr["SALE"]) + "\",BSSOURCE:\"" + jsText(dr["BSSOURCE"]) + "\",BSTYPE:\"" + jsText(dr["BSTYPE"]) + "\",LANE:\"" + jsText(dr["LANE"]) + "\",RMBAMOUNT:\"" + jsText(dr["RMBAMOUNT"]) + "\",SUMRMBAMOUNT:\"" + jsText(dr["SUMRMBAMOUNT"]) + "\",USDAMOUNT:\"" + jsText(dr["USDAMOUNT"]) + "\",SUMUSDAMOUNT:\"" + jsText(dr["SUMUSDAMOUNT"]) + "\",OTAMOUNT:\"" + jsText(dr["OTAMOUNT"]) + "\",SUMOTAMOUNT:\"" + jsText(dr["SUMOTAMOUNT"]) + "\",TTLAMOUNT:\"" + Math.Round(Decimal.Parse(Convert.ToString(dr["TTLAMOUNT"])), 2, System.MidpointRounding.AwayFromZero) + "\",SUMTTLAMOUNT:\"" + Math.Round(Decimal.Parse(Convert.ToString(dr["SUMTTLAMOUNT"])), 2, System.MidpointRounding.AwayFromZero) + "\",INPUTBY:\"" + jsText(dr["INPUTBY"]) + "\"";
                    strResult += "},";
                    i++;
                }
                dr.Close();
            }
            // Drops the comma left after the last object. With no rows, the result is just "[]".
            if (strResult.EndsWith(",")) {
                strResult = strResult.Substring(0, strResult.Length - 1);
            }
            strResult += "]";
            return strResult;
        }


        /// <summary>
        /// This is the action entry. MVC wraps the returned string in a content result, so the
        /// client receives the text from GetCompareLaneTEUInfoList as it is.
        /// </summary>
        public string GetCompareLaneTEUInfo(String objName, string strOPLB, string strBSTYPE, string strSALES, string strOP, string strCUSTOMER, string strBSSOURCE, string strBSSOURCEDETAIL, string strVESSEL, string strVOYNO, string strEXPDATEBGN, string strEXPDATEEND, string strETDDATEBGN, string strETDDATEEND, string strACCDATEBGN, string strACCDATEEND) {

            // The company id comes from the session. A missing COMPANYID becomes an empty string
            // through Convert.ToString rather than null.
            string result = GetCompareLaneTEUInfoList(Convert.ToString(Session["COMPANYID"]), objName, strOPLB, strBSTYPE, strSALES, strOP, strCUSTOMER, strBSSOURCE, strBSSOURCEDETAIL, strVESSEL, strVOYNO, strEXPDATEBGN, strEXPDATEEND, strETDDATEBGN, strETDDATEEND, strACCDATEBGN, strACCDATEEND);
            return result;
        }
        #endregion
    }
}
