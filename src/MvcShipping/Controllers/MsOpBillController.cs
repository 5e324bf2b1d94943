/*
 * Serves the booking and fee screens. The view actions return their views. The data actions call
 * MsOpBillDAL and wrap the result in an object with success, msg, usually num, and data,
 * serialized by JsonConvert.Serialize into a ContentResult. Only GetBLListData pages its rows and
 * scopes the query to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.Security;
using Newtonsoft.Json.Converters;
using System.Data;
using CalbeRo.Areas.Account.Models;
using CalbeRo.Areas.MvcShipping.DAL;
using CalbeRo.MvcShipping.Comm.Cookie;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models;
using CalbeRo.MvcShipping.Models.RptOpReceiptEntity;
using CalbeRo.Areas.Account.Models.Chfee_do;
using CalbeRo.MvcShipping.Models.MsOpBill;

namespace CalbeRo.MvcShipping.Controllers
{
    /// <summary>
    /// 订舱业务单管理的ajax控制器类
    /// </summary>
    [JsonRequestBehavior]
    public class MsOpBillController : Controller
    {
        #region 订舱单
        public ActionResult Edit()
        {
            return View();
        }
        #endregion

        #region  费用处理

        public ActionResult MsFeeHistoryView()
        {
            return View();
        }

        public ActionResult MsOpFeeView()
        {
            return View();
        }

        /// <summary>
        /// 获取订舱单列表
        /// </summary>
        public ContentResult GetBLListData(int start, int limit, string sort, string condition)
        {
            // The DAL receives the condition plus the session USERID and the user and org codes
            // from cookies, and it returns every matching row. A missing cookie reaches it as an
            // empty string.
            List<MsOpBill> data = MsOpBillDAL.GetDataList(condition, Convert.ToString(System.Web.HttpContext.Current.Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));
            // Paging happens in memory after the full fetch: start=20, limit=10 returns rows 21 to
            // 30, while num still reports the unpaged total so the grid can count pages.
            var mydata = data.Skip(start).Take(limit);
            string json = JsonConvert.Serialize(new { success = true, msg = "查询成功", num = data.Count, data = mydata.ToList() });
            return new ContentResult { Content = json };
        }

        /// <summary>
        /// 获取订舱单数据
        /// </summary>
        public ContentResult GetBLData(string condition)
        {
            MsOpBill data = MsOpBillDAL.GetData(condition);
            // success is always true here; the response carries whatever GetData returned for the
            // condition.
            string json = JsonConvert.Serialize(new { success = true, msg = "查询成功", data = data });
            return new ContentResult { Content = json };
        }

        /// <summary>
        /// 获取费用确认列表
        /// </summary>
        public ContentResult GetFeeDoList(string condition, string dotype)
        {
            // dotype is passed to the DAL unchanged; this list is not paged, so num equals the
            // length of data.
            List<Chfee_do> data = MsOpBillDAL.GetFeeDoList(condition, dotype);
            string json = JsonConvert.Serialize(new { success = true, msg = "查询成功", num = data.Count, data = data.ToList() });
            return new ContentResult { Content = json };
        }

        /// <summary>
        /// 获取应收费用 已经核销的调帐单列表
        /// </summary>
        public ContentResult GetInvHXFeeDoList(string condition)
        {
            List<Chfee_do> data = MsOpBillDAL.GetInvHXFeeDoList(condition);
            string json = JsonConvert.Serialize(new { success = true, msg = "查询成功", num = data.Count, data = data.ToList() });
            return new ContentResult { Content = json };
        }

        #endregion
    }
}
