/*
 * Renders the WMS main pages: Index and Edit each return their default view with no model, under
 * the JsonRequestBehavior attribute from the TruckMng helper namespace.
 */
using CalbeRo.MvcShipping.Helper;
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Mvc;
using HcUtility.Core;
using CalbeRo.MvcShipping.Models;
using HcUtility.Comm;
using CalbeRo.MvcShipping.DAL;
using CalbeRo.TruckMng.Helper;

namespace CalbeRo.MvcShipping.Controllers
{
    [CalbeRo.TruckMng.Helper.JsonRequestBehavior]
    public class WMSMainController : Controller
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
