/*
 * Serves the fee rows of one bill as JSON and applies audit status changes to them. Each query
 * action builds a BsNo filter string, passes the bill number through EscapeSql, and hands the
 * filter to MsChFeeDAL.GetDataList. The returned list is wrapped with success, message, sum and
 * data. Audit deserializes a posted JSON list of fees and returns the DAL's DBResult as JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.Areas.TruckMng.Models.Comm;
using CalbeRo.Areas.TruckMng.DAL.Comm;
using CalbeRo.TruckMng.Helper;

namespace CalbeRo.Areas.TruckMng.Controllers
{
    /// <summary>
    /// 配载计划确认费用控制器
    /// </summary>
    [JsonRequestBehavior]
    public class MsChFeeController : Controller
    {
        /// <summary>
        /// 获取确认费用
        /// </summary>
        /// <returns></returns>
        public ContentResult GetDataList(string billno)
        {
            List<MsChFee> list = MsChFeeDAL.GetDataList("BsNo='" + EscapeSql(billno) + "'");
            String json = JsonConvert.Serialize(new { success = true, message = "查询成功", sum = list.Count, data = list.ToList() });
            return new ContentResult { Content = json };
        }


        /// <summary>
        /// 获取审核确认费用
        /// </summary>
        /// <returns></returns>
        public ContentResult GetAuditDataList(string billno)
        {
            // This uses the same bill filter, but rows whose FeeStatus is 1 or 6 are left out.
            List<MsChFee> list = MsChFeeDAL.GetDataList("BsNo='" + EscapeSql(billno) + "' and (FeeStatus<>1 and FeeStatus<>6)");
            String json = JsonConvert.Serialize(new { success = true, message = "查询成功", sum = list.Count, data = list.ToList() });
            return new ContentResult { Content = json };
        }

        /// <summary>
        /// 获取审核确认费用
        /// </summary>
        /// <returns></returns>
        public ContentResult GetAuditDataList_ALL(string billno)
        {
            // The condition matches GetDataList, so every fee of the bill is returned whatever its
            // FeeStatus.
            List<MsChFee> list = MsChFeeDAL.GetDataList("BsNo='" + EscapeSql(billno) + "' ");
            String json = JsonConvert.Serialize(new { success = true, message = "查询成功", sum = list.Count, data = list.ToList() });
            return new ContentResult { Content = json };
        }


        /// <summary>
        /// 审核费用
        /// </summary>
        /// <returns></returns>
        public ContentResult Audit(int newStatus, String list)
        {
            // The list parameter must be a JSON array of MsChFee objects; newStatus is passed to
            // the DAL unchanged together with them.
            List<MsChFee> frees = JsonConvert.Deserialize<List<MsChFee>>(list);
            HcUtility.Comm.DBResult result = MsChFeeDAL.Audit(newStatus, frees);
            string jsondata = JsonConvert.Serialize<HcUtility.Comm.DBResult>(result);
            return new ContentResult { Content = jsondata };
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside the quoted literal, e.g. O'Hara
        /// becomes O''Hara. A null value becomes an empty string, which gives the filter BsNo=''.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return (value ?? string.Empty).Replace("'", "''");
        }

    }
}
