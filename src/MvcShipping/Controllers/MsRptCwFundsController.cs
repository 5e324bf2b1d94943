/*
 * Serves the funds report page and two JSON queries. ListData returns the detail rows, passing the
 * filter and sort text together with the user and company from the session. SumListData returns
 * the totals rows from only the two condition strings. Both calls go through MsRptOpProfitZouDAL
 * in the CwFunds DAL namespace, and both results are wrapped in a success/message/data envelope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models.MsRptCwFunds;
using CalbeRo.Areas.MvcShipping.DAL.MsRptCwFundsDAL;

namespace CalbeRo.MvcShipping.Controllers
{
    [CalbeRo.MvcShipping.Helper.JsonRequestBehavior]
    public class MsRptCwFundsController : Controller
    {
        //
        // GET: /MsRptCwFunds/

        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 获取资金数据
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public ContentResult ListData(string condition, string sort, string startdate,
            string account, string printstr)
        {
            // USERID, SHOWNAME and COMPANYID are read from the session here rather than taken from
            // the request; a missing key arrives at the DAL as an empty string.
            List<CwFunds> cwFunds = MsRptOpProfitZouDAL.ListData(
                condition,
                sort,
                startdate,
                account,
                Convert.ToString(Session["USERID"]),
                Convert.ToString(Session["SHOWNAME"]),
                Convert.ToString(Session["COMPANYID"])
            );
            // Unlike the status-code lists, this envelope carries no total field.
            string jsonContent = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                data = cwFunds.ToList<CwFunds>()
            });
            ContentResult rvalue = new ContentResult { Content = jsonContent };
            return rvalue;
        }

        /// <summary>
        /// 获取资金合计数据
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="nocondition"></param>
        /// <returns></returns>
        public ContentResult SumListData(string condition, string nocondition)
        {
            // No session values are passed here, so the totals depend only on condition and
            // nocondition.
            List<CwFundsSum> cwFunds = MsRptOpProfitZouDAL.GetSumData(
                condition, nocondition
            );
            string jsonContent = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                data = cwFunds.ToList<CwFundsSum>()
            });
            ContentResult rvalue = new ContentResult { Content = jsonContent };
            return rvalue;
        }

    }
}
