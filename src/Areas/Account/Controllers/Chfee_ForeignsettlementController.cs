/*
 * Serves the foreign-currency settlement screens for payables and receivables: page views, JSON
 * grid queries, and the actions that save, fill, empty, lock and delete settlement bills. Every
 * data action pulls the user and company from Session (some also the user code cookie), hands them
 * to ChsettlementDAL, and serialises the result into a ContentResult. Actions that change a bill's
 * detail rows recalculate its totals and customer fields once the change succeeds. Adding bills or
 * adjustment rows happens in two rounds: the first returns the exchange rates still needed, and
 * the second carries the confirmed rates back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Data;
using System.Web.UI.WebControls;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.MvcShipping.Comm.Cookie;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.Areas.Account.Models.Chfee_Settlement;
using CalbeRo.Areas.Account.DAL.Chfee_Settlement;
using CalbeRo.Areas.Account.Models.Chfee_do_detail;
using CalbeRo.Areas.Account.Models.Chfee_do_Sum;
using CalbeRo.Areas.Account.Models.ChfeeDetail;
using CalbeRo.Areas.Import.DAL.CW;
using CalbeRo.Areas.Import.Models.CWAdvancePayment;
using CalbeRo.Areas.Account.Models.Chfee_Invoicehexiao;
using CalbeRo.Areas.Account.Models.Chfee_Exrate;
using CalbeRo.Areas.CommMng.DAL;
using HcUtility.Comm;
using HcUtility.Core;
using CalbeRo.Areas.Account.Models.BillChfeeDetail;
using CalbeRo.Areas.Account.Models.Chfee_Invoice;
using Newtonsoft.Json.Linq;
using CalbeRo.Areas.CommMng;
using CalbeRo.TruckMng.Helper.Repository;


namespace CalbeRo.Areas.Account.Controllers
{
    /// <summary>
    /// Paged grid actions answer with IsSuccess/Message/TotalProperty/Root, detail lists with
    /// success/message/total/rows, and write actions with a JsonResponse or a raw DBResult, so the
    /// client scripts expect one of these shapes for each action.
    /// </summary>
    [JsonRequestBehavior]
    public class Chfee_ForeignsettlementController : Controller
    {
        /// <summary>
        /// Each view action renders the view named after the action, with no model, for the payable
        /// (Pay*) and receivable (Recv*) pages; the pages then load their data through the JSON
        /// actions below.
        /// </summary>
        public ActionResult PayIndex()
        {
            return View();
        }
        public ActionResult PayEdit()
        {
            return View();
        }
        public ActionResult PayBLEdit()
        {
            return View();
        }
        public ActionResult PayAppEdit()
        {
            return View();
        }
        public ActionResult RecvIndex()
        {
            return View();
        }
        public ActionResult RecvEdit()
        {
            return View();
        }
        public ActionResult RecvBLEdit()
        {
            return View();
        }
        public ActionResult RecvAppEdit()
        {
            return View();
        }
        public ActionResult RecvInvEdit()
        {
            return View();
        }
        public ActionResult PayInvEdit()
        {
            return View();
        }
        public ActionResult SettementView()
        {
            return View();
        }
        /// <summary>
        /// 取得收付核销表头数据
        /// </summary>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition, int billtype)
        {
            // The DAL returns every matching header row; paging is done here in memory, so
            // TotalProperty is always the full match count and not the size of the page. The
            // trailing "0" and the billtype are passed through unchanged.
            List<ChSettlement> recentList = ChsettlementDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]), sort, billtype, "0");
            // Skip/Take on a short list never throws: with 45 rows, start 40 and limit 20 give the
            // last 5 rows; with start 60 the page is empty while TotalProperty still reports 45.
            var arr = recentList.Skip(start).Take(limit);
            string json = JsonConvert.Serialize(new { IsSuccess = true, Message = "查询成功", TotalProperty = recentList.Count, Root = arr.ToList() });
            return new ContentResult { Content = json };
        }
        public ContentResult GetDataListStr(int start, int limit, string sort, string condition, int billtype)
        {
            // The DAL builds the result as one string, which goes out as Root with no paging and
            // no total count.
            string DS = ChsettlementDAL.GetDataListStr(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]), sort, billtype);
            string json = JsonConvert.Serialize(new { IsSuccess = true, Message = "查询成功", Root = DS });
            return new ContentResult { Content = json };
        }
        /// <summary>
        /// 取得账单主键信息
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetData(string handle, string condition)
        {
            // Only handle "edit" reads the database, and it uses the first row matching the
            // condition. A missing match, or any handle other than "edit", falls through to a
            // blank ChSettlement, so the client always receives an object and never null.
            ChSettlement data = null;
            if (handle == "edit")
            {
                // The same list query as GetDataList, with no sort and billtype 0, because only
                // the first row is used.
                List<ChSettlement> dataList = ChsettlementDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]), null, 0, "0");
                if (dataList.Count > 0)
                    data = dataList[0];
            }
            // Reached both on an edit whose condition matched nothing and on "add". An edit that
            // matched nothing gets a blank object without the add defaults.
            if (data == null)
            {
                data = new ChSettlement();
            }
            if (handle == "add")
            {
                // The settling user and display name come from Session, and the settle time is
                // today's date as yyyy-MM-dd text. All five amount-group currencies start as RMB,
                // and the user can change them on the form.
                data.SETTLEUSER = Convert.ToString(Session["USERID"]);
                data.SETTLEUSERREF = Convert.ToString(Session["SHOWNAME"]);
                data.SETTLETIME = DateTime.Now.ToString("yyyy-MM-dd");

                data.ACCOUNTS_CURRENCY = "RMB";
                data.PREPAY_CURRENCY = "RMB";
                data.AHSR_CURRENCY = "RMB";
                data.FINANCIAL_CURRENCY = "RMB";
                data.ADVANCE_CURRENCY = "RMB";
            }
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", data = data });
            return new ContentResult { Content = json };
        }
        /// <summary>
        /// 购汇手续费数据
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetPAYRMBData(string handle, string condition)
        {
            // Loads the purchase-exchange fee record for an existing bill, following the same
            // edit-or-blank pattern as GetData. Any handle other than "edit", or no match, returns
            // an empty PAYRMBmb.
            PAYRMBmb data = null;
            if (handle == "edit")
            {
                List<PAYRMBmb> dataList = ChsettlementDAL.GetPAYRMBData(condition);
                if (dataList.Count > 0)
                    data = dataList[0];
            }
            if (data == null)
            {
                data = new PAYRMBmb();
            }
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", data = data });
            return new ContentResult { Content = json };
        }
        /// <summary>
        /// 取得账单明细信息
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public ContentResult GetBillList(string condition, string sort)
        {
            // Detail rows for one bill, in the detail-list envelope, with no paging, so total
            // equals the number of rows returned.
            List<Chfee_do_detail> list = ChsettlementDAL.GetBodyList(condition, sort);
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", total = list.Count, rows = list.ToList() });
            return new ContentResult { Content = json };
        }
        /// <summary>
        /// 取得账单统计行信息
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetBillSum(string condition)
        {
            // One summary row per group the DAL returns, used as the bill's totals line.
            List<Chfee_do_Sum> list = ChsettlementDAL.GetBodySumList(condition);
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", total = list.Count, rows = list.ToList() });
            return new ContentResult { Content = json };
        }
        /// <summary>
        /// 取得应收/付费用信息
        /// </summary>
        /// <returns></returns>
        public ContentResult GetFeeDataList(int start, int limit, string sort, string condition, int billtype)
        {
            // Candidate fee rows that can be added to a bill. Unlike GetDataList, the second user
            // argument is the Session display name (SHOWNAME) rather than the cookie user code,
            // and paging is again done in memory.
            List<BillChfeeDetail> recentList = ChsettlementDAL.GetFeeDataList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort, billtype);
            var arr = recentList.Skip(start).Take(limit);
            string json = JsonConvert.Serialize(new { IsSuccess = true, Message = "查询成功", TotalProperty = recentList.Count, Root = arr.ToList() });
            return new ContentResult { Content = json };
        }
        /// <summary>
        /// 取得账单应收/付费用信息
        /// </summary>
        /// <returns></returns>
        public ContentResult GetBillDataList(int start, int limit, string sort, string condition, int billtype)
        {
            // start and limit are not applied here: the whole list is sent as Root, and
            // TotalProperty equals its length.
            List<BillCustDetail> recentList = ChsettlementDAL.GetAddBillList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort, billtype);
            string json = JsonConvert.Serialize(new { IsSuccess = true, Message = "查询成功", TotalProperty = recentList.Count, Root = recentList.ToList() });
            return new ContentResult { Content = json };
        }
        /// <summary>
        /// 取得客户联系人资料
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetChildDataList(string condition)
        {
            // Customer contact rows matching the raw condition; Save posts edits to these as
            // Childdata and ChildDeldata.
            List<SysChildmb> recentList = ChsettlementDAL.GetChildDataList(condition);
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", total = recentList.Count, rows = recentList.ToList() });
            return new ContentResult { Content = json };
        }
        /// <summary>
        /// 取得费用資料
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetFeeDetailList(string sort, string condition)
        {
            // Only condition reaches the DAL; the rows are returned whole.
            List<Models.ChfeeDetail.ChFeeDetail> recentList = ChsettlementDAL.GetFeeDetailList(condition);
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", total = recentList.Count, rows = recentList.ToList() });
            return new ContentResult { Content = json };
        }
      //添加账单 统计货币总计金额
        public ContentResult GetAddSum(string condition, int billtype)
        {
            // Currency totals for the fee rows currently offered for adding, filtered by the same
            // user, display name and company as GetBillDataList, so both panels show the same set.
            List<Chfee_do_Sum> list = ChsettlementDAL.GetAddSum(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), billtype);
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", total = list.Count, rows = list.ToList() });
            return new ContentResult { Content = json };
        }
        /// <summary>
        /// 保存结算账单
        /// </summary>
        /// <param name="opstatus"></param>
        /// <param name="data"></param>
        /// <param name="childdata"></param>
        /// <param name="childDeldata"></param>
        /// <returns></returns>
        public ContentResult Save(string opstatus, string data, string accountsdata, string prepaydata, string ahsrdata, string financialdata, string advancedata, int billtype, string prepaychange, string PAYRMB, string Childdata, string ChildDeldata)
        {
            // The header comes from six JSON objects posted separately and merged into one by text
            // replacement. The first loses its closing brace, the middle four lose both braces and
            // gain a trailing comma, and the last keeps only its closing brace. So {"A":1} +
            // {"B":2} ... + {"F":6} becomes {"A":1,"B":2,...,"F":6}. Because every brace is
            // replaced, each piece must be a flat object with no nested objects and no braces
            // inside string values.
            ChSettlement main = JsonConvert.Deserialize<ChSettlement>(data.Replace("}", ",") +
              accountsdata.Replace("{", "").Replace("}", ",") + prepaydata.Replace("{", "").Replace("}", ",") +
            ahsrdata.Replace("{", "").Replace("}", ",") + financialdata.Replace("{", "").Replace("}", ",") +
           advancedata.Replace("{", "")
                );
            // The exchange-fee record, which is handled after the main save. The contact lists are
            // posted as JSON arrays: rows to insert or update, and rows to delete.
            PAYRMBmb PAYRMB_data = JsonConvert.Deserialize<PAYRMBmb>(PAYRMB);
            List<SysChildmb> childData = JsonConvert.Deserialize<List<SysChildmb>>(Childdata);
            List<SysChildmb> childDeleteData = JsonConvert.Deserialize<List<SysChildmb>>(ChildDeldata);
            // opstatus picks the repository operation. "add" creates a new key and bill number,
            // "edit" updates, and any other value, including null, marks the header for deletion.
            if (opstatus == "add")//新增
            {
                // A new GUID key, then a bill number drawn from PubSysDAL. billtype 2 and 1 pass
                // different codes, while any other billtype keeps whatever BILLNO the client
                // posted.
                main.GID = Guid.NewGuid().ToString();
                //获取新的账单编号，根据不同账单编号前缀不同
                if (billtype == 2)
                    main.BILLNO = PubSysDAL.GetBillNo("0304");
                else if (billtype == 1)
                    main.BILLNO = PubSysDAL.GetBillNo("0305");
                
                // The company always comes from Session, never from the posted data. BILLDATE is
                // stamped with the server time only on insert.
                main.COMPANYID = Convert.ToString(Session["COMPANYID"]);
                main.BILLDATE = DateTime.Now;
                main.DbOperationType = DbOperationType.Insert;
                main.ModelUIStatus = "I";
            }
            else if (opstatus == "edit")//編輯
            {
                // Edits keep the posted GID, BILLNO and BILLDATE; only the operation and UI status
                // change.
                main.DbOperationType = DbOperationType.Update;
                main.ModelUIStatus = "E";
            }
            else//删除
            {
                // ModelUIStatus is left as it was deserialised on this path.
                main.DbOperationType = DbOperationType.Delete;
            }
            // Captured after the add branch, so a new bill's generated number is the one used to
            // reload it below.
            string billno = main.BILLNO;
            //汇总金额转换
            if (main.CURR == "RMB") 
            {
                // The single AMOUNT/ACCOUNT pair is copied into the RMB or USD slot according to
                // CURR, and the other slot is cleared. For example, CURR "EUR" with AMOUNT 100
                // gives AMOUNTUSD 100 and AMOUNTRMB 0, so every non-RMB currency lands in the USD
                // columns.
                main.AMOUNTRMB = main.AMOUNT;
                main.ACCOUNTRMB = main.ACCOUNT;
                main.AMOUNTUSD = 0;
                main.ACCOUNTUSD = "";
            }
            else
            {
                // The non-RMB side: the USD fields take the bill amount, and the RMB fields are
                // zeroed and blanked.
                main.AMOUNTUSD = main.AMOUNT;
                main.ACCOUNTUSD = main.ACCOUNT;
                main.ACCOUNTRMB = "";
                main.AMOUNTRMB = 0;
            }
            // The header and both contact lists go to the repository in one Save call; its
            // DBResult decides whether the follow-up steps run.
            ModelObjectRepository mor = new CalbeRo.TruckMng.Helper.Repository.ModelObjectRepository();
            DBResult dbresult = mor.Save(main, ModelObjectConvert<SysChildmb>.ToModelObjectList(childData), ModelObjectConvert<SysChildmb>.ToModelObjectList(childDeleteData));
            if (dbresult.Success && prepaychange=="true") //预付费用修改  设置已付/审核 
            {
                // Runs only after a successful save and only when the client flags prepaychange as
                // the exact string "true". A failure here does not change Success; it only
                // replaces the message, so the bill stays saved.
                if (!ChsettlementDAL.updatePayment(main, Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"])))
                {
                    dbresult.Message = "已保存成功,但预收付更新时发生错误,请检查预收付单据是否已生成凭证或有其他错误！";
                }
                
            }
            // The response carries the freshly reloaded bill, looked up by its number with quotes
            // doubled, so the client sees values the database may have derived, such as the number
            // of a new bill.
            JsonResponse res = new JsonResponse
            {
                Success = dbresult.Success,
                Message = dbresult.Message,
                Data = ChsettlementDAL.GetData(" BILLNO='" + EscapeSqlText(billno) + "'"
                , Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]))

            };
            //保存购汇手续费
            DBResult payRMB = new DBResult();
            // Fee handling needs both a successful save and a posted fee record. Amount is checked
            // first, then SXF plus DHF. For example, Amount "0", SXF "10" and DHF "5" give 15,
            // which takes the second branch. A null or non-numeric value makes float.Parse throw
            // after the header has already been saved.
            if (res.Success && PAYRMB_data != null)
            {
                if (float.Parse(PAYRMB_data.Amount) > 0)
                {
                    // Any detail line in RMB cancels the purchase-exchange fee, so with one USD
                    // line and one RMB line nothing is written in this branch.
                    List<ChPaySettlement> paydetails = ChsettlementDAL.GetPayDetailList(main.BILLNO);//判斷若明细金额含有人民币，则不生成购汇手续费
                    bool falg = true;
                    foreach (ChPaySettlement p in paydetails)
                    {
                        if (p.CURR == "RMB")
                            falg = false;
                    }
                    // Only when every detail line is non-RMB is the fee record tied to this bill
                    // number and saved under the "购汇" type, with the customer name, user and bill
                    // currency.
                    if (falg)
                    {
                        PAYRMB_data.BILLNO = main.BILLNO;
                        payRMB = ChsettlementDAL.SavePAYRMB(PAYRMB_data, "购汇", main.CUSTOMERNAME, Convert.ToString(Session["USERID"]), main.CURR);
                        // The response is rebuilt so Data reflects the bill after the fee record
                        // is written; Success and Message still come from the header save.
                        res = new JsonResponse
                        {
                            Success = dbresult.Success,
                            Message = dbresult.Message,
                            Data = ChsettlementDAL.GetData(" BILLNO='" + EscapeSqlText(billno) + "'"
                            , Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]))

                        };
                    }
                }
                else if (float.Parse(PAYRMB_data.SXF) + float.Parse(PAYRMB_data.DHF) > 0)
                {
                    // The handling-and-wire-fee path: the fee record is saved under the "手续电汇"
                    // type with no currency check on the detail lines.
                    List<ChPaySettlement> payDetail = ChsettlementDAL.GetPayDetailList(main.BILLNO);
                    bool flag = true;
                    if (flag)
                    {
                        PAYRMB_data.BILLNO = main.BILLNO;
                        payRMB = ChsettlementDAL.SavePAYRMB(PAYRMB_data, "手续电汇", main.CUSTOMERNAME, Convert.ToString(Session["USERID"]), main.CURR);
                        res = new JsonResponse
                        {
                            Success = dbresult.Success,
                            Message = dbresult.Message,
                            Data = ChsettlementDAL.GetData(" BILLNO='" + EscapeSqlText(billno) + "'"
                            , Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]))

                        };
                    }
                }
                else
                {
                    // With all three fee amounts at zero or below, any stored exchange-fee record
                    // and its generated fee for this bill are removed.
                    ChsettlementDAL.DelPAYRMB(billno);
                    ChsettlementDAL.DelMakeFee(billno);
                }
            }
            // The whole JsonResponse is serialised, including the reloaded bill in Data.
            return new ContentResult { Content = JsonConvert.Serialize(res) };
        }
        /// <summary>
        /// 添加账单
        /// </summary>
        /// <param name="bill"></param>
        /// <param name="data"></param>
        /// <param name="curr"></param>
        /// <param name="billtype"></param>
        /// <returns></returns>
        public ContentResult AddDetail(string bill, string data, string curr, int billtype)
        {
            // Adds the posted fee rows to bill number bill in currency curr, under the Session
            // company.
            List<BillChfeeDetail> list = JsonConvert.Deserialize<List<BillChfeeDetail>>(data);
            ModelObjectDB modelObjectDB = new ModelObjectDB();
            DBResult dbResult = ChsettlementDAL.AddDetail(bill, list, curr, Convert.ToString(Session["COMPANYID"]));
            //开账单后，更新账单汇总金额，以及客户名称和编号
            if (dbResult.Success)
            { 
                // Totals are recalculated before the customer fields are refreshed, and neither
                // runs if the insert failed, so a failed add leaves the header untouched.
                ChsettlementDAL.p_update_Amount(bill, billtype);
                ChsettlementDAL.Set_BS_CUSTOMERNAME(bill);
            }
            JsonResponse resjson = new JsonResponse
            {
                Success = dbResult.Success,
                Message = dbResult.Message

            };
            return new ContentResult { Content = JsonConvert.Serialize(resjson) };
        }
        /// <summary>
        /// 添加账单
        /// </summary>
        /// <param name="billtype"></param>
        /// <returns></returns>
        public ContentResult AddBill(string billno, string billcust, string billcurr, string feesql, string storeCurrExrate, int billtype)
        {
            //传回报价规则
            List<ChFeeExrate> storeCurrExrateArr = JsonConvert.Deserialize<List<ChFeeExrate>>(storeCurrExrate);
            // Two rounds. If the client sends no rates, the DAL is asked which currency
            // conversions the selected fees need. When none are needed, the bill is filled at
            // once; otherwise the rates are returned for the user to confirm. The client then
            // calls again with the confirmed list, which takes the else branch.
            ModelObjectDB modelObjectDB;
            DBResult dbResult;
            JsonResponse resjson;
            //第一次点添加账单
            if (storeCurrExrateArr == null || storeCurrExrateArr.Count == 0)
            {
                storeCurrExrateArr = ChsettlementDAL.GetCurrExrateData(billcust, billcurr, feesql, false);
                // An empty rate list means every selected fee already matches billcurr, so the
                // fees are added with that empty list.
                if(storeCurrExrateArr.Count==0)
                {
                    modelObjectDB = new ModelObjectDB();
                    // The same add-then-recalculate sequence as AddDetail, with feesql selecting
                    // the fees on the server side.
                    dbResult = ChsettlementDAL.AddBill(billno, billcust, billcurr, feesql, storeCurrExrateArr, Convert.ToString(Session["COMPANYID"]), false);
                    //开账单后，更新账单汇总金额，以及客户名称和编号
                    if (dbResult.Success)
                    {
                        ChsettlementDAL.p_update_Amount(billno, billtype);
                        ChsettlementDAL.Set_BS_CUSTOMERNAME(billno);
                    }
                    resjson = new JsonResponse
                    {
                        Success = dbResult.Success,
                        Message = dbResult.Message
                    };
                    return new ContentResult { Content = JsonConvert.Serialize(resjson) };
                }
                else
                {
                    // Nothing is written yet: Success is true and Data holds the rates the client
                    // must confirm and post back as storeCurrExrate.
                    resjson = new JsonResponse
                    {
                        Success = true,
                        Message = "查询成功",
                        Data = storeCurrExrateArr.ToList()
                    };
                    return new ContentResult { Content = JsonConvert.Serialize(resjson) }; ;
                }
            }
            //修改账单完成以后再次点击账单
            else
            {
                // Second round: the client-supplied rates are used as they are, with no new
                // lookup.
                modelObjectDB = new ModelObjectDB();
                dbResult = ChsettlementDAL.AddBill(billno, billcust, billcurr, feesql, storeCurrExrateArr, Convert.ToString(Session["COMPANYID"]), false);
                //开账单后，更新账单汇总金额，以及客户名称和编号
                if (dbResult.Success)
                {
                    ChsettlementDAL.p_update_Amount(billno, billtype);
                    ChsettlementDAL.Set_BS_CUSTOMERNAME(billno);
                }
                resjson = new JsonResponse
                {
                    Success = dbResult.Success,
                    Message = dbResult.Message
                };
                return new ContentResult { Content = JsonConvert.Serialize(resjson) }; ;
            }
            
        }
        /// <summary>
        /// 删除账单
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult DelBill(string data, string billno, int billtype)
        {
            // Removes the posted detail rows from the bill; billno and billtype only drive the
            // totals refresh on success.
            List<Chfee_do_detail> list = JsonConvert.Deserialize<List<Chfee_do_detail>>(data);
            DBResult dbResult = ChsettlementDAL.DelFeeDo(list);
            //删除账单后，更新账单汇总金额
            if (dbResult.Success)
            {
                ChsettlementDAL.p_update_Amount(billno, billtype);
                ChsettlementDAL.Set_BS_CUSTOMERNAME(billno);
            }
            JsonResponse resjson = new JsonResponse
            {
                Success = dbResult.Success,
                Message = dbResult.Message

            };
            return new ContentResult { Content = JsonConvert.Serialize(resjson) };
        }
        /// <summary>
        /// 删除账单
        /// </summary>
        public ContentResult Delete(string data, int settlemode)
        {
            // settlemode decides which detail table is emptied first: 1 means adjustment rows,
            // found by the bill number, and anything else means the ordinary fee rows. The header
            // is deleted only when that step succeeds, so a failed detail delete leaves the bill
            // in place.
            ChSettlement main = JsonConvert.Deserialize<ChSettlement>(data);
            DBResult dbResult;
            
            if (settlemode == 1)
            {
                List<ChPaySettlement> saveData = ChsettlementDAL.GetPayDetailList(main.BILLNO);
                dbResult = ChsettlementDAL.DelAppStl(saveData, main.BILLNO);
            }
            else
            {
                // The bill number is quoted into a raw condition, so EscapeSqlText doubles any
                // single quote: O'Neil becomes O''Neil.
                List<Chfee_do_detail> saveData = ChsettlementDAL.GetBodyList("BILLNO='" + EscapeSqlText(main.BILLNO) + "'", null);
                dbResult = ChsettlementDAL.DelFeeDo(saveData);
            }
            if (dbResult.Success)
            {
                // The header delete uses the deserialised object as posted, so the client must
                // send the key fields ModelObjectDB needs.
                ModelObjectDB db = new ModelObjectDB();
                db.Delete(main);
            }
            JsonResponse res = new JsonResponse
            {
                Success = dbResult.Success,
                Message = dbResult.Message
            };
            //应付的预付款也必须删掉
            if (dbResult.Success)
            {
                // Advance-payment lines tied to this bill number are removed as well. The response
                // is built from the detail delete's result, so this step does not change what the
                // client sees.
                List<CWAdvancePaymentBody> saveData_pay = CWAdvancePaymentDAL.GetBodyList(" BILLNO='" + EscapeSqlText(main.BILLNO) + "'");
                DBResult dbResult_pay = ChsettlementDAL.DelPaymentDo(saveData_pay);
            }
            return new ContentResult { Content = JsonConvert.Serialize(res) };
        }
        /// <summary>
        /// 删除账单
        /// </summary>
        public ContentResult DeleteRecv(string data, int settlemode)
        {
            // The receivable version of Delete, with a third mode. settlemode 1 removes receivable
            // adjustment rows, 3 removes invoice adjustment rows, and any other value removes
            // ordinary fee rows. The header goes only after the chosen detail delete succeeds, and
            // advance payments are not touched.
            ChSettlement main = JsonConvert.Deserialize<ChSettlement>(data);
            DBResult dbResult;
            if (settlemode == 1)
            {
                List<ChPaySettlement> saveData = ChsettlementDAL.GetRecvDetailList(main.BILLNO);
                dbResult = ChsettlementDAL.DelRecvAppStl(saveData, main.BILLNO);
            }
            else if (settlemode == 3)
            {
                List<ChInvoice> saveData = ChsettlementDAL.GetRecvInvDetailList(main.BILLNO);
                dbResult = ChsettlementDAL.DelRecvInvAppStl(saveData, main.BILLNO);
            }
            else
            {
                List<Chfee_do_detail> saveData = ChsettlementDAL.GetBodyList("BILLNO='" + EscapeSqlText(main.BILLNO) + "'", null);
                dbResult = ChsettlementDAL.DelFeeDo(saveData);
            }
            if (dbResult.Success)
            {
                ModelObjectDB db = new ModelObjectDB();
                db.Delete(main);
            }
            JsonResponse res = new JsonResponse
            {
                Success = dbResult.Success,
                Message = dbResult.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(res) };
        }
        /// <summary>
        /// 锁定账单
        /// </summary>
        /// <param name="bill"></param>
        /// <returns></returns>
        public ContentResult Lock(string bill,string remark)
        {
            // The DAL's DBResult is serialised directly, so these lock actions answer with its own
            // field names rather than the JsonResponse envelope.
            DBResult dbResult = ChsettlementDAL.Lock(bill, remark);
            string json = JsonConvert.Serialize(dbResult);
            return new ContentResult { Content = json };
        }
        /// <summary>
        /// 解锁账单
        /// </summary>
        /// <param name="bill"></param>
        /// <returns></returns>
        public ContentResult UnLock(string bill)
        {
            DBResult dbResult = ChsettlementDAL.UnLock(bill);
            string json = JsonConvert.Serialize(dbResult);
            return new ContentResult { Content = json };
        }
        /// <summary>
        /// 锁定多个账单
        /// </summary>
        /// <param name="bills"></param>
        /// <returns></returns>
        public ContentResult LockList(string bills)
        {
            // bills reaches the DAL exactly as posted; this action does not split or parse it.
            DBResult dbResult = ChsettlementDAL.LockList(bills);
            string json = JsonConvert.Serialize(dbResult);
            return new ContentResult { Content = json };
        }
        /// <summary>
        /// 解锁多个账单
        /// </summary>
        /// <param name="bills"></param>
        /// <returns></returns>
        public ContentResult UnLockList(string bills)
        {
            DBResult dbResult = ChsettlementDAL.UnLockList(bills);
            string json = JsonConvert.Serialize(dbResult);
            return new ContentResult { Content = json };
        }

        #region 费用调整
        #region 应付调整
        /// <summary>
        /// 取得收付汇总表头数据
        /// </summary>
        /// <returns></returns>
        public ContentResult GetPayList(int start, int limit, string sort, string condition)
        {
            // Payable adjustment headers, filtered by user, user-code cookie and company, and
            // paged in memory like the other grids.
            List<ChPaySettlement> recentList = ChsettlementDAL.GetPayDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]), sort);
            var arr = recentList.Skip(start).Take(limit);
            string json = JsonConvert.Serialize(new { IsSuccess = true, Message = "查询成功", TotalProperty = recentList.Count, Root = arr.ToList() });
            return new ContentResult { Content = json };
        }
        /// <summary>
        /// 取得支付单汇总表头数据
        /// </summary>
        /// <returns></returns>
        public ContentResult GetPayDCList(int start, int limit, string sort, string condition)
        {
            // Payment-order headers, using the same filter arguments and paging as GetPayList.
            List<ChPaySettlement> recentList = ChsettlementDAL.GetPayDCDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]), sort);
            var arr = recentList.Skip(start).Take(limit);
            string json = JsonConvert.Serialize(new { IsSuccess = true, Message = "查询成功", TotalProperty = recentList.Count, Root = arr.ToList() });
            return new ContentResult { Content = json };
        }
        /// <summary>
        /// 取得调整费用明细表身数据
        /// </summary> 
        /// <param name="billno"></param>
        /// <returns></returns>
        public ContentResult GetPaydetailList(string billno)
        {
            // Adjustment rows of one bill, which are also what Delete with settlemode 1 and Save's
            // RMB check read.
            List<ChPaySettlement> recentList = ChsettlementDAL.GetPayDetailList(billno);
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", total = recentList.Count, rows = recentList.ToList() });
            return new ContentResult { Content = json };
        }
        /// <summary>
        /// 取得收付费用调整"调整费用"数据
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetAppBodyList(string condition)
        { 
            // Fee rows that can be brought into an adjustment bill, selected by the raw condition.
            List<Chfee_do_detail> recentList = ChsettlementDAL.GetAppBodyList(condition);
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", total = recentList.Count, rows = recentList.ToList() });
            return new ContentResult { Content = json };
        }
        /// <summary>
        /// 添加明细
        /// </summary>
        /// <param name="bill"></param>
        /// <param name="data"></param>
        /// <param name="curr"></param>
        /// <param name="billtype"></param>
        /// <returns></returns>
        public ContentResult AddAppDetail(string bill, string data, string curr, int billtype)
        {
            // Adds payable adjustment rows to a bill, then recalculates totals and customer fields
            // only if the insert succeeded.
            List<ChPaySettlement> list = JsonConvert.Deserialize<List<ChPaySettlement>>(data);
            ModelObjectDB modelObjectDB = new ModelObjectDB();
            DBResult dbResult = ChsettlementDAL.AddAppDetail(bill, list, curr, Convert.ToString(Session["COMPANYID"]));
            //开账单后，更新账单汇总金额，以及客户名称和编号
            if (dbResult.Success)
            {
                ChsettlementDAL.p_update_Amount(bill, billtype);
                ChsettlementDAL.Set_BS_CUSTOMERNAME(bill);
            }
            JsonResponse resjson = new JsonResponse
            {
                Success = dbResult.Success,
                Message = dbResult.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(resjson) };
        }
        /// <summary>
        /// 添加支付单明细
        /// </summary>
        /// <param name="bill"></param>
        /// <param name="data"></param>
        /// <param name="curr"></param>
        /// <param name="billtype"></param>
        /// <returns></returns>
        public ContentResult AddAppDCDetail(string bill, string data, string curr, string storeCurrExrate, int billtype, string addcurr)
        {
            // The same two rounds as AddBill, with one more rule: the rate lookup runs only when
            // no rates were posted and addcurr is exactly "". A null addcurr, or any other value,
            // goes straight to the insert with whatever rates were posted.
            List<ChFeeExrate> storeCurrExrateArr = JsonConvert.Deserialize<List<ChFeeExrate>>(storeCurrExrate);
            List<ChPaySettlement> list = JsonConvert.Deserialize<List<ChPaySettlement>>(data);
            ModelObjectDB modelObjectDB;
            DBResult dbResult;
            JsonResponse resjson;
            //第一次点添加账单
            if ((storeCurrExrateArr == null || storeCurrExrateArr.Count == 0) && addcurr=="")
            {
                // The lookup works from the posted rows and the bill currency, not from a SQL
                // filter as AddBill does.
                storeCurrExrateArr = ChsettlementDAL.GetAppCurrExrateData(list, curr, addcurr);
               if(storeCurrExrateArr.Count==0)
                {
                    modelObjectDB = new ModelObjectDB();
                    // Both rounds pass addcurr and the rate list to the same DAL insert; only the
                    // source of the rates differs.
                    dbResult = ChsettlementDAL.AddAppDCDetail(bill, list, curr, Convert.ToString(Session["COMPANYID"]), addcurr,storeCurrExrateArr);
                    //开账单后，更新账单汇总金额，以及客户名称和编号
                    if (dbResult.Success)
                    {
                        ChsettlementDAL.p_update_Amount(bill, billtype);
                        ChsettlementDAL.Set_BS_CUSTOMERNAME(bill);
                    }
                    resjson = new JsonResponse
                    {
                        Success = dbResult.Success,
                        Message = dbResult.Message
                    };
                    return new ContentResult { Content = JsonConvert.Serialize(resjson) };
                }
                else
                {
                    // Returns the required rates without writing anything; the client posts them
                    // back as storeCurrExrate.
                    resjson = new JsonResponse
                    {
                        Success = true,
                        Message = "查询成功",
                        Data = storeCurrExrateArr.ToList()
                    };
                    return new ContentResult { Content = JsonConvert.Serialize(resjson) }; ;
                }
            }
            //修改账单完成以后再次点击账单
            else
            {
                modelObjectDB = new ModelObjectDB();
                dbResult = ChsettlementDAL.AddAppDCDetail(bill, list, curr, Convert.ToString(Session["COMPANYID"]), addcurr, storeCurrExrateArr);
                //开账单后，更新账单汇总金额，以及客户名称和编号
                if (dbResult.Success)
                {
                    ChsettlementDAL.p_update_Amount(bill, billtype);
                    ChsettlementDAL.Set_BS_CUSTOMERNAME(bill);
                }
                resjson = new JsonResponse
                {
                    Success = dbResult.Success,
                    Message = dbResult.Message
                };
                return new ContentResult { Content = JsonConvert.Serialize(resjson) }; ;
            }
        }
        /// <summary>
        /// 删除账单
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult DelAppBill(string data, string billno, int billtype)
        {
            // Removes adjustment rows from a payable bill. On success the customer fields are
            // refreshed, the generated exchange fee for the bill is removed, and the totals are
            // recalculated last, after the fee removal.
            List<ChPaySettlement> list = JsonConvert.Deserialize<List<ChPaySettlement>>(data);
            DBResult dbResult = ChsettlementDAL.DelAppStl(list, billno);
            //删除账单后，更新账单汇总金额
            if (dbResult.Success)
            {
                ChsettlementDAL.Set_BS_CUSTOMERNAME(billno);
                ChsettlementDAL.DelMakeFee(billno);
                ChsettlementDAL.p_update_Amount(billno, billtype);
            }
            JsonResponse resjson = new JsonResponse
            {
                Success = dbResult.Success,
                Message = dbResult.Message

            };
            return new ContentResult { Content = JsonConvert.Serialize(resjson) };
        }
        #endregion
        #region 应收调整
        /// <summary>
        /// 取得收付汇总表头数据
        /// </summary>
        /// <returns></returns>
        public ContentResult GetRecvList(int start, int limit, string sort, string condition)
        {
            // Receivable adjustment headers, in the same paged grid shape as the payable side.
            List<ChPaySettlement> recentList = ChsettlementDAL.GetRecvDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]), sort);
            var arr = recentList.Skip(start).Take(limit);
            string json = JsonConvert.Serialize(new { IsSuccess = true, Message = "查询成功", TotalProperty = recentList.Count, Root = arr.ToList() });
            return new ContentResult { Content = json };
        }
        /// <summary>
        /// 取得应收单汇总表头数据
        /// </summary>
        /// <returns></returns>
        public ContentResult GetRecvDCList(int start, int limit, string sort, string condition)
        {
            List<ChPaySettlement> recentList = ChsettlementDAL.GetRecvDCDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]), sort);
            var arr = recentList.Skip(start).Take(limit);
            string json = JsonConvert.Serialize(new { IsSuccess = true, Message = "查询成功", TotalProperty = recentList.Count, Root = arr.ToList() });
            return new ContentResult { Content = json };
        }
        /// <summary>
        /// 取得调整费用明细表身数据
        /// </summary> 
        /// <param name="billno"></param>
        /// <returns></returns>
        public ContentResult GetRecvdetailList(string billno)
        {
            // Receivable adjustment rows of one bill, also read by DeleteRecv with settlemode 1.
            List<ChPaySettlement> recentList = ChsettlementDAL.GetRecvDetailList(billno);
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", total = recentList.Count, rows = recentList.ToList() });
            return new ContentResult { Content = json };
        }
        /// <summary>
        /// 添加明细
        /// </summary>
        /// <param name="bill"></param>
        /// <param name="data"></param>
        /// <param name="curr"></param>
        /// <param name="billtype"></param>
        /// <returns></returns>
        public ContentResult AddRecvAppDetail(string bill, string data, string curr, int billtype)
        {
            // Receivable counterpart of AddAppDetail, writing through RecvAddAppDetail and then
            // recalculating totals and customer fields.
            List<ChPaySettlement> list = JsonConvert.Deserialize<List<ChPaySettlement>>(data);
            ModelObjectDB modelObjectDB = new ModelObjectDB();
            DBResult dbResult = ChsettlementDAL.RecvAddAppDetail(bill, list, curr, Convert.ToString(Session["COMPANYID"]));
            //开账单后，更新账单汇总金额，以及客户名称和编号
            if (dbResult.Success)
            {
                ChsettlementDAL.p_update_Amount(bill, billtype);
                ChsettlementDAL.Set_BS_CUSTOMERNAME(bill);
            }
            JsonResponse resjson = new JsonResponse
            {
                Success = dbResult.Success,
                Message = dbResult.Message

            };
            return new ContentResult { Content = JsonConvert.Serialize(resjson) };
        }
        /// <summary>
        /// 添加应收单调整
        /// </summary>
        /// <param name="bill"></param>
        /// <param name="data"></param>
        /// <param name="curr"></param>
        /// <param name="billtype"></param>
        /// <returns></returns>
        public ContentResult AddRecvAppDCDetail(string bill, string data, string curr, string storeCurrExrate, int billtype, string addcurr)
        {
            // Receivable mirror of AddAppDCDetail: the same two rounds, the same addcurr == ""
            // gate for the rate lookup, and AddRecvAppDCDetail as the insert.
            List<ChFeeExrate> storeCurrExrateArr = JsonConvert.Deserialize<List<ChFeeExrate>>(storeCurrExrate);
            List<ChPaySettlement> list = JsonConvert.Deserialize<List<ChPaySettlement>>(data);
            ModelObjectDB modelObjectDB;
            DBResult dbResult;
            JsonResponse resjson;
            //第一次点添加账单
            if ((storeCurrExrateArr == null || storeCurrExrateArr.Count == 0) && addcurr=="")
            {
                // A non-empty result stops the request here and returns the rates for
                // confirmation.
                storeCurrExrateArr = ChsettlementDAL.GetAppCurrExrateData(list, curr, addcurr);
                if(storeCurrExrateArr.Count==0)
                {
                    modelObjectDB = new ModelObjectDB();
                    dbResult = ChsettlementDAL.AddRecvAppDCDetail(bill, list, curr, Convert.ToString(Session["COMPANYID"]), addcurr, storeCurrExrateArr);
                    //开账单后，更新账单汇总金额，以及客户名称和编号
                    if (dbResult.Success)
                    {
                        ChsettlementDAL.p_update_Amount(bill, billtype);
                        ChsettlementDAL.Set_BS_CUSTOMERNAME(bill);
                    }
                    resjson = new JsonResponse
                    {
                        Success = dbResult.Success,
                        Message = dbResult.Message
                    };
                    return new ContentResult { Content = JsonConvert.Serialize(resjson) };
                }
                else
                {
                    resjson = new JsonResponse
                    {
                        Success = true,
                        Message = "查询成功",
                        Data = storeCurrExrateArr.ToList()
                    };
                    return new ContentResult { Content = JsonConvert.Serialize(resjson) }; ;
                }
            }
            //修改账单完成以后再次点击账单
            else
            {
                modelObjectDB = new ModelObjectDB();
                dbResult = ChsettlementDAL.AddRecvAppDCDetail(bill, list, curr, Convert.ToString(Session["COMPANYID"]), addcurr, storeCurrExrateArr);
                //开账单后，更新账单汇总金额，以及客户名称和编号
                if (dbResult.Success)
                {
                    ChsettlementDAL.p_update_Amount(bill, billtype);
                    ChsettlementDAL.Set_BS_CUSTOMERNAME(bill);
                }
                resjson = new JsonResponse
                {
                    Success = dbResult.Success,
                    Message = dbResult.Message
                };
                return new ContentResult { Content = JsonConvert.Serialize(resjson) }; ;
            }
        }
        /// <summary>
        /// 删除账单
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult DelRecvAppBill(string data, string billno, int billtype)
        {
            List<ChPaySettlement> list = JsonConvert.Deserialize<List<ChPaySettlement>>(data);
            // Removes receivable adjustment rows; unlike DelAppBill, no generated fee is removed,
            // and totals are recalculated before the customer fields.
            DBResult dbResult = ChsettlementDAL.DelRecvAppStl(list, billno);
            //删除账单后，更新账单汇总金额
            if (dbResult.Success)
            {
                ChsettlementDAL.p_update_Amount(billno, billtype);
                ChsettlementDAL.Set_BS_CUSTOMERNAME(billno);
            }
            JsonResponse resjson = new JsonResponse
            {
                Success = dbResult.Success,
                Message = dbResult.Message

            };
            return new ContentResult { Content = JsonConvert.Serialize(resjson) };
        }
        #endregion

        #region 应付发票调整
        public ContentResult GetPayInvList(int start, int limit, string sort, string condition)
        {
            // Payable invoice write-off headers. As in GetFeeDataList, the display name from
            // Session is passed instead of the cookie user code.
            List<ChInvoicehexiao> recentList = ChsettlementDAL.GetPayInvDataList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            var arr = recentList.Skip(start).Take(limit);
            string json = JsonConvert.Serialize(new { IsSuccess = true, Message = "查询成功", TotalProperty = recentList.Count, Root = arr.ToList() });
            return new ContentResult { Content = json };
        }
        public ContentResult GetPayInvdetailList(string billno)
        {
            List<ChInvoicehexiao> recentList = ChsettlementDAL.GetPayInvDetailList(billno);
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", total = recentList.Count, rows = recentList.ToList() });
            return new ContentResult { Content = json };
        }
        public ContentResult AddPayInvAppDetail(string bill, string data, string curr, int billtype)
        {
            // Adds invoice write-off rows to a payable bill, then recalculates totals and customer
            // fields on success.
            List<ChInvoicehexiao> list = JsonConvert.Deserialize<List<ChInvoicehexiao>>(data);
            ModelObjectDB modelObjectDB = new ModelObjectDB();
            DBResult dbResult = ChsettlementDAL.PayInvAddAppDetail(bill, list, curr, Convert.ToString(Session["COMPANYID"]));
            //开账单后，更新账单汇总金额，以及客户名称和编号
            if (dbResult.Success)
            {
                ChsettlementDAL.p_update_Amount(bill, billtype);
                ChsettlementDAL.Set_BS_CUSTOMERNAME(bill);
            }
            JsonResponse resjson = new JsonResponse
            {
                Success = dbResult.Success,
                Message = dbResult.Message

            };
            return new ContentResult { Content = JsonConvert.Serialize(resjson) };
        }
        public ContentResult DelPayInvAppBill(string data, string billno, int billtype)
        {
            List<ChInvoicehexiao> list = JsonConvert.Deserialize<List<ChInvoicehexiao>>(data);
            // Removes payable invoice rows from the bill and, on success, refreshes its totals and
            // customer fields.
            DBResult dbResult = ChsettlementDAL.DelPayInvAppStl(list, billno);
            //删除账单后，更新账单汇总金额
            if (dbResult.Success)
            {
                ChsettlementDAL.p_update_Amount(billno, billtype);
                ChsettlementDAL.Set_BS_CUSTOMERNAME(billno);
            }
            JsonResponse resjson = new JsonResponse
            {
                Success = dbResult.Success,
                Message = dbResult.Message

            };
            return new ContentResult { Content = JsonConvert.Serialize(resjson) };
        }
        #endregion

        #region 应收发票调整
        public ContentResult GetRecvInvList(int start, int limit, string sort, string condition)
        {
            // Receivable invoice headers, filtered with the cookie user code and paged in memory.
            List<ChInvoice> recentList = ChsettlementDAL.GetRecvInvDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]), sort);
            var arr = recentList.Skip(start).Take(limit);
            string json = JsonConvert.Serialize(new { IsSuccess = true, Message = "查询成功", TotalProperty = recentList.Count, Root = arr.ToList() });
            return new ContentResult { Content = json };
        }
        public ContentResult GetRecvInvdetailList(string billno)
        {
            List<ChInvoice> recentList = ChsettlementDAL.GetRecvInvDetailList(billno);
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", total = recentList.Count, rows = recentList.ToList() });
            return new ContentResult { Content = json };
        }
        public ContentResult DelRecvInvAppBill(string data, string billno, int billtype)
        {
            // Removes receivable invoice rows; DeleteRecv with settlemode 3 uses the same DAL call
            // for a whole bill.
            List<ChInvoice> list = JsonConvert.Deserialize<List<ChInvoice>>(data);
            DBResult dbResult = ChsettlementDAL.DelRecvInvAppStl(list, billno);
            //删除账单后，更新账单汇总金额
            if (dbResult.Success)
            {
                ChsettlementDAL.p_update_Amount(billno, billtype);
                ChsettlementDAL.Set_BS_CUSTOMERNAME(billno);
            }
            JsonResponse resjson = new JsonResponse
            {
                Success = dbResult.Success,
                Message = dbResult.Message

            };
            return new ContentResult { Content = JsonConvert.Serialize(resjson) };
        }
        #endregion
        #endregion



        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            // Doubling each single quote keeps a value inside a '...' SQL literal, so O'Neil is
            // sent as O''Neil. null is returned as null, not as an empty string.
            return value == null ? null : value.Replace("'", "''");
        }

        #region 预付款
        //取得预付款
        public ContentResult GetAdvancePayment(int start, int limit, string sort, string condition)
        {
            // Advance-payment headers are filtered only by the posted condition, with no Session
            // user or company filter, then paged in memory.
            List<CWAdvancePayment> recentList = ChsettlementDAL.GetAPDataList(condition);
            var arr = recentList.Skip(start).Take(limit);
            string json = JsonConvert.Serialize(new { IsSuccess = true, Message = "查询成功", TotalProperty = recentList.Count, Root = arr.ToList() });
            return new ContentResult { Content = json };
        }
        //取得预付款明细
        public ContentResult GetAPBodyList(string condition)
        {
            // Advance-payment lines matching the raw condition, in the detail-list shape.
            List<CWAdvancePaymentBody> recentList = ChsettlementDAL.GetAPBodyList(condition);
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", total = recentList.Count, rows = recentList.ToList() });
            return new ContentResult { Content = json };
        }

        public ContentResult AddAPDetail(string billno, string data, string stlnogid, int feetype)
        {
            // Links the selected advance payments to a bill. stlnogid, feetype, the user and the
            // company go to the DAL.
            List<CWAdvancePayment> list = JsonConvert.Deserialize<List<CWAdvancePayment>>(data);
            ModelObjectDB modelObjectDB = new ModelObjectDB();
            // Unlike the bill-detail actions, no totals or customer refresh follows this insert.
            DBResult dbResult = ChsettlementDAL.AddAPDetail(billno, list, stlnogid, feetype, Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]));
            JsonResponse resjson = new JsonResponse
            {
                Success = dbResult.Success,
                Message = dbResult.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(resjson) };
        }
        /// <summary>
        /// 删除预付款
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult DelAPBill(string data)
        {
            // Removes the posted advance-payment lines through the same DAL call Delete uses when
            // a whole bill goes, and returns that call's result.
            List<CWAdvancePaymentBody> list = JsonConvert.Deserialize<List<CWAdvancePaymentBody>>(data);
            DBResult dbResult = ChsettlementDAL.DelPaymentDo(list);
            JsonResponse resjson = new JsonResponse
            {
                Success = dbResult.Success,
                Message = dbResult.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(resjson) };
        }
        #endregion
    }
}
