/*
 * Lists trucks from TMSWLTRUCK for a report, limited by the current user's visibility. QryData
 * combines the client filter with a row condition from GetRangDAStr, which reads the user's range
 * for the modTruckCar entry. It then adds sorting, sends the SQL text to the sMsExesqlQry
 * procedure, and lets RptHelper page the Result_Set table into JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using CalbeRo.TruckMng.Helper;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;

using HcUtility.Core;
using HcUtility.Comm;
using CalbeRo.Areas.RptMng.Models;
using CalbeRo.Areas.RptMng.Comm;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.CommMng.Models;

using System.Data.Common;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
namespace CalbeRo.Areas.RptMng.Controllers
{
     [JsonRequestBehavior]
    public class MsRptTruckCheckController : Controller
    {

        public ActionResult Index()
        {
            return View();
        }


        public ContentResult QryData(int start, int limit, string condition,string sort)
        {
            condition = SqlCondition.Checked(condition);
            // The range depends on the session user id and on the organisation code taken from the
            // cookie.
            string rangcondition = GetRangDAStr("index", System.Convert.ToString(Session["USERID"]), CalbeRo.TruckMng.Comm.Cookie.CookieConfig.GetCookie_UserCode(Request), CalbeRo.TruckMng.Comm.Cookie.CookieConfig.GetCookie_OrgCode(Request) );
            if (!string.IsNullOrEmpty(rangcondition))
            {
                if (!string.IsNullOrEmpty(condition))
                {
                    // The parentheses stop an OR in the client filter from escaping the range
                    // test; for example, a filter of A or B becomes (A or B) and the organisation
                    // test.
                    condition = "(" + condition + ") and " + rangcondition;
                }
                else
                {
                    condition = rangcondition;
                }
            }
            StringBuilder builder = new StringBuilder();
            builder.Append("SELECT ");
            builder.Append("ORGCODE, TRUCKNO, NSDQDATE, TRUNCCLASS, NATIVEADDR ");
            builder.Append(" FROM TMSWLTRUCK ");

           
            // When both the filter and the range condition are empty, no WHERE is added and every
            // truck is returned.
            if (!string.IsNullOrEmpty(condition))
            {
                builder.Append(" where " + condition);
            }
            string sorting = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sorting))
            {
                // ORDER BY must follow the WHERE clause, so sorting is appended last.
                builder.Append(" order by " + sorting);
            }

            List<CustomDbParamter> paramterArr = new List<CustomDbParamter>();
            CustomDbParamter paramter = new CustomDbParamter();
            paramter.ParameterName = "@sSQL";
            paramter.DbType = DbType.String;
            paramter.Direction = ParameterDirection.Input;             
            paramter.Value = builder.ToString();
            paramterArr.Add(paramter);

            DBDataSetResult dbResult = PubSysDAL.GetMsSqlPrcDataSet("sMsExesqlQry", paramterArr, "Result_Set");

            string str = RptHelper.GetRptJsonResult(start, limit, dbResult, "Result_Set", true,null,"" );

            return new ContentResult
            {
                Content = str
            };
        }

        /// <summary>
        /// Turns the user's VISIBLERANGE for modTruckCar into a SQL condition on ORGCODE. Codes 2
        /// and 3 compare UPPER(ORGCODE) with orgcode, and code 1 compares ORGCODE directly, each
        /// against the single given organisation. Code 4, or a missing authority row, gives 1=2,
        /// which matches nothing. Any other value returns an empty string, which QryData treats as
        /// no restriction.
        /// </summary>
        public static string GetRangDAStr(string tb,string userid, string usercode, string orgcode)
        {
            // Quotes are doubled because both values are pasted into quoted literals below.
            userid = (userid ?? "").Replace("'", "''");
            orgcode = (orgcode ?? "").Replace("'", "''");
            string condition = "";
            StringBuilder builder = new StringBuilder();
            builder.Append("SELECT ");

            builder.Append(" VISIBLERANGE,OPERATERANGE ");
            builder.Append("  from VW_User_Authority ");
            builder.Append("  where [NAME]='modTruckCar' and USERID='" + userid + "' and ISDELETE=0");

            // Both ranges default to 4, so a user without an authority row sees nothing.
            string visiblerange = "4";
            string operaterange = "4";  
            Database db = DatabaseFactory.CreateDatabase();

            using (IDataReader reader = db.ExecuteReader(System.Data.CommandType.Text, builder.ToString()))
            {
                // Only the first matching row is used; any further rows are ignored.
                if (reader.Read())
                {
                    visiblerange = Convert.ToString(reader["VISIBLERANGE"]);
                    operaterange = Convert.ToString(reader["OPERATERANGE"]);
                }

                reader.Close();
            }

            if (visiblerange == "4")
            {
                // 不可见
                condition = "1=2";
            }
            else if (visiblerange == "3")
            {
                // 所有机构
                condition = " UPPER(ORGCODE)='" + orgcode + "'";
            }
            else if (visiblerange == "2")
            {
                // 本机构及下级
                condition = " UPPER(ORGCODE)='" + orgcode + "'" ;
            }
            else if (visiblerange == "1")
            {
                // 本机构
              condition = " ORGCODE='" + orgcode + "'";
            }


            return condition;
        }
        
    }
}
