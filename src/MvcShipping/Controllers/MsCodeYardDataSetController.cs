/*
 * Serves the yard planning pages and their JSON endpoints. Two actions only return views; the rest
 * read or write CodeYardDataSet records and return serialized JSON in a ContentResult. Every data
 * call is scoped by the COMPANYID held in the session. Reads go through MsCodeYardDataSetDAL, and
 * writes go through ModelObjectDB or the DAL's batch save. The three write actions first require
 * five session values and otherwise return a login-timeout failure without touching data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models.YardDataSet;
using CalbeRo.MvcShipping.DAL.MsCodeYardDataSet;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Controllers
{
    /// <summary>
    /// 堆场规划
    /// </summary>
    [JsonRequestBehavior]
    public class MsCodeYardDataSetController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        /// <returns></returns>
        public ContentResult GetDataList(string condition, string sort)
        {
            // The condition string goes to the DAL as given, and the company comes from the
            // session, so results are limited to the logged-in company. Convert.ToString turns a
            // missing session entry into an empty string rather than null.
            List<CodeYardDataSet> list = MsCodeYardDataSetDAL.GetDataList(condition, Convert.ToString(Session["COMPANYID"]), sort);
            // TotalRows is just the count of the returned list, so it always equals the number of
            // rows in Data.
            string rsg = JsonConvert.Serialize(
               new
               {
                   Success = true,
                   Message = "查询成功",
                   TotalRows = list.Count,
                   Data = list.ToList()
               });
            ContentResult json = new ContentResult { Content = rsg };
            return json;
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        /// <returns></returns>
        public ContentResult GetData(string  handle,string condition)
        {
            CodeYardDataSet data = null;
            // Only the "edit" handle loads an existing row; any other value, such as "add", falls
            // through to an empty record. If several rows match, the first in DAL order is used.
            if (handle == "edit")
            {
                List<CodeYardDataSet> list = MsCodeYardDataSetDAL.GetDataList(condition, Convert.ToString(Session["COMPANYID"]), null);
                if (list.Count > 0)
                    data = list[0];
            }
            // This also covers an edit whose condition matched nothing, so the client always
            // receives a non-null Data object.
            if (data == null)
            {
                data = new CodeYardDataSet();
            }
            string rsg = JsonConvert.Serialize(
               new
               {
                   Success = true,
                   Message = "查询成功",                   
                   Data = data
               });
            ContentResult json = new ContentResult { Content = rsg };
            return json;
        }

        public ContentResult Save(string opstatus, string data)
        {
            // Convert.ToString yields an empty string for a missing key, so a missing or blank
            // value under any of these five keys counts as an expired login.
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" ||
                Convert.ToString(Session["USERID"]).Trim() == "" ||
                Convert.ToString(Session["CODENAME"]).Trim() == "" ||
                Convert.ToString(Session["SHOWNAME"]).Trim() == "" ||
                Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse rsg = new JsonResponse
                {
                    Success = false,
                    Message = "登录超时，请退出系统重新登录！",
                };
                return new ContentResult { Content = JsonConvert.Serialize(rsg) };
            }
            CodeYardDataSet obj = null;
            obj = JsonConvert.Deserialize<CodeYardDataSet>(data);
            // Any opstatus other than "add" or "edit" is treated as a delete. Only adds stamp
            // COMPANYID from the session; edits and deletes keep whatever company the posted
            // object carries.
            if (opstatus == "add")
            {
                obj.DbOperationType = HcUtility.Comm.DbOperationType.Add;
                obj.COMPANYID = Convert.ToString(Session["COMPANYID"]);
            }
            else if (opstatus == "edit")
            {
                obj.DbOperationType = HcUtility.Comm.DbOperationType.Update;
                obj.ModelUIStatus = "E";
            }
            else
            {
                obj.DbOperationType = HcUtility.Comm.DbOperationType.Delete;
            }
            ModelObjectDB modeldb = new ModelObjectDB();
            // The GID is read before saving so the stored row can be fetched afterwards. Doubling
            // single quotes keeps a value like O'K inside the quoted literal as 'O''K', and a null
            // GID becomes an empty string.
            string gid = obj.GID;
            // The save result is passed straight through, and the reloaded Data is sent back even
            // when Success is false.
            HcUtility.Comm.DBResult result = modeldb.Save(obj, "");
            JsonResponse rsg2 = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
                Data = MsCodeYardDataSetDAL.GetData("GID='" + (gid ?? "").Replace("'", "''") + "'", Convert.ToString(Session["COMPANYID"]))
            };
            return new ContentResult { Content = JsonConvert.Serialize(rsg2) };
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult Delete(string data)
        {
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" ||
                Convert.ToString(Session["USERID"]).Trim() == "" ||
                Convert.ToString(Session["CODENAME"]).Trim() == "" ||
                Convert.ToString(Session["SHOWNAME"]).Trim() == "" ||
                Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse rsg = new JsonResponse
                {
                    Success = false,
                    Message = "登录超时，请退出系统重新登录！",
                };
                return new ContentResult { Content = JsonConvert.Serialize(rsg) };
            }
            CodeYardDataSet obj = null;
            obj = JsonConvert.Deserialize<CodeYardDataSet>(data);
            ModelObjectDB modeldb = new ModelObjectDB();
            // An empty string array is passed as the second argument. The response carries only
            // success and message, with no data.
            HcUtility.Comm.DBResult result = modeldb.Delete(obj, new string[0]);
            JsonResponse rsg2 = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(rsg2) };
        }

        /// <summary>
        /// 保存集合
        /// </summary>
        /// <param name="body"></param>
        /// <returns></returns>
        public ContentResult SaveDetail(string body)
        {
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" ||
                Convert.ToString(Session["USERID"]).Trim() == "" ||
                Convert.ToString(Session["CODENAME"]).Trim() == "" ||
                Convert.ToString(Session["SHOWNAME"]).Trim() == "" ||
                Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse rsg = new JsonResponse
                {
                    Success = false,
                    Message = "登录超时，请退出系统重新登录！",
                };
                return new ContentResult { Content = JsonConvert.Serialize(rsg) };
            }

            // The body must be a JSON array. The whole list and the session company go to the DAL
            // in one call, which returns one combined result.
            List<CodeYardDataSet> obj = JsonConvert.Deserialize<List<CodeYardDataSet>>(body);
            HcUtility.Comm.DBResult result = MsCodeYardDataSetDAL.SaveDetail(obj, Convert.ToString(Session["COMPANYID"]));

            JsonResponse rsg2 = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(rsg2) };
        }
    }
}
