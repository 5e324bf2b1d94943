/*
 * Serves the invoice screens: it lists and pages invoice headers, loads or prepares one header,
 * saves a header with its detail lines, and attaches or removes fee lines, bill lines and
 * application lines. Every action returns a JSON body built with JsonConvert. The user id, display
 * name and company id come from Session, and the user code comes from a cookie; these scope both
 * queries and writes. Every action that changes lines calls ChinvoiceDAL.p_update_Amount
 * afterwards, and only when the change succeeded, so the header totals follow the lines. Values
 * that are spliced into condition strings go through SqlQuote first.
 */
using System;
using System.Web;
using System.Linq;
using System.Web.Mvc;
using System.Data;
using System.IO;
using System.Web.Security;
using System.Collections;
using System.Collections.Generic;
using HcUtility.Comm;
using HcUtility.Core;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.MvcShipping.Comm.Cookie;
using CalbeRo.Areas.Account.Models;
using CalbeRo.Areas.Account.Models.Chfee_Exrate;
using CalbeRo.Areas.Account.Models.BillChfeeDetail;
using CalbeRo.Areas.Account.Models.Chfee_Invoice;
using CalbeRo.Areas.Account.Models.Chfee_Invoiceapplication;
using CalbeRo.Areas.Account.Models.ChfeeDetail;
using CalbeRo.Areas.Account.DAL.Chfee_Invoice;
using CalbeRo.Areas.Account.DAL.Chfee_Invoiceapplication;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.Account.Models.Chfee_do_Sum;
using CalbeRo.Areas.Account.Models.Chfee_do_detail;

namespace CalbeRo.Areas.Account.Controllers
{
    [JsonRequestBehavior]
    public class Chfee_invoiceController : Controller
    {
        /// <summary>
        /// Index, Edit, BLEdit and AppEdit only render their views with no model, so all record
        /// data reaches the page through the JSON actions below.
        /// </summary>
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

        public ActionResult AppEdit()
        {
            return View();
        }
        /// <summary>
        /// The DAL returns every matching header, and the page is cut in memory with Skip/Take, so
        /// totalCount is the full count. For example, 45 matches with start=20 and limit=10 return
        /// rows 21 to 30 with totalCount 45.
        /// </summary>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            List<ChInvoice> Data = ChinvoiceDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]), sort);
            IEnumerable<ChInvoice> lst = Data.Skip(start).Take(limit);
            string str = JsonConvert.Serialize(new { success = true, Message = "查询成功", totalCount = Data.Count, Data = lst.ToList() });
            var result = new ContentResult { Content = str };
            return result;
        }

