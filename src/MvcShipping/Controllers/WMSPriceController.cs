/*
 * Backs the warehouse price grid with paged listing, batch saving and batch deletion of WMSPricemb
 * rows. Listing reads the whole result from WMSDAL and pages it in memory. Saving decides for each
 * row whether it is new by its GID, gives new rows a key and writes the list in one SaveHead call,
 * while deletion removes saved rows one at a time. Serialization and response types come from the
 * TruckMng helpers rather than the MvcShipping ones.
 */
using System;
using System.Collections.Generic;
using System . Linq ;
using System . Text ;
using System . Web ;
using System . Web . Mvc ;
using CalbeRo .MvcShipping .Models .CodeAirPort ;
using CalbeRo .MvcShipping .DAL .MsCodeAirPort ;
using CalbeRo .MvcShipping .Helper ;
using HcUtility .Core ;
using HcUtility .Comm ;
using CalbeRo .MvcShipping .Models .WMS ;
using CalbeRo .MvcShipping .DAL .WMS;
using CalbeRo .TruckMng .Helper;
using CalbeRo.TruckMng.Helper.Repository;

namespace CalbeRo.MvcShipping.Controllers
{

     [CalbeRo.TruckMng.Helper.JsonRequestBehavior]
    public class WMSPriceController : Controller
    {
        //
        // GET: /WMSPrice/

        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 获取数据列表
        /// </summary>
        /// <param name="start">分页条件-开始记录位置，从0开始</param>
        /// <param name="limit">分页条件-每页最多记录数</param>
        /// <param name="condition">查询条件</param>
        /// <param name="sort">排序</param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            var dslist = WMSDAL.GetPriceList(condition, sort);
            // Paging runs after the full query, so count below is the total before paging; for
            // example start=20 and limit=10 return rows 21 to 30.
            var pagelist = dslist.Skip(start).Take(limit);

            string strJson = TruckMng.Helper.JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                count = dslist.Count,
                data = pagelist.ToList()
            });
            return new ContentResult { Content = strJson };
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="data">要保存的数据实体Json格式</param>
        /// <returns></returns>
        public ContentResult SaveList(string data)
        {
            List<WMSPricemb> dslist = TruckMng.Helper.JsonConvert.Deserialize<List<WMSPricemb>>(data);
            foreach (WMSPricemb item in dslist)
            {
                if (!string.IsNullOrEmpty(item.PRICEDATE))
                {
                    // Replaces the T that ISO-style date-time text carries between date and time
                    // with a space.
                    item.PRICEDATE = item.PRICEDATE.Replace("T", " ");
                }
                // A GID that is empty or * marks a row the client has not saved yet.
                if (item.GID == "" || item.GID == "*")//新增数据
                {
                    item.DbOperationType = DbOperationType.Create;
                    item.ModelUIStatus = "I";
                    // New rows get a fresh key in the N format, which is 32 hex digits with no
                    // hyphens.
                    item.GID = Guid.NewGuid().ToString("N").ToString();
                }
                else
                {
                    item.DbOperationType = DbOperationType.Update;
                    item.ModelUIStatus = "E";
                }
            }
            DBResult dbResult = new DBResult();
            List<ModelObjectBase> lists = CalbeRo.MvcShipping.Helper.ModelObjectConvert<WMSPricemb>.ToModelObjectList(dslist);
            ModelObjectRepository rep = new ModelObjectRepository();
            // All rows, new and edited, go to the repository in one SaveHead call, which returns
            // one result for the batch.
            dbResult = rep.SaveHead(lists);

            TruckMng.Helper.JsonResponse msg = new TruckMng.Helper.JsonResponse()
            {
                Success = dbResult.Success, //操作结果状态
                Message = dbResult.Message, //操作结果消息
            };
            return new ContentResult { Content = TruckMng.Helper.JsonConvert.Serialize(msg) };
        }

        /// <summary>
        /// 删除操作
        /// </summary>
        /// <param name="data">要删除的实体转成的Json格式</param>
        /// <returns></returns>
        public ContentResult Delete(string data)
        {
            List<WMSPricemb> dslist = TruckMng.Helper.JsonConvert.Deserialize<List<WMSPricemb>>(data);
            DBResult dbResult = new DBResult();

            foreach (var item in dslist)
            {
                // Rows without a stored key are skipped, since nothing exists to delete for them.
                if (item.GID == "" || item.GID == "*") continue;
                ModelObjectDBBill objDB = new ModelObjectDBBill();
                // Each delete overwrites dbResult, so the response reports only the last deleted
                // row; if every row is skipped or the list is empty, the DBResult created above is
                // returned unchanged.
                dbResult = objDB.Delete(item);
            }


            TruckMng.Helper.JsonResponse msg = new TruckMng.Helper.JsonResponse()
            {
                Success = dbResult.Success, //操作结果状态
                Message = dbResult.Message //操作结果消息
            };

            return new ContentResult { Content = TruckMng.Helper.JsonConvert.Serialize(msg) };
        }



    }
}
