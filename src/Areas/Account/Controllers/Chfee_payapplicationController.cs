/*
 * Serves the JSON endpoints behind the payment-application screens: listing, loading, saving and
 * deleting application headers, attaching bills and fee details to them, submitting and approving
 * them, and balance write-off. Each action reads the current user and company from Session, calls
 * ChpayapplicationDAL or ModelObjectDB, and serialises the outcome to a JSON string in a
 * ContentResult. The actions that change an application's detail rows call p_update_Amount on the
 * same bill number afterwards, and only when the change succeeded. The JSON actions share no state
 * between requests apart from Session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using HcUtility.Core;
using CalbeRo.MvcShipping.Models.MsSysBillNoSet;
using CalbeRo.MvcShipping.DAL.MsSysBillNoSet;
using HcUtility.Comm;
using CalbeRo.Areas.Account.Models.Chfee_Payapplication;
using CalbeRo.Areas.Account.Models.Chfee_do_detail;
using CalbeRo.Areas.Account.DAL.Chfee_Payapplication;
using CalbeRo.Areas.Account.Models.Chfee_Exrate;
using CalbeRo.MvcShipping.Comm.Cookie;
using CalbeRo.Areas.Account.Models.ChfeeDetail;
using CalbeRo.Areas.Account.Models.BillChfeeDetail;
using CalbeRo.Areas.Account.Models.Chfee_do_Sum;
using CalbeRo.Areas.Account.Models.Chfee_Invoicehexiao;

namespace CalbeRo.Areas.Account.Controllers
{
    /// <summary>
    /// Query actions answer with an anonymous object holding success, message, total and data.
    /// Write actions answer with a JsonResponse holding Success and Message, or with a serialised
    /// DBResult for the audit-submission calls.
    /// </summary>
    [CalbeRo.MvcShipping.Helper.JsonRequestBehavior]
    public class Chfee_payapplicationController:Controller
    {
        /// <summary>
        /// The five view actions only render their pages. Every record those pages show is fetched
        /// through the JSON actions below.
        /// </summary>
        public ActionResult Index()
        {
            // 付费申请
            return View();
        }
        public ActionResult Edit()
        {
            return View();
        }
        public ActionResult BLEdit()
        {
            return View();
        }
        //付费审核
        public ActionResult Audit()
        {
            return View();
        }
        //余额核销
        public ActionResult BalEdit()
        {
            return View();
        }
        #region 付费申请获取列表
        /// <summary>
        /// 付费申请获取列表
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // The DAL returns the whole filtered list, and paging happens in memory afterwards.
            // total is the count before paging, so the grid can show its page count. Example: 35
            // matching rows with start=20 and limit=10 return rows 21–30 and total=35.
            List<ChPayapplication> datalist = ChpayapplicationDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]), sort);
            var query = from c in datalist select c;
            // Skip past the end does not throw. With start=40 on 35 rows the page is empty while
            // total still reports 35.
            var querywhere = query.Skip<ChPayapplication>(start).Take<ChPayapplication>(limit);
            string content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(new { success = true, message = "查询成功", total = datalist.Count, data = querywhere.ToList<ChPayapplication>() });

            return new ContentResult { Content = content };
        }
        #endregion
        #region 付费申请审核获取列表
        /// <summary>
        /// 付费申请审核获取列表
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetAuditDataList(int start, int limit, string sort, string condition, string isaudit)
        {
            // Works like GetDataList, except that isaudit goes to the DAL as an extra filter, so
            // one action feeds the audit screen for each audit state.
            List<ChPayapplication> datalist = ChpayapplicationDAL.GetAuditDataList(condition, Convert.ToString(Session["USERID"]), isaudit, CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]), sort);
            var query = from c in datalist select c;
            var querywhere = query.Skip<ChPayapplication>(start).Take<ChPayapplication>(limit);
            string content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(new { success = true, message = "查询成功", total = datalist.Count, data = querywhere.ToList<ChPayapplication>() });

            return new ContentResult { Content = content };
        }
        #endregion
        #region 付费申请获取表头信息
        /// <summary>
        /// 付费申请获取表头信息
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetData(string handle, string condition)
        {
            // s stays null unless an edit lookup finds a row. Every other outcome falls through to
            // a blank ChPayapplication, so the client always receives an object.
            ChPayapplication s = null;
            if (handle == "edit")
            {

                // No sort is passed, and only the first matching row is used. If the condition
                // matches several headers, the DAL's default order decides which one comes back.
                List<ChPayapplication> datalist = ChpayapplicationDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]), null);
                if (datalist.Count > 0) s = datalist[0];
            }
            if (s == null)
            {
                s = new ChPayapplication();
            }
            // Applicant fields are pre-filled only for "add". An "edit" whose condition matches
            // nothing returns a blank object with no applicant.
            if (handle == "add")
            {
                s.APPLICANT = Convert.ToString(Session["USERID"]);
                s.APPLICANTNAME = Convert.ToString(Session["SHOWNAME"]);
            }

            string content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(new { success = true, message = "查询成功", data = s });

            return new ContentResult { Content = content };

        }
        #endregion
        #region 付费申请获取合单列表
        /// <summary>
        /// 付费申请获取合单列表
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public ContentResult GetBillList(string condition, string sort)
        {
            // The bill lines are not paged: total always equals the number of rows returned.
            List<Chfee_do_detail> datalist = ChpayapplicationDAL.GetBodyList(condition, sort);
            
            string content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(new { success = true, message = "查询成功", total = datalist.Count, data = datalist.ToList<Chfee_do_detail>() });
            
            return new ContentResult { Content = content };
        }
        #endregion
        #region 付费申请审核获取合单列表
        /// <summary>
        /// 付费申请审核获取合单列表
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public ContentResult GetBillAuditList(string condition, string sort)
        {
            List<Chfee_do_detail> datalist = ChpayapplicationDAL.GetBodyAuditList(condition, sort);

            string content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(new { success = true, message = "查询成功", total = datalist.Count, data = datalist.ToList<Chfee_do_detail>() });

            return new ContentResult { Content = content };
        }
        #endregion
        #region 付费申请合计数据
        /// <summary>
        /// 付费申请合计数据
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetBillSum(string condition)
        {
            // Returns the summary rows produced by GetBodySumList for the condition, with total
            // set to their count.
            List<Chfee_do_Sum> datalist = ChpayapplicationDAL.GetBodySumList(condition);
            
            string content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(new { success = true, message = "查询成功", total = datalist.Count, data = datalist.ToList<Chfee_do_Sum>() });

            return new ContentResult { Content = content };
        }
        #endregion
        #region 付费申请选择合并账单获取费用下级列表
        /// <summary>
        /// 付费申请选择合并账单获取费用下级列表
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetFeeDataList(int start, int limit, string sort, string condition)
        {
            // The arguments differ from GetDataList: this call passes SHOWNAME where the list
            // actions pass the user code cookie, then pages in memory the same way.
            List<BillChfeeDetail> datalist = ChpayapplicationDAL.GetFeeDataList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            var query = from c in datalist select c;
            var querywhere = query.Skip<BillChfeeDetail>(start).Take<BillChfeeDetail>(limit);
            string content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(new { success = true, message = "查询成功", total = datalist.Count, data = querywhere.ToList<BillChfeeDetail>() });

            return new ContentResult { Content = content };
        }
        #endregion
        #region 付费申请选择账单获取费用下级列表
        /// <summary>
        /// 付费申请选择账单获取费用下级列表
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetBillDataList(int start, int limit, string sort, string condition)
        {
            // Same in-memory paging as the other list actions, applied to BillCustDetail rows from
            // GetAddBillList.
            List<BillCustDetail> datalist = ChpayapplicationDAL.GetAddBillList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            var query = from c in datalist select c;
            var querywhere = query.Skip<BillCustDetail>(start).Take<BillCustDetail>(limit);
            string content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(new { success = true, message = "查询成功", total = datalist.Count, data = querywhere.ToList<BillCustDetail>() });

            return new ContentResult { Content = content };
        }
        #endregion
        #region 付费申请获取收费明细
        /// <summary>
        /// 付费申请获取收费明细
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public ContentResult GetFeeDetailList(string sort, string condition)
        {
            // sort is accepted but never used; the rows come back in whatever order
            // GetFeeDetailList gives.
            List<ChFeeDetail> datalist = ChpayapplicationDAL.GetFeeDetailList(condition);
            string content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(new { success = true, message = "查询成功", total = datalist.Count, data = datalist.ToList<ChFeeDetail>() });

            return new ContentResult { Content = content };
        }
        #endregion
        #region 根据汇率失效日期获得合单合计
        /// <summary>
        /// 根据汇率失效日期获得合单合计
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetAddSum(string condition)
        {
            // Not paged: the full list of Chfee_do_Sum rows for the condition is returned, built
            // with the user, display name and company from Session.
            List<Chfee_do_Sum> datalist = ChpayapplicationDAL.GetAddSum(condition,
               Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            string content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(new { success = true, message = "查询成功", total = datalist.Count, data = datalist.ToList<Chfee_do_Sum>() });

            return new ContentResult { Content = content };
        }
        #endregion
        #region 付费申请保存
        /// <summary>
        /// 付费申请保存
        /// </summary>
        /// <param name="opstatus"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult Save(string opstatus, string data)
        {
            // opstatus picks the database operation. "add" inserts, "edit" updates, and any other
            // value, including null, deletes the deserialised record.
            ChPayapplication c = CalbeRo.MvcShipping.Helper.JsonConvert.Deserialize<ChPayapplication>(data);
            

            SysBillNoSet ss;
            if (opstatus == "add")
            {
                // The server sets the key, company, applicant and both timestamps on add,
                // overwriting whatever the client sent in those fields.
                c.GID = Guid.NewGuid().ToString();
                c.COMPANYID = Convert.ToString(Session["COMPANYID"]);
                c.APPLICANT = Convert.ToString(Session["USERID"]);
                c.APPLYTIME = DateTime.Now;
                c.ENTERTIME = DateTime.Now;
                c.DbOperationType = DbOperationType.Insert;
                // Looks up the numbering rule stored under this operation name for the company. A
                // non-empty BILLTYPE means that rule builds the number from PAYABLETIME and
                // APPLYTIME. Otherwise the number comes from PubSysDAL with the fixed code passed
                // as it stands.
                ss = MsSysBillNoSetDAL.GetData("OPLBNAME='付费申请'", Convert.ToString(Session["COMPANYID"]), "");
                if (ss.BILLTYPE != "")
                    c.BILLNO = MsSysBillNoSetDAL.GetBillNo(ss, c.PAYABLETIME.ToString().Trim(), c.APPLYTIME.ToString(), "", "");
                else
                    c.BILLNO = CalbeRo.Areas.CommMng.DAL.PubSysDAL.GetBillNo("0303");
            }
            else if (opstatus == "edit")
            {
                c.DbOperationType = DbOperationType.Update;
                // ModelUIStatus "E" is set only on the update path; add and delete leave it as
                // deserialised.
                c.ModelUIStatus = "E";
            }
            else
            {
                c.DbOperationType = DbOperationType.Delete;
            }
            // The bill number is captured before saving, so the reload below uses the number the
            // client sent or the one just generated.
            string bno = c.BILLNO;
            // An empty invoice date becomes null so that an empty string is not stored in that
            // field.
            if (c.INVDATE == "") c.INVDATE = null;
            ModelObjectDB modeldb = new ModelObjectDB();
            DBResult dbr;
            dbr = modeldb.Save(c);
            // If an insert fails, the freshly issued bill number is returned through DeleteBsNo so
            // it is not used up. A failed edit or delete has no number to give back.
            if (dbr.Success)
            { }
            else if (opstatus == "add")
            {
                MsSysBillNoSetDAL.DeleteBsNo(c.BILLNO, "");
            }
            // The saved header is read back by bill number. Single quotes are doubled so the
            // number fits inside the quoted literal.
            CalbeRo.MvcShipping.Helper.JsonResponse msg = new CalbeRo.MvcShipping.Helper.JsonResponse()
            {
                Success = dbr.Success,
                Message = dbr.Message,
                Data = ChpayapplicationDAL.GetData(" BILLNO='" + (bno == null ? null : bno.Replace("'", "''")) + "'", Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]))
            };
            string content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(msg);
            return new ContentResult { Content = content };
        }
        #endregion
        #region 付费申请保存费用明细
        /// <summary>
        /// 付费申请保存费用明细
        /// </summary>
        /// <param name="bill"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult AddDetail(string bill, string data, string curr)
        {
            // The selected fee rows are handed to AddDetail under bill, in currency curr. The
            // header amount is recalculated only after that succeeds.
            List<BillChfeeDetail> detaillist = CalbeRo.MvcShipping.Helper.JsonConvert.Deserialize<List<BillChfeeDetail>>(data);
            ModelObjectDB modeldb = new ModelObjectDB();
            DBResult dbr;
            dbr = ChpayapplicationDAL.AddDetail(bill, detaillist,curr, Convert.ToString(Session["COMPANYID"]));
            if (dbr.Success)
            {
                // Recomputes the stored amounts for the application from its current detail rows.
                // Every action here that changes detail rows calls it afterwards, and only when
                // the change succeeded.
                ChpayapplicationDAL.p_update_Amount(bill);
            }
            CalbeRo.MvcShipping.Helper.JsonResponse msg = new CalbeRo.MvcShipping.Helper.JsonResponse()
            {
                Success = dbr.Success,
                Message = dbr.Message
            };
            string content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(msg);

            return new ContentResult { Content = content };
        }
        #endregion
        #region 付费申请添加账单
        /// <summary>
        /// 付费申请添加账单
        /// </summary>
        /// <param name="billno"></param>
        /// <param name="billcust"></param>
        /// <param name="billcurr"></param>
        /// <param name="feesql"></param>
        /// <param name="storeCurrExrate"></param>
        /// <returns></returns>
        public ContentResult AddBill(string billno, string billcust, string billcurr, string feesql, string storeCurrExrate,bool custgroup=false)
        {
            // Three paths follow, decided by whether exchange rates arrived in storeCurrExrate.
            // With rates supplied, the bill is added straight away. Without rates and with a bill
            // currency, the rates found by GetCurrExrateData are returned and nothing is written.
            // If no rates are found, or the currency is empty, the bill is added without rates.
            List<ChFeeExrate> currexratelist = CalbeRo.MvcShipping.Helper.JsonConvert.Deserialize<List<ChFeeExrate>>(storeCurrExrate);
            ModelObjectDB modeldb;
            DBResult dbr;
            CalbeRo.MvcShipping.Helper.JsonResponse msg;
            if (currexratelist == null || currexratelist.Count == 0)
            {
                // An empty billcurr skips the rate lookup entirely, so the add below runs with the
                // null or empty list that came in.
                if (billcurr != "")
                    currexratelist = ChpayapplicationDAL.GetCurrExrateData(billcust, billcurr, feesql, custgroup);
                if (currexratelist == null || currexratelist.Count == 0)
                {
                    modeldb = new ModelObjectDB();
                    // currexratelist may be null or empty here; AddBill receives it as it is.
                    dbr = ChpayapplicationDAL.AddBill(billno, billcust, billcurr, feesql, currexratelist, Convert.ToString(Session["COMPANYID"]),custgroup);
                    if (dbr.Success)
                    {
                        ChpayapplicationDAL.p_update_Amount(billno);
                    }
                    msg = new CalbeRo.MvcShipping.Helper.JsonResponse()
                    {
                        Success = dbr.Success,
                        Message = dbr.Message
                    };
                    string content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(msg);
                    return new ContentResult { Content = content };
                }
                else
                {
                    // Rates were found, but the bill has not been added yet. The client gets
                    // Success true with the rate list as Data. A later call that carries those
                    // rates in storeCurrExrate takes the last branch and saves.
                    msg = new CalbeRo.MvcShipping.Helper.JsonResponse()
                    {
                        Success = true,
                        Message = "查询成功",
                        Data = currexratelist.ToList<ChFeeExrate>()
                    };
                    string content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(msg);
                    return new ContentResult { Content = content };
                }
            }
            else
            {
                modeldb = new ModelObjectDB();
                // The rates in storeCurrExrate are used as sent, with no lookup.
                dbr = ChpayapplicationDAL.AddBill(billno, billcust, billcurr, feesql, currexratelist, Convert.ToString(Session["COMPANYID"]), custgroup);
                if (dbr.Success)
                {
                    ChpayapplicationDAL.p_update_Amount(billno);
                }
                msg = new CalbeRo.MvcShipping.Helper.JsonResponse()
                {
                    Success = dbr.Success,
                    Message = dbr.Message
                };
                string content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(msg);
                return new ContentResult { Content = content };
            }
        }
        #endregion
        #region 付费申请删除账单
        /// <summary>
        /// 付费申请删除账单
        /// </summary>
        /// <param name="data"></param>
        /// <param name="billno"></param>
        /// <returns></returns>
        public ContentResult DelBill(string data,string billno)
        {
            // Only the detail rows the client selected are removed. billno is used solely to
            // recalculate that application's amounts once the removal succeeds.
            List<Chfee_do_detail> selbillist = CalbeRo.MvcShipping.Helper.JsonConvert.Deserialize<List<Chfee_do_detail>>(data);
            DBResult dbr = ChpayapplicationDAL.DelFeeDo(selbillist);
            if (dbr.Success)
            {
                ChpayapplicationDAL.p_update_Amount(billno);
            }
            CalbeRo.MvcShipping.Helper.JsonResponse msg = new CalbeRo.MvcShipping.Helper.JsonResponse()
            {
                Success = dbr.Success,
                Message = dbr.Message
            };
            string content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(msg);

            return new ContentResult { Content = content };
        }
        #endregion
        #region 付费申请删除数据
        /// <summary>
        /// 付费申请删除数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult Delete(string data)
        {
            ChPayapplication cp = CalbeRo.MvcShipping.Helper.JsonConvert.Deserialize<ChPayapplication>(data);
            // Fetches every detail row of the application, doubling single quotes in the bill
            // number, so all of them are removed before the header.
            List<Chfee_do_detail> selbillist = ChpayapplicationDAL.GetBodyList("BILLNO='" + (cp.BILLNO == null ? null : cp.BILLNO.Replace("'", "''")) + "'", null);
            DBResult dbr;
           
            // The header is deleted and its bill number released only if removing the detail rows
            // succeeded. If that step fails, nothing else is touched.
            dbr = ChpayapplicationDAL.DelFeeDo(selbillist);
            if (dbr.Success)
            {
                ModelObjectDB modeldb = new ModelObjectDB();
                // The result of this delete is not checked; the response reports only the outcome
                // of DelFeeDo.
                modeldb.Delete(cp);
                MsSysBillNoSetDAL.DeleteBsNo(cp.BILLNO, "");

            }
            CalbeRo.MvcShipping.Helper.JsonResponse msg = new CalbeRo.MvcShipping.Helper.JsonResponse()
            {
                Success = dbr.Success,
                Message = dbr.Message
            };
            string content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(msg);

            return new ContentResult { Content = content };
        }
        #endregion
        #region 付费申请提交审核
        /// <summary>
        /// 付费申请提交审核
        /// </summary>
        /// <param name="bill"></param>
        /// <returns></returns>
        public ContentResult SubmitAudit(string bill)
        {
            // Submits one bill under the workflow code "FeeSettleAudit" for the current user. The
            // DAL's DBResult is serialised directly rather than wrapped in a JsonResponse.
            DBResult DR = ChpayapplicationDAL.SubmitAudit("FeeSettleAudit", Convert.ToString(Session["USERID"]), bill);
            string content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(DR);
            return new ContentResult { Content = content };
        }
        #endregion
        #region 付费申请取消提交审核
        /// <summary>
        /// 付费申请取消提交审核
        /// </summary>
        /// <param name="bill"></param>
        /// <returns></returns>
        public ContentResult SubmitAuditBack(string bill)
        {
            // Reverses SubmitAudit for one bill, using the same workflow code and user.
            DBResult DR = ChpayapplicationDAL.SubmitAuditBack("FeeSettleAudit", Convert.ToString(Session["USERID"]), bill);
            string content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(DR);
            return new ContentResult { Content = content };
        }
        #endregion
        #region  付费申请列表批量提交审核
        /// <summary>
        /// 付费申请列表批量提交审核
        /// </summary>
        /// <param name="bills"></param>
        /// <returns></returns>
        public ContentResult SubmitAuditList(string bills)
        {
            // Submits several bills in one call. bills goes to the DAL unchanged, so its format is
            // whatever SubmitAuditList expects.
            DBResult DR = ChpayapplicationDAL.SubmitAuditList("FeeSettleAudit", Convert.ToString(Session["USERID"]), bills);
            string content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(DR);
            return new ContentResult { Content = content };
        }
        #endregion
        #region 付费申请取消提交审核
        /// <summary>
        /// 付费申请取消提交审核
        /// </summary>
        /// <param name="bills"></param>
        /// <returns></returns>
        public ContentResult SubmitAuditBackList(string bills)
        {
            // Batch reversal of SubmitAuditList, with the same workflow code and the same handling
            // of bills.
            DBResult DR = ChpayapplicationDAL.SubmitAuditBackList("FeeSettleAudit", Convert.ToString(Session["USERID"]), bills);
            string content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(DR);
            return new ContentResult { Content = content };
        }
        #endregion
        #region 付费申请列表批量打印上传
        /// <summary>
        /// 付费申请列表批量打印上传
        /// </summary>
        /// <param name="bills"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public ContentResult UpdateApp(string bills,string type)
        {
            // Passes bills and type to UpdateApp unchanged and returns its DBResult.
            DBResult DR = ChpayapplicationDAL.UpdateApp(bills,type);
            string content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(DR);
            return new ContentResult { Content = content };
        }
        #endregion
        #region 付费申请批量审核
        /// <summary>
        /// 付费申请批量审核
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult AuditList(string data)
        {
            // Only the records the client sent are audited, with the current user recorded as
            // auditor.
            List<ChPayapplication> auditlist = CalbeRo.MvcShipping.Helper.JsonConvert.Deserialize<List<ChPayapplication>>(data);
            DBResult dbr = ChpayapplicationDAL.AuditList(auditlist,Convert.ToString(Session["USERID"]));
            CalbeRo.MvcShipping.Helper.JsonResponse msg = new CalbeRo.MvcShipping.Helper.JsonResponse()
            {
                Success = dbr.Success,
                Message = dbr.Message
            };
            string content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(msg);

            return new ContentResult { Content = content };
        }
        #endregion
        #region 付费申请批量取消审核
        /// <summary>
        /// 付费申请批量取消审核
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult AuditBackList(string data)
        {
            List<ChPayapplication> auditlist = CalbeRo.MvcShipping.Helper.JsonConvert.Deserialize<List<ChPayapplication>>(data);
            // Batch counterpart of AuditList that reverses the audit of each record sent.
            DBResult dbr = ChpayapplicationDAL.AuditBackList(auditlist, Convert.ToString(Session["USERID"]));
            CalbeRo.MvcShipping.Helper.JsonResponse msg = new CalbeRo.MvcShipping.Helper.JsonResponse()
            {
                Success = dbr.Success,
                Message = dbr.Message
            };
            string content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(msg);

            return new ContentResult { Content = content };
        }
        #endregion
        #region 付费申请全部审核
        /// <summary>
        /// 付费申请全部审核
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult AllAudit(string condition)
        {
            // Re-runs the audit query with the fixed filter value "3" and no sort and no paging.
            // Every matching row, not just the visible page, then goes to AuditList in one call.
            List<ChPayapplication> datalist = ChpayapplicationDAL.GetAuditDataList(condition, Convert.ToString(Session["USERID"]), "3", CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]),null);
           
            DBResult dbr = ChpayapplicationDAL.AuditList(datalist, Convert.ToString(Session["USERID"]));
            CalbeRo.MvcShipping.Helper.JsonResponse msg = new CalbeRo.MvcShipping.Helper.JsonResponse()
            {
                Success = dbr.Success,
                Message = dbr.Message
            };
            string content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(msg);

            return new ContentResult { Content = content };
        }
        #endregion
        #region 根据账单获得余额核销客户申请记录
        /// <summary>
        /// 根据账单获得余额核销客户申请记录
        /// </summary>
        /// <param name="billno"></param>
        /// <returns></returns>
        public ContentResult GetBalList(string billno)
        {
            // Returns all balance write-off application rows for one bill, unpaged.
            List<ChBalapplication> datalist = ChpayapplicationDAL.GetBalList(billno);
          
            string content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(new { success = true, message = "查询成功", total = datalist.Count, data = datalist.ToList<ChBalapplication>() });

            return new ContentResult { Content = content };
        }
        #endregion
        #region 余额核销客户申请记录
        /// <summary>
        /// 余额核销客户申请记录
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetBalAddList(int start, int limit, string sort, string condition)
        {
            // Same in-memory paging as GetDataList, applied to the balance write-off candidates.
            List<ChBalapplication> datalist = ChpayapplicationDAL.GetBalAddList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]), sort);
            var query = from c in datalist select c;
            var querywhere = query.Skip<ChBalapplication>(start).Take<ChBalapplication>(limit);
            string content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(new { success = true, message = "查询成功", total = datalist.Count, data = querywhere.ToList<ChBalapplication>() });

            return new ContentResult { Content = content };
        }
        #endregion
        #region 余额核销获取收费明细
        /// <summary>
        /// 余额核销获取收费明细
        /// </summary>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetBalFeeDetailList(string sort, string condition)
        {
            // sort is accepted but unused, as in GetFeeDetailList.
            List<ChFeeDetail> datalist = ChpayapplicationDAL.GetBalFeeDetailList(condition);
            string content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(new { success = true, message = "查询成功", total = datalist.Count, data = datalist.ToList<ChFeeDetail>() });

            return new ContentResult { Content = content };
        }
        #endregion
        #region 余额核销保存费用明细
        /// <summary>
        /// 余额核销保存费用明细
        /// </summary>
        /// <param name="billno"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult AddBalDetail(string billno, string data)
        {
            // Adds the selected balance rows to billno for the session company. The amount
            // recalculation shared with the fee-detail actions follows only on success.
            List<ChBalapplication> detaillist = CalbeRo.MvcShipping.Helper.JsonConvert.Deserialize<List<ChBalapplication>>(data);
            ModelObjectDB modeldb = new ModelObjectDB();
            DBResult dbr;
            dbr = ChpayapplicationDAL.AddBalDetail(billno, detaillist,Convert.ToString(Session["COMPANYID"]));
            if (dbr.Success)
            {
                ChpayapplicationDAL.p_update_Amount(billno);
            }
            CalbeRo.MvcShipping.Helper.JsonResponse msg = new CalbeRo.MvcShipping.Helper.JsonResponse()
            {
                Success = dbr.Success,
                Message = dbr.Message
            };
            string content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(msg);

            return new ContentResult { Content = content };
        }
        #endregion
        #region 余额核销删除账单
        /// <summary>
        /// 余额核销删除账单
        /// </summary>
        /// <param name="data"></param>
        /// <param name="billno"></param>
        /// <returns></returns>
        public ContentResult DelAppBill(string data, string billno)
        {
            List<ChBalapplication> selbillist = CalbeRo.MvcShipping.Helper.JsonConvert.Deserialize<List<ChBalapplication>>(data);
            // Unlike DelBill, the DAL receives billno together with the selected rows, and the
            // same bill number is then used for the amount recalculation.
            DBResult dbr = ChpayapplicationDAL.DelBalApp(selbillist,billno);
            if (dbr.Success)
            {
                ChpayapplicationDAL.p_update_Amount(billno);
            }
            CalbeRo.MvcShipping.Helper.JsonResponse msg = new CalbeRo.MvcShipping.Helper.JsonResponse()
            {
                Success = dbr.Success,
                Message = dbr.Message
            };
            string content = CalbeRo.MvcShipping.Helper.JsonConvert.Serialize(msg);

            return new ContentResult { Content = content };
        }
        #endregion
    }
}
