/*
 * Serves the screens for management fee documents, which have a header (C_Mmb) and detail lines
 * (C_MBodymb), and turns selected documents into an accounting voucher. The read actions filter
 * through SqlCondition.Checked and return JSON with success, message and root fields. Save and
 * Delete act on the header and its details together, and assign or release the document number.
 * CreateDCVoucher reads joined header and detail rows ordered by Feeid and builds a voucher header
 * with one entry per document plus one entry per detail line. The voucher is written only if every
 * lookup along the way succeeded.
 */
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Helper.Repository;
using HcUtility.Core;
using HcUtility.Comm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.Mvc;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;
using CalbeRo.Areas.Account.DAL.Chfee_management;
using CalbeRo.Areas.Account.Models.Chfee_management;
using CalbeRo.MvcShipping.DAL.MsSysBillNoSet;
using CalbeRo.MvcShipping.Models.MsSysBillNoSet;
using CalbeRo.Areas.CommMng.DAL;
namespace CalbeRo.Areas.Account.Controllers
{
    [CalbeRo.TruckMng.Helper.JsonRequestBehavior]
    public class Chfee_managementController : Controller
    {

        #region 视图交互界面

        /// <summary>
        /// Index, Edit and CMView only render their views; the grids and forms get their data from
        /// the JSON actions further down.
        /// </summary>
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult Edit()
        {
            return View();
        }

        public ActionResult CMView()
        {
            return View();
        }

        #endregion

        #region 查询数据

        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        {
            // The whole filtered list is loaded and then paged in memory, so totalfkProperty is
            // the full count. For example, start=20 and limit=10 against 35 rows returns rows 21
            // to 30 with a total of 35.
            List<C_Mmb> list = Chfee_managementDAL.GetDataList(SqlCondition.Checked(condition));
            var q = list.Skip(start).Take(limit);
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", totalfkProperty = list.Count, root = q.ToList() });
            return new ContentResult { Content = json };
        }
        /// <summary>
        /// 单传进 Handle和查询条件
        /// </summary>
        /// <param name="handle">handle</param>
        /// <param name="condition">查询条件</param>
        /// <returns>返回结果</returns>
        public ContentResult GetData(string handle, string condition)
        {
            // m stays null unless handle is "edit" and the query finds a row. With several matches
            // only the first is used.
            C_Mmb m = null;
            List<C_Mmb> list;
            if (handle == "edit")
            {
                list = Chfee_managementDAL.GetDataList(SqlCondition.Checked(condition));
                if (list.Count > 0)
                    m = list[0];
            }
            // For any handle other than "edit", or when nothing matched, the form gets a freshly
            // constructed C_Mmb with its default values, so root is never null.
            if (m == null)
            {
                m = new C_Mmb();
            }
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", root = m });
            return new ContentResult { Content = json };
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="opstatus">操作状态</param>
        /// <param name="data">主表数据</param>
        /// <param name="FeeBody">明细数据</param>
        /// <param name="FeeDelBody">删除的明细数据</param>
        /// <returns>返回结果</returns>
        public ContentResult Save(string opstatus, string data, string FeeBody, string FeeDelBody)
        {
            C_Mmb m = JsonConvert.Deserialize<C_Mmb>(data);
            // FeeBody holds the detail lines to insert or update; FeeDelBody holds the lines
            // removed in the editor. Both are deserialized before opstatus is examined, so they
            // are needed for every operation.
            List<C_MBodymb> slist = JsonConvert.Deserialize<List<C_MBodymb>>(FeeBody);
            //修改时的部分，保存时，先从数组中删除
            List<C_MBodymb> delList = JsonConvert.Deserialize<List<C_MBodymb>>(FeeDelBody);

            // Only "add" and "edit" are recognised; any other opstatus value marks the header for
            // deletion.
            if (opstatus == "add")
            {
                m.DbOperationType = DbOperationType.Insert;
                m.ModelUIStatus = "I";

                // The numbering rule is looked up by the bill name '管理费用' for the company stored
                // in the session. If it has a BILLTYPE, the number is built from the trimmed
                // string forms of CREATEDATE and ACCDATE. Otherwise PubSysDAL.GetBillNo with code
                // "0205" supplies it.
                SysBillNoSet pModel = MsSysBillNoSetDAL.GetData("OPLBNAME='管理费用'", Convert.ToString(Session["COMPANYID"]), "");
                if (pModel.BILLTYPE != "")
                    m.Feeid = MsSysBillNoSetDAL.GetBillNo(pModel, m.CREATEDATE.ToString().Trim(), m.ACCDATE.ToString().Trim(),"","");
                else
                    m.Feeid = PubSysDAL.GetBillNo("0205");
            }
            else if (opstatus == "edit")
            {
                // On edit the Feeid that came from the client is kept, so the reload after saving
                // finds the same document.
                m.DbOperationType = DbOperationType.Update;
                m.ModelUIStatus = "E";
            }
            else
            {
                //删除
                m.DbOperationType = DbOperationType.Delete;
            }
           
            ModelObjectRepository repository = new ModelObjectRepository();

            // The header, its changed detail lines and its removed detail lines go to a single
            // repository.Save call. Its DBResult decides the Success and Message sent back.
            DBResult result = repository.Save(m,  ModelObjectConvert<C_MBodymb>.ToModelObjectList(slist),
                ModelObjectConvert<C_MBodymb>.ToModelObjectList(delList));

            // The response carries the header re-read by Feeid, with single quotes doubled and
            // null treated as an empty string, so the form gets the stored values, including a
            // newly assigned number.
            JsonResponse response = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message,
                Data = Chfee_managementDAL.GetData("CM.Feeid='" + (m.Feeid ?? "").Replace("'", "''") + "'")
            };

            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }
        #endregion

