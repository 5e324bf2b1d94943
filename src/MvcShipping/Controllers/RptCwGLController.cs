/*
 * Serves the general ledger report screens. Each data action first checks that five session keys
 * hold non-blank values. It then passes the filter condition, date range, subject and currency,
 * together with the session user, display name and company, to RptCwGLDAL. GetDataList pages the
 * returned rows in memory, while GetDataListStr and GetDataListSQL send the DAL result whole as
 * Data. GetCodeCurrencyList feeds the currency filter and skips the login check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models.MsCwGenlegAccitems;
using CalbeRo.Areas.Account.Models;
using CalbeRo.Areas.CommMng.Models;
using System.Security.Cryptography;
using HcUtility.Comm;
using CalbeRo.MvcShipping.DAL.RptCwGLDAL;
namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class RptCwGLController : Controller
    {
        #region 视图
        /// <summary>
        /// 总账界面
        /// </summary>
        /// <returns></returns>
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 编辑界面
        /// </summary>
        /// <returns></returns>
        public ActionResult Edit()
        {
            return View();
        }

        #endregion

        #region 方法

        /// <summary>
        /// 总账列表
        /// </summary>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition, string ACCDATEbgn,string ACCDATEend,
                                        string strCbHSKM,
                                        string strCURRENCY)
        {
            // Convert.ToString turns missing session keys into empty strings, so any absent or
            // blank key returns the timeout message with Success false and no query runs.
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" ||
                Convert.ToString(Session["USERID"]).Trim() == "" ||
                Convert.ToString(Session["CODENAME"]).Trim() == "" ||
                Convert.ToString(Session["SHOWNAME"]).Trim() == "" ||
                Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                var jsonR = new JsonResponse
                {
                    Success = false,
                    Message = "登录超时，请退出系统重新登录！"
                };
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(jsonR)
                };
            }

            // ACCDATEbgn and ACCDATEend arrive as strings and are passed on unparsed. The DAL gets
            // the sort but not start or limit, so it returns the full result and paging follows
            // below.
            var datas = RptCwGLDAL.GetDataList(condition, ACCDATEbgn,ACCDATEend, strCbHSKM, strCURRENCY,
                                                                        Convert.ToString(Session["USERID"]),
                                                                        Convert.ToString(Session["SHOWNAME"]),
                                                                        Convert.ToString(Session["COMPANYID"]),
                                                                       sort);

            // Example: start 0 and limit 50 return the first 50 rows. totalCount counts the whole
            // result, so with 120 rows the client can show three pages.
            var dataList = datas.Skip(start).Take(limit);
            string s = JsonConvert.Serialize(new
            {
                success = true,
                Message = "查询成功",
                totalCount = datas.Count(),
                Data = dataList.ToList()
            });
            return new ContentResult
            {
                Content = s
            };

        }

        /// <summary>
        /// 总账信息
        /// </summary>
        /// <returns></returns>
        public ContentResult GetDataListStr(string condition, string ACCDATEbgn,
                                        string ACCDATEend,
                                        string strCbHSKM,
                                        string strCURRENCY)
        {
            // This is the same session guard as GetDataList; an expired login gets the same
            // timeout envelope.
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" ||
                Convert.ToString(Session["USERID"]).Trim() == "" ||
                Convert.ToString(Session["CODENAME"]).Trim() == "" ||
                Convert.ToString(Session["SHOWNAME"]).Trim() == "" ||
                Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                var jsonR = new JsonResponse
                {
                    Success = false,
                    Message = "登录超时，请退出系统重新登录！"
                };
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(jsonR)
                };
            }

            // Takes the same filters as GetDataList but no sort or paging, and serializes whatever
            // the DAL returns as Data unchanged.
            var datas = RptCwGLDAL.GetDataListStr(condition, ACCDATEbgn, ACCDATEend, strCbHSKM, strCURRENCY,
                                        Convert.ToString(Session["USERID"]),
                                        Convert.ToString(Session["SHOWNAME"]),
                                        Convert.ToString(Session["COMPANYID"])
                                       );

            string s = JsonConvert.Serialize(new
            {
                success = true,
                Message = "查询成功",
                Data = datas
            });
            return new ContentResult
            {
                Content = s
            };
        }

        /// <summary>
        /// Takes the same filters and session check as GetDataListStr and differs only in the DAL
        /// method it calls. Its result is also sent unpaged as Data, with no totalCount.
        /// </summary>
        public ContentResult GetDataListSQL(string condition, string ACCDATEbgn, string ACCDATEend, string strCbHSKM, string strCURRENCY)
        {
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" ||
                Convert.ToString(Session["USERID"]).Trim() == "" ||
                Convert.ToString(Session["CODENAME"]).Trim() == "" ||
                Convert.ToString(Session["SHOWNAME"]).Trim() == "" ||
                Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                var jsonR = new JsonResponse
                {
                    Success = false,
                    Message = "登录超时，请退出系统重新登录！"
                };
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(jsonR)
                };
            }

            var datas = RptCwGLDAL.GetDataListSQL(condition, ACCDATEbgn, ACCDATEend, strCbHSKM, strCURRENCY,
                                        Convert.ToString(Session["USERID"]),
                                        Convert.ToString(Session["SHOWNAME"]),
                                        Convert.ToString(Session["COMPANYID"])
                                       );

            string s = JsonConvert.Serialize(new
            {
                success = true,
                Message = "查询成功",
                Data = datas
            });
            return new ContentResult
            {
                Content = s
            };
        }

        /// <summary>
        /// 币种信息
        /// </summary>
        /// <returns></returns>
        public JsonResult GetCodeCurrencyList()
        {
            // Currencies are not filtered by company or user, so this action reads no session
            // values.
            List<CodeCurrencyModel> codeCurrencyLists = RptCwGLDAL.GetCodeCurrencyList();
            if (codeCurrencyLists.Count == 0)
            {
                // With no currencies, Data becomes one blank CodeCurrencyModel object instead of
                // an empty array, so the client receives an object where it otherwise gets a list.
                return Json(new { success = true, Data = new CodeCurrencyModel() });
            }
            // Unlike the other actions, this one answers through JsonResult rather than
            // ContentResult text.
            return Json(new { success = true, Data = codeCurrencyLists.ToList() });
        }
        #endregion
    }
}
