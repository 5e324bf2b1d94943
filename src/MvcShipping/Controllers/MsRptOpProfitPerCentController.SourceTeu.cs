/*
 * Builds bill listings from the v_op_bill view and returns them as a JSON-style array string for
 * the profit report. The private builder puts together one SQL statement: an outer query that
 * lists matching bills and a scalar subquery that sums TEU under the same filters, so every row
 * also carries that total. Both halves share one parameter dictionary, so each placeholder is
 * bound once even though it appears twice in the text. The rows are then read one by one and
 * joined into the output string. The public method takes the company id from the session and
 * passes it, with the caller's filters, to a list builder, returning that builder's string
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Text;
using CalbeRo.MvcShipping.Helper;
using System.Web.Hosting;
using System.Web.Routing;

namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public partial class MsRptOpProfitPerCentController : Controller
    {
        /// <summary>
        /// 获取源客户TEU情况简表
        /// </summary>
        private string  GetCompareSourceTEUInfoList(string companyID, string objName,
                                                  string strOPLB, string strBSTYPE, string strSALES, string strOP, string strCUSTOMER, string strBSSOURCE, string strBSSOURCEDETAIL,
                                                  string strVESSEL, string strVOYNO, string strEXPDATEBGN, string strEXPDATEEND, string strETDDATEBGN, string strETDDATEEND, string strACCDATEBGN,
                                                  string strACCDATEEND
                                                  )
        {
            // The SQL text is built here with @-named placeholders, while the matching values are
            // collected separately in parameters; the two are joined only when the command is
            // created.
            StringBuilder selectCondition = new StringBuilder();
            // Turning nulls into empty strings lets every filter test below compare strings only.
            // objName is left untouched, which is why its own tests check for null explicitly.
            strOPLB = strOPLB ?? ""; strBSTYPE = strBSTYPE ?? ""; strSALES = strSALES ?? ""; strOP = strOP ?? ""; strCUSTOMER = strCUSTOMER ?? "";
            strBSSOURCE = strBSSOURCE ?? ""; strBSSOURCEDETAIL = strBSSOURCEDETAIL ?? ""; strVESSEL = strVESSEL ?? ""; strVOYNO = strVOYNO ?? "";
            strEXPDATEBGN = strEXPDATEBGN ?? ""; strEXPDATEEND = strEXPDATEEND ?? ""; strETDDATEBGN = strETDDATEBGN ?? ""; strETDDATEEND = strETDDATEEND ?? "";
            strACCDATEBGN = strACCDATEBGN ?? ""; strACCDATEEND = strACCDATEEND ?? "";
            // The subquery and the outer query use the same placeholder names. A second assignment
            // to a key stores the same value again, so each name ends up bound once.
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            // This value is appended near the end as "and 1=1", which matches every row.
            string WhereConfition = "1=1";
            // Style 111 formats the date as yyyy/mm/dd, and the first 10 characters keep that
            // whole date, so MONTHNAME actually holds the day.
            selectCondition.AppendLine("select SUBSTRING(CONVERT(char(15), OPDATE, 111), 1, 10) MONTHNAME,MBLNO, ");
            selectCondition.AppendLine("CUSTOMERNAME, ");
            selectCondition.AppendLine("CNTRTOTAL, ");
            selectCondition.AppendLine("PORTDISCHARGE, ");
            selectCondition.AppendLine("OP, ");
            selectCondition.AppendLine("SALE, ");
            selectCondition.AppendLine("BSSOURCE, ");
            selectCondition.AppendLine("BSTYPE, ");
            selectCondition.AppendLine("LANE,  ");
            selectCondition.AppendLine("TEU,  ");
            selectCondition.AppendLine("INPUTBY, ");

            // This subquery does not refer to the outer row, so every returned row gets the same
            // TEUAMOUNT: the TEU total over all rows that pass the same filters. If a filter is
            // added to only one half, the total stops matching the listed rows.
            selectCondition.AppendLine("(select SUM(TEU) from v_op_bill ");
            selectCondition.AppendLine("where BSSOURCE is not NULL ");
            // Rows whose TEU is missing or blank are left out of both the sum and the listing,
            // because the outer query repeats this test.
            selectCondition.AppendLine("and TEU is not NULL and TEU<>'' ");
            // Each filter is skipped when its value is empty or is the literal text "undefined" or
            // "null". Otherwise it adds one AND clause and records its value under the placeholder
            // name.
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                // Start bounds are passed as given, so a date-only value compares as the start of
                // that day.
                selectCondition.AppendLine("and OPDATE>=@EXPDATEBGN");
                parameters["@EXPDATEBGN"] = strEXPDATEBGN;
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                selectCondition.AppendLine("and OPDATE<=@EXPDATEEND");
                // Adding " 23:59:59" makes a date-only end bound cover the whole last day. For
                // example, "yyyy-mm-dd" becomes "yyyy-mm-dd 23:59:59", so bills later on that day
                // still match.
                parameters["@EXPDATEEND"] = strEXPDATEEND + " 23:59:59";

            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                // The ETD range follows the same pattern as the OPDATE range: the start is used as
                // given and the end is extended to the day's last second.
                selectCondition.AppendLine("and ETD>=@ETDDATEBGN");
                parameters["@ETDDATEBGN"] = strETDDATEBGN;

            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                selectCondition.AppendLine("and ETD<=@ETDDATEEND");
                parameters["@ETDDATEEND"] = strETDDATEEND + " 23:59:59";

            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                // The ACCDATE range uses the same start and end handling as the two date ranges
                // above.
                selectCondition.AppendLine("and ACCDATE>=@ACCDATEBGN");
                parameters["@ACCDATEBGN"] = strACCDATEBGN;

            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                selectCondition.AppendLine("and ACCDATE<=@ACCDATEEND");
                parameters["@ACCDATEEND"] = strACCDATEEND + " 23:59:59";

            }
            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                // Customer, sales, operator, type, OPLB, vessel and voyage filters are exact
                // equality matches, not partial matches.
                selectCondition.AppendLine("and CUSTOMERNAME=@CUSTOMER");
                parameters["@CUSTOMER"] = strCUSTOMER;

            }
            // In the subquery strSALES always applies when given, whatever objName holds.
            if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                selectCondition.AppendLine("and SALE=@SALES");
                parameters["@SALES"] = strSALES;
            }

            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                selectCondition.AppendLine("and OP=@OP");
                parameters["@OP"] = strOP;
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                selectCondition.AppendLine("and BSTYPE=@BSTYPE");
                parameters["@BSTYPE"] = strBSTYPE;

            }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                selectCondition.AppendLine("and OPLB=@OPLB");
                parameters["@OPLB"] = strOPLB;

            }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                selectCondition.AppendLine("and VESSEL=@VESSEL");
                parameters["@VESSEL"] = strVESSEL;

            }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                selectCondition.AppendLine("and VOYNO=@VOYNO");
                parameters["@VOYNO"] = strVOYNO;

            }
            // Inside the subquery objName narrows by BSSOURCE and takes the place of strBSSOURCE.
            // Unlike the other filters, a real null here also counts as absent.
            if (objName != "undefined" && objName != "null" && objName != null)
            {
                selectCondition.AppendLine("and BSSOURCE=@OBJNAME");
                parameters["@OBJNAME"] = objName;
            }
            else
            {
                if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
                {
                    selectCondition.AppendLine("and BSSOURCE=@BSSOURCE");
                    parameters["@BSSOURCE"] = strBSSOURCE;

                }
            }
            // The detail filter is applied on top of whichever BSSOURCE filter was chosen above.
            // It is not replaced by objName.
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                selectCondition.AppendLine("and BSSOURCEDETAIL=@BSSOURCEDETAIL");
                parameters["@BSSOURCEDETAIL"] = strBSSOURCEDETAIL;

            }

            // This closes the subquery. The outer query that follows must apply the same filters
            // in the same way for TEUAMOUNT to equal the sum of the listed TEU values.
            selectCondition.AppendLine(") as TEUAMOUNT ");
            selectCondition.AppendLine("from v_op_bill   ");
            selectCondition.AppendLine("where BSSOURCE is not NULL ");
            selectCondition.AppendLine("and TEU is not NULL and TEU<>'' ");
            // The outer filters repeat the subquery's filters. Writing to the same dictionary keys
            // again leaves their values unchanged.
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                selectCondition.AppendLine("and OPDATE>=@EXPDATEBGN");
                parameters["@EXPDATEBGN"] = strEXPDATEBGN;
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                selectCondition.AppendLine("and OPDATE<=@EXPDATEEND");
                parameters["@EXPDATEEND"] = strEXPDATEEND + " 23:59:59";

            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                selectCondition.AppendLine("and ETD>=@ETDDATEBGN");
                parameters["@ETDDATEBGN"] = strETDDATEBGN;

            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                selectCondition.AppendLine("and ETD<=@ETDDATEEND");
                parameters["@ETDDATEEND"] = strETDDATEEND + " 23:59:59";

            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                selectCondition.AppendLine("and ACCDATE>=@ACCDATEBGN");
                parameters["@ACCDATEBGN"] = strACCDATEBGN;

            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                selectCondition.AppendLine("and ACCDATE<=@ACCDATEEND");
                parameters["@ACCDATEEND"] = strACCDATEEND + " 23:59:59";

            }
            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                selectCondition.AppendLine("and CUSTOMERNAME=@CUSTOMER");
                parameters["@CUSTOMER"] = strCUSTOMER;

            }
            if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                selectCondition.AppendLine("and SALE=@SALES");
                parameters["@SALES"] = strSALES;
            }
            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                selectCondition.AppendLine("and OP=@OP");
                parameters["@OP"] = strOP;
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                selectCondition.AppendLine("and BSTYPE=@BSTYPE");
                parameters["@BSTYPE"] = strBSTYPE;

            }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                selectCondition.AppendLine("and OPLB=@OPLB");
                parameters["@OPLB"] = strOPLB;

            }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                selectCondition.AppendLine("and VESSEL=@VESSEL");
                parameters["@VESSEL"] = strVESSEL;

            }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                selectCondition.AppendLine("and VOYNO=@VOYNO");
                parameters["@VOYNO"] = strVOYNO;

            }
            // In the outer query objName narrows by BSSOURCE and takes the place of strBSSOURCE,
            // as it does in the subquery.
            if (objName != "undefined" && objName != "null" && objName != null)
            {
                selectCondition.AppendLine("and BSSOURCE=@OBJNAME");
                parameters["@OBJNAME"] = objName;

            }
            else
            {
                if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
                {
                    selectCondition.AppendLine("and BSSOURCE=@BSSOURCE");
                    parameters["@BSSOURCE"] = strBSSOURCE;

                }
            }

            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                selectCondition.AppendLine("and BSSOURCEDETAIL=@BSSOURCEDETAIL");
                parameters["@BSSOURCEDETAIL"] = strBSSOURCEDETAIL;

            }
            // WhereConfition is set once above and never changes, so this branch always runs.
            if (!String.IsNullOrEmpty(WhereConfition))
            {
                selectCondition.AppendLine("and " + WhereConfition);
            }
            // The sort key keeps 7 characters, which is yyyy/mm. Rows in the same month are
            // therefore ordered by TEU, not by day, even though MONTHNAME shows the full date.
            selectCondition.AppendLine("order by  SUBSTRING(CONVERT(char(15), OPDATE, 111), 1, 7),TEU ");       

            // With no name given, Enterprise Library creates the default database from
            // configuration.
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand command = database.GetSqlStringCommand(selectCondition.ToString());
            // Every value is bound as DbType.String, including dates, so the database converts
            // them when it compares against the date columns.
            foreach (KeyValuePair<string, string> parameter in parameters)
            {
                database.AddInParameter(command, parameter.Key, DbType.String, parameter.Value);
            }
            string json = string.Empty;
            // The output is built by string concatenation rather than by a serializer.
            json = "[";
            using (IDataReader reader = database.ExecuteReader(command))
            {
                int index = 1;

                // Each row becomes one object with a fixed key order. Changing the order in the
                // reader does not change the output.
                while (reader.Read())
                {
                    json += "{";

                    // Keys are written without quotes and every value, including TEU and
                    // TEUAMOUNT, is written as a quoted string. JavaScriptStringEncode escapes
                    // quotes and backslashes so values cannot break the literal. Convert.ToString
                    // turns a database null into an empty string.
                    json = json + "MONTHNAME:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(reader["MONTHNAME"])) + "\",MBLNO:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(reader["MBLNO"])) + "\",CUSTOMERNAME:\"" + 
                        HttpUtility.JavaScriptStringEncode(Convert.ToString(reader["CUSTOMERNAME"])) + "\",CNTRTOTAL:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(reader["CNTRTOTAL"])) + "\",PORTDISCHARGE:\"" +
                        HttpUtility.JavaScriptStringEncode(Convert.ToString(reader["PORTDISCHARGE"])) + "\",OP:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(reader["OP"])) + "\",SALE:\"" +
                        HttpUtility.JavaScriptStringEncode(Convert.ToString(reader["SALE"])) + "\",BSSOURCE:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(reader["BSSOURCE"])) + "\",BSTYPE:\"" +
                        HttpUtility.JavaScriptStringEncode(Convert.ToString(reader["BSTYPE"])) + "\",LANE:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(reader["LANE"])) + "\",TEU:\"" +
                        HttpUtility.JavaScriptStringEncode(Convert.ToString(reader["TEU"])) + "\",INPUTBY:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(reader["INPUTBY"])) + "\",TEUAMOUNT:\"" +
                        HttpUtility.JavaScriptStringEncode(Convert.ToString(reader["TEUAMOUNT"])) + "\"";

                    // Each object ends with a comma, and the comma after the last one is removed
                    // after the loop.
                    json += "},";
                    index++;
                }
                reader.Close();
            }
            // This drops the trailing comma, which is present when at least one row
            // was read.
            if (json.EndsWith(",")) json = json.Substring(0, json.Length - 1);
            // When no rows match, the result is "[]".
            json += "]";
            return json;
        }

        /// <summary>
        /// 提成毛利对比表
        /// </summary>
        public string GetCompareSaleGainInfo(
                                                    string objName,
                                                    string strOPLB, string strBSTYPE, string strSALES, string strOP, string strCUSTOMER, string strBSSOURCE, string strBSSOURCEDETAIL,
                                                    string strVESSEL, string strVOYNO, string strEXPDATEBGN, string strEXPDATEEND, string strETDDATEBGN, string strETDDATEEND, string strACCDATEBGN,
                                                    string strACCDATEEND
                                                    )
        {
            // Convert.ToString turns a missing session entry into an empty string, so the call
            // still goes ahead without a company id.
            string json = GetCompareSaleGainInfoList(Convert.ToString(Session["COMPANYID"]),
                                                    objName, strOPLB, strBSTYPE, strSALES, strOP, strCUSTOMER, strBSSOURCE, strBSSOURCEDETAIL,
                                                    strVESSEL, strVOYNO, strEXPDATEBGN, strEXPDATEEND, strETDDATEBGN, strETDDATEEND, strACCDATEBGN,
                                                    strACCDATEEND
                                                    );

            return json;
        }
    }
}
