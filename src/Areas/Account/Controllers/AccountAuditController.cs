/*
 * Handles a fee audit request. It turns the JSON fee list into C_Mmb items, hands them with the
 * target status to AccountAuditDAL.Audit, and sends back the resulting DBResult as JSON text.
 */
using CalbeRo.Areas.Account.DAL.AccountAuditDAL;
using CalbeRo.Areas.Account.Models.Chfee_management;
using CalbeRo.TruckMng.Helper;
using HcUtility.Comm;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;

namespace CalbeRo.Areas.Account.Controllers
{
    [CalbeRo.TruckMng.Helper.JsonRequestBehavior]
    public class AccountAuditController : Controller
    {
        /// <summary>
        /// 费用审核。
        /// </summary>
        /// <param name="newStatus">审核后的目标状态，为1表示审核通过，为2表示打回。</param>
        /// <param name="chfeelist">费用列表，C_Mmb的数组序列化成Json形式。</param>
        /// <returns>This method returns an object of DBResult.</returns>
        public ContentResult Audit(int newStatus, String chfeelist)
        {
            // If chfeelist is not valid JSON for a C_Mmb list, the deserializer's failure ends the
            // request before any audit runs.
            List<C_Mmb> ListMmb = JsonConvert.Deserialize<List<C_Mmb>>(chfeelist);            
            DBResult result = AccountAuditDAL.Audit(newStatus, ListMmb);            
            String content = JsonConvert.Serialize(result);            
            // ContentType is left unset, so the JSON text goes out with the framework's default
            // content type.
            return new ContentResult { Content = content };
        }
    }
}
