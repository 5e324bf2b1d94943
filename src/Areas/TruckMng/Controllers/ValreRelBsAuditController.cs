/*
 * Serves JSON for a bill audit screen: it lists bills with paging, locks or unlocks a batch of
 * bills, and fetches the fixed-fee detail rows of one bill. Each action builds a JSON string with
 * JsonConvert and returns it as a ContentResult, so the client receives raw JSON text. The list
 * query is scoped by the session user id and the user and organisation codes read from cookies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.Areas.TruckMng.DAL.ValreRelBsAudit;
using CalbeRo.Areas.TruckMng.Models.ValreRelBsAudit;
using CalbeRo.Areas.TruckMng.DAL.ValreRelBs;
using CalbeRo.Areas.TruckMng.Models.ValreRelBs;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Comm;
using CalbeRo.TruckMng.Comm.Cookie;

namespace CalbeRo.Areas.TruckMng.Controllers
{
    [CalbeRo.TruckMng.Helper.JsonRequestBehavior]
    public class ValreRelBsAuditController:Controller
    {
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, String sort, String condition)
        {
            // The DAL returns the whole filtered and sorted list, and paging is done afterwards in
            // memory.
            List<ValreRelBizBill> bills = ValreRelBsAuditDAL.GetDataList(condition, Convert.ToString(Session["USERID"]),
                CookieConfig.GetCookie_UserCode(Request), CookieConfig.GetCookie_OrgCode(Request), sort);
            // With start=20 and limit=10 this yields rows 21 to 30; a start past the end yields an
            // empty page rather than an error.
            IEnumerable<ValreRelBizBill> pagebills = bills.Skip(start).Take(limit);

            // totalCount is taken from the full list, not the page, so the client can work out the
            // number of pages.
            String responseBody = JsonConvert.Serialize(new { Success = true, Message = "查询成功", totalCount = bills.Count, data = pagebills.ToList<ValreRelBizBill>() });
            return new ContentResult
            {
                Content = responseBody
            };
        }

        /// <summary>
        /// 锁定或解锁数据
        /// </summary>
        /// <param name="jsonbilllist"></param>
        /// <param name="lockType">cwlock,yylock</param>
        /// <param name="newStatus"></param>
        /// <returns></returns>
        public ContentResult Lock(String jsonbilllist, String lockType, String newStatus)
        {
            // The bills to lock arrive as one JSON array, and lockType and newStatus are passed on
            // to the DAL unchanged.
            List<ValreRelBizBill> billlist = JsonConvert.Deserialize<List<ValreRelBizBill>>(jsonbilllist);
            HcUtility.Comm.DBResult resultBase = ValreRelBsAuditDAL.Lock(billlist, lockType, newStatus);

            // The DBResult is serialized as it comes back, so the client sees the DAL's own
            // success flag and message.
            String result = JsonConvert.Serialize<HcUtility.Comm.DBResult>(resultBase);
            return new ContentResult
            {
                Content = result
            };
        }

        public ContentResult GetFixFeeDataList(String billno, String billtype)
        {
            // billno is concatenated into a filter string, so single quotes are doubled to keep it
            // a single literal; null is treated as empty.
            String safeBillNo = (billno ?? String.Empty).Replace("'", "''");
            // Only "0" (Bs fixed rows) and "1" (Pc fixed rows) are recognised.
            if (billtype == "0")
            {
                List<ValreRelBsFixed> bodys = ValreRelBsDAL.GetBodyList("BillNo='" + safeBillNo + "'");
                String result = JsonConvert.Serialize(new { Success = true, Message = "查询成功", totalCount = bodys.Count, data = bodys.ToList<ValreRelBsFixed>() });
                return new ContentResult
                {
                    Content = result
                };
            }
            else if (billtype == "1")
            {
                List<ValreRelPcFixed> bodys = ValreRelPcDAL.GetBodyList("BillNo='" + safeBillNo + "'");
                String result = JsonConvert.Serialize(new { Success = true, Message = "查询成功", totalCount = bodys.Count, data = bodys.ToList<ValreRelPcFixed>() });
                return new ContentResult
                {
                    Content = result
                };
            }
            else {
                // Any other billtype, including null, gets Success=false with no totalCount or
                // data fields.
                String result = JsonConvert.Serialize(new { Success = false, Message = "输入的类型不存在" });
                return new ContentResult
                {
                    Content = result
                };
            }
        }    
    }
}
