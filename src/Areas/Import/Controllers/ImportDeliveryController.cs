/*
 * Serves JSON for delivery notices (出运通知): listing, loading, saving and deleting a delivery header
 * with its detail lines, listing and saving fees, locking and unlocking, settling fees against
 * advance payments, and creating warehouse outbound records. Most actions take the user and
 * company from Session and the user code from a cookie, pass them to ImportSalesDAL, and serialize
 * an anonymous object with Success, Message and Total plus List or Data. List actions fetch every
 * matching row and page in memory, so Total is the unpaged count. Filters are SQL text built by
 * concatenation, with SqlText escaping the values it wraps, and getCodeRule derives the next
 * sequential document number from a code_rule row.
 */
#region
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.Import.DAL.ImportTrade;

using CalbeRo.MvcShipping.Comm.Cookie;
using CalbeRo.MvcShipping.Helper;
using CalbeRo.TruckMng.Helper.Repository;
using HcUtility.Core;
using HcUtility.Comm;

using CalbeRo.Areas.Account.DAL.Chfee_Settlement;
using CalbeRo.Areas.Import.Models.ImportTrade;
using CalbeRo.Areas.Import.DAL.ImportSales;
using CalbeRo.Areas.Import.Models.CWAdvancePayment;
using CalbeRo.Areas.Import.Models.Comm;
using CalbeRo.MvcShipping.Models.WMS;
using CalbeRo.MvcShipping.DAL.WMS;
using CalbeRo.EntityDA;
using MsChFeeDo = CalbeRo.Areas.Import.Models.ImportTrade.MsChFeeDo;
#endregion
namespace CalbeRo.Areas.Import.Controllers
{
    /// <summary>
    ///     出运通知控制器
    /// </summary>
    [CalbeRo.MvcShipping.Helper.JsonRequestBehavior]
    public class ImportDeliveryController : Controller
    {
        #region
        /// <summary>
        /// Both views are returned by naming convention; the data they display comes from the JSON
        /// actions below.
        /// </summary>
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult Edit()
        {
            return View();
        }
        #endregion 

        #region 出运通知

