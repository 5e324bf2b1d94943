/*
 * Serves JSON for a bill that has one head record and many body rows. Requests arrive as paging
 * arguments, condition strings or JSON text, go through the DAL or a repository, and come back as
 * serialized objects that carry a success flag and a message. Save converts the JSON payloads and
 * sets the database operation from opstatus before it writes the head with its added and removed
 * body rows. It then reloads the head by BillNo. Delete removes the head and runs a statement that
 * clears its body rows.
 */
using System;
using System.Linq;
using CalbeRo.TruckMng.Helper;
using CalbeRo.Areas.TruckMng.DAL;
using CalbeRo.Areas.TruckMng.Models;
using CalbeRo.Areas.CommMng.DAL;
using System.CodeDom.Compiler;
using HcUtility.Core;
using HcUtility.Comm;
using System.Web.Mvc;
using System.Collections.Generic;
using CalbeRo.Areas.TruckMng.DAL.ValreRelRk;
using CalbeRo.Areas.TruckMng.Models.ValreRelRk;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;
namespace CalbeRo.Areas.TruckMng.Controllers
{
    [JsonRequestBehavior]
    public class ValreRelRkController : Controller
    {
        //GET: /TruckMng/ValreRelRk/
        public ActionResult Index()
        {
            return View();
        }

        //GET: /TruckMng/ValreRelRk/
        public ActionResult Edit()
        {
            return View();
        }

        /// <summary>
        /// 列表
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {

            // Every matching row is loaded and paging happens in memory. For example, start=20 and
            // limit=10 returns rows 21–30, while totalCount still reports the full match count.
            var data = ValreRelRkDAL.GetDataList(SqlCondition.Checked(condition));
            var pagedata = data.Skip(start).Take(limit);

            var jsonString = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = data.Count, data = pagedata.ToList() });
            return new ContentResult { Content = jsonString };
        }

        /// <summary>
        /// 单挑数据
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetData(string handle, string condition)
        {
            ValreRelRkHead data = null;
            // Only the "edit" handle queries the data. Any other handle, or a query with no match,
            // falls through to an empty head, so the client always receives a data object.
            if (handle == "edit")
            {
                var list = ValreRelRkDAL.GetDataList(SqlCondition.Checked(condition));
                if (list.Count > 0) data = list[0];
            }
            if (data == null)
            {

                data = new ValreRelRkHead();
            }
            var jsonString = JsonConvert.Serialize(new { success = true, message = "查询成功", data = data });
            return new ContentResult { Content = jsonString };
        }

        /// <summary>
        /// 保存方法
        /// </summary>
        /// <param name="opstatus"></param>
        /// <param name="data"></param>
        /// <param name="body"></param>
        /// <param name="delbody"></param>
        /// <returns></returns>
        public ContentResult Save(string opstatus, string data, string body, string delbody)
        {
            var dataD = JsonConvert.Deserialize<ValreRelRkHead>(data);
            var bodyD = JsonConvert.Deserialize<List<ValreRelRkBody>>(body);
            var delbodyD = JsonConvert.Deserialize<List<ValreRelRkBody>>(delbody);

            // Any opstatus other than "add" or "edit" is treated as a delete.
            if (opstatus == "add")
            {
                dataD.DbOperationType = DbOperationType.Insert;
                dataD.ModelUIStatus = "I";
                // The bill number, creator and organization fields are assigned only on insert.
                // Edits keep the values already stored on the head.
                dataD.BillNo = PubSysDAL.GetBillNo("0102");
                dataD.UserCode = CalbeRo.TruckMng.Comm.Cookie.CookieConfig.GetCookie_UserCode(Request);
                dataD.UserName = CalbeRo.TruckMng.Comm.Cookie.CookieConfig.GetCookie_UserName(Request);
                dataD.OrgCode = CalbeRo.TruckMng.Comm.Cookie.CookieConfig.GetCookie_OrgCode(Request);
                dataD.OrgName = CalbeRo.TruckMng.Comm.Cookie.CookieConfig.GetCookie_OrgName(Request);
                dataD.LrDate = DateTime.Now;
            }
            else if (opstatus == "edit")
            {
                dataD.DbOperationType = DbOperationType.Update;
                dataD.ModelUIStatus = "E";
            }
            else
            {
                dataD.DbOperationType = DbOperationType.Delete;

            }
            var tran = new CalbeRo.TruckMng.Helper.Repository.ModelObjectRepository();
            // The head, the body rows to save and the body rows to remove are passed in one call.
            // Both lists are converted to model-object lists first.
            var result = tran.Save(dataD,

                                 ModelObjectConvert<ValreRelRkBody>.ToModelObjectList(bodyD),
                                ModelObjectConvert<ValreRelRkBody>.ToModelObjectList(delbodyD)
                                );
            // The head is re-read by BillNo so the response reflects what was stored. On add, this
            // uses the bill number assigned above.
            var re = new JsonResponse() { Success = result.Success, Message = result.Message, Data = ValreRelRkDAL.GetHeadDataByBillNo(dataD.BillNo) };
            return new ContentResult { Content = JsonConvert.Serialize(re) };
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult Delete(string data)
        {

            var d = JsonConvert.Deserialize<ValreRelRkHead>(data);
            var db = new HcUtility.Core.ModelObjectDB();
            // Single quotes in BillNo are doubled before the value is placed into the SQL text,
            // and a null BillNo becomes an empty string. The body-row statement is handed to the
            // head delete.
            var dbResult = db.Delete(d, new string[] { "delete from tValreRelRkBody where BillNo='" + (d.BillNo ?? string.Empty).Replace("'", "''") + "'" });
            var re = new JsonResponse() { Success = dbResult.Success, Message = dbResult.Message };
            return new ContentResult { Content = JsonConvert.Serialize(re) };
        }

        /// <summary>
        /// 订单
        /// </summary>
        /// <param name="billno"></param>
        /// <returns></returns>
        public ContentResult GetBodyList(string billno)
        {
            // The condition uses the same quote doubling and null-to-empty handling as Delete.
            string condition = " BillNo='" + (billno ?? string.Empty).Replace("'", "''") + "' ";
            var list = ValreRelRkDAL.GetBodyList(condition);

            var jsonString = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count(), data = list.ToList() });
            return new ContentResult { Content = jsonString };
        }

    }
}
