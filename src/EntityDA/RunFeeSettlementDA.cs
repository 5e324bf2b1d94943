/*
 * Reads, updates and deletes settlement records in the run_fee_settlement table, and the
 * run_fee_do rows tied to them, through SqlHelper on the local-transaction connection string. Each
 * public method stands alone: it builds its own SqlParameter array, runs one statement (or two
 * inside a transaction), and returns a row count, a status code or a filled
 * RunFeeSettlementEntity. Parameter names in each array must match the placeholders in the SQL
 * constants, because SqlClient binds them by name. The update path picks one of two statements
 * depending on whether a payable time was supplied. The delete path removes a settlement and its
 * dependent rows in one transaction.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.Models;
using WebSqlHelper;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// The class holds only constants and no instance state, so each call is independent of earlier
    /// calls on the same object.
    /// </summary>
    public class RunFeeSettlementDA
    {
        # region 

        /// <summary>
        /// Binds the GID placeholder used by both the settlement select and the settlement delete.
        /// </summary>
        private const string PARM_RUN_FEE_SETTLEMENT_GID = "@gid";
        private const string PARM_RUN_FEE_SETTLEMENT_SETTLE_MODE = "@settle_mode";
        private const string PARM_RUN_FEE_SETTLEMENT_CUSTOMER_NAME = "@customer_name";
        private const string PARM_RUN_FEE_SETTLEMENT_SETTLE_TYPE = "@settle_type";
        private const string PARM_RUN_FEE_SETTLEMENT_AMOUNT_RMB = "@amount_rmb";
        private const string PARM_RUN_FEE_SETTLEMENT_ACCOUNT_RMB = "@account_rmb";
        private const string PARM_RUN_FEE_SETTLEMENT_RATE = "@rate";
        private const string PARM_RUN_FEE_SETTLEMENT_AMOUNT_USD = "@amount_usd";
        private const string PARM_RUN_FEE_SETTLEMENT_ACCOUNT_USD = "@account_usd";
        private const string PARM_RUN_FEE_SETTLEMENT_BILL_TYPE = "@bill_type";
        private const string PARM_RUN_FEE_SETTLEMENT_VOUCHER_NO = "@voucher_no";
        private const string PARM_RUN_FEE_SETTLEMENT_IS_EXPORT = "@is_export";
        private const string PARM_RUN_FEE_SETTLEMENT_FINANCIAL_VOUCHER = "@financial_voucher";
        private const string PARM_RUN_FEE_SETTLEMENT_BILL_STATUS = "@bill_status";
        private const string PARM_RUN_FEE_SETTLEMENT_REMARK = "@remark";
        private const string PARM_RUN_FEE_SETTLEMENT_TYPE = "@type";
        private const string PARM_RUN_FEE_SETTLEMENT_CREATE_USER = "@create_user";
        private const string PARM_RUN_FEE_SETTLEMENT_CREATE_TIME = "@create_time";
        private const string PARM_RUN_FEE_SETTLEMENT_PAYABLE_TIME = "@payable_time";
        private const string PARM_RUN_FEE_SETTLEMENT_COMPANY_ID = "@company_id";
        private const string PARM_RUN_FEE_SETTLEMENT_CHEQUE_NO = "@cheque_no";
        private const string PARM_RUN_FEE_SETTLEMENT_CHEQUE_NO_USD = "@cheque_no_usd";
        private const string PARM_RUN_FEE_SETTLEMENT_MODIFIED_USER = "@modified_user";
        private const string PARM_RUN_FEE_SETTLEMENT_MODIFIED_TIME = "@modified_time";
 

        /// <summary>
        /// Has the same text as PARM_RUN_FEE_SETTLEMENT_GID. This causes no clash, because
        /// parameter names only need to be unique within a single command.
        /// </summary>
        private const string PARM_RUN_FEE_DO_GID = "@gid";
        private const string PARM_RUN_FEE_DO_BILL_NO = "@bill_no";
        private const string PARM_RUN_FEE_DO_IS_DELETE = "@is_delete";
        private const string PARM_RUN_FEE_DO_DELETE_USER = "@delete_user";
        private const string PARM_RUN_FEE_DO_DELETE_TIME = "@delete_time";
        /// <summary>
        /// Binds RUNSETTLEID in run_fee_do. DeleteRunFeeSettlementByGID fills it with the
        /// settlement's own GID.
        /// </summary>
        private const string PARM_RUN_FEE_DO_RUN_SETTLE_ID = "@runsettle_id";
 



        /// <summary>
        /// GetRunFeeSettlementByGID reads these columns by ordinal 0 to 25, so adding, removing or
        /// reordering a column here means shifting every index in its reader loop. For example,
        /// CHEQUENOUSD is ordinal 24 even though CHEQUENO is ordinal 20.
        /// </summary>
        private const string SQL_SELECT_RUN_FEE_SETTLEMENT_BY_GID =
          @" SELECT GID, SETTLEMODE, CUSTOMERNAME, SETTLETYPE, AMOUNTRMB, ACCOUNTRMB, RATE, AMOUNTUSD, ACCOUNTUSD, BILLTYPE, VOUCHERNO, " +
      @" ISEXPORT, FINANCIALVOUCHER, BILLSTATUS, REMARK, TYPE, CREATEUSER, CREATETIME, PAYABLETIME, COMPANYID, CHEQUENO,MODIFIEDUSER, MODIFIEDTIME,SERIALNO,CHEQUENOUSD,CHEQUENUMREMARK " +
      @" FROM run_fee_settlement WHERE GID = @gid";


        /// <summary>
        /// MODIFIEDTIME comes from the server clock through GETDATE(), so no time value is sent for
        /// it. Every other SET column has a matching parameter in UpdateRunSettleByGID.
        /// </summary>
        private const string SQL_UPDATE_RUN_FEE_SETTLEMENT_BY_GID =
          @" UPDATE run_fee_settlement SET SETTLETYPE = @settle_type,CHEQUENO = @cheque_no,CHEQUENOUSD = @cheque_no_usd,PAYABLETIME = @payable_time,MODIFIEDUSER = @modified_user,MODIFIEDTIME = GETDATE(),VOUCHERNO = @voucher_no WHERE GID = @gid ";

        /// <summary>
        /// This is the same update without PAYABLETIME, so the stored payable time is left
        /// unchanged. It is used when the caller passes DateTime.MinValue.
        /// </summary>
        private const string SQL_UPDATE_RUN_FEE_SETTLEMENT_BY_GID_NO_PAYABLETIME =
          @" UPDATE run_fee_settlement SET SETTLETYPE = @settle_type,CHEQUENO = @cheque_no,CHEQUENOUSD = @cheque_no_usd,MODIFIEDUSER = @modified_user,MODIFIEDTIME = GETDATE(),VOUCHERNO = @voucher_no WHERE GID = @gid ";


        /// <summary>
        /// Removes the settlement row itself. The dependent run_fee_do rows are removed by the next
        /// statement.
        /// </summary>
        private const string SQL_DELETE_RUN_FEE_SETTLEMENT_BY_GID =
          @" DELETE FROM run_fee_settlement WHERE GID = @gid ";
        /// <summary>
        /// Removes every run_fee_do row pointing at the settlement, which may be zero, one or many
        /// rows.
        /// </summary>
        private const string SQL_DELETE_RUN_FEE_DO_BY_RUNSETTLE_ID =
            @" DELETE FROM run_fee_do WHERE RUNSETTLEID = @runsettle_id ";

      
        
        # endregion 


   #region 更新结算登记
        /// <summary>
        /// 更新结算登记
        /// </summary>
        /// <param name="tempRunSettleID"></param>
        /// <param name="tempSettleType"></param>
        /// <param name="tempChequeNO"></param>
        /// <param name="tempChequeNOUsd"></param>
        /// <param name="tempPayableTime"></param>
        /// <param name="tempOperatorID"></param>
        /// <returns></returns>
        public int UpdateRunSettleByGID(string tempRunSettleID, int tempSettleType, string tempChequeNO, string tempChequeNOUsd, DateTime tempPayableTime, string tempOperatorID, string tempVoucherNO)
        {
            // Receives the affected-row count from ExecuteNonQuery: 1 when the GID matches a
            // single row, 0 when no row matches.
            int ret = 0;
            // The connection is handed to SqlHelper and disposed when this using block ends, on
            // both the success and the exception path.
            using (SqlConnection con = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    SqlParameter[] parametersFs;
                    // DateTime.MinValue stands for "no payable time". It lies below the lowest
                    // value SQL Server's datetime type accepts, so sending it would fail. This
                    // branch avoids that by leaving PAYABLETIME unchanged.
                    if (tempPayableTime == DateTime.MinValue)
                    {
                        // Six parameters are used here. Their order only matters for the
                        // index-based value assignments below, since the SQL binds by name.
                        parametersFs = new SqlParameter[]
                            {
                                new SqlParameter(@"@settle_type",System.Data.SqlDbType.Int),
                                new SqlParameter(@"@cheque_no",System.Data.SqlDbType.VarChar,200),
                                new SqlParameter(@"@cheque_no_usd",System.Data.SqlDbType.VarChar,200),
                                new SqlParameter(@"@modified_user",System.Data.SqlDbType.VarChar,36),  
                                new SqlParameter(@"@gid",System.Data.SqlDbType.VarChar,36),
                               new SqlParameter(@"@voucher_no",System.Data.SqlDbType.VarChar,50),  

                            };
                        // These indexes must follow the array order just above. For example, @gid
                        // is index 4 here but index 5 in the other branch, because @payable_time
                        // is absent.
                        parametersFs[0].Value = tempSettleType;
                        parametersFs[1].Value = tempChequeNO;
                        parametersFs[2].Value = tempChequeNOUsd;
                        parametersFs[3].Value = tempOperatorID;
                        parametersFs[4].Value = tempRunSettleID;
                        parametersFs[5].Value = tempVoucherNO;
                        ret = SqlHelper.ExecuteNonQuery(con, CommandType.Text, SQL_UPDATE_RUN_FEE_SETTLEMENT_BY_GID_NO_PAYABLETIME, parametersFs);
                    }
                    else
                    {
                        // Seven parameters are used here, with @payable_time inserted at index 3,
                        // which shifts @modified_user, @gid and @voucher_no down by one.
                        parametersFs = new SqlParameter[]
                            {
                                new SqlParameter(@"@settle_type",System.Data.SqlDbType.Int),
                                new SqlParameter(@"@cheque_no",System.Data.SqlDbType.VarChar,200),
                                new SqlParameter(@"@cheque_no_usd",System.Data.SqlDbType.VarChar,200),
                                new SqlParameter(@"@payable_time",System.Data.SqlDbType.DateTime),
                                new SqlParameter(@"@modified_user",System.Data.SqlDbType.VarChar,36),  
                                new SqlParameter(@"@gid",System.Data.SqlDbType.VarChar,36),
                               new SqlParameter(@"@voucher_no",System.Data.SqlDbType.VarChar,50),  

                            };
                        parametersFs[0].Value = tempSettleType;
                        parametersFs[1].Value = tempChequeNO;
                        parametersFs[2].Value = tempChequeNOUsd;
                        // Only reached with a real date, so the value fits the SqlDbType.DateTime
                        // parameter.
                        parametersFs[3].Value = tempPayableTime;
                        parametersFs[4].Value = tempOperatorID;
                        parametersFs[5].Value = tempRunSettleID;
                        parametersFs[6].Value = tempVoucherNO;
                        ret = SqlHelper.ExecuteNonQuery(con, CommandType.Text, SQL_UPDATE_RUN_FEE_SETTLEMENT_BY_GID, parametersFs);
                    }

                }
                catch (Exception ex)
                {
                    ret = -1;
                    throw ex;
                }

            }
            // Returns the row count of whichever update statement ran.
            return ret;
        }
   #endregion


        #region 通过GID获得结算单
        /// <summary>
        /// 通过GID获得结算单
        /// </summary>
        /// <param name="tempRunFeeSettlementID"></param>
        /// <returns></returns>
        public RunFeeSettlementEntity GetRunFeeSettlementByGID(string tempRunFeeSettlementID)
        {
            // Sized to 36 characters, like every other GID parameter in this class.
            SqlParameter parameter = new SqlParameter(PARM_RUN_FEE_SETTLEMENT_GID, SqlDbType.VarChar, 36);
            parameter.Value = tempRunFeeSettlementID;

            // Stays null when no row has this GID, so callers must check for null before using the
            // result.
            RunFeeSettlementEntity runFeeSettlementEntity = null;

            using (SqlDataReader dr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_RUN_FEE_SETTLEMENT_BY_GID, parameter))
            {
                try
                {

                    // Each row read builds a new entity. If several rows shared the GID, the last
                    // one read would be returned.
                    while (dr.Read())
                    {
                        // Properties whose column is NULL are never assigned, so they keep the
                        // entity's default values.
                        runFeeSettlementEntity = new RunFeeSettlementEntity();
                        // Each IsDBNull guard is needed because the typed Get methods throw when
                        // the column holds NULL.
                        if (!dr.IsDBNull(0))
                        {
                            runFeeSettlementEntity.GID = dr.GetString(0);
                        }
                        if (!dr.IsDBNull(1))
                        {
                            // GetInt32 requires an int column. A column of another SQL type makes
                            // this call throw InvalidCastException rather than convert the value.
                            runFeeSettlementEntity.SettleMode = dr.GetInt32(1);
                        }
                        if (!dr.IsDBNull(2))
                        {
                            runFeeSettlementEntity.CustomerName = dr.GetString(2);
                        }
                        if (!dr.IsDBNull(3))
                        {
                            runFeeSettlementEntity.SettleType = dr.GetInt32(3);
                        }
                        if (!dr.IsDBNull(4))
                        {
                            // Money amounts and the rate are read as decimal, so no floating-point
                            // rounding is introduced.
                            runFeeSettlementEntity.AmountRMB = dr.GetDecimal(4);
                        }
                        if (!dr.IsDBNull(5))
                        {
                            runFeeSettlementEntity.AccountRMB = dr.GetString(5);
                        }
                        if (!dr.IsDBNull(6))
                        {
                            runFeeSettlementEntity.Rate = dr.GetDecimal(6);
                        }
                        if (!dr.IsDBNull(7))
                        {
                            runFeeSettlementEntity.AmountUSD = dr.GetDecimal(7);
                        }
                        if (!dr.IsDBNull(8))
                        {
                            runFeeSettlementEntity.AccountUSD = dr.GetString(8);
                        }
                        if (!dr.IsDBNull(9))
                        {
                            runFeeSettlementEntity.BillType = dr.GetInt32(9);
                        }
                        if (!dr.IsDBNull(10))
                        {
                            runFeeSettlementEntity.VoucherNO = dr.GetString(10);
                        }
                        if (!dr.IsDBNull(11))
                        {
                            // GetBoolean requires ISEXPORT to be a bit column.
                            runFeeSettlementEntity.IsExport = dr.GetBoolean(11);
                        }
                        if (!dr.IsDBNull(12))
                        {
                            runFeeSettlementEntity.FinancialVoucher = dr.GetString(12);
                        }
                        if (!dr.IsDBNull(13))
                        {
                            runFeeSettlementEntity.BillStatus = dr.GetInt32(13);
                        }
                        if (!dr.IsDBNull(14))
                        {
                            runFeeSettlementEntity.Remark = dr.GetString(14);
                        }
                        if (!dr.IsDBNull(15))
                        {
                            runFeeSettlementEntity.Type = dr.GetInt32(15);
                        }
                        if (!dr.IsDBNull(16))
                        {
                            runFeeSettlementEntity.CreateUser = dr.GetString(16);
                        }
                        if (!dr.IsDBNull(17))
                        {
                            runFeeSettlementEntity.CreateTime = dr.GetDateTime(17);
                        }
                        if (!dr.IsDBNull(18))
                        {
                            runFeeSettlementEntity.PayableTime = dr.GetDateTime(18);
                        }
                        if (!dr.IsDBNull(19))
                        {
                            runFeeSettlementEntity.CompanyID = dr.GetString(19);
                        }
                        if (!dr.IsDBNull(20))
                        {
                            runFeeSettlementEntity.ChequeNo = dr.GetString(20);
                        }
                        // Ordinals 21 to 25 follow the select list, where MODIFIEDUSER and
                        // MODIFIEDTIME come before SERIALNO, CHEQUENOUSD and CHEQUENUMREMARK.
                        if (!dr.IsDBNull(21))
                            runFeeSettlementEntity.ModifiedUser = dr.GetString(21);
                        if (!dr.IsDBNull(22))
                            runFeeSettlementEntity.ModifiedTime = dr.GetDateTime(22);
                        if (!dr.IsDBNull(23))
                            runFeeSettlementEntity.SerialNO = dr.GetString(23);
                        if (!dr.IsDBNull(24))
                            runFeeSettlementEntity.ChequeNoUsd = dr.GetString(24);
                        // Ordinal 25 is CHEQUENUMREMARK, the last column in the select list.
                        if (!dr.IsDBNull(25))
                            runFeeSettlementEntity.CHEQUENUMREMARK = dr.GetString(25);

                    }

                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            // This is either the entity built from the last row read or null.
            return runFeeSettlementEntity;
        }
        #endregion

        #region 通过SQL语句执行得到结果集
        /// <summary>
        /// 通过SQL语句执行得到结果集
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        public System.Data.DataSet GetDataSetBySql(string strSql)
        {
            DataSet ds = new DataSet();

            // Runs strSql exactly as given, with no parameters, so any values must already be part
            // of the text. The result holds one DataTable per result set the text returns.
            ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
            return ds;
        }
        #endregion

        /// <summary>
        /// 根据ID删除记录
        /// </summary>
        /// <param name="tempRunFeeSettlementID"></param>
        /// <returns></returns>
        public int DeleteRunFeeSettlementByGID(string tempRunFeeSettlementID)
        {
            // Becomes 1 only after the commit succeeds.
            int result = 0;
            // Both deletes run on this one transaction, so neither becomes visible to others until
            // the commit.
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {

                    // Row counts from both deletes are ignored. The method reports 1 even when the
                    // GID matched nothing.
                    SqlParameter[] sqlParameters ={
            new SqlParameter(PARM_RUN_FEE_SETTLEMENT_GID, System.Data.SqlDbType.VarChar, 36)
          };
                    sqlParameters[0].Value = tempRunFeeSettlementID;
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, SQL_DELETE_RUN_FEE_SETTLEMENT_BY_GID, sqlParameters);


                    SqlParameter[] sqlParameters2 ={
            new SqlParameter(PARM_RUN_FEE_DO_RUN_SETTLE_ID, System.Data.SqlDbType.VarChar, 36)
          };
                    // The same GID fills @runsettle_id, because run_fee_do rows refer to the
                    // settlement through RUNSETTLEID.
                    sqlParameters2[0].Value = tempRunFeeSettlementID;
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, SQL_DELETE_RUN_FEE_DO_BY_RUNSETTLE_ID, sqlParameters2);
                
                    // The commit is only reached after both deletes succeed. A failure in either
                    // jumps to the catch block first.
                    tran.Commit();

                
                    result = 1;
                }
                catch (Exception ex)
                {
                    result = -1;
                    // Rollback undoes whichever delete had already run, so the settlement and its
                    // run_fee_do rows are removed together or not at all.
                    tran.Rollback();
                    result = -2;
                    throw ex;
                }
                finally
                {
                    // Runs after either the commit or the rollback, including when the exception
                    // is being rethrown.
                    SqlHelper.CloseConnection();
                }
            }
            // Only reached on the success path, since the catch block always rethrows, so the
            // value returned here is 1.
            return result;
        }


 
 
    }


}
