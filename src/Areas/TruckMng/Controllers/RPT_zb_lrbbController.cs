/*
 * Serves a report screen and the JSON endpoints behind it: a paged report list, one record for a
 * form, record deletion and a department list. Every JSON action builds an anonymous object or
 * JsonResponse, serializes it with JsonConvert, and returns it as a ContentResult so the client
 * receives the raw JSON text. Filtering is done by RPT_zb_lrbbDAL from the condition string, while
 * paging is done here in memory.
 */
using System;
using System.Linq;
using CalbeRo.TruckMng.Helper;
using CalbeRo.Areas.TruckMng.DAL;
using CalbeRo.Areas.TruckMng.Models;
using System.CodeDom.Compiler;

using System.Web.Mvc;
using CalbeRo.Areas.TruckMng.DAL.RPT_zb_lrbb;
using CalbeRo.Areas.TruckMng.Models.RPT_zb_lrbb;
namespace CalbeRo.Areas.TruckMng.Controllers
{
    [JsonRequestBehavior]
    public class RPT_zb_lrbbController : Controller
    {
        //GET: /TruckMng/RPT_zb_lrbb/
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 列表
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {

            // The DAL returns every row matching the condition; paging is applied afterwards, so
            // the whole filtered set is loaded on each call.
            var data = RPT_zb_lrbbDAL.GetDataList(condition);
            // Example: start=20, limit=10 yields rows 21 to 30; a start past the end yields an
            // empty page rather than an error.
            var pagedata = data.Skip(start).Take(limit);

            // totalCount is taken from the full filtered list, not the page, so a paging grid can
            // work out the number of pages.
            var jsonString = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = data.Count(), data = pagedata.ToList() });
            return new ContentResult { Content = jsonString };
        }

        /// <summary>
        /// 单挑数据
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetData(string handle, string condition)
        {
            RPT_zb_lrbbmb data = null;
            // Only handle "edit" queries the database; any other value, including null, falls
            // through to a blank model.
            if (handle == "edit")
            {
                var list = RPT_zb_lrbbDAL.GetDataList(condition);
                // When the condition matches several rows, only the first is used.
                if (list.Count > 0) data = list[0];
            }
            if (data == null)
            {

                // A blank model is returned instead of null, so the client always receives a data
                // object.
                data = new RPT_zb_lrbbmb();
            }
            var jsonString = JsonConvert.Serialize(new { success = true, message = "查询成功", data = data });
            return new ContentResult { Content = jsonString };
        }
        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult Delete(string data)
        {

            var d = JsonConvert.Deserialize<RPT_zb_lrbbmb>(data);
            var db = new HcUtility.Core.ModelObjectDB();
            // ModelObjectDB deletes the deserialized record, and its Success and Message are
            // passed back unchanged.
            var dbResult = db.Delete(d);
            var re = new JsonResponse() { Success = dbResult.Success, Message = dbResult.Message };
            return new ContentResult { Content = JsonConvert.Serialize(re) };
        }
        /// <summary>
        /// 获取部门
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDept(string condition)
        {
            // The departments are chosen by the organization code read from the request cookie,
            // not by the condition argument.
            var list = RPT_zb_lrbbDAL.GetDeptName(CalbeRo.TruckMng.Comm.Cookie.CookieConfig.GetCookie_OrgCode(Request));

            var jsonString = JsonConvert.Serialize(new { success = true, message = "查询成功", root = list.ToList() });
            return new ContentResult { Content = jsonString };
        }



    }
}