        /// <summary>
        /// Builds the record for the edit form: "edit" and "copyadd" load from the store, and "add"
        /// fills defaults. A "copyadd" record keeps its loaded GID and BILLNO here; Save with
        /// opstatus "add" replaces both.
        /// </summary>
        public ContentResult GetData(string handle, string condition, bool isapp)
        {
            ChInvoice Data = null;
            if (handle == "edit" || handle == "copyadd")
            {
                List<ChInvoice> list = ChinvoiceDAL.GetDataList(condition, Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]), null);
                // When the condition matches several rows, only the first one is used.
                if (list.Count > 0) Data = list[0];
            }
            // Data is never returned as null, even when an edit condition finds nothing; the
            // client then gets an empty ChInvoice.
            if (Data == null)
            {
                Data = new ChInvoice();
            }
            // Any handle other than "add", "edit" or "copyadd" returns an empty record with no
            // operator and no invoice type set.
            if (handle =="add")
            {
                Data.OPERATOR = Convert.ToString(Session["USERID"]);
                Data.OPERATORNAME = Convert.ToString(Session["SHOWNAME"]);
                // INVOICETYPE 2 marks an invoice built from application records, and 1 marks a
                // free invoice. Delete and DeleteUp branch on exactly this value.
                if (isapp)
                {
                    Data.INVOICETYPE = 2;
                    Data.INVOICETYPEREF = "申请发票";
                }
                else
                {
                    Data.INVOICETYPE = 1;
                    Data.INVOICETYPEREF = "自由发票";
                }
            }
            string str = JsonConvert.Serialize(new { success = true, Message = "查询成功", Data =Data });
            var result = new ContentResult { Content = str };
            return result;
        }

        /// <summary>
        /// Unlike the header list, this is not paged: totalCount equals the number of rows
        /// returned.
        /// </summary>
        public ContentResult GetDetailList(string condition)
        {
            List<ChInvoiceDetail> Data = ChinvoiceDAL.GetDetailList(condition);

            string str = JsonConvert.Serialize(new { success = true, Message = "查询成功", totalCount = Data.Count, Data = Data.ToList() });
            var result = new ContentResult { Content = str };
            return result;
        }
        /// <summary>
        /// Returns the lines already linked to the bill; condition and sort go to the DAL
        /// unchanged.
        /// </summary>
        public ContentResult GetBillList(string condition, string sort)
        {
            List<Chfee_do_detail> Data = ChinvoiceDAL.GetBodyList(condition, sort);

            string str = JsonConvert.Serialize(new { success = true, Message = "查询成功", totalCount = Data.Count, Data = Data.ToList() });
            var result = new ContentResult { Content = str };
            return result;
        }
        /// <summary>
        /// Per-group sums for the bill lines, passed through without paging.
        /// </summary>
        public ContentResult GetBillSum(string condition)
        {
            List<Chfee_do_Sum> Data = ChinvoiceDAL.GetBodySumList(condition);

            string str = JsonConvert.Serialize(new { success = true, Message = "查询成功", totalCount = Data.Count, Data = Data.ToList() });
            var result = new ContentResult { Content = str };
            return result;
        }


        /// <summary>
        /// Paged in memory like GetDataList, but here the DAL receives the session display name
        /// where GetDataList passes the cookie user code.
        /// </summary>
        public ContentResult GetFeeDataList(int start, int limit, string sort, string condition)
        {
            List<BillChfeeDetail> Data = ChinvoiceDAL.GetFeeDataList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            IEnumerable<BillChfeeDetail> lst = Data.Skip(start).Take(limit);
            string str = JsonConvert.Serialize(new { success = true, Message = "查询成功", totalCount = Data.Count, Data = lst.ToList() });
            var result = new ContentResult { Content = str };
            return result;
        }


        /// <summary>
        /// start and limit are accepted, but every row the DAL returns is sent back.
        /// </summary>
        public ContentResult GetBillDataList(int start, int limit, string sort, string condition)
        {
            List<BillCustDetail> Data = ChinvoiceDAL.GetAddBillList(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]), sort);
            string str = JsonConvert.Serialize(new { success = true, Message = "查询成功", totalCount = Data.Count, Data = Data.ToList() });
            var result = new ContentResult { Content = str };
            return result;
        }


        /// <summary>
        /// Only condition reaches the DAL.
        /// </summary>
        public ContentResult GetFeeDetailList(string sort, string condition )
        {
            List<ChFeeDetail> Data = ChinvoiceDAL.GetFeeDetailList(condition);

            string str = JsonConvert.Serialize(new { success = true, Message = "查询成功", totalCount = Data.Count, Data = Data.ToList() });
            var result = new ContentResult { Content = str };
            return result;
        }

        /// <summary>
        /// Sums for candidate fee lines, scoped by the session user and company.
        /// </summary>
        public ContentResult GetAddSum(string condition)
        {
            List<Chfee_do_Sum> Data = ChinvoiceDAL.GetAddSum(condition, Convert.ToString(Session["USERID"]), Convert.ToString(Session["SHOWNAME"]), Convert.ToString(Session["COMPANYID"]));

            string str = JsonConvert.Serialize(new { success = true, Message = "查询成功", totalCount = Data.Count, Data = Data.ToList() });
            var result = new ContentResult { Content = str };
            return result;
        }


        /// <summary>
        /// Order matters here: opstatus picks the operation, then a duplicate invoice number stops
        /// the save, then the detail lines are written, then the header, then the invoice number is
        /// marked used and fee tax is recalculated. The response carries the header reloaded by
        /// bill number.
        /// </summary>
        public ContentResult Save(string opstatus,string data,string body)
        {
            ChInvoice Data = JsonConvert.Deserialize<ChInvoice>(data);
            List<ChInvoiceDetail> BodyData = JsonConvert.Deserialize<List<ChInvoiceDetail>>(body);
            if (opstatus == "add")
            {
                // A new record always gets a fresh GID and a bill number from PubSysDAL.GetBillNo,
                // so any GID or BILLNO the client sent is overwritten.
                Data.GID = System.Guid.NewGuid().ToString();
                Data.BILLNO = PubSysDAL.GetBillNo("0308");
                Data.COMPANYID = Convert.ToString(Session["COMPANYID"]);
                Data.OPERATOR = Convert.ToString(Session["USERID"]);
                Data.OPERATETIME = System.DateTime.Now;
                Data.DbOperationType = DbOperationType.Insert;
            }
            else if (opstatus == "edit")
            {
                Data.DbOperationType = DbOperationType.Update;
                Data.ModelUIStatus = "E";
            }
            else
            {
                // Any opstatus other than "add" or "edit" is saved as a delete.
                Data.DbOperationType = DbOperationType.Delete;
            }

            bool isbool = true;
            string msg = "";
            // The count excludes the record's own GID, so re-saving an invoice with its own number
            // passes. For example, if record A holds number X and record B in the same company
            // also holds X, saving A gives cnt=1 and the save is refused.
            if (Data.INVOICENO != "")
            {
                // The lookup is limited to the session company, so the same invoice number may
                // exist in different companies.
                int cnt = ChinvoiceDAL.GetRdCount("GID<>'" + SqlQuote(Data.GID) + "' AND INVOICENO='" + SqlQuote(Data.INVOICENO) + "' and COMPANYID='" + SqlQuote(Convert.ToString(Session["COMPANYID"])) + "'");
                if (cnt != 0)
                {
                    isbool = false;
                    msg = "发票号";
                }
            }
            if (isbool)
            {
                // Empty strings in these two fields become null before the save, so blank form
                // input is stored as null.
                if (Data.INVOICEMAKETIME == "") Data.INVOICEMAKETIME = null;
                if (Data.ETD == "") Data.ETD = null;
                // BILLNO is read after the add branch, so a new record is reloaded by its newly
                // assigned number.
                string billno = Data.BILLNO;
                ModelObjectDB op = new ModelObjectDB();
                // The detail lines are saved under the header GID first. If that fails, the header
                // is not saved and the detail failure is what the client sees.
                DBResult result = ChinvoiceDAL.SaveInvDetail(Data.GID, BodyData);
                if (result.Success)
                {
                    result = op.Save(Data, "");
                    // This runs after op.Save whatever its outcome, and its own result is not
                    // checked.
                    ChinvoiceDAL.UpdateInvNoUse(Data.INVOICENO, Convert.ToString(Session["USERID"]));
                    // With a non-zero rate, result is replaced by the fee-tax update, so the
                    // response reports that step and not the header save. A zero rate leaves the
                    // header save result in place.
                    if(Data.EXCHANGERATE != 0)
                    {
                        result = ChinvoiceDAL.updateFeeTax(Data.BILLNO, Data.EXCHANGERATE);
                    }
                }
                // The reload runs on failure as well, so the client always receives the stored
                // state of that bill number.
                var oResponse = new JsonResponse { Success = result.Success, Message = result.Message, Data = ChinvoiceDAL.GetData(" BILLNO='" + SqlQuote(billno) + "'", Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"])) };
                var result1 = new ContentResult { Content = JsonConvert.Serialize(oResponse) };
                return result1;
            }
            else
            {
                // msg holds the name of the field that clashed, and the message says it is
                // duplicated and cannot be saved.
                var oResponse = new JsonResponse { Success = false, Message = msg + "重复,不允许保存！" };
                var result2 = new ContentResult { Content = JsonConvert.Serialize(oResponse) };
                return result2;
            }
        }

        /// <summary>
        /// Attaches the posted fee lines to the invoice in currency curr; the amounts are then
        /// recalculated for bill and GID, but only when the attach succeeded.
        /// </summary>
        public ContentResult AddDetail(string bill, string data,string curr,bool islist,string GID,string invoiceno)
        {
            List<BillChfeeDetail> detail = JsonConvert.Deserialize<List<BillChfeeDetail>>(data);
            ModelObjectDB op = new ModelObjectDB();
            DBResult result = ChinvoiceDAL.AddDetail(bill, detail, curr, Convert.ToString(Session["COMPANYID"]),islist,GID, invoiceno);
            if (result.Success)
            {
                ChinvoiceDAL.p_update_Amount(bill, GID);
            }
            var oResponse = new JsonResponse { Success = result.Success, Message = result.Message };
            var result1 = new ContentResult { Content = JsonConvert.Serialize(oResponse) };
            return result1;
        }

        /// <summary>
        /// This runs in two phases. If the client sends no exchange rates, the rates needed for the
        /// fees selected by feesql are looked up. If none are needed, the bill is added at once. If
        /// some are found, nothing is saved and the rates are returned as Data, so the client can
        /// call again with storeCurrExrate filled. For example, an empty list and two currency rows
        /// found give Success true with two rows in Data; the second call then takes the else
        /// branch.
        /// </summary>
        public ContentResult AddBill(string bill, string feesql, string storeCurrExrate, bool islist, string GID,bool custgroup=false)
        {
            ChInvoice data = JsonConvert.Deserialize<ChInvoice>(bill);
            List<ChFeeExrate> currexrate = JsonConvert.Deserialize<List<ChFeeExrate>>(storeCurrExrate);
            if(currexrate==null || currexrate.Count==0)
            {
                // The lookup is keyed by customer name and invoice currency, and custgroup widens
                // or narrows it in the DAL.
                currexrate = ChinvoiceDAL.GetCurrExrateData(data.CUSTOMERNAME, data.CURRENCY, feesql, custgroup);
                if (currexrate.Count == 0)
                {
                    ModelObjectDB op = new ModelObjectDB();
                    DBResult result = ChinvoiceDAL.AddBill(data, feesql, currexrate, Convert.ToString(Session["COMPANYID"]), islist, GID,custgroup);
                    if (result.Success)
                    {
                        // The totals are recalculated by the bill number from the posted header
                        // and the given GID.
                        ChinvoiceDAL.p_update_Amount(data.BILLNO, GID);
                    }
                    var oResponse = new JsonResponse { Success = result.Success, Message = result.Message };
                    var result1 = new ContentResult { Content = JsonConvert.Serialize(oResponse) };
                    return result1;
                }
                else
                {
                    // Success true with Data here means "rates required", not "bill added"; a
                    // caller has to tell this apart from the no-Data reply.
                    var oResponse = new JsonResponse { Success = true, Message = "查询成功", Data = currexrate.ToList() };
                    var result1 = new ContentResult { Content = JsonConvert.Serialize(oResponse) };
                    return result1;
                }
            }
            else
            {
                ModelObjectDB op = new ModelObjectDB();
                DBResult result = ChinvoiceDAL.AddBill(data, feesql, currexrate, Convert.ToString(Session["COMPANYID"]), islist, GID, custgroup);
                if (result.Success)
                {
                    ChinvoiceDAL.p_update_Amount(data.BILLNO, GID);
                }
                var oResponse = new JsonResponse { Success = result.Success, Message = result.Message };
                var result1 = new ContentResult { Content = JsonConvert.Serialize(oResponse) };
                return result1;
            }
        }


        /// <summary>
        /// Detaches the posted fee lines; the totals are recalculated only when that succeeds.
        /// </summary>
        public ContentResult DelBill(string data, string billno,string GID)
        {
            List<Chfee_do_detail> detail = JsonConvert.Deserialize<List<Chfee_do_detail>>(data);
            DBResult result = ChinvoiceDAL.DelFeeDo(detail);
            if (result.Success)
            {
                ChinvoiceDAL.p_update_Amount(billno, GID);
            }
            var oResponse = new JsonResponse { Success = result.Success, Message = result.Message };
            var result1 = new ContentResult { Content = JsonConvert.Serialize(oResponse) };
            return result1;
        }


        /// <summary>
        /// Releases everything linked to the invoice first, then removes the header. Type 2
        /// releases the application rows by INVBILLNO; any other type releases the fee lines by
        /// BILLNO.
        /// </summary>
        public ContentResult Delete(string data)
        {
            ChInvoice Data = JsonConvert.Deserialize<ChInvoice>(data);
            DBResult result;
            if (Data.INVOICETYPE==2)
            {
                List<ChInvoiceapplication> DetailData = ChinvoiceapplicationDAL.GetDataList("INVBILLNO='" + SqlQuote(Data.BILLNO) + "'", Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]), null);
                result = ChinvoiceDAL.DelAppList(DetailData, Data.BILLNO);
            }
            else
            {
                List<Chfee_do_detail> DetailData = ChinvoiceDAL.GetBodyList("BILLNO='" + SqlQuote(Data.BILLNO) + "'", "");
                result = ChinvoiceDAL.DelFeeDo(DetailData);
            }
            // The header delete and the invoice-number release happen only after the lines are
            // released. The response reports the release result, not op.Delete.
            if (result.Success)
            {
                ModelObjectDB op = new ModelObjectDB();
                op.Delete(Data);
                ChinvoiceDAL.UpdateInvNoCancelUse(Data.INVOICENO);
            }
            var oResponse = new JsonResponse { Success = result.Success, Message = result.Message };
            var result1 = new ContentResult { Content = JsonConvert.Serialize(oResponse) };
            return result1;
        }

        /// <summary>
        /// Releases the linked lines just as Delete does, but keeps the header row. The header is
        /// marked through UpdateDelete with the acting user, and the invoice number is released
        /// through UpdateInvNoDelete instead of UpdateInvNoCancelUse.
        /// </summary>
        public ContentResult DeleteUp(string data)
        {
            ChInvoice Data = JsonConvert.Deserialize<ChInvoice>(data);
            DBResult result;
            if (Data.INVOICETYPE == 2)
            {
                List<ChInvoiceapplication> DetailData = ChinvoiceapplicationDAL.GetDataList("INVBILLNO='" + SqlQuote(Data.BILLNO) + "'", Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]), null);
                result = ChinvoiceDAL.DelAppList(DetailData, Data.BILLNO);
            }
            else
            {
                List<Chfee_do_detail> DetailData = ChinvoiceDAL.GetBodyList("BILLNO='" + SqlQuote(Data.BILLNO) + "'", "");
                result = ChinvoiceDAL.DelFeeDo(DetailData);
            }
            if (result.Success)
            {
                ChinvoiceDAL.UpdateDelete(Data.BILLNO, Convert.ToString(Session["USERID"]));
                ChinvoiceDAL.UpdateInvNoDelete(Data.INVOICENO, Convert.ToString(Session["USERID"]));
            }
            var oResponse = new JsonResponse { Success = result.Success, Message = result.Message };
            var result1 = new ContentResult { Content = JsonConvert.Serialize(oResponse) };
            return result1;
        }

        /// <summary>
        /// The numbers offered are drawn by session company alone.
        /// </summary>
        public ContentResult GetInvoiceNo(string condition)
        {
            List<ChInvoiceNo> Data = ChinvoiceDAL.GetInvoiceNo(Convert.ToString(Session["COMPANYID"]));

            string str = JsonConvert.Serialize(new { success = true, Message = "查询成功", totalCount = Data.Count, Data = Data.ToList() });
            var result = new ContentResult { Content = str };
            return result;
        }

        /// <summary>
        /// Links application records to the invoice under the given invoice number, then
        /// recalculates the totals when the link succeeds.
        /// </summary>
        public ContentResult AddAppDetail(string bill, string data,string invoiceno,string GID)
        {
            List<ChInvoiceapplication> detail = JsonConvert.Deserialize<List<ChInvoiceapplication>>(data);
            ModelObjectDB op = new ModelObjectDB();
            DBResult result = ChinvoiceDAL.AddAppDetail(bill, detail, invoiceno, Convert.ToString(Session["COMPANYID"]),GID);
            if (result.Success)
            {
                ChinvoiceDAL.p_update_Amount(bill, GID);
            }
            var oResponse = new JsonResponse { Success = result.Success, Message = result.Message };
            var result1 = new ContentResult { Content = JsonConvert.Serialize(oResponse) };
            return result1;
        }

        /// <summary>
        /// Unlinks application records from billno, then recalculates the totals when that
        /// succeeds.
        /// </summary>
        public ContentResult DelAppBill(string data, string billno,string GID)
        {
            List<ChInvoiceapplication> detail = JsonConvert.Deserialize<List<ChInvoiceapplication>>(data);
            DBResult result = ChinvoiceDAL.DelAppList(detail, billno);
            if (result.Success)
            {
                ChinvoiceDAL.p_update_Amount(billno, GID);
            }
            var oResponse = new JsonResponse { Success = result.Success, Message = result.Message };
            var result1 = new ContentResult { Content = JsonConvert.Serialize(oResponse) };
            return result1;
        }

        /// <summary>
        /// Removes the posted invoice detail rows; the totals for billno and GID are recalculated
        /// on success.
        /// </summary>
        public ContentResult DelInvDetail(string billno,string body,string GID)
        {
            List<ChInvoiceDetail> detail = JsonConvert.Deserialize<List<ChInvoiceDetail>>(body);
            DBResult result = ChinvoiceDAL.DelInvDetail(detail);
            if (result.Success)
            {
                ChinvoiceDAL.p_update_Amount(billno, GID);
            }
            var oResponse = new JsonResponse { Success = result.Success, Message = result.Message };
            var result1 = new ContentResult { Content = JsonConvert.Serialize(oResponse) };
            return result1;
        }

        /// <summary>
        /// Lock, UnLock, LockList and UnLockList serialize the DBResult itself and do not wrap it
        /// in JsonResponse, so their JSON shape differs from the other actions.
        /// </summary>
        public ContentResult Lock(string bill)
        {
            DBResult result = ChinvoiceDAL.Lock(bill);
            var result1 = new ContentResult { Content = JsonConvert.Serialize(result) };
            return result1;
        }

        public ContentResult UnLock(string bill)
        {
            DBResult result = ChinvoiceDAL.UnLock(bill);
            var result1 = new ContentResult { Content = JsonConvert.Serialize(result) };
            return result1;
        }

        /// <summary>
        /// The bills string is handed to the DAL unchanged; its format is whatever LockList parses.
        /// </summary>
        public ContentResult LockList(string bills)
        {
            DBResult result = ChinvoiceDAL.LockList(bills);
            var result1 = new ContentResult { Content = JsonConvert.Serialize(result) };
            return result1;
        }

        public ContentResult UnLockList(string bills)
        {
            DBResult result = ChinvoiceDAL.UnLockList(bills);
            var result1 = new ContentResult { Content = JsonConvert.Serialize(result) };
            return result1;
        }


        /// <summary>
        /// Writes an export file for the posted headers. The folder is resolved relative to the
        /// request path and created on first use. CreateInvList returns a full path, or an empty
        /// string when it produced nothing.
        /// </summary>
        public ContentResult ExpInv(string bills)
        {
            List<ChInvoice> BillData = JsonConvert.Deserialize< List<ChInvoice >> (bills); 
            string path = Server.MapPath("../../EDIFiles/ExportInv");
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            DBResult result = new DBResult();
            string filepath = "";
            filepath = ChinvoiceDAL.CreateInvList(BillData,path);
            if (filepath != "")
            {
                // Only the file name is kept, and a relative URL is built from it for the client
                // to download.
                filepath = System.IO.Path.GetFileName(filepath);
                result.Data = "../../EDIFiles/ExportInv/" + filepath;
                result.Success = true;
                result.Message = filepath;
            }
            else
            {
                result.Success = false;
                result.Message = "无当前匹配的导出文件!";
            }
            var oResponse = new JsonResponse { Success = result.Success, Message = result.Message, Data =result.Data };
            var result1 = new ContentResult { Content = JsonConvert.Serialize(oResponse) };
            return result1;
        }


        /// <summary>
        /// Same export as ExpInv, but the single header is loaded from the store by bill number
        /// under the session user and company.
        /// </summary>
        public ContentResult ExpInvForm(string bill)
        {
            List<ChInvoice> BillData = ChinvoiceDAL.GetDataList("BILLNO='" + SqlQuote(bill) + "'", Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]), null);
            string path = Server.MapPath("../../EDIFiles/ExportInv");
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            DBResult result = new DBResult();
            string filepath = "";
            filepath = ChinvoiceDAL.CreateInvList(BillData, path);
            if (filepath != "")
            {
                filepath = System.IO.Path.GetFileName(filepath);
                result.Data = "../../EDIFiles/ExportInv/" + filepath;
                result.Success = true;
                result.Message = filepath;
            }
            else
            {
                result.Success = false;
                result.Message = "无当前匹配的导出文件!";
            }
            var oResponse = new JsonResponse { Success = result.Success, Message = result.Message, Data = result.Data };
            var result1 = new ContentResult { Content = JsonConvert.Serialize(oResponse) };
            return result1;
        }

        /// <summary>
        /// Passes the bill number to the DAL and returns its outcome.
        /// </summary>
        public ContentResult UpdatePrint(string billno)
        {
            DBResult result = ChinvoiceDAL.UpdatePrint(billno);
            var oResponse = new JsonResponse { Success = result.Success, Message = result.Message };
            var result1 = new ContentResult { Content = JsonConvert.Serialize(oResponse) };
            return result1;
        }

        /// <summary>
        /// The remarks template is stored per company, so reads and writes both use the session
        /// company id.
        /// </summary>
        public ContentResult GetRemarksTemplate()
        {
            DBResult result = ChinvoiceDAL.GetRemarksTemplate(Convert.ToString(Session["COMPANYID"]));
            var oResponse = new JsonResponse { Success = result.Success, Message = result.Message, Data = result.Data };
            var result1 = new ContentResult { Content = JsonConvert.Serialize(oResponse) };
            return result1;
        }

        public ContentResult SaveRemarksTemplate(string Template)
        {
            DBResult result = ChinvoiceDAL.SaveRemarksTemplate(Template, Convert.ToString(Session["COMPANYID"]));
            var oResponse = new JsonResponse { Success = result.Success, Message = result.Message };
            var result1 = new ContentResult { Content = JsonConvert.Serialize(oResponse) };
            return result1;
        }

        /// <summary>
        /// The condition is qualified with c., so it is written for a query where the bill table
        /// carries that alias. The lines found are combined with the company template to build the
        /// remarks text.
        /// </summary>
        public ContentResult GetRemarksData(string billno)
        {
            List<Chfee_do_detail> BillData = ChinvoiceDAL.GetBsList("c.BILLNO='" + SqlQuote(billno) + "'");
            DBResult result = ChinvoiceDAL.GetRemarksData(BillData, Convert.ToString(Session["COMPANYID"]), billno);
            var oResponse = new JsonResponse { Success = result.Success, Message = result.Message, Data = result.Data };
            var result1 = new ContentResult { Content = JsonConvert.Serialize(oResponse) };
            return result1;
        }

        /// <summary>
        /// Doubles every apostrophe so the value stays inside the quoted literal it is concatenated
        /// into; for example, O'Neil becomes O''Neil. A null value returns null, which concatenates
        /// as an empty string.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
