/*
 * Serves the fee-template screens as JSON endpoints. Reads pass the client's condition along with
 * the session user id, the cookie user code and the session company id, so results are scoped to
 * the login. Save writes the header through ModelObjectDB and then the detail rows through the
 * DAL. It then re-reads the header by GID for the reply. Delete, the detail list and the unit
 * dropdown each hand off to a single DAL call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Mvc;
using CalbeRo.MvcShipping.DAL.MsCodeFeeTemplate;
using CalbeRo.MvcShipping.Helper;
using HcUtility.Comm;
using HcUtility.Core;
using CalbeRo.MvcShipping.Models.MsCodeFeeTemplate;
using CalbeRo.MvcShipping.Comm.Cookie;

namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class MsCodeFeeTemplateController : Controller
    {

        public ActionResult Index()
        {
            return View();
        }
        
        public ActionResult Edit()
        {
            return View();
        }
        
        #region 数据维护
        /// <summary>
        /// 取数据
        /// </summary>
        /// <param name="limit"></param>
        /// <param name="start"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // The condition and sort go through unchanged, and the scoping comes from session and
            // cookie values, so the same condition can return different rows for different logins.
            List<CodeFeeTemplate> list = MsCodeFeeTempldateDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]), sort);

            // count is the length of the returned list, not a separate total.
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", count = list.Count, list = list.ToList() });
            return new ContentResult { Content = json };
        }

        /// <summary>
        /// 按主键查找对象
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetData(string handle, string condition)
        {
            CodeFeeTemplate dto = null;
            // "add" leaves dto null, so it falls through to a blank object below; any handle other
            // than "add" or "edit" does the same.
            if (handle == "add")
            { }
            else if (handle == "edit")
            {
                List<CodeFeeTemplate> list = MsCodeFeeTempldateDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]), null);
                // Only the first row is used when the condition matches several; no match leaves
                // dto null.
                if (list.Count > 0) dto = list[0];
            }

            // This keeps data non-null in every reply, so the client always receives an object to
            // bind.
            if (dto == null)
            {
                dto = new CodeFeeTemplate();
            }

            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", data = dto });
            return new ContentResult { Content = json };
        }


        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="data"></param>
        /// <param name="body"></param>
        /// <param name="opstatus"></param>
        /// <returns></returns>
        public ContentResult Save(string opstatus, string data, string body)
        {
            // data carries the header as JSON, and body carries the detail rows as a JSON array.
            CodeFeeTemplate dto = JsonConvert.Deserialize<CodeFeeTemplate>(data);
            List<CodeFeeTemplateDetail> listDetail = JsonConvert.Deserialize<List<CodeFeeTemplateDetail>>(body);

            // Only "add" stamps the creator, company and server time; "edit" marks the header for
            // update with UI status "E"; any other value, including null, turns the save into a
            // delete.
            if (opstatus == "add")
            {
                dto.DbOperationType = DbOperationType.Insert;
                dto.CREATEUSER = Convert.ToString(Session["USERID"]);
                dto.CORPID = Convert.ToString(Session["COMPANYID"]);
                dto.CREATETIME = DateTime.Now;
            }
            else if (opstatus == "edit")
            {
                dto.DbOperationType = DbOperationType.Modify;
                dto.ModelUIStatus = "E";
            }
            else
            {
                dto.DbOperationType = DbOperationType.Delete;
            }

            ModelObjectDB obj = new ModelObjectDB();
            // The result of this header save is discarded, so the reply's Success and Message come
            // only from SaveDetail.
            obj.Save(dto);

            // Doubling single quotes lets the GID sit inside the quoted literal built below; for
            // example ab'c becomes ab''c, and a null GID becomes an empty string.
            string strCondition = (dto.GID ?? "").Replace("'", "''");
            DBResult result = MsCodeFeeTempldateDAL.SaveDetail(dto, listDetail,Convert.ToString(Session["USERID"]));

            // Data is the header re-read by GID under the same user, cookie and company scoping
            // that GetDataList uses.
            JsonResponse resp = new JsonResponse { Success = result.Success, Message = result.Message, Data = MsCodeFeeTempldateDAL.GetData("GID='" + strCondition + "'", Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]))};
            return new ContentResult { Content = JsonConvert.Serialize(resp) };
        }

        /// <summary>
        /// Delete
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult Delete(string data)
        {
            CodeFeeTemplate dto = JsonConvert.Deserialize<CodeFeeTemplate>(data);
            // The whole delete, header and details, is left to the DAL, and only its result is
            // reported back.
            DBResult result = MsCodeFeeTempldateDAL.DeleteDetail(dto);

            JsonResponse resp1 = new JsonResponse { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(resp1) };
        }
        #endregion


        #region 数据明细
        /// <summary>
        /// 取数据
        /// </summary>
        /// <param name="limit"></param>
        /// <param name="start"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetBodyList(int start, int limit, string sort, string condition)
        {
            // Detail rows are filtered only by the condition and sort, with no session or cookie
            // values added.
            List<CodeFeeTemplateDetail> list = MsCodeFeeTempldateDAL.GetBodyList(condition, sort);

            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", count = list.Count, list = list.ToList() });
            return new ContentResult { Content = json };
        }
        #endregion


        #region 下拉框数据
        /// <summary>
        /// 单位下拉
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetFeeUnit(string condition)
        {
            // The unit list for the dropdown comes straight from the condition, and the reply uses
            // the same success/count/list shape as the other list endpoints.
            List<FeeUnit> list = MsCodeFeeTempldateDAL.GetFeeUnit(condition);

            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", count = list.Count, list = list.ToList() });
            return new ContentResult { Content = json };
        }
        #endregion

    }
}
