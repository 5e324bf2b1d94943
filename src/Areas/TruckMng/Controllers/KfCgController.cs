/*
 * Handles KfCg bills, each made of a head record and body rows. Listing and single-record loading
 * go through KfCgDAL.GetDataList, which receives the session user id and the cookie user and org
 * codes. Save takes the head, the changed body rows and the deleted body rows as JSON strings,
 * sets the operation from opstatus, and writes them in one repository call before reading the head
 * back by BillNo. Delete removes the head together with its body rows, and GetBodyList loads the
 * body rows of one bill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Data.SqlClient;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using HcUtility.Comm;
using HcUtility.Core;
using CalbeRo.TruckMng.Helper.Repository;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.TruckMng.DAL.KfCg;
using CalbeRo.Areas.TruckMng.Models.KfCg;

namespace CalbeRo.Areas.TruckMng.Controllers
{
    /// <summary>
    /// 开放车结
    /// </summary>
    [JsonRequestBehavior]
    public class KfCgController : Controller
    {
        /// <summary>
        /// 主页面
        /// </summary>
        /// <returns></returns>
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 编辑页面
        /// </summary>
        /// <returns></returns>
        public ActionResult Edit()
        {
            return View();
        }

        /// <summary>
        /// 查询列表
        /// </summary>
        /// <param name="limit">分页条数</param>
        /// <param name="start">起始条</param>
        /// <param name="condition">条件</param>
        /// <param name="sort">排序</param>
        /// <returns></returns>
        public JsonResult GetDataList(int start, int limit, string sort, string condition)
        {
            // All matching heads are fetched, then paged in memory; totalCount is the full count,
            // not the page size.
            List<KfCgHead> data = KfCgDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request),sort);
            IEnumerable<KfCgHead> dataSource = data.Skip(start).Take(limit);

            return Json(new { Success = true, Message = "查询成功", totalCount = data.Count, Data = dataSource.ToList() });
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public JsonResult GetData(string handle, string condition)
        {
            KfCgHead head = null;

            // Only handle "edit" queries the database, and the first matching row is used; any
            // other handle, or no match, returns a fresh KfCgHead so the client gets an empty
            // form.
            if (handle == "edit")
            {
                List<KfCgHead> data = KfCgDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request), null);

                if (data.Count > 0) head = data[0];
            }

            if (head == null)
            {
                head = new KfCgHead();
            }

            return Json(new { Success = true, Message = "查询成功", Data = head});
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="data">表头数据</param>
        /// <param name="body">表身数据</param>
        /// <returns></returns>
        public JsonResult Save(string opstatus, string data, string body,string delbody)
        {
            KfCgHead head = JsonConvert.Deserialize<KfCgHead>(data);
            List<KfCgBody> gridData = JsonConvert.Deserialize<List<KfCgBody>>(body);
            List<KfCgBody> delData = JsonConvert.Deserialize<List<KfCgBody>>(delbody);

            // "add" takes a new bill number and owner fields from the cookies; "edit" keeps the
            // client-sent BillNo and owner fields; any other opstatus, null included, is treated
            // as a delete.
            if (opstatus == "add")
            {
                head.DbOperationType = DbOperationType.Add;
                head.ModelUIStatus = "I";
                // The number is assigned before saving, so the read-back after Save can find the
                // new bill by it.
                head.BillNo = PubSysDAL.GetBillNo("0105");
                head.UserCode = CookieConfig.GetCookie_UserCode(Request);
                head.UserName = CookieConfig.GetCookie_UserName(Request);
                head.OrgCode = CookieConfig.GetCookie_OrgCode(Request);
                head.OrgName = CookieConfig.GetCookie_OrgName(Request);
            }
            else if (opstatus == "edit")
            {
                head.DbOperationType = DbOperationType.Update;
                head.ModelUIStatus = "E";
            }
            else
            {
                head.DbOperationType = DbOperationType.Delete;
            }

            ModelObjectRepository db = new ModelObjectRepository();
            // The head, the body rows to write and the body rows to delete are converted to model
            // objects and passed together in one Save call.
            DBResult result = db.Save(head, ModelObjectConvert<KfCgBody>.ToModelObjectList(gridData), ModelObjectConvert<KfCgBody>.ToModelObjectList(delData));
            JsonResponse response = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
                Data = KfCgDAL.GetHeadDataByBillNo(head.BillNo, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request))
            };

            return Json(response);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public JsonResult Delete(string data)
        {
            KfCgHead head = JsonConvert.Deserialize<KfCgHead>(data);

            ModelObjectDB db = new ModelObjectDB();
            // Beside the head object, an extra statement deletes every tKfCgBody row with the same
            // BillNo, whose quotes are doubled before it is embedded.
            DBResult result = db.Delete(head, new string[] { "delete from tKfCgBody where BillNo='" + EscapeSql(head.BillNo) + "'" });
            JsonResponse response = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };

            return Json(response);
        }

        /// <summary>
        /// 表身列表
        /// </summary>
        /// <returns></returns>
        public JsonResult GetBodyList(string billno)
        {
            // Filter literal for one bill; quotes in billno are doubled so the value stays inside
            // the quoted literal.
            string strCondition = " BillNo='"+EscapeSql(billno)+"' ";

            List<KfCgBody> data = KfCgDAL.GetBodyList(strCondition);
            // Body rows are not paged, so totalCount always equals the number of rows returned.
            return Json(new { Success = true, Message = "查询成功", totalCount = data.Count, Data = data.ToList() });
        }

        /// <summary>
        /// Doubles single quotes, e.g. A'1 becomes A''1; null becomes an empty string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
    }
}
