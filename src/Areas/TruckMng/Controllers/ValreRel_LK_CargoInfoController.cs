/*
 * Serves a cargo-detail grid and its editor. Index and Edit only return views. GetDataList queries
 * ValreRel_LKPCDAL.GetCargoInfoList with both condition and sort, then pages the result in memory.
 * Save takes two JSON arrays, one of rows to write and one of rows to remove, converts both to
 * model-object lists, and hands them to ModelObjectRepository.SaveComm in one call. It reports
 * that call's outcome as Success/Message JSON.
 */
using HcUtility.Comm;
using HcUtility.Core;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Helper.Repository;
using CalbeRo.Areas.TruckMng.DAL.ValreRel_LKPC;
using CalbeRo.Areas.TruckMng.Models.ValreRelPc;

namespace CalbeRo.Areas.TruckMng.Controllers
{
    public class ValreRel_LK_CargoInfoController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult Edit()
        {
            return View();
        }
        /// <summary>
        ///获取货物详情列表
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // Here sort goes to the data layer, so rows are ordered before paging; totalCount
            // still counts every row the condition matched.
            List<ValreRel_LK_CargoInfomb> list = ValreRel_LKPCDAL.GetCargoInfoList(condition, sort);

            // Example: start 50, limit 25 over 60 rows returns rows 50–59.
            var page = list.Skip(start)
                        .Take(limit);

            string result = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",

                totalCount = list.Count,
                myObject = page.ToList<ValreRel_LK_CargoInfomb>(),
            });
            return new ContentResult { Content = result };
        }
        /// <summary>
        /// 保存货物详情数据
        /// </summary>
        /// <param name="Body">要保存的货物详情</param>
        /// <param name="DelBody">要删除的货物详情</param>
        /// <returns></returns>
        public ContentResult Save(string Body, string DelBody)
        {
            // Body and DelBody are each expected to be a JSON array of cargo rows; DelBody lists
            // the rows the editor removed.
            List<ValreRel_LK_CargoInfomb> list = JsonConvert.Deserialize<List<ValreRel_LK_CargoInfomb>>(Body);
            List<ValreRel_LK_CargoInfomb> delList = JsonConvert.Deserialize<List<ValreRel_LK_CargoInfomb>>(DelBody);
            ModelObjectRepository repo = new ModelObjectRepository();
            // Writes and deletions go through a single SaveComm call, so one DBResult describes
            // both.
            DBResult result = repo.SaveComm(ModelObjectConvert<ValreRel_LK_CargoInfomb>.ToModelObjectList(list), ModelObjectConvert<ValreRel_LK_CargoInfomb>.ToModelObjectList(delList));

            JsonResponse jsonResponse = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };

            return new ContentResult()
            {
                Content = JsonConvert.Serialize(jsonResponse)
            };
        }
    }
}
