/*
 * Serves the bank reconciliation pages. It returns book-entry (MsCtBankJournal) and statement
 * (MsCtBankStatement) rows as lists or single rows, and runs automatic matching, manual matching
 * and Delete through MsCtBankCheckingDAL. Every call passes the session company to the DAL, so
 * results and changes are scoped to the logged-in company. The three write actions first check
 * five session values and stop with a timeout message if any is blank. Every action answers with a
 * JSON string in a ContentResult carrying success and message, plus count and data for lists,
 * which the client grids read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.MvcShipping.Models;
using System.Data;
using System.Collections;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.DAL;
using HcUtility.Comm;

namespace CalbeRo.MvcShipping.Controllers
{
    /// <summary>
    /// 银行对账
    /// </summary>
    [JsonRequestBehavior]
    public class MsCtBankCheckingController : Controller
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
        /// 获取账面信息
        /// </summary>
        /// <returns>查询出的银行对账数据</returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // The DAL gets the raw condition, sort and the session user, name and company, and
            // returns every matching row; paging is not pushed to the database but done in memory
            // below.
            List<Models.MsCtBankJournal.MsCtBankJournal> require = DAL.MsCtBankCheckingDAL.MsCtBankCheckingDAL.GetDataList(condition, Convert.ToString(Session["USERID"])
                                                                                                                   , Convert.ToString(Session["SHOWNAME"])
                                                                                                                   , Convert.ToString(Session["COMPANYID"])
                                                                                                                   , sort);
            // In-memory paging: with start=20 and limit=10 the page holds rows 21 to 30 of the
            // full list, and fewer if the list is shorter.
            IEnumerable<Models.MsCtBankJournal.MsCtBankJournal> show = require.Skip(start).Take(limit);
            // count is the size of the whole result rather than the page, so the grid can work out
            // the total number of pages from it.
            string json = JsonConvert.Serialize(new
            {
                success = true
                 ,
                message = "查询成功"
                 ,
                count = require.Count
                 ,
                data = show.ToList()
            });
            return new ContentResult { Content = json };
        }

        /// <summary>
        /// 获取银行对应信息
        /// </summary>
        /// <param name="handle">默认传edit</param>
        /// <param name="condition">传回dw对应的文本gid</param>
        /// <returns>在form表格中能选中dw项</returns>
        public ContentResult GetData(string handle, string condition)
        {
            Models.MsCtBankJournal.MsCtBankJournal form = null;
            // The DAL looks up one journal row by the condition text within the session company;
            // the result is serialized as it comes back, with no check here for a missing row.
            form = DAL.MsCtBankCheckingDAL.MsCtBankCheckingDAL.GetData(condition, Convert.ToString(Session["COMPANYID"]));
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", data = form });
            return new ContentResult { Content = json };
        }

        /// <summary>
        /// 获取日记账
        /// </summary>
        /// <returns>查询出的日记账数据</returns>
        public ContentResult GetDataListStatement(int start, int limit, string sort, string condition)
        {
            // Same flow as GetDataList, but for statement rows: the full result comes back from
            // the DAL and is paged below.
            List<Models.MsCtBankStatement.MsCtBankStatement> require = DAL.MsCtBankCheckingDAL.MsCtBankCheckingDAL.GetDataListStatement(condition, Convert.ToString(Session["USERID"])
                                                                                                                   , Convert.ToString(Session["SHOWNAME"])
                                                                                                                   , Convert.ToString(Session["COMPANYID"])
                                                                                                                   , sort);
            // Same in-memory Skip/Take paging as the journal list, so start and limit are
            // zero-based offsets into the full result.
            IEnumerable<Models.MsCtBankStatement.MsCtBankStatement> show = require.Skip(start).Take(limit);
            // count again reports the full statement result, not the page length.
            string json = JsonConvert.Serialize(new
            {
                success = true
                 ,
                message = "查询成功"
                 ,
                count = require.Count
                 ,
                data = show.ToList()
            });
            return new ContentResult { Content = json };
        }

        /// <summary>
        /// 获取dw的一行记录内容
        /// </summary>
        /// <param name="handle">默认传edit</param>
        /// <param name="condition">传回dw对应的文本gid</param>
        /// <returns>在form表格中能选中dw项</returns>
        public ContentResult GetDataStatement(string handle, string condition)
        {
            Models.MsCtBankStatement.MsCtBankStatement form = null;
            // Looks up a single statement row by condition within the session company and returns
            // it unchanged as data.
            form = DAL.MsCtBankCheckingDAL.MsCtBankCheckingDAL.GetDataStatement(condition, Convert.ToString(Session["COMPANYID"]));
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", data = form });
            return new ContentResult { Content = json };
        }

        /// <summary>
        /// b1:系统自动检查
        /// </summary>
        /// <param name="s">查询条件</param>
        /// <returns>检查日记账是否已经对账</returns>
        public ContentResult onAutoClick(string sACCGID, string sVOUDATE, string sVOUDATEend, string sDaysOf, string sCbSETTLETYPE, string sCbBILLNO, string sCbVOUDATE)
        {
            //判断session是否过期
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" || Convert.ToString(Session["USERID"]).Trim() == ""
                || Convert.ToString(Session["CODENAME"]).Trim() == ""
                || Convert.ToString(Session["SHOWNAME"]).Trim() == ""
                || Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                // Convert.ToString turns a missing session key into an empty string, so absent and
                // blank values both count as expired, and the method returns before the DAL is
                // touched.
                JsonResponse jsonerr = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(jsonerr) };
            }
            else
            {
                //检查操作返回
                DBResult result = DAL.MsCtBankCheckingDAL.MsCtBankCheckingDAL.onAutoClick(sACCGID, sVOUDATE, sVOUDATEend, sDaysOf, sCbSETTLETYPE, sCbBILLNO, sCbVOUDATE
                                                                                      , Convert.ToString(Session["COMPANYID"])
                                                                                      , Convert.ToString(Session["USERID"]));
                // The DAL's success flag and message are passed to the client unchanged; this
                // layer adds no matching logic of its own.
                JsonResponse puttepend = new JsonResponse { Success = result.Success, Message = result.Message };
                return new ContentResult { Content = JsonConvert.Serialize(puttepend) };
            }
        }

        /// <summary>
        /// b2:手工对账
        /// </summary>
        /// <param name="s">查询条件</param>
        /// <returns>检查日记账是否已经对账</returns>
        public ContentResult onAddClick(string gidJ, string gidS, string sACCGID, string sVOUDATE)
        {
            //判断session是否过期
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" || Convert.ToString(Session["USERID"]).Trim() == ""
                || Convert.ToString(Session["CODENAME"]).Trim() == ""
                || Convert.ToString(Session["SHOWNAME"]).Trim() == ""
                || Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                // Same expiry rule as onAutoClick: a blank company, user, code name, show name or
                // department ends the request before any matching is attempted.
                JsonResponse jsonerr = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(jsonerr) };
            }
            else
            {
                //检查操作返回
                DBResult result = DAL.MsCtBankCheckingDAL.MsCtBankCheckingDAL.onAddClick(gidJ, gidS, sACCGID, sVOUDATE
                                                                                      , Convert.ToString(Session["COMPANYID"])
                                                                                      , Convert.ToString(Session["USERID"]));
                // Manual matching hands the chosen journal and statement gids, account and voucher
                // date to the DAL along with company and user, and relays its verdict.
                JsonResponse puttepend = new JsonResponse { Success = result.Success, Message = result.Message };
                return new ContentResult { Content = JsonConvert.Serialize(puttepend) };
            }
        }

        /// <summary>
        /// b3:数据状态（限第一个post）
        /// </summary>
        /// <param name="s">查询条件</param>
        /// <returns>检查日记账是否已经对账</returns>
        public ContentResult Delete(string gidJ, string gidS, string sql, string sCbVOUDATE, string sACCGID)
        {
            //判断session是否过期
            if (Convert.ToString(Session["COMPANYID"]).Trim() == "" || Convert.ToString(Session["USERID"]).Trim() == ""
                || Convert.ToString(Session["CODENAME"]).Trim() == ""
                || Convert.ToString(Session["SHOWNAME"]).Trim() == ""
                || Convert.ToString(Session["DEPTNAME"]).Trim() == "")
            {
                // Same session check as the other write actions, so an expired login never reaches
                // the DAL.
                JsonResponse jsonerr = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(jsonerr) };
            }
            else
            {
                //检查操作返回
                DBResult result = DAL.MsCtBankCheckingDAL.MsCtBankCheckingDAL.Delete(gidJ, gidS, sql, sCbVOUDATE, sACCGID
                                                                                      , Convert.ToString(Session["COMPANYID"])
                                                                                      , Convert.ToString(Session["USERID"]));
                // Both gids, the sql text, voucher date and account are passed straight to the DAL
                // with company and user; only the DAL's success and message reach the client.
                JsonResponse puttepend = new JsonResponse { Success = result.Success, Message = result.Message };
                return new ContentResult { Content = JsonConvert.Serialize(puttepend) };
            }
        }
    }
}
