/*
 * Serves a sales-balance profit-share report to the browser as JSON. The list and string queries
 * hand the request's filters to the DAL together with the session's user ID, display name and
 * company ID. Two further actions apply or undo fees on posted profit rows. Every action reads the
 * session, and a missing key becomes an empty string through Convert.ToString. Responses are
 * serialized by hand into a ContentResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models.MsOpBillProfit;
using CalbeRo.MvcShipping.DAL.MsRptSaleBalProfitShareDAL;

namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class MsRptSaleBalProfitShareController : Controller
    {
        //
        // GET: /MsRptSaleBalProfitShare/
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// Asks the DAL for the whole filtered, sorted list and then pages it in memory, so each
        /// page request reruns the full query.
        /// </summary>
        public ContentResult BsListData(int start, int limit, string condition, string stlcondition,bool isdrzero,string dcondition, string sort, string printstr, string sortstr)
        {
            var bslist = MsRptSaleBalProfitShareDAL.GetDataList(condition, stlcondition, dcondition, isdrzero,
                Convert.ToString(Session["USERID"]),
                Convert.ToString(Session["SHOWNAME"]),
                Convert.ToString(Session["COMPANYID"]),
                sort);

            // With start 20 and limit 10, items 21 to 30 are returned, while totalcount below
            // still reports the size of the unpaged list.
            var result = bslist.Skip(start).Take(limit);

            var jsonResult = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalcount = bslist.Count,
                data = result.ToList()
            });

            return new ContentResult { Content = jsonResult };
        }
        
        /// <summary>
        /// Takes the same filters as BsListData except dcondition and returns the DAL's string
        /// result as data, with no paging applied.
        /// </summary>
        public ContentResult GetDataListStr(int start, int limit, string condition, string stlcondition,bool isdrzero, string sort, string printstr, string sortstr)
        {
            var fitStr = MsRptSaleBalProfitShareDAL.GetDataListStr(condition, stlcondition,isdrzero,
                                                 Convert.ToString(Session["USERID"]),
                                                 Convert.ToString(Session["SHOWNAME"]),
                                                 Convert.ToString(Session["COMPANYID"]),
                                                 sort);

            var jsonResult = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                data = fitStr
            });

            return new ContentResult { Content = jsonResult };
        }

        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult SetFee(string data)
        {
            // The data parameter must be a JSON array of MsOpBillProfit rows.
            var profitList = JsonConvert.Deserialize<List<MsOpBillProfit>>(data);
            // Only the DAL's Success and Message are passed back to the client.
            var result = MsRptSaleBalProfitShareDAL.SetFee(profitList, Convert.ToString(Session["USERID"]));
            var resultrecord = new JsonResponse() { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(resultrecord) };
        }

        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult CancelSetFee(string data)
        {
            var profitList = JsonConvert.Deserialize<List<MsOpBillProfit>>(data);
            // Follows the same path as SetFee but calls CancelSetFee.
            var result = MsRptSaleBalProfitShareDAL.CancelSetFee(profitList, Convert.ToString(Session["USERID"]));
            var resultrecord = new JsonResponse() { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(resultrecord) };
        }
    }
}
