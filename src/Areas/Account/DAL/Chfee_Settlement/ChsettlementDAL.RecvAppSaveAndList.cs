/*
 * Records, removes and lists receipt applications against receivable bills. RecvAddAppDetail takes
 * each chosen bill and reads its open detail lines inside one transaction. It spreads the
 * requested sum over those lines in order. For each portion it raises the source line's done
 * totals, inserts a new detail row under the application, adds the original-currency portion to
 * the fee's settlement and inserts a link row joining the source line to the new row.
 * DelRecvAppStl reads those link rows back and undoes each step. GetRecvDCDataList builds a
 * filtered query, and SetRecvDCData turns its rows into models.
 */
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CalbeRo.Areas.Account.Models.Chfee_do_detail;
using CalbeRo.Areas.Account.Models.Chfee_Settlement;
using System.Data;
using System.Data.Common;
namespace CalbeRo.Areas.Account.DAL.Chfee_Settlement
{
    public partial class ChsettlementDAL
    {
        /// <summary>
        ///收款申请新增明细
        /// </summary>
        /// <param name="bodyList">要新增的明细表的数据</param>
        /// <param name="billno">要新增的到账申请单号</param>
        /// <returns></returns>
        public static DBResult RecvAddAppDetail(string billno, List<ChPaySettlement> bodyList, string curr, string companyid)
        {
            // The method opens its own connection and transaction, so every update and insert
            // below commits together. On any exception all of them roll back, and the caller gets
            // only the returned DBResult with a fixed message; the exception itself is discarded.
            DBResult result = new DBResult();
            Database database = DatabaseFactory.CreateDatabase();
            using (DbConnection connection = database.CreateConnection())
            {
                connection.Open();
                DbTransaction trans = connection.BeginTransaction();
                try
                {
                    // Adds this portion to the source detail line's DOAMOUNT and ORIGSTLAMOUNT.
                    // ISNULL counts a line never touched before as zero, so its first portion does
                    // not leave a NULL total.
                    DbCommand dbCmd_update_dorecvamount = database.GetSqlStringCommand(@" update ch_fee_do set doamount=ISNULL(doamount,0)+@stlamount,origstlamount=ISNULL(origstlamount,0)+@origstlamount where gid=@gid");
                    // Inserts the new detail row that belongs to the application billno. It
                    // records the portion as AMOUNT and starts with DOAMOUNT at zero.
                    DbCommand dbcmd_insert_dorecvaplpcationbody = database.GetSqlStringCommand(@"insert into ch_fee_do (GID,BILLNO,BSNO,MBLNO,HBLNO,CUSTOMERNAME,BSTYPE,FEEID,FEENAME,CURRENCY
                                  ,AMOUNT,DOAMOUNT,FEETYPE,CATEGORY,BILLSTATUS,ISDELETED,CREATETIME
                                   ,EXCHANGERATE,ORIGCURRENCY,ORIGAMOUNT,INVOICESETTLENO,COMPANYID) 
                                   values (@GID,@BILLNO,@BSNO,@MBLNO,@HBLNO,@CUSTOMERNAME,@BSTYPE,@FEEID,@FEENAME,@CURRENCY
                                  ,@AMOUNT,@DOAMOUNT,@FEETYPE,@CATEGORY,@BILLSTATUS,@ISDELETED,@CREATETIME
                                  ,@EXCHANGERATE,@ORIGCURRENCY,@ORIGAMOUNT,@INVOICESETTLENO,@COMPANYID) ");
                    // In SQL Server every SET expression reads the row's old values, so the CASE
                    // adds the parameter to the old SETTLEMENT to test the new total. With AMOUNT
                    // 100 and SETTLEMENT 40, adding 60 gives 100 and status 9, while adding 20
                    // gives 60 and status 8. A zero AMOUNT or a new total of zero keeps FEESTATUS
                    // as it was. The same value is bound under four names because the text uses
                    // each name once.
                    DbCommand upLoadCmd = database.GetSqlStringCommand(@"UPDATE CH_FEE SET SETTLEMENT=ISNULL(SETTLEMENT,0)+@SETTLEMENT,ORDERSETTLEMENT=ISNULL(ORDERSETTLEMENT,0)+@ORDERSETTLEMENT,FEESTATUS=(case when AMOUNT<>0 AND AMOUNT=(ISNULL(SETTLEMENT,0)+@SETTLEMENT2) then 9 WHEN AMOUNT<>0 AND AMOUNT<>(ISNULL(SETTLEMENT,0)+@SETTLEMENT3) AND (ISNULL(SETTLEMENT,0)+@SETTLEMENT4)<>0 THEN 8 ELSE FEESTATUS end) WHERE GID=@GID ");//更新状态
                    // The link row records which source line (PAY_FEEDOID) fed which new row
                    // (FEEDOID) and by how much. DelRecvAppStl reads these rows to reverse the
                    // work.
                    DbCommand dbCmd_do_pay = database.GetSqlStringCommand(@"insert into ch_fee_do_payapplication (GID,BILLNO,PAYBILLNO,PAY_FEEDOID,FEEDOID,CREATETIME,PAYDOAMOUNT) 
                                   values (@GID,@BILLNO,@PAYBILLNO,@PAY_FEEDOID,@FEEDOID,@CREATETIME,@PAYDOAMOUNT) ");//插入到供应商关联表里
                    DbCommand updateRecvAppCmd = database.GetStoredProcCommand("p_update_recvapplycation");
                    List<Chfee_do_detail> boList = null;
                    if (bodyList != null)
                    {
                        decimal AMOUNT;
                        decimal rmbAmont, origamount;
                        string UUID, digit;
                        foreach (ChPaySettlement do_v in bodyList)
                        {
                            // Reads only the lines of this bill that still have a balance (AMOUNT
                            // differs from DOAMOUNT). It uses the open transaction, so it sees
                            // lines already changed earlier in this call. Quotes in the bill
                            // number are doubled before the number goes into the text.
                            boList = RecvGetBodyList(" c.BILLNO='" + (do_v.BILLNO ?? "").Replace("'", "''") + "' AND c.AMOUNT<>c.DOAMOUNT ", database, trans);//查询应收帐单明细
                            // AMOUNT is the part of the request still to place. It is reset for
                            // each bill, so a bill's request is spread only over that bill's own
                            // lines.
                            AMOUNT = do_v.STLAMOUNT;//得到本次收款申请的金额
                            if (boList != null)
                            {
                                foreach (Chfee_do_detail boView in boList)
                                {
                                    rmbAmont = origamount = 0;//初始
                                    if (AMOUNT == 0) continue;//收取完则跳过
                                    // Lines are filled greedily in the order returned. With a
                                    // request of 150 and balances of 100 then 80, the first line
                                    // takes its whole 100 plus its whole remaining
                                    // original-currency balance, and the second takes the last 50.
                                    // A fully taken line copies its original balance rather than
                                    // dividing, so its original-currency total ends exactly at
                                    // ORIGAMOUNT.
                                    if ((boView.AMOUNT - boView.DOAMOUNT) <= AMOUNT)//申请金额大于或等于明细余额
                                    {
                                        rmbAmont = boView.AMOUNT - boView.DOAMOUNT;
                                        AMOUNT -= rmbAmont;
                                        origamount = boView.ORIGAMOUNT - boView.ORIGSTLAMOUNT;
                                    }
                                    else
                                    {
                                        rmbAmont = AMOUNT;
                                        AMOUNT -= rmbAmont;
                                        // A partial portion is converted back by the line's
                                        // EXCHANGERATE: 50 at rate 5 gives 10 in the original
                                        // currency. A zero rate throws, which rolls back the whole
                                        // save.
                                        origamount = rmbAmont / boView.EXCHANGERATE;
                                    }
                                    // Parameters are cleared before each reuse of the command,
                                    // because adding the same names again would leave duplicates
                                    // on it.
                                    dbCmd_update_dorecvamount.Parameters.Clear();
                                    database.AddInParameter(dbCmd_update_dorecvamount, "@stlamount", DbType.Decimal, rmbAmont);
                                    database.AddInParameter(dbCmd_update_dorecvamount, "@origstlamount", DbType.Decimal, origamount);
                                    database.AddInParameter(dbCmd_update_dorecvamount, "@gid", DbType.String, boView.FEEDOID);
                                    database.ExecuteNonQuery(dbCmd_update_dorecvamount, trans);

                                    // The new row's GID is kept in UUID so the link row below can
                                    // point at it.
                                    UUID = Guid.NewGuid().ToString();
                                    dbcmd_insert_dorecvaplpcationbody.Parameters.Clear();
                                    database.AddInParameter(dbcmd_insert_dorecvaplpcationbody, "@GID", DbType.String, UUID);
                                    database.AddInParameter(dbcmd_insert_dorecvaplpcationbody, "@BILLNO", DbType.String, billno);
                                    database.AddInParameter(dbcmd_insert_dorecvaplpcationbody, "@BSNO", DbType.String, boView.BSNO);
                                    database.AddInParameter(dbcmd_insert_dorecvaplpcationbody, "@MBLNO", DbType.String, boView.MBLNO);
                                    database.AddInParameter(dbcmd_insert_dorecvaplpcationbody, "@HBLNO", DbType.String, boView.HBLNO);
                                    database.AddInParameter(dbcmd_insert_dorecvaplpcationbody, "@CUSTOMERNAME", DbType.String, boView.FEEOBJNAME);

                                    // BSTYPE is true only when the first seven characters of BSNO
                                    // equal the literal prefix. A BSNO shorter than seven
                                    // characters throws, and the whole save is rolled back.
                                    digit = boView.BSNO.Substring(0, 7);
                                    if (digit == "topseae")
                                        database.AddInParameter(dbcmd_insert_dorecvaplpcationbody, "@BSTYPE", DbType.Boolean, true);
                                    else
                                        database.AddInParameter(dbcmd_insert_dorecvaplpcationbody, "@BSTYPE", DbType.Boolean, false);

                                    database.AddInParameter(dbcmd_insert_dorecvaplpcationbody, "@FEEID", DbType.String, boView.FEEID);
                                    database.AddInParameter(dbcmd_insert_dorecvaplpcationbody, "@FEENAME", DbType.String, boView.FEENAME);
                                    // The new row takes the application currency passed in, while
                                    // its exchange rate and original currency are copied from the
                                    // source line.
                                    database.AddInParameter(dbcmd_insert_dorecvaplpcationbody, "@CURRENCY", DbType.String, curr);
                                    database.AddInParameter(dbcmd_insert_dorecvaplpcationbody, "@AMOUNT", DbType.Decimal, rmbAmont);
                                    database.AddInParameter(dbcmd_insert_dorecvaplpcationbody, "@DOAMOUNT", DbType.Decimal, 0);
                                    database.AddInParameter(dbcmd_insert_dorecvaplpcationbody, "@FEETYPE", DbType.Int16, boView.FEETYPE);
                                    database.AddInParameter(dbcmd_insert_dorecvaplpcationbody, "@CATEGORY", DbType.Int16, 9);//应收
                                    database.AddInParameter(dbcmd_insert_dorecvaplpcationbody, "@BILLSTATUS", DbType.Int16, 1);//已确认
                                    database.AddInParameter(dbcmd_insert_dorecvaplpcationbody, "@ISDELETED", DbType.Boolean, false);
                                    database.AddInParameter(dbcmd_insert_dorecvaplpcationbody, "@CREATETIME", DbType.DateTime, DateTime.Now);//当前时间

                                    database.AddInParameter(dbcmd_insert_dorecvaplpcationbody, "@EXCHANGERATE", DbType.Decimal, boView.EXCHANGERATE);
                                    database.AddInParameter(dbcmd_insert_dorecvaplpcationbody, "@ORIGCURRENCY", DbType.String, boView.ORIGCURRENCY);
                                    database.AddInParameter(dbcmd_insert_dorecvaplpcationbody, "@ORIGAMOUNT", DbType.Decimal, origamount);
                                    database.AddInParameter(dbcmd_insert_dorecvaplpcationbody, "@INVOICESETTLENO", DbType.String, "");
                                    database.AddInParameter(dbcmd_insert_dorecvaplpcationbody, "@COMPANYID", DbType.String, companyid);

                                    database.ExecuteNonQuery(dbcmd_insert_dorecvaplpcationbody, trans);

                                    upLoadCmd.Parameters.Clear();
                                    // The fee is found by the source line's FEEID. Both SETTLEMENT
                                    // and ORDERSETTLEMENT grow by the original-currency portion,
                                    // not by the application-currency amount.
                                    database.AddInParameter(upLoadCmd, "@GID", DbType.String, boView.FEEID);
                                    database.AddInParameter(upLoadCmd, "@SETTLEMENT", DbType.Decimal, origamount);
                                    database.AddInParameter(upLoadCmd, "@ORDERSETTLEMENT", DbType.Decimal, origamount);
                                    database.AddInParameter(upLoadCmd, "@SETTLEMENT2", DbType.Decimal, origamount);
                                    database.AddInParameter(upLoadCmd, "@SETTLEMENT3", DbType.Decimal, origamount);
                                    database.AddInParameter(upLoadCmd, "@SETTLEMENT4", DbType.Decimal, origamount);
                                    database.ExecuteNonQuery(upLoadCmd, trans);

                                    dbCmd_do_pay.Parameters.Clear();
                                    database.AddInParameter(dbCmd_do_pay, "@GID", DbType.String, Guid.NewGuid().ToString());
                                    database.AddInParameter(dbCmd_do_pay, "@BILLNO", DbType.String, billno);
                                    database.AddInParameter(dbCmd_do_pay, "@PAYBILLNO", DbType.String, do_v.BILLNO);
                                    database.AddInParameter(dbCmd_do_pay, "@PAY_FEEDOID", DbType.String, boView.FEEDOID);
                                    database.AddInParameter(dbCmd_do_pay, "@FEEDOID", DbType.String, UUID);
                                    database.AddInParameter(dbCmd_do_pay, "@CREATETIME", DbType.DateTime, DateTime.Now);//当前时间
                                    // PAYDOAMOUNT keeps the application-currency portion, so a
                                    // later delete subtracts from the source line exactly what was
                                    // added here.
                                    database.AddInParameter(dbCmd_do_pay, "@PAYDOAMOUNT", DbType.Decimal, rmbAmont);
                                    database.ExecuteNonQuery(dbCmd_do_pay, trans);
                                }
                            }
                            // Runs once for each bill after its lines. It also runs when no line
                            // had a balance or when the request was zero.
                            updateRecvAppCmd.Parameters.Clear();
                            database.AddInParameter(updateRecvAppCmd, "@con_no", DbType.String, do_v.BILLNO);
                            database.ExecuteNonQuery(updateRecvAppCmd, trans);
                        }
                    }
                    trans.Commit();
                    result.Success = true;
                    result.Message = "保存成功" + result.Message;
                    return result;
                }
                catch (Exception)
                {
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "保存出现错误，请重试或联系系统管理员";
                    return result;
                }
            }
        }

        /// <summary>
        /// 收款申请删除账单
        /// </summary>
        /// <param name="boday">要删除的账单</param>
        /// <param name="billno">收款申请单号</param>
        /// <returns></returns>
        public static DBResult DelRecvAppStl(List<ChPaySettlement> boday, string billno)
        {
            // Undoes RecvAddAppDetail for each listed bill inside one transaction. A null list
            // writes nothing and still reports success.
            DBResult result = new DBResult();
            Database database = DatabaseFactory.CreateDatabase();
            using (DbConnection connection = database.CreateConnection())
            {
                connection.Open();
                DbTransaction trans = connection.BeginTransaction();
                try
                {
                    if (boday != null)
                    {
                        DbCommand dbDoRecvCmd = database.GetSqlStringCommand(@"update ch_fee_do set DOAMOUNT=DOAMOUNT-@DOAMOUNT,ORIGSTLAMOUNT=ORIGSTLAMOUNT-@ORIGSTLAMOUNT  where GID=@FEEDOID");
                        DbCommand dbDofeepCmd = database.GetSqlStringCommand(@"update ch_fee set SETTLEMENT=SETTLEMENT-@SETTLEMENT,ORDERSETTLEMENT=ORDERSETTLEMENT-@ORDERSETTLEMENT,FEESTATUS=(case when AMOUNT<>0 AND AMOUNT=(SETTLEMENT-@SETTLEMENT2) then 9 WHEN AMOUNT<>0 AND AMOUNT<>(SETTLEMENT-@SETTLEMENT3) AND (SETTLEMENT-@SETTLEMENT4)<>0 THEN 8 ELSE 0 end) where GID=@GID");
                        DbCommand dbDoDelYunCmd = database.GetSqlStringCommand(@"delete from ch_fee_do where GID=@GID");
                        DbCommand dbDofapCmd = database.GetSqlStringCommand(@"delete from ch_fee_do_payapplication where BILLNO=@BILLNO AND PAY_FEEDOID=@PAYFEEDOID AND FEEDOID=@FEEDOID");
                        DbCommand updateRecvAppCmd = database.GetStoredProcCommand("p_update_recvapplycation");
                        List<Chfee_do_detail> boList;

                        foreach (ChPaySettlement do_v in boday)
                        {
                            // Reads the link rows, with their detail data, for this application
                            // and source bill. Both values have their quotes doubled before they
                            // are placed in the text.
                            boList = GetPayBodyList(" p.BILLNO='" + (billno ?? "").Replace("'", "''") + "' and p.PAYBILLNO='" + (do_v.BILLNO ?? "").Replace("'", "''") + "'", database, trans);
                            if (boList != null)
                            {
                                foreach (Chfee_do_detail boView in boList)
                                {
                                    //删除当前要删除账单的状态
                                    dbDoRecvCmd.Parameters.Clear();
                                    // Subtracts from the source line what the link row recorded.
                                    // Unlike the add path there is no ISNULL here, so a NULL total
                                    // stays NULL.
                                    database.AddInParameter(dbDoRecvCmd, "@DOAMOUNT", DbType.Decimal, boView.PAYDOAMOUNT);
                                    database.AddInParameter(dbDoRecvCmd, "@ORIGSTLAMOUNT", DbType.Decimal, boView.ORIGSTLAMOUNT);
                                    database.AddInParameter(dbDoRecvCmd, "@FEEDOID", DbType.String, boView.PAYFEEDOID);
                                    database.ExecuteNonQuery(dbDoRecvCmd, trans);

                                    dbDofeepCmd.Parameters.Clear();
                                    // FEESTATUS is recomputed from the old SETTLEMENT minus the
                                    // portion. With AMOUNT 100 and SETTLEMENT 100, removing 40
                                    // gives 60 and status 8, and removing all 100 gives 0 and
                                    // status 0. This differs from the add path, whose ELSE keeps
                                    // the old status.
                                    database.AddInParameter(dbDofeepCmd, "@SETTLEMENT", DbType.Decimal, boView.ORIGAMOUNT);
                                    database.AddInParameter(dbDofeepCmd, "@ORDERSETTLEMENT", DbType.Decimal, boView.ORIGAMOUNT);
                                    database.AddInParameter(dbDofeepCmd, "@SETTLEMENT2", DbType.Decimal, boView.ORIGAMOUNT);
                                    database.AddInParameter(dbDofeepCmd, "@SETTLEMENT3", DbType.Decimal, boView.ORIGAMOUNT);
                                    database.AddInParameter(dbDofeepCmd, "@SETTLEMENT4", DbType.Decimal, boView.ORIGAMOUNT);
                                    database.AddInParameter(dbDofeepCmd, "@GID", DbType.String, boView.FEEID);
                                    database.ExecuteNonQuery(dbDofeepCmd, trans);
                                    dbDoDelYunCmd.Parameters.Clear();
                                    // The application's detail row is removed only after the
                                    // totals have been reversed. Its link row follows, matched on
                                    // all three keys, so links from other applications to the same
                                    // source line remain.
                                    database.AddInParameter(dbDoDelYunCmd, "@GID", DbType.String, boView.FEEDOID);
                                    database.ExecuteNonQuery(dbDoDelYunCmd, trans);
                                    //删除当前要删除账单对应代付的账单
                                    dbDofapCmd.Parameters.Clear();
                                    database.AddInParameter(dbDofapCmd, "@BILLNO", DbType.String, billno);
                                    database.AddInParameter(dbDofapCmd, "@PAYFEEDOID", DbType.String, boView.PAYFEEDOID);
                                    database.AddInParameter(dbDofapCmd, "@FEEDOID", DbType.String, boView.FEEDOID);
                                    database.ExecuteNonQuery(dbDofapCmd, trans);
                                }
                            }
                            // As on save, the stored procedure runs once for each bill after its
                            // rows.
                            updateRecvAppCmd.Parameters.Clear();
                            database.AddInParameter(updateRecvAppCmd, "@con_no", DbType.String, do_v.BILLNO);
                            database.ExecuteNonQuery(updateRecvAppCmd, trans);
                        }
                    }
                    result = new DBResult();
                    result.Success = true;
                    result.Message = "成功";
                    trans.Commit();

                }
                catch (Exception)
                {
                    trans.Rollback();
                    result.Success = false;
                    result.Message = "删除出现错误，请重试或联系系统管理员";
                    return result;
                }
            }

            // Reached only after a commit, because the catch returns early. The message set before
            // the commit is overwritten here, so callers only ever see this text.
            result.Success = true;
            result.Message = "删除成功";
            return result;
        }

        /// <summary>
        /// 收款申请获取登录用户权限以内的账单
        /// </summary>
        /// <param name="strCondition">查询条件</param>
        /// <param name="userid">登录用户</param>
        /// <param name="usercode">用户编号</param>
        /// <param name="orgcode">用户部门</param>
        /// <returns>收款申请对象</returns>
        public static List<ChPaySettlement> GetRecvDCDataList(string strCondition, string userid = "", string usercode = "", string orgcode = "", string sort = null)
        {
            // Gets the user's permission filter and joins it to any caller condition with AND. An
            // empty filter leaves the condition unchanged. Both strings go into the SQL as given.
            string rangDARecvAppListStr = GetRangDARecvAppListStr("", userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(rangDARecvAppListStr))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + rangDARecvAppListStr;
                }
                else
                {
                    strCondition = rangDARecvAppListStr;
                }
            }

            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT GID,BILLNO,BILLSTATUS,CUSTOMERNAME,CURR,INVOICETITLE,SETTLETYPE ");
            strSql.Append(" ,RECVTIME,AMOUNTRMB,RATE,AMOUNTUSD,SETTLERMB,SETTLEUSD,SETTLERATE");
            strSql.Append(" ,APPLICANT,APPLYTIME,ENTERTIME,SETTLEUSER,SETTLETIME,AUDITUSER,AUDITTIME ");
            strSql.Append(" ,REMARK,COMPANYID,INVOICENUMREMARK ");
            // Sums the application's done amounts per currency, counting FEETYPE 2 as negative.
            // RMB rows of 100 (type 1) and 30 (type 2) give 70; no rows give NULL.
            strSql.Append(
                ",(select SUM(CASE FEETYPE WHEN 2 THEN -DOAMOUNT ELSE DOAMOUNT END) from ch_fee_do where CURRENCY='RMB' AND BILLNO=cm.BILLNO) as RMBDOAMOUNT ");
            strSql.Append(
                ",(select SUM(CASE FEETYPE WHEN 2 THEN -DOAMOUNT ELSE DOAMOUNT END) from ch_fee_do where CURRENCY='USD' AND BILLNO=cm.BILLNO) as USDDOAMOUNT ");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97005 and EnumValueID=cm.BILLSTATUS) as BILLSTATUSREF");
            strSql.Append(",(select ShowName from [user] where GID=cm.APPLICANT) as APPLICANTNAME");
            // Only applications with status 0, 2, 4 or 5 are listed, whatever the extra condition
            // says.
            strSql.Append(" FROM ch_fee_recvapplication cm where BILLSTATUS IN (0,2,4,5) ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            return SetRecvDCData(strSql);
        }

