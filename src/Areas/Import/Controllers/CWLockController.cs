/*
 * Serves only the default Index and Edit views, with no data access or JSON handling of its own.
 */
using CalbeRo.TruckMng.Helper;
using System;
using System.Web;
using System.Web.Mvc;


namespace CalbeRo.Areas.Import.Controllers
{
    [JsonRequestBehavior]
    public class CWLockController : Controller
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
