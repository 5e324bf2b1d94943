/*
 * Serves the import area's fee screen in three ways. It lists fee rows joined with their import
 * contract and country. It builds one accounting voucher from a chosen set of fees. It sets the
 * accounting period on fees. The list path builds SQL text, reads every matching row into CRBill
 * objects through SetData, then pages the list in memory before serializing it. Voucher generation
 * reads the account settings, groups the selected fees into voucher lines, adds a balancing line
 * when the two side totals differ, and only then hands header and lines to
 * CwVouchersDAL.InsertVoucher. Each path that takes selected ids rebuilds them through SafeInList,
 * which throws on malformed input.
 */
#region 引用命名空间
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using CalbeRo.Areas.Import.Models.CRBill;//放结算单实体类的命名空间
#endregion
using CalbeRo.Areas.Import.Models.CWAccitems;
using CalbeRo.Areas.Import.Models.CwVouitems;
using CalbeRo.Areas.Import.Models.CwVouchers;
using CalbeRo.Areas.Import.Models.CwDesign;
using HcUtility.Core;
using CalbeRo.Areas.Import.DAL.CwVouchersDAL;
using Microsoft.Practices.EnterpriseLibrary.Data;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;

namespace CalbeRo.Areas.Import.Controllers
{
    /// <summary>
    /// The SQL and voucher work sits in static helpers, so CreateDCVoucher, SetFEEACCDATE and
    /// SetBusinessFEEACCDATE can run without a controller instance; the actions only wrap each
    /// DBResult into a JsonResponse returned as a ContentResult.
    /// </summary>
    public class CostRevenueController : Controller
    {
        // GET: /Import/CostRevenue/

