/*
 * MVC controller for receivable fee settlement bills: it serves the editing, entry and audit views
 * and answers AJAX calls with JSON text built by JsonConvert. Each query and save passes the
 * session user ID, the user-code cookie and the session company ID to ChrecvprocessDAL, which
 * applies them to what is returned. Bill headers are saved through ModelObjectDB. Fee detail rows
 * are added or removed through the DAL, and ChrecvprocessDAL.p_update_Amount recalculates the
 * bill's totals only after such a change succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.Areas.Account.Models.Chfee_Settlement;
using CalbeRo.Areas.Account.DAL.Chfee_Recvprocess;
using CalbeRo.MvcShipping.Helper;
using HcUtility.Comm;
using HcUtility.Core;
using CalbeRo.Areas.Account.Models.BillChfeeDetail;
using CalbeRo.Areas.CommMng.DAL;
using System.Data;
using CalbeRo.Areas.Account.Models.Chfee_Exrate;
using CalbeRo.Areas.Account.Models.Chfee_do_detail;

namespace CalbeRo.Areas.Account.Controllers
{
    /// <summary>
    /// 收业务应收作业控制器
    /// </summary>
    [CalbeRo.MvcShipping.Helper.JsonRequestBehavior]
    public class Chfee_recvprocessController : Controller
    {
        /// <summary>
        /// Plain view actions with no model; the pages they render make the JSON calls below.
        /// </summary>
        public ActionResult EditIndex()
        {
            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }

        public ActionResult EntryIndex()
        {
            return View();
        }
        public ActionResult Entry()
        {
            return View();
        }
        public ActionResult Audit()
        {
            return View();
        }
        /// <summary>
        /// 收费登记账单显示
        /// </summary>
        public ContentResult GetDataList(int start, int limit, string sort, string condition, int self)
        {
            // The condition string passes through SqlCondition.Checked before it reaches the DAL;
            // the final 0 is passed through as given.
            List<ChSettlement> list = ChrecvprocessDAL.GetDataList(SqlCondition.Checked(condition),
                                Convert.ToString(Session["USERID"]),
                                CalbeRo.MvcShipping.Comm.Cookie.CookieConfig.GetCookie_UserCode(Request),
                                Convert.ToString(Session["COMPANYID"]),
                                sort, 0);
            // Paging is done in memory after the full list is loaded, so total is the unpaged
            // count. For example, start=20 and limit=10 over 45 rows returns rows 21 to 30 with
            // total 45.
            var pages = list.Skip(start).Take(limit);
            var result = JsonConvert.Serialize(new { success = true, message = "查询成功", total = list.Count, list = pages.ToList() });
            return new ContentResult { Content = result };
        }
        /// <summary>
        /// 根据主单获取账单数据
        /// </summary>
        public ContentResult GetData(string handle, string condition)
        {
            ChSettlement list = null;
            // Only "edit" reads from the database and keeps the first match. An edit with no
            // match, or any other handle, falls through to an empty bill.
            if (handle == "edit")
            {
                List<ChSettlement> li = ChrecvprocessDAL.GetDataList(SqlCondition.Checked(condition),
                                Convert.ToString(Session["USERID"]),
                                CalbeRo.MvcShipping.Comm.Cookie.CookieConfig.GetCookie_UserCode(Request),
                                Convert.ToString(Session["COMPANYID"]),
                                null, 0);
                if (li.Count > 0) list = li[0];
            }

            if (list == null)
            {
                list = new ChSettlement();
            }
            // A new bill gets the current user as creator, today's date as both creation and
            // settlement date, and status 7 with its display text.
            if (handle == "add")
            {
                list.CREATEUSER = Convert.ToString(Session["USERID"]);
                list.CREATEUSERREF = Convert.ToString(Session["SHOWNAME"]);
                list.CREATETIME = DateTime.Now.ToString("yyyy-MM-dd");
                list.SETTLETIME = DateTime.Now.ToString("yyyy-MM-dd");
                list.BILLSTATUS = 7;
                list.BILLSTATUSREF = "收费登记";
            }
            var result = JsonConvert.Serialize(new { success = true, message = "查询成功", data = list });
            return new ContentResult { Content = result };
        }
        /// <summary>
        /// 录入账单保存
        /// billtype:1收费2付费
        /// </summary>
        public ContentResult Save(string opstatus, string data, string accountsdata, string prepaydata, string ahsrdata, string financialdata, string advancedata, int billtype, string prepaychange)
        {
            // Merges several JSON objects into one object text. The closing brace of data and of
            // each middle part becomes a comma, and the opening braces of later parts are removed,
            // so {"A":1} and {"B":2} become {"A":1,"B":2}. advancedata keeps its closing brace and
            // ends the object.
            ChSettlement item = JsonConvert.Deserialize<ChSettlement>(data.Replace("}", ",") + accountsdata.Replace("{", "").Replace("}", ",") + prepaydata.Replace("{", "").Replace("}", ",") + financialdata.Replace("{", "").Replace("}", ",") + advancedata.Replace("{", ""));
            // Any opstatus other than "add" or "edit" is treated as a delete.
            if (opstatus == "add")
            {
                item.GID = System.Guid.NewGuid().ToString();
                // The bill number is drawn from one of two number series chosen by billtype. Any
                // other billtype keeps the BILLNO sent by the client.
                if (billtype == 2) item.BILLNO = PubSysDAL.GetBillNo("0304");
                else if (billtype == 1) item.BILLNO = PubSysDAL.GetBillNo("0305");
                item.COMPANYID = Convert.ToString(Session["COMPANYID"]);
                item.BILLDATE = System.DateTime.Now;
                item.DbOperationType = DbOperationType.Insert;
            }
            else if (opstatus == "edit")
            {
                item.DbOperationType = DbOperationType.Update;
                item.ModelUIStatus = "E";
            }
            else
            {
                item.DbOperationType = DbOperationType.Delete;
            }
            // The number is captured here so the saved bill can be reloaded by BILLNO for the
            // response.
            string billstr = item.BILLNO;

            // Only "RMB" fills the RMB amount and account. Every other currency is stored in the
            // USD fields, and the unused side is cleared to 0 or "".
            if (item.CURR == "RMB")
            {
                item.AMOUNTRMB = item.AMOUNT;
                item.ACCOUNTRMB = item.ACCOUNT;
                item.AMOUNTUSD = 0;
                item.ACCOUNTUSD = "";
            }
            else
            {
                item.AMOUNTUSD = item.AMOUNT;
                item.ACCOUNTUSD = item.ACCOUNT;
                item.ACCOUNTRMB = "";
                item.AMOUNTRMB = 0;
            }
            item.AHSR_CURRENCY = item.CURR;
            // An empty settlement time is stored as null rather than as an empty string.
            if (item.SETTLETIME == "") item.SETTLETIME = null;
            ModelObjectDB mo = new ModelObjectDB();
            DBResult r = mo.Save(item, "");

            // Single quotes in the bill number are doubled before it is placed in the SQL filter.
            // A null number becomes an empty string.
            JsonResponse res = new JsonResponse() { Success = r.Success, Message = r.Message, Data = ChrecvprocessDAL.GetData(" BILLNO='" + (billstr ?? "").Replace("'", "''") + "'", Convert.ToString(Session["USERID"]), CalbeRo.MvcShipping.Comm.Cookie.CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"])) };
            return new ContentResult { Content = JsonConvert.Serialize(res) };
        }

        public ContentResult SaveInfo(string BILLNO, string CUSTOMERNAME, string SETTLEUSER)
        {
            DBResult r = ChrecvprocessDAL.SaveInfo(BILLNO, CUSTOMERNAME, SETTLEUSER);
            JsonResponse res = new JsonResponse() { Success = r.Success, Message = r.Message };
            return new ContentResult { Content = JsonConvert.Serialize(res) };
        }
        /// <summary>
        /// 添加费用数据
        /// </summary>
        public ContentResult AddDetail(string bill, string data, string curr, int billtype)
        {

            List<BillChfeeDetail> list = JsonConvert.Deserialize<List<BillChfeeDetail>>(data);

            ModelObjectDB mo = new ModelObjectDB();
            // On success the bill totals are recomputed. On failure they are left unchanged and
            // the DAL message is returned.
            DBResult r = ChrecvprocessDAL.AddDetail(bill, list, curr, Convert.ToString(Session["COMPANYID"]));
            if (r.Success)
            {
                ChrecvprocessDAL.p_update_Amount(bill, billtype);
            }
            JsonResponse res = new JsonResponse() { Success = r.Success, Message = r.Message };
            return new ContentResult { Content = JsonConvert.Serialize(res) };
        }
        /// <summary>
        /// 添加账单
        /// </summary>
        public ContentResult AddBill(string billno, string billcust, string billcurr, string feesql, string storeCurrExrate, int billtype)
        {
            // Exchange rates sent by the client skip the lookup and go straight to adding the bill
            // below.
            List<ChFeeExrate> list = JsonConvert.Deserialize<List<ChFeeExrate>>(storeCurrExrate);
            if (list == null || list.Count == 0)
            {
                // Without client rates, the rates needed for the selected fees are looked up. An
                // empty result means no conversion is needed, so the bill is added at once.
                list = ChrecvprocessDAL.GetCurrExrateData(billcust, billcurr, SqlCondition.Checked(feesql));
                if (list.Count == 0)
                {
                    ModelObjectDB mo = new ModelObjectDB();
                    DBResult r = ChrecvprocessDAL.AddBill(billno, billcust, billcurr, SqlCondition.Checked(feesql), list, Convert.ToString(Session["COMPANYID"]));
                    if (r.Success)
                    {
                        ChrecvprocessDAL.p_update_Amount(billno, billtype);
                    }
                    JsonResponse res1 = new JsonResponse() { Success = r.Success, Message = r.Message };
                    return new ContentResult { Content = JsonConvert.Serialize(res1) };
                }
                else
                {
                    // When rates are found, the bill is not added. They are returned as data, and
                    // a later call that sends them back in storeCurrExrate takes the add path
                    // below.
                    JsonResponse res2 = new JsonResponse() { Success = true, Message = "查询成功", Data = list.ToList() };
                    return new ContentResult { Content = JsonConvert.Serialize(res2) };
                }
            }

            ModelObjectDB mo1 = new ModelObjectDB();
            // Adds the fees selected by feesql to the bill using the client's rates, then
            // recomputes the totals if that succeeds.
            DBResult r1 = ChrecvprocessDAL.AddBill(billno, billcust, billcurr, SqlCondition.Checked(feesql), list, Convert.ToString(Session["COMPANYID"]));
            if (r1.Success)
            {
                ChrecvprocessDAL.p_update_Amount(billno, billtype);
            }
            JsonResponse res = new JsonResponse() { Success = r1.Success, Message = r1.Message };
            return new ContentResult { Content = JsonConvert.Serialize(res) };
        }

        /// <summary>
        /// 删除费用
        /// </summary>
        public ContentResult DelBill(string data, string billno, int billtype)
        {
            List<Chfee_do_detail> list = JsonConvert.Deserialize<List<Chfee_do_detail>>(data);
            // Removes the given fee detail rows, then recomputes the totals of billno for the
            // given billtype.
            DBResult r = ChrecvprocessDAL.DelFeeDo(list);
            if (r.Success)
            {
                ChrecvprocessDAL.p_update_Amount(billno, billtype);
            }
            JsonResponse res = new JsonResponse() { Success = r.Success, Message = r.Message };
            return new ContentResult { Content = JsonConvert.Serialize(res) };
        }
        /// <summary>
        /// 删除账单
        /// </summary>
        public ContentResult Delete(string data)
        {
            ChSettlement item = JsonConvert.Deserialize<ChSettlement>(data);
            DBResult r;
            // Loads every fee detail row of the bill, with the number quote-escaped, so the rows
            // can be removed before the header.
            List<Chfee_do_detail> lst = ChrecvprocessDAL.GetBodyList("BILLNO='" + (item.BILLNO ?? "").Replace("'", "''") + "'", null);
            r = ChrecvprocessDAL.DelFeeDo(lst);
            // The header is deleted only if the detail rows were removed. The response reports the
            // detail removal result, not the result of mo.Delete.
            if (r.Success)
            {
                ModelObjectDB mo = new ModelObjectDB();
                mo.Delete(item);
            }
            JsonResponse res = new JsonResponse() { Success = r.Success, Message = r.Message };
            return new ContentResult { Content = JsonConvert.Serialize(res) };
        }
        /// <summary>
        /// 更改账单确认状态
        /// </summary>
        public ContentResult UpdateStatus(string bill, string status)
        {
            DBResult r = ChrecvprocessDAL.UpdateStatus(bill, status);
            // The DAL result is serialized as it is, not wrapped in a JsonResponse, so this reply
            // has the DBResult shape.
            var str = JsonConvert.Serialize(r);
            return new ContentResult { Content = str };
        }
    }
}
