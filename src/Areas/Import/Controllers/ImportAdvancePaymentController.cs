/*
 * Serves the advance-payment bill screens and returns every data response as JSON text inside a
 * ContentResult. The list, single-record and detail queries read through CWAdvancePaymentDAL. Save
 * and Delete turn a JSON bill into an add, update or delete on the bill's data store.
 * CreateVoucher hands the bill to CreateDCVoucher, which checks the account-set settings and
 * builds a balanced two-line voucher: one bank line and one counter line chosen by fee type and
 * currency. It writes the voucher only if no check failed. Bill numbers that are spliced into SQL
 * filters pass through EscapeSqlValue first.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.Import.DAL.CW;
using CalbeRo.Areas.Import.DAL.CwVouchersDAL;
using CalbeRo.Areas.Import.Models.CWAccitems;
using CalbeRo.Areas.Import.Models.CWAdvancePayment;
using CalbeRo.Areas.Import.Models.CwDesign;
using CalbeRo.Areas.Import.Models.CwVouchers;
using CalbeRo.Areas.Import.Models.CwVouitems;
using CalbeRo.EntityDA;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Helper.Repository;
using HcUtility.Comm;
using HcUtility.Core;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;

#endregion

namespace CalbeRo.Areas.Import.Controllers
{
    [JsonRequestBehavior]
    public class ImportAdvancePaymentController : Controller
    {
        #region Edit视图

        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }

        #endregion

        #region 数据处理 保存 删除查询

        /// <summary>
        /// Loads every row that matches the checked condition, then pages in memory with Skip/Take.
        /// totalCount is the full match count, so the grid can compute its pages; for example,
        /// start 20 and limit 10 over 35 rows returns rows 21 to 30 with totalCount 35.
        /// </summary>
        public ContentResult GetDataList_Import(int start, int limit, string sort, string condition)
        {
            var result_all = CWAdvancePaymentDAL.GetDataList_Import(SqlCondition.Checked(condition));
            var result = result_all.Skip(start).Take(limit);
            string res = JsonConvert.Serialize(new
                {
                    success = true,
                    message = "查询成功",
                    totalCount = result_all.Count,
                    data = result.ToList()
                });
            return new ContentResult {Content = res};
        }

        /// <summary>
        /// Queries only when handle is "edit" and keeps the first matching row. For any other
        /// handle, or when nothing matches, it returns a fresh empty CWAdvancePayment, so the form
        /// always receives an object.
        /// </summary>
        public ContentResult GetData(string handle, string condition)
        {
            CWAdvancePayment modelobject = null;
            if (handle == "edit")
            {
                var result = CWAdvancePaymentDAL.GetDataList(SqlCondition.Checked(condition));
                if (result.Count > 0)
                    modelobject = result[0];
            }
            if (modelobject == null)
            {
                modelobject = new CWAdvancePayment();
            }

            string res = JsonConvert.Serialize(new
                {
                    success = true,
                    message = "查询成功",
                    data = modelobject
                });
            return new ContentResult {Content = res};
        }

        /// <summary>
        /// Returns every detail row for the condition with no paging, so totalCount always equals
        /// the number of rows sent.
        /// </summary>
        public ContentResult GetBodyList(string condition)
        {
            var result = CWAdvancePaymentDAL.GetBodyList(condition);

            string res = JsonConvert.Serialize(new
                {
                    success = true,
                    message = "查询成功",
                    totalCount = result.Count,
                    data = result.ToList()
                });
            return new ContentResult {Content = res};
        }

        /// <summary>
        /// opstatus "add" and "edit" map to Add and Update. Any other value, including null, is
        /// treated as a delete of the posted bill.
        /// </summary>
        public ContentResult Save(string opstatus, string data)
        {
            var modelobject = JsonConvert.Deserialize<CWAdvancePayment>(data);
            if (opstatus == "add")
            {
                //添加动作
                modelobject.DbOperationType = DbOperationType.Add;
                modelobject.ModelUIStatus = "I";
                //获取单据号
                modelobject.GID = PubSysDAL.GetBillNo("0204");
                modelobject.LINKGID = modelobject.GID;
                modelobject.BILLNO = modelobject.GID;
            }
            else if (opstatus == "edit")
            {
                //修改动作
                modelobject.DbOperationType = DbOperationType.Update;
                modelobject.ModelUIStatus = "E";
            }
            else
            {
                //删除动作
                modelobject.DbOperationType = DbOperationType.Delete;
            }
            // The repository persists the object according to the DbOperationType set above.
            var modelObjectRepository = new ModelObjectRepository();
            var saveresult = modelObjectRepository.Save(modelobject);

            //保存成功后 返回操作类型  以及操作数据
            var jsonresponse = new JsonResponse
                {
                    Success = saveresult.Success,
                    Message = saveresult.Message,
                    Data = CWAdvancePaymentDAL.GetData(" GID='" + EscapeSqlValue(modelobject.GID) + "'")
                };
            var result = JsonConvert.Serialize(jsonresponse);
            return new ContentResult {Content = result};
        }

        public ContentResult Delete(string data, string USERID)
        {
            var modelobject = JsonConvert.Deserialize<CWAdvancePayment>(data);
            var modelObjectDb = new ModelObjectDB();

            // Passes the user id and an extra statement to ModelObjectDB.Delete. That statement
            // removes the SalesAdvancePay_state rows whose AD_BILLNO equals this bill's BILLNO,
            // with quotes in the number doubled.
            var result = modelObjectDb.Delete(modelobject, USERID, true, "delete from SalesAdvancePay_state where AD_BILLNO='" + EscapeSqlValue(modelobject.BILLNO)+"'");

            var jsonresponse = new JsonResponse
                {
                    Success = result.Success,
                    Message = result.Message
                };
            return new ContentResult {Content = JsonConvert.Serialize(jsonresponse)};
        }

        #region 生成凭证

        /// <summary>
        ///  生成凭证
        /// </summary>
        /// <returns></returns>
        public ContentResult CreateVoucher(string VoucherDate, string UsdExrate, string User, string useRate,string data)
        {
            var modelobject = new ModelObjectDB();
          
            // All voucher logic sits in the static CreateDCVoucher; only its Success and Message
            // go back to the client.
            var result = CreateDCVoucher(VoucherDate, UsdExrate, User, useRate, data);

            var jsonresponse = new JsonResponse
                {
                    Success = result.Success,
                    Message = result.Message
                };
            return new ContentResult {Content = JsonConvert.Serialize(jsonresponse)};
        }


        /// <summary>
        /// Builds and stores one voucher for the bill in fdata. VoucherDate is parsed with
        /// Convert.ToDateTime. UsdExrate is the rate used unless useRate is "1", in which case the
        /// bill's own EXCHANGERATE is used. The result starts as success, and any failed check
        /// below flips it to false while building continues. Only a result that is still successful
        /// reaches InsertVoucher, and the message of the last failed check is the one returned.
        /// </summary>
        public static DBResult CreateDCVoucher(string VoucherDate, string UsdExrate, string User, string useRate,
                                               string fdata)
        {
            var data = JsonConvert.Deserialize<CWAdvancePayment>(fdata);
            var result = new DBResult();
            result.Success = true;
            decimal totalAmount = 0;
            var CwVouitemslist = new List<CwVouitems>();
            // One new GUID ties the voucher header and both of its lines together through ORDNO.
            var ORDNO = Guid.NewGuid().ToString();
            var CwDesign = CwVouchersDAL.GetCwDesign();
            // All four design accounts (DR, CR, DRFC, CRFC) must be non-empty. Otherwise nothing
            // is built and the method returns this failure at once.
            if (CwDesign.DR == "" || CwDesign.DR == null || CwDesign.CR == "" || CwDesign.CR == null
                || CwDesign.DRFC == "" || CwDesign.DRFC == null || CwDesign.CRFC == "" || CwDesign.CRFC == null)
            {
                result.Success = false;
                result.Message = "请先设置帐套信息,才能生成凭证！";
            }
            else
            {
                var AMTDRS = Convert.ToDecimal(0.00);
                var AMTCRS = Convert.ToDecimal(0.00);
                var ItemNo = 1;

                //生成凭证
                var cwVouchers = new CwVouchers();
                //添加 银行科目 记录
                //查询银行对应的财务科目
                var bankAccitem = CwVouchersDAL.GetCwAccitems(data.BANKACCID);
                // A bank with no mapped account marks the result as failed, but the line is still
                // filled in. The failure only takes effect at the insert check near the end.
                if (bankAccitem.ACCID == "" || bankAccitem.ACCID == null)
                {
                    result.Success = false;
                    result.Message = "单号:银行没有对应的财务科目！";
                }
                var CwVouitems = new CwVouitems();
                CwVouitems.ACCID = bankAccitem.ACCID;
                CwVouitems.ACCNAME = bankAccitem.ACCNAME;
                CwVouitems.ORDNO = ORDNO;
                CwVouitems.BLNO = data.BILLNO;
                CwVouitems.EXPLAN = "预收付单号：" + data.BILLNO;
                CwVouitems.ITEMNO = ItemNo;
                CwVouitems.ISSYS = true;
                // The account's direction text "借" maps to D and "贷" maps to C. Any other value
                // leaves DC unset on the line.
                if (bankAccitem.DC == "借")
                {
                    CwVouitems.DC = "D";
                }
                else if (bankAccitem.DC == "贷")
                {
                    CwVouitems.DC = "C";
                }
                // The bank line takes the amount on the debit side for FEETYPE "1" and on the
                // credit side for "2". For any other fee type its amounts stay unset and neither
                // total changes.
                if (data.FEETYPE == "1")//收入
                {
                    if (data.CURRENCY == "RMB")//人民币
                    {
                        CwVouitems.AMTDR = Convert.ToDecimal(data.AMOUNT);
                        CwVouitems.AMTCR = Convert.ToDecimal(0.00);
                        CwVouitems.FCYCR = Convert.ToDecimal(0.00);
                        CwVouitems.FCYDR = Convert.ToDecimal(0.00);
                        CwVouitems.FCYEXRATE = Convert.ToDecimal(1.00);
                        CwVouitems.FCYNO = "RMB";
                        AMTDRS += Convert.ToDecimal(data.AMOUNT);
                    }
                    else
                    {
                        if (useRate == "1")
                        {
                            //使用单据上的汇率
                            totalAmount = Convert.ToDecimal(data.AMOUNT)*Convert.ToDecimal(data.EXCHANGERATE);
                        }
                        else
                        {
                            //使用当前外币汇率
                            totalAmount = Convert.ToDecimal(data.AMOUNT) * Convert.ToDecimal(UsdExrate);
                        }
                        // The converted amount is rounded to two places by formatting it with
                        // "0.00", and the same rounded figure goes into the running total so the
                        // header matches its lines. For example, AMOUNT 10.01 at rate 6.789 gives
                        // 67.95789, which is stored as 67.96, while FCYDR keeps the original
                        // 10.01.
                        CwVouitems.AMTDR = Convert.ToDecimal(totalAmount.ToString("0.00"));
                        CwVouitems.AMTCR = Convert.ToDecimal(0.00);
                        CwVouitems.FCYCR = Convert.ToDecimal(0.00);
                        CwVouitems.FCYDR = Convert.ToDecimal(data.AMOUNT);
                        CwVouitems.FCYEXRATE = useRate == "1" ? Convert.ToDecimal(data.EXCHANGERATE) : Convert.ToDecimal(UsdExrate);
                        CwVouitems.FCYNO = "USD";
                        AMTDRS += Convert.ToDecimal(totalAmount.ToString("0.00"));
                    }
                }
                else if (data.FEETYPE == "2")
                {
                    if (data.CURRENCY == "RMB")//人民币
                    {
                        CwVouitems.AMTDR = Convert.ToDecimal(0.00);
                        CwVouitems.AMTCR = Convert.ToDecimal(data.AMOUNT);
                        CwVouitems.FCYCR = Convert.ToDecimal(0.00);
                        CwVouitems.FCYDR = Convert.ToDecimal(0.00);
                        CwVouitems.FCYEXRATE = Convert.ToDecimal(1.00);
                        CwVouitems.FCYNO = "RMB";
                        AMTCRS += Convert.ToDecimal(data.AMOUNT);
                    }
                    else
                    {
                        if (useRate == "1")
                        {
                            //使用单据上的汇率
                            totalAmount = Convert.ToDecimal(data.AMOUNT) * Convert.ToDecimal(data.EXCHANGERATE);
                        }
                        else
                        {
                            //使用当前外币汇率
                            totalAmount = Convert.ToDecimal(data.AMOUNT) * Convert.ToDecimal(UsdExrate);
                        }
                        // This is the mirror of the debit case: the rounded converted amount goes
                        // to AMTCR and the original amount goes to FCYCR.
                        CwVouitems.AMTDR = Convert.ToDecimal(0.00);
                        CwVouitems.AMTCR = Convert.ToDecimal(totalAmount.ToString("0.00"));
                        CwVouitems.FCYCR = Convert.ToDecimal(data.AMOUNT);
                        CwVouitems.FCYDR = Convert.ToDecimal(0.00);
                        CwVouitems.FCYEXRATE = useRate == "1" ? Convert.ToDecimal(data.EXCHANGERATE) : Convert.ToDecimal(UsdExrate);
                        CwVouitems.FCYNO = "USD";
                        AMTCRS += Convert.ToDecimal(totalAmount.ToString("0.00"));
                    }
                }
                // ItemNo numbers the lines in order, so the bank line is 1 and the counter line is
                // 2.
                ItemNo++;
                CwVouitemslist.Add(CwVouitems);
                // The counter account comes from the design settings. FEETYPE "1" picks DR for RMB
                // or DRFC otherwise, and "2" picks CR or CRFC. Any other fee type leaves the code
                // empty.
                string finacAccountCode = "";
                if (data.FEETYPE == "1")
                {
                    if (data.CURRENCY == "RMB")//人民币
                    {
                        finacAccountCode = CwDesign.DR;
                    }
                    else
                    {
                        finacAccountCode = CwDesign.DRFC;
                    }
                }
                else if (data.FEETYPE == "2")
                {
                    if (data.CURRENCY == "RMB")//人民币
                    {
                        finacAccountCode = CwDesign.CR;
                    }
                    else
                    {
                        finacAccountCode = CwDesign.CRFC;
                    }
                }

                //添加 费用项目对应的科目信息	

                //查询 费用项目对应的科目信息
                var fyxmAccitem = CwVouchersDAL.GetCwAccitems(finacAccountCode);
                // An empty ACCID on the looked-up account marks the result as failed; the line is
                // still built with that empty account.
                if (fyxmAccitem.ACCID == "")
                {
                    result.Success = false;
                    result.Message = "单号:" + data.BILLNO + "费用项目没有对应的财务科目！";
                }
                //查询客户对应的科目信息
                var custAccid = CwVouchersDAL.GetCustAccID(data.CUSTOMERNAME);

                var CwVouitems2 = new CwVouitems();
                CwVouitems2.ACCID = fyxmAccitem.ACCID;
                CwVouitems2.ACCNAME = fyxmAccitem.ACCNAME;
                CwVouitems2.ORDNO = ORDNO;
                CwVouitems2.BLNO = data.BILLNO;
                CwVouitems2.EXPLAN = fyxmAccitem.ACCNAME;
                CwVouitems2.ITEMNO = ItemNo;
                CwVouitems2.ISSYS = true;
                if (fyxmAccitem.DC == "借")
                {
                    CwVouitems2.DC = "D";
                }
                else if (fyxmAccitem.DC == "贷")
                {
                    CwVouitems2.DC = "C";
                }
                if (data.FEETYPE == "2")
                {
                    // An empty customer name skips the customer link without failing. A named
                    // customer with an empty code fails the voucher.
                    if (data.CUSTOMERNAME != "")
                    {
                        if (custAccid.FAPCODE == "")
                        {
                            result.Success = false;
                            result.Message = "单号:客户没有设置对应的财务代码！";
                        }
                        else
                        {
                            CwVouitems2.CORPID = custAccid.FAPCODE;
                            CwVouitems2.CUSTOMERNAME = data.CUSTOMERNAME;
                        }
                    }

                    if (data.CURRENCY == "RMB")//人民币
                    {
                        CwVouitems2.AMTDR = Convert.ToDecimal(data.AMOUNT);
                        CwVouitems2.AMTCR = Convert.ToDecimal(0.00);
                        CwVouitems2.FCYCR = Convert.ToDecimal(0.00);
                        CwVouitems2.FCYDR = Convert.ToDecimal(0.00);
                        CwVouitems2.FCYEXRATE = Convert.ToDecimal(1.00);
                        CwVouitems2.FCYNO = "RMB";
                        AMTDRS += Convert.ToDecimal(data.AMOUNT);
                    }
                    else
                    {
                        if (useRate == "1")
                        {
                            //使用单据上的汇率
                            totalAmount = Convert.ToDecimal(data.AMOUNT) * Convert.ToDecimal(data.EXCHANGERATE);
                        }
                        else
                        {
                            //使用当前外币汇率
                            totalAmount = Convert.ToDecimal(data.AMOUNT) * Convert.ToDecimal(UsdExrate);
                        }
                        // The same rounding as on the bank line applies here, so the debit total
                        // matches the bank line's credit in foreign-currency vouchers.
                        CwVouitems2.AMTDR = Convert.ToDecimal(totalAmount.ToString("0.00"));
                        CwVouitems2.AMTCR = Convert.ToDecimal(0.00);
                        CwVouitems2.FCYCR = Convert.ToDecimal(0.00);
                        CwVouitems2.FCYDR = Convert.ToDecimal(data.AMOUNT);
                        CwVouitems2.FCYEXRATE = useRate == "1" ? Convert.ToDecimal(data.EXCHANGERATE) : Convert.ToDecimal(UsdExrate);
                        CwVouitems2.FCYNO = "USD";
                        AMTDRS += Convert.ToDecimal(totalAmount.ToString("0.00"));
                    }
                }
                else if (data.FEETYPE == "1")
                {
                    // The FEETYPE "1" branch uses the receivable code FARCODE and puts the amount
                    // on the credit side.
                    if (data.CUSTOMERNAME != "")
                    {
                        if (custAccid.FARCODE == "")
                        {
                            result.Success = false;
                            result.Message = "单号:客户没有设置对应的财务代码！";
                        }
                        else
                        {
                            CwVouitems2.CORPID = custAccid.FARCODE;
                            CwVouitems2.CUSTOMERNAME = data.CUSTOMERNAME;
                        }
                    }

                    if (data.CURRENCY == "RMB")//人民币
                    {
                        CwVouitems2.AMTDR = Convert.ToDecimal(0.00);
                        CwVouitems2.AMTCR = Convert.ToDecimal(data.AMOUNT);
                        CwVouitems2.FCYCR = Convert.ToDecimal(0.00);
                        CwVouitems2.FCYDR = Convert.ToDecimal(0.00);
                        CwVouitems2.FCYEXRATE = Convert.ToDecimal(1.00);
                        CwVouitems2.FCYNO = "RMB";
                        AMTCRS += Convert.ToDecimal(data.AMOUNT);
                    }
                    else
                    {
                        if (useRate == "1")
                        {
                            //使用单据上的汇率
                            totalAmount = Convert.ToDecimal(data.AMOUNT) * Convert.ToDecimal(data.EXCHANGERATE);
                        }
                        else
                        {
                            //使用当前外币汇率
                            totalAmount = Convert.ToDecimal(data.AMOUNT) * Convert.ToDecimal(UsdExrate);
                        }
                        CwVouitems2.AMTDR = Convert.ToDecimal(0.00);
                        CwVouitems2.AMTCR = Convert.ToDecimal(totalAmount.ToString("0.00"));
                        CwVouitems2.FCYCR = Convert.ToDecimal(data.AMOUNT);
                        CwVouitems2.FCYDR = Convert.ToDecimal(0.00);
                        CwVouitems2.FCYEXRATE = useRate == "1" ? Convert.ToDecimal(data.EXCHANGERATE) : Convert.ToDecimal(UsdExrate);
                        CwVouitems2.FCYNO = "USD";
                        AMTCRS += Convert.ToDecimal(totalAmount.ToString("0.00"));
                    }
                }
                // The increment after the second line has no further use, since only two lines are
                // ever added.
                ItemNo++;
                CwVouitemslist.Add(CwVouitems2);


                cwVouchers.ORDNO = ORDNO;
                // ACCYEAR is the four-digit year and ACCMONTH the zero-padded month; for example,
                // month 3 becomes "03". Both feed the voucher number below.
                var ddate = Convert.ToDateTime(VoucherDate);
                cwVouchers.ACCYEAR = ddate.ToString("yyyy");
                cwVouchers.ACCMONTH = ddate.ToString("MM");
                cwVouchers.PREPARED = User;
                cwVouchers.VOUDATE = ddate;
                cwVouchers.VKNO = CwDesign.TVW;
                cwVouchers.AMTDR = AMTDRS;
                cwVouchers.AMTCR = AMTCRS;
                var da = new T_ALL_DA();
                // The raw first row of cw_design is read for numbering. A null result marks the
                // failure, but getVOUNO is still called with it.
                var top1ds = da.GetAllSQL("SELECT top 1 * from cw_design");
                if (top1ds == null)
                {
                    result.Success = false;
                    result.Message = "没有设置账套信息！";
                }
                cwVouchers.VOUNO = CwVouchersDAL.getVOUNO(top1ds, cwVouchers.ACCYEAR, cwVouchers.ACCMONTH);
                // The full voucher number is the year, then the month, then the per-period VOUNO
                // from getVOUNO, joined as text.
                cwVouchers.VOUALLNO = cwVouchers.ACCYEAR + cwVouchers.ACCMONTH + cwVouchers.VOUNO;
                cwVouchers.ATTACHS = CwDesign.AFFIXNO;
                cwVouchers.FCY = "";
                cwVouchers.QTY = "";
                cwVouchers.VOUPROP = "";
                cwVouchers.CHECKED = "";
                cwVouchers.ENTERED = "";
                cwVouchers.ERRMSG = "";
                cwVouchers.ISDELETE = false;
                cwVouchers.DELETEUSER = "";
                // This filter picks out the bill row by escaped BILLNO. InsertVoucher receives it
                // together with the ch_fee_advance_payment table name and the full voucher number.
                var UPPkey = " AND BILLNO='" + EscapeSqlValue(data.BILLNO) + "'";
                // The voucher is written only when every earlier check passed. Otherwise the
                // failure result, carrying the last message set, is returned as is.
                if (result.Success)
                {
                    result = CwVouchersDAL.InsertVoucher(cwVouchers, CwVouitemslist, "ch_fee_advance_payment",
                        cwVouchers.VOUALLNO, UPPkey, User);
                }
            }
            return result;
        }
        #endregion

        #endregion

        /// <summary>
        /// Doubles each single quote so the value stays inside one quoted SQL literal; for example,
        /// a'b becomes a''b. A null value comes back as null, and string concatenation then adds it
        /// as empty text.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
