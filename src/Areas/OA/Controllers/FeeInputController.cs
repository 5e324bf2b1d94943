/*
 * Serves the fee input pages and a JSON grid endpoint. FeeInputDAL returns every settlement row
 * matching the client's condition and sort, and this controller pages that list in memory before
 * serializing it.
 */
using CalbeRo.Areas.OA.DAL.FeeInput;
using CalbeRo.TruckMng.Helper;
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace CalbeRo.Areas.OA.Controllers
{
    [JsonRequestBehavior]
    public class FeeInputController : Controller
    {
        //
        // GET: /OA/FeeInput/

        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }

        public ContentResult GetVWSettlement(int start, int limit, string sort, string condition)
        {
            var res = FeeInputDAL.GetVWSettlement(condition, sort);

            // total is the count before paging, so the grid can draw its pager. With 45 matches,
            // start=20 and limit=10 return rows 21 to 30 and total=45.
            var ResList = res.Skip(start).Take(limit);//分页
            var json = JsonConvert.Serialize(new
            {
                success = true,
                msg = "查询成功",
                total = res.Count,
                rows = ResList.ToList()
            });
            return new ContentResult() { Content = json };
        }
    }
}
