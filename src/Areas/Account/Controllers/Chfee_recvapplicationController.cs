/*
 * Backs the receivable-application screens with view actions, JSON queries, saving and deleting
 * the header record, adding and removing receivable rows, and audit actions. Query actions pass a
 * condition string and session identities (USERID, SHOWNAME, COMPANYID, and the user-code cookie)
 * to ChrecvapplicationDAL, then wrap the rows in an envelope with success, msg, total and data.
 * Write actions deserialize JSON sent by the client and call the DAL or ModelObjectDB. After each
 * successful change to a bill's rows, they call p_update_Amount with that bill number. A bill
 * number is taken in Save on add and released when that insert fails or when Delete succeeds.
 */
using System;
using System.Linq;
using System.Web.Mvc;
using HcUtility.Core;
using CalbeRo.Areas.Account.DAL.Chfee_Recvapplication;
using CalbeRo.Areas.Account.Models.Chfee_do_Sum;
using CalbeRo.Areas.Account.Models.Chfee_do_detail;
using CalbeRo.Areas.Account.Models.ChfeeDetail;
using CalbeRo.Areas.Account.Models.Chfee_Recvapplication;
using CalbeRo.MvcShipping.Comm.Cookie;
using CalbeRo.MvcShipping.DAL.MsSysBillNoSet;
using CalbeRo.MvcShipping.Helper;

using System.Collections.Generic;
using CalbeRo.Areas.Account.Models.BillChfeeDetail;
using CalbeRo.Areas.Account.Models.Chfee_Exrate;
using CalbeRo.Areas.CommMng.DAL;
using HcUtility.Comm;
using CalbeRo.MvcShipping.Models.MsSysBillNoSet;
namespace CalbeRo.Areas.Account.Controllers
{
    [JsonRequestBehavior]
    public class Chfee_recvapplicationController : Controller
    {
        // GET: /Chfee_recvapplication/

