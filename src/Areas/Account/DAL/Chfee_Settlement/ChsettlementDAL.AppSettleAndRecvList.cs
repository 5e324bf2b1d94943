/*
 * Turns receivable settlement bills into write-offs against payable fee details, and loads the
 * receivable-side lists those bills come from. AddAppDCDetail walks each chosen bill and spends
 * its RMB and USD balances across that bill's open payable details. For every detail it touches,
 * it updates the source ch_fee_do row, inserts a new ch_fee_do row under the target bill, adds to
 * the matching CH_FEE settlement and records a link row, all in one transaction.
 * GetAppCurrExrateData collects the exchange rates such a run needs, and callers pass them back in
 * as exratelist. The list methods build SQL text with EscapeSqlLiteral and map reader rows into
 * models.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using System.Data.Common;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using HcUtility.Comm;
using CalbeRo.Areas.Account.Models.Chfee_Settlement;
using CalbeRo.Areas.Account.Models.Chfee_do_detail;
using CalbeRo.Areas.Account.Models.Chfee_Exrate;

namespace CalbeRo.Areas.Account.DAL.Chfee_Settlement
{
    public partial class ChsettlementDAL
    {
        /// <summary>
        /// Writes off the payable details of each bill in bodyList against that bill's settle
        /// amounts and records the result under billno in currency curr. It returns a DBResult
        /// instead of throwing: on any exception the whole transaction is rolled back, Success is
        /// false and Message carries the exception text. A failure on the tenth detail therefore
        /// also undoes the first nine. When addcurr is not empty, it limits which detail currency
        /// is touched. exratelist supplies rates for details whose original currency differs from
        /// curr.
        /// </summary>
        public static DBResult AddAppDCDetail(string billno, List<ChPaySettlement> bodyList, string curr, string companyid, string addcurr, List<ChFeeExrate> exratelist)
        {
            //保存结果
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                // Every command below runs under this transaction, so either all updates and
                // inserts for all bills land or none do.
                DbTransaction tran = conn.BeginTransaction();
                try
                {
                    // The four commands are prepared once and reused for every detail. Each use
                    // clears and rebinds its parameters first; otherwise parameters from the
                    // previous detail would accumulate.
                    DbCommand cmdUpdAmt = db.GetSqlStringCommand(" update ch_fee_do set doamount=ISNULL(doamount,0)+@stlamount,origstlamount=ISNULL(origstlamount,0)+@origstlamount where gid=@gid");
                    DbCommand addDoCmd = db.GetSqlStringCommand(@"insert into ch_fee_do (GID,BILLNO,BSNO,MBLNO,HBLNO,CUSTOMERNAME,BSTYPE,FEEID,FEENAME,CURRENCY
                                  ,AMOUNT,DOAMOUNT,FEETYPE,CATEGORY,BILLSTATUS,ISDELETED,CREATETIME
                                   ,EXCHANGERATE,ORIGCURRENCY,ORIGAMOUNT,INVOICESETTLENO,COMPANYID) 
                                   values (@GID,@BILLNO,@BSNO,@MBLNO,@HBLNO,@CUSTOMERNAME,@BSTYPE,@FEEID,@FEENAME,@CURRENCY
                                  ,@AMOUNT,@DOAMOUNT,@FEETYPE,@CATEGORY,@BILLSTATUS,@ISDELETED,@CREATETIME
                                  ,@EXCHANGERATE,@ORIGCURRENCY,@ORIGAMOUNT,@INVOICESETTLENO,@COMPANYID) ");
                    // SQL Server evaluates every expression in SET against the row as it was
                    // before the update, so the CASE adds the new amount again to get the
                    // post-update settlement; the four SETTLEMENT parameters all carry the same
                    // value. With AMOUNT 100 and SETTLEMENT 40, adding 60 gives 100 and status 9,
                    // while adding 30 gives 70 and status 8. A zero AMOUNT, or a new total of
                    // zero, leaves FEESTATUS unchanged.
                    DbCommand cmdUpd = db.GetSqlStringCommand(@"UPDATE CH_FEE SET SETTLEMENT=ISNULL(SETTLEMENT,0)+@SETTLEMENT,ORDERSETTLEMENT=ISNULL(ORDERSETTLEMENT,0)+@ORDERSETTLEMENT,FEESTATUS=(case when AMOUNT<>0 AND AMOUNT=(ISNULL(SETTLEMENT,0)+@SETTLEMENT2) then 9 WHEN AMOUNT<>0 AND AMOUNT<>(ISNULL(SETTLEMENT,0)+@SETTLEMENT3) AND (ISNULL(SETTLEMENT,0)+@SETTLEMENT4)<>0 THEN 8 ELSE FEESTATUS end) WHERE GID=@GID ");
                    DbCommand addWOCmd = db.GetSqlStringCommand(@"insert into ch_fee_do_payapplication (GID,BILLNO,PAYBILLNO,PAY_FEEDOID,FEEDOID,CREATETIME,PAYDOAMOUNT,CURR) 
                                   values (@GID,@BILLNO,@PAYBILLNO,@PAY_FEEDOID,@FEEDOID,@CREATETIME,@PAYDOAMOUNT,@CURR) ");
                    // This runs once per bill, after that bill's details are written, with the
                    // bill number as @con_no.
                    DbCommand tmpUpdCmd = db.GetStoredProcCommand("p_update_payapplycation");

                    //费用明细
                    if (bodyList != null)
                    {
                        string cond;//增加币种判定
                        List<Chfee_do_detail> PaybodyList;
                        decimal balrmb, balusd;
                        // True when the bill's balance equals its settle amount in both RMB and
                        // USD. In that case every open detail is taken in full, whatever the
                        // remaining balances are.
                        bool isallstl = false;//是否完全冲销
                        foreach (ChPaySettlement item in bodyList)
                        {
                            cond = "";
                            // An empty addcurr adds no currency filter; otherwise only details in
                            // that currency are loaded.
                            if (addcurr != "") cond = " and c.CURRENCY='" + EscapeSqlLiteral(addcurr) + "'";
                            // Only details whose AMOUNT still differs from DOAMOUNT are returned,
                            // meaning those not yet fully written off. The query receives the open
                            // db and tran.
                            PaybodyList = PayAppGetBodyList(" c.BILLNO='" + EscapeSqlLiteral(item.BILLNO) + "' AND c.AMOUNT<>c.DOAMOUNT " + cond, db, tran);//获取应付明细
                            // These are the working balances for this bill. RMB details draw on
                            // balrmb and every other currency draws on balusd. Both start at the
                            // bill's settle amounts and change as details are consumed.
                            balrmb = item.STLAMOUNT;
                            balusd = item.USDSTLAMOUNT;
                            isallstl = false;
                            if (item.BALAMOUNT==item.STLAMOUNT && item.USDBALAMOUNT==item.USDSTLAMOUNT ) isallstl = true;
                            if (PaybodyList != null)
                            {
                                decimal paydoamount, paydoamountorig, paydoamount_this, exrate;
                                foreach (Chfee_do_detail PayItem in PaybodyList)
                                {
                                    paydoamount = 0;
                                    paydoamountorig = 0;
                                    paydoamount_this = 0;
                                    exrate = 0;
                                    // Once the balance for a detail's currency group is zero, the
                                    // detail is skipped, unless the whole bill is being settled. A
                                    // skipped detail gets no updates, no inserts and no link row.
                                    if ((balrmb != 0 && PayItem.CURRENCY == "RMB") || (balusd != 0 && PayItem.CURRENCY != "RMB") || isallstl)
                                    {
                                        //计算issuedo
                                        if (PayItem.CURRENCY == "RMB")
                                        {
                                            // With enough balance, or on full settlement, the
                                            // detail's whole open amount and whole open original
                                            // amount are taken. A FEETYPE 2 detail reduces the
                                            // balance; any other FEETYPE increases it. Example: a
                                            // balance of 500 and a FEETYPE 2 detail with AMOUNT
                                            // 300 and DOAMOUNT 100 consume 200 and leave 300.
                                            if ((PayItem.AMOUNT - PayItem.DOAMOUNT) <= balrmb || isallstl)
                                            {//待核销金额小于等于费用明细可冲销金额
                                                paydoamountorig = PayItem.ORIGAMOUNT - PayItem.ORIGSTLAMOUNT;
                                                paydoamount_this = PayItem.AMOUNT - PayItem.DOAMOUNT;
                                                if (PayItem.FEETYPE == 2)
                                                    balrmb = balrmb - paydoamount_this;
                                                else
                                                    balrmb = balrmb + paydoamount_this;
                                            }
                                            else
                                            {//待核销金额大于费用明细可冲销金额
                                                // Without enough balance, only what is left is taken
                                                // and the balance is set to zero, so later details
                                                // of this currency group are skipped. The original
                                                // amount is pro-rated and rounded to two decimals
                                                // through the f2 format. Example: AMOUNT 200,
                                                // ORIGAMOUNT 30 and a balance of 50 give 30 × 50 /
                                                // 200 = 7.50.
                                                paydoamount_this = balrmb;
                                                balrmb=0;
                                                paydoamountorig = Convert.ToDecimal((PayItem.ORIGAMOUNT * (paydoamount_this / PayItem.AMOUNT)).ToString("f2"));
                                            }
                                        }
                                        else if (PayItem.CURRENCY == "USD")
                                        {
                                            // USD details follow the same rules as RMB details but
                                            // draw on balusd.
                                            if ((PayItem.AMOUNT - PayItem.DOAMOUNT) <= balusd || isallstl)
                                            {//待核销金额小于等于费用明细可冲销金额
                                                paydoamountorig = PayItem.ORIGAMOUNT - PayItem.ORIGSTLAMOUNT;
                                                paydoamount_this = PayItem.AMOUNT - PayItem.DOAMOUNT;
                                                if (PayItem.FEETYPE == 2)
                                                    balusd = balusd - paydoamount_this;
                                                else
                                                    balusd = balusd + paydoamount_this;
                                            }
                                            else
                                            {//待核销金额大于费用明细可冲销金额
                                                paydoamount_this = balusd;
                                                balusd=0;
                                                paydoamountorig = Convert.ToDecimal((PayItem.ORIGAMOUNT * (paydoamount_this / PayItem.AMOUNT)).ToString("f2"));
                                            }
                                        }
                                        else
                                        {//应付其他币种无实际意义,均按美金处理，按百分比
                                            // Every other currency shares the USD balance. A
                                            // bill's USD settle amount is therefore spent across
                                            // USD and all non-RMB details, in the order the query
                                            // returns them.
                                            if ((PayItem.AMOUNT - PayItem.DOAMOUNT) <= balusd || isallstl)
                                            {//待核销金额小于等于费用明细可冲销金额
                                                paydoamountorig = PayItem.ORIGAMOUNT - PayItem.ORIGSTLAMOUNT;
                                                paydoamount_this = PayItem.AMOUNT - PayItem.DOAMOUNT;
                                                if (PayItem.FEETYPE == 2)
                                                    balusd = balusd - paydoamount_this;
                                                else
                                                    balusd = balusd + paydoamount_this;
                                            }
                                            else
                                            {//待核销金额大于费用明细可冲销金额
                                                paydoamount_this = balusd;
                                                balusd=0;
                                                paydoamountorig = Convert.ToDecimal((PayItem.ORIGAMOUNT * (paydoamount_this / PayItem.AMOUNT)).ToString("f2"));
                                            }
                                        }
                                        // This converts the write-off into the bill currency curr.
                                        // A detail already in curr keeps its amount and its own
                                        // EXCHANGERATE.
                                        if (PayItem.CURRENCY == curr)
                                        {
                                            paydoamount = paydoamount_this;
                                            exrate = PayItem.EXCHANGERATE;
                                        }
                                        else
                                        {
                                            // Otherwise the original amount is converted. If the
                                            // original currency differs from curr, the amount is
                                            // multiplied by that currency's rate from exratelist;
                                            // GetExrate returns 0 for a currency missing from the
                                            // list, which makes the new row's amount 0. Example:
                                            // an original amount of 7.50 at rate 7 gives 52.50. If
                                            // the original currency already equals curr, the
                                            // original amount is used at rate 1.
                                            if (PayItem.ORIGCURRENCY != curr)
                                            {//处理原币不同币或者相同币不同汇率问题  
                                                exrate = GetExrate(PayItem.ORIGCURRENCY,exratelist);
                                                paydoamount = paydoamountorig * exrate;
                                            }
                                            else
                                            {//处理原币相同但是汇率不同的币不同币问题
                                                paydoamount = paydoamountorig;
                                                exrate = 1;
                                            }
                                        }

                                        // The source detail's DOAMOUNT grows by the amount in its
                                        // own currency, and its ORIGSTLAMOUNT grows by the
                                        // original amount. A later run therefore sees only the
                                        // remainder as open.
                                        cmdUpdAmt.Parameters.Clear();
                                        db.AddInParameter(cmdUpdAmt, "@stlamount", DbType.Decimal, paydoamount_this);
                                        db.AddInParameter(cmdUpdAmt, "@origstlamount", DbType.Decimal, paydoamountorig);
                                        db.AddInParameter(cmdUpdAmt, "@gid", DbType.String, PayItem.FEEDOID);
                                        db.ExecuteNonQuery(cmdUpdAmt, tran);

                                        // The new detail's GID is kept because the link row below
                                        // stores it as FEEDOID.
                                        string gid = Guid.NewGuid().ToString();
                                        addDoCmd.Parameters.Clear();
                                        db.AddInParameter(addDoCmd, "@GID", DbType.String, gid);
                                        db.AddInParameter(addDoCmd, "@BILLNO", DbType.String, billno);
                                        db.AddInParameter(addDoCmd, "@BSNO", DbType.String, PayItem.BSNO);
                                        db.AddInParameter(addDoCmd, "@MBLNO", DbType.String, PayItem.MBLNO);
                                        db.AddInParameter(addDoCmd, "@HBLNO", DbType.String, PayItem.HBLNO);
                                        db.AddInParameter(addDoCmd, "@CUSTOMERNAME", DbType.String, PayItem.FEEOBJNAME);
                                        // BSTYPE is true only when BSNO begins with topseae. A
                                        // BSNO shorter than seven characters makes Substring
                                        // throw, which rolls back the whole save.
                                        string type = PayItem.BSNO.Substring(0, 7);
                                        if (type == "topseae")
                                            db.AddInParameter(addDoCmd, "@BSTYPE", DbType.Boolean, true);
                                        else
                                            db.AddInParameter(addDoCmd, "@BSTYPE", DbType.Boolean, false);
                                        db.AddInParameter(addDoCmd, "@FEEID", DbType.String, PayItem.FEEID);
                                        db.AddInParameter(addDoCmd, "@FEENAME", DbType.String, PayItem.FEENAME);
                                        db.AddInParameter(addDoCmd, "@CURRENCY", DbType.String, curr);
                                        // The new row carries the converted amount in the bill
                                        // currency, with nothing yet written off. It has CATEGORY
                                        // 1, plus the source's original currency and original
                                        // amount.
                                        db.AddInParameter(addDoCmd, "@AMOUNT", DbType.Decimal, paydoamount);
                                        db.AddInParameter(addDoCmd, "@DOAMOUNT", DbType.Decimal, 0);
                                        db.AddInParameter(addDoCmd, "@FEETYPE", DbType.Int16, PayItem.FEETYPE);
                                        db.AddInParameter(addDoCmd, "@CATEGORY", DbType.Int16, 1);
                                        db.AddInParameter(addDoCmd, "@BILLSTATUS", DbType.Int16, 1);
                                        db.AddInParameter(addDoCmd, "@ISDELETED", DbType.Boolean, false);
                                        db.AddInParameter(addDoCmd, "@CREATETIME", DbType.DateTime, DateTime.Now);
                                        db.AddInParameter(addDoCmd, "@EXCHANGERATE", DbType.Decimal, exrate);
                                        db.AddInParameter(addDoCmd, "@ORIGCURRENCY", DbType.String, PayItem.ORIGCURRENCY);
                                        db.AddInParameter(addDoCmd, "@ORIGAMOUNT", DbType.Decimal, paydoamountorig);
                                        db.AddInParameter(addDoCmd, "@INVOICESETTLENO", DbType.String, "");
                                        db.AddInParameter(addDoCmd, "@COMPANYID", DbType.String, companyid);
                                        db.ExecuteNonQuery(addDoCmd, tran);

                                        // The parent fee, found through the source detail's FEEID,
                                        // is credited with the original amount in both SETTLEMENT
                                        // and ORDERSETTLEMENT.
                                        cmdUpd.Parameters.Clear();
                                        db.AddInParameter(cmdUpd, "@GID", DbType.String, PayItem.FEEID);
                                        db.AddInParameter(cmdUpd, "@SETTLEMENT", DbType.Decimal, paydoamountorig);
                                        db.AddInParameter(cmdUpd, "@ORDERSETTLEMENT", DbType.Decimal, paydoamountorig);
                                        db.AddInParameter(cmdUpd, "@SETTLEMENT2", DbType.Decimal, paydoamountorig);
                                        db.AddInParameter(cmdUpd, "@SETTLEMENT3", DbType.Decimal, paydoamountorig);
                                        db.AddInParameter(cmdUpd, "@SETTLEMENT4", DbType.Decimal, paydoamountorig);
                                        db.ExecuteNonQuery(cmdUpd, tran);

                                        // This link row connects the target bill's new detail
                                        // (FEEDOID) back to the source detail (PAY_FEEDOID) and to
                                        // its bill (PAYBILLNO). It records the amount in the
                                        // source's currency.
                                        addWOCmd.Parameters.Clear();
                                        db.AddInParameter(addWOCmd, "@GID", DbType.String, Guid.NewGuid().ToString());
                                        db.AddInParameter(addWOCmd, "@BILLNO", DbType.String, billno);
                                        db.AddInParameter(addWOCmd, "@PAYBILLNO", DbType.String, item.BILLNO);
                                        db.AddInParameter(addWOCmd, "@PAY_FEEDOID", DbType.String, PayItem.FEEDOID);
                                        db.AddInParameter(addWOCmd, "@FEEDOID", DbType.String, gid);
                                        db.AddInParameter(addWOCmd, "@CREATETIME", DbType.DateTime, DateTime.Now);
                                        db.AddInParameter(addWOCmd, "@PAYDOAMOUNT", DbType.Decimal, paydoamount_this);
                                        db.AddInParameter(addWOCmd, "@CURR", DbType.String, PayItem.CURRENCY);
                                        db.ExecuteNonQuery(addWOCmd, tran);
                                    }
                                }
                            }
                            // This runs for every bill, even when no detail was loaded or touched.
                            tmpUpdCmd.Parameters.Clear();
                            db.AddInParameter(tmpUpdCmd, "@con_no", DbType.String, item.BILLNO);
                            db.ExecuteNonQuery(tmpUpdCmd, tran);
                        }
                    }
                    tran.Commit();
                    result.Success = true;
                    result.Message = "保存成功" + result.Message;
                    return result;
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误<" + ex.Message + ">，请重试或联系系统管理员";
                    return result;
                }
            }
        }

        //费用应收生成费用应付
        //获取冲销的所有币种，然后获取汇率
        public static List<ChFeeExrate> GetAppCurrExrateData(List<ChPaySettlement> bodyList, string billcurr, string addcurr)
        {
            // Selects distinct original currencies, with their fee exchange rates, from open,
            // non-deleted details whose currency and original currency both differ from billcurr.
            // Same-currency details are left out because they need no rate. Rates come from the
            // joined ch_fee row, so one currency may appear once per distinct rate.
            StringBuilder sb = new StringBuilder();
            sb.Append(@" SELECT DISTINCT c.ORIGCURRENCY CURRENCY,f.EXCHANGERATE");
            sb.Append(@" FROM ch_fee_do c");
            sb.Append(@" left join ch_fee f on (f.GID=c.FEEID)");
            sb.Append(@" where (c.ISDELETED=0 or c.ISDELETED IS NULL) AND c.AMOUNT<>c.DOAMOUNT and c.ORIGCURRENCY<>'" + EscapeSqlLiteral(billcurr) + "' and c.CURRENCY<>'" + EscapeSqlLiteral(billcurr) + "'");
            if (addcurr != "") sb.Append(" and c.CURRENCY='" + EscapeSqlLiteral(addcurr) + "'");
            // i marks the first bill so that only later bills get an or prefix. With bills A and B
            // the filter becomes and ( c.BILLNO='A' or c.BILLNO='B' ). A null bodyList adds no
            // bill filter at all.
            int i = 1;
            if (bodyList != null)
            {
                sb.Append(" and (");
                foreach (ChPaySettlement item in bodyList)
                {
                    if (i == 1)
                        sb.Append(" c.BILLNO='" + EscapeSqlLiteral(item.BILLNO) + "' ");
                    else
                        sb.Append(" or c.BILLNO='" + EscapeSqlLiteral(item.BILLNO) + "' ");
                    i++;
                }
                sb.Append(" )");
            }
            return SetCurrExrateData(sb);
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal: a'b becomes a''b.
        /// Null is returned unchanged.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            if (value == null) return value;
            return value.Replace("'", "''");
        }

        #region 费用应收获取数据
        //费用收入明细
        public static List<ChPaySettlement> GetRecvDataList(
            string strCondition, string userid = "", string usercode = "", string orgcode = "", string sort = null)
        {
            // The clause from GetRangDARecvAppListStr is joined with the caller's condition by
            // and. Either may be empty; when both are, only the status filter applies.
            string strRang = GetRangDARecvAppListStr("", userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(strRang))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + strRang;
                }
                else
                {
                    strCondition = strRang;
                }
            }

            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT GID,BILLNO,BILLSTATUS,CUSTOMERNAME,CURR,INVOICETITLE,SETTLETYPE ");
            strSql.Append(" ,RECVTIME,AMOUNTRMB,RATE,AMOUNTUSD,SETTLERMB,SETTLEUSD,SETTLERATE");
            strSql.Append(" ,APPLICANT,APPLYTIME,ENTERTIME,SETTLEUSER,SETTLETIME,AUDITUSER,AUDITTIME ");
            strSql.Append(" ,REMARK,COMPANYID,INVOICENUMREMARK ");
            // DOAMOUNT is the total already written off across all details of the bill. It is NULL
            // when the bill has no details, and SetRecvData then leaves the model's DOAMOUNT
            // unset.
            strSql.Append(",(select SUM(DOAMOUNT) from ch_fee_do where BILLNO=cm.BILLNO) as DOAMOUNT ");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97005 and EnumValueID=cm.BILLSTATUS) as BILLSTATUSREF");
            strSql.Append(",(select ShowName from [user] where GID=cm.APPLICANT) as APPLICANTNAME");
            strSql.Append(" FROM ch_fee_recvapplication cm where BILLSTATUS IN (0,2,4,5) ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            return SetRecvData(strSql);
        }

        //应收收入明细
        public static List<ChPaySettlement> GetRecvDetailList(string billno)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT cm.GID,cm.BILLNO,cm.BILLSTATUS,cm.CUSTOMERNAME,cm.CURR,cm.INVOICETITLE,cm.SETTLETYPE ");
            strSql.Append(" ,cm.RECVTIME,cm.AMOUNTRMB,cm.RATE,cm.AMOUNTUSD,cm.SETTLERMB,cm.SETTLEUSD,cm.SETTLERATE");
            strSql.Append(" ,cm.APPLICANT,cm.APPLYTIME,cm.ENTERTIME,cm.SETTLEUSER,cm.SETTLETIME,cm.AUDITUSER,cm.AUDITTIME ");
            strSql.Append(" ,cm.REMARK,cm.COMPANYID,cm.INVOICENUMREMARK");
            // Rows come from the link view for the given bill, one per link, joined to the
            // receivable application named by PAYBILLNO. DOAMOUNT is the view's AMOUNT with its
            // sign flipped.
            strSql.Append(",-f.AMOUNT as DOAMOUNT ");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97005 and EnumValueID=cm.BILLSTATUS) as BILLSTATUSREF");
            strSql.Append(",(select ShowName from [user] where GID=cm.APPLICANT) as APPLICANTNAME");
            strSql.Append(" FROM v_fee_do_payapplication f left join ch_fee_recvapplication cm on (cm.BILLNO=f.PAYBILLNO) where f.BILLNO='" + EscapeSqlLiteral(billno) + "'");
            return SetRecvData(strSql);
        }

        /// <summary>
        /// Maps each row to a ChPaySettlement. GetRecvDataList and GetRecvDetailList both use this
        /// mapper, which is why both queries select the same column names.
        /// </summary>
        private static List<ChPaySettlement> SetRecvData(StringBuilder strSql)
        {
            Database db = DatabaseFactory.CreateDatabase();
            List<ChPaySettlement> userList = new List<ChPaySettlement>();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ChPaySettlement item = new ChPaySettlement();
                    item.GID = Convert.ToString(dr["GID"]);                    //费用单ID
                    item.BILLNO = Convert.ToString(dr["BILLNO"]);                    //账单号
                    item.BILLSTATUS = Convert.ToInt32(dr["BILLSTATUS"]);
                    item.BILLSTATUSREF = Convert.ToString(dr["BILLSTATUSREF"]);
                    item.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);             //业务主体
                    if (dr["CURR"] != DBNull.Value) item.CURR = Convert.ToString(dr["CURR"]);                                   //币种
                    // RECVTIME is stored in PAYABLETIME as a yyyy-MM-dd string.
                    if (dr["RECVTIME"] != DBNull.Value) item.PAYABLETIME = Convert.ToDateTime(dr["RECVTIME"]).ToString("yyyy-MM-dd"); //到账日期
                    // AMOUNT is AMOUNTRMB when CURR is RMB, and AMOUNTUSD for any other value,
                    // including a missing CURR.
                    if (item.CURR == "RMB")
                        item.AMOUNT = Convert.ToDecimal(dr["AMOUNTRMB"]);
                    else
                        item.AMOUNT = Convert.ToDecimal(dr["AMOUNTUSD"]);                        //总额
                    if (dr["DOAMOUNT"] != DBNull.Value) item.DOAMOUNT = Convert.ToDecimal(dr["DOAMOUNT"]);
                    // Both the balance and the proposed settle amount start as the outstanding
                    // part: AMOUNT 1000 with DOAMOUNT 300 gives 700. AddAppDCDetail treats equal
                    // BALAMOUNT and STLAMOUNT, together with equal USD values, as a full
                    // settlement.
                    item.BALAMOUNT = item.AMOUNT - item.DOAMOUNT;
                    item.STLAMOUNT = item.AMOUNT - item.DOAMOUNT;
                    item.APPLICANT = Convert.ToString(dr["APPLICANT"]);                  //申请人
                    item.APPLICANTNAME = Convert.ToString(dr["APPLICANTNAME"]);                  //申请人
                    if (dr["APPLYTIME"] != DBNull.Value) item.APPLYTIME = Convert.ToDateTime(dr["APPLYTIME"]);       //申请日期
                    if (dr["ENTERTIME"] != DBNull.Value) item.ENTERTIME = Convert.ToDateTime(dr["ENTERTIME"]);           //提交日期
                    if (dr["SETTLETIME"] != DBNull.Value) item.SETTLETIME = Convert.ToDateTime(dr["SETTLETIME"]);
                    item.SETTLEUSER = Convert.ToString(dr["SETTLEUSER"]);                //已冲销用户
                    item.REMARK = Convert.ToString(dr["REMARK"]);                    //备注
                    item.COMPANYID = Convert.ToString(dr["COMPANYID"]);                    //公司ID
                    userList.Add(item);
                }
                dr.Close();
            }
            return userList;
        }
        #endregion

        //应收费用
        public static List<Chfee_do_detail> RecvGetBodyList(string strCondition, Database db, DbTransaction tran)
        {
            // Loads ch_fee_do details with their shipment data from v_op_bill. The read runs
            // inside the caller's transaction, so rows written earlier in it are visible. The
            // non-deleted filter is added only together with a non-empty strCondition; with an
            // empty one there is no WHERE clause at all.
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT c.GID,c.BSNO,c.FEEID,c.FEENAME,c.CURRENCY,c.AMOUNT,c.DOAMOUNT,c.ORIGCURRENCY,c.ORIGAMOUNT,ISNULL(c.ORIGSTLAMOUNT,0) AS ORIGSTLAMOUNT,c.EXCHANGERATE ");
            // FEETYPEREF is computed in SQL: 收 for FEETYPE 1 and 付 for any other value.
            strSql.Append(",c.FEETYPE,c.CUSTOMERNAME as FEEOBJNAME,(CASE C.FEETYPE WHEN 1 THEN '收' ELSE '付' END) AS FEETYPEREF");
            strSql.Append(" ,b.OPLBNAME,b.BSSTATUS,b.ACCDATE,b.MBLNO,b.HBLNO,b.CUSTNO");
            strSql.Append(",b.CUSTOMERNAME");
            strSql.Append(",b.VESSEL,b.VOYNO,b.ETD,b.PORTLOAD");
            strSql.Append(",b.PORTDISCHARGE,b.INPUTBY,b.OP,b.CUSTSERVICE");
            strSql.Append(",b.DOC,b.SALE");
            strSql.Append(" FROM ch_fee_do c");
            strSql.Append(@" left join v_op_bill b on (b.bsno=c.bsno)");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where (c.ISDELETED=0 or c.ISDELETED IS NULL) and " + strCondition);
            }
            return RecvBodySetData(strSql, db, tran);
        }

        /// <summary>
        /// FEEDOID holds the ch_fee_do GID and FEEID holds the parent fee. FEEOBJNAME is the
        /// detail's own customer, while CUSTOMERNAME comes from the bill view.
        /// </summary>
        private static List<Chfee_do_detail> RecvBodySetData(StringBuilder strSql, Database db, DbTransaction tran)
        {
            List<Chfee_do_detail> rtnList = new List<Chfee_do_detail>();
            using (IDataReader dr = db.ExecuteReader(tran, CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    Chfee_do_detail item = new Chfee_do_detail();
                    item.BSNO = Convert.ToString(dr["BSNO"]);
                    item.FEEDOID = Convert.ToString(dr["GID"]);
                    item.FEEID = Convert.ToString(dr["FEEID"]);
                    item.FEENAME = Convert.ToString(dr["FEENAME"]);
                    item.FEEOBJNAME = Convert.ToString(dr["FEEOBJNAME"]);
                    item.FEETYPE = Convert.ToInt16(dr["FEETYPE"]);
                    item.FEETYPEREF = Convert.ToString(dr["FEETYPEREF"]);
                    item.CURRENCY = Convert.ToString(dr["CURRENCY"]);
                    item.AMOUNT = Convert.ToDecimal(dr["AMOUNT"]);
                    item.DOAMOUNT = Convert.ToDecimal(dr["DOAMOUNT"]);
                    item.ORIGCURRENCY = Convert.ToString(dr["ORIGCURRENCY"]);
                    item.ORIGAMOUNT = Convert.ToDecimal(dr["ORIGAMOUNT"]);
                    item.ORIGSTLAMOUNT = Convert.ToDecimal(dr["ORIGSTLAMOUNT"]);
                    item.EXCHANGERATE = Convert.ToDecimal(dr["EXCHANGERATE"]);
                    if (dr["ETD"] != DBNull.Value) item.ETD = Convert.ToString(dr["ETD"]);
                    item.ACCDATE = Convert.ToString(dr["ACCDATE"]);
                    item.OPLBNAME = Convert.ToString(dr["OPLBNAME"]);
                    item.MBLNO = Convert.ToString(dr["MBLNO"]);
                    item.HBLNO = Convert.ToString(dr["HBLNO"]);
                    item.CUSTNO = Convert.ToString(dr["CUSTNO"]);
                    item.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    item.VESSEL = Convert.ToString(dr["VESSEL"]);
                    item.VOYNO = Convert.ToString(dr["VOYNO"]);
                    item.PORTLOAD = Convert.ToString(dr["PORTLOAD"]);
                    item.PORTDISCHARGE = Convert.ToString(dr["PORTDISCHARGE"]);
                    item.INPUTBY = Convert.ToString(dr["INPUTBY"]);
                    item.OP = Convert.ToString(dr["OP"]);
                    item.CUSTSERVICE = Convert.ToString(dr["CUSTSERVICE"]);
                    item.DOC = Convert.ToString(dr["DOC"]);
                    item.SALE = Convert.ToString(dr["SALE"]);
                    if (dr["BSSTATUS"] != DBNull.Value) item.BSSTATUS = Convert.ToBoolean(dr["BSSTATUS"]);
                    rtnList.Add(item);
                }
                dr.Close();
            }
            return rtnList;
        }
    }
}
