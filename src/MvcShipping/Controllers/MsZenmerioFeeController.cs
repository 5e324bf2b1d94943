/*
 * Serves the sea-freight pages and their Ajax data. The three page actions only return their
 * views. The Ajax actions query through MsZenmerioFeeDAL, passing the caller's condition along
 * with the session USERID and the user and org codes read from cookies. Each result is wrapped in
 * an anonymous object with success and msg, serialized to text and returned as content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models.MsZenmerioFee;
using CalbeRo.MvcShipping.Comm;
using CalbeRo.MvcShipping.Comm.Cookie;
using CalbeRo.Areas.MvcShipping.DAL;
/// <summary>
/// 海运费
/// </summary>
namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class MsZenmerioFeeController : Controller
    {
        #region 页面部分
        /// <summary>
        /// 海运费编辑
        /// </summary>
        public ActionResult Edit()
        {
            return View();
        }

        /// <summary>
        /// 海运费同票修改
        /// </summary>
        public ActionResult AmendEdit()
        {
            return View();
        }

        /// <summary>
        /// 海运费历史纪录
        /// </summary>
        public ActionResult HistryIndex()
        {
            return View();
        }
        #endregion



        #region Ajax
        /// <summary>
        /// 单票运费一览表
        /// </summary>
        public ContentResult GetBLListData(int start, int limit, string sort, string condition)
        {
            // Fetches every matching row first and pages in memory afterwards, so the full result
            // is loaded on each page request. A missing session USERID reaches the query as an
            // empty string.
            List<MsOpZenmerio> list = MsZenmerioFeeDAL.GetDataList(
                condition
                , Convert.ToString(Session["USERID"])
                , CookieConfig.GetCookie_UserCode(Request)
                , CookieConfig.GetCookie_OrgCode(Request), sort);

            // Example: 45 rows with start 20 and limit 20 give rows 21 to 40, and start 40 gives
            // the last 5. totalCount stays 45 so the client can count pages.
            var jsonData = list.Skip(start).Take(limit);

            var JsonString = JsonConvert.Serialize(new
            {
                success = true,
                msg = "查询成功",
                totalCount = list.Count,
                data = jsonData.ToList(),

            });

            return new ContentResult
            {
                Content = JsonString
            };
        }

        /// <summary>
        /// 得到票费信息
        /// </summary>
        public ContentResult GetBLData(string condition)
        {
            MsOpZenmerio data = null;
            // Passes null as the sort and keeps only the first row, so with several matches the
            // row returned follows the query's own order.
            List<MsOpZenmerio> dataList
                = MsZenmerioFeeDAL.GetDataList(condition
                , Convert.ToString(Session["USERID"])
                , CookieConfig.GetCookie_UserCode(Request)
                , CookieConfig.GetCookie_OrgCode(Request), null);

            // When nothing matches, data stays null while success is still true, so the client
            // must check data rather than success.
            if (dataList.Count > 0)
                data = dataList[0];

            var JsonString = JsonConvert.Serialize(new
            {
                success = true,
                msg = "查询成功",
                data = data,
            });

            return new ContentResult
            {
                Content = JsonString
            };
        }

        /// <summary>
        /// 查找集装箱单位
        /// </summary>
        public ContentResult GetCtnUnitList(string condition)
        {
            MsFeeUnit data = null;
            // Uses the same first-row pattern: only the first unit is returned, or null when the
            // list is empty.
            List<MsFeeUnit> dataList = MsZenmerioFeeDAL.GetCtnUnitList(condition);

            if (dataList.Count > 0)
                data = dataList[0];

            var JsonString = JsonConvert.Serialize(new
            {
                success = true,
                msg = "查询成功",
                data = data,
            });

            return new ContentResult
            {
                Content = JsonString
            };
        }
        #endregion

    }
}
