/*
 * Serves a report page and its lookup data as JSON strings. QryData reads six filter values out of
 * the JSON condition sent by the grid. It passes them as string inputs to the stored procedure
 * sMsRptKfWxQry, then lets RptHelper cut the returned table down to the requested page.
 * GetWxLxCodeList reads every row of tMsKfBzWx into MsKfWxBodyRefMsKfBzWx items. The static
 * version runs the query, and the public action wraps its result in a success/message/rows
 * envelope for a dropdown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Mvc;
using System.Data.Common;
using System.Text;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.RptMng.Comm;
using CalbeRo.TruckMng.Helper;
using Microsoft.Practices.EnterpriseLibrary.Data;
using HcUtility.Comm;

namespace CalbeRo.Areas.RptMng.Controllers
{
    [JsonRequestBehavior]
    public class MsRptKfWxQryController : Controller
    {
        // GET: /MsRptKfWxQry/
        public ActionResult Index()
        {
            return View();
        }

        #region 查询报表

        /// <summary>
        /// start and limit are never sent to the procedure, so it returns every matching row.
        /// RptHelper.GetRptJsonResult then cuts the page out of that full table.
        /// </summary>
        public ContentResult QryData(int start, int limit, string condition)
        {
            // Each parameter name is the key read from condition with an @ prefix. Every value is
            // sent as a string input, dates included, so the procedure receives them in whatever
            // text form condition holds.
            List<CustomDbParamter> paramters = new List<CustomDbParamter>();

            CustomDbParamter parm1 = new CustomDbParamter();
            parm1.ParameterName = "@PS_ORGCODE";
            parm1.DbType = DbType.String;
            parm1.Direction = ParameterDirection.Input;
            parm1.Value = RptHelper.JsonGetValue(condition, "PS_ORGCODE").ToString();
            paramters.Add(parm1);

            CustomDbParamter parm2 = new CustomDbParamter();
            parm2.ParameterName = "@PS_TRUCKNO";
            parm2.DbType = DbType.String;
            parm2.Direction = ParameterDirection.Input;
            parm2.Value = RptHelper.JsonGetValue(condition, "PS_TRUCKNO").ToString();
            paramters.Add(parm2);

            CustomDbParamter parm3 = new CustomDbParamter();
            parm3.ParameterName = "@PS_WXLXCODE";
            parm3.DbType = DbType.String;
            parm3.Direction = ParameterDirection.Input;
            parm3.Value = RptHelper.JsonGetValue(condition, "PS_WXLXCODE").ToString();
            paramters.Add(parm3);

            CustomDbParamter parm4 = new CustomDbParamter();
            parm4.ParameterName = "@PS_PGDATEBGN";
            parm4.DbType = DbType.String;
            parm4.Direction = ParameterDirection.Input;
            parm4.Value = RptHelper.JsonGetValue(condition, "PS_PGDATEBGN").ToString();
            paramters.Add(parm4);

            CustomDbParamter parm5 = new CustomDbParamter();
            parm5.ParameterName = "@PS_PGDATEEND";
            parm5.DbType = DbType.String;
            parm5.Direction = ParameterDirection.Input;
            parm5.Value = RptHelper.JsonGetValue(condition, "PS_PGDATEEND").ToString();
            paramters.Add(parm5);

            CustomDbParamter parm6 = new CustomDbParamter();
            parm6.ParameterName = "@PS_WXITEM";
            parm6.DbType = DbType.String;
            parm6.Direction = ParameterDirection.Input;
            parm6.Value = RptHelper.JsonGetValue(condition, "PS_WXITEM").ToString();
            paramters.Add(parm6);


            // The result table is named Result_Set here. The same name must be passed to
            // GetRptJsonResult on the next step, which looks the table up by that name.
            DBDataSetResult dsResult = PubSysDAL.GetMsSqlPrcDataSet("sMsRptKfWxQry", paramters, "Result_Set");

            string dataStr = RptHelper.GetRptJsonResult(start, limit, dsResult, "Result_Set");
            var content = new ContentResult { Content = dataStr };
            return content;
        }

        #endregion

        #region GetWxLxCodeList 取得故障类型列表
        /// <summary>
        /// 取得故障类型列表
        /// </summary>
        internal static List<MsKfWxBodyRefMsKfBzWx> GetWxLxCodeList()
        {
            // The query has no filter and no ORDER BY, so the list holds every fault type in
            // whatever order the database returns.
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("SELECT ");
            sbSql.Append("       WxLxCode,WxLxName");
            sbSql.Append("  from tMsKfBzWx");

            List<MsKfWxBodyRefMsKfBzWx> list = new List<MsKfWxBodyRefMsKfBzWx>();

            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = database.ExecuteReader(CommandType.Text, sbSql.ToString()))
            {
                while (reader.Read())
                {
                    MsKfWxBodyRefMsKfBzWx msDrvBodyRefMsTruck = new MsKfWxBodyRefMsKfBzWx();
                    msDrvBodyRefMsTruck.WxLxCode = Convert.ToString(reader["WxLxCode"]);
                    msDrvBodyRefMsTruck.WxLxName = Convert.ToString(reader["WxLxName"]);
                    // CodeAndName joins the two columns with a hyphen for display, so code A1 with
                    // name Brake gives A1-Brake. A DBNull column becomes an empty string through
                    // Convert.ToString, so a null name gives A1-.
                    msDrvBodyRefMsTruck.CodeAndName = Convert.ToString(reader["WxLxCode"]) + "-" + Convert.ToString(reader["WxLxName"]);
                    list.Add(msDrvBodyRefMsTruck);
                }
                reader.Close();
            }
            return list;
        }

        /// <summary>
        /// 取得故障类型列表
        /// </summary>
        public ContentResult GetWxLxCodeList(string condition)
        {
            // Calls the static overload with no arguments. It shares this method's name but not
            // its parameters, and only this public instance method can be reached as an action.
            List<MsKfWxBodyRefMsKfBzWx> list = GetWxLxCodeList();


            // The envelope uses the same success/message/rows shape as the other list endpoints,
            // and success is true whenever the query returns.
            var retJson = new
            {
                success = true,
                message = "查询成功",
                rows = list.ToList()
            };

            string dataStr = JsonConvert.Serialize(retJson);
            var content = new ContentResult { Content = dataStr };
            return content;
        }
        #endregion

        #region 故障类型
        /// <summary>
        /// Row type for the fault type lookup, holding values only. CodeAndName is filled by
        /// GetWxLxCodeList and is not computed from the other two properties.
        /// </summary>
        public class MsKfWxBodyRefMsKfBzWx
        {
            #region Model
            private string _wxlxcode;
            private string _wxlxname;
            private string m_codeandname;

            public string WxLxCode
            {
                get { return _wxlxcode; }
                set { _wxlxcode = value; }
            }

            public string WxLxName
            {
                get { return _wxlxname; }
                set { _wxlxname = value; }
            }

            public string CodeAndName
            {
                get { return m_codeandname; }
                set { m_codeandname = value; }
            }
            #endregion Model
        }
        #endregion
    }
}
