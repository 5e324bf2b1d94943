/*
 * Reads and reverses settlement bills stored in SQL Server through the SqlHelper wrapper. Two
 * lookups map one ch_fee_settlement row onto a FeeSettlementEntity by column position, and a
 * pass-through method returns a DataSet for any SQL text. The two reversal methods each open one
 * SqlHelper transaction. Each runs an ordered chain of UPDATE and DELETE statements that
 * soft-delete the bill and its ch_fee_do lines and take back the amounts and statuses the
 * settlement wrote into ch_fee and related tables. It then commits, or rolls back and rethrows on
 * any error. Order matters because later statements still find rows through links and flags that
 * earlier ones change.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Data;
using System.Web.SessionState;
using System.Net.Sockets;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Text; 

using WebSqlHelper;
using CalbeRo.Models;     

namespace CalbeRo.EntityDA
{ 
    /***
     * 结算单数据库访问类
     * 
     * 
     ***/
   public class FeeSettlementDA
    { 
        private string PARM_FEE_SETTLEMENT_GID = "@gid";
        private string PARM_FEE_SETTLEMENT_BILL_NO = "@bill_no"; 
        private string PARM_FEE_SETTLEMENT_DELETE_USER = "@delete_user";
        private string PARM_FEE_DO_BILL_NO = "@bill_no"; 
        private string PARM_FEE_DO_DELETE_USER = "@delete_user";
        #region SQL语句
        /// <summary>
        /// The column order here fixes the ordinals GetFeeSettlementByGID reads. Ordinal 0 is GID
        /// and 24 is COMPANYID, and 25 to 39 are five groups of currency, rate and money. Inserting
        /// or moving a column shifts every later ordinal and breaks the typed Get calls that
        /// follow.
        /// </summary>
        string SQL_SELECT_FEE_SETTLEMENT_BY_GID = " SELECT GID, BILLNO, BILLDATE, SETTLEMODE, CUSTOMERNAME, SETTLETYPE, AMOUNTRMB," +
                                                  "  ACCOUNTRMB, RATE, AMOUNTUSD, ACCOUNTUSD, BILLTYPE, VOUCHERNO, SETTLEUSER, SETTLETIME, AUDITUSER" +
                                                  ", AUDITTIME, ISEXPORT, FINANCIALVOUCHER, BILLSTATUS, REMARK, ISDELETE,DELETEUSER,DELETETIME,COMPANYID," + 
                                                  "  ACCOUNTS_CURRENCY, ACCOUNTS_RATE, ACCOUNTS_MONEY, PREPAY_CURRENCY, PREPAY_RATE, PREPAY_MONEY," +
                                                  "  AHSR_CURRENCY, AHSR_RATE, AHSR_MONEY, FINANCIAL_CURRENCY, FINANCIAL_RATE, FINANCIAL_MONEY," +
                                                  "  ADVANCE_CURRENCY, ADVANCE_RATE, ADVANCE_MONEY" +
                                                  " FROM ch_fee_settlement WHERE GID = @gid";

        /// <summary>
        /// Selects only the first 24 columns of the GID query, in the same order.
        /// GetFeeSettlementByBillNO therefore reads ordinals 0 to 23 and leaves COMPANYID and the
        /// five currency groups at their defaults.
        /// </summary>
        string SQL_SELECT_FEE_SETTLEMENT_BY_BILLNO = " SELECT GID, BILLNO, BILLDATE, SETTLEMODE, CUSTOMERNAME, SETTLETYPE, AMOUNTRMB, ACCOUNTRMB, RATE," +
                                                     "  AMOUNTUSD, ACCOUNTUSD, BILLTYPE, VOUCHERNO, SETTLEUSER, SETTLETIME, AUDITUSER, AUDITTIME, ISEXPORT," +
                                                     "  FINANCIALVOUCHER, BILLSTATUS, REMARK,ISDELETE,DELETEUSER,DELETETIME" +
                                                     "  FROM ch_fee_settlement WHERE BILLNO = @bill_no";

        /// <summary>
        /// Has no WHERE clause and no deletion columns, so soft-deleted bills (ISDELETE = 1) come
        /// back mixed with the live ones.
        /// </summary>
        string SQL_SELECT_FEE_SETTLEMENT_ALL = " SELECT GID, BILLNO, BILLDATE, SETTLEMODE, CUSTOMERNAME, SETTLETYPE, AMOUNTRMB, ACCOUNTRMB, RATE, AMOUNTUSD, ACCOUNTUSD, BILLTYPE, VOUCHERNO, SETTLEUSER, SETTLETIME, AUDITUSER" +
                                                      ", AUDITTIME, ISEXPORT, FINANCIALVOUCHER, BILLSTATUS, REMARK " +
                                                      " FROM ch_fee_settlement";

        string SQL_UPDATE_FEE_SETTLEMENT_BY_BILL_NO = " UPDATE ch_fee_settlement SET ISDELETE = 1,DELETEUSER = @delete_user,DELETETIME = GETDATE()" +
                                                      " WHERE BILLNO = @bill_no ";

        /// <summary>
        /// The same soft delete for the bill's lines. This table's flag column is ISDELETED, not
        /// ISDELETE.
        /// </summary>
        string SQL_UPDATE_FEE_DO_BY_BILL_NO = " UPDATE ch_fee_do SET ISDELETED = 1,DELETEUSER = @delete_user,DELETETIME = GETDATE()" +
                                              " WHERE BILLNO = @bill_no ";

        string SQL_UPDATE_CH_FEE = " UPDATE ch_fee SET SETTLEMENT = isnull((SETTLEMENT - A.AMOUNT),0),FEESTATUS = A.FEESTATUS " + 
                                   " FROM (SELECT CASE WHEN B.AMOUNT = C.SETTLEMENT THEN 0 ELSE 8 END as FEESTATUS,B.FEEID,B.AMOUNT" + 
                                   " FROM ch_fee_do as B INNER JOIN ch_fee as C ON  B.FEEID = C.GID" + 
                                   " WHERE B.BILLNO = @bill_no) as A " +
                                   " WHERE A.FEEID = ch_fee.GID ";
        #endregion

        #region 结算单
        /// <summary>
        /// 查看结算单详情 By GID
        /// </summary>
        /// <param name="tempFeeSettlementID"></param>
        /// <returns></returns>
        public FeeSettlementEntity GetFeeSettlementByGID(string tempFeeSettlementID)
        {
            // The VarChar size of 36 caps the value SqlClient sends, so a longer id is truncated
            // before the comparison on GID.
            SqlParameter[] prams = { new SqlParameter(PARM_FEE_SETTLEMENT_GID,SqlDbType.VarChar,36)
                                     {
                                       Value = tempFeeSettlementID
                                     }}; 

            // Stays null when no row matches, which is how a caller tells that the GID was not
            // found.
            FeeSettlementEntity tempModel = null;
            // The using block disposes the reader, and so closes it, even when a typed Get call
            // below throws.
            using (SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_FEE_SETTLEMENT_BY_GID, prams))
            {
                try
                {
                    // Each row replaces tempModel with a fresh entity, so if several rows matched,
                    // only the last one would be returned.
                    while (reader.Read())
                    {
                        tempModel = new FeeSettlementEntity();
                        
                        #region 字段读取

                        // Each column is guarded with IsDBNull because the typed getters throw on
                        // a NULL value. A NULL column leaves the property at the entity's default.
                        // Each getter must match the column's SQL type, for example GetInt32 on
                        // SETTLEMODE needs an int column; otherwise an InvalidCastException is
                        // raised.
                        if (!reader.IsDBNull(0))
                        {
                            tempModel.GID = reader.GetString(0);
                        }

                        if (!reader.IsDBNull(1))
                        {
                            tempModel.BillNO = reader.GetString(1);
                        }

                        if (!reader.IsDBNull(2))
                        {
                            tempModel.BillDate = reader.GetDateTime(2);
                        }

                        if (!reader.IsDBNull(3))
                        {
                            tempModel.SettleMode = reader.GetInt32(3);
                        }

                        if (!reader.IsDBNull(4))
                        {
                            tempModel.CustomerName = reader.GetString(4);
                        }

                        if (!reader.IsDBNull(5))
                        {
                            tempModel.SettleType = reader.GetInt32(5);
                        }

                        if (!reader.IsDBNull(6))
                        {
                            tempModel.AmountRMB = reader.GetDecimal(6);
                        }

                        if (!reader.IsDBNull(7))
                        {
                            tempModel.AccountRMB = reader.GetString(7);
                        }

                        if (!reader.IsDBNull(8))
                        {
                            tempModel.Rate = reader.GetDecimal(8);
                        }

                        if (!reader.IsDBNull(9))
                        {
                            tempModel.AmountUSD = reader.GetDecimal(9);
                        }

                        if (!reader.IsDBNull(10))
                        {
                            tempModel.AccountUSD = reader.GetString(10);
                        }

                        if (!reader.IsDBNull(11))
                        {
                            tempModel.BillType = reader.GetInt32(11);
                        }

                        if (!reader.IsDBNull(12))
                        {
                            tempModel.VoucherNO = reader.GetString(12);
                        }

                        if (!reader.IsDBNull(13))
                        {
                            tempModel.SettleUser = reader.GetString(13);
                        }

                        if (!reader.IsDBNull(14))
                        {
                            tempModel.SettleTime = reader.GetDateTime(14);
                        }

                        if (!reader.IsDBNull(15))
                        {
                            tempModel.AuditUser = reader.GetString(15);
                        }

                        if (!reader.IsDBNull(16))
                        {
                            tempModel.AuditTime = reader.GetDateTime(16);
                        }

                        if (!reader.IsDBNull(17))
                        {
                            // ISEXPORT is read with GetBoolean, so the column has to be a SQL bit.
                            // The same holds for ISDELETE at ordinal 21.
                            tempModel.IsExport = reader.GetBoolean(17);
                        }

                        if (!reader.IsDBNull(18))
                        {
                            tempModel.FinancialVoucher = reader.GetString(18);
                        }

                        if (!reader.IsDBNull(19))
                        {
                            tempModel.BillStatus = reader.GetInt32(19);
                        }

                        if (!reader.IsDBNull(20))
                        {
                            tempModel.Remark = reader.GetString(20);
                        }

                        if (!reader.IsDBNull(21))
                        {
                            tempModel.IsDelete = reader.GetBoolean(21);
                        }

                        if (!reader.IsDBNull(22))
                        {
                            tempModel.DeleteUser = reader.GetString(22);
                        }

                        if (!reader.IsDBNull(23))
                        {
                            tempModel.DeleteTime = reader.GetDateTime(23);
                        }

                        if (!reader.IsDBNull(24))
                        {
                            tempModel.CompanyID = reader.GetString(24);
                        }

                        // Ordinals 25 to 39 come in threes per group: a currency string, a decimal
                        // rate and a decimal amount. The groups are ACCOUNTS, PREPAY, AHSR,
                        // FINANCIAL and ADVANCE, in the order of the last lines of the SELECT.
                        if (!reader.IsDBNull(25))
                        {
                            tempModel.ACCOUNTS_CURRENCY = reader.GetString(25);
                        }
                        if (!reader.IsDBNull(26))
                        {
                            tempModel.ACCOUNTS_RATE = reader.GetDecimal(26);
                        }
                        if (!reader.IsDBNull(27))
                        {
                            tempModel.ACCOUNTS_MONEY = reader.GetDecimal(27);
                        }

                        if (!reader.IsDBNull(28))
                        {
                            tempModel.PREPAY_CURRENCY = reader.GetString(28);
                        }
                        if (!reader.IsDBNull(29))
                        {
                            tempModel.PREPAY_RATE = reader.GetDecimal(29);
                        }
                        if (!reader.IsDBNull(30))
                        {
                            tempModel.PREPAY_MONEY = reader.GetDecimal(30);
                        }

                        if (!reader.IsDBNull(31))
                        {
                            tempModel.AHSR_CURRENCY = reader.GetString(31);
                        }
                        if (!reader.IsDBNull(32))
                        {
                            tempModel.AHSR_RATE = reader.GetDecimal(32);
                        }
                        if (!reader.IsDBNull(33))
                        {
                            tempModel.AHSR_MONEY = reader.GetDecimal(33);
                        }

                        if (!reader.IsDBNull(34))
                        {
                            tempModel.FINANCIAL_CURRENCY = reader.GetString(34);
                        }
                        if (!reader.IsDBNull(35))
                        {
                            tempModel.FINANCIAL_RATE = reader.GetDecimal(35);
                        }
                        if (!reader.IsDBNull(36))
                        {
                            tempModel.FINANCIAL_MONEY = reader.GetDecimal(36);
                        }

                        if (!reader.IsDBNull(37))
                        {
                            tempModel.ADVANCE_CURRENCY = reader.GetString(37);
                        }
                        if (!reader.IsDBNull(38))
                        {
                            tempModel.ADVANCE_RATE = reader.GetDecimal(38);
                        }
                        if (!reader.IsDBNull(39))
                        {
                            tempModel.ADVANCE_MONEY = reader.GetDecimal(39);
                        }    
                        #endregion
                    } 
                }
                catch (Exception err)
                {
                    // Any read or cast error goes on to the caller, and no partly filled entity is
                    // returned.
                    throw err;
                }
            }

            return tempModel;
        }


        /// <summary>
        /// 查看结算单详情 By BillNO
        /// </summary>
        /// <param name="tempBillNO"></param>
        /// <returns></returns>
        public FeeSettlementEntity GetFeeSettlementByBillNO(string tempBillNO)
        {
            // Bill numbers are sent as VarChar(20), so a longer value is cut to its first 20
            // characters before the WHERE BILLNO comparison.
            SqlParameter[] prams = { new SqlParameter(PARM_FEE_SETTLEMENT_BILL_NO,SqlDbType.VarChar,20)
                                     {
                                       Value = tempBillNO
                                     }}; 

            FeeSettlementEntity tempModel = null;
            using (SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_FEE_SETTLEMENT_BY_BILLNO, prams))
            {
                try
                {
                    // The same last-row-wins loop as the GID lookup. This query only has ordinals
                    // 0 to 23, so reading ordinal 24 or above here would throw
                    // IndexOutOfRangeException.
                    while (reader.Read())
                    {
                        tempModel = new FeeSettlementEntity();
                        
                        #region 字段读取

                        if (!reader.IsDBNull(0))
                        {
                            tempModel.GID = reader.GetString(0);
                        }

                        if (!reader.IsDBNull(1))
                        {
                            tempModel.BillNO = reader.GetString(1);
                        }

                        if (!reader.IsDBNull(2))
                        {
                            tempModel.BillDate = reader.GetDateTime(2);
                        }

                        if (!reader.IsDBNull(3))
                        {
                            tempModel.SettleMode = reader.GetInt32(3);
                        }

                        if (!reader.IsDBNull(4))
                        {
                            tempModel.CustomerName = reader.GetString(4);
                        }

                        if (!reader.IsDBNull(5))
                        {
                            tempModel.SettleType = reader.GetInt32(5);
                        }

                        if (!reader.IsDBNull(6))
                        {
                            tempModel.AmountRMB = reader.GetDecimal(6);
                        }

                        if (!reader.IsDBNull(7))
                        {
                            tempModel.AccountRMB = reader.GetString(7);
                        }

                        if (!reader.IsDBNull(8))
                        {
                            tempModel.Rate = reader.GetDecimal(8);
                        }

                        if (!reader.IsDBNull(9))
                        {
                            tempModel.AmountUSD = reader.GetDecimal(9);
                        }

                        if (!reader.IsDBNull(10))
                        {
                            tempModel.AccountUSD = reader.GetString(10);
                        }

                        if (!reader.IsDBNull(11))
                        {
                            tempModel.BillType = reader.GetInt32(11);
                        }

                        if (!reader.IsDBNull(12))
                        {
                            tempModel.VoucherNO = reader.GetString(12);
                        }

                        if (!reader.IsDBNull(13))
                        {
                            tempModel.SettleUser = reader.GetString(13);
                        }

                        if (!reader.IsDBNull(14))
                        {
                            tempModel.SettleTime = reader.GetDateTime(14);
                        }

                        if (!reader.IsDBNull(15))
                        {
                            tempModel.AuditUser = reader.GetString(15);
                        }

                        if (!reader.IsDBNull(16))
                        {
                            tempModel.AuditTime = reader.GetDateTime(16);
                        }

                        if (!reader.IsDBNull(17))
                        {
                            tempModel.IsExport = reader.GetBoolean(17);
                        }

                        if (!reader.IsDBNull(18))
                        {
                            tempModel.FinancialVoucher = reader.GetString(18);
                        }

                        if (!reader.IsDBNull(19))
                        {
                            tempModel.BillStatus = reader.GetInt32(19);
                        }

                        if (!reader.IsDBNull(20))
                        {
                            tempModel.Remark = reader.GetString(20);
                        }

                        if (!reader.IsDBNull(21))
                        {
                            tempModel.IsDelete = reader.GetBoolean(21);
                        }

                        if (!reader.IsDBNull(22))
                        {
                            tempModel.DeleteUser = reader.GetString(22);
                        }

                        if (!reader.IsDBNull(23))
                        {
                            tempModel.DeleteTime = reader.GetDateTime(23);
                        }  
                        #endregion
                    } 
                }
                catch (Exception err)
                {
                    throw err;
                }
            }

            return tempModel;
        }

        /// <summary>
        /// 查看全部结算单资料
        /// </summary>
        /// <returns></returns>
        public DataSet GetAllFeeSettlement()
        {
            // Reuses the pass-through helper below with the fixed all-bills query.
            return GetExcuteSql(SQL_SELECT_FEE_SETTLEMENT_ALL);
        }

        /// <summary>
        /// 查询结算单资料
        /// </summary>
        /// <returns></returns>
        public DataSet GetExcuteSql(string strSql)
        {
            // The empty DataSet is replaced by the one ExecuteDataset returns, so the caller
            // receives whatever the helper produced for strSql.
            DataSet ds = new DataSet();

            // strSql runs exactly as given, as CommandType.Text with no parameters, so any values
            // must already be part of the text.
            ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);

            return ds;
        }

        /// <summary>
        /// 撤销本次结算
        /// </summary>
        /// <param name="tempUserID"></param>
        /// <param name="tempBillNO"></param>
        /// <returns></returns>
        public int RevocateSettlement(string tempUserID,string tempBillNO)
        {
            // Reverses a settlement in three statements that share one transaction: the bill row,
            // then its lines, then the fees they settled. When the method returns, it returns 1.
            // Any failure rolls back and rethrows, so a caller sees either 1 or an exception.
            int result = 0;
            // Every ExecuteNonQuery below passes tran, so the three statements commit or roll back
            // together.
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {  
                    #region 更新结算单
                    // A separate array is built for each statement, so no SqlParameter object is
                    // added to two commands. ADO.NET rejects a parameter that already belongs to
                    // another command's collection.
                    SqlParameter[] prams = { new SqlParameter(PARM_FEE_SETTLEMENT_DELETE_USER,SqlDbType.VarChar,36)
                                     {
                                       Value = tempUserID
                                     }
                                     , new SqlParameter(PARM_FEE_SETTLEMENT_BILL_NO,SqlDbType.VarChar,20)
                                     {
                                       Value = tempBillNO
                                     }};
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, SQL_UPDATE_FEE_SETTLEMENT_BY_BILL_NO, prams);

                    #endregion

                    #region 更新结算单明细
                    SqlParameter[] tempPrams = { new SqlParameter(PARM_FEE_DO_DELETE_USER,SqlDbType.VarChar,36)
                                     {
                                       Value = tempUserID
                                     }
                                     , new SqlParameter(PARM_FEE_DO_BILL_NO,SqlDbType.VarChar,20)
                                     {
                                       Value = tempBillNO
                                     }};
                    // Marking the lines deleted before the fee update does not hide them from it,
                    // because SQL_UPDATE_CH_FEE has no ISDELETED filter and still finds them.
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, SQL_UPDATE_FEE_DO_BY_BILL_NO, tempPrams);

                    #endregion

                    #region 更新费用状态
                    SqlParameter[] tempDoPrams = { new SqlParameter(PARM_FEE_DO_BILL_NO,SqlDbType.VarChar,20)
                                     {
                                       Value = tempBillNO
                                     }};
                    // Nothing here checks whether the bill was already revoked. A second call for
                    // the same bill would subtract the line amounts from SETTLEMENT again.
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, SQL_UPDATE_CH_FEE, tempDoPrams);

                    #endregion

                    tran.Commit();
                    // result becomes 1 only after Commit returns without throwing.
                    result = 1;
                }
                catch (Exception err)
                {
                    result = -1;
                    // Rollback undoes all three statements before the original exception is
                    // rethrown to the caller.
                    tran.Rollback();
                    result = -2;
                    throw err;
                }
                finally
                {
                    // Runs after either commit or rollback; the using block then disposes the
                    // transaction.
                    SqlHelper.CloseConnection();
                }
            }

            return result;
        }

        /// <summary>
        /// 撤销应收收款结算
        /// </summary>
        /// <param name="tempPaySettleID"></param>
        /// <param name="tempBillNO"></param>
        /// <param name="tempOperator"></param>
        /// <param name="tempCompanyID"></param>
        /// <returns></returns>
        public int CacelRecvSettle(string tempPaySettleID,string tempBillNO,string tempOperator,string tempCompanyID)
        {
            // Cancels settlement @settle_id. With a ch_fee_settle_link row it takes the bill's
            // share back off the linked ch_fee_RecvApplication row, its lines and its fees, on a
            // partial or a full path. Without a link it only reverses ch_fee. Both cases then
            // soft-delete the bill's lines, return advance-payment amounts, soft-delete the bill
            // and drop the link, all in one transaction that returns 1 or rethrows.
            int result = 0;
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {

                    int tempCount = 0;
                    string tempStr = "";
                    string tempCompanyValue = "";
                    // tempCompanyID is turned from a value into a SQL fragment. Null or blank
                    // gives "", meaning no company filter. Anything else gives " AND COMPANYID =
                    // @company_id", which is appended to four later statements. The raw value is
                    // kept in tempCompanyValue for the parameter. Example: "C01" yields the
                    // fragment and @company_id = "C01".
                    if (tempCompanyID == null)
                    {
                        tempCompanyID = "";
                    }
                    else
                    {
                        tempCompanyValue = tempCompanyID;
                        tempCompanyID = tempCompanyID.ToString().Trim() == "" ? "" : " AND COMPANYID = @company_id";
                    }
                    // A factory rather than one array: each call builds four new SqlParameter
                    // objects, so no parameter object sits in two commands' collections. Every
                    // statement receives all four parameters, and SQL Server ignores declared
                    // parameters that the text does not use.
                    Func<SqlParameter[]> prams = () => GetCancelSettlePrams(tempPaySettleID, tempBillNO, tempOperator, tempCompanyValue);

                    // A count above zero means the settlement has at least one link row, which
                    // selects the request-reversal branch below.
                    string sql = " SELECT COUNT(*) FROM ch_fee_settle_link WHERE SETTLEID = @settle_id";
                    tempCount = Convert.ToInt32(SqlHelper.ExecuteScalar(tran, CommandType.Text, sql, prams()));

                    if (tempCount > 0)
                    {
                        // Counts all links that share the request of this settlement's first link.
                        // A link exists in this branch, so the count is 0 only when its
                        // RELATIONSUBID is NULL, because "= NULL" matches nothing.
                        sql = "SELECT COUNT(*) FROM ch_fee_settle_link WHERE RELATIONSUBID=(select top 1 RELATIONSUBID from ch_fee_settle_link where SETTLEID = @settle_id)";
                        tempCount = Convert.ToInt32(SqlHelper.ExecuteScalar(tran, CommandType.Text, sql, prams()));

                        // The currency defaults to RMB. The query yields RMB when AMOUNTRMB is
                        // non-zero, USD when only AMOUNTUSD is non-zero, and otherwise RMB. A null
                        // result, such as when no live request row exists, keeps RMB.
                        string tempUnitName = "RMB";
                        sql = "SELECT (case when isnull(AMOUNTRMB,0)<>0 then 'RMB' else (case when isnull(AMOUNTUSD,0)<>0 then 'USD' else 'RMB' end) end) as CURRENCY from ch_fee_RecvApplication where GID=(select top 1 RELATIONSUBID from ch_fee_settle_link where SETTLEID = @settle_id) and (ISDELETE is null or ISDELETE=0) ";
                        object mCURRENCY = SqlHelper.ExecuteScalar(tran, CommandType.Text, sql, prams());
                        if (mCURRENCY != null)
                        {
                            tempUnitName = mCURRENCY.ToString().Trim(); 
                        }
                        if (tempUnitName == "RMB")
                        { 
                            // Decides between full and partial. It compares AMOUNTRMB with this
                            // bill's live RMB lines, leaving out '汇率损益' lines. If that sum is 0,
                            // the USD lines converted with DOAMOUNT*EXCHANGERATE and rounded to
                            // two decimals are used instead. Example: AMOUNTRMB 700 with no RMB
                            // lines and one USD line of 100 at 7.00 gives 700, so '全部结算'; at 6.90
                            // it gives 690, so '部分结算'.
                            sql = "SELECT (case when isnull(AMOUNTRMB,0)=(case when isnull((select sum(DOAMOUNT) as DOAMOUNT from ch_fee_do where billno = @bill_no and CURRENCY='RMB' and feename<>'汇率损益' and (ISDELETED is null or ISDELETED=0)),0)=0" +
                                  " then isnull((select CAST(sum(DOAMOUNT*EXCHANGERATE) as decimal(20,2)) as DOAMOUNT from ch_fee_do where billno = @bill_no and CURRENCY='USD' and feename<>'汇率损益' and (ISDELETED is null or ISDELETED=0)),0)" +
                                  " else isnull((select sum(DOAMOUNT) as DOAMOUNT from ch_fee_do where billno = @bill_no and CURRENCY='RMB' and feename<>'汇率损益' and (ISDELETED is null or ISDELETED=0)),0) end) then '全部结算' else '部分结算' end) as zt" +
                                  " from ch_fee_RecvApplication where GID=(select top 1 RELATIONSUBID from ch_fee_settle_link where SETTLEID = @settle_id) and (ISDELETE is null or ISDELETE=0) ";
                            object tempStrValue = SqlHelper.ExecuteScalar(tran, CommandType.Text, sql, prams());
                            // A null result is treated as a full settlement, which leads to the
                            // full-reset branch.
                            if (tempStrValue == null)
                            {
                                tempStr = "全部结算";
                            }
                            else
                            {
                                tempStr = tempStrValue.ToString().Trim();
                            } 
                        }
                        else
                        { 
                            // The USD version of the check above. AMOUNTUSD is compared with the
                            // RMB lines times EXCHANGERATE when that sum is non-zero, otherwise
                            // with the plain sum of the USD lines, again leaving out '汇率损益' and
                            // deleted lines.
                            sql = "SELECT (case when isnull(AMOUNTUSD,0)=(case when isnull((select CAST(sum(DOAMOUNT*EXCHANGERATE) as decimal(20,2)) as DOAMOUNT from ch_fee_do where billno = @bill_no and CURRENCY='RMB' and feename<>'汇率损益' and (ISDELETED is null or ISDELETED=0)),0)=0" +
                                  " then isnull((select sum(DOAMOUNT) as DOAMOUNT from ch_fee_do where billno = @bill_no and CURRENCY='USD' and feename<>'汇率损益' and (ISDELETED is null or ISDELETED=0)),0)" +
                                  " else isnull((select CAST(sum(DOAMOUNT*EXCHANGERATE) as decimal(20,2)) as DOAMOUNT from ch_fee_do where billno = @bill_no and CURRENCY='RMB' and feename<>'汇率损益' and (ISDELETED is null or ISDELETED=0)),0) end) then '全部结算' else '部分结算' end) as zt" +
                                  " from ch_fee_RecvApplication where GID=(select top 1 RELATIONSUBID from ch_fee_settle_link where SETTLEID = @settle_id) and (ISDELETE is null or ISDELETE=0) ";
                            object tempStrValue = SqlHelper.ExecuteScalar(tran, CommandType.Text, sql, prams());
                            if (tempStrValue == null)
                            {
                                tempStr = "全部结算";
                            }
                            else
                            {
                                tempStr = tempStrValue.ToString().Trim();
                            } 
                        }

                        
                        // Partial path: only this bill's share is taken off the request. The else
                        // branch instead resets the request to unsettled.
                        if (tempCount > 0 && tempStr == "部分结算")//部分结算
                        {
                            if (tempUnitName == "RMB")
                            {
                                // Subtracts this bill's amount from SETTLERMB, using the first
                                // non-zero of two values: the RMB line sum, then the USD lines
                                // converted with EXCHANGERATE. If both are 0, it subtracts
                                // SETTLERMB itself, leaving 0. Example: SETTLERMB 800 with RMB
                                // lines of 300 gives 500. The FROM join on ch_fee_settle_link
                                // limits the update to the request linked to @settle_id.
                                sql = " UPDATE ch_fee_RecvApplication SET  SETTLERMB=isnull((SETTLERMB-(case when isnull((select sum(DOAMOUNT) as DOAMOUNT from ch_fee_do where billno = @bill_no and CURRENCY='RMB' and feename<>'汇率损益' and (ISDELETED is null or ISDELETED=0)),0)<>0" +
                                      " then isnull((select sum(DOAMOUNT) as DOAMOUNT from ch_fee_do where billno = @bill_no and CURRENCY='RMB' and feename<>'汇率损益' and (ISDELETED is null or ISDELETED=0)),0)" +
                                      " else (case when isnull((select CAST(sum(DOAMOUNT*EXCHANGERATE) as decimal(20, 2)) as DOAMOUNT from ch_fee_do where billno = @bill_no and CURRENCY='USD' and feename<>'汇率损益' and (ISDELETED is null or ISDELETED=0)),0)<>0" +
                                      " then isnull((select CAST(sum(DOAMOUNT*EXCHANGERATE) as decimal(20, 2)) as DOAMOUNT from ch_fee_do where billno = @bill_no and CURRENCY='USD' and feename<>'汇率损益' and (ISDELETED is null or ISDELETED=0)),0) else SETTLERMB end) end)),0) " +
                                      " FROM ch_fee_settle_link WHERE ch_fee_settle_link.RELATIONSUBID = ch_fee_RecvApplication.GID AND SETTLEID = @settle_id and (ch_fee_RecvApplication.ISDELETE is null or ch_fee_RecvApplication.ISDELETE=0) ";
                                SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sql, prams());
                            }
                            else
                            {
                                // The same shape for SETTLEUSD. The first choice is the RMB lines
                                // times EXCHANGERATE and the second is the plain USD line sum; if
                                // both are 0, SETTLEUSD becomes 0.
                                sql = " UPDATE ch_fee_RecvApplication SET  SETTLEUSD=isnull((SETTLEUSD-(case when isnull((select CAST(sum(DOAMOUNT*EXCHANGERATE) as decimal(20, 2)) as DOAMOUNT from ch_fee_do where billno = @bill_no and CURRENCY='RMB' and feename<>'汇率损益' and (ISDELETED is null or ISDELETED=0)),0)<>0" +
                                      " then isnull((select CAST(sum(DOAMOUNT*EXCHANGERATE) as decimal(20, 2)) as DOAMOUNT from ch_fee_do where billno = @bill_no and CURRENCY='RMB' and feename<>'汇率损益' and (ISDELETED is null or ISDELETED=0)),0)" +
                                      " else (case when isnull((select sum(DOAMOUNT) as DOAMOUNT from ch_fee_do where billno = @bill_no and CURRENCY='USD' and feename<>'汇率损益' and (ISDELETED is null or ISDELETED=0)),0)<>0" +
                                      " then isnull((select sum(DOAMOUNT) as DOAMOUNT from ch_fee_do where billno = @bill_no and CURRENCY='USD' and feename<>'汇率损益' and (ISDELETED is null or ISDELETED=0)),0) else SETTLEUSD end) end)),0) " +
                                      " FROM ch_fee_settle_link WHERE ch_fee_settle_link.RELATIONSUBID = ch_fee_RecvApplication.GID AND SETTLEID = @settle_id and (ch_fee_RecvApplication.ISDELETE is null or ch_fee_RecvApplication.ISDELETE=0) ";
                                SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sql, prams());
                            }

                            // Recomputes BILLSTATUS from the totals just reduced, which is why it
                            // must follow the SETTLERMB or SETTLEUSD update. With AMOUNTRMB
                            // non-zero, equal totals give 4, SETTLERMB 0 gives 0 and anything else
                            // gives 5. USD is checked the same way only when AMOUNTRMB is 0, and
                            // both amounts 0 give 0. Example: AMOUNTRMB 1000 with SETTLERMB now
                            // 500 gives 5.
                            sql = " UPDATE ch_fee_recvapplication SET BILLSTATUS=(case when isnull(AMOUNTRMB,0)<>0 then (case when isnull(AMOUNTRMB,0)=isnull(SETTLERMB,0) then 4 else (case when isnull(SETTLERMB,0)=0 then 0 else 5 end) end) else " +
                                  "(case when isnull(AMOUNTUSD,0)<>0 then (case when isnull(AMOUNTUSD,0)=isnull(SETTLEUSD,0) then 4 else (case when isnull(SETTLEUSD,0)=0 then 0 else 5 end) end)else 0 end) end) from ch_fee_recvapplication where GID=" +
                                  "(select top 1 RELATIONSUBID from ch_fee_settle_link where SETTLEID = @settle_id) and (ISDELETE is null or ISDELETE=0) ";
                            SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sql, prams());

                            

                            // Adjusts the request's own live lines, found through the request's
                            // BILLNO rather than @bill_no. Each line's DOAMOUNT drops by this
                            // bill's DOAMOUNT for the same fee if the result stays above 0,
                            // otherwise it returns to AMOUNT. Example: 100 minus 40 gives 60,
                            // while 100 minus 100 gives AMOUNT. A fee with no line in this bill
                            // compares NULL and also falls back to AMOUNT. Each subquery must find
                            // at most one live line per fee, or SQL Server raises an error and
                            // everything rolls back.
                            sql = " update ch_fee_do set " +
                                  " DOAMOUNT=(case when DOAMOUNT-(select DOAMOUNT from ch_fee_do where billno = @bill_no and feeid=D.feeid and (ISDELETED is null or ISDELETED=0))>0 then DOAMOUNT-(select DOAMOUNT from ch_fee_do where billno = @bill_no and feeid=D.feeid and (ISDELETED is null or ISDELETED=0)) else isnull(AMOUNT,0) end) " +
                                  " from ch_fee_do as D where D.billno=(select top 1 billno from ch_fee_recvapplication where GID=(select top 1 RELATIONSUBID from ch_fee_settle_link where SETTLEID = @settle_id) and (ISDELETE is null or ISDELETE=0)) and (D.ISDELETED is null or D.ISDELETED=0)";
                            SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sql, prams());
                            // Takes each fee's share of this bill off SETTLEMENT: the line's
                            // AMOUNT when AMOUNT equals DOAMOUNT, otherwise DOAMOUNT. FEESTATUS
                            // uses SETTLEMENT before the update: a remainder of 0 gives 0, else 8.
                            // Example: SETTLEMENT 100 with AMOUNT 100 and DOAMOUNT 100 gives 0 and
                            // status 0; with DOAMOUNT 30 it gives 70 and status 8.
                            sql = " update ch_fee set " +
                                  " SETTLEMENT=isnull((SETTLEMENT-(select (case when AMOUNT-DOAMOUNT=0 then AMOUNT else DOAMOUNT end) as DOAMOUNT from ch_fee_do where billno = @bill_no and feeid=D.GID and (ISDELETED is null or ISDELETED=0))),0) " +
                                  " ,FEESTATUS=(case when SETTLEMENT-(select (case when AMOUNT-DOAMOUNT=0 then AMOUNT else DOAMOUNT end) as DOAMOUNT from ch_fee_do where billno = @bill_no and feeid=D.GID and (ISDELETED is null or ISDELETED=0))=0 then 0 else 8 end) "+
                                  " from ch_fee as D where D.GID in (select feeid from ch_fee_do where billno = @bill_no and (ISDELETED is null or ISDELETED=0))";
                            SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sql, prams());

                             
                            /********************************更新ch_fee表数据完毕*************************************/
                            
                            string strJs = " UPDATE ch_fee_do SET ISDELETED = 0 FROM ch_fee_recvapplication  WHERE ch_fee_recvapplication.BILLNO = ch_fee_do.BILLNO AND ch_fee_recvapplication.COMPANYID = ch_fee_do.COMPANYID AND ch_fee_recvapplication.GID = (select top 1 RELATIONSUBID from ch_fee_settle_link where SETTLEID = @settle_id) ";
                            // Clears ISDELETED on the request's lines, matched to the request by
                            // BILLNO and COMPANYID, so later filters on live lines see them again.
                            SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strJs, prams());
                             
                        }
                        else//全部结算
                        {
                            // Full path: the request linked to @settle_id goes back to BILLSTATUS
                            // 0 with both settled totals 0, whatever share this bill had.
                            sql = " UPDATE ch_fee_recvapplication SET " +
                                  " BILLSTATUS=0,SETTLERMB=0,SETTLEUSD=0" +
                                  " FROM ch_fee_settle_link WHERE ch_fee_settle_link.RELATIONSUBID = ch_fee_recvapplication.GID AND SETTLEID = @settle_id and (ch_fee_recvapplication.ISDELETE is null or ch_fee_recvapplication.ISDELETE=0) ";
                            SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sql, prams());
                            
                            // Every live line of the request gets its full AMOUNT back as
                            // DOAMOUNT.
                            sql = " update ch_fee_do set " +
                                  " DOAMOUNT=AMOUNT " +
                                  " from ch_fee_do as D where D.billno=(select top 1 billno from ch_fee_recvapplication where (ISDELETE is null or ISDELETE=0) and GID=(select top 1 RELATIONSUBID from ch_fee_settle_link where SETTLEID = @settle_id)) and (D.ISDELETED is null or D.ISDELETED=0)";
                            SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sql, prams());
                            
                            string strJs = " UPDATE ch_fee_do SET ISDELETED = 0 FROM ch_fee_recvapplication  WHERE ch_fee_recvapplication.BILLNO = ch_fee_do.BILLNO AND ch_fee_recvapplication.COMPANYID = ch_fee_do.COMPANYID AND ch_fee_recvapplication.GID = (select top 1 RELATIONSUBID from ch_fee_settle_link where SETTLEID = @settle_id) ";
                            // The same revival of the request's lines as on the partial path.
                            SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strJs, prams());

                            // Fees are reversed by ORIGAMOUNT here, not DOAMOUNT. The status is 0
                            // when ORIGAMOUNT equals SETTLEMENT before the update, else 8, and
                            // SETTLEMENT drops by ORIGAMOUNT, with ISNULL treating a missing
                            // SETTLEMENT as 0. The company fragment, when set, is appended to the
                            // WHERE clause.
                            strJs = " UPDATE ch_fee SET ch_fee.FEESTATUS = (CASE WHEN ch_fee_do.ORIGAMOUNT = ch_fee.SETTLEMENT THEN 0 ELSE 8 END) "
                                       + ",  ch_fee.SETTLEMENT = isnull((ISNULL(ch_fee.SETTLEMENT,0) - ch_fee_do.ORIGAMOUNT),0) "
                                       + " FROM ch_fee_do WHERE ch_fee.GID = ch_fee_do.FEEID AND ch_fee_do.BILLNO = @bill_no" + tempCompanyID;
                            SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strJs, prams()); 
                        }

                        // The fees get back the application amount (ORDERAMOUNT) that settling
                        // the request's lines took from them (FeePaySettleDA.SettleFeeDo), so
                        // they stay with the request and are not offered for a new one.
                        sql = " UPDATE ch_fee SET ORDERAMOUNT = ISNULL(ch_fee.ORDERAMOUNT,0) + ch_fee_do.DOAMOUNT FROM ch_fee_do WHERE ch_fee.GID = ch_fee_do.FEEID AND ch_fee_do.BILLNO = @bill_no AND (ch_fee_do.ISDELETED is null or ch_fee_do.ISDELETED=0)";
                        SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sql, prams());

                        // Deletes the ch_fee rows named '汇率损益' that this bill's live lines point
                        // to, on both the partial and full paths. Like the line above, it depends
                        // on the lines not yet being marked deleted.
                        sql = " delete from ch_fee where GID in (select feeid from ch_fee_do where billno = @bill_no and (ISDELETED is null or ISDELETED=0)) and feename='汇率损益'";
                        SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sql, prams());

                    }
                    else
                    {
                        // No link: only the fees are reversed, using the same ORIGAMOUNT rule and
                        // company fragment as the full path.
                        string tempColumns = " UPDATE ch_fee SET ch_fee.FEESTATUS = (CASE WHEN ch_fee_do.ORIGAMOUNT = ch_fee.SETTLEMENT THEN 0 ELSE 8 END) "
                                             + ",  ch_fee.SETTLEMENT = isnull((ISNULL(ch_fee.SETTLEMENT,0) - ch_fee_do.ORIGAMOUNT),0) "
                                             + " FROM ch_fee_do WHERE ch_fee.GID = ch_fee_do.FEEID AND ch_fee_do.BILLNO = @bill_no" + tempCompanyID;
                        SqlHelper.ExecuteNonQuery(tran, CommandType.Text, tempColumns, prams());
                    }

                    #region 更新结算单明细
                    string strSQL = " UPDATE ch_fee_do SET ISDELETED = 1,DELETEUSER = @operator,DELETETIME = GETDATE() WHERE BILLNO = @bill_no " + tempCompanyID;
                    // Soft-deletes this bill's lines, narrowed by company when one was given. From
                    // here on, statements that filter on live lines no longer see them, which is
                    // why the fee and request updates come first.
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSQL, prams());

                    #endregion


                    //撤销预支付费用单
                    strSQL = "update [ch_fee_advance_payment] set DOAMOUNT=isnull((DOAMOUNT-(select sum(DOAMOUNT) from ch_fee_advance_payment_detail where SETTLEBILLNO=@bill_no and LINKGID=ch_fee_advance_payment.GID and (ISDELETE=0 or ISDELETE is null))),0),ISFINISH=0 where GID in (select LINKGID from ch_fee_advance_payment_detail " +
                             "where SETTLEBILLNO=@bill_no and (ISDELETE=0 or ISDELETE is null))";
                    // Returns advance-payment amounts used by this bill. Each
                    // ch_fee_advance_payment row linked from a live detail with SETTLEBILLNO
                    // @bill_no has DOAMOUNT reduced by the sum of those details and ISFINISH reset
                    // to 0. Example: DOAMOUNT 1000 with details of 300 and 200 becomes 500. This
                    // must run before the next statement deletes the details.
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSQL, prams());
                    strSQL = "delete from ch_fee_advance_payment_detail where SETTLEBILLNO=@bill_no";
                    // Deletes this bill's details outright, flagged or not, with no company
                    // filter.
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSQL, prams());
                    strSQL = "delete from ch_fee_advance_payment where BILLNO=@bill_no";
                    // Also deletes any ch_fee_advance_payment row whose own BILLNO is this bill.
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSQL, prams());


                    #region 更新结算单
                    strSQL = " UPDATE ch_fee_settlement SET ISDELETE = 1,DELETEUSER = @operator,DELETETIME = GETDATE() WHERE BILLNO = @bill_no " + tempCompanyID;
                    // Soft-deletes the settlement row itself, with the same optional company
                    // filter.
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSQL, prams());

                    #endregion


                    string sqlDelLink = " DELETE FROM ch_fee_settle_link WHERE SETTLEID = @settle_id ";
                    // Link removal comes last because many earlier statements find the request
                    // through ch_fee_settle_link by SETTLEID.
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sqlDelLink, prams());  

                    tran.Commit();
                    // Returns 1 only after commit. Any error rolls back every statement above and
                    // is rethrown.
                    result = 1;
                }
                catch (Exception err)
                {
                    result = -1;
                    tran.Rollback();
                    result = -2;
                    throw err;
                }
                finally
                {
                    // Runs whether the transaction committed or rolled back.
                    SqlHelper.CloseConnection();
                }
            }

            return result;
        }

        /// <summary>
        /// Builds the four parameters every cancel statement receives. Null inputs become empty
        /// strings, so no parameter is sent as NULL. No size is set, so SqlClient takes each
        /// parameter's size from its value's length.
        /// </summary>
        private SqlParameter[] GetCancelSettlePrams(string tempPaySettleID, string tempBillNO, string tempOperator, string tempCompanyID)
        {
            SqlParameter[] prams = { new SqlParameter("@settle_id", SqlDbType.VarChar) { Value = tempPaySettleID ?? "" },
                                     new SqlParameter("@bill_no", SqlDbType.VarChar) { Value = tempBillNO ?? "" },
                                     new SqlParameter("@operator", SqlDbType.VarChar) { Value = tempOperator ?? "" },
                                     new SqlParameter("@company_id", SqlDbType.VarChar) { Value = tempCompanyID ?? "" } };
            return prams;
        }
         #endregion
    }

}
