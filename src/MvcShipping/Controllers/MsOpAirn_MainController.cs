/*
 * Serves the list, edit and fee-edit views with no data of their own; all three actions carry the
 * JsonRequestBehavior attribute from the MvcShipping helper namespace.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.UI;
using CalbeRo.MvcShipping.Helper;

namespace CalbeRo.MvcShipping.Controllers
{
    [CalbeRo.MvcShipping.Helper.JsonRequestBehavior]
    public class MsOpAirn_MainController : Controller
    {
        //
        // GET: /MsOpAirn_Main/

        public ActionResult Index()
        {
            return View();
        }
        public ActionResult Edit()
        {
            return View();
        }

        public ActionResult FeeEdit()
        {
            return View();
        }

    }
}