        #region 删除
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="data">要删除的模型</param>
        /// <param name="USERID">用户</param>
        /// <returns>JSON</returns>
        public ContentResult Delete(string data, string USERID)
        {
            C_Mmb m = JsonConvert.Deserialize<C_Mmb>(data);

            ModelObjectDB db = new ModelObjectDB();
            // The header is deleted first. The detail lines and the bill number are cleared only
            // when that succeeds, so a failed header delete leaves everything in place.
            DBResult result = db.Delete(m);

            if (result.Success)
            {
                Chfee_managementDAL.DeleteDetail(m.Feeid);
                // Releasing the number through DeleteBsNo follows the detail delete and uses the
                // same Feeid.
                MsSysBillNoSetDAL.DeleteBsNo(m.Feeid, "");
            }

            JsonResponse response = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }
        #endregion

        #region 获取费用明细
        public ContentResult GetFeeList( string condition)
        {
            string sql = SqlCondition.Checked(condition);
            // Detail lines are not paged: totalfkProperty always equals the number of rows
            // returned in root.
            List<C_MBodymb> list = Chfee_managementDAL.GetBodyList(sql);
            string json = JsonConvert.Serialize(new { success = true, message = "查询成功", totalfkProperty = list.Count, root = list.ToList() });
            return new ContentResult { Content = json };
        }
        #endregion
        #region 生成凭证
        /// <summary>
        /// 生成凭证
        /// </summary>
        /// <param name="VoucherDate">凭证日期</param>
        /// <param name="UsdExrate">对应的汇率</param>
        /// <param name="User">制单人</param>
        /// <param name="useRate">是否使用费用单的汇率</param>
        /// <param name="feesql">费用单号范围</param>
        /// <returns>JSON</returns>
        public ContentResult CreateVoucher(string VoucherDate, string UsdExrate,string User,string useRate,string feesql)
        {
            ModelObjectDB db = new ModelObjectDB();
            // All the work happens in the static CreateDCVoucher; this action only wraps its
            // DBResult into a JsonResponse.
            DBResult result =CreateDCVoucher(VoucherDate,UsdExrate,User,useRate,feesql);
                
            
            JsonResponse response = new JsonResponse
            {
                Success = result.Success,
                Message = result.Message
            };
            return new ContentResult { Content = JsonConvert.Serialize(response) };
        }

