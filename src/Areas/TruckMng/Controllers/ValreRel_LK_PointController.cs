/*
 * Serves the monitoring-point pages: both actions only render their same-named views, and this
 * controller loads and saves no data itself.
 */
using System.Web.Mvc;

namespace CalbeRo.Areas.TruckMng.Controllers
{
    /// <summary>
    /// 监控点
    /// </summary>
    public class ValreRel_LK_PointController : Controller
    {
        //
        // GET: /TruckMng/ValreRel_LK_Point/
        public ActionResult Index()
        {
            return View();
        }
        //
        // GET: /TruckMng/ValreRel_LK_Point/Edit
        public ActionResult Edit()
        {
            return View();
        }
    }
}
