/*
 * Builds one accounting voucher from a set of expense-claim records and hands it to CwVouchersDAL
 * for insertion, returning the outcome as JSON to the web page. CreateVoucher is the action the
 * page calls, and CreateDCVoucher does the work. It first checks the account-set design, then
 * reads fee rows to build debit lines, then reads payment rows to build credit lines, and finally
 * fills the voucher header and numbers it. The claim-ID list in feesql is placed into each query's
 * IN clause. Every check failure only clears dbr.Success and overwrites dbr.Message, so all rows
 * are still processed and the message shows the last failure found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.Areas.Import.Models.CWAccitems;
using System.Text;
using CalbeRo.Areas.Import.DAL.CwVouchersDAL;
using HcUtility.Core;
using System.Data;
using CalbeRo.Areas.Import.Models.CwDesign;
using CalbeRo.Areas.Import.Models.CwVouitems;
using CalbeRo.Areas.Import.Models.CwVouchers;
using CalbeRo.EntityDA;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.TruckMng.Helper;
using HcUtility.Comm;
using CalbeRo.TruckMng.Comm.Cookie;
using WebSqlHelper;
using System.Data.SqlClient;
namespace CalbeRo.Areas.TruckMng.Controllers
{
    [JsonRequestBehavior] 
    public class BaoxiaoController : Controller
    {
        //
        // GET: /TruckMng/Baoxiao/

        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }

        /// <summary>
        /// Wraps CreateDCVoucher's DBResult into a JsonResponse carrying only Success and Message,
        /// serialized as the response body, so the caller sees either the insert result or the last
        /// validation message.
        /// </summary>
        public ContentResult CreateVoucher(string VoucherDate, string UsdExrate, string User, string useRate,string feesql,string DEPTGID,string zhaiyao)
        {
            ModelObjectDB mode = new ModelObjectDB();
            DBResult result = CreateDCVoucher(VoucherDate, UsdExrate, User, useRate, feesql, DEPTGID, zhaiyao);

            var msg = new JsonResponse { Success = result.Success, Message = result.Message,  };

            return new ContentResult
            {
                Content = JsonConvert.Serialize(msg)
            };

        }
        /// <summary>
        /// Returns a DBResult that stays Success = true only if every lookup and check passed; only
        /// then is InsertVoucher called, and its result replaces dbr.
        /// </summary>
        public DBResult CreateDCVoucher(string VoucherDate, string UsdExrate, string User, string useRate, string feesql, string DEPTGID, string zhaiyao)
        {
            DBResult dbr = new DBResult();
            dbr.Success = true;
            // feesql is passed through Baoxiao2Controller.SqlInList, and the result is
            // concatenated directly after IN in three debit subqueries, the credit query and the
            // insert filter.
            feesql = CalbeRo.Areas.OA.Controllers.Baoxiao2Controller.SqlInList(feesql);
            // The current user's id comes from the request cookie and is used only to look up the
            // preparer name below.
            string userid = Convert.ToString(CookieConfig.GetCookie_UserId(Request));
            Database DB = DatabaseFactory.CreateDatabase();
            //根据user 查询用户是否存在并获取用户的姓名
                string sqlExists = @" select USERNAME from [user] where gid= @gid ";

                // ExecuteScalar returns null when no user row matches, and Convert.ToString turns
                // that into an empty string, so PREPARED becomes "" instead of throwing.
                string prepared = Convert.ToString(SqlHelper.ExecuteScalar(DB.ConnectionString, CommandType.Text, sqlExists, new SqlParameter[] { new SqlParameter("@gid", userid ?? "") }));

            List<CalbeRo.Areas.Import.Models.CwVouitems.CwVouitems> CwVouitemsList = new List<Areas.Import.Models.CwVouitems.CwVouitems>();
            //生成的凭证GID
            string cwguid = Guid.NewGuid().ToString();
            //获取凭证设置的规则
            CwDesign cwm = CwVouchersDAL.GetCwDesign();
            // Without an AR value in the voucher design nothing is read or built, and the method
            // returns this failure straight away.
            if (cwm.AR == "" || cwm.AR == null)
            {
                dbr.Success = false;
                dbr.Message = "请先设置帐套信息,才能生成凭证！";
            }
            else
            {
                decimal amtdts = Convert.ToDecimal(0);
                decimal amtcrss = Convert.ToDecimal(0);
                // aa is the running line number shared by debit and credit lines. It rises only
                // when a line is actually added, so the credit lines continue the debit numbering.
                int aa = 1;

                CwVouchers Vouchers = new CwVouchers();

                #region 根据生成的凭证规则获取借方数据

                Database DbGate = DatabaseFactory.CreateDatabase();
                using (DbConnection conn = DbGate.CreateConnection())
                {
                conn.Open();

                StringBuilder sb = new StringBuilder();

                // Only the useRate "1" case builds the debit query. Each fee row gets a subject
                // code (kemu) picked by reason, a customer finance code (CustomerDM) for the
                // user's company, a summary text, a project number and the department number.
                if (useRate == "1")
                {

                    sb.Append("  select vs.mblno,_t2.bsno,_t2.CUSTOMERNAME,_t2.jf,_t2.REASON,_t2.FEENAME,_t2.kemu,_t2.CHEQUENUM,_t2.BlockName ");
                    sb.Append(" ,(select value from info_client_company where CompanyID=(select top 1 companyid from vw_user where deptgid=@DEPTGID) ");
                    sb.Append(" and customergid=(select gid from info_client where SHORTNAME=_t2.CUSTOMERNAME and isstop=0) and fieldname='CWDM') CustomerDM");
                    sb.Append(" ,case reason when '费用' then feename ");
                    // For this one department GUID the summary carries the business number CUSTNO.
                    // For all others it carries the bill number mblno. Rows with reason '费用'
                    // always use just the fee name.
                    if (DEPTGID == "959EA28A-F5BE-8126-2E9D-CAE6C5BAD033")
                    {
                        sb.Append(" else '业务编号：'+ isnull(vs.CUSTNO,'')+'/'+feename end as ZHAIYAO,  ");
                    }
                    else
                    {
                        sb.Append(" else '提单号：'+ isnull(vs.mblno,'')+'/'+feename end as ZHAIYAO,  ");                         
                    }
                    // ISNULL turns a missing project into 0, which the '成本', '垫付' and '押箱' cases
                    // below treat the same as an empty project number.
                    sb.Append(" isnull(OP.PROJECTNO,0) PROJECTNO, ic.FARCODE,  ");
                    sb.Append(" (select deptno from sys_dept where GID=@DEPTGID) deptno   ");
                    sb.Append(" FROM (select _t.bsno,_t.customername, jf,reason,feename,   ");
                        sb.Append(" case reason when '成本' then '520101'");
                            sb.Append(" when '垫付' then case @DEPTGID when 'FCD03297-2B64-5B9E-C9D5-2D6B475AE932' then '12210602' else '12210601' end   ");
                        sb.Append(" when '押箱' then '12210501' when '费用' then dbo.getfeegroup(feename) ");
                        sb.Append(" when '税' then case @DEPTGID when 'FCD03297-2B64-5B9E-C9D5-2D6B475AE932' then '2221010102' else '2221010101' end end as kemu  ");
                        sb.Append(" ,CHEQUENUM,  case reason when '成本' then  (select FINANCESOFTCODE from sys_dept where GID=@DEPTGID)");
                        sb.Append(" when '垫付' then ''   when '押箱' then ''   when '费用' then   ");
                        sb.Append(" case feename when '餐费' then '02:业务板块'  when '业务招待费' then '02:业务板块'  else '109:中储业务板块' end  ");
                        sb.Append(" end as BlockName   ");
                        // The three UNION parts set each debit amount. Rows not advance-paid give
                        // their tax-free amount, and non-zero tax adds a separate '税' row.
                        // Advance-paid rows give the full amount. For example, a 106 fee with 100
                        // tax-free and 6 tax becomes debit rows of 100 and 6.
                        sb.Append(" FROM (select bsno,customername,notaxamount jf,reason,feename,CHEQUENUM from ch_fee  where  bxgid IN " + feesql + " and ISADVANCEDPAY=0 ");
                        sb.Append(" union all select bsno,customername,amount jf,reason,feename,CHEQUENUM from ch_fee  where  bxgid IN " + feesql + " and ISADVANCEDPAY=1 ");
                        sb.Append(" union all select bsno,customername,tax as jf,'税','进项税额',CHEQUENUM from ch_fee   where  bxgid IN " + feesql + " and ISADVANCEDPAY=0 and tax<>0  )_t  )_t2 ");
                        sb.Append(" left join vw_settlement vs on vs.bsno=_t2.bsno   ");
                        sb.Append(" left join info_client ic on ic.shortname=_t2.customername and ic.isstop=0  ");
                        // Ordering by kemu keeps debit lines with the same subject together and in
                        // subject-code order in the voucher.
                        sb.Append(" left join OA_ProjectInfo OP on OP.BLNO=vs.MBLNO order by kemu  ");
                }

                DbCommand cmd = DbGate.GetSqlStringCommand(sb.ToString());
                DbGate.AddInParameter(cmd, "@DEPTGID", DbType.String, DEPTGID);
                using (IDataReader drs = DbGate.ExecuteReader(cmd))
                {
                while (drs.Read())
                {

                    // A kemu with no matching finance subject marks failure, but the line is still
                    // built so the other checks still run.
                    CWAccitems cwas = CwVouchersDAL.GetCwAccitems(Convert.ToString(drs["kemu"]));
                    if (cwas.ACCID == "" || cwas.ACCID == null)
                    {
                        dbr.Success = false;
                        dbr.Message = "单号:" + Convert.ToString(drs["mblno"]) + " 没有对应的财务科目！";
                    }
                    CwVouitems Vouitems = new CwVouitems();
                    Vouitems.CORPID = Convert.ToString(drs["FARCODE"]);
                    Vouitems.CUSTOMERNAME = Convert.ToString(drs["CustomerDM"]);
                    Vouitems.BLNO = Convert.ToString(drs["CHEQUENUM"]);//支票为单号
                    string mblnoss = Convert.ToString(drs["MBLNO"]);
                    // These three card top-up bill numbers get a fixed customer code instead of
                    // CustomerDM.
                    if (mblnoss == "外代IC卡充值") { Vouitems.CUSTOMERNAME = "011200000057"; }
                    if (mblnoss == "外运IC卡充值") { Vouitems.CUSTOMERNAME = "011200000060"; }
                    if (mblnoss == "太平洋IC卡充值") { Vouitems.CUSTOMERNAME = "011200000021"; }

                    // A missing company finance code is an error except for those three top-up
                    // rows and for '费用' rows.
                    if (Convert.ToString(drs["CustomerDM"]) == "" && mblnoss != "外代IC卡充值" && mblnoss != "外运IC卡充值" && mblnoss != "太平洋IC卡充值" && Convert.ToString(drs["Reason"]) != "费用")
                    {
                        dbr.Success = false;
                        dbr.Message = "单号:" + Convert.ToString(drs["CUSTOMERNAME"]) + " 没有设置分公司财务代码！";
                    }
                    Vouitems.ACCID = cwas.ACCID;
                    Vouitems.ACCNAME = cwas.ACCNAME;
                    Vouitems.ORDNO = cwguid;
                    Vouitems.EXPLAN = Convert.ToString(drs["zhaiyao"]);
                    // Debit lines are domestic currency only: the foreign-currency debit equals
                    // the amount, at rate 1 in RMB.
                    Vouitems.ITEMNO = aa;
                    Vouitems.ISSYS = true;
                    Vouitems.DC = "D";
                    Vouitems.AMTDR = Convert.ToDecimal(drs["jf"]);
                    Vouitems.AMTCR = Convert.ToDecimal(0);
                    Vouitems.FCYCR = Convert.ToDecimal(0);
                    Vouitems.FCYDR = Convert.ToDecimal(drs["jf"]);
                    Vouitems.FCYEXRATE = Convert.ToDecimal(1);
                    Vouitems.FCYNO = "RMB";
                    Vouitems.DEPTID = Convert.ToString(drs["DEPTNO"]);
                    Vouitems.ITEMID = Convert.ToString(drs["PROJECTNO"]);
                    amtdts = amtdts + Vouitems.AMTDR;
                    // Zero-amount rows are dropped and do not use up a line number. For example,
                    // debit rows of 50, 0 and 30 become items 1 and 2, and the first credit line
                    // is item 3.
                    if (Vouitems.AMTDR != 0)
                    {
                        aa = aa + 1;
                        CwVouitemsList.Add(Vouitems);
                    }
                    string reason = Convert.ToString(drs["reason"]);
                    string feename = Convert.ToString(drs["feename"]);
                    // The tax row's dimensions are set after the item was added to the list. This
                    // still takes effect because the list holds the same object. The continue
                    // skips the reason switch.
                    if (feename == "进项税额")
                    {
                        Vouitems.FIELD2 = Convert.ToString(drs["DEPTNO"]) + ":部门";
                        Vouitems.FIELD1 = "03:税率"; continue;
                    }
                    // FIELD1–FIELD3 hold auxiliary dimensions as "code:label" strings. Which
                    // dimensions are used, and in what slot order, depends on the reason.
                    switch (reason)
                    {
                        case "成本":
                            // A cost line needs a project number. An empty or 0 ITEMID marks
                            // failure, and the message names the bill number, or "(空白编号)" when it
                            // is blank.
                            if (Vouitems.ITEMID == "" || Vouitems.ITEMID == "0")
                            {
                                dbr.Success = false;
                                string r = "";
                                if (Convert.ToString(drs["mblno"]) == "") { r = "(空白编号)"; } else r = Convert.ToString(drs["mblno"]);
                                dbr.Message = "单号:" + r + " 没有设置项目编号！";
                            }
                            Vouitems.FIELD1 = Convert.ToString(drs["DEPTNO"]) + ":部门";
                            Vouitems.FIELD2 = Vouitems.ITEMID + ":业务编号";
                            Vouitems.FIELD3 = Convert.ToString(drs["BlockName"]) + ":中物储业务板块";
                            break;
                        // Advance-payment lines use department, customer and project as
                        // dimensions, and they need a project number.
                        case "垫付":
                            if (Vouitems.ITEMID == "" || Vouitems.ITEMID == "0")
                            {
                                dbr.Success = false;
                                string r = "";
                                if (Convert.ToString(drs["mblno"]) == "") { r = "(空白编号)"; } else r = Convert.ToString(drs["mblno"]);
                                dbr.Message = "单号:" + r + " 没有设置项目编号！";
                            }
                            Vouitems.FIELD1 = Convert.ToString(drs["DEPTNO"]) + ":部门";
                            Vouitems.FIELD2 = Vouitems.CUSTOMERNAME + ":客商";
                            Vouitems.FIELD3 = Vouitems.ITEMID + ":业务编号";
                            break;
                        // Deposit lines use the same dimensions and project check as
                        // advance-payment lines.
                        case "押箱":
                            if (Vouitems.ITEMID == "" || Vouitems.ITEMID == "0")
                            {
                                dbr.Success = false;
                                string r = "";
                                if (Convert.ToString(drs["mblno"]) == "") { r = "(空白编号)"; } else r = Convert.ToString(drs["mblno"]);
                                dbr.Message = "单号:" + r + " 没有设置项目编号！";
                            }
                            Vouitems.FIELD1 = Convert.ToString(drs["DEPTNO"]) + ":部门";
                            Vouitems.FIELD2 = Vouitems.CUSTOMERNAME + ":客商";
                            Vouitems.FIELD3 = Vouitems.ITEMID + ":业务编号";
                            break;
                        // Expense lines need no project or customer check. They use department and
                        // the block name that the query derived from the fee name.
                        case "费用":
                            Vouitems.FIELD1 = Convert.ToString(drs["DEPTNO"]) + ":部门";
                            Vouitems.FIELD3 = Convert.ToString(drs["BlockName"]) + ":中物储业务板块";
                            break;
                    }

                }
                drs.Close();
                }
                }
                #endregion

                #region 根据生成的凭证规则获取贷方数据


                //贷方
                using (DbConnection conn = DbGate.CreateConnection())
                {
                conn.Open();

                StringBuilder sb = new StringBuilder();

                if (useRate == "1")
                {

                    // Credit rows are the claims' payment records, joined to sys_bank through the
                    // financial code to get the subject code, bank name and account.
                    sb.Append(" select obp.*,sb.subjectcode,sb.bankname,sb.codename,sb.ACCOUNT,(select deptno from sys_dept where GID=@DEPTGID) deptno from OA_baoxiao_pay obp ");
                    sb.Append(" left join sys_bank sb on sb.FINANCESOFTCODE=obp.FINANCIALCODE ");
                    sb.Append(" where bxgid IN " + feesql + " ");
                    
                }

                DbCommand cmd = DbGate.GetSqlStringCommand(sb.ToString());
                DbGate.AddInParameter(cmd, "@DEPTGID", DbType.String, DEPTGID);
                using (IDataReader drss = DbGate.ExecuteReader(cmd))
                {
                while (drss.Read())
                {

                    // The credit subject comes from the bank's subject code. If there is no match
                    // the line still gets built but the voucher is marked failed.
                    CWAccitems cwas = CwVouchersDAL.GetCwAccitems(Convert.ToString(drss["subjectcode"]));
                    string bankname = Convert.ToString(drss["bankname"]);
                    string FINANCIALCODE = Convert.ToString(drss["FINANCIALCODE"]);
                    if (cwas.ACCID == "" || cwas.ACCID == null)
                    {
                        dbr.Success = false;
                        dbr.Message = "贷方:" + bankname + " 没有对应的财务科目！";
                    }
                    CwVouitems Vouitems = new CwVouitems();

                    // This account gets department, customer (ACCOUNT) and business-number
                    // (FINANCIALCODE) dimensions. Account 112101 gets only a customer dimension.
                    // Every other account is treated as a bank account, with its customer cleared.
                    if (cwas.ACCID == "12210501")////押箱
                    {
                        Vouitems.FIELD1 = Convert.ToString(drss["deptno"]) + ":部门";
                        Vouitems.FIELD2 = Convert.ToString(drss["ACCOUNT"]) + ":客商";
                        Vouitems.FIELD3 = Convert.ToString(drss["FINANCIALCODE"]) + ":业务编号";
                    }
                    else if (cwas.ACCID == "112101")////备用金
                    {
                        Vouitems.FIELD1 = Convert.ToString(drss["ACCOUNT"]) + ":客商";
                    }
                    else
                    {
                        Vouitems.FIELD1 = Convert.ToString(drss["FINANCIALCODE"]) + ":银行账户";
                        Vouitems.CUSTOMERNAME = "";
                    }
                    Vouitems.ACCID = cwas.ACCID;
                    Vouitems.ACCNAME = cwas.ACCNAME;
                    Vouitems.ORDNO = cwguid;
                    Vouitems.BLNO = Convert.ToString(drss["TICKETNO"]);
                    // Every credit line uses the caller's summary text (zhaiyao), not a text taken
                    // from the row.
                    Vouitems.EXPLAN = zhaiyao;
                    Vouitems.ITEMNO = aa;
                    Vouitems.ISSYS = true;
                    Vouitems.DC = "C";
                    Vouitems.AMTDR = Convert.ToDecimal(0);
                    Vouitems.AMTCR = Convert.ToDecimal(drss["AMOUNT"]);
                    Vouitems.FCYCR = Convert.ToDecimal(drss["AMOUNT"]);
                    Vouitems.FCYDR = Convert.ToDecimal(0);
                    Vouitems.FCYEXRATE = Convert.ToDecimal(1);
                    Vouitems.FCYNO = "RMB";
                    Vouitems.DEPTID = Convert.ToString(drss["deptno"]);
                    Vouitems.FSETTLCODE = Convert.ToString(drss["SETTLEMENTTYPE"]);
                    amtcrss = amtcrss + Vouitems.AMTCR;
                    // Unlike debit lines, credit lines are added and numbered even when AMOUNT is
                    // zero.
                    aa = aa + 1;
                    CwVouitemsList.Add(Vouitems);
                }
                drss.Close();
                }
                }
                #endregion
                Vouchers.ORDNO = cwguid;
                // Convert.ToDateTime throws a FormatException on an unparseable VoucherDate,
                // outside the Success/Message path. The year and month become the accounting
                // period.
                DateTime d = Convert.ToDateTime(VoucherDate);
                Vouchers.ACCYEAR = d.ToString("yyyy");
                Vouchers.ACCMONTH = d.ToString("MM");
                Vouchers.PREPARED = prepared;
                Vouchers.VOUDATE = d;
                // The voucher type comes from the design's TVW, and the header totals are the sums
                // added up in the two loops.
                Vouchers.VKNO = cwm.TVW;
                Vouchers.AMTDR = amtdts;
                Vouchers.AMTCR = amtcrss;
                //获取编号
                string sqls = "SELECT top 1 * from cw_design";

                T_ALL_DA cw = new T_ALL_DA();
                DataSet ds = cw.GetAllSQL(sqls);
                // If the design query returns no DataSet, this is recorded as a failure, so no
                // insert will happen.
                if (ds == null)
                {
                    dbr.Success = false;
                    dbr.Message = "请先设置帐套！";
                }
                // The full voucher number joins the four-digit year, the two-digit month and the
                // number that getVOUNO returns for that period.
                Vouchers.VOUNO = CwVouchersDAL.getVOUNO(ds, Vouchers.ACCYEAR, Vouchers.ACCMONTH);
                Vouchers.VOUALLNO = Vouchers.ACCYEAR + Vouchers.ACCMONTH + Vouchers.VOUNO;
                Vouchers.ATTACHS = cwm.AFFIXNO;
                Vouchers.FCY = "";
                Vouchers.QTY = "";
                Vouchers.VOUPROP = "";
                Vouchers.CHECKED = "";
                Vouchers.ENTERED = "";
                Vouchers.ERRMSG = "";
                Vouchers.ISDELETE = false;
                Vouchers.DELETEUSER = "";
                // This filter, built from the same claim list, is passed to InsertVoucher together
                // with the "OA_Baoxiao" table name and the full voucher number.
                string ss = " AND BXGID in "+feesql+"";
                // The insert runs only when every check above passed. Its result then becomes the
                // returned dbr.
                if (dbr.Success == true)
                {
                    dbr = CwVouchersDAL.InsertVoucher(Vouchers, CwVouitemsList, "OA_Baoxiao", Vouchers.VOUALLNO, ss, User);
                }
                
                
            }
            return dbr;
        }
    }
}
