/*
 * Serves the screens for invoice goods records: two views, JSON reads of the goods list or a
 * single record, and JSON writes that delete one record or save a batch. Reads go through
 * MsCodeGoodInvDAL.GetDataList with a condition and sort supplied by the caller. Writes build
 * CodeGoodInv models and pass them to a new ModelObjectDB. Every data action returns its JSON as
 * plain ContentResult text carrying a success flag and a message. Only Delete checks the session
 * for a logged-in user before acting.
 */
using CalbeRo.MvcShipping.DAL.MsCodeGoodInv;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models;
using CalbeRo.MvcShipping.Models.CodeGoodInv;
using HcUtility.Comm;
using HcUtility.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace CalbeRo.MvcShipping.Controllers
{
    /// <summary>
    /// 开票商品数据管理
    /// </summary>
    [JsonRequestBehavior]
    public class MsCodeGoodInvController : Controller
    {
        /// <summary>
        /// 载入视图商品主控台
        /// </summary>
        /// <returns></returns>
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        ///载入视图发票导出
        /// </summary>
        /// <returns></returns>
        public ActionResult InvIndex()
        {
            return View();
        }

        /// <summary>
        /// 获取商品主列表
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDataList(string condition, string sort)
        {
            // The condition and sort strings are passed to the DAL unchanged, and total is just
            // the count of rows returned, so no paging happens here.
            List<CodeGoodInv> list = MsCodeGoodInvDAL.GetDataList(condition, sort);
            string jsonString = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                total = list.Count,
                rows = new List<CodeGoodInv>(list)
            });

            return new ContentResult()
            {
                Content = jsonString
            };
        }

        /// <summary>
        /// 获取编辑对象
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetData(string handle, string condition)
        {
            CodeGoodInv codeGoodInv = null;
            // Any handle other than "edit" skips the lookup and gives the client an empty
            // CodeGoodInv for a new record. An edit whose condition matches nothing also falls
            // back to the empty object, and if several rows match, only the first is returned.
            if (handle == "edit")
            {
                List<CodeGoodInv> codeGoodInvs = MsCodeGoodInvDAL.GetDataList(condition, null);
                if (codeGoodInvs.Count > 0)
                    codeGoodInv = codeGoodInvs[0];
            }
            if (codeGoodInv == null)
            {
                codeGoodInv = new CodeGoodInv();
            }

            string json_string = JsonConvert.Serialize(new { success = true, message = "查询成功", data = codeGoodInv });
            return new ContentResult()
            {
                Content = json_string
            };
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult Delete(string data)
        {
            // Convert.ToString turns a missing session value into an empty string. So a missing or
            // blank company, user, code name, show name or department counts as a timed-out login,
            // and the delete is refused.
            if (Convert.ToString(Session["COMPANYID"]).ToString().Trim() == "" || Convert.ToString(Session["USERID"]).ToString().Trim() == "" ||
                Convert.ToString(Session["CODENAME"]).ToString().Trim() == "" || Convert.ToString(Session["SHOWNAME"]).ToString().Trim() == "" ||
                Convert.ToString(Session["DEPTNAME"]).ToString().Trim() == "")
            {
                JsonResponse Response = new JsonResponse()
                {
                    Success = false,
                    Message = "登录超时，请退出系统重新登录！"
                };
                return new ContentResult()
                {
                    Content = JsonConvert.Serialize(Response)
                };
            }
            // The posted JSON is deserialized and passed to Delete as it is, so whatever keys it
            // carries decide which record ModelObjectDB removes.
            CodeGoodInv model = JsonConvert.Deserialize<CodeGoodInv>(data);
            ModelObjectDB op = new ModelObjectDB();
            DBResult dbResult = op.Delete(model);
            JsonResponse response = new JsonResponse()
            {
                Success = dbResult.Success,
                Message = dbResult.Message,
            };
            return new ContentResult()
            {
                Content = JsonConvert.Serialize(response)
            };
        }

        /// <summary>
        /// 明细保存
        /// </summary>
        /// <param name="body"></param>
        /// <returns></returns>
        public ContentResult SaveDetail(string body)
        {
            string sError = "";
            DBResult dbResult = null;
            DBResult failResult = null;
            List<CodeGoodInv> list = JsonConvert.Deserialize<List<CodeGoodInv>>(body);
            if (list != null)
            {
                foreach (CodeGoodInv it in list)
                {
                    // Only the fields copied below are taken from each posted row; any other
                    // property the client sent stays at its default on the model that is saved.
                    CodeGoodInv model = new CodeGoodInv();//发票
                    model.GOODCODE = it.GOODCODE;
                    model.GOODNAME = it.GOODNAME;
                    model.DESCRIP = it.DESCRIP;
                    model.TAXRATE = it.TAXRATE;
                    model.TAXNO = it.TAXNO;
                    model.TAXCLASS = it.TAXCLASS;
                    model.TAXCLASSNAME = it.TAXCLASSNAME;
                    model.ISTAXPRICE = it.ISTAXPRICE;
                    model.ISUSEPREF = it.ISUSEPREF;
                    model.ISDEF = it.ISDEF;
                    model.SPEC = it.SPEC;
                    model.UNIT = it.UNIT;
                    model.ZTAXTYPE = it.ZTAXTYPE;
                    model.DEFREMARK = it.DEFREMARK;
                    // A GID of "*" marks a row the client created: it gets a new Guid and is
                    // inserted. Any other GID is trimmed and used to update the existing record.
                    if (it.GID.ToString().Trim() == "*")
                    {
                        model.GID = Guid.NewGuid().ToString().Trim();
                        model.DbOperationType = DbOperationType.Insert;
                    }
                    else
                    {
                        model.GID = it.GID.ToString().Trim();
                        model.DbOperationType = DbOperationType.Update;
                    }
                    // Each row is saved with its own call, and the loop keeps going after a failed
                    // save.
                    ModelObjectDB op = new ModelObjectDB();
                    dbResult = op.Save(model, "");
                    if (!dbResult.Success)
                        failResult = dbResult;

                    if (dbResult.Message.ToString().IndexOf("插入重复键") > -1)
                    {
                        sError += "重复数据不再重复插入！";
                    }
                }
            }

            // The reply carries the last failed save if there was one, otherwise the last row's
            // result. For example, with three rows where the second fails and the third succeeds,
            // the second row's failure is reported. A null or empty body leaves dbResult null and
            // gives success with an empty message.
            if (failResult != null)
                dbResult = failResult;
            JsonResponse response = new JsonResponse()
            {
                Success = dbResult == null || dbResult.Success,
                Message = dbResult == null ? "" : dbResult.Message,
                Data = ""
            };

            return new ContentResult()
            {
                Content = JsonConvert.Serialize(response)
            };
        }
    }
}
