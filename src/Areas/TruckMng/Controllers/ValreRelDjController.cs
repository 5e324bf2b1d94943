/*
 * Handles ValreRelDj bills: the list and edit pages, head queries, a detail list of pound records,
 * and save and delete. Head reads always pass ValreRelDjDAL the session user id and the user and
 * organisation codes from cookies, so the same condition can return different rows for different
 * users. Save gives a new bill a number and a creator stamp before writing through ModelObjectDB.
 * It then re-reads the bill by BillNo with the same scope. Delete writes through a
 * ModelObjectDBBill instance instead of a plain ModelObjectDB.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.TruckMng.DAL;
using CalbeRo.Areas.TruckMng.Models.ValreRelDj;
using CalbeRo.Areas.TruckMng.Models.MsMlieage;

namespace CalbeRo.Areas.TruckMng.Controllers
{
    [JsonRequestBehavior]
    public class ValreRelDjController : Controller
    {
        #region 页面视图方法

        /// <summary>
        /// 基础
        /// </summary>
        /// <returns></returns>
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 编辑/添加
        /// </summary>
        /// <returns></returns>
        public ActionResult Edit()
        {
            return View();
        }

        #endregion

        #region 查询方法

        /// <summary>
        /// 查询列表
        /// </summary>
        /// <param name="start">起始行</param>
        /// <param name="limit">读取行数</param>
        /// <param name="sort">排序条件</param>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // Convert.ToString turns a missing USERID session value into an empty string rather
            // than null. The full scoped list is paged in memory: 30 rows with start=25 and
            // limit=10 give the last 5 rows and totalCount 30.
            List<ValreRelDjHead> list = ValreRelDjDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));
            var data = list.Skip(start).Take(limit);
            return new ContentResult() { Content = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, data = data.ToList() }) };
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetData(string handle, string condition)
        {
            ValreRelDjHead m = null;
            // Only "edit" queries, using the same user scope as the list. A bill outside that
            // scope therefore comes back as a blank head, as does any other handle.
            if (handle == "edit")
            {
                List<ValreRelDjHead> l1 = ValreRelDjDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request));
                if (l1.Count > 0)
                    m = l1[0];
            }
            if (m == null)
            {
                m = new ValreRelDjHead();
            }

            return new ContentResult() { Content = JsonConvert.Serialize(new { success = true, message = "查询成功", data = m }) };
        }

        /// <summary>
        /// 查询列表
        /// </summary>
        /// <param name="start">起始行</param>
        /// <param name="limit">读取行数</param>
        /// <param name="sort">排序条件</param>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public ContentResult GetDetailDataList(int start, int limit, string sort, string condition)
        {
            // Detail rows are fetched with only the condition, without the user scope, and are
            // paged in memory like the head list.
            List<ValreRelDjPoundView> list = ValreRelDjDAL.GetDetailDataList(condition);
            var data = list.Skip(start).Take(limit);
            return new ContentResult() { Content = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, data = data.ToList() }) };
        }
        #endregion


        #region 保存方法

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="opstatus"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult Save(string opstatus, string data)
        {
            ValreRelDjHead model = JsonConvert.Deserialize<ValreRelDjHead>(data);

            // On insert only, the bill number comes from PubSysDAL before saving. The creator's
            // user and organisation come from cookies and override any values posted in data.
            // LrDate uses server local time.
            if (opstatus == "add")
            {
                model.BillNo = PubSysDAL.GetBillNo("0117");
                model.DbOperationType = HcUtility.Comm.DbOperationType.Insert;
                model.UserCode = CookieConfig.GetCookie_UserCode(Request);
                model.UserName = CookieConfig.GetCookie_UserName(Request);
                model.OrgCode = CookieConfig.GetCookie_OrgCode(Request);
                model.OrgName = CookieConfig.GetCookie_OrgName(Request);
                model.LrDate = DateTime.Now;
            }
            else if (opstatus == "edit")
            {
                // An edit keeps whatever bill number and creator fields the client sent back.
                model.DbOperationType = HcUtility.Comm.DbOperationType.Update;
            }
            else
            {
                // Any other opstatus, null included, becomes a delete.
                model.DbOperationType = HcUtility.Comm.DbOperationType.Delete;
            }
            HcUtility.Core.ModelObjectDB mdoDB = new HcUtility.Core.ModelObjectDB();
            HcUtility.Comm.DBResult dbResult = mdoDB.Save(model, "");

            // Re-reading by the BillNo set above lets the client learn the number assigned on add.
            // Quotes are doubled, a null BillNo searches for '', and the read happens even when
            // the save failed.
            CalbeRo.TruckMng.Helper.JsonResponse result = new CalbeRo.TruckMng.Helper.JsonResponse
            {
                Success = dbResult.Success,
                Message = dbResult.Message,
                Data = ValreRelDjDAL.GetData("BillNo='" + (model.BillNo ?? "").Replace("'", "''") + "'", Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request))
            };
            return new ContentResult() { Content = JsonConvert.Serialize(result) };
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult Delete(string data)
        {
            ValreRelDjHead model = JsonConvert.Deserialize<ValreRelDjHead>(data);
            // A ModelObjectDBBill instance is held through the ModelObjectDB type. The Delete call
            // runs on that instance and is given an empty column list.
            HcUtility.Core.ModelObjectDB mdoDB = new HcUtility.Core.ModelObjectDBBill();
            HcUtility.Comm.DBResult dbResult = mdoDB.Delete(model, new string[0]);
            CalbeRo.TruckMng.Helper.JsonResponse result = new CalbeRo.TruckMng.Helper.JsonResponse
            {
                Success = dbResult.Success,
                Message = dbResult.Message
            };
            return new ContentResult() { Content = JsonConvert.Serialize(result) };
        }

        #endregion
    }
}
