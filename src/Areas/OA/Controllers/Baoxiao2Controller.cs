/*
 * Handles expense reimbursement forms keyed by BXGID, together with their fee lines, payment lines
 * and the financial voucher built from them. Every action returns a JSON string made by
 * JsonConvert.Serialize. Reads go to Baoxiao2.BaoxiaoDAL. Save merges two posted JSON halves into
 * one header and hands the header, plus the fee and payment add and delete lists, to
 * ModelObjectRepository. Delete and SetGZ run raw SQL on ch_fee and OA_Baoxiao_Pay.
 * CreateDCVoucher builds debit lines from ch_fee and credit lines from OA_Baoxiao_Pay for a set of
 * BXGIDs. Every literal placed in SQL text goes through SqlQuote or SqlInList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using CalbeRo.TruckMng.Helper;
using CalbeRo.Areas.OA.Models;
using CalbeRo.Areas.OA.Models.Baoxiao;
using HcUtility.Comm;
using HcUtility.Core;
using CalbeRo.TruckMng.Helper.Repository;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.Areas.CommMng.DAL;
using WebSqlHelper;
using System.Data.SqlClient;
using CalbeRo.Areas.Import.Models.CwVouchers;
using CalbeRo.Areas.Import.Models.CwVouitems;
using CalbeRo.Areas.Import.Models.CwDesign;
using CalbeRo.Areas.Import.DAL.CwVouchersDAL;
using System.Text;
using CalbeRo.Areas.Import.Models.CWAccitems;
using CalbeRo.EntityDA;
using CalbeRo.Areas.OA.DAL;
using CalbeRo.Areas.OA.DAL.Baoxiao2;
using CalbeRo.Areas.OA.Models.Comm;
using Baoxiao2 = CalbeRo.Areas.OA.DAL.Baoxiao2;
using Cookie = CalbeRo.TruckMng.Comm.Cookie;

namespace CalbeRo.Areas.OA.Controllers
{
    [JsonRequestBehavior]
    public class Baoxiao2Controller : Controller
    {
        
        #region 视图

        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }
        #endregion

        #region 代码
        /// <summary>
        /// The whole filtered list is loaded and then paged in memory, so totalCount is the full
        /// count and not the page size. For example, with 35 rows, start=20 and limit=10 return
        /// rows 21 to 30 with totalCount 35. A start past the end returns an empty page and still
        /// reports 35.
        /// </summary>
        public ContentResult GetDataList(int start, int limit, string sort, string condition)
        { 
            List<Baoxiao2mb> dataList = Baoxiao2.BaoxiaoDAL.GetDataList(condition);

            IEnumerable<Baoxiao2mb> pageData = dataList.Skip(start).Take(limit);
            string data = JsonConvert.Serialize(new
            {
                success = true,
                message = "查询成功",
                totalCount = dataList.Count,
                data = pageData.ToList()
            });
            return new ContentResult { Content = data };
        }

        /// <summary>
        /// Data is only loaded when handle is "edit", and then only the first matching row is used.
        /// Any other handle, or an edit with no match, still returns success with an empty
        /// Baoxiaomb.
        /// </summary>
        public ContentResult GetData(string handle, string condition)
        {
            Baoxiaomb Ddata = null;
            if (handle == "edit")
            {
                
                List<Baoxiao2mb> dataList = Baoxiao2.BaoxiaoDAL.GetDataList(condition);
                if (dataList.Count > 0) Ddata = dataList[0];
            }
            if (Ddata == null)
            { 
                //编辑:无数据情形下如果返回false，页面无法打开(有警告提示)	
                Ddata = new Baoxiaomb();
            }
            string data = JsonConvert.Serialize(new { success = true, message = "查询成功", data = Ddata });
            return new ContentResult { Content = data };
        }

        public ContentResult GetFeeList(string BXGID)
        {
            // The DAL receives a bare predicate here, and the BXGID is quoted with SqlQuote.
            List<Models.Comm.MsChFee> dataList = Baoxiao2.BaoxiaoDAL.GetFeeList("BXGID='" + SqlQuote(BXGID) + "'");
            string data = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = dataList.Count, data = dataList.ToList() });
            return new ContentResult { Content = data };
        }

        public ContentResult GetPayList(string BXGID)
        {
            List<BXPaymb> dataList = Baoxiao2.BaoxiaoDAL.GetPayList(BXGID);
            string data = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = dataList.Count, data = dataList.ToList() });
            return new ContentResult { Content = data };
        }

        /// <summary>
        /// Only fees not yet attached to a form (BXGID null or empty) with feetype 2 are returned.
        /// The bsno subquery is compared with "=", so the query fails when vw_settlement has more
        /// than one row for the MBLNO. When it has none, the result is empty.
        /// </summary>
        public ContentResult GetThisFee(string MBLNO)
        {
            //feestatus=1表示已发送
            List<MsChFeeAmount> dataList = Baoxiao2.BaoxiaoDAL.GetAmountList(" C.BSNO=(select bsno from vw_settlement where mblno='" + SqlQuote(MBLNO) + "') and c.feetype=2 and c.feestatus=1 and (BXGID is null or BXGID='')");
            string data = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = dataList.Count, data = dataList.ToList() });
            return new ContentResult { Content = data };
        }

        public ContentResult GetBSNO(string COMPANYID)
        {
            List<BSNOmb> dataList = Baoxiao2.BaoxiaoDAL.GetBSNO(COMPANYID);
            string data = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = dataList.Count, data = dataList.ToList() });
            return new ContentResult { Content = data };
        }

        public ContentResult GetAllBSNO(string condition)
        {
            List<BSNOmb> dataList = Baoxiao2.BaoxiaoDAL.GetAllBSNO(condition);
            string data = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = dataList.Count, data = dataList.ToList() });
            return new ContentResult { Content = data };
        }
        
        public ContentResult GetTruckMBLNO(string COMPANYID)
        {
            List<BSNOmb> dataList = Baoxiao2.BaoxiaoDAL.GetTruckMBLNO("");
            string data = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = dataList.Count, data = dataList.ToList() });
            return new ContentResult { Content = data };
        }

        public ContentResult GetTruckBSNO(string MBLNO)
        {
            // Unlike GetFeeList, this filter string carries its own "where" keyword.
            List<BSNOmb> dataList = Baoxiao2.BaoxiaoDAL.GetTruckBSNO(" where MBLNO='" + SqlQuote(MBLNO) + "'");
            string data = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = dataList.Count, data = dataList.ToList() });
            return new ContentResult { Content = data };
        }

        public ContentResult GetBaoXiao2Body(string condition)
        {
            List<BaoXiao2Bodymb> dataList = Baoxiao2.BaoxiaoDAL.GetBaoXiao2Body(condition);
            string data = JsonConvert.Serialize(new { success = true, message = "查询成功", totalCount = dataList.Count, data = dataList.ToList() });
            return new ContentResult { Content = data };
        }

        #region 保存，删除
        public ContentResult Save(string opstatus, string data, string data2, string FeeBody, string FeeDelBody, string Paybody, string PayDelbody)
        {
            
            // The two JSON objects are joined into one. Every "}" in data becomes "," and every
            // "{" in data2 is removed, so {"a":1} plus {"b":2} gives {"a":1,"b":2}. This works
            // only when both are flat objects, because braces inside nested values are rewritten
            // too.
            Baoxiao2mb model = JsonConvert.Deserialize<Baoxiao2mb>(data.Replace("}", ",") + data2.Replace("{",""));
            List<BaoXiao2Bodymb> modelBody = JsonConvert.Deserialize<List<BaoXiao2Bodymb>>(FeeBody);
            List<BaoXiao2Bodymb> modelBodyDel = JsonConvert.Deserialize<List<BaoXiao2Bodymb>>(FeeDelBody);
            List<BXPaymb> payBody = JsonConvert.Deserialize<List<BXPaymb>>(Paybody);
            List<BXPaymb> payBodyDel = JsonConvert.Deserialize<List<BXPaymb>>(PayDelbody);
            // AMOUNT is forced to "0" on every save, whatever the client sent.
            model.AMOUNT = "0";
            // Any opstatus other than "add" or "edit" is treated as a delete.
            if (opstatus == "add")
            {
                model.DbOperationType = DbOperationType.Add;
                model.ModelUIStatus = "I";
                // A new form gets its BXGID from PubSysDAL.GetBillNo and its creator from the
                // user-name cookie. On edit, the BXGID in the posted JSON identifies the row.
                model.BXGID = PubSysDAL.GetBillNo("0401");
                model.CREATEUSER = Cookie.CookieConfig.GetCookie_UserName(Request);
            }
            else if (opstatus == "edit")
            {
                model.DbOperationType = DbOperationType.Edit;
                model.ModelUIStatus = "E";
            }
            else
            {

                model.DbOperationType = DbOperationType.Delete;
            }
            ModelObjectRepository repository = new ModelObjectRepository();
            // The arguments are, in order: the header, the added or changed fee lines, the deleted
            // fee lines, the payment lines and the deleted payment lines.
            DBResult dbresult = repository.Save(model, ModelObjectConvert<BaoXiao2Bodymb>.ToModelObjectList(modelBody), ModelObjectConvert<BaoXiao2Bodymb>.ToModelObjectList(modelBodyDel), ModelObjectConvert<BXPaymb>.ToModelObjectList(payBody), ModelObjectConvert<BXPaymb>.ToModelObjectList(payBodyDel));

            #region 输出
            // The form is re-read by BXGID after saving, so the client gets the stored values
            // rather than its own input.
            JsonResponse response = new JsonResponse
            {
                Success = dbresult.Success,
                Message = dbresult.Message,
                Data = Baoxiao2.BaoxiaoDAL.GetData("BX.BXGID='" + SqlQuote(model.BXGID) + "'")
            };

            return new ContentResult { Content = JsonConvert.Serialize(response) };
            #endregion

        }

        public ContentResult Delete(string data, string USERID)
        {
            Baoxiaomb model = JsonConvert.Deserialize<Baoxiaomb>(data);
            //这样做是为了通过SQL删除数据时效率快
            string strBXGID = model.BXGID;

            ModelObjectDB mod = new ModelObjectDB();

            // The extra statements are passed in this order. First, ch_fee rows of this form with
            // no jkgid are deleted. Next, the remaining rows, which have a jkgid, are detached by
            // clearing BXGID and resetting feestatus and settlement to 0. Last, the form's payment
            // rows are deleted. The delete must come before the update: otherwise the update would
            // clear BXGID on every row first, and the delete would then find nothing.
            DBResult dbresult = mod.Delete(model, USERID, true, new string[] { " delete from ch_fee where BXGID ='" + SqlQuote(model.BXGID) + "' and isnull(jkgid,'')=''  ", "update ch_fee set BXGID='',feestatus=0,settlement=0 where BXGID='" + SqlQuote(model.BXGID) + "'", "delete from OA_Baoxiao_Pay where BXGID='" + SqlQuote(model.BXGID) + "'" });
            #region 输出
            JsonResponse response = new JsonResponse
            {
                Success = dbresult.Success,
                Message = dbresult.Message
            };

            return new ContentResult { Content = JsonConvert.Serialize(response) };


            #endregion
        }

        #endregion
        #region 支出
        /// <summary>
        /// success is true only when the DAL reports more than zero affected items, and that count
        /// is returned as data. The message text is the same either way.
        /// </summary>
        public ContentResult AddJKFee(string BXGID, string FeeList)
        {
            int i = 0;
            i = Baoxiao2.BaoxiaoDAL.AddJKFee(BXGID, FeeList);
            bool f = false;
            if (i > 0)
            {
                f = true;
            }
            string data = JsonConvert.Serialize(new { success = f, message = "查询成功", data = i });
            return new ContentResult { Content = data };
        }

        /// <summary>
        /// Same result rule as AddJKFee: success only when the count is above zero.
        /// </summary>
        public ContentResult DelJKFee(string FeeList)
        {
            int i = 0;
            i = Baoxiao2.BaoxiaoDAL.DelJKFee(FeeList);
            bool f = false;
            if (i > 0)
            {
                f = true;
            }
            string data = JsonConvert.Serialize(new { success = f, message = "查询成功", data = i });
            return new ContentResult { Content = data };
        }
        #endregion

        #region 生成凭证
       
        #region AR Yeco

        

        /// <summary>
        /// Thin wrapper that turns the DBResult from CreateDCVoucher into a JSON response.
        /// </summary>
        public ContentResult CreateVoucher(string VoucherDate, string UsdExrate, string User, string useRate,string feesql,string DEPTGID,string zhaiyao)
        {
            HcUtility.Core.ModelObjectDB mod = new ModelObjectDB();

            DBResult dbresult = CreateDCVoucher(VoucherDate, UsdExrate, User, useRate,feesql,DEPTGID,zhaiyao);
            
            #region 输出
            JsonResponse response = new JsonResponse
            {
                Success = dbresult.Success,
                Message = dbresult.Message
            };

            return new ContentResult { Content = JsonConvert.Serialize(response) };
            #endregion
        }
        /// <summary>
        /// dbresult starts as successful. Each failed check only sets Success to false and
        /// overwrites Message, so processing goes on and the last error found is the one reported.
        /// The voucher is inserted at the end only if no check failed.
        /// </summary>
        public DBResult CreateDCVoucher(string VoucherDate, string UsdExrate, string User, string useRate, string feesql, string DEPTGID, string zhaiyao)
        {
            DBResult dbresult = new DBResult();
            dbresult.Success = true;
            // Normalises the posted list of form ids into a quoted IN list, for example "(A, 'B')"
            // becomes "('A','B')". The same list is used by both queries and by the final insert.
            feesql = SqlInList(feesql);
            
            System.Data.DataSet ds;
            string USERID = Convert.ToString(Cookie.CookieConfig.GetCookie_UserId(base.Request));
            Database db = DatabaseFactory.CreateDatabase();
            // The preparer's name is looked up from the user-id cookie. With no matching row,
            // ExecuteScalar gives null and Convert.ToString turns it into an empty string.
            string sqlStr1 = string.Concat(" select USERNAME from [user] where gid= '", SqlQuote(USERID), "' ");

            object Prepared = SqlHelper.ExecuteScalar(db.ConnectionString, CommandType.Text, sqlStr1);
            string User1 = Convert.ToString(Prepared);
            List<CwVouitems> voList = new List<CwVouitems>();
            // One new GUID ties the voucher header to all of its lines.
            string ORDNO = System.Guid.NewGuid().ToString();
            CwDesign ccModel = CwVouchersDAL.GetCwDesign();
            // Without an AR setting, nothing else runs and the method returns the failure.
            if (ccModel.AR == "" || ccModel.AR == null)
            {
                dbresult.Success = false;
                dbresult.Message = "请先设置帐套信息,才能生成凭证！";
            }
            else
            {
                decimal AMTDR = System.Convert.ToDecimal(0);
                decimal AMTCR = System.Convert.ToDecimal(0);
                int ITEMNO = 1;
                CwVouchers ccVou = new CwVouchers();
                Database db1 = DatabaseFactory.CreateDatabase();
                System.Data.Common.DbConnection conn = db1.CreateConnection();
                try
                {
                    conn.Open();
                    StringBuilder strSql2 = new StringBuilder();
                    // The debit query is only built when useRate is "1".
                    if (useRate == "1")
                    {
                        // The innermost union yields one row per amount to debit. Non-advanced
                        // fees use notaxamount, advance-paid fees use amount, and non-advanced
                        // fees with nonzero tax add a separate row with reason 税 and feename 进项税额.
                        // For example, a non-advanced fee with notaxamount 100 and tax 6 gives
                        // rows of 100 and 6.
                        strSql2.Append("  select vs.mblno,_t2.bsno,_t2.CUSTOMERNAME,_t2.jf,_t2.REASON,_t2.FEENAME,_t2.kemu,_t2.CHEQUENUM,_t2.BlockName ");
                        // CustomerDM is the CWDM value for the company of the given department and
                        // the active client whose SHORTNAME matches. These scalar subqueries must
                        // return at most one row each.
                        strSql2.Append(" ,(select value from info_client_company where CompanyID=(select top 1 companyid from vw_user where deptgid='"+SqlQuote(DEPTGID)+"') ");
                        strSql2.Append(" and customergid=(select gid from info_client where SHORTNAME=_t2.CUSTOMERNAME and isstop=0) and fieldname='CWDM') CustomerDM");
                        // The summary text is just feename for reason 费用. Otherwise feename is
                        // prefixed with CUSTNO for the department named in the existing comment,
                        // and with mblno for every other department.
                        strSql2.Append(" ,case reason when '费用' then feename ");
                        if (DEPTGID == "959EA28A-F5BE-8126-2E9D-CAE6C5BAD033")//业务编号的部门是运管
                        {
                            strSql2.Append(" else '业务编号：'+ isnull(vs.CUSTNO,'')+'/'+feename end as ZHAIYAO,  ");
                        }
                        else
                        {
                            strSql2.Append(" else '提单号：'+ isnull(vs.mblno,'')+'/'+feename end as ZHAIYAO,  ");
                        }
                        strSql2.Append(" isnull(OP.PROJECTNO,0) PROJECTNO, ic.FARCODE,  ");
                        strSql2.Append(" (select deptno from sys_dept where GID='"+SqlQuote(DEPTGID)+"') deptno   "); 
                        strSql2.Append(" FROM (select _t.bsno,_t.customername, jf,reason,feename,   ");
                        // The account code depends on the reason. For 垫付 and 税 it is one of two
                        // codes chosen by DEPTGID, and for 费用 it comes from dbo.getfeegroup on the
                        // fee name.
                        strSql2.Append(" case reason when '成本' then '520101'");
                        strSql2.Append(" when '垫付' then case '" + SqlQuote(DEPTGID) + "' when 'FCD03297-2B64-5B9E-C9D5-2D6B475AE932' then '12210602' else '12210601' end   ");
                        strSql2.Append(" when '押箱' then '12210501' when '费用' then dbo.getfeegroup(feename) ");
                        strSql2.Append(" when '税' then case '" + SqlQuote(DEPTGID) + "' when 'FCD03297-2B64-5B9E-C9D5-2D6B475AE932' then '2221010102' else '2221010101' end end as kemu  ");
                        // BlockName comes from the department's FINANCESOFTCODE for 成本 and from
                        // the fee name for 费用; it is empty for the other reasons.
                        strSql2.Append(" ,CHEQUENUM,  case reason when '成本' then  (select FINANCESOFTCODE from sys_dept where GID='" + SqlQuote(DEPTGID) + "')");
                        strSql2.Append(" when '垫付' then ''   when '押箱' then ''   when '费用' then   ");
                        strSql2.Append(" case feename when '餐费' then '02:业务板块'  when '业务招待费' then '02:业务板块'  else '109:样例公司业务板块' end  ");
                        strSql2.Append(" end as BlockName   ");
                        strSql2.Append(" FROM (select bsno,customername,notaxamount jf,reason,feename,CHEQUENUM from ch_fee  where  bxgid IN " + feesql);
                        strSql2.Append(" and ISADVANCEDPAY=0 ");
                        strSql2.Append(" union all select bsno,customername,amount jf,reason,feename,CHEQUENUM from ch_fee  where  bxgid IN " + feesql + "");
                        strSql2.Append(" and ISADVANCEDPAY=1 ");
                        strSql2.Append(" union all select bsno,customername,tax as jf,'税','进项税额',CHEQUENUM from ch_fee   where  bxgid IN " + feesql + "");
                        strSql2.Append(" and ISADVANCEDPAY=0 "); 
                        strSql2.Append("  and tax<>0  )_t  )_t2 ");
                        strSql2.Append(" left join vw_settlement vs on vs.bsno=_t2.bsno   ");
                        strSql2.Append(" left join info_client ic on ic.shortname=_t2.customername and ic.isstop=0  ");
                        // Ordering by kemu keeps the debit lines grouped by account code.
                        strSql2.Append(" left join OA_ProjectInfo OP on OP.BLNO=vs.MBLNO order by kemu  ");
                    }

                    System.Data.IDataReader dr = db1.ExecuteReader(CommandType.Text, strSql2.ToString());

                    while (dr.Read())
                    {
                        // A row whose account code is missing from the chart is reported, but its
                        // line is still built.
                        CWAccitems Model = CwVouchersDAL.GetCwAccitems(Convert.ToString(dr["kemu"]));
                        if (Model.ACCID == "" || Model.ACCID == null)
                        {
                            dbresult.Success = false;
                            dbresult.Message = "单号:" + Convert.ToString(dr["mblno"]) + " 没有对应的财务科目！";
                        }
                        CwVouitems voItem = new CwVouitems();
                        voItem.CORPID = Convert.ToString(dr["FARCODE"]);
                        voItem.CUSTOMERNAME = Convert.ToString(dr["CustomerDM"]);
                        voItem.BLNO = Convert.ToString(dr["CHEQUENUM"]);//结算单号
                        string mbno=Convert.ToString(dr["MBLNO"]);
                        // These three fixed MBLNO values replace the customer code with fixed
                        // codes. They are also exempt from the CustomerDM check below.
                        if (mbno == "外代IC卡充值")
                        {
                            voItem.CUSTOMERNAME = "011200000057";
                        }
                        if (mbno == "外运IC卡充值")
                        {
                            voItem.CUSTOMERNAME = "011200000060";
                        }
                        if (mbno == "太平洋IC卡充值")
                        {
                            voItem.CUSTOMERNAME = "011200000021";
                        }
                        // A missing customer finance code is an error except for those three MBLNO
                        // values and for reason 费用.
                        if (Convert.ToString(dr["CustomerDM"]) == "" && mbno != "外代IC卡充值" && mbno != "外运IC卡充值" && mbno != "太平洋IC卡充值" && Convert.ToString(dr["Reason"]) != "费用")
                        {
                            dbresult.Success = false;
                            dbresult.Message = "单号:" + Convert.ToString(dr["CUSTOMERNAME"]) + " 没有设置分公司财务代码！";
                        } 
                        voItem.ACCID = Model.ACCID;
                        voItem.ACCNAME = Model.ACCNAME;
                        voItem.ORDNO = ORDNO;
                        voItem.EXPLAN = Convert.ToString(dr["zhaiyao"]);//摘要
                        voItem.ITEMNO = ITEMNO;
                        voItem.ISSYS = true;
                        voItem.DC = "D";
                        // Debit lines are always RMB at rate 1, with the foreign amount equal to
                        // the local amount jf.
                        voItem.AMTDR = Convert.ToDecimal(dr["jf"]);
                        voItem.AMTCR = Convert.ToDecimal(0);

                        voItem.FCYCR = Convert.ToDecimal(0);
                        voItem.FCYDR = Convert.ToDecimal(dr["jf"]);
                        voItem.FCYEXRATE = Convert.ToDecimal(1);
                        voItem.FCYNO = "RMB";
                        voItem.DEPTID = Convert.ToString(dr["DEPTNO"]);
                        voItem.ITEMID = Convert.ToString(dr["PROJECTNO"]);
                        // The header total includes every row, but only nonzero lines are numbered
                        // and added, so ITEMNO stays consecutive. For example, rows of 100, 0 and
                        // 50 become items 1 and 2, and AMTDR is 150.
                        AMTDR += voItem.AMTDR;
                        if (voItem.AMTDR != 0)
                        {
                            ITEMNO += 1;
                            voList.Add(voItem);                            
                        }
                        string reason = Convert.ToString(dr["reason"]);
                        string feename = Convert.ToString(dr["feename"]);
                        // Tax rows carry feename 进项税额, so they take this branch instead of the
                        // reason switch.
                        if (feename == "进项税额")
                        {
                            voItem.FIELD2 = Convert.ToString(dr["DEPTNO"])+":部门";
                            voItem.FIELD1 = "03:税率";
                        }
                        else
                        {
                            // For 成本, 垫付 and 押箱, a project number is required. The query turns a
                            // missing PROJECTNO into 0, and both "" and "0" count as missing. The
                            // message shows (空白编号) when mblno is empty.
                            switch (reason)
                            {
                                case "成本":
                                    if (voItem.ITEMID == "" || voItem.ITEMID == "0")
                                    {
                                        dbresult.Success = false;
                                        string sblank = "";
                                        if (Convert.ToString(dr["mblno"]) == "")
                                        {
                                            sblank = "(空白编号)";
                                        }
                                        else
                                            sblank = Convert.ToString(dr["mblno"]);
                                        dbresult.Message = "单号:" + sblank + " 没有设置项目编号！";
                                    }
                                    // 成本 lines carry department, project number and block.
                                    voItem.FIELD1 = Convert.ToString(dr["DEPTNO"])+":部门";
                                    voItem.FIELD2 = voItem.ITEMID+":业务编号";
                                    voItem.FIELD3 = Convert.ToString(dr["BlockName"])+":样例公司业务板块";
                                    break;
                                case "垫付":
                                    if (voItem.ITEMID == "" || voItem.ITEMID == "0")
                                    {
                                        dbresult.Success = false;
                                        string sblank = "";
                                        if (Convert.ToString(dr["mblno"]) == "")
                                        {
                                            sblank = "(空白编号)";
                                        }
                                        else
                                            sblank = Convert.ToString(dr["mblno"]);
                                        dbresult.Message = "单号:" + sblank + " 没有设置项目编号！";
                                    }
                                    // 垫付 lines carry department, customer code and project number.
                                    voItem.FIELD1 = Convert.ToString(dr["DEPTNO"])+":部门";
                                    voItem.FIELD2 = voItem.CUSTOMERNAME+":客商";
                                    voItem.FIELD3 = voItem.ITEMID+":业务编号";
                                    break;
                                case "押箱":
                                    if (voItem.ITEMID == "" || voItem.ITEMID == "0")
                                    {
                                        dbresult.Success = false;
                                        string sblank = "";
                                        if (Convert.ToString(dr["mblno"]) == "")
                                        {
                                            sblank = "(空白编号)";
                                        }
                                        else
                                            sblank = Convert.ToString(dr["mblno"]);
                                        dbresult.Message = "单号:" + sblank + " 没有设置项目编号！";
                                    }
                                    // 押箱 uses the same auxiliary fields as 垫付.
                                    voItem.FIELD1 = Convert.ToString(dr["DEPTNO"])+":部门";
                                    voItem.FIELD2 = voItem.CUSTOMERNAME+":客商";
                                    voItem.FIELD3 = voItem.ITEMID+":业务编号";
                                    break;
                                case "费用":
                                    // 费用 lines carry department and block and need no project
                                    // number.
                                    voItem.FIELD1 = Convert.ToString(dr["DEPTNO"])+":部门";
                                    voItem.FIELD3 = Convert.ToString(dr["BlockName"])+":样例公司业务板块";
                                    break;
                            }
                        }                       
                    }
                    dr.Close();

                }
                finally
                {
                    conn.Close();
                }

                // Second pass: each payment row of the selected forms becomes a credit line.
                conn = db1.CreateConnection();
                try
                {
                    conn.Open();
                    StringBuilder strSql2 = new StringBuilder();
                    if (useRate == "1")
                    {
                        // The bank is matched on FINANCESOFTCODE = FINANCIALCODE to get
                        // subjectcode, which is used as the credit account. Each payment row also
                        // gets the department number.
                        strSql2.Append(" select obp.*,sb.subjectcode,sb.bankname,sb.codename,sb.ACCOUNT,(select deptno from sys_dept where GID='"+SqlQuote(DEPTGID)+"') deptno from OA_baoxiao_pay obp ");
                        strSql2.Append(" left join sys_bank sb on sb.FINANCESOFTCODE=obp.FINANCIALCODE ");
                        strSql2.Append(" where bxgid IN " + feesql + " ");
                    }
                    System.Data.IDataReader dr = db1.ExecuteReader(CommandType.Text, strSql2.ToString());
                    while (dr.Read())
                    {
                        // A payment whose bank subject has no account is reported by bank name,
                        // and its line is still built.
                        CWAccitems Model = CwVouchersDAL.GetCwAccitems(Convert.ToString(dr["subjectcode"]));
                        string sbankname = Convert.ToString(dr["bankname"]);
                        string jiaoyise = Convert.ToString(dr["FINANCIALCODE"]);//交易编号
                        if (Model.ACCID == "" || Model.ACCID == null)
                        {
                            dbresult.Success = false;
                            dbresult.Message = "贷方:" + sbankname + " 没有对应的财务科目！";
                        }
                        CwVouitems voItem = new CwVouitems();
                        // The auxiliary fields depend on the resolved account id. One code gets
                        // department, ACCOUNT as customer and FINANCIALCODE as business number.
                        // The next gets only ACCOUNT as customer. All others get FINANCIALCODE as
                        // the bank account and an empty customer.
                        if (Model.ACCID == "12210501")
                        {
                            voItem.FIELD1 = Convert.ToString(dr["deptno"])+":部门";
                            voItem.FIELD2 = Convert.ToString(dr["ACCOUNT"])+":客商";
                            voItem.FIELD3 = Convert.ToString(dr["FINANCIALCODE"])+":业务编号";                             
                        }
                        else if (Model.ACCID == "112101")
                        {
                            voItem.FIELD1 = Convert.ToString(dr["ACCOUNT"])+":客商";
                        }                        
                        else
                        {
                            voItem.FIELD1 = Convert.ToString(dr["FINANCIALCODE"])+":银行账户";
                            voItem.CUSTOMERNAME = "";
                        }

                        voItem.ACCID = Model.ACCID;
                        voItem.ACCNAME = Model.ACCNAME;
                        voItem.ORDNO = ORDNO;
                        voItem.BLNO = Convert.ToString(dr["TICKETNO"]);
                        voItem.EXPLAN = zhaiyao;
                        voItem.ITEMNO = ITEMNO;
                        voItem.ISSYS = true;
                        // Credit lines continue the debit numbering. After two debit items, the
                        // first credit is item 3. Every payment row is added, even one of zero.
                        voItem.DC = "C";
                        voItem.AMTDR = Convert.ToDecimal(0);
                        voItem.AMTCR = Convert.ToDecimal(dr["AMOUNT"]);
                        voItem.FCYCR = Convert.ToDecimal(dr["AMOUNT"]);
                        voItem.FCYDR = Convert.ToDecimal(0);
                        voItem.FCYEXRATE = Convert.ToDecimal(1);
                        voItem.FCYNO = "RMB";
                        voItem.DEPTID = Convert.ToString(dr["deptno"]);
                        voItem.FSETTLCODE = Convert.ToString(dr["SETTLEMENTTYPE"]);
                        AMTCR += voItem.AMTCR;
                        ITEMNO += 1;
                        voList.Add(voItem);
                    }
                    dr.Close();

                }
                finally
                {
                    conn.Close();
                } 

                ccVou.ORDNO = ORDNO;
                // The year, month and date all come from VoucherDate. A string that cannot be
                // parsed throws here, not in a DBResult.
                DateTime vd = System.Convert.ToDateTime(VoucherDate);
                ccVou.ACCYEAR = vd.ToString("yyyy");
                ccVou.ACCMONTH = vd.ToString("MM");
                ccVou.PREPARED = User1;
                ccVou.VOUDATE = vd;
                ccVou.VKNO = ccModel.TVW;
                ccVou.AMTDR = AMTDR;
                ccVou.AMTCR = AMTCR;


                string sqlStr = "SELECT top 1 * from cw_design";
                T_ALL_DA t_all = new T_ALL_DA();
                ds = t_all.GetAllSQL(sqlStr);
                if (ds == null)
                {
                    dbresult.Success = false;
                    dbresult.Message = "请先设置帐套！";
                }
                // The voucher number is derived from the cw_design row and the year and month.
                // VOUALLNO is the four-digit year, then the two-digit month, then VOUNO.
                ccVou.VOUNO = CwVouchersDAL.getVOUNO(ds, ccVou.ACCYEAR, ccVou.ACCMONTH);
                ccVou.VOUALLNO = ccVou.ACCYEAR + ccVou.ACCMONTH + ccVou.VOUNO;
                ccVou.ATTACHS = ccModel.AFFIXNO;
                ccVou.FCY = "";
                ccVou.QTY = "";
                ccVou.VOUPROP = "";
                ccVou.CHECKED = "";
                ccVou.ENTERED = "";
                ccVou.ERRMSG = "";
                ccVou.ISDELETE = false;
                ccVou.DELETEUSER = "";
                // The same IN list that selected the fees is passed as a BXGID filter on
                // OA_Baoxiao, together with the voucher's full number and the posted User.
                string tableWhere = " AND BXGID in " + feesql + "";
                // The insert runs only when every check above passed; otherwise the last error
                // message is returned and nothing is written.
                if (dbresult.Success)
                {
                    dbresult = CwVouchersDAL.InsertVoucher(ccVou, voList, "OA_Baoxiao", ccVou.VOUALLNO, tableWhere, User);
                }
            }
            return dbresult;
        }


        /// <summary>
        /// Runs p_op_gain_bybxgid for one form. It returns 0 whatever the procedure does, and
        /// exceptions from it propagate to the caller.
        /// </summary>
        public static int p_op_gain(string bxgid)
        {
            Database dbE = DatabaseFactory.CreateDatabase();
            DbCommand dbc = dbE.GetStoredProcCommand("p_op_gain_bybxgid");
            dbE.AddInParameter(dbc, "@bxgid", System.Data.DbType.String, bxgid);
            dbE.ExecuteNonQuery(dbc);
            return 0;
        }
         #endregion
        #endregion


        /// <summary>
        /// Both updates are sent as one batch and affect only ch_fee rows of this BXGID whose
        /// CHEQUENUM matches a payment ticket of the same form. Rows with no matching ticket keep
        /// their feestatus. The return value is whatever SetFee reports.
        /// </summary>
        public int SetGZ(string BXGID)
        {
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            //更新票的状态,新支票发送状态为0判断出纳是否确认以选择打印，已确认状态为9
            strSql.Append(" update ch_fee set feestatus=0 where ");
            strSql.Append(" CHEQUENUM in( select TICKETNO from OA_Baoxiao_Pay where SETTLEMENTTYPE=4 and bxgid='" + SqlQuote(BXGID) + "') ");
            strSql.Append(" and bxgid='" + SqlQuote(BXGID) + "' ");
            strSql.Append(" update ch_fee set feestatus=9 where ");
            strSql.Append(" CHEQUENUM in( select TICKETNO from OA_Baoxiao_Pay where SETTLEMENTTYPE<>4 and bxgid='" + SqlQuote(BXGID) + "') ");
            strSql.Append(" and bxgid='" + SqlQuote(BXGID) + "' ");
            return Baoxiao2.BaoxiaoDAL.SetFee(strSql);

        }
        #endregion

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal, for example
        /// a'b becomes a''b. null is returned as null, and when concatenated into a filter it
        /// becomes the empty literal ''.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Trims the input, strips outer parentheses, splits on commas, trims spaces and single
        /// quotes from each item and re-quotes it. For example, "('A', B)" gives "('A','B')". Null
        /// or empty input gives "('')", and a comma inside an id splits it into two items.
        /// </summary>
        internal static string SqlInList(string value)
        {
            string inner = (value ?? "").Trim().TrimStart('(').TrimEnd(')');
            List<string> quoted = new List<string>();
            foreach (string item in inner.Split(','))
            {
                quoted.Add("'" + SqlQuote(item.Trim().Trim('\'')) + "'");
            }
            return "(" + string.Join(",", quoted.ToArray()) + ")";
        }

    }
}
