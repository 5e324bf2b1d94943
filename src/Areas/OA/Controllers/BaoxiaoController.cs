/*
 * Turns expense-reimbursement requests from the web UI into JSON replies, saves and deletes
 * reimbursement records with their fee and payment lines, and builds accounting vouchers from
 * them. The read actions each pass a filter to BaoxiaoDAL and wrap the resulting list as success,
 * message, totalProperty and root. Save and Delete go through the model-object repository first
 * and only touch fee links in BaoxiaoDAL once that step reports success. CreateDCVoucher reads fee
 * rows as debit lines and payment rows as credit lines, sharing one order number and a running
 * item counter between them, and calls InsertVoucher only if no check failed.
 */
using CalbeRo.Areas.CommMng.DAL;
using CalbeRo.Areas.Import.DAL.CwVouchersDAL;
using CalbeRo.Areas.Import.Models.CwVouchers;
using CalbeRo.Areas.Import.Models.CwVouitems;
using CalbeRo.Areas.Import.Models.CWAccitems;
using CalbeRo.Areas.OA.DAL.Baoxiao;
using CalbeRo.Areas.OA.Models.Baoxiao;
using CalbeRo.Areas.OA.Models.Comm;
using CalbeRo.EntityDA;
using CalbeRo.TruckMng.Comm.Cookie;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Helper.Repository;
using HcUtility.Comm;
using HcUtility.Core;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Web.Mvc;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;
using WebSqlHelper;

