/*
 * Serves JSON for fee templates: a paged list, a single template for editing, its detail lines, a
 * template update and a delete. The list and single lookups pass the session's USERID, COMPANYID
 * and DEPTNAME to the DAL along with the condition, so results depend on the logged-in session.
 * Paging is done in memory after the DAL returns every matching row. Detail lines are looked up by
 * TemplateID.
 */
#region								<using>
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.MvcShipping.Models;
using CalbeRo.MvcShipping.DAL;
using CalbeRo.MvcShipping.DAL.MsFeeTemplate;
using CalbeRo.MvcShipping.Helper;
using HcUtility.Core;
using HcUtility.Comm;
using System.Web.Mvc;
using HcUtility;
using MsFeeTemplate = CalbeRo.MvcShipping.Models.MsFeeTemplate;
#endregion

namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    //运保费模板
    public class MsFeeTemplateController : Controller
    {
        #region[View]
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult AddFeeIndex()
        {


            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }

        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // Convert.ToString turns a missing session entry (null) into an empty string, so the
            // DAL never receives null for these three values.
            List<MsFeeTemplate.FeeTemplate> list = MsFeeTemplateDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]), Convert.ToString(Session["DEPTNAME"]),sort);
            // For example, with 45 matching rows, start 20 and limit 20, Skip and Take return rows
            // 21 to 40. Total still reports 45 so the client pager can count pages.
            var sublist = list.Skip(start).Take(limit);
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", total = list.Count, data = sublist.ToList() });
            return new ContentResult { Content = json };
        }

        public ContentResult GetData(string handle, string condition)
        {
            MsFeeTemplate.FeeTemplate data = null;
           
            #region[edit]
            if (handle == "edit")
            {
                // For any handle other than "edit", data stays null and is replaced below by a
                // blank template.
                data = MsFeeTemplateDAL.GetData(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]), Convert.ToString(Session["DEPTNAME"]));

            }
            #endregion

            if (data == null)
            {
                data = new MsFeeTemplate.FeeTemplate();
            }
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", data = data });
            return new ContentResult { Content = json };

        }


        public ContentResult GetDetailDataList(string TemplateID)
        {
            // A null TemplateID becomes an empty string, and quotes are doubled so the value stays
            // inside the quoted literal.
            List<MsFeeTemplate.FeeTemplateDetail> list = MsFeeTemplateDAL.GetDetailDataList(" TemplateID='" + (TemplateID ?? "").Replace("'", "''") + "'");
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", total = list.Count, data = list.ToList() });
            return new ContentResult { Content = json };
        }

        #endregion

        public ContentResult UpdateTemplate(string templateid)
        {
            // templateid is passed to the DAL unchanged. Only the success flag and message are
            // returned.
            DBResult res = MsFeeTemplateDAL.UpdateTemplate(templateid);
            JsonResponse jr = new JsonResponse() { Success = res.Success, Message = res.Message };
            return new ContentResult { Content = JsonConvert.Serialize(jr) };
        }
       
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult Delete(string data)
        {
            MsFeeTemplate.FeeTemplate ls_data = JsonConvert.Deserialize<MsFeeTemplate.FeeTemplate>(data);
            ModelObjectDB roDB = new ModelObjectDB();
            // Only the deserialized template header is handed to Delete. Its detail lines are not
            // touched here.
            DBResult res = roDB.Delete(ls_data);
            JsonResponse jr = new JsonResponse() { Success = res.Success, Message = res.Message };
            return new ContentResult { Content = JsonConvert.Serialize(jr) };
        }

    }
}
