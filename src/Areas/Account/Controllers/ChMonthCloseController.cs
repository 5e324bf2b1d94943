/*
 * Serves a month-close page scoped to the session's company. GetNowPeriod loads a Period through
 * the DAL and returns it as JSON. Save runs a close operation for the session's user and returns
 * its outcome together with freshly reloaded period data.
 */
using System;
using System.Web;
using System.Web.Mvc;
using CalbeRo.MvcShipping.DAL.ChMonthCloseDAL;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.Areas.Account.Models.ChMonthClose;

namespace CalbeRo.Areas.Account.Controllers
{
    [JsonRequestBehavior]
    public class ChMonthCloseController : Controller
    {
        // GET: /Account/ChMonthClose/

        public ActionResult Index()
        {
            return View();
        }

        public ContentResult GetNowPeriod(string condition)
        {
            Period data = null;
            // The client's condition passes through SqlCondition.Checked before reaching the DAL;
            // the company always comes from the session, never from the request.
            data = ChMonthCloseDAL.GetData(SqlCondition.Checked(condition), Convert.ToString(Session["COMPANYID"]));
            var json  = JsonConvert.Serialize(new { success = true, message = "查询成功", Data = data });
            return new ContentResult { Content = json };
        }

        public ContentResult Save(string data, string type)
        {
            // Convert.ToString turns a missing session key into an empty string, so absent or
            // blank values all take this early return before any data is read.
            if (Convert.ToString(Session["COMPANYID"]).ToString().Trim() == "" ||
                Convert.ToString(Session["USERID"]).ToString().Trim() == "" ||
                Convert.ToString(Session["CODENAME"]).ToString().Trim() == "" ||
                Convert.ToString(Session["SHOWNAME"]).ToString().Trim() == "" ||
                Convert.ToString(Session["DEPTNAME"]).ToString().Trim() == "") 
            {
                var dataResp = new JsonResponse { Success = false, Message = "登录超时，请退出系统重新登录！" };
                return new ContentResult { Content = JsonConvert.Serialize(dataResp) };
            }

            var dtl = JsonConvert.Deserialize<Period>(data);

            var dbRes = ChMonthCloseDAL.MonthClose(dtl, type, Convert.ToString(Session["COMPANYID"]), Convert.ToString(Session["USERID"]));
            // The "1=1" condition reloads without extra filtering, and it runs even when the close
            // fails, so the client always receives the current state.
            var resp = new JsonResponse { Success = dbRes.Success, Message = dbRes.Message, Data = ChMonthCloseDAL.GetData("1=1", Convert.ToString(Session["COMPANYID"])) };
            return new ContentResult { Content = JsonConvert.Serialize(resp) };
        }
    }
}