namespace CalbeRo.Areas.OA.Controllers
{
    /// <summary>
    /// Every data action returns a ContentResult whose body is a JSON string built by
    /// JsonConvert.Serialize, not a JsonResult.
    /// </summary>
    [JsonRequestBehavior]
    public class BaoxiaoController : Controller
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
        /// 查询列表
        /// </summary>
        /// <param name="start"></param>
        /// <param name="limit"></param>
        /// <param name="sort"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // The whole filtered list is loaded and paged in memory, so totalProperty is the full
            // count; for example, 35 matches with start=20 and limit=10 return rows 21 to 30 with
            // totalProperty 35.
            List<Baoxiaomb> results = BaoxiaoDAL.GetDataList(SqlCondition.Checked(condition));
            IEnumerable<Baoxiaomb> baseData = results.Skip(start).Take(limit);
            string jsonStr = JsonConvert.Serialize(new { success = true, message = "查询成功", totalProperty = results.Count, root = baseData.ToList() });
            return new ContentResult { Content = jsonStr };
        }
        /// <summary>
        /// 获取某个报销主表数据
        /// </summary>
        /// <param name="handle"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetData(string handle, string condition)
        {
            Baoxiaomb results = null;
            // Only the "edit" handle queries the database, and it takes the first match; any other
            // handle, or an edit with no match, returns a new empty Baoxiaomb so the form still
            // gets a data object.
            if (handle == "edit")
            {
                var list = BaoxiaoDAL.GetDataList(SqlCondition.Checked(condition));
                if (list.Count > 0)
                    results = list[0];
            }
            if (results == null)
            {
                results = new Baoxiaomb();

            }
            string jsonStr = JsonConvert.Serialize(new { success = true, message = "查询成功", data = results });
            return new ContentResult { Content = jsonStr };
        }

        /// <summary>
        /// 获取报销明细
        /// </summary>
        /// <param name="BXGID"></param>
        /// <returns></returns>
        public ContentResult GetFeeList(string BXGID)
        {

            // BXGID is quoted into the filter text, so SqlEscape doubles any single quote first,
            // turning O'B into O''B.
            List<MsChFee> results = BaoxiaoDAL.GetFeeList("BXGID='" + SqlEscape(BXGID) + "'");
            string jsonStr = JsonConvert.Serialize(new { success = true, message = "查询成功", totalProperty = results.Count, root = results.ToList() });
            return new ContentResult { Content = jsonStr };
        }

        /// <summary>
        /// 获取付款账号
        /// </summary>
        /// <param name="BXGID"></param>
        /// <returns></returns>
        public ContentResult GetPayList(string BXGID)
        {

            List<BXPaymb> results = BaoxiaoDAL.GetPayList(BXGID);
            string jsonStr = JsonConvert.Serialize(new { success = true, message = "查询成功", totalProperty = results.Count, root = results.ToList() });
            return new ContentResult { Content = jsonStr };
        }
        /// <summary>
        /// 获取该报销的费用
        /// </summary>
        /// <param name="MBLNO"></param>
        /// <returns></returns>
        public ContentResult GetThisFee(string MBLNO)
        {

            // Lists fees on the settlement whose MBLNO matches, keeping only rows with feetype 2
            // and feestatus 1 that no reimbursement has claimed yet (BXGID null or empty).
            List<MsChFeeAmount> results = BaoxiaoDAL.GetAmountList(" C.BSNO=(select bsno from vw_settlement where mblno='" + SqlEscape(MBLNO) + "') and c.feetype=2 and c.feestatus=1 and (BXGID is null or BXGID='')");
            string jsonStr = JsonConvert.Serialize(new { success = true, message = "查询成功", totalProperty = results.Count, root = results.ToList() });
            return new ContentResult { Content = jsonStr };
        }
        /// <summary>
        /// 获取分公司的结算单号
        /// </summary>
        /// <param name="COMPANYID"></param>
        /// <returns></returns>
        public ContentResult GetBSNO(string COMPANYID)
        {
            List<BSNOmb> results = BaoxiaoDAL.GetBSNO(COMPANYID);
            string jsonStr = JsonConvert.Serialize(new { success = true, message = "查询成功", totalProperty = results.Count, root = results.ToList() });
            return new ContentResult { Content = jsonStr };
        }
        /// <summary>
        /// 获取所有的结算单号
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public ContentResult GetAllBSNO(string condition)
        {
            List<BSNOmb> results = BaoxiaoDAL.GetAllBSNO(condition);
            string jsonStr = JsonConvert.Serialize(new { success = true, message = "查询成功", totalProperty = results.Count, root = results.ToList() });
            return new ContentResult { Content = jsonStr };
        }
        /// <summary>
        /// 获取集卡运输单号
        /// </summary>
        /// <param name="COMPANYID"></param>
        /// <returns></returns>
        public ContentResult GetTruckMBLNO(string COMPANYID)
        {
            // Asks BaoxiaoDAL for truck numbers with an empty filter string.
            List<BSNOmb> results = BaoxiaoDAL.GetTruckMBLNO("");
            string jsonStr = JsonConvert.Serialize(new { success = true, message = "查询成功", totalProperty = results.Count, root = results.ToList() });
            return new ContentResult { Content = jsonStr };
        }
        /// <summary>
        /// 获取集卡运输某单对应的结算单号
        /// </summary>
        /// <param name="MBLNO"></param>
        /// <returns></returns>
        public ContentResult GetTruckBSNO(string MBLNO)
        {
            // Unlike GetTruckMBLNO, this filter carries its own "where" keyword before the escaped
            // MBLNO.
            List<BSNOmb> results = BaoxiaoDAL.GetTruckBSNO(" where MBLNO='" + SqlEscape(MBLNO) + "'");
            string jsonStr = JsonConvert.Serialize(new { success = true, message = "查询成功", totalProperty = results.Count, root = results.ToList() });
            return new ContentResult { Content = jsonStr };
        }

        #region 保存
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="data"></param>
        /// <param name="FeeBody"></param>
        /// <param name="FeeDelBody"></param>
        /// <param name="Paybody"></param>
        /// <param name="PayDelbody"></param>
        /// <returns></returns>
        public ContentResult Save(string opstatus, string data, string FeeBody, string FeeDelBody, string Paybody, string PayDelbody, string feeUnUnionBody)
        {
            // Each body is a JSON string; the fee, payment and unlink lists may deserialize to
            // null, and the loops below check for that before use.
            Baoxiao2mb model = JsonConvert.Deserialize<Baoxiao2mb>(data);
            var Fees = JsonConvert.Deserialize<List<MsChFee>>(FeeBody);
            var feeDels = JsonConvert.Deserialize<List<MsChFee>>(FeeDelBody);
            var Pays = JsonConvert.Deserialize<List<BXPaymb>>(Paybody);
            var PayDels = JsonConvert.Deserialize<List<BXPaymb>>(PayDelbody);
            var feeUnUnions = JsonConvert.Deserialize<List<MsChFeeAmount>>(feeUnUnionBody);

            // opstatus picks the database operation: "add" inserts with a fresh bill number,
            // "edit" updates, and any other value, null included, marks the header for deletion.
            if (opstatus == "add")
            {
                model.DbOperationType = DbOperationType.Insert;
                model.ModelUIStatus = "I";
                // The new BXGID comes from the bill-number series "0401" and is set before the fee
                // loop so fee rows can reference it.
                model.BXGID = PubSysDAL.GetBillNo("0401");
                model.CREATEUSER = CookieConfig.GetCookie_UserName(Request);
                if (Fees != null)
                {
                    foreach (var detail in Fees)
                    {
                        // On add, fee rows with an empty GId only receive a new GUID, while rows
                        // that already have a GId are stamped with the new BXGID.
                        if (detail.GId == "")
                        {
                            detail.GId = PubSysDAL.getGuid();
                        }
                        else
                        {
                            detail.BXGID = model.BXGID;
                        }
                    }
                }

            }
            else if (opstatus == "edit")
            {
                // On edit, new fee rows get a GUID and keep whatever BXGID they were sent with.
                if (Fees != null)
                {
                    foreach (var detail in Fees)
                    {
                        if (detail.GId == "")
                        {
                            detail.GId = PubSysDAL.getGuid();
                        }
                    }
                }
                model.DbOperationType = DbOperationType.Update;
                model.ModelUIStatus = "E";

            }
            else
            {
                model.DbOperationType = DbOperationType.Delete;
            }
            ModelObjectRepository modelobj = new ModelObjectRepository();


            // The header, the fee rows to save and delete, and the payment rows to save and delete
            // are all handed to a single Save call.
            var Save = modelobj.Save(model, ModelObjectConvert<MsChFee>.ToModelObjectList(Fees), ModelObjectConvert<MsChFee>.ToModelObjectList(feeDels)
                , ModelObjectConvert<BXPaymb>.ToModelObjectList(Pays), ModelObjectConvert<BXPaymb>.ToModelObjectList(PayDels));
            // Fees are unlinked only after the save succeeds, and the result of FeeUnUnion does
            // not affect the reply.
            if (Save.Success && feeUnUnions != null)
            {
                var ununion = BaoxiaoDAL.FeeUnUnion(feeUnUnions);
            }
            JsonResponse jsonResponse = new JsonResponse()
            {
                Success = Save.Success,
                Message = Save.Message,
                Data = BaoxiaoDAL.GetData("BX.BXGID='" + SqlEscape(model.BXGID) + "'")
            };
            return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
        }

        #endregion
        #region 删除
        public ContentResult Delete(string data, string USERID)
        {

            Baoxiaomb jobject = JsonConvert.Deserialize<Baoxiaomb>(data);
            string BXGID = jobject.BXGID;

            ModelObjectDB mhd = new ModelObjectDB();
            // Fee rows are released through DELBXChFee only when the header delete succeeds; the
            // count it returns is kept in i and is not part of the reply.
            var res = mhd.Delete(jobject, USERID);
            JsonResponse jsonResponse = new JsonResponse()
            {
                Success = res.Success,
                Message = res.Message
            };
            int i = 0;
            if (res.Success)
                i = BaoxiaoDAL.DELBXChFee(BXGID);
            return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
        }

        #endregion
        /// <summary>
        /// 生成凭证
        /// </summary>
        /// <param name="VoucherDate"></param>
        /// <param name="UsdExrate"></param>
        /// <param name="User"></param>
        /// <param name="useRate"></param>
        /// <param name="feesql"></param>
        /// <param name="DEPTGID"></param>
        /// <param name="zhaiyao"></param>
        /// <returns></returns>
        public ContentResult CreateVoucher(string VoucherDate, string UsdExrate, string User, string useRate, string feesql, string DEPTGID,string zhaiyao)
        {
            ModelObjectDB mhd = new ModelObjectDB();
            // Only Success and Message from the voucher build are sent back.
            var res = CreateDCVoucher(VoucherDate, UsdExrate, User, useRate, feesql, DEPTGID, zhaiyao);
            JsonResponse jsonResponse = new JsonResponse()
            {
                Success = res.Success,
                Message = res.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(jsonResponse) };
        }

        /// <summary>
        /// 生成凭证
        /// </summary>
        /// <param name="VoucherDate"></param>
        /// <param name="UsdExrate"></param>
        /// <param name="User"></param>
        /// <param name="useRate"></param>
        /// <param name="feesql"></param>
        /// <param name="DEPTGID"></param>
        /// <param name="zhaiyao"></param>
        /// <returns></returns>
        public DBResult CreateDCVoucher(string VoucherDate, string UsdExrate, string User, string useRate, string feesql, string DEPTGID,string zhaiyao)
        {
            DBResult result = new DBResult();
            result.Success = true;

            // The current user id from the cookie is used to look up USERNAME in [user], and that
            // name becomes the voucher's preparer.
            string userId = Convert.ToString(CookieConfig.GetCookie_UserId(Request));
            DEPTGID = SqlEscape(DEPTGID);
            // feesql arrives as the list of reimbursement ids and, after
            // Baoxiao2Controller.SqlInList, is spliced after "IN" in every query below.
            feesql = Baoxiao2Controller.SqlInList(feesql);
            #region
            
          
                Database databasenew = DatabaseFactory.CreateDatabase();
                string sqln =  string.Format(@" select USERNAME from [user] where gid= '{0}' ", SqlEscape(userId));
                object USERNAME = SqlHelper.ExecuteScalar(databasenew.ConnectionString, CommandType.Text, sqln);
                string Preparer = Convert.ToString(USERNAME);
                #endregion

                #region 凭证表头数据
                //控制会计科目
                List<CwVouitems> cwVouitems = new List<CwVouitems>();//凭证表体
                // One GUID ties together every debit line, every credit line and the voucher
                // header through ORDNO.
                string csOrdno = Guid.NewGuid().ToString();

                var cwDesign = CwVouchersDAL.GetCwDesign();
                // With no AR value in the book design the method returns at once, before any fee
                // or payment query runs.
                if (cwDesign.AR == "" || cwDesign.AR == null)
                {
                    result.Success = false;
                    result.Message = "请先设置帐套信息,才能生成凭证！";
                    return result;
                }

                // deNOTAXAMOUNT sums the debit amounts and deTAX sums the credit amounts; they
                // become the header's AMTDR and AMTCR.
                decimal deNOTAXAMOUNT = Convert.ToDecimal(0);
                decimal deTAX = Convert.ToDecimal(0);
                // Item numbers start at 1 and are shared by debit and credit lines, so credit
                // lines continue the debit numbering.
                int sItemno = 1;

                CwVouchers cwVoucher = new CwVouchers();

            #endregion

            #region 本位币

            Database database = DatabaseFactory.CreateDatabase();
            DbConnection cn = database.CreateConnection();
            try
            {
                cn.Open();
                StringBuilder str = new StringBuilder();
                // The debit query is built only when useRate is "1".
                if (useRate == "1")
                {
                    str.Append(@"  select vs.mblno,_t2.bsno,_t2.CUSTOMERNAME,_t2.jf,_t2.REASON,_t2.FEENAME,_t2.kemu,_t2.CHEQUENUM,_t2.BlockName ");
                    // CustomerDM is the CWDM value in info_client_company for the first company
                    // found for the department and for the active client whose short name matches
                    // the fee's customer.
                    str.Append(@" ,(select value from info_client_company where CompanyID=(select top 1 companyid from vw_user where deptgid='" + DEPTGID + "') ");
                    str.Append(@" and customergid=(select gid from info_client where SHORTNAME=_t2.CUSTOMERNAME and isstop=0) and fieldname='CWDM') CustomerDM");
                    str.Append(@" ,case reason when '费用' then feename ");
                    // For this one department GID the summary is built from the settlement's
                    // CUSTNO instead of its MBLNO; for example, reason 成本, MBLNO ABC and fee X
                    // give "提单号：ABC/X", while reason 费用 uses only the fee name.
                    if (DEPTGID == "959EA28A-F5BE-8126-2E9D-CAE6C5BAD033")
                    {
                        str.Append(@" else '业务编号：'+ isnull(vs.CUSTNO,'')+'/'+feename end as ZHAIYAO,  ");
                    }
                    else
                    {
                        str.Append(@" else '提单号：'+ isnull(vs.mblno,'')+'/'+feename end as ZHAIYAO,  ");
                    }

                    str.Append(@" isnull(OP.PROJECTNO,0) PROJECTNO, ic.FARCODE,  ");
                    str.Append(@" (select deptno from sys_dept where GID='" + DEPTGID + "') deptno   ");


                    str.Append(@" FROM (select _t.bsno,_t.customername, jf,reason,feename,   ");
                    // The account code is chosen from the fee reason; for 垫付 and 税 the code also
                    // depends on whether DEPTGID is one particular department GID, and 费用 is
                    // mapped through dbo.getfeegroup.
                    str.Append(@" case reason when '成本' then '520101'");
                    str.Append(@" when '垫付' then case '" + DEPTGID + "' when 'FCD03297-2B64-5B9E-C9D5-2D6B475AE932' then '12210602' else '12210601' end   ");
                    str.Append(@" when '押箱' then '12210501' when '费用' then dbo.getfeegroup(feename) ");
                    str.Append(@" when '税' then case '" + DEPTGID + "' when 'FCD03297-2B64-5B9E-C9D5-2D6B475AE932' then '2221010102' else '2221010101' end end as kemu  ");
                    str.Append(@" ,CHEQUENUM,  case reason when '成本' then  (select FINANCESOFTCODE from sys_dept where GID='" + DEPTGID + "')");
                    str.Append(@" when '垫付' then ''   when '押箱' then ''   when '费用' then   ");
                    str.Append(@" case feename when '餐费' then '02:业务板块'  when '业务招待费' then '02:业务板块'  else '109:中储业务板块' end  ");
                    str.Append(@" end as BlockName   ");

                    // Three sources are combined: fees with ISADVANCEDPAY=0 contribute their
                    // notaxamount, fees with ISADVANCEDPAY=1 contribute their full amount, and
                    // fees with ISADVANCEDPAY=0 and non-zero tax add a separate 税 row named 进项税额.
                    str.Append(@" FROM (select bsno,customername,notaxamount jf,reason,feename,CHEQUENUM from ch_fee  where  bxgid IN " + feesql + "");
                    str.Append(@" and ISADVANCEDPAY=0 ");

                    str.Append(@" union all select bsno,customername,amount jf,reason,feename,CHEQUENUM from ch_fee  where  bxgid IN " + feesql + "");
                    str.Append(@" and ISADVANCEDPAY=1 ");

                    str.Append(@" union all select bsno,customername,tax as jf,'税','进项税额',CHEQUENUM from ch_fee   where  bxgid IN " + feesql + "");
                    str.Append(@" and ISADVANCEDPAY=0 ");
                    str.Append(@"  and tax<>0  )_t  )_t2 ");


                    str.Append(@" left join vw_settlement vs on vs.bsno=_t2.bsno   ");
                    str.Append(@" left join info_client ic on ic.shortname=_t2.customername and ic.isstop=0  ");
                    // The rows come back sorted by account code, so the debit lines are numbered
                    // in that order.
                    str.Append(@" left join OA_ProjectInfo OP on OP.BLNO=vs.MBLNO order by kemu  ");
                }

                using (IDataReader row = database.ExecuteReader(CommandType.Text, str.ToString()))
                {
                while (row.Read())
                {
                    //科目处理
                    CwVouitems vitem = new CwVouitems();
                    CWAccitems cwAccitem = CwVouchersDAL.GetCwAccitems(Convert.ToString(row["kemu"]));
                    // A failed check sets Success to false but does not stop the loop; later
                    // failures overwrite Message, so only the last problem is reported, and the
                    // insert at the end is skipped.
                    if (cwAccitem.ACCID == "" || cwAccitem.ACCID == null)
                    {
                        result.Success = false;
                        result.Message = "单号:" + Convert.ToString(row["mblno"]) + " 没有对应的财务科目！";
                    }
                    #region
                    vitem.CORPID = Convert.ToString(row["FARCODE"]);
                    vitem.CUSTOMERNAME = Convert.ToString(row["CustomerDM"]);
                    vitem.BLNO = Convert.ToString(row["CHEQUENUM"]);//支票号码
                    //外代和外运IC卡充值的情况不检查客户
                    string mblno = Convert.ToString(row["MBLNO"]);
                    // These three MBLNO values get fixed customer codes, and the customer-code
                    // check below skips them.
                    if (mblno == "外代IC卡充值") { vitem.CUSTOMERNAME = "011200000057"; }
                    if (mblno == "外运IC卡充值") { vitem.CUSTOMERNAME = "011200000060"; }
                    if (mblno == "太平洋IC卡充值") { vitem.CUSTOMERNAME = "011200000021"; }
                    // A missing CustomerDM is an error only for rows that are not recharges and
                    // whose reason is not 费用.
                    if (Convert.ToString(row["CustomerDM"]) == "" && mblno != "外代IC卡充值" && mblno != "外运IC卡充值" && mblno != "太平洋IC卡充值" && Convert.ToString(row["Reason"]) != "费用")
                    {
                        result.Success = false;
                        result.Message = "单号:" + Convert.ToString(row["CUSTOMERNAME"]) + " 没有设置分公司财务代码！";
                    }
                    vitem.ACCID = cwAccitem.ACCID;
                    vitem.ACCNAME = cwAccitem.ACCNAME;
                    vitem.ORDNO = csOrdno;
                    vitem.EXPLAN = Convert.ToString(row["zhaiyao"]);
                    // Every row is given the current item number, but only non-zero lines consume
                    // it.
                    vitem.ITEMNO = sItemno;
                vitem.ISSYS = true;
                vitem.DC = "D";
                    vitem.AMTDR = Convert.ToDecimal(row["jf"]);
                    vitem.AMTCR = Convert.ToDecimal(0);
                    vitem.FCYCR = Convert.ToDecimal(0);
                    vitem.FCYDR = Convert.ToDecimal(row["jf"]);
                    vitem.FCYEXRATE = Convert.ToDecimal(1);
                    vitem.FCYNO = "RMB";
                    vitem.DEPTID = Convert.ToString(row["DEPTNO"]);
                    vitem.ITEMID = Convert.ToString(row["PROJECTNO"]);//业务编号

                    // Zero-amount rows still count toward the total, although they add nothing to
                    // it, and are left out of the voucher; for example, debit rows of 100, 0 and
                    // 50 yield items 1 and 2, with a total of 150 and sItemno at 3.
                    deNOTAXAMOUNT += vitem.AMTDR;
                    if (vitem.AMTDR != 0)
                    {
                        sItemno += 1;
                        cwVouitems.Add(vitem);
                    }

                    #endregion
                    string reason = Convert.ToString(row["reason"]);
                    string feename = Convert.ToString(row["feename"]);
                    #region
                    // Tax rows take fixed auxiliary fields whatever their reason; every other row
                    // gets its fields from the reason.
                    if (feename == "进项税额")
                    {
                        vitem.FIELD2 = Convert.ToString(row["DEPTNO"]) + ":部门";
                        vitem.FIELD1 = "03:税率";
                    }
                    else
                    {
                            // For 成本, 垫付 and 押箱, a PROJECTNO of "" or "0" (the query turns null
                            // into 0) fails the voucher, and the message shows the MBLNO or
                            // "(空白编号)" when MBLNO is empty.
                            switch (reason)
                            {
                                case "成本":
                                    if (vitem.ITEMID != "" && vitem.ITEMID != "0")
                                    {
                                        vitem.FIELD1 = Convert.ToString(row["DEPTNO"]) + ":部门";
                                        vitem.FIELD2 = vitem.ITEMID + ":业务编号";
                                        vitem.FIELD3 = Convert.ToString(row["BlockName"]) + ":中物储业务板块";
                                    }
                                    else
                                    {
                                        result.Success = false;
                                        string bl = "";
                                        if (Convert.ToString(row["mblno"]) == "")
                                        {
                                            bl = "(空白编号)";
                                        }
                                        else
                                            bl = Convert.ToString(row["mblno"]);
                                        result.Message = "单号:" + bl + " 没有设置项目编号！";
                                    }
                                    break;
                                case "垫付":
                                    if (vitem.ITEMID != "" && vitem.ITEMID != "0")
                                    {
                                        vitem.FIELD1 = Convert.ToString(row["DEPTNO"]) + ":部门";
                                        vitem.FIELD2 = vitem.CUSTOMERNAME + ":客商";
                                        vitem.FIELD3 = vitem.ITEMID + ":业务编号";
                                    }
                                    else
                                    {
                                        result.Success = false;
                                        string bl = "";
                                        if (Convert.ToString(row["mblno"]) == "")
                                        {
                                            bl = "(空白编号)";
                                        }
                                        else
                                            bl = Convert.ToString(row["mblno"]);
                                        result.Message = "单号:" + bl + " 没有设置项目编号！";
                                    }
                                    break;
                                case "押箱":
                                    if (vitem.ITEMID != "" && vitem.ITEMID != "0")
                                    {
                                        vitem.FIELD1 = Convert.ToString(row["DEPTNO"]) + ":部门";
                                        vitem.FIELD2 = vitem.CUSTOMERNAME + ":客商";
                                        vitem.FIELD3 = vitem.ITEMID + ":业务编号";
                                    }
                                    else
                                    {
                                        result.Success = false;
                                        string bl = "";
                                        if (Convert.ToString(row["mblno"]) == "")
                                        {
                                            bl = "(空白编号)";
                                        }
                                        else
                                            bl = Convert.ToString(row["mblno"]);
                                        result.Message = "单号:" + bl + " 没有设置项目编号！";
                                    }
                                    break;
                                // The 费用 reason needs no project number and sets only the
                                // department and business-block fields.
                                case "费用":
                                    vitem.FIELD1 = Convert.ToString(row["DEPTNO"]) + ":部门";
                                    vitem.FIELD3 = Convert.ToString(row["BlockName"]) + ":中物储业务板块";
                                    break;
                            }
                    }
                    #endregion

                }
                // The reader comes from database.ExecuteReader, not from cn; cn is disposed in
                // finally whatever happens.
                row.Close();
                }
            }
            finally
            {
                cn.Dispose();
            }
            #endregion
            #region 贷方
            cn = database.CreateConnection();
            try
            {
                cn.Open();
                StringBuilder str = new StringBuilder();
                if (useRate == "1")
                {
                    // The credit side reads the payment rows of the same reimbursements, joined to
                    // sys_bank on the financial code to get the account code, bank name and
                    // account.
                    str.Append(@" select obp.*,sb.subjectcode,sb.bankname,sb.codename,sb.ACCOUNT,(select deptno from sys_dept where GID='" + DEPTGID + "') deptno from OA_baoxiao_pay obp ");
                    str.Append(" left join sys_bank sb on sb.FINANCESOFTCODE=obp.FINANCIALCODE ");
                    str.Append(" where bxgid IN " + feesql + " ");
                }
                using (IDataReader row = database.ExecuteReader(CommandType.Text, str.ToString()))
                {
                while (row.Read())
                {
                    //科目处理
                    CwVouitems vitem = new CwVouitems();
                    CWAccitems cwAccitem = CwVouchersDAL.GetCwAccitems(Convert.ToString(row["subjectcode"]));
                    string bankname = Convert.ToString(row["bankname"]);
                    string FINANCIALCODE = Convert.ToString(row["FINANCIALCODE"]);
                    if (cwAccitem.ACCID == "" || cwAccitem.ACCID == null)
                    {
                        result.Success = false;
                        result.Message = "贷方:" + bankname + " 没有对应的财务科目！";
                    }
                    // The auxiliary fields depend on the resolved account ID; for the fallback
                    // branch the line is tagged with the bank account and CUSTOMERNAME is cleared.
                    if (cwAccitem.ACCID == "12210501")
                    {
                        vitem.FIELD1 = Convert.ToString(row["deptno"]) + ":部门";
                        vitem.FIELD2 = Convert.ToString(row["ACCOUNT"]) + ":客商";
                        vitem.FIELD3 = Convert.ToString(row["FINANCIALCODE"]) + ":业务编号";
                    }
                    else if (cwAccitem.ACCID == "112101")
                    {
                        vitem.FIELD1 = Convert.ToString(row["ACCOUNT"]) + ":客商";
                    }
                    else
                    {
                        vitem.FIELD1 = Convert.ToString(row["FINANCIALCODE"]) + ":银行账户";
                        vitem.CUSTOMERNAME = "";
                    }

                    vitem.ACCID = cwAccitem.ACCID;
                    vitem.ACCNAME = cwAccitem.ACCNAME;
                    vitem.ORDNO = csOrdno;
                    vitem.BLNO = Convert.ToString(row["TICKETNO"]);
                    vitem.EXPLAN = zhaiyao;
                    vitem.ITEMNO = sItemno;
                    vitem.ISSYS = true;
                    vitem.DC = "C";
                    vitem.AMTDR = Convert.ToDecimal(0);
                    vitem.AMTCR = Convert.ToDecimal(row["AMOUNT"]);
                    vitem.FCYCR = Convert.ToDecimal(row["AMOUNT"]);
                    vitem.FCYDR = Convert.ToDecimal(0);
                    vitem.FCYEXRATE = Convert.ToDecimal(1);
                    vitem.FCYNO = "RMB";
                    vitem.DEPTID = Convert.ToString(row["deptno"]);//部门编号
                    vitem.FSETTLCODE = Convert.ToString(row["SETTLEMENTTYPE"]);
                    // Each payment row always adds a credit line and uses up an item number, even
                    // when the amount is zero.
                    deTAX += vitem.AMTCR;
                    sItemno += 1;
                    cwVouitems.Add(vitem);
                }
                row.Close();
                }
            }
            finally
            {
                cn.Dispose();
            }
            #endregion
            #region 凭证表头
            cwVoucher.ORDNO = csOrdno;
            // VoucherDate must be a date string that Convert.ToDateTime can parse; otherwise an
            // exception ends the request. The year and month strings are taken from it.
            var USEDATE = Convert.ToDateTime(VoucherDate);
            cwVoucher.ACCYEAR = USEDATE.ToString("yyyy");
            cwVoucher.ACCMONTH = USEDATE.ToString("MM");
            cwVoucher.PREPARED = Preparer;
            cwVoucher.VOUDATE = USEDATE;
            cwVoucher.VKNO = cwDesign.TVW;
            cwVoucher.AMTDR = deNOTAXAMOUNT;
            cwVoucher.AMTCR = deTAX;
            string str3 = string.Format(@"SELECT top 1 * from cw_design");
            T_ALL_DA bills = new T_ALL_DA();
            DataSet ds = bills.GetAllSQL(str3);
            // A null design dataset marks the voucher as failed but does not return, so the
            // numbering call below still runs.
            if (ds == null)
            {
                result.Success = false;
                result.Message = "请先设置帐套！";

            }
            // VOUALLNO is the year, the two-digit month and the voucher number joined with no
            // separator.
            cwVoucher.VOUNO = CwVouchersDAL.getVOUNO(ds, cwVoucher.ACCYEAR, cwVoucher.ACCMONTH);
            cwVoucher.VOUALLNO = cwVoucher.ACCYEAR + cwVoucher.ACCMONTH + cwVoucher.VOUNO;
            cwVoucher.ATTACHS = cwDesign.AFFIXNO;

            cwVoucher.FCY = "";
            cwVoucher.QTY = "";
            cwVoucher.VOUPROP = "";
            cwVoucher.CHECKED = "";
            cwVoucher.ENTERED = "";
            cwVoucher.ERRMSG = "";
            cwVoucher.ISDELETE = false;
            cwVoucher.DELETEUSER = "";

            #endregion
            #region 提交报销单
            string bxstring1 = " AND BXGID in " + feesql;
            // The voucher and its lines are written only when every check passed, and
            // InsertVoucher's result then replaces the local one; the BXGID filter is passed along
            // for the reimbursement records.
            if (result.Success == true)
            {
                result = CwVouchersDAL.InsertVoucher(cwVoucher, cwVouitems, "OA_Baoxiao", cwVoucher.VOUALLNO, bxstring1, User);
              
            }
            #endregion
            return result;
        }

        /// <summary>
        /// Runs the p_op_gain_bybxgid stored procedure for one reimbursement id and always returns
        /// 0, whatever the procedure does.
        /// </summary>
        public static int p_op_gain(string bxgid)
        {
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetStoredProcCommand("p_op_gain_bybxgid");
            db.AddInParameter(cmd, "@bxgid", System.Data.DbType.String, bxgid);
            db.ExecuteNonQuery(cmd);
            return 0;
        }

        /// <summary>
        /// 设置挂账状态的费用状态
        /// </summary>
        /// <param name="BXGID"></param>
        /// <returns></returns>
        public int SetGZ(string BXGID)
        {
            // The escaped id is quoted into all four places in the batch below.
            BXGID = SqlEscape(BXGID);
            StringBuilder str = new StringBuilder();
            // Both updates are sent as one batch: fees whose cheque number matches a payment with
            // SETTLEMENTTYPE 4 get feestatus 0, and fees matching any other settlement type get 9;
            // both are limited to this BXGID.
            str.Append(" update ch_fee set feestatus=0 where ");
            str.Append(" CHEQUENUM in( select TICKETNO from OA_Baoxiao_Pay where SETTLEMENTTYPE=4 and bxgid='" + BXGID + "') ");
            str.Append(" and bxgid='" + BXGID + "' ");
            str.Append(" update ch_fee set feestatus=9 where ");
            str.Append(" CHEQUENUM in( select TICKETNO from OA_Baoxiao_Pay where SETTLEMENTTYPE<>4 and bxgid='" + BXGID + "') ");
            str.Append(" and bxgid='" + BXGID + "' ");
            return BaoxiaoDAL.SetFee(str);
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal; null is
        /// returned unchanged.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
