/*
 * Backs the status-code pages. Index and Edit return views. GetDataList, GetData and GetBodyList
 * return header records or detail lines from MsCodeOpStatusDAL inside a success/message/data JSON
 * envelope. Save and Delete first require five session values to be non-blank, then deserialize
 * the posted JSON and write through HcUtility's ModelObjectDB. Save keeps a fixed order: it writes
 * the header, then writes the detail lines only if the header succeeded, then reloads the header
 * by its GID for the response.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using System.Web.UI;
using CalbeRo.MvcShipping.Helper;

using HcUtility.Comm;
using HcUtility.Core;
using CalbeRo.MvcShipping.Models.MsCodeOpStatus;

using CalbeRo.MvcShipping.DAL.MsCodeOpStatusDAL;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;



using CalbeRo.MvcShipping.DAL;

using CalbeRo.MvcShipping.Models;

namespace CalbeRo.MvcShipping.Controllers
{
    /// <summary>
    /// 对账状态的Controller
    /// </summary>
    [CalbeRo.MvcShipping.Helper.JsonRequestBehavior]
    public class MsCodeOpStatusController : Controller
    {
        //
        // GET: /MsCodeOpStatus/
        /// <summary>
        /// 对账状态管理首页
        /// </summary>
        /// <returns></returns>
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 对账状态编辑
        /// </summary>
        /// <returns></returns>
        public ActionResult Edit()
        {
            return View();
        }

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public ContentResult GetDataList(string condition)
        {
            // The condition text goes to the DAL unchanged, and total is simply the count of rows
            // returned, so an empty result gives total 0 and an empty data array.
            List<MsCodeOpStatus> lisDataList = MsCodeOpStatusDAL.GetDataList(condition);
            string jsonContent = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                total = lisDataList.Count,
                data = lisDataList.ToList<MsCodeOpStatus>()
            });
            ContentResult rvalue = new ContentResult { Content = jsonContent };
            return rvalue;
        }
        /// <summary>
        /// 获取单据
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public ContentResult GetData(string handle, string condition)
        {
            MsCodeOpStatus data = null;

            // Only the "edit" handle queries the database; any other handle skips straight to a
            // blank model.
            if (handle == "edit")
            {
                List<MsCodeOpStatus> lisDataList = MsCodeOpStatusDAL.GetDataList(condition);
                // When the condition matches several rows, only the first one is returned.
                if (lisDataList.Count > 0)
                    data = lisDataList[0];
            }
            // Both a non-edit handle and an edit with no match end here, so the response always
            // has success true and a data object, never a null one.
            if (data == null)
            {
                data = new MsCodeOpStatus();
            }

            string jsonContent = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                data = data
            });
            ContentResult rvalue = new ContentResult { Content = jsonContent };
            return rvalue;
        }

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public ContentResult GetBodyList(string condition)
        {
            // Returns the detail lines for the condition in the same envelope as GetDataList, with
            // total equal to the number of lines.
            List<MsCodeOpStatusDetail> lisDataList = MsCodeOpStatusDAL.GetBodyList(condition);
            string jsonContent = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                total = lisDataList.Count,
                data = lisDataList.ToList<MsCodeOpStatusDetail>()
            });
            ContentResult rvalue = new ContentResult { Content = jsonContent };
            return rvalue;
        }


        /// <summary>
        /// 保存数据，为Add或Edit时的Action
        /// </summary>
        /// <param name="opstatus">操作类型，add或edit</param>
        /// <param name="data">数据主体部分，为Json对象</param>
        /// <param name="body">数据身体部分，为Json数组</param>
        /// <returns>Json对象</returns>
        public ContentResult Save(string opstatus, string data, string body)
        {
            // Convert.ToString turns a missing session key into an empty string, so the check
            // fails when any one of the five values is absent or whitespace only, and nothing is
            // deserialized or written.
            if (Convert.ToString(this.Session["COMPANYID"]).Trim() == "" ||
                    Convert.ToString(this.Session["USERID"]).Trim() == "" ||
                    Convert.ToString(this.Session["CODENAME"]).Trim() == "" ||
                    Convert.ToString(this.Session["SHOWNAME"]).Trim() == "" ||
                    Convert.ToString(this.Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse response = new JsonResponse
                {
                    Success = false,
                    Message = "登录超时，请退出系统重新登录！"
                };
                return new ContentResult { Content = JsonConvert.Serialize(response) };
            }
            else
            {

                MsCodeOpStatus model = JsonConvert.Deserialize<MsCodeOpStatus>(data);

                List<MsCodeOpStatusDetail> detail = JsonConvert.Deserialize<List<MsCodeOpStatusDetail>>(body);

                #region 保存至数据库================================
                // Any opstatus other than "add" or "edit" is treated as a delete of the header.
                // Only an add stamps CORPID from the session; an edit keeps whatever CORPID came
                // in the posted JSON.
                if (opstatus == "add")
                {
                    model.DbOperationType = DbOperationType.Add;
                    model.CORPID = Convert.ToString(this.Session["COMPANYID"]);
                }
                else if (opstatus == "edit")
                {
                    model.DbOperationType = DbOperationType.Edit;
                    model.ModelUIStatus = "E";
                }
                else
                {
                    model.DbOperationType = DbOperationType.Delete;
                }
                HcUtility.Core.ModelObjectDB modelObjectDB = new HcUtility.Core.ModelObjectDB();
                // The header is written first, and a failure returns its message at once, so no
                // detail lines are saved for a header that did not save.
                DBResult headResult = modelObjectDB.Save(model);
                if (!headResult.Success)
                {
                    return new ContentResult { Content = JsonConvert.Serialize(new JsonResponse { Success = false, Message = headResult.Message }) };
                }
                #endregion
                // The GID is read from the model after the header save, and the same model is then
                // passed to SaveDetail.
                string bizID = model.GID;

                #region 保存至数据库================================
                // The response's Success and Message come only from this detail save, because a
                // failed header save has already returned.
                var dbResult = MsCodeOpStatusDAL.SaveDetail(model, detail, Convert.ToString(this.Session["COMPANYID"]));
                #endregion

                JsonResponse response = new JsonResponse
                {
                    Success = dbResult.Success,
                    Message = dbResult.Message,
                    Data = MsCodeOpStatusDAL.GetData("GID='" + Convert.ToString(bizID).Replace("'", "''") + "'")
                };
                return new ContentResult { Content = JsonConvert.Serialize(response) };
            }          
        }



        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="data">数据主体部分，为Json对象</param>
        /// <returns>Json对象</returns>
        public ContentResult Delete(string data)
        {
            // This is the same five-value session check as in Save, and it fails under the same
            // conditions.
            if (Convert.ToString(this.Session["COMPANYID"]).Trim() == "" ||
                    Convert.ToString(this.Session["USERID"]).Trim() == "" ||
                    Convert.ToString(this.Session["CODENAME"]).Trim() == "" ||
                    Convert.ToString(this.Session["SHOWNAME"]).Trim() == "" ||
                    Convert.ToString(this.Session["DEPTNAME"]).Trim() == "")
            {
                JsonResponse response = new JsonResponse
                {
                    Success = false,
                    Message = "登录超时，请退出系统重新登录！"
                };
                return new ContentResult { Content = JsonConvert.Serialize(response) };
            }
            else
            {
               
                MsCodeOpStatus model = JsonConvert.Deserialize<MsCodeOpStatus>(data);

                #region 保存至数据库================================
                ModelObjectDB modelObjectDB = new ModelObjectDB();
                // Only the header model is passed to Delete; this action issues no separate call
                // for the detail lines.
                DBResult thirdDBResult = modelObjectDB.Delete(model);
                #endregion

                JsonResponse response = new JsonResponse
                {
                    Success = thirdDBResult.Success,
                    Message = thirdDBResult.Message
                };
                return new ContentResult { Content = JsonConvert.Serialize(response) };
            }               
        }
    }
}
