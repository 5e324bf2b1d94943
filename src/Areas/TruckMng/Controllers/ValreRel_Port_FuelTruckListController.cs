/*
 * Backs a refuelling screen: a paged truck or card list, one card record for a form, paged detail
 * and price grids, and a combined save for the detail and price grids. Each read action gets its
 * rows from ValreRel_PortDAL, pages them in memory with Skip and Take, and returns JSON holding
 * the full count and the current page. SaveFuelDate takes four JSON arrays, the changed and the
 * removed rows of each grid, and hands all of them to ModelObjectRepository.SaveComm in one call.
 * The price query also needs the company and user IDs from the session, so that action depends on
 * a session being set.
 */
using System;
using System.Linq;
using CalbeRo.TruckMng.Helper;
using CalbeRo.Areas.TruckMng.DAL;
using CalbeRo.Areas.TruckMng.Models;
using System.CodeDom.Compiler;

using System.Web.Mvc;
using System.Collections.Generic;
using CalbeRo.Areas.TruckMng.DAL.ValreRel_Port;
using CalbeRo.Areas.TruckMng.Models.ValreRel_Port;
namespace CalbeRo.Areas.TruckMng.Controllers
{
    public class ValreRel_Port_FuelTruckListController : Controller
    {
        //GET: /TruckMng/ValreRel_Port_FuelTruckList/
        public ActionResult Index()
        {
            return View();
        }

        //GET: /TruckMng/ValreRel_Port_FuelTruckList/
        public ActionResult Edit()
        {
            return View();
        }

        /// <summary>
        /// 加油卡列表
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetFuelTruckList(int start, int limit, string sort, string condition)
        {

            // Unlike the list in other endpoints, sorting is passed to the DAL together with the
            // condition, and paging happens afterwards.
            var data = ValreRel_PortDAL.GetFuelTruckList(condition, sort);
            var pagedata = data.Skip(start).Take(limit);

            // totalCount counts every filtered row; the page holds at most limit rows beginning at
            // start.
            var jsonString = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = data.Count, data = pagedata.ToList() });
            return new ContentResult { Content = jsonString };
        }
        /// <summary>
        /// 加油卡
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetFuelTruck(string handle, string condition)
        {
            FuelTruckListmb data = null;
            // The record is looked up from the condition alone, whatever handle holds.
            data = ValreRel_PortDAL.GetFuelTruck(condition);

            if (data == null)
            {

                // A blank model replaces a missing record, so the client form always has an object
                // to bind.
                data = new FuelTruckListmb();
            }
            var jsonString = JsonConvert.Serialize(new { success = true, message = "查询成功", data = data });
            return new ContentResult { Content = jsonString };
        }

        /// <summary>
        /// 机械明细
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetFuelDate(int start, int limit, string sort, string condition)
        {
            // The detail rows are filtered and sorted by the DAL, then paged here; start=0 with
            // limit=25 returns the first 25 rows.
            var data = ValreRel_PortDAL.GetFuelDate(condition, sort);
            var pagedata = data.Skip(start).Take(limit);

            var jsonString = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = data.Count(), data = pagedata.ToList() });
            return new ContentResult { Content = jsonString };
        }
        /// <summary>
        /// 加油价格
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetFuelPrice(int start, int limit, string sort, string condition, string condition2)
        {
            // The price query takes two separate conditions plus the company and user IDs from the
            // session; ToString is called directly on both session entries.
            var data = ValreRel_PortDAL.GetFuelPrice(condition, condition2, sort, Session["COMPANYID"].ToString(), Session["USERID"].ToString());
            var pagedata = data.Skip(start).Take(limit);

            var jsonString = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = data.Count(), data = pagedata.ToList() });
            return new ContentResult { Content = jsonString };
        }
        /// <summary>
        /// 保存
        /// </summary>
        public ContentResult SaveFuelDate(string FuelDate, string FuelDateDel, string FuelPrice, string FuelPriceDel)
        {
            // FuelDate and FuelDateDel hold the changed and the removed detail rows; the listPlant
            // names refer to FuelDatemb rows.
            var listPlant = JsonConvert.Deserialize<System.Collections.Generic.List<FuelDatemb>>(FuelDate);
            var listPlantDel = JsonConvert.Deserialize<System.Collections.Generic.List<FuelDatemb>>(FuelDateDel);

            // FuelPrice and FuelPriceDel hold the changed and the removed price rows, kept in the
            // listUom variables.
            var listUom = JsonConvert.Deserialize<System.Collections.Generic.List<FuelPricemb>>(FuelPrice);
            var listUomDel = JsonConvert.Deserialize<System.Collections.Generic.List<FuelPricemb>>(FuelPriceDel);

            var tran = new CalbeRo.TruckMng.Helper.Repository.ModelObjectRepository();
            // The arguments are positional: the changed list, then the removed list, for the
            // detail rows and then for the price rows, so changing their order would pass rows to
            // the wrong role.
            var result = tran.SaveComm(
                ModelObjectConvert<FuelDatemb>.ToModelObjectList(listPlant),
                ModelObjectConvert<FuelDatemb>.ToModelObjectList(listPlantDel),

                ModelObjectConvert<FuelPricemb>.ToModelObjectList(listUom),
                ModelObjectConvert<FuelPricemb>.ToModelObjectList(listUomDel)



                );
            // Only Success and Message are returned; the saved rows are not read back, so the
            // client has to query the grids again to see the stored values.
            var re = new JsonResponse() { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(re) };
        }

    }
}
