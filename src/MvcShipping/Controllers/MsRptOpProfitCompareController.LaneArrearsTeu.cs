/*
 * Builds two lane reports as parameterised SQL Server queries over v_op_bill and returns each
 * result set as a string of JavaScript object literals inside square brackets.
 * GetCompareLaneTEUInfo is the public entry point. It reads COMPANYID from the session and hands
 * every filter to GetCompareLaneTEUInfoList. GetCompareLaneArrearageInfoList builds the
 * receivables report the same way, joining v_op_gain_sum. Each builder applies one set of optional
 * filters to the outer query and to every total subquery, so each row also carries a grand total
 * over all matching bills. ToJsonText escapes each text value before it is placed between quotes.
 */
using System;
using System.Text;
using System.Web;
using System.Web.Mvc;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using JsonHelper;
using CalbeRo.MvcShipping.Helper;

namespace CalbeRo.MvcShipping.Controllers
{
    public partial class MsRptOpProfitCompareController : Controller
    {
        //业务应收账款分析
        private string GetCompareLaneArrearageInfoList(string companyID, string strOPYear, string strOPMonth, string strParam, string strBSSOURCE, string strSALE, string strBSTYPE, string strCUSTOMERNAME,
                                                              string strLANE, string strOPLBNAME, string strACCDATEBGN, string strACCDATEEND)
        {
            // Builds the receivables list: one row per bill that still has an outstanding total,
            // plus, on every row, the outstanding RMB, USD, other-currency and overall sums across
            // all bills that pass the same filters. Null filter arguments are turned into empty
            // strings so the guards below can compare them without null checks. strParam and
            // strLANE are left as passed and are tested for null where they are used.
            StringBuilder sbSql = new StringBuilder();
            strOPYear = strOPYear ?? "";
            strOPMonth = strOPMonth ?? "";
            strACCDATEBGN = strACCDATEBGN ?? "";
            strACCDATEEND = strACCDATEEND ?? "";
            strCUSTOMERNAME = strCUSTOMERNAME ?? "";
            strSALE = strSALE ?? "";
            strBSTYPE = strBSTYPE ?? "";
            strOPLBNAME = strOPLBNAME ?? "";
            strBSSOURCE = strBSSOURCE ?? "";
            // This is appended to the outer WHERE as "and 1=1", which always holds and so removes
            // no rows. Whatever this string holds is spliced into the SQL as raw text, not bound
            // as a parameter.
            string strAuth = "1=1";
            //输出查询脚本
            sbSql.AppendLine("select SUBSTRING(CONVERT(char(15),A.OPDATE, 111), 1, 10) MONTHNAME,A.MBLNO,  ");
            sbSql.AppendLine("A.CUSTOMERNAME, ");
            sbSql.AppendLine("A.CNTRTOTAL, ");
            sbSql.AppendLine("A.PORTDISCHARGE, ");
            sbSql.AppendLine("A.OP, ");
            sbSql.AppendLine("A.SALE, ");
            sbSql.AppendLine("A.BSSOURCE, ");
            sbSql.AppendLine("A.BSTYPE, ");
            sbSql.AppendLine("A.LANE,  ");
            // Outstanding amount per bill is the debit minus its settled part. It is computed
            // separately for RMB, USD, other currency and the overall total.
            sbSql.AppendLine("(B.RMBDR-B.STLRMBDR) AS RMBAMOUNT, ");
            // The SUM subqueries are not tied to the outer row. Each one re-runs the bill query
            // with its own aliases (A1/B1, A2/B2, A4/B4, A3/B3) and the same filters, so every
            // returned row holds the same total. Each block of filters must stay in step with the
            // outer WHERE, or the totals will cover a different set of bills than the rows shown.
            sbSql.AppendLine("(select SUM(B1.RMBDR-B1.STLRMBDR) from v_op_bill as A1 ");
            sbSql.AppendLine("left join v_op_gain_sum as B1 on A1.BSNO=B1.BSNO ");
            // Requiring the B1 columns to be non-NULL drops bills with no matching gain-sum row,
            // so the left join behaves as an inner join. Unlike the outer query, there is no test
            // that the outstanding amount is above zero, so fully settled or overpaid bills still
            // count in the sum.
            sbSql.AppendLine("where A1.LANE is not NULL and A1.LANE<>'' and B1.RMBDR is not NULL and B1.STLRMBDR is not NULL ");
            // A filter counts as absent when it is empty or holds the literal text "undefined" or
            // "null". Otherwise its condition is added and its value is bound as a parameter.
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                // Characters 1 to 4 of the yyyy/mm/dd text are the year, so @OPYEAR must be four
                // digits to match.
                sbSql.AppendLine("and SUBSTRING(CONVERT(char(15), A1.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                // Characters 6 and 7 are the zero-padded month, so @OPMONTH must be two digits:
                // "05" matches May, while "5" matches nothing.
                sbSql.AppendLine("and SUBSTRING(CONVERT(char(15), A1.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                // The start bound compares OPDATE with the parameter text directly, so bills from
                // the start of that day onward are included.
                sbSql.AppendLine("and A1.OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                // The end date arrives as text and has ' 23:59:59' appended. A bare day therefore
                // includes bills up to the last second of that day instead of stopping at its
                // midnight.
                sbSql.AppendLine("and A1.OPDATE<=@ACCDATEEND+' 23:59:59'");
            }
            if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                sbSql.AppendLine("and A1.CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                sbSql.AppendLine("and A1.SALE=@SALE");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                sbSql.AppendLine("and A1.BSTYPE=@BSTYPE");
            }
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                sbSql.AppendLine("and A1.OPLB=@OPLBNAME");
            }
            // strParam selects one of three filters. Non-empty text that is not shaped four
            // digits, slash, one or two digits, slash, one or two digits filters by lane, so a
            // lane code or even "12/3" lands here. Text of that date shape always contains a
            // slash, so it takes the next branch and matches OPDATE exactly. When strParam is
            // null, empty, "undefined" or "null", strLANE becomes the lane filter, with the same
            // absent-value tests.
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                sbSql.AppendLine("and A1.LANE=@PARAM ");
            }
            else if (strParam != null && strParam.IndexOf("/") != -1)
            {
                sbSql.AppendLine("and A1.OPDATE=@PARAM ");
            }
            else if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                sbSql.AppendLine("and A1.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                sbSql.AppendLine("and A1.BSSOURCE=@BSSOURCE");
            }
            // Closes the RMB subquery. The USD, other-currency and total blocks below repeat the
            // same filter sequence against their own aliases.
            sbSql.AppendLine(") as SUMRMBAMOUNT, ");

            sbSql.AppendLine("(B.USDDR-B.STLUSDDR) AS USDAMOUNT, ");
            // USD pair: the per-bill USD outstanding amount, then a subquery summing it over all
            // filtered bills whose USD columns are non-NULL.
            sbSql.AppendLine("(select SUM(B2.USDDR-B2.STLUSDDR) from v_op_bill as A2 ");
            sbSql.AppendLine("left join v_op_gain_sum as B2 on A2.BSNO=B2.BSNO ");
            sbSql.AppendLine("where A2.LANE is not NULL and A2.LANE<>'' and B2.USDDR is not NULL and B2.STLUSDDR is not NULL ");
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                sbSql.AppendLine("and SUBSTRING(CONVERT(char(15), A2.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                sbSql.AppendLine("and SUBSTRING(CONVERT(char(15), A2.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                sbSql.AppendLine("and A2.OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                sbSql.AppendLine("and A2.OPDATE<=@ACCDATEEND+' 23:59:59'");
            }
            if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                sbSql.AppendLine("and A2.CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                sbSql.AppendLine("and A2.SALE=@SALE");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                sbSql.AppendLine("and A2.BSTYPE=@BSTYPE");
            }
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                sbSql.AppendLine("and A2.OPLB=@OPLBNAME");
            }
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                sbSql.AppendLine("and A2.LANE=@PARAM ");
            }
            else if (strParam != null && strParam.IndexOf("/") != -1)
            {
                sbSql.AppendLine("and A2.OPDATE=@PARAM ");
            }
            else if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                sbSql.AppendLine("and A2.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                sbSql.AppendLine("and A2.BSSOURCE=@BSSOURCE");
            }
            sbSql.AppendLine(") as SUMUSDAMOUNT, ");

            // The other-currency block uses aliases A4/B4 and the total block uses A3/B3. The
            // alias numbers do not follow column order, but each block refers only to its own
            // pair.
            sbSql.AppendLine("(B.OTDR-B.STLOTDR) OTAMOUNT, ");
            sbSql.AppendLine("(select SUM(B4.OTDR-B4.STLOTDR) from v_op_bill as A4 ");
            sbSql.AppendLine("left join v_op_gain_sum as B4 on A4.BSNO=B4.BSNO ");
            sbSql.AppendLine("where A4.LANE is not NULL and A4.LANE<>'' and B4.OTDR is not NULL and B4.STLOTDR is not NULL ");
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                sbSql.AppendLine("and SUBSTRING(CONVERT(char(15), A4.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                sbSql.AppendLine("and SUBSTRING(CONVERT(char(15), A4.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                sbSql.AppendLine("and A4.OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                sbSql.AppendLine("and A4.OPDATE<=@ACCDATEEND+' 23:59:59'");
            }
            if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                sbSql.AppendLine("and A4.CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                sbSql.AppendLine("and A4.SALE=@SALE");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                sbSql.AppendLine("and A4.BSTYPE=@BSTYPE");
            }
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                sbSql.AppendLine("and A4.OPLB=@OPLBNAME");
            }
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                sbSql.AppendLine("and A4.LANE=@PARAM ");
            }
            else if (strParam != null && strParam.IndexOf("/") != -1)
            {
                sbSql.AppendLine("and A4.OPDATE=@PARAM ");
            }
            else if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                sbSql.AppendLine("and A4.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                sbSql.AppendLine("and A4.BSSOURCE=@BSSOURCE");
            }
            sbSql.AppendLine(") as SUMOTAMOUNT, ");

            // TTLAMOUNT is the per-bill outstanding total. The outer WHERE requires it to be above
            // zero, and it is the second sort key.
            sbSql.AppendLine("(B.TTLDR-B.STLTTLDR) TTLAMOUNT,  ");
            sbSql.AppendLine("(select SUM(B3.TTLDR-B3.STLTTLDR) from v_op_bill as A3 ");
            sbSql.AppendLine("left join v_op_gain_sum as B3 on A3.BSNO=B3.BSNO ");
            sbSql.AppendLine("where A3.LANE is not NULL and A3.LANE<>'' and B3.TTLDR is not NULL and B3.STLTTLDR is not NULL ");
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                sbSql.AppendLine("and SUBSTRING(CONVERT(char(15), A3.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                sbSql.AppendLine("and SUBSTRING(CONVERT(char(15), A3.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                sbSql.AppendLine("and A3.OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                sbSql.AppendLine("and A3.OPDATE<=@ACCDATEEND+' 23:59:59'");
            }
            if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                sbSql.AppendLine("and A3.CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                sbSql.AppendLine("and A3.SALE=@SALE");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                sbSql.AppendLine("and A3.BSTYPE=@BSTYPE");
            }
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                sbSql.AppendLine("and A3.OPLB=@OPLBNAME");
            }
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                sbSql.AppendLine("and A3.LANE=@PARAM ");
            }
            else if (strParam != null && strParam.IndexOf("/") != -1)
            {
                sbSql.AppendLine("and A3.OPDATE=@PARAM ");
            }
            else if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                sbSql.AppendLine("and A3.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                sbSql.AppendLine("and A3.BSSOURCE=@BSSOURCE");
            }
            sbSql.AppendLine(") as SUMTTLAMOUNT, ");

            sbSql.AppendLine("A.INPUTBY ");
            sbSql.AppendLine("from v_op_bill as A ");
            sbSql.AppendLine("left join v_op_gain_sum as B on A.BSNO=B.BSNO ");
            sbSql.AppendLine("where A.LANE is not NULL and A.LANE<>'' ");
            // The outer query returns one row per bill that has a non-empty lane and a total debit
            // exceeding its settled total. Because TTLDR and STLTTLDR are tested for NULL here,
            // TTLAMOUNT always has a value, which the rounding in the JSON loop depends on.
            sbSql.AppendLine("and B.TTLDR is not NULL and B.STLTTLDR is not NULL and B.TTLDR-B.STLTTLDR>0  ");
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                sbSql.AppendLine("and SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                sbSql.AppendLine("and SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                sbSql.AppendLine("and A.OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                sbSql.AppendLine("and A.OPDATE<=@ACCDATEEND+' 23:59:59'");
            }
            if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                sbSql.AppendLine("and A.CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                sbSql.AppendLine("and A.SALE=@SALE");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                sbSql.AppendLine("and A.BSTYPE=@BSTYPE");
            }
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                sbSql.AppendLine("and A.OPLB=@OPLBNAME");
            }
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                sbSql.AppendLine("and A.LANE=@PARAM ");
            }
            else if (strParam != null && strParam.IndexOf("/") != -1)
            {
                sbSql.AppendLine("and A.OPDATE=@PARAM ");
            }
            else if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                sbSql.AppendLine("and A.LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                sbSql.AppendLine("and A.BSSOURCE=@BSSOURCE");
            }
            if (!string.IsNullOrEmpty(strAuth))
            {
                sbSql.AppendLine("and " + strAuth);
            }
            // Rows come out ordered by day, then by outstanding total, both ascending.
            sbSql.AppendLine("order by  SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 1, 10),TTLAMOUNT ");
            // CreateDatabase with no name returns the default database set in the Enterprise
            // Library configuration.
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(sbSql.ToString());
            // All eleven parameters are bound whatever SQL was built, and any parameter whose
            // condition was skipped is simply unused by the query. Only strParam and strLANE can
            // still be null at this point, and they are sent as DBNull.
            db.AddInParameter(cmd, "@OPYEAR", DbType.String, (object)strOPYear ?? DBNull.Value);
            db.AddInParameter(cmd, "@OPMONTH", DbType.String, (object)strOPMonth ?? DBNull.Value);
            db.AddInParameter(cmd, "@ACCDATEBGN", DbType.String, (object)strACCDATEBGN ?? DBNull.Value);
            db.AddInParameter(cmd, "@ACCDATEEND", DbType.String, (object)strACCDATEEND ?? DBNull.Value);
            db.AddInParameter(cmd, "@CUSTOMERNAME", DbType.String, (object)strCUSTOMERNAME ?? DBNull.Value);
            db.AddInParameter(cmd, "@SALE", DbType.String, (object)strSALE ?? DBNull.Value);
            db.AddInParameter(cmd, "@BSTYPE", DbType.String, (object)strBSTYPE ?? DBNull.Value);
            db.AddInParameter(cmd, "@OPLBNAME", DbType.String, (object)strOPLBNAME ?? DBNull.Value);
            db.AddInParameter(cmd, "@PARAM", DbType.String, (object)strParam ?? DBNull.Value);
            db.AddInParameter(cmd, "@LANE", DbType.String, (object)strLANE ?? DBNull.Value);
            db.AddInParameter(cmd, "@BSSOURCE", DbType.String, (object)strBSSOURCE ?? DBNull.Value);

            string strJson = string.Empty;
            strJson = "[";
            // The using block disposes the reader even if building the text throws part way
            // through.
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                int i = 1;
                while (dr.Read())
                {
                    strJson += "{";
                    // Keys are written without quotes, so the output is an array of JavaScript
                    // object literals rather than strict JSON. Text columns go through ToJsonText.
                    // TTLAMOUNT and SUMTTLAMOUNT are parsed as decimals and rounded to two places
                    // with halves away from zero, so 12.345 becomes 12.35 and -12.345 becomes
                    // -12.35. decimal.Parse uses the current culture and needs a non-empty value.
                    strJson += "MONTHNAME:\"" + ToJsonText(dr["MONTHNAME"]) + "\",MBLNO:\"" + ToJsonText(dr["MBLNO"]) + "\",CUSTOMERNAME:\"" + ToJsonText(dr["CUSTOMERNAME"]) + "\",CNTRTOTAL:\"" + ToJsonText(dr["CNTRTOTAL"]) + "\",PORTDISCHARGE:\"" + ToJsonText(dr["PORTDISCHARGE"]) + "\",OP:\"" + ToJsonText(dr["OP"]) + "\",SALE:\"" + ToJsonText(dr["SALE"]) + "\",BSSOURCE:\"" + ToJsonText(dr["BSSOURCE"]) + "\",BSTYPE:\"" + ToJsonText(dr["BSTYPE"]) + "\",LANE:\"" + ToJsonText(dr["LANE"]) + "\",RMBAMOUNT:\"" + ToJsonText(dr["RMBAMOUNT"]) + "\",SUMRMBAMOUNT:\"" + ToJsonText(dr["SUMRMBAMOUNT"]) + "\",USDAMOUNT:\"" + ToJsonText(dr["USDAMOUNT"]) + "\",SUMUSDAMOUNT:\"" + ToJsonText(dr["SUMUSDAMOUNT"]) + "\",OTAMOUNT:\"" + ToJsonText(dr["OTAMOUNT"]) + "\",SUMOTAMOUNT:\"" + ToJsonText(dr["SUMOTAMOUNT"]) + "\",TTLAMOUNT:\"" + Convert.ToString(Math.Round(decimal.Parse(Convert.ToString(dr["TTLAMOUNT"])), 2, MidpointRounding.AwayFromZero)) + "\",SUMTTLAMOUNT:\"" + Convert.ToString(Math.Round(decimal.Parse(Convert.ToString(dr["SUMTTLAMOUNT"])), 2, MidpointRounding.AwayFromZero)) + "\",INPUTBY:\"" + ToJsonText(dr["INPUTBY"]) + "\"";
                    strJson += "},";
                    i++;
                }
                dr.Close();
            }
            // Drops the trailing comma. With one or more rows "[{..}," becomes "[{..}]". With no
            // rows nothing is trimmed, leaving "[]".
            strJson = strJson.TrimEnd(',');
            strJson += "]";
            return strJson;
        }
        //航线TEU分析
        public string GetCompareLaneTEUInfo(string strOPYear, string strOPMonth, string strParam, string strBSSOURCE, string strSALE, string strBSTYPE, string
          strCUSTOMERNAME, string strLANE, string strOPLBNAME, string strACCDATEBGN, string strACCDATEEND)
        {
            // Public action. The company id comes from the session, and Convert.ToString turns a
            // missing entry into an empty string. Every other filter is passed through unchanged.
            string str = GetCompareLaneTEUInfoList(Convert.ToString(Session["COMPANYID"]), strOPYear, strOPMonth, strParam, strBSSOURCE, strSALE, strBSTYPE, strCUSTOMERNAME,
           strLANE, strOPLBNAME, strACCDATEBGN, strACCDATEEND);
            return str;
        }
        private string GetCompareLaneTEUInfoList(string companyID, string strOPYear, string strOPMonth, string strParam, string strBSSOURCE, string strSALE, string strBSTYPE, string strCUSTOMERNAME,
                                                              string strLANE, string strOPLBNAME, string strACCDATEBGN, string strACCDATEEND)
        {
            // Builds the TEU list from v_op_bill alone: one row per bill that has a lane and a TEU
            // value, plus TEUAMOUNT, the TEU sum over every bill that passes the same filters. The
            // filter rules match the receivables list, but without table aliases.
            StringBuilder sbSql = new StringBuilder();
            strOPYear = strOPYear ?? "";
            strOPMonth = strOPMonth ?? "";
            strACCDATEBGN = strACCDATEBGN ?? "";
            strACCDATEEND = strACCDATEEND ?? "";
            strCUSTOMERNAME = strCUSTOMERNAME ?? "";
            strSALE = strSALE ?? "";
            strBSTYPE = strBSTYPE ?? "";
            strOPLBNAME = strOPLBNAME ?? "";
            strBSSOURCE = strBSSOURCE ?? "";
            string strAuth = "1=1";
            //输出查询脚本
            sbSql.AppendLine("select SUBSTRING(CONVERT(char(15), OPDATE, 111), 1, 10) MONTHNAME,MBLNO,  ");
            sbSql.AppendLine("CUSTOMERNAME, ");
            sbSql.AppendLine("CNTRTOTAL, ");
            sbSql.AppendLine("PORTDISCHARGE, ");
            sbSql.AppendLine("OP, ");
            sbSql.AppendLine("SALE, ");
            sbSql.AppendLine("BSSOURCE, ");
            sbSql.AppendLine("BSTYPE, ");
            sbSql.AppendLine("LANE,  ");
            sbSql.AppendLine("TEU,  ");
            sbSql.AppendLine("INPUTBY, ");
            // This subquery is not linked to the outer row, so TEUAMOUNT is the same on every row.
            // Its filters must stay identical to the outer WHERE below for the total to match the
            // listed bills.
            sbSql.AppendLine("(select SUM(TEU) from v_op_bill ");
            sbSql.AppendLine("where LANE is not NULL and LANE<>'' ");
            // TEU is tested both for NULL and against '', so bills with a missing or blank TEU are
            // left out of the rows and of the sum alike.
            sbSql.AppendLine("and TEU is not NULL and TEU<>'' ");
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                sbSql.AppendLine("and SUBSTRING(CONVERT(char(15), OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                sbSql.AppendLine("and SUBSTRING(CONVERT(char(15), OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                sbSql.AppendLine("and OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                sbSql.AppendLine("and OPDATE<=@ACCDATEEND+' 23:59:59'");
            }
            if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                sbSql.AppendLine("and CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                sbSql.AppendLine("and SALE=@SALE");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                sbSql.AppendLine("and BSTYPE=@BSTYPE");
            }
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                sbSql.AppendLine("and OPLB=@OPLBNAME");
            }
            // Same three-way choice as in the receivables list: non-date-shaped text filters LANE,
            // date-shaped text matches OPDATE exactly, and otherwise strLANE applies.
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                sbSql.AppendLine("and LANE=@PARAM ");
            }
            else if (strParam != null && strParam.IndexOf("/") != -1)
            {
                sbSql.AppendLine("and OPDATE=@PARAM ");
            }
            else if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                sbSql.AppendLine("and LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                sbSql.AppendLine("and BSSOURCE=@BSSOURCE");
            }
            sbSql.AppendLine(") as TEUAMOUNT ");

            sbSql.AppendLine("from v_op_bill ");
            sbSql.AppendLine("where LANE is not NULL and LANE<>'' ");
            sbSql.AppendLine("and TEU is not NULL and TEU<>'' ");
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                sbSql.AppendLine("and SUBSTRING(CONVERT(char(15), OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                sbSql.AppendLine("and SUBSTRING(CONVERT(char(15), OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                sbSql.AppendLine("and OPDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                sbSql.AppendLine("and OPDATE<=@ACCDATEEND+' 23:59:59'");
            }
            if (strCUSTOMERNAME != "" && strCUSTOMERNAME != "undefined" && strCUSTOMERNAME != "null")
            {
                sbSql.AppendLine("and CUSTOMERNAME=@CUSTOMERNAME");
            }
            if (strSALE != "" && strSALE != "undefined" && strSALE != "null")
            {
                sbSql.AppendLine("and SALE=@SALE");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                sbSql.AppendLine("and BSTYPE=@BSTYPE");
            }
            if (strOPLBNAME != "" && strOPLBNAME != "undefined" && strOPLBNAME != "null")
            {
                sbSql.AppendLine("and OPLB=@OPLBNAME");
            }
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                sbSql.AppendLine("and LANE=@PARAM ");
            }
            else if (strParam != null && strParam.IndexOf("/") != -1)
            {
                sbSql.AppendLine("and OPDATE=@PARAM ");
            }
            else if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
            {
                sbSql.AppendLine("and LANE=@LANE ");
            }
            if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                sbSql.AppendLine("and BSSOURCE=@BSSOURCE");
            }
            if (!string.IsNullOrEmpty(strAuth))
            {
                sbSql.AppendLine("and " + strAuth);
            }
            // Rows are ordered by day, then by TEU.
            sbSql.AppendLine("order by  SUBSTRING(CONVERT(char(15), OPDATE, 111), 1, 10),TEU ");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(sbSql.ToString());
            // Bound exactly as in the receivables list. Parameters whose condition was not added
            // are ignored by the query, and a null strParam or strLANE goes as DBNull.
            db.AddInParameter(cmd, "@OPYEAR", DbType.String, (object)strOPYear ?? DBNull.Value);
            db.AddInParameter(cmd, "@OPMONTH", DbType.String, (object)strOPMonth ?? DBNull.Value);
            db.AddInParameter(cmd, "@ACCDATEBGN", DbType.String, (object)strACCDATEBGN ?? DBNull.Value);
            db.AddInParameter(cmd, "@ACCDATEEND", DbType.String, (object)strACCDATEEND ?? DBNull.Value);
            db.AddInParameter(cmd, "@CUSTOMERNAME", DbType.String, (object)strCUSTOMERNAME ?? DBNull.Value);
            db.AddInParameter(cmd, "@SALE", DbType.String, (object)strSALE ?? DBNull.Value);
            db.AddInParameter(cmd, "@BSTYPE", DbType.String, (object)strBSTYPE ?? DBNull.Value);
            db.AddInParameter(cmd, "@OPLBNAME", DbType.String, (object)strOPLBNAME ?? DBNull.Value);
            db.AddInParameter(cmd, "@PARAM", DbType.String, (object)strParam ?? DBNull.Value);
            db.AddInParameter(cmd, "@LANE", DbType.String, (object)strLANE ?? DBNull.Value);
            db.AddInParameter(cmd, "@BSSOURCE", DbType.String, (object)strBSSOURCE ?? DBNull.Value);

            string strJson = string.Empty;
            strJson = "[";
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                int i = 1;
                while (dr.Read())
                {
                    strJson += "{";
                    // Unlike the receivables list, every column here, TEU and TEUAMOUNT included,
                    // goes through ToJsonText. Numbers are therefore emitted as text exactly as
                    // Convert.ToString renders them, with no rounding, and a NULL becomes an empty
                    // string.
                    strJson += "MONTHNAME:\"" + ToJsonText(dr["MONTHNAME"]) + "\",MBLNO:\"" + ToJsonText(dr["MBLNO"]) + "\",CUSTOMERNAME:\"" + ToJsonText(dr["CUSTOMERNAME"]) + "\",CNTRTOTAL:\"" + ToJsonText(dr["CNTRTOTAL"]) + "\",PORTDISCHARGE:\"" + ToJsonText(dr["PORTDISCHARGE"]) + "\",OP:\"" + ToJsonText(dr["OP"]) + "\",SALE:\"" + ToJsonText(dr["SALE"]) + "\",BSSOURCE:\"" + ToJsonText(dr["BSSOURCE"]) + "\",BSTYPE:\"" + ToJsonText(dr["BSTYPE"]) + "\",LANE:\"" + ToJsonText(dr["LANE"]) + "\",TEU:\"" + ToJsonText(dr["TEU"]) + "\",INPUTBY:\"" + ToJsonText(dr["INPUTBY"]) + "\",TEUAMOUNT:\"" + ToJsonText(dr["TEUAMOUNT"]) + "\"";
                    strJson += "},";
                    i++;
                }
                dr.Close();
            }
            // Same trailing-comma trim as the receivables list. An empty result comes back as "[]".
            strJson = strJson.TrimEnd(',');
            strJson += "]";
            return strJson;
        }

        /// <summary>
        /// Converts a column value to text and escapes it with JavaScriptStringEncode, so quotes,
        /// backslashes and control characters cannot break out of the surrounding double quotes.
        /// DBNull converts to an empty string, so a missing value appears as "".
        /// </summary>
        private static string ToJsonText(object value)
        {
            return HttpUtility.JavaScriptStringEncode(Convert.ToString(value));
        }
    }
}
