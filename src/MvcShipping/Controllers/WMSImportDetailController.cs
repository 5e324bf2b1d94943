/*
 * Returns WMSDAL's import-detail list as paged JSON; Index only renders its view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.TruckMng.Helper;
using CalbeRo.MvcShipping.Models.WMS;
using CalbeRo.MvcShipping.DAL.WMS;
namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class WMSImportDetailController : Controller
    {        
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// The whole filtered list is loaded and paged in memory, so total is the full count: with
        /// 30 rows, start=10 and limit=10 return rows 11 to 20.
        /// </summary>
        public ContentResult GetDataList_Import(int start, int limit, string sort, string condition)
        {
            List<WMSImportDetailmb> list = WMSDAL.GetDetailList_Import(condition, sort);
            var entities = list.Skip(start).Take(limit);
            string result = JsonConvert.Serialize(new { success = true, message = "查询成功", total = list.Count, data = entities.ToList() });
            return new ContentResult { Content = result };
        }      
    }
}
