/*
 * Backs a truck management screen: Index and Edit return views, and the other actions answer JSON
 * requests. GetDataList and GetData both read trucks through WlTruckDAL.GetDataList with a
 * caller-supplied condition string. Save and Delete deserialize a posted WlTruck, hand it to a new
 * ModelObjectDB, and copy the result's success flag and message into the reply. GetDrvCodeList
 * returns the list from WlTruckDAL.GetDrvCodeList unfiltered. No state is shared between actions;
 * each request builds its own objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.TruckMng.Helper;
using CalbeRo.Areas.TruckMng.Models.WlTruck;
using CalbeRo.Areas.TruckMng.DAL;
using HcUtility.Core;
using HcUtility.Comm;

namespace CalbeRo.Areas.TruckMng.Controllers
{
    [CalbeRo.TruckMng.Helper.JsonRequestBehavior]
    /// <summary>
    /// 车辆管理
    /// </summary>
    public class WlTruckController : Controller
    {
        /// <summary>
        /// 车辆管理
        /// </summary>
        /// <returns></returns>
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 车辆信息编辑
        /// </summary>
        /// <returns></returns>
        public ActionResult Edit()
        {
            return View();
        }



        /// <summary>
        /// 得到列表
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public JsonResult GetDataList(int start, int limit, string sort, string condition)
        {
            // The full matching list is loaded and paged in memory, so totalCount is the unpaged
            // count. For example, with start 20, limit 10 and 35 rows, rows 21–30 are returned and
            // totalCount is 35; a start past the end yields an empty list.
            List<WlTruck> list = WlTruckDAL.GetDataList(condition);

            var retList = list.Skip(start).Take(limit);

            var retJson = new
            {
                success = true,
                message = "查询成功",
                totalCount = list.Count,
                list = retList.ToList<WlTruck>()
            };

            return Json(retJson);
        }

        /// <summary>
        /// 得到单个数据
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public JsonResult GetData(string handle, string condition)
        {
            WlTruck Model = null;

            // Only the handle "edit" queries the data; any other handle returns a new, empty
            // WlTruck.
            if (handle == "edit")
            {
                List<WlTruck> list = WlTruckDAL.GetDataList(condition);
                // When several rows match the condition, only the first is used. When none match,
                // the empty model below is returned, still with success true.
                if (list.Count > 0)
                    Model = list[0];
            }

            if (Model == null)
            {
                Model = new WlTruck();
            }

            var retJson = new
            {
                success = true,
                message = "查询成功",
                data = Model
            };

            return Json(retJson);
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="opstatus"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public JsonResult Save(string opstatus, string data)
        {
            WlTruck Model = JsonConvert.Deserialize<WlTruck>(data);//添加对象类型
            // Any opstatus other than "add" or "edit", including null, marks the model for
            // deletion, so Save can also delete.
            if (opstatus == "add")
            {
                Model.DbOperationType = DbOperationType.Changed_ByNew;
            }
            else if (opstatus == "edit")
            {
                Model.DbOperationType = DbOperationType.Changed_ByModified;
            }
            else
            {
                Model.DbOperationType = DbOperationType.Changed_ByDelete;
            }

            ModelObjectDB ObjDB = new ModelObjectDB();
            // The operation type set above travels with the model into Save.
            DBResult dbresult = ObjDB.Save(Model);

            // Unlike the read actions, which always report true, success here reflects the
            // database result.
            JsonResponse res = new JsonResponse
            {
                Success = dbresult.Success,
                Message = dbresult.Message
            };

            return Json(res);
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public JsonResult Delete(string data)
        {
            WlTruck Model = JsonConvert.Deserialize<WlTruck>(data);//添加对象类型

            ModelObjectDB ObjDB = new ModelObjectDB();
            // No DbOperationType is set here; the model goes straight to ObjDB.Delete.
            DBResult dbresult = ObjDB.Delete(Model);

            JsonResponse res = new JsonResponse
            {
                Success = dbresult.Success,
                Message = dbresult.Message
            };

            return Json(res);
        }

        /// <summary>
        /// 得到司机编号
        /// </summary>
        /// <returns></returns>
        public JsonResult GetDrvCodeList()
        {
            // There is no condition or paging, so every row from the DAL is returned.
            List<WlTruckRefWlDriver> list = WlTruckDAL.GetDrvCodeList();

            var retJson = new
            {
                success = true,
                message = "查询成功",
                list = list.ToList()
            };

            return Json(retJson);
        }
    }
}
