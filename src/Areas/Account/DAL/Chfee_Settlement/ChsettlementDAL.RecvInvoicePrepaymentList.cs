/*
 * Writes invoices off against fee lines, reads exchange rates and currencies, and lists advance
 * payments with their details. RecvInvAddAppDetail walks each invoice's fee lines in one
 * transaction. For each line it inserts a write-off detail row converted to the application
 * currency, adds the line's full original amount to the fee's settlement and links the new row to
 * the source line; it then flags the invoice. DelRecvInvAppStl reads those links back and reverses
 * each step. GetInvCurrExrateData builds the rate list that the add step uses. Each of the other
 * query builders pairs with a private mapper that runs the text and fills models.
 */
using HcUtility.Comm;
using CalbeRo;
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Collections.Generic;
using System.Text;

using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using CalbeRo.Areas.Account.Models.Chfee_do_detail;
using CalbeRo.Areas.Account.Models.Chfee_Exrate;
using CalbeRo.Areas.Account.Models.Chfee_Invoice;
using CalbeRo.Areas.Import.Models.CWAdvancePayment;
namespace CalbeRo.Areas.Account.DAL.Chfee_Settlement
{
	public partial class ChsettlementDAL
	{
        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal. Null comes back as
        /// null, and string concatenation then puts nothing between the quotes.
        /// </summary>
        private static string SqlQuoteValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Maps fee-detail rows read inside the given transaction, and the row's GID becomes
        /// FEEDOID. Only ETD and BSSTATUS are checked for DBNull. String columns turn DBNull into
        /// an empty string, but a NULL in a numeric column such as AMOUNT or EXCHANGERATE makes
        /// Convert throw.
        /// </summary>
        private static List<Chfee_do_detail> RecvInvBodySetData(StringBuilder strSql,Database db, DbTransaction tran)
        {
            List<Chfee_do_detail> teus = new List<Chfee_do_detail>();
            using (IDataReader dr = db.ExecuteReader(tran, CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {

                    Chfee_do_detail teu = new Chfee_do_detail();

                    teu.BSNO = Convert.ToString(dr["BSNO"]);
                    teu.FEEDOID = Convert.ToString(dr["GID"]);
                    teu.FEEID = Convert.ToString(dr["FEEID"]);
                    teu.FEENAME = Convert.ToString(dr["FEENAME"]);
                    teu.FEEOBJNAME = Convert.ToString(dr["FEEOBJNAME"]);
                    teu.FEETYPE = Convert.ToInt16(dr["FEETYPE"]); 
                    teu.FEETYPEREF = Convert.ToString(dr["FEETYPEREF"]); 
                    teu.CURRENCY = Convert.ToString(dr["CURRENCY"]);
                    teu.AMOUNT = Convert.ToDecimal(dr["AMOUNT"]);
                    teu.DOAMOUNT = Convert.ToDecimal(dr["DOAMOUNT"]);
                    teu.ORIGCURRENCY = Convert.ToString(dr["ORIGCURRENCY"]);
                    teu.ORIGAMOUNT = Convert.ToDecimal(dr["ORIGAMOUNT"]); 
                    teu.ORIGSTLAMOUNT = Convert.ToDecimal(dr["ORIGSTLAMOUNT"]);
                    teu.EXCHANGERATE = Convert.ToDecimal(dr["EXCHANGERATE"]); 
                    if (dr["ETD"] != DBNull.Value) teu.ETD = Convert.ToString(dr["ETD"]);
                    
                    teu.ACCDATE = Convert.ToString(dr["ACCDATE"]);
                    teu.OPLBNAME = Convert.ToString(dr["OPLBNAME"]); 
                    teu.MBLNO = Convert.ToString(dr["MBLNO"]);
                    teu.HBLNO = Convert.ToString(dr["HBLNO"]); 
                    teu.CUSTNO = Convert.ToString(dr["CUSTNO"]);
                    teu.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    teu.VESSEL = Convert.ToString(dr["VESSEL"]);
                    teu.VOYNO = Convert.ToString(dr["VOYNO"]);
                    teu.PORTLOAD = Convert.ToString(dr["PORTLOAD"]); 
                    teu.PORTDISCHARGE = Convert.ToString(dr["PORTDISCHARGE"]); 
                    teu.INPUTBY = Convert.ToString(dr["INPUTBY"]); 
                    teu.OP = Convert.ToString(dr["OP"]); 
                    teu.CUSTSERVICE = Convert.ToString(dr["CUSTSERVICE"]); 
                    teu.DOC = Convert.ToString(dr["DOC"]); 
                    teu.SALE = Convert.ToString(dr["SALE"]);
                    if (dr["BSSTATUS"] != DBNull.Value) teu.BSSTATUS = Convert.ToBoolean(dr["BSSTATUS"]);  
                    teus.Add(teu);
                }
                dr.Close();
            }
            return teus;

        }
        /// <summary>
        /// Uses the same transaction pattern as the receipt save: any exception rolls back and
        /// returns a fixed message. For lines whose original currency differs from curr, exratelist
        /// supplies the rate through GetExrate.
        /// </summary>
        public static DBResult RecvInvAddAppDetail(string billno,List<ChInvoice> bodyList,string curr,string companyid, List<ChFeeExrate> exratelist)
        {
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
           
                  DbCommand insertDoBillDetailCmmd = db.GetSqlStringCommand(@"insert into ch_fee_do (GID,BILLNO,BSNO,MBLNO,HBLNO,CUSTOMERNAME,BSTYPE,FEEID,FEENAME,CURRENCY
                                  ,AMOUNT,DOAMOUNT,FEETYPE,CATEGORY,BILLSTATUS,ISDELETED,CREATETIME
                                   ,EXCHANGERATE,ORIGCURRENCY,ORIGAMOUNT,INVOICESETTLENO,COMPANYID) 
                                   values (@GID,@BILLNO,@BSNO,@MBLNO,@HBLNO,@CUSTOMERNAME,@BSTYPE,@FEEID,@FEENAME,@CURRENCY
                                  ,@AMOUNT,@DOAMOUNT,@FEETYPE,@CATEGORY,@BILLSTATUS,@ISDELETED,@CREATETIME
                                  ,@EXCHANGERATE,@ORIGCURRENCY,@ORIGAMOUNT,@INVOICESETTLENO,@COMPANYID) ");

                 // Only SETTLEMENT grows here, by the line's full ORIGAMOUNT, and ORDERSETTLEMENT
                 // is left alone. The status follows the same CASE as the receipt path: it keeps
                 // the old status when AMOUNT is zero or the new total is zero.
                 DbCommand updatefeeCmmd = db.GetSqlStringCommand(@"UPDATE CH_FEE SET SETTLEMENT=ISNULL(SETTLEMENT,0)+@SETTLEMENT,FEESTATUS=(case when AMOUNT<>0 AND AMOUNT=(ISNULL(SETTLEMENT,0)+@SETTLEMENT2) then 9 WHEN AMOUNT<>0 AND AMOUNT<>(ISNULL(SETTLEMENT,0)+@SETTLEMENT3) AND (ISNULL(SETTLEMENT,0)+@SETTLEMENT4)<>0 THEN 8 ELSE FEESTATUS end) WHERE GID=@GID ");

                    // This link row has no amount column; the delete path takes its amounts from
                    // the detail data it reads back.
                    DbCommand insertpayCmmd = db.GetSqlStringCommand(@"insert into ch_fee_do_payapplication (GID,BILLNO,PAYBILLNO,PAY_FEEDOID,FEEDOID,CREATETIME) 
                                   values (@GID,@BILLNO,@PAYBILLNO,@PAY_FEEDOID,@FEEDOID,@CREATETIME) ");

                    // Flags the invoice once all its lines have been written.
                    DbCommand updbillCmmd = db.GetSqlStringCommand(@"update ch_fee_invoice set ISNEEDFEE=1 where BILLNO=@BILLNO");

                    List<Chfee_do_detail> bodyList1 = null;

                    // Every branch below sets both values before they are used, so nothing carries
                    // over from one line to the next.
                    decimal Exrate=new decimal(1);//当前申请本身的汇率
                    decimal Amount = new decimal(0);//折本位币的应付金额
                    if (bodyList != null)
                    {
                        string DEtlid; string BSTYPE;
                        foreach (var headitem in bodyList)
                        {
                            //获取账单费用明细
                            bodyList1 = RecvGetBodyList(" c.BILLNO='" + SqlQuoteValue(headitem.BILLNO) + "'", db, tran);
                            if (bodyList1 != null)
                            {
                                foreach (var items in bodyList1)
                                {   //计算明细的本位币应付额
                                    // Three cases choose the rate and amount. If the invoice is
                                    // already in the target currency, the line keeps its own rate
                                    // and AMOUNT. Otherwise, a line whose original currency is not
                                    // the target gets a looked-up rate times its original amount:
                                    // 100 USD at a listed 7 into RMB gives 700 at rate 7. A line
                                    // originally in the target currency gets rate 1 and its
                                    // original amount.
                                    if (curr == headitem.CURRENCY)
                                    {
                                        Exrate = items.EXCHANGERATE;
                                        Amount = items.AMOUNT;
                                    }
                                    else
                                    {
                                        if (curr != items.ORIGCURRENCY)
                                        {
                                            Exrate = GetExrate(items.ORIGCURRENCY, exratelist);
                                            Amount = items.ORIGAMOUNT * Exrate;
                                        }
                                        else
                                        {
                                            Exrate = new decimal(1);
                                            Amount = items.ORIGAMOUNT;
                                        }
                                    }
                                    //应付账单
                                    DEtlid = Guid.NewGuid().ToString();
                                    insertDoBillDetailCmmd.Parameters.Clear();
                                    db.AddInParameter(insertDoBillDetailCmmd, "@GID",DbType.String, DEtlid);
                                    db.AddInParameter(insertDoBillDetailCmmd, "@BILLNO",DbType.String, billno);
                                    db.AddInParameter(insertDoBillDetailCmmd, "@BSNO",DbType.String, items.BSNO);
                                    db.AddInParameter(insertDoBillDetailCmmd, "@MBLNO",DbType.String, items.MBLNO);
                                    db.AddInParameter(insertDoBillDetailCmmd, "@HBLNO",DbType.String, items.HBLNO);
                                    db.AddInParameter(insertDoBillDetailCmmd, "@CUSTOMERNAME",DbType.String, items.FEEOBJNAME);
                                    // Uses the same seven-character prefix test as the receipt
                                    // save. A BSNO shorter than seven characters throws and rolls
                                    // everything back.
                                    string TMPBSNO = items.BSNO.Substring(0, 7);
                                    if (TMPBSNO == "topseae")
                                        db.AddInParameter(insertDoBillDetailCmmd, "@BSTYPE",DbType.Boolean, true);//海运
                                    else
                                        db.AddInParameter(insertDoBillDetailCmmd, "@BSTYPE",DbType.Boolean, false);//空运

                                    db.AddInParameter(insertDoBillDetailCmmd, "@FEEID",DbType.String, items.FEEID);//要核销账单di费用id
                                    db.AddInParameter(insertDoBillDetailCmmd, "@FEENAME",DbType.String, items.FEENAME);
                                    // Every new row is in the application currency curr, at the
                                    // rate chosen above.
                                    db.AddInParameter(insertDoBillDetailCmmd, "@CURRENCY",DbType.String, curr);

                                    db.AddInParameter(insertDoBillDetailCmmd, "@AMOUNT",DbType.Decimal, Amount);//核销账单本币金额
              
                                    db.AddInParameter(insertDoBillDetailCmmd, "@DOAMOUNT",DbType.Decimal, 0);

                                    db.AddInParameter(insertDoBillDetailCmmd, "@FEETYPE",DbType.Int16, items.FEETYPE);
                                    db.AddInParameter(insertDoBillDetailCmmd, "@CATEGORY",DbType.Int16, 3);//账单类型 0 应收账单 1=应付账单 2因人为因素导致不足数拍fee  3=核销账单
                                    db.AddInParameter(insertDoBillDetailCmmd, "@BILLSTATUS",DbType.Int16, 1);//0=暂存  1=确认
                                    db.AddInParameter(insertDoBillDetailCmmd, "@ISDELETED",DbType.Boolean,false);
                                    db.AddInParameter(insertDoBillDetailCmmd, "@CREATETIME",DbType.DateTime, DateTime.Now);
                                    db.AddInParameter(insertDoBillDetailCmmd, "@EXCHANGERATE",DbType.Decimal, Exrate);
                                    db.AddInParameter(insertDoBillDetailCmmd, "@ORIGCURRENCY",DbType.String, items.ORIGCURRENCY);

                                    // ORIGAMOUNT stays the line's own original amount, while
                                    // AMOUNT holds the converted figure.
                                    db.AddInParameter(insertDoBillDetailCmmd, "@ORIGAMOUNT", DbType.Decimal, items.ORIGAMOUNT);
                             
                                    db.AddInParameter(insertDoBillDetailCmmd, "@INVOICESETTLENO", DbType.String, "");
                                    db.AddInParameter(insertDoBillDetailCmmd, "@COMPANYID", DbType.String, companyid);
                                    db.ExecuteNonQuery(insertDoBillDetailCmmd, tran);

                                    //更新费用表

                                    updatefeeCmmd.Parameters.Clear();
                                
                                    db.AddInParameter(updatefeeCmmd, "@GID",DbType.String, items.FEEID);
                                    // The full original amount is bound under all four names,
                                    // because the text uses each name once and all four must carry
                                    // the same value.
                                    db.AddInParameter(updatefeeCmmd, "@SETTLEMENT", DbType.Decimal, items.ORIGAMOUNT);
                                    db.AddInParameter(updatefeeCmmd, "@SETTLEMENT2", DbType.Decimal, items.ORIGAMOUNT);
                                    db.AddInParameter(updatefeeCmmd, "@SETTLEMENT3", DbType.Decimal, items.ORIGAMOUNT);
                                    db.AddInParameter(updatefeeCmmd, "@SETTLEMENT4", DbType.Decimal, items.ORIGAMOUNT);
                                    db.ExecuteNonQuery(updatefeeCmmd, tran);

                                      //更新关系表
                                    insertpayCmmd.Parameters.Clear();
                                    db.AddInParameter(insertpayCmmd, "@GID",DbType.String,  Guid.NewGuid().ToString());
                            
                                    db.AddInParameter(insertpayCmmd, "@BILLNO",DbType.String, billno);
                                    // PAYBILLNO is the invoice bill and PAY_FEEDOID its source
                                    // line. FEEDOID points at the row just inserted, and
                                    // DelRecvInvAppStl uses it to find and delete that row.
                                    db.AddInParameter(insertpayCmmd, "@PAYBILLNO",DbType.String, headitem.BILLNO);
                                    db.AddInParameter(insertpayCmmd, "@PAY_FEEDOID",DbType.String, items.FEEDOID);

                                    db.AddInParameter(insertpayCmmd, "@FEEDOID",DbType.String, DEtlid);
                                  
                                    db.AddInParameter(insertpayCmmd, "@CREATETIME",DbType.DateTime, DateTime.Now);
                                   
                                    db.ExecuteNonQuery(insertpayCmmd, tran);

                                }
                            }

                           
                            //更新账单为拍fee状态
                            updbillCmmd.Parameters.Clear();
                            // Runs for every invoice in the list, even one with no lines.
                            db.AddInParameter(updbillCmmd, "@BILLNO",DbType.String, headitem.BILLNO);
                            db.ExecuteNonQuery(updbillCmmd, tran);
                        }
                    }

                    tran.Commit();
                    result.Success = true;
                    result.Message = "保存成功" + result.Message;
                    return result;
                }
                catch (Exception e)
                {
                    // Rollback undoes every insert and update of this call, including work on
                    // invoices that were processed before the failure.
                    tran.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }

        }

        /// <summary>
        /// Reverses RecvInvAddAppDetail for the listed invoices under application billno. The
        /// source detail lines' own done totals are not changed here, just as the add path did not
        /// raise them.
        /// </summary>
        public static DBResult  DelRecvInvAppStl(List<ChInvoice> boday, string billno)
        {
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    if (boday != null)
                    {
                        // Subtracts without ISNULL and falls back to status 0 when AMOUNT is zero
                        // or the remaining total is zero. With SETTLEMENT 100 on AMOUNT 100,
                        // subtracting 100 gives 0 and status 0, while subtracting 30 gives 70 and
                        // status 8.
                        DbCommand updatefeeCmmd = db.GetSqlStringCommand(@"update ch_fee set SETTLEMENT=SETTLEMENT-@SETTLEMENT,FEESTATUS=(case when AMOUNT<>0 AND AMOUNT=(SETTLEMENT-@SETTLEMENT2) then 9 WHEN AMOUNT<>0 AND AMOUNT<>(SETTLEMENT-@SETTLEMENT3) AND (SETTLEMENT-@SETTLEMENT4)<>0 THEN 8 ELSE 0 end) where GID=@GID");
               
                        DbCommand deldetailCmmd = db.GetSqlStringCommand(@"delete from ch_fee_do where GID=@GID");

                        DbCommand delpayCmmd = db.GetSqlStringCommand(@"delete from ch_fee_do_payapplication where BILLNO=@BILLNO AND PAY_FEEDOID=@PAYFEEDOID AND FEEDOID=@FEEDOID");
                       

                        DbCommand updbillCmmd = db.GetSqlStringCommand(@"update ch_fee_invoice set ISNEEDFEE=0 where BILLNO=@BILLNO");
                        List<Chfee_do_detail> dodetailList;
                        //删除核销明细及更新账单费用表
                        foreach (var headitem in boday)
                        {
                        // Reads the link rows for this application and invoice; both keys pass
                        // through SqlQuoteValue.
                        dodetailList = GetPayBodyList(" p.BILLNO='" + SqlQuoteValue(billno) + "' and p.PAYBILLNO='"+SqlQuoteValue(headitem.BILLNO)+"'", db, tran);
                        if (dodetailList != null)
                        {
                            foreach (var items in dodetailList)
                            {
                                //更新费用表
                                updatefeeCmmd.Parameters.Clear();
                                db.AddInParameter(updatefeeCmmd, "@SETTLEMENT", DbType.Decimal, items.ORIGAMOUNT);
                                db.AddInParameter(updatefeeCmmd, "@SETTLEMENT2", DbType.Decimal, items.ORIGAMOUNT);
                                db.AddInParameter(updatefeeCmmd, "@SETTLEMENT3", DbType.Decimal, items.ORIGAMOUNT);
                                db.AddInParameter(updatefeeCmmd, "@SETTLEMENT4", DbType.Decimal, items.ORIGAMOUNT);
                                db.AddInParameter(updatefeeCmmd, "@GID", DbType.String, items.FEEID);

                                db.ExecuteNonQuery(updatefeeCmmd, tran);

                                //核销明细表删除
                                deldetailCmmd.Parameters.Clear();
                                // The write-off detail row is removed after the fee has been
                                // reduced, and then its link row is removed by all three keys.
                                db.AddInParameter(deldetailCmmd, "@GID", DbType.String, items.FEEDOID);
                              
                                db.ExecuteNonQuery(deldetailCmmd, tran);

                                delpayCmmd.Parameters.Clear();
                                db.AddInParameter(delpayCmmd, "@BILLNO", DbType.String, billno);
                                db.AddInParameter(delpayCmmd, "@PAYFEEDOID", DbType.String, items.PAYFEEDOID);
                                db.AddInParameter(delpayCmmd, "@FEEDOID", DbType.String, items.FEEDOID);
                                db.ExecuteNonQuery(delpayCmmd, tran);
                            }
                        }


                            //更新账单为需要拍fee状态
                            updbillCmmd.Parameters.Clear();
                            // Clears the invoice flag even when no link rows were found.
                            db.AddInParameter(updbillCmmd, "@BILLNO", DbType.String, headitem.BILLNO);
                            db.ExecuteNonQuery(updbillCmmd, tran);
                        }
                    }
                    result = new DBResult();
                    result.Success = true;
                    result.Message = "成功";
                    tran.Commit();

                }
                catch (Exception e)
                {
                    tran.Rollback();
                    result.Success = false;
                    result.Message = "删除出现错误，请重试或联系系统管理员";
                    return result;
                }

            }
            // Reached only after a commit, because failures return from the catch. The message set
            // before the commit is overwritten here.
            result.Success = true;
            result.Message = "删除成功";
            return result;
        }


