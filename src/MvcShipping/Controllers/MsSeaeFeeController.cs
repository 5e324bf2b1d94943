/*
 * Serves the sea-freight fee pages: three actions only return their views, and three return JSON
 * text built from MsSeaeFeeDAL queries. The list and single-record queries pass the session USERID
 * and the user and organization codes read from cookies, so their results depend on the caller's
 * login state. GetCtnUnitList passes only the condition. Every JSON reply sets success to true
 * with a fixed message, and a query that finds nothing gives null data, not an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.MvcShipping.Models.MsSeaeFee;
using CalbeRo.Areas.MvcShipping.DAL;
using CalbeRo.MvcShipping.Comm.Cookie;
using CalbeRo.MvcShipping.Helper;

namespace CalbeRo.MvcShipping.Controllers
{
    /// <summary>
    /// 海运费项
    /// </summary>
    [JsonRequestBehavior]
    public class MsSeaeFeeController : Controller
    {
        /// <summary>
        /// 查看
        /// </summary>
        public ActionResult Edit()
        {
            return View();
        }


        /// <summary>
        /// 财务调整（CCF）
        /// </summary>
        public ActionResult AmendEdit()
        {
            return View();
        }


        public ActionResult HistryIndex()
        {
            return View();
        }


        /// <summary>
        /// 分页查询列表
        /// </summary>
        public ContentResult GetBLListData(int start, int limit, string sort, string condition)
        {
            // The DAL returns every matching row, and paging happens afterwards in memory.
            List<MsOpSeae> lstInfo = MsSeaeFeeDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request), sort);

            // Example: start=20, limit=10 over 35 rows sends rows 21 to 30, while totalCount stays
            // 35 so the grid can still count pages.
            IEnumerable<MsOpSeae> lstData = lstInfo.Skip(start).Take(limit);
            var result = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalCount = lstInfo.Count,
                data = lstData.ToList()
            });

            //返回字符结果。
            return new ContentResult { Content = result };

        }


        /// <summary>
        /// 查看
        /// </summary>
        public ContentResult GetBLData(string condition)
        {
            MsOpSeae info = null;//定义变量

            // Sort is passed as null here, so the DAL's default ordering decides which row comes
            // first.
            List<MsOpSeae> lstInfo = MsSeaeFeeDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request), null);
            // Only the first match is sent back; any further matches are dropped.
            if (lstInfo.Count > 0) info = lstInfo[0];
            var result = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                data = info
            });
            return new ContentResult { Content = result };

        }


        /// <summary>
        /// 柜型尺寸：得到这个提单的集装箱型及尺寸标准
        /// </summary>
        public ContentResult GetCtnUnitList(string condition)
        {
            MsFeeUnit info = null;//定义变量
            List<MsFeeUnit> lstInfo = MsSeaeFeeDAL.GetCtnUnitList(condition);
            // As in GetBLData, only the first unit record is returned, or null when the list is
            // empty.
            if (lstInfo.Count > 0) info = lstInfo[0];
            var result = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                data = info
            });
            return new ContentResult { Content = result };
        }



    }
}
