/*
 * Builds and runs a parameterised SQL query over v_op_bill that lists bills with their TEU count.
 * Each row also carries the total TEU of every bill that passes the same filters, so a caller can
 * work out each bill's share of the containers. Filters arrive as strings; a filter is left out
 * when its value is empty or is the text "undefined" or "null", and each active filter adds an AND
 * clause bound to a named parameter. Rows are read one by one into a JavaScript array-literal
 * string whose keys are unquoted. The public action reads the company ID from session state and
 * passes it, with its filter arguments, to GetCompareCustomerGainInfoList, returning that string
 * unchanged.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using System.Web.Script.Serialization;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;

namespace CalbeRo.MvcShipping.Controllers
{
    public partial class MsRptOpProfitPerCentController : Controller
    {
        /// <summary>
        /// 统计结果(箱量分摊) 明细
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
        private string GetCompareBsTypeTEUInfoList(
            string companyID,
            string objName,
            string strOPLB,
            string strBSTYPE,
            string strSALES,
            string strOP,
            string strCUSTOMER,
            string strBSSOURCE,
            string strBSSOURCEDETAIL,
            string strVESSEL,
            string strVOYNO,
            string strEXPDATEBGN,
            string strEXPDATEEND,
            string strETDDATEBGN,
            string strETDDATEEND,
            string strACCDATEBGN,
            string strACCDATEEND)
        {
            StringBuilder strSql = new StringBuilder(5000);
            // sWhere is never empty, so the check near the end always appends "and 1=1", which
            // leaves the result set unchanged.
            string sWhere = "1=1";
            // Nulls become "" so the later != "" checks and string concatenations work on every
            // filter. objName is not normalised here, which is why its checks test null
            // separately.
            strOPLB = strOPLB ?? ""; strBSTYPE = strBSTYPE ?? ""; strSALES = strSALES ?? ""; strOP = strOP ?? ""; strCUSTOMER = strCUSTOMER ?? "";
            strBSSOURCE = strBSSOURCE ?? ""; strBSSOURCEDETAIL = strBSSOURCEDETAIL ?? ""; strVESSEL = strVESSEL ?? ""; strVOYNO = strVOYNO ?? "";
            strEXPDATEBGN = strEXPDATEBGN ?? ""; strEXPDATEEND = strEXPDATEEND ?? ""; strETDDATEBGN = strETDDATEBGN ?? ""; strETDDATEEND = strETDDATEEND ?? "";
            strACCDATEBGN = strACCDATEBGN ?? ""; strACCDATEEND = strACCDATEEND ?? "";

            // CONVERT style 111 renders OPDATE as yyyy/mm/dd, and SUBSTRING keeps the first 10
            // characters. MONTHNAME therefore holds the whole day, while the ORDER BY keeps only
            // the first 7 characters (yyyy/mm).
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

            // The subquery must repeat the outer filters so the total covers the listed bills.
            // Here, as below, objName is matched against BSTYPE and strSALES still applies.
            strSql.AppendLine("(select SUM(TEU) from v_op_bill ");
            // Both the subquery and the outer query drop rows with a null BSTYPE or a null or
            // empty TEU. This keeps the summed total and the listed rows drawn from the same set
            // of bills.
            strSql.AppendLine("where BSTYPE is not NULL ");
            strSql.AppendLine("and TEU is not NULL and TEU<>'' ");
            // Each date bound is added only when its text is supplied, so a range can be open at
            // either end. For example, with only an end date set, every OPDATE up to the end of
            // that day matches.
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                strSql.AppendLine("and OPDATE>=@EXPDATEBGN");
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                strSql.AppendLine("and OPDATE<=@EXPDATEEND");
            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                strSql.AppendLine("and ETD>=@ETDDATEBGN");
            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                strSql.AppendLine("and ETD<=@ETDDATEEND");
            }

            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                strSql.AppendLine("and ACCDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                strSql.AppendLine("and ACCDATE<=@ACCDATEEND");
            }

            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                strSql.AppendLine("and CUSTOMERNAME=@CUSTOMER");
            }
            // Unlike the other filters, objName is skipped only when it is null, "undefined" or
            // "null". An empty objName still adds the clause and matches BSTYPE against an empty
            // string.
            if (objName != null && objName != "undefined" && objName != "null")
            {
                strSql.AppendLine("and BSTYPE=@OBJNAME");
            }
            if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                strSql.AppendLine("and SALE=@SALES");
            }
            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                strSql.AppendLine("and OP=@OP");
            }
            // In the subquery, this clause is added even when the objName clause above is already
            // present. If objName is "A" and strBSTYPE is "B", no row can satisfy both, SUM
            // returns NULL, and TEUAMOUNT comes out as an empty string in the output.
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                strSql.AppendLine("and BSTYPE=@BSTYPE");
            }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                strSql.AppendLine("and OPLB=@OPLB");
            }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                strSql.AppendLine("and VESSEL=@VESSEL");
            }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                strSql.AppendLine("and VOYNO=@VOYNO");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSql.AppendLine("and BSSOURCE=@BSSOURCE");
            }
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                strSql.AppendLine("and BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }
            // The subquery does not depend on the outer row, so every returned row carries the
            // same TEUAMOUNT value.
            strSql.AppendLine(") as TEUAMOUNT ");

            // The clause order differs from the subquery's, but all clauses are joined with AND,
            // so the order does not change which rows match.
            strSql.AppendLine("from v_op_bill ");
            strSql.AppendLine("where BSTYPE is not NULL ");
            strSql.AppendLine("and TEU is not NULL and TEU<>'' ");
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                strSql.AppendLine("and OPDATE>=@EXPDATEBGN");
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                strSql.AppendLine("and OPDATE<=@EXPDATEEND");
            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                strSql.AppendLine("and ETD>=@ETDDATEBGN");
            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                strSql.AppendLine("and ETD<=@ETDDATEEND");
            }

            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                strSql.AppendLine("and ACCDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                strSql.AppendLine("and ACCDATE<=@ACCDATEEND");
            }

            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                strSql.AppendLine("and CUSTOMERNAME=@CUSTOMER");
            }
            if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                strSql.AppendLine("and SALE=@SALES");
            }
            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                strSql.AppendLine("and OP=@OP");
            }
            // objName takes priority over strBSTYPE here. Only one of @OBJNAME or @BSTYPE filters
            // BSTYPE.
            if (objName != null && objName != "undefined" && objName != "null")
            {
                strSql.AppendLine("and BSTYPE=@OBJNAME");
            }
            else if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                strSql.AppendLine("and BSTYPE=@BSTYPE");
            }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                strSql.AppendLine("and OPLB=@OPLB");
            }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                strSql.AppendLine("and VESSEL=@VESSEL");
            }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                strSql.AppendLine("and VOYNO=@VOYNO");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSql.AppendLine("and BSSOURCE=@BSSOURCE");
            }
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                strSql.AppendLine("and BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }
            if (!string.IsNullOrEmpty(sWhere)) { strSql.AppendLine("and " + sWhere); }

            // Rows are grouped by month (yyyy/mm) and then ordered by TEU within each month, not
            // by the full day shown in MONTHNAME.
            strSql.AppendLine("order by  SUBSTRING(CONVERT(char(15), OPDATE, 111), 1, 7),TEU ");

            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            // Every parameter is added whether or not its clause was appended. Parameters that the
            // SQL does not reference have no effect on the query.
            db.AddInParameter(cmd, "@EXPDATEBGN", DbType.String, strEXPDATEBGN ?? "");
            // Appending " 23:59:59" lets a day-only end date include that whole day: "yyyy/mm/dd"
            // becomes "yyyy/mm/dd 23:59:59". When the end date is empty, the value is just "
            // 23:59:59", but no clause uses it.
            db.AddInParameter(cmd, "@EXPDATEEND", DbType.String, strEXPDATEEND + " 23:59:59");
            db.AddInParameter(cmd, "@ETDDATEBGN", DbType.String, strETDDATEBGN ?? "");
            db.AddInParameter(cmd, "@ETDDATEEND", DbType.String, strETDDATEEND + " 23:59:59");
            db.AddInParameter(cmd, "@ACCDATEBGN", DbType.String, strACCDATEBGN ?? "");
            db.AddInParameter(cmd, "@ACCDATEEND", DbType.String, strACCDATEEND + " 23:59:59");
            db.AddInParameter(cmd, "@CUSTOMER", DbType.String, strCUSTOMER ?? "");
            db.AddInParameter(cmd, "@OBJNAME", DbType.String, objName ?? "");
            db.AddInParameter(cmd, "@SALES", DbType.String, strSALES ?? "");
            db.AddInParameter(cmd, "@OP", DbType.String, strOP ?? "");
            db.AddInParameter(cmd, "@BSTYPE", DbType.String, strBSTYPE ?? "");
            db.AddInParameter(cmd, "@OPLB", DbType.String, strOPLB ?? "");
            db.AddInParameter(cmd, "@VESSEL", DbType.String, strVESSEL ?? "");
            db.AddInParameter(cmd, "@VOYNO", DbType.String, strVOYNO ?? "");
            db.AddInParameter(cmd, "@BSSOURCE", DbType.String, strBSSOURCE ?? "");
            db.AddInParameter(cmd, "@BSSOURCEDETAIL", DbType.String, strBSSOURCEDETAIL ?? "");
            string strlist = string.Empty;
            strlist = "[";
            // Each row becomes one object literal followed by a comma. MONTHNAME, TEU and
            // TEUAMOUNT go through Convert.ToString directly, while the text columns go through
            // EscapeJsonText. A DBNull value converts to "".
            using (IDataReader ir = db.ExecuteReader(cmd))
            {
                int iRow = 1;
                while (ir.Read())
                {
                    strlist += "{";
                    strlist += "MONTHNAME:\"" + Convert.ToString(ir["MONTHNAME"]) +
                                "\",MBLNO:\"" + EscapeJsonText(ir["MBLNO"]) +
                                 "\",CUSTOMERNAME:\"" + EscapeJsonText(ir["CUSTOMERNAME"]) +
                                 "\",CNTRTOTAL:\"" + EscapeJsonText(ir["CNTRTOTAL"]) +
                                  "\",PORTDISCHARGE:\"" + EscapeJsonText(ir["PORTDISCHARGE"]) +
                                   "\",OP:\"" + EscapeJsonText(ir["OP"]) +
                                    "\",SALE:\"" + EscapeJsonText(ir["SALE"]) +
                                     "\",BSSOURCE:\"" + EscapeJsonText(ir["BSSOURCE"]) +
                                     "\",BSTYPE:\"" + EscapeJsonText(ir["BSTYPE"]) +
                                     "\",LANE:\"" + EscapeJsonText(ir["LANE"]) +
                                     "\",TEU:\"" + Convert.ToString(ir["TEU"]) +
                                     "\",INPUTBY:\"" + EscapeJsonText(ir["INPUTBY"]) +
                                     "\",TEUAMOUNT:\"" + Convert.ToString(ir["TEUAMOUNT"]) + "\"";
                    strlist += "},";
                    iRow = iRow + 1;
                }

                ir.Close();
            }
            // Removes the comma after the last object. With no rows, strlist is still "[", nothing
            // is trimmed, and the result is "[]".
            if (strlist.EndsWith(","))
            {
                strlist = strlist.Substring(0, strlist.Length - 1);
            }
            strlist += "]";

            return strlist;
        }
        /// <summary>
        /// 核心客户毛利变动 明细
        /// </summary>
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
        public string GetCompareCustomerGainInfo(
            string objName,
            string strOPLB,
            string strBSTYPE,
            string strSALES,
            string strOP,
            string strCUSTOMER,
            string strBSSOURCE,
            string strBSSOURCEDETAIL,
            string strVESSEL,
            string strVOYNO,
            string strEXPDATEBGN,
            string strEXPDATEEND,
            string strETDDATEBGN,
            string strETDDATEEND,
            string strACCDATEBGN,
            string strACCDATEEND)
        {
            // Convert.ToString turns a missing COMPANYID session entry into an empty string rather
            // than null before it is passed on.
            string Info = GetCompareCustomerGainInfoList(Convert.ToString(Session["COMPANYID"]),
               objName,
               strOPLB,
               strBSTYPE,
               strSALES,
               strOP,
               strCUSTOMER,
               strBSSOURCE,
               strBSSOURCEDETAIL,
               strVESSEL,
               strVOYNO,
               strEXPDATEBGN,
               strEXPDATEEND,
               strETDDATEBGN,
               strETDDATEEND,
               strACCDATEBGN,
               strACCDATEEND);

            return Info;
        }
    }
}
