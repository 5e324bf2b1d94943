/*
 * Serves the MsKfBzWx list and edit pages and their JSON actions. Reads go through MsKfBzWxDAL,
 * and writes go through HcUtility's ModelObjectDB. Save picks insert, update or delete from
 * opstatus, then re-reads the record by WxLxCode so the client gets the stored row along with the
 * result. Delete removes a record posted as JSON and returns only the outcome. Each action builds
 * its own model and database object, so no state is kept between calls.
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
using CalbeRo.Areas.TruckMng.DAL.MsKfBzWx;
using CalbeRo.Areas.TruckMng.Models.MsKfBzWx;
using CalbeRo.Areas.TruckMng.Models.ValreRelDj;

namespace CalbeRo.Areas.TruckMng.Controllers
{
    [JsonRequestBehavior]
    public class MsKfBzWxController : Controller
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
            // The whole filtered list is loaded and then paged in memory, so totalCount is the
            // full match count. With 45 rows, start=20 and limit=20 return rows 21 to 40, and
            // start=40 returns the last 5.
            List<MsKfBzWx> list = MsKfBzWxDAL.GetDataList(condition);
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
            MsKfBzWx m = null;
            // Only "edit" reads from the store, and only the first match is used. Any other
            // handle, or an edit with no match, returns an empty model so the form opens with
            // defaults.
            if (handle == "edit")
            {
                List<MsKfBzWx> l1 = MsKfBzWxDAL.GetDataList(condition);
                if (l1.Count > 0)
                    m = l1[0];
            }
            if (m == null)
            {
                m = new MsKfBzWx();
            }

            return new ContentResult() { Content = JsonConvert.Serialize(new { success = true, message = "查询成功", data = m }) };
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
            MsKfBzWx model = JsonConvert.Deserialize<MsKfBzWx>(data);

            // Any opstatus other than "add" or "edit", null included, falls through to Delete.
            if (opstatus == "add")
            {
                model.DbOperationType = HcUtility.Comm.DbOperationType.Insert;
            }
            else if (opstatus == "edit")
            {
                model.DbOperationType = HcUtility.Comm.DbOperationType.Update;
            }
            else
            {
                model.DbOperationType = HcUtility.Comm.DbOperationType.Delete;
            }
            HcUtility.Core.ModelObjectDB mdoDB = new HcUtility.Core.ModelObjectDB();
            HcUtility.Comm.DBResult dbResult = mdoDB.Save(model, "");

            // The record is read back whether or not the save succeeded. Quotes in WxLxCode are
            // doubled, so a code of A'B becomes the literal 'A''B', and a null code searches for
            // ''.
            CalbeRo.TruckMng.Helper.JsonResponse result = new CalbeRo.TruckMng.Helper.JsonResponse
            {
                Success = dbResult.Success,
                Message = dbResult.Message,
                Data = MsKfBzWxDAL.GetData("WxLxCode='" + (model.WxLxCode ?? "").Replace("'", "''") + "'")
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
            MsKfBzWx model = JsonConvert.Deserialize<MsKfBzWx>(data);
            HcUtility.Core.ModelObjectDB mdoDB = new HcUtility.Core.ModelObjectDB();
            // Delete is given an empty column list, and the response carries only the outcome,
            // with no data.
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
