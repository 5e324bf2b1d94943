/*
 * Serves a profit comparison report for bills whose business source is set, returning hand-built
 * array text with one entry per matching bill. GetRangDAStrWeb reads the caller's visibility level
 * for 'modProfitCompareRange' and turns it into a SQL condition over a table aliased A, using
 * SqlEscape for the values it places inside quotes. GetCompareSourceGainInfo takes the company id
 * from Session and passes it, with its filters, to GetCompareSourceGainInfoList. That method
 * builds one parameterised query in which four scalar subqueries repeat the outer filters to add
 * grand totals to every row, then serialises the reader into the output string.
 * GetCompareSourceArrearageInfo passes the same Session value and filters to
 * GetCompareSourceArrearageInfoList.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.MvcShipping.Helper;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using System.Text;
using WebSqlHelper;
using System.Data.OleDb;
using System.Data.SqlClient;
using CalbeRo.EntityDA;
namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public partial class MsRptOpProfitPerCentController : Controller
    {
        //
        // GET: /MsRptOpProfitPerCent/

        public ActionResult Index()
        {
            // Returns the default view with no model, so this action reads no data and applies no
            // filters.
            return View();
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a single-quoted SQL literal, for
        /// example a'b becomes a''b. Null becomes an empty string, so the condition that is built
        /// compares against ''.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        //获取数据权限
        /// <summary>
        /// 获取数据权限
        /// </summary>
        /// <param name="tb">为index时不能添加业务员，在查询条件中添加业务员 ，为Edit任务单编辑页面</param>
        /// <param name="userid">用户ID</param>
        /// <param name="usercode">员工编号</param>
        /// <param name="companyid">登陆公司</param>
        /// <returns></returns>
        public static string GetRangDAStrWeb(string tb, string userid, string usercode, string companyid)
        {
            // Stays empty if the stored VISIBLERANGE is none of "1" to "4", so the method then
            // returns an empty string rather than a condition, and callers must handle that case.
            string rangeStr = "";
            //1.分公司 2.本部门 3.个人 4.不可见
            StringBuilder SqlString = new StringBuilder();
            // Reads only the two range columns of the caller's non-deleted authority row for the
            // 'modProfitCompareRange' entry. The user id is bound as @USERID rather than joined
            // into the text.
            SqlString.Append("SELECT ");
            SqlString.Append(" VISIBLERANGE,OPERATERANGE ");
            SqlString.Append("  from VW_User_Authority ");
            SqlString.Append("  where [NAME]='modProfitCompareRange' and USERID=@USERID and ISDELETE=0");
            // A user with no matching authority row keeps "4" and falls into the branch that hides
            // every row.
            String visibleRange = "4";
            String operateRange = "4";
            Database Mydb = DatabaseFactory.CreateDatabase();
            DbCommand cmd = Mydb.GetSqlStringCommand(SqlString.ToString());
            // A null userid is bound as an empty string, so the query still runs and simply finds
            // no row.
            Mydb.AddInParameter(cmd, "@USERID", DbType.String, userid ?? "");
            using (IDataReader myDataReader = Mydb.ExecuteReader(cmd))
            {
                // Only the first row is used because of the break. The query has no ORDER BY, so
                // when several rows match, which one is used is not fixed.
                while (myDataReader.Read())
                {
                    visibleRange = Convert.ToString(myDataReader["VISIBLERANGE"]);
                    operateRange = Convert.ToString(myDataReader["OPERATERANGE"]);
                    break;
                }
                myDataReader.Close();
            }
            // The condition 1=2 is never true, so any query that appends it returns no rows.
            if (visibleRange == "4")
            {
                rangeStr = "1=2";
            }
            else if (visibleRange == "3")
            {
                // Personal level: keeps rows where the caller's usercode appears as either the
                // operator or the salesperson. Both are compared on alias A, so the caller's query
                // must give the bill table that alias.
                rangeStr = " (A.OP='" + SqlEscape(usercode) + "' OR A.SALE='" + SqlEscape(usercode) + "')";

            }//业务范围部门
            else if (visibleRange == "2")
            {
                // The comparison with "index" is exact and case-sensitive. Any other tb value,
                // including null, takes the company-wide branch below.
                if (tb == "index")
                {
                    CalbeRo.EntityDA.RangeDA RangeDA = new CalbeRo.EntityDA.RangeDA();
                    // Gets the caller's department name through RangeDA. The name is then matched
                    // against user_baseinfo.DEPTNAME to find colleagues.
                    string dept = RangeDA.GetDEPTNAME(userid);
                    StringBuilder sbu = new StringBuilder();
                    // Lists the display names of users who belong to the login company and are in
                    // the same department. Both values are bound as parameters.
                    sbu.Append(" select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID=@COMPANYID) and GID in (select userid from user_baseinfo where DEPTNAME=@DEPTNAME)");
                    Database Mydb1 = DatabaseFactory.CreateDatabase();
                    DbCommand cmd1 = Mydb1.GetSqlStringCommand(sbu.ToString());
                    Mydb1.AddInParameter(cmd1, "@COMPANYID", DbType.String, companyid ?? "");
                    Mydb1.AddInParameter(cmd1, "@DEPTNAME", DbType.String, dept ?? "");
                    using (IDataReader myDataReader = Mydb1.ExecuteReader(cmd1))
                    {
                        // Builds one OR chain across every colleague found. With names X and Y the
                        // result is " (A.OP='X' OR A.SALE='X' or A.OP='Y' OR A.SALE='Y')". The
                        // opening parenthesis comes from the first row, and the closing one is
                        // added after the loop.
                        rangeStr = "";
                        while (myDataReader.Read())
                        {
                            if (rangeStr == "")
                            {
                                // The first row opens the parenthesis. Each SHOWNAME passes
                                // through SqlEscape because it is placed inside quotes in the SQL
                                // text.
                                rangeStr = " (A.OP='" + SqlEscape(Convert.ToString(myDataReader["SHOWNAME"])) + "' OR A.SALE='" + SqlEscape(Convert.ToString(myDataReader["SHOWNAME"])) + "'";
                            }
                            else
                            {
                                rangeStr = rangeStr + " or A.OP='" + SqlEscape(Convert.ToString(myDataReader["SHOWNAME"])) + "' OR A.SALE='" + SqlEscape(Convert.ToString(myDataReader["SHOWNAME"])) + "'";
                            }

                        }
                        // With no colleague rows the chain is still empty, so it becomes 1=2 and
                        // hides everything. Otherwise the parenthesis opened by the first row is
                        // closed.
                        rangeStr = rangeStr == "" ? "1=2" : rangeStr + ")";
                        myDataReader.Close();
                    }
                }
                else
                {
                    // Outside the index page, department level widens to the whole company.
                    // companyid is not upper-cased here, so it only matches UPPER(A.Corpid) when
                    // it is already upper case or the column's collation ignores case.
                    rangeStr = " UPPER(A.Corpid)='" + SqlEscape(companyid) + "'";
                }

            }//业务范围公司
            else if (visibleRange == "1")
            {
                // Company level applies the same Corpid comparison as the non-index department
                // case.
                rangeStr = " UPPER(A.Corpid)='" + SqlEscape(companyid) + "'";
            }
            // Returns one of: 1=2, an OP/SALE condition, a Corpid condition, or an empty string
            // for an unrecognised level.
            return rangeStr;
        }
        #region 利润对比 船公司
        /// <summary>
        /// 利润对比
        /// </summary>
        /// <param name="strOPLB">进出口类别</param>
        /// <param name="strBSTYPE">业务类别</param>
        /// <param name="strSALES">业务员</param>
        /// <param name="strOP">操作员</param>
        /// <param name="strCUSTOMER">客户</param>
        /// <param name="strBSSOURCE">业务来源</param>
        /// <param name="strBSSOURCEDETAIL">详细来源</param>
        /// <param name="strVESSEL">船名</param>
        /// <param name="strVOYNO">航次</param>
        /// <param name="strEXPDATEBGN">开船日期(起)</param>
        /// <param name="strEXPDATEEND">开船日期(止)</param>
        ///  <param name="strETDDATEBGN">截重日期(起)</param>
        /// <param name="strETDDATEEND">截重日期(止)</param>
        /// <param name="strACCDATEBGN">结算时间(起)</param>
        /// <param name="strACCDATEEND">结算时间(止)</param>
        /// <returns>返回利润对比</returns>
        public string GetCompareSourceGainInfo(string objName, string strOPLB, string strBSTYPE, string strSALES, string strOP, string strCUSTOMER, string strBSSOURCE, string strBSSOURCEDETAIL, string strVESSEL, string strVOYNO, string strEXPDATEBGN, string strEXPDATEEND, string strETDDATEBGN, string strETDDATEEND, string strACCDATEBGN, string strACCDATEEND)
        {
            // Convert.ToString turns a missing Session entry into an empty string, so the company
            // id passed on is never null.
            string strData = GetCompareSourceGainInfoList(Convert.ToString(Session["COMPANYID"]), objName, strOPLB, strBSTYPE, strSALES, strOP, strCUSTOMER, strBSSOURCE, strBSSOURCEDETAIL, strVESSEL, strVOYNO, strEXPDATEBGN, strEXPDATEEND, strETDDATEBGN, strETDDATEEND, strACCDATEBGN, strACCDATEEND);
            return strData;
        }

        /// <summary>
        /// 业务利润对比
        /// </summary>
        /// <param name="companyID">公司ID</param>
        /// <param name="strOPLB">进出口类别</param>
        /// <param name="strBSTYPE">业务类别</param>
        /// <param name="strSALES">业务员</param>
        /// <param name="strOP">操作员</param>
        /// <param name="strCUSTOMER">客户</param>
        /// <param name="strBSSOURCE">业务来源</param>
        /// <param name="strBSSOURCEDETAIL">详细来源</param>
        /// <param name="strVESSEL">船名</param>
        /// <param name="strVOYNO">航次</param>
        /// <param name="strEXPDATEBGN">开船日期(起)</param>
        /// <param name="strEXPDATEEND">开船日期(止)</param>
        ///  <param name="strETDDATEBGN">截重日期(起)</param>
        /// <param name="strETDDATEEND">截重日期(止)</param>
        /// <param name="strACCDATEBGN">结算时间(起)</param>
        /// <param name="strACCDATEEND">结算时间(止)</param>
        /// <returns>返回业务利润对比</returns>
        private string GetCompareSourceGainInfoList(string companyID, string objName, string strOPLB, string strBSTYPE, string strSALES, string strOP, string strCUSTOMER, string strBSSOURCE, string strBSSOURCEDETAIL, string strVESSEL, string strVOYNO, string strEXPDATEBGN, string strEXPDATEEND, string strETDDATEBGN, string strETDDATEEND, string strACCDATEBGN, string strACCDATEEND)
        {
            // Every optional filter below follows the same rule: it is added only when the value
            // is not empty, "undefined" or "null". Each one is added in the same order to all four
            // subqueries and to the outer query.
            StringBuilder SqlString = new StringBuilder();
            // 1=1 is always true, so appending it at the end leaves the row set unchanged.
            String sqlCondition = "1=1";
            // Nulls become empty strings here so the filter tests can compare with "" directly and
            // the parameters bound later are never null. objName is not normalised and is handled
            // separately.
            strOPLB = strOPLB ?? ""; strBSTYPE = strBSTYPE ?? ""; strSALES = strSALES ?? ""; strOP = strOP ?? ""; strCUSTOMER = strCUSTOMER ?? "";
            strBSSOURCE = strBSSOURCE ?? ""; strBSSOURCEDETAIL = strBSSOURCEDETAIL ?? ""; strVESSEL = strVESSEL ?? ""; strVOYNO = strVOYNO ?? "";
            strEXPDATEBGN = strEXPDATEBGN ?? ""; strEXPDATEEND = strEXPDATEEND ?? ""; strETDDATEBGN = strETDDATEBGN ?? ""; strETDDATEEND = strETDDATEEND ?? "";
            strACCDATEBGN = strACCDATEBGN ?? ""; strACCDATEEND = strACCDATEEND ?? "";

            // CONVERT style 111 gives yyyy/mm/dd and SUBSTRING keeps its first ten characters.
            // Despite the alias MONTHNAME, the value is a full day, and it is also the first sort
            // key.
            SqlString.AppendLine("select SUBSTRING(CONVERT(char(15),A.OPDATE, 111), 1, 10) MONTHNAME,A.MBLNO,  ");//业务日期，提单
            SqlString.AppendLine("A.CUSTOMERNAME, ");//客户名字
            SqlString.AppendLine("A.CNTRTOTAL, ");//柜量
            SqlString.AppendLine("A.PORTDISCHARGE, ");//目的港
            SqlString.AppendLine("A.OP, ");//操作名字
            SqlString.AppendLine("A.SALE, ");//业务员
            SqlString.AppendLine("A.BSSOURCE, ");//业务来源
            SqlString.AppendLine("A.BSTYPE, ");//业务类别
            SqlString.AppendLine("A.LANE,  ");//航线
            // Per-row RMB net, taken as the debit total minus the credit total from the joined
            // gain summary.
            SqlString.AppendLine("(B.RMBDR-B.RMBCR) AS RMBAMOUNT, ");//人民币金额
            // The subquery is not tied to the outer row, so every output row carries the same RMB
            // grand total for the filtered set. Its null checks are on the RMB columns, so the
            // summed set can differ from the outer rows, which check the total columns.
            SqlString.AppendLine("(select SUM(B1.RMBDR-B1.RMBCR) from v_op_bill as A1  ");
            SqlString.AppendLine("left join v_op_gain_sum as B1 on A1.BSNO=B1.BSNO  ");
            SqlString.AppendLine("where A1.BSSOURCE is not NULL and B1.RMBDR is not NULL and B1.RMBCR is not NULL ");

            // Operating-date lower bound. The literal strings "undefined" and "null" count as
            // unset alongside the empty string.
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                SqlString.AppendLine("and A1.OPDATE>=@EXPDATEBGN");
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                SqlString.AppendLine("and A1.OPDATE<=@EXPDATEEND");
            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                SqlString.AppendLine("and A1.ETD>=@ETDDATEBGN");
            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                SqlString.AppendLine("and A1.ETD<=@ETDDATEEND");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                SqlString.AppendLine("and A1.ACCDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                SqlString.AppendLine("and A1.ACCDATE<=@ACCDATEEND");
            }
            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                SqlString.AppendLine("and A1.CUSTOMERNAME=@CUSTOMER");
            }
            if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                SqlString.AppendLine("and A1.SALE=@SALES");
            }
            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                SqlString.AppendLine("and A1.OP=@OP");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                SqlString.AppendLine("and A1.BSTYPE=@BSTYPE");
            }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                SqlString.AppendLine("and A1.OPLBNAME=@OPLB");
            }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                SqlString.AppendLine("and A1.VESSEL=@VESSEL");
            }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                SqlString.AppendLine("and A1.VOYNO=@VOYNO");
            }
            // objName, when present, replaces strBSSOURCE as the source filter. The test does not
            // exclude "", so an empty objName still adds the condition and matches only an empty
            // BSSOURCE.
            if (objName != "undefined" && objName != null && objName != "null")
            {
                SqlString.AppendLine("and A1.BSSOURCE=@OBJNAME ");
            }
            else
            {
                if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
                {
                    SqlString.AppendLine("and A1.BSSOURCE=@BSSOURCE");
                }
            }
            // The detailed-source filter is independent of objName and is applied whenever it has
            // a value.
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                SqlString.AppendLine("and A1.BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }
            // Closes the RMB subquery. The trailing comma is needed because more columns follow in
            // the select list.
            SqlString.AppendLine(") as SUMRMBAMOUNT, ");//人民币合计

            // USD net per row, built with the same debit minus credit rule as the RMB column.
            SqlString.AppendLine("(B.USDDR-B.USDCR) AS USDAMOUNT, ");//美金金额
            // The USD grand total repeats the RMB subquery under aliases A2 and B2, with USD null
            // checks, so it is the same for every row.
            SqlString.AppendLine("(select SUM(B2.USDDR-B2.USDCR) from v_op_bill as A2  ");
            SqlString.AppendLine("left join v_op_gain_sum as B2 on A2.BSNO=B2.BSNO  ");
            SqlString.AppendLine("where A2.BSSOURCE is not NULL and B2.USDDR is not NULL and B2.USDCR is not NULL ");
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                SqlString.AppendLine("and A2.OPDATE>=@EXPDATEBGN");
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                SqlString.AppendLine("and A2.OPDATE<=@EXPDATEEND");
            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                SqlString.AppendLine("and A2.ETD>=@ETDDATEBGN");
            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                SqlString.AppendLine("and A2.ETD<=@ETDDATEEND");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                SqlString.AppendLine("and A2.ACCDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                SqlString.AppendLine("and A2.ACCDATE<=@ACCDATEEND");
            }
            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                SqlString.AppendLine("and A2.CUSTOMERNAME=@CUSTOMER");
            }
            if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                SqlString.AppendLine("and A2.SALE=@SALES");
            }
            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                SqlString.AppendLine("and A2.OP=@OP");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                SqlString.AppendLine("and A2.BSTYPE=@BSTYPE");
            }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                SqlString.AppendLine("and A2.OPLBNAME=@OPLB");
            }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                SqlString.AppendLine("and A2.VESSEL=@VESSEL");
            }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                SqlString.AppendLine("and A2.VOYNO=@VOYNO");
            }
            // Source filter for the USD total, with the same precedence of objName over
            // strBSSOURCE as the RMB subquery.
            if (objName != "undefined" && objName != null && objName != "null")
            {
                SqlString.AppendLine("and A2.BSSOURCE=@OBJNAME ");
            }
            else
            {
                if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
                {
                    SqlString.AppendLine("and A2.BSSOURCE=@BSSOURCE");
                }
            }
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                SqlString.AppendLine("and A2.BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }
            SqlString.AppendLine(") as SUMUSDAMOUNT, ");//美金合计

            // Net amount in the remaining currency bucket, using the OT debit and credit columns.
            SqlString.AppendLine("(B.OTDR-B.OTCR) AS OTAMOUNT, ");//其他金额
            // The grand total for this bucket uses aliases A4 and B4 with OT null checks. It is
            // otherwise identical to the two subqueries above.
            SqlString.AppendLine("(select SUM(B4.OTDR-B4.OTCR) from v_op_bill as A4  ");
            SqlString.AppendLine("left join v_op_gain_sum as B4 on A4.BSNO=B4.BSNO  ");
            SqlString.AppendLine("where A4.BSSOURCE is not NULL and B4.OTDR is not NULL and B4.OTCR is not NULL ");
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                SqlString.AppendLine("and A4.OPDATE>=@EXPDATEBGN");
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                SqlString.AppendLine("and A4.OPDATE<=@EXPDATEEND");
            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                SqlString.AppendLine("and A4.ETD>=@ETDDATEBGN");
            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                SqlString.AppendLine("and A4.ETD<=@ETDDATEEND");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                SqlString.AppendLine("and A4.ACCDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                SqlString.AppendLine("and A4.ACCDATE<=@ACCDATEEND");
            }
            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                SqlString.AppendLine("and A4.CUSTOMERNAME=@CUSTOMER");
            }
            if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                SqlString.AppendLine("and A4.SALE=@SALES");
            }
            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                SqlString.AppendLine("and A4.OP=@OP");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                SqlString.AppendLine("and A4.BSTYPE=@BSTYPE");
            }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                SqlString.AppendLine("and A4.OPLBNAME=@OPLB");
            }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                SqlString.AppendLine("and A4.VESSEL=@VESSEL");
            }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                SqlString.AppendLine("and A4.VOYNO=@VOYNO");
            }
            // Source filter for the OT total. objName wins whenever it is not null, "undefined" or
            // "null".
            if (objName != "undefined" && objName != null && objName != "null")
            {
                SqlString.AppendLine("and A4.BSSOURCE=@OBJNAME ");
            }
            else
            {
                if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
                {
                    SqlString.AppendLine("and A4.BSSOURCE=@BSSOURCE");
                }
            }
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                SqlString.AppendLine("and A4.BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }
            SqlString.AppendLine(") as SUMOTAMOUNT, ");//其他合计

            // Net across all currencies per row. After rounding, this value is also the second
            // sort key.
            SqlString.AppendLine("(B.TTLDR-B.TTLCR) AS TTLAMOUNT,  ");//合计金额
            // The grand total over all currencies uses the same TTL null checks as the outer
            // query. Whenever an outer row is returned it is therefore part of this sum, so
            // SUMTTLAMOUNT is never NULL in the output.
            SqlString.AppendLine("(select SUM(B3.TTLDR-B3.TTLCR) from v_op_bill as A3  ");
            SqlString.AppendLine("left join v_op_gain_sum as B3 on A3.BSNO=B3.BSNO  ");
            SqlString.AppendLine("where A3.BSSOURCE is not NULL and B3.TTLDR is not NULL and B3.TTLCR is not NULL ");
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                SqlString.AppendLine("and A3.OPDATE>=@EXPDATEBGN");
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                SqlString.AppendLine("and A3.OPDATE<=@EXPDATEEND");
            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                SqlString.AppendLine("and A3.ETD>=@ETDDATEBGN");
            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                SqlString.AppendLine("and A3.ETD<=@ETDDATEEND");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                SqlString.AppendLine("and A3.ACCDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                SqlString.AppendLine("and A3.ACCDATE<=@ACCDATEEND");
            }
            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                SqlString.AppendLine("and A3.CUSTOMERNAME=@CUSTOMER");
            }
            if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                SqlString.AppendLine("and A3.SALE=@SALES");
            }
            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                SqlString.AppendLine("and A3.OP=@OP");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                SqlString.AppendLine("and A3.BSTYPE=@BSTYPE");
            }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                SqlString.AppendLine("and A3.OPLBNAME=@OPLB");
            }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                SqlString.AppendLine("and A3.VESSEL=@VESSEL");
            }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                SqlString.AppendLine("and A3.VOYNO=@VOYNO");
            }
            if (objName != "undefined" && objName != null && objName != "null")
            {
                SqlString.AppendLine("and A3.BSSOURCE=@OBJNAME ");
            }
            else
            {
                if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
                {
                    SqlString.AppendLine("and A3.BSSOURCE=@BSSOURCE");
                }
            }
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                SqlString.AppendLine("and A3.BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }
            // Closes the last subquery. INPUTBY is the final column, so no comma follows it.
            SqlString.AppendLine(") as SUMTTLAMOUNT, ");//合计
            SqlString.AppendLine("A.INPUTBY ");
            SqlString.AppendLine("from v_op_bill as A ");
            // This is a left join, but the TTLDR/TTLCR not-null check below drops every bill that
            // has no gain summary row, so in effect only matched bills remain.
            SqlString.AppendLine("left join v_op_gain_sum as B on A.BSNO=B.BSNO ");
            // Only bills with a business source are listed, matching the BSSOURCE is not NULL test
            // in every subquery so that rows and totals cover the same source scope.
            SqlString.AppendLine("where A.BSSOURCE is not NULL ");
            SqlString.AppendLine("and B.TTLDR is not NULL and B.TTLCR is not NULL  ");
            // Outer filters repeat the subquery filters on alias A and bind the same parameters,
            // keeping the listed rows and the grand totals consistent.
            if (strEXPDATEBGN != "" && strEXPDATEBGN != "undefined" && strEXPDATEBGN != "null")
            {
                SqlString.AppendLine("and A.OPDATE>=@EXPDATEBGN");
            }
            if (strEXPDATEEND != "" && strEXPDATEEND != "undefined" && strEXPDATEEND != "null")
            {
                SqlString.AppendLine("and A.OPDATE<=@EXPDATEEND");
            }
            if (strETDDATEBGN != "" && strETDDATEBGN != "undefined" && strETDDATEBGN != "null")
            {
                SqlString.AppendLine("and A.ETD>=@ETDDATEBGN");
            }
            if (strETDDATEEND != "" && strETDDATEEND != "undefined" && strETDDATEEND != "null")
            {
                SqlString.AppendLine("and A.ETD<=@ETDDATEEND");
            }
            if (strACCDATEBGN != "" && strACCDATEBGN != "undefined" && strACCDATEBGN != "null")
            {
                SqlString.AppendLine("and A.ACCDATE>=@ACCDATEBGN");
            }
            if (strACCDATEEND != "" && strACCDATEEND != "undefined" && strACCDATEEND != "null")
            {
                SqlString.AppendLine("and A.ACCDATE<=@ACCDATEEND");
            }
            if (strCUSTOMER != "" && strCUSTOMER != "undefined" && strCUSTOMER != "null")
            {
                SqlString.AppendLine("and A.CUSTOMERNAME=@CUSTOMER");
            }
            if (strSALES != "" && strSALES != "undefined" && strSALES != "null")
            {
                SqlString.AppendLine("and A.SALE=@SALES");
            }
            if (strOP != "" && strOP != "undefined" && strOP != "null")
            {
                SqlString.AppendLine("and A.OP=@OP");
            }
            if (strBSTYPE != "" && strBSTYPE != "undefined" && strBSTYPE != "null")
            {
                SqlString.AppendLine("and A.BSTYPE=@BSTYPE");
            }
            if (strOPLB != "" && strOPLB != "undefined" && strOPLB != "null")
            {
                SqlString.AppendLine("and A.OPLBNAME=@OPLB");
            }
            if (strVESSEL != "" && strVESSEL != "undefined" && strVESSEL != "null")
            {
                SqlString.AppendLine("and A.VESSEL=@VESSEL");
            }
            if (strVOYNO != "" && strVOYNO != "undefined" && strVOYNO != "null")
            {
                SqlString.AppendLine("and A.VOYNO=@VOYNO");
            }
            // Same objName-over-strBSSOURCE rule as in the subqueries. Changing it in one place
            // but not the others would make the rows and their totals disagree.
            if (objName != "undefined" && objName != null && objName != "null")
            {
                SqlString.AppendLine("and A.BSSOURCE=@OBJNAME ");
            }
            else
            {
                if (strBSSOURCE != "" && strBSSOURCE != "undefined" && strBSSOURCE != "null")
                {
                    SqlString.AppendLine("and A.BSSOURCE=@BSSOURCE");
                }
            }
            if (strBSSOURCEDETAIL != "" && strBSSOURCEDETAIL != "undefined" && strBSSOURCEDETAIL != "null")
            {
                SqlString.AppendLine("and A.BSSOURCEDETAIL=@BSSOURCEDETAIL");
            }

            // sqlCondition is "1=1" at this point, so this always appends "and 1=1".
            if (!string.IsNullOrEmpty(sqlCondition))
            {
                SqlString.AppendLine("and " + sqlCondition);
            }
            // Sorts by day first, then by total net amount in ascending order within each day.
            SqlString.AppendLine("order by  SUBSTRING(CONVERT(char(15), A.OPDATE, 111), 1, 10),TTLAMOUNT ");
            // Every parameter is bound whether or not its condition was appended, so the SQL text
            // and the parameter list do not have to be kept in step.
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(SqlString.ToString());
            // Dates are bound as strings, so SQL Server converts them when they are compared with
            // the date columns.
            db.AddInParameter(cmd, "@EXPDATEBGN", DbType.String, strEXPDATEBGN ?? "");
            // Adding 23:59:59 to an end date makes a date-only value include its whole day. When
            // the end filter was skipped, the bound value is just " 23:59:59" and is never
            // referenced.
            db.AddInParameter(cmd, "@EXPDATEEND", DbType.String, strEXPDATEEND + " 23:59:59");
            db.AddInParameter(cmd, "@ETDDATEBGN", DbType.String, strETDDATEBGN ?? "");
            db.AddInParameter(cmd, "@ETDDATEEND", DbType.String, strETDDATEEND + " 23:59:59");
            db.AddInParameter(cmd, "@ACCDATEBGN", DbType.String, strACCDATEBGN ?? "");
            db.AddInParameter(cmd, "@ACCDATEEND", DbType.String, strACCDATEEND + " 23:59:59");
            db.AddInParameter(cmd, "@CUSTOMER", DbType.String, strCUSTOMER ?? "");
            db.AddInParameter(cmd, "@SALES", DbType.String, strSALES ?? "");
            db.AddInParameter(cmd, "@OP", DbType.String, strOP ?? "");
            db.AddInParameter(cmd, "@BSTYPE", DbType.String, strBSTYPE ?? "");
            db.AddInParameter(cmd, "@OPLB", DbType.String, strOPLB ?? "");
            db.AddInParameter(cmd, "@VESSEL", DbType.String, strVESSEL ?? "");
            db.AddInParameter(cmd, "@VOYNO", DbType.String, strVOYNO ?? "");
            // objName was not normalised earlier, so null is turned into an empty string here for
            // binding.
            db.AddInParameter(cmd, "@OBJNAME", DbType.String, objName ?? "");
            db.AddInParameter(cmd, "@BSSOURCE", DbType.String, strBSSOURCE ?? "");
            db.AddInParameter(cmd, "@BSSOURCEDETAIL", DbType.String, strBSSOURCEDETAIL ?? "");
            string jsonResult = string.Empty;
            // The array text is built by string concatenation. Keys are written unquoted and every
            // value is wrapped in double quotes.
            jsonResult = "[";

            using (IDataReader reader = db.ExecuteReader(cmd))
            {
                int num = 1;
                while (reader.Read())
                {
                    jsonResult += "{";
                    // Text columns go through EscapeJsonText, while MONTHNAME and the currency
                    // amounts use Convert.ToString directly. Only TTLAMOUNT and SUMTTLAMOUNT are
                    // parsed as decimal and rounded to two places away from zero, so 12.345
                    // becomes 12.35 and -12.345 becomes -12.35.
                    jsonResult = jsonResult + "MONTHNAME:\"" + Convert.ToString(reader["MONTHNAME"]) + "\",MBLNO:\"" + EscapeJsonText(reader["MBLNO"]) + "\",CUSTOMERNAME:\"" + EscapeJsonText(reader["CUSTOMERNAME"]) + "\",CNTRTOTAL:\"" + EscapeJsonText(reader["CNTRTOTAL"]) + "\",PORTDISCHARGE:\"" + EscapeJsonText(reader["PORTDISCHARGE"]) + "\",OP:\"" + EscapeJsonText(reader["OP"]) + "\",SALE:\"" + EscapeJsonText(reader["SALE"]) + "\",BSSOURCE:\"" + EscapeJsonText(reader["BSSOURCE"]) + "\",BSTYPE:\"" + EscapeJsonText(reader["BSTYPE"]) + "\",LANE:\"" + EscapeJsonText(reader["LANE"]) + "\",RMBAMOUNT:\"" + Convert.ToString(reader["RMBAMOUNT"]) + "\",SUMRMBAMOUNT:\"" + Convert.ToString(reader["SUMRMBAMOUNT"]) + "\",USDAMOUNT:\"" + Convert.ToString(reader["USDAMOUNT"]) + "\",SUMUSDAMOUNT:\"" + Convert.ToString(reader["SUMUSDAMOUNT"]) + "\",OTAMOUNT:\"" + Convert.ToString(reader["OTAMOUNT"]) + "\",SUMOTAMOUNT:\"" + Convert.ToString(reader["SUMOTAMOUNT"]) + "\",TTLAMOUNT:\"" + Math.Round(decimal.Parse(Convert.ToString(reader["TTLAMOUNT"])), 2, MidpointRounding.AwayFromZero) + "\",SUMTTLAMOUNT:\"" + Math.Round(decimal.Parse(Convert.ToString(reader["SUMTTLAMOUNT"])), 2, MidpointRounding.AwayFromZero) + "\",INPUTBY:\"" + EscapeJsonText(reader["INPUTBY"]) + "\"";
                    jsonResult = jsonResult + "},";
                    num++;
                }
                reader.Close();
            }
            // Removes the comma left after the last object. With no rows nothing is removed, and
            // the result is "[]".
            if (jsonResult.EndsWith(","))
            {
                jsonResult = jsonResult.Substring(0, jsonResult.Length - 1);
            }
            jsonResult += "]";

            // Returns the finished array text, wrapped in square brackets, with the rows in the
            // query's sort order.
            return jsonResult;

        }
        #endregion

        #region 利润对比 欠费
        /// <summary>
        /// 利润对比（欠费统计）
        /// </summary>
        /// <param name="strOPLB">进出口类别</param>
        /// <param name="strBSTYPE">业务类别</param>
        /// <param name="strSALES">业务员</param>
        /// <param name="strOP">操作员</param>
        /// <param name="strCUSTOMER">客户</param>
        /// <param name="strBSSOURCE">业务来源</param>
        /// <param name="strBSSOURCEDETAIL">详细来源</param>
        /// <param name="strVESSEL">船名</param>
        /// <param name="strVOYNO">航次</param>
        /// <param name="strEXPDATEBGN">开船日期(起)</param>
        /// <param name="strEXPDATEEND">开船日期(止)</param>
        ///  <param name="strETDDATEBGN">截重日期(起)</param>
        /// <param name="strETDDATEEND">截重日期(止)</param>
        /// <param name="strACCDATEBGN">结算时间(起)</param>
        /// <param name="strACCDATEEND">结算时间(止)</param>
        /// <returns>返回利润对比（欠费统计）</returns>
        public string GetCompareSourceArrearageInfo(string objName, string strOPLB, string strBSTYPE, string strSALES, string strOP, string strCUSTOMER, string strBSSOURCE, string strBSSOURCEDETAIL, string strVESSEL, string strVOYNO, string strEXPDATEBGN, string strEXPDATEEND, string strETDDATEBGN, string strETDDATEEND, string strACCDATEBGN, string strACCDATEEND)
        {
            // Works like GetCompareSourceGainInfo: the Session company id, or an empty string when
            // it is missing, is forwarded with every filter unchanged.
            string strData = GetCompareSourceArrearageInfoList(Convert.ToString(Session["COMPANYID"]), objName, strOPLB, strBSTYPE, strSALES, strOP, strCUSTOMER, strBSSOURCE, strBSSOURCEDETAIL, strVESSEL, strVOYNO, strEXPDATEBGN, strEXPDATEEND, strETDDATEBGN, strETDDATEEND, strACCDATEBGN, strACCDATEEND);
            return strData;
        }
        #endregion
    }
}
