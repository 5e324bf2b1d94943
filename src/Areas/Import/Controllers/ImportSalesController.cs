/*
 * Serves the JSON endpoints behind the import sales-order pages: listing, loading, saving and
 * deleting orders and their detail lines, fee lists and fee saving, settlement and its reversal,
 * and status changes. Most actions take the user and company from Session or cookies, pass them
 * with a filter or keys to ImportSalesDAL, and serialize a Success, Message and optional
 * TotalCount or Data object into a ContentResult. List actions fetch every matching row and page
 * it in memory. Writes go through ModelObjectRepository, which takes a master record plus lists of
 * detail rows to save and rows to delete. SetSettlement ties the settlement header, the
 * advance-payment rows and the fee rows together through one bill number.
 */
using HcUtility.Comm;
using HcUtility.Core;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.Import.Models.ImportTrade;
using CalbeRo.Areas.Import.DAL.ImportSales;
using CalbeRo.Areas.Import.Models.Comm;
using CalbeRo.MvcShipping.Comm.Cookie;
using CalbeRo.MvcShipping.Controllers;
using CalbeRo.MvcShipping.Helper;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.Areas.Account.DAL.Chfee_Settlement;
using CalbeRo.Areas.Import.Models.CWAdvancePayment;
using CalbeRo.TruckMng.Helper.Repository;
using MsChFeeDo = CalbeRo.Areas.Import.Models.ImportTrade.MsChFeeDo;

