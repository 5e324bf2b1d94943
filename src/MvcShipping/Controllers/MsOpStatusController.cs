/*
 * Handles status rows for a business record as JSON returned through ContentResult. The read
 * actions pass the client's condition straight to MsOpStatusDAL.GetDataList, either paging the
 * result in memory or taking the first row. The save, batch-save and delete actions first require
 * five non-blank session values. They then deserialize JSON arrays of MsOpStatus rows and call the
 * matching DAL method only when that array is not null. Every write replies with just the DAL's
 * Success and Message, and the session display name is what gets passed to the DAL as the acting
 * user for saves.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using HcUtility.Core;
using HcUtility.Comm;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models.MsOpStatus;
using CalbeRo.Areas.MvcShipping.DAL;
using System.Linq;

namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class MsOpStatusController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult PiLiang()
        {
            return View();
        }

        #region 列表查询处理
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public ContentResult GetListData(int start, int limit, string sort, string condition)
        {
            // The condition string is handed to the DAL unchanged and all matches are loaded
            // before paging. For example, 12 rows with start=10 and limit=5 return rows 11 and 12
            // with total 12.
            List<MsOpStatus> uaList = MsOpStatusDAL.GetDataList(condition);
            var listPage = uaList.Skip(start).Take(limit);
            string json = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                total = uaList.Count,
                data = listPage.ToList()
            });
            return new ContentResult()
            {
                Content = json
            };
        }
        /// <summary>
        /// 只获取一条数据
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public ContentResult GetData(string condition)
        {
            MsOpStatus uaModel = null;
            List<MsOpStatus> uaList = MsOpStatusDAL.GetDataList(condition);
            // Only the first matching row is returned and any others are ignored. When nothing
            // matches, data is null but success is still true.
            if (uaList.Count > 0)
                uaModel = uaList[0];
            string json = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                data = uaModel
            });
            return new ContentResult()
            {
                Content = json
            };
        }
        #endregion

        #region 保存/编辑 批量
        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="bsno"></param>
        /// <param name="body"></param>
        /// <returns></returns>
        public ContentResult Save(String bsno, String body)
        {
            //取session值
            if (Convert.ToString(Session["COMPANYID"]).ToString().Trim() == "" ||
                Convert.ToString(Session["USERID"]).ToString().Trim() == "" ||
                Convert.ToString(Session["CODENAME"]).ToString().Trim() == "" ||
                Convert.ToString(Session["SHOWNAME"]).ToString().Trim() == "" ||
                Convert.ToString(Session["DEPTNAME"]).ToString().Trim() == "")
            {
                // Returned when any of the five session keys is missing or blank, because
                // Convert.ToString maps a null session entry to an empty string. No
                // deserialization or database work happens on this path.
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
            // body must be a JSON array of status rows. If it deserializes to null, the DAL is
            // skipped.
            List<MsOpStatus> modelStatus = JsonConvert.Deserialize<List<MsOpStatus>>(body);
            // When the DAL is skipped, this freshly constructed DBResult is what the client sees,
            // so Success and Message are whatever a new DBResult holds.
            DBResult dbresult = new DBResult();
            if (modelStatus != null)
            {
                // The rows are saved against bsno, and SHOWNAME from the session, not USERID, is
                // passed as the user.
                dbresult = MsOpStatusDAL.SaveUpdate(modelStatus, bsno, Convert.ToString(Session["SHOWNAME"]));
            }

            JsonResponse json = new JsonResponse()
            {
                Success = dbresult.Success,
                Message = dbresult.Message
            };
            return new ContentResult()
            {
                Content = JsonConvert.Serialize(json)
            };
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="bill"></param>
        /// <param name="body"></param>
        /// <returns></returns>
        public ContentResult PiliangSave(String bill, String body)
        {
            //取session值
            if (Convert.ToString(Session["COMPANYID"]).ToString().Trim() == "" ||
                Convert.ToString(Session["USERID"]).ToString().Trim() == "" ||
                Convert.ToString(Session["CODENAME"]).ToString().Trim() == "" ||
                Convert.ToString(Session["SHOWNAME"]).ToString().Trim() == "" ||
                Convert.ToString(Session["DEPTNAME"]).ToString().Trim() == "")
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
            // bill is parsed as a list of bills from the Account area. It is not checked for null:
            // only the status list decides whether SavePiliangUpdate runs, so a null bill list can
            // reach it.
            List<CalbeRo.Areas.Account.Models.MsOpBill.MsOpBill> modelBill = JsonConvert.Deserialize<List<CalbeRo.Areas.Account.Models.MsOpBill.MsOpBill>>(bill);
            List<MsOpStatus> modelStatus = JsonConvert.Deserialize<List<MsOpStatus>>(body);
            DBResult dbresult = new DBResult();
            if (modelStatus != null)
            {
                // The same status rows are applied across the bill list instead of a single bsno,
                // again with the session display name as the user.
                dbresult = MsOpStatusDAL.SavePiliangUpdate(modelBill, modelStatus, Convert.ToString(Session["SHOWNAME"]));
            }

            JsonResponse json = new JsonResponse()
            {
                Success = dbresult.Success,
                Message = dbresult.Message
            };
            return new ContentResult()
            {
                Content = JsonConvert.Serialize(json)
            };
        }
        #endregion

        #region 删除处理
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult Delete(String bsno, String data)
        {
            //取session值
            if (Convert.ToString(Session["COMPANYID"]).ToString().Trim() == "" ||
                Convert.ToString(Session["USERID"]).ToString().Trim() == "" ||
                Convert.ToString(Session["CODENAME"]).ToString().Trim() == "" ||
                Convert.ToString(Session["SHOWNAME"]).ToString().Trim() == "" ||
                Convert.ToString(Session["DEPTNAME"]).ToString().Trim() == "")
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
            // data holds the status rows to remove. A null result skips the DAL, and the reply
            // comes from an empty DBResult.
            List<MsOpStatus> modelStatus = JsonConvert.Deserialize<List<MsOpStatus>>(data);
            DBResult dbresult = new DBResult();
            if (modelStatus != null)
            {
                dbresult = MsOpStatusDAL.DeleteStatus(modelStatus);
            }
            // Only Success and Message are returned; no refreshed list is sent, so the client must
            // reload the list itself.
            JsonResponse json = new JsonResponse()
            {
                Success = dbresult.Success,
                Message = dbresult.Message
            };
            return new ContentResult()
            {
                Content = JsonConvert.Serialize(json)
            };
        }
        #endregion
    }
}
