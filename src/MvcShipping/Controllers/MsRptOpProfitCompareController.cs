/*
 * Serves a profit-comparison report page and builds its data as a JSON-like text array.
 * GetCompareSourceGainInfo takes the filter values from the request, adds the company id held in
 * Session, and passes everything to GetCompareSourceGainInfoList. That method assembles one SQL
 * statement over v_op_bill joined to v_op_gain_sum, binds every filter as a parameter, and writes
 * each row out as an object in the array. GetRangDAStrWeb reads a user's visible range from
 * VW_User_Authority and turns it into a WHERE fragment for alias A. EscapeSqlLiteral doubles
 * quotes in values that are pasted into that fragment. GetCompareSourceArrearageInfo uses the same
 * session-plus-filters pattern as the gain data.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Data;
using System.Data.Common;
using CalbeRo.EntityDA;
using CalbeRo.MvcShipping.Helper;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System.Text;

namespace CalbeRo.MvcShipping.Controllers
{
    ///<summary>
    ///OP开发利润比较控制器类
    ///</summary>
    [JsonRequestBehavior]
    public partial class MsRptOpProfitCompareController : Controller
    {
        //
        // GET: /MsRptOpProfitCompare/
        public ActionResult Index()
        {
            // Returns the default view for the action, with no model, so the page must load its
            // report data through the string-returning actions below.
            return View();
        }

        #region 分页数据权限条件
        /// <summary>
        /// 功能：WEB获取数据权限条件 遗留问题，无法解决的问题为：跨库时的权限问题
        /// 说明：返回用户数据查询条件字符串
        /// </summary>
        /// <param name="tb">index or worktable</param>
        /// <param name="userid">User userid</param>
        /// <param name="usercode">User usercode</param>
        /// <param name="companyid">User companyid</param>
        /// <returns></returns>
        public static string GetRangDAStrWeb(string tb, string userid, string usercode, string companyid)
        {
            // Builds a predicate over alias A, so any caller must join its query with the result
            // under the alias A. An empty string is returned only when the visible range is a
            // value other than 1 to 4.
            string ret = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            strSql.Append("  where [NAME]='modProfitCompareRange' and USERID=@USERID and ISDELETE=0");

            string visiblerange = "";       // 可见
            string operaterange = "" ;      //可作业

            // 查看以及作业 1公司-All,2Dept-all，3个人数据-Own，4None
            visiblerange = "4";
            operaterange = "4";

            Database dbapp = DatabaseFactory.CreateDatabase();
            DbCommand cmdUserA = dbapp.GetSqlStringCommand(strSql.ToString());
            dbapp.AddInParameter(cmdUserA, "@USERID", DbType.String, userid ?? "");
            // Only the first authority row counts: the loop breaks after one read, so any extra
            // rows for the same user and name are ignored.
            using (IDataReader idrUserA = dbapp.ExecuteReader(cmdUserA))
            {
                while (idrUserA.Read())
                {
                    visiblerange = Convert.ToString(idrUserA["VISIBLERANGE"]);
                    operaterange = Convert.ToString(idrUserA["OPERATERANGE"]);
                    break;
                }
                idrUserA.Close();
            }
            if (visiblerange == "4")
            {
                // "1=2" is always false, so a query that ANDs this fragment returns no rows at all
                // rather than failing.
                ret = "1=2";
            }
            else
            {
                if (visiblerange == "3")
                {
                    // Own-data range: a row matches when the user's code is in either the OP or
                    // the SALE column. For example, usercode O'Neil becomes A.OP='O''Neil' OR
                    // A.SALE='O''Neil'.
                    ret = " (A.OP='" + EscapeSqlLiteral(usercode) + "' OR A.SALE='" + EscapeSqlLiteral(usercode) + "')";
				}
				else if (visiblerange == "2")
                {
                    // 获取可见范围内的用户集合
                    if (tb == "index")
                    {
                        // 获取用户的部门
                        RangeDA drRangeDA = new RangeDA();
                        // Department range applies only to the "index" table. Its user list is
                        // every user who belongs to the given company and has the department name
                        // that RangeDA returns for this userid.
                        string deptName = drRangeDA.GetDEPTNAME(userid);

                        StringBuilder drwSql = new StringBuilder();
                        // Both conditions are parameters, so a null companyid or department name
                        // is sent as an empty string and matches only users whose stored values
                        // are empty.
                        drwSql.Append(" select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID=@COMPANYID) and GID in (select userid from user_baseinfo where DEPTNAME=@DEPTNAME)");

                        Database appWorkTable = DatabaseFactory.CreateDatabase();
                        DbCommand cmdWorkRange = appWorkTable.GetSqlStringCommand(drwSql.ToString());
                        appWorkTable.AddInParameter(cmdWorkRange, "@COMPANYID", DbType.String, companyid ?? "");
                        appWorkTable.AddInParameter(cmdWorkRange, "@DEPTNAME", DbType.String, deptName ?? "");
                        using (IDataReader idrWorkRange = appWorkTable.ExecuteReader(cmdWorkRange))
                        {
                            // The fragment is rebuilt from scratch here. The first name opens a
                            // parenthesis and each later name adds two more OR terms inside it.
                            ret = "";
                            while (idrWorkRange.Read())
                            {
                                // For names X and Y the loop produces " (A.OP='X' OR A.SALE='X' or
                                // A.OP='Y' OR A.SALE='Y'". The closing parenthesis is added only
                                // after the loop.
                                if (ret == "")
                                {
                                    ret = " (A.OP='" + EscapeSqlLiteral(Convert.ToString(idrWorkRange["SHOWNAME"])) + "' OR A.SALE='" + EscapeSqlLiteral(Convert.ToString(idrWorkRange["SHOWNAME"])) + "'";
								}
								else
                                {
                                    ret = ret + " or A.OP='" + EscapeSqlLiteral(Convert.ToString(idrWorkRange["SHOWNAME"])) + "' OR A.SALE='" + EscapeSqlLiteral(Convert.ToString(idrWorkRange["SHOWNAME"])) + "'";
                                }
                            }

                            // No users in the department gives "1=2", which hides every row.
                            // Otherwise the open parenthesis is closed, so the OR chain stays
                            // grouped when it is ANDed with other conditions.
                            ret = ret == "" ? "1=2" : ret + ")";
                            idrWorkRange.Close();
                        }
                    }
                    else
                    {
                        // When tb is not "index", the department range falls back to matching the
                        // whole company, the same result as range 1.
                        ret = " UPPER(A.Corpid)='" + EscapeSqlLiteral(companyid) + "'";
                    }
                }
                else if (visiblerange == "1")
                {
                    // Company range: every row whose Corpid, upper-cased, equals the companyid
                    // string as passed in.
                    ret = " UPPER(A.Corpid)='" + EscapeSqlLiteral(companyid) + "'";
                }
            }

            return ret;
        }

        private static string EscapeSqlLiteral(string value)
        {
            // Doubles each single quote so a value cannot end the SQL string literal it is placed
            // in. Null becomes an empty string, so the built predicate always stays well formed.
            return value == null ? "" : value.Replace("'", "''");
        }
        #endregion

        #region 获取盈利数据
        /// <summary>
        /// Reads COMPANYID from Session and forwards it together with all filters. The returned
        /// text is the array built by GetCompareSourceGainInfoList.
        /// </summary>
        public string GetCompareSourceGainInfo(string strOPYear, string strOPMonth, string strParam, string strBSSOURCE, string strSALE, string strBSTYPE,
            string strCUSTOMERNAME, string strLANE, string strOPLBNAME, string strACCDATEBGN, string strACCDATEEND)
        {
            string strRet = GetCompareSourceGainInfoList(System.Convert.ToString(Session["COMPANYID"]), strOPYear, strOPMonth, strParam, strBSSOURCE,
                strSALE, strBSTYPE, strCUSTOMERNAME, strLANE, strOPLBNAME, strACCDATEBGN, strACCDATEEND);
            return strRet;
        }

        /// <summary>
        /// 中外运货代帐单数据
        /// </summary>
        /// <returns></returns>
        private string GetCompareSourceGainInfoList(string companyID, string strOPYear, string strOPMonth, string strParam, string strBSSOURCE, string strSALE, string strBSTYPE,
            string strCUSTOMERNAME, string strLANE, string strOPLBNAME, string strACCDATEBGN, string strACCDATEEND)
        {
            // The statement returns one row per bill with its RMB, USD, OT and TTL amounts, each
            // beside a grand total computed over every bill that passes the same filters.
            StringBuilder strSql = new StringBuilder();

            // The fragment is appended after all filters. Its value "1=1" adds no restriction, so
            // the result depends only on the request filters.
            string dataRangeSqlWhere = "1=1";
            // Nulls become empty strings so the checks below need no null test. strLANE and
            // strParam are left as they are, which is why their checks test for null explicitly.
            strOPYear = strOPYear ?? ""; strOPMonth = strOPMonth ?? ""; strACCDATEBGN = strACCDATEBGN ?? ""; strACCDATEEND = strACCDATEEND ?? "";
            strCUSTOMERNAME = strCUSTOMERNAME ?? ""; strSALE = strSALE ?? ""; strBSTYPE = strBSTYPE ?? ""; strOPLBNAME = strOPLBNAME ?? ""; strBSSOURCE = strBSSOURCE ?? "";

            #region Sql

            // CONVERT style 111 renders OPDATE as yyyy/mm/dd. Keeping characters 1 to 10 drops any
            // time part, so MONTHNAME actually holds the full day.
            strSql.AppendLine("select SUBSTRING(CONVERT(char(15),A.OPDATE, 111), 1, 10) MONTHNAME,A.MBLNO,  ");
            strSql.AppendLine("A.CUSTOMERNAME, ");
            strSql.AppendLine("A.CNTRTOTAL, ");
            strSql.AppendLine("A.PORTDISCHARGE, ");
            strSql.AppendLine("A.OP, ");
            strSql.AppendLine("A.SALE, ");
            strSql.AppendLine("A.BSSOURCE, ");
            strSql.AppendLine("A.BSTYPE, ");
            strSql.AppendLine("A.LANE,  ");
            strSql.AppendLine("(B.RMBDR-B.RMBCR) AS RMBAMOUNT, ");
            // This subquery does not refer to the outer alias A, so it yields a single total that
            // is repeated on every output row. Its filters copy the outer WHERE clause so the
            // total covers the same set of bills.
            strSql.AppendLine("(select SUM(B1.RMBDR-B1.RMBCR) from v_op_bill as A1 ");
            strSql.AppendLine("left join v_op_gain_sum as B1 on A1.BSNO=B1.BSNO ");
            strSql.AppendLine("where A1.BSSOURCE is not NULL and A1.BSSOURCE<>'' and B1.RMBDR is not NULL and B1.RMBCR is not NULL ");
            // A filter counts as absent when it is empty or holds the literal text "undefined" or
            // "null", as a browser can send when a field is unset.
            if (strOPYear != "" && strOPYear != "undefined" && strOPYear != "null")
            {
                strSql.AppendLine("and SUBSTRING(CONVERT(char(15), A1.OPDATE, 111), 1, 4)=@OPYEAR ");
            }
            if (strOPMonth != "" && strOPMonth != "undefined" && strOPMonth != "null")
            {
                // Characters 6 and 7 of the yyyy/mm/dd text are the zero-padded month, so @OPMONTH
                // must be two digits, such as "03". A value of "3" matches nothing.
                strSql.AppendLine("and SUBSTRING(CONVERT(char(15), A1.OPDATE, 111), 6, 2)=@OPMONTH ");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                // The date bounds compare OPDATE with string parameters, so the server converts
                // the text to a date. The end bound carries a time added when it is bound.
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
			// strLANE was not normalised, so its null check must come before the equality tests
			// against text values.
			if (strLANE != "undefined" && strLANE != null && strLANE != "null" && strLANE != "")
			{
			    strSql.AppendLine("and A1.LANE=@LANE ");
			}
            // strParam chooses one of three filters. Any text that is set and is not a date of the
            // form yyyy/m/d filters BSSOURCE. A matching date filters OPDATE by exact equality. If
            // strParam is unset, strBSSOURCE is used. A set strParam therefore always overrides
            // strBSSOURCE.
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                strSql.AppendLine("and A1.BSSOURCE=@PARAM");
            }
            else if (strParam != null && strParam.IndexOf("/") != -1)
            {
                strSql.AppendLine("and A1.OPDATE=@PARAM ");
            }
            else if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSql.AppendLine("and A1.BSSOURCE=@BSSOURCE");
            }
            // A trailing comma follows each subquery alias because another select column always
            // comes after it.
            strSql.AppendLine(") as SUMRMBAMOUNT, ");

            // The USD total repeats the RMB filter block under aliases A2 and B2. Any filter added
            // to one block must be added to all five blocks, or the totals stop matching the rows.
            strSql.AppendLine("(B.USDDR-B.USDCR) AS USDAMOUNT, ");
            strSql.AppendLine("(select SUM(B2.USDDR-B2.USDCR) from v_op_bill as A2 ");
            strSql.AppendLine("left join v_op_gain_sum as B2 on A2.BSNO=B2.BSNO ");
            // Each total excludes only rows where its own currency's debit or credit is null, so
            // the four totals can cover slightly different sets of bills.
            strSql.AppendLine("where A2.BSSOURCE is not NULL and A2.BSSOURCE<>'' and B2.USDDR is not NULL and B2.USDCR is not NULL ");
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
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                strSql.AppendLine("and A2.BSSOURCE=@PARAM");
            }
            else if (strParam != null && strParam.IndexOf("/") != -1)
            {
                strSql.AppendLine("and A2.OPDATE=@PARAM ");
            }
            else if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSql.AppendLine("and A2.BSSOURCE=@BSSOURCE");
            }
            strSql.AppendLine(") as SUMUSDAMOUNT, ");


            // OT amounts use the same debit-minus-credit sign as the other currencies, so a
            // positive value means debits exceed credits.
            strSql.AppendLine("(B.OTDR-B.OTCR) OTAMOUNT, ");

            strSql.AppendLine("(select SUM(B4.OTDR-B4.OTCR) from v_op_bill as A4 ");
            strSql.AppendLine("left join v_op_gain_sum as B4 on A4.BSNO=B4.BSNO ");
            strSql.AppendLine("where A4.BSSOURCE is not NULL and A4.BSSOURCE<>'' and B4.OTDR is not NULL and B4.OTCR is not NULL ");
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
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                strSql.AppendLine("and A4.BSSOURCE=@PARAM");
            }
            else if (strParam != null && strParam.IndexOf("/") != -1)
            {
                strSql.AppendLine("and A4.OPDATE=@PARAM ");
            }
            else if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSql.AppendLine("and A4.BSSOURCE=@BSSOURCE");
            }
            strSql.AppendLine(") as SUMOTAMOUNT, ");



            // The TTL block uses aliases A3 and B3 although it comes after A4. Only the aliases
            // need to be distinct, not their order.
            strSql.AppendLine("(B.TTLDR-B.TTLCR) TTLAMOUNT,  ");
            strSql.AppendLine("(select SUM(B3.TTLDR-B3.TTLCR) from v_op_bill as A3 ");
            strSql.AppendLine("left join v_op_gain_sum as B3 on A3.BSNO=B3.BSNO ");
            strSql.AppendLine("where A3.BSSOURCE is not NULL and A3.BSSOURCE<>'' and B3.TTLDR is not NULL and B3.TTLCR is not NULL ");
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
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                strSql.AppendLine("and A3.BSSOURCE=@PARAM");
            }
            else if (strParam != null && strParam.IndexOf("/") != -1)
            {
                strSql.AppendLine("and A3.OPDATE=@PARAM ");
            }
            else if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSql.AppendLine("and A3.BSSOURCE=@BSSOURCE");
            }
            strSql.AppendLine(") as SUMTTLAMOUNT, ");
            strSql.AppendLine("A.INPUTBY ");
            // In the outer query only the TTL columns must be non-null. Its RMB, USD and OT
            // amounts can still be null for a row and then print as empty strings.
            strSql.AppendLine("from v_op_bill as A ");
            strSql.AppendLine("left join v_op_gain_sum as B on A.BSNO=B.BSNO ");
            strSql.AppendLine("where A.BSSOURCE is not NULL and A.BSSOURCE<>'' ");
            // Requiring non-null TTL debit and credit here makes TTLAMOUNT always hold a number,
            // which the rounding step below depends on.
            strSql.AppendLine("and B.TTLDR is not NULL and B.TTLCR is not NULL  ");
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
            if (strParam != "undefined" && strParam != null && strParam != "null" && strParam != "" && !System.Text.RegularExpressions.Regex.IsMatch(strParam, @"^\d{4}/\d{1,2}/\d{1,2}$"))
            {
                strSql.AppendLine("and A.BSSOURCE=@PARAM");
            }
            else if (strParam != null && strParam.IndexOf("/") != -1)
            {
                strSql.AppendLine("and A.OPDATE=@PARAM ");
            }
            else if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
            {
                strSql.AppendLine("and A.BSSOURCE=@BSSOURCE");
            }
            #endregion
            // The range fragment is ANDed last and only on the outer query, so any restriction
            // placed in it narrows the listed rows but not the grand totals.
            if (!string.IsNullOrEmpty(dataRangeSqlWhere))
            {
                strSql.AppendLine("and " + dataRangeSqlWhere);
            }
            // Rows are sorted by day text, and within a day by total amount, lowest first.
            strSql.AppendLine("order by  SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 1, 10),TTLAMOUNT ");
            #region 创建DataBase对象
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            // Every parameter is bound each time even if its clause was skipped, so the SQL text
            // can refer to any subset of them without further checks.
            db.AddInParameter(cmd, "@OPYEAR", DbType.String, strOPYear ?? "");
            db.AddInParameter(cmd, "@OPMONTH", DbType.String, strOPMonth ?? "");
            db.AddInParameter(cmd, "@ACCDATEBGN", DbType.String, strACCDATEBGN ?? "");
            // " 23:59:59" is added so that the <= bound covers the whole end day. When the end
            // date is empty, the clause is not in the SQL, so the added time has no effect.
            db.AddInParameter(cmd, "@ACCDATEEND", DbType.String, strACCDATEEND + " 23:59:59");
            db.AddInParameter(cmd, "@CUSTOMERNAME", DbType.String, strCUSTOMERNAME ?? "");
            db.AddInParameter(cmd, "@SALE", DbType.String, strSALE ?? "");
            db.AddInParameter(cmd, "@BSTYPE", DbType.String, strBSTYPE ?? "");
            db.AddInParameter(cmd, "@OPLBNAME", DbType.String, strOPLBNAME ?? "");
            db.AddInParameter(cmd, "@LANE", DbType.String, strLANE ?? "");
            db.AddInParameter(cmd, "@PARAM", DbType.String, strParam ?? "");
            db.AddInParameter(cmd, "@BSSOURCE", DbType.String, strBSSOURCE ?? "");
            string ret = string.Empty;
            #endregion
            // The array is built by hand. Keys are written bare and every value is wrapped in
            // double quotes, numbers included.
            ret = "[";
            #region 获取DB数据，进行序列化
            using (IDataReader sdr = db.ExecuteReader(cmd))
            {
                // Each row read from the reader becomes one object, followed by a comma.
                int count2 = 1;
                while (sdr.Read())
                {
                    ret = ret + "{";
                    // Text columns pass through ToJsonText, while the day and amount columns use
                    // Convert.ToString. TTLAMOUNT and SUMTTLAMOUNT are parsed as decimals and
                    // rounded to two places with midpoint away from zero, so 12.345 gives 12.35
                    // and -12.345 gives -12.35.
                    ret = ret +
"MONTHNAME:" +
"\"" +
Convert.ToString(sdr["MONTHNAME"]) +
"\"" +
",MBLNO:" +
"\"" +
ToJsonText(sdr["MBLNO"]) +
"\"" +
",CUSTOMERNAME:" +
"\"" +
ToJsonText(sdr["CUSTOMERNAME"]) +
"\"" +
",CNTRTOTAL:" +
"\"" +
ToJsonText(sdr["CNTRTOTAL"]) +
"\"" +
",PORTDISCHARGE:" +
"\"" +
ToJsonText(sdr["PORTDISCHARGE"]) +
"\"" +
",OP:" +
"\"" +
ToJsonText(sdr["OP"]) +
"\"" +
",SALE:" +
"\"" +
ToJsonText(sdr["SALE"]) +
"\"" +
",BSSOURCE:" +
"\"" +
ToJsonText(sdr["BSSOURCE"]) +
"\"" +
",BSTYPE:" +
"\"" +
ToJsonText(sdr["BSTYPE"]) +
"\"" +
",LANE:" +
"\"" +
ToJsonText(sdr["LANE"]) +
"\"" +
",RMBAMOUNT:" +
"\"" +
Convert.ToString(sdr["RMBAMOUNT"]) +
"\"" +
",SUMRMBAMOUNT:" +
"\"" +
Convert.ToString(sdr["SUMRMBAMOUNT"]) +
"\"" +
",USDAMOUNT:" +
"\"" +
Convert.ToString(sdr["USDAMOUNT"]) +
"\"" +
",SUMUSDAMOUNT:" +
"\"" +
Convert.ToString(sdr["SUMUSDAMOUNT"]) +
"\"" +
",OTAMOUNT:" +
"\"" +
Convert.ToString(sdr["OTAMOUNT"]) +
"\"" +
",SUMOTAMOUNT:" +
"\"" +
Convert.ToString(sdr["SUMOTAMOUNT"]) +
"\"" +
",TTLAMOUNT:" +
"\"" +
Math.Round(decimal.Parse(Convert.ToString(sdr["TTLAMOUNT"])), 2, MidpointRounding.AwayFromZero) +
"\"" +
",SUMTTLAMOUNT:" +
"\"" +
Math.Round(decimal.Parse(Convert.ToString(sdr["SUMTTLAMOUNT"])), 2, MidpointRounding.AwayFromZero) +
"\"" +
",INPUTBY:" +
"\"" +
ToJsonText(sdr["INPUTBY"]) +
"\"" +
"";
                    ret = ret + "},";
                    count2 = count2 + 1;
                }
                sdr.Close();
            }
            // Removes the last row's trailing comma. With no rows, the text is still "[", so the
            // result is "[]".
            if (ret.EndsWith(","))
            {
                ret = ret.Substring(0, ret.Length - 1);
            }
            ret = ret + "]";
            return ret;
            #endregion
        }
        #endregion

        #region 获取垫付数据
        /// <summary>
        /// Follows the same wrapper pattern as the gain data: the session company id is placed
        /// first and the eleven filters are forwarded in the same order to the list method.
        /// </summary>
        public string GetCompareSourceArrearageInfo(string strOPYear, string strOPMonth, string strParam, string strBSSOURCE, string strSALE, string strBSTYPE,
            string strCUSTOMERNAME, string strLANE, string strOPLBNAME, string strACCDATEBGN, string strACCDATEEND)
        {
            string strRet = GetCompareSourceArrearageInfoList(System.Convert.ToString(Session["COMPANYID"]), strOPYear, strOPMonth, strParam, strBSSOURCE,
                strSALE, strBSTYPE, strCUSTOMERNAME, strLANE, strOPLBNAME, strACCDATEBGN, strACCDATEEND);
            return strRet;
        }
        #endregion

    }
}
