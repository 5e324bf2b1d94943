/*
 * Serves the template pages and the JSON endpoints for a code template, which is a head record
 * with fee detail rows and sort rows. The list and lookup actions pass the client's condition
 * string to MsCodeDuiTempldateDAL and wrap the rows in a success envelope. GetDataList and GetData
 * also pass the session user id and the user and org codes from cookies. Save writes the head
 * through ModelObjectDB first and stops if that fails, then saves the detail lists and returns the
 * reloaded head. Delete hands the deserialized head to the DAL's detail delete.
 */
using CalbeRo.MvcShipping.DAL;
using CalbeRo.MvcShipping.DAL.MsCodeDuiTemplate;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models;
using CalbeRo.MvcShipping.Models.MsCodeDuiTemplate;
using HcUtility.Comm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class MsCodeDuiTemplateController : Controller
    {
        // GET: MsCodeDuiTemplate
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult Edit()
        {
            return View();
        }
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // Rows are limited by the condition and by the caller's identity from session and
            // cookies. totalCount is the size of the returned list, so it always matches the data
            // array.
            var dataList = MsCodeDuiTempldateDAL.GetDataList(condition, Convert.ToString(Session["USERID"]),
                Comm.Cookie.CookieConfig.GetCookie_UserCode(Request), Comm.Cookie.CookieConfig.GetCookie_OrgCode(Request));

            string tempStr = JsonConvert.Serialize(new { success = true, Message = "查询成功", totalCount = dataList.Count, data = dataList.ToList() });
            return new ContentResult { Content = tempStr };
        }

        public ContentResult GetData(string handle, string condition)
        {
            CodeDuiTemplate codeDuiTemplate = null;
            // Only the "edit" handle looks a record up. Any other value returns a blank template
            // for a new entry.
            if (handle == "edit")
            {
                var dataList = MsCodeDuiTempldateDAL.GetDataList(condition, Convert.ToString(Session["USERID"]),
                    Comm.Cookie.CookieConfig.GetCookie_UserCode(Request), Comm.Cookie.CookieConfig.GetCookie_OrgCode(Request));
                // If several rows match, only the first is used. If none match, codeDuiTemplate
                // stays null and the blank default below is used.
                if (dataList.Count > 0) { codeDuiTemplate = dataList[0]; }

            }
            if (codeDuiTemplate == null)
            {
                codeDuiTemplate = new CodeDuiTemplate();
            }

            string tempStr = JsonConvert.Serialize(new { success = true, Message = "查询成功", data = codeDuiTemplate });
            return new ContentResult { Content = tempStr };
        }
        /// <summary>
        /// The three detail lookups take only the condition, with no session or cookie values, and
        /// return the same envelope as GetDataList.
        /// </summary>
        public ContentResult GetBodyList(string condition)
        {
            var dataList = MsCodeDuiTempldateDAL.GetBodyList(condition);
            string tempStr = JsonConvert.Serialize(new { success = true, Message = "查询成功", totalCount = dataList.Count, data = dataList.ToList() });
            return new ContentResult { Content = tempStr };
        }
        public ContentResult GetSortList(string condition)
        {
            var dataList = MsCodeDuiTempldateDAL.GetSortList(condition);
            string tempStr = JsonConvert.Serialize(new { success = true, Message = "查询成功", totalCount = dataList.Count, data = dataList.ToList() });
            return new ContentResult { Content = tempStr };
        }
        public ContentResult GetFieldList(string condition)
        {
            var dataList = MsCodeDuiTempldateDAL.GetFieldList(condition);
            string tempStr = JsonConvert.Serialize(new { success = true, Message = "查询成功", totalCount = dataList.Count, data = dataList.ToList() });
            return new ContentResult { Content = tempStr };
        }


        public ContentResult Save(string opstatus, string data, string body, string bodywork)
        {
            CodeDuiTemplate codeDuiTemplate = JsonConvert.Deserialize<CodeDuiTemplate>(data);
            List<CodeDuiTemplateFee> codeDuiTemplateFeeList = JsonConvert.Deserialize<List<CodeDuiTemplateFee>>(body);
            List<CodeDuiTemplateSort> codeDuiTemplateFeeWorkList = JsonConvert.Deserialize<List<CodeDuiTemplateSort>>(bodywork);

            // Any opstatus other than "add" or "edit", including null, marks the head for
            // deletion.
            if (opstatus == "add")
            {
                codeDuiTemplate.DbOperationType = DbOperationType.Insert;
                // INPUTBY takes the display name from session, not the user id, and is set only on
                // insert.
                codeDuiTemplate.INPUTBY = Convert.ToString(Session["SHOWNAME"]);
            }
            else if (opstatus == "edit")
            {
                codeDuiTemplate.DbOperationType = DbOperationType.Update;
                codeDuiTemplate.ModelUIStatus = "E";
            }
            else {
                codeDuiTemplate.DbOperationType = DbOperationType.Delete;
            }

            HcUtility.Core.ModelObjectDB modelObjectDB = new HcUtility.Core.ModelObjectDB();
            var headResult = modelObjectDB.Save(codeDuiTemplate, "");
            // A failed head save returns at once, so no detail rows are written for a head that
            // was not stored.
            if (!headResult.Success)
            {
                return new ContentResult { Content = JsonConvert.Serialize(new JsonResponse { Success = false, Message = headResult.Message }) };
            }
            // DM_ID is read after the head save and is used to reload the stored head for the
            // response.
            string dm_id = codeDuiTemplate.DM_ID;
            //模板明细表的保存
            DBResult tempResult = MsCodeDuiTempldateDAL.SaveDetail(codeDuiTemplate, codeDuiTemplateFeeList,codeDuiTemplateFeeWorkList);
            // Success and Message come only from the detail save, because the head save has
            // already succeeded by this point.
            JsonResponse jsonResponse = new JsonResponse
            {
                Success = tempResult.Success,
                Message = tempResult.Message,
                Data = MsCodeDuiTempldateDAL.GetData("DM_ID='" + (dm_id ?? "").Replace("'", "''") + "'", Convert.ToString(Session["USERID"]),
                    Comm.Cookie.CookieConfig.GetCookie_UserCode(Request), Comm.Cookie.CookieConfig.GetCookie_OrgCode(Request))
            };
            string tempStr = JsonConvert.Serialize(jsonResponse);
            return new ContentResult { Content = tempStr };
        }


        public ContentResult Delete(string data)
        {
            CodeDuiTemplate codeDuiTemplate = JsonConvert.Deserialize<CodeDuiTemplate>(data);
            // Only the DAL's detail delete runs here, and its result is echoed back without any
            // data.
            DBResult tempResult = MsCodeDuiTempldateDAL.DeleteDetail(codeDuiTemplate);
            JsonResponse jsonResponse = new JsonResponse
            {
                Success = tempResult.Success,
                Message = tempResult.Message
            };
            string tempStr = JsonConvert.Serialize(jsonResponse);
            return new ContentResult { Content = tempStr };
           
        }
    }
}
