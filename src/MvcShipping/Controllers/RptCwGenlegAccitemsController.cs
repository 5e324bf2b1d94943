/*
 * Serves a summary list of account item details with two views and three JSON endpoints, all
 * guarded by the same session check. GetDataList and GetDataListStr send the condition, the
 * accounting date range, the account, currency and strCbJZFS filters, and the session user, name
 * and company to the DAL. GetDataList returns a page of rows, while GetDataListStr returns a
 * single string. GetData returns a DAL string built without any filter or session value. A blank
 * session value yields a timeout response in place of data.
 */
using System.Web.Mvc;

using CalbeRo.MvcShipping.DAL.RptCwGenlegAccitemsDAL;
using CalbeRo.MvcShipping.Models.MsCwGenlegAccitems;
using CalbeRo.MvcShipping.Helper;
using System.Collections.Generic;
using System.Linq;
using System;

namespace CalbeRo.MvcShipping.Controllers
{
    /// <summary>
    /// 科目明细汇总列表
    /// </summary>
    [JsonRequestBehavior]
    public class RptCwGenlegAccitemsController : Controller
    {
        /// <summary>
        /// 默认首页
        /// </summary>
        /// <returns></returns>
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 编辑修改信息
        /// </summary>
        /// <returns></returns>
        public ActionResult Edit()
        {
            return View();
        }


        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="start">起始页</param>
        /// <param name="limit">每页数量</param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition, string ACCDATEbgn, string ACCDATEend, string strCbHSKM, string strCURRENCY, string strCbJZFS)
        {
            // A missing session key becomes an empty string through Convert.ToString, so a
            // missing, empty or whitespace-only value in any of the five keys is treated as a
            // lapsed login.
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" || Convert.ToString(Session["USERID"]).Trim() == "" || Convert.ToString(Session["CODENAME"]).Trim() == "" || Convert.ToString(Session["SHOWNAME"]).Trim() == "" || Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                // Returns Success=false with a re-login message, and the DAL is not called.
                JsonResponse res = new JsonResponse()
                {
                    Success = false,
                    Message = "登录超时，请退出系统重新登录！"
                };
                return new ContentResult { Content = JsonConvert.Serialize(res) };
            }
            // The filters are passed in a fixed positional order (condition, date begin, date end,
            // account, currency, strCbJZFS, then the session values and sort), which must match
            // the DAL signature.
            List<MsCwGenlegAccitems> jsonresult = RptCwGenlegAccitemsDAL.GetDataList(condition, ACCDATEbgn, ACCDATEend, strCbHSKM, strCURRENCY, strCbJZFS, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);       
                  // Rows are paged after loading. For example, 12 rows with start=10 and limit=10
                  // leaves only rows 11 and 12 in Models.
                  var models = jsonresult.Skip(start).Take(limit);
                // Total stays at the unpaged count (12 in the example), so the client pager still
                // knows the full size.
                string strResult = JsonConvert.Serialize(new
                {
                    Success = true,
                    Message = "查询成功",
                    Total = jsonresult.Count,
                    Models = models.ToList()
                });
                return new ContentResult { Content = strResult };
        }

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <returns></returns>
        public ContentResult GetDataListStr(string condition, string ACCDATEbgn, string ACCDATEend, string strCbHSKM, string strCURRENCY, string strCbJZFS)
        {
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" || Convert.ToString(Session["USERID"]).Trim() == "" || Convert.ToString(Session["CODENAME"]).Trim() == "" || Convert.ToString(Session["SHOWNAME"]).Trim() == "" || Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse res = new JsonResponse()
                {
                    Success = false,
                    Message = "登录超时，请退出系统重新登录！"
                };
                return new ContentResult { Content = JsonConvert.Serialize(res) };
            }
            // Uses the same filters and order as GetDataList minus sort. The DAL returns one
            // string, which is passed back unchanged in Data.
            string jsonresult = RptCwGenlegAccitemsDAL.GetDataListStr(condition, ACCDATEbgn, ACCDATEend, strCbHSKM, strCURRENCY, strCbJZFS, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            string strResult = JsonConvert.Serialize(new
            {
                Success = true,
                Message = "查询成功",
                Data = jsonresult
            });
            return new ContentResult { Content = strResult };
        }


        /// <summary>
        /// 获取列表
        /// </summary>
        /// <returns></returns>
        public ContentResult GetData()
        {
            // GetData also requires a valid session even though it passes nothing from it to the
            // DAL.
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" || Convert.ToString(Session["USERID"]).Trim() == "" || Convert.ToString(Session["CODENAME"]).Trim() == "" || Convert.ToString(Session["SHOWNAME"]).Trim() == "" || Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse res = new JsonResponse()
                {
                    Success = false,
                    Message = "登录超时，请退出系统重新登录！"
                };
                return new ContentResult { Content = JsonConvert.Serialize(res) };
            }
            // Takes no arguments, so the result cannot depend on the user, company or any filter.
            string jsonresult = RptCwGenlegAccitemsDAL.GetData();
            string strResult = JsonConvert.Serialize(new
            {
                Success = true,
                Message = "操作成功！",
                Data = jsonresult
            });
            return new ContentResult { Content = strResult };
        }

    }
}
