/*
 * Lists and saves city distance rows for an editable grid. The public GetDataList reads every
 * matching row through the private GetDataList and SetData pair, then pages the rows in memory.
 * Save takes two JSON arrays of the same model type and hands both to
 * ModelObjectRepository.SaveComm in one call, then returns its success flag and message as JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;

using CalbeRo.Areas.TruckMng.Models.CityDistance;
using HcUtility.Comm;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Helper.Repository;
using CalbeRo.TruckMng.Comm;


using System.Data;
using CalbeRo.Areas.CommMng.Models;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace CalbeRo.Areas.TruckMng.Controllers
{
    public class CityDistanceController : Controller
    {
        /// <summary>
        /// 页面呈现
        /// </summary>
        /// <returns></returns>
        public ActionResult Index()
        {
            return View();
        }
        /// <summary>
        /// 获取上级修改
        /// </summary>
        /// <returns></returns>
        public ActionResult Edit()
        {
            return View();
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // This overload resolves by parameter count to the private static method, which runs
            // the SQL.
            List<CityDistancemb> allitems = GetDataList(condition, sort);

            // Paging happens after all rows are loaded. With 35 rows, start 20 and limit 10 return
            // rows 21 to 30, while RecordCount stays 35 so the grid can count pages; a start past
            // the end gives empty Items.
            var items = allitems.Skip(start).Take(limit);

            string result = JsonConvert.Serialize(new { IsSuccess = true, Message = "查询成功", RecordCount = allitems.Count, Items = items.ToList() });

            return new ContentResult { Content = result };
        }

        private static List<CityDistancemb> GetDataList(string strCondition, string sort)
        {
            StringBuilder strSql = new StringBuilder();
            // IN_PROVINCE_REF is derived in SQL: 0 gives '省外', and any other value, NULL included,
            // falls to the else label '省内'.
            strSql.Append(" select *,case IN_PROVINCE when 0 then '省外' else '省内' end IN_PROVINCE_REF from City_Distance ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // The condition forms the whole WHERE clause here, so it must not begin with and.
                strSql.Append(" where " + strCondition);
            }
            string _sort = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(_sort))
            {
                strSql.Append(" order by " + _sort);
            }
            return SetData(strSql);
        }

       


        /// <summary>
        /// Each column is read by name, so a column missing from the result throws; all nine names
        /// must stay in the table. Convert.ToString turns DBNull into an empty string, so every
        /// model field is text, numbers included.
        /// </summary>
        private static List<CityDistancemb> SetData(StringBuilder strSql)
        {
            List<CityDistancemb> dblist = new List<CityDistancemb>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dataReader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {

                while (dataReader.Read())
                {
                    CityDistancemb model = new CityDistancemb();
                    model.id = Convert.ToString(dataReader["id"]);
                    model.NAME = Convert.ToString(dataReader["NAME"]);
                    model.DISTANCE = Convert.ToString(dataReader["DISTANCE"]);
                    model.PAY_DISTANCE = Convert.ToString(dataReader["PAY_DISTANCE"]);
                    model.IN_PROVINCE = Convert.ToString(dataReader["IN_PROVINCE"]);
                    model.IN_PROVINCE_REF = Convert.ToString(dataReader["IN_PROVINCE_REF"]);
                    model.WEIGHTPRICE = Convert.ToString(dataReader["WEIGHTPRICE"]);
                    model.DISTANCEPRICE = Convert.ToString(dataReader["DISTANCEPRICE"]);
                    model.AREANAME = Convert.ToString(dataReader["AREANAME"]);
                    dblist.Add(model);
                }
                dataReader.Close();
            }
            return dblist;
        }

        #region 保存
        /// <summary>
        /// 保存技能
        /// </summary>
        /// <param name="ProjectBody"></param>
        /// <returns></returns>
        public ContentResult Save(string ProjectBody, string ProjectDelBody)
        {
            // The second array is deserialized to the same model type and passed as SaveComm's
            // second list.
            List<CityDistancemb> projectItems = JsonConvert.Deserialize<List<CityDistancemb>>(ProjectBody);

            List<CityDistancemb> projectDelItems = JsonConvert.Deserialize<List<CityDistancemb>>(ProjectDelBody);

            ModelObjectRepository repository = new ModelObjectRepository();

            // Both lists are converted with ModelObjectConvert and handed over together in a
            // single repository call.
            DBResult result = repository.SaveComm(ModelObjectConvert<CityDistancemb>.ToModelObjectList(projectItems), ModelObjectConvert<CityDistancemb>.ToModelObjectList(projectDelItems));

            // Only Success and Message from the DBResult reach the client.
            JsonResponse jsonResponse = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };

            return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
        }
        #endregion
    }
}