namespace CalbeRo.Areas.Import.Controllers
{
    /// <summary>
    /// Actions return ContentResult with JSON text built by JsonConvert.Serialize rather than
    /// JsonResult, so the response shape is whatever anonymous object or JsonResponse each action
    /// builds.
    /// </summary>
    [JsonRequestBehaviorAttribute]
    public class ImportSalesController : Controller
    {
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
        /// Doubles every single quote so the value can sit inside a '...' SQL literal, e.g. O'Brien
        /// becomes O''Brien; null comes back as null, which string concatenation then turns into an
        /// empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 获取销售订单数据
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // The filter goes through SqlCondition.Checked before reaching the DAL, while sort is
            // passed as given; all matching rows are loaded here.
            List<Models.ImportTrade.ImportSalesmb> list = ImportSalesDAL.GetDataList(SqlCondition.Checked(condition), Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]), sort);

            // Paging happens in memory: with 45 rows, start 20 and limit 10 return rows 21 to 30
            // while TotalCount stays 45; a start past the end yields an empty Data list.
            var list2 = list.Skip(start).Take(limit);
            string json = JsonConvert.Serialize(new { Success = true, Message = "查询成功", TotalCount = list.Count, Data = list2.ToList() });

            return new ContentResult { Content = json };
        }

        /// <summary>
        /// 获取销售订单详细信息
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetData(string handle, string condition)
        {
            Models.ImportTrade.ImportSalesmb ims = null;
            // Only "edit" and "audit" query the database, and only the first matching row is used.
            if (handle == "edit"|| handle == "audit")
            {
                List<Models.ImportTrade.ImportSalesmb> list = ImportSalesDAL.GetDataList(SqlCondition.Checked(condition), Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]),null );
                if (list.Count > 0)
                    ims = list[0];
            }
            // A missing row or any other handle still yields an empty model, so Data is never null
            // in the reply.
            if (ims == null)
            {
                ims = new Models.ImportTrade.ImportSalesmb();
            }
            // Defaults are filled only for "add"; an "edit" that finds nothing returns the empty
            // model without them.
            if (handle == "add")
            {
                ims.OP = Convert.ToString(Session["SHOWNAME"]);
                ims.BSSTATUS = "1";
                ims.FEESTATUS = "1";
                ims.CURRENCY = "RMB";
                ims.AMOUNT = "0";
                ims.EXCHANGERATE = "1";
                ims.AMOUNTRMB = "0";
                ims.SALESTATUS = "0";
            }

            string json = JsonConvert.Serialize(new { Success = true, Message = "查询成功", Data = ims });

            return new ContentResult { Content = json };
        }

        /// <summary>
        /// 保存销售订单数据
        /// </summary>
        /// <param name="opstatus"></param>
        /// <param name="data"></param>
        /// <param name="SaleDetailList"></param>
        /// <param name="chfeebody"></param>
        /// <param name="chfeedelbody"></param>
        /// <returns></returns>
        public ContentResult Save(string opstatus,string data, string SaleDetailList, string chfeebody, string chfeedelbody)
        {
            // data holds the order header and SaleDetailList its detail rows, both as JSON;
            // chfeebody and chfeedelbody are not read by this action.
            ImportSalesmb ism = JsonConvert.Deserialize<ImportSalesmb>(data);

            List<ImportSaledetailmb> lidmb = JsonConvert.Deserialize<List<ImportSaledetailmb>>(SaleDetailList);

            //费用不从该窗口进行操作
            List<ImportSaledetailmb> deldts = JsonConvert.Deserialize<List<ImportSaledetailmb>>("");

            // "add" assigns a new GID, a sales number, the session company and the current time;
            // "edit" marks an update; any other value, including null, marks the header for
            // deletion.
            if (opstatus == "add")
            {
                ism.GID = Guid.NewGuid().ToString();
                // The posted SALESNO is handed to GetSALESNO and the result replaces it, so the
                // client's value is only input to that call.
                ism.SALESNO = ImportSalesDAL.GetSALESNO(ism.SALESNO);
                ism.CORPID = Convert.ToString(Session["COMPANYID"]);
                ism.SALESDATE = DateTime.Now.ToString();
                ism.DbOperationType = DbOperationType.Create;
                ism.ModelUIStatus = "I";
            }
            else if (opstatus == "edit")
            {
                ism.DbOperationType = DbOperationType.Update;
                ism.ModelUIStatus = "E";
            }
            else
            {
                ism.DbOperationType = DbOperationType.Delete;
            }

            // Captured after the add branch so the reload at the end uses the number just
            // assigned.
            string BSNO = ism.SALESNO;
            ModelObjectRepository modelObjectRepository = new ModelObjectRepository();

            // Header and detail rows are written in one repository call; the delete list comes
            // from deserializing an empty string.
            DBResult dr = modelObjectRepository.Save(ism, lidmb.ToModelObjectList(), deldts.ToModelObjectList());

            decimal exchangeRate;
            // After the save, every detail row of this order is given the header's currency and
            // rate; if EXCHANGERATE is empty or not a number the update is skipped and details
            // keep their own values.
            if (decimal.TryParse(ism.EXCHANGERATE, NumberStyles.Number, CultureInfo.InvariantCulture, out exchangeRate))
            {
                // The rate is written unquoted using invariant formatting, so it always uses "."
                // as the decimal point whatever the server culture, e.g. 6.85 and not 6,85.
                string sql = " update Import_Saledetail set CURRENCY='" + SqlText(ism.CURRENCY) + "' ,EXCHANGERATE=" + exchangeRate.ToString(CultureInfo.InvariantCulture) + " where SALESNO='" + SqlText(ism.SALESNO) + "' ";
                PubSysDAL.ExecSql(sql);
            }

            // Success and Message come from the save, but Data is re-read by sales number
            // regardless of whether the save succeeded.
            JsonResponse jr = new JsonResponse() { Success = dr.Success, Message = dr.Message, Data = ImportSalesDAL.GetData(" SALESNO='" + SqlText(BSNO) + "'", Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"])) };
            return new ContentResult { Content = JsonConvert.Serialize(jr) };
        }

        public ContentResult GetCargoList(int start, int limit, string sort, string condition)
        {
            // Same filter-then-page pattern as GetDataList, over cargo rows.
            List<ImportCargomb> list = ImportSalesDAL.GetCargoList(SqlCondition.Checked(condition), Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]), sort);

            var list2 = list.Skip(start).Take(limit);
            string json = JsonConvert.Serialize(new { Success = true, Message = "查询成功", TotalCount = list.Count, Data = list2.ToList() });
            return new ContentResult { Content = json };

        }

        /// <summary>
        /// CargoList is passed to the DAL as posted, together with the organisation code and user
        /// id read from cookies.
        /// </summary>
        public ContentResult AddSales(string SALESNO, string CargoList)
        {
            int count = 0;
            string orgcode = CookieConfig.GetCookie_OrgCode(Request);
            string userId = CookieConfig.GetCookie_UserId(Request);

            count = ImportSalesDAL.AddSales(SALESNO, CargoList, orgcode, userId);


            bool issucess = false;
            // Success is true only when the DAL reports at least one affected row; the message
            // text is the same either way.
            if (count > 0)
            {
                issucess = true;

            }
            string json = JsonConvert.Serialize(new { Success = issucess, Message = "查询成功", TotalCount = count });
            return new ContentResult { Content = json };
        }

        /// <summary>
        /// 获取销售订单明细数据
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDetailList(int start, int limit, string sort, string condition)
        {
            // Same filter-then-page pattern, over the detail lines of orders.
            List<ImportSaledetailmb> list = ImportSalesDAL.GetDetailList(SqlCondition.Checked(condition), Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]), sort);

            var list2 = list.Skip(start).Take(limit);
            string json = JsonConvert.Serialize(new { Success = true, Message = "查询成功", TotalCount = list.Count, Data = list2.ToList() });

            return new ContentResult { Content = json };
        }

        public ContentResult DeleteDetail(string SALESNO,string GIDList)
        {
            int count = 0;
            string orgcode = CookieConfig.GetCookie_OrgCode(Request);
            string userId = CookieConfig.GetCookie_UserId(Request);

            // Success below depends on the count, so deleting zero rows is reported as a failure.
            count = ImportSalesDAL.DeleteDetail(SALESNO, GIDList);


            bool issucess = false;
            if (count > 0)
            {
                issucess = true;

            }
            string json = JsonConvert.Serialize(new { Success = issucess, Message = "查询成功", TotalCount = count });
            return new ContentResult { Content = json };
        }

        /// <summary>
        /// 删除销售订单数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public ContentResult Delete(string data)
        {
            // Deletes through ModelObjectDB, which is given only the header record and no detail
            // lists.
            ImportSalesmb ism = JsonConvert.Deserialize<ImportSalesmb>(data);

            ModelObjectDB modelObjectRepository = new ModelObjectDB();
            DBResult dr = modelObjectRepository.Delete(ism);

            //删除销售单货物数据
            ContentResult cr =  DeleteDetail(ism.SALESNO, "");

            // Success and Message reflect only the header delete; the detail removal above, called
            // with the order's number and an empty GID list, does not change the reply.
            JsonResponse jr = new JsonResponse() { Success = dr.Success, Message = dr.Message };
            return new ContentResult { Content = JsonConvert.Serialize(jr) };
        }

        /// <summary>
        /// 费用列表
        /// </summary>
        /// <param name="SALESNO"></param>
        /// <param name="sort"></param>
        /// <returns></returns>
        public ContentResult GetFeeList(string SALESNO, string sort)
        {
            // The visibility range below is looked up by the key modImport_Fee, with "3" used when
            // the user has no entry; the fee query itself filters only by sales number.
            string companyId = Convert.ToString(Session["COMPANYID"]);
            string userId = Convert.ToString(Session["USERID"]);
            string deptId = Convert.ToString(Session["DEPTGID"]);
            string strip = "";
            string key = "modImport_Fee";//可视范围 1，不可见，2，仅本人（整体数据权限下指本部门下所有人数据），3，全部
            List<AuthorityRangemb> list = BasicDataRefDAL.GetAR(key, userId);//获取可视范围
            AuthorityRangemb AR = null;
            if (list.Count > 0)
                AR = list[0];
            if (AR == null)
            {
                AR = new AuthorityRangemb();
                strip = "3";
            }
            else
                strip = AR.VISIBLERANGE;

            // The whole fee list is returned without paging, and TotalCount equals the number of
            // rows in Data.
            string condition = "SALESNO='" + SqlText(SALESNO) + "'";
            List<MsChFee_Sales> list2 = ImportSalesDAL.GetFeeList(condition, sort);

            string json = JsonConvert.Serialize(new { Success = true, Message = "查询成功", TotalCount = list2.Count, Data = list2.ToList() });

            return new ContentResult { Content = json };
        }

        public ContentResult SaveFee(string SALESNO, string chfeebody, string chfeedelbody)
        {
            // Both bodies are JSON arrays of fee rows: the first holds rows to insert or update,
            // the second rows to delete.
            List<MsChFee_Sales> dtfee = JsonConvert.Deserialize<List<MsChFee_Sales>>(chfeebody);
            List<MsChFee_Sales> deldtfee = JsonConvert.Deserialize<List<MsChFee_Sales>>(chfeedelbody);

            ModelObjectRepository modelObjectRepository = new ModelObjectRepository();
            // No header record is saved here; SaveComm receives the field name BsNo with SALESNO
            // as its value next to the two row lists.
            DBResult dr = modelObjectRepository.SaveComm("BsNo", SALESNO, dtfee.ToModelObjectList(), deldtfee.ToModelObjectList());

            JsonResponse jr = new JsonResponse() { Success = dr.Success, Message = dr.Message };
            return new ContentResult { Content = JsonConvert.Serialize(jr) };
        }

        /// <summary>
        /// 设置结算
        /// </summary>
        /// <param name="SALESNO"></param>
        /// <param name="chfeebody"></param>
        /// <returns></returns>
        public ContentResult SetSettlement(string SALESNO, string chfeebody)
        {
            string companyId = Convert.ToString(Session["COMPANYID"]);
            string userId = Convert.ToString(Session["USERID"]);
            // The bill number is obtained before any check and keys the settlement header, the
            // advance-payment rows read below and the later FeeSettlement call.
            string billno = PubSysDAL.GetBillNo("0304");
            List<MsChFee> Chfeelist = JsonConvert.Deserialize<List<MsChFee>>(chfeebody);
            List<MsChFeeDo> listch = new List<MsChFeeDo>();
            List<MsChFeeDo> deldt = new List<MsChFeeDo>();
            decimal total = 0;
            string customername = "";
            MsChFeeDo mo;
            // Each posted fee becomes a new fee-action row with a fresh GID and an empty BILLNO;
            // FEEID keeps the fee's GId and Amount is copied into AMOUNT, DOAMOUNT and ORIGAMOUNT.
            foreach (MsChFee mc in Chfeelist)
            {
                mo = new MsChFeeDo();
                mo.GID = Guid.NewGuid().ToString();
                mo.BILLNO = "";
                mo.BSNO = mc.BsNo;
                mo.CUSTOMERNAME = mc.CustomerName;
                mo.BSTYPE = "0";
                mo.FEEID = mc.GId;
                mo.FEENAME = mc.FeeName;
                mo.CURRENCY = mc.Currency;
                mo.AMOUNT = mc.Amount.ToString();
                mo.DOAMOUNT = mc.Amount.ToString();
                mo.FEETYPE = mc.FeeType.ToString() ;
                mo.CATEGORY = "2";
                mo.BILLSTATUS = "2";
                mo.CREATETIME = DateTime.Now.ToString();
                mo.EXCHANGERATE = mc.ExChangerate.ToString();
                mo.ORIGAMOUNT = mc.Amount.ToString();
                mo.COMPANYID = companyId;

                // Overwritten on each pass, so the header gets the customer name of the last fee
                // in the list, or an empty name when the list is empty.
                customername = mc.CustomerName;
                listch.Add(mo);
                // The total is in local currency: a fee of 100 at rate 7 plus one of 50 at rate 1
                // gives 750.
                total += mc.Amount * mc.ExChangerate;
            }

            //判断费用金额 与 预付取用的金额 是否一致
            string strwhere = "";
            // Selects the advance-payment body rows that carry this bill number as their
            // settlement bill.
            strwhere = " SETTLEBILLNO='" + billno + "' ";  
            decimal totaltemp = 0;

            //预收取用
            int rt = ImportSalesDAL.SetAdvancePay(billno, SALESNO);

            // Read after SetAdvancePay has run for this bill number and sales number, so it sees
            // the rows that call produced.
            List<CWAdvancePaymentBody> cwablist = ChsettlementDAL.GetAPBodyList(strwhere);

            // DOAMOUNT is parsed with the server culture; a value that is not a number throws
            // here.
            foreach (CWAdvancePaymentBody cwab in cwablist)
            {
                totaltemp += decimal.Parse(cwab.DOAMOUNT);
            }
            // Decimal equality ignores trailing zeros, so 750.00 matches 750, but any other
            // difference returns the mismatch message before the settlement is saved; the
            // SetAdvancePay call has already run at this point.
            if (total != totaltemp)
            {
                string json = JsonConvert.Serialize(new { Success =false, Message = "核销的费用金额和预收取用的金额不一致" });
                return new ContentResult { Content = json };
            }


            // The header records total as both AMOUNTRMB and ACCOUNTS_MONEY and the advance sum as
            // ADVANCE_MONEY; after the check above these two are equal.
            MsChFeeSettlement mcfs = new MsChFeeSettlement();
            mcfs.GID = Guid.NewGuid().ToString();
            mcfs.BILLNO = billno;
            mcfs.BILLDATE = DateTime.Now.ToString();
            mcfs.SETTLEMODE = "2";
            mcfs.CUSTOMERNAME = customername;
            mcfs.SETTLETYPE = "4";

            mcfs.AMOUNTRMB = total.ToString();
            mcfs.ACCOUNTRMB = "";
            mcfs.RATE = "1";
            mcfs.AMOUNTUSD = "0";
            mcfs.ACCOUNTUSD = "";
            mcfs.BILLTYPE = "1";
            mcfs.SETTLEUSER = userId;
            mcfs.SETTLETIME = System.DateTime.Now.ToString();
            mcfs.ISEXPORT = "0";
            mcfs.BILLSTATUS = "2";
            mcfs.COMPANYID = companyId;

            //预收相关(暂时按照人民币结算)
            mcfs.ACCOUNTS_CURRENCY = "0";
            mcfs.ACCOUNTS_RATE = "1";
            mcfs.ACCOUNTS_MONEY = total.ToString();
            mcfs.PREPAY_CURRENCY = "0";
            mcfs.PREPAY_RATE = "1";
            mcfs.PREPAY_MONEY = "0";
            mcfs.AHSR_CURRENCY = "0";
            mcfs.AHSR_RATE = "1";
            mcfs.AHSR_MONEY = "0";
            mcfs.FINANCIAL_CURRENCY = "0";
            mcfs.FINANCIAL_RATE = "1";
            mcfs.FINANCIAL_MONEY = "0";
            mcfs.ADVANCE_CURRENCY = "0";
            mcfs.ADVANCE_RATE = "1";
            mcfs.ADVANCE_MONEY = totaltemp.ToString();
            mcfs.CURR = "RMB";

            mcfs.DbOperationType = DbOperationType.Create;
            mcfs.ModelUIStatus = "I";

            ModelObjectRepository modelObjectRepository = new ModelObjectRepository();
            // The header is saved with the fee-action rows built in the loop, and an empty delete
            // list.
            DBResult dr = modelObjectRepository.Save(mcfs, listch.ToModelObjectList(), deldt.ToModelObjectList());

            int rt1 = 0;
            // FeeSettlement runs only when the save succeeded and receives just the bill number.
            if (dr.Success)
            {
                rt1 = ImportSalesDAL.FeeSettlement(billno);
            }
            // The message text is the same on success and failure; the client reads Success and
            // gets the bill number in Data either way.
            string json2 = JsonConvert.Serialize(new { Success = dr.Success, Message = "设置完成", Data = billno });
            return new ContentResult { Content = json2 };
        }

        /// <summary>
        /// 撤销结算
        /// </summary>
        /// <param name="BILLNO"></param>
        /// <returns></returns>
        public ContentResult SetUnSettlement(string BILLNO)
        {
            string orgcode = CookieConfig.GetCookie_OrgCode(Request);
            string userId = CookieConfig.GetCookie_UserId(Request);
            
            string json = JsonConvert.Serialize(new { Success = false, Message = "设置失败", TotalCount = 0 });
            //判断子业务单是否生成对应的凭证
            int ct = ImportSalesDAL.GetVOUNO(BILLNO);
            if (ct > 0)
            {
                json = JsonConvert.Serialize(new { Success = false, Message = "该次结算已经生成凭证，不能撤销，请联系财务部门", TotalCount = 0 });
                return new ContentResult { Content = json };
            }

            // A negative count means failure; otherwise ResetDoamount runs with no arguments and
            // its count is added, e.g. 3 rows plus 2 gives TotalCount 5.
            int count = ImportSalesDAL.SetUnSettlement(BILLNO);
            if (count < 0)
            {
               json = JsonConvert.Serialize(new { Success = false, Message = "设置失败", TotalCount = count });
            }
            else
            {
                count += ImportSalesDAL.ResetDoamount();
                json = JsonConvert.Serialize(new { Success = true, Message = "设置成功", TotalCount = count });
            }

            

            return new ContentResult { Content = json };
        }

        public ContentResult SetSaleStatus(string SALESNO, string SALESTATUS)
        {
            int count = 0;
            // "0" first calls UnLockSaleStatus, where -1 means refused; only then does
            // SetSalesUnAudit run, and its count replaces the first one.
            if (SALESTATUS == "0")
            {
                count = ImportSalesDAL.UnLockSaleStatus(SALESNO);
                if (count != -1)
                {
                    count = ImportSalesDAL.SetSalesUnAudit(SALESNO);
                }
            }
            
            if (SALESTATUS == "1")
            {
                // For "1" the counts of SetSalesAudit and LockSaleStatus are added, and the -1
                // test below applies to that sum.
                count = ImportSalesDAL.SetSalesAudit(SALESNO);
                count += ImportSalesDAL.LockSaleStatus(SALESNO);
            }
            if (SALESTATUS == "2")
            {
                count = ImportSalesDAL.LockSaleStatus(SALESNO);
            }
            // "2" only locks and "3" calls SetSalesOver; any other status value calls nothing and
            // is reported as success with count 0.
            if (SALESTATUS == "3")
            {
                count = ImportSalesDAL.SetSalesOver(SALESNO);
            }

            string json ;
            // Failure is reported only for statuses "0" and "1", and only when the count is
            // exactly -1.
            if ((SALESTATUS == "1" || SALESTATUS == "0") && count == -1)
            {
                json = JsonConvert.Serialize(new { Success = false, Message = "已经进行出库操作，不能解锁", TotalCount = count});
                return new ContentResult { Content = json };
            }
            else
            {
                json = JsonConvert.Serialize(new { Success = true, Message = "设置成功", TotalCount = count});
                return new ContentResult { Content = json };
            }
        }

        public ContentResult SetRKState(string GID, string PASSED)
        {

           // The reply is Success true with whatever count the DAL returns, including zero.
           int count =  ImportSalesDAL.SetRKState(GID, PASSED);
           string json = JsonConvert.Serialize(new { Success = true, Message = "设置成功", TotalCount = count });
            return new ContentResult { Content = json };
        }

        public ContentResult GetSALESNO(string BSNO)
        {
            // Uses the same GetSALESNO call that Save uses when adding an order, so the client can
            // see the number that call produces for BSNO.
            string ck = ImportSalesDAL.GetSALESNO(BSNO);
            JsonResponse jr = new JsonResponse() { Success = true, Message = "获取完成", Data = ck };
            return new ContentResult { Content = JsonConvert.Serialize(jr) };
        }

        /// <summary>
        /// 获取结算数据
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetSalesStateDataList(int start, int limit, string sort, string condition)
        {
            // Same filter-then-page pattern, over settlement rows.
            List<Models.ImportTrade.SalesStateAuditmb> list = ImportSalesDAL.GetSalesStateDataList(SqlCondition.Checked(condition), Convert.ToString(Session["USERID"]), CookieConfig.GetCookie_UserCode(Request), Convert.ToString(Session["COMPANYID"]), sort);

            var list2 = list.Skip(start).Take(limit);
            string json = JsonConvert.Serialize(new { Success = true, Message = "查询成功", TotalCount = list.Count, Data = list2.ToList() });

            return new ContentResult { Content = json };
        }

        /// <summary>
        /// 结算设置保存
        /// </summary>
        /// <param name="YSYFNO"></param>
        /// <param name="SalesStateBody"></param>
        /// <param name="SalesStateDelBody"></param>
        /// <returns></returns>
        public ContentResult SaveSalesState(string YSYFNO, string SalesStateBody, string SalesStateDelBody)
        {
            List<Models.ImportTrade.SalesStateAuditmb> dts = JsonConvert.Deserialize<List<Models.ImportTrade.SalesStateAuditmb>>(SalesStateBody);
            List<Models.ImportTrade.SalesStateAuditmb> dels = JsonConvert.Deserialize<List<Models.ImportTrade.SalesStateAuditmb>>(SalesStateDelBody);

            ModelObjectRepository modelObjectRepository = new ModelObjectRepository();
            // Like SaveFee, no header is written; SaveComm receives the field name AD_BILLNO with
            // YSYFNO as its value beside the rows to save and the rows to delete.
            DBResult dr = modelObjectRepository.SaveComm("AD_BILLNO", YSYFNO, dts.ToModelObjectList(), dels.ToModelObjectList());

            JsonResponse jr = new JsonResponse() { Success = dr.Success, Message = dr.Message };
            return new ContentResult { Content = JsonConvert.Serialize(jr) };
        }



    }
}
