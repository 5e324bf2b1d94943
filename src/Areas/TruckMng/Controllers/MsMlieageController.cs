/*
 * Serves the MsMlieage list and edit pages, plus JSON actions for querying, totalling, saving and
 * deleting records and for the truck number list. Reads go through MsMlieageDAL. Writes go through
 * HcUtility's ModelObjectDB, with opstatus choosing insert, update or delete, and the saved row is
 * then re-read by SerialNo. GetDataSum follows the same steps as GetData but returns an
 * MsMlieageSum row for a totals line. Each action stands alone and holds no shared state.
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
using CalbeRo.Areas.TruckMng.DAL.MsMlieage;
using CalbeRo.Areas.TruckMng.Models.MsMlieage;
using CalbeRo.Areas.TruckMng.Models.ValreRelDj;

namespace CalbeRo.Areas.TruckMng.Controllers
{
    [JsonRequestBehavior]
    public class MsMlieageController : Controller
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
            // The filtered list is loaded in full and paged in memory. On 10 rows, start=0 and
            // limit=25 return all 10 with totalCount 10. A negative start is treated as 0 by Skip,
            // and a negative limit yields an empty page.
            List<MsMlieage> list = MsMlieageDAL.GetDataList(condition);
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
            MsMlieage m = null;
            // Only "edit" queries, and only the first match is kept. Other handles, or no match,
            // yield a blank MsMlieage for a new entry.
            if (handle == "edit")
            {
                List<MsMlieage> l1 = MsMlieageDAL.GetDataList(condition);
                if (l1.Count > 0)
                    m = l1[0];
            }
            if (m == null)
            {
                m = new MsMlieage();
            }

            return new ContentResult() { Content = JsonConvert.Serialize(new { success = true, message = "查询成功", data = m }) };
        }

        /// <summary>
        /// 合计行
        /// </summary>
        /// <returns></returns>
        public ContentResult GetDataSum(string handle, string condition)
        {
            MsMlieageSum m = null;
            // Same rule as GetData: the totals row is fetched only for "edit". Otherwise a blank
            // MsMlieageSum is sent rather than null, so the client always receives an object.
            if (handle == "edit")
            {
                List<MsMlieageSum> l1 = MsMlieageDAL.GetDataListSum(condition);
                if (l1.Count > 0)
                    m = l1[0];
            }
            if (m == null)
            {
                m = new MsMlieageSum();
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
            MsMlieage model = JsonConvert.Deserialize<MsMlieage>(data);

            // Unrecognised or missing opstatus values are treated as Delete.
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

            // The row is re-read by SerialNo whether or not the save succeeded, so the client
            // should check Success before relying on Data.
            CalbeRo.TruckMng.Helper.JsonResponse result = new CalbeRo.TruckMng.Helper.JsonResponse
            {
                Success = dbResult.Success,
                Message = dbResult.Message,
                Data = MsMlieageDAL.GetData("SerialNo=" + model.SerialNo)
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
            MsMlieage model = JsonConvert.Deserialize<MsMlieage>(data);
            HcUtility.Core.ModelObjectDB mdoDB = new HcUtility.Core.ModelObjectDB();
            // Delete is given an empty column list, and the response carries only the result.
            HcUtility.Comm.DBResult dbResult = mdoDB.Delete(model, new string[0]);
            CalbeRo.TruckMng.Helper.JsonResponse result = new CalbeRo.TruckMng.Helper.JsonResponse
            {
                Success = dbResult.Success,
                Message = dbResult.Message
            };
            return new ContentResult() { Content = JsonConvert.Serialize(result) };
        }

        /// <summary>
        /// 车号列表
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetTruckNoList(string condition)
        {
            // The full truck list is returned in one piece, with no paging and no count.
            List<MsMlieageRefValreRelTruck> l1 = MsMlieageDAL.GetTruckNoList(); 

            return new ContentResult() { Content = JsonConvert.Serialize(new { success = true, message = "查询成功", data = l1.ToList() }) };
        }
        #endregion
    }
}
