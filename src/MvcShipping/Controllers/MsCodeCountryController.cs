/*
 * Serves the country-code maintenance pages and the JSON endpoints behind them, reading and
 * writing CodeCountry records through MsCodeCountryDAL and ModelObjectDB. Reads and the detail
 * save are scoped to the company id stored in the session under "COMPANYID". Every data action
 * returns a serialized JSON string in a ContentResult, not a JsonResult. Save chooses the database
 * operation from opstatus and then re-reads the record by GID, so the client gets the stored row
 * back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.MvcShipping.Models.MsCodeCountry;
using HcUtility.Core;
using CalbeRo.MvcShipping.DAL.MsCodeCountry;
using CalbeRo.MvcShipping.Helper;
using HcUtility.Comm;

namespace CalbeRo.MvcShipping.Controllers
{
    [CalbeRo.MvcShipping.Helper.JsonRequestBehavior]
    public class MsCodeCountryController : Controller
    {
        #region 画面列表,编辑

        /// <summary>
        /// 国家代码维护
        /// </summary>
        /// <returns></returns>
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }
        #endregion

        #region *數據操作
        /// <summary>
        /// 获取国家代码列表
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="sort">排序</param>
        /// <returns></returns>
        public ContentResult GetDataList(string condition, string sort)
        {
            // The condition string goes to the DAL unchanged, and a missing session company id
            // becomes an empty string through Convert.ToString; total is simply the number of rows
            // returned.
            List<CodeCountry> dataList = MsCodeCountryDAL.GetDataList(condition, Convert.ToString(Session["COMPANYID"]), sort);
            string json = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                total = dataList.Count,
                data = dataList.ToList()
            });
            return new ContentResult() { Content = json };
        }

        /// <summary>
        /// 获取国家代码资料
        /// </summary>
        /// <param name="handle">编辑模式,add edit</param>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public ContentResult GetData(string handle, string condition)
        {
            CodeCountry data = null;
            // Only "edit" triggers a lookup; "add", null or any other value yields a blank
            // CodeCountry, and the same blank record is returned when the edit condition matches
            // nothing.
            if (handle == "edit")
            {
                List<CodeCountry> dataList = MsCodeCountryDAL.GetDataList(condition, Convert.ToString(Session["COMPANYID"]), null);
                // When the condition matches several rows, only the first row the DAL returns is
                // used.
                if (dataList.Count > 0) data = dataList[0];
            }
            //echo 資料
            if (data == null) {data = new CodeCountry();}
            string json = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                data = data
            });
            return new ContentResult() { Content = json };
        }

        /// <summary>
        /// 保存国家代码数据
        /// </summary>
        /// <param name="opstatus">状态标记add/edit</param>
        /// <param name="data">国家代码数据</param>
        /// <returns></returns>
        public ContentResult Save(string opstatus, string data)
        {
            CodeCountry CountryData = JsonConvert.Deserialize<CodeCountry>(data);

            //數據存入
            if (opstatus == "add")
            {
                CountryData.DbOperationType = DbOperationType.Add;
            }
            else if (opstatus == "edit")
            {
                CountryData.DbOperationType = DbOperationType.Update;
                // The "E" UI status is set only for updates; added and deleted records keep
                // whatever the client sent.
                CountryData.ModelUIStatus = "E";//狀態
            }
            else
            {
                CountryData.DbOperationType = DbOperationType.Delete;
            }
            ModelObjectDB _DB = new ModelObjectDB();
            // The GID is read before saving so the record can be reloaded afterwards, whether or
            // not the save succeeded.
            string gid = CountryData.GID;
            DBResult _dbResult = _DB.Save(CountryData);

            //回傳SAVE後的資料
            JsonResponse jsonResponse = new JsonResponse()
            {
                Success = _dbResult.Success,
                Message = _dbResult.Message,
                Data = MsCodeCountryDAL.GetData("GID='" + (gid ?? "").Replace("'", "''") + "'", Convert.ToString(Session["COMPANYID"]))
            };
            return new ContentResult() { Content = JsonConvert.Serialize(jsonResponse) };
        }

        /// <summary>
        /// 刪除国家代码数据
        /// </summary>
        /// <param name="data">国家代码数据</param>
        /// <returns></returns>
        public ContentResult Delete(string data)
        {
            CodeCountry situation = JsonConvert.Deserialize<CodeCountry>(data);
            ModelObjectDB _DB = new ModelObjectDB();
            // Unlike the other actions, the session company id is never passed here; the delete
            // uses only the deserialized record.
            DBResult result = _DB.Delete(situation);
            JsonResponse jsonResponse = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult() { Content = JsonConvert.Serialize(jsonResponse) };
        }

        /// <summary>
        /// 保存二級資料
        /// </summary>
        /// <param name="body"></param>
        /// <returns></returns>
        public ContentResult SaveDetail(string body)
        {
            // The whole list is handed to the DAL in one call together with the session company
            // id, and only the overall success flag and message are returned.
            List<CodeCountry> dataList = JsonConvert.Deserialize<List<CodeCountry>>(body);
            //數據存入
            DBResult _dbResult = MsCodeCountryDAL.SaveDetail(dataList, Convert.ToString(Session["COMPANYID"]));
            //回傳SAVE後的資料
            JsonResponse jsonResponse = new JsonResponse()
            {
                Success = _dbResult.Success,
                Message = _dbResult.Message
            };
            return new ContentResult() { Content = JsonConvert.Serialize(jsonResponse) };
        }
        #endregion

    }
}
