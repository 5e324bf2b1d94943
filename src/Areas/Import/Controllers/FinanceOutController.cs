/*
 * Serves the Import area's Index and Edit pages; each action returns the view named after it, with
 * no model.
 */
using System;

using System.Web;
using System.Web.Mvc;
namespace CalbeRo.Areas.Import.Controllers
{
    [CalbeRo.TruckMng.Helper.JsonRequestBehavior]
    public class FinanceOutController : Controller
    {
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
