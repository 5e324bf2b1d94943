/*
 * Builds a SQL Server query over v_op_bill from optional report filters, runs it, and returns the
 * matching bills as a hand-assembled array of objects in text form. The same filter clauses are
 * emitted twice: once inside a scalar subquery that sums TEU, and once in the outer WHERE. As a
 * result, every row carries the total TEU of the whole filtered set. Filter values reach SQL only
 * as named parameters; the inputs decide only which clauses appear. The public action reads the
 * company from session and passes the filters on to a separate list builder.
 */
using CalbeRo.MvcShipping.Helper;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public partial class MsRptOpProfitPerCentController : Controller
    {
        /// <summary>
        /// Each string after objName is a filter. A filter counts as absent when it is null, empty,
        /// or the literal text "undefined" or "null".
        /// </summary>
        private string GetCompareSaleTEUInfoList(string companyID, string objName, string strOPLB, string strBSTYPE,
            string strSALES, string strOP, string strCUSTOMER, string strBSSOURCE, string strBSSOURCEDETAIL,
            string strVESSEL, string strVOYNO, string strEXPDATEBGN, string strEXPDATEEND, string strETDDATEBGN,
            string strETDDATEEND, string strACCDATEBGN, string strACCDATEEND)
        {
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            string strCondition = "1=1";
            // Nulls become empty strings so the later != "" tests and the parameter values never
            // see null. objName is left as it is and gets its own test.
            strOPLB = strOPLB ?? ""; strBSTYPE = strBSTYPE ?? ""; strSALES = strSALES ?? ""; strOP = strOP ?? ""; strCUSTOMER = strCUSTOMER ?? "";
            strBSSOURCE = strBSSOURCE ?? ""; strBSSOURCEDETAIL = strBSSOURCEDETAIL ?? ""; strVESSEL = strVESSEL ?? ""; strVOYNO = strVOYNO ?? "";
            strEXPDATEBGN = strEXPDATEBGN ?? ""; strEXPDATEEND = strEXPDATEEND ?? ""; strETDDATEBGN = strETDDATEBGN ?? ""; strETDDATEEND = strETDDATEEND ?? "";
            strACCDATEBGN = strACCDATEBGN ?? ""; strACCDATEEND = strACCDATEEND ?? "";
            // Style 111 renders OPDATE as yyyy/mm/dd, and the ten-character substring keeps that
            // whole text. MONTHNAME therefore holds a full day value, not just the month.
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
            // This subquery has no link to the outer row, so it yields one number. That number is
            // the TEU sum over all bills passing the same filters, repeated on every returned row.
            // The two clause lists below must stay identical, or TEUAMOUNT stops matching the rows
            // shown.
            strSql.AppendLine("(select SUM(TEU) from v_op_bill ");
            strSql.AppendLine("where SALE is not NULL ");
            strSql.AppendLine("and TEU is not NULL and TEU<>'' ");
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            { strSql.AppendLine("and OPDATE>=@EXPDATEBGN"); }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            { strSql.AppendLine("and OPDATE<=@EXPDATEEND"); }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            { strSql.AppendLine("and ETD>=@ETDDATEBGN"); }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            { strSql.AppendLine("and ETD<=@ETDDATEEND"); }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            { strSql.AppendLine("and ACCDATE>=@ACCDATEBGN"); }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            { strSql.AppendLine("and ACCDATE<=@ACCDATEEND"); }
            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            { strSql.AppendLine("and CUSTOMERNAME=@CUSTOMER"); }
            // objName is tested only against null and the two literal words. An empty objName
            // therefore still adds SALE=@OBJNAME and matches bills whose SALE is empty. Whenever
            // objName passes this test it wins, and strSALES is ignored.
            if (objName != "undefined" && objName != "null" && objName != null)
            { strSql.AppendLine("and SALE=@OBJNAME"); }
            else if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            { strSql.AppendLine("and SALE=@SALES"); }
            if (strOP != "" && strOP != "undefined" && strOP != "null")
            { strSql.AppendLine("and OP=@OP"); }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            { strSql.AppendLine("and BSTYPE=@BSTYPE"); }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            { strSql.AppendLine("and OPLB=@OPLB"); }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            { strSql.AppendLine("and VESSEL=@VESSEL"); }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            { strSql.AppendLine("and VOYNO=@VOYNO"); }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            { strSql.AppendLine("and BSSOURCE=@BSSOURCE"); }
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            { strSql.AppendLine("and BSSOURCEDETAIL=@BSSOURCEDETAIL"); }
            strSql.AppendLine(") as TEUAMOUNT ");
            strSql.AppendLine("from v_op_bill  ");
            strSql.AppendLine("where SALE is not NULL ");
            strSql.AppendLine("and TEU is not NULL and TEU<>'' ");
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            { strSql.AppendLine("and OPDATE>=@EXPDATEBGN"); }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            { strSql.AppendLine("and OPDATE<=@EXPDATEEND"); }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            { strSql.AppendLine("and ETD>=@ETDDATEBGN"); }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            { strSql.AppendLine("and ETD<=@ETDDATEEND"); }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            { strSql.AppendLine("and ACCDATE>=@ACCDATEBGN"); }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            { strSql.AppendLine("and ACCDATE<=@ACCDATEEND"); }
            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            { strSql.AppendLine("and CUSTOMERNAME=@CUSTOMER"); }
            if (objName != "undefined" && objName != "null" && objName != null)
            { strSql.AppendLine("and SALE=@OBJNAME"); }
            else if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            { strSql.AppendLine("and SALE=@SALES"); }
            if (strOP != "" && strOP != "undefined" && strOP != "null")
            { strSql.AppendLine("and OP=@OP"); }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            { strSql.AppendLine("and BSTYPE=@BSTYPE"); }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            { strSql.AppendLine("and OPLB=@OPLB"); }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            { strSql.AppendLine("and VESSEL=@VESSEL"); }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            { strSql.AppendLine("and VOYNO=@VOYNO"); }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            { strSql.AppendLine("and BSSOURCE=@BSSOURCE"); }
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            { strSql.AppendLine("and BSSOURCEDETAIL=@BSSOURCEDETAIL"); }
            if (!string.IsNullOrEmpty(strCondition)) { strSql.AppendLine("and " + strCondition); }
            // Sorting uses the first seven characters of the style-111 date, i.e. yyyy/mm, and
            // then TEU within each month.
            strSql.AppendLine("order by  SUBSTRING(CONVERT(char(15), OPDATE, 111), 1, 7),TEU ");

            // CreateDatabase with no name uses the default connection configured for the
            // Enterprise Library data block.
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            // All fifteen parameters are added whether or not their clauses were appended. The
            // command simply leaves unreferenced ones unused, so the SQL text alone decides which
            // filters apply.
            db.AddInParameter(cmd, "@EXPDATEBGN", DbType.String, strEXPDATEBGN ?? "");
            // End dates get " 23:59:59" appended so that a day-only value also includes bills
            // stamped later that day under the <= test. An empty end date becomes just the time
            // text, but in that case its clause was never appended.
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
            // The result is built by concatenation: "[" first, then one "{...}," per row, then the
            // trailing comma is trimmed and "]" added.
            string rows = string.Empty;
            rows = "[";
            using (IDataReader idr = db.ExecuteReader(cmd))
            {
                while (idr.Read())
                {
                    rows += "{";
                    // Keys are written bare and every value is quoted as text. MONTHNAME, TEU and
                    // TEUAMOUNT go through Convert.ToString only, which turns a database null into
                    // an empty string. The other columns pass through EscapeJsonText.
                    rows += "MONTHNAME:\"" + Convert.ToString(idr["MONTHNAME"]) + "\",MBLNO:\"" + EscapeJsonText(idr["MBLNO"]) + "\",CUSTOMERNAME:\"" + EscapeJsonText(idr["CUSTOMERNAME"]) + "\",CNTRTOTAL:\"" + EscapeJsonText(idr["CNTRTOTAL"]) + "\",PORTDISCHARGE:\"" + EscapeJsonText(idr["PORTDISCHARGE"]) + "\",OP:\"" + EscapeJsonText(idr["OP"]) + "\",SALE:\"" + EscapeJsonText(idr["SALE"]) + "\",BSSOURCE:\"" + EscapeJsonText(idr["BSSOURCE"]) + "\",BSTYPE:\"" + EscapeJsonText(idr["BSTYPE"]) + "\",LANE:\"" + EscapeJsonText(idr["LANE"]) + "\",TEU:\"" + Convert.ToString(idr["TEU"]) + "\",INPUTBY:\"" + EscapeJsonText(idr["INPUTBY"]) + "\",TEUAMOUNT:\"" + Convert.ToString(idr["TEUAMOUNT"]) + "\"";
                    rows += "},";
                }
                idr.Close();
            }
            // Two rows give "[{...},{...}," which becomes "[{...},{...}]". No rows leaves "[" with
            // no comma, so the result is "[]".
            if (rows.EndsWith(","))
            {
                rows = rows.Substring(0, rows.Length - 1);
            }
            rows += "]";
            return rows;
        }

        /// <summary>
        /// Public action returning text. It takes the same filters as the TEU list but no company
        /// argument; it supplies the company itself from session.
        /// </summary>
        public string GetCompareBsTypeGainInfo(string objName, string strOPLB, string strBSTYPE, string strSALES,
            string strOP, string strCUSTOMER, string strBSSOURCE, string strBSSOURCEDETAIL, string strVESSEL,
            string strVOYNO, string strEXPDATEBGN, string strEXPDATEEND, string strETDDATEBGN, string strETDDATEEND,
            string strACCDATEBGN, string strACCDATEEND)
        {
            // Convert.ToString on a missing session entry yields an empty string rather than null,
            // so the callee always receives a company string.
            string rows = this.GetCompareBsTypeGainInfoList(Convert.ToString(Session["COMPANYID"]), objName, strOPLB, strBSTYPE, strSALES, strOP,
                strCUSTOMER, strBSSOURCE, strBSSOURCEDETAIL, strVESSEL, strVOYNO, strEXPDATEBGN
                , strEXPDATEEND, strETDDATEBGN, strETDDATEEND, strACCDATEBGN, strACCDATEEND);
            return rows;
        }
    }
}
