/*
 * Serves JSON for report grids by passing the client's condition, sort and sTYPE, plus the
 * session's USERID, SHOWNAME and COMPANYID, to RptCtBankJSCheckingDAL and wrapping the result in a
 * success envelope. GetDataList and GetDataList2 page MsCtBankJournal and MsCtBankStatement lists
 * in memory. The Str actions return a single DAL string with no paging. Index and Edit return only
 * views.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Mvc.Ajax;
using CalbeRo.MvcShipping.DAL.RptCtBankJSCheckingDAL;
using CalbeRo.MvcShipping.Models.MsCtBankJournal;
using CalbeRo.MvcShipping.Models.MsCtBankStatement;
using CalbeRo.MvcShipping.Helper;

namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class RptCtBankJSCheckingController : Controller
    {
        /// <summary>
        /// Returns the view with no model, so any grid data it shows comes from later requests to
        /// the JSON actions below.
        /// </summary>
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// Also renders without a model.
        /// </summary>
        public ActionResult Edit()
        {
            return View();
        }

        #region ==========GetDataList========== 获取数据列表
        /// <summary>
        /// 获取数据列表
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // Convert.ToString turns a missing session key into an empty string rather than null,
            // so the DAL call still runs when the session has expired. The DAL returns every
            // matching row.
            List<MsCtBankJournal> list = RptCtBankJSCheckingDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            // Paging happens after the full load: start=20 and limit=10 return rows 20–29, and a
            // start past the end gives an empty page.
            var query = list.Skip(start).Take(limit);
            // total is the count before paging, so the client can work out the number of pages
            // even though data holds only one page.
            string result = JsonConvert.Serialize(new { success = true, message = "查询成功", total = list.Count, data = query.ToList() });
            ContentResult crst = new ContentResult();
            crst.Content = result;
            return crst;
        }
        #endregion

        #region ==========GetDataList2========== 获取数据列表
        /// <summary>
        /// 获取数据列表
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDataList2(int start, int limit, string sort, string condition)
        {
            // Follows the same flow as GetDataList, but reads MsCtBankStatement rows from
            // GetDataList2.
            List<MsCtBankStatement> list = RptCtBankJSCheckingDAL.GetDataList2(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]),sort);
            var query = list.Skip(start).Take(limit);
            string result = JsonConvert.Serialize(new { success = true, message = "查询成功", total = list.Count, data = query.ToList() });
            ContentResult crst = new ContentResult();
            crst.Content = result;
            return crst;
        }
        #endregion

        #region ==========GetDataListStr========== 获取数据列表
        /// <summary>
        /// 获取数据列表
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="sTYPE"></param>
        /// <returns></returns>
        public ContentResult GetDataListStr(string condition, string sTYPE)
        {
            // The DAL result is one string, selected by sTYPE, and is placed in data unchanged;
            // there is no total and no paging.
            string query = RptCtBankJSCheckingDAL.GetDataListStr(condition, sTYPE, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            string result = JsonConvert.Serialize(new { success = true, message = "查询成功", data = query });
            ContentResult crst = new ContentResult();
            crst.Content = result;
            return crst;
        }
        #endregion

        #region ==========GetDataListStr2========== 获取数据列表
        /// <summary>
        /// 获取数据列表
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="sTYPE"></param>
        /// <returns></returns>
        public ContentResult GetDataListStr2(string condition, string sTYPE)
        {
            // Follows the same pattern as GetDataListStr, but calls GetDataListStr2 with the same
            // arguments in the same order.
            string query = RptCtBankJSCheckingDAL.GetDataListStr2(condition, sTYPE, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            string result = JsonConvert.Serialize(new { success = true, message = "查询成功", data = query });
            ContentResult crst = new ContentResult();
            crst.Content = result;
            return crst;
        }
        #endregion
    }
}
