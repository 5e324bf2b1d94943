/*
 * Serves the report-usage pages and two JSON endpoints. One reads the report list for a user,
 * filtered by condition and the session's company. The other takes a JSON array of reports and
 * passes it, with a type and user, to the data layer. Both endpoints write their JSON as raw
 * content.
 */
using CalbeRo.MvcShipping.DAL.MsReportRangeSet;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models.MsReportRangeSet;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Script.Serialization;

namespace CalbeRo.MvcShipping.Controllers
{

    [JsonRequestBehavior]
    public class MsSysReportRangeSetController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }


        public ActionResult Edit()
        {
            return View();
        }

        public ContentResult GetUseReportList(int start, int limit, string sort, string condition, string userid)
        {
          

            // The company id is read from the session, so the caller cannot choose it, and a
            // missing session entry does not throw here.
            List<SysReport> result = MsSysReportRangeDAL.GetUseReportList(condition, userid, Convert.ToString(Session["COMPANYID"]),sort);

            // totalCount is the size of the list returned by this call.
            var strResult = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = result.Count(), records = result.ToList() });

            return new ContentResult { Content = strResult };

        }


        public ContentResult SetRptUseClick(string body, string type, string userid)
        {
            // The body must be a JSON array of SysReport objects.
            List<SysReport> list = JsonConvert.Deserialize<List<SysReport>>(body);
         
           HcUtility.Core.ModelObjectDB db = new HcUtility.Core.ModelObjectDB();
     

             HcUtility.Comm.DBResult result = MsSysReportRangeDAL.SetRptUseClick(list, type, userid);



            // Only the data layer's success flag and message reach the client.
            JsonResponse json = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message

            };
            return new ContentResult { Content = JsonConvert.Serialize(json) };

        }


      
    }
}
