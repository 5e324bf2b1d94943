/*
 * Serves the invoice write-off screens and generates vouchers for selected bills. The list actions
 * read the company from the session and ask MsCwVouchersGlInvoiceHeXiaoDAL for rows or a string.
 * Each result is wrapped in a JSON envelope with success, Message and Data, and is returned as raw
 * ContentResult text built by JsonConvert. Voucher generation takes two calls: onIsCwVouchers
 * checks the bill numbers on its own, and onAddCwVouchers repeats that check before it
 * deserializes the header and detail lines and saves them with the session user and company.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models.MsCwGenlegAccitems;
using CalbeRo.Areas.Account.Models;
using CalbeRo.Areas.Account.Models.MsCwVouchersGl3;
using CalbeRo.Areas.CommMng.Models;
using System.Security.Cryptography;
using HcUtility.Comm;
using CalbeRo.MvcShipping.Models.MsCwVouchersGlInvoiceHeXiaoEntity;
using CalbeRo.MvcShipping.DAL.MsCwVouchersGlInvoiceHeXiaoDAL;

namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class MsCwVouchersGlInvoiceHeXiaoController : Controller
    {
        #region 视图
        /// <summary>
        /// 发票核销界面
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
        /// 发票核销列表
        /// </summary>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // Fetches every matching row for the session company and passes the sort to the DAL,
            // but not start or limit, so paging happens afterwards in memory.
            var datas = MsCwVouchersGlInvoiceHeXiaoDAL.GetDataList(condition,
                                                                        Convert.ToString(Session["COMPANYID"]),
                                                                        sort);

            // Example: start 40 and limit 20 skip 40 rows and return rows 41 to 60. A start past
            // the end gives an empty page, while totalCount still reports the full number of rows
            // so the grid can size its pager.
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
        /// 原始凭证列表
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDataListSQL(string condition)
        {
            // Here the DAL returns a single string, which is sent as Data with no paging and no
            // totalCount.
            string gridHtml = MsCwVouchersGlInvoiceHeXiaoDAL.GetDataListSQL(condition, Convert.ToString(Session["COMPANYID"]));
            string s = JsonConvert.Serialize(new
            {
                success = true,
                Message = "查询成功",
                Data = gridHtml
            });
            return new ContentResult
            {
                Content = s
            };
        }
        /// <summary>
        /// 凭证明细
        /// </summary>
        /// <returns></returns>
        public ContentResult GetCodeCurrencyList(string strBILLNOs)
        {
            // strBILLNOs reaches the DAL unchanged, so its format is whatever the DAL parses; the
            // company id scopes the lookup.
            List<MsCwVouchersGl4> codeCurrencyLists = MsCwVouchersGlInvoiceHeXiaoDAL.GetCodeCurrencyList(strBILLNOs, Convert.ToString(Session["COMPANYID"]));

            // totalCount is the size of the whole list because this action does no paging.
            string s = JsonConvert.Serialize(new
            {
                success = true,
                Message = "查询成功",
                totalCount = codeCurrencyLists.Count,
                Data = codeCurrencyLists.ToList()
            });
            return new ContentResult
            {
                Content = s
            };
        }
        #endregion

        #region 生成现金凭证
        /// <summary>
        /// 生成凭证 （验证是否 生成过凭证）
        /// </summary>
        /// <param name="strBILLNOs"></param>
        /// <returns></returns>
        public ContentResult onIsCwVouchers(string strBILLNOs)
        {
            // Convert.ToString turns a missing session key into an empty string. An absent or
            // blank value in any of the five keys is therefore treated as an expired login, and
            // the DAL is never called.
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" ||
                   Convert.ToString(Session["USERID"]).Trim() == "" ||
                   Convert.ToString(Session["CODENAME"]).Trim() == "" ||
                   Convert.ToString(Session["SHOWNAME"]).Trim() == "" ||
                   Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                var jsonR1 = new JsonResponse
                {
                    Success = false,
                    Message = "登录超时，请退出系统重新登录！"
                };
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(jsonR1)
                };
            }

            // Only the DAL's Success and Message are forwarded and Data is always empty, so the
            // client learns only whether the check passed and why.
            DBResult bresult = MsCwVouchersGlInvoiceHeXiaoDAL.onIsCwVouchers(strBILLNOs);

            var jsonR = new JsonResponse
            {
                Success = bresult.Success,
                Message = bresult.Message,
                Data = ""
            };
            return new ContentResult
            {
                Content = JsonConvert.Serialize(jsonR)
            };
        }

        /// <summary>
        /// 生成凭证
        /// </summary>
        /// <param name="strBILLNOs"></param>
        /// <param name="dataDiv"></param>
        /// <param name="jsonBody"></param>
        /// <returns></returns>
        public ContentResult onAddCwVouchers(string strBILLNOs, string dataDiv, string jsonBody)
        {

            // This runs first so that nothing is deserialized or saved when the login has expired.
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


            // The check from onIsCwVouchers is repeated here so the save cannot proceed on bills
            // that fail it even if the client skipped the first call. On failure its message is
            // returned and nothing is written.
            DBResult bresult = MsCwVouchersGlInvoiceHeXiaoDAL.onIsCwVouchers(strBILLNOs);
            if (!bresult.Success)
            {
                var jsonR = new JsonResponse
                {
                    Success = bresult.Success,
                    Message = bresult.Message,
                    Data = ""
                };
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(jsonR)
                };
            }

            // dataDiv carries the voucher header as JSON; jsonBody carries the detail lines as a
            // JSON array.
            MsCwVouchersGl3 d = JsonConvert.Deserialize<MsCwVouchersGl3>(dataDiv);
            var gridDataList = new List<MsCwVouchersGl4>();
            // When jsonBody is null, gridDataList stays an empty, non-null list.
            if (jsonBody != null)
            {
                gridDataList = JsonConvert.Deserialize<List<MsCwVouchersGl4>>(jsonBody); //存明细
            }
            //允许明细为空
            if (gridDataList == null && d.ISRATE == false)
            {
                // ISRATE is forced to true only when jsonBody was present but deserialized to null
                // while the header had ISRATE false. A missing jsonBody leaves an empty list and
                // does not reach this line.
                d.ISRATE = true;
            }

            // Saves the header and lines for the given bills. The session user id, display name
            // and company are passed in so the DAL can stamp the records with them.
            DBResult b = MsCwVouchersGlInvoiceHeXiaoDAL.onAddCwVouchers(strBILLNOs, d, gridDataList, Convert.ToString(Session["USERID"]),
                                      Convert.ToString(Session["SHOWNAME"]),
                                      Convert.ToString(Session["COMPANYID"])
                                     );

            var jsonR1 = new JsonResponse
            {
                Success = b.Success,
                Message = b.Message,
                Data = ""
            };
            // The DAL's outcome is sent back as success and message, with no created data.
            return new ContentResult
            {
                Content = JsonConvert.Serialize(jsonR1)
            };
        }


        #endregion
    }
}
