/*
 * Builds a report of outstanding receivables (fee amount minus settlement) for a month range,
 * grouped by salesperson, by customer, by both, or as one grand-total row. Each grid action
 * follows the same path: it narrows the caller's condition with the user's visibility filter from
 * GetRangDAStr, asks GetMonthList for the months, and assembles one SQL SELECT with USD, RMB and
 * converted-total columns per month plus overall totals. In print mode it returns the SQL text
 * itself; otherwise it runs the SQL through the sMsExesqlQry procedure and returns JSON.
 * GetMonthsData exposes the same month list so the client can match the ZL{n} column names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models;
using CalbeRo.MvcShipping.Models.MonthDataSet;
using CalbeRo.Areas.RptMng.Comm;
using CalbeRo.EntityDA;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.Areas.CommMng.DAL;
using HcUtility.Comm;


namespace CalbeRo.MvcShipping.Controllers
{
    /// <summary>
    /// Controller for the outstanding-receivables monthly report; it holds no instance state, and
    /// every data action reads the user, display name and company from Session.
    /// </summary>
    [JsonRequestBehavior]
    public class MsRptNoTotalMonthController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult ZlSet()
        {
            return View();
        }

        #region  未结算应收月报数据查询

        /// <summary>
        /// Returns outstanding amounts per salesperson (B.SALE), one row per salesperson, with
        /// three columns per month and three total columns. startmonth must be in yyyy-MM-dd form
        /// and endmonth must start with year-month, because GetMonthList parses them that way.
        /// </summary>
        public ContentResult SaleListData(int start, int limit, string condition, string sort, string printstr, string sortstr, string startmonth, string endmonth)
        {
            condition = SqlCondition.Checked(condition);
            // The visibility filter uses the session's SHOWNAME as the user code, so "own records"
            // matches bills whose OP or SALE equals the display name.
            string temp = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(temp))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    // The caller's condition is wrapped in parentheses so an OR inside it cannot
                    // escape the AND with the visibility filter.
                    condition = "(" + condition + ") and (" + temp + ")";
                }
                else
                {
                    condition = temp;
                }
            }

            // Each entry's MONTHFIELDNAME is "yyyy/MM" and MONTHNO is its zero-based position, so
            // the third month yields columns ZL2USD, ZL2RMB and ZL2TTL.
            List<MonthDataSet> months = GetMonthList(startmonth, endmonth);
            StringBuilder strbuild = new StringBuilder();
            strbuild.Append("SELECT B.SALE");
            foreach (MonthDataSet m in months)
            {
                // SQL Server style 111 formats OPDATE as yyyy/mm/dd, so its first seven characters
                // are yyyy/mm and compare directly with MONTHFIELDNAME.
                strbuild.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + m.MONTHFIELDNAME + "' then (case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL" + m.MONTHNO.ToString() + "USD ");
                strbuild.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + m.MONTHFIELDNAME + "' then (case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL" + m.MONTHNO.ToString() + "RMB ");
                // The converted total multiplies the outstanding amount by F.EXCHANGERATE, turns a
                // NULL product into 0 and rounds to two decimals. This case has no else branch, so
                // a group with no fee in that month gets NULL here while its USD and RMB columns
                // get 0.
                strbuild.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + m.MONTHFIELDNAME + "' then cast(round(ISNULL((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE,0),2) as numeric(20,2)) end) as ZL" + m.MONTHNO.ToString() + "TTL ");
            }
            // These total columns add every fee that passes the WHERE clause; the month range only
            // shapes the per-month columns, so fees outside the range are still counted here
            // unless the condition limits OPDATE.
            strbuild.Append(",sum(case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) as ZLTTLUSD ");
            strbuild.Append(",sum(case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) as ZLTTLRMB ");
            strbuild.Append(",sum(cast(round(isnull((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE,0),2) as numeric(20,2))) as ZLTTLTTL ");

            strbuild.Append(" FROM CH_FEE F ");
            // The inner join drops fees whose BSNO has no row in V_OP_BILL, and the condition and
            // visibility filter can refer to both F and B columns.
            strbuild.Append("INNER JOIN V_OP_BILL B ON (F.BSNO=B.BSNO)  ");
            if (!string.IsNullOrEmpty(condition))
            {
                strbuild.Append(" Where " + condition);
            }
            strbuild.Append(" Group by B.SALE ");
            // Print mode is chosen only when printstr is exactly "true"; it uses sortstr as the
            // ORDER BY text instead of the grid's sort parameter.
            if (!string.IsNullOrEmpty(printstr) && printstr == "true")
            {
                if (!string.IsNullOrEmpty(sortstr))
                {
                    strbuild.Append(" order by " + sortstr);
                }
                else
                {
                    strbuild.Append(" order by B.SALE");
                }

                JsonResponse jr = new JsonResponse
                {
                    Success = true,
                    Message = "完成",
                    Data = strbuild.ToString()
                };

                // In print mode the query is not run; the finished SQL text travels to the client
                // in the Data field of the JsonResponse.
                return new ContentResult { Content = JsonConvert.Serialize(jr) };
            }
            else
            {
                // Grid mode turns the grid's sort parameter into an ORDER BY list through
                // DatasetSort, falling back to the salesperson when it yields nothing.
                string sd = DatasetSort.Getsortstring(sort);
                if (!string.IsNullOrEmpty(sd))
                {
                    strbuild.Append(" order by " + sd);
                }
                else
                {
                    strbuild.Append(" order by B.SALE");
                }

                List<CustomDbParamter> sqlParams = new List<CustomDbParamter>();
                CustomDbParamter paraMethod = new CustomDbParamter();
                paraMethod.ParameterName = "@sSQL";
                paraMethod.DbType = DbType.String;
                paraMethod.Direction = ParameterDirection.Input;
                paraMethod.Value = strbuild.ToString();
                sqlParams.Add(paraMethod);

                // The whole statement is passed as the single @sSQL string parameter to the
                // sMsExesqlQry procedure, and the rows come back in a table named Result_Set.
                DBDataSetResult messageDS = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", sqlParams, "Result_Set");
                // start and limit are handed on with the data set to RptHelper.GetRptJsonResult,
                // which builds the JSON content returned to the grid.
                string result = RptHelper.GetRptJsonResult(start, limit, messageDS, "Result_Set", true, null, "");
                return new ContentResult { Content = result };
            }
        }

        /// <summary>
        /// Same flow as SaleListData, but groups by customer short name and adds the customer's
        /// full description, with the customer name as the default sort.
        /// </summary>
        public ContentResult CustListData(int start, int limit, string condition, string sort, string printstr, string sortstr, string startmonth, string endmonth)
        {
            condition = SqlCondition.Checked(condition);
            string temp = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(temp))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = "(" + condition + ") and (" + temp + ")";
                }
                else
                {
                    condition = temp;
                }
            }

            List<MonthDataSet> months = GetMonthList(startmonth, endmonth);
            StringBuilder strbuild = new StringBuilder();
            strbuild.Append("SELECT F.CUSTOMERNAME AS CUSTNAME ");
            strbuild.Append(",C.[DESCRIPTION] AS CUSTFULLNAME ");
            foreach (MonthDataSet m in months)
            {
                strbuild.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + m.MONTHFIELDNAME + "' then (case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL" + m.MONTHNO.ToString() + "USD ");
                strbuild.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + m.MONTHFIELDNAME + "' then (case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL" + m.MONTHNO.ToString() + "RMB ");
                strbuild.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + m.MONTHFIELDNAME + "' then cast(round(ISNULL((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE,0),2) as numeric(20,2)) end) as ZL" + m.MONTHNO.ToString() + "TTL ");
            }
            strbuild.Append(",sum(case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) as ZLTTLUSD ");
            strbuild.Append(",sum(case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) as ZLTTLRMB ");
            strbuild.Append(",sum(cast(round(isnull((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE,0),2) as numeric(20,2))) as ZLTTLTTL ");

            strbuild.Append(" FROM CH_FEE F ");
            strbuild.Append("INNER JOIN V_OP_BILL B ON (F.BSNO=B.BSNO)  ");
            // The left join keeps fees whose customer short name has no info_client row; their
            // CUSTFULLNAME is then NULL.
            strbuild.Append(" LEFT JOIN info_client C ON (C.SHORTNAME=F.CUSTOMERNAME)  ");
            if (!string.IsNullOrEmpty(condition))
            {
                strbuild.Append(" Where " + condition);
            }
            // C.[DESCRIPTION] must appear in the GROUP BY because it is selected without an
            // aggregate.
            strbuild.Append(" Group by F.CUSTOMERNAME,C.[DESCRIPTION] ");
            if (!string.IsNullOrEmpty(printstr) && printstr == "true")
            {
                if (!string.IsNullOrEmpty(sortstr))
                {
                    strbuild.Append(" order by " + sortstr);
                }
                else
                {
                    strbuild.Append(" order by F.CUSTOMERNAME");
                }

                JsonResponse jr = new JsonResponse
                {
                    Success = true,
                    Message = "完成",
                    Data = strbuild.ToString()
                };

                return new ContentResult { Content = JsonConvert.Serialize(jr) };
            }
            else
            {
                string sd = DatasetSort.Getsortstring(sort);
                if (!string.IsNullOrEmpty(sd))
                {
                    strbuild.Append(" order by " + sd);
                }
                else
                {
                    strbuild.Append(" order by F.CUSTOMERNAME");
                }

                List<CustomDbParamter> sqlParams = new List<CustomDbParamter>();
                CustomDbParamter paraMethod = new CustomDbParamter();
                paraMethod.ParameterName = "@sSQL";
                paraMethod.DbType = DbType.String;
                paraMethod.Direction = ParameterDirection.Input;
                paraMethod.Value = strbuild.ToString();
                sqlParams.Add(paraMethod);

                DBDataSetResult messageDS = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", sqlParams, "Result_Set");
                string result = RptHelper.GetRptJsonResult(start, limit, messageDS, "Result_Set", true, null, "");
                return new ContentResult { Content = result };
            }
        }

        /// <summary>
        /// Same flow again with a two-level grouping: one row per salesperson and customer pair,
        /// sorted by salesperson and then customer unless another order is given.
        /// </summary>
        public ContentResult SaleCustListData(int start, int limit, string condition, string sort, string printstr, string sortstr, string startmonth, string endmonth)
        {
            condition = SqlCondition.Checked(condition);
            string temp = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(temp))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = "(" + condition + ") and (" + temp + ")";
                }
                else
                {
                    condition = temp;
                }
            }

            List<MonthDataSet> months = GetMonthList(startmonth, endmonth);
            StringBuilder strbuild = new StringBuilder();
            strbuild.Append("SELECT B.SALE,F.CUSTOMERNAME AS CUSTNAME ");
            strbuild.Append(",C.[DESCRIPTION] AS CUSTFULLNAME ");
            foreach (MonthDataSet m in months)
            {
                strbuild.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + m.MONTHFIELDNAME + "' then (case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL" + m.MONTHNO.ToString() + "USD ");
                strbuild.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + m.MONTHFIELDNAME + "' then (case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL" + m.MONTHNO.ToString() + "RMB ");
                strbuild.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + m.MONTHFIELDNAME + "' then cast(round(ISNULL((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE,0),2) as numeric(20,2)) end) as ZL" + m.MONTHNO.ToString() + "TTL ");
            }
            strbuild.Append(",sum(case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) as ZLTTLUSD ");
            strbuild.Append(",sum(case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) as ZLTTLRMB ");
            strbuild.Append(",sum(cast(round(isnull((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE,0),2) as numeric(20,2))) as ZLTTLTTL ");

            strbuild.Append(" FROM CH_FEE F ");
            strbuild.Append("INNER JOIN V_OP_BILL B ON (F.BSNO=B.BSNO)  ");
            strbuild.Append(" LEFT JOIN info_client C ON (C.SHORTNAME=F.CUSTOMERNAME)  ");
            if (!string.IsNullOrEmpty(condition))
            {
                strbuild.Append(" Where " + condition);
            }
            // The grouping keys match the three non-aggregated select columns; adding a plain
            // column to the SELECT requires adding it here too.
            strbuild.Append(" Group by B.SALE,F.CUSTOMERNAME,C.[DESCRIPTION] ");
            if (!string.IsNullOrEmpty(printstr) && printstr == "true")
            {
                if (!string.IsNullOrEmpty(sortstr))
                {
                    strbuild.Append(" order by " + sortstr);
                }
                else
                {
                    strbuild.Append(" order by B.SALE,F.CUSTOMERNAME");
                }

                JsonResponse jr = new JsonResponse
                {
                    Success = true,
                    Message = "完成",
                    Data = strbuild.ToString()
                };

                return new ContentResult { Content = JsonConvert.Serialize(jr) };
            }
            else
            {
                string sd = DatasetSort.Getsortstring(sort);
                if (!string.IsNullOrEmpty(sd))
                {
                    strbuild.Append(" order by " + sd);
                }
                else
                {
                    strbuild.Append(" order by B.SALE,F.CUSTOMERNAME");
                }

                List<CustomDbParamter> sqlParams = new List<CustomDbParamter>();
                CustomDbParamter paraMethod = new CustomDbParamter();
                paraMethod.ParameterName = "@sSQL";
                paraMethod.DbType = DbType.String;
                paraMethod.Direction = ParameterDirection.Input;
                paraMethod.Value = strbuild.ToString();
                sqlParams.Add(paraMethod);

                DBDataSetResult messageDS = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", sqlParams, "Result_Set");
                string result = RptHelper.GetRptJsonResult(start, limit, messageDS, "Result_Set", true, null, "");
                return new ContentResult { Content = result };
            }
        }

        /// <summary>
        /// Returns the grand totals for the same month columns over all visible fees; it has no
        /// print mode and no ORDER BY, and the sort parameter is not used.
        /// </summary>
        public ContentResult SumListData(int start, int limit, string condition, string sort, string startmonth, string endmonth)
        {
            condition = SqlCondition.Checked(condition);
            string temp = GetRangDAStr("index", Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(temp))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = "(" + condition + ") and (" + temp + ")";
                }
                else
                {
                    condition = temp;
                }
            }

            List<MonthDataSet> months = GetMonthList(startmonth, endmonth);
            StringBuilder strbuild = new StringBuilder();
            // The constant NO column gives the single total row a plain first field alongside the
            // aggregates.
            strbuild.Append("SELECT 1 as NO ");
            foreach (MonthDataSet m in months)
            {
                strbuild.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + m.MONTHFIELDNAME + "' then (case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL" + m.MONTHNO.ToString() + "USD ");
                strbuild.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + m.MONTHFIELDNAME + "' then (case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) else 0 end) as ZL" + m.MONTHNO.ToString() + "RMB ");
                strbuild.Append(",sum(case when SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7)='" + m.MONTHFIELDNAME + "' then cast(round(ISNULL((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE,0),2) as numeric(20,2)) end) as ZL" + m.MONTHNO.ToString() + "TTL ");
            }
            strbuild.Append(",sum(case F.CURRENCY when 'USD' then (F.AMOUNT-F.SETTLEMENT) else 0 end) as ZLTTLUSD ");
            strbuild.Append(",sum(case F.CURRENCY when 'RMB' then (F.AMOUNT-F.SETTLEMENT) else 0 end) as ZLTTLRMB ");
            strbuild.Append(",sum(cast(round(isnull((F.AMOUNT-F.SETTLEMENT)*F.EXCHANGERATE,0),2) as numeric(20,2))) as ZLTTLTTL ");

            strbuild.Append(" FROM CH_FEE F ");
            strbuild.Append("INNER JOIN V_OP_BILL B ON (F.BSNO=B.BSNO)  ");
            // There is no GROUP BY, so the aggregates collapse into exactly one row, even when no
            // fee matches; in that case the sums are NULL.
            if (!string.IsNullOrEmpty(condition))
            {
                strbuild.Append(" Where " + condition);
            }

            List<CustomDbParamter> sqlParams = new List<CustomDbParamter>();
            CustomDbParamter paraMethod = new CustomDbParamter();
            paraMethod.ParameterName = "@sSQL";
            paraMethod.DbType = DbType.String;
            paraMethod.Direction = ParameterDirection.Input;
            paraMethod.Value = strbuild.ToString();
            sqlParams.Add(paraMethod);

            DBDataSetResult messageDS = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", sqlParams, "Result_Set");
            string result = RptHelper.GetRptJsonResult(start, limit, messageDS, "Result_Set", true, null, "");
            return new ContentResult { Content = result };
        }
        #endregion

        #region 数据权限范围处理

        /// <summary>
        /// Builds a SQL predicate on the bill alias B that limits rows to what the user may see,
        /// based on VISIBLERANGE in the user's authority row for modNoTotalMonthRange. The result
        /// is "1=2" to show nothing, a clause on OP/SALE or company, or an empty string when no
        /// rule applies. Callers wrap a non-empty result in parentheses and AND it to their
        /// condition.
        /// </summary>
        public static string GetRangDAStr(string tb, string userid, string usercode, string companyid)
        {
            string str = "";
            StringBuilder strbuild = new StringBuilder();
            strbuild.Append("SELECT ");
            strbuild.Append(" VISIBLERANGE,OPERATERANGE ");
            strbuild.Append("  from VW_User_Authority ");
            strbuild.Append("  where [NAME]='modNoTotalMonthRange' and USERID=@USERID and ISDELETE=0");
            // Both ranges default to "4", so a user without an authority row falls into the "sees
            // nothing" branch.
            string vRange = "4"; string oRange = "4";
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strbuild.ToString());
            db.AddInParameter(cmd, "@USERID", DbType.String, userid);
            using (IDataReader reader = db.ExecuteReader(cmd))
            {
                // Only the first returned row is used; the break stops reading after it.
                while (reader.Read())
                {
                    vRange = Convert.ToString(reader["VISIBLERANGE"]);
                    oRange = Convert.ToString(reader["OPERATERANGE"]);
                    break;
                }
                reader.Close();
            }

            if (vRange == "4")  //看不到 
            {
                // "1=2" is always false, so the report returns no rows while the SQL stays valid.
                str = "1=2";
            }
            else
            {
                if (vRange == "3") //本人
                {
                    // The user code is quoted through SqlText so an apostrophe in the name does
                    // not end the string literal early.
                    str = " (B.OP='" + SqlText(usercode) + "' OR B.SALE='" + SqlText(usercode) + "')";
                }
                else if (vRange == "2") //部门
                {
                    // Every action in this controller passes "index", which takes the department
                    // branch; any other tb value falls back to the company filter.
                    if (tb == "index")
                    {
                        RangeDA rda = new RangeDA();
                        string dept = rda.GetDEPTNAME(userid);
                        StringBuilder strbuilder = new StringBuilder();
                        // Lists the display names of users who belong to the given company and are
                        // in the same department name as the current user, both passed as
                        // parameters.
                        strbuilder.Append(" select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID=@COMPANYID) and GID in (select userid from user_baseinfo where DEPTNAME=@DEPTNAME)");
                        Database deptDb = DatabaseFactory.CreateDatabase();
                        DbCommand deptCmd = deptDb.GetSqlStringCommand(strbuilder.ToString());
                        deptDb.AddInParameter(deptCmd, "@COMPANYID", DbType.String, companyid);
                        deptDb.AddInParameter(deptCmd, "@DEPTNAME", DbType.String, dept);
                        using (IDataReader reader = deptDb.ExecuteReader(deptCmd))
                        {
                            str = "";
                            while (reader.Read())
                            {
                                if (str == "")
                                {
                                    // For two names A and B the loop produces " (B.OP='A' OR
                                    // B.SALE='A' or B.OP='B' OR B.SALE='B'", and the closing
                                    // parenthesis is added after the loop.
                                    str = " (B.OP='" + SqlText(Convert.ToString(reader["SHOWNAME"])) + "' OR B.SALE='" + SqlText(Convert.ToString(reader["SHOWNAME"])) + "'";
                                }
                                else
                                {
                                    str += " or B.OP='" + SqlText(Convert.ToString(reader["SHOWNAME"])) + "' OR B.SALE='" + SqlText(Convert.ToString(reader["SHOWNAME"])) + "'";
                                }
                            }
                            // If the department query returned no users, nothing is visible;
                            // otherwise the open parenthesis from the first name is closed.
                            str = str == "" ? "1=2" : str + ")";
                            reader.Close();
                        }
                    }
                    else
                    {
                        // Outside the "index" table the department level widens to a company
                        // filter, comparing the upper-cased bill company id with the session
                        // company id.
                        str = " UPPER(B.Corpid)='" + SqlText(companyid) + "'";
                    }
                }
                else if (vRange == "1") //全公司
                {
                    str = " UPPER(B.Corpid)='" + SqlText(companyid) + "'";
                }
            }
            // A VISIBLERANGE other than 1 to 4 leaves str empty, and the callers then add no
            // visibility filter at all.
            return str;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal; null is
        /// returned unchanged and becomes empty text when concatenated.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        #endregion

        #region 取时间段内的月份

        /// <summary>
        /// Returns the month list as JSON in Datas, giving the client the MONTHNO, MONTHNAME and
        /// MONTHFIELDNAME values that match the ZL{n} columns built by the data actions.
        /// </summary>
        public ContentResult GetMonthsData(string startmonth, string endmonth)
        {
            List<MonthDataSet> months = GetMonthList(startmonth, endmonth);
            string result = JsonConvert.Serialize(new
            {
                Success = true,
                Message = "查询成功",
                Datas = months.ToList()
            });
            return new ContentResult { Content = result };
        }

        /// <summary>
        /// Expands a start and end month into one MonthDataSet per calendar month, inclusive, in
        /// order from the start month.
        /// </summary>
        public static List<MonthDataSet> GetMonthList(string startmonth, string endmonth)
        {
            string[] st = startmonth.Split('-');
            string[] et = endmonth.Split('-');
            // Months are counted as year*12+month, so a start in month 11 and an end in month 2 of
            // the next year gives ey-sy = 3 and 4 months in all.
            int sy = Convert.ToInt16(st[0]) * 12 + Convert.ToInt16(st[1]);
            int ey = Convert.ToInt16(et[0]) * 12 + Convert.ToInt16(et[1]);
            // If the end month is before the start month the count is zero or negative, the loop
            // does not run, and an empty list is returned.
            int months = ey - sy + 1;
            // startmonth must match yyyy-MM-dd exactly or ParseExact throws; only its day part is
            // ignored by the month count above.
            DateTime sDate = DateTime.ParseExact(startmonth, "yyyy-MM-dd", CultureInfo.CurrentCulture); //开始时间
            List<MonthDataSet> monthdatas = new List<MonthDataSet>();
            string s = "";
            for (int i = 0; i < months; i++)
            {
                MonthDataSet vucmodel = new MonthDataSet();
                // MONTHNAME is the display label; MONTHFIELDNAME, not this label, is what the SQL
                // compares against.
                vucmodel.MONTHNAME = sDate.ToString("yyyy年MM月");
                vucmodel.MONTHNO = i;
                s = sDate.Month.ToString();
                // The month is padded to two digits so the value has the same yyyy/MM shape as the
                // first seven characters of a style-111 date.
                if (s.Length == 1) s = "0" + s;
                vucmodel.MONTHFIELDNAME = sDate.Year.ToString() + "/" + s;
                monthdatas.Add(vucmodel);

                // AddMonths moves to the same day of the next month, clamping to the month's last
                // day if needed; year and month stay correct, which is all the loop uses.
                sDate = sDate.AddMonths(1);
            }
            return monthdatas;
        }

        #endregion
    }
}
