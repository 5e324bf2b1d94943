/*
 * Backs a report of charge invoices with two views and three JSON endpoints. Each endpoint first
 * confirms the login session. It then calls the report DAL with the session user id, display name
 * and company id. GetDataList returns one page of report rows with the full count. GetDataListStr
 * and GetDataListSQL each return a single DAL-built string in the Data field. When any of five
 * session values is blank, every endpoint returns a Success=false timeout message and never
 * reaches the DAL.
 */
using System.Web.Mvc;

using CalbeRo.MvcShipping.DAL.RptChFeeInvoiceDutyFreeDAL;
using CalbeRo.MvcShipping.Models.RptChFeeInvoiceDutyFree;
using CalbeRo.MvcShipping.Helper;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Resources;

namespace CalbeRo.MvcShipping.Controllers
{
    /// <summary>
    /// 收费单（承运人-付汇）
    /// </summary>
    [JsonRequestBehavior]
    public class RptChFeeInvoiceDutyFreeController : Controller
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
        public ContentResult GetDataList(int start, int limit, string sort, string condition, string ACCDATEbgn, string ACCDATEend, string strCbHSKM, string strCURRENCY)
        {
            // Convert.ToString turns a missing session entry into an empty string, and Trim makes
            // whitespace-only values empty too. So a missing or blank COMPANYID, USERID, CODENAME,
            // SHOWNAME or DEPTNAME counts as an expired login. CODENAME and DEPTNAME are required
            // here even though only the other three are passed on.
            if (Convert.ToString(Session["COMPANYID"]).ToString().Trim() == "" || Convert.ToString(Session["USERID"]).ToString().Trim() == "" || Convert.ToString(Session["CODENAME"]).ToString().Trim() == "" || Convert.ToString(Session["SHOWNAME"]).ToString().Trim() == "" || Convert.ToString(Session["DEPTNAME"]).ToString().Trim() == "")
            {
                // The client gets Success=false with a message asking the user to log out and sign
                // in again, so its grid shows no rows.
                JsonResponse res = new JsonResponse()
                {
                    Success = false,
                    Message = "登录超时，请退出系统重新登录！"
                };
                return new ContentResult { Content = JsonConvert.Serialize(res) };
            }
            // condition and sort go to the DAL as received, along with the user id, display name
            // and company id from session. All matching rows come back at once.
            List<RptChFeeInvoiceDutyFree> jsonresult = RptChFeeInvoiceDutyFreeDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);       
                  // Paging is done in memory with a row offset. For example, 50 rows with start=0
                  // and limit=25 yields the first 25 rows.
                  var models = jsonresult.Skip(start).Take(limit);
                // Total counts all rows the DAL returned (50 in the example), not just this page.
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
        /// 获取print的sql字符串
        /// </summary>
        /// <returns></returns>
        public ContentResult GetDataListStr(string condition, string printstr)
        {
            if (Convert.ToString(Session["COMPANYID"]).ToString().Trim() == "" || Convert.ToString(Session["USERID"]).ToString().Trim() == "" || Convert.ToString(Session["CODENAME"]).ToString().Trim() == "" || Convert.ToString(Session["SHOWNAME"]).ToString().Trim() == "" || Convert.ToString(Session["DEPTNAME"]).ToString().Trim() == "")
            {
                JsonResponse res = new JsonResponse()
                {
                    Success = false,
                    Message = "登录超时，请退出系统重新登录！"
                };
                return new ContentResult { Content = JsonConvert.Serialize(res) };
            }
            // The DAL's string is returned as-is in Data rather than being parsed. Per the
            // summary, it is the SQL text used by the print feature.
            string jsonresult = RptChFeeInvoiceDutyFreeDAL.GetDataListStr(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            string strResult = JsonConvert.Serialize(new
            {
                Success = true,
                Message = "查询成功",
                Data=jsonresult
            });
            return new ContentResult { Content = strResult };
        }

        /// <summary>
        /// 获取print的sql字符串
        /// </summary>
        /// <returns></returns>
        public ContentResult GetDataListSQL(string condition, string printstr)
        {
            if (Convert.ToString(Session["COMPANYID"]).ToString().Trim() == "" || Convert.ToString(Session["USERID"]).ToString().Trim() == "" || Convert.ToString(Session["CODENAME"]).ToString().Trim() == "" || Convert.ToString(Session["SHOWNAME"]).ToString().Trim() == "" || Convert.ToString(Session["DEPTNAME"]).ToString().Trim() == "")
            {
                JsonResponse res = new JsonResponse()
                {
                    Success = false,
                    Message = "登录超时，请退出系统重新登录！"
                };
                return new ContentResult { Content = JsonConvert.Serialize(res) };
            }
            // Same guard and the same session values as GetDataListStr. The two endpoints differ
            // only in which DAL method builds the returned string.
            string jsonresult = RptChFeeInvoiceDutyFreeDAL.GetDataListSQL(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            string strResult = JsonConvert.Serialize(new
            {
                Success = true,
                Message = "查询成功",
                Data = jsonresult
            });
            return new ContentResult { Content = strResult };
        }
    }
}
