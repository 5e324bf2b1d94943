/*
 * Builds a month-by-month comparison of bill totals (profit, unpaid amount or TEU) for the
 * profit-compare report and returns it as JSON. A caller first gets the month headers from
 * GetMonthsData and the column objects from GetObjListData, then asks SumListData for the grid,
 * which rebuilds that same object list to name its columns. GetObjList and SumListData both narrow
 * the caller's condition with the visibility filter from GetRangDAStr, so the objects and the sums
 * cover the same bills. SQL text is built by string concatenation, and SqlQuote escapes every
 * quoted value taken from data or session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.Mvc;
using CalbeRo.MvcShipping.Helper;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using CalbeRo.MvcShipping.Models;
using System.Text.RegularExpressions;
using System.Globalization;
using CalbeRo.MvcShipping.Models.MonthDataSet;

using CalbeRo.Areas.CommMng.DAL;
using HcUtility.Comm;
namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public partial class MsRptOpProfitCompareController : Controller
    {
        #region  月份毛利比较
        /// <summary>
        /// 获取跨月列表
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="startmonth"></param>
        /// <param name="endmonth"></param>
        /// <returns></returns>
        public ContentResult SumListData(string condition,string sort,
            string printstr,string objname,string sumfieldtype,string startmonth,string endmonth)
        {
            // The condition goes through SqlCondition.Checked before anything else is built on it,
            // and objname is checked against a fixed list because it is pasted into the SQL as a
            // column name.
            condition = SqlCondition.Checked(condition);
            // objname is ALL or the bill column that the months are compared by: one of those the screen offers
            if (Array.IndexOf(new[] { "ALL", "B.BSSOURCE", "B.SALE", "B.OP", "B.BSTYPE", "B.CUSTOMERNAME", "B.LANE" }, objname) < 0)
                throw new ArgumentException("统计项无效: " + objname);

            // The visibility filter is ANDed onto the caller's condition, and the caller's part is
            // wrapped in parentheses so an OR inside it cannot escape the filter. An empty filter
            // leaves the condition as it is.
            string strRangDA = GetRangDAStr("index", System.Convert.ToString(Session["USERID"]),
              System.Convert.ToString(Session["SHOWNAME"]), System.Convert.ToString(Session["COMPANYID"]));
            if (!string.IsNullOrEmpty(strRangDA))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = "(" + condition + ") and " + strRangDA;
                }
                else
                {
                    condition = strRangDA;
                }
            }
             List<CalbeRo.MvcShipping.Models.MonthDataSet.MonthDataSet> monthss = GetMonthList(startmonth, endmonth);
             // Each object returned here, at most ten, becomes one result column named Z plus the
             // object name. For ALL, the list holds the single '合计' row, so only one total column
             // comes out.
             List<CalbeRo.MvcShipping.Models.MonthDataSet.MonthDataSet> objlist = GetObjList(condition, objname, sumfieldtype,
                 System.Convert.ToString(Session["USERID"]), System.Convert.ToString(Session["SHOWNAME"]), System.Convert.ToString(Session["COMPANYID"]));
            StringBuilder sb = new StringBuilder();

            // CONVERT style 111 gives yyyy/mm/dd, and its first seven characters give yyyy/mm.
            // This is the same form as MONTHFIELDNAME from GetMonthList, so rows can be matched to
            // month headers.
            sb.Append("SELECT SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7) MONTHNAME");
            foreach (var item in objlist)
            {
                // With ALL, every bill is summed into the one column. Otherwise each column sums
                // only the bills whose objname value, with spaces removed, equals the object name.
                // GetObjList also strips spaces from that name, so the two sides compare alike.
                if (objname == "ALL")
                {
                    if (sumfieldtype == "利润")
                        sb.Append(",SUM(G.TTLDR-G.TTLCR) AS Z"+item.MONTHNAME);
                    if (sumfieldtype == "欠费")
                        sb.Append(",SUM(G.TTLDR-G.STLTTLDR) AS Z" + item.MONTHNAME);
                    if (sumfieldtype == "TEU")
                        sb.Append(",SUM(B.TEU) AS Z" + item.MONTHNAME);
                }
                else
                {
                   
                        // The object name is used twice: once quoted as a string literal, and once
                        // as a bracketed alias where ']' is doubled. For example, "A]B" becomes
                        // [ZA]]B].
                        if (sumfieldtype == "利润")
                            sb.Append(",SUM(ISNULL(case when REPLACE(" + objname + ",' ','')='"
                                + SqlQuote(item.MONTHNAME) + "' then G.TTLDR-G.TTLCR else 0 end,0)) AS [Z" + item.MONTHNAME.Replace("]", "]]") + "]");
                        if (sumfieldtype == "欠费")
                            sb.Append(",SUM(ISNULL(case when REPLACE(" + objname + ",' ','')='"
                                + SqlQuote(item.MONTHNAME) + "' then G.TTLDR-G.STLTTLDR else 0 end,0)) AS [Z" + item.MONTHNAME.Replace("]", "]]") + "]");
                        if (sumfieldtype == "TEU")
                            sb.Append(",SUM(ISNULL(case when REPLACE(" + objname + ",' ','')='"
                                + SqlQuote(item.MONTHNAME) + "' then B.TEU else 0 end,0)) AS [Z" + item.MONTHNAME.Replace("]", "]]") + "]");
                  
                }
            }
            sb.Append(" FROM V_OP_BILL B ");
            sb.Append("LEFT JOIN v_op_gain_sum G ON (G.BSNO=B.BSNO)  ");
           
            // When a real column is chosen, bills with an empty or null value in it are left out,
            // the same bills that can never match any object column.
            if (objname == "ALL")
            {
                sb.Append(" WHERE 1=1 ");
            }
            else
            {
                sb.Append(" WHERE 1=1 and " + objname + "<>'' and " + objname + " is not null");
            }
            if (!string.IsNullOrEmpty(condition))
            {
                sb.Append(" AND " + condition);
            }
            // There is one row per month, in ascending yyyy/mm order. Months with no bills produce
            // no row at all.
            sb.Append(" Group by SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7) ");
            sb.Append(" order by  SUBSTRING(CONVERT(char(15), B.OPDATE, 111), 1, 7) ");
            // With printstr set to "true", the generated SQL text is returned for export instead
            // of being run.
            if(!string.IsNullOrEmpty(printstr)&&printstr=="true")
            {
                //导出sql使用
                var response = new JsonResponse
                {
                    Success = true,
                    Message = "完成",
                    Data = sb.ToString()
                };
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(response)
                };   
            }
            else
            {
                // The whole statement is passed as the single @sSQL input to the stored procedure
                // sMsExesqlQry. The result set named Result_Set is then turned into JSON by the
                // report helper.
                List<CustomDbParamter> paramlist = new List<CustomDbParamter>();
                CustomDbParamter param = new CustomDbParamter();
                param.ParameterName = "@sSQL";
                param.DbType = System.Data.DbType.String;
                param.Direction = System.Data.ParameterDirection.Input;
                param.Value = sb.ToString();
                paramlist.Add(param);
                var dbRsp = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", paramlist, "Result_Set");

                string jsonStr = Areas.RptMng.Comm.RptHelper.GetRptJsonResult(0, 2000, dbRsp, "Result_Set", true, null, "");

                return new ContentResult
                {
                    Content = jsonStr
                };               
            }
        }


        /// <summary>
        /// 获取权限SQL
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public static string GetRangDAStr(string tb, string userid, string usercode, string companyid)
        {
            // Returns a SQL predicate on the bill alias B that limits which bills the user may
            // see. It reads VISIBLERANGE from the user's 'modProfitCompareRange' authority row,
            // taking only the first row. If no row is found the value stays "4", which yields
            // "1=2" and matches nothing. Value 3 limits to bills where the user's code is OP or
            // SALE. Value 1 limits to the company. Value 2 covers everyone in the user's company
            // and department when tb is "index", and otherwise the company. Any other value
            // returns an empty string, and callers then add no filter.
            string str = "";
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            strSql.Append("  where [NAME]='modProfitCompareRange' and USERID=@USERID and ISDELETE=0");
            string visibleranges = "4";
            string operateranges = "4";
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmd, "@USERID", DbType.String, userid ?? "");
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                while (dr.Read())
                {
                    visibleranges = Convert.ToString(dr["VISIBLERANGE"]);
                    operateranges = Convert.ToString(dr["OPERATERANGE"]);
                    break;
                }
                dr.Close();
            }
            if (visibleranges == "4")
            {
                str = "1=2";
            }
            else
            {
                if (visibleranges == "3")
                {
                    str = " (B.OP='" + SqlQuote(usercode) + "' OR B.SALE='" + SqlQuote(usercode) + "')";
                }
                else if (visibleranges == "2")
                {
                    // Department scope: every user in the given company whose department matches
                    // the current user's becomes a pair of OP/SALE tests joined by OR. The whole
                    // chain sits inside one pair of parentheses, so it stays a single term when
                    // ANDed.
                    if (tb == "index")
                    {
                        CalbeRo.EntityDA.RangeDA rDA = new EntityDA.RangeDA();
                        string deptname = rDA.GetDEPTNAME(userid);
                        StringBuilder strSql1 = new StringBuilder();
                        strSql1.Append(" select SHOWNAME from [user] where GID in (select USERID from user_company where COMPANYID=@COMPANYID"
                           + ") and GID in (select userid from user_baseinfo where DEPTNAME=@DEPTNAME)");
                        Database db1 = DatabaseFactory.CreateDatabase();
                        DbCommand cmd1 = db1.GetSqlStringCommand(strSql1.ToString());
                        db1.AddInParameter(cmd1, "@COMPANYID", DbType.String, companyid ?? "");
                        db1.AddInParameter(cmd1, "@DEPTNAME", DbType.String, deptname ?? "");
                        using (IDataReader dr = db1.ExecuteReader(cmd1))
                        {
                            str = "";
                            while (dr.Read())
                            {
                                // The first name opens the parenthesis and later names extend the
                                // chain. For users a and b the result is " (B.OP='a' OR B.SALE='a'
                                // or B.OP='b' OR B.SALE='b')".
                                if (str == "")
                                {
                                    str = " (B.OP='" + SqlQuote(Convert.ToString(dr["SHOWNAME"]))
                                        + "' OR B.SALE='" + SqlQuote(Convert.ToString(dr["SHOWNAME"])) + "'";
                                }
                                else
                                {
                                    str = str + " or B.OP='" + SqlQuote(Convert.ToString(dr["SHOWNAME"])) + "' OR B.SALE='"
                                        + SqlQuote(Convert.ToString(dr["SHOWNAME"])) + "'";
                                }
                            }
                            // If no colleague is found, "1=2" is returned so nothing is shown.
                            // Otherwise the chain is closed with the parenthesis opened at the
                            // first name.
                            str = str == "" ? "1=2" : str + ")";
                            dr.Close();
                        }
                    }
                    else
                    {
                        str = " UPPER(B.Corpid)='" + SqlQuote(companyid) + "'";
                    }
                }
                else if (visibleranges == "1")
                {
                    str = " UPPER(B.Corpid)='" + SqlQuote(companyid) + "'";
                }
            }
            return str;
        }

        /// <summary>
        /// Escapes a value for use inside a single-quoted SQL literal by doubling each quote, so
        /// O'Neil becomes O''Neil. Null becomes an empty string.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return (value ?? "").Replace("'", "''");
        }


 /// <summary>
        /// 获取跨月月份列表
        ///  设置表头月份
        /// </summary>
        /// <param name="startmonth"></param>
        /// <param name="endmonth"></param>
        /// <returns></returns>
        public ContentResult GetMonthsData(string startmonth, string endmonth)
        {
            // Gives the grid its month headers. SumListData labels its rows with the matching
            // yyyy/MM value held in MONTHFIELDNAME.
            List<CalbeRo.MvcShipping.Models.MonthDataSet.MonthDataSet> monthss = GetMonthList(startmonth, endmonth);

            var msg = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                data = monthss.ToList()
            });

            return new ContentResult
            {
                Content = msg
            };
        }
        /// <summary>
        /// 获取跨月月份列表
        /// </summary>
        /// <param name="startmonth"></param>
        /// <param name="endmonth"></param>
        /// <returns></returns>
        public static List<CalbeRo.MvcShipping.Models.MonthDataSet.MonthDataSet> GetMonthList(string startmonth, string endmonth)
        {
            // Both arguments must be "yyyy-MM-dd" strings, since the year and month are read from
            // the first two '-' parts and ParseExact requires that format for startmonth.
            string[] monthlist1 = startmonth.Split('-');
            string[] monthlist2 = endmonth.Split('-');
            // Months are counted as year*12+month, so the range is inclusive. For example,
            // 2023-11-01 to 2024-02-01 gives 24287 and 24290, so total is 4. An end month before
            // the start gives total ≤ 0 and an empty list.
            int date1 = Convert.ToInt16(monthlist1[0]) * 12 + Convert.ToInt16(monthlist1[1]);
            int date2 = Convert.ToInt16(monthlist2[0]) * 12 + Convert.ToInt16(monthlist2[1]);
            int total = date2 - date1 + 1;

            DateTime date = DateTime.ParseExact(startmonth, "yyyy-MM-dd", CultureInfo.CurrentCulture);
            List<CalbeRo.MvcShipping.Models.MonthDataSet.MonthDataSet> monthss = new List<CalbeRo.MvcShipping.Models.MonthDataSet.MonthDataSet>();
            string monthstr = "";
            // Walks month by month from the start. Each entry gets a display name such as
            // 2023年11月, a zero-based MONTHNO, and a field name such as 2023/11 with the month
            // padded to two digits.
            for (int k = 0; k < total; k++)
            {
                CalbeRo.MvcShipping.Models.MonthDataSet.MonthDataSet month = new CalbeRo.MvcShipping.Models.MonthDataSet.MonthDataSet();
                month.MONTHNAME = date.ToString("yyyy年MM月");
                month.MONTHNO = k;
                monthstr = date.Month.ToString();
                if (monthstr.Length == 1) monthstr = "0" + monthstr;
                month.MONTHFIELDNAME = date.Year.ToString() + "/" + monthstr;
                monthss.Add(month);
                date = date.AddMonths(1);
            }
            return monthss;
        }


        #endregion

  
        /// <summary>
        /// 获取查询的其它对象： 业务人员 或 客户
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetObjListData(string condition,string objname, string sumfieldtype)
        {
            // The same checks are made as in SumListData, so the column list shown to the client
            // is built under the same rules as the grid.
            condition = SqlCondition.Checked(condition);
            // objname is ALL or the bill column that the months are compared by: one of those the screen offers
            if (Array.IndexOf(new[] { "ALL", "B.BSSOURCE", "B.SALE", "B.OP", "B.BSTYPE", "B.CUSTOMERNAME", "B.LANE" }, objname) < 0)
                throw new ArgumentException("统计项无效: " + objname);
            List<CalbeRo.MvcShipping.Models.MonthDataSet.MonthDataSet> monthss = GetObjList(condition, objname, sumfieldtype,
                 System.Convert.ToString(Session["USERID"]), System.Convert.ToString(Session["SHOWNAME"]), System.Convert.ToString(Session["COMPANYID"]));
            var msg = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                data = monthss.ToList()
            });
            return new ContentResult
            {
                Content = msg
            };
        }

        /// <summary>
        /// 获取月份下的对象资料
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="objname"></param>
        /// <param name="sumfieldtype"></param>
        /// <returns></returns>
        public static List<CalbeRo.MvcShipping.Models.MonthDataSet.MonthDataSet> GetObjList(string condition, string objname, string sumfieldtype
            ,string userid,string username, string companyid)
        {
            // The visibility filter is applied here as well, so the objects listed come only from
            // bills the user may see.
            string strRangDA = GetRangDAStr("index", userid,username,companyid);
            if (!string.IsNullOrEmpty(strRangDA))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = "(" + condition + ") and " + strRangDA;
                }
                else
                {
                    condition = strRangDA;
                }
            }
            StringBuilder sb = new StringBuilder();
            
            // MonthDataSet is reused as a holder for object names. With ALL, one aggregate row
            // labelled '合计' is produced, with no GROUP BY.
            if (objname == "ALL")
            {
                sb.Append("SELECT '合计' AS OBJNAME ");
              
            }
            else  sb.Append("SELECT distinct " + objname + " AS OBJNAME ");
            // Exactly one sum column is added for the three known measures. Any other sumfieldtype
            // adds no sum, no filter and no ORDER BY.
            if (sumfieldtype == "利润")
                sb.Append(",SUM(G.TTLDR-G.TTLCR) ");
            if (sumfieldtype == "欠费")
                sb.Append(",SUM(G.TTLDR-G.STLTTLDR) ");
            if (sumfieldtype == "TEU")
                sb.Append(",SUM(B.TEU) ");
            sb.Append(" FROM V_OP_BILL B ");
            sb.Append("LEFT JOIN v_op_gain_sum G ON (G.BSNO=B.BSNO)  ");
            sb.Append(" WHERE 1=1 ");
            if (!string.IsNullOrEmpty(condition))
            {
                sb.Append(" AND " + condition);
            }
            //非0筛选
            if (sumfieldtype == "利润")
                sb.Append(" AND (G.TTLDR-G.TTLCR)<>0 ");
            if (sumfieldtype == "欠费")
                sb.Append(" AND (G.TTLDR-G.STLTTLDR)<>0 ");
            if (sumfieldtype == "TEU")
                sb.Append(" AND (B.TEU)<>0 ");
            if (objname == "ALL")
            {
             
            }
            else  sb.Append(" GROUP BY  " + objname);
            // Sorting by the measure in descending order, together with the ten-row cap below,
            // keeps the ten objects with the largest totals.
            if (sumfieldtype == "利润")
                sb.Append(" order by SUM(G.TTLDR-G.TTLCR) DESC ");
            if (sumfieldtype == "欠费")
                sb.Append(" order by SUM(G.TTLDR-G.STLTTLDR) DESC ");
            if (sumfieldtype == "TEU")
                sb.Append(" ORDER BY SUM(B.TEU) DESC ");
    



            Database db = DatabaseFactory.CreateDatabase();
            List<CalbeRo.MvcShipping.Models.MonthDataSet.MonthDataSet> monthss = new List<CalbeRo.MvcShipping.Models.MonthDataSet.MonthDataSet>();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, sb.ToString()))
            {
                int total = 1;
                // Stops after ten objects. Each name has its spaces removed so it matches the
                // REPLACE(objname,' ','') comparison in SumListData, and MONTHNO numbers the
                // objects from 1.
                while (dr.Read() && total < 11)
                {
                    CalbeRo.MvcShipping.Models.MonthDataSet.MonthDataSet month = new CalbeRo.MvcShipping.Models.MonthDataSet.MonthDataSet();
                    month.MONTHNAME = Convert.ToString(dr["OBJNAME"]).Replace(" ", "");
                    month.MONTHNO = total;
                    monthss.Add(month);
                    total++;
                }
                dr.Close();
            }
            
            return monthss;

        }

    }
}
