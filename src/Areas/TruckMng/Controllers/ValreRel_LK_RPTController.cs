/*
 * Serves the report pages of the TruckMng area. Index returns the page view. Each Get action
 * passes the client's condition string to a ValreRel_LKPCDAL query, wraps the returned rows in a
 * ResultMessage envelope and sends the serialized text back. No action keeps state between
 * requests, so they can be called in any order. Four of the variance reports share the
 * ValreRel_LK_CargoDoRPT2mb row type. The loading statistics and the general document variance
 * report each use their own row type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.Areas.TruckMng.DAL.ValreRel_LKPC;
using CalbeRo.Areas.TruckMng.Models.ValreRelPc;
using CalbeRo.TruckMng.Helper;

namespace CalbeRo.Areas.TruckMng.Controllers
{
    /// <summary>
    /// The attribute is declared on the class, so it applies to every action below, Index included.
    /// </summary>
    [CalbeRo.TruckMng.Helper.JsonRequestBehavior]
    public class ValreRel_LK_RPTController : Controller
    {
        //
        // GET: /TruckMng/ValreRel_LK_RPT/

        public ActionResult Index()
        {
            // Renders the default view for this action with no model, so report data reaches the
            // page only through the Get actions.
            return View();
        }

        /// <summary>
        /// 装柜统计   获取列表
        /// </summary>
        /// <param name="start">start</param>
        /// <param name="limit">limit</param>
        /// <param name="sort">排序</param>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public ContentResult GetPCDetailList(int start, int limit, string sort, string condition)
        {
            // Only the condition string is handed to the query, so which rows come back is decided
            // inside the data layer.
            var dts = ValreRel_LKPCDAL.GetCargoRPTList(condition);

            // The envelope fields are, in order: success flag, message, total count and rows. The
            // count is the number of rows fetched, so a query yielding 25 rows gives a count of
            // 25. The flag is always true here, because a failing query throws out of the action
            // instead of producing a false envelope.
            var result = new ResultMessage<bool, string, int, List<ValreRel_LK_CargoRPTmb>>(true, "查询成功", dts.Count, dts.ToList());

            // Serialization goes through the project's JsonConvert helper.
            string json = JsonConvert.Serialize(result);

            // The serialized envelope is returned as raw content instead of through a JsonResult.
            return new ContentResult { Content = json };

        }

        /// <summary>
        ///  信保单品匹配统计 （通用单证差异统计）
        /// </summary>
        /// <param name="start">start</param>
        /// <param name="limit">limit</param>
        /// <param name="sort">排序</param>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public ContentResult GetCargoDoList(int start, int limit, string sort, string condition)
        {
            // Same steps as GetPCDetailList, but the rows come from the general document variance
            // query and use the ValreRel_LK_CargoDoRPTmb type.
            var dts = ValreRel_LKPCDAL.GetCargoDoRPTList(condition);

            var result = new ResultMessage<bool, string, int, List<ValreRel_LK_CargoDoRPTmb>>(true, "查询成功", dts.Count, dts.ToList());

            string json = JsonConvert.Serialize(result);

            return new ContentResult { Content = json };

        }

        /// <summary>
        ///  信保单品匹配统计（装柜时间差异统计）
        /// </summary>
        /// <param name="start">start</param>
        /// <param name="limit">limit</param>
        /// <param name="sort">排序</param>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public ContentResult GetCargoDoRPT_EXPDATE(int start, int limit, string sort, string condition)
        {
            // The rows of this loading-time variance query share ValreRel_LK_CargoDoRPT2mb with
            // the place-name, plate and driver-name reports, so all four use one row layout.
            var dts = ValreRel_LKPCDAL.GetCargoDoRPT_EXPDATE(condition);

            var result = new ResultMessage<bool, string, int, List<ValreRel_LK_CargoDoRPT2mb>>(true, "查询成功", dts.Count, dts.ToList());

            string json = JsonConvert.Serialize(result);

            return new ContentResult { Content = json };

        }

        /// <summary>
        /// 信保单品匹配统计 (装柜英文地点名)
        /// </summary>
        /// <param name="start">start</param>
        /// <param name="limit">limit</param>
        /// <param name="sort">排序</param>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public ContentResult GetCargoDoRPT_POINT(int start, int limit, string sort, string condition)
        {
            // Same envelope and row type as the loading-time report, filled from the loading
            // place-name query.
            var dts = ValreRel_LKPCDAL.GetCargoDoRPT_POINT(condition);

            var result = new ResultMessage<bool, string, int, List<ValreRel_LK_CargoDoRPT2mb>>(true, "查询成功", dts.Count, dts.ToList());

            string json = JsonConvert.Serialize(result);

            return new ContentResult { Content = json };

        }

        /// <summary>
        /// 信保单品匹配统计 (车牌不一致部分统计)
        /// </summary>
        /// <param name="start">start</param>
        /// <param name="limit">limit</param>
        /// <param name="sort">排序</param>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public ContentResult GetCargoDoRPT_TRUCKNO(int start, int limit, string sort, string condition)
        {
            // Rows come from the plate-mismatch query.
            var dts = ValreRel_LKPCDAL.GetCargoDoRPT_TRUCKNO(condition);

            var result = new ResultMessage<bool, string, int, List<ValreRel_LK_CargoDoRPT2mb>>(true, "查询成功", dts.Count, dts.ToList());

            string json = JsonConvert.Serialize(result);

            return new ContentResult { Content = json };

        }

        /// <summary>
        /// 信保单品匹配统计 (司机姓名不一致部分统计)
        /// </summary>
        /// <param name="start">start</param>
        /// <param name="limit">limit</param>
        /// <param name="sort">排序</param>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public ContentResult GetCargoDoRPT_DRVNAME(int start, int limit, string sort, string condition)
        {
            // Rows come from the driver-name mismatch query; the steps are the same as in the
            // other variance actions.
            var dts = ValreRel_LKPCDAL.GetCargoDoRPT_DRVNAME(condition);

            var result = new ResultMessage<bool, string, int, List<ValreRel_LK_CargoDoRPT2mb>>(true, "查询成功", dts.Count, dts.ToList());

            string json = JsonConvert.Serialize(result);

            return new ContentResult { Content = json };

        }
    }
}
