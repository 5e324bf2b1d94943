/*
 * Builds and runs a filtered SQL query over v_op_bill and turns the result into a JSON-style array
 * string. Each row is one bill with its customer, container, port, staff, source, type, lane and
 * TEU values, plus a TEUAMOUNT total of TEU over the filtered set. Each optional filter is added
 * in two places: as an "and" clause in the SQL text and as an entry in one parameter dictionary.
 * The SQL text is finished first, then the command is created, then the dictionary is bound to it,
 * and then the reader is walked. The public GetCompareLaneGainInfo action takes the company ID
 * from session state and passes it, with its filters unchanged, to GetCompareLaneGainInfoList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.Script.Serialization;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Newtonsoft.Json;
using CalbeRo.MvcShipping.Helper;
using Newtonsoft.Json.Linq;
using System.Data.SqlClient;
using NPOI.HSSF.Util;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using CalbeRo.MvcShipping.Models;

namespace CalbeRo.MvcShipping.Controllers
{
    public partial class MsRptOpProfitPerCentController : Controller
    {
        /// <summary>
        /// 获取EXCEL数据信息
        /// </summary>
        /// <param name="companyID"></param>
        /// <param name="objName"></param>
        /// <param name="strOPLB"></param>
        /// <param name="strBSTYPE"></param>
        /// <param name="strSALES"></param>
        /// <param name="strOP"></param>
        /// <param name="strCUSTOMER"></param>
        /// <param name="strBSSOURCE"></param>
        /// <param name="strBSSOURCEDETAIL"></param>
        /// <param name="strVESSEL"></param>
        /// <param name="strVOYNO"></param>
        /// <param name="strEXPDATEBGN"></param>
        /// <param name="strEXPDATEEND"></param>
        /// <param name="strETDDATEBGN"></param>
        /// <param name="strETDDATEEND"></param>
        /// <param name="strACCDATEBGN"></param>
        /// <param name="strACCDATEEND"></param>
        /// <returns></returns>
        private string GetCompareCustomerTEUInfoList(string companyID, string objName, string strOPLB, string strBSTYPE, string strSALES, string strOP, string strCUSTOMER, string strBSSOURCE, string strBSSOURCEDETAIL, string strVESSEL, string strVOYNO, string strEXPDATEBGN, string strEXPDATEEND, string strETDDATEBGN, string strETDDATEEND, string strACCDATEBGN, string strACCDATEEND)
        {
            // The query is written as one SELECT whose column list holds a subquery for TEUAMOUNT,
            // followed by the outer FROM and WHERE. The same filter tests are therefore run twice,
            // in this order: subquery first, outer query second. The method returns "[]" when no
            // rows match.
            StringBuilder sb = new StringBuilder();
            // strTheWhere is always "1=1" here. It is appended at the end of the outer WHERE as
            // "and 1=1", which leaves the row set unchanged.
            string strTheWhere = "1=1";
            // Nulls become "" so that each test below only has to reject "", "undefined" and
            // "null". objName is not normalised here and is checked against null in its own tests.
            strOPLB = strOPLB ?? ""; strBSTYPE = strBSTYPE ?? ""; strSALES = strSALES ?? ""; strOP = strOP ?? ""; strCUSTOMER = strCUSTOMER ?? "";
            strBSSOURCE = strBSSOURCE ?? ""; strBSSOURCEDETAIL = strBSSOURCEDETAIL ?? ""; strVESSEL = strVESSEL ?? ""; strVOYNO = strVOYNO ?? "";
            strEXPDATEBGN = strEXPDATEBGN ?? ""; strEXPDATEEND = strEXPDATEEND ?? ""; strETDDATEBGN = strETDDATEBGN ?? ""; strETDDATEEND = strETDDATEEND ?? "";
            strACCDATEBGN = strACCDATEBGN ?? ""; strACCDATEEND = strACCDATEEND ?? "";
            // The dictionary is keyed by parameter name. When the outer query sets a key the
            // subquery already set, it writes the same value again. Each parameter is therefore
            // bound once even though the SQL names it in both places.
            Dictionary<string, string> dicParams = new Dictionary<string, string>();
            // Style 111 formats OPDATE as yyyy/mm/dd. Taking 10 characters keeps the whole day, so
            // MONTHNAME carries a full date, while the ORDER BY takes only the first 7, the
            // yyyy/mm part.
            sb.AppendLine("select SUBSTRING(CONVERT(char(15), OPDATE, 111), 1, 10) MONTHNAME,MBLNO,  ");
            sb.AppendLine("CUSTOMERNAME, ");
            sb.AppendLine("CNTRTOTAL, ");
            sb.AppendLine("PORTDISCHARGE, ");
            sb.AppendLine("OP, ");
            sb.AppendLine("SALE, ");
            sb.AppendLine("BSSOURCE, ");
            sb.AppendLine("BSTYPE, ");
            sb.AppendLine("LANE,  ");
            sb.AppendLine("TEU,  ");
            sb.AppendLine("INPUTBY, ");
            // The subquery has no link to the outer row, so every returned row carries the same
            // TEUAMOUNT: the sum of TEU over all rows matching the subquery's filters.
            sb.AppendLine("(select SUM(TEU) from v_op_bill ");
            sb.AppendLine("where CUSTOMERNAME is not NULL ");
            sb.AppendLine("and TEU is not NULL and TEU<>'' ");
            // A filter is skipped when its value is "", "undefined" or "null". Begin bounds use
            // >=, so rows on the begin value itself are included.
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                sb.AppendLine("and OPDATE>=@EXPDATEBGN");
                dicParams["@EXPDATEBGN"] = strEXPDATEBGN;
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                sb.AppendLine("and OPDATE<=@EXPDATEEND");
                // A date-only end such as "yyyy-mm-dd" becomes "yyyy-mm-dd 23:59:59", so rows from
                // the whole end day are kept, up to that second.
                dicParams["@EXPDATEEND"] = strEXPDATEEND + " 23:59:59";
            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                sb.AppendLine("and ETD>=@ETDDATEBGN");
                dicParams["@ETDDATEBGN"] = strETDDATEBGN;
            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                sb.AppendLine("and ETD<=@ETDDATEEND");
                dicParams["@ETDDATEEND"] = strETDDATEEND + " 23:59:59";
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                sb.AppendLine("and ACCDATE>=@ACCDATEBGN");
                dicParams["@ACCDATEBGN"] = strACCDATEBGN;
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                sb.AppendLine("and ACCDATE<=@ACCDATEEND");
                dicParams["@ACCDATEEND"] = strACCDATEEND + " 23:59:59";
            }
            // In the subquery, both customer filters can be added together. If strCUSTOMER and
            // objName differ, no row matches, SUM yields NULL, and TEUAMOUNT comes out as an empty
            // string.
            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                sb.AppendLine("and CUSTOMERNAME=@CUSTOMER");
                dicParams["@CUSTOMER"] = strCUSTOMER;
            }
            // Unlike the other filters, objName is not tested against "". An empty objName still
            // adds this clause and then matches only rows whose CUSTOMERNAME is empty.
            if (objName != "undefined" && objName != "null" && objName != null)
            {
                sb.AppendLine("and CUSTOMERNAME=@OBJNAME");
                dicParams["@OBJNAME"] = objName;
            }
            if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                sb.AppendLine("and SALE=@SALES");
                dicParams["@SALES"] = strSALES;
            }
            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                sb.AppendLine("and OP=@OP");
                dicParams["@OP"] = strOP;
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                sb.AppendLine("and BSTYPE=@BSTYPE");
                dicParams["@BSTYPE"] = strBSTYPE;
            }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                sb.AppendLine("and OPLB=@OPLB");
                dicParams["@OPLB"] = strOPLB;
            }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                sb.AppendLine("and VESSEL=@VESSEL");
                dicParams["@VESSEL"] = strVESSEL;
            }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                sb.AppendLine("and VOYNO=@VOYNO");
                dicParams["@VOYNO"] = strVOYNO;
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                sb.AppendLine("and BSSOURCE=@BSSOURCE");
                dicParams["@BSSOURCE"] = strBSSOURCE;
            }
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                sb.AppendLine("and BSSOURCEDETAIL=@BSSOURCEDETAIL");
                dicParams["@BSSOURCEDETAIL"] = strBSSOURCEDETAIL;
            }
            // This closes the subquery. The outer WHERE below repeats its base conditions and
            // filters, so the listed rows and the total cover the same set except for the customer
            // handling noted below.
            sb.AppendLine(") as TEUAMOUNT ");
            sb.AppendLine("from v_op_bill ");
            sb.AppendLine("where CUSTOMERNAME is not NULL ");
            sb.AppendLine("and TEU is not NULL and TEU<>'' ");
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                sb.AppendLine("and OPDATE>=@EXPDATEBGN");
                dicParams["@EXPDATEBGN"] = strEXPDATEBGN;
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                sb.AppendLine("and OPDATE<=@EXPDATEEND");
                dicParams["@EXPDATEEND"] = strEXPDATEEND + " 23:59:59";
            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                sb.AppendLine("and ETD>=@ETDDATEBGN");
                dicParams["@ETDDATEBGN"] = strETDDATEBGN;
            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                sb.AppendLine("and ETD<=@ETDDATEEND");
                dicParams["@ETDDATEEND"] = strETDDATEEND + " 23:59:59";
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                sb.AppendLine("and ACCDATE>=@ACCDATEBGN");
                dicParams["@ACCDATEBGN"] = strACCDATEBGN;
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                sb.AppendLine("and ACCDATE<=@ACCDATEEND");
                dicParams["@ACCDATEEND"] = strACCDATEEND + " 23:59:59";
            }
            // With objName set, the outer query filters CUSTOMERNAME by objName and ignores
            // strCUSTOMER. The subquery matches objName against CUSTOMERNAME too.
            if (objName != "undefined" && objName != "null" && objName != null)
            {
                // The same @OBJNAME key set by the subquery is reused here, so both places compare
                // against one bound value.
                sb.AppendLine("and CUSTOMERNAME=@OBJNAME");
                dicParams["@OBJNAME"] = objName;
            }
            else
            {
                if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
                {
                    sb.AppendLine("and CUSTOMERNAME=@CUSTOMER");
                    dicParams["@CUSTOMER"] = strCUSTOMER;
                }
            }
            if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                sb.AppendLine("and SALE=@SALES");
                dicParams["@SALES"] = strSALES;
            }
            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                sb.AppendLine("and OP=@OP");
                dicParams["@OP"] = strOP;
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                sb.AppendLine("and BSTYPE=@BSTYPE");
                dicParams["@BSTYPE"] = strBSTYPE;
            }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                sb.AppendLine("and OPLB=@OPLB");
                dicParams["@OPLB"] = strOPLB;
            }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                sb.AppendLine("and VESSEL=@VESSEL");
                dicParams["@VESSEL"] = strVESSEL;
            }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                sb.AppendLine("and VOYNO=@VOYNO");
                dicParams["@VOYNO"] = strVOYNO;
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                sb.AppendLine("and BSSOURCE=@BSSOURCE");
                dicParams["@BSSOURCE"] = strBSSOURCE;
            }
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                sb.AppendLine("and BSSOURCEDETAIL=@BSSOURCEDETAIL");
                dicParams["@BSSOURCEDETAIL"] = strBSSOURCEDETAIL;
            }
            // Because strTheWhere is fixed at "1=1" above, this test is always true.
            if (!String.IsNullOrEmpty(strTheWhere))
            {
                sb.AppendLine("and " + strTheWhere);
            }
            // Rows are grouped by the yyyy/mm part of OPDATE and, within a month, ordered by TEU
            // ascending. Ties have no further order.
            sb.AppendLine("order by  SUBSTRING(CONVERT(char(15), OPDATE, 111), 1, 7),TEU ");
            // CreateDatabase with no name returns the default database configured for Enterprise
            // Library.
            Database db = DatabaseFactory.CreateDatabase();
            // The command must be created from the finished SQL text before parameters are
            // attached. Every @name in the text has a matching dictionary entry, because each
            // clause and its entry are added in the same branch.
            DbCommand cmd = db.GetSqlStringCommand(sb.ToString());
            foreach (KeyValuePair<string, string> param in dicParams)
            {
                // Every value is bound as DbType.String, including dates, so the database converts
                // it when comparing with OPDATE, ETD or ACCDATE.
                db.AddInParameter(cmd, param.Key, DbType.String, param.Value ?? string.Empty);
            }
            string rtStr = string.Empty;
            rtStr = "[";
            // The using block disposes the reader even if building a row string throws.
            using (IDataReader objDataReader = db.ExecuteReader(cmd))
            {
                int intTmpRowIndex = 1;
                while (objDataReader.Read())
                {
                    rtStr += "{";
                    // Text columns pass through EscapeJsonText, while MONTHNAME, TEU and TEUAMOUNT
                    // go through Convert.ToString alone, which turns a database NULL into an empty
                    // string. Property names are written without quotes.
                    rtStr += "MONTHNAME:\"" + Convert.ToString(objDataReader["MONTHNAME"]) + "\",MBLNO:\"" + EscapeJsonText(objDataReader["MBLNO"]) + "\",CUSTOMERNAME:\"" + EscapeJsonText(objDataReader["CUSTOMERNAME"]) + "\",CNTRTOTAL:\"" + EscapeJsonText(objDataReader["CNTRTOTAL"]) + "\",PORTDISCHARGE:\"" + EscapeJsonText(objDataReader["PORTDISCHARGE"]) + "\",OP:\"" + EscapeJsonText(objDataReader["OP"]) + "\",SALE:\"" + EscapeJsonText(objDataReader["SALE"]) + "\",BSSOURCE:\"" + EscapeJsonText(objDataReader["BSSOURCE"]) + "\",BSTYPE:\"" + EscapeJsonText(objDataReader["BSTYPE"]) + "\",LANE:\"" + EscapeJsonText(objDataReader["LANE"]) + "\",TEU:\"" + Convert.ToString(objDataReader["TEU"]) + "\",INPUTBY:\"" + EscapeJsonText(objDataReader["INPUTBY"]) + "\",TEUAMOUNT:\"" + Convert.ToString(objDataReader["TEUAMOUNT"]) + "\"";
                    rtStr += "},";
                    intTmpRowIndex++;
                }
                objDataReader.Close();
            }
            // Each row ends with "},", so the final comma is cut. For example, two rows give
            // "[{…},{…}," which becomes "[{…},{…}]". With no rows the text stays "[", has no comma
            // to cut, and becomes "[]".
            if (rtStr.EndsWith(","))
            {
                rtStr = rtStr.Substring(0, rtStr.Length - 1);
            }
            rtStr += "]";
            return rtStr;
        }

        /// <summary>
        /// 获取出品-毛利快报(CBM)方案字段界面信息
        /// </summary>
        /// <param name="objName">用户名称</param>
        /// <param name="strOPLB"></param>
        /// <param name="strBSTYPE"></param>
        /// <param name="strSALES"></param>
        /// <param name="strOP"></param>
        /// <param name="strCUSTOMER"></param>
        /// <param name="strBSSOURCE"></param>
        /// <param name="strBSSOURCEDETAIL"></param>
        /// <param name="strVESSEL"></param>
        /// <param name="strVOYNO"></param>
        /// <param name="strEXPDATEBGN"></param>
        /// <param name="strEXPDATEEND"></param>
        /// <param name="strETDDATEBGN"></param>
        /// <param name="strETDDATEEND"></param>
        /// <param name="strACCDATEBGN"></param>
        /// <param name="strACCDATEEND"></param>
        /// <returns>json数据</returns>
        public string GetCompareLaneGainInfo(string objName, string strOPLB, string strBSTYPE, string strSALES, string strOP, string strCUSTOMER, string strBSSOURCE, string strBSSOURCEDETAIL, string strVESSEL, string strVOYNO, string strEXPDATEBGN, string strEXPDATEEND, string strETDDATEBGN, string strETDDATEEND, string strACCDATEBGN, string strACCDATEEND)
        {
            // Convert.ToString turns a missing session entry into an empty string, so the call
            // still runs with companyID "". All filters are passed through unchanged, and the
            // returned string is the action's response.
            string strRetJson = GetCompareLaneGainInfoList(Convert.ToString(Session["COMPANYID"]), objName, strOPLB, strBSTYPE, strSALES, strOP, strCUSTOMER, strBSSOURCE, strBSSOURCEDETAIL, strVESSEL, strVOYNO, strEXPDATEBGN, strEXPDATEEND, strETDDATEBGN, strETDDATEEND, strACCDATEBGN, strACCDATEEND);
            return strRetJson;
        }
    }
}
