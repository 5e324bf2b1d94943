/*
 * Maintains SysUpdateSql rows through JSON endpoints. The list and single-record reads go to the
 * DAL using only the client's condition. Delete first requires five session values to be non-blank
 * and then removes the posted row through ModelObjectDB. SaveDetail takes a batch of rows and
 * saves them one at a time. A GID of "*" marks a row to insert under a new Guid; any other GID
 * updates that row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using CalbeRo.MvcShipping.DAL.MsSysUpdateSql;
using CalbeRo.MvcShipping.Helper;
using HcUtility.Comm;
using HcUtility.Core;
using System.Dynamic;
using CalbeRo.MvcShipping.Models.MsSysUpdateSql;
using WebSqlHelper;

namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class MsSysUpdateSqlController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult InvIndex()
        {
            return View();
        }

        #region 数据维护

        /// <summary>
        /// 取数据
        /// </summary>
        /// <returns></returns>

        public ContentResult GetDataList(string condition, string sort)
        {
            // Unlike the fee-template controller, no session or cookie values are added to the
            // query.
            List<SysUpdateSql> list = MsSysUpdateSqlDAL.GetDataList(condition, sort);

            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", count = list.Count, list = list.ToList() });
            return new ContentResult { Content = json };

        }

        /// <summary>
        /// 按主键查找对象
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetData(string handle, string condition)
        {
            SysUpdateSql dto = null;
            // "add" and any unknown handle both return a blank SysUpdateSql; "edit" returns the
            // first match, or a blank object if nothing matches.
            if (handle == "add")
            { }
            else if (handle == "edit")
            {
                List<SysUpdateSql> list = MsSysUpdateSqlDAL.GetDataList(condition, null);
                if (list.Count > 0) dto = list[0];
            }

            if (dto == null)
            {
                dto = new SysUpdateSql();
            }

            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", data = dto });
            return new ContentResult { Content = json };
        }

        /// <summary>
        /// Delete
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult Delete(string data)
        {
            // Convert.ToString turns a missing session entry into an empty string, so a missing
            // key and a blank value both count as a timed-out login, and nothing is deleted.
            if (Convert.ToString(Session["COMPANYID"]).ToString().Trim() == "" ||
                Convert.ToString(Session["USERID"]).ToString().Trim() == "" ||
                Convert.ToString(Session["CODENAME"]).ToString().Trim() == "" ||
                Convert.ToString(Session["SHOWNAME"]).ToString().Trim() == "" ||
                Convert.ToString(Session["DEPTNAME"]).ToString().Trim() == "")
            {
                JsonResponse respobj = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(respobj) };
            }

            SysUpdateSql dto = JsonConvert.Deserialize<SysUpdateSql>(data);
            ModelObjectDB obj = new ModelObjectDB();
            DBResult result = null;


            // The row to delete is identified from the posted JSON as it stands.
            result = obj.Delete(dto);


            JsonResponse resp = new JsonResponse { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(resp) };
        }

        /// <summary>
        /// 保存改动的明细数据
        /// </summary>
        /// <param name="body"></param>
        /// <returns></returns>
        public ContentResult SaveDetail(string body)
        {
            string strMsgInfo = "";
            DBResult result = null, failResult = null;

            // If this yields null, the loop is skipped and the reply reports success with an empty
            // message.
            List<SysUpdateSql> listDetail = JsonConvert.Deserialize<List<SysUpdateSql>>(body);
            if (listDetail != null)
            {
                foreach (SysUpdateSql dto in listDetail)
                {

                    // Only the listed fields are copied into a fresh object, so any other posted
                    // fields never reach the save.
                    SysUpdateSql dtoTmp = new SysUpdateSql();
                    dtoTmp.GID = dto.GID;
                    dtoTmp.SQLVER = dto.SQLVER;

                    dtoTmp.SORT = dto.SORT;
                    dtoTmp.SQLTEXT = dto.SQLTEXT;
                    dtoTmp.REMARKS = dto.REMARKS;
                    dtoTmp.INPUTBY = dto.INPUTBY;
                    dtoTmp.INPUTTIME = dto.INPUTTIME;

                    // "*" is the new-row marker; for example a posted GID "*" is saved under a new
                    // Guid as an insert, while " 12 " is trimmed to "12" and updated.
                    if (dto.GID.ToString().Trim() == "*")
                    {
                        dtoTmp.GID = Guid.NewGuid().ToString().Trim();
                        dtoTmp.DbOperationType = DbOperationType.Insert;
                    }
                    else
                    {
                        dtoTmp.GID = dto.GID.ToString().Trim();
                        dtoTmp.DbOperationType = DbOperationType.Modify;
                    }

                    ModelObjectDB obj = new ModelObjectDB();

                    result = obj.Save(dtoTmp);
                    // Only the first failure is kept, and later rows are still attempted, each
                    // through its own ModelObjectDB.
                    if (!result.Success && failResult == null) failResult = result;

                    // Each row whose message contains the duplicate-key text appends one note, so
                    // three duplicate rows append it three times.
                    if (result.Message.ToString().IndexOf("插入重复键") > -1)
                    {
                        strMsgInfo = strMsgInfo + "重复数据不再重复插入！";
                    }
                }
            }

            // The reply reflects the first failure if any, otherwise the last row's result; for
            // example with rows A ok, B failed, C ok, B's message is returned.
            if (failResult != null) result = failResult;
            bool success = result == null || result.Success;
            string message = result == null ? "" : result.Message;
            JsonResponse resp = new JsonResponse { Success = success, Message = message, Data = "" };
            return new ContentResult { Content = JsonConvert.Serialize(resp) };
        }
        #endregion


        


    }
}
