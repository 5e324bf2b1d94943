/*
 * Serves the voucher-generation screens as JSON wrapped in ContentResult objects, with the
 * session's COMPANYID scoping the DAL calls. The list actions read rows from
 * MsCwVouchersGlInvoiceDAL. GetCodeCurrencyList returns the currency and rate rows for a set of
 * record ids. The client checks eligibility with onIsCwVouchers and then calls onAddCwVouchers.
 * That action checks the session again and repeats the eligibility check, so it stays safe to call
 * on its own. It then deserializes the header and optional rate rows and passes them to the DAL
 * together with the user, display name and company from the session.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using HcUtility.Core;
using HcUtility.Comm;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models.MsCwVouchersGlInvoiceEntity;
using CalbeRo.MvcShipping.DAL.MsCwVouchersGlInvoiceDAL;
using CalbeRo.Areas.Account.Models.MsCwVouchersGl3;
using System.Linq;

namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class MsCwVouchersGlInvoiceController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }
        
        public ActionResult Edit()
        {
            return View();
        }

        #region 列表查询

        /// <summary>
        /// 获取所有账套
        /// </summary>
        public ContentResult GetDataList(int start, int limit, string sort, String condition)
        {
            // The DAL returns every matching row for the company, and paging is done in memory, so
            // total is the full count. For example, 45 rows with start=20 and limit=10 give rows
            // 21 to 30 with total 45. A start past the end gives empty data with the same total.
            List<MsCwVouchersGlInvoiceEntity> list = MsCwVouchersGlInvoiceDAL.GetDataList(condition, Convert.ToString(Session["COMPANYID"]), sort);
            var listPage = list.Skip(start).Take(limit);
            string json = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                total = list.Count,
                data = listPage.ToList()
            });
            return new ContentResult()
            {
                Content = json
            };
        }

        /// <summary>
        /// 获取所有账套
        /// </summary>
        public ContentResult GetDataListSQL(String condition)
        {
            // The DAL hands back a single string, which is placed as-is in data, so the client
            // receives it as one JSON string value rather than an array.
            string dtlist = MsCwVouchersGlInvoiceDAL.GetDataListSQL(condition, Convert.ToString(Session["COMPANYID"]));
            string json = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                data = dtlist
            });
            return new ContentResult()
            {
                Content = json
            };
        }

        /// <summary>
        /// 获取待生成凭证的币种汇率
        /// </summary>
        public ContentResult GetCodeCurrencyList(String strGids)
        {
            //获取待生成凭证的币种汇率
            List<MsCwVouchersGl4> list = MsCwVouchersGlInvoiceDAL.GetCodeCurrencyList(strGids, Convert.ToString(Session["COMPANYID"]));
            // No paging is applied here: total and data both cover every currency row found for
            // the given record ids.
            string json = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                total = list.Count,
                data = list.ToList()
            });

            return new ContentResult()
            {
                Content = json
            };
        }
        #endregion

        #region 操作处理
		/// <summary>
        /// 是否可生成凭证
        /// </summary>
        public ContentResult onIsCwVouchers(String strGids)
        {
            //取session值
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" || Convert.ToString(Session["USERID"]).Trim() == "" || Convert.ToString(Session["CODENAME"]).Trim() == "" || Convert.ToString(Session["SHOWNAME"]).Trim() == "" || Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                // Reached when any of the five session keys is missing or whitespace, because
                // Convert.ToString turns a null object into an empty string. The action then
                // returns before touching the database.
                JsonResponse jsonTimeOut = new JsonResponse()
                {
                    Success = false,
                    Message = "登录超时，请退出系统重新登录！"
                };
                return new ContentResult()
                {
                    Content = JsonConvert.Serialize(jsonTimeOut)
                };
            }
			
            // The DAL result passes through unchanged, and Data is always empty, so the client can
            // rely only on Success and Message.
            DBResult dbresult = MsCwVouchersGlInvoiceDAL.onIsCwVouchers(strGids);

            JsonResponse json = new JsonResponse()
            {
                Success =dbresult.Success,
                Message =dbresult.Message,
                Data = ""
            };
            return new ContentResult()
            {
                Content = JsonConvert.Serialize(json)
            };
        }

        /// <summary>
        /// 生成会计凭证
        /// </summary>
        public ContentResult onAddCwVouchers(String strGids, String dataDiv, String jsonBody)
        {
            //取session值
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" || Convert.ToString(Session["USERID"]).Trim() == "" || Convert.ToString(Session["CODENAME"]).Trim() == "" || Convert.ToString(Session["SHOWNAME"]).Trim() == "" || Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse jsonTimeOut = new JsonResponse()
                {
                    Success = false,
                    Message = "登录超时，请退出系统重新登录！"
                };
                return new ContentResult()
                {
                    Content = JsonConvert.Serialize(jsonTimeOut)
                };
            }
            
            //非外币：币制，与汇率集合为Null时
            //外币：币制与汇率集合不为Null时
            
            //再次验证是否可生成
            DBResult dbresultIn = MsCwVouchersGlInvoiceDAL.onIsCwVouchers(strGids);
            // A failed check returns the DAL's message without reading dataDiv or jsonBody, so
            // nothing is added.
            if (!dbresultIn.Success)
            {
                JsonResponse jsonis = new JsonResponse()
                {
                    Success = dbresultIn.Success,
                    Message = dbresultIn.Message,
                    Data = ""
                };
                return new ContentResult()
                {
                    Content = JsonConvert.Serialize(jsonis)
                };
            }
            else
            {
                // dataDiv becomes the single header model. jsonBody, when sent, becomes the same
                // kind of currency rows that GetCodeCurrencyList returns.
                MsCwVouchersGl3 modelJson = JsonConvert.Deserialize<MsCwVouchersGl3>(dataDiv);
                List<MsCwVouchersGl4> modelJsonList = new List<MsCwVouchersGl4>();
                // With no jsonBody the list stays empty rather than null, so the DAL receives an
                // empty list.
                if (jsonBody!=null)
                {
                    modelJsonList = JsonConvert.Deserialize<List<MsCwVouchersGl4>>(jsonBody);
                }
                //ISRATE默认设置True
                if (modelJsonList == null && modelJson.ISRATE == false)
                {
                    // Only reached when a jsonBody was sent but deserialized to null while ISRATE
                    // was false. A missing jsonBody leaves the list empty and ISRATE as sent.
                    modelJson.ISRATE = true;
                }
                //添加物流会计凭证
                DBResult dbresult = MsCwVouchersGlInvoiceDAL.onAddCwVouchers
                    (strGids, modelJson, modelJsonList, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));

                // As with the check, only the DAL's Success and Message reach the client.
                JsonResponse json = new JsonResponse()
                {
                    Success = dbresult.Success,
                    Message = dbresult.Message,
                    Data = ""
                };
                return new ContentResult()
                {
                    Content = JsonConvert.Serialize(json)
                };
            }
        }
		#endregion

    }
}
