/*
 * Serves JSON endpoints that list, load, save and delete CodeOpMustField records, scoped to the
 * company id held in session. Listing and single-record loading both run the same DAL query, with
 * the client condition passed through SqlCondition.Checked. Save turns an opstatus string into an
 * insert, update or delete, saves through ModelObjectDB and then re-reads the row by its GID.
 * SaveDetail and Delete pass whole lists to the DAL. Every handler returns serialized JSON in a
 * ContentResult.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.MvcShipping.Models;
using CalbeRo.MvcShipping.Models.MsCodeOpMustField;
using CalbeRo.EntityDA;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using CalbeRo.MvcShipping.DAL.MsCodeOpMustField;
using CalbeRo.MvcShipping.DAL;
using HcUtility.Comm;
using CalbeRo.MvcShipping.Helper;

namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class MsCodeOpMustFieldController : Controller
    {
        //
        // GET: /MsCodeOpMustField/
        #region View
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult Edit()
        {
            return View();
        }

        #endregion

        #region Json
        #region 获取数据列表
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            List<CodeOpMustField> getList = MsCodeOpMustFieldDAL.GetDataList(SqlCondition.Checked(condition), Convert.ToString(Session["COMPANYID"]));
            // totalCount is the size of the list already returned, so start, limit and sort are
            // not applied here and the count always equals the rows sent.
            string json = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalCount = getList.Count,
                list = getList.ToList()
            });
            return new ContentResult { Content = json };
        }
        #endregion

        #region 获取表头数据
        public ContentResult GetData(string handle, string condition)
        {
            CodeOpMustField getData = null;
            // Any handle other than "edit" skips the query and falls through to an empty
            // CodeOpMustField, giving the client a blank record for a new entry.
            if (handle == "edit")
            {

                List<CodeOpMustField> temp = MsCodeOpMustFieldDAL.GetDataList(SqlCondition.Checked(condition), Convert.ToString(Session["COMPANYID"]));
                // When the condition matches several rows, only the first is returned.
                if (temp.Count > 0) getData = temp[0];
            }
            if (getData == null)
            {
                getData = new CodeOpMustField();
            }
            string json = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                data = getData
            });
            return new ContentResult { Content = json };
        }
        #endregion

        #region 保存
        public ContentResult Save(string opstatus, string data)
        {
            var obj = JsonConvert.Deserialize<CodeOpMustField>(data);
            // "add" also stamps the session company id onto the new row, and "edit" sets
            // ModelUIStatus to "E". Any other value, including null, becomes a DELETE.
            if (opstatus == "add")
            {
                obj.DbOperationType = DbOperationType.INSERT;
                obj.CORPID = Convert.ToString(Session["COMPANYID"]);
            }
            else if (opstatus == "edit")
            {
                obj.DbOperationType = DbOperationType.UPDATE;
                obj.ModelUIStatus = "E";
            }
            else
            {
                obj.DbOperationType = DbOperationType.DELETE;
            }
            // GID is captured before saving so the stored row can be re-read afterwards, letting
            // the client get the server's values back.
            var bindingid = obj.GID;
            var mySave = new HcUtility.Core.ModelObjectDB();
            var result = mySave.Save(obj);
            // Single quotes in the GID are doubled before it is embedded in the filter, so a'b
            // becomes GID='a''b'. A null GID becomes an empty string.
            var resp = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
                Data = MsCodeOpMustFieldDAL.GetData("GID='" + (bindingid ?? "").Replace("'", "''") + "'", Convert.ToString(Session["COMPANYID"]))
            };
            return new ContentResult { Content = JsonConvert.Serialize(resp) };
        }
        #endregion

        #region 保存明细
        public ContentResult SaveDetail(string body)
        {
            // All five session values must be non-blank. Convert.ToString turns a missing key into
            // "", so an expired session lands here and returns the timeout message without
            // touching the DAL.
            if (Convert.ToString(Session["COMPANYID"]).ToString().Trim() == "" || Convert.ToString(Session["USERID"]).ToString().Trim() == "" || Convert.ToString(Session["CODENAME"]).ToString().Trim() == "" || Convert.ToString(Session["SHOWNAME"]).ToString().Trim() == "" || Convert.ToString(Session["DEPTNAME"]).ToString().Trim() == "")
            {
                var resp = new JsonResponse() { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(resp) };
            }
            else {
                var objs = JsonConvert.Deserialize<List<CodeOpMustField>>(body);
                // The list is saved together with the session company id, and only the result's
                // success flag and message reach the client.
                var result = MsCodeOpMustFieldDAL.SaveDetail(objs, Convert.ToString(Session["COMPANYID"]));
                var resp = new JsonResponse()
                {
                    Success = result.Success,
                    Message = result.Message
                };
                return new ContentResult { Content = JsonConvert.Serialize(resp) };
            }
            
        }
        #endregion

        #region 删除
        public ContentResult Delete(string data)
        {
            List<CodeOpMustField> objs = JsonConvert.Deserialize<List<CodeOpMustField>>(data);
            // The DBResult's success flag and message are relayed unchanged to the client.
            DBResult dbresult = MsCodeOpMustFieldDAL.DeleteDetail(objs);
            var resp = new JsonResponse()
            {
                Success = dbresult.Success,
                Message = dbresult.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(resp) };
        }
        #endregion

        #endregion
    }
}
