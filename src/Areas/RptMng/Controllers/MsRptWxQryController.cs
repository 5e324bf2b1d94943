/*
 * Sums REALHOURS for each organization and KFWXUSER, joining head table A to body table B by
 * BILLNO. It follows the same flow as the fuel report: a range clause from the user's authority
 * record is merged into the caller's filter, and the grouped SELECT is run through the
 * sMsExesqlQry procedure. RptHelper then turns the result into paged JSON for the grid. Because
 * the range clause names A.ORGCODE, the head table must keep alias A.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using CalbeRo.Areas.CommMng.Models;
using HcUtility.Comm;
using CalbeRo.TruckMng.Helper;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.TruckMng.Comm.Cookie;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using CalbeRo.Areas.RptMng.Comm;

namespace CalbeRo.Areas.RptMng.Controllers
{
    public class MsRptWxQryController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="start">开始位置</param>
        /// <param name="limit">记录条数</param>
        /// <param name="sort">排序集合</param>
        /// <param name="condition">过滤条件</param>
        /// <returns></returns>
        public ContentResult QryData(int start, int limit, string condition, string sort)
        {
            // With no authority row for the user the clause is 1=2, so nothing is returned.
            string rangDA = GetRangDAStr("index", Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));
            if (!string.IsNullOrEmpty(rangDA))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    // Parentheses keep the range clause applied to every branch of the caller's
                    // filter: "A.X=1 or B.Y=2" becomes "(A.X=1 or B.Y=2) and
                    // UPPER(A.ORGCODE)='Z'".
                    condition = "(" + condition + ") and " + rangDA;
                }
                else
                {
                    condition = rangDA;
                }
            }

            StringBuilder sSQL = new StringBuilder();
            // ORGNAME and REMARK are wrapped in MIN so they can appear without being grouping
            // columns; when a group holds several values, the smallest one is shown.
            sSQL.Append("SELECT A.ORGCODE, MIN(A.ORGNAME) as ORGNAME, B.KFWXUSER, sum(B.REALHOURS) as REALHOURS, Min(B.REMARK) as  REMARK");
            sSQL.Append(" FROM TMSKFWXHEAD A, TMSKFWXBODY B");
            // The join sits in the WHERE clause, so the filter below is appended with and, and it
            // may name columns of both A and B.
            sSQL.Append(" WHERE A.BILLNO=B.BILLNO ");
            if (!string.IsNullOrEmpty(condition))
            {
                sSQL.Append(" and " + condition);
            }
            //分组
            sSQL.Append(" GROUP BY A.ORGCODE, B.KFWXUSER ");
            //排序
            string sortSQL = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortSQL))
            {
                sSQL.Append(" order by " + sortSQL);
            }
           

            // The SQL text is sent as the single @sSQL parameter, and "Result_Set" must match the
            // table name that GetRptJsonResult reads.
            List<CustomDbParamter> cmdparams = new List<CustomDbParamter>();

            CustomDbParamter param1 = new CustomDbParamter();
            param1.ParameterName = "@sSQL";
            param1.DbType = DbType.String;
            param1.Direction = ParameterDirection.Input;
            param1.Value = sSQL.ToString();
            cmdparams.Add(param1);

            //调用存储过程
            DBDataSetResult dbset = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", cmdparams, "Result_Set");

            //返回 Json
            string Json = RptHelper.GetRptJsonResult(start, limit, dbset, "Result_Set",true,null);
            return new ContentResult { Content = Json };
        }

        /// <summary>
        /// Reads the same authority entry name as the fuel report's GetRangDAStr, so one permission
        /// setting governs both reports.
        /// </summary>
        public static string GetRangDAStr(string tb, string userid, string usercode, string orgcode)
        {
            string rangDA = "";
            //取数据范围:权限限制
            StringBuilder dasql1 = new StringBuilder();
            dasql1.Append("SELECT ");
            dasql1.Append(" VISIBLERANGE,OPERATERANGE ");
            dasql1.Append("  from VW_User_Authority ");
            dasql1.Append("  where [NAME]='modTruckYl' and USERID=@USERID and ISDELETE=0");
            // Both default to "4", so a user without a matching row gets the no-rows clause.
            string VISIBLERANGE = "4";
            string OPERATERANGE = "4";
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(dasql1.ToString());
            db.AddInParameter(cmd, "@USERID", DbType.String, userid ?? "");
            using (IDataReader dataReader = db.ExecuteReader(cmd))
            {
                // Only the first matching row is used.
                while (dataReader.Read())
                {
                    VISIBLERANGE = Convert.ToString(dataReader["VISIBLERANGE"]);
                    OPERATERANGE = Convert.ToString(dataReader["OPERATERANGE"]);
                    break;
                }
                dataReader.Close();
            }

            // Doubling single quotes keeps the org code inside one quoted literal.
            string safeOrgcode = (orgcode ?? "").Replace("'", "''");
            // "4" maps to 1=2, "1" to "3" restrict rows to the user's org code, and any other
            // value returns an empty string, so no range filter is added.
            if (VISIBLERANGE == "4")
            {
                rangDA = "1=2"; //可查看范围：4，表示不查看
            }
            else if (VISIBLERANGE == "3")
            {
                rangDA = " UPPER(A.ORGCODE)='" + safeOrgcode + "'";
            }
            else if (VISIBLERANGE == "2")
            {
                rangDA = " UPPER(A.ORGCODE)='" + safeOrgcode + "'";
            }
            else if (VISIBLERANGE == "1")
            {
                rangDA = " UPPER(A.ORGCODE)='" + safeOrgcode + "'";
            }
            return rangDA;
        }
    }
}
