/*
 * Builds three comparison lists for one year and month from the v_op_bill view, one row per bill:
 * gain (TTLDR minus TTLCR from v_op_gain_sum), arrearage (TTLDR minus STLTTLDR) and TEU. Each
 * public Get*Info action reads COMPANYID from the session and calls a private static builder. The
 * builder appends a SQL filter line for each optional argument that carries a value, binds every
 * argument through CreateQueryCommand, and writes the rows into a hand-built array string. Two
 * further actions hand month-range queries to MsRptOpProfitZouDAL and wrap the results in a
 * success/message/data JSON envelope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Web;
using System.Web.Mvc;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models.MsRptOpProfitZou;
using CalbeRo.Areas.MvcShipping.DAL.MsRptOpProfitZouDAL;
using HcUtility.Core;
using HcUtility.Comm;

using CalbeRo.MvcShipping.DAL.MsCodeOpStatusDAL;

using Microsoft.Practices.EnterpriseLibrary.Data;

namespace CalbeRo.MvcShipping.Controllers
{
    [CalbeRo.MvcShipping.Helper.JsonRequestBehavior]
    public class MsRptOpProfitZouController : Controller
    {
        //
        // GET: /MsRptOpProfitZou/

        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 获取收益对比情况
        /// </summary>
        /// <param name="strYear"></param>
        /// <param name="strMonth"></param>
        /// <param name="strOPLB"></param>
        /// <param name="strBSTYPE"></param>
        /// <param name="strSALES"></param>
        /// <param name="strOP"></param>
        /// <param name="strCUSTOMER"></param>
        /// <param name="strBSSOURCE"></param>
        /// <param name="strBSSOURCEDETAIL"></param>
        /// <param name="strLane"></param>
        /// <param name="strACCDATEBGN"></param>
        /// <param name="strACCDATEEND"></param>
        /// <returns></returns>
        public string GetCompareGainInfo(string strYear, string strMonth, string strOPLB, string strBSTYPE, string strSALES, string strOP,
            string strCUSTOMER, string strBSSOURCE, string strBSSOURCEDETAIL, string strLane, string strACCDATEBGN, string strACCDATEEND)
        {
            string result = string.Empty;

            // The action returns the builder's string as is, with no success/message wrapper, so
            // the client receives the bare array text.
            result = GetCompareGainInfoList(
                Convert.ToString(this.Session["COMPANYID"]),
                strYear, strMonth, strOPLB, strBSTYPE, strSALES, strOP,
                strCUSTOMER, strBSSOURCE, strBSSOURCEDETAIL, strLane, strACCDATEBGN, strACCDATEEND);

            return result;
        }

        /// <summary>
        /// Builds the SQL in three steps: a fixed select, then optional filters, then the sort. It
        /// runs the query and concatenates one object per row into a string that starts with "["
        /// and ends with "]". No row count or total is added.
        /// </summary>
        private static string GetCompareGainInfoList(string companyID, string strYear, string strMonth, string strOPLB, string strBSTYPE, string strSALES, string strOP,
            string strCUSTOMER, string strBSSOURCE, string strBSSOURCEDETAIL, string strLane, string strACCDATEBGN, string strACCDATEEND)
        {
            System.Text.StringBuilder sqlText = new StringBuilder();
            // Style 111 formats OPDATE as yyyy/mm/dd, so characters 1 to 7 give the yyyy/mm shown
            // as MONTHNAME.
            sqlText.AppendLine("select SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 1, 7) MONTHNAME,A.MBLNO, ");
            sqlText.AppendLine("B.TTLDR,B.TTLCR,(B.TTLDR-B.TTLCR) as TTLAMOUNT, ");
            sqlText.AppendLine("A.INPUTBY ");
            sqlText.AppendLine("from v_op_bill as A ");
            sqlText.AppendLine("left join v_op_gain_sum as B on A.BSNO=B.BSNO ");
            // Characters 1 to 4 are the year and characters 6 to 7 are the month, both compared as
            // text, so @MONTH must be two digits with a leading zero: "05" matches, "5" does not.
            sqlText.AppendLine("where SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 1, 4)=@YEAR and SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 6, 2)=@MONTH ");
            // Requiring both totals to be non-null drops bills with no row in v_op_gain_sum, so
            // the left join keeps only bills that have a match.
            sqlText.AppendLine("and B.TTLDR is not NULL and B.TTLCR is not NULL  ");

            // An argument counts as a filter only when it is non-empty and is not the literal text
            // "undefined" or "null"; otherwise its clause is left out and the parameter bound
            // later has no effect.
            if (!string.IsNullOrEmpty(strACCDATEBGN) && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                // Each clause starts with "and" and sits on its own line through AppendLine, so
                // any subset of filters can follow the fixed where clause in any combination.
                sqlText.AppendLine("and A.ACCDATE>=@ACCDATEBGN");
            }
            if (!string.IsNullOrEmpty(strACCDATEEND) && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                sqlText.AppendLine("and A.ACCDATE<=@ACCDATEEND");
            }
            if (!string.IsNullOrEmpty(strCUSTOMER) && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                sqlText.AppendLine("and A.CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (!string.IsNullOrEmpty(strSALES) && strSALES != "undefined" && strSALES != "null")
            {
                sqlText.AppendLine("and A.SALE=@SALE");
            }
            if (!string.IsNullOrEmpty(strOP) && strOP != "undefined" && strOP != "null")
            {
                sqlText.AppendLine("and A.OP=@OP");
            }
            if (!string.IsNullOrEmpty(strBSTYPE) && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                sqlText.AppendLine("and A.BSTYPE=@BSTYPE");
            }
            if (!string.IsNullOrEmpty(strOPLB) && strOPLB != "undefined" && strOPLB != "null")
            {
                sqlText.AppendLine("and A.OPLB=@OPLB");
            }
            if (!string.IsNullOrEmpty(strBSSOURCE) && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                sqlText.AppendLine("and A.BSSOURCE=@BSSOURCE");
            }
            if (!string.IsNullOrEmpty(strBSSOURCEDETAIL) && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                sqlText.AppendLine("and A.BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }
            if (!string.IsNullOrEmpty(strLane) && strLane != "undefined" && strLane != "null")
            {
                sqlText.AppendLine("and A.Lane=@LANE");
            }
            // Rows are sorted by the full yyyy/mm/dd date and then by TTLAMOUNT, so within one day
            // the smallest amounts come first.
            sqlText.AppendLine("order by  SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 1, 10),TTLAMOUNT ");
            // The database comes from the default Enterprise Library configuration, with no name
            // given.
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = CreateQueryCommand(db, sqlText.ToString(), strYear, strMonth, strOPLB, strBSTYPE, strSALES, strOP,
                strCUSTOMER, strBSSOURCE, strBSSOURCEDETAIL, strLane, strACCDATEBGN, strACCDATEEND);
            string listCompareGainInfo = string.Empty;
            listCompareGainInfo = "[";
            // The using block disposes the reader even if reading a row throws.
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                int serialNo = 1;
                while (dr.Read())
                {
                    listCompareGainInfo += "{";
                    // Text fields pass through JavaScriptStringEncode so that quotes or
                    // backslashes in them cannot end the quoted value early. TTLDR and TTLCR are
                    // written as they come. TTLAMOUNT is rounded to two places with midpoint away
                    // from zero, so 12.345 becomes "12.35" and -12.345 becomes "-12.35". Keys are
                    // written without quotes.
                    listCompareGainInfo += "MONTHNAME:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["MONTHNAME"])) + "\""
                        + ",MBLNO:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["MBLNO"])) + "\""
                        + ",TTLDR:\"" + Convert.ToString(dr["TTLDR"]) + "\""
                        + ",TTLCR:\"" + Convert.ToString(dr["TTLCR"]) + "\""
                        + ",TTLAMOUNT:\"" + Math.Round(
            decimal.Parse(Convert.ToString(dr["TTLAMOUNT"])), 2, MidpointRounding.AwayFromZero) + "\""
                        + ",INPUTBY:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["INPUTBY"])) + "\"";
                    // Every object is followed by a comma, and the last comma is removed after the
                    // loop.
                    listCompareGainInfo += "},";
                    serialNo++;
                }
                dr.Close();
            }
            // With two rows the text "[{..},{..}," becomes "[{..},{..}]". With no rows the text is
            // only "[", nothing is removed, and the result is "[]".
            if (listCompareGainInfo.EndsWith(","))
                listCompareGainInfo = listCompareGainInfo.Substring(0, listCompareGainInfo.Length - 1);
            listCompareGainInfo += "]";
            return listCompareGainInfo;
        }


        /// <summary>
        /// 获取欠款对比情况
        /// </summary>
        /// <param name="strYear"></param>
        /// <param name="strMonth"></param>
        /// <param name="strOPLB"></param>
        /// <param name="strBSTYPE"></param>
        /// <param name="strSALES"></param>
        /// <param name="strOP"></param>
        /// <param name="strCUSTOMER"></param>
        /// <param name="strBSSOURCE"></param>
        /// <param name="strBSSOURCEDETAIL"></param>
        /// <param name="strLane"></param>
        /// <param name="strACCDATEBGN"></param>
        /// <param name="strACCDATEEND"></param>
        /// <returns></returns>
        public string GetCompareArrearageInfo(string strYear, string strMonth, string strOPLB, string strBSTYPE, string strSALES, string strOP,
            string strCUSTOMER, string strBSSOURCE, string strBSSOURCEDETAIL, string strLane, string strACCDATEBGN, string strACCDATEEND)
        {
            string result = string.Empty;

            // Same flow as GetCompareGainInfo, but the builder subtracts STLTTLDR instead of
            // TTLCR.
            result = GetCompareArrearageInfoList(
                Convert.ToString(this.Session["COMPANYID"]),
                strYear, strMonth, strOPLB, strBSTYPE, strSALES, strOP,
                strCUSTOMER, strBSSOURCE, strBSSOURCEDETAIL, strLane, strACCDATEBGN, strACCDATEEND);

            return result;
        }

        private static string GetCompareArrearageInfoList(string companyID, string strYear, string strMonth, string strOPLB, string strBSTYPE, string strSALES, string strOP,
            string strCUSTOMER, string strBSSOURCE, string strBSSOURCEDETAIL, string strLane, string strACCDATEBGN, string strACCDATEEND)
        {
            System.Text.StringBuilder sqlText = new StringBuilder();
            sqlText.AppendLine("select SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 1, 7) MONTHNAME,A.MBLNO, ");
            // TTLAMOUNT here is TTLDR minus STLTTLDR: for a TTLDR of 100 and an STLTTLDR of 60 it
            // is 40.
            sqlText.AppendLine("B.TTLDR,B.STLTTLDR,(B.TTLDR-B.STLTTLDR) as TTLAMOUNT, ");
            sqlText.AppendLine("A.INPUTBY ");
            sqlText.AppendLine("from v_op_bill as A ");
            sqlText.AppendLine("left join v_op_gain_sum as B on A.BSNO=B.BSNO ");
            sqlText.AppendLine("where SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 1, 4)=@YEAR and SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 6, 2)=@MONTH ");
            // As in the gain query, requiring both columns to be non-null limits the left join to
            // bills that have a gain-sum row.
            sqlText.AppendLine("and B.TTLDR is not NULL and B.STLTTLDR is not NULL ");

            // The filter rules and clauses are the same as in the gain builder, so a change to one
            // filter has to be made in all three builders.
            if (!string.IsNullOrEmpty(strACCDATEBGN) && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                sqlText.AppendLine("and A.ACCDATE>=@ACCDATEBGN");
            }
            if (!string.IsNullOrEmpty(strACCDATEEND) && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                sqlText.AppendLine("and A.ACCDATE<=@ACCDATEEND");
            }
            if (!string.IsNullOrEmpty(strCUSTOMER) && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                sqlText.AppendLine("and A.CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (!string.IsNullOrEmpty(strSALES) && strSALES != "undefined" && strSALES != "null")
            {
                sqlText.AppendLine("and A.SALE=@SALE");
            }
            if (!string.IsNullOrEmpty(strOP) && strOP != "undefined" && strOP != "null")
            {
                sqlText.AppendLine("and A.OP=@OP");
            }
            if (!string.IsNullOrEmpty(strBSTYPE) && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                sqlText.AppendLine("and A.BSTYPE=@BSTYPE");
            }
            if (!string.IsNullOrEmpty(strOPLB) && strOPLB != "undefined" && strOPLB != "null")
            {
                sqlText.AppendLine("and A.OPLB=@OPLB");
            }
            if (!string.IsNullOrEmpty(strBSSOURCE) && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                sqlText.AppendLine("and A.BSSOURCE=@BSSOURCE");
            }
            if (!string.IsNullOrEmpty(strBSSOURCEDETAIL) && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                sqlText.AppendLine("and A.BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }
            if (!string.IsNullOrEmpty(strLane) && strLane != "undefined" && strLane != "null")
            {
                sqlText.AppendLine("and A.Lane=@LANE");
            }
            // The sort is the same as for gain: the full date first, then the computed difference.
            sqlText.AppendLine("order by  SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 1, 10),TTLAMOUNT ");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = CreateQueryCommand(db, sqlText.ToString(), strYear, strMonth, strOPLB, strBSTYPE, strSALES, strOP,
                strCUSTOMER, strBSSOURCE, strBSSOURCEDETAIL, strLane, strACCDATEBGN, strACCDATEEND);
            string listCompareArrearageInfo = string.Empty;
            listCompareArrearageInfo = "[";
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                int serialNo = 1;
                while (dr.Read())
                {
                    listCompareArrearageInfo += "{";
                    // The row layout matches the gain list, except that STLTTLDR replaces TTLCR;
                    // TTLAMOUNT is rounded the same way, away from zero to two places.
                    listCompareArrearageInfo += "MONTHNAME:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["MONTHNAME"])) + "\""
                        + ",MBLNO:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["MBLNO"])) + "\""
                        + ",TTLDR:\"" + Convert.ToString(dr["TTLDR"]) + "\""
                        + ",STLTTLDR:\"" + Convert.ToString(dr["STLTTLDR"]) + "\""
                        + ",TTLAMOUNT:\"" + Math.Round(
            decimal.Parse(Convert.ToString(dr["TTLAMOUNT"])), 2, MidpointRounding.AwayFromZero) + "\""
                        + ",INPUTBY:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["INPUTBY"])) + "\"";
                    listCompareArrearageInfo += "},";
                    serialNo++;
                }
                dr.Close();
            }
            if (listCompareArrearageInfo.EndsWith(","))
                listCompareArrearageInfo = listCompareArrearageInfo.Substring(0, listCompareArrearageInfo.Length - 1);
            listCompareArrearageInfo += "]";
            return listCompareArrearageInfo;



        }

        /// <summary>
        /// 获取箱量对比情况
        /// </summary>
        /// <param name="strYear"></param>
        /// <param name="strMonth"></param>
        /// <param name="strOPLB"></param>
        /// <param name="strBSTYPE"></param>
        /// <param name="strSALES"></param>
        /// <param name="strOP"></param>
        /// <param name="strCUSTOMER"></param>
        /// <param name="strBSSOURCE"></param>
        /// <param name="strBSSOURCEDETAIL"></param>
        /// <param name="strLane"></param>
        /// <param name="strACCDATEBGN"></param>
        /// <param name="strACCDATEEND"></param>
        /// <returns></returns>
        public string GetCompareTEUInfo(string strYear, string strMonth, string strOPLB, string strBSTYPE,
            string strSALES, string strOP, string strCUSTOMER, string strBSSOURCE, string strBSSOURCEDETAIL,
            string strLane, string strACCDATEBGN, string strACCDATEEND)
        {

            string result = string.Empty;

            // Same flow again, but the builder reads TEU straight from v_op_bill with no join.
            result = GetCompareTEUInfoList(
                Convert.ToString(this.Session["COMPANYID"]),
                strYear, strMonth, strOPLB, strBSTYPE, strSALES, strOP,
                strCUSTOMER, strBSSOURCE, strBSSOURCEDETAIL, strLane, strACCDATEBGN, strACCDATEEND);

            return result;
        }

        private static string GetCompareTEUInfoList(string companyID, string strYear, string strMonth, string strOPLB,
            string strBSTYPE, string strSALES, string strOP, string strCUSTOMER, string strBSSOURCE, string strBSSOURCEDETAIL,
            string strLane, string strACCDATEBGN, string strACCDATEEND)
        {
            System.Text.StringBuilder sqlText = new StringBuilder();
            // Here MONTHNAME takes characters 1 to 10, the full yyyy/mm/dd date, not only the year
            // and month.
            sqlText.AppendLine("select SUBSTRING(CONVERT(char(15), OPDATE, 111), 1, 10) MONTHNAME,MBLNO, ");
            sqlText.AppendLine("TEU, ");
            sqlText.AppendLine("INPUTBY from v_op_bill   ");
            // Only v_op_bill is queried, so the columns are not prefixed with an alias as they are
            // in the other two builders.
            sqlText.AppendLine("where SUBSTRING(CONVERT(char(15), OPDATE, 111), 1, 4)=@YEAR and SUBSTRING(CONVERT(char(15), OPDATE, 111), 6, 2)=@MONTH ");
            // Bills whose TEU is null or empty are skipped.
            sqlText.AppendLine("and TEU is not NULL and TEU<>'' ");

            if (!string.IsNullOrEmpty(strACCDATEBGN) && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                sqlText.AppendLine("and ACCDATE>=@ACCDATEBGN");
            }
            if (!string.IsNullOrEmpty(strACCDATEEND) && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                sqlText.AppendLine("and ACCDATE<=@ACCDATEEND");
            }
            if (!string.IsNullOrEmpty(strCUSTOMER) && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                sqlText.AppendLine("and CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (!string.IsNullOrEmpty(strSALES) && strSALES != "undefined" && strSALES != "null")
            {
                sqlText.AppendLine("and SALE=@SALE");
            }
            if (!string.IsNullOrEmpty(strOP) && strOP != "undefined" && strOP != "null")
            {
                sqlText.AppendLine("and OP=@OP");
            }
            if (!string.IsNullOrEmpty(strBSTYPE) && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                sqlText.AppendLine("and BSTYPE=@BSTYPE");
            }
            if (!string.IsNullOrEmpty(strOPLB) && strOPLB != "undefined" && strOPLB != "null")
            {
                sqlText.AppendLine("and OPLB=@OPLB");
            }
            if (!string.IsNullOrEmpty(strBSSOURCE) && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                sqlText.AppendLine("and BSSOURCE=@BSSOURCE");
            }
            if (!string.IsNullOrEmpty(strBSSOURCEDETAIL) && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                sqlText.AppendLine("and BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }
            if (!string.IsNullOrEmpty(strLane) && strLane != "undefined" && strLane != "null")
            {
                sqlText.AppendLine("and Lane=@LANE");
            }
            // The sort uses only yyyy/mm and then TEU, so bills within one month are ordered by
            // TEU rather than by day.
            sqlText.AppendLine("order by  SUBSTRING(CONVERT(char(15), OPDATE, 111), 1, 7),TEU ");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = CreateQueryCommand(db, sqlText.ToString(), strYear, strMonth, strOPLB, strBSTYPE, strSALES, strOP,
                strCUSTOMER, strBSSOURCE, strBSSOURCEDETAIL, strLane, strACCDATEBGN, strACCDATEEND);
            string listCompareGainInfo = string.Empty;
            listCompareGainInfo = "[";
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                int serialNo = 1;
                while (dr.Read())
                {
                    listCompareGainInfo += "{";
                    // TEU is written as encoded text rather than as a number, and no rounding is
                    // applied.
                    listCompareGainInfo += "MONTHNAME:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["MONTHNAME"])) + "\""
                        + ",MBLNO:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["MBLNO"])) + "\""
                        + ",TEU:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["TEU"])) + "\""
                        + ",INPUTBY:\"" + HttpUtility.JavaScriptStringEncode(Convert.ToString(dr["INPUTBY"])) + "\"";
                    listCompareGainInfo += "},";
                    serialNo++;
                }
                dr.Close();
            }
            if (listCompareGainInfo.EndsWith(","))
                listCompareGainInfo = listCompareGainInfo.Substring(0, listCompareGainInfo.Length - 1);
            listCompareGainInfo += "]";
            return listCompareGainInfo;
        }

        /// <summary>
        /// Every parameter is declared on the command whether or not its clause was appended, so
        /// the builders choose only the SQL text and all three share this binding.
        /// </summary>
        private static DbCommand CreateQueryCommand(Database db, string sql, string strYear, string strMonth, string strOPLB,
            string strBSTYPE, string strSALES, string strOP, string strCUSTOMER, string strBSSOURCE, string strBSSOURCEDETAIL,
            string strLane, string strACCDATEBGN, string strACCDATEEND)
        {
            DbCommand cmd = db.GetSqlStringCommand(sql);
            AddStringParameter(db, cmd, "@YEAR", strYear);
            AddStringParameter(db, cmd, "@MONTH", strMonth);
            AddStringParameter(db, cmd, "@ACCDATEBGN", strACCDATEBGN);
            // The time is appended so that the inclusive upper bound covers the whole end day:
            // "yyyy-mm-dd" becomes "yyyy-mm-dd 23:59:59". Even a null end date becomes the text "
            // 23:59:59" here, but it is used only when its clause was added.
            AddStringParameter(db, cmd, "@ACCDATEEND", strACCDATEEND + " 23:59:59");
            AddStringParameter(db, cmd, "@CUSTOMERNAME", strCUSTOMER);
            AddStringParameter(db, cmd, "@SALE", strSALES);
            AddStringParameter(db, cmd, "@OP", strOP);
            AddStringParameter(db, cmd, "@BSTYPE", strBSTYPE);
            AddStringParameter(db, cmd, "@OPLB", strOPLB);
            AddStringParameter(db, cmd, "@BSSOURCE", strBSSOURCE);
            AddStringParameter(db, cmd, "@BSSOURCEDETAIL", strBSSOURCEDETAIL);
            AddStringParameter(db, cmd, "@LANE", strLane);
            return cmd;
        }

        private static void AddStringParameter(Database db, DbCommand cmd, string name, string value)
        {
            // A null argument is sent as DBNull.Value, because a parameter with a null Value is
            // treated as not supplied and the command would fail on any clause that uses it.
            db.AddInParameter(cmd, name, DbType.String, (object)value ?? DBNull.Value);
        }

        /// <summary>
        /// 按月查询报表数据
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="sort"></param>
        /// <param name="printstr"></param>
        /// <param name="sumfieldtype"></param>
        /// <param name="startmonth"></param>
        /// <param name="endmonth"></param>
        /// <returns></returns>
        public ContentResult SumListData(string condition, string sort, string printstr, string sumfieldtype, string startmonth, string endmonth)
        {
            // The filter, sort, summed-field type and month range go to the DAL together with
            // USERID, SHOWNAME and COMPANYID from the session.
            List<ZouMonthDataSet> ossetMonth = CalbeRo.Areas.MvcShipping.DAL.MsRptOpProfitZouDAL.MsRptOpProfitZouDAL.SumListData(
                    condition,
                    sort,
                    sumfieldtype,
                    startmonth,
                    endmonth,
                    Convert.ToString(Session["USERID"]),
                    Convert.ToString(Session["SHOWNAME"]),
                    Convert.ToString(Session["COMPANYID"])
                );
            string jsonContent = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                data = ossetMonth.ToList<ZouMonthDataSet>()
            });
            ContentResult rvalue = new ContentResult { Content = jsonContent };
            return rvalue;
        }

        /// <summary>
        /// 按月获取月份数据
        /// </summary>
        /// <param name="startmonth"></param>
        /// <param name="endmonth"></param>
        /// <returns></returns>
        public ContentResult GetMonthsData(string startmonth, string endmonth)
        {
            // Only the two month bounds are passed, so this list does not depend on the session.
            List<CalbeRo.MvcShipping.Models.MonthDataSet.MonthDataSet> monthList = CalbeRo.Areas.MvcShipping.DAL.MsRptOpProfitZouDAL.MsRptOpProfitZouDAL.GetMonthList(
                    startmonth,
                    endmonth
                );
            string jsonContent = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                data = monthList.ToList<CalbeRo.MvcShipping.Models.MonthDataSet.MonthDataSet>()
            });
            ContentResult rvalue = new ContentResult { Content = jsonContent };
            return rvalue;
        }



    }
}
