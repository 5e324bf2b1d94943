/*
 * Serves four pages: location index and edit, and tyre index and edit. Each action returns the
 * view named after it with no model and does no data work of its own.
 */
using CalbeRo.Areas.TruckMng.DAL;
using CalbeRo.TruckMng.Helper;
using HcUtility.Comm;
using System;
using System.Web;
using System.Web.Mvc;

namespace CalbeRo.Areas.TruckMng.Controllers
{
    [JsonRequestBehavior]
    public class GPSLocationController : Controller
    {
        //
        // GET: /TruckMng/GPSLocation/
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }

        public ActionResult IndexTyre()
        {
            return View();
        }

        public ActionResult EditTyre()
        {
            return View();
        }
    }
}
