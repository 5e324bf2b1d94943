/*
 * Records prepayment usage against settlement bills, rolls that usage back, creates or refreshes a
 * settlement bill's prepayment header, moves settlement bills between BILLSTATUS 1 and 2, and
 * builds SQL filter fragments that limit list queries to what a user may see. Each write method
 * opens its own connection and transaction on the default Enterprise Library database. On any
 * exception it rolls back and reports through a DBResult or a bool instead of throwing. Each
 * detail insert or delete is followed, in the same transaction, by a call to the stored procedure
 * p_update_payment for the affected prepayment and settlement bill numbers. The range builders
 * read VISIBLERANGE from VW_User_Authority and fall back to "4" when no row is found. They return
 * a text fragment into which user, company and department values are concatenated through
 * EscapeSql.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using HcUtility.Comm;
using CalbeRo.Areas.Account.Models.Chfee_Settlement;
using CalbeRo.Areas.Import.Models.CWAdvancePayment;
using CalbeRo.EntityDA;


namespace CalbeRo.Areas.Account.DAL.Chfee_Settlement
{
    public partial class ChsettlementDAL
    {
        # region Save

        /// <summary>
        /// 保存实体（单身）“单身”
        /// </summary>
        /// <returns></returns>
        public static HcUtility.Comm.DBResult AddAPDetail(string billno, List<Import.Models.CWAdvancePayment.CWAdvancePayment> bodyList,
            string stlnogid, int feetype,string userid,string companyid)
        {
            // da is returned in both outcomes. On success its Message becomes "保存成功" followed by
            // da.Message, which this method never sets before that point.
            DBResult da = new DBResult();
            // CreateDatabase() with no name returns the default database from the Enterprise
            // Library configuration, so every method here works against that same database.
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            using (DbConnection con = db.CreateConnection())
            {
                con.Open();
                // One transaction spans every insert and procedure call for the whole list, so an
                // error on the third row also undoes the first two.
                DbTransaction trans = con.BeginTransaction();

                try
                {

                    // The insert command is built once and reused for every row. Its parameters
                    // are cleared and added again on each pass so values from the previous row
                    // never carry over.
                    DbCommand cmdD = db.GetSqlStringCommand(
                  @"insert into ch_fee_advance_payment_detail (GID,LINKGID,BILLNO,SETTLELINKGID,SETTLEBILLNO,FEETYPE,CUSTOMERNAME,CURRENCY,DOAMOUNT
                                   ,SETTLEUSER,SETTLETIME,ISFINISH,COMPANYID) 
                                   values (@GID,@LINKGID,@BILLNO,@SETTLELINKGID,@SETTLEBILLNO,@FEETYPE,@CUSTOMERNAME,@CURRENCY,@DOAMOUNT
                                   ,@SETTLEUSER,@SETTLETIME,@ISFINISH,@COMPANYID) ");
                  
                    // The procedure command is also reused for every row. Because it runs on the
                    // same transaction as the detail insert, its changes commit or roll back
                    // together with the detail rows.
                    DbCommand cmdP = db.GetStoredProcCommand("p_update_payment");
                   
                    // A null bodyList skips the loop, and the empty transaction still commits. An
                    // empty list behaves the same way. Both cases report success.
                    if (bodyList != null)
                    {
                        foreach (var p in bodyList)
                        {
                            cmdD.Parameters.Clear();
                            // Each detail row gets a new GUID string as its own key. LINKGID
                            // stores the prepayment record's GID, and SETTLELINKGID and
                            // SETTLEBILLNO tie the row to the settlement bill.
                            db.AddInParameter(cmdD, "@GID", DbType.String, Guid.NewGuid().ToString());
                            db.AddInParameter(cmdD, "@LINKGID", DbType.String, p.GID);
                            db.AddInParameter(cmdD, "@BILLNO", DbType.String, p.BILLNO);
                            db.AddInParameter(cmdD, "@SETTLELINKGID", DbType.String, stlnogid);
                            db.AddInParameter(cmdD, "@SETTLEBILLNO", DbType.String, billno);
                            // feetype is an int but is bound as DbType.String, so the provider
                            // receives its text form (for example 2 becomes "2").
                            db.AddInParameter(cmdD, "@FEETYPE", DbType.String, feetype);
                            db.AddInParameter(cmdD, "@CUSTOMERNAME", DbType.String, p.CUSTOMERNAME);
                            db.AddInParameter(cmdD, "@CURRENCY", DbType.String, p.CURRENCY);
                            // The amount recorded for this settlement is the prepayment's REMAIN
                            // value as it arrives in the list, not an amount entered separately.
                            db.AddInParameter(cmdD, "@DOAMOUNT", DbType.Decimal, p.REMAIN);
                            db.AddInParameter(cmdD, "@SETTLEUSER", DbType.String, userid);
                            // New detail rows always start with ISFINISH false, and SETTLETIME
                            // takes the server's local clock at the moment each row is bound.
                            db.AddInParameter(cmdD, "@ISFINISH", DbType.Boolean, false);
                            db.AddInParameter(cmdD, "@SETTLETIME", DbType.DateTime, DateTime.Now);
                            db.AddInParameter(cmdD, "@COMPANYID", DbType.String, companyid);
                            // Passing trans makes Enterprise Library run the command on the
                            // transaction's connection. Without it, the insert would run outside
                            // the rollback scope.
                            db.ExecuteNonQuery(cmdD, trans);

                            //更新预支付金额以及状态；
                            cmdP.Parameters.Clear();
                            // The procedure is keyed by the prepayment bill number in @con_no and
                            // the settlement bill number in @stl_no. DelPaymentDo passes the same
                            // pair after deleting a row.
                            db.AddInParameter(cmdP, "@con_no", DbType.String, p.BILLNO);
                            db.AddInParameter(cmdP, "@stl_no", DbType.String, billno);
                         
                            
                            db.ExecuteNonQuery(cmdP, trans);
                     
                        }
                    }
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    // Any exception from any row or from Commit rolls everything back. The
                    // exception itself is discarded, and the caller only sees the generic retry
                    // message.
                    trans.Rollback();
                    da.Success = false;
                    da.Message = "保存出现错误，请重试或联系系统管理员";
                    return da;
                }
            }
            // This point is reached only after a successful Commit.
            da.Success = true;
            da.Message = "保存成功" + da.Message;
            return da;

        }


       



    

        /// <summary>
        /// 保存时删除Do
        /// </summary>
        /// <returns></returns>
        public static HcUtility.Comm.DBResult DelPaymentDo(List<CWAdvancePaymentBody> boday)
        {
            // da is overwritten on both paths. The catch block sets the failure fields, and the
            // final lines set the success fields.
            DBResult da = new DBResult();
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            using (DbConnection con = db.CreateConnection())
            {
                con.Open();
                // Deletes and procedure calls for every body row share this transaction, so a
                // failure part way through restores all the deleted rows.
                DbTransaction trans = con.BeginTransaction();

                try
                {

                    // A null list skips all work, but the transaction still commits and the method
                    // returns success.
                    if (boday != null)
                    {
                        #region  单身 Insert be

                        // Rows are deleted by the detail row's own GID. Here p.GID is the detail
                        // key, whereas in AddAPDetail p.GID is the prepayment key that goes into
                        // LINKGID.
                        DbCommand cmdbody1 = db.GetSqlStringCommand("delete from ch_fee_advance_payment_detail where GID=@FEEDOID");
                        DbCommand cmdP = db.GetStoredProcCommand("p_update_payment");
                        foreach (var p in boday)
                        {
                           
                                cmdbody1.Parameters.Clear();
                                db.AddInParameter(cmdbody1, "@FEEDOID", DbType.String, p.GID);
                                db.ExecuteNonQuery(cmdbody1, trans);

                                //更新预支付金额以及状态；
                                cmdP.Parameters.Clear();
                                // After each delete, p_update_payment runs with the body's BILLNO
                                // and SETTLEBILLNO. This is the same pair AddAPDetail passes, so
                                // the procedure runs again for that prepayment and settlement once
                                // the detail row is gone.
                                db.AddInParameter(cmdP, "@con_no", DbType.String, p.BILLNO);
                                db.AddInParameter(cmdP, "@stl_no", DbType.String, p.SETTLEBILLNO);
                                db.ExecuteNonQuery(cmdP, trans);
                          
                        }

                        #endregion
                    }
                    // da is rebuilt and marked successful before Commit. If Commit throws, the
                    // catch block replaces these values with the failure message.
                    da = new HcUtility.Comm.DBResult();
                    da.Success = true;
                    da.Message = "成功";
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    da.Success = false;
                    da.Message = "保存出现错误，请重试或联系系统管理员";
                    return da;
                }
            }
            // After a successful commit, the message set above ("成功") is replaced by "保存成功".
            da.Success = true;
            da.Message = "保存成功";
            return da;

        }


        #endregion


        /// <summary>
        /// 更新预存款
        /// </summary>
        /// <param name="bill"></param>
        /// <param name="userid"></param>
        /// <param name="companyid"></param>
        /// <returns></returns>
        public static bool updatePayment(ChSettlement bill, string userid, string companyid)
        {
           
            // The query reads ISVOU from the header row that has this bill number and is not
            // deleted. isnull turns a null ISVOU into 0, so Convert.ToBoolean sees false.
            StringBuilder strSql = new StringBuilder();
         
            strSql.Append(" SELECT ");
            strSql.Append(" isnull(ISVOU,0) ISVOU ");
         
            strSql.Append(" from ch_fee_advance_payment ");
            strSql.Append(" where BILLNO=@BILLNO and (ISDELETE=0 or ISDELETE is null) ");

            // isvou and isinsert both start false. isinsert becomes true only when a header row is
            // found, and that sends control to the update branch below. With no row, the method
            // inserts a new header.
            bool isvou = false;
            bool isinsert = false;
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            DbCommand cmdQuery = db.GetSqlStringCommand(strSql.ToString());
            db.AddInParameter(cmdQuery, "@BILLNO", DbType.String, bill.BILLNO);
            // The lookup runs on its own connection, before and outside the transaction opened
            // further down. The existence check and the later write are therefore separate
            // database steps.
            using (IDataReader dr = db.ExecuteReader(cmdQuery))
            {
                // Only the first matching row is read; break ends the loop right after it.
                while (dr.Read())
                {

                    isvou = Convert.ToBoolean(dr["ISVOU"]);
                    isinsert = true;
                    break;
                }
                dr.Close();

            }


            // A header with ISVOU set is left unchanged, and the method returns false. A database
            // error also returns false, so callers cannot tell the two cases apart.
            if (isvou)
            { return false; }


            using (DbConnection con = db.CreateConnection())
            {
                con.Open();
                DbTransaction trans = con.BeginTransaction();

                try
                {
                    if (isinsert == false)
                    {
                        // A new header gets AMOUNT from PREPAY_MONEY, DOAMOUNT 0, an empty REMARK,
                        // ISFINISH false and EXCHANGERATE from PREPAY_RATE. Its LINKGID is the
                        // settlement bill's GID.
                        DbCommand cmP = db.GetSqlStringCommand(
                      @"insert into ch_fee_advance_payment (GID,LINKGID,BILLNO,FEETYPE,CUSTOMERNAME,CURRENCY,AMOUNT,DOAMOUNT,CREATEUSER
                                   ,CREATETIME,REMARK,ISFINISH,COMPANYID,EXCHANGERATE) 
                                   values (@GID,@LINKGID,@BILLNO,@FEETYPE,@CUSTOMERNAME,@CURRENCY,@AMOUNT,@DOAMOUNT,@CREATEUSER
                                   ,@CREATETIME,@REMARK,@ISFINISH,@COMPANYID,@EXCHANGERATE) ");
                        cmP.Parameters.Clear();

                        db.AddInParameter(cmP, "@GID", DbType.String, Guid.NewGuid().ToString());
                        db.AddInParameter(cmP, "@LINKGID", DbType.String, bill.GID);
                        db.AddInParameter(cmP, "@BILLNO", DbType.String, bill.BILLNO);
                        // BILLTYPE is bound as Int16, so its value must fit in a 16-bit signed
                        // range (−32768 to 32767).
                        db.AddInParameter(cmP, "@FEETYPE", DbType.Int16, bill.BILLTYPE);
                        db.AddInParameter(cmP, "@CUSTOMERNAME", DbType.String, bill.CUSTOMERNAME);
                        db.AddInParameter(cmP, "@CURRENCY", DbType.String, bill.CURR);
                        db.AddInParameter(cmP, "@AMOUNT", DbType.Decimal, bill.PREPAY_MONEY);
                        db.AddInParameter(cmP, "@DOAMOUNT", DbType.Decimal, 0);
                        db.AddInParameter(cmP, "@CREATEUSER", DbType.String, userid);
                        db.AddInParameter(cmP, "@CREATETIME", DbType.DateTime, DateTime.Now);
                        db.AddInParameter(cmP, "@REMARK", DbType.String, "");
                        db.AddInParameter(cmP, "@ISFINISH", DbType.Boolean, false);
                        db.AddInParameter(cmP, "@COMPANYID", DbType.String, companyid);
                        db.AddInParameter(cmP, "@EXCHANGERATE", DbType.Decimal, bill.PREPAY_RATE);
                        db.ExecuteNonQuery(cmP, trans);
                    }
                    else
                    {
                        // The update filters on BILLNO alone. Every row with that bill number
                        // receives the new values, including rows with ISDELETE set, which the
                        // lookup above skipped.
                        DbCommand cmUpdate = db.GetSqlStringCommand(
                    @"update ch_fee_advance_payment set CUSTOMERNAME=@CUSTOMERNAME,CURRENCY=@CURRENCY,AMOUNT=@AMOUNT,DOAMOUNT=@DOAMOUNT,EXCHANGERATE=@EXCHANGERATE
                                WHERE BILLNO=@BILLNO");

                        cmUpdate.Parameters.Clear();

                        db.AddInParameter(cmUpdate, "@CUSTOMERNAME", DbType.String, bill.CUSTOMERNAME);
                        db.AddInParameter(cmUpdate, "@CURRENCY", DbType.String, bill.CURR);
                        db.AddInParameter(cmUpdate, "@AMOUNT", DbType.Decimal, bill.PREPAY_MONEY);
                        // DOAMOUNT is reset to 0 on every update, whatever value the row held
                        // before.
                        db.AddInParameter(cmUpdate, "@DOAMOUNT", DbType.Decimal, 0);
                        db.AddInParameter(cmUpdate, "@EXCHANGERATE", DbType.Decimal, bill.PREPAY_RATE);
                        db.AddInParameter(cmUpdate, "@BILLNO", DbType.String, bill.BILLNO);

                        db.ExecuteNonQuery(cmUpdate, trans);
                    }
                    // After Commit the method returns true. Any exception in either branch rolls
                    // back and returns false.
                    trans.Commit();
                    return true;
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    return false;
                }
            }
        }

        #region  Lock UnLock

        /// <summary>
        /// 锁定
        /// </summary>
        /// <returns></returns>
        public static DBResult Lock(string bill,string remark)
        {
            // da stays a new, unset DBResult only if execution never reaches the try block's
            // assignments or the catch block. Otherwise one of them fills it.
            DBResult da = new DBResult();

            Database db = DatabaseFactory.CreateDatabase();

            using (DbConnection con = db.CreateConnection())
            {
                con.Open();
                DbTransaction trans = con.BeginTransaction();

                try
                {

                    // Lock sets BILLSTATUS to 1 and replaces REMARK with the given text. UnLock
                    // and UnLockList set BILLSTATUS back to 2 and leave REMARK unchanged.
                    DbCommand cmdbody1 = db.GetSqlStringCommand("update ch_fee_settlement set BILLSTATUS=1,REMARK=@REMARK where BILLNO=@BILLNO");


                    cmdbody1.Parameters.Clear();
                    db.AddInParameter(cmdbody1, "@REMARK", DbType.String, remark);
                    db.AddInParameter(cmdbody1, "@BILLNO", DbType.String, bill);

                    // The affected row count is not checked. A bill number that matches no row
                    // still commits and reports "锁定成功".
                    db.ExecuteNonQuery(cmdbody1, trans);

                    // da is rebuilt and marked successful before Commit. If Commit throws, the
                    // catch block marks it failed.
                    da = new HcUtility.Comm.DBResult();
                    da.Success = true;
                    da.Message = "锁定成功";
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    da.Success = false;
                    da.Message = "锁定错误，请重试或联系系统管理员";
                    return da;
                }
            }
            return da;

        }


        /// <summary>
        /// 锁定
        /// </summary>
        /// <returns></returns>
        public static DBResult LockList(string bills)
        {
            DBResult da = new DBResult();

          // bills is comma-separated, and Split keeps empty and untrimmed entries. For "A,,B" the
          // loop runs three updates, one of them for BILLNO=''. For "A, B" the second value is "
          // B" with its leading space. A null bills throws before the try block.
          string[] billlist=  bills.Split(',');

            Database db = DatabaseFactory.CreateDatabase();

            using (DbConnection con = db.CreateConnection())
            {
                con.Open();
                // All listed bills change in one transaction. If any update fails, every listed
                // bill keeps its previous status.
                DbTransaction trans = con.BeginTransaction();

                try
                {
                    foreach (string bill in billlist)
                    {
                        // A new command is built for each bill. Unlike Lock, only BILLSTATUS is
                        // set here, and REMARK is left as it was.
                        DbCommand cmdbody1 = db.GetSqlStringCommand("update ch_fee_settlement set BILLSTATUS=1 where BILLNO=@BILLNO");


                        cmdbody1.Parameters.Clear();
                        db.AddInParameter(cmdbody1, "@BILLNO", DbType.String, bill);

                        db.ExecuteNonQuery(cmdbody1, trans);

                        // Split always returns at least one item, so the loop runs at least once
                        // and da ends up marked successful after the last update.
                        da = new HcUtility.Comm.DBResult();
                        da.Success = true;
                        da.Message = "锁定成功";

                    }

                  
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    da.Success = false;
                    da.Message = "锁定错误，请重试或联系系统管理员";
                    return da;
                }
            }
            return da;

        }


        /// <summary>
        /// 撤销锁定
        /// </summary>
        /// <returns></returns>
        public static DBResult UnLock(string bill)
        {
            // UnLock mirrors Lock but writes BILLSTATUS=2 and takes no remark.
            DBResult da = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();

            using (DbConnection con = db.CreateConnection())
            {
                con.Open();
                DbTransaction trans = con.BeginTransaction();

                try
                {

                    // As in Lock, no row count is checked, so an unknown bill number still reports
                    // "撤销锁定成功".
                    DbCommand cmdbody1 = db.GetSqlStringCommand("update ch_fee_settlement set BILLSTATUS=2 where BILLNO=@BILLNO");


                    cmdbody1.Parameters.Clear();
                    db.AddInParameter(cmdbody1, "@BILLNO", DbType.String, bill);

                    db.ExecuteNonQuery(cmdbody1, trans);

                    da = new HcUtility.Comm.DBResult();
                    da.Success = true;
                    da.Message = "撤销锁定成功";
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    da.Success = false;
                    da.Message = "撤销锁定错误，请重试或联系系统管理员";
                    return da;
                }
            }
            return da;

        }

        /// <summary>
        /// 撤销锁定
        /// </summary>
        /// <returns></returns>
        public static DBResult UnLockList(string bills)
        {
            DBResult da = new DBResult();

            // Same splitting rules as LockList: empty and space-padded items are sent unchanged as
            // bill numbers.
            string[] billlist =  bills.Split(',');

            Database db = DatabaseFactory.CreateDatabase();

            using (DbConnection con = db.CreateConnection())
            {
                con.Open();
                // One transaction covers every listed bill, so a failure leaves all of them at
                // their previous status.
                DbTransaction trans = con.BeginTransaction();

                try
                {

                    foreach (var bill in billlist)
                    {
                        DbCommand cmdbody1 = db.GetSqlStringCommand("update ch_fee_settlement set BILLSTATUS=2 where BILLNO=@BILLNO");


                        cmdbody1.Parameters.Clear();
                        db.AddInParameter(cmdbody1, "@BILLNO", DbType.String, bill);

                        db.ExecuteNonQuery(cmdbody1, trans);

                        // The success result is set inside the loop, as in LockList. With at least
                        // one item always present, it is set before Commit.
                        da = new HcUtility.Comm.DBResult();
                        da.Success = true;
                        da.Message = "撤销锁定成功";
                    }

                    trans.Commit();
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    da.Success = false;
                    da.Message = "撤销锁定错误，请重试或联系系统管理员";
                    return da;
                }
            }
            return da;

        }
        #endregion

        #region 权限

        /// <summary>
        /// 运费
        /// </summary>
        /// <param name="tb"></param>
        /// <param name="userid"></param>
        /// <param name="username"></param>
        /// <returns></returns>
        public static string GetRangDAListStr(string tb, string userid, string username, string companyid)
        {
            // searchstr stays empty when VISIBLERANGE holds anything other than "0" to "4", so
            // callers then receive an empty fragment.
            string searchstr = "";
            StringBuilder strSqlRange = new StringBuilder();
            strSqlRange.Append("SELECT ");
            strSqlRange.Append(" VISIBLERANGE,OPERATERANGE ");
            strSqlRange.Append("  from VW_User_Authority ");
            // The authority row is looked up by module name tb and user id, and ISDELETE=0 leaves
            // out removed grants.
            strSqlRange.Append("  where [NAME]=@NAME and USERID=@USERID and ISDELETE=0");
            // When no authority row exists, the default "4" applies, so the user gets the own-rows
            // filter below.
            string visirange = "4";//用户有权限可见的数据范围
            string operaterange = "4";//用户有权限操作数据范围
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            DbCommand cmdRange = db.GetSqlStringCommand(strSqlRange.ToString());
            db.AddInParameter(cmdRange, "@NAME", DbType.String, tb);
            db.AddInParameter(cmdRange, "@USERID", DbType.String, userid);
            using (IDataReader dr = db.ExecuteReader(cmdRange))
            {
                // Only the first row is used. If several grants match, the winner depends on the
                // order in which the database returns rows.
                while (dr.Read())
                {                
                    // Convert.ToString turns a DBNull column into an empty string. That matches
                    // none of the branches and leaves searchstr empty.
                    visirange = Convert.ToString(dr["VISIBLERANGE"]);
                    operaterange = Convert.ToString(dr["OPERATERANGE"]);

                    break;
                }
                dr.Close();

            }
            // Values "4" and "3" produce the same fragment. For userid u1 the result is "
            // (SETTLEUSER='u1')".
            if (visirange == "4")
            {
                searchstr = " (SETTLEUSER='" + EscapeSql(userid) + "')";
            }
            else if (visirange == "3")
            {
                searchstr = " (SETTLEUSER='" + EscapeSql(userid) + "')";
            }
            else if (visirange == "2")
            {
                // For range "2", RangeDA.GetDEPTNAME supplies the user's department name.
                // SETTLEUSER must be both a member of the company in user_company and a user with
                // that DEPTNAME in user_baseinfo.
                RangeDA dc = new RangeDA();
                string deptname = dc.GetDEPTNAME(userid);
                searchstr = " SETTLEUSER in (select USERID from user_company where COMPANYID='" + EscapeSql(companyid)
                                       + "') and SETTLEUSER in (select userid from user_baseinfo where DEPTNAME='"
                                       + EscapeSql(deptname) + "')";
            }
            else if (visirange == "1")
            {
                // For range "1", any SETTLEUSER listed in user_company for the given company is
                // visible.
                searchstr = " SETTLEUSER in (select USERID from user_company where COMPANYID='" + EscapeSql(companyid) + "')";
            }
            else if (visirange == "0")
            {
                // For range "0", " 1=1 " is always true, so the caller's query is effectively
                // unfiltered.
                searchstr = " 1=1 ";
            }
            // The fragment begins with a space and has no leading WHERE or AND, so the caller must
            // place it after one of those keywords.
            return searchstr;
        }

        /// <summary>
        /// 收款申请
        /// </summary>
        /// <param name="tb"></param>
        /// <param name="userid"></param>
        /// <param name="username"></param>
        /// <param name="companyid"></param>
        /// <returns></returns>
        public static string GetRangDARecvAppListStr(string tb, string userid, string username, string companyid)
        {
            string searchstr = "";
            StringBuilder strSqlRange = new StringBuilder();
            strSqlRange.Append("SELECT ");
            strSqlRange.Append(" VISIBLERANGE,OPERATERANGE ");
            strSqlRange.Append("  from VW_User_Authority ");
            // The module name is fixed to modRecvSettleAppList in the query, so only @USERID is
            // bound here.
            strSqlRange.Append("  where [NAME]='modRecvSettleAppList' and USERID=@USERID and ISDELETE=0");
            string visirange = "4";//用户有权限可见的数据范围
            string operaterange = "4";//用户有权限操作数据范围
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            DbCommand cmdRange = db.GetSqlStringCommand(strSqlRange.ToString());
            db.AddInParameter(cmdRange, "@USERID", DbType.String, userid);
            using (IDataReader dr = db.ExecuteReader(cmdRange))
            {
                while (dr.Read())
                {
                    visirange = Convert.ToString(dr["VISIBLERANGE"]);
                    operaterange = Convert.ToString(dr["OPERATERANGE"]);

                    break;
                }
                dr.Close();

            }
            // The range mapping matches GetRangDAListStr but filters on APPLICANT. For userid u1
            // and range "4" the result is " (APPLICANT='u1')".
            if (visirange == "4")
            {
                searchstr = " (APPLICANT='" + EscapeSql(userid) + "')";
            }
            else if (visirange == "3")
            {
                searchstr = " (APPLICANT='" + EscapeSql(userid) + "')";
            }
            else if (visirange == "2")
            {
                // For range "2", APPLICANT must be in the company's user_company set and also in
                // the user_baseinfo set for the department name returned by GetDEPTNAME.
                RangeDA dc = new RangeDA();
                string deptname = dc.GetDEPTNAME(userid);
                searchstr = " APPLICANT in (select USERID from user_company where COMPANYID='" + EscapeSql(companyid)
                                       + "') and APPLICANT in (select userid from user_baseinfo where DEPTNAME='"
                                       + EscapeSql(deptname) + "')";
            }
            else if (visirange == "1")
            {
                searchstr = " APPLICANT in (select USERID from user_company where COMPANYID='" + EscapeSql(companyid) + "')";
            }
            else if (visirange == "0")
            {
                searchstr = " 1=1 ";
            }
            return searchstr;
        }

        /// <summary>
        /// 付款申请
        /// </summary>
        /// <param name="tb"></param>
        /// <param name="userid"></param>
        /// <param name="username"></param>
        /// <param name="companyid"></param>
        /// <returns></returns>
        public static string GetRangDAPayAppListStr(string tb, string userid, string username, string companyid)
        {
            string searchstr = "";
            StringBuilder strSqlRange = new StringBuilder();
            strSqlRange.Append("SELECT ");
            strSqlRange.Append(" VISIBLERANGE,OPERATERANGE ");
            strSqlRange.Append("  from VW_User_Authority ");
            // Unlike the receipt-application version, the module name here comes from tb, as in
            // GetRangDAListStr.
            strSqlRange.Append("  where [NAME]=@NAME and USERID=@USERID and ISDELETE=0");
            string visirange = "4";//用户有权限可见的数据范围
            string operaterange = "4";//用户有权限操作数据范围
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            DbCommand cmdRange = db.GetSqlStringCommand(strSqlRange.ToString());
            db.AddInParameter(cmdRange, "@NAME", DbType.String, tb);
            db.AddInParameter(cmdRange, "@USERID", DbType.String, userid);
            using (IDataReader dr = db.ExecuteReader(cmdRange))
            {
                while (dr.Read())
                {
                    visirange = Convert.ToString(dr["VISIBLERANGE"]);
                    operaterange = Convert.ToString(dr["OPERATERANGE"]);

                    break;
                }
                dr.Close();

            }
            // Each range value yields the same APPLICANT fragment as GetRangDARecvAppListStr. The
            // two methods differ only in how the authority row is chosen.
            if (visirange == "4")
            {
                searchstr = " (APPLICANT='" + EscapeSql(userid) + "')";
            }
            else if (visirange == "3")
            {
                searchstr = " (APPLICANT='" + EscapeSql(userid) + "')";
            }
            else if (visirange == "2")
            {
                RangeDA dc = new RangeDA();
                string deptname = dc.GetDEPTNAME(userid);
                searchstr = " APPLICANT in (select USERID from user_company where COMPANYID='" + EscapeSql(companyid)
                                       + "') and APPLICANT in (select userid from user_baseinfo where DEPTNAME='"
                                       + EscapeSql(deptname) + "')";
            }
            else if (visirange == "1")
            {
                searchstr = " APPLICANT in (select USERID from user_company where COMPANYID='" + EscapeSql(companyid) + "')";
            }
            else if (visirange == "0")
            {
                searchstr = " 1=1 ";
            }
            return searchstr;
        }


        /// <summary>
        /// 单据
        /// </summary>
        /// <param name="tb"></param>
        /// <param name="userid"></param>
        /// <param name="username"></param>
        /// <returns></returns>
        public static string GetRangDAStr(string tb, string userid, string username, string companyid)
        {
            string searchstr = "";
            StringBuilder strSqlRange = new StringBuilder();
            strSqlRange.Append("SELECT ");
            strSqlRange.Append(" VISIBLERANGE,OPERATERANGE ");
            strSqlRange.Append("  from VW_User_Authority ");
            strSqlRange.Append("  where [NAME]=@NAME and USERID=@USERID and ISDELETE=0");
            string visirange = "4";//用户有权限可见的数据范围
            string operaterange = "4";//用户有权限操作数据范围
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            DbCommand cmdRange = db.GetSqlStringCommand(strSqlRange.ToString());
            db.AddInParameter(cmdRange, "@NAME", DbType.String, tb);
            db.AddInParameter(cmdRange, "@USERID", DbType.String, userid);
            using (IDataReader dr = db.ExecuteReader(cmdRange))
            {
                while (dr.Read())
                {
                    visirange = Convert.ToString(dr["VISIBLERANGE"]);
                    operaterange = Convert.ToString(dr["OPERATERANGE"]);

                    break;
                }
                dr.Close();

            }
            // Ranges "4" and "3" compare the display name username, not the user id, with OP,
            // INPUTBY, SALE and CUSTSERVICE. A row is visible if any one of the four equals it.
            if (visirange == "4")
            {
                searchstr = " (OP='" + EscapeSql(username) + "' OR INPUTBY='" + EscapeSql(username) + "' OR SALE='" + EscapeSql(username) + "' OR CUSTSERVICE='" + EscapeSql(username) + "')";
            }
            else if (visirange == "3")
            {
                searchstr = " (OP='" + EscapeSql(username) + "' OR INPUTBY='" + EscapeSql(username) + "' OR SALE='" + EscapeSql(username) + "' OR CUSTSERVICE='" + EscapeSql(username) + "')";

            }
            else if (visirange == "2")
            {
                //本部门
                RangeDA dc = new RangeDA();
                // For range "2", the company and department user ids are turned into
                // [user].showname values, because these four columns are compared with names. The
                // same subquery is repeated for each column and joined with OR.
                string deptname = dc.GetDEPTNAME(userid);
                searchstr = " (OP in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + EscapeSql(companyid)
                                       + "') and GID in (select userid from user_baseinfo where DEPTNAME='"
                                       + EscapeSql(deptname) + "')) OR INPUTBY in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + EscapeSql(companyid)
                                       + "') and GID in (select userid from user_baseinfo where DEPTNAME='"
                                       + EscapeSql(deptname) + "')) OR SALE in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + EscapeSql(companyid)
                                       + "') and GID in (select userid from user_baseinfo where DEPTNAME='"
                                       + EscapeSql(deptname) + "')) OR CUSTSERVICE in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + EscapeSql(companyid)
                                       + "') and GID in (select userid from user_baseinfo where DEPTNAME='"
                                       + EscapeSql(deptname) + "')))";

            }
            else if (visirange == "1")
            {
                //本公司
                searchstr = " (OP in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + EscapeSql(companyid) + "')) OR INPUTBY in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + EscapeSql(companyid) + "')) OR SALE in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + EscapeSql(companyid) + "')) OR CUSTSERVICE in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + EscapeSql(companyid) + "')))";
            }
            else if (visirange == "0")
            {
                // For range "1" above, companyid c1 yields, for each of OP, INPUTBY, SALE and
                // CUSTSERVICE, "in (select showname from [user] where GID in (select USERID from
                // user_company where COMPANYID='c1'))", joined with OR. Here, range "0" removes
                // all filtering.
                searchstr = " 1=1 ";
            }
            return searchstr;
        }


        /// <summary>
        /// 发票核销
        /// </summary>
        /// <param name="tb"></param>
        /// <param name="userid"></param>
        /// <param name="username"></param>
        /// <returns></returns>
        public static string GetRangDAInvhxStr(string tb, string userid, string username, string companyid)
        {
            string searchstr = "";
            StringBuilder strSqlRange = new StringBuilder();
            strSqlRange.Append("SELECT ");
            strSqlRange.Append(" VISIBLERANGE,OPERATERANGE ");
            strSqlRange.Append("  from VW_User_Authority ");
            // The module name is fixed to modChInvoicehexiaoList, so only @USERID is bound.
            strSqlRange.Append("  where [NAME]='modChInvoicehexiaoList' and USERID=@USERID and ISDELETE=0");
            string visirange = "4";//用户有权限可见的数据范围
            string operaterange = "4";//用户有权限操作数据范围
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            DbCommand cmdRange = db.GetSqlStringCommand(strSqlRange.ToString());
            db.AddInParameter(cmdRange, "@USERID", DbType.String, userid);
            using (IDataReader dr = db.ExecuteReader(cmdRange))
            {
                while (dr.Read())
                {
                    visirange = Convert.ToString(dr["VISIBLERANGE"]);
                    operaterange = Convert.ToString(dr["OPERATERANGE"]);

                    break;
                }
                dr.Close();

            }
            // Only OP is checked here, compared with the display name. For username Ann and range
            // "4" the result is " (OP='Ann')".
            if (visirange == "4")
            {
                searchstr = " (OP='" + EscapeSql(username) + "')";
            }
            else if (visirange == "3")
            {
                searchstr = " (OP='" + EscapeSql(username) + "')";

            }
            else if (visirange == "2")
            {
                //本部门
                RangeDA dc = new RangeDA();
                string deptname = dc.GetDEPTNAME(userid);
                // For range "2", OP must equal the showname of a user who is both in the company
                // and in the department returned by GetDEPTNAME.
                searchstr = " OP in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + EscapeSql(companyid)
                                       + "') and GID in (select userid from user_baseinfo where DEPTNAME='"
                                       + EscapeSql(deptname) + "'))";

            }
            else if (visirange == "1")
            {
                //本公司
                searchstr = " OP in (select showname from [user] where GID in (select USERID from user_company where COMPANYID='" + EscapeSql(companyid) + "'))";
            }
            else if (visirange == "0")
            {
                searchstr = " 1=1 ";
            }
            return searchstr;
        }

        /// <summary>
        /// 发票管理
        /// </summary>
        /// <param name="tb"></param>
        /// <param name="userid"></param>
        /// <param name="username"></param>
        /// <returns></returns>
        public static string GetRangDAInvListStr(string tb, string userid, string username, string companyid)
        {
            string searchstr = "";
            StringBuilder strSqlRange = new StringBuilder();
            strSqlRange.Append("SELECT ");
            strSqlRange.Append(" VISIBLERANGE,OPERATERANGE ");
            strSqlRange.Append("  from VW_User_Authority ");
            // The module name is fixed to modInvoiceManagement, so only @USERID is bound.
            strSqlRange.Append("  where [NAME]='modInvoiceManagement' and USERID=@USERID and ISDELETE=0");
            string visirange = "4";//用户有权限可见的数据范围
            string operaterange = "4";//用户有权限操作数据范围
            Microsoft.Practices.EnterpriseLibrary.Data.Database db = Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory.CreateDatabase();
            DbCommand cmdRange = db.GetSqlStringCommand(strSqlRange.ToString());
            db.AddInParameter(cmdRange, "@USERID", DbType.String, userid);
            using (IDataReader dr = db.ExecuteReader(cmdRange))
            {
                while (dr.Read())
                {
                    visirange = Convert.ToString(dr["VISIBLERANGE"]);
                    operaterange = Convert.ToString(dr["OPERATERANGE"]);

                    break;
                }
                dr.Close();

            }
            if (visirange == "4")
            {
                // Unlike the invoice write-off filter, OPERATOR is compared with the user id
                // rather than the display name.
                searchstr = " (OPERATOR='" + EscapeSql(userid) + "')";

            }
            else if (visirange == "3")
            {
                searchstr = " (OPERATOR='" + EscapeSql(userid) + "')";

            }
            else if (visirange == "2")
            {
                //本部门
                RangeDA dc = new RangeDA();
                string deptname = dc.GetDEPTNAME(userid);
                // Both the company test and the department test use OPERATOR.
                searchstr = " OPERATOR in (select USERID from user_company where COMPANYID='" + EscapeSql(companyid)
                                       + "') and OPERATOR in (select userid from user_baseinfo where DEPTNAME='"
                                       + EscapeSql(deptname) + "')";

            }
            else if (visirange == "1")
            {
                //本公司
                searchstr = " OPERATOR in (select USERID from user_company where COMPANYID='" + EscapeSql(companyid) + "')";
            }
            else if (visirange == "0")
            {
                // Range "0" returns the always-true fragment, as in the other builders.
                searchstr = " 1=1 ";
            }
            return searchstr;
        }
        #endregion 

        /// <summary>
        /// EscapeSql doubles each single quote so the value stays inside its quoted SQL literal.
        /// For example, a'b becomes a''b, giving OP='a''b'.
        /// </summary>
        private static string EscapeSql(string value)
        {
            // A null value returns null. String concatenation treats that as empty text, so a null
            // userid yields a fragment such as " (SETTLEUSER='')".
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
