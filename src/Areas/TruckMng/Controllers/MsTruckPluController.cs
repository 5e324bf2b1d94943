/*
 * Create, read, update and delete endpoints for MsTruckPlu records, plus a list of units for the
 * edit form. All results are JSON text. GetDataList and GetData read through MsTruckPluDAL, and
 * only the list passes the sort on. Save marks the posted record with an operation type and stamps
 * the user and time on add. It writes the record with ModelObjectDB, then reloads it by PluCode
 * for the response. Delete removes the posted record directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.TruckMng.Helper;
using HcUtility.Core;
using HcUtility.Comm;
using CalbeRo.Areas.TruckMng.Models.MsTruckPlu;
using CalbeRo.Areas.TruckMng.Models;
using CalbeRo.Areas.TruckMng.DAL.MsTruckPlu;

namespace CalbeRo.Areas.TruckMng.Controllers
{
    [JsonRequestBehavior]
    public class MsTruckPluController : Controller
    {

        /// <summary>
        /// 单据列表
        /// </summary>
        /// <returns></returns>
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 单据编辑
        /// </summary>
        /// <returns></returns>
        public ActionResult Edit()
        {
            return View();
        }

        #region 数据交互

        /// <summary>
        /// 获取单据列表
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {

            // Unlike the other list endpoints, sort goes to the DAL here. Paging still happens in
            // memory, after the whole filtered list is loaded.
            List<MsTruckPlu> list = MsTruckPluDAL.GetDataList(condition, sort);

            // totalCount is the size of the full list, not of the page. For example, 7 rows with
            // start 5 and limit 5 returns 2 rows and totalCount 7.
            var rentitys = list.Skip(start).Take(limit);

            var jsonResult = new { Success = true, Message = "查询成功", totalCount = list.Count, Data = rentitys.ToList() };

            return new ContentResult
            {
                Content = JsonConvert.Serialize(jsonResult)
            };
        }

        /// <summary>
        /// 获取单据数据
        /// </summary>
        /// <returns></returns>
        public ContentResult GetData(string handle, string condition)
        {
            MsTruckPlu head = null;

            // Only "edit" looks up an existing record. Otherwise, or when the filter finds
            // nothing, a blank MsTruckPlu is returned.
            if (handle == "edit")
            {
                // Passing null for sort leaves the order to the DAL, and only the first row is
                // used.
                List<MsTruckPlu> list = MsTruckPluDAL.GetDataList(condition, null);
                if (list.Count > 0)
                    head = list[0];
            }

            if (head == null)
            {
                head = new MsTruckPlu();
            }

            var jsonResult = new { Success = true, Message = "查询成功", Data = head };

            return new ContentResult()
            {
                Content = JsonConvert.Serialize(jsonResult)
            };
        }


        /// <summary>
        /// 保存单据
        /// </summary>
        /// <param name="opstatus"></param>
        /// <param name="data"></param>
        /// <returns></returns> 
        public ContentResult Save(string opstatus, string data)
        {
            MsTruckPlu head = JsonConvert.Deserialize<MsTruckPlu>(data);
            // Any opstatus other than "add" or "edit", including null, marks the record for
            // deletion.
            if (opstatus == "add")
            {
                head.DbOperationType = HcUtility.Comm.DbOperationType.Add;
                // The entering user's code and name come from cookies, and LrDate is the server's
                // local time. This only happens on add, so edits keep the stored values the client
                // posts back.
                head.UserCode = CalbeRo.TruckMng.Comm.Cookie.CookieConfig.GetCookie_UserCode(Request);
                head.UserName = CalbeRo.TruckMng.Comm.Cookie.CookieConfig.GetCookie_UserName(Request);
                head.LrDate = DateTime.Now;
            }
            else if (opstatus == "edit")
            {
                head.DbOperationType = HcUtility.Comm.DbOperationType.Update;
            }
            else
            {
                head.DbOperationType = HcUtility.Comm.DbOperationType.Delete;
            }

            ModelObjectDB db = new ModelObjectDB();
            // Data is filled in below even if the save fails, so the client should check Success
            // first.
            DBResult dbResult = db.Save(head, "");
            JsonResponse jsonResult = new JsonResponse
            {
                Success = dbResult.Success,
                Message = dbResult.Message,
                Data = MsTruckPluDAL.GetData("PluCode='" + (head.PluCode ?? "").Replace("'", "''") + "'")
            };
            return new ContentResult()
            {
                Content = JsonConvert.Serialize(jsonResult)
            };

        }


        /// <summary>
        /// 删除
        /// </summary> 
        public ContentResult Delete(string data)
        {
            MsTruckPlu head = JsonConvert.Deserialize<MsTruckPlu>(data);

            ModelObjectDB db = new ModelObjectDB();
            // The posted record is deleted as is, whatever its DbOperationType.
            DBResult dbResult = db.Delete(head);
            JsonResponse jsonResult = new JsonResponse
            {
                Success = dbResult.Success,
                Message = dbResult.Message
            };
            return new ContentResult()
            {
                Content = JsonConvert.Serialize(jsonResult)
            };

        }


        /// <summary>
        /// 获取计量单位
        /// </summary>
        /// <returns></returns>
        public ContentResult GetUnitList()
        {
            // The list of units comes from the DAL with no filter or paging.
            List<MsTruckPluRefSysEnumValue> list = MsTruckPluDAL.GetUnitList();

            var jsonResult = new { Success = true, Message = "查询成功", Data = list.ToList() };

            return new ContentResult()
            {
                Content = JsonConvert.Serialize(jsonResult)
            };
        }

        #endregion
    }
}
