/*
 * Serves the main-form module settings, covering both the company-level module list and each
 * user's own module layout. Queries pass the condition and sort straight to MsMainFormDAL along
 * with the company or user id from session, then wrap the rows with their count. Saving a user's
 * layout sends the whole posted list to the DAL under the session user. Deleting removes one
 * module by its GID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using CalbeRo.MvcShipping.Models.MsMainForm;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.DAL.MsMainForm;
using HcUtility.Comm;

namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    // 系统界面主界面设置
    public class MsMainFormController : Controller
    {
        //
        // GET: /MsMainForm/
        public ActionResult Index()
        {
           
            return View();
        }

        /// <summary>
        /// 修改视图
        /// </summary>
        /// <returns></returns>
        public ActionResult Edit()
        {
            return View();
        }

        public ContentResult GetDataList(string condition ,string sort)
        {
          
          // Company modules are filtered by COMPANYID. A missing session key becomes an empty
          // string through Convert.ToString.
          List<Mainmodule> list = MsMainFormDAL.GetDataList(condition, Convert.ToString(Session["COMPANYID"]),sort);
          string respose = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, rows = list.ToList() });
          return new ContentResult { Content = respose };
        }
        public ContentResult GetUserDataList(string condition,string sort)
        {

            // User lists are scoped by USERID, not by company. GetUserMainList below takes the
            // same inputs but calls a different DAL query.
            List<UserMainmoduleSet> list = MsMainFormDAL.GetUserDataList(condition, Convert.ToString(Session["USERID"]),sort);
            string respose = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, rows = list.ToList() });
            return new ContentResult { Content = respose };
        }
        public ContentResult GetUserMainList(string condition, string sort)
        {

            List<UserMainmoduleSet> list = MsMainFormDAL.GetUserMainList(condition, Convert.ToString(Session["USERID"]), sort);
            string respose = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, rows = list.ToList() });
            return new ContentResult { Content = respose };
        }

        public ContentResult SaveUserSetDetail(string body)
        {
            // body must be a JSON array. All rows go to the DAL in one call, tagged with the
            // session user.
            List<UserMainmoduleSet> data = JsonConvert.Deserialize<List<UserMainmoduleSet>>(body);

            DBResult result = MsMainFormDAL.SaveUserSetDetail(data, Convert.ToString(Session["USERID"]));

            // Unlike the other writes in this controller, result.Data is passed back to the client
            // as well.
            JsonResponse response = new JsonResponse { Success = result.Success, Message = result.Message, Data = result.Data };
            return new ContentResult { Content = JsonConvert.Serialize(response) };


        }
        
        public ContentResult DeleteUserModule(string data)
        {
            UserMainmoduleSet module = JsonConvert.Deserialize<UserMainmoduleSet>(data);

            HcUtility.Core.ModelObjectDB dbContext = new HcUtility.Core.ModelObjectDB();

            // Only the GID of the posted module is used, so its other deserialized fields have no
            // effect on the delete.
            DBResult result = MsMainFormDAL.DeleteDetail(module.GID);

            JsonResponse response = new JsonResponse { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(response) };

        }
    }

}
