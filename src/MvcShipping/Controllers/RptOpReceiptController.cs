/*
 * Serves a report of receivables and actual receipts, returning rows as JSON for a paged grid and
 * deleting selected records. Both data actions take user and company from session, the list also
 * takes user and org codes from cookies, and the DAL does the querying and deletion.
 */
using CalbeRo.MvcShipping.DAL.RptOpReceiptDAL;
using CalbeRo.MvcShipping.Helper;
using HcUtility.Comm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.MvcShipping.Models.RptOpReceiptEntity;
using CalbeRo.MvcShipping.Comm.Cookie;
namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class RptOpReceiptController : Controller
    {

        /// <summary>
        /// 应收和实收报表查询
        /// </summary>
        /// <returns></returns>
        public ActionResult RptOpReceiptIndex()
        {
            return View();
        }

        /// <summary>
        /// 获取应收和实收数据
        /// </summary>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // The DAL returns every matching row; a missing session value reaches it as an empty
            // string through Convert.ToString.
            List<RptOpReceiptEntity> list = RptOpReceiptDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request), sort);
            // Paging happens in memory: start 20 and limit 10 return rows 20–29, while totalCount
            // still reports the full list size; a start past the end yields an empty page.
            IEnumerable<RptOpReceiptEntity> DataList = list.Skip(start).Take(limit);
            return new ContentResult
            {
                Content = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, records = DataList.ToList() })
            };
        }

        /// <summary>
        /// 应收和实收数据删除
        /// </summary>
        /// <param name="gids"></param>
        /// <returns></returns>
        public ContentResult Delete_Main(string gids)
        {
            // The gids string passes through unchanged, and the DAL result's success flag and
            // message are copied into the response.
            DBResult dBResult = RptOpReceiptDAL.Delete_Main(gids, Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]));
            JsonResponse jsonInfo = new JsonResponse()
            {
                Success = dBResult.Success,
                Message = dBResult.Message
            };
            return new ContentResult()
            {
                Content = JsonConvert.Serialize(jsonInfo)
            };
        }
    }
}
