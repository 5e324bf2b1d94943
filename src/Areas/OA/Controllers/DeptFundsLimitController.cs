/*
 * Serves a department funds-limit grid: two actions return views, one returns a page of rows as
 * JSON, and one saves grid edits. GetDataList(int, int, string, string) passes the condition
 * through SqlCondition.Checked, then calls the private GetDataList overload to build a query on
 * VW_DeptFundsLimit. SetData runs that query and maps each row to a DeptFundsLimitmb. Save turns
 * two JSON arrays into model lists and hands both to ModelObjectRepository.SaveComm.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Mvc;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.OA.Models.DeptFundsLimit;
using CalbeRo.TruckMng.Helper;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;
using CalbeRo.TruckMng.Helper.Repository;

namespace CalbeRo.Areas.OA.Controllers
{
    public class DeptFundsLimitController : Controller
    {
        //
        // GET: /OA/DeptFundsLimit/

        #region mcview页面
        /// <summary>
        /// 界面1
        /// </summary>
        /// <returns></returns>
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// dt界面
        /// </summary>
        /// <returns></returns>
        public ActionResult Edit()
        {
            return View();
        }
        #endregion
        #region 结合界面 一键toolbar导出 排序 打印的表格相配置服务。高度相关
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // Every matching row is loaded first and paging happens in memory. For example,
            // start=20 and limit=10 return rows 20 to 29, while totalCount stays the full list
            // count so the grid can work out its pages.
            List<DeptFundsLimitmb> masterList = GetDataList(SqlCondition.Checked(condition), sort);
            var subModels = masterList.Skip(start).Take(limit);

            var resultJson = JsonConvert.Serialize(new
            {
                success = true,
                mssage = "查询成功",
                totalCount = masterList.Count,
                root = subModels.ToList()
            });
            return new ContentResult() { Content = resultJson };
        }
        /// <summary>
        /// 获取dt数据信息
        /// </summary>
        /// <param name="strCondition"></param>
        /// <returns></returns>
        private static List<DeptFundsLimitmb> GetDataList(string strCondition, string sort)
        {
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            strSql.Append(" select * from VW_DeptFundsLimit ");
            // An empty condition leaves out the where clause. An empty sort string leaves out the
            // order by clause, so rows come back in whatever order the view gives.
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
            string sortstr = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            {
                strSql.Append(" order by " + sortstr);
            }
            return SetData(strSql);
        }
        /// <summary>
        /// 数据填充
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<DeptFundsLimitmb> SetData(System.Text.StringBuilder strSql)
        {
            List<DeptFundsLimitmb> dtList = new List<DeptFundsLimitmb>();
            // CreateDatabase with no name uses the default database set in configuration.
            var db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            using (IDataReader sdr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (sdr.Read())
                {
                    DeptFundsLimitmb dt = new DeptFundsLimitmb();
                    // Each column is read with Convert.ToString, so every field of the model holds
                    // a string, including the limits and INSERTED. A database null becomes an
                    // empty string.
                    dt.GID = Convert.ToString(sdr["GID"]);
                    dt.DEPTID = Convert.ToString(sdr["DEPTID"]);
                    dt.DEPTNAME = Convert.ToString(sdr["DEPTNAME"]);
                    dt.COMPANYID = Convert.ToString(sdr["COMPANYID"]);
                    dt.Limit_1 = Convert.ToString(sdr["Limit_1"]);
                    dt.Limit_2 = Convert.ToString(sdr["Limit_2"]);
                    dt.Limit_3 = Convert.ToString(sdr["Limit_3"]);
                    dt.INSERTED = Convert.ToString(sdr["INSERTED"]);
                    dtList.Add(dt);
                }
                sdr.Close();
            }
            return dtList;
        }

        /// <summary>
        /// 改
        /// </summary>
        /// <param name="ProjectBody"></param>
        /// <param name="ProjectDelBody"></param>
        /// <returns></returns>
        public ContentResult Save(string ProjectBody, string ProjectDelBody)
        {
            // ProjectBody carries the edited rows and ProjectDelBody the rows meant for deletion.
            // Both are converted and passed to SaveComm in that order in one call, and only its
            // Success and Message reach the client.
            var listM = JsonConvert.Deserialize<List<DeptFundsLimitmb>>(ProjectBody);
            var listMD = JsonConvert.Deserialize<List<DeptFundsLimitmb>>(ProjectDelBody);
            ModelObjectRepository rep = new ModelObjectRepository();
            var result = rep.SaveComm(ModelObjectConvert<DeptFundsLimitmb>.ToModelObjectList(listM), ModelObjectConvert<DeptFundsLimitmb>.ToModelObjectList(listMD));
            var JsonResponse = new JsonResponse() { Success = result.Success, Message = result.Message };
            var response = JsonConvert.Serialize(JsonResponse);
            return new ContentResult() { Content = response };
        }


        #endregion
    }
}
