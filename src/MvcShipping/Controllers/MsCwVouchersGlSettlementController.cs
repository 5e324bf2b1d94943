/*
 * Serves the GL settlement voucher screen and its receivable and payable edit views, plus one JSON
 * endpoint that feeds their list grid. Each view action only renders its view. GetDataList loads
 * every matching row for the session's company in one DAL call, then slices one page in memory and
 * returns it with the full row count.
 */
using System.Web.Mvc;

using CalbeRo.MvcShipping.DAL.MsCwVouchersGlSettlementDAL;
using CalbeRo.MvcShipping.Models.MsCwVouchersGlSettlementEntity;
using CalbeRo.MvcShipping.Helper;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Resources;

namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class MsCwVouchersGlSettlementController : Controller
    {
        /// <summary>
        /// 默认首页
        /// </summary>
        /// <returns></returns>
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 编辑修改信息
        /// </summary>
        /// <returns></returns>
        public ActionResult Edit()
        {
            return View();
        }

        /// <summary>
        /// 编辑修改信息
        /// </summary>
        /// <returns></returns>
        public ActionResult RecvAppEdit()
        {
            return View();
        }

        /// <summary>
        /// 编辑修改信息
        /// </summary>
        /// <returns></returns>
        public ActionResult RecvInvEdit()
        {
            return View();
        }

        /// <summary>
        /// 编辑修改信息
        /// </summary>
        /// <returns></returns>
        public ActionResult RecvBLEdit()
        {
            return View();
        }

        /// <summary>
        /// 编辑修改信息
        /// </summary>
        /// <returns></returns>
        public ActionResult PayAppEdit()
        {
            return View();
        }

        /// <summary>
        /// 编辑修改信息
        /// </summary>
        /// <returns></returns>
        public ActionResult PayBLEdit()
        {
            return View();
        }

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="start">起始页</param>
        /// <param name="limit">每页数量</param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // The company id comes from session, so the query is scoped to the signed-in company.
            // If the session has no COMPANYID, Convert.ToString returns an empty string, and that
            // empty string is what reaches the DAL.
            List<MsCwVouchersGlSettlementEntity> jsonresult = MsCwVouchersGlSettlementDAL.GetDataList(condition, Convert.ToString(Session["COMPANYID"]), sort);       
                  // start is a row offset, not a page number. With 35 rows, start=20 and limit=10,
                  // the page holds rows 21 to 30. If start is 40, Models is empty.
                  var models = jsonresult.Skip(start).Take(limit);
                // Total is the count before paging (35 in the example), so the grid can size its
                // pager while Models holds only the current page.
                string strResult = JsonConvert.Serialize(new
                {
                    Success = true,
                    Message = "查询成功",
                    Total = jsonresult.Count,
                    Models = models.ToList()
                });
                return new ContentResult { Content = strResult };
        }
    }
}