        /// <summary>
        /// 账单统计
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<ChPaySettlement> SetRecvDCData(StringBuilder strSql)
        {
            // Runs the text without a transaction and maps one model per row. Nullable columns are
            // checked for DBNull, and when NULL the model keeps its defaults.
            List<ChPaySettlement> list = new List<ChPaySettlement>();
            Database database = DatabaseFactory.CreateDatabase();
            using (IDataReader dataRec = database.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dataRec.Read())
                {
                    ChPaySettlement model = new ChPaySettlement();
                    model.GID = Convert.ToString(dataRec["GID"]);
                    model.BILLNO = Convert.ToString(dataRec["BILLNO"]);
                    model.BILLSTATUS = Convert.ToInt32(dataRec["BILLSTATUS"]);
                    model.BILLSTATUSREF = Convert.ToString(dataRec["BILLSTATUSREF"]);
                    model.CUSTOMERNAME = Convert.ToString(dataRec["CUSTOMERNAME"]);
                    if (dataRec["CURR"] != DBNull.Value) model.CURR = Convert.ToString(dataRec["CURR"]);
                    // RECVTIME is exposed through PAYABLETIME as a yyyy-MM-dd string.
                    if (dataRec["RECVTIME"] != DBNull.Value) model.PAYABLETIME = Convert.ToDateTime(dataRec["RECVTIME"]).ToString("yyyy-MM-dd");
                    // The RMB pair (AMOUNTRMB and RMBDOAMOUNT) fills AMOUNT and DOAMOUNT, and the
                    // USD pair fills the USD fields.
                    if (dataRec["AMOUNTRMB"] != DBNull.Value) model.AMOUNT = Convert.ToDecimal(dataRec["AMOUNTRMB"]);//代付金额
                    if (dataRec["AMOUNTUSD"] != DBNull.Value) model.USDAMOUNT = Convert.ToDecimal(dataRec["AMOUNTUSD"]);
                    if (dataRec["RMBDOAMOUNT"] != DBNull.Value) model.DOAMOUNT = Convert.ToDecimal(dataRec["RMBDOAMOUNT"]);//已代付金额
                    if (dataRec["USDDOAMOUNT"] != DBNull.Value) model.USDDOAMOUNT = Convert.ToDecimal(dataRec["USDDOAMOUNT"]);
                    // The open balance fills both the balance and the settle amount, so a listed
                    // row starts with STLAMOUNT equal to what is still open. With AMOUNTRMB 500
                    // and RMBDOAMOUNT 70, both are 430.
                    model.BALAMOUNT = model.AMOUNT - model.DOAMOUNT;//余额
                    model.STLAMOUNT = model.AMOUNT - model.DOAMOUNT;//余额
                    model.USDBALAMOUNT = model.USDAMOUNT - model.USDDOAMOUNT;
                    model.USDSTLAMOUNT = model.USDAMOUNT - model.USDDOAMOUNT;
                    model.APPLICANT = Convert.ToString(dataRec["APPLICANT"]);
                    model.APPLICANTNAME = Convert.ToString(dataRec["APPLICANTNAME"]);
                    if (dataRec["APPLYTIME"] != DBNull.Value) model.APPLYTIME = Convert.ToDateTime(dataRec["APPLYTIME"]);
                    if (dataRec["ENTERTIME"] != DBNull.Value) model.ENTERTIME = Convert.ToDateTime(dataRec["ENTERTIME"]);
                    if (dataRec["SETTLETIME"] != DBNull.Value) model.SETTLETIME = Convert.ToDateTime(dataRec["SETTLETIME"]);
                    model.SETTLEUSER = Convert.ToString(dataRec["SETTLEUSER"]);
                    model.REMARK = Convert.ToString(dataRec["REMARK"]);
                    model.COMPANYID = Convert.ToString(dataRec["COMPANYID"]);
                    list.Add(model);
                }
                dataRec.Close();
            }
            return list;
        }

    }
}
