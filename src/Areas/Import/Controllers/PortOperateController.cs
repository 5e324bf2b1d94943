/*
 * Serves the import-contract pages and their JSON save endpoints. Save and SaveAmend deserialize
 * form payloads into a header model plus lists of rows to keep and rows to delete, choose add,
 * update or delete, and pass everything to ModelObjectRepository in one call, answering with a
 * serialized JsonResponse. SetPrice recalculates each posted cargo line's amounts, taxes,
 * prepayments and balances from shared price, weight and rate inputs, saves the line, then calls
 * MakeFee to insert prepayment-related ch_fee rows and passes them to MsChFeeDAL.Audit. SqlNumber
 * and SqlQuote format values spliced into SQL text.
 */
namespace CalbeRo.Areas.Import.Controllers
{
    using CalbeRo.Areas.Import.DAL.Comm;
    using CalbeRo.Areas.Import.DAL.ImportTrade;
    using CalbeRo.Areas.Import.DAL.GARTADOR;
    using CalbeRo.Areas.Import.Models.Comm;
    using CalbeRo.Areas.Import.Models.PortOperate;
    using CalbeRo.Areas.Import.Models.GARTADOR;
    using CalbeRo.Areas.CommMng.DAL;
    using CalbeRo.TruckMng.Helper;
    using CalbeRo.TruckMng.Helper.Repository;
    using HcUtility.Comm;
    using HcUtility.Core;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Web.Mvc;
    using TruckMsChFee = CalbeRo.Areas.TruckMng.Models.Comm.MsChFee;

