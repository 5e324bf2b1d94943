/*
 * Serves the announcement pages and the JSON endpoints behind them. List and single-record reads
 * go through MsAnnounceDAL, filtered by the session's COMPANYID. Save turns the posted JSON into
 * an Announce and marks it for add, update or delete according to opstatus. It stamps the session
 * user and time, persists the entity through ModelObjectDB and then re-reads the record by its
 * GID. Each JSON endpoint returns serialized text in a ContentResult rather than a JsonResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.MvcShipping.DAL.MsAnnounce;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models.MsAnnounce;
using HcUtility.Comm;
using HcUtility.Core;
namespace CalbeRo.MvcShipping.Controllers
{
    /// <summary>
    /// 公告管理
    /// </summary>
    [JsonRequestBehavior]
    public class MsAnnounceController : Controller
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
        /// 获取公告【列表】
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public ContentResult GetDataList(string condition, string sort)
        {
            // The company filter comes from session, and Convert.ToString turns a missing
            // COMPANYID into an empty string rather than null.
            List<Announce> entitys = MsAnnounceDAL.GetDataList(SqlCondition.Checked(condition), Convert.ToString(Session["COMPANYID"]), sort);
            // totalRow is the count of rows already fetched, so it always equals the length of
            // data; no paging happens here.
            string result = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalRow = entitys.Count,
                data = entitys.ToList()
            });
            return new ContentResult { Content = result };
        }
        /// <summary>
        /// 获取公告【实体】
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetData(string handle, string condition)
        {
            Announce entity = null;
            // Only handle "edit" loads a record, taking the first row that matches the condition.
            // Any other handle, or an edit with no match, answers with a blank Announce, so the
            // form always receives a data object.
            if (handle == "edit")
            {
                List<Announce> entitys = MsAnnounceDAL.GetDataList(SqlCondition.Checked(condition), Convert.ToString(Session["COMPANYID"]), null);
                if (entitys.Count > 0)
					entity = entitys[0];
            }
            if (null == entity)
            {
                entity = new Announce();
            }
            string result = JsonConvert.Serialize(new { success = true, message = "查询成功", data = entity });
            return new ContentResult { Content = result };
        }
        /// <summary>
        /// 保存公告
        /// </summary>
        /// <param name="opstatus">保存参数</param>
        /// <param name="data">字段json字符串</param>
        /// <returns></returns>
        public ContentResult Save(string opstatus, string data)
        {

             Announce entity = JsonConvert.Deserialize<Announce>(data);
             // Any opstatus other than "add" or "edit", including null, falls to the delete
             // branch. Create fields are stamped only on add and modify fields only on edit, both
             // taken from session.
             if (opstatus == "add")
             {
                 entity.DbOperationType = DbOperationType.Add;
				 entity.CREATEUSER = Convert.ToString(Session["USERID"]);
				 entity.CREATETIME = DateTime.Now;
				 entity.COMPANYID = Convert.ToString(Session["COMPANYID"]);
             }
             else if (opstatus == "edit")
             {
                 entity.DbOperationType = DbOperationType.Update;
				 entity.MODIFIEDUSER = Convert.ToString(Session["USERID"]);
				 entity.MODIFIEDTIME = DateTime.Now;
                 entity.ModelUIStatus = "E";
             }
             else
             {
                 entity.DbOperationType = DbOperationType.Delete;
             }
            // The GID is read before saving so the record can be fetched back afterwards. A null
            // GID becomes an empty string, and a GID such as ab'c is written as GID='ab''c' so the
            // quote stays inside the literal.
            string guid = entity.GID;
            ModelObjectDB dao = new ModelObjectDB();
            DBResult result = dao.Save(entity, "");
            JsonResponse jsonResponse = new JsonResponse();
            jsonResponse.Success = result.Success;
            jsonResponse.Message = result.Message;
            jsonResponse.Data = MsAnnounceDAL.GetData("GID='" + (guid ?? "").Replace("'", "''") + "'", Convert.ToString(Session["COMPANYID"]));
            return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
        }
        /// <summary>
        /// 删除公告
        /// </summary>
        /// <param name="data">字段json字符串</param>
        /// <returns></returns>
        public ContentResult Delete(string data)
        {
            Announce entity = JsonConvert.Deserialize<Announce>(data);
            ModelObjectDB dao = new ModelObjectDB();
            DBResult result = dao.Delete(entity, new string[0]);
            JsonResponse jsonResponse = new JsonResponse();
            jsonResponse.Success = result.Success;
            jsonResponse.Message = result.Message;
            return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
        }
    }
}
