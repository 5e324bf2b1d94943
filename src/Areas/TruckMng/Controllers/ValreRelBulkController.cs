/*
 * Serves the pages and JSON data for ValreRelBulk bills, each a head record linked to a list of
 * pound rows. List and single-record reads go through ValreRelBulkDAL, filtered by the session
 * user ID and the user and org codes from cookies. Saves convert the client's JSON into a head and
 * ValreRelBulkPoundView rows for the repository, then read the head back. Deletes go through
 * ModelObjectDBBill.
 */
using HcUtility.Comm;
using HcUtility.Core;
using CalbeRo.Areas.TruckMng.DAL;
using CalbeRo.Areas.TruckMng.Models.ValreRelBulk;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Helper.Repository;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.TruckMng.Comm;

namespace CalbeRo.Areas.TruckMng.Controllers
{
    [JsonRequestBehavior]
    public class ValreRelBulkController : Controller
    {
        // GET: /TruckMng/ValreRelBulk/

        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }

        //获取仓库单代表视图列表
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // Unlike MsKfJh, the condition is passed on with no type filter added. Paging is done
            // in memory after the full list is loaded, so totalCount counts every match.
            List<ValreRelBulkHead> list = ValreRelBulkDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));
            var tempStr = list.Skip(start).Take(limit);
            object json = new
            {
                success = true,
                message = "查询成功",
                totalCount = list.Count,
                data = tempStr.ToList()
            };
            return new ContentResult { Content = JsonConvert.Serialize(json) };
        }

        public ContentResult GetData(string handle, string condition)
        {
            ValreRelBulkHead info = null;
            // Only handle "edit" looks up a record, taking the first match; any other handle, or
            // no match, returns a blank head.
            if (handle == "edit")
            {
                List<ValreRelBulkHead> list = ValreRelBulkDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));
                if (list.Count > 0)
                    info = list[0];
            }
            if (info == null)
            {
                info = new ValreRelBulkHead();
            }
            object json = new
            {
                success = true,
                message = "查询成功",
                data = info
            };
            return new ContentResult { Content = JsonConvert.Serialize(json) };
        }

        //获取子单据明细
        public JsonResult GetBodyList(string billno)
        {
            // The bill number is matched against BulkBillNo on the alias l, with single quotes
            // doubled and null treated as empty.
            string condition = " l.BulkBillNo='" + (billno ?? "").Replace("'", "''") + "'";
            var list = ValreRelBulkDAL.GetBodyList(condition);
            object json = new
            {
                success = true,
                message = "查询成功",
                totalCount = list.Count,
                data = list.ToList()
            };
            // This action returns a JsonResult built by Json, rather than the serialized
            // ContentResult the other actions use.
            return Json(json);
        }

        public ContentResult Save(string opstatus, string data, string body, string delbody)
        {
            var head = JsonConvert.Deserialize<ValreRelBulkHead>(data);
            var ork = JsonConvert.Deserialize<List<ValreRelBulkPoundView>>(body);
            var dek = JsonConvert.Deserialize<List<ValreRelBulkPoundView>>(delbody);
            // "add" takes a new bill number and stamps the user, org and entry time. "edit" only
            // marks an update, and any other opstatus marks the head for deletion.
            if (opstatus == "add")
            {
                head.BillNo = PubSysDAL.GetBillNo("0113");
                head.DbOperationType = DbOperationType.Insert;
                head.ModelUIStatus = "I";
                head.UserCode = CookieConfig.GetCookie_UserCode(Request);
                head.UserName = CookieConfig.GetCookie_UserName(Request);
                head.OrgCode = CookieConfig.GetCookie_OrgCode(Request);
                head.OrgName = CookieConfig.GetCookie_OrgName(Request);
                head.LrDate = DateTime.Now;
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

            ModelObjectRepository respository = new ModelObjectRepository();
            DBResult sr = respository.Save(head, ModelObjectConvert<ValreRelBulkPoundView>.ToModelObjectList(ork), ModelObjectConvert<ValreRelBulkPoundView>.ToModelObjectList(dek));
            var json = new JsonResponse()
            {
                Success = sr.Success,
                Message = sr.Message,
                Data = ValreRelBulkDAL.GetData("BillNo='" + (head.BillNo ?? "").Replace("'", "''") + "'", Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request))
            };
            return new ContentResult { Content = JsonConvert.Serialize(json) };
        }

        public ContentResult Delete(string data)
        {
            var head = JsonConvert.Deserialize<ValreRelBulkHead>(data);
            ModelObjectDBBill mo = new ModelObjectDBBill();
            // Unlike MsKfJh's Delete, no statement for body rows is passed here; only the head is
            // handed to ModelObjectDBBill.
            DBResult sr = mo.Delete(head);
            var json = new JsonResponse()
            {
                Success = sr.Success,
                Message = sr.Message,
            };
            return new ContentResult { Content = JsonConvert.Serialize(json) };
        }
    }
}
