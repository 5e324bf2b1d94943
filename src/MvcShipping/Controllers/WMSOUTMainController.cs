/*
 * Returns the list and edit views only; unlike the other controllers, it takes its
 * JsonRequestBehavior attribute from the TruckMng helper namespace.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.UI;
using CalbeRo.TruckMng.Helper;

namespace CalbeRo.MvcShipping.Controllers
{
    [CalbeRo.TruckMng.Helper.JsonRequestBehavior]
    public class WMSOUTMainController : Controller
    {
        //
        // GET: /WMSOUTMain/

        public ActionResult Index()
        {
            return View();
        }
        public ActionResult Edit()
        {
            return View();
        }
	}
}