        /// <summary>
        /// Lists distinct pairs of original currency and the fee's exchange rate for open,
        /// undeleted lines of the given bills where neither currency equals billcurr. A currency
        /// can appear more than once if its fees carry different rates. The left join leaves the
        /// rate NULL where no fee matches.
        /// </summary>
        public static List<ChFeeExrate> GetInvCurrExrateData(List<ChInvoice> bodyList, string billcurr)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT DISTINCT c.ORIGCURRENCY CURRENCY,f.EXCHANGERATE");
            strSql.Append(" FROM ch_fee_do c");
            strSql.Append(" left join ch_fee f on (f.GID=c.FEEID)");
            strSql.Append(" where (c.ISDELETED=0 or c.ISDELETED IS NULL) AND c.AMOUNT<>c.DOAMOUNT and c.ORIGCURRENCY<>'" + SqlQuoteValue(billcurr) + "' and c.CURRENCY<>'" + SqlQuoteValue(billcurr) + "'");
            int i = 1;
            if (bodyList != null)
            {
                // The bill numbers are joined with OR inside one bracket, so the OR cannot escape
                // the other conditions. The counter only decides whether an OR goes before a bill.
                // A null list adds no bill restriction at all.
                strSql.Append(" and (");
                foreach (ChInvoice items in bodyList)
                {
                    if (i == 1)
                        strSql.Append(" c.BILLNO='" + SqlQuoteValue(items.BILLNO) + "' ");
                    else
                        strSql.Append(" or c.BILLNO='" + SqlQuoteValue(items.BILLNO) + "' ");
                    i++;

                }
                strSql.Append(" )");
            }


