/*
 * Reverses and lists settlement payment applications. DelAppStl undoes what AddRecvAppDCDetail
 * records. For each linked bill it reads the link rows through GetPayBodyList, subtracts the
 * settled amounts from the source fee-do rows and from ch_fee, deletes the generated fee-do and
 * link rows, then runs a stored procedure per bill, all in one transaction. When a
 * ch_fee_settlement_PAYRMB row exists for the bill number, DealRMBPayAPP first rewrites the
 * affected ch_fee rows in its own transaction, which commits before the main one begins.
 * GetPayDCDataList builds a filtered, sorted query over ch_fee_payapplication, and SetPayDCData
 * maps each row and derives the balance fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using System.Data;
using CalbeRo.Areas.Account.Models.Chfee_do_detail;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Models;
using CalbeRo.Areas.Account.Models.Chfee_Settlement;
using HcUtility.Comm;

namespace CalbeRo.Areas.Account.DAL.Chfee_Settlement
{
    public partial class ChsettlementDAL
    {

        /// <summary>
        /// Deletes settlement bill billno and rolls back its effect on each bill listed in boday. A
        /// null boday skips all updates but still commits an empty transaction and reports success.
        /// Any exception inside the transaction rolls back every update and delete and returns a
        /// generic failure message.
        /// </summary>
        public static DBResult DelAppStl(List<ChPaySettlement> boday, string billno) {
            DBResult dbres = new DBResult();
            // Single quotes are doubled because the bill number is pasted into SQL literals below,
            // for the existence check and for the GetPayBodyList filter; a null bill number
            // becomes an empty literal.
            string safeBillno = (billno ?? "").Replace("'", "''");
            // Only a count above zero triggers the extra rewrite, so bills without a row in that
            // table skip straight to the main transaction.
            int count = CalbeRo.Areas.CommMng.DAL.BasicDataRefDAL.GetExist("ch_fee_settlement_PAYRMB", " BILLNO='" + safeBillno + "' ");
            if (count > 0)
            {
                // This runs on its own connection and commits before the transaction below opens,
                // so its ch_fee changes stay in place even if the later deletion rolls back.
                dbres = DealRMBPayAPP(billno);
                if (!dbres.Success)
                {
                    return dbres;
                }
            }
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection connection = db.CreateConnection())
            {
                connection.Open();
                DbTransaction tran = connection.BeginTransaction();
                try
                {
                    ///更新对应的费用的结算金额，如果还没有收付款单生成，那么状态就是未确认
                    if (boday != null)
                    { 
                    // Reverses the amounts AddRecvAppDCDetail added to the source fee-do row.
                    // PAYDOAMOUNT is the stlamount stored on the link row, and ORIGSTLAMOUNT is
                    // the value GetPayBodyList read from that same source row (alias f).
                    DbCommand Cmd = db.GetSqlStringCommand("update ch_fee_do set DOAMOUNT=DOAMOUNT-@DOAMOUNT,ORIGSTLAMOUNT=ORIGSTLAMOUNT-@ORIGSTLAMOUNT  where GID=@FEEDOID");

                    // SQL Server evaluates every SET expression against the pre-update row, so the
                    // CASE cannot use the new SETTLEMENT and subtracts the amount again through
                    // the three extra parameters. Example: AMOUNT 100, SETTLEMENT 100, subtracting
                    // 40 leaves 60, which is nonzero and not equal to 100, so FEESTATUS becomes 8.
                    // Subtracting 100 leaves 0, so FEESTATUS becomes 0. FEESTATUS is 9 only when
                    // the result still equals a nonzero AMOUNT.
                    DbCommand CmdFee = db.GetSqlStringCommand("update ch_fee set SETTLEMENT=SETTLEMENT-@SETTLEMENT,ORDERSETTLEMENT=ORDERSETTLEMENT-@ORDERSETTLEMENT,FEESTATUS=(case when AMOUNT<>0 AND AMOUNT=(SETTLEMENT-@SETTLEMENT2) then 9 WHEN AMOUNT<>0 AND AMOUNT<>(SETTLEMENT-@SETTLEMENT3) AND (SETTLEMENT-@SETTLEMENT4)<>0 THEN 8 ELSE 0 end) where GID=@GID");
                    // Removes the fee-do row that AddRecvAppDCDetail inserted under the settlement
                    // bill. FEEDOID on the link row points to it.
                    DbCommand CmdDel = db.GetSqlStringCommand("delete from ch_fee_do where GID=@GID");
                    // The link row is matched on all three keys, so only the pairing between this
                    // settlement bill, this source row and this generated row is deleted.
                    DbCommand CmdDelPay = db.GetSqlStringCommand("delete from ch_fee_do_payapplication where BILLNO=@BILLNO AND PAY_FEEDOID=@PAYFEEDOID AND FEEDOID=@FEEDOID");
                    // Commands are built once and reused for every detail row, which is why each
                    // use starts by clearing the previous parameters.
                    DbCommand CmdProc = db.GetStoredProcCommand("p_update_payapplycation");



                    foreach (ChPaySettlement settlement in boday)
                    {
                        // The alias p refers to ch_fee_do_payapplication in GetPayBodyList. The
                        // filter keeps link rows of this settlement bill that came from the
                        // current payable bill. The payable bill number is quote-escaped like the
                        // settlement number.
                        List<Chfee_do_detail> payfeedolist = GetPayBodyList(" p.BILLNO='" + safeBillno + "' and p.PAYBILLNO='" + (settlement.BILLNO ?? "").Replace("'", "''") + "'", db, tran);
                        if (payfeedolist != null)
                        {
                            foreach (Chfee_do_detail temp in payfeedolist)
                            {
                                //先更新抛帐单的结算金额
                                Cmd.Parameters.Clear();
                                db.AddInParameter(Cmd, "@DOAMOUNT", DbType.Decimal, temp.PAYDOAMOUNT);
                                db.AddInParameter(Cmd, "@ORIGSTLAMOUNT", DbType.Decimal, temp.ORIGSTLAMOUNT);
                                db.AddInParameter(Cmd, "@FEEDOID", DbType.String, temp.PAYFEEDOID);
                                db.ExecuteNonQuery(Cmd, tran);
                                //然后更新费用的结算金额
                                CmdFee.Parameters.Clear();
                                // ORIGAMOUNT here belongs to the generated fee-do row. It equals
                                // the orgstlamount that AddRecvAppDCDetail added to ch_fee
                                // SETTLEMENT, so subtracting it restores the earlier total.
                                db.AddInParameter(CmdFee, "@SETTLEMENT", DbType.Decimal, temp.ORIGAMOUNT);
                                db.AddInParameter(CmdFee, "@ORDERSETTLEMENT", DbType.Decimal, temp.ORIGAMOUNT);
                                db.AddInParameter(CmdFee, "@SETTLEMENT2", DbType.Decimal, temp.ORIGAMOUNT);
                                db.AddInParameter(CmdFee, "@SETTLEMENT3", DbType.Decimal, temp.ORIGAMOUNT);
                                db.AddInParameter(CmdFee, "@SETTLEMENT4", DbType.Decimal, temp.ORIGAMOUNT);
                                db.AddInParameter(CmdFee, "@GID", DbType.String, temp.FEEID);
                                db.ExecuteNonQuery(CmdFee, tran);

                                CmdDel.Parameters.Clear();
                                db.AddInParameter(CmdDel, "@GID", DbType.String, temp.FEEDOID);
                                db.ExecuteNonQuery(CmdDel, tran);
                                //删除结算收付款申请表中的中间表
                                CmdDelPay.Parameters.Clear();
                                db.AddInParameter(CmdDelPay, "@BILLNO", DbType.String, billno);
                                db.AddInParameter(CmdDelPay, "@PAYFEEDOID", DbType.String, temp.PAYFEEDOID);
                                db.AddInParameter(CmdDelPay, "@FEEDOID", DbType.String, temp.FEEDOID);
                                db.ExecuteNonQuery(CmdDelPay, tran);
                            }
                        }
                        //然后更新应付的收付款单
                        CmdProc.Parameters.Clear();
                        // The procedure runs once per bill even when no link rows were found, so
                        // it recalculates that bill after every pass.
                        db.AddInParameter(CmdProc, "@con_no", DbType.String, settlement.BILLNO);

                        db.ExecuteNonQuery(CmdProc, tran);
                    }
                }

                // A fresh DBResult replaces the one from the RMB step, so the catch below works on
                // this object.
                dbres = new DBResult();
                dbres.Success = true;
                dbres.Message = "成功";

                    tran.Commit();
                }
                catch (Exception)
                {
                    // Rollback undoes only the work of this transaction; the RMB rewrite committed
                    // earlier is unaffected.
                    tran.Rollback();
                    dbres.Success = false;
                    dbres.Message = "删除出现错误，请重试或联系系统管理员";
                    return dbres;
                }
            }
            // On success this replaces the message set inside the try.
            dbres.Success = true;
            dbres.Message = "删除成功";
            return dbres;
        }

        /// <summary>
        /// For every ch_fee row that a fee-do row of this bill refers to, this overwrites
        /// SETTLEMENT, ORDERSETTLEMENT, ORDERAMOUNT and amount with the link row's PAYDOAMOUNT and
        /// takes CURRENCY from the link row's curr. It also resets FEESTATUS to 0.
        /// </summary>
        public static DBResult DealRMBPayAPP(string billno) {
            DBResult dbres = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection connection = db.CreateConnection())
            {
                connection.Open();
                DbTransaction tran = connection.BeginTransaction();
                try
                {
                    StringBuilder strSql = new StringBuilder();
                    // Each subquery is compared with "=", so more than one matching fee-do or link
                    // row raises a SQL error. The catch then rolls back and returns that error's
                    // own message.
                    strSql.Append(" update ch_Fee set SETTLEMENT=(select PAYDOAMOUNT from ch_fee_do_payapplication where FEEDOID=(select gid from ch_fee_do where feeid=ch_fee.GID and BILLNO=@BILLNO)) ");
                    strSql.Append(" ,ORDERSETTLEMENT=(select PAYDOAMOUNT from ch_fee_do_payapplication where FEEDOID=(select gid from ch_fee_do where feeid=ch_fee.GID and BILLNO=@BILLNO)) ");
                    strSql.Append(" ,ORDERAMOUNT=(select PAYDOAMOUNT from ch_fee_do_payapplication where FEEDOID=(select gid from ch_fee_do where feeid=ch_fee.GID and BILLNO=@BILLNO)) ");
                    strSql.Append(" ,amount=(select PAYDOAMOUNT from ch_fee_do_payapplication where FEEDOID=(select gid from ch_fee_do where feeid=ch_fee.GID and BILLNO=@BILLNO)) ");
                    // Divides by QUANTITY, so a zero quantity fails the whole statement and the
                    // catch returns the database error.
                    strSql.Append(" ,UNITPRICE=(select PAYDOAMOUNT from ch_fee_do_payapplication where FEEDOID=(select gid from ch_fee_do where feeid=ch_fee.GID and BILLNO=@BILLNO))/QUANTITY ");
                    // Because SET expressions read the pre-update row, amount here is the old
                    // amount. Example: old amount 700 and PAYDOAMOUNT 100 give EXCHANGERATE 7.
                    strSql.Append(" ,EXCHANGERATE=amount/(select PAYDOAMOUNT from ch_fee_do_payapplication where FEEDOID=(select gid from ch_fee_do where feeid=ch_fee.GID and BILLNO=@BILLNO)) ");
                    strSql.Append(" ,CURRENCY=(select curr from ch_fee_do_payapplication where FEEDOID=(select gid from ch_fee_do where feeid=ch_fee.GID and BILLNO=@BILLNO)) ");
                    strSql.Append(" ,FEESTATUS=0 where gid in(select feeid from ch_fee_do where BILLNO=@BILLNO) ");
                    DbCommand Cmd = db.GetSqlStringCommand(strSql.ToString());
                    // A null bill number is sent as an empty string, which matches only fee-do
                    // rows whose BILLNO is empty.
                    db.AddInParameter(Cmd, "@BILLNO", DbType.String, billno ?? "");
                    db.ExecuteNonQuery(Cmd, tran);

                    dbres = new DBResult();
                    dbres.Success = true;
                    dbres.Message = "成功";

                    tran.Commit();
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    dbres.Success = false;
                    dbres.Message = ex.Message;
                    return dbres;
                }
            }

            dbres.Success = true;
            dbres.Message = "删除成功";
            return dbres;
        }
        #region 结算子表电子单相关方法
        /// <summary>
        /// The caller's condition is appended verbatim after "where 1=1 and", so any values inside
        /// it must already be quote-escaped. p is the link table, c the fee-do row named by
        /// FEEDOID, and f the row named by PAY_FEEDOID.
        /// </summary>
        public static List<Chfee_do_detail> GetPayBodyList(string strCondition, Database db, DbTransaction tran)
        {
            StringBuilder strSql = new StringBuilder();

            // ORIGSTLAMOUNT comes from the PAY_FEEDOID row and defaults to 0. All other amounts
            // come from the FEEDOID row.
            strSql.Append(" SELECT c.GID,c.BSNO,c.FEEID,c.FEENAME,c.CURRENCY,c.AMOUNT,c.DOAMOUNT,c.ORIGCURRENCY,c.ORIGAMOUNT,ISNULL(f.ORIGSTLAMOUNT,0) AS ORIGSTLAMOUNT,c.EXCHANGERATE ");
            strSql.Append(",c.FEETYPE,(CASE C.FEETYPE WHEN 1 THEN '收' ELSE '付' END) AS FEETYPEREF,p.PAY_FEEDOID,p.PAYDOAMOUNT PAYDOAMOUNT");
            strSql.Append(" FROM ch_fee_do_payapplication p left join ch_fee_do c ON (c.gid=p.FEEDOID) left join ch_fee_do f ON (f.gid=p.PAY_FEEDOID) ");

            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" where 1=1 and " + strCondition);
            }

            return PayBodySetData(strSql, db, tran);
        }

        /// <summary>
        /// The reader runs on the caller's transaction, so it sees uncommitted changes made earlier
        /// in that transaction. PAYDOAMOUNT is left unset when the link row holds NULL.
        /// </summary>
        private static List<Chfee_do_detail> PayBodySetData(StringBuilder strSql, Database db, DbTransaction tran)
        {
            List<Chfee_do_detail> lstchfee = new List<Chfee_do_detail>();
            using (IDataReader dr = db.ExecuteReader(tran, CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    Chfee_do_detail chfee = new Chfee_do_detail();
                    chfee.BSNO = Convert.ToString(dr["BSNO"]);
                    // GID of the FEEDOID row becomes FEEDOID, the key DelAppStl deletes by.
                    chfee.FEEDOID = Convert.ToString(dr["GID"]);
                    chfee.FEEID = Convert.ToString(dr["FEEID"]);
                    chfee.FEENAME = Convert.ToString(dr["FEENAME"]);
                    chfee.FEETYPE = Convert.ToInt16(dr["FEETYPE"]);
                    chfee.FEETYPEREF = Convert.ToString(dr["FEETYPEREF"]);
                    chfee.CURRENCY = Convert.ToString(dr["CURRENCY"]);
                    chfee.AMOUNT = Convert.ToDecimal(dr["AMOUNT"]);
                    chfee.DOAMOUNT = Convert.ToDecimal(dr["DOAMOUNT"]);
                    chfee.ORIGCURRENCY = Convert.ToString(dr["ORIGCURRENCY"]);
                    chfee.ORIGAMOUNT = Convert.ToDecimal(dr["ORIGAMOUNT"]);
                    chfee.ORIGSTLAMOUNT = Convert.ToDecimal(dr["ORIGSTLAMOUNT"]);
                    chfee.EXCHANGERATE = Convert.ToDecimal(dr["EXCHANGERATE"]);
                    if (dr["PAYDOAMOUNT"] != DBNull.Value) chfee.PAYDOAMOUNT = Convert.ToDecimal(dr["PAYDOAMOUNT"]);
                    chfee.PAYFEEDOID = Convert.ToString(dr["PAY_FEEDOID"]);

                    lstchfee.Add(chfee);
                }
                dr.Close();
            }
            return lstchfee;
        }

        #endregion
        /// <summary>
        /// The range string returned for "modPaySettleAppList" is ANDed onto the caller's
        /// condition, or used alone when there is no condition. A BILLSTATUS IN (0,4,5) filter
        /// always applies.
        /// </summary>
        public static List<ChPaySettlement> GetPayDCDataList(string strCondition,  string userid = "",string usercode="",string orgcode="", string sort = null) {
            string rangstr = GetRangDAPayAppListStr("modPaySettleAppList", userid, usercode, orgcode);
            if (!string.IsNullOrEmpty(rangstr))
            {
                if (!string.IsNullOrEmpty(strCondition))
                {
                    strCondition = strCondition + " and " + rangstr;
                }
                else {
                    strCondition = rangstr;
                }
            }
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" SELECT GID,BILLNO,BILLSTATUS,CUSTOMERNAME,CURR,CHEQUEPAYABLE,SETTLETYPE ");
            strSql.Append(" ,PAYABLETIME,AMOUNTRMB,RATE,AMOUNTUSD");
            strSql.Append(" ,APPLICANT,APPLYTIME,ENTERTIME,SETTLEUSER,SETTLETIME ");
            strSql.Append(" ,REMARK,COMPANYID ");
            // Receivable rows (FEETYPE 1) count negatively. Example: a receivable of 30 and a
            // payable of 100 in RMB give RMBDOAMOUNT 70. A bill with no RMB rows yields NULL.
            strSql.Append(",(select SUM(CASE FEETYPE WHEN 1 THEN -DOAMOUNT ELSE DOAMOUNT END) from ch_fee_do where CURRENCY='RMB' AND BILLNO=cm.BILLNO) as RMBDOAMOUNT ");
            strSql.Append(",(select SUM(CASE FEETYPE WHEN 1 THEN -DOAMOUNT ELSE DOAMOUNT END) from ch_fee_do where CURRENCY='USD' AND BILLNO=cm.BILLNO) as USDDOAMOUNT ");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=97005 and EnumValueID=cm.BILLSTATUS) as BILLSTATUSREF");
            strSql.Append(",(select ShowName from [user] where GID=cm.APPLICANT) as APPLICANTNAME");
            strSql.Append(",CUSTACCOUNTGID");
            strSql.Append(",(select CODENAME+'_'+bankname from info_client_bank where gid=cm.CUSTACCOUNTGID) CUSTBANKNAME");
            strSql.Append(",(select ACCOUNT from info_client_bank where gid=cm.CUSTACCOUNTGID) CUSTACCOUNT");
            strSql.Append(" FROM ch_fee_payapplication cm where BILLSTATUS IN (0,4,5) ");
            if (!string.IsNullOrEmpty(strCondition))
            {
                strSql.Append(" and " + strCondition);
            }
            // Sort keys refer to model property names, so keys without a matching column are
            // rewritten into SQL expressions below before use.
            string strorder = DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(strorder))
            {
                string rmbBal = "(ISNULL(AMOUNTRMB,0)-ISNULL((select SUM(CASE FEETYPE WHEN 1 THEN -DOAMOUNT ELSE DOAMOUNT END) from ch_fee_do where CURRENCY='RMB' AND BILLNO=cm.BILLNO),0))";
                string usdBal = "(ISNULL(AMOUNTUSD,0)-ISNULL((select SUM(CASE FEETYPE WHEN 1 THEN -DOAMOUNT ELSE DOAMOUNT END) from ch_fee_do where CURRENCY='USD' AND BILLNO=cm.BILLNO),0))";
                // USDBALAMOUNT and USDSTLAMOUNT are replaced before BALAMOUNT and STLAMOUNT
                // because the shorter names are substrings of the longer ones. Example: "BALAMOUNT
                // desc" becomes the RMB balance expression. When none of these names appear,
                // AMOUNT maps to AMOUNTRMB.
                if (strorder.IndexOf("USDAMOUNT") >= 0 || strorder.IndexOf("BALAMOUNT") >= 0 || strorder.IndexOf("USDBALAMOUNT") >= 0 || strorder.IndexOf("STLAMOUNT") >= 0 || strorder.IndexOf("USDSTLAMOUNT") >= 0) strorder = strorder.Replace("USDBALAMOUNT", usdBal).Replace("USDSTLAMOUNT", usdBal).Replace("BALAMOUNT", rmbBal).Replace("STLAMOUNT", rmbBal).Replace("USDAMOUNT", "AMOUNTUSD"); else strorder = strorder.Replace("AMOUNT", "AMOUNTRMB");
                // APPLYTIME DESC is appended as a tie-breaker after any requested sort.
                strSql.Append(" order by " + strorder + ",APPLYTIME DESC");
            }
            else
            {
                strSql.Append(" order by APPLYTIME DESC");
            }
            return SetPayDCData(strSql);
        }

        /// <summary>
        /// 设置实体
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        private static List<ChPaySettlement> SetPayDCData(StringBuilder strSql)
        {
            List<ChPaySettlement> lstchfee = new List<ChPaySettlement>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    ChPaySettlement chfee = new ChPaySettlement();
                    chfee.GID = Convert.ToString(dr["GID"]);
                    chfee.BILLNO = Convert.ToString(dr["BILLNO"]);

                    chfee.BILLSTATUS = Convert.ToInt32(dr["BILLSTATUS"]);
                    chfee.BILLSTATUSREF = Convert.ToString(dr["BILLSTATUSREF"]);
                    chfee.CUSTOMERNAME = Convert.ToString(dr["CUSTOMERNAME"]);
                    if (dr["CURR"] != DBNull.Value) chfee.CURR = Convert.ToString(dr["CURR"]);
                    if (dr["PAYABLETIME"] != DBNull.Value) chfee.PAYABLETIME = Convert.ToDateTime(dr["PAYABLETIME"]).ToString("yyyy-MM-dd");
                    if (dr["AMOUNTRMB"] != DBNull.Value) chfee.AMOUNT = Convert.ToDecimal(dr["AMOUNTRMB"]);
                    if (dr["AMOUNTUSD"] != DBNull.Value) chfee.USDAMOUNT = Convert.ToDecimal(dr["AMOUNTUSD"]);
                    if (dr["RMBDOAMOUNT"] != DBNull.Value) chfee.DOAMOUNT = Convert.ToDecimal(dr["RMBDOAMOUNT"]);
                    if (dr["USDDOAMOUNT"] != DBNull.Value) chfee.USDDOAMOUNT = Convert.ToDecimal(dr["USDDOAMOUNT"]);
                    // The balance is computed in memory as AMOUNT minus DOAMOUNT. Example:
                    // AMOUNTRMB 500 and RMBDOAMOUNT 70 give 430. STLAMOUNT starts equal to
                    // BALAMOUNT, and AddRecvAppDCDetail settles every row when the two still
                    // match.
                    chfee.BALAMOUNT = chfee.AMOUNT - chfee.DOAMOUNT;
                    chfee.STLAMOUNT = chfee.AMOUNT - chfee.DOAMOUNT;
                    chfee.USDBALAMOUNT = chfee.USDAMOUNT - chfee.USDDOAMOUNT;
                    chfee.USDSTLAMOUNT = chfee.USDAMOUNT - chfee.USDDOAMOUNT;
                    chfee.APPLICANT = Convert.ToString(dr["APPLICANT"]);
                    chfee.APPLICANTNAME = Convert.ToString(dr["APPLICANTNAME"]);
                    if (dr["APPLYTIME"] != DBNull.Value) chfee.APPLYTIME = Convert.ToDateTime(dr["APPLYTIME"]);
                    if (dr["ENTERTIME"] != DBNull.Value) chfee.ENTERTIME = Convert.ToDateTime(dr["ENTERTIME"]);
                    if (dr["SETTLETIME"] != DBNull.Value) chfee.SETTLETIME = Convert.ToDateTime(dr["SETTLETIME"]);
                    chfee.SETTLEUSER = Convert.ToString(dr["SETTLEUSER"]);
                    chfee.REMARK = Convert.ToString(dr["REMARK"]);
                    chfee.COMPANYID = Convert.ToString(dr["COMPANYID"]);
                    chfee.CUSTACCOUNTGID = Convert.ToString(dr["CUSTACCOUNTGID"]);
                    chfee.CUSTBANKNAME= Convert.ToString(dr["CUSTBANKNAME"]);
                    chfee.CUSTACCOUNT = Convert.ToString(dr["CUSTACCOUNT"]);
                    lstchfee.Add(chfee);
                }
                dr.Close();
            }
            return lstchfee;
        }
    }
}