        /// <summary>
        /// The condition and sort strings go to the DAL unchanged; the full result is loaded before
        /// paging.
        /// </summary>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            List<Deliverymb> trademodeList = ImportSalesDAL.GetDeliveryList(condition, Convert.ToString(Session["USERID"]),
                                                                            CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]), sort);

            // Example: 35 matches with start=20 and limit=10 returns rows 21 to 30 with Total=35;
            // a start past the end yields an empty List, not an error.
            IEnumerable<Deliverymb> reportList = trademodeList.Skip(start).Take(limit);

            string arr = JsonConvert.Serialize(new { Success = true,Message="查询成功", Total = trademodeList.Count, List = reportList.ToList() });
            return new ContentResult { Content = arr };
        }

        /// <summary>
        /// With handle "edit", the first delivery matching the condition is returned; any other
        /// handle, or no match, yields a new empty Deliverymb.
        /// </summary>
        public ContentResult GetData(string handle, string condition)
        {
            Deliverymb trademodel = null;
            if (handle == "edit")
            {
                List<Deliverymb> tradeList = ImportSalesDAL.GetDeliveryList(condition, Convert.ToString(Session["USERID"]),
                                                                            CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]), null);
                // When several rows match, only the first is used.
                if (tradeList.Count > 0) trademodel = tradeList[0];
            }
            if (trademodel == null)
            {
                trademodel = new Deliverymb();
            }
            // A new record gets OP from Session USERID here, while Save overwrites OP on insert
            // with Session SHOWNAME.
            if (handle == "add")
            {
                trademodel.OP = Convert.ToString(Session["USERID"]);
            }

            string arr = JsonConvert.Serialize(new { Success = true, Message = "查询成功", Data = trademodel });
            return new ContentResult { Content = arr };
        }
        /// <summary>
        /// opstatus picks the database operation: "add" inserts, "edit" updates, and any other
        /// value, null included, deletes.
        /// </summary>
        public ContentResult Save(string opstatus, string data, string DeliveryDetailList, string chfeebody, string chfeedelbody)
        {
            Deliverymb Deliveryinfo = JsonConvert.Deserialize<Deliverymb>(data);
            List<DeliveryDetailmb> DeliveryDetailLists = JsonConvert.Deserialize<List<DeliveryDetailmb>>(DeliveryDetailList);
            List<DeliveryDetailmb> chktemp = JsonConvert.Deserialize<List<DeliveryDetailmb>>("");

            if (opstatus == "add")
            {
                // On insert the server assigns the key, the delivery number from
                // PubSysDAL.GetBillNo("0208"), the company, the operator and the date, overriding
                // whatever the client sent.
                Deliveryinfo.GID = Guid.NewGuid().ToString();
                Deliveryinfo.DELIVERYNO = PubSysDAL.GetBillNo("0208");
                Deliveryinfo.CORPID = Convert.ToString(Session["COMPANYID"]);
                Deliveryinfo.OP = Convert.ToString(Session["SHOWNAME"]);
                // DateTime.Now.ToString() formats with the server's current culture, so the stored
                // text depends on that setting.
                Deliveryinfo.DELIVERYDATE = DateTime.Now.ToString();
                Deliveryinfo.DbOperationType = DbOperationType.Insert;
                Deliveryinfo.ModelUIStatus = "I";

            }
            else if (opstatus == "edit")
            {
                Deliveryinfo.DbOperationType = DbOperationType.Update;
                Deliveryinfo.ModelUIStatus = "E";
            }
            else
            {
                Deliveryinfo.DbOperationType = DbOperationType.Delete;
            }
            // The number is captured before saving so the stored header can be read back by it
            // afterwards; on insert it is the number generated above.
            string strdelivery = Deliveryinfo.DELIVERYNO;
            ModelObjectRepository DeliveryService = new ModelObjectRepository();
            // The header, its converted detail lines and the chktemp list all go to a single
            // repository Save call.
            var dbresult =
                   DeliveryService.Save(Deliveryinfo, ModelObjectConvert<DeliveryDetailmb>.ToModelObjectList(DeliveryDetailLists), ModelObjectConvert<DeliveryDetailmb>.ToModelObjectList(chktemp));
            // Data is re-read by DELIVERYNO whether or not the save succeeded, so the client
            // always receives what is stored under that number.
            JsonResponse cRes = new JsonResponse
            {
                Success = dbresult.Success,
                Message = dbresult.Message,
                Data = ImportSalesDAL.GetDeliveryData(" DELIVERYNO='" + SqlText(strdelivery) + "'", Convert.ToString(Session["USERID"]),
                                                                          CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]))
            };
            return new ContentResult { Content = JsonConvert.Serialize(cRes) };
        }

        /// <summary>
        /// Same fetch-then-page pattern as GetDataList, applied to cargo rows.
        /// </summary>
        public ContentResult GetCargoList(int start, int limit, string sort, string condition)
        {
            List<ImportCargomb> trademodeList = ImportSalesDAL.GetCargoList(condition, Convert.ToString(Session["USERID"]),
                                                                            CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]), sort);

            IEnumerable<ImportCargomb> reportList = trademodeList.Skip(start).Take(limit);

            string arr = JsonConvert.Serialize(new { Success = true, Message = "查询成功", Total = trademodeList.Count, List = reportList.ToList() });
            return new ContentResult { Content = arr };
        }

        /// <summary>
        /// The raw DetailList string is passed to the DAL together with the cookie's org code and
        /// user id; Success is true only when the DAL reports more than zero affected rows, and
        /// Total carries that count.
        /// </summary>
        public ContentResult AddDetail(string DELIVERYNO, string DetailList)
        {

            int a = 0;
            string warehousecode = CookieConfig.GetCookie_OrgCode(Request);
            string usercode = CookieConfig.GetCookie_UserId(Request);
            a = ImportSalesDAL.AddDeliveryDetail(DELIVERYNO, DetailList, warehousecode, usercode);
            bool success = false;
            string sss = "";
            if (a > 0)
            {
                success = true;
            }
            // Message is the same text on success and failure; clients must check Success.
            string arr = JsonConvert.Serialize(new { Success = success, Message = "查询成功", Total = a });
            return new ContentResult { Content = arr };
        }

        /// <summary>
        /// Same fetch-then-page pattern, applied to detail lines.
        /// </summary>
        public ContentResult GetDetailList(int start, int limit, string sort, string condition)
        {
            List<DeliveryDetailmb> trademodeList = ImportSalesDAL.GetDeliveryDetailList(condition, Convert.ToString(Session["USERID"]),
                                                                            CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]), sort);

            IEnumerable<DeliveryDetailmb> reportList = trademodeList.Skip(start).Take(limit);

            string arr = JsonConvert.Serialize(new { Success = true, Message = "查询成功", Total = trademodeList.Count, List = reportList.ToList() });
            return new ContentResult { Content = arr };
        }
        /// <summary>
        /// Removes the header through ModelObjectDB, then calls DeleteDetail with the delivery
        /// number and an empty GID list.
        /// </summary>
        public ContentResult Delete(string data)
        {
            Deliverymb Deliveryinfo = JsonConvert.Deserialize<Deliverymb>(data);

            ModelObjectDB DeliveryDB = new ModelObjectDB();
            var dbresult = DeliveryDB.Delete(Deliveryinfo);

            // This runs whether or not the header delete succeeded, and its result is discarded.
            DeleteDetail(Deliveryinfo.DELIVERYNO, "");

            // Settlement rows for the number are removed only after a successful header delete.
            if (dbresult.Success)
            {
                int a = ImportSalesDAL.DelSettlement(Deliveryinfo.DELIVERYNO);
            }

            JsonResponse cRes = new JsonResponse
            {
                Success = dbresult.Success,
                Message = dbresult.Message,
            };
            return new ContentResult { Content = JsonConvert.Serialize(cRes) };
        }

        /// <summary>
        /// Also called directly by Delete; when used as an action, Success is true only when the
        /// DAL reports more than zero deleted rows.
        /// </summary>
        public ContentResult DeleteDetail(string DELIVERYNO, string GIDList)
        {
            int a = 0;
            string warehousecode = CookieConfig.GetCookie_OrgCode(Request);
            string usercode = CookieConfig.GetCookie_UserId(Request);
            a = ImportSalesDAL.DeleteDeliveryDetail(DELIVERYNO, GIDList);
            bool success = false;
            if (a > 0)
            {
                success = true;
            }
            string arr = JsonConvert.Serialize(new { Success = success, Message = "查询成功", Total = a });
            return new ContentResult { Content = arr };
        }

        public ContentResult GetFeeList(string DELIVERYNO, string sort)
        {
            string companyid = Convert.ToString(Session["COMPANYID"]);
            string userid = Convert.ToString(Session["USERID"]);
            string deptid = Convert.ToString(Session["DEPTGID"]);
            string visibleRange = "";
            string modId = "modImport_Fee";
            // Reads the caller's authority range for modImport_Fee; with no row, visibleRange
            // falls back to "3".
            List<AuthorityRangemb> ARList = BasicDataRefDAL.GetAR(modId, userid);
            AuthorityRangemb ARModel = null;
            if (ARList.Count > 0) ARModel = ARList[0];
            if (ARModel == null)
            {
                ARModel = new AuthorityRangemb();
                visibleRange = "3";
            }
            else
            {
                visibleRange = ARModel.VISIBLERANGE;
            }
            // Fees are matched through the detail lines: a fee row is returned when its DELIVERYNO
            // column holds the GID of one of this delivery's import_deliveryDetail rows, not the
            // delivery number itself.
            string condition = " isnull(DELIVERYNO,'')<>'' and DELIVERYNO in(select gid from import_deliveryDetail where DELIVERYNO='" + SqlText(DELIVERYNO) + "')";

            List<MsChFee_Sales> chfeeList = ImportSalesDAL.GetFeeList(condition, sort);
            string arr = JsonConvert.Serialize(new { Success = true, Message = "查询成功", Total = chfeeList.Count, List = chfeeList.ToList() });
            return new ContentResult { Content = arr };
        }

        /// <summary>
        /// Locks the delivery and then its sale status in two separate DAL calls.
        /// </summary>
        public ContentResult LockDelivery(string DELIVERYNO)
        {
            int a = 0;
            int b = 0;
            string warehousecode = CookieConfig.GetCookie_OrgCode(Request);
            string companyid = Convert.ToString(Session["COMPANYID"]);
            string usercode = Convert.ToString(Session["USERID"]);
            a = ImportSalesDAL.LockDelivery(DELIVERYNO);
            b = ImportSalesDAL.LockSaleStatus(DELIVERYNO);

            bool success = false;
            // Success reflects only the count from LockDelivery; the LockSaleStatus count in b
            // does not affect the response.
            if (a > 0)
            {
                success = true;
            }
            string arr = JsonConvert.Serialize(new { Success = success, Message = "设置成功", Total = a });
            return new ContentResult { Content = arr };
        }
        /// <summary>
        /// Calls only ImportSalesDAL.UnLockDelivery; Success is true when it reports more than zero
        /// rows.
        /// </summary>
        public ContentResult UnLockDelivery(string DELIVERYNO)
        {
            int a = 0;
            string warehousecode = CookieConfig.GetCookie_OrgCode(Request);
            string usercode = CookieConfig.GetCookie_UserId(Request);
            a = ImportSalesDAL.UnLockDelivery(DELIVERYNO);
            bool success = false;
            if (a > 0)
            {
                success = true;
            }
            string arr = JsonConvert.Serialize(new { Success = success, Message = "设置成功", Total = a });
            return new ContentResult { Content = arr };
        }

        /// <summary>
        /// Builds a settlement for the delivery: it turns each fee into a settlement line, totals
        /// the fees, and totals the advance-payment amounts drawn for this number. It continues
        /// only when the two totals match, then replaces any existing settlement and runs
        /// FeeSettlement.
        /// </summary>
        public ContentResult SetSettlement(string DELIVERYNO)
        {
            string a = "";
            string companyid = Convert.ToString(Session["COMPANYID"]);
            string userid = Convert.ToString(Session["USERID"]);
            int b = 0;
            int d = 0;
            
            // Unlike GetFeeList, this matches fees whose DELIVERYNO equals the delivery number
            // directly.
            string condition0 = " isnull(DELIVERYNO,'')<>'' and DELIVERYNO='" + SqlText(DELIVERYNO) + "'";
            List<MsChFee_Sales> chfeeList = ImportSalesDAL.GetFeeList(condition0, "");
            List<MsChFeeDo> chfeemodeltemp = new List<MsChFeeDo>();
            List<MsChFeeDo> chfeemodeldeltemp = new List<MsChFeeDo>();

                        decimal yaoshou = 0;
                        // Each fee becomes one MsChFeeDo line with a fresh GID, the fee's GID as
                        // FEEID, and its Amount copied into AMOUNT, DOAMOUNT and ORIGAMOUNT.
                        // yaoshou accumulates the amounts: fees of 300 and 200 give 500.
                        foreach (MsChFee_Sales item in chfeeList)
                        {
                            MsChFeeDo model = new MsChFeeDo();
                            model.GID = Guid.NewGuid().ToString();
                            model.BILLNO = "";
                            model.BSNO = item.BsNo;
                            model.CUSTOMERNAME = item.CustomerName;
                            model.BSTYPE = "0";
                            model.FEEID = item.GId;
                            model.FEENAME = item.FeeName;
                            model.CURRENCY = item.Currency;
                            model.AMOUNT = item.Amount.ToString(); ;
                            model.DOAMOUNT = item.Amount.ToString();
                            model.FEETYPE = item.FeeType.ToString();
                            model.CATEGORY = "2";
                            model.BILLSTATUS = "2";
                            model.CREATETIME = DateTime.Now.ToString();
                            model.EXCHANGERATE = item.ExChangerate.ToString();
                            model.ORIGAMOUNT = item.Amount.ToString();
                            model.COMPANYID = companyid;
                            // After the loop, a holds the customer name of the last fee; with no
                            // fees it stays empty and the settlement header gets an empty
                            // CUSTOMERNAME.
                            a = item.CustomerName;
                            chfeemodeltemp.Add(model);
                            yaoshou += item.Amount;
                        }

                        string condition = " SETTLEBILLNO='" + SqlText(DELIVERYNO) + "' ";
                        decimal usemoney = 0;
                        // Advance-payment body rows already tied to this delivery through
                        // SETTLEBILLNO supply the money being used.
                        List<CWAdvancePaymentBody> APBodylist = ChsettlementDAL.GetAPBodyList(condition);
                        foreach (CWAdvancePaymentBody model in APBodylist)
                        {
                            // decimal.Parse uses the current culture and throws on an empty or
                            // non-numeric DOAMOUNT, which aborts the action.
                            usemoney = usemoney + decimal.Parse(model.DOAMOUNT);
                        }

                        // The comparison is exact, with no rounding. With fees totalling 500 and
                        // advance rows of 450 and 50, the action proceeds; with 480 it returns
                        // failure and writes nothing. With no fees and no advance rows, both
                        // totals are 0 and a settlement with no lines is still created.
                        if (yaoshou != usemoney)
                        {
                            string arr1 = JsonConvert.Serialize(new { Success = false, Message = "核销的费用金额和预收取用的金额不一致"});
                            return new ContentResult { Content = arr1 };
                        }
                        // The existing settlement for this number is removed before the new one is
                        // saved, so repeating the action replaces it; if the save below fails, no
                        // settlement remains for the number.
                        b = ImportSalesDAL.DelSettlement(DELIVERYNO);

                        // The header is keyed by the delivery number. ACCOUNTS_MONEY holds the fee
                        // total and ADVANCE_MONEY the advance total, which are equal at this
                        // point; the other money fields are zero with rate 1.
                        MsChFeeSettlement msChFeeSettlement = new MsChFeeSettlement();
                        msChFeeSettlement.GID = Guid.NewGuid().ToString();
                        msChFeeSettlement.BILLNO = DELIVERYNO;
                        msChFeeSettlement.BILLDATE = DateTime.Now.ToString();
                        msChFeeSettlement.SETTLEMODE = "2";
                        msChFeeSettlement.CUSTOMERNAME = a;
                        msChFeeSettlement.SETTLETYPE = "4";
                        msChFeeSettlement.AMOUNTRMB = "0";
                        msChFeeSettlement.ACCOUNTRMB = "";
                        msChFeeSettlement.RATE = "1";
                        msChFeeSettlement.AMOUNTUSD = "0";
                        msChFeeSettlement.ACCOUNTUSD = "";
                        msChFeeSettlement.BILLTYPE = "1";
                        msChFeeSettlement.SETTLEUSER = userid;
                        msChFeeSettlement.SETTLETIME = "";
                        msChFeeSettlement.ISEXPORT = "0";
                        msChFeeSettlement.BILLSTATUS = "2";
                        msChFeeSettlement.COMPANYID = companyid;
                        msChFeeSettlement.ACCOUNTS_CURRENCY = "0";
                        msChFeeSettlement.ACCOUNTS_RATE = "1";
                        msChFeeSettlement.ACCOUNTS_MONEY = yaoshou.ToString();
                        msChFeeSettlement.PREPAY_CURRENCY = "0";
                        msChFeeSettlement.PREPAY_RATE = "1";
                        msChFeeSettlement.PREPAY_MONEY = "0";
                        msChFeeSettlement.AHSR_CURRENCY = "0";
                        msChFeeSettlement.AHSR_RATE = "1";
                        msChFeeSettlement.AHSR_MONEY = "0";
                        msChFeeSettlement.FINANCIAL_CURRENCY = "0";
                        msChFeeSettlement.FINANCIAL_RATE = "1";
                        msChFeeSettlement.FINANCIAL_MONEY = "0";
                        msChFeeSettlement.ADVANCE_CURRENCY = "0";
                        msChFeeSettlement.ADVANCE_RATE = "1";
                        msChFeeSettlement.ADVANCE_MONEY = usemoney.ToString();
                        msChFeeSettlement.CURR = "RMB";
                        msChFeeSettlement.DbOperationType = DbOperationType.Insert;
                        msChFeeSettlement.ModelUIStatus = "I";

                        ModelObjectRepository fileService = new ModelObjectRepository();
                        var dbresult = fileService.Save(msChFeeSettlement, ModelObjectConvert<MsChFeeDo>.ToModelObjectList(chfeemodeltemp), ModelObjectConvert<MsChFeeDo>.ToModelObjectList(chfeemodeldeltemp));
                        // Fees are marked settled only after the settlement header and lines were
                        // saved successfully; the response Message is the same text either way.
                        if (dbresult.Success)
                        {
                            d = ImportSalesDAL.FeeSettlement(DELIVERYNO);
                        }
                       string arr = JsonConvert.Serialize(new { Success = dbresult.Success, Message = "设置完成" });
                       return new ContentResult { Content = arr };          
        }

        /// <summary>
        /// Two passes over the delivery's detail lines. The first checks that every line's cargo,
        /// found through Import_Saledetail.cargo_GID, has at least one WMS stock row, and stops
        /// before any write if one lacks stock. The second creates one outbound record per line.
        /// Responses are plain text, not JSON: a message on failure and an empty string on success.
        /// </summary>
        public ContentResult SetWMSOUT(string DELIVERYNO,string DODATE)
        {
            // User, user code and company are passed as empty strings and sort as null.
            List<DeliveryDetailmb> deliveryDetaillist = ImportSalesDAL.GetDeliveryDetailList(" D.DELIVERYNO='" + SqlText(DELIVERYNO) + "' ", "", "",
                                                                                             "", null);
            Deliverymb deliverymodel = ImportSalesDAL.GetDeliveryData(" DELIVERYNO='" + SqlText(DELIVERYNO) + "' ", "", "", "");
            foreach (DeliveryDetailmb detailmodel in deliveryDetaillist)
            {
                if (WMSDAL.GetDataList(
                    " CARGO_GID=(select cargo_GID from Import_Saledetail where gid='" + detailmodel.SALEDETAIL_GID + "') ",
                    "").Count == 0)
                {
                    return new ContentResult { Content = "还未锁定货物生成库存" };
                }
            }
            foreach (DeliveryDetailmb detailmodel in deliveryDetaillist)
            {
                // Trade data for the line's cargo supplies the associated number, goods name and
                // model of the outbound record.
                ImportTrademb cargomodel = ImportTradeDAL.GetData_ALL(" c.gid = (select cargo_GID from Import_Saledetail where gid='" + detailmodel.SALEDETAIL_GID + "') ");
                List<WMSmb> storagelist = WMSDAL.GetDataList(
                    " CARGO_GID=(select cargo_GID from Import_Saledetail where gid='" + detailmodel.SALEDETAIL_GID + "') ",
                    "");
                // After the first pass succeeds, this return can only trigger if the stock rows
                // changed between the two reads, and records saved for earlier lines stay in
                // place.
                if (storagelist.Count == 0)
                {
                    return new ContentResult { Content = "还未锁定货物生成库存" };
                }
                WMSOUTmb outmodel = new WMSOUTmb();
                outmodel.GID = "WmsOut" + Guid.NewGuid().ToString();
                outmodel.ASSOCIATEDNO = cargomodel.Contacter;
                // BSNO comes from the 出库单号 code rule on the WMS_OUT table; it is empty when that
                // rule is missing or disabled, or when it dates by business date and DODATE is
                // empty.
                outmodel.BSNO = getCodeRule("出库单号", "BSNO", "WMS_OUT", DODATE);
                outmodel.CUSTOMERNAME = deliverymodel.CUSTOMERNAME;
                outmodel.DODATE = DODATE;
                // When a cargo has several stock rows, the first row's storage name is used.
                outmodel.STORAGENAME = storagelist[0].STORAGENAME;
                outmodel.GOODSNAME = cargomodel.name;
                outmodel.GOODSMODEL = cargomodel.FactoryNo;
                // The detail line's WEIGHT and BOXCOUNT become the outbound quantity and package
                // count; all fee fields start at "0".
                outmodel.GOODSPFSL = detailmodel.WEIGHT;
                outmodel.GOODSPACKPFSL = detailmodel.BOXCOUNT;
                outmodel.GOODSOUTFEE = "0";
                outmodel.GOODSOUTFEEAP = "0";
                outmodel.ARFEE = "0";
                outmodel.APFEE = "0";
                outmodel.TRUCKNO = deliverymodel.TRUCKNO;
                outmodel.CREATEUSER = Convert.ToString(Session["USERID"]);
                outmodel.CREATETIME = DateTime.Now.ToString();
                outmodel.DbOperationType = DbOperationType.Insert;
                outmodel.ModelUIStatus = "I";
                ModelObjectRepository WMSService = new ModelObjectRepository();
                // Each record is saved on its own, and the save result is not checked before the
                // next line.
                var dbresult = WMSService.Save(outmodel);
            }
            return new ContentResult { Content = "" };
        }

        /// <summary>
        /// Saves the fee rows from chfeebody and removes those in chfeedelbody under the key BsNo =
        /// SALESNO in one SaveComm call.
        /// </summary>
        public ContentResult SaveFee(string SALESNO, string chfeebody, string chfeedelbody)
        {
            List<MsChFee_Sales> chfeemodeltemp = JsonConvert.Deserialize<List<MsChFee_Sales>>(chfeebody);
            List<MsChFee_Sales> chfeemodeldeltemp = JsonConvert.Deserialize<List<MsChFee_Sales>>(chfeedelbody);
            ModelObjectRepository fileService = new ModelObjectRepository();
            var dbresult = fileService.SaveComm("BsNo", SALESNO, ModelObjectConvert<MsChFee_Sales>.ToModelObjectList(chfeemodeltemp),
                     ModelObjectConvert<MsChFee_Sales>.ToModelObjectList(chfeemodeldeltemp));
            JsonResponse cRes = new JsonResponse
            {
                Success = dbresult.Success,
                Message = dbresult.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(cRes) };
        }

        /// <summary>
        /// Marked NonAction so MVC never routes to it. It reads the code_rule row for the rule name
        /// with RULETYPE=3 and returns "" unless the rule exists and ISSTARTUSING is "True". The
        /// number is the company BANKSHEAD, then RULECONTENT with placeholders filled, then a date
        /// part, then a zero-padded sequence one past the highest existing value with that prefix.
        /// </summary>
        [NonAction]
        public string getCodeRule(string strRULENAME, string strfield, string tablename, string DODATE)
        {
            string str = "", strN = "", strC = "", strL = "", strDE = "";
            int intLength = 0, intN = 0;
            string strcode = "";
            // Session["USERID"].ToString() throws when the session has no USERID, unlike the
            // Convert.ToString reads elsewhere.
            string userid = Session["USERID"].ToString();
            T_ALL_DA clDA = new T_ALL_DA();
            DataSet dsR = clDA.GetAllSQL("select * from code_rule where RULENAME='" + strRULENAME.Trim() + "' and RULETYPE=3");
            if (dsR != null)
            {
                if (dsR.Tables[0].Rows.Count > 0)
                {
                    if (dsR.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                    {
                        // For a business-date rule the date part comes from DODATE; for the 自然月份
                        // rule it comes from the database server's getdate(). Any other RULEDATE
                        // leaves the date part empty.
                        if (dsR.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("业务日期"))
                        {
                            // Under a business-date rule an empty DODATE produces no number; a
                            // non-empty DODATE that cannot be parsed makes Convert.ToDateTime
                            // throw.
                            if (DODATE == "")
                            {
                                return "";
                            }
                            DateTime clLDate = Convert.ToDateTime(DODATE);
                            // When ISCLEAREDINEARLY is "True" the month is appended, for example
                            // yyyyMM with RULEYEAR 4 or yyMM with RULEYEAR 2; otherwise only the
                            // year is used. Any other RULEYEAR gives no date part.
                            if (dsR.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (dsR.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    str = clLDate.ToString("yyyy") + clLDate.ToString("MM");
                                }
                                else if (dsR.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    str = clLDate.ToString("yy") + clLDate.ToString("MM");
                                }
                            }
                            else
                            {
                                if (dsR.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    str = clLDate.ToString("yyyy");
                                }
                                else if (dsR.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    str = clLDate.ToString("yy");
                                }
                            }
                        }
                        else if (dsR.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("自然月份"))
                        {
                            DateTime clDate = Convert.ToDateTime(clDA.GetStrSQL("fwqdate", "select fwqdate=getdate()"));
                            if (dsR.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (dsR.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    str = clDate.ToString("yyyy") + clDate.ToString("MM");
                                }
                                else if (dsR.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    str = clDate.ToString("yy") + clDate.ToString("MM");
                                }
                            }
                            else
                            {
                                if (dsR.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    str = clDate.ToString("yyyy");
                                }
                                else if (dsR.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    str = clDate.ToString("yy");
                                }
                            }
                        }
                        // The company code is the CODENAME of the first user_company entry for the
                        // user and replaces the 《COMPANY》 placeholder.
                        if (dsR.Tables[0].Rows[0]["ISCOMPANY"].ToString().Trim().Equals("True"))
                        {
                            strC = clDA.GetStrSQL("CODENAME", "select CODENAME from [company] where GID=(select top 1  COMPANYID from user_company where USERID='" + userid + "')");
                        }
                        // The department code is the DEPTNO of the sys_dept row linked to that
                        // company and replaces the 《DEPT》 placeholder; unused placeholders are
                        // replaced with empty text.
                        if (dsR.Tables[0].Rows[0]["ISDEPT"].ToString().Trim().Equals("True"))
                        {
                            strDE = clDA.GetStrSQL("DEPTNO", "select DEPTNO from [sys_dept] where LINKID=(select top 1  COMPANYID from user_company where USERID='" + Convert.ToString(Session["USERID"]) + "')");
                        }
                        strL = dsR.Tables[0].Rows[0]["RULECONTENT"].ToString().Trim();
                        strL = strL.Replace("《COMPANY》", strC);
                        strL = strL.Replace("《DEPT》", strDE);
                        // An empty RULENOLENGTH means no zero padding.
                        if (dsR.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim() == "")
                        {
                            intLength = 0;
                        }
                        else
                        {
                            intLength = int.Parse(dsR.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim());
                        }
                        strcode = strL + str;
                        // BANKSHEAD is taken from the company whose codename equals the session
                        // COMPANYID and goes in front of the rule content and date part.
                        string t = clDA.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE codename='" +Session["COMPANYID"].ToString() + "'");
                        strcode = t + strcode;
                        // Finds the highest existing non-deleted value in the target field that
                        // starts with the prefix. The order is by text, which matches numeric
                        // order while the stored sequences all have the same padded length.
                        strN = clDA.GetStrSQL(strfield, "select top 1 " + strfield + " from [" + tablename + "] where " + strfield + " like '" + strcode.Trim() + "%' and ISDELETE=0 order by " + strfield + " DESC");
                        // With no existing value the sequence starts at 1.
                        if (strN == "")
                        {
                            strN = "1";
                        }
                        else
                        {
                            // Replace removes every occurrence of the prefix, not only the leading
                            // one; int.Parse then throws if the remainder is not numeric. Example:
                            // highest value is prefix + "0041", which gives 41 and then 42.
                            strN = strN.Replace(strcode.Trim(), "");
                            intN = int.Parse(strN.Trim());
                            intN++;
                            strN = intN.ToString();
                        }
                        // Pads to RULENOLENGTH: 42 with length 4 becomes "0042". When the sequence
                        // is already longer than the length, b is negative, the loop is skipped
                        // and nothing is truncated.
                        int b = intLength - strN.Length;
                        for (int i = 1; i <= b; i++)
                        {
                            strN = "0" + strN;
                        }
                        strcode = strcode + strN;
                        return strcode;
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal, for example O'Neil
        /// becomes O''Neil; null becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
        #endregion
    }
}