            return SetCurrExrateData(strSql);

        }


        /// <summary>
        /// Reads currency codes and default rates, ordered by code. sCondition is appended after
        /// WHERE exactly as given, and a NULL DEFAULTRATE makes Convert throw.
        /// </summary>
        public static List<MsFeeCurr> GetFeeCurrList(string sCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"Select CODENAME,DEFAULTRATE ");
            strSql.Append(@" from code_currency ");

            if (!string.IsNullOrEmpty(sCondition))
            {
                strSql.Append(@" where " + sCondition);
            }
            strSql.Append(@" order by CODENAME");
            Database db = DatabaseFactory.CreateDatabase();
            List<MsFeeCurr> teus = new List<MsFeeCurr>();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {

                    MsFeeCurr teu = new MsFeeCurr();

                    teu.CURR = Convert.ToString(dr["CODENAME"]);
                    teu.DEFRATE = Convert.ToDecimal(dr["DEFAULTRATE"]);
                    teus.Add(teu);
                }
                dr.Close();
            }

            return teus;
        }

        /// <summary>
        /// Lists undeleted advance payments ordered by bill number. REMAIN is computed in SQL as
        /// amount minus done amount. The user, company, fee type and bank account names come from
        /// correlated lookups.
        /// </summary>
        public static List<CWAdvancePayment> GetAPDataList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT ap.gid,ap.linkgid,ap.billno,ap.CUSTOMERNAME,ap.currency,ap.amount,ap.doamount,ap.amount-ap.doamount REMAIN,ap.CREATEUSER, ");
            strSql.Append(" dbo.trimdate(ap.CREATETIME) CREATETIME,ap.VOUCHERNO,ap.REMARK, ");
            strSql.Append(" (select showname from [user] where gid=ap.createuser) CREATEUSERREF,ap.COMPANYID, ");
            strSql.Append(" (select NAME from [company] where gid=ap.companyid) COMPANYREF, ");
            strSql.Append(" ap.feetype,(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=21 and EnumValueID=ap.Feetype) FEETYPEREF, ");
            // ISFINISH 0 maps to the "no" label and any other value to "yes". ISVOU 1 maps to
            // "yes" and anything else, including NULL, to "no". A NULL therefore reads "yes" for
            // ISFINISH but "no" for ISVOU.
            strSql.Append(" case ISFINISH when 0 then '否' else '是' end ISFINISHREF,case ap.ISVOU when 1 then '是' else '否' end as ISVOU,BANKACCID,  ");
            strSql.Append(" (select ACCNAME from [cw_accitems] where ACCID=ap.BANKACCID) BANKACCIDNAME,EXCHANGERATE ");
            strSql.Append(" FROM ch_fee_advance_payment ap ");
            strSql.Append(" where ap.isdelete=0 ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            strSql.Append(" order by billno ");

            return SetAPData(strSql);

        }
        /// <summary>
        /// Every column, amounts and dates included, is stored as a string. Numbers keep the text
        /// form Convert.ToString gives them, and DBNull becomes empty. CREATETIME arrives already
        /// passed through dbo.trimdate.
        /// </summary>
        private static List<CWAdvancePayment> SetAPData(StringBuilder strSql)
        {
            List<CWAdvancePayment> teus = new List<CWAdvancePayment>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {

                    CWAdvancePayment teu = new CWAdvancePayment();

                    teu.GID = Convert.ToString(dr["GID"]);
                    teu.LINKGID = Convert.ToString(dr["LINKGID"]);
                    teu.BILLNO = Convert.ToString(dr["BILLNO"]);
                    teu.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    teu.CURRENCY = Convert.ToString(dr["CURRENCY"]);

                    // Amount, done amount and remainder are kept as text, so any arithmetic on
                    // them by callers must parse them first.
                    teu.AMOUNT = Convert.ToString(dr["AMOUNT"]);
                    teu.DOAMOUNT = Convert.ToString(dr["DOAMOUNT"]);
                    teu.REMAIN = Convert.ToString(dr["REMAIN"]);
                    teu.CREATEUSER = Convert.ToString(dr["CREATEUSER"]);
                    teu.CREATETIME = Convert.ToString(dr["CREATETIME"]);
                    teu.REMARK = Convert.ToString(dr["REMARK"]);

                    teu.EXCHANGERATE = Convert.ToString(dr["EXCHANGERATE"]);
                    teu.COMPANYID = Convert.ToString(dr["COMPANYID"]);
                    teu.VOUCHERNO = Convert.ToString(dr["VOUCHERNO"]);
                    teu.ISVOU = Convert.ToString(dr["ISVOU"]);
                    teu.BANKACCID = Convert.ToString(dr["BANKACCID"]);
                    teu.BANKACCIDNAME = Convert.ToString(dr["BANKACCIDNAME"]);
                    teu.CREATEUSERREF = Convert.ToString(dr["CREATEUSERREF"]);
                    teu.COMPANYREF = Convert.ToString(dr["COMPANYREF"]);
                    teu.FEETYPE = Convert.ToString(dr["FEETYPE"]);
                    teu.FEETYPEREF = Convert.ToString(dr["FEETYPEREF"]);
                    teu.ISFINISHREF = Convert.ToString(dr["ISFINISHREF"]);

                    teus.Add(teu);
                }
                dr.Close();
            }
            return teus;
        }

        /// <summary>
        /// Selects every detail column plus the settle user and company names. strCondition alone
        /// forms the WHERE clause. No ORDER BY is applied, so rows come back in whatever order the
        /// server returns them.
        /// </summary>
        public static List<CWAdvancePaymentBody> GetAPBodyList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT apd.*, ");
            strSql.Append(" (select showname from [user] where gid=apd.SETTLEUSER) SETTLEUSERREF, ");
            strSql.Append(" (select NAME from [company] where gid=apd.companyid) COMPANYREF  ");
            strSql.Append(" FROM ch_fee_advance_payment_detail apd ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where " + strCondition);
            }
       

            return SetAPBodyData(strSql);
        }
        /// <summary>
        /// Uses the same string-only mapping as SetAPData. Because the query uses apd.*, each
        /// column named here must exist in the detail table, or the reader's indexer throws.
        /// </summary>
        private static List<CWAdvancePaymentBody> SetAPBodyData(StringBuilder strSql)
        {
            List<CWAdvancePaymentBody> teus = new List<CWAdvancePaymentBody>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {

                    CWAdvancePaymentBody teu = new CWAdvancePaymentBody();

                    teu.GID = Convert.ToString(dr["GID"]);
                    teu.LINKGID = Convert.ToString(dr["LINKGID"]);
                    teu.BILLNO = Convert.ToString(dr["BILLNO"]);
                    teu.SETTLELINKGID = Convert.ToString(dr["SETTLELINKGID"]);
                    teu.SETTLEBILLNO = Convert.ToString(dr["SETTLEBILLNO"]);
                    teu.FEETYPE = Convert.ToString(dr["FEETYPE"]);

                    teu.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    teu.CURRENCY = Convert.ToString(dr["CURRENCY"]);
                    teu.DOAMOUNT = Convert.ToString(dr["DOAMOUNT"]);
                    teu.SETTLEUSER = Convert.ToString(dr["SETTLEUSER"]);
                    teu.SETTLEUSERREF = Convert.ToString(dr["SETTLEUSERREF"]);
                    teu.SETTLETIME = Convert.ToString(dr["SETTLETIME"]);
                    teu.REMARK = Convert.ToString(dr["REMARK"]);

                    teu.ISDELETE = Convert.ToString(dr["ISDELETE"]);
                    teu.DELETEUSER = Convert.ToString(dr["DELETEUSER"]);
                    teu.DELETETIME = Convert.ToString(dr["DELETETIME"]);
                    teu.COMPANYID = Convert.ToString(dr["COMPANYID"]);
                    teu.VOUCHERNO = Convert.ToString(dr["VOUCHERNO"]);
                    teu.SETTLEUSERREF = Convert.ToString(dr["SETTLEUSERREF"]);
                    teu.COMPANYREF = Convert.ToString(dr["COMPANYREF"]);
                    teus.Add(teu);
                }
                dr.Close();
            }
            return teus;
        }
    }
}