        /// <summary>
        ///成本收入查询
        /// </summary>
        public ActionResult Index()
        {
            return View();
        }
        #region 列表查询
        /// <summary>
        /// start and limit page the full result: with start 20 and limit 10, the rows at positions
        /// 21 to 30 are returned, while totalCount still reports the size of the whole list so the
        /// grid can count pages.
        /// </summary>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // The condition passes through SqlCondition.Checked before it becomes the WHERE text;
            // an empty result adds no WHERE clause and so lists every fee row.
            var list2 = GetDataList(SqlCondition.Checked(condition),sort);
            // Paging happens in memory after every matching row has been read; the database query
            // itself is not limited.
            List<CRBill> list = list2.ToList<CRBill>().Skip(start).Take(limit).ToList<CRBill>();//分页
            // The message is fixed text because a failing query throws out of this action instead
            // of producing a failure reply.
            string strlist = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = list2.Count, bsList = list.ToList<CRBill>() });
            return new ContentResult { Content = strlist };
        }
        /// <summary>
        /// Builds one SELECT over ch_fee, left joining import_main on bsno = contractno and
        /// code_country on countryid, so a fee with no matching contract still appears with empty
        /// contract columns.
        /// </summary>
        private static List<CRBill> GetDataList(string strCondition, string sort)
        {
            StringBuilder strSql = new StringBuilder();
            // cf.GId is the fee id that the selected-id lists given to CreateVoucher and
            // SetACCDATE are matched against.
            strSql.Append(" SELECT cf.[GId],M.[ContractNo],[HTH],[seller],M.[company],[buyer],cf.feename,cf.CUSTOMERNAME,cf.AMOUNT, ");
            strSql.Append(" M.[countryid],c.country,[creator],[MainState],[ShipCompany_id], [BillNo] ,[Vessel],[Voyage], ");
            strSql.Append(" dbo.trimdate([Ex_sailingdate]) [Ex_sailingdate],dbo.trimdate([Sailingdate]) [Sailingdate], ");
            strSql.Append(" dbo.trimdate([ArrivalDate]) [ArrivalDate],dbo.trimdate([creattime]) [creattime], ");
            // Each Ref column looks up a display name in tSysEnumValue for LangId 0 under a fixed
            // EnumTypeID; when no entry matches, the subquery yields null, which SetData turns
            // into an empty string.
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=3 and EnumValueID=M.MainState) as MainStateRef, ");
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=10 and EnumValueID=M.port) as portRef, ");
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=5 and EnumValueID=M.ShipCompany_id) as ShipCompanyRef, ");
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99024 and EnumValueID=cf.feestatus) as feestatusref, ");
            strSql.Append(" (select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=cf.feetype) as feetyperef, ");
            // ISVOU is sent as the text 是 when it equals 1 and 否 otherwise, null included, so the
            // client receives display text rather than the flag.
            strSql.Append(" M.port, cf.remark,cf.ACCDATE,case cf.ISVOU when 1 then '是' else '否' end as ISVOU ,cf.VOUCHERNO ");
            // AC_AD takes one dbo.f_danhao call, while CR and DR each join two calls with
            // different second arguments using the + operator.
            strSql.Append(" ,dbo.f_danhao(cf.gid,4) [AC_AD],dbo.f_danhao(cf.gid,1)+dbo.f_danhao(cf.gid,8) CR,dbo.f_danhao(cf.gid,2)+dbo.f_danhao(cf.gid,9)  DR  ");
            strSql.Append(" FROM [dbo].[ch_fee] cf ");
            strSql.Append(" left join import_main m on cf.bsno=m.contractno ");
            strSql.Append(" left join code_country c on m.countryid=c.countryid ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                // The condition is appended as raw SQL after the joins, so it can refer to the
                // aliases cf, m and c.
                strSql.Append(" where " + strCondition);
            }
            string strSort = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);//将json格式的排序标志转换成sql可用条件            
            // When the converted sort text is empty, no ORDER BY is added and rows come back in
            // the database's own order.
            if (!string.IsNullOrEmpty(strSort))
            {
                strSql.Append(" order by " + strSort);
            }
            return SetData(strSql);
        }

        /// <summary>
        /// Runs the finished text and copies each column of each row into a new CRBill as a string;
        /// DBNull values become empty strings through Convert.ToString.
        /// </summary>
        private static List<CRBill> SetData(StringBuilder strSql)
        {
            List<CRBill> list = new List<CRBill>();           
            // CreateDatabase with no name uses the default database configured for Enterprise
            // Library.
            Database database = DatabaseFactory.CreateDatabase();
            using (System.Data.IDataReader dr = database.ExecuteReader(System.Data.CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    CRBill CR = new CRBill();
                  CR.country = Convert.ToString(dr["country"]);
                        CR.FEENAME = Convert.ToString(dr["FEENAME"]);
                        CR.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                        CR.FEETYPEREF = Convert.ToString(dr["FEETYPEREF"]);
                        CR.FEESTATUSREF = Convert.ToString(dr["FEESTATUSREF"]);
                        CR.AMOUNT = Convert.ToString(dr["AMOUNT"]);
                        CR.GId = Convert.ToString(dr["GId"]);
                        CR.ContractNo = Convert.ToString(dr["ContractNo"]);
                        CR.HTH = Convert.ToString(dr["HTH"]);
                        CR.seller = Convert.ToString(dr["seller"]);
                        CR.buyer = Convert.ToString(dr["buyer"]);
                        CR.countryid = Convert.ToString(dr["countryid"]);
                        CR.creator = Convert.ToString(dr["creator"]);
                        CR.Mainstate = Convert.ToString(dr["Mainstate"]);
                        CR.MainstateRef = Convert.ToString(dr["MainstateRef"]);
                        CR.ShipCompany_id = Convert.ToString(dr["ShipCompany_id"]);
                        CR.BillNo = Convert.ToString(dr["BillNo"]);
                        CR.Vessel = Convert.ToString(dr["Vessel"]);
                        CR.Voyage = Convert.ToString(dr["Voyage"]);
                        CR.Ex_sailingdate = Convert.ToString(dr["Ex_sailingdate"]);
                        CR.Sailingdate = Convert.ToString(dr["Sailingdate"]);
                        CR.ArrivalDate = Convert.ToString(dr["ArrivalDate"]);
                        CR.creattime = Convert.ToString(dr["creattime"]);
                        CR.port = Convert.ToString(dr["port"]);
                        CR.remark = Convert.ToString(dr["remark"]);
                        CR.portRef = Convert.ToString(dr["portRef"]);
                        CR.ShipCompanyRef = Convert.ToString(dr["ShipCompanyRef"]);
                        CR.ACCDATE = Convert.ToString(dr["ACCDATE"]);
                        CR.ISVOU = Convert.ToString(dr["ISVOU"]);
                        CR.VOUCHERNO = Convert.ToString(dr["VOUCHERNO"]);
                        // The query alias AC_AD fills the AC property.
                        CR.AC = Convert.ToString(dr["AC_AD"]);
                        CR.CR = Convert.ToString(dr["CR"]);
                        CR.DR = Convert.ToString(dr["DR"]);
                   
                    list.Add(CR);
                }
                dr.Close();
            }
            return list;

        }

        #endregion

        #region 生成凭证
        /// <summary>
        /// 生成成本收入凭证
        /// </summary>
        /// <param name="VoucherDate">凭证日期</param>
        /// <param name="UsdExrate">汇率</param>
        /// <param name="User">制单人</param>
        /// <param name="useRate">是否使用费用自身汇率</param>
        /// <param name="feesql">选中的费用Id</param>
        public ContentResult CreateVoucher(string VoucherDate, string UsdExrate, string User, string useRate, string feesql)
        {
            ModelObjectDB bll = new ModelObjectDB();
            // Exceptions from CreateDCVoucher, such as a malformed id list, an unparsable rate or
            // an unreadable date, are not caught here, so the action then returns no JSON reply.
            HcUtility.Comm.DBResult result = CreateDCVoucher(VoucherDate, UsdExrate, User, useRate, feesql);
            var jsonResponse = new CalbeRo.TruckMng.Helper.JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(jsonResponse) };
        }

        /// <summary>
        /// 生成成本收入凭证
        /// </summary>
        /// <param name="VoucherDate">凭证日期</param>
        /// <param name="UsdExrate">汇率</param>
        /// <param name="User">制单人</param>
        /// <param name="useRate">是否使用费用自身汇率</param>
        /// <param name="feesql">选中的费用Id</param>
        public static HcUtility.Comm.DBResult CreateDCVoucher(string VoucherDate, string UsdExrate, string User, string useRate, string feesql)
        {
            // Success starts true and is only switched off by the checks below. One failing row
            // therefore blocks the insert at the end, while the loop still runs to completion.
            HcUtility.Comm.DBResult result = new HcUtility.Comm.DBResult();
            result.Success = true;
            string Hth = "";
            List<CwVouitems> CwVouitemlist = new List<CwVouitems>();

            // A fresh GUID string goes into ORDNO of the header and of every line, tying them
            // together as one voucher.
            string Periods = System.Guid.NewGuid().ToString();
            //根据账套取出默认会计科目
            CwDesign CwDesignmodel = CwVouchersDAL.GetCwDesign();
            // All five account codes must be non-empty; otherwise the method returns before
            // reading any fee, and nothing is written.
            if (CwDesignmodel.AR == "" || CwDesignmodel.AR == null || CwDesignmodel.AP == "" || CwDesignmodel.AP == null || CwDesignmodel.ARFC == "" || CwDesignmodel.ARFC == null || CwDesignmodel.APFC == "" || CwDesignmodel.APFC == null || CwDesignmodel.MBINCOME == "" || CwDesignmodel.MBINCOME == null)
            {
                result.Success = false;
                result.Message = "请先设置帐套信息,才能生成凭证！";
                return result;
            }

            // Lines start on the AR or AP account and switch to ARFC or APFC when the currency is
            // foreign, while the MBINCOME account is used only by the balancing line.
            CWAccitems ARModel = CwVouchersDAL.GetCwAccitems(CwDesignmodel.AR);//应收
            CWAccitems ARFCModel = CwVouchersDAL.GetCwAccitems(CwDesignmodel.ARFC);//应收外币
            CWAccitems APModel = CwVouchersDAL.GetCwAccitems(CwDesignmodel.AP);//应付
            CWAccitems APFCModel = CwVouchersDAL.GetCwAccitems(CwDesignmodel.APFC);//应付外币
            CWAccitems mbIncoecle = CwVouchersDAL.GetCwAccitems(CwDesignmodel.MBINCOME);

            // These totals add up the local amount of every fee type 1 line and every fee type 2
            // line respectively; they decide both the balancing line and the header amounts.
            decimal AmountCRAR = Convert.ToDecimal(0); //应收合计
            decimal AmountCRAP = Convert.ToDecimal(0); //应付合计
            // Line numbers start at 1 and rise by one per grouped row; the balancing line takes
            // the next number.
            int itmNo = 1; //凭证明细内部序号
            CwVouchers CwVouchersmodel = new CwVouchers();
            #region CwVouchers
            Database db = DatabaseFactory.CreateDatabase();
            using (System.Data.Common.DbConnection conn = db.CreateConnection())
            {
                conn.Open();

                StringBuilder sbSql = new StringBuilder();
                // With useRate "1", each group's local amount hj multiplies every fee by its own
                // EXCHANGERATE, then sums and rounds to 2 places. Grouping by EXCHANGERATE keeps
                // fees with different rates on separate lines.
                if (useRate == "1")
                {
                    sbSql.Append("SELECT m.HTH,FEETYPE");
                    // FAPCODE and FARCODE take the first info_client row whose SHORTNAME equals
                    // the customer name; with no match they are null and are later read as empty
                    // strings.
                    sbSql.Append(", FAPCODE=(select top 1 FAPCODE from info_client where SHORTNAME=c.CUSTOMERNAME) ");
                    sbSql.Append(", FARCODE=(select top 1 FARCODE from info_client where SHORTNAME=c.CUSTOMERNAME) ");
                    sbSql.Append(",c.CUSTOMERNAME,c.EXCHANGERATE,c.CURRENCY,c.ISADVANCEDPAY,SUM(c.AMOUNT) AS je,cast(round(SUM(c.AMOUNT*c.EXCHANGERATE),2) as numeric(20,2)) AS hj");
                    // SafeInList throws ArgumentException when feesql is not a parenthesised list
                    // or holds no ids, so the whole call fails without a voucher.
                    sbSql.Append(",c.EXCHANGERATE From ch_fee c left join Import_main m on (m.ContractNo=c.bsno) WHERE c.GId IN " + SafeInList(feesql));
                    sbSql.Append(" GROUP BY m.HTH,c.FEETYPE,c.CUSTOMERNAME,c.EXCHANGERATE,c.CURRENCY,c.ISADVANCEDPAY");
                    // Descending FEETYPE order puts type 2 rows before type 1 rows, and the line
                    // numbers follow that order.
                    sbSql.Append(" ORDER BY c.FEETYPE desc,c.CURRENCY,c.CUSTOMERNAME");
                }
                else
                {
                    // UsdExrate is parsed and written back with the invariant culture, so a value
                    // such as 6.9 reaches SQL with a dot; null or non-numeric text throws before
                    // the fee query runs.
                    string rateText = decimal.Parse(UsdExrate, NumberStyles.Float, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                    sbSql.Append("SELECT m.HTH,FEETYPE");
                    sbSql.Append(", FAPCODE=(select top 1 FAPCODE from info_client where SHORTNAME=c.CUSTOMERNAME) ");
                    sbSql.Append(", FARCODE=(select top 1 FARCODE from info_client where SHORTNAME=c.CUSTOMERNAME) ");
                    // Here hj applies the single given rate to every fee regardless of currency:
                    // fees of 100 and 50 at rate 6.9 give je 150 and hj 1035.00. RMB lines below
                    // use je and ignore hj.
                    sbSql.Append(",c.CUSTOMERNAME,c.EXCHANGERATE,c.CURRENCY,c.ISADVANCEDPAY,SUM(c.AMOUNT) AS je,cast(round(SUM(c.AMOUNT*" + rateText + "),2) as numeric(20,2)) AS hj,");
                    sbSql.Append(rateText + " as EXCHANGERATE From ch_fee c left join Import_main m on (m.ContractNo=c.bsno) WHERE c.GId IN " + SafeInList(feesql));
                    // Grouping still includes each fee's stored EXCHANGERATE, so fees differing
                    // only in that rate stay on separate lines even though they share the given
                    // rate.
                    sbSql.Append(" GROUP BY m.HTH,c.FEETYPE,c.CUSTOMERNAME,c.EXCHANGERATE,c.CURRENCY,c.ISADVANCEDPAY");
                    sbSql.Append(" ORDER BY c.FEETYPE desc,c.CURRENCY,c.CUSTOMERNAME");
                }
               
                using (System.Data.IDataReader dr = db.ExecuteReader(System.Data.CommandType.Text, sbSql.ToString()))
                {
                    while (dr.Read())
                    {
                        CwVouitems CwVouitemsmodel = new CwVouitems();
                        // HTH is cut to 25 characters before it fills BLNO and the explanation;
                        // the variable keeps the last row's value for the balancing line.
                        Hth = Convert.ToString(dr["HTH"]);
                        if(Hth.Length>25)
                        {
                            Hth = Hth.Substring(0, 25);
                        }
                        CwVouitemsmodel.ORDNO = Periods;
                        CwVouitemsmodel.BLNO = Hth;

                        string explan="合同号:" + Hth + "  " + Convert.ToString(dr["CUSTOMERNAME"]);
                        CwVouitemsmodel.EXPLAN = explan;
                        CwVouitemsmodel.ITEMNO = itmNo;
                        CwVouitemsmodel.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                       
                        #region 借方数据
                        // Fee type 1 fills the debit side. A type other than 1 or 2 still adds a
                        // line carrying only order, bill, explanation, number and customer, with
                        // no account or amounts and no effect on the totals.
                        if (Convert.ToString(dr["FEETYPE"]) == "1")
                        {
                            
                            CwVouitemsmodel.ACCID = ARModel.ACCID;
                            CwVouitemsmodel.ACCNAME = ARModel.ACCNAME;
                            // Only 借 and 贷 are mapped to D and C here; any other DC text leaves
                            // the line's DC unset, unlike the type 2 branch, which copies it
                            // through.
                            if (ARModel.DC == "借")
                            {
                                CwVouitemsmodel.DC = "D";
                            }
                            else if (ARModel.DC == "贷")
                            {
                                CwVouitemsmodel.DC = "C";
                            }
                            // A customer with no FARCODE marks the result failed, but the row is
                            // still processed; when several customers lack codes, the message
                            // names the last one.
                            if (Convert.ToString(dr["FARCODE"]) == "")
                            {
                                result.Success = false;
                                result.Message = "客户:" + Convert.ToString(dr["CUSTOMERNAME"]) + "没有设置对应的财务代码！";
                            }
                            CwVouitemsmodel.CORPID = Convert.ToString(dr["FARCODE"]);
                            // For USD the local debit is hj and the foreign debit je, and the line
                            // moves to the ARFC account.
                            if (Convert.ToString(dr["CURRENCY"]) == "USD")
                            {
                              
                                CwVouitemsmodel.AMTDR = Convert.ToDecimal(dr["hj"]);
                                CwVouitemsmodel.AMTCR = Convert.ToDecimal(0);
                                CwVouitemsmodel.FCYCR = Convert.ToDecimal(0);
                                CwVouitemsmodel.FCYDR = Convert.ToDecimal(dr["je"]);
                                CwVouitemsmodel.FCYEXRATE = Convert.ToDecimal(dr["EXCHANGERATE"]);
                                CwVouitemsmodel.FCYNO = "USD";
                                AmountCRAR = AmountCRAR + Convert.ToDecimal(dr["hj"]);
                                CwVouitemsmodel.ACCID = ARFCModel.ACCID;
                                CwVouitemsmodel.ACCNAME = ARFCModel.ACCNAME;

                            }
                            else if (Convert.ToString(dr["CURRENCY"]) != "USD" && Convert.ToString(dr["CURRENCY"]) != "RMB")
                            {
                                
                                CwVouitemsmodel.AMTDR = Convert.ToDecimal(dr["hj"]);
                                CwVouitemsmodel.AMTCR = Convert.ToDecimal(0);
                                CwVouitemsmodel.FCYCR = Convert.ToDecimal(0);
                                CwVouitemsmodel.FCYDR = Convert.ToDecimal(dr["je"]);
                                CwVouitemsmodel.FCYEXRATE = Convert.ToDecimal(dr["EXCHANGERATE"]);
                                CwVouitemsmodel.FCYNO = Convert.ToString(dr["CURRENCY"]);
                                AmountCRAR = AmountCRAR + Convert.ToDecimal(dr["hj"]);
                                CwVouitemsmodel.ACCID = ARFCModel.ACCID;
                                CwVouitemsmodel.ACCNAME = ARFCModel.ACCNAME;
                            }
                            else
                            {
                                
                                // RMB lines use the plain sum je as the local amount, carry no
                                // foreign amount or rate, and stay on the AR account.
                                CwVouitemsmodel.AMTDR = Convert.ToDecimal(dr["je"]);
                                CwVouitemsmodel.AMTCR = Convert.ToDecimal(0);
                                CwVouitemsmodel.FCYCR = Convert.ToDecimal(0);
                                CwVouitemsmodel.FCYDR = Convert.ToDecimal(0);
                                CwVouitemsmodel.FCYEXRATE = Convert.ToDecimal(0);
                                CwVouitemsmodel.FCYNO = "RMB";
                                AmountCRAR = AmountCRAR + Convert.ToDecimal(dr["je"]);
                            }
                        }
                        #endregion


                        #region 贷方数据
                        else if (Convert.ToString(dr["FEETYPE"]) == "2")
                        {
                            CwVouitemsmodel.ACCID = APModel.ACCID;
                            CwVouitemsmodel.ACCNAME = APModel.ACCNAME;
                            // 借 and 贷 become D and C; any other DC text is copied unchanged.
                            CwVouitemsmodel.DC = APModel.DC == "借" ? "D" : APModel.DC == "贷" ? "C" : APModel.DC;
                           
                            if (Convert.ToString(dr["FAPCODE"]) == "")
                            {
                                result.Success = false;
                                result.Message = "客户:" + Convert.ToString(dr["CUSTOMERNAME"]) + "没有设置对应的财务代码！";
                            }
                            CwVouitemsmodel.CORPID = Convert.ToString(dr["FAPCODE"]);
                            if (Convert.ToString(dr["CURRENCY"]) == "USD")
                            {
                                CwVouitemsmodel.AMTCR = Convert.ToDecimal(dr["hj"]);
                                CwVouitemsmodel.AMTDR = Convert.ToDecimal(0);
                                CwVouitemsmodel.FCYDR = Convert.ToDecimal(0);
                                CwVouitemsmodel.FCYCR = Convert.ToDecimal(dr["je"]);
                                CwVouitemsmodel.FCYEXRATE = Convert.ToDecimal(dr["EXCHANGERATE"]);
                                CwVouitemsmodel.FCYNO = "USD";
                                AmountCRAP = AmountCRAP + Convert.ToDecimal(dr["hj"]);
                                CwVouitemsmodel.ACCID = APFCModel.ACCID;
                                CwVouitemsmodel.ACCNAME = APFCModel.ACCNAME;

                            }
                            else if (Convert.ToString(dr["CURRENCY"]) != "USD" && Convert.ToString(dr["CURRENCY"]) != "RMB")
                            {
                               
                                CwVouitemsmodel.AMTCR = Convert.ToDecimal(dr["hj"]);
                                CwVouitemsmodel.AMTDR = Convert.ToDecimal(0);
                                CwVouitemsmodel.FCYDR = Convert.ToDecimal(0);
                                CwVouitemsmodel.FCYCR = Convert.ToDecimal(dr["je"]);
                                CwVouitemsmodel.FCYEXRATE = Convert.ToDecimal(dr["EXCHANGERATE"]);
                                CwVouitemsmodel.FCYNO = Convert.ToString(dr["CURRENCY"]);
                                AmountCRAP = AmountCRAP + Convert.ToDecimal(dr["hj"]);
                                CwVouitemsmodel.ACCID = APFCModel.ACCID;
                                CwVouitemsmodel.ACCNAME = APFCModel.ACCNAME;

                            }
                            else
                            {
                                CwVouitemsmodel.AMTCR = Convert.ToDecimal(dr["je"]);
                                CwVouitemsmodel.AMTDR = Convert.ToDecimal(0);
                                CwVouitemsmodel.FCYCR = Convert.ToDecimal(0);
                                CwVouitemsmodel.FCYDR = Convert.ToDecimal(0);
                                CwVouitemsmodel.FCYEXRATE = Convert.ToDecimal(0);
                                CwVouitemsmodel.FCYNO = "RMB";
                                AmountCRAP = AmountCRAP + Convert.ToDecimal(dr["je"]);
                            }


                        }
                        #endregion
                        itmNo = itmNo + 1;
                        CwVouitemlist.Add(CwVouitemsmodel);
                    }
                    dr.Close();
                    // 成本收入相差添加凭证明细
                    if (AmountCRAR != AmountCRAP)
                    {
                        CwVouitems CwVouitemsmodel = new CwVouitems();
                       
                        CwVouitemsmodel.ORDNO = Periods;
                        // BLNO and the explanation reuse the HTH of the last row read.
                        CwVouitemsmodel.BLNO = Hth;
                        CwVouitemsmodel.EXPLAN = "合同号：" + Hth;
                        CwVouitemsmodel.ITEMNO = itmNo;
                        CwVouitemsmodel.ACCID = mbIncoecle.ACCID;
                        CwVouitemsmodel.ACCNAME = mbIncoecle.ACCNAME;
                        CwVouitemsmodel.DC = mbIncoecle.DC == "借" ? "D" : mbIncoecle.DC == "贷" ? "C" : mbIncoecle.DC;
                        CwVouitemsmodel.AMTCR = Convert.ToDecimal(AmountCRAR - AmountCRAP);
                        CwVouitemsmodel.AMTDR = Convert.ToDecimal(0);
                        CwVouitemsmodel.FCYCR = Convert.ToDecimal(0);
                        CwVouitemsmodel.FCYDR = Convert.ToDecimal(0);
                        CwVouitemsmodel.FCYEXRATE = Convert.ToDecimal(0.00);
                        CwVouitemsmodel.FCYNO = "RMB";
                        CwVouitemlist.Add(CwVouitemsmodel);

                    }
                }
                //生成成本收入收入凭证
              
                CwVouchersmodel.ORDNO = Periods;
                // Convert.ToDateTime reads VoucherDate with the current culture and throws on text
                // it cannot parse; this happens after the fee query and before any insert.
                DateTime dtVoucherDate = Convert.ToDateTime(VoucherDate);
                // ACCYEAR is four digits and ACCMONTH two digits with a leading zero; both later
                // form VOUALLNO.
                CwVouchersmodel.ACCYEAR = dtVoucherDate.ToString("yyyy");
                CwVouchersmodel.ACCMONTH = dtVoucherDate.ToString("MM");
                CwVouchersmodel.PREPARED = User;
                CwVouchersmodel.VOUDATE = dtVoucherDate;
                CwVouchersmodel.VKNO = CwDesignmodel.TVW;
                // Both header amounts take the larger of the two totals, so 1035 against 800 sets
                // both to 1035.
                if (AmountCRAR >= AmountCRAP)
                {
                    CwVouchersmodel.AMTDR = AmountCRAR;
                    CwVouchersmodel.AMTCR = AmountCRAR;
                }
                else
                {
                    CwVouchersmodel.AMTDR = AmountCRAP;
                    CwVouchersmodel.AMTCR = AmountCRAP;
                }
                CalbeRo.EntityDA.T_ALL_DA da = new CalbeRo.EntityDA.T_ALL_DA();
                // The first cw_design row is passed to getVOUNO; a null DataSet only marks the
                // result failed, and the number is still requested with it.
                System.Data.DataSet ds = da.GetAllSQL("SELECT top 1 * from cw_design");
                if (ds == null)
                {
                    result.Success = false;
                    result.Message = "没有设置账套信息！";

                }
                CwVouchersmodel.VOUNO = CwVouchersDAL.getVOUNO(ds, CwVouchersmodel.ACCYEAR, CwVouchersmodel.ACCMONTH);//凭证序号，同一会计年月生成
                // VOUALLNO is the plain text join of year, month and VOUNO, and is also passed to
                // InsertVoucher.
                CwVouchersmodel.VOUALLNO = CwVouchersmodel.ACCYEAR + CwVouchersmodel.ACCMONTH + CwVouchersmodel.VOUNO;
                CwVouchersmodel.ATTACHS = CwDesignmodel.AFFIXNO;
                // The remaining header text fields are set to empty strings and ISDELETE to false
                // rather than left null.
                CwVouchersmodel.FCY = "";
                CwVouchersmodel.QTY = "";
                CwVouchersmodel.VOUPROP = "";
                CwVouchersmodel.CHECKED = "";
                CwVouchersmodel.ENTERED = "";
                CwVouchersmodel.ERRMSG = "";
                CwVouchersmodel.ISDELETE = false;
                CwVouchersmodel.DELETEUSER = "";
            }
                #endregion
            //打完凭证编辑之后更新业务的信息
            string where = " AND GId in " + SafeInList(feesql);
            // Nothing is inserted when an earlier check failed; the result then carries that
            // failure message instead of the DAL's.
            if (result.Success) { result = CwVouchersDAL.InsertVoucher(CwVouchersmodel, CwVouitemlist, "ch_fee", CwVouchersmodel.VOUALLNO, where, User); }

            return result;
        }
        #endregion
        #region 设置会计期间
        /// <summary>
        /// 会计期间
        /// </summary>
        /// <param name="ACCDATE">会计期间</param>
        /// <param name="feesql">选中的费用Id</param>
        public ContentResult SetACCDATE(string ACCDATE,string feesql)
        {
            ModelObjectDB bll = new ModelObjectDB();
            // Delegates to SetFEEACCDATE, which matches the selected fees by GId, and reports its
            // DBResult as JSON.
            HcUtility.Comm.DBResult result = SetFEEACCDATE(ACCDATE, feesql);
            var jsonResponse = new CalbeRo.TruckMng.Helper.JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(jsonResponse) };
        }
        /// <summary>
        /// 按查询条件串设置会计期间
        /// </summary>
        /// <param name="ACCDATE">会计期间</param>
        /// <param name="condition">查询条件串</param>
        public ContentResult SetAllACCDATE(string ACCDATE, string condition)
        {
            ModelObjectDB bll = new ModelObjectDB();
            // The whole condition string, after SqlCondition.Checked, goes to the DAL, so every
            // ch_fee row it matches gets the period, not only selected rows.
            HcUtility.Comm.DBResult result = CwVouchersDAL.SetAllACCDATE(ACCDATE, "ch_fee", SqlCondition.Checked(condition));
            var jsonResponse = new CalbeRo.TruckMng.Helper.JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(jsonResponse) };
        }


        /// <summary>
        /// 按选中的业务设置会计期间
        /// </summary>
        /// <param name="ACCDATE">会计期间</param>
        /// <param name="feesql">选中的业务编号</param>
        public ContentResult SetBusinessACCDATE(string ACCDATE, string feesql)
        {
            ModelObjectDB bll = new ModelObjectDB();
            // Delegates to SetBusinessFEEACCDATE, where the list holds business numbers rather
            // than fee ids.
            HcUtility.Comm.DBResult result = SetBusinessFEEACCDATE(ACCDATE, feesql);
            var jsonResponse = new CalbeRo.TruckMng.Helper.JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = CalbeRo.TruckMng.Helper.JsonConvert.Serialize(jsonResponse) };
        }
        /// <summary>
        /// 按选中的费用设置会计期间
        /// </summary>
        /// <param name="ACCDATE">会计期间</param>
        /// <param name="feesql">选中的费用Id</param>
        public static HcUtility.Comm.DBResult SetFEEACCDATE(string ACCDATE,string feesql)
        {
            // The condition begins with AND and names fees by GId; SafeInList throws before the
            // DAL is reached if the list is malformed.
            string where = " AND GId in " + SafeInList(feesql) ;
            HcUtility.Comm.DBResult result = CwVouchersDAL.SetFEEACCDATE(ACCDATE, "ch_fee", where);
            return result;
        }

        /// <summary>
        /// 按选中的业务设置费用的会计期间
        /// </summary>
        /// <param name="ACCDATE">会计期间</param>
        /// <param name="feesql">选中的业务编号</param>
        public static HcUtility.Comm.DBResult SetBusinessFEEACCDATE(string ACCDATE, string feesql)
        {
            // Matches fees by BSNO rather than GId, and only those with feestatus 0, 8 or 9 whose
            // accdate is null or empty, so fees that already have a period are left alone.
            string where = " AND BSNO in " + SafeInList(feesql) + " and feestatus in(0,8,9) and isnull(accdate,'')=''";
            HcUtility.Comm.DBResult result = CwVouchersDAL.SetFEEACCDATE(ACCDATE, "ch_fee", where);
            return result;
        }

        /// <summary>
        /// 将选中的编号列表重建为带引号的 IN 列表
        /// </summary>
        private static string SafeInList(string list)
        {
            // A null list is treated as empty text, so it fails the parenthesis check below.
            string text = (list ?? "").Trim();
            // The text must start with ( and end with ); anything else, blank input included,
            // throws ArgumentException.
            if (!text.StartsWith("(") || !text.EndsWith(")")) throw new ArgumentException("feesql");
            // Each comma-separated item is trimmed of spaces and outer quotes, doubled quotes are
            // collapsed, then every quote is doubled, and empty items are dropped: (a,
            // 'b',,'O''Neil') yields a, b and O''Neil.
            var items = text.TrimStart('(').TrimEnd(')').Split(',').Select(s => s.Trim().Trim('\'').Replace("''", "'").Replace("'", "''")).Where(s => s.Length > 0).ToList();
            // A list holding only commas, quotes or spaces leaves no items and throws as well.
            if (items.Count == 0) throw new ArgumentException("feesql");
            // The items are rejoined inside single quotes, so the example above becomes
            // ('a','b','O''Neil').
            return "('" + string.Join("','", items) + "')";
        }
        #endregion
    }
}
