/*
 * Serves the web endpoints for payment and receipt settlement. Page actions only return views. The
 * other actions turn posted parameters and JSON into calls on ChsettlementDAL and a few other data
 * classes, then send the outcome back as JSON text. Queries are scoped by the user and company
 * held in Session, and list queries also by the user code cookie. Changes to detail rows follow
 * one order: deserialize the rows, write them through the DAL, and on success call p_update_Amount
 * so the header totals follow the detail. Several add actions work in two rounds, first returning
 * the currencies that need an exchange rate and saving only when the client posts the rates back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.Areas.Account.DAL.Chfee_Settlement;
using CalbeRo.Areas.Account.Models.Chfee_do_detail;
using CalbeRo.Areas.Account.Models.Chfee_Settlement;
using CalbeRo.Areas.Account.Models.ChMonthClose;
using CalbeRo.Areas.Account.Models.ChfeeDetail;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.Import.DAL.CW;
using CalbeRo.EntityDA;
using CalbeRo.MvcShipping.Comm.Cookie;
using CalbeRo.MvcShipping.DAL.MsSysBillNoSet;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Models.MsSysBillNoSet;
using System.Data;
using CalbeRo.Areas.Import.Models.CWAdvancePayment;
using CalbeRo.Areas.Account.Models.Chfee_do_Sum;
using CalbeRo.Areas.Account.Models.Chfee_Exrate;
using CalbeRo.Areas.Account.Models.BillChfeeDetail;
using CalbeRo.MvcShipping.DAL.ChMonthCloseDAL;
using CalbeRo.Areas.Account.Models.Chfee_Invoice;
using CalbeRo.Areas.Account.Models.Chfee_Invoicehexiao;
using CalbeRo.Areas.Account.Models.MsCwVouchersGl3;

namespace CalbeRo.Areas.Account.Controllers
{
    /// <summary>
    /// Every data action answers with JSON serialized into a ContentResult. Most use either an
    /// anonymous success/message/totalCount/root object or a JsonResponse with Success, Message and
    /// Data, so the client has to know which shape each action returns.
    /// </summary>
    [JsonRequestBehavior]
    public class Chfee_settlementController : Controller
    {
        #region 收付费结算管理
        /// <summary>
        /// The page actions below only render their views. All data for those pages arrives later
        /// through the JSON actions of this controller.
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
        //应收发票核销
        public ActionResult RecvInvEdit()
        {
            return View();
        }
        //应付发票核销
        public ActionResult PayInvEdit()
        {
            return View();
        }
        public ActionResult SettementView()
        {
            return View();
        }


        /// <summary>
        /// 获取结算费用列表
        /// </summary>
        /// <param name="start">起始行</param>
        /// <param name="limit">行数</param>
        /// <param name="sort">排序方式</param>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition,int billtype, string isload = "0")
        {
            List<ChSettlement> list = new List<ChSettlement>();
            // The query is scoped by the session user, the user code cookie and the session
            // company. billtype and isload (default "0") are passed to the DAL unchanged.
            list = ChsettlementDAL.GetDataList(condition, Convert.ToString(Session["USERID"]),
                CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]),
                sort, billtype, isload);
            // All matching rows are fetched and then paged in memory. totalCount is the full list
            // size, while root holds only the requested window. For example, start=20 and limit=10
            // on 35 rows return rows 21 to 30 with totalCount 35, and a start past the end gives
            // an empty root rather than an error.
            IEnumerable<ChSettlement> list1 = list.Skip(start).Take(limit);

            string strResult = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, root = list1.ToList() });
            return new ContentResult { Content = strResult };
        }

        /// <summary>
        /// 获取结算费用列表
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public ContentResult GetDataListStr(int start, int limit, string sort, string condition, int billtype)
        {
            // Whatever GetDataListStr builds is returned as root, with no totalCount and no
            // Skip/Take step, unlike GetDataList.
            var str = ChsettlementDAL.GetDataListStr(condition, Convert.ToString(Session["USERID"]),
                CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]),
                sort, billtype);

            string strResult = JsonConvert.Serialize(new { success = true, message = "查询成功", root = str });
            return new ContentResult { Content = strResult };
        }

        /// <summary>
        /// 单笔询明细信息
        /// </summary>
        /// <param name="handle">获取信息方式</param>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public ContentResult GetData(string handle, string condition)
        {
            // model stays null unless handle is "edit" and the query finds at least one row. Only
            // the first match is used.
            ChSettlement model = null;
            List<ChSettlement> list2;
            if (handle == "edit")
            {
                list2 = ChsettlementDAL.GetDataList(condition, Convert.ToString(Session["USERID"]),
                    CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]));

                if (list2.Count > 0)
                {
                    model = list2[0];
                }
            }
            // Falling back to an empty ChSettlement means that an "edit" with no match, or any
            // handle other than "edit" or "add", still answers success with blank fields.
            if (model == null)
            {
                model = new ChSettlement();
            }
            // For a new bill, the settling user defaults to the logged-in account and its display
            // name, both taken from Session.
            if (handle == "add")
            {
                //默认当前登陆账号和账号对应的姓名
                model.SETTLEUSER = Convert.ToString(Session["USERID"]);
                model.SETTLEUSERREF = Convert.ToString(Session["SHOWNAME"]);
                //增加时结算时间默认为最后结账期
                Period period = ChMonthCloseDAL.GetData("", Convert.ToString(Session["COMPANYID"]));
                // SETTLETIME takes the closing period's FDAY only when that day lies after the
                // current moment, and otherwise today as yyyy-MM-dd. For example, an FDAY two days
                // ahead gives FDAY, and an FDAY of yesterday gives today's date.
                if (Convert.ToDateTime(period.FDAY) > DateTime.Now)
                {
                    model.SETTLETIME = period.FDAY;
                }
                else
                    model.SETTLETIME = DateTime.Now.ToString("yyyy-MM-dd");
            }
            //向js发送json数据
            string strResult = JsonConvert.Serialize(new { success = true, message = "查询成功", root = model });
            return new ContentResult { Content = strResult };
        }


        #region 付费结算
        /// <summary>
        /// 获取结算账款明细
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="sort">排序方式</param>
        /// <returns></returns>        
        public ContentResult GetBillList(string condition, string sort)
        {
            List<Chfee_do_detail> list = new List<Chfee_do_detail>();
            // condition and sort go straight to GetBodyList. No session scoping or paging is
            // applied, so the whole result is returned with its count.
            list = ChsettlementDAL.GetBodyList(condition, sort);
            string strResult = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, root = list.ToList() });
            return new ContentResult { Content = strResult };
        }
        /// <summary>
        /// 明细汇总
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public ContentResult GetBillSum(string condition)
        {
            List<Chfee_do_Sum> list = new List<Chfee_do_Sum>();
            // The summary rows come from GetBodySumList for the same kind of condition and are
            // returned whole.
            list = ChsettlementDAL.GetBodySumList(condition);
            string strResult = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, root = list.ToList() });
            return new ContentResult { Content = strResult };
        }
        #endregion

        /// <summary>
        /// 获取结算费用列表
        /// </summary>
        /// <param name="start">起始行</param>
        /// <param name="limit">行数</param>
        /// <param name="sort">排序方式</param>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public ContentResult GetFeeDataList(int start, int limit, string sort, string condition, int billtype)
        {
            List<BillChfeeDetail> list = new List<BillChfeeDetail>();
            // The display name (SHOWNAME) is passed here, not the user code cookie as in
            // GetDataList. Paging is again done in memory after the full fetch.
            list = ChsettlementDAL.GetFeeDataList(condition, Convert.ToString(Session["USERID"]),
                 Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort, billtype);
            IEnumerable<BillChfeeDetail> list1 = list.Skip(start).Take(limit);

            string strResult = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, root = list1.ToList() });
            return new ContentResult { Content = strResult };
        }

        /// <summary>
        /// 添加账款费用中客户信息
        /// </summary>
        /// <param name="start">起始行</param>
        /// <param name="limit">行数</param>
        /// <param name="sort">排序方式</param>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public ContentResult GetBillDataList(int start, int limit, string sort, string condition, int billtype)
        {
            List<BillCustDetail> list = new List<BillCustDetail>();
            // The whole customer list for the condition is returned. This action does not apply
            // Skip/Take.
            list = ChsettlementDAL.GetAddBillList(condition, Convert.ToString(Session["USERID"]),
                 Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort, billtype);
            string strResult = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, root = list.ToList() });
            return new ContentResult { Content = strResult };
        }

        /// <summary>
        /// 获取结算费用列表
        /// </summary>
        /// <param name="sort">排序方式</param>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public ContentResult GetFeeDetailList(string sort, string condition)
        {
            List<ChFeeDetail> list = new List<ChFeeDetail>();
            // Only the condition is passed to GetFeeDetailList, and the full result is returned
            // with its count.
            list = ChsettlementDAL.GetFeeDetailList(condition);

            string strResult = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, root = list.ToList() });
            return new ContentResult { Content = strResult };
        }

        /// <summary>
        /// 统计账款CNY/USD费用金额总和
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public ContentResult GetAddSum(string condition, int billtype)
        {
            List<Chfee_do_Sum> list = new List<Chfee_do_Sum>();
            // The totals are computed by GetAddSum under the same session scoping as the fee list.
            // The action only wraps the rows in the success envelope.
            list = ChsettlementDAL.GetAddSum(condition, Convert.ToString(Session["USERID"]),
                 Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), billtype);

            string strResult = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, root = list.ToList() });
            return new ContentResult { Content = strResult };
        }

        /// <summary>
        /// 保存结算表头数据
        /// </summary>
        /// <param name="data">表头数据信息</param>
        /// <returns></returns>
        public ContentResult Save(string opstatus, string data, string accountsdata, string prepaydata,
            string ahsrdata, string financialdata, string advancedata, int billtype,string prepaychange)
        {
            // Six JSON objects posted as separate fields are merged into one before deserializing.
            // The closing brace of data and of each middle fragment becomes a comma, and every
            // later fragment loses its opening brace, so advancedata's closing brace ends the
            // combined object. For example, {"A":1} as data and {"B":2} as advancedata give
            // {"A":1,"B":2}. Each fragment must be a flat, non-empty object, and none may be null,
            // because Replace is called on every one.
            ChSettlement model = JsonConvert.Deserialize<ChSettlement>(data.Replace("}", ",")+
                accountsdata.Replace("{", "").Replace("}", ",") + prepaydata.Replace("{","").Replace("}", ",") +
                ahsrdata.Replace("{", "").Replace("}", ",") + financialdata.Replace("{", "").Replace("}", ",") + advancedata.Replace("{", ""));
            //增加
            if (opstatus == "add")
            {
                // A fresh GID and the current time as BILLDATE are set on every add, whatever the
                // client sent.
                model.GID = Guid.NewGuid().ToString();
                //单据日期默认为当天
                model.BILLDATE = DateTime.Now;
                //自动生成流水号
                if (model.BILLNO == "" || model.BILLNO == "*")
                {
                    // billtype 2 selects the payment numbering rule and billtype 1 the receipt
                    // rule; any other billtype leaves the number as "" or "*". When the company
                    // has a configured rule (non-empty BILLTYPE), the number is built from it
                    // using SETTLETIME and BILLDATE. Otherwise PubSysDAL issues one from a fixed
                    // code.
                    if (billtype == 2)
                    {
                        SysBillNoSet sysbillnoset = MsSysBillNoSetDAL.GetData("OPLBNAME='付费结算'", Convert.ToString(Session["COMPANYID"]));
                        if (sysbillnoset.BILLTYPE != "")
                            model.BILLNO = MsSysBillNoSetDAL.GetBillNo(sysbillnoset, model.SETTLETIME.ToString().Trim(), model.BILLDATE.ToString().Trim());
                        else
                            model.BILLNO = PubSysDAL.GetBillNo("0304");//付费结算
                    }
                    else if (billtype == 1)
                    {
                        SysBillNoSet sysbillnoset = MsSysBillNoSetDAL.GetData("OPLBNAME='收费结算'", Convert.ToString(Session["COMPANYID"]));
                        if (sysbillnoset.BILLTYPE != "")
                            model.BILLNO = MsSysBillNoSetDAL.GetBillNo(sysbillnoset, model.SETTLETIME.ToString().Trim(), model.BILLDATE.ToString().Trim());
                        else
                            model.BILLNO = PubSysDAL.GetBillNo("0305");//收费结算                     
                    }
                }
                // The company comes from the session only on add. On edit and delete, the
                // COMPANYID posted by the client is kept.
                model.COMPANYID = Convert.ToString(Session["COMPANYID"]);
                model.DbOperationType = HcUtility.Comm.DbOperationType.Add;
            }
            else if (opstatus == "edit")
            {
                // Update is chosen only for the exact string "edit".
                model.DbOperationType = HcUtility.Comm.DbOperationType.Update;
                model.ModelUIStatus = "E";//将编辑状态由保存前的V改为之后E（误区：只操作一次就跳出去）
            }
            else
            {
                // Any opstatus other than "add" or "edit" is treated as a delete of the posted
                // model through the same Save call below.
                model.DbOperationType = HcUtility.Comm.DbOperationType.Delete;
            }

            // The number is captured before saving so the response can reload the header by the
            // number actually used, including a freshly generated one.
            string billno = model.BILLNO;

            // Exactly one pair of currency columns is filled from AMOUNT and ACCOUNT. "RMB" fills
            // the RMB pair and clears the USD pair. Any other CURR value, even an empty one, fills
            // the USD pair and clears the RMB pair.
            if (model.CURR == "RMB")
            {
                model.AMOUNTRMB = model.AMOUNT;
                model.ACCOUNTRMB = model.ACCOUNT;
                model.AMOUNTUSD = 0;
                model.ACCOUNTUSD = "";
            }
            else
            {
                model.AMOUNTUSD = model.AMOUNT;
                model.ACCOUNTUSD = model.ACCOUNT;
                model.ACCOUNTRMB = "";
                model.AMOUNTRMB = 0;
            }

            // An empty settle time is stored as null rather than as an empty string.
            if (model.SETTLETIME == "")
                model.SETTLETIME = null;

            // ACCOUNTS_CURRENCY is set to mirror CURR on every save.
            model.ACCOUNTS_CURRENCY = model.CURR;

            HcUtility.Core.ModelObjectDB DB = new HcUtility.Core.ModelObjectDB();
            // Save acts on the DbOperationType set above, so add, update and delete all go through
            // this one call, and its result decides the steps that follow.
            HcUtility.Comm.DBResult result = DB.Save(model);

            //预收付单据生成
            if (result.Success && prepaychange == "true")
            {
                // Advance-payment documents are updated only when the header saved and
                // prepaychange is the literal "true". If this step fails, Success stays true and
                // only the message is replaced with a warning.
                bool resultRecv1 = ChsettlementDAL.updatePayment(model, Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]));
                if (resultRecv1 == false)
                {
                    result.Message = "已保存成功,但预收付更新时发生错误,请检查预收付单据是否已生成凭证或有其他错误！";
                }
            }
            // After a failed add, the number assigned above is passed to DeleteBsNo. Edits and
            // deletes never reach this call.
            if (!result.Success && opstatus == "add")
            {
                MsSysBillNoSetDAL.DeleteBsNo(model.BILLNO);
            }
            // Data is re-read from the database by bill number, with single quotes doubled before
            // the value goes into the condition. It is filled even when the save failed.
            JsonResponse response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message,
                Data = ChsettlementDAL.GetData(" BILLNO='" + (billno ?? "").Replace("'", "''") + "'",
                    Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request),
                    Convert.ToString(Session["COMPANYID"]))
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        /// <summary>
        /// 添加账款费用数据
        /// </summary>
        /// <param name="bill">表头主键</param>
        /// <param name="data">账款费用数据信息</param>
        /// <returns></returns>
        public ContentResult AddDetail(string bill, string data, string curr, int billtype)
        {
            // The chosen fee rows are written to the bill in currency curr. Header totals are
            // recomputed with p_update_Amount only if the write succeeded, so a failed add leaves
            // them untouched.
            List<BillChfeeDetail> list = JsonConvert.Deserialize<List<BillChfeeDetail>>(data);
            HcUtility.Core.ModelObjectDB DB = new HcUtility.Core.ModelObjectDB();
            var result = ChsettlementDAL.AddDetail(bill, list, curr, Convert.ToString(Session["COMPANYID"]));
            if (result.Success)
            {
                ChsettlementDAL.p_update_Amount(bill, billtype);
            }
            JsonResponse response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        /// <summary>
        /// 添加账款费用客户
        /// </summary>
        /// <param name="billno">表头单号</param>
        /// <returns></returns>
        public ContentResult AddBill(string billno, string billcust, string billcurr, string feesql,string storeCurrExrate, 
            int billtype, bool custgroup = false)
        {
            // Two-round flow. With no rates posted, the DAL is asked which currencies of the
            // selected fees still need a rate. An empty answer means nothing needs converting, so
            // the bill is added at once. A non-empty answer is returned as Data with success true,
            // and nothing is saved until the client posts those rows back in storeCurrExrate.
            List<ChFeeExrate> exrate = JsonConvert.Deserialize<List<ChFeeExrate>>(storeCurrExrate);

            if (exrate == null || exrate.Count == 0)
            {
                // 先获取需要设置币制汇率的数据
                exrate = ChsettlementDAL.GetCurrExrateData(billcust, billcurr, feesql, custgroup);
                if (exrate.Count == 0)
                {
                    HcUtility.Core.ModelObjectDB DB = new HcUtility.Core.ModelObjectDB();
                    // The empty rate list is passed on as is, and custgroup reaches both the
                    // lookup and the add, so both work on the same customer scope.
                    var result = ChsettlementDAL.AddBill(billno, billcust, billcurr, feesql, exrate,
                        Convert.ToString(Session["COMPANYID"]), custgroup);
                    if (result.Success)
                    {
                        ChsettlementDAL.p_update_Amount(billno, billtype);
                    }
                    JsonResponse response = new JsonResponse()
                    {
                        Success = result.Success,
                        Message = result.Message
                    };
                    return new ContentResult { Content = JsonConvert.Serialize(response) };
                }
                else
                {
                    JsonResponse response = new JsonResponse()
                    {
                        Success = true,
                        Message = "查询成功",
                        Data = exrate.ToList()
                    };
                    return new ContentResult { Content = JsonConvert.Serialize(response) };
                }
            }
            else
            {
                // When rates were posted, the lookup is skipped and the posted list goes straight
                // to AddBill as given.
                HcUtility.Core.ModelObjectDB DB = new HcUtility.Core.ModelObjectDB();
                var result = ChsettlementDAL.AddBill(billno, billcust, billcurr, feesql, exrate,
                    Convert.ToString(Session["COMPANYID"]), custgroup);
                if (result.Success)
                {
                    ChsettlementDAL.p_update_Amount(billno, billtype);
                }
                JsonResponse response = new JsonResponse()
                {
                    Success = result.Success,
                    Message = result.Message
                };
                return new ContentResult { Content = JsonConvert.Serialize(response) };
            }
        }

        /// <summary>
        /// 删除账款
        /// </summary>
        /// <param name="data">账款数据信息</param>
        /// <returns></returns>
        public ContentResult DelBill(string data, string billno, int billtype)
        {
            // Unlike the other detail deletes, the header totals here are recomputed whether or
            // not DelFeeDo succeeded.
            List<Chfee_do_detail> list = JsonConvert.Deserialize<List<Chfee_do_detail>>(data);
            var result = ChsettlementDAL.DelFeeDo(list);
            ChsettlementDAL.p_update_Amount(billno, billtype);
            JsonResponse response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }


        #region 结算与明细删除
        /// <summary>
        ///  删除结算与明细数据
        /// </summary>
        /// <param name="data">结算与明细数据信息</param>
        /// <returns></returns>
        public ContentResult Delete(string data, int settlemode)
        {
            // The posted JSON only has to identify the bill: BILLNO drives every lookup below, and
            // the whole model is what DB.Delete removes at the end.
            ChSettlement model = JsonConvert.Deserialize<ChSettlement>(data);
            HcUtility.Comm.DBResult dbResult;
            // settlemode 1 removes application-style detail lines found by bill number through
            // DelAppStl. Any other mode removes fee detail rows through DelFeeDo.
            if (settlemode == 1)
            {
                List<ChPaySettlement> listrecv = ChsettlementDAL.GetPayDetailList(model.BILLNO);
                dbResult = ChsettlementDAL.DelAppStl(listrecv, model.BILLNO);
            }
            else
            {
                // Single quotes in BILLNO are doubled before the number goes into the condition
                // text. A null number becomes an empty string.
                List<Chfee_do_detail> listrecv = ChsettlementDAL.GetBodyList("BILLNO='" + (model.BILLNO ?? "").Replace("'", "''") + "'", null);
                dbResult = ChsettlementDAL.DelFeeDo(listrecv);
            }
            if (dbResult.Success)
            {
                // Advance-payment body rows of the bill are removed only after the detail removal
                // succeeded, and dbResult is overwritten with this step's outcome.
                List<CWAdvancePaymentBody> list = CWAdvancePaymentDAL.GetBodyList(model.BILLNO);
                dbResult = ChsettlementDAL.DelPaymentDo(list);
            }
            if (dbResult.Success && dbResult.Success)
            {
                // This runs only when both detail steps succeeded. The response reports the last
                // detail step's result, not the outcome of DB.Delete.
                HcUtility.Core.ModelObjectDB DB = new HcUtility.Core.ModelObjectDB();
                DB.Delete(model);
                // DeleteBsNo receives the removed bill's number after the header is gone.
                MsSysBillNoSetDAL.DeleteBsNo(model.BILLNO);
            }
            JsonResponse response = new JsonResponse()
            {
                Success = dbResult.Success,
                Message = dbResult.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }
        /// <summary>
        ///  删除结算与明细数据
        /// </summary>
        /// <param name="data">结算与明细数据信息</param>
        /// <returns></returns>
        public ContentResult DeleteRecv(string data, int settlemode)
        {
            ChSettlement model = JsonConvert.Deserialize<ChSettlement>(data);
            HcUtility.Comm.DBResult dbResult;
            // This is the receipt counterpart of Delete, with three modes: 1 for application
            // detail, 3 for invoice write-off detail, and anything else for fee detail. No
            // advance-payment step and no DeleteBsNo call follow; the header is deleted once the
            // chosen detail removal succeeds.
            if (settlemode == 1)
            {
                List<ChPaySettlement> listrecv = ChsettlementDAL.GetRecvDetailList(model.BILLNO);
                dbResult = ChsettlementDAL.DelRecvAppStl(listrecv, model.BILLNO);
            }
            else if (settlemode == 3)
            {
                List<ChInvoice> list = ChsettlementDAL.GetRecvInvDetailList(model.BILLNO);
                dbResult = ChsettlementDAL.DelRecvInvAppStl(list, model.BILLNO);
            }
            else
            {
                List<Chfee_do_detail> listrecv = ChsettlementDAL.GetBodyList("BILLNO='" + (model.BILLNO ?? "").Replace("'", "''") + "'", null);
                dbResult = ChsettlementDAL.DelFeeDo(listrecv);
            }
            if (dbResult.Success && dbResult.Success)
            {
                HcUtility.Core.ModelObjectDB DB = new HcUtility.Core.ModelObjectDB();
                DB.Delete(model);
            }
            JsonResponse response = new JsonResponse()
            {
                Success = dbResult.Success,
                Message = dbResult.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }
        /// <summary>
        /// 结算单锁定
        /// </summary>
        /// <param name="bill"></param>
        /// <returns></returns>
        public ContentResult Lock(string bill, string remark)
        {
            // Lock and the other three lock actions serialize the DBResult itself, so the client
            // sees its field names rather than the JsonResponse envelope used elsewhere.
            HcUtility.Comm.DBResult result = ChsettlementDAL.Lock(bill, remark);
            return new ContentResult { Content = JsonConvert.Serialize(result) };
        }
        /// <summary>
        /// 结算单解锁
        /// </summary>
        /// <param name="bill"></param>
        /// <returns></returns>
        public ContentResult UnLock(string bill)
        {
            // The bill value is passed straight to UnLock, with no session scoping.
            HcUtility.Comm.DBResult result = ChsettlementDAL.UnLock(bill);
            return new ContentResult { Content = JsonConvert.Serialize(result) };
        }
        /// <summary>
        /// 结算单锁定
        /// </summary>
        /// <param name="bills"></param>
        /// <returns></returns>
        public ContentResult LockList(string bills)
        {
            // bills is passed unchanged to LockList as one string, and the action returns whatever
            // result that produces.
            HcUtility.Comm.DBResult result = ChsettlementDAL.LockList(bills);
            return new ContentResult { Content = JsonConvert.Serialize(result) };
        }
        /// <summary>
        /// 结算单解锁
        /// </summary>
        /// <param name="bills"></param>
        /// <returns></returns>
        public ContentResult UnLockList(string bills)
        {
            HcUtility.Comm.DBResult result = ChsettlementDAL.UnLockList(bills);
            return new ContentResult { Content = JsonConvert.Serialize(result) };
        }
        #endregion


        /// <summary>
        /// 获取结算费用列表
        /// </summary>
        /// <param name="start">起始行</param>
        /// <param name="limit">行数</param>
        /// <param name="sort">排序方式</param>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public ContentResult GetPayList(int start, int limit, string sort, string condition)
        {
            List<ChPaySettlement> list = new List<ChPaySettlement>();
            // The same session scoping and in-memory paging as GetDataList, here over
            // application-style payment settlement rows.
            list = ChsettlementDAL.GetPayDataList(condition, Convert.ToString(Session["USERID"]),
                CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]), sort);
            IEnumerable<ChPaySettlement> list1 = list.Skip(start).Take(limit);

            string strResult = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, root = list1.ToList() });
            return new ContentResult { Content = strResult };
        }


        /// <summary>
        /// 获取结算抛费删除列表
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetPayDCList(int start, int limit, string sort, string condition)
        {
            List<ChPaySettlement> list = new List<ChPaySettlement>();
            // Rows come from GetPayDCDataList with the same scoping; totalCount again counts the
            // unpaged result.
            list = ChsettlementDAL.GetPayDCDataList(condition, Convert.ToString(Session["USERID"]),
                CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]), sort);
            IEnumerable<ChPaySettlement> list1 = list.Skip(start).Take(limit);

            string strResult = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, root = list1.ToList() });
            return new ContentResult { Content = strResult };
        }

        /// <summary>
        /// 获取应付结算明细
        /// </summary>
        /// <param name="billno">单号</param>
        /// <returns></returns>
        public ContentResult GetPaydetailList(string billno)
        {
            List<ChPaySettlement> list = new List<ChPaySettlement>();
            // Returns the full, unpaged detail of one payment settlement by bill number. Delete
            // calls the same DAL method when settlemode is 1.
            list = ChsettlementDAL.GetPayDetailList(billno);

            string strResult = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, root = list.ToList() });
            return new ContentResult { Content = strResult };
        }

        /// <summary>
        /// 应收付结算添加账款
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public ContentResult GetAppBodyList(string condition)
        {
            List<Chfee_do_detail> list = new List<Chfee_do_detail>();
            // The condition is passed unchanged, and every matching row is returned with its
            // count.
            list = ChsettlementDAL.GetAppBodyList(condition);
            string strResult = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, root = list.ToList() });
            return new ContentResult { Content = strResult };
        }

        /// <summary>
        /// 添加账款
        /// </summary>
        /// <param name="bill">单号</param>
        /// <param name="data">账款信息</param>
        /// <param name="curr">币制</param>
        /// <param name="billtype"></param>
        /// <returns></returns>
        public ContentResult AddAppDetail(string bill, string data, string curr, int billtype)
        {

            // The bill currency curr is passed with the rows, and totals refresh only on success,
            // as in AddDetail.
            List<ChPaySettlement> list = JsonConvert.Deserialize<List<ChPaySettlement>>(data);
            HcUtility.Core.ModelObjectDB DB = new HcUtility.Core.ModelObjectDB();
            var result = ChsettlementDAL.AddAppDetail(bill, list, curr, Convert.ToString(Session["COMPANYID"]));
            if (result.Success)
            {
                ChsettlementDAL.p_update_Amount(bill, billtype);
            }
            JsonResponse response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        /// <summary>
        /// 添加账款
        /// </summary>
        /// <param name="bill">单号</param>
        /// <param name="data">账款信息</param>
        /// <param name="curr">币制</param>
        /// <param name="billtype"></param>
        /// <returns></returns>
        public ContentResult AddAppDCDetail(string bill, string data, string curr, string storeCurrExrate, int billtype, string addcurr)
        {
            // 存放设置了币制的汇率
            List<ChFeeExrate> exrate = JsonConvert.Deserialize<List<ChFeeExrate>>(storeCurrExrate);
            List<ChPaySettlement> list = JsonConvert.Deserialize<List<ChPaySettlement>>(data);
            // A rate round is needed only when no rates were posted and the added currency
            // (addcurr) differs from the bill currency. With equal currencies, the else branch
            // saves directly, even with a null rate list. For example, curr USD and addcurr RMB
            // with no rates return the currencies to set, while curr and addcurr both RMB save at
            // once.
            if ((exrate == null || exrate.Count == 0) && addcurr != curr)
            {
                // 先获取需要设置币制汇率的数据
                exrate = ChsettlementDAL.GetAppCurrExrateData(list, curr, addcurr);
                // An empty lookup result means no conversion is needed, so the rows are saved with
                // that empty list.
                if (exrate.Count == 0)
                {
                    HcUtility.Core.ModelObjectDB DB = new HcUtility.Core.ModelObjectDB();
                    var result = ChsettlementDAL.AddAppDCDetail(bill, list, curr, Convert.ToString(Session["COMPANYID"]), addcurr, exrate);
                    if (result.Success)
                    {
                        ChsettlementDAL.p_update_Amount(bill, billtype);
                    }
                    JsonResponse response = new JsonResponse()
                    {
                        Success = result.Success,
                        Message = result.Message
                    };
                    return new ContentResult { Content = JsonConvert.Serialize(response) };
                }
                else
                {
                    // Returning Data instead of saving lets the client collect the rates and call
                    // again with storeCurrExrate filled.
                    JsonResponse response = new JsonResponse()
                    {
                        Success = true,
                        Message = "查询成功",
                        Data = exrate.ToList()
                    };
                    return new ContentResult { Content = JsonConvert.Serialize(response) };
                }
            }
            else
            {
                // 保存数据
                HcUtility.Core.ModelObjectDB DB = new HcUtility.Core.ModelObjectDB();
                // This branch also runs when rates were posted, even if addcurr equals curr, so
                // posted rates are always handed to the DAL.
                var result = ChsettlementDAL.AddAppDCDetail(bill, list, curr, Convert.ToString(Session["COMPANYID"]), addcurr, exrate);
                if (result.Success)
                {
                    ChsettlementDAL.p_update_Amount(bill, billtype);
                }
                JsonResponse response = new JsonResponse()
                {
                    Success = result.Success,
                    Message = result.Message
                };
                return new ContentResult { Content = JsonConvert.Serialize(response) };
            }
        }

        /// <summary>
        /// 删除账款
        /// </summary>
        /// <param name="data">账款信息</param>
        /// <param name="billno">单号</param>
        /// <param name="billtype">账单类型</param>
        /// <returns></returns>
        public ContentResult DelAppBill(string data, string billno, int billtype)
        {
            List<ChPaySettlement> list = JsonConvert.Deserialize<List<ChPaySettlement>>(data);
            // The header totals refresh only when the removal succeeds, unlike DelBill.
            var result = ChsettlementDAL.DelAppStl(list, billno);
            if (result.Success)
            {
                ChsettlementDAL.p_update_Amount(billno, billtype);
            }
            JsonResponse response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        #region 应收结算
        /// <summary>
        /// 获取应收结算主表信息
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetRecvList(int start, int limit, string sort, string condition)
        {
            List<ChPaySettlement> list = new List<ChPaySettlement>();
            // This is the receipt version of GetPayList, with the same session scoping and
            // in-memory paging.
            list = ChsettlementDAL.GetRecvDataList(condition, Convert.ToString(Session["USERID"]),
                CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]), sort);
            IEnumerable<ChPaySettlement> list1 = list.Skip(start).Take(limit);

            string strResult = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, root = list1.ToList() });
            return new ContentResult { Content = strResult };
        }

        /// <summary>
        /// 获取结算抛费删除列表
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetRecvDCList(int start, int limit, string sort, string condition)
        {
            List<ChPaySettlement> list = new List<ChPaySettlement>();
            // Receipt rows come from GetRecvDCDataList, paged in memory after the full fetch.
            list = ChsettlementDAL.GetRecvDCDataList(condition, Convert.ToString(Session["USERID"]),
                CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]), sort);
            IEnumerable<ChPaySettlement> list1 = list.Skip(start).Take(limit);

            string strResult = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, root = list1.ToList() });
            return new ContentResult { Content = strResult };
        }
        /// <summary>
        /// 获取应收结算明细
        /// </summary>
        /// <param name="billno">单号</param>
        /// <returns></returns>
        public ContentResult GetRecvdetailList(string billno)
        {
            List<ChPaySettlement> list = new List<ChPaySettlement>();
            // DeleteRecv uses the same lookup for settlemode 1 to find the lines it removes.
            list = ChsettlementDAL.GetRecvDetailList(billno);

            string strResult = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, root = list.ToList() });
            return new ContentResult { Content = strResult };
        }

        /// <summary>
        /// 应收结算添加账款
        /// </summary>
        /// <param name="bill">单号</param>
        /// <param name="data">账款信息</param>
        /// <param name="curr">币制</param>
        /// <param name="billtype"></param>
        /// <returns></returns>
        public ContentResult AddRecvAppDetail(string bill, string data, string curr, int billtype)
        {
            List<ChPaySettlement> list = JsonConvert.Deserialize<List<ChPaySettlement>>(data);
            HcUtility.Core.ModelObjectDB DB = new HcUtility.Core.ModelObjectDB();
            // Receipt rows go through RecvAddAppDetail instead of AddAppDetail; the success check
            // and total refresh are the same.
            var result = ChsettlementDAL.RecvAddAppDetail(bill, list, curr, Convert.ToString(Session["COMPANYID"]));
            if (result.Success)
            {
                ChsettlementDAL.p_update_Amount(bill, billtype);
            }
            JsonResponse response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        /// <summary>
        /// 添加账款
        /// </summary>
        /// <param name="bill">单号</param>
        /// <param name="data">账款信息</param>
        /// <param name="curr">币制</param>
        /// <param name="billtype"></param>
        /// <returns></returns>
        public ContentResult AddRecvAppDCDetail(string bill, string data, string curr, string storeCurrExrate, int billtype, string addcurr)
        {
            // 存放设置了币制的汇率
            List<ChFeeExrate> exrate = JsonConvert.Deserialize<List<ChFeeExrate>>(storeCurrExrate);
            List<ChPaySettlement> list = JsonConvert.Deserialize<List<ChPaySettlement>>(data);
            // The same two-round rate flow as AddAppDCDetail, ending in AddRecvAppDCDetail. The
            // rate lookup is the same GetAppCurrExrateData used on the payment side.
            if ((exrate == null || exrate.Count == 0) && addcurr != curr)
            {
                // 先获取需要设置币制汇率的数据
                exrate = ChsettlementDAL.GetAppCurrExrateData(list, curr, addcurr);
                if (exrate.Count == 0)
                {
                    HcUtility.Core.ModelObjectDB DB = new HcUtility.Core.ModelObjectDB();
                    var result = ChsettlementDAL.AddRecvAppDCDetail(bill, list, curr, Convert.ToString(Session["COMPANYID"]), addcurr, exrate);
                    if (result.Success)
                    {
                        ChsettlementDAL.p_update_Amount(bill, billtype);
                    }
                    JsonResponse response = new JsonResponse()
                    {
                        Success = result.Success,
                        Message = result.Message
                    };
                    return new ContentResult { Content = JsonConvert.Serialize(response) };
                }
                else
                {
                    JsonResponse response = new JsonResponse()
                    {
                        Success = true,
                        Message = "查询成功",
                        Data = exrate.ToList()
                    };
                    return new ContentResult { Content = JsonConvert.Serialize(response) };
                }
            }
            else
            {
                // 保存数据
                HcUtility.Core.ModelObjectDB DB = new HcUtility.Core.ModelObjectDB();
                var result = ChsettlementDAL.AddRecvAppDCDetail(bill, list, curr, Convert.ToString(Session["COMPANYID"]), addcurr, exrate);
                if (result.Success)
                {
                    ChsettlementDAL.p_update_Amount(bill, billtype);
                }
                JsonResponse response = new JsonResponse()
                {
                    Success = result.Success,
                    Message = result.Message
                };
                return new ContentResult { Content = JsonConvert.Serialize(response) };
            }
        }

        /// <summary>
        /// 删除账款
        /// </summary>
        /// <param name="data">账款信息</param>
        /// <param name="billno">单号</param>
        /// <param name="billtype">账单类型</param>
        /// <returns></returns>
        public ContentResult DelRecvAppBill(string data, string billno, int billtype)
        {
            List<ChPaySettlement> list = JsonConvert.Deserialize<List<ChPaySettlement>>(data);
            // Totals refresh only when DelRecvAppStl reports success.
            var result = ChsettlementDAL.DelRecvAppStl(list, billno);
            if (result.Success)
            {
                ChsettlementDAL.p_update_Amount(billno, billtype);
            }
            JsonResponse response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }
        #endregion

        #region 应付发票核销
        /// <summary>
        /// 获取应付发票核销结算主表信息
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetPayInvList(int start, int limit, string sort, string condition)
        {
            List<ChInvoicehexiao> list = new List<ChInvoicehexiao>();
            // The payment invoice write-off list passes SHOWNAME where the receipt invoice list
            // passes the user code cookie. Paging is done in memory.
            list = ChsettlementDAL.GetPayInvDataList(condition, Convert.ToString(Session["USERID"]),
                Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            IEnumerable<ChInvoicehexiao> list1 = list.Skip(start).Take(limit);

            string strResult = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, root = list1.ToList() });
            return new ContentResult { Content = strResult };
        }
        /// <summary>
        /// 获取应付发票核销结算明细
        /// </summary>
        /// <param name="billno">单号</param>
        /// <returns></returns>
        public ContentResult GetPayInvdetailList(string billno)
        {
            List<ChInvoicehexiao> list = new List<ChInvoicehexiao>();
            // Returns the full write-off detail of one bill, unpaged.
            list = ChsettlementDAL.GetPayInvDetailList(billno);

            string strResult = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, root = list.ToList() });
            return new ContentResult { Content = strResult };
        }

        /// <summary>
        /// 应付发票核销添加账款
        /// </summary>
        /// <param name="bill">单号</param>
        /// <param name="data">账款信息</param>
        /// <param name="curr">币制</param>
        /// <param name="billtype"></param>
        /// <returns></returns>
        public ContentResult AddPayInvAppDetail(string bill, string data, string curr, int billtype)
        {
            List<ChInvoicehexiao> list = JsonConvert.Deserialize<List<ChInvoicehexiao>>(data);
            HcUtility.Core.ModelObjectDB DB = new HcUtility.Core.ModelObjectDB();
            // Invoice rows are added through PayInvAddAppDetail, with no rate round, unlike the
            // receipt invoice add.
            var result = ChsettlementDAL.PayInvAddAppDetail(bill, list, curr, Convert.ToString(Session["COMPANYID"]));
            if (result.Success)
            {
                ChsettlementDAL.p_update_Amount(bill, billtype);
            }
            JsonResponse response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        /// <summary>
        /// 删除账款
        /// </summary>
        /// <param name="data">账款信息</param>
        /// <param name="billno">单号</param>
        /// <param name="billtype">账单类型</param>
        /// <returns></returns>
        public ContentResult DelPayInvAppBill(string data, string billno, int billtype)
        {
            List<ChInvoicehexiao> list = JsonConvert.Deserialize<List<ChInvoicehexiao>>(data);
             // Header totals refresh only after a successful removal.
             var result= ChsettlementDAL.DelPayInvAppStl(list, billno);
             if (result.Success)
             {
                 ChsettlementDAL.p_update_Amount(billno, billtype);
             }
            JsonResponse response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }
        #endregion

        #region 应收发票核销
        /// <summary>
        /// 获取应收发票核销结算主表信息
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetRecvInvList(int start, int limit, string sort, string condition)
        {
            List<ChInvoice> list = new List<ChInvoice>();
            // Scoped by session user, user code cookie and company, then paged in memory.
            list = ChsettlementDAL.GetRecvInvDataList(condition, Convert.ToString(Session["USERID"]),
                CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]), sort);
            IEnumerable<ChInvoice> list1 = list.Skip(start).Take(limit);

            string strResult = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, root = list1.ToList() });
            return new ContentResult { Content = strResult };
        }
        /// <summary>
        /// 获取应收发票核销结算明细
        /// </summary>
        /// <param name="billno">单号</param>
        /// <returns></returns>
        public ContentResult GetRecvInvdetailList(string billno)
        {
            List<ChInvoice> list = new List<ChInvoice>();
            // DeleteRecv uses the same lookup for settlemode 3.
            list = ChsettlementDAL.GetRecvInvDetailList(billno);

            string strResult = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, root = list.ToList() });
            return new ContentResult { Content = strResult };
        }

        /// <summary>
        /// 应收发票核销添加账款
        /// </summary>
        /// <param name="bill">单号</param>
        /// <param name="data">账款信息</param>
        /// <param name="curr">币制</param>
        /// <param name="billtype"></param>
        /// <returns></returns>
        public ContentResult AddRecvInvAppDetail(string bill, string data,
            string curr, string storeCurrExrate, int billtype)
        {
            List<ChInvoice> list = JsonConvert.Deserialize<List<ChInvoice>>(data);

            List<ChFeeExrate> exrate = JsonConvert.Deserialize<List<ChFeeExrate>>(storeCurrExrate);

            // The rate round depends only on whether rates were posted; there is no currency
            // comparison here. GetInvCurrExrateData decides from the invoices and the bill
            // currency, and a non-empty answer is returned as Data without saving.
            if (exrate == null || exrate.Count == 0)
            {
                exrate = ChsettlementDAL.GetInvCurrExrateData(list, curr);
                if (exrate.Count == 0)
                {
                    HcUtility.Core.ModelObjectDB DB = new HcUtility.Core.ModelObjectDB();
                    var result = ChsettlementDAL.RecvInvAddAppDetail(bill, list, curr,
                        Convert.ToString(Session["COMPANYID"]), exrate);
                    if (result.Success)
                    {
                        ChsettlementDAL.p_update_Amount(bill, billtype);
                    }
                    JsonResponse response = new JsonResponse()
                    {
                        Success = result.Success,
                        Message = result.Message
                    };
                    return new ContentResult { Content = JsonConvert.Serialize(response) };
                }
                else
                {
                    JsonResponse response = new JsonResponse()
                    {
                        Success = true,
                        Message = "查询成功",
                        Data = exrate.ToList()
                    };
                    return new ContentResult { Content = JsonConvert.Serialize(response) };
                }
            }
            else
            {
                HcUtility.Core.ModelObjectDB DB = new HcUtility.Core.ModelObjectDB();
                // Posted rates skip the lookup and are passed to RecvInvAddAppDetail as given,
                // followed by the usual total refresh on success.
                var result = ChsettlementDAL.RecvInvAddAppDetail(bill, list, curr,
                        Convert.ToString(Session["COMPANYID"]), exrate);
                if (result.Success)
                {
                    ChsettlementDAL.p_update_Amount(bill, billtype);
                }
                JsonResponse response = new JsonResponse()
                {
                    Success = result.Success,
                    Message = result.Message
                };
                return new ContentResult { Content = JsonConvert.Serialize(response) };
            }
        }

        /// <summary>
        /// 删除账款
        /// </summary>
        /// <param name="data">账款信息</param>
        /// <param name="billno">单号</param>
        /// <param name="billtype">账单类型</param>
        /// <returns></returns>
        public ContentResult DelRecvInvAppBill(string data, string billno, int billtype)
        {
            List<ChInvoice> list = JsonConvert.Deserialize<List<ChInvoice>>(data);
             // Totals refresh only when DelRecvInvAppStl succeeds.
             var result= ChsettlementDAL.DelRecvInvAppStl(list, billno);
            if (result.Success)
             {
                 ChsettlementDAL.p_update_Amount(billno, billtype);
             }
            JsonResponse response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }
        #endregion
        #endregion

        #region 预付款

        /// <summary>
        /// 获取预付款
        /// </summary>
        /// <param name="start">起始行</param>
        /// <param name="limit">行数</param>
        /// <param name="sort">排序方式</param>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public ContentResult GetAdvancePayment(int start, int limit, string sort, string condition)
        {
            List<CWAdvancePayment> list = new List<CWAdvancePayment>();
            // The condition alone drives GetAPDataList, with no session scoping, before the
            // in-memory paging.
            list = ChsettlementDAL.GetAPDataList(condition);
            IEnumerable<CWAdvancePayment> list1 = list.Skip(start).Take(limit);

            string strResult = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, root = list1.ToList() });
            return new ContentResult { Content = strResult };
        }

        /// <summary>
        /// 获取预付款
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public ContentResult GetAPBodyList(string condition)
        {
            List<CWAdvancePaymentBody> list = new List<CWAdvancePaymentBody>();
            // Returns every advance-payment body row matching the condition, unpaged.
            list = ChsettlementDAL.GetAPBodyList(condition);
            string strResult = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, root = list.ToList() });
            return new ContentResult { Content = strResult };
        }

        /// <summary>
        /// 预付款
        /// </summary>
        /// <param name="billno">单号</param>
        /// <param name="data">预付款集合</param>
        /// <param name="stlnogid">业务单号</param>
        /// <param name="feetype">费用类型</param>
        /// <returns></returns>
        public ContentResult AddAPDetail(string billno, string data, string stlnogid, int feetype)
        {
            List<CWAdvancePayment> list = JsonConvert.Deserialize<List<CWAdvancePayment>>(data);
            HcUtility.Core.ModelObjectDB DB = new HcUtility.Core.ModelObjectDB();
            // No p_update_Amount call follows, so settlement header totals are not recomputed
            // here. stlnogid and feetype reach the DAL as posted, with the session user and
            // company.
            var result = ChsettlementDAL.AddAPDetail(billno, list, stlnogid, feetype,
                Convert.ToString(Session["USERID"]), Convert.ToString(Session["COMPANYID"]));
           
            JsonResponse response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        /// <summary>
        /// 删除预付款
        /// </summary>
        /// <param name="data">账款数据信息</param>
        /// <returns></returns>
        public ContentResult DelAPBill(string data)
        {
            List<CWAdvancePaymentBody> list = JsonConvert.Deserialize<List<CWAdvancePaymentBody>>(data);
            // The same DelPaymentDo that Delete uses for a bill's advance-payment body rows; the
            // header is left untouched.
            var result = ChsettlementDAL.DelPaymentDo(list);
            JsonResponse response = new JsonResponse()
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }
        #endregion

        /// <summary>
        /// 结算单生成凭证时依据金蝶凭证类型选择科目和币制
        /// </summary>
        /// <param name="strGids"></param>
        /// <returns></returns>
        public ContentResult GetCodeCurrencyList(string strGids)
        {
            List<MsCwVouchersGl4> list = new List<MsCwVouchersGl4>();
            // strGids goes to the DAL together with the session company, and the rows are returned
            // whole.
            list = ChsettlementDAL.GetCodeCurrencyList(strGids, Convert.ToString(Session["COMPANYID"]));
            string strResult = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, root = list.ToList() });
            return new ContentResult { Content = strResult };
        }
        /// <summary>
        /// 结算单生成凭证
        /// </summary>
        /// <param name="dataDiv"></param>
        /// <returns></returns>
        public ContentResult onAddCwVouchers(string strGids, string dataDiv, string jsonBody)
        {
            // The voucher header comes from dataDiv, and the optional detail lines come from
            // jsonBody.
            MsCwVouchersGl3 model = JsonConvert.Deserialize<MsCwVouchersGl3>(dataDiv);            
            List<MsCwVouchersGl4> list = new List<MsCwVouchersGl4>();
            if (jsonBody != null)
            {
                list = JsonConvert.Deserialize<List<MsCwVouchersGl4>>(jsonBody);
            }
            // list starts as an empty list, so ISRATE is forced to true only when a non-null
            // jsonBody deserializes to null.
            if (list == null && model.ISRATE == false)
                model.ISRATE = true;
            //检查选择的结算单中是否已经生成过凭证 
            HcUtility.Comm.DBResult dbResult1 = ChsettlementDAL.GetIsVoucher(strGids);
            // If the check fails, the action stops before any write and returns the check's
            // message with empty Data.
            if (!dbResult1.Success)
            {
                JsonResponse response1 = new JsonResponse()
                {
                    Success = dbResult1.Success,
                    Message = dbResult1.Message,
                    Data = ""
                };
                return new ContentResult { Content = JsonConvert.Serialize(response1) };
            }
            // Voucher creation receives the gid string, the header, the lines and the session
            // user, display name and company.
            HcUtility.Comm.DBResult dbResult = ChsettlementDAL.onAddCwVouchers(strGids, model, list,
                Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));

            //列表返回界面上显示凭证
            string strGid = "'" + strGids.Trim().Replace("'", "''").Replace(",", "','") + "'";
            // The comma-separated gids become a quoted SQL list, with single quotes doubled first:
            // " a,b " becomes 'a','b'. Spaces after commas stay inside the quotes, so "a, b"
            // yields 'a',' b'.
            T_ALL_DA tAll = new T_ALL_DA();
            // VOUCHERNO is read from one of the chosen settlements even when voucher creation
            // failed, so Data holds whatever that row has at the moment.
            string VOUCHERNO = tAll.GetStrSQL("VOUCHERNO", "select top 1 VOUCHERNO from ch_fee_settlement where gid in (" + strGid + ")");

            JsonResponse response = new JsonResponse()
            {
                Success = dbResult.Success,
                Message = dbResult.Message,
                Data = VOUCHERNO
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        /// <summary>
        /// 检查选择的结算单中是否已经生成凭证 
        /// </summary>
        /// <param name="strGids"></param>
        /// <returns></returns>
        public ContentResult GetIsVoucher(string strGids)
        {
            // This is the same check that onAddCwVouchers runs first, exposed so the client can
            // ask before posting.
            HcUtility.Comm.DBResult dbResult = ChsettlementDAL.GetIsVoucher(strGids);

            JsonResponse response = new JsonResponse()
            {
                Success = dbResult.Success,
                Message = dbResult.Message,
                Data = ""
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };                        
        }
        /// <summary>
        /// 检查掌控板是否启动发送数据过程
        /// </summary>
        /// <returns></returns>
        public ContentResult onIsSettlementsopen()
        {
            // The DAL result is passed through with empty Data.
            HcUtility.Comm.DBResult dbResult = ChsettlementDAL.onIsSettlementsopen();

            JsonResponse response = new JsonResponse()
            {
                Success = dbResult.Success,
                Message = dbResult.Message,
                Data = ""
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        /// <summary>
        /// 结算单生成凭证
        /// </summary>
        /// <param name="dataDiv"></param>
        /// <returns></returns>
        public ContentResult onAddCwVouchersJK(string strGids, string dataDiv, string jsonBody)
        {
            //检查选择的结算单中是否已经生成过凭证 
            HcUtility.Comm.DBResult dbResult1 = ChsettlementDAL.GetIsVoucherJK(strGids);
            // This variant checks before deserializing dataDiv. It calls the JK version of the
            // check, which may judge differently from GetIsVoucher.
            if (!dbResult1.Success)
            {
                JsonResponse response1 = new JsonResponse()
                {
                    Success = dbResult1.Success,
                    Message = dbResult1.Message,
                    Data = ""
                };
                return new ContentResult { Content = JsonConvert.Serialize(response1) };
            }

            MsCwVouchersGl3 model = JsonConvert.Deserialize<MsCwVouchersGl3>(dataDiv);
            // onAddCwVouchersJK receives only the header model and the session values, with no
            // list of detail lines.
            HcUtility.Comm.DBResult dbResult = ChsettlementDAL.onAddCwVouchersJK(strGids, model,                 
                Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));

            //列表返回界面上显示凭证
            string strGid = "'" + strGids.Trim().Replace("'", "''").Replace(",", "','") + "'";
            // The gid list is built the same way as in onAddCwVouchers: quotes are doubled, then
            // each comma becomes ','.
            T_ALL_DA tAll = new T_ALL_DA();
            // This variant reads VOUNO rather than VOUCHERNO and reports it back as Data.
            string VOUCHERNO = tAll.GetStrSQL("VOUNO", "select top 1 VOUNO from ch_fee_settlement where gid in (" + strGid + ")");

            JsonResponse response = new JsonResponse()
            {
                Success = dbResult.Success,
                Message = dbResult.Message,
                Data = VOUCHERNO
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }
        /// <summary>
        /// 检查选择的结算单中是否已经生成凭证 
        /// </summary>
        /// <param name="strGids"></param>
        /// <returns></returns>
        public ContentResult GetIsVoucherJK(string strGids)
        {
            // The JK check is offered on its own so the client can test before calling
            // onAddCwVouchersJK.
            HcUtility.Comm.DBResult dbResult = ChsettlementDAL.GetIsVoucherJK(strGids);

            JsonResponse response = new JsonResponse()
            {
                Success = dbResult.Success,
                Message = dbResult.Message,
                Data = ""
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }
        /// <summary>
        /// 结算单生成凭证时依据金蝶凭证类型选择科目和币制
        /// </summary>
        /// <param name="sVOUDATE"></param>
        /// <returns></returns>
        public ContentResult GetCodeCurrencyListJK(string sVOUDATE)
        {
            List<MsCwVouchersGl4> list = new List<MsCwVouchersGl4>();
            // Accounts and currencies here are keyed by the voucher date sVOUDATE instead of the
            // selected gids, still scoped by company.
            list = ChsettlementDAL.GetCodeCurrencyListJK(sVOUDATE, Convert.ToString(Session["COMPANYID"]));
            string strResult = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list.Count, root = list.ToList() });
            return new ContentResult { Content = strResult };
        }
        /// <summary>
        /// 检查掌控板是否启动发送数据过程
        /// </summary>
        /// <returns></returns>
        public ContentResult onIsSettlementsopenJK()
        {
            // Same envelope as onIsSettlementsopen, using the JK check from the DAL.
            HcUtility.Comm.DBResult dbResult = ChsettlementDAL.onIsSettlementsopenJK();

            JsonResponse response = new JsonResponse()
            {
                Success = dbResult.Success,
                Message = dbResult.Message,
                Data = ""
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }
    }
}
