/*
 * Builds the per-bill profit listing for a report page. A SQL query over v_op_bill joined to
 * v_op_gain_sum is assembled from optional filter strings, run through the Enterprise Library data
 * block, and its rows are written by hand into a JSON-style array string. Each row carries the
 * bill's own debit-minus-credit amounts for the RMB, USD, other and total columns, together with
 * grand totals that scalar subqueries compute under the same filters, so a client can compare one
 * bill against the whole set. The filter tests are repeated for each of the four subqueries and
 * for the outer WHERE, so all five blocks must stay in step when a filter is added or changed. The
 * public action at the end reads the company ID from session and passes its arguments to
 * GetCompareAmountArrearageInfoList.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using NPOI.HSSF.Util;
using NPOI.HSSF.UserModel;
using NPOI.POIFS.FileSystem;
using NPOI.SS.UserModel;
using CalbeRo.MvcShipping.Helper;
using System.Web.Mvc;

namespace CalbeRo.MvcShipping.Controllers
{
    public partial class MsRptOpProfitCompareController : Controller
    {
        
        /// <summary>
        /// Returns a string such as [{MONTHNAME:"...",...},{...}], or [] when no row matches. A
        /// filter argument counts as absent when it is empty, null, or the literal text "undefined"
        /// or "null", so a value forwarded from client script with nothing selected adds no
        /// condition. Every filter that is present narrows both the listed rows and the four grand
        /// totals in the same way.
        /// </summary>
        private string GetCompareAmountGainInfoList(string companyID, string strOPYear, string strOPMonth, string strParam, string strBSSOURCE, string strSALE, string strBSTYPE, string strCUSTOMERNAME, string strLANE, string strOPLBNAME, string strACCDATEBGN, string strACCDATEEND)
        {
            StringBuilder strSql = new StringBuilder();
            // This is never empty, so the outer WHERE always ends with "and 1=1", which leaves the
            // result unchanged.
            string strWhere = "1=1";
            // Null arguments become empty strings here, so the filter tests below need no null
            // case. strLANE is not coalesced here, so each of its tests checks for null
            // explicitly.
            strOPYear = strOPYear ?? ""; strOPMonth = strOPMonth ?? ""; strACCDATEBGN = strACCDATEBGN ?? ""; strACCDATEEND = strACCDATEEND ?? "";
            strCUSTOMERNAME = strCUSTOMERNAME ?? ""; strSALE = strSALE ?? ""; strBSTYPE = strBSTYPE ?? ""; strOPLBNAME = strOPLBNAME ?? ""; strBSSOURCE = strBSSOURCE ?? "";
            // Style 111 renders OPDATE as yyyy/mm/dd, so the first 10 characters are the date
            // without a time. That full day is what the MONTHNAME column holds.
            strSql.AppendLine("select SUBSTRING(CONVERT(char(15),A.OPDATE, 111), 1, 10) MONTHNAME,A.MBLNO,  ");
            strSql.AppendLine("A.CUSTOMERNAME, ");
            strSql.AppendLine("A.CNTRTOTAL, ");
            strSql.AppendLine("A.PORTDISCHARGE, ");
            strSql.AppendLine("A.OP, ");
            strSql.AppendLine("A.SALE, ");
            strSql.AppendLine("A.BSSOURCE, ");
            strSql.AppendLine("A.BSTYPE, ");
            strSql.AppendLine("A.LANE,  ");
            // Each amount is debit minus credit for one currency of this bill. For example, RMBDR
            // 1500 and RMBCR 1200 give 300.
            strSql.AppendLine("(B.RMBDR-B.RMBCR) AS RMBAMOUNT, ");
            // This subquery is not correlated with the outer row. It sums the same difference
            // across every bill that passes the same filters, so each returned row repeats one
            // grand total. The NOT NULL test drops bills with no gain row, because the left join
            // yields NULL for them.
            strSql.AppendLine("(select SUM(B1.RMBDR-B1.RMBCR) from v_op_bill as A1 ");
            strSql.AppendLine("left join v_op_gain_sum as B1 on A1.BSNO=B1.BSNO ");
            strSql.AppendLine("where B1.RMBDR is not NULL and B1.RMBCR is not NULL ");
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                // Characters 1-4 of yyyy/mm/dd are the year, so @OPYEAR must be four digits to
                // match.
                strSql.AppendLine("and SUBSTRING(CONVERT(char(15), A1.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                // Characters 6-7 are the zero-padded month, so July must arrive as "07"; a value
                // of "7" matches nothing.
                strSql.AppendLine("and SUBSTRING(CONVERT(char(15), A1.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                // OPDATE is compared with the start date text as given. The end date gets a time
                // appended when its parameter is added further down.
                strSql.AppendLine("and A1.OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                strSql.AppendLine("and A1.OPDATE<=@ACCDATEEND");
            }
            if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                strSql.AppendLine("and A1.CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                strSql.AppendLine("and A1.SALE=@SALE");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                strSql.AppendLine("and A1.BSTYPE=@BSTYPE");
            }
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                strSql.AppendLine("and A1.OPLB=@OPLBNAME");
            }
            // This uses the same absent-value rule as the other filters, with the null check
            // needed because strLANE kept its null.
            if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                strSql.AppendLine("and A1.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSql.AppendLine("and A1.BSSOURCE=@BSSOURCE");
            }
            // This closes the RMB total. The USD, other and total subqueries that follow repeat
            // the same filter list against the aliases A2/B2, A4/B4 and A3/B3.
            strSql.AppendLine(") as SUMRMBAMOUNT, ");
            strSql.AppendLine("(B.USDDR-B.USDCR) AS USDAMOUNT, ");
            // The USD total skips bills whose USD debit or credit is NULL, independently of
            // whether the other currencies are present.
            strSql.AppendLine("(select SUM(B2.USDDR-B2.USDCR) from v_op_bill as A2 ");
            strSql.AppendLine("left join v_op_gain_sum as B2 on A2.BSNO=B2.BSNO ");
            strSql.AppendLine("where B2.USDDR is not NULL and B2.USDCR is not NULL ");
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                strSql.AppendLine("and SUBSTRING(CONVERT(char(15), A2.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                strSql.AppendLine("and SUBSTRING(CONVERT(char(15), A2.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                strSql.AppendLine("and A2.OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                strSql.AppendLine("and A2.OPDATE<=@ACCDATEEND");
            }
            if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                strSql.AppendLine("and A2.CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                strSql.AppendLine("and A2.SALE=@SALE");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                strSql.AppendLine("and A2.BSTYPE=@BSTYPE");
            }
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                strSql.AppendLine("and A2.OPLB=@OPLBNAME");
            }
            if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                strSql.AppendLine("and A2.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSql.AppendLine("and A2.BSSOURCE=@BSSOURCE");
            }
            strSql.AppendLine(") as SUMUSDAMOUNT, ");
            strSql.AppendLine("(B.OTDR-B.OTCR) OTAMOUNT, ");
            // The other-currency total uses aliases A4/B4 and follows the same pattern as the RMB
            // and USD totals.
            strSql.AppendLine("(select SUM(B4.OTDR-B4.OTCR) from v_op_bill as A4 ");
            strSql.AppendLine("left join v_op_gain_sum as B4 on A4.BSNO=B4.BSNO ");
            strSql.AppendLine("where B4.OTDR is not NULL and B4.OTCR is not NULL ");
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                strSql.AppendLine("and SUBSTRING(CONVERT(char(15), A4.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                strSql.AppendLine("and SUBSTRING(CONVERT(char(15), A4.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                strSql.AppendLine("and A4.OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                strSql.AppendLine("and A4.OPDATE<=@ACCDATEEND");
            }
            if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                strSql.AppendLine("and A4.CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                strSql.AppendLine("and A4.SALE=@SALE");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                strSql.AppendLine("and A4.BSTYPE=@BSTYPE");
            }
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                strSql.AppendLine("and A4.OPLB=@OPLBNAME");
            }
            if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                strSql.AppendLine("and A4.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSql.AppendLine("and A4.BSSOURCE=@BSSOURCE");
            }
            strSql.AppendLine(") as SUMOTAMOUNT, ");
            strSql.AppendLine("(B.TTLDR-B.TTLCR) TTLAMOUNT,  ");
            // The grand total uses aliases A3/B3 and the same NOT NULL test as the outer query.
            // Its value is rounded when the rows are read.
            strSql.AppendLine("(select SUM(B3.TTLDR-B3.TTLCR) from v_op_bill as A3 ");
            strSql.AppendLine("left join v_op_gain_sum as B3 on A3.BSNO=B3.BSNO ");
            strSql.AppendLine("where B3.TTLDR is not NULL and B3.TTLCR is not NULL ");
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                strSql.AppendLine("and SUBSTRING(CONVERT(char(15), A3.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                strSql.AppendLine("and SUBSTRING(CONVERT(char(15), A3.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                strSql.AppendLine("and A3.OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                strSql.AppendLine("and A3.OPDATE<=@ACCDATEEND");
            }
            if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                strSql.AppendLine("and A3.CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                strSql.AppendLine("and A3.SALE=@SALE");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                strSql.AppendLine("and A3.BSTYPE=@BSTYPE");
            }
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                strSql.AppendLine("and A3.OPLB=@OPLBNAME");
            }
            if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                strSql.AppendLine("and A3.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSql.AppendLine("and A3.BSSOURCE=@BSSOURCE");
            }
            strSql.AppendLine(") as SUMTTLAMOUNT, ");
            strSql.AppendLine("A.INPUTBY ");
            // The outer query reads the same views. Requiring non-null TTLDR and TTLCR removes
            // bills without a gain row, so TTLAMOUNT is never NULL in the rows read below. RMB,
            // USD and other amounts can still be NULL.
            strSql.AppendLine("from v_op_bill as A ");
            strSql.AppendLine("left join v_op_gain_sum as B on A.BSNO=B.BSNO ");
            strSql.AppendLine("where ");
            strSql.AppendLine("B.TTLDR is not NULL and B.TTLCR is not NULL  ");
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                strSql.AppendLine("and SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                strSql.AppendLine("and SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                strSql.AppendLine("and A.OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                strSql.AppendLine("and A.OPDATE<=@ACCDATEEND");
            }
            if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                strSql.AppendLine("and A.CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                strSql.AppendLine("and A.SALE=@SALE");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                strSql.AppendLine("and A.BSTYPE=@BSTYPE");
            }
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                strSql.AppendLine("and A.OPLB=@OPLBNAME");
            }
            if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                strSql.AppendLine("and A.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSql.AppendLine("and A.BSSOURCE=@BSSOURCE");
            }
            if (!string.IsNullOrEmpty(strWhere))
            {
                strSql.AppendLine("and " + strWhere);
            }
            // Rows sort by the date text, then by total amount. Because the text is yyyy/mm/dd,
            // text order matches date order.
            strSql.AppendLine("order by  SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 1, 10),TTLAMOUNT ");

            // This uses the default database configured for the Enterprise Library data block.
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            // All ten parameters are added whether or not the query text refers to them. A
            // parameter the SQL does not mention has no effect.
            db.AddInParameter(cmd, "@OPYEAR", DbType.String, strOPYear ?? string.Empty);
            db.AddInParameter(cmd, "@OPMONTH", DbType.String, strOPMonth ?? string.Empty);
            db.AddInParameter(cmd, "@ACCDATEBGN", DbType.String, strACCDATEBGN ?? string.Empty);
            // Appending 23:59:59 makes the end date cover its whole day, so rows timed late on
            // that day are kept. When the end date is empty, the value is just " 23:59:59", but no
            // condition uses it.
            db.AddInParameter(cmd, "@ACCDATEEND", DbType.String, strACCDATEEND + " 23:59:59");
            db.AddInParameter(cmd, "@CUSTOMERNAME", DbType.String, strCUSTOMERNAME ?? string.Empty);
            db.AddInParameter(cmd, "@SALE", DbType.String, strSALE ?? string.Empty);
            db.AddInParameter(cmd, "@BSTYPE", DbType.String, strBSTYPE ?? string.Empty);
            db.AddInParameter(cmd, "@OPLBNAME", DbType.String, strOPLBNAME ?? string.Empty);
            db.AddInParameter(cmd, "@LANE", DbType.String, strLANE ?? string.Empty);
            db.AddInParameter(cmd, "@BSSOURCE", DbType.String, strBSSOURCE ?? string.Empty);
            // The array is built by string concatenation in the order rows are read, so the client
            // sees the ORDER BY order.
            string recordInfo = string.Empty;
            recordInfo = "[";
            // The using block disposes the reader even when a row fails to convert partway
            // through.
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                int i = 1;
                while (dr.Read())
                {
                    recordInfo += "{";
                    // Every field is written as a quoted string, including numbers, and keys are
                    // written without quotes. Backslashes and double quotes in text values are
                    // escaped.
                    recordInfo += "MONTHNAME:\"" + Convert.ToString(dr["MONTHNAME"]) + "\",";
                    // Text columns go through ToJsonText. MONTHNAME and the amount columns use
                    // Convert.ToString directly, because they hold dates and numbers.
                    recordInfo += "MBLNO:\"" + ToJsonText(dr["MBLNO"]) + "\",";
                    recordInfo += "CUSTOMERNAME:\"" + ToJsonText(dr["CUSTOMERNAME"]) + "\",";
                    recordInfo += "CNTRTOTAL:\"" + ToJsonText(dr["CNTRTOTAL"]) + "\",";
                    recordInfo += "PORTDISCHARGE:\"" + ToJsonText(dr["PORTDISCHARGE"]) + "\",";
                    recordInfo += "OP:\"" + ToJsonText(dr["OP"]) + "\",";
                    recordInfo += "SALE:\"" + ToJsonText(dr["SALE"]) + "\",";
                    recordInfo += "BSSOURCE:\"" + ToJsonText(dr["BSSOURCE"]) + "\",";
                    recordInfo += "BSTYPE:\"" + ToJsonText(dr["BSTYPE"]) + "\",";
                    recordInfo += "LANE:\"" + ToJsonText(dr["LANE"]) + "\",";
                    // Convert.ToString turns a NULL amount into an empty string, so a bill with no
                    // RMB, USD or other figures is written as "" and does not fail.
                    recordInfo += "RMBAMOUNT:\"" + Convert.ToString(dr["RMBAMOUNT"]) + "\",";
                    recordInfo += "SUMRMBAMOUNT:\"" + Convert.ToString(dr["SUMRMBAMOUNT"]) + "\",";
                    recordInfo += "USDAMOUNT:\"" + Convert.ToString(dr["USDAMOUNT"]) + "\",";
                    recordInfo += "SUMUSDAMOUNT:\"" + Convert.ToString(dr["SUMUSDAMOUNT"]) + "\",";
                    recordInfo += "OTAMOUNT:\"" + Convert.ToString(dr["OTAMOUNT"]) + "\",";
                    recordInfo += "SUMOTAMOUNT:\"" + Convert.ToString(dr["SUMOTAMOUNT"]) + "\",";
                    // The total is rounded to 2 places with halves away from zero, so 12.345
                    // becomes 12.35 and -12.345 becomes -12.35. decimal.Parse would throw on an
                    // empty string, which the outer NOT NULL test prevents here.
                    recordInfo += "TTLAMOUNT:\"" + Math.Round(decimal.Parse(Convert.ToString(dr["TTLAMOUNT"])), 2, MidpointRounding.AwayFromZero) + "\",";
                    // The total subquery has the same filters and NOT NULL test as the outer
                    // query. Whenever a row is read, its own total is among the summed values, so
                    // SUMTTLAMOUNT is not NULL.
                    recordInfo += "SUMTTLAMOUNT:\"" + Math.Round(decimal.Parse(Convert.ToString(dr["SUMTTLAMOUNT"])), 2, MidpointRounding.AwayFromZero) + "\",";
                    recordInfo += "INPUTBY:\"" + ToJsonText(dr["INPUTBY"]) + "\"";
                    recordInfo += "},";
                    ++i;
                }
                dr.Close();
            }
            // This removes the comma after the last object. With no rows the text is just "[" and
            // becomes "[]".
            if (recordInfo.EndsWith(","))
            {
                recordInfo = recordInfo.Substring(0, recordInfo.Length - 1);
            }
            recordInfo += "]";
            return recordInfo;
        }

        /// <summary>
        /// Public controller action for the arrearage comparison. It takes the same filters as the
        /// gain list, minus the company ID, which it supplies from session state.
        /// </summary>
        public string GetCompareAmountArrearageInfo(string strOPYear, string strOPMonth, string strParam, string strBSSOURCE, string strSALE, string strBSTYPE, string strCUSTOMERNAME, string strLANE, string strOPLBNAME, string strACCDATEBGN, string strACCDATEEND)
        {
            // Convert.ToString returns an empty string when the session has no COMPANYID entry, so
            // the call still goes ahead with an empty company ID. The result is returned
            // unchanged.
            string retInfo = GetCompareAmountArrearageInfoList(Convert.ToString(Session["COMPANYID"]), strOPYear, strOPMonth, strParam, strBSSOURCE, strSALE, strBSTYPE, strCUSTOMERNAME, strLANE, strOPLBNAME, strACCDATEBGN, strACCDATEEND);

            return retInfo;

        }

    }

}