    [CalbeRo.TruckMng.Helper.JsonRequestBehavior]
    public class PortOperateController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }
        /// <summary>
        /// Each Body/DelBody pair holds JSON arrays of child rows to upsert and to delete, passed
        /// to the repository in the same pairs and order. opstatus "add" gives an insert with a
        /// freshly issued contract number, "edit" an update, and any other value, including null, a
        /// delete.
        /// </summary>
        public ContentResult Save(string opstatus, string data, string Receiptbody, string Receiptdelbody
           , string CargoBody, string CargoDelBody, string AppstateBody, string AppstateDelBody, string KCBody, string KCDelBody,string chfeebody,string chfeedelbody)
        {
            PortOperatemb theModel = JsonConvert.Deserialize<PortOperatemb>(data);
            List<Receiptmb> theReceiptList = JsonConvert.Deserialize<List<Receiptmb>>(Receiptbody);
            List<Receiptmb> theReceiptDelList = JsonConvert.Deserialize<List<Receiptmb>>(Receiptdelbody);
            List<Cargomb> theCargoList = JsonConvert.Deserialize<List<Cargomb>>(CargoBody);
            List<Cargomb> theCargoDelList = JsonConvert.Deserialize<List<Cargomb>>(CargoDelBody);
            List<Appstatemb> theAppstateList = JsonConvert.Deserialize<List<Appstatemb>>(AppstateBody);
            List<Appstatemb> theAppstateDelList = JsonConvert.Deserialize<List<Appstatemb>>(AppstateDelBody);
            List<KCmb> theKCList = JsonConvert.Deserialize<List<KCmb>>(KCBody);
            List<KCmb> theKCDelList = JsonConvert.Deserialize<List<KCmb>>(KCDelBody);
            List<TruckMsChFee> theChfeeList = JsonConvert.Deserialize<List<TruckMsChFee>>(chfeebody);
            List<TruckMsChFee> theCHfeedelect = JsonConvert.Deserialize<List<TruckMsChFee>>(chfeedelbody);

            // Only fee rows are stamped here, with the value of Session["USERID"]; if the session
            // has no such entry, ToString throws before anything is saved.
            if (theChfeeList != null)
            {
                foreach (TruckMsChFee item in theChfeeList)
                {
                    item.MODIFIEDTIME = DateTime.Now.ToString();
                    item.MODIFIEDUSER = Session["USERID"].ToString();
                }
            }

            if (opstatus == "add")
            {
                theModel.DbOperationType = DbOperationType.Add;
                theModel.ModelUIStatus = "I";
                // The contract number must be assigned before the save and before the reload
                // below, which selects by it; the number comes from PubSysDAL.GetBillNo.
                theModel.ContractNo = PubSysDAL.GetBillNo("0201");
            }
            else if (opstatus == "edit")
            {
                theModel.DbOperationType = DbOperationType.Upd;
                theModel.ModelUIStatus = "E";
            }
            else
            {
                theModel.DbOperationType = DbOperationType.Del;
            }

            ModelObjectRepository _repository = new ModelObjectRepository();
            // The header is stamped with the display name from SHOWNAME, while the fee rows above
            // carry the USERID value.
            theModel.MODIFIEDUSER = Session["SHOWNAME"].ToString();
            theModel.MODIFIEDTIME = DateTime.Now.ToString();

            // One repository call receives the header and all ten lists, so header and child
            // changes go through a single Save; its Success and Message are returned unchanged.
            DBResult _dbResult = _repository.Save(theModel, ModelObjectConvert<Receiptmb>.ToModelObjectList(theReceiptList),
            ModelObjectConvert<Receiptmb>.ToModelObjectList(theReceiptDelList),
            ModelObjectConvert<Cargomb>.ToModelObjectList(theCargoList),
            ModelObjectConvert<Cargomb>.ToModelObjectList(theCargoDelList),
            ModelObjectConvert<Appstatemb>.ToModelObjectList(theAppstateList),
            ModelObjectConvert<Appstatemb>.ToModelObjectList(theAppstateDelList),
            ModelObjectConvert<KCmb>.ToModelObjectList(theKCList),
            ModelObjectConvert<KCmb>.ToModelObjectList(theKCDelList),
            ModelObjectConvert<TruckMsChFee>.ToModelObjectList(theChfeeList),
            ModelObjectConvert<TruckMsChFee>.ToModelObjectList(theCHfeedelect));
            // Data is reread by contract number, so the client receives the stored record,
            // including the number generated for a new contract; quotes in the number are doubled
            // by SqlQuote.
            JsonResponse _response = new JsonResponse
            {
                Success = _dbResult.Success,
                Message = _dbResult.Message,
                Data = XXHDAL.GetData("M.ContractNo='" + SqlQuote(theModel.ContractNo) + "'")
            };

            return new ContentResult { Content = JsonConvert.Serialize(_response) };
        }

        /// <summary>
        /// Saves one amendment record together with its fee rows to keep and to delete.
        /// </summary>
        public ContentResult SaveAmend(string ContractNo, string data,string chfeeBody,string chfeeBodyDel)
        {
            CalbeRo.MvcShipping.Models.MsOpAmend.MsOpAmend theModel = JsonConvert.Deserialize<CalbeRo.MvcShipping.Models.MsOpAmend.MsOpAmend>(data);
            List<MsChFee> theChfeeList = JsonConvert.Deserialize<List<MsChFee>>(chfeeBody);
            List<MsChFee> theCHfeedelect = JsonConvert.Deserialize<List<MsChFee>>(chfeeBodyDel);

            string _contractNo = ContractNo;

            // Only the first seven characters of ACCDATE are kept; a non-empty value shorter than
            // seven characters makes Substring throw, and a null value also passes this test and
            // throws.
            if (theModel.ACCDATE != "")
            {
                theModel.ACCDATE = theModel.ACCDATE.Substring(0, 7);
            }

            string _opstatus = "";
            // An empty BSNO marks a new amendment: it gets a number from PubSysDAL.GetBillNo and
            // is inserted; any other value is treated as an existing record to update.
            if (theModel.BSNO == "")
            {
                theModel.BSNO = PubSysDAL.GetBillNo("0206");
                _opstatus = "add";
            }
            else
            {
                _opstatus = "edit";
            }

            if (_opstatus == "add")
            {
                theModel.DbOperationType = DbOperationType.Add;
                theModel.ModelUIStatus = "I";
            }
            else if (_opstatus == "edit")
            {
                theModel.DbOperationType = DbOperationType.Upd;
                theModel.ModelUIStatus = "E";
            }
            else
            {
                theModel.DbOperationType = DbOperationType.Del;
            }
            ModelObjectRepository _repository = new ModelObjectRepository();
            // The amendment and its fee lists go through one repository Save; the response carries
            // only Success and Message, with empty Data.
            DBResult _dbResult = _repository.Save(theModel, ModelObjectConvert<MsChFee>.ToModelObjectList(theChfeeList), ModelObjectConvert<MsChFee>.ToModelObjectList(theCHfeedelect));

            JsonResponse _response = new JsonResponse
            {
                Success = _dbResult.Success,
                Message = _dbResult.Message,
                Data = ""
            };

            return new ContentResult { Content = JsonConvert.Serialize(_response) };

        }

        /// <summary>
        /// Price, weight and rate arguments are decimal strings parsed with Convert.ToDecimal, so a
        /// non-numeric value throws; CargoBody must be a JSON array, since a null list makes the
        /// foreach throw. The response reports only the DBResult of the last processed line, or a
        /// default DBResult when the array is empty.
        /// </summary>
        public ContentResult SetPrice(string _price, string _price_agio, string _price_limit, string _weight, string _BoxCount, string _Exchangerate, string _Exchangerate_Customs, string _PreProportion, string CargoBody)
        {

            List<Cargomb> theCargoList = JsonConvert.Deserialize<List<Cargomb>>(CargoBody);
            DBResult _dbResult = new DBResult();
            foreach (Cargomb c in theCargoList)
            {
                // Each posted line supplies only its cgid and a fallback weight; the stored row is
                // reloaded and becomes the model that is recalculated and saved. An id with no
                // match leaves the list empty, and list[0] throws.
                List<Cargomb> list = XXHDAL.GetCargoList("c.id='" + SqlQuote(c.cgid) + "'");
                Cargomb theModel = list[0];
                // Weight and price are rescaled by UnitRate in opposite directions, so their
                // product stays weight × price: weight 2000 with UnitRate 2 gives U_weight 1000,
                // and price 5 gives U_PRICE 10. A UnitRate of zero makes the division throw.
                theModel.U_weight = Convert.ToString(Convert.ToDecimal(_weight) / Convert.ToDecimal(theModel.UnitRate));
                theModel.U_PRICE = Convert.ToString(Convert.ToDecimal(_price) * Convert.ToDecimal(theModel.UnitRate));

                decimal _taxAmount = 0, _noTaxAmount = 0, _total = 0, _total_WRITEOFFS = 0, _amount_WRITEOFFS = 0;
                decimal _Exchangerate2 = Convert.ToDecimal(_Exchangerate);
                decimal _Exchangerate_Customs2 = Convert.ToDecimal(_Exchangerate_Customs);
                decimal _PreProportion2 = Convert.ToDecimal(_PreProportion);
                theModel.Exchangerate = _Exchangerate;
                theModel.Exchangerate_Customs = _Exchangerate_Customs;
                theModel.PreProportion = _PreProportion;


                // A zero weight argument is replaced with the posted line's weight; because the
                // parameter itself is overwritten, that value is kept for every later line in the
                // loop.
                if (Convert.ToDecimal(_weight) == 0) _weight = c.weight;
                decimal _price2 = Convert.ToDecimal(_price);
                decimal _price_agio2 = Convert.ToDecimal(_price_agio);
                decimal _price_limit2 = Convert.ToDecimal(_price_limit);
                decimal _baolv = Convert.ToDecimal(theModel.baolv);
                decimal _weight2 = Convert.ToDecimal(_weight);

                string _sunit = theModel.UnitRef;
                // Lines whose unit is not "磅" are priced directly from weight and price; the "磅"
                // branch below works from the UnitRate-scaled U_weight and U_PRICE.
                if (_sunit != "磅")
                {
                    _total = 0;
                    // A non-zero agio price replaces the list price in the sales total.
                    if (_price_agio2 == 0)
                    {
                        _total = _weight2 * _price2;
                    }
                    else
                    {
                        _total = _weight2 * _price_agio2;

                    }
                    // The taxable amount uses the limit price when it is set and above the list
                    // price, otherwise the list price, always multiplied by weight and baolv.
                    // Example: weight 10, price 100, agio 0, limit 0, baolv 1 gives _total 1000,
                    // _taxAmount 1000 and pay_Amount 1000.
                    if (_price_limit2 != 0 && _price_limit2 > _price2)
                    {
                        _taxAmount = _price_limit2 * _weight2 * _baolv;
                        if (_price_agio2 != 0 && _price_limit2 > _price_agio2)
                        {
                            _noTaxAmount = _taxAmount;
                        }
                        else
                        {
                            _noTaxAmount = _price_agio2 * _weight2 * _baolv;
                        }
                    }
                    else
                    {
                        _taxAmount = _price2 * _weight2 * _baolv;

                        if (_price_agio2 != 0)
                        {
                            _noTaxAmount = _price_agio2 * _weight2 * _baolv;
                        }
                        else
                        {
                            _noTaxAmount = _taxAmount;
                        }
                    }
                    // In this branch AMOUNT_WRITEOFFS is set from the sales total, while
                    // pay_Amount always uses the list price.
                    _total_WRITEOFFS = _weight2 * _price2;
                    theModel.Amount = Convert.ToString(_total);
                    theModel.AMOUNT_WRITEOFFS = Convert.ToString(_total);
                    theModel.tax_Amount = Convert.ToString(_taxAmount);
                    theModel.pay_Amount = Convert.ToString(_total_WRITEOFFS);

                }
                else
                {
                    // These come from the U_weight and U_PRICE strings just set, so _total here
                    // equals weight × price up to decimal rounding.
                    decimal _cgweight = Convert.ToDecimal(theModel.U_weight);
                    decimal _cgprice = Convert.ToDecimal(theModel.U_PRICE);
                    decimal _conversion = Convert.ToDecimal(theModel.UnitRate);

                    _total = _cgweight * _cgprice;
                    _amount_WRITEOFFS = _weight2 * _price2;
                    _sunit = theModel.UnitRef;
                    // _sunit is reread from the same UnitRef and is always "磅" here, so the test
                    // depends only on whether an agio price is given.
                    if (_sunit == "磅" && _price_agio2 == 0)
                    {
                        if (_price_limit2 != 0 && _price_limit2 > _price2)
                        {
                            _taxAmount = _price_limit2 * _weight2 * _baolv;
                        }
                        else
                        {
                            _taxAmount = _cgweight * _cgprice * _baolv;
                        }
                        _total_WRITEOFFS = _cgweight * _cgprice;
                    }
                    else
                    {
                        if (_price_limit2 != 0 && _price_limit2 > _price_agio2)
                        {
                            _taxAmount = _price_limit2 * _weight2 * _baolv;
                        }
                        else
                        {
                            _taxAmount = _price_agio2 * _weight2 * _baolv;
                        }
                        // With an agio price above the list price, the sales total uses the agio
                        // price while the purchase side keeps the list price; otherwise both use
                        // the list price.
                        if (_price_agio2 > _price2)
                        {
                            _total = _weight2 * _price_agio2;
                            _total_WRITEOFFS = _weight2 * _price2;
                        }
                        else
                        {
                            _total = _weight2 * _price2;
                            _total_WRITEOFFS = _weight2 * _price2;
                        }
                    }
                    theModel.Amount = Convert.ToString(_total);
                    theModel.AMOUNT_WRITEOFFS = Convert.ToString(_amount_WRITEOFFS);
                    theModel.tax_Amount = Convert.ToString(_taxAmount);
                    theModel.pay_Amount = Convert.ToString(_total_WRITEOFFS);

                    // The three totals are read back from the strings just stored, so the tax and
                    // prepayment steps below use exactly the saved values.
                    _total = Convert.ToDecimal(theModel.Amount);
                    _taxAmount = Convert.ToDecimal(theModel.tax_Amount);
                    _total_WRITEOFFS = Convert.ToDecimal(theModel.pay_Amount);


                }

                decimal _tax = Convert.ToDecimal(theModel.tax);
                decimal _tax_zz = Convert.ToDecimal(theModel.tax_zz);
                string _cicode = theModel.cicode;
                bool _iscarrier = false;
                decimal _tax3 = 0, _tax3_base = 0, _tax3_Amount = 0, _tax3_zz = 0, _tax4 = 0, _tax4_zz = 0;
                // Only these four cicode values take the per-weight branch, with _tax3 set to 0.8,
                // 1.0 or 1.3 per unit of weight; every other code uses the rate-based branch.
                if (_cicode == "0207142100" || _cicode == "0207142200" || _cicode == "0207142900" || _cicode == "02071200")
                {
                    _iscarrier = true;
                    if (_cicode == "0207142100")
                    {
                        _tax3 = Convert.ToDecimal(0.8);
                    }
                    else if (_cicode == "0207142200")
                    {
                        _tax3 = Convert.ToDecimal(1.0);
                    }
                    else if (_cicode == "0207142900" || _cicode == "02071200")
                    {
                        _tax3 = Convert.ToDecimal(1.3);
                    }
                }


                if (_iscarrier)
                {
                    // Per-weight branch: base = taxAmount × customs rate + weight × _tax3.
                    // Example: taxAmount 1000, customs rate 7, weight 10, _tax3 0.8 gives base
                    // 7008, tax_1 and tax_2 of 8, and tax_zz_1 and tax_zz_2 of 7008 × tax_zz.
                    _tax3_base = (_taxAmount * _Exchangerate_Customs2 + _weight2 * _tax3);
                    _tax3_Amount = _weight2 * _tax3;
                    _tax3_zz = _tax3_base * _tax_zz;
                    _tax4 = _tax3_Amount;
                    _tax4_zz = _tax3_zz;
                }
                else
                {
                    // Rate-based branch: tax_2 = taxAmount × tax × customs rate, and tax_zz_2 =
                    // taxAmount × (1 + tax) × tax_zz × customs rate; with taxAmount 1000, tax 0.1,
                    // tax_zz 0.13 and rate 7, these are 700 and 1001.
                    _tax3_base = (1 + _tax) * _taxAmount;
                    _tax4 = _taxAmount * _tax * _Exchangerate_Customs2;
                    _tax4_zz = _taxAmount * (1 + _tax) * _tax_zz * _Exchangerate_Customs2;

                    // When an agio price is set and exceeds the limit price, tax_1 and tax_zz_1
                    // are recomputed from the agio price; otherwise they copy tax_2 and tax_zz_2.
                    if (_price_agio2 != 0 && _price_agio2 > _price_limit2)
                    {
                        _tax3_Amount = _weight2 * _price_agio2 * _baolv * _tax * _Exchangerate_Customs2;
                        _tax3_zz = _weight2 * _price_agio2 * _baolv * (1 + _tax) * _tax_zz * _Exchangerate_Customs2;

                    }
                    else
                    {
                        _tax3_Amount = _tax4;
                        _tax3_zz = _tax4_zz;
                    }
                }


                theModel.tax_1 = Convert.ToString(_tax3_Amount);
                theModel.tax_zz_1 = Convert.ToString(_tax3_zz);
                theModel.tax_2 = Convert.ToString(_tax4);
                theModel.tax_zz_2 = Convert.ToString(_tax4_zz);

                // PreProportion is a percentage: a total of 1000 with PreProportion 30 gives
                // prepayments 300 and balance 700; the purchase side applies the same split to
                // pay_Amount.
                decimal salesPrepayments = ((_total * _PreProportion2) / 100);
                decimal salesBalance = _total - salesPrepayments;
                theModel.prepayments = Convert.ToString(salesPrepayments);
                theModel.balance = Convert.ToString(salesBalance);

                decimal purchasePrepayments = ((_total_WRITEOFFS * _PreProportion2) / 100);
                decimal purchaseBalance = (_total_WRITEOFFS - purchasePrepayments);
                theModel.pay_prepayments = Convert.ToString(purchasePrepayments);
                theModel.pay_balance = Convert.ToString(purchaseBalance);

                ModelObjectRepository _repository = new ModelObjectRepository();
                List<Cargomb> _cargoList = new List<Cargomb>();
                _cargoList.Add(theModel);
                // Each line is saved separately through SaveComm, keyed by its ContractNo, with no
                // rows to delete.
                _dbResult = _repository.SaveComm("ContractNo", theModel.ContractNo, ModelObjectConvert<Cargomb>.ToModelObjectList(_cargoList), null);
                // Fees are generated and audited only after the line saved successfully; MakeFee
                // reads prepayments and pay_prepayments from the recalculated model, so it must
                // run after they are set.
                if (_dbResult.Success)
                {
                    List<MsChFee> _chfeelist = new List<MsChFee>();
                    _chfeelist = MakeFee(theModel);
                    string _modifieduser = Session["USERID"].ToString();
                    // The fee rows created by MakeFee are passed to MsChFeeDAL.Audit with the
                    // current user id; the audit result is not included in the response.
                    DBResult _auditresult = MsChFeeDAL.Audit(0, _chfeelist, _modifieduser, "True");
                }

            }
            JsonResponse _response = new JsonResponse
            {
                Success = _dbResult.Success,
                Message = _dbResult.Message
            };

            return new ContentResult { Content = JsonConvert.Serialize(_response) };

        }

        /// <summary>
        /// NonAction keeps this public helper from being reachable as an MVC action. It inserts up
        /// to four ch_fee rows for one cargo line, using INSERT … SELECT from Import_Cargo joined
        /// to Import_main. It collects their new GIDs into a quoted, comma-separated list and
        /// returns those rows reloaded through MsChFeeDAL.GetDataList, or an empty list when
        /// nothing was inserted.
        /// </summary>
        [NonAction]
        public List<MsChFee> MakeFee(Cargomb _c)
        {
            // A zero agio price is replaced by the list price on the passed model itself, so the
            // caller's object changes.
            if (Convert.ToDecimal(_c.price_agio) == 0)
            {
                _c.price_agio = _c.price;
            }
            int _ret = 0;
            string _gid = "";
            // Shared column list for every insert below; each SELECT must supply values in the
            // same count and order.
            string _sqlfee = " (GId,BsNo,FeeStatus,FeeType,FeeName,FeeDescription,CustomerType,CustomerName,Unit,UnitPrice,TaxUnitPrice,Quantity ";
            _sqlfee += " ,Amount,NoTaxAmount,Currency,ExChangerate,Reason,Remark,Commissionrate,Settlement,Invoice,OrderAmount,OrderInvoice ";
            _sqlfee += " ,Auditoperator,EnterOperator,EnterDate,DebitNo,IsDebit,IsOpen,IsAdvancedpay,IsInvoice,FeeFrt,IsCrmOrderFee,AuditStatus) ";
            // Sales prepayment fee: FeeType 1, charged to the contract's buyer, with amount and
            // unit price equal to prepayments and quantity 1. For a currency other than RMB, the
            // remark records the amount, currency code and exchange rate; for RMB it is empty.
            if (Convert.ToDecimal(_c.prepayments) > 0)
            {
                string _guid = System.Guid.NewGuid().ToString();
                _gid = "'" + _guid + "'";
                string _prepayments = SqlNumber(_c.prepayments);
                string _sqlfeeSelect = " select '" + _guid + "',c.ContractNo,0,1,'预付款','','',m.buyer,'',";
                _sqlfeeSelect += _prepayments + "," + _prepayments + ",1";
                _sqlfeeSelect += "," + _prepayments + "," + _prepayments + ",(select codename from code_currency where gid=c.currid),c.exchangerate,'' ";
                _sqlfeeSelect += ",case (select codename from code_currency where gid=c.currid) when 'RMB' then '' else convert(varchar(50)," + _prepayments + ")+(select codename from code_currency where gid=c.currid)+' 汇率'+convert(varchar(50),c.Exchangerate) end,0,0,0,0,0 ";
                _sqlfeeSelect += ",'','" + Session["USERID"] + "',getdate(),'',0,0,0,0,'PP',0,0 ";
                _sqlfeeSelect += " from Import_Cargo c ";
                _sqlfeeSelect += " left join Import_main m on M.ContractNo=c.ContractNo where c.id= '" + SqlQuote(_c.id) + "'";
                string _sqlfeeSql = " Insert into ch_fee  " + _sqlfee + _sqlfeeSelect;
                _ret = ImportSyncDAL.SaveSync(_sqlfeeSql);
            }

            // Purchase prepayment fee: FeeType 2, for the seller, using pay_prepayments. This
            // block may be the first to add a GID, so it prefixes a comma only when _gid already
            // holds one.
            if (Convert.ToDecimal(_c.pay_prepayments) > 0)
            {
                string _guid = System.Guid.NewGuid().ToString();
                _gid = (_gid == "" ? "" : _gid + ",") + "'" + _guid + "'";
                string _payPrepayments = SqlNumber(_c.pay_prepayments);
                string _prepayments = SqlNumber(_c.prepayments);
                string _sqlfeeSelect = " select '" + _guid + "',c.ContractNo,0,2,'预付款','','',m.seller,'',";
                _sqlfeeSelect += _payPrepayments + "," + _payPrepayments + ",1";
                _sqlfeeSelect += "," + _payPrepayments + "," + _payPrepayments + ",(select codename from code_currency where gid=c.currid),c.exchangerate,'' ";
                _sqlfeeSelect += ",case (select codename from code_currency where gid=c.currid) when 'RMB' then '' else convert(varchar(50)," + _prepayments + ")+(select codename from code_currency where gid=c.currid)+' 汇率'+convert(varchar(50),c.Exchangerate) end,0,0,0,0,0 ";
                _sqlfeeSelect += ",'','" + Session["USERID"] + "',getdate(),'',0,0,0,0,'PP',0,0 ";
                _sqlfeeSelect += " from Import_Cargo c ";
                _sqlfeeSelect += " left join Import_main m on M.ContractNo=c.ContractNo where c.id= '" + SqlQuote(_c.id) + "'";
                string _sqlfeeSql = " Insert into ch_fee  " + _sqlfee + _sqlfeeSelect;
                _ret = ImportSyncDAL.SaveSync(_sqlfeeSql);
            }


            // Handling fee of one thousandth of the sales prepayment in the cargo's currency, e.g.
            // 300000 gives 300. This block and the next run only when the first block did, so _gid
            // is already non-empty and the leading comma is correct.
            if (Convert.ToDecimal(_c.prepayments) > 0)
            {
                string _guid = System.Guid.NewGuid().ToString();
                _gid = _gid + ",'" + _guid + "'";
                string _sqlfeePayAmount = (Convert.ToDecimal(_c.prepayments) / 1000).ToString(CultureInfo.InvariantCulture);
                string _sqlfeeSelect = " select '" + _guid + "',c.ContractNo,0,1,'手续费','','',m.buyer,'',";
                _sqlfeeSelect += _sqlfeePayAmount + "," + _sqlfeePayAmount + ",1";
                _sqlfeeSelect += "," + _sqlfeePayAmount + "," + _sqlfeePayAmount + ",(select codename from code_currency where gid=c.currid),c.exchangerate,'' ";
                _sqlfeeSelect += ",'预付款手续费',0,0,0,0,0 ";
                _sqlfeeSelect += ",'','" + Session["USERID"] + "',getdate(),'',0,0,0,0,'PP',0,0 ";
                _sqlfeeSelect += " from Import_Cargo c ";
                _sqlfeeSelect += " left join Import_main m on M.ContractNo=c.ContractNo where c.id= '" + SqlQuote(_c.id) + "'";
                string _sqlfeeSql = " Insert into ch_fee  " + _sqlfee + _sqlfeeSelect;
                _ret = ImportSyncDAL.SaveSync(_sqlfeeSql);
            }

            // Wire fee fixed at 150 in RMB with exchange rate 1, charged to the buyer whenever
            // there is a sales prepayment.
            if (Convert.ToDecimal(_c.prepayments) > 0)
            {
                string _guid = System.Guid.NewGuid().ToString();
                _gid = _gid + ",'" + _guid + "'";
                string _sqlfeePayAmount = "150";
                string _sqlfeeSelect = " select '" + _guid + "',c.ContractNo,0,1,'电汇费','','',m.buyer,'',";
                _sqlfeeSelect += _sqlfeePayAmount + "," + _sqlfeePayAmount + ",1";
                _sqlfeeSelect += "," + _sqlfeePayAmount + "," + _sqlfeePayAmount + ",'RMB',1,'' ";
                _sqlfeeSelect += ",'预付款电汇费',0,0,0,0,0 ";
                _sqlfeeSelect += ",'','" + Session["USERID"] + "',getdate(),'',0,0,0,0,'PP',0,0 ";
                _sqlfeeSelect += " from Import_Cargo c ";
                _sqlfeeSelect += " left join Import_main m on M.ContractNo=c.ContractNo where c.id= '" + SqlQuote(_c.id) + "'";
                string _sqlfeeSql = " Insert into ch_fee  " + _sqlfee + _sqlfeeSelect;
                _ret = ImportSyncDAL.SaveSync(_sqlfeeSql);
            }

            // With no inserts there are no GIDs, and an empty IN list would be invalid SQL, so an
            // empty list is returned directly.
            if (_gid == "")
            {
                return new List<MsChFee>();
            }
            List<MsChFee> theCList = MsChFeeDAL.GetDataList("GID in(" + _gid + ")", Session["USERID"].ToString());
            return theCList;
        }

        /// <summary>
        /// Parses with the current culture and writes with the invariant culture, so numbers
        /// spliced into SQL always use "." as the decimal separator; null becomes 0 and a
        /// non-numeric string throws FormatException.
        /// </summary>
        private static string SqlNumber(string value)
        {
            return Convert.ToDecimal(value).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Doubles each single quote for use inside a SQL string literal, e.g. a'b becomes a''b;
        /// null becomes an empty string.
        /// </summary>
        private static string SqlQuote(string value)
        {
            if (value == null)
            {
                return "";
            }
            return value.Replace("'", "''");
        }
    }
}
