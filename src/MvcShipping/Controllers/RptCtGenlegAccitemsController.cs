/*
 * Serves the general ledger account-item report. Each query passes the voucher date, account and
 * currency filters to RptCtGenlegAccitemsDAL, along with the session user id, display name and
 * company id, so results depend on who is signed in. GetDataList pages its rows in memory, while
 * GetDataListStr and GetData each return a single string under data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using CalbeRo.MvcShipping.Models.RptCtGenlegAccitems;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.DAL.RptCtGenlegAccitemsDAL;
using HcUtility.Comm;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class RptCtGenlegAccitemsController : Controller
    {
        public ActionResult Index()
        {
            
            return View();
        }

        /// <summary>
        /// 修改视图
        /// </summary>
        /// <returns></returns>
        public ActionResult Edit()
        {
            return View();
        }
        public ContentResult GetDataList(int start, int limit, string sort, string sVOUDATE, string sACCID, string sCURRENCY)
        {
            // The whole report is built and sorted before paging. With 25 rows, start 20 and limit
            // 10 give the last 5, and totalCount stays 25.
            List<RptCtGenlegAccitems> list = RptCtGenlegAccitemsDAL.GetDataList(sVOUDATE, sACCID,sCURRENCY,Convert.ToString(Session["USERID"]),Convert.ToString(Session["SHOWNAME"]),Convert.ToString(Session["COMPANYID"]),sort);

            var sublist = list.Skip(start).Take(limit);//分页

            string res = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, rows = sublist.ToList() });
            return new ContentResult { Content = res };
        }
        public ContentResult GetDataListStr(string sVOUDATE, string sACCID, string sCURRENCY,string sTYPE)
        {
            // sTYPE is passed only here, and the string result is sent back as is, not parsed.
            string list = RptCtGenlegAccitemsDAL.GetDataListStr(sVOUDATE, sACCID, sCURRENCY,sTYPE, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            string respose = JsonConvert.Serialize(new { success = true, message = "查询成功", data = list });
            return new ContentResult { Content = respose };
        }
        public ContentResult GetData()
        {

            // This call takes no filters or session values.
            string data = RptCtGenlegAccitemsDAL.GetData();
            string respose = JsonConvert.Serialize(new { success = true, message = "操作成功！", data = data });
            return new ContentResult { Content = respose };
        }
        
    }
}
