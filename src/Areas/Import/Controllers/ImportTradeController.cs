/*
 * Serves the import trade contract screens: it returns the views, answers grid queries as JSON,
 * and saves and deletes contracts along with their cargo lines. A lock step turns each cargo line
 * into a warehouse inbound header and detail, and an unlock step removes them again. Tax
 * reconciliation adds top-up or refund fee rows, AMS records are saved here, and document files
 * are uploaded to disk and then recorded. Every action answers with a ContentResult holding
 * serialized JSON rather than a JsonResult. Values that go into SQL text pass through SqlText, and
 * upload paths are checked by IsUnderDocRoot before any disk write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.TruckMng.Helper;
using CalbeRo.Areas.Import.Models.GARTADOR;
using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.Areas.Import.DAL.GARTADOR;
using System.Data;
using HcUtility.Core;
using HcUtility.Comm;
using CalbeRo.Areas.Import.Models.ImportTrade;
using CalbeRo.Areas.Import.DAL.ImportTrade;

namespace CalbeRo.Areas.Import.Controllers
{
    [JsonRequestBehavior]
    public class ImportTradeController : Controller
    {
        //合同列表
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult Edit()
        {
            return View();
        }
        public ActionResult FeeEdit()
        {
            return View();
        }
        public ActionResult WMSIN()
        {
            return View();
        }
        public ActionResult WMSINEdit()
        {
            return View();
        }
        public ActionResult WMSOUT()
        {
            return View();
        }
        public ActionResult WMSOUTEdit()
        {
            return View();
        }
        

        //合同列表 
        [ValidateInput(false)]
        public ContentResult GetDataList_ALL(int start, int limit, string sort, string condition)
        {
            // The DAL returns every matching contract and paging is done in memory, so totalCount
            // is the full match count while data holds one page. For example, start=20 and
            // limit=10 over 95 rows returns rows 21 to 30 with totalCount 95.
            List<ImportTrademb> list_all = ImportTradeDAL.GetDataList_ALL(condition, sort);
            var list = list_all.Skip(start).Take(limit);
            var data = new { success = true, message = "查询成功", totalCount = list_all.Count, data = list.ToList() };
            string s = JsonConvert.Serialize(data);
            return new ContentResult { Content = s };
        }

        /// <summary>
        /// Pages in memory in the same way as GetDataList_ALL, but over edit rows from XXHDAL, and
        /// it passes sort through.
        /// </summary>
        public ContentResult GetEditList_ALL(int start, int limit, string sort, string condition)
        {
            List<GARTADOR_ALLmb> list_all = XXHDAL.GetEditList_ALL(condition, sort);
            var list = list_all.Skip(start).Take(limit);
            var data = new { success = true, message = "查询成功", totalCount = list_all.Count, data = list.ToList() };
            string s = JsonConvert.Serialize(data);
            return new ContentResult { Content = s };
        }
      
        /// <summary>
        /// The sort argument is accepted but not passed on, so rows keep the order the DAL returns.
        /// </summary>
        public ContentResult GetDataList_ALL_single(int start, int limit, string sort, string condition)
        {
            List<GARTADOR_ALLmb> list_all = XXHDAL.GetDataList_ALL_single(condition);
            var list = list_all.Skip(start).Take(limit);
            var data = new { success = true, message = "查询成功", totalCount = list_all.Count, data = list.ToList() };
            string s = JsonConvert.Serialize(data);
            return new ContentResult { Content = s };
        }        

        /// <summary>
        /// Only the first matching row is used, and an empty HTmb stands in when none match, so the
        /// client always receives an object and never null.
        /// </summary>
        public ContentResult GetData_HT(string handle, string condition)
        {
            HTmb data = null;
            List<HTmb> list = XXHDAL.GetDataList_HT(condition);
            if (list.Count > 0)
                data = list[0];
            if (data == null)
            {
                data = new HTmb();
            }

            var model = new { Success = true, Message = "查询成功", Data = data };
            string s = JsonConvert.Serialize(model);
            return new ContentResult { Content = s };
        }
        /// <summary>
        /// Same first-row-or-empty pattern as GetData_HT, keyed directly by contract number.
        /// </summary>
        public ContentResult GetML(string contractno)
        {
            MLmb data = null;
            List<MLmb> list = XXHDAL.GetML(contractno);
            if (list.Count > 0)
                data = list[0];
            if (data == null)
            {
                data = new MLmb();
            }

            var model = new { Success = true, Message = "查询成功", Data = data };
            string s = JsonConvert.Serialize(model);
            return new ContentResult { Content = s };
        }
        /// <summary>
        /// With handle "edit", the first contract matching condition is loaded. With "add", a blank
        /// contract is prefilled from the caller's cookies and session. Any other handle returns a
        /// blank contract with no defaults.
        /// </summary>
        public ContentResult GetData(string handle, string condition)
        {

            ImportTrademb data = null;
            if (handle == "edit")
            {
                // GetDataList_ALL requires a sort argument; an empty string leaves the DAL's
                // default ordering.
                string sort = "";
                List<ImportTrademb> list = ImportTradeDAL.GetDataList_ALL(condition, sort);
                if (list.Count > 0)
                    data = list[0];
            }
            if (data == null)
            {
                data = new ImportTrademb();
            }
            if (handle == "add")
            {
                data.OP = CookieConfig.GetCookie_UserName(this.Request);
                data.creator = CookieConfig.GetCookie_UserCode(this.Request);
                // New contracts start with an exchange rate of "1", and CORPID comes from the
                // session so the record belongs to the user's company.
                data.EXCHANGERATE = "1";
                data.CORPID = Convert.ToString(this.Session["COMPANYID"]);
            }

            if (data == null)
            {
                data = new ImportTrademb();
            }  
 
            var model = new { Success = true, Message = "查询成功", Data = data };
            string s = JsonConvert.Serialize(model);
            return new ContentResult { Content = s };
        }

        /// <summary>
        /// CargoBody carries the cargo lines to insert or update, and CargoDelBody the lines to
        /// remove. Both are saved in one repository call with the contract header.
        /// </summary>
        public ContentResult Save(string opstatus, string data,string CargoBody,string CargoDelBody)
        {
            ImportTrademb mb = JsonConvert.Deserialize<ImportTrademb>(data);
            List<Cargomb2> cargobodyList = JsonConvert.Deserialize<List<Cargomb2>>(CargoBody);
            List<Cargomb2> cargodelList = JsonConvert.Deserialize<List<Cargomb2>>(CargoDelBody);

            if (opstatus == "add")
            {
                mb.DbOperationType = DbOperationType.Add;
                mb.ModelUIStatus = "I";
                // Only new contracts get a number, drawn from the bill-number generator with code
                // "0201". Edits keep the ContractNo sent by the client.
                mb.ContractNo = CommMng.DAL.PubSysDAL.GetBillNo("0201");
            }            
            else if(opstatus == "edit")
            {
                mb.DbOperationType = DbOperationType.Edit;
                mb.ModelUIStatus = "E"; 
            }
            else
            {
                // Any opstatus other than "add" or "edit" falls through to a delete.
                mb.DbOperationType = DbOperationType.Del; 
            }

            #region 保存

            CalbeRo.TruckMng.Helper.Repository.ModelObjectRepository rep = new CalbeRo.TruckMng.Helper.Repository.ModelObjectRepository();
            // Header, upserted cargo and deleted cargo are passed to the repository together, and
            // its DBResult decides the Success flag returned.
            DBResult result = rep.Save(mb, ModelObjectConvert<Cargomb2>.ToModelObjectList(cargobodyList), ModelObjectConvert<Cargomb2>.ToModelObjectList(cargodelList));

            // Re-reads the contract by its number, including the number just assigned on add, so
            // the client gets the stored state back with the result.
            JsonResponse json = new JsonResponse { Success = result.Success, Message = result.Message, Data = ImportTradeDAL.GetData_ALL("M.ContractNo='" + SqlText(mb.ContractNo) + "'") };
            return new ContentResult { Content = JsonConvert.Serialize(json) };
            #endregion 
        }
        
        public ContentResult Delete(string data)
        { 
            ImportTrademb cc = JsonConvert.Deserialize<ImportTrademb>(data);

            ModelObjectDB db = new ModelObjectDB();
            // Deletion is recorded against the session USERID, so a missing session entry makes
            // ToString throw before anything is deleted.
            DBResult result = db.Delete(cc, Session["USERID"].ToString(), true);
            string ContractNo = cc.ContractNo;

            JsonResponse json = new JsonResponse { Success = result.Success, Message = result.Message };
            // ClearHTH runs only after the delete succeeded, so a failed delete leaves the
            // contract number's links untouched.
            int r = result.Success ? XXHDAL.ClearHTH(ContractNo) : 0;  
            return new ContentResult { Content = JsonConvert.Serialize(json) };
        } 

        public ContentResult GetCargoList(string condition)
        { 
            // The contract number is quoted into the WHERE clause after SqlText doubles its
            // quotes. For example, A'1 becomes c.ContractNo = 'A''1'.
            string w = " c.ContractNo = '" + SqlText(condition) + "' ";  
             
            List<Cargomb> list_all = XXHDAL.GetCargoList(w); 
            string s = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list_all.Count, data = list_all.ToList() });
            return new ContentResult { Content = s };
        }
        /// <summary>
        /// Same filter as GetCargoList, but it reads the Cargomb2 shape that Save and LockCargo
        /// use.
        /// </summary>
        public ContentResult GetCargoList2(string condition)
        {
            string w = " c.ContractNo = '" + SqlText(condition) + "' ";

            List<Cargomb2> list_all = ImportTradeDAL.GetCargoList2(w);
            string s = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list_all.Count, data = list_all.ToList() });
            return new ContentResult { Content = s };
        }
        /// <summary>
        /// First fee row or an empty HTmb, as in GetData_HT.
        /// </summary>
        public ContentResult GetChfee(string handle, string condition)
        {
            HTmb data = null;
            List<HTmb> list = XXHDAL.GetChfee(condition);
            if (list.Count > 0)
                data = list[0];
            if (data == null)
            {
                data = new HTmb();
            }
           
            var model = new { Success = true, Message = "查询成功", Data = data };
            string s = JsonConvert.Serialize(model);
            return new ContentResult { Content = s };
        }
               
        /// <summary>
        /// The CUSTOMERNAME argument is passed to MakeWMS, and the Data field returns MakeWMS's
        /// comma-joined list of new inbound GIDs.
        /// </summary>
        public ContentResult LockCargo(string CUSTOMERNAME, string STORAGENAME, string WMSDATE, string CargoBody)
        {
            List<Cargomb2> cargobodyList = JsonConvert.Deserialize<List<Cargomb2>>(CargoBody);
            string back = MakeWMS(CUSTOMERNAME, STORAGENAME, WMSDATE, cargobodyList);
            var model = new { Success = true, Message = "查询成功", Data = back };
            string s = JsonConvert.Serialize(model);
            
            return new ContentResult { Content = s };
        }

        /// <summary>
        /// Processes each cargo line in turn, building its sales remark and creating one inbound
        /// record through DoMakeWMS. The customer name handed to DoMakeWMS is the session's
        /// COMPANYNAME, not the CUSTOMERNAME argument.
        /// </summary>
        public string MakeWMS(string CUSTOMERNAME, string STORAGENAME, string WMSDATE, List<Cargomb2> CargobodyList)
        { 
            string back = "";
            string ret = "";
            #region 锁货//生成wms入库单

            foreach (Cargomb2 cargo in CargobodyList)
            {
                //查找销售对象
                List<ImportSaledetailmb> list = DAL.ImportSales.ImportSalesDAL.GetDetailList(
                    " s.CARGO_GID='" + SqlText(cargo.GID) + "'", "", "", "",null);
                string REMARK = "";
                if (list.Count() > 0)
                {
                    REMARK = "销售对象:";
                    foreach (ImportSaledetailmb mb in list)
                    {
                        // While REMARK still equals the bare prefix, no name has been added yet,
                        // so the first name is appended without a comma.
                        if (REMARK == "销售对象:")
                            REMARK += mb.CUSTOMERNAME;
                        else
                            REMARK = REMARK + "," + mb.CUSTOMERNAME;
                    } 
                }

                ret = DoMakeWMS(Session["COMPANYNAME"].ToString(), STORAGENAME, WMSDATE, cargo, REMARK);
                // An empty back takes the next result as is, so failures before the first success
                // leave no trace. After that, each result is appended with a comma. For example,
                // results "", "WmsB", "" give "WmsB,".
                if (back == "")
                {
                    back = ret ?? "";
                }
                else
                    back = back + "," + ret;
                
            }

            #endregion
            return back;
        }



        private string DoMakeWMS(string CUSTOMERNAME, string STORAGENAME, string WMSDATE, Cargomb2 cargo, string REMARK)
        {
            // The contract is looked up through the cargo GID, and its bill number, contract
            // number, container, seal and production dates fill the inbound record.
            ImportTrademb contract = ImportTradeDAL.GetData_ALL(" c.gid = '" + SqlText(cargo.GID) + "' ");

            CalbeRo.MvcShipping.Models.WMS.WMSmb_ImportTrade mb2 = new CalbeRo.MvcShipping.Models.WMS.WMSmb_ImportTrade();
            mb2.DbOperationType = DbOperationType.Add;
            mb2.ModelUIStatus = "I";
            // Header GIDs are "Wms" plus a GUID with its dashes removed. This value is returned on
            // success and later used as the key for the detail and rate rows.
            mb2.GID = "Wms" + System.Guid.NewGuid().ToString().Replace("-", "");
            mb2.WMSOP = CookieConfig.GetCookie_UserName(this.Request);
            mb2.CUSTOMERNAME = CUSTOMERNAME;
            mb2.STORAGENAME = STORAGENAME;
            mb2.WMSDATE = WMSDATE;
            string Cookie_UserId = CookieConfig.GetCookie_UserId(Request);
            string OrgCode = CookieConfig.GetCookie_OrgCode(Request);
            CalbeRo.MvcShipping.Controllers.WMSController wmsClass = new CalbeRo.MvcShipping.Controllers.WMSController();
            // The inbound number comes from the WMS controller's code rule for the user's
            // organisation and the inbound date, and the detail row repeats it as its BSNO.
            mb2.WMSNO = wmsClass.getCodeRule(Cookie_UserId, OrgCode, "入库单号", "WMSNO", "WMS", mb2.WMSDATE);
            mb2.WMSDATE = WMSDATE;
            mb2.STARTBILLINGDATE = WMSDATE;
            mb2.GOODSPACK = cargo.BOXCOUNT_ACT;
            mb2.GOODSPACKACTUAL = cargo.BOXCOUNT_ACT;
            mb2.GOODSPACKSTOCK = cargo.BOXCOUNT_ACT;
            // WEIGHT_ACT is parsed as a float and divided by 1000, so "25000" becomes "25". A
            // non-numeric weight makes float.Parse throw before anything is saved.
            mb2.GOODSRKSL = (float.Parse(cargo.WEIGHT_ACT) / 1000) + "";
            mb2.GOODSRKSLACTUAL = (float.Parse(cargo.WEIGHT_ACT) / 1000) + "";
            mb2.GOODSSTOCK = (float.Parse(cargo.WEIGHT_ACT) / 1000) + "";
            mb2.ASSOCIATEDNO = cargo.ContractNo;
            mb2.ARFEE = "0";
            mb2.APFEE = "0";
            mb2.ISCHANGE = "0";
            mb2.BANKVALUE = "0";   
            mb2.MARKETVALUE = "0";
            mb2.CARGO_GID = cargo.GID;
            mb2.GOODSNAME = cargo.name;
            mb2.CHARGEUNIT = "吨";
            // The header assumes contract was found. A cargo GID with no contract row makes these
            // reads throw.
            mb2.BLNO = contract.BillNo;
            mb2.CONTRACTNO = contract.HTH;
            mb2.GOODSMODEL = contract.factoryno;
            mb2.CORPID = Session["COMPANYID"].ToString();
            mb2.CREATEUSER = Session["USERID"].ToString();
            mb2.MODIFIEDUSER = Session["USERID"].ToString();
            mb2.MODIFIEDTIME = DateTime.Now.ToString(); 
            mb2.CUSTOMNO = contract.BillNo;
            mb2.ARCLIENT = CUSTOMERNAME;
            mb2.REMARK = REMARK;
            mb2.GOODSSTANDARD = cargo.SPECIFICATIONS;

            // The single detail row copies the header's quantities and adds container and seal
            // numbers from the contract. Dimensions and fee fields are set to "0".
            CalbeRo.MvcShipping.Models.WMS.WMSINmb husmb = new CalbeRo.MvcShipping.Models.WMS.WMSINmb();
            husmb.GID = System.Guid.NewGuid().ToString();
            husmb.BSNO = mb2.WMSNO;
            husmb.GOODSPACK = cargo.BOXCOUNT_ACT;
            husmb.GOODSPACKACTUAL = cargo.BOXCOUNT_ACT;
            husmb.GOODSPACKSTOCK = cargo.BOXCOUNT_ACT;
            husmb.GOODSRKSL = (float.Parse(cargo.WEIGHT_ACT) / 1000) + "";
            husmb.GOODSRKSLACTUAL = (float.Parse(cargo.WEIGHT_ACT) / 1000) + "";
            husmb.GOODSSTOCK = (float.Parse(cargo.WEIGHT_ACT) / 1000) + "";
            husmb.CNTRNO = contract.ContainerNo;
            husmb.SEALNO = contract.SealNo;
            husmb.GOODSKGS = "0";
            husmb.ARFEE = "0";
            husmb.APFEE = "0";
            husmb.GOODSTHICKNESS = "0";
            husmb.GOODSWIDTH = "0";
            husmb.GOODSLENGTH = "0";
            husmb.GOODSSLICE = cargo.BOXCOUNT_ACT;
            husmb.MARKETVALUE = "0";
            husmb.BANKVALUE = "0";
            husmb.CHARGEUNIT = "吨";
            // GOODSCODE joins the contract's earliest and latest production dates with a dash.
            husmb.GOODSCODE = contract.productiondate_min + "-" + contract.productiondate_max;
            List<CalbeRo.MvcShipping.Models.WMS.WMSINmb> list2 = new List<CalbeRo.MvcShipping.Models.WMS.WMSINmb>();
            list2.Add(husmb);

            // An empty delete list is passed because this save only inserts a header and its one
            // detail.
            List<CalbeRo.MvcShipping.Models.WMS.WMSINmb> list3 = new List<CalbeRo.MvcShipping.Models.WMS.WMSINmb>();
            CalbeRo.TruckMng.Helper.Repository.ModelObjectRepository rep2 = new CalbeRo.TruckMng.Helper.Repository.ModelObjectRepository();
            DBResult ret5 = rep2.Save(mb2, ModelObjectConvert<CalbeRo.MvcShipping.Models.WMS.WMSINmb>.ToModelObjectList(list2), ModelObjectConvert<CalbeRo.MvcShipping.Models.WMS.WMSINmb>.ToModelObjectList(list3)); 

            // The cargo is locked and the storage rate is written only after the inbound save
            // succeeded. A failed save returns "" and leaves the cargo unlocked.
            if (ret5.Success)
            {
                int ret = ImportTradeDAL.SetCargoLock(cargo.GID, WMSDATE);
                int foss = ImportTradeDAL.SetWMSRATE(STORAGENAME, Cookie_UserId, mb2.GID, CUSTOMERNAME, WMSDATE);
                return mb2.GID;
            }
            else
                return "";
        }

        /// <summary>
        /// Unlocks the cargo before anything else, so it is unlocked even when no inbound record
        /// exists or a later delete fails.
        /// </summary>
        public ContentResult DeleteWMS(string CARGO_GID)
        {
            //解除锁货状态 
            int ret2 = ImportTradeDAL.SetCargoUnLock(CARGO_GID);

            //删除相应的WMS信息
            List<CalbeRo.MvcShipping.Models.WMS.WMSmb> list = CalbeRo.MvcShipping.DAL.WMS.WMSDAL.GetDataList(" CARGO_GID='" + SqlText(CARGO_GID) + "' ", "");
            // The "无所属入库信息" branch reports success, because a cargo with no inbound records needs
            // no further work.
            if (list.Count > 0)
            {
                string userId = CookieConfig.GetCookie_UserId(Request);
                DBResult result = new DBResult();
                foreach (CalbeRo.MvcShipping.Models.WMS.WMSmb mb in list)
                {
                    //先解锁

                    CalbeRo.MvcShipping.Controllers.WMSController wmsClass = new CalbeRo.MvcShipping.Controllers.WMSController();
                    // Each inbound record is first set to state "0" through the WMS controller's
                    // LockWMS before it is deleted.
                    ContentResult content = wmsClass.LockWMS(mb.GID, userId, "0");

                    ModelObjectDB objdb = new ModelObjectDB();
                    // Deletes the inbound header together with its wms_in rows (ASSOCIATEDNO) and
                    // WMS_RATE rows (BSNO) keyed by the header GID.
                    result = objdb.Delete(mb, new string[] { "delete from wms_in where ASSOCIATEDNO ='" + mb.GID + "' delete from WMS_RATE where BSNO  ='" + mb.GID + "'" });
                }
                // result is overwritten on each loop pass, so the response reflects only the last
                // record's deletion.
                JsonResponse json = new JsonResponse() { Success = result.Success, Message = result.Message };
                return new ContentResult { Content = JsonConvert.Serialize(json) };
            }
            else
            {
                JsonResponse json = new JsonResponse
                {
                    Success = true,
                    Message = "无所属入库信息"
                };
                return new ContentResult { Content = JsonConvert.Serialize(json) };
            }
        }
        /// <summary>
        /// Returns the DAL's integer for this cargo GID unchanged in Data.
        /// </summary>
        public ContentResult GetCargoOut(string CARGO_GID)
        {
            int ret = ImportTradeDAL.GetCargoOut(CARGO_GID);
            string s = JsonConvert.Serialize(new { Success = true, Message = "查询成功", Data = ret });
            return new ContentResult { Content = s };
        }
        /// <summary>
        /// Returns the DAL's integer lock value for this cargo GID unchanged in Data.
        /// </summary>
        public ContentResult GetLocked(string CARGO_GID)
        {
            int ret = ImportTradeDAL.GetLocked(CARGO_GID);
            string s = JsonConvert.Serialize(new { Success = true, Message = "查询成功", Data = ret });
            return new ContentResult { Content = s };
        }

        public ContentResult GetApp(string condition)
        { 
            // Builds the application filter from subqueries on the same contract: cargo info and
            // CIQ ids from import_cargo, country and port from import_main. The contract number is
            // escaped in each clause.
            string w = " ap.cargoinfo_id in(select cargoinfo_id from import_cargo where contractno='" + SqlText(condition) + "') ";
            w = w + " and ap.cargociq_id in(select cargociq_id from import_cargo where contractno='" + SqlText(condition) + "') ";
            w = w + " and ap.countryid in(select countryid from import_main where contractno='" + SqlText(condition) + "')";
            w = w + " and ap.sljg in(select port sljg from import_main where contractno='" + SqlText(condition) + "')"; 
            // Keeps rows that are not deleted and whose validdate is later than the contract's
            // creation time or empty.
            w = w + " and ap.isdeleted=0 and (validdate>(select creattime from import_main where contractno='" + SqlText(condition) + "') or validdate='')";

            List<Appstatemb> list_all = XXHDAL.GetApp(w);
            string s = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list_all.Count, data = list_all.ToList() });
            return new ContentResult { Content = s };
        }
        public ContentResult GetCountry(string condition)
        {
            // The condition argument is not used, so the full country list is always returned.
            List<XXHcountryDAL> list_all = XXHDAL.GetCountry();
            string s = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list_all.Count, data = list_all.ToList() });
            return new ContentResult { Content = s };
        }
        
        public string KCEnterDate(string contractno,string OutDate)
        {
            string back = "";

            return back;
        }


        //提取AMS
        public ContentResult GetAmsData(string condition)
        {
            // The condition string is passed to the DAL as a filter as is, without SqlText.
            CalbeRo.MvcShipping.Models.MsOpSeae.MsOpSeaeAms mb = null;
            mb = CalbeRo.MvcShipping.DAL.MsOpSeaeDAL.MsOpSeaeDAL.GetAmsData(condition); 
            string s = JsonConvert.Serialize(new { Success = true, Message = "查询成功", Data = mb });
            return new ContentResult { Content = s };
        }


        public ContentResult SaveAms(string data, string bsno)
        {
            CalbeRo.MvcShipping.Models.MsOpSeae.MsOpSeaeAms cc = JsonConvert.Deserialize<CalbeRo.MvcShipping.Models.MsOpSeae.MsOpSeaeAms>(data);

            // The record is bound to the bsno from the request, overriding any BSNO in the posted
            // JSON.
            cc.BSNO = bsno;

            //保存信息
            if (cc.AMSNO == "*")//新增加的
            {
                cc.DbOperationType = DbOperationType.Add;
                cc.AMSNO = Guid.NewGuid().ToString();

            }
            else //原有的
            {
                cc.DbOperationType = DbOperationType.Edit;
                cc.ModelUIStatus = "E";

            }
            // The key is captured after any GUID replacement, so the re-read below finds the row
            // just saved.
            string gid = cc.AMSNO;
            ModelObjectDB db = new ModelObjectDB();
            DBResult result = db.Save(cc, ""); 

            JsonResponse json = new JsonResponse { Success = result.Success, Message = result.Message, Data = CalbeRo.MvcShipping.DAL.MsOpSeaeDAL.MsOpSeaeDAL.GetAmsData("AMSNO='" + SqlText(gid) + "'") };
            return new ContentResult { Content = JsonConvert.Serialize(json) };
        }
        
        [HttpPost]
        public ContentResult UploadFile()
        {
            JsonResponse json = new JsonResponse { Success = false, Message = ""};
            // Exactly one posted file is required. Zero files or several are rejected before any
            // path work.
            if (!(Request.Files.Count == 1))
            {
                json.Success = false;
                json.Message = "请选择上传的文件";
                return new ContentResult { Content = JsonConvert.Serialize(json) };
            }

            // The file must be posted under the field name LoadImage; any other name gives null
            // and the error below.
            HttpPostedFileBase file = Request.Files["LoadImage"];

            string fileGid = this.Request.Form["fileGid"];
            string HTH = this.Request.Form["HTH"];
            string RECEIPTTYPE = this.Request.Form["RECEIPTTYPE"];
            // A GUID suffix keeps stored names distinct, so two uploads with the same fileName_EX
            // do not collide.
            string fileName = this.Request.Form["fileName_EX"] + "_" + System.Guid.NewGuid().ToString();

            if (file == null)
            {
                json.Success = false;
                json.Message = "上传文件发生未知错误，请重新上传";
                return new ContentResult { Content = JsonConvert.Serialize(json) };
            }
              
            string localUrlPath = "";
            string lpath = "";
            string curCompanyID = Convert.ToString(this.Session["COMPANYID"]);
            // The FTP host comes from the company row for the session's COMPANYID. An empty result
            // makes refFtpleist[0] throw.
            string sqlCompanyFtp = "select ftpurl GVALUE,gid GID from company where GID='" + curCompanyID + "'";
            var refFtpleist = CommMng.DAL.BasicDataRefDAL.GeneralSelect(sqlCompanyFtp);

            string lip = refFtpleist[0].GVALUE;
            

            // Receipt type "单据" gets its own folder per HTH under 单据. Every other type gets one
            // folder named after the type.
            if (RECEIPTTYPE=="单据")
            {
                localUrlPath = "D:/Doc/SELSALIN/单据/" + HTH;
                lpath = "ftp://selsalin:@" + lip + "/单据/" + HTH;
            }
            else
            {
                localUrlPath = "D:/Doc/SELSALIN/" + RECEIPTTYPE;
                lpath = "ftp://selsalin:@" + lip + "/" + RECEIPTTYPE;
            }

            // The folder is checked before it is created, so a RECEIPTTYPE or HTH containing ".."
            // cannot make a directory outside the document root.
            if (!IsUnderDocRoot(localUrlPath))
            {
                json.Success = false;
                json.Message = "上传文件发生未知错误，请重新上传";
                return new ContentResult { Content = JsonConvert.Serialize(json) };
            }

            if (!System.IO.Directory.Exists(localUrlPath))
            {
                System.IO.Directory.CreateDirectory(localUrlPath);
            }

            var lenth = file.ContentLength;
 
            // The stored name starts with HTH followed by the generated name, and the same
            // relative path is used for both the local and the FTP target.
            string path = HTH + fileName;
            string oper =  CookieConfig.GetCookie_UserCode(this.Request);
            string fileType=System.IO.Path.GetFileName( file.FileName);//获取包含拓展名完整文件名
            // The extension is everything from the first dot, so "a.tar.gz" gives ".tar.gz".
            fileType = fileType.Substring(fileType.IndexOf("."), fileType.Length - fileType.IndexOf("."));
            var localUrl = localUrlPath + "/" + path + fileType;
            lpath = lpath + "/" + path + fileType;

            // Checked again on the full file path, because the HTH and file-name parts are only
            // joined in at this point.
            if (!IsUnderDocRoot(localUrl))
            {
                json.Success = false;
                json.Message = "上传文件发生未知错误，请重新上传";
                return new ContentResult { Content = JsonConvert.Serialize(json) };
            }

            //如果文件已存在则删除
            if (System.IO.File.Exists(localUrl))
            {
                // An existing file at the same path is removed first so SaveAs writes a fresh
                // copy.
                System.IO.File.Delete(localUrl);
            }

            //上传文件到本地
            file.SaveAs(localUrl); //指定上传到服务器相对路径下指定文件名称与格式
            // The file is checked after saving, and a missing file is reported before any database
            // or FTP work starts.
            if (!System.IO.File.Exists(localUrl))
            {
                json.Success = false;
                json.Message = "上传文件发生未知错误，请重新上传";
                return new ContentResult { Content = JsonConvert.Serialize(json) };
            }

             
            //上传文件到FTP
            try
            {
                string ErrMsg = string.Empty;
                // UpdateFileData takes the local file, relative path, FTP path and fileGid, and
                // reports failure through ErrMsg. The local copy stays on disk when it fails.
                bool tb1 = DAL.ImportTrade.ImportTradeDAL.UpdateFileData(Request, localUrl, path, lpath, fileGid, out ErrMsg);
                if (!tb1)
                {
                    json.Success = false;
                    json.Message = ErrMsg;
                    return new ContentResult { Content = JsonConvert.Serialize(json) };
                }

                string s = JsonConvert.Serialize(new { success = true, Message = "上传成功！", Data = localUrl });
                return new ContentResult { Content = s };
            }
            catch (Exception)
            {
                json.Success = false;
                json.Message = "上传文件出错，请确认文件正确性";
                return new ContentResult { Content = JsonConvert.Serialize(json) };
            } 
 
        }
        public ContentResult DeleteUploadFile(string data)
        {
			int ifdel=0;
            string gid=data;
            
            DBResult result = new DBResult();
            // A null or empty gid skips the DAL call and leaves ifdel at 0, which reports the
            // "未删除" failure.
            if (gid != "" && gid != null)
            {
                ifdel = CalbeRo.Areas.Import.DAL.ImportTrade.ImportTradeDAL.DeleteUploadFile(gid);
            } 
            // Turns the DAL's codes 1, 0, -1 and -2 into messages. Any other code leaves the
            // DBResult as newly constructed.
            if (ifdel == 1)
            {
                result.Success = true;
                result.Message = "删除成功！";
            }
            else if (ifdel == 0)
            {
                result.Success = false;
                result.Message = "出现错误,未删除！";
            }
            else if (ifdel == -1)
            {
                result.Success = false;
                result.Message = "有异常,删除失败！";
            }
            else if (ifdel == -2)
            {
                result.Success = false;
                result.Message = "删除异常,事务已回滚成功！";
            }
            JsonResponse json = new JsonResponse { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(json) };

        }
              
        /// <summary>
        /// Compares the duty (tax) and VAT (tax_zz) amounts sent by the client with what ch_fee
        /// already records for the contract. Each difference is added as one new fee row, and the
        /// rows are saved together.
        /// </summary>
        public ContentResult MakeTax(string ContractNo, string tax, string tax_zz)
        { 

            //合同表数据
            ImportTrademb mb = ImportTradeDAL.GetData_ALL("M.Contractno='" + SqlText(ContractNo) + "'");
             
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
             

            #region 生成费用

            decimal add_tax = new decimal(0);//补税
            decimal add_taxzz = new decimal(0);
            string desc = "";
            string desc2 = "";

            List<CalbeRo.Areas.Import.Models.Comm.MsChFee> list = new List<CalbeRo.Areas.Import.Models.Comm.MsChFee>();
             
            object dutyCharged ;
            // Net duty counts type 2 rows named 关税, plus 补税 rows whose remark mentions 关税, and
            // then subtracts type 1 退税 rows for 关税. getChfee creates rows of these same types.
            dutyCharged = db.ExecuteScalar(CommandType.Text, "select sum(amount) from ch_fee where BSNO='" + SqlText(ContractNo) + "' and feetype=2 and (feename='关税' or (feename='补税' and remark like '%关税%') ) ");
            // SUM over no rows returns DBNull, whose ToString is empty, so an empty result is
            // treated as 0 before the decimal conversion.
            if (string.IsNullOrEmpty(dutyCharged.ToString()))
            {
                dutyCharged = "0";
            }
            decimal amount =  Convert.ToDecimal(dutyCharged);

            object dutyRefunded;
            dutyRefunded = db.ExecuteScalar(CommandType.Text, "select sum(amount) from ch_fee where BSNO='" + SqlText(ContractNo) + "' and feetype=1 and feename='退税' and remark like '%关税%'");
            if (string.IsNullOrEmpty(dutyRefunded.ToString()))
            {
                dutyRefunded = "0";
            }
            amount = amount - Convert.ToDecimal(dutyRefunded);

            // If the new duty is higher, the difference becomes a type 2 top-up row; if lower, a
            // type 1 refund row; if equal, no row. For example, 800 charged and 100 refunded give
            // 700, so a tax of 1000 adds 300 as type 2 and a tax of 500 adds 200 as type 1.
            if (Convert.ToDecimal(tax) > amount)
            {
                add_tax = Convert.ToDecimal(tax) - amount;
                // The fee is billed to the contract's Agent. The tax name goes into the remark,
                // which is how later runs recognise these rows in the sums above.
                CalbeRo.Areas.Import.Models.Comm.MsChFee cc = getChfee("关税", mb.Agent, new decimal(2), add_tax);
                list.Add(cc);
            }
            if (Convert.ToDecimal(tax) < amount)
            {
                decimal add_tax2 = amount - Convert.ToDecimal(tax);
                CalbeRo.Areas.Import.Models.Comm.MsChFee cc = getChfee("关税", mb.Agent, new decimal(1), add_tax2);
                list.Add(cc);
            }
            
            object objzz;
            // VAT is reconciled the same way as duty, using rows whose name or remark mentions
            // 增值税.
            objzz = db.ExecuteScalar(CommandType.Text, "select sum(amount) from ch_fee where BSNO='" + SqlText(ContractNo) + "' and feetype=2 and (feename='增值税' or (feename='补税' and remark like '%增值税%') ) ");
            if (string.IsNullOrEmpty(objzz.ToString()))
            {
                objzz = "0";
            }
            decimal amountzz = Convert.ToDecimal(objzz);
            object objzz2;
            objzz2 = db.ExecuteScalar(CommandType.Text, "select sum(amount) from ch_fee where BSNO='" + SqlText(ContractNo) + "' and feetype=1 and feename='退税' and remark like '%增值税%'");
            if (string.IsNullOrEmpty(objzz2.ToString()))
            {
                objzz2 = "0";
            }
            amountzz = amountzz - Convert.ToDecimal(objzz2);
            if (Convert.ToDecimal(tax_zz) > amountzz)
            {
                add_taxzz = Convert.ToDecimal(tax_zz) - amountzz;
                CalbeRo.Areas.Import.Models.Comm.MsChFee cc = getChfee("增值税", mb.Agent, new decimal(2), add_taxzz);
                list.Add(cc);
            }
            if (Convert.ToDecimal(tax_zz) < amountzz)
            {
                decimal add_taxzz2 = amountzz - Convert.ToDecimal(tax_zz);
                CalbeRo.Areas.Import.Models.Comm.MsChFee cc = getChfee("增值税", mb.Agent, new decimal(1), add_taxzz2);
                list.Add(cc);
            }
            
            CalbeRo.TruckMng.Helper.Repository.ModelObjectRepository rep = new CalbeRo.TruckMng.Helper.Repository.ModelObjectRepository();
            // All new fee rows are saved under BsNo = ContractNo in one call. When both taxes
            // already match, the list is empty.
            DBResult result = rep.SaveComm("BsNo", ContractNo, ModelObjectConvert<CalbeRo.Areas.Import.Models.Comm.MsChFee>.ToModelObjectList(list), null);

            JsonResponse json = new JsonResponse { Success = result.Success, Message = result.Message };
            return new ContentResult { Content = JsonConvert.Serialize(json) };

            #endregion

        }
         
        /// <summary>
        /// Builds one fee row with quantity 1, unit price equal to the amount, RMB at rate 1, and
        /// every settlement and invoice figure at zero. FeeType 2 is named 补税 and any other value
        /// 退税, and FeeName goes into Remark.
        /// </summary>
        private CalbeRo.Areas.Import.Models.Comm.MsChFee getChfee(string FeeName, string CustomerName, decimal FeeType, decimal Amount)
        {
            #region 费用池
            CalbeRo.Areas.Import.Models.Comm.MsChFee mb2 = new CalbeRo.Areas.Import.Models.Comm.MsChFee();
            mb2.GId= System.Guid.NewGuid().ToString();
            mb2.BsNo = "";
            mb2.FeeStatus = 1;//状态
            mb2.FeeType = FeeType;
            if (FeeType == 2)
            {
                mb2.FeeName = "补税";
            }
            else
            {
                mb2.FeeName = "退税";
            }
            mb2.CustomerName = CustomerName;
            mb2.UnitPrice = Amount;
            mb2.Quantity = new decimal(1);
            mb2.Amount = Amount;
            mb2.Currency = "RMB";
            mb2.ExChangerate = new decimal(1);
            mb2.Remark =FeeName;
            mb2.Commissionrate = new decimal(0);
            mb2.Settlement = new decimal(0);
            mb2.Invoice = new decimal(0);
            mb2.OrderAmount = new decimal(0);
            mb2.OrderInvoice = new decimal(0);
            // Entry and modifying user both come from the session USERID, which must be present or
            // ToString throws.
            mb2.EnteroPerator = Session["USERID"].ToString();
            mb2.EnterDate = DateTime.Now; 
            mb2.IsDebit = "0";
            mb2.IsOpen = "0";
            mb2.IsAdvancedpay = "0";
            mb2.IsInvoice = "0";
            mb2.FeeFrt = "PP";
            mb2.IsCrmOrderFee = "0";
            mb2.AuditStatus = new decimal(0); 
            mb2.MODIFIEDTIME = DateTime.Now.ToString();
            mb2.MODIFIEDUSER = Session["USERID"].ToString();
            return mb2;
            #endregion
        }

        //转义SQL字符串中的单引号
        private static string SqlText(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL string literal,
            // for example O'Neil becomes O''Neil. Null is passed through as null.
            return value == null ? null : value.Replace("'", "''");
        }

        //判断路径是否位于文档目录下
        private static bool IsUnderDocRoot(string p)
        {
            // GetFullPath resolves ".." segments before the prefix test, so a path that climbs out
            // of the root fails. The comparison ignores case, matching Windows paths.
            string root = System.IO.Path.GetFullPath("D:/Doc/SELSALIN/");
            return System.IO.Path.GetFullPath(p).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
    }
}
