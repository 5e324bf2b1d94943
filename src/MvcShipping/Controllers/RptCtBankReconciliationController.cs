/*
 * Serves a bank reconciliation report. Both JSON actions pass the account GID, currency number and
 * voucher date filters, together with the session user ID, show name and company, to
 * RptCtBankReconciliationDAL. GetDataList returns the resulting rows paged in memory.
 * GetDataListStr returns, as data, the SQL string the DAL builds for the same filters plus a type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.MvcShipping.Models;
using CalbeRo.EntityDA;
using Microsoft.Practices.EnterpriseLibrary.Data;

using CalbeRo.MvcShipping.Models.RptCtBankReconciliation;
using CalbeRo.MvcShipping.DAL.RptCtBankReconciliationDAL;
using CalbeRo.MvcShipping.DAL;
using HcUtility.Comm;
using CalbeRo.MvcShipping.Helper;

namespace CalbeRo.MvcShipping.Controllers
{
    [JsonRequestBehavior]
    public class RptCtBankReconciliationController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }

        

        //编辑页面
        public ActionResult Edit()
        {
            return View();
        }

        public ContentResult GetDataList(int start, int limit, string sort, string sACCGID, string sFCYNO, string sVOUDATE)
        {
            List<RptCtBankReconciliation> getList = RptCtBankReconciliationDAL.GetDataList(sACCGID, sFCYNO, sVOUDATE
                , Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);

            // Paging is applied after the full report is built, so totalCount is the unpaged row
            // count; for example, start=0 and limit=50 returns the first 50 rows.
            var rows = getList.Skip(start).Take(limit);
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = getList.Count, list = rows.ToList() });
            return new ContentResult { Content = json };
        }

        //获取前端传入的语句
        public ContentResult GetDataListStr(string sACCGID, string sFCYNO, string sVOUDATE, string sTYPE)
        {
            string SQL = RptCtBankReconciliationDAL.GetDataListStr(sACCGID, sFCYNO, sVOUDATE, sTYPE
                , Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));

            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", data = SQL });
            return new ContentResult { Content = json };
        }
    }
}
