/*
 * Serves the ValreRelCheckAcc pages and their JSON endpoints. The list actions load every matching
 * row through ValreRelCheckAccDAL and then page the result in memory, so the client gets one page
 * plus the full match count. GetData fills an edit form, and Delete removes one record posted as
 * JSON. Every response is a serialized object whose success and message fields the client reads.
 */
using CalbeRo.Areas.TruckMng.DAL.ValreRelCheckAcc;
using CalbeRo.Areas.TruckMng.Models.ValreRelCheckAcc;
using CalbeRo.TruckMng.Helper;
using HcUtility.Comm;
using HcUtility.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.TruckMng.Comm.Cookie;


namespace CalbeRo.Areas.TruckMng.Controllers
{
    [JsonRequestBehavior]
    public class ValreRelCheckAccController : Controller
    {
        //
        // GET: /TruckMng/ValreRelCheckAcc/

        public ActionResult Index()
        {
            return View();
        }

        public ActionResult PcIndex()
        {
            return View();
        }

        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            string userId = CookieConfig.GetCookie_UserId(Request);
            string orgCode = CookieConfig.GetCookie_OrgCode(Request);

            // Only this list is filtered by the caller's user id and organization code, both read
            // from cookies; the sort argument is accepted but never used.
            List<ValreRelCheckAcc> List = ValreRelCheckAccDAL.GetDataList(condition, userId, orgCode);

            // Paging happens after the full load. With 45 matches, start 20 and limit 10 return
            // items 21 to 30, while totalCount stays 45.
            IEnumerable<ValreRelCheckAcc> d = List.Skip(start).Take(limit);

            string r = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = List.Count, data = d.ToList() });
            return new ContentResult() { Content = r };
        }

        public ContentResult GetDataPcList(int start, int limit, string sort, string condition)
        {
            List<ValreRelCheckAcc> List = ValreRelCheckAccDAL.GetDataPcList(condition);

            IEnumerable<ValreRelCheckAcc> d = List.Skip(start).Take(limit);

            string r = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = List.Count, data = d.ToList() });
            return new ContentResult() { Content = r };
        }

        public ContentResult GetData(string handle, string condition)
        {
            ValreRelCheckAcc model = null;

            if (handle == "edit")
            {
                // Here the DAL is called with the condition alone, without the cookie values.
                List<ValreRelCheckAcc> List = ValreRelCheckAccDAL.GetDataList(condition);
                if (List.Count > 0)
                    model = List[0];
            }
            // When handle is not "edit" or no row matches, a new empty model is sent, so the form
            // always receives an object.
            if (model == null)
            {
                model = new ValreRelCheckAcc();
            }

            string r = JsonConvert.Serialize(new { success = true, message = "查询成功", data = model });
            return new ContentResult() { Content = r };
        }


        public ContentResult Delete(string data)
        {
            ValreRelCheckAcc model = JsonConvert.Deserialize<ValreRelCheckAcc>(data);
            ModelObjectDB Dao = new ModelObjectDB();
            DBResult dbResult = Dao.Delete(model);

            JsonResponse json = new JsonResponse() { Success = dbResult.Success, Message = dbResult.Message };

            return new ContentResult() { Content = JsonConvert.Serialize(json) };
        }
    }
}
