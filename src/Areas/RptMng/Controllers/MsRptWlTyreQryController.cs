/*
 * Serves the tyre ledger report. QryData merges the caller's filter with an organisation filter
 * from GetRangDAStr and builds a SELECT over TMSWLTYREACC. It then hands the whole SQL text to the
 * stored procedure sMsExesqlQry as @sSQL. GetRangDAStr reads the user's visible range for
 * modTruckPj from VW_User_Authority and turns it into a WHERE fragment on A.ORGCODE.
 * RptHelper.GetRptJsonResult then pages the Result_Set table by start and limit and returns JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using HcUtility.Comm;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.RptMng.Comm;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Comm.Cookie;

namespace CalbeRo.Areas.RptMng.Controllers
{
    /// <summary>
    /// 轮胎台账查询
    /// </summary>
    [JsonRequestBehavior]
    public class MsRptWlTyreQryController : Controller
    {
        #region 轮胎台账
        /// <summary>
        /// 主界面
        /// </summary>
        /// <returns></returns>
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="condition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public ContentResult QryData(int start, int limit, string condition, string sort)
        {
            // Session USERID goes through Convert.ToString, so a missing session value becomes an
            // empty string. That matches no authority row, the default range 4 stays, and the
            // query returns nothing.
            string rDA = GetRangDAStr("index", Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(this.Request), CookieConfig.GetCookie_OrgCode(this.Request));

            if (!string.IsNullOrEmpty(rDA))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    // The caller's condition is wrapped in parentheses so an OR inside it stays
                    // grouped and the organisation filter still applies to every row. For example,
                    // A.TRUCKNO='T1' or A.TRUCKNO='T2' becomes (A.TRUCKNO='T1' or A.TRUCKNO='T2')
                    // and UPPER(A.ORGCODE)='ORG'.
                    condition = "(" + condition + ") and " + rDA;                    // 权限：加组织
                }
                else
                {
                    condition = rDA;
                }
            }
            StringBuilder strBuilder = new StringBuilder();
            // DRIVER is returned as an empty literal column, so the result carries that field
            // without any join.
            strBuilder.Append("SELECT A.ORGCODE, A.TRUCKNO, '' AS DRIVER, A.PLUCODE, A.PCNO, A.PLANMIL, A.SCRAPMIL, A.YKMIL, A.REMARK");
            strBuilder.Append(" FROM TMSWLTYREACC A");

            if (!string.IsNullOrEmpty(condition))
                strBuilder.Append(" Where " + condition);

            // The sort argument is converted by DatasetSort.Getsortstring, and an ORDER BY is
            // appended only when that conversion yields text.
            string strSort = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strSort))
            {
                strBuilder.Append(" order by " + strSort); ;
            }

            List<CustomDbParamter> paras = new List<CustomDbParamter>();
            CustomDbParamter para01 = new CustomDbParamter();
            para01.ParameterName = "@sSQL";
            para01.DbType = DbType.String;
            para01.Direction = ParameterDirection.Input;
            para01.Value = strBuilder.ToString();
            paras.Add(para01);

            // The finished SQL text is the only parameter. The procedure runs it and returns the
            // rows in the table named Result_Set, the same name the pager below reads.
            DBDataSetResult DbResult = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", paras, "Result_Set");

            string strResult = RptHelper.GetRptJsonResult(start, limit, DbResult, "Result_Set", true, null);
            
            return new ContentResult { Content = strResult };
        }

        #endregion

        #region 公共函数

        /// <summary>
        /// Only userid and orgcode affect the result. It returns 1=2 for range 4 or when no
        /// authority row exists, and an ORGCODE equality fragment for ranges 1 to 3. For any other
        /// range value it returns an empty string, and QryData then adds no organisation filter.
        /// </summary>
        public static string GetRangDAStr(string tb, string userid, string usercode, string orgcode)
        {
            string strWhere = "";

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append(" VISIBLERANGE,OPERATERANGE ");
            strSql.Append("  from VW_User_Authority ");
            strSql.Append("  where [NAME]='modTruckPj' and USERID=@USERID and ISDELETE=0");

            // Both ranges start at 4, so a user with no authority row gets the most restricted
            // result.
            string visiblerange = "4";
            string operaterange = "4";
            // 创建数据操作处理的Microsoft.Practices.EnterpriseLibrary.Data
            Database database = DatabaseFactory.CreateDatabase();
            DbCommand cmd = database.GetSqlStringCommand(strSql.ToString());
            database.AddInParameter(cmd, "@USERID", DbType.String, userid ?? "");
            using (IDataReader reader = database.ExecuteReader(cmd))
            {
                while (reader.Read())
                {
                    visiblerange = Convert.ToString(reader["VISIBLERANGE"]);       // 可视范围
                    operaterange = Convert.ToString(reader["OPERATERANGE"]);       // 操作范围
                    // Only the first authority row is read; any further rows are ignored.
                    break;
                }
                reader.Close();
            }

            // Single quotes are doubled because the org code is spliced into a SQL string literal,
            // so O'K becomes O''K.
            string strOrgCode = (orgcode ?? "").Replace("'", "''");

            if (visiblerange == "4")           // 权限：1≥2≥3≥4
            {
                // 1=2 is always false, so the query stays valid but returns no rows.
                strWhere = "1=2";
            }
            else if (visiblerange == "3")
            {
                strWhere = " UPPER(A.ORGCODE)='" + strOrgCode + "'";              // 当前部门
            }
            else if (visiblerange == "2")          // 所属或下属部门 
            {
                strWhere = " UPPER(A.ORGCODE)='" + strOrgCode + "'";              // 当前部门
            }
            else if (visiblerange == "1")          // 全部记录
            {
                strWhere = " UPPER(A.ORGCODE)='" + strOrgCode + "'";              // 当前部门
            }
            return strWhere;
        }
        #endregion
    }
}