        /// <summary>
        /// 自动生成凭证
        /// 
        /// </summary>
        /// <param name="VoucherDate">凭证日期</param>
        /// <param name="UsdExrate">对应的汇率</param>
        /// <param name="User">制单人</param>
        /// <param name="useRate">是否使用费用单的汇率</param>
        /// <param name="feesql">费用单号范围</param>
        /// <returns></returns>
        public static DBResult CreateDCVoucher(string VoucherDate,string UsdExrate,string User,string useRate,string feesql)
        {
            // result starts as successful. Each later check may set Success to false and overwrite
            // Message, so the last failure found is the one reported. Rows keep being processed
            // after a failure, but the voucher is not inserted.
            DBResult result = new DBResult();
            // The fee id list is checked before anything else. Invalid input throws
            // ArgumentException instead of returning a failed result. The same text is later
            // spliced into the query and into the condition passed to InsertVoucher.
            feesql = FeeIdList(feesql);

            result.Success = true;
            string ss = "";
            //凭证明细
            List<CalbeRo.Areas.Import.Models.CwVouitems.CwVouitems> CwVouitems = new List<Areas.Import.Models.CwVouitems.CwVouitems>();
            // ordno is a new GUID that links the voucher header to every entry created in this
            // call.
            string ordno = Guid.NewGuid().ToString();
            //帐套设置参数
            CalbeRo.Areas.Import.Models.CwDesign.CwDesign cwDesign = CalbeRo.Areas.Import.DAL.CwVouchersDAL.CwVouchersDAL.GetCwDesign();
            // A null or empty AR in the account set setup stops the whole process before any
            // database read.
            if (cwDesign.AR == "" || cwDesign.AR == null)
            {
                result.Success = false;
                result.Message = "请先设置帐套信息,才能生成凭证！";
            }
            else
            {
                // amtdr and amtcr total every debit and credit amount placed on entries; they
                // become the voucher header totals.
                decimal amtdr = Convert.ToDecimal(0);
                decimal amtcr = Convert.ToDecimal(0);
                // itemno numbers the entries 1, 2, 3 and so on in the order they are added,
                // covering both document entries and detail entries.
                int itemno=1;
                CalbeRo.Areas.Import.Models.CwVouchers.CwVouchers vou = new Areas.Import.Models.CwVouchers.CwVouchers();
                Microsoft.Practices.EnterpriseLibrary.Data.Database Database = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
                System.Data.Common.DbConnection Connection = Database.CreateConnection();
                // The finally block disposes the connection even if the query, the reading or the
                // date conversion throws.
                try
                {
                    Connection.Open();
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();

                    // With useRate "1" each document's own EXCHANGERATE is used. Any other value
                    // applies the UsdExrate passed in to every row. In both cases mhj is the
                    // detail AMOUNT times the rate and hj is the header AMOUNT times the rate,
                    // each rounded to 2 decimals. For example, 150 at 6.8 gives 1020.00.
                    if (useRate == "1")
                    {
                        sb.Append("SELECT c.Feeid,c.CUSTOMERSIDE");
                        // The payable and receivable codes come from the first info_client row
                        // whose SHORTNAME matches CUSTOMERSIDE. With no match the column is
                        // DBNull, which Convert.ToString turns into "", the value the checks below
                        // test for.
                        sb.Append(", FAPCODE=(select top 1 FAPCODE from info_client where SHORTNAME=c.CUSTOMERSIDE) ");
                        sb.Append(", FARCODE=(select top 1 FARCODE from info_client where SHORTNAME=c.CUSTOMERSIDE) ");
                        sb.Append(",c.FEENAME,c.AMOUNT,cast(round(c.AMOUNT*m.EXCHANGERATE,2) as numeric(20,2)) AS mhj,m.FEETYPE,m.OPERATORSIDE,m.CURRENCY,m.AMOUNT AS je,cast(round(m.AMOUNT*m.EXCHANGERATE,2) as numeric(20,2)) AS hj");
                        sb.Append(",m.EXCHANGERATE From ch_fee_Mbody c left join ch_fee_management m on (m.Feeid=c.Feeid) WHERE c.Feeid IN " + feesql);
                        // Ordering by Feeid is required because a document entry is produced only
                        // when Feeid differs from the previous row. Without it, one document's
                        // lines could be split and its entry repeated.
                        sb.Append(" order by c.Feeid ");
                    }
                    else
                    {
                        decimal usdRate;
                        // An unparsable UsdExrate leaves usdRate at 0, which makes every converted
                        // amount 0. The invariant culture keeps the decimal point as "." in the
                        // SQL text whatever the server culture is.
                        decimal.TryParse(UsdExrate, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out usdRate);
                        string rateText = usdRate.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        sb.Append("SELECT c.Feeid,c.CUSTOMERSIDE");
                        sb.Append(", FAPCODE=(select top 1 FAPCODE from info_client where SHORTNAME=c.CUSTOMERSIDE) ");
                        sb.Append(", FARCODE=(select top 1 FARCODE from info_client where SHORTNAME=c.CUSTOMERSIDE) ");
                        sb.Append(",c.FEENAME,c.AMOUNT,cast(round(c.AMOUNT*" +rateText+ ",2) as numeric(20,2)) AS mhj,m.FEETYPE,m.OPERATORSIDE,m.CURRENCY,m.AMOUNT AS je,cast(round(m.AMOUNT*" + rateText + ",2) as numeric(20,2)) AS hj,");
                        // The rate is also returned as a column named EXCHANGERATE, so the reading
                        // code below works the same for both queries.
                        sb.Append(rateText +" as EXCHANGERATE From ch_fee_Mbody c left join ch_fee_management m on (m.Feeid=c.Feeid) WHERE c.Feeid IN " + feesql);
                        sb.Append(" order by c.Feeid ");
                    }

                    using (System.Data.IDataReader Read = Database.ExecuteReader(System.Data.CommandType.Text, sb.ToString()))
                    {

                        while (Read.Read())
                        {  
                        // ss holds the last Feeid seen; the first row of each document creates
                        // that document's own entry.
                        if (ss != Convert.ToString(Read["Feeid"]))
                        {
                            ss = Convert.ToString(Read["Feeid"]);

                            //先生成代码为OPERATORSIDE的。是借方
                            
                            CalbeRo.Areas.Import.Models.CWAccitems.CWAccitems cw = CalbeRo.Areas.Import.DAL.CwVouchersDAL.CwVouchersDAL.GetCwAccitems(Convert.ToString(Read["OPERATORSIDE"]));
                            // A missing account flags a failure, but the entry is still built and
                            // added so that the remaining rows are checked as well.
                            if (cw.ACCID == "")
                            {
                                result.Success = false;
                                result.Message = "单号:"+ Convert.ToString(Read["Feeid"])+"费用项目没有对应的财务科目！";
                            }
                            Import.Models.CwVouitems.CwVouitems cwitem = new Areas.Import.Models.CwVouitems.CwVouitems();
                            cwitem.ACCID = cw.ACCID;
                            cwitem.ACCNAME = cw.ACCNAME;
                            cwitem.ORDNO = ordno; //凭证表关键字
                            cwitem.BLNO = Convert.ToString(Read["Feeid"]);
                            cwitem.EXPLAN = "费用单号：" + Convert.ToString(Read["Feeid"]);
                            cwitem.ITEMNO = itemno;
                            cwitem.ISSYS = true;


                            // An account direction of 借 maps to D and 贷 maps to C; any other value
                            // leaves DC unset.
                            if ( cw.DC == "借")
                            {
                                cwitem.DC = "D";
                            }
                            else if( cw.DC == "贷")
                            {
                                cwitem.DC = "C";
                            }

                            // FEETYPE "1" puts the document amount on the debit side and "2" on
                            // the credit side. With any other type no amount is set, yet the entry
                            // is still added and numbered.
                            if (Convert.ToString(Read["FEETYPE"]) == "1")
                            {
                                // For RMB the entry holds je, the header AMOUNT, at rate 1 with no
                                // foreign amount. Any other currency books hj as the local amount,
                                // je as the foreign amount, and labels the entry "USD".
                                if (Convert.ToString(Read["CURRENCY"]) == "RMB")
                                {
                                    cwitem.AMTDR = Convert.ToDecimal(Read["je"]);
                                    cwitem.AMTCR = Convert.ToDecimal(0);
                                    cwitem.FCYCR = Convert.ToDecimal(0);
                                    cwitem.FCYDR = Convert.ToDecimal(0);
                                    cwitem.FCYEXRATE = Convert.ToDecimal(1);
                                    cwitem.FCYNO = "RMB";
                                    amtdr += Convert.ToDecimal(Read["je"]);
                                }
                                else
                                {
                                    cwitem.AMTDR = Convert.ToDecimal(Read["hj"]);
                                    cwitem.AMTCR = Convert.ToDecimal(0);
                                    cwitem.FCYCR = Convert.ToDecimal(0);
                                    cwitem.FCYDR = Convert.ToDecimal(Read["je"]);
                                    cwitem.FCYEXRATE = Convert.ToDecimal(Read["EXCHANGERATE"]);
                                    cwitem.FCYNO = "USD"; 
                                    amtdr += Convert.ToDecimal(Read["hj"]);
                                }
                            }
                            else if(Convert.ToString(Read["FEETYPE"]) == "2")
                            {
                                if (Convert.ToString(Read["CURRENCY"]) == "RMB")
                                {
                                    cwitem.AMTDR = Convert.ToDecimal(0);
                                    cwitem.AMTCR = Convert.ToDecimal(Read["je"]);
                                    cwitem.FCYCR = Convert.ToDecimal(0);
                                    cwitem.FCYDR = Convert.ToDecimal(0);
                                    cwitem.FCYEXRATE = Convert.ToDecimal(1);
                                    cwitem.FCYNO = "RMB";
                                    amtcr += Convert.ToDecimal(Read["je"]);
                                }
                                else
                                {
                                    cwitem.AMTDR = Convert.ToDecimal(0);
                                    cwitem.AMTCR = Convert.ToDecimal(Read["hj"]);
                                    cwitem.FCYCR = Convert.ToDecimal(Read["je"]);
                                    cwitem.FCYDR = Convert.ToDecimal(0);
                                    cwitem.FCYEXRATE = Convert.ToDecimal(Read["EXCHANGERATE"]);
                                    cwitem.FCYNO = "USD"; 
                                    amtcr += Convert.ToDecimal(Read["hj"]);
                                }
                            }
                            itemno++;
                            CwVouitems.Add(cwitem);

                        }
                            //然后再生成明细分录

                        CalbeRo.Areas.Import.Models.CWAccitems.CWAccitems cw1 = CalbeRo.Areas.Import.DAL.CwVouchersDAL.CwVouchersDAL.GetCwAccitems( Convert.ToString(Read["FEENAME"]));
                        if (cw1.ACCID == "")
                        {
                            result.Success = false;
                            result.Message = "单号:" + Convert.ToString(Read["Feeid"]) + "费用项目没有对应的财务科目！";
                        }
                        Import.Models.CwVouitems.CwVouitems cwitemcr = new Areas.Import.Models.CwVouitems.CwVouitems();
                        cwitemcr.ACCID = cw1.ACCID;
                        cwitemcr.ACCNAME = cw1.ACCNAME;
                        cwitemcr.ORDNO = ordno; //凭证表关键字
                        cwitemcr.BLNO = Convert.ToString(Read["Feeid"]);
                        cwitemcr.EXPLAN = cw1.ACCNAME;
                        cwitemcr.ITEMNO = itemno;
                        cwitemcr.ISSYS = true;

                        if (cw1.DC == "借")
                        {
                            cwitemcr.DC = "D";
                        }
                        else if (cw1.DC == "贷")
                        {
                            cwitemcr.DC ="C";
                        }
                        // For FEETYPE "2" the detail is a debit and takes the receivable code
                        // FARCODE plus the customer name. A blank CUSTOMERSIDE skips the code
                        // check altogether.
                        if (Convert.ToString(Read["FEETYPE"]) == "2")
                        {
                            if (Convert.ToString(Read["CUSTOMERSIDE"]) != "")
                            {
                                    if (Convert.ToString(Read["FARCODE"]) == "")
                                    {
                                        result.Success = false;
                                        result.Message = "单号:" + Convert.ToString(Read["Feeid"]) + "客户没有设置对应的财务代码！";
                                    }
                                    else
                                    {
                                        cwitemcr.CORPID = Convert.ToString(Read["FARCODE"]);
                                        cwitemcr.CUSTOMERNAME = Convert.ToString(Read["CUSTOMERSIDE"]);

                                    }
                            }
                            // Detail amounts use the line AMOUNT, or mhj for foreign currency.
                            // Debits match credits only when the lines add up to the header. For
                            // example, at 6.8 a 300 header gives hj 2040.00, and lines of 100 and
                            // 200 give 680.00 + 1360.00.
                            if (Convert.ToString(Read["CURRENCY"]) == "RMB")
                            {
                            cwitemcr.AMTDR = Convert.ToDecimal(Read["AMOUNT"]);
                            cwitemcr.AMTCR = Convert.ToDecimal(0);
                            cwitemcr.FCYCR = Convert.ToDecimal(0);
                            cwitemcr.FCYDR = Convert.ToDecimal(0);
                            cwitemcr.FCYEXRATE = Convert.ToDecimal(1);
                            cwitemcr.FCYNO = "RMB"; 
                                amtdr += Convert.ToDecimal(Read["AMOUNT"]);
                            }
                            else
                            {
                                cwitemcr.AMTDR = Convert.ToDecimal(Read["mhj"]);
                                cwitemcr.AMTCR = Convert.ToDecimal(0);
                                cwitemcr.FCYCR = Convert.ToDecimal(0);
                                cwitemcr.FCYDR = Convert.ToDecimal(Read["AMOUNT"]);
                                cwitemcr.FCYEXRATE = Convert.ToDecimal(Read["EXCHANGERATE"]);
                                cwitemcr.FCYNO = "USD"; 
                                amtdr += Convert.ToDecimal(Read["mhj"]);
                            }
                        }
                        else if (Convert.ToString(Read["FEETYPE"]) == "1")
                        {
                            if (Convert.ToString(Read["CUSTOMERSIDE"]) != "")
                            {
                                if (Convert.ToString(Read["FAPCODE"]) == "")
                                {
                                    result.Success = false;
                                    result.Message = "单号:" + Convert.ToString(Read["Feeid"]) + "客户没有设置对应的财务代码！";
                                }
                                else
                                     {
                                cwitemcr.CORPID = Convert.ToString(Read["FAPCODE"]);
                                     }
                            }
                            if (Convert.ToString(Read["CURRENCY"]) == "RMB")
                            { 
                                cwitemcr.AMTDR = Convert.ToDecimal(0);
                            cwitemcr.AMTCR = Convert.ToDecimal(Read["AMOUNT"]);
                            cwitemcr.FCYCR = Convert.ToDecimal(0);
                            cwitemcr.FCYDR = Convert.ToDecimal(0);
                            cwitemcr.FCYEXRATE = Convert.ToDecimal(1);
                            cwitemcr.FCYNO = "RMB"; 
                                amtcr += Convert.ToDecimal(Read["AMOUNT"]);
                            }
                            else
                            {
                            cwitemcr.AMTDR = Convert.ToDecimal(0);
                                cwitemcr.AMTCR = Convert.ToDecimal(Read["mhj"]);
                            cwitemcr.FCYCR = Convert.ToDecimal(Read["AMOUNT"]);
                            cwitemcr.FCYDR = Convert.ToDecimal(0);
                            cwitemcr.FCYEXRATE = Convert.ToDecimal(Read["EXCHANGERATE"]);
                            cwitemcr.FCYNO = "USD"; 
                                amtcr += Convert.ToDecimal(Read["mhj"]);
                            }
                            }
                            // The counter advances for every detail entry, including entries whose
                            // FEETYPE matched neither branch.
                            itemno++;
                        CwVouitems.Add(cwitemcr);

                        }
                        Read.Close();
                    }
                    vou.ORDNO = ordno; //凭证表关键字
                    // VoucherDate must be parseable by Convert.ToDateTime, otherwise it throws
                    // here. The year is formatted with four digits and the month with two.
                    DateTime vd= Convert.ToDateTime( VoucherDate);
                    
                    vou.ACCYEAR = vd.ToString("yyyy");
                    vou.ACCMONTH = vd.ToString("MM");
                    vou.PREPARED = User;
                    vou.VOUDATE = vd;
                    //先赋值 日期类型，年月类型 ，，
                    vou.VKNO = cwDesign.TVW;
                    vou.AMTDR = amtdr;
                    vou.AMTCR = amtcr;
                    //找到凭证号编码规则获取凭证号
                    CalbeRo.EntityDA.T_ALL_DA TA = new CalbeRo.EntityDA.T_ALL_DA();

                    // A null dataset from cw_design flags a failure, but getVOUNO is still called
                    // with it.
                    System.Data.DataSet dt = TA.GetAllSQL("SELECT top 1 * from cw_design");
                   if (dt == null) { result.Success = false;result.Message = "没有设置账套信息！"; }
                    vou.VOUNO = CalbeRo.Areas.Import.DAL.CwVouchersDAL.CwVouchersDAL.getVOUNO(dt,vou.ACCYEAR, vou.ACCMONTH);
                    // The full voucher number joins the four-digit year, the two-digit month and
                    // VOUNO.
                    vou.VOUALLNO = vou.ACCYEAR + vou.ACCMONTH + vou.VOUNO;


                    vou.ATTACHS = cwDesign.AFFIXNO;
                    vou.FCY = "";
                    vou.QTY = "";
                    vou.VOUPROP = "";
                    vou.CHECKED = "";
                    vou.ENTERED = "";
                    vou.ERRMSG = "";
                    vou.ISDELETE = false;
                    vou.DELETEUSER = "";

                }
                finally
                {
                    if (Connection != null) Connection.Dispose();
                }
                // The validated id list becomes an AND condition that InsertVoucher receives
                // together with the table name ch_fee_management.
                string sql = " AND Feeid in " + feesql;
                //保存凭证
                if (result.Success)
                {
                    // The insert happens only when no failure was flagged, and its own DBResult
                    // replaces result.
                    result = CalbeRo.Areas.Import.DAL.CwVouchersDAL.CwVouchersDAL.InsertVoucher(vou, CwVouitems, "ch_fee_management", vou.VOUALLNO, sql, User);
                }
            }
            return result;
        }

        /// <summary>
        /// 费用单号范围: 只认带引号的单号列表 ('单号','单号'), 其余拒绝
        /// </summary>
        private static string FeeIdList(string feesql)
        {
            // Accepted input is a parenthesised, comma-separated list of single-quoted ids with
            // optional whitespace, where a quote inside an id is written as ''. So "('A1','B''2')"
            // passes, while "A1", "()" and null are rejected.
            if (!Regex.IsMatch(feesql ?? "", @"^\s*\(\s*'(?:[^']|'')*'(?:\s*,\s*'(?:[^']|'')*')*\s*\)\s*$")) throw new ArgumentException("费用单号范围无效: " + feesql);
            return feesql;
        }
        #endregion
    }
}