        public ActionResult Index()
        {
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
        public ActionResult Audit()
        {
            return View();
        }
        
        /// <summary>
        /// The DAL returns every matching row and paging happens in memory, so total is the full
        /// count and data is only the slice. For example, with 35 matches, start=20 and limit=10,
        /// total is 35 and data holds items 20 through 29. If start is past the end, data is empty
        /// and total is still 35.
        /// </summary>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {   
            List<ChRecvapplication> list_condition = ChrecvapplicationDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]), sort);
            IEnumerable<ChRecvapplication> DataList = list_condition.Skip(start).Take(limit);
            
            var logStrJson = JsonConvert.Serialize(new { success = true, msg = "查询成功", total = list_condition.Count, data = DataList.ToList() });
            return new ContentResult { Content = logStrJson };
        }

        /// <summary>
        /// Only handle "edit" queries the database, and it keeps the first match. If there is no
        /// match, or for any other handle, the response carries a new empty model rather than an
        /// error.
        /// </summary>
        public ContentResult GetData(string handle, string condition)
        {
            ChRecvapplication model = null;
            if (handle == "edit")
            {
                List<ChRecvapplication> list_condition = ChrecvapplicationDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]), null);
                if (list_condition.Count > 0) model = list_condition[0];
            }
            if (model == null)
            {
                model = new ChRecvapplication();
            }
            // For a new record, the applicant and display name come from the session. RECVTIME is
            // set to today's date as text in yyyy-MM-dd form.
            if (handle == "add")
            {
                model.APPLICANT = Convert.ToString(Session["USERID"]);
                model.APPLICANTNAME = Convert.ToString(Session["SHOWNAME"]);
                model.RECVTIME = DateTime.Now.ToString("yyyy-MM-dd");
            }
            var logStrJson = JsonConvert.Serialize(new { success = true, msg = "查询成功", data = model });
            return new ContentResult { Content = logStrJson };
        }
        
        /// <summary>
        /// Unlike the paged lists, this query takes no session identity and does no paging, so
        /// total always equals the number of rows in data.
        /// </summary>
        public ContentResult GetBillList(string condition, string sort)
        {
            List<Chfee_do_detail> list_condition = ChrecvapplicationDAL.GetBodyList(condition, sort);
            var logStrJson = JsonConvert.Serialize(new { success = true, msg = "查询成功", total = list_condition.Count, data = list_condition.ToList() });
            return new ContentResult { Content = logStrJson };
        }

        /// <summary>
        /// Returns summary rows for the condition without paging, so total equals the row count.
        /// </summary>
        public ContentResult GetBillSum(string condition)
        {
            List<Chfee_do_Sum> list_condition = ChrecvapplicationDAL.GetBodySumList(condition);
            var logStrJson = JsonConvert.Serialize(new { success = true, msg = "查询成功", total = list_condition.Count, data = list_condition.ToList() });
            return new ContentResult { Content = logStrJson };
        }
        
        /// <summary>
        /// Paged in memory like GetDataList. The second identity argument here is the session
        /// SHOWNAME, whereas GetDataList passes the user-code cookie.
        /// </summary>
        public ContentResult GetFeeDataList(int start, int limit, string sort, string condition)
        {
            List<BillChfeeDetail> list_condition = ChrecvapplicationDAL.GetFeeDataList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            IEnumerable<BillChfeeDetail> DataList = list_condition.Skip(start).Take(limit);

            var logStrJson = JsonConvert.Serialize(new { success = true, msg = "查询成功", total = list_condition.Count, data = DataList.ToList() });
            return new ContentResult { Content = logStrJson };
        }
        /// <summary>
        /// The same in-memory paging pattern, over rows from GetAddBillList.
        /// </summary>
        public ContentResult GetBillDataList(int start, int limit, string sort, string condition)
        {
            List<BillCustDetail> list_condition = ChrecvapplicationDAL.GetAddBillList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            IEnumerable<BillCustDetail> DataList = list_condition.Skip(start).Take(limit);

            var logStrJson = JsonConvert.Serialize(new { success = true, msg = "查询成功", total = list_condition.Count, data = DataList.ToList() });
            return new ContentResult { Content = logStrJson };
        }


        /// <summary>
        /// Returns every fee-detail row for the condition in one response, with no paging.
        /// </summary>
        public ContentResult GetFeeDetailList(string sort, string condition)
        {
            List<ChFeeDetail> list_condition = ChrecvapplicationDAL.GetFeeDetailList(condition);


            var logStrJson = JsonConvert.Serialize(new { success = true, msg = "查询成功", total = list_condition.Count, data = list_condition.ToList() });
            return new ContentResult { Content = logStrJson };
        }

        /// <summary>
        /// Summary counterpart of the add-bill query, filtered with the same session identities as
        /// GetBillDataList.
        /// </summary>
        public ContentResult GetAddSum(string condition)
        {
            List<Chfee_do_Sum> list_condition = ChrecvapplicationDAL.GetAddSum(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));
            var logStrJson = JsonConvert.Serialize(new { success = true, msg = "查询成功", total = list_condition.Count, data = list_condition.ToList() });
            return new ContentResult { Content = logStrJson };
        }


        
        /// <summary>
        /// 保存费用数据
        /// </summary>
        public ContentResult Save(string opstatus,string data)
        {
            // The opstatus value picks the operation: "add" inserts and "edit" updates. Any other
            // value, including null, marks the model for deletion.
            ChRecvapplication model = JsonConvert.Deserialize<ChRecvapplication>(data);
            if (opstatus == "add")
            {
                //新增状态
                model.GID = Guid.NewGuid().ToString();
                // These server-side values replace whatever the client sent for company, applicant
                // and timestamps.
                model.COMPANYID = Convert.ToString(Session["COMPANYID"]);
                model.APPLICANT = Convert.ToString(Session["USERID"]);
                model.APPLYTIME = DateTime.Now;
                model.ENTERTIME = DateTime.Now;
                model.DbOperationType = DbOperationType.Insert;
                // Looks up the company's numbering rule for this bill kind. When the rule has a
                // non-empty BILLTYPE, the number is built from it using RECVTIME and APPLYTIME.
                // Otherwise the fallback generator is called with "0307".
                SysBillNoSet Msdt = MsSysBillNoSetDAL.GetData("OPLBNAME='收费申请'", Convert.ToString(Session["COMPANYID"]), "");
                if (Msdt.BILLTYPE != "")
                   model.BILLNO = MsSysBillNoSetDAL.GetBillNo(Msdt, model.RECVTIME.ToString().Trim(), model.APPLYTIME.ToString(), "", "");
                else
                   model.BILLNO = PubSysDAL.GetBillNo("0307");
            }
            else if (opstatus == "edit")
            {
                model.DbOperationType = DbOperationType.Update;
                // ModelUIStatus "E" is set together with the Update operation type.
                model.ModelUIStatus = "E";
            }
            else
            {
                model.DbOperationType = DbOperationType.Delete;
            }
            // The bill number is kept so the saved record can be reloaded for the response below.
            var tempkey = model.BILLNO;
            ModelObjectDB db = new ModelObjectDB();
            DBResult rs = db.Save(model, "");
            // When an insert fails, the bill number just taken is released so it is not left
            // consumed. Updates and deletes never release a number here.
            if (!rs.Success && opstatus == "add")
            {
                MsSysBillNoSetDAL.DeleteBsNo(model.BILLNO,"");
            }
            // The record is reloaded by bill number even when the save failed, with quotes in the
            // key doubled by EscapeSql. A failed add can therefore return whatever the database
            // holds under that number, if anything.
            JsonResponse json = new JsonResponse()
            {
                Success = rs.Success,
                Message = rs.Message,
                Data = ChrecvapplicationDAL.GetData(" BILLNO='"+EscapeSql(tempkey)+"'",Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request),
               Convert.ToString(Session["COMPANYID"]))
            };
            return new ContentResult
            {

                Content = JsonConvert.Serialize(json)

            };
        }
        
        
        
        /// <summary>
        /// 添加杂费
        /// </summary>
        public ContentResult AddDetail(string bill,string data, string curr)
        {
            // The client sends the detail rows as a JSON list. The bill is recalculated with
            // p_update_Amount only when the DAL reports success.
            List<BillChfeeDetail> datalist = JsonConvert.Deserialize<List<BillChfeeDetail>>(data);
            ModelObjectDB db=new ModelObjectDB();
            DBResult res = ChrecvapplicationDAL.AddDetail(bill, datalist, curr, Convert.ToString(Session["COMPANYID"]));
            if (res.Success)
            {
                ChrecvapplicationDAL.p_update_Amount(bill);
            }
            JsonResponse json = new JsonResponse()
            {
                Success = res.Success,
                Message = res.Message
            };
            return new ContentResult
            {
                Content = JsonConvert.Serialize(json)
            };

        }
        
        
        /// <summary>
        /// 添加应收
        /// </summary>
        public ContentResult AddBill(string billno,string billcust,string billcurr,string feesql,string storeCurrExrate,bool custgroup=false)
        {

            // This is a two-call flow. If the client sends no exchange rates, the rates needed for
            // the customer, currency and fee filter are looked up first. When any are found, they
            // are returned for the client to fill in and nothing is added. The client then calls
            // again with storeCurrExrate filled, which takes the final else branch.
            List<ChFeeExrate> list_curExrate = JsonConvert.Deserialize<List<ChFeeExrate>>(storeCurrExrate);
            if (list_curExrate == null || list_curExrate.Count == 0)
            {
                // Only an empty string skips the lookup; a null billcurr still reaches
                // GetCurrExrateData. When the lookup is skipped or finds nothing, the bill is
                // added at once with the null or empty rate list.
                if (billcurr != "")
                    list_curExrate = ChrecvapplicationDAL.GetCurrExrateData(billcust, billcurr, feesql, custgroup);

                if (list_curExrate == null || list_curExrate.Count == 0)
                {
                    ModelObjectDB db = new ModelObjectDB();
                    DBResult res = ChrecvapplicationDAL.AddBill(billno, billcust, billcurr, feesql, list_curExrate, Convert.ToString(Session["COMPANYID"]), custgroup);
                    if (res.Success)
                    {
                        ChrecvapplicationDAL.p_update_Amount(billno);
                    }
                    JsonResponse json = new JsonResponse()
                    {
                        Success = res.Success,
                        Message = res.Message
                    };
                    return new ContentResult
                    {
                        Content = JsonConvert.Serialize(json)
                    };


                }
                else
                {
                    // Success is true here although nothing was saved. Data carries the rates to
                    // fill in; for example, two rates found means two entries and no receivable
                    // rows added.
                    JsonResponse json = new JsonResponse()
                    {
                        Success = true,
                        Message = "查询成功",
                        Data = list_curExrate.ToList()
                    };
                    return new ContentResult
                    {
                        Content = JsonConvert.Serialize(json)
                    };
                   
                }

            }
            else
            {
                //录入汇率后使用的
                ModelObjectDB db = new ModelObjectDB();
                // Second call: adds the receivables using the rates the client entered, then
                // recalculates the bill on success.
                DBResult res = ChrecvapplicationDAL.AddBill(billno, billcust, billcurr, feesql, list_curExrate, Convert.ToString(Session["COMPANYID"]), custgroup);
                if (res.Success)
                {
                    ChrecvapplicationDAL.p_update_Amount(billno);
                }
                JsonResponse json = new JsonResponse()
                {
                    Success = res.Success,
                    Message = res.Message
                };
                return new ContentResult
                {
                    Content = JsonConvert.Serialize(json)
                };

            }
            
        }
        /// <summary>
        /// 删除应收
        /// </summary>
        public ContentResult DelBill(string data, string billno)
        {
            // The rows to delete come from the client. The bill to recalculate is passed
            // separately, so billno must be the bill those rows belong to.
            List<Chfee_do_detail> list_condition = JsonConvert.Deserialize<List<Chfee_do_detail>>(data);
            DBResult res = ChrecvapplicationDAL.DelFeeDo(list_condition);
            if (res.Success)
            {
                ChrecvapplicationDAL.p_update_Amount(billno);
            }
            JsonResponse json = new JsonResponse()
            {
                Success = res.Success,
                Message = res.Message
            };
            return new ContentResult
            {
                Content = JsonConvert.Serialize(json)
            };

        }

        /// <summary>
        /// 删除数据
        /// </summary>
        public ContentResult Delete(string data)
        {
            // Every row of the bill is fetched and deleted before the header. The header delete
            // and bill-number release run only if the row deletion succeeded. The response reports
            // only the row-deletion result.
            ChRecvapplication model = JsonConvert.Deserialize<ChRecvapplication>(data);
            List<Chfee_do_detail> list_condition = ChrecvapplicationDAL.GetBodyList("BILLNO='" + EscapeSql(model.BILLNO) + "'", null);
            DBResult res = ChrecvapplicationDAL.DelFeeDo(list_condition);
            if (res.Success)
            {

                ModelObjectDB db = new ModelObjectDB();
                db.Delete(model);
                MsSysBillNoSetDAL.DeleteBsNo(model.BILLNO,"");
                //删除单号
            }

            JsonResponse json = new JsonResponse()
            {
                Success = res.Success,
                Message = res.Message
            };
            return new ContentResult
            {
                Content = JsonConvert.Serialize(json)
            };
        }

        
        /// <summary>
        /// 提交审核
        /// </summary>
        public ContentResult SubmitAudit(string bill)
        {
            // Passes the workflow name "FeeSettleAudit" and the current user. The DBResult is
            // serialized as-is instead of being wrapped in JsonResponse, so the client sees
            // DBResult's own field names.
            DBResult res = ChrecvapplicationDAL.SubmitAudit("FeeSettleAudit", Convert.ToString(Session["USERID"]), bill);
            string jsonString = JsonConvert.Serialize(res);
            return new ContentResult()
            {
                Content = jsonString
            };
        }

        /// <summary>
        /// 取消审核
        /// </summary>
        public ContentResult SubmitAuditBack(string bill)
        {
            // Same response shape as SubmitAudit. Only the bill number is passed, without the
            // current user.
            DBResult res = ChrecvapplicationDAL.SubmitAuditBack(bill);
            string jsonString = JsonConvert.Serialize(res);
            return new ContentResult()
            {
                Content = jsonString
            };
        }
        /// <summary>
        /// 批量审核
        /// </summary>
        public ContentResult SubmitAuditList(string bills)
        {
            // The bills string is passed to the DAL unchanged; its format is whatever
            // SubmitAuditList parses.
            DBResult res = ChrecvapplicationDAL.SubmitAuditList(bills);
            string jsonString = JsonConvert.Serialize(res);
            return new ContentResult()
            {
                Content = jsonString
            };
        }

        /// <summary>
        /// 批量取消审核
        /// </summary>
        public ContentResult SubmitAuditBackList(string bills)
        {
            // The bills string is passed unchanged, as in SubmitAuditList.
            DBResult res = ChrecvapplicationDAL.SubmitAuditBackList(bills);
            string jsonString = JsonConvert.Serialize(res);
            return new ContentResult()
            {
                Content = jsonString
            };
        }

        /// <summary>
        /// 批量取消终审
        /// </summary>
        public ContentResult AuditBackList(string data)
        {
            // Takes full header records rather than a bill string, and answers with the
            // JsonResponse wrapper like the other write actions.
            List<ChRecvapplication> datalist = JsonConvert.Deserialize<List<ChRecvapplication>>(data);
            DBResult res = ChrecvapplicationDAL.AuditBackList(datalist);
            JsonResponse json = new JsonResponse()
            {
                Success = res.Success,
                Message = res.Message
            };
            return new ContentResult
            {
                Content = JsonConvert.Serialize(json)
            };
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside a quoted SQL literal: O'Neil becomes
        /// O''Neil. Null is returned as null, which string concatenation then turns into an empty
        /// literal.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
