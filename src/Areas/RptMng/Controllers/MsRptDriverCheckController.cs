/*
 * Serves a report of driver codes, organization codes, yearly check dates and JZNO values from
 * TMSWLDRIVER. QryData takes the client's filter, ANDs it with a visibility fragment from
 * GetRangDAStr, and appends sorting. It then sends the finished SELECT text as one string
 * parameter to the stored procedure sMsExesqlQry and turns the paged dataset into JSON.
 * GetRangDAStr looks up the user's visible range for the 'modTruckCar' entry and maps it to a
 * WHERE fragment on ORGCODE.
 */
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.RptMng.Comm;
using CalbeRo.Areas.TruckMng.Models.Comm;
using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.TruckMng.Helper;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Web;
using System.Web.Mvc;

namespace CalbeRo.Areas.RptMng.Controllers
{
    [JsonRequestBehavior]
    public class MsRptDriverCheckController : Controller
    {
        #region 查询

        public ActionResult Index()
        {
            return View();
        }

        public ContentResult QryData(int start, int limit, string condition, string sort)
        {
            condition = SqlCondition.Checked(condition);
            // An empty fragment leaves the client's condition unchanged, so no extra restriction
            // applies.
            string gangnum = GetRangDAStr("index", Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));
            if (!string.IsNullOrEmpty(gangnum))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    condition = condition + " and " + gangnum;
                }
                else
                {
                    condition = gangnum;
                }
            }


            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("SELECT ");
            sbSql.Append("DRVCODE, ORGCODE, YEARCHECKDATE, JZNO ");
            sbSql.Append(" FROM TMSWLDRIVER ");
            if (!string.IsNullOrEmpty(condition))
            {
                sbSql.Append(" where " + condition);
            }
            string orderbyStr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(orderbyStr))
            {
                sbSql.Append(" order by " + orderbyStr);
            }
            List<CustomDbParamter> param = new List<CustomDbParamter>();
            CustomDbParamter parameter = new CustomDbParamter();
            parameter.ParameterName = "@sSQL";
            parameter.DbType = DbType.String;
            parameter.Direction = ParameterDirection.Input;
            parameter.Value = sbSql.ToString();
            param.Add(parameter);

            // The procedure receives the complete statement as @sSQL. The table name "Result_Set"
            // must match the one read at the next step.
            DBDataSetResult ds = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", param, "Result_Set");

            // Paging by start and limit happens here on the returned dataset, not in the SQL.
            string result = RptHelper.GetRptJsonResult(start, limit, ds, "Result_Set", true, null, "");
            return new ContentResult { Content = result };
        }
        #endregion

        #region 权限 不同用户显示条数不同
        public static string GetRangDAStr(string tb, string userid, string usercode, string orgcode)
        {
            string sqlDepartmentIn = "";
            StringBuilder sbSql = new StringBuilder();

            sbSql.Append("SELECT ");
            sbSql.Append(" VISIBLERANGE,OPERATERANGE ");
            sbSql.Append("  from VW_User_Authority ");
            sbSql.Append("  where [NAME]='modTruckCar' and USERID='" + SqlEscape(userid) + "' and ISDELETE=0");
            // These defaults hold when the user has no matching authority row, so such a user
            // falls into the "4" branch and sees no rows.
            string visrange = "4";
            string operrange = "4";
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, sbSql.ToString()))
            {
                while (dr.Read())
                {
                    visrange = Convert.ToString(dr["VISIBLERANGE"]);
                    operrange = Convert.ToString(dr["OPERATERANGE"]);
                    // Only the first matching row is used.
                    break;
                }
                dr.Close();
            }
            // Value "4" gives "1=2", which matches nothing. Values "1" to "3" each restrict to the
            // caller's organization, e.g. orgcode A01 gives " ORGCODE='A01'". Any other value
            // returns an empty string, so no row filter is added.
            if (visrange == "4")
            {
                sqlDepartmentIn = "1=2";
            }
            else if (visrange == "3")
            {
                sqlDepartmentIn = " ORGCODE='" + SqlEscape(orgcode) + "'";
            }
            else if (visrange == "2")
            {
                sqlDepartmentIn = " ORGCODE='" + SqlEscape(orgcode) + "'";
            }
            else if (visrange == "1")
            {
                sqlDepartmentIn = " ORGCODE='" + SqlEscape(orgcode) + "'";
            }

            return sqlDepartmentIn;

        }
        #endregion

        /// <summary>
        /// Doubles single quotes so a value such as O'Neil becomes O''Neil inside the quoted
        /// literal. Null is returned as null, which concatenation turns into empty text.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
