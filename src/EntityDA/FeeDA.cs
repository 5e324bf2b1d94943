/*
 * Reads and writes fee rows in the ch_fee table and keeps the per-business totals in fee_gain in
 * step with them, all through the SqlHelper wrapper over ADO.NET. Every query that builds
 * FeeEntity objects reads 33 columns by ordinal, so each SELECT feeding those readers must list
 * its columns in the same order as SQL_SELECT_FEE_BY_GID. Writes run inside a SqlTransaction that
 * is committed at the end or rolled back and rethrown, and each writer calls
 * SqlHelper.CloseConnection in a finally block. The DoFee overloads first insert or update each
 * fee according to its current FEESTATUS, then either recompute fee_gain from ch_fee in SQL or
 * store totals supplied by the caller. DeleteFeeByGid instead subtracts the removed amount from
 * fee_gain before deleting the row. The private constants at the end hold the parameter names and
 * SQL text that every method depends on.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Collections.Generic;

using WebSqlHelper;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// 业务收费模块代码
    /// </summary>
    public class FeeDA
    {

        /// <summary>
        /// 锁业务收入代码
        /// </summary>
        /// <param name="tempGid">业务收入GID</param>
        /// <returns>1=成功；-1=会话中断；-2=执行失败し</returns>
        public int LockFeeISINVOICE(string tempGid)
        {
            // Result code for the caller. It becomes 1 only after the commit succeeds. On failure
            // the catch block rethrows, so the caller receives the exception rather than a
            // negative value.
            int iRowCount = 0;
            // The single UPDATE runs inside a transaction opened from the shared connection
            // string. The using block disposes the transaction on every path, including when the
            // exception is rethrown.
            using (SqlTransaction dbTran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // The parameter name must match the @gid placeholder in
                    // SQL_UPDATE_CH_FEE_ISINVOICE_LOCK, which sets ISINVOICE to 1 for the row with
                    // that key.
                    SqlParameter[] sqlParams ={                        
                                                         new SqlParameter("@gid",SqlDbType.VarChar,100)};
                    // The key is bound as given; no trimming or format check is done here, so it
                    // must equal the stored GID exactly.
                    sqlParams[0].Value = tempGid;

                    // The affected-row count is not inspected. A GID that matches no row, or a row
                    // that is already locked, still leads to a commit and a result of 1.
                    SqlHelper.ExecuteNonQuery(dbTran, CommandType.Text, SQL_UPDATE_CH_FEE_ISINVOICE_LOCK, sqlParams);
                    // Commit comes before setting the result, so 1 is reported only for a change
                    // that is committed.
                    dbTran.Commit();
                    iRowCount = 1;
                }
                catch (Exception ex)
                {
                    iRowCount = -1;
                    // Rollback undoes the UPDATE before the exception leaves the method. Because
                    // the block ends with a throw, the values written to iRowCount here are never
                    // returned.
                    dbTran.Rollback();
                    iRowCount = -2;
                    throw ex;
                }
                finally
                {
                    // Runs after both commit and rollback, including when the exception is
                    // rethrown, so the helper's connection cleanup happens on every path.
                    SqlHelper.CloseConnection();
                }
            }
            // This line is reached only when no exception occurred, so the value returned here is
            // always 1.
            return iRowCount;
        }

        /// <summary>
        /// 解锁业务收入代码
        /// </summary>
        /// <param name="tempGid">业务收入GID</param>
        /// <returns>1=成功；-1=会话中断；-2=执行失败し</returns>
        public int UnLockFeeISINVOICE(string tempGid)
        {
            // Mirror of LockFeeISINVOICE, with the same transaction, result code and rethrow
            // handling. The only difference is that the statement sets ISINVOICE back to 0.
            int iRowCount = 0;
            // One transaction per call. Unlocking several fees means several calls, and each call
            // commits independently of the others.
            using (SqlTransaction dbTran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    SqlParameter[] sqlParams ={                        
                                                         new SqlParameter("@gid",SqlDbType.VarChar,100)};
                    // Bound to @gid in SQL_UPDATE_CH_FEE_ISINVOICE_UNLOCK. The key must match the
                    // stored GID exactly, because the statement compares with =.
                    sqlParams[0].Value = tempGid;

                    // Unlocking a row that is already 0, or a GID with no row, still commits and
                    // returns 1, because the row count is ignored.
                    SqlHelper.ExecuteNonQuery(dbTran, CommandType.Text, SQL_UPDATE_CH_FEE_ISINVOICE_UNLOCK, sqlParams);
                    // The result is set only after the commit, so a commit failure is reported
                    // through the exception and not through the return value.
                    dbTran.Commit();
                    iRowCount = 1;
                }
                catch (Exception ex)
                {
                    iRowCount = -1;
                    // Rollback restores ISINVOICE before the exception propagates to the caller.
                    dbTran.Rollback();
                    iRowCount = -2;
                    throw ex;
                }
                finally
                {
                    // Called on the success path and on the rethrow path alike.
                    SqlHelper.CloseConnection();
                }
            }
            // Only the success path reaches this return, so the value returned here is always 1.
            return iRowCount;
        }

        /// <summary>
        /// 验证业务费用记录是否已产生费用项
        /// </summary>
        /// <param name="strFeeID"></param>
        /// <returns></returns>
        public int ValidateFeeRunning(string strFeeID)
        {
            // Holds the count of rows with this GID whose ORDERAMOUNT or ORDERINVOICE is nonzero,
            // or -1 when the query throws. Callers compare against 0 to decide whether a fee
            // already carries order amounts.
            int iValidateResult = 0;

            // VarChar(36) is the length this class uses for fee keys in the lookups and updates.
            SqlParameter Parameter1 = new SqlParameter("@gid", SqlDbType.VarChar, 36);
            Parameter1.Value = strFeeID;

            // Uses a plain connection, not a transaction. The check reads whatever is committed at
            // that moment and is not tied to any later write the caller performs.
            using (SqlConnection myConnection = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // COUNT(*) comes back as a SQL int, which the unboxing cast to int accepts.
                    // Example: a fee with ORDERAMOUNT 0 and ORDERINVOICE 250 yields 1, while one
                    // with both at 0, or an unknown GID, yields 0. A row where both columns are
                    // NULL also counts as 0, because NULL <> 0 is not true.
                    iValidateResult = (int)SqlHelper.ExecuteScalar(myConnection, CommandType.Text, SQL_SELECT_FEE_IS_RUNNING, Parameter1);
                }
                catch
                {
                    // Every exception, including a failed connection, is swallowed and turned into
                    // -1. The write methods in this class rethrow instead.
                    iValidateResult = -1;
                }
            }
            // Returns 0, the count, or -1. The three cases are told apart only by value.
            return iValidateResult;
        }

        /// <summary>
        /// 生成参数数组
        /// </summary>
        /// <returns>SqlParameter[]对象</returns>
        private SqlParameter[] GetInsertParms()
        {
            // Builds a fresh array on each call, so InsertFee can set values without sharing
            // parameter objects between inserts. Position is the contract: InsertFee assigns by
            // index 0 to 32, so inserting or reordering an entry here moves every later value into
            // the wrong column. The names must also match the placeholders in SQL_INSERT_FEE,
            // because SqlClient binds by name.
            SqlParameter[] sqlParams ={new SqlParameter("@gid",SqlDbType.VarChar,36),
				                       new SqlParameter("@bsno",SqlDbType.VarChar,36),
				                       new SqlParameter(PARM_FEE_TYPE,SqlDbType.VarChar,20),
				                       new SqlParameter(PARM_FEE_NAME,SqlDbType.VarChar,100),
				                       new SqlParameter(PARM_FEE_DESCRIPTION,SqlDbType.VarChar,100),
				                       new SqlParameter(PARM_FEE_CUSTOMER_TYPE,SqlDbType.VarChar,50),
                                       new SqlParameter(PARM_FEE_CUSTOMER_NAME,SqlDbType.VarChar,50),
                                       new SqlParameter(PARM_FEE_UNIT,SqlDbType.VarChar,20),
                                       new SqlParameter(PARM_FEE_UNIT_PRICE,SqlDbType.Decimal,18),
                                       new SqlParameter(PARM_FEE_QUANTITY,SqlDbType.Decimal,18),
                                       new SqlParameter(PARM_FEE_AMOUNT,SqlDbType.Decimal,18),
				                       new SqlParameter(PARM_FEE_CURRENCY,SqlDbType.VarChar,20),
                                       new SqlParameter(PARM_FEE_EXCHANGE_RATE,SqlDbType.Decimal,18),
                                       new SqlParameter(PARM_FEE_REASON,SqlDbType.VarChar,50),
                                       new SqlParameter(PARM_FEE_REMARK,SqlDbType.VarChar,100),
                                       new SqlParameter(PARM_FEE_COMMISSION_RATE,SqlDbType.Decimal,18),
				                       new SqlParameter(PARM_FEE_SETTLEMENT,SqlDbType.Decimal,18),
				                       new SqlParameter(PARM_FEE_INVOICE,SqlDbType.Decimal,18),
				                       new SqlParameter(PARM_FEE_ORDER_AMOUNT,SqlDbType.Decimal,18),
                                       new SqlParameter(PARM_FEE_ORDER_INVOCE,SqlDbType.Decimal,18),
                                       new SqlParameter(PARM_FEE_SUBMIT_DATE,SqlDbType.SmallDateTime),
                                       new SqlParameter(PARM_FEE_AUDIT_OPERATOR,SqlDbType.VarChar,50),
                                       new SqlParameter(PARM_FEE_AUDIT_DATE,SqlDbType.SmallDateTime),
                                       new SqlParameter(PARM_FEE_ENTER_OPERATOR,SqlDbType.VarChar,50),
				                       new SqlParameter(PARM_FEE_ENTER_DATE,SqlDbType.SmallDateTime),
				                       new SqlParameter(PARM_FEE_DEBITNO,SqlDbType.VarChar,36),
				                       new SqlParameter(PARM_FEE_ISDEBIT,SqlDbType.Bit),
				                       new SqlParameter(PARM_FEE_ISOPEN,SqlDbType.Bit),
                                       new SqlParameter(PARM_FEE_ISADVANCEPAY,SqlDbType.Bit),
				                       new SqlParameter(PARM_FEE_SORT,SqlDbType.Int),
				                       new SqlParameter(PARM_FEE_ISINVOICE,SqlDbType.Bit),
                                       new SqlParameter(PARM_FEE_STATUS,SqlDbType.VarChar,20),
                                       new SqlParameter(PARM_FEE_FRT,SqlDbType.VarChar,20)};				
            // The array holds 33 parameters, indices 0 through 32, one for each column listed in
            // SQL_INSERT_FEE.
            return sqlParams; 
        }

        /// <summary>
        /// 插入业务费用
        /// </summary>
        /// <param name="feeEntity">业务费用对象</param>
        /// <returns>1=插入成功；负数=插入失败し</returns>
        public int InsertFee(FeeEntity feeEntity)
        {
            // Ends as 1 when the INSERT reports at least one affected row and -1 otherwise.
            // Database exceptions are not caught in this method and reach the caller directly.
            int iRetn = 0;
            // The assignments below fill the array by index and must stay in the order built by
            // GetInsertParms.
            SqlParameter[] sqlParams = GetInsertParms();
            // GID comes from the entity. Nothing here creates a key, so the caller assigns it
            // before calling.
            sqlParams[0].Value = feeEntity.GID;
            sqlParams[1].Value = feeEntity.BSNO;
            sqlParams[2].Value = feeEntity.FeeType;
            sqlParams[3].Value = feeEntity.FeeName;
            sqlParams[4].Value = feeEntity.FeeDescription;
            sqlParams[5].Value = feeEntity.CustomerType;
            sqlParams[6].Value = feeEntity.CustomerName;
            sqlParams[7].Value = feeEntity.Unit;
            sqlParams[8].Value = feeEntity.UnitPrice;
            sqlParams[9].Value = feeEntity.Quantity;
            // Amount is stored exactly as given. Nothing here recomputes it from UnitPrice,
            // Quantity or CommissionRate, so keeping those values consistent is the caller's job.
            sqlParams[10].Value = feeEntity.Amount;
            sqlParams[11].Value = feeEntity.Currency;
            // ExchangeRate is stored alongside the amount. The fee_gain recalculation SQL later
            // multiplies USD amounts by this column to produce the combined totals.
            sqlParams[12].Value = feeEntity.ExchangeRate;
            sqlParams[13].Value = feeEntity.Reason;
            sqlParams[14].Value = feeEntity.Remark;
            sqlParams[15].Value = feeEntity.CommissionRate;
            sqlParams[16].Value = feeEntity.Settlement;
            sqlParams[17].Value = feeEntity.Invoice;
            sqlParams[18].Value = feeEntity.OrderAmount;
            sqlParams[19].Value = feeEntity.OrderInvoice;
            // SubmitDate, AuditDate and EnterDate are bound to SmallDateTime parameters. That type
            // accepts only 1900-01-01 through 2079-06-06, to the minute, so a value outside that
            // range makes the INSERT throw.
            sqlParams[20].Value = feeEntity.SubmitDate;
            sqlParams[21].Value = feeEntity.AuditOperator;
            sqlParams[22].Value = feeEntity.AuditDate;
            sqlParams[23].Value = feeEntity.EnterOperator;
            sqlParams[24].Value = feeEntity.EnterDate;
            sqlParams[25].Value = feeEntity.DebitNO;
            // IsDebit, IsOpen, IsAdvancePay and IsInvoice go to Bit parameters. IsAdvancePay feeds
            // the column spelled ISADVANCEDPAY in SQL_INSERT_FEE.
            sqlParams[26].Value = feeEntity.IsDebit;
            sqlParams[27].Value = feeEntity.IsOpen;
            sqlParams[28].Value = feeEntity.IsAdvancePay;
            sqlParams[29].Value = feeEntity.Sort;
            // IsInvoice is the same flag that LockFeeISINVOICE and UnLockFeeISINVOICE later set to
            // 1 or 0.
            sqlParams[30].Value = feeEntity.IsInvoice;
            // FeeStatus holds the numeric code that GetCurrentStatus maps to FeeStatusType and
            // that DoFee tests for 1 and 6.
            sqlParams[31].Value = feeEntity.FeeStatus;
            // Only FeeFrt is mapped from null to DBNull.Value, so a fee without a FEEFRT value is
            // written as SQL NULL. The other properties are bound as they are.
            sqlParams[32].Value = (object)feeEntity.FeeFrt ?? DBNull.Value;
            
            // Uses its own connection rather than a transaction, because the insert is a single
            // statement. The using block disposes the connection whether the insert succeeds or
            // throws.
            using (SqlConnection myConnection = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                // Example: a one-row INSERT reports 1, which gives iRetn = 1. A reported count of
                // 0 gives -1.
                int iRowCount = SqlHelper.ExecuteNonQuery(myConnection, CommandType.Text, SQL_INSERT_FEE, sqlParams);
                if (iRowCount > 0)
                {
                    iRetn = 1;
                }
                else
                {
                    iRetn = -1;
                }
            }
            return iRetn;
        }
        /// <summary>
        /// 根据WmsOutBsno查询
        /// </summary>
        /// <param name="strWmsOutBsno"></param>
        /// <returns></returns>
        public IList<FeeEntity> GetFeeByWmsOutBsno(string strWmsOutBsno)
        {
            // Starts empty, so a WmsOutBsno with no fees returns an empty list rather than null.
            IList<FeeEntity> objRetn = new List<FeeEntity>();
            // PARM_FEE_AUDIT_WMSOUTBSNO resolves to @WMSOUTBSNO, the placeholder in
            // SQL_SELECT_FEE_BY_WmsOutBsno.
            SqlParameter Parameter1 = new SqlParameter(PARM_FEE_AUDIT_WMSOUTBSNO, SqlDbType.VarChar, 100);
            Parameter1.Value = strWmsOutBsno;

            // ExecuteReader receives the connection string, not an open connection. The using
            // block and the finally below both dispose the reader; calling Dispose twice on a
            // SqlDataReader is permitted.
            using (SqlDataReader objReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_FEE_BY_WmsOutBsno,Parameter1))
            {
                try
                {
                    // Creates one FeeEntity per row. Each ordinal below matches the column order
                    // of the SELECT, so reordering that list without updating these indices either
                    // puts values into the wrong properties or throws a cast exception.
                    while (objReader.Read())
                    {
                        FeeEntity objFee = new FeeEntity();

                        // Every column is guarded by IsDBNull. A NULL value leaves the property at
                        // its initial value on a new FeeEntity instead of making the typed getter
                        // throw.
                        if (!objReader.IsDBNull(0))
                        {
                            objFee.GID = objReader.GetString(0);
                        }
                        if (!objReader.IsDBNull(1))
                        {
                            objFee.BSNO = objReader.GetString(1);
                        }
                        if (!objReader.IsDBNull(2))
                        {
                            // GetInt32 requires FEETYPE to be an int column. Any other SQL type
                            // makes this getter throw InvalidCastException, and the whole read
                            // fails.
                            objFee.FeeType = objReader.GetInt32(2);
                        }
                        if (!objReader.IsDBNull(3))
                        {
                            objFee.FeeName = objReader.GetString(3);
                        }
                        if (!objReader.IsDBNull(4))
                        {
                            objFee.FeeDescription = objReader.GetString(4);
                        }
                        if (!objReader.IsDBNull(5))
                        {
                            objFee.CustomerType = objReader.GetString(5);
                        }
                        if (!objReader.IsDBNull(6))
                        {
                            objFee.CustomerName = objReader.GetString(6);
                        }
                        if (!objReader.IsDBNull(7))
                        {
                            objFee.Unit = objReader.GetString(7);
                        }
                        if (!objReader.IsDBNull(8))
                        {
                            // Ordinals 8 to 10, 12 and 15 to 19 use GetDecimal, which needs
                            // decimal or numeric columns; a float column would throw here.
                            objFee.UnitPrice = objReader.GetDecimal(8);
                        }
                        if (!objReader.IsDBNull(9))
                        {
                            objFee.Quantity = objReader.GetDecimal(9);
                        }
                        if (!objReader.IsDBNull(10))
                        {
                            objFee.Amount = objReader.GetDecimal(10);
                        }
                        if (!objReader.IsDBNull(11))
                        {
                            objFee.Currency = objReader.GetString(11);
                        }
                        if (!objReader.IsDBNull(12))
                        {
                            objFee.ExchangeRate = objReader.GetDecimal(12);
                        }
                        if (!objReader.IsDBNull(13))
                        {
                            objFee.Reason = objReader.GetString(13);
                        }
                        if (!objReader.IsDBNull(14))
                        {
                            objFee.Remark = objReader.GetString(14);
                        }
                        if (!objReader.IsDBNull(15))
                        {
                            objFee.CommissionRate = objReader.GetDecimal(15);
                        }
                        if (!objReader.IsDBNull(16))
                        {
                            objFee.Settlement = objReader.GetDecimal(16);
                        }
                        if (!objReader.IsDBNull(17))
                        {
                            objFee.Invoice = objReader.GetDecimal(17);
                        }
                        if (!objReader.IsDBNull(18))
                        {
                            objFee.OrderAmount = objReader.GetDecimal(18);
                        }
                        if (!objReader.IsDBNull(19))
                        {
                            objFee.OrderInvoice = objReader.GetDecimal(19);
                        }
                        if (!objReader.IsDBNull(20))
                        {
                            // SUBMITDATE, AUDITDATE and ENTERDATE are read with GetDateTime, which
                            // accepts both datetime and smalldatetime columns.
                            objFee.SubmitDate = objReader.GetDateTime(20);
                        }
                        if (!objReader.IsDBNull(21))
                        {
                            objFee.AuditOperator = objReader.GetString(21);
                        }
                        if (!objReader.IsDBNull(22))
                        {
                            objFee.AuditDate = objReader.GetDateTime(22);
                        }
                        if (!objReader.IsDBNull(23))
                        {
                            objFee.EnterOperator = objReader.GetString(23);
                        }
                        if (!objReader.IsDBNull(24))
                        {
                            objFee.EnterDate = objReader.GetDateTime(24);
                        }
                        if (!objReader.IsDBNull(25))
                        {
                            objFee.DebitNO = objReader.GetString(25);
                        }
                        if (!objReader.IsDBNull(26))
                        {
                            // The flags at ordinals 26, 27, 28 and 30 use GetBoolean, which
                            // expects bit columns.
                            objFee.IsDebit = objReader.GetBoolean(26);
                        }
                        if (!objReader.IsDBNull(27))
                        {
                            objFee.IsOpen = objReader.GetBoolean(27);
                        }
                        if (!objReader.IsDBNull(28))
                        {
                            // Ordinal 28 is ISADVANCEDPAY in the SELECT but fills IsAdvancePay on
                            // the entity.
                            objFee.IsAdvancePay = objReader.GetBoolean(28);
                        }
                        if (!objReader.IsDBNull(29))
                        {
                            objFee.Sort = objReader.GetInt32(29);
                        }
                        if (!objReader.IsDBNull(30))
                        {
                            objFee.IsInvoice = objReader.GetBoolean(30);
                        }
                        if (!objReader.IsDBNull(31))
                        {
                            // FEESTATUS is read as an int. This is the code that GetCurrentStatus
                            // maps and that DoFee tests for 1 and 6.
                            objFee.FeeStatus = objReader.GetInt32(31);
                        }
                        if (!objReader.IsDBNull(32))
                        {
                            // FEEFRT is the last of the 33 columns, at ordinal 32. Adding a column
                            // to the shared SELECT layout means adding ordinal 33 here and in
                            // every other reader in this class.
                            objFee.FeeFrt = objReader.GetString(32);
                        }

                        // Rows are appended in the order the server returns them. The query has no
                        // ORDER BY, so that order is not fixed.
                        objRetn.Add(objFee);
                    }
                }
                catch (Exception ex)
                {
                    // The rethrow passes through the finally block, so the reader is disposed
                    // before the exception reaches the caller.
                    throw ex;
                }
                finally
                {
                    // Disposes the reader on both the normal and the failing path. The enclosing
                    // using then disposes it again on exit.
                    if (objReader != null)
                    {
                        objReader.Dispose();
                    }
                }
            }
            // The match is exact equality with no trimming. DoFee stores WMSOUTBSNO trimmed, so an
            // argument with surrounding spaces will not find those rows.
            return objRetn;
        }

        /// <summary>
        /// 根据费用主键查询对应费用代码
        /// </summary>
        /// <param name="strGID">业务费用主键</param>
        /// <returns>费用对象</returns>
        public FeeEntity GetFeeByID(string strGID)
        {
            // Stays null when no row has this GID, and callers detect a missing fee that way.
            FeeEntity objRetn = null;
            // VarChar(36) matches the key length used for @gid in the other single-fee statements.
            SqlParameter Parameter1 = new SqlParameter("@gid", SqlDbType.VarChar, 36);
            Parameter1.Value = strGID;

            // SQL_SELECT_FEE_BY_GID lists the same 33 columns in the same order as the other fee
            // queries, so the ordinal mapping below is shared with them.
            using (SqlDataReader objReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_FEE_BY_GID, Parameter1))
            {
                try
                {
                    // A while loop is used rather than a single Read. If more than one row came
                    // back, each would replace objRetn and the last one read would be returned.
                    while (objReader.Read())
                    {
                        // A new entity is created per row, so a NULL column in the last row is not
                        // filled from an earlier row.
                        objRetn = new FeeEntity();

                        if (!objReader.IsDBNull(0))
                        {
                            objRetn.GID = objReader.GetString(0);
                        }
                        if (!objReader.IsDBNull(1))
                        {
                            objRetn.BSNO = objReader.GetString(1);
                        }
                        if (!objReader.IsDBNull(2))
                        {
                            objRetn.FeeType = objReader.GetInt32(2);
                        }
                        if (!objReader.IsDBNull(3))
                        {
                            objRetn.FeeName = objReader.GetString(3);
                        }
                        if (!objReader.IsDBNull(4))
                        {
                            objRetn.FeeDescription = objReader.GetString(4);
                        }
                        if (!objReader.IsDBNull(5))
                        {
                            objRetn.CustomerType = objReader.GetString(5);
                        }
                        if (!objReader.IsDBNull(6))
                        {
                            objRetn.CustomerName = objReader.GetString(6);
                        }
                        if (!objReader.IsDBNull(7))
                        {
                            objRetn.Unit = objReader.GetString(7);
                        }
                        if (!objReader.IsDBNull(8))
                        {
                            objRetn.UnitPrice = objReader.GetDecimal(8);
                        }
                        if (!objReader.IsDBNull(9))
                        {
                            objRetn.Quantity = objReader.GetDecimal(9);
                        }
                        if (!objReader.IsDBNull(10))
                        {
                            objRetn.Amount = objReader.GetDecimal(10);
                        }
                        if (!objReader.IsDBNull(11))
                        {
                            objRetn.Currency = objReader.GetString(11);
                        }
                        if (!objReader.IsDBNull(12))
                        {
                            objRetn.ExchangeRate = objReader.GetDecimal(12);
                        }
                        if (!objReader.IsDBNull(13))
                        {
                            objRetn.Reason = objReader.GetString(13);
                        }
                        if (!objReader.IsDBNull(14))
                        {
                            objRetn.Remark = objReader.GetString(14);
                        }
                        if (!objReader.IsDBNull(15))
                        {
                            objRetn.CommissionRate = objReader.GetDecimal(15);
                        }
                        if (!objReader.IsDBNull(16))
                        {
                            objRetn.Settlement = objReader.GetDecimal(16);
                        }
                        if (!objReader.IsDBNull(17))
                        {
                            objRetn.Invoice = objReader.GetDecimal(17);
                        }
                        if (!objReader.IsDBNull(18))
                        {
                            objRetn.OrderAmount = objReader.GetDecimal(18);
                        }
                        if (!objReader.IsDBNull(19))
                        {
                            objRetn.OrderInvoice = objReader.GetDecimal(19);
                        }
                        if (!objReader.IsDBNull(20))
                        {
                            objRetn.SubmitDate = objReader.GetDateTime(20);
                        }
                        if (!objReader.IsDBNull(21))
                        {
                            objRetn.AuditOperator = objReader.GetString(21);
                        }
                        if (!objReader.IsDBNull(22))
                        {
                            objRetn.AuditDate = objReader.GetDateTime(22);
                        }
                        if (!objReader.IsDBNull(23))
                        {
                            objRetn.EnterOperator = objReader.GetString(23);
                        }
                        if (!objReader.IsDBNull(24))
                        {
                            objRetn.EnterDate = objReader.GetDateTime(24);
                        }
                        if (!objReader.IsDBNull(25))
                        {
                            objRetn.DebitNO = objReader.GetString(25);
                        }
                        if (!objReader.IsDBNull(26))
                        {
                            objRetn.IsDebit = objReader.GetBoolean(26);
                        }
                        if (!objReader.IsDBNull(27))
                        {
                            objRetn.IsOpen = objReader.GetBoolean(27);
                        }
                        if (!objReader.IsDBNull(28))
                        {
                            objRetn.IsAdvancePay = objReader.GetBoolean(28);
                        }
                        if (!objReader.IsDBNull(29))
                        {
                            objRetn.Sort = objReader.GetInt32(29);
                        }
                        if (!objReader.IsDBNull(30))  
                        {  
                            objRetn.IsInvoice = objReader.GetBoolean(30);
                        }
                        if (!objReader.IsDBNull(31))
                        {
                            objRetn.FeeStatus = objReader.GetInt32(31);
                        }
                        if (!objReader.IsDBNull(32))
                        {
                            objRetn.FeeFrt = objReader.GetString(32);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Rethrown after the finally block has disposed the reader. The caller sees
                    // the original exception type.
                    throw ex;
                }
                finally
                {
                    if (objReader != null)
                    {
                        objReader.Dispose();
                    }
                }
            }           
            // Returns either null or an entity populated from one row.
            return objRetn;
        }

        /// <summary>
        /// 根据业务BSNO查询对应费用代码
        /// </summary>
        /// <param name="strBSNO">业务流水号</param>
        /// <returns>业务对象</returns>
        public IList<FeeEntity> GetFeeByBSNO(string strBSNO)
        {
            // Empty, not null, when the business number has no fees.
            IList<FeeEntity> objRetn = new List<FeeEntity>();
            // Bound to @bsno in SQL_SELECT_FEE_BY_BSNO, which returns every fee of that business
            // regardless of type or status.
            SqlParameter Parameter1 = new SqlParameter("@bsno",SqlDbType.VarChar,100);
            Parameter1.Value = strBSNO;

            // The reader owns its own connection, built from the connection string, and is
            // released when the using block exits.
            using (SqlDataReader objReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_FEE_BY_BSNO,Parameter1))
            {
                try
                {
                    // Collects all rows. Unlike GetFeeByID nothing is overwritten: each row
                    // becomes its own list entry.
                    while (objReader.Read())
                    {
                        FeeEntity objFee = new FeeEntity();

                        if (!objReader.IsDBNull(0))
                        {
                            objFee.GID = objReader.GetString(0);
                        }
                        if (!objReader.IsDBNull(1))
                        {
                            objFee.BSNO = objReader.GetString(1);
                        }
                        if (!objReader.IsDBNull(2))
                        {
                            // The numeric fee type is read as stored. This method does not filter
                            // by it, so payable and receivable fees appear together.
                            objFee.FeeType = objReader.GetInt32(2);
                        }
                        if (!objReader.IsDBNull(3))
                        {
                            objFee.FeeName = objReader.GetString(3);
                        }
                        if (!objReader.IsDBNull(4))
                        {
                            objFee.FeeDescription = objReader.GetString(4);
                        }
                        if (!objReader.IsDBNull(5))
                        {
                            objFee.CustomerType = objReader.GetString(5);
                        }
                        if (!objReader.IsDBNull(6))
                        {
                            objFee.CustomerName = objReader.GetString(6);
                        }
                        if (!objReader.IsDBNull(7))
                        {
                            objFee.Unit = objReader.GetString(7);
                        }
                        if (!objReader.IsDBNull(8))
                        {
                            objFee.UnitPrice = objReader.GetDecimal(8);
                        }
                        if (!objReader.IsDBNull(9))
                        {
                            objFee.Quantity = objReader.GetDecimal(9);
                        }
                        if (!objReader.IsDBNull(10))
                        {
                            objFee.Amount = objReader.GetDecimal(10);
                        }
                        if (!objReader.IsDBNull(11))
                        {
                            objFee.Currency = objReader.GetString(11);
                        }
                        if (!objReader.IsDBNull(12))
                        {
                            objFee.ExchangeRate = objReader.GetDecimal(12);
                        }
                        if (!objReader.IsDBNull(13))
                        {
                            objFee.Reason = objReader.GetString(13);
                        }
                        if (!objReader.IsDBNull(14))
                        {
                            objFee.Remark = objReader.GetString(14);
                        }
                        if (!objReader.IsDBNull(15))
                        {
                            objFee.CommissionRate = objReader.GetDecimal(15);
                        }
                        if (!objReader.IsDBNull(16))
                        {
                            objFee.Settlement = objReader.GetDecimal(16);
                        }
                        if (!objReader.IsDBNull(17))
                        {
                            objFee.Invoice = objReader.GetDecimal(17);
                        }
                        if (!objReader.IsDBNull(18))
                        {
                            objFee.OrderAmount = objReader.GetDecimal(18);
                        }
                        if (!objReader.IsDBNull(19))
                        {
                            objFee.OrderInvoice = objReader.GetDecimal(19);
                        }
                        if (!objReader.IsDBNull(20))
                        {
                            objFee.SubmitDate = objReader.GetDateTime(20);
                        }
                        if (!objReader.IsDBNull(21))
                        {
                            objFee.AuditOperator = objReader.GetString(21);
                        }
                        if (!objReader.IsDBNull(22))
                        {
                            objFee.AuditDate = objReader.GetDateTime(22);
                        }
                        if (!objReader.IsDBNull(23))
                        {
                            objFee.EnterOperator = objReader.GetString(23);
                        }
                        if (!objReader.IsDBNull(24))
                        {
                            objFee.EnterDate = objReader.GetDateTime(24);
                        }
                        if (!objReader.IsDBNull(25))
                        {
                            objFee.DebitNO = objReader.GetString(25);
                        }
                        if (!objReader.IsDBNull(26))
                        {
                            objFee.IsDebit = objReader.GetBoolean(26);
                        }
                        if (!objReader.IsDBNull(27))
                        {
                            objFee.IsOpen = objReader.GetBoolean(27);
                        }
                        if (!objReader.IsDBNull(28))
                        {
                            objFee.IsAdvancePay = objReader.GetBoolean(28);
                        }
                        if (!objReader.IsDBNull(29))
                        {
                            objFee.Sort = objReader.GetInt32(29);
                        }
                        if (!objReader.IsDBNull(30))
                        {
                            objFee.IsInvoice = objReader.GetBoolean(30);
                        }
                        if (!objReader.IsDBNull(31))
                        {
                            objFee.FeeStatus = objReader.GetInt32(31);
                        }
                        if (!objReader.IsDBNull(32))
                        {
                            objFee.FeeFrt = objReader.GetString(32);
                        }

                        // The list order follows the server's order, because
                        // SQL_SELECT_FEE_BY_BSNO has no ORDER BY.
                        objRetn.Add(objFee);
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions from the getters or from Read leave through the finally block and
                    // then reach the caller.
                    throw ex;
                }
                finally
                {
                    if (objReader != null)
                    {
                        objReader.Dispose();
                    }
                }
            }
            // Returns the full list, which may mix types, statuses and customers.
            return objRetn;
        }

        /// <summary>
        /// 根据业务BSNO查询对应费用代码(管理员操作的费用确认页面要显示审核不通过费用的数据，未行成完整数据功能，暂时加个特殊条件查询)#29086+
        /// </summary>
        /// <param name="strBSNO">业务流水号</param>
        /// <returns>业务对象</returns>
        public IList<FeeEntity> GetFeeByBSNOFEESTATUS1(string strBSNO)
        {
            // Same reader as GetFeeByBSNO, but the query keeps only rows with FEETYPE 1, FEESTATUS
            // 9 (SETTLEFULL in GetCurrentStatus) and a CUSTOMERNAME equal to the one stored on
            // op_seae for the same BSNO.
            IList<FeeEntity> objRetn = new List<FeeEntity>();
            // The single @bsno parameter feeds both places it appears in the SQL: the ch_fee
            // filter and the op_seae subquery.
            SqlParameter Parameter1 = new SqlParameter("@bsno", SqlDbType.VarChar, 100);
            Parameter1.Value = strBSNO;

            // The subquery is compared with =, so it must yield at most one op_seae row per BSNO,
            // or SQL Server raises an error. When there is no op_seae row, the comparison is
            // unknown and the list comes back empty.
            using (SqlDataReader objReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_FEE_BY_BSNO_FEESTATUS1, Parameter1))
            {
                try
                {
                    // Example: a business with three payable fees to its op_seae customer, one of
                    // them at status 9, yields a one-element list.
                    while (objReader.Read())
                    {
                        FeeEntity objFee = new FeeEntity();

                        if (!objReader.IsDBNull(0))
                        {
                            objFee.GID = objReader.GetString(0);
                        }
                        if (!objReader.IsDBNull(1))
                        {
                            objFee.BSNO = objReader.GetString(1);
                        }
                        if (!objReader.IsDBNull(2))
                        {
                            objFee.FeeType = objReader.GetInt32(2);
                        }
                        if (!objReader.IsDBNull(3))
                        {
                            objFee.FeeName = objReader.GetString(3);
                        }
                        if (!objReader.IsDBNull(4))
                        {
                            objFee.FeeDescription = objReader.GetString(4);
                        }
                        if (!objReader.IsDBNull(5))
                        {
                            objFee.CustomerType = objReader.GetString(5);
                        }
                        if (!objReader.IsDBNull(6))
                        {
                            objFee.CustomerName = objReader.GetString(6);
                        }
                        if (!objReader.IsDBNull(7))
                        {
                            objFee.Unit = objReader.GetString(7);
                        }
                        if (!objReader.IsDBNull(8))
                        {
                            objFee.UnitPrice = objReader.GetDecimal(8);
                        }
                        if (!objReader.IsDBNull(9))
                        {
                            objFee.Quantity = objReader.GetDecimal(9);
                        }
                        if (!objReader.IsDBNull(10))
                        {
                            objFee.Amount = objReader.GetDecimal(10);
                        }
                        if (!objReader.IsDBNull(11))
                        {
                            objFee.Currency = objReader.GetString(11);
                        }
                        if (!objReader.IsDBNull(12))
                        {
                            objFee.ExchangeRate = objReader.GetDecimal(12);
                        }
                        if (!objReader.IsDBNull(13))
                        {
                            objFee.Reason = objReader.GetString(13);
                        }
                        if (!objReader.IsDBNull(14))
                        {
                            objFee.Remark = objReader.GetString(14);
                        }
                        if (!objReader.IsDBNull(15))
                        {
                            objFee.CommissionRate = objReader.GetDecimal(15);
                        }
                        if (!objReader.IsDBNull(16))
                        {
                            objFee.Settlement = objReader.GetDecimal(16);
                        }
                        if (!objReader.IsDBNull(17))
                        {
                            objFee.Invoice = objReader.GetDecimal(17);
                        }
                        if (!objReader.IsDBNull(18))
                        {
                            objFee.OrderAmount = objReader.GetDecimal(18);
                        }
                        if (!objReader.IsDBNull(19))
                        {
                            objFee.OrderInvoice = objReader.GetDecimal(19);
                        }
                        if (!objReader.IsDBNull(20))
                        {
                            objFee.SubmitDate = objReader.GetDateTime(20);
                        }
                        if (!objReader.IsDBNull(21))
                        {
                            objFee.AuditOperator = objReader.GetString(21);
                        }
                        if (!objReader.IsDBNull(22))
                        {
                            objFee.AuditDate = objReader.GetDateTime(22);
                        }
                        if (!objReader.IsDBNull(23))
                        {
                            objFee.EnterOperator = objReader.GetString(23);
                        }
                        if (!objReader.IsDBNull(24))
                        {
                            objFee.EnterDate = objReader.GetDateTime(24);
                        }
                        if (!objReader.IsDBNull(25))
                        {
                            objFee.DebitNO = objReader.GetString(25);
                        }
                        if (!objReader.IsDBNull(26))
                        {
                            objFee.IsDebit = objReader.GetBoolean(26);
                        }
                        if (!objReader.IsDBNull(27))
                        {
                            objFee.IsOpen = objReader.GetBoolean(27);
                        }
                        if (!objReader.IsDBNull(28))
                        {
                            objFee.IsAdvancePay = objReader.GetBoolean(28);
                        }
                        if (!objReader.IsDBNull(29))
                        {
                            objFee.Sort = objReader.GetInt32(29);
                        }
                        if (!objReader.IsDBNull(30))
                        {
                            objFee.IsInvoice = objReader.GetBoolean(30);
                        }
                        if (!objReader.IsDBNull(31))
                        {
                            objFee.FeeStatus = objReader.GetInt32(31);
                        }
                        if (!objReader.IsDBNull(32))
                        {
                            objFee.FeeFrt = objReader.GetString(32);
                        }

                        // Every entity added here has FeeStatus 9, because the filter admits only
                        // that status.
                        objRetn.Add(objFee);
                    }
                }
                catch (Exception ex)
                {
                    // An error from the op_seae subquery surfaces here as a SqlException and is
                    // rethrown.
                    throw ex;
                }
                finally
                {
                    if (objReader != null)
                    {
                        objReader.Dispose();
                    }
                }
            }
            // Returns an empty list when no fee is at status 9 for that customer.
            return objRetn;
        }

        /// <summary>
        /// 根据业务BSNO查询对应费用代码(确认页面要显示的费用与其他页面不一样)
        /// </summary>
        /// <param name="strBSNO">业务流水号</param>
        /// <returns>业务对象</returns>
        public IList<FeeEntity> GetFeeByBSNOFEESTATUS(string strBSNO)
        {
            // Complement of GetFeeByBSNOFEESTATUS1: the same FEETYPE and customer filter, but with
            // FEESTATUS <> 9. Together the two return every type-1 fee of that customer whose
            // status is not NULL.
            IList<FeeEntity> objRetn = new List<FeeEntity>();
            SqlParameter Parameter1 = new SqlParameter("@bsno", SqlDbType.VarChar, 100);
            Parameter1.Value = strBSNO;

            // Example: with fees at status 1, 6 and 9 for the op_seae customer, this query returns
            // the first two and the FEESTATUS1 query returns the third. A fee with a NULL
            // FEESTATUS appears in neither, because both <> 9 and = 9 are unknown for NULL.
            using (SqlDataReader objReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_FEE_BY_BSNO_FEESTATUS, Parameter1))
            {
                try
                {
                    // Same one-row-per-entity loop as the other list readers, reading the same 33
                    // ordinals.
                    while (objReader.Read())
                    {
                        FeeEntity objFee = new FeeEntity();

                        if (!objReader.IsDBNull(0))
                        {
                            objFee.GID = objReader.GetString(0);
                        }
                        if (!objReader.IsDBNull(1))
                        {
                            objFee.BSNO = objReader.GetString(1);
                        }
                        if (!objReader.IsDBNull(2))
                        {
                            objFee.FeeType = objReader.GetInt32(2);
                        }
                        if (!objReader.IsDBNull(3))
                        {
                            objFee.FeeName = objReader.GetString(3);
                        }
                        if (!objReader.IsDBNull(4))
                        {
                            objFee.FeeDescription = objReader.GetString(4);
                        }
                        if (!objReader.IsDBNull(5))
                        {
                            objFee.CustomerType = objReader.GetString(5);
                        }
                        if (!objReader.IsDBNull(6))
                        {
                            objFee.CustomerName = objReader.GetString(6);
                        }
                        if (!objReader.IsDBNull(7))
                        {
                            objFee.Unit = objReader.GetString(7);
                        }
                        if (!objReader.IsDBNull(8))
                        {
                            objFee.UnitPrice = objReader.GetDecimal(8);
                        }
                        if (!objReader.IsDBNull(9))
                        {
                            objFee.Quantity = objReader.GetDecimal(9);
                        }
                        if (!objReader.IsDBNull(10))
                        {
                            objFee.Amount = objReader.GetDecimal(10);
                        }
                        if (!objReader.IsDBNull(11))
                        {
                            objFee.Currency = objReader.GetString(11);
                        }
                        if (!objReader.IsDBNull(12))
                        {
                            objFee.ExchangeRate = objReader.GetDecimal(12);
                        }
                        if (!objReader.IsDBNull(13))
                        {
                            objFee.Reason = objReader.GetString(13);
                        }
                        if (!objReader.IsDBNull(14))
                        {
                            objFee.Remark = objReader.GetString(14);
                        }
                        if (!objReader.IsDBNull(15))
                        {
                            objFee.CommissionRate = objReader.GetDecimal(15);
                        }
                        if (!objReader.IsDBNull(16))
                        {
                            objFee.Settlement = objReader.GetDecimal(16);
                        }
                        if (!objReader.IsDBNull(17))
                        {
                            objFee.Invoice = objReader.GetDecimal(17);
                        }
                        if (!objReader.IsDBNull(18))
                        {
                            objFee.OrderAmount = objReader.GetDecimal(18);
                        }
                        if (!objReader.IsDBNull(19))
                        {
                            objFee.OrderInvoice = objReader.GetDecimal(19);
                        }
                        if (!objReader.IsDBNull(20))
                        {
                            objFee.SubmitDate = objReader.GetDateTime(20);
                        }
                        if (!objReader.IsDBNull(21))
                        {
                            objFee.AuditOperator = objReader.GetString(21);
                        }
                        if (!objReader.IsDBNull(22))
                        {
                            objFee.AuditDate = objReader.GetDateTime(22);
                        }
                        if (!objReader.IsDBNull(23))
                        {
                            objFee.EnterOperator = objReader.GetString(23);
                        }
                        if (!objReader.IsDBNull(24))
                        {
                            objFee.EnterDate = objReader.GetDateTime(24);
                        }
                        if (!objReader.IsDBNull(25))
                        {
                            objFee.DebitNO = objReader.GetString(25);
                        }
                        if (!objReader.IsDBNull(26))
                        {
                            objFee.IsDebit = objReader.GetBoolean(26);
                        }
                        if (!objReader.IsDBNull(27))
                        {
                            objFee.IsOpen = objReader.GetBoolean(27);
                        }
                        if (!objReader.IsDBNull(28))
                        {
                            objFee.IsAdvancePay = objReader.GetBoolean(28);
                        }
                        if (!objReader.IsDBNull(29))
                        {
                            objFee.Sort = objReader.GetInt32(29);
                        }
                        if (!objReader.IsDBNull(30))
                        {
                            objFee.IsInvoice = objReader.GetBoolean(30);
                        }
                        if (!objReader.IsDBNull(31))
                        {
                            objFee.FeeStatus = objReader.GetInt32(31);
                        }
                        if (!objReader.IsDBNull(32))
                        {
                            objFee.FeeFrt = objReader.GetString(32);
                        }

                        // Fees of other customers or of type 2 on the same business never reach
                        // this line, because the SQL filters them out.
                        objRetn.Add(objFee);
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    if (objReader != null)
                    {
                        objReader.Dispose();
                    }
                }
            }
            // Returns the possibly empty list of unsettled payable fees for the op_seae customer.
            return objRetn;
        }

		/// <summary>
        /// 根据业务BSNO和费用类别查询对应费用代码
        /// </summary>
        /// <param name="strBSNO">业务流水号</param>
        /// <param name="iType">费用类别(1：应付费用2：应收费用)</param>
        /// <returns>费用对象</returns>
        public FeeEntity GetFeeByBSNOAndType(string strBSNO,int iType)
        {
            // Null when no fee matches. Otherwise a single entity, because the query uses TOP 1.
            FeeEntity objRetn = null;
            // The SQL is built inline rather than taken from a constant, and iType is appended as
            // a number. Example: iType 2 produces "... WHERE BSNO = @bsno AND FEETYPE = 2".
            // Because TOP 1 has no ORDER BY, when a business has several fees of that type it is
            // not fixed which one is returned.
            string strSql = @" SELECT TOP 1 GID, BSNO, FEETYPE, FEENAME, FEEDESCRIPTION, CUSTOMERTYPE, CUSTOMERNAME, UNIT, UNITPRICE, "
                + @" QUANTITY, AMOUNT, CURRENCY, " 
                + @" EXCHANGERATE, REASON, REMARK, COMMISSIONRATE, SETTLEMENT, INVOICE, ORDERAMOUNT, ORDERINVOICE, SUBMITDATE, AUDITOPERATOR, " 
                + @" AUDITDATE, ENTEROPERATOR, ENTERDATE, DEBITNO, ISDEBIT, ISOPEN, ISADVANCEDPAY, SORT, ISINVOICE, FEESTATUS, FEEFRT " 
                + @" FROM ch_fee WHERE BSNO = @bsno AND FEETYPE = " + iType;
            // @bsno is the only parameter; the type is already part of the text.
            SqlParameter Parameter1 = new SqlParameter("@bsno", SqlDbType.VarChar, 100);
            // A null business number is bound as DBNull. BSNO = NULL matches no row, so the method
            // returns null in that case.
            Parameter1.Value = (object)strBSNO ?? DBNull.Value;

            using (SqlDataReader objReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql, Parameter1))
            {
                try
                {
                    // TOP 1 limits the reader to one row, so the loop body runs at most once.
                    while (objReader.Read())
                    {
                        objRetn = new FeeEntity();

                        if (!objReader.IsDBNull(0))
                        {
                            objRetn.GID = objReader.GetString(0);
                        }
                        if (!objReader.IsDBNull(1))
                        {
                            objRetn.BSNO = objReader.GetString(1);
                        }
                        if (!objReader.IsDBNull(2))
                        {
                            // FeeType is still read from the row even though it equals iType for
                            // any row the filter admits.
                            objRetn.FeeType = objReader.GetInt32(2);
                        }
                        if (!objReader.IsDBNull(3))
                        {
                            objRetn.FeeName = objReader.GetString(3);
                        }
                        if (!objReader.IsDBNull(4))
                        {
                            objRetn.FeeDescription = objReader.GetString(4);
                        }
                        if (!objReader.IsDBNull(5))
                        {
                            objRetn.CustomerType = objReader.GetString(5);
                        }
                        if (!objReader.IsDBNull(6))
                        {
                            objRetn.CustomerName = objReader.GetString(6);
                        }
                        if (!objReader.IsDBNull(7))
                        {
                            objRetn.Unit = objReader.GetString(7);
                        }
                        if (!objReader.IsDBNull(8))
                        {
                            objRetn.UnitPrice = objReader.GetDecimal(8);
                        }
                        if (!objReader.IsDBNull(9))
                        {
                            objRetn.Quantity = objReader.GetDecimal(9);
                        }
                        if (!objReader.IsDBNull(10))
                        {
                            objRetn.Amount = objReader.GetDecimal(10);
                        }
                        if (!objReader.IsDBNull(11))
                        {
                            objRetn.Currency = objReader.GetString(11);
                        }
                        if (!objReader.IsDBNull(12))
                        {
                            objRetn.ExchangeRate = objReader.GetDecimal(12);
                        }
                        if (!objReader.IsDBNull(13))
                        {
                            objRetn.Reason = objReader.GetString(13);
                        }
                        if (!objReader.IsDBNull(14))
                        {
                            objRetn.Remark = objReader.GetString(14);
                        }
                        if (!objReader.IsDBNull(15))
                        {
                            objRetn.CommissionRate = objReader.GetDecimal(15);
                        }
                        if (!objReader.IsDBNull(16))
                        {
                            objRetn.Settlement = objReader.GetDecimal(16);
                        }
                        if (!objReader.IsDBNull(17))
                        {
                            objRetn.Invoice = objReader.GetDecimal(17);
                        }
                        if (!objReader.IsDBNull(18))
                        {
                            objRetn.OrderAmount = objReader.GetDecimal(18);
                        }
                        if (!objReader.IsDBNull(19))
                        {
                            objRetn.OrderInvoice = objReader.GetDecimal(19);
                        }
                        if (!objReader.IsDBNull(20))
                        {
                            objRetn.SubmitDate = objReader.GetDateTime(20);
                        }
                        if (!objReader.IsDBNull(21))
                        {
                            objRetn.AuditOperator = objReader.GetString(21);
                        }
                        if (!objReader.IsDBNull(22))
                        {
                            objRetn.AuditDate = objReader.GetDateTime(22);
                        }
                        if (!objReader.IsDBNull(23))
                        {
                            objRetn.EnterOperator = objReader.GetString(23);
                        }
                        if (!objReader.IsDBNull(24))
                        {
                            objRetn.EnterDate = objReader.GetDateTime(24);
                        }
                        if (!objReader.IsDBNull(25))
                        {
                            objRetn.DebitNO = objReader.GetString(25);
                        }
                        if (!objReader.IsDBNull(26))
                        {
                            objRetn.IsDebit = objReader.GetBoolean(26);
                        }
                        if (!objReader.IsDBNull(27))
                        {
                            objRetn.IsOpen = objReader.GetBoolean(27);
                        }
                        if (!objReader.IsDBNull(28))
                        {
                            objRetn.IsAdvancePay = objReader.GetBoolean(28);
                        }
                        if (!objReader.IsDBNull(29))
                        {
                            objRetn.Sort = objReader.GetInt32(29);
                        }
                        if (!objReader.IsDBNull(30))
                        {
                            objRetn.IsInvoice = objReader.GetBoolean(30);
                        }
                        if (!objReader.IsDBNull(31))
                        {
                            objRetn.FeeStatus = objReader.GetInt32(31);
                        }
                        if (!objReader.IsDBNull(32))
                        {
                            objRetn.FeeFrt = objReader.GetString(32);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The reader is disposed by the finally block and the using block before the
                    // exception continues.
                    throw ex;
                }
                finally
                {
                    if (objReader != null)
                    {
                        objReader.Dispose();
                    }
                }
            }
            return objRetn;
        }
        /// <summary>
        /// 根据业务BSNO(流水号)和费用类别(1：应付费用2：应收费用)以及链接客户端编号WmsOutBsno[DO交货编号]查询对应费用代码
        /// </summary>
        /// <param name="strBSNO">业务流水号</param>
        /// <param name="iType">费用类别(1：应付费用2：应收费用)</param>
        /// <returns>费用对象</returns> 解决＃29210+
        public FeeEntity GetFeeByBSNOAndType(string strBSNO, int iType,string WmsOutBsno)
        {
            // Null unless a fee matches WMSOUTBSNO, FEETYPE and BSNO all at once.
            FeeEntity objFee = null;
            // String.Format fills {0} with iType before execution, while the other two filters are
            // parameters. Example: iType 1 turns FEETYPE={0} into FEETYPE=1. Both the WMSOUTBSNO
            // and the BSNO conditions are required, so a fee stored without a WMSOUTBSNO is not
            // found here.
            string strSql = @" SELECT TOP 1 b.GID,b.BSNO,b.FEETYPE,b.FEENAME,b.FEEDESCRIPTION,b.CUSTOMERTYPE, " +
                           @"  b.CUSTOMERNAME,b.UNIT,b.UNITPRICE,b.QUANTITY,b.AMOUNT,b.CURRENCY,b. EXCHANGERATE, " +
                           "  b.REASON,b.REMARK,b.COMMISSIONRATE,b.SETTLEMENT,b.INVOICE,b.ORDERAMOUNT,b.ORDERINVOICE,b.SUBMITDATE,b.AUDITOPERATOR," +
                           @"  b.AUDITDATE,b.ENTEROPERATOR,b.ENTERDATE,b.DEBITNO,b.ISDEBIT,b.ISOPEN,b.ISADVANCEDPAY,b.SORT,b.ISINVOICE,b.FEESTATUS,b.FEEFRT " +
                           @" from ch_fee b where b.WMSOUTBSNO=@WMSOUTBSNO and FEETYPE={0} and b.BSNO=@bsno";
            // The order of this array only has to agree with the index assignments below. SQL
            // binds by name, so the names must match @WMSOUTBSNO and @bsno in the text.
            SqlParameter[] sqlParams ={ new SqlParameter(PARM_FEE_AUDIT_WMSOUTBSNO, SqlDbType.VarChar, 100),
                                        new SqlParameter("@bsno", SqlDbType.VarChar, 100) };
            // Null arguments become DBNull, which matches nothing under =, so a null WmsOutBsno or
            // a null BSNO gives a null result.
            sqlParams[0].Value = (object)WmsOutBsno ?? DBNull.Value;
            sqlParams[1].Value = (object)strBSNO ?? DBNull.Value;
            // Unlike the other readers there is no finally block here; the using statement alone
            // disposes the reader.
            using (SqlDataReader objReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, String.Format(strSql,iType), sqlParams))
            {
                try
                {
                    // At most one iteration, because of TOP 1.
                    while (objReader.Read())
                    {
                        objFee = new FeeEntity();

                        if (!objReader.IsDBNull(0))
                        {
                            objFee.GID = objReader.GetString(0);
                        }
                        if (!objReader.IsDBNull(1))
                        {
                            objFee.BSNO = objReader.GetString(1);
                        }
                        if (!objReader.IsDBNull(2))
                        {
                            objFee.FeeType = objReader.GetInt32(2);
                        }
                        if (!objReader.IsDBNull(3))
                        {
                            objFee.FeeName = objReader.GetString(3);
                        }
                        if (!objReader.IsDBNull(4))
                        {
                            objFee.FeeDescription = objReader.GetString(4);
                        }
                        if (!objReader.IsDBNull(5))
                        {
                            objFee.CustomerType = objReader.GetString(5);
                        }
                        if (!objReader.IsDBNull(6))
                        {
                            objFee.CustomerName = objReader.GetString(6);
                        }
                        if (!objReader.IsDBNull(7))
                        {
                            objFee.Unit = objReader.GetString(7);
                        }
                        if (!objReader.IsDBNull(8))
                        {
                            objFee.UnitPrice = objReader.GetDecimal(8);
                        }
                        if (!objReader.IsDBNull(9))
                        {
                            objFee.Quantity = objReader.GetDecimal(9);
                        }
                        if (!objReader.IsDBNull(10))
                        {
                            objFee.Amount = objReader.GetDecimal(10);
                        }
                        if (!objReader.IsDBNull(11))
                        {
                            objFee.Currency = objReader.GetString(11);
                        }
                        if (!objReader.IsDBNull(12))
                        {
                            objFee.ExchangeRate = objReader.GetDecimal(12);
                        }
                        if (!objReader.IsDBNull(13))
                        {
                            objFee.Reason = objReader.GetString(13);
                        }
                        if (!objReader.IsDBNull(14))
                        {
                            objFee.Remark = objReader.GetString(14);
                        }
                        if (!objReader.IsDBNull(15))
                        {
                            objFee.CommissionRate = objReader.GetDecimal(15);
                        }
                        if (!objReader.IsDBNull(16))
                        {
                            objFee.Settlement = objReader.GetDecimal(16);
                        }
                        if (!objReader.IsDBNull(17))
                        {
                            objFee.Invoice = objReader.GetDecimal(17);
                        }
                        if (!objReader.IsDBNull(18))
                        {
                            objFee.OrderAmount = objReader.GetDecimal(18);
                        }
                        if (!objReader.IsDBNull(19))
                        {
                            objFee.OrderInvoice = objReader.GetDecimal(19);
                        }
                        if (!objReader.IsDBNull(20))
                        {
                            objFee.SubmitDate = objReader.GetDateTime(20);
                        }
                        if (!objReader.IsDBNull(21))
                        {
                            objFee.AuditOperator = objReader.GetString(21);
                        }
                        if (!objReader.IsDBNull(22))
                        {
                            objFee.AuditDate = objReader.GetDateTime(22);
                        }
                        if (!objReader.IsDBNull(23))
                        {
                            objFee.EnterOperator = objReader.GetString(23);
                        }
                        if (!objReader.IsDBNull(24))
                        {
                            objFee.EnterDate = objReader.GetDateTime(24);
                        }
                        if (!objReader.IsDBNull(25))
                        {
                            objFee.DebitNO = objReader.GetString(25);
                        }
                        if (!objReader.IsDBNull(26))
                        {
                            objFee.IsDebit = objReader.GetBoolean(26);
                        }
                        if (!objReader.IsDBNull(27))
                        {
                            objFee.IsOpen = objReader.GetBoolean(27);
                        }
                        if (!objReader.IsDBNull(28))
                        {
                            objFee.IsAdvancePay = objReader.GetBoolean(28);
                        }
                        if (!objReader.IsDBNull(29))
                        {
                            objFee.Sort = objReader.GetInt32(29);
                        }
                        if (!objReader.IsDBNull(30))
                        {
                            objFee.IsInvoice = objReader.GetBoolean(30);
                        }
                        if (!objReader.IsDBNull(31))
                        {
                            objFee.FeeStatus = objReader.GetInt32(31);
                        }
                        if (!objReader.IsDBNull(32))
                        {
                            objFee.FeeFrt = objReader.GetString(32);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Rethrown inside the using block, so the reader is still disposed as the
                    // exception leaves.
                    throw ex;
                }
            }
            // Returns null or the single matching fee.
            return objFee;
        }
        /// <summary>
        /// 获得费用列表，主要用于费用项目的Grid显示
        /// </summary>
        /// <returns>DataSet结果集</returns>
        public DataSet GetFeeList()
        {
            DataSet dsRetn = new DataSet();
            // SQL_SELECT_FEE_LIST returns at most 10 rows from ch_fee with 13 grid columns, with
            // no filter and no ORDER BY, so which ten rows appear is not fixed. The empty DataSet
            // created above is replaced by the helper's result.
            dsRetn = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_FEE_LIST);
            return dsRetn;
        }

        /// <summary>
        /// 修改费用的SQL语句
        /// </summary>
        /// <param name="sqlList">SQL语句集</param>
        /// <returns></returns>
        public int UpdateFeeFromGrid(ArrayList sqlList)
        {
            // Becomes 1 after every statement has run and the transaction has committed. On any
            // failure the exception is rethrown after rollback.
            int iRowCount = 0;
            using (SqlTransaction dbTran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Statements run in list order inside one transaction, so a failure in
                    // statement k also rolls back statements 1 to k-1. An empty list runs nothing,
                    // commits, and returns 1.
                    for (int i = 0; i < sqlList.Count; i++)
                    {
                        // ToString is called on each element, so the list may hold strings or any
                        // object whose ToString yields SQL. A null element throws
                        // NullReferenceException, and everything is rolled back.
                        string strSql = sqlList[i].ToString();
                        // Executed as raw text with no parameters. Each element must be a complete
                        // statement as built by the caller.
                        SqlHelper.ExecuteNonQuery(dbTran, CommandType.Text, strSql);
                    }
                    // Commit happens once, after the last statement, so a partial batch is never
                    // committed.
                    dbTran.Commit();
                    iRowCount = 1;
                }
                catch (Exception ex)
                {
                    iRowCount = -1;
                    // Rolls back every statement already executed in this batch.
                    dbTran.Rollback();
                    iRowCount = -2;
                    throw ex;
                }
                finally
                {
                    // Runs whether the batch committed or rolled back.
                    SqlHelper.CloseConnection();
                }
            }

            return iRowCount;

        }

        /// <summary>
        /// 插入费用的SQL语句
        /// </summary>
        /// <param name="sqlList">文字列素</param>
        /// <returns></returns>
        public int InsertFeeFromGrid(ArrayList sqlList)
        {
            // Same execution path as UpdateFeeFromGrid. Nothing in the loop restricts the
            // statements to INSERTs, so the two methods behave identically for the same list.
            int iRowCount = 0;
            using (SqlTransaction dbTran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {                    
                    // Example: with a list of three INSERT strings where the second violates a
                    // constraint, none of the three rows remain, because the first is rolled back
                    // with the transaction.
                    for (int i = 0; i < sqlList.Count; i++)
                    {
                        string strSql = sqlList[i].ToString();
                        // Each statement shares dbTran, so later statements see rows inserted by
                        // earlier ones in the same batch.
                        SqlHelper.ExecuteNonQuery(dbTran, CommandType.Text, strSql);
                    }
                    // A single commit covers the whole list.
                    dbTran.Commit();
                    iRowCount = 1;
                }
                catch (Exception ex)
                {
                    iRowCount = -1;
                    dbTran.Rollback();
                    iRowCount = -2;
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }

            return iRowCount;

        }

		/// <summary>
        /// 删除费用主键对应费用代码
        /// </summary>
        /// <returns>1=删除成功；负数=删除失败し</returns>
        public int DeleteFeeByGid(string tempGid,
            string tempCurrency,
            int tempFeeType,
            decimal tempAmount,
            decimal tempRate,
            string tempBSNO)
        {
            // Becomes 1 after the fee_gain adjustment, the profit-rate refresh and the delete have
            // all committed together.
            int iRetn = 0;
            // One transaction covers three statements in a fixed order: subtract the fee from
            // fee_gain, recompute PROFITRATE from the new totals, then delete the ch_fee row.
            // Running the rate update before the subtraction would leave the rate computed from
            // the old totals.
            using (SqlTransaction dbTran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    #region 更新利润相关
                    // Holds the fee_gain UPDATE chosen by type and currency. The amount and rate
                    // are formatted into the text; only BSNO is a parameter.
                    string  strUpProfit= "";
                    // Type 1 uses the debit (DR) columns. Every other type value falls through to
                    // the receivable (CR) branch.
                    if (tempFeeType == 1) //应付费用accounts payable ---Dr
                    {
                        // Exact, case-sensitive comparison: "RMB" selects the RMB columns, and any
                        // other currency string, including "rmb" or an empty string, is applied to
                        // the USD columns.
                        if (tempCurrency == "RMB")
                        {
                            // Removing a payable RMB fee lowers both the debit totals and the
                            // profit. Example: tempAmount 100 makes RMBDR, DRTTL, RMBPROFIT and
                            // TTLPROFIT each 100 lower.
                            strUpProfit = string.Format(" UPDATE fee_gain SET RMBDR = RMBDR - {0},DRTTL = DRTTL - {0},RMBPROFIT = RMBPROFIT - {0},TTLPROFIT = TTLPROFIT - {0} WHERE BSNO = @bsno ", tempAmount);
                        }
                        else
                        {
                            // The currency columns take the raw amount, while the combined totals
                            // take amount times rate. Example: tempAmount 10 and tempRate 7
                            // subtract 10 from USDDR and USDPROFIT and 70 from DRTTL and
                            // TTLPROFIT.
                            strUpProfit = string.Format(" UPDATE fee_gain SET USDDR = USDDR - {0},DRTTL = DRTTL - {1},USDPROFIT = USDPROFIT - {0},TTLPROFIT = TTLPROFIT - {1} WHERE BSNO = @bsno ", tempAmount,tempAmount * tempRate);
                        }
                    }
                    else ////应收费用accounts receivable ---Cr
                    {
                        // Same currency test as the payable branch; only exactly "RMB" reaches the
                        // RMB credit columns.
                        if (tempCurrency == "RMB")
                        {
                            // Removing a receivable lowers the credit totals and raises profit.
                            // Example: tempAmount 100 makes RMBCR and CRTTL 100 lower and
                            // RMBPROFIT and TTLPROFIT 100 higher.
                            strUpProfit = string.Format(" UPDATE fee_gain SET RMBCR = RMBCR - {0},CRTTL = CRTTL - {0},RMBPROFIT = RMBPROFIT + {0},TTLPROFIT = TTLPROFIT + {0} WHERE BSNO = @bsno ", tempAmount);
                        }
                        else
                        {
                            // Example: tempAmount 10 at tempRate 7 lowers USDCR by 10 and CRTTL by
                            // 70, and raises USDPROFIT by 10 and TTLPROFIT by 70.
                            strUpProfit = string.Format(" UPDATE fee_gain SET USDCR = USDCR - {0},CRTTL = CRTTL - {1},USDPROFIT = USDPROFIT + {0},TTLPROFIT = TTLPROFIT + {1} WHERE BSNO = @bsno ", tempAmount,tempAmount * tempRate);
                        }
                    }
                    // If fee_gain has no row for this BSNO, the UPDATE affects nothing and the
                    // delete still proceeds.
                    SqlParameter[] sqlParamsProfit ={new SqlParameter("@bsno",SqlDbType.VarChar, 100)};
                    // A null BSNO becomes DBNull. BSNO = NULL matches no fee_gain row, so the
                    // totals are left unchanged.
                    sqlParamsProfit[0].Value = (object)tempBSNO ?? DBNull.Value;
                    SqlHelper.ExecuteNonQuery(dbTran, CommandType.Text, strUpProfit, sqlParamsProfit);

                    // 更新利润百分比
                    SqlParameter[] sqlParamsRe ={new SqlParameter("@bsno",SqlDbType.VarChar, 100)};
                    sqlParamsRe[0].Value = tempBSNO;
                    // Rewrites PROFITRATE from the updated TTLPROFIT and CRTTL. It is 0 when CRTTL
                    // is 0; otherwise TTLPROFIT/CRTTL is rounded to four places, multiplied by
                    // 100, shown with two decimals and followed by a percent sign. Example:
                    // TTLPROFIT 30 and CRTTL 200 give 0.15, stored as "15.00%".
                    SqlHelper.ExecuteNonQuery(dbTran, CommandType.Text, SQL_UPDATE_FEE_PROFIT_PRECENT, sqlParamsRe);
                    #endregion

                    // The fee row itself is removed last, only after fee_gain has been adjusted
                    // for its absence.
                    SqlParameter Parameter1 = new SqlParameter("@gid", SqlDbType.VarChar, 36);
                    Parameter1.Value = tempGid;
                    // The delete is keyed only by GID. The amount, currency, type and rate come
                    // from the arguments, not from the row being deleted, so they must describe
                    // that row for the totals to stay consistent.
                    SqlHelper.ExecuteNonQuery(dbTran, CommandType.Text, SQL_DELETE_FEE_BY_GID, Parameter1);
                    
                    // Set before Commit. If Commit throws, the catch block overwrites the value
                    // and rethrows.
                    iRetn = 1;
                    dbTran.Commit();                    
                }
                catch (Exception ex)
                {
                    iRetn = -1;
                    // Undoes the fee_gain change as well as any delete, so the totals and the fee
                    // row stay together.
                    dbTran.Rollback();
                    iRetn = -2;
                    throw ex;
                }
                finally
                {
                    // Runs on both the committed path and the rethrow path.
                    SqlHelper.CloseConnection();
                }
            }
            return iRetn;
        }


        /// <summary>
        /// 更新费用STATUS
        /// </summary>
        /// <param name="iStatus">费用状态</param>
        /// <param name="strGID">费用GID主键</param>
        /// <returns>1=更新成功；负数=更新失败し</returns>
        public int UpdateFeeStatus(int iStatus, string strGID)
        {
            // Becomes 1 once the status update commits. Failures roll back and rethrow.
            int iRetn = 0;
            // @fee_status is declared as Int here. The array order matters only for the index
            // assignments below, because SQL binds by name.
            SqlParameter[] sqlParams = new SqlParameter[]{new SqlParameter(PARM_FEE_STATUS, SqlDbType.Int),
                                                           new SqlParameter("@gid",SqlDbType.VarChar,36)};
            sqlParams[0].Value = iStatus;
            sqlParams[1].Value = strGID;

            using (SqlTransaction dbTran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // No transition rule is enforced and no row count is checked. Any integer is
                    // written, and an unknown GID still commits and returns 1.
                    SqlHelper.ExecuteNonQuery(dbTran, CommandType.Text, SQL_UPDATE_FEE_STATUS_BY_GID, sqlParams);
                    iRetn = 1;
                    dbTran.Commit();
                }
                catch (Exception ex)
                {
                    iRetn = -1;
                    dbTran.Rollback();
                    iRetn = -2;
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
            return iRetn;
        }
        
        /// <summary>
        /// 修改费用数据，审核状态
        /// </summary>
        /// <param name="tempFeeGID">费用GID</param>
        /// <param name="tempAuditStatus">审核状态</param>
        /// <returns>修改结果</returns>
        public int UpdateFeeAuditStatus(string tempFeeGID, int tempAuditStatus)
        {
            // Writes AUDITSTATUS, a column separate from the FEESTATUS that UpdateFeeStatus writes
            // and DoFee reads.
            int iRetn = 0;
            SqlParameter[] sqlParams = new SqlParameter[]{
                 new SqlParameter("@gid",SqlDbType.VarChar,36),
                 new SqlParameter(PARM_FEE_AUDIT_STATUS,SqlDbType.Int)
            };
            // The key and the status are bound by name to SQL_UPDATE_FEE_AUDITSTATUS, so the array
            // order only matters for these index assignments.
            sqlParams[0].Value = tempFeeGID;
            sqlParams[1].Value = tempAuditStatus;

            using (SqlTransaction dbTran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // A single UPDATE by GID in its own transaction. As with the other writers, an
                    // unmatched GID still returns 1.
                    SqlHelper.ExecuteNonQuery(dbTran, CommandType.Text, SQL_UPDATE_FEE_AUDITSTATUS, sqlParams);
                    iRetn = 1;
                    dbTran.Commit();
                }
                catch (Exception ex)
                {
                    iRetn = -1;
                    dbTran.Rollback();
                    iRetn = -2;
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }

            return iRetn;
        }

        /// <summary>
        /// 根据当前费用目前状态STATUS判断 状态定义
        /// </summary>
        /// <param name="iTempFeeStatus">费用状态</param>
        /// <returns>费用状态</returns>
        public FeeStatusType GetCurrentStatus(int iTempFeeStatus)
        {
            // Default for any value outside 0 to 9, so an unknown code such as -1 or 10 reports
            // ENTERING, the same as code 1.
            FeeStatusType tempFSO = FeeStatusType.ENTERING;

            // These numbers are the ones the SQL filters in this class use: 9 (SETTLEFULL) in the
            // confirm-page queries, 1 and 6 (ENTERING, REJECTAUDIT) in DoFee's update branch, and
            // 0, 2, 3, 4, 6 and 7 in the audit query.
            switch (iTempFeeStatus)
            {
                case 0:
                    tempFSO = FeeStatusType.AUDITPASS;
                    break;
                case 1:
                    tempFSO = FeeStatusType.ENTERING;
                    break;
                case 2:
                    tempFSO = FeeStatusType.POSTAUDIT;
                    break;
                case 3:
                    tempFSO = FeeStatusType.MODIFYAPPLY;
                    break;
                case 4:
                    tempFSO = FeeStatusType.DELETEAPPLY;
                    break;
                case 5:
                    tempFSO = FeeStatusType.CANCELAPPLY;
                    break;
                case 6:
                    tempFSO = FeeStatusType.REJECTAUDIT;
                    break;
                case 7:
                    tempFSO = FeeStatusType.REJECTAPPLY;
                    break;
                case 8:
                    tempFSO = FeeStatusType.SETTLEAPART;
                    break;
                case 9:
                    tempFSO = FeeStatusType.SETTLEFULL;
                    break;
            }

            return tempFSO;
        }

        /// <summary>
        /// 执行业务的操作费用
        /// </summary>
        /// <param name="tempFeeEntities">费用实体结合</param>
        /// <param name="tempBSNO">业务BSNO</param>
        /// <param name="tempUserID">操作人ID</param>
        /// <returns>1=执行成功;负数＝执行失败し</returns>
        public int DoFee(IList<FeeEntity> tempFeeEntities,
            string tempBSNO,
            string tempUserID)
        {
            // Becomes 1 after every fee write and the fee_gain recalculation have committed
            // together. Any failure rolls back all of it and rethrows.
            int iRetn = 0;

            // The fee writes and the profit recalculation share this transaction, so the
            // recalculation SQL reads the fee rows written above before they are committed.
            using (SqlTransaction dbTran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // One @gid parameter is reused for every status lookup; only its Value changes
                    // per entity.
                    SqlParameter[] sqlParamsFee ={ new SqlParameter("@gid", SqlDbType.VarChar, 36)};

                    // An empty list skips straight to the profit step, which still recalculates
                    // fee_gain for tempBSNO.
                    foreach (FeeEntity feeEntity in tempFeeEntities)
                    {
                        int iCurrentStatus = 0;

                        sqlParamsFee[0].Value = feeEntity.GID;
                        // The status is read inside the transaction. ExecuteScalar returns null
                        // when no ch_fee row has this GID, and that routes the entity to the
                        // insert branch.
                        object objStatus = SqlHelper.ExecuteScalar(dbTran, CommandType.Text, SQL_SELECT_CH_FEE_STATUS, sqlParamsFee);

                        if (objStatus == null)
                        {
                            iCurrentStatus = -1;
                        }
                        else
                        {
                            // Unboxing to int requires FEESTATUS to be an int. A row whose
                            // FEESTATUS is NULL comes back as DBNull.Value, so this cast throws
                            // and the whole call rolls back.
                            iCurrentStatus = (int)objStatus;
                        }

                        //为状态已确认,状态已退回
                        if (iCurrentStatus == 1 || iCurrentStatus == 6)
                        {
                            // Only status 1 or 6 allows editing. Any other existing status (0, 2
                            // to 5, 7 to 9) matches neither branch, so that entity is skipped
                            // without an error and without any signal to the caller. The update
                            // list leaves out FEETYPE, BSNO, ENTEROPERATOR, FEESTATUS and
                            // WMSOUTBSNO, so an edit never moves a fee to another business, type
                            // or status.
                            SqlParameter[] sqlParamsUpdate ={ new SqlParameter("@gid", SqlDbType.VarChar, 36),                            
                                                         new SqlParameter(PARM_FEE_NAME,SqlDbType.VarChar,100),                            
						                                 new SqlParameter(PARM_FEE_CUSTOMER_NAME,SqlDbType.VarChar,50),						  
						                                 new SqlParameter(PARM_FEE_UNIT,SqlDbType.VarChar,20),						  
						                                 new SqlParameter(PARM_FEE_UNIT_PRICE,SqlDbType.Decimal,20),	
                                                         new SqlParameter(PARM_FEE_QUANTITY,SqlDbType.Decimal,20),						  
						                                 new SqlParameter(PARM_FEE_COMMISSION_RATE,SqlDbType.Decimal,20),						                       
                                                         new SqlParameter(PARM_FEE_AMOUNT,SqlDbType.Decimal,20),						  
						                                 new SqlParameter(PARM_FEE_CURRENCY,SqlDbType.VarChar,20),					   
                                                         new SqlParameter(PARM_FEE_EXCHANGE_RATE,SqlDbType.Decimal,20),
                                                         new SqlParameter(PARM_FEE_FRT,SqlDbType.VarChar,20),						 
						                                 new SqlParameter(PARM_FEE_REMARK,SqlDbType.VarChar),
                                                         new SqlParameter(PARM_FEE_ISADVANCEPAY,SqlDbType.Bit),
                                                         new SqlParameter("@LINENUM",SqlDbType.Int)
                            };
                            // Values are assigned by index and must follow the parameter order
                            // above. The names then bind them to SQL_UPDATE_CH_FE.
                            sqlParamsUpdate[0].Value = feeEntity.GID;
                            sqlParamsUpdate[1].Value = feeEntity.FeeName;
                            sqlParamsUpdate[2].Value = feeEntity.CustomerName;
                            sqlParamsUpdate[3].Value = feeEntity.Unit;
                            sqlParamsUpdate[4].Value = feeEntity.UnitPrice;
                            sqlParamsUpdate[5].Value = feeEntity.Quantity;
                            sqlParamsUpdate[6].Value = feeEntity.CommissionRate;
                            sqlParamsUpdate[7].Value = feeEntity.Amount;
                            sqlParamsUpdate[8].Value = feeEntity.Currency;
                            sqlParamsUpdate[9].Value = feeEntity.ExchangeRate;
                            sqlParamsUpdate[10].Value = feeEntity.FeeFrt;
                            // @remark has no declared size, so the length is taken from the value
                            // itself.
                            sqlParamsUpdate[11].Value = feeEntity.Remark;
                            sqlParamsUpdate[12].Value = feeEntity.IsAdvancePay;
                            // LINENUM is written together with the content fields, so an edit can
                            // also change the line position.
                            sqlParamsUpdate[13].Value = feeEntity.LINENUM;

                            // Keyed by GID alone, inside dbTran; the status read above and this
                            // write see the same transaction.
                            SqlHelper.ExecuteNonQuery(dbTran, CommandType.Text, SQL_UPDATE_CH_FE, sqlParamsUpdate);
                        }
                        else if (iCurrentStatus < 0)
                        {
                            // Reached only when no row exists, signalled by the -1 value. It
                            // creates the fee with the entity's own GID, type, business number,
                            // operator and status.
                            SqlParameter[] sqlParamsInsert ={ new SqlParameter("@gid", SqlDbType.VarChar, 36),                                                        
						                                 new SqlParameter(PARM_FEE_NAME,SqlDbType.VarChar,100),                            
						                                 new SqlParameter(PARM_FEE_CUSTOMER_NAME,SqlDbType.VarChar,50),						  
						                                 new SqlParameter(PARM_FEE_UNIT,SqlDbType.VarChar,20),						  
						                                 new SqlParameter(PARM_FEE_UNIT_PRICE,SqlDbType.Decimal,20),	
                                                         new SqlParameter(PARM_FEE_QUANTITY,SqlDbType.Decimal,20),						  
						                                 new SqlParameter(PARM_FEE_COMMISSION_RATE,SqlDbType.Decimal,20),						                       
                                                         new SqlParameter(PARM_FEE_AMOUNT,SqlDbType.Decimal,20),						  
						                                 new SqlParameter(PARM_FEE_CURRENCY,SqlDbType.VarChar,20),					   
                                                         new SqlParameter(PARM_FEE_EXCHANGE_RATE,SqlDbType.Decimal,20),
                                                         new SqlParameter(PARM_FEE_FRT,SqlDbType.VarChar,20),						 
						                                 new SqlParameter(PARM_FEE_REMARK,SqlDbType.VarChar),
                                                         new SqlParameter(PARM_FEE_ISADVANCEPAY,SqlDbType.Bit),
						                                 new SqlParameter(PARM_FEE_TYPE,SqlDbType.Int),	
                                                         new SqlParameter("@bsno",SqlDbType.VarChar,100),
						                                 new SqlParameter(PARM_FEE_ENTER_OPERATOR,SqlDbType.VarChar,50),						 
						                                 new SqlParameter(PARM_FEE_STATUS,SqlDbType.Int),
                                                         new SqlParameter(PARM_FEE_AUDIT_WMSOUTBSNO,SqlDbType.VarChar,100),
                                                         new SqlParameter("@LINENUM",SqlDbType.Int)
                            };
                            sqlParamsInsert[0].Value = feeEntity.GID;
                            sqlParamsInsert[1].Value = feeEntity.FeeName;
                            sqlParamsInsert[2].Value = feeEntity.CustomerName;
                            sqlParamsInsert[3].Value = feeEntity.Unit;
                            sqlParamsInsert[4].Value = feeEntity.UnitPrice;
                            sqlParamsInsert[5].Value = feeEntity.Quantity;
                            sqlParamsInsert[6].Value = feeEntity.CommissionRate;
                            sqlParamsInsert[7].Value = feeEntity.Amount;
                            sqlParamsInsert[8].Value = feeEntity.Currency;
                            sqlParamsInsert[9].Value = feeEntity.ExchangeRate;
                            sqlParamsInsert[10].Value = feeEntity.FeeFrt;
                            sqlParamsInsert[11].Value = feeEntity.Remark;
                            sqlParamsInsert[12].Value = feeEntity.IsAdvancePay;
                            // FeeType is sent as Int here, which matches the GetInt32 reads in the
                            // lookups.
                            sqlParamsInsert[13].Value = feeEntity.FeeType;
                            sqlParamsInsert[14].Value = feeEntity.BSNO;
                            // ENTERDATE is not taken from the entity; SQL_INSERT_CH_FEE stamps it
                            // with GETDATE() on the server.
                            sqlParamsInsert[15].Value = feeEntity.EnterOperator;
                            // The status comes from the entity as given. Nothing here forces new
                            // fees into a particular status, and the next DoFee call branches on
                            // whatever was stored.
                            sqlParamsInsert[16].Value = feeEntity.FeeStatus;
                            // A null WMSOUTBSNO is stored as an empty string rather than NULL; any
                            // other value is converted with ToString and trimmed. Example: " X1 "
                            // is stored as "X1".
                            sqlParamsInsert[17].Value = feeEntity.WMSOUTBSNO == null ? "" : feeEntity.WMSOUTBSNO.ToString().Trim();
                            sqlParamsInsert[18].Value = feeEntity.LINENUM;
                            // The inserted row is visible to the recalculation below because it
                            // uses the same transaction.
                            SqlHelper.ExecuteNonQuery(dbTran, CommandType.Text, SQL_INSERT_CH_FEE, sqlParamsInsert);
                        }
                    }
                    #region 利润相关计算

                    // The profit step runs once, after all fees. It is keyed by the tempBSNO
                    // argument, not by each entity's BSNO, so fees in the list that belong to
                    // other businesses do not get their fee_gain recalculated here.
                    SqlParameter[] sqlParamsBSNO ={ new SqlParameter("@bsno", SqlDbType.VarChar, 100) };
                    sqlParamsBSNO[0].Value = tempBSNO;

                    // The existence check receives the connection string rather than dbTran, so it
                    // does not take part in the transaction and sees only fee_gain rows that are
                    // already committed.
                    object objBSNO = SqlHelper.ExecuteScalar(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_FEE_PROFIT_BY_BSNO, sqlParamsBSNO);

                    // With no fee_gain row yet, one is inserted and computed from ch_fee;
                    // otherwise the existing row is recomputed in place.
                    if (objBSNO == null)
                    {
                        //因为只可能存在两种币种，但到底哪个主币种，是不确定的，所有三种币种都要插入
                        SqlParameter[] sqlParamsBSNOInsert = { new SqlParameter("@bsno", SqlDbType.VarChar, 100),
                                                            new SqlParameter(PARM_FEEPROFIT_CREATE_USER, SqlDbType.VarChar, 36) };

                        // When no fee of this business passes the FEENAME filter, the grouped
                        // subquery has no rows and the INSERT adds nothing, so fee_gain still has
                        // no row for this BSNO.
                        sqlParamsBSNOInsert[0].Value = tempBSNO;
                        // tempUserID becomes CREATEUSER through @create_user, which is selected as
                        // a value inside the SQL that feeds the insert.
                        sqlParamsBSNOInsert[1].Value = tempUserID;

                        // The insert sums the ch_fee rows of this BSNO whose FEENAME is among the
                        // filtered code_fee names. It splits them by CURRENCY ("RMB" or "USD") and
                        // by FEETYPE 1 (DR) or 2 (CR). USD amounts enter DRTTL and CRTTL
                        // multiplied by EXCHANGERATE, and the OT and STL columns are written as 0.
                        // Example: RMB payable 100, RMB receivable 150 and USD payable 10 at rate
                        // 7 give RMBDR 100, RMBCR 150, USDDR 10, DRTTL 170, CRTTL 150, TTLPROFIT
                        // 20 and PROFITRATE "13.33%".
                        SqlHelper.ExecuteNonQuery(dbTran, CommandType.Text, SQL_INSERT_FEE_GAIN_RECALCULATE, sqlParamsBSNOInsert);
                    }
                    else
                    {
                        // For an existing row, the recalculation overwrites the RMB and USD
                        // totals, the profits, DRTTL, CRTTL and PROFITRATE, and leaves the OT and
                        // STL columns untouched.
                        SqlParameter[] sqlParamsBSNOInsert = { new SqlParameter("@bsno", SqlDbType.VarChar, 100),
                                                             new SqlParameter(PARM_FEEPROFIT_MODIFIED_USER, SqlDbType.VarChar, 36) };

                        sqlParamsBSNOInsert[0].Value = tempBSNO;
                        // tempUserID is written to MODIFIEDUSER, and the SQL sets MODIFIEDTIME
                        // with GETDATE().
                        sqlParamsBSNOInsert[1].Value = tempUserID;

                        // Uses the same aggregation as the insert. When the credit total is 0 the
                        // rate becomes "100.00%". When no fee qualifies, the ungrouped sums are
                        // NULL, and those NULLs, including PROFITRATE, are written into the row.
                        SqlHelper.ExecuteNonQuery(dbTran, CommandType.Text, SQL_UPDATE_FEE_GAIN_RECALCULATE, sqlParamsBSNOInsert);
                    }
                    #endregion
                    // Commits only after both the fee writes and the fee_gain step have succeeded,
                    // so fee rows and totals from this call always commit or roll back together.
                    dbTran.Commit();
                    iRetn = 1;
                }
                catch (Exception ex)
                {
                    iRetn = -1;
                    // Undoes every fee insert and update from this call together with the profit
                    // step.
                    dbTran.Rollback();
                    iRetn = -2;
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
            return iRetn;
        }

        /// <summary>
        /// 执行业务的操作费用
        /// </summary>
        /// <param name="tempFeeEntities">费用实体结合</param>
        /// <param name="feeProfitEntity">费用利润实体</param>
        /// <param name="tempBSNO">业务BSNO</param>
        /// <returns>1=执行成功;负数＝执行失败し</returns>
        public int DoFee(IList<FeeEntity> tempFeeEntities,
            FeeProfitEntity feeProfitEntity,
            string tempBSNO)
        {
            // Same per-fee insert-or-update as the other overload. The difference is the profit
            // step, which stores totals computed by the caller instead of recomputing them in SQL.
            int iRetn = 0;

            using (SqlTransaction dbTran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    SqlParameter[] sqlParamsFee ={ new SqlParameter("@gid", SqlDbType.VarChar, 36)};

                    // The status lookup and branch rules are the same as in the tempUserID
                    // overload: a missing row is inserted, status 1 or 6 is updated, and any other
                    // status is skipped.
                    foreach (FeeEntity feeEntity in tempFeeEntities)
                    {
                        int iCurrentStatus = 0;

                        sqlParamsFee[0].Value = feeEntity.GID;
                        object objStatus = SqlHelper.ExecuteScalar(dbTran, CommandType.Text, SQL_SELECT_CH_FEE_STATUS, sqlParamsFee);

                        if (objStatus == null)
                        {
                            iCurrentStatus = -1;
                        }
                        else
                        {
                            // Same unboxing as the other overload; a NULL FEESTATUS throws and
                            // aborts the whole batch.
                            iCurrentStatus = (int)objStatus;
                        }

                        //为状态已确认,状态已退回
                        if (iCurrentStatus == 1 || iCurrentStatus == 6)
                        {
                            SqlParameter[] sqlParamsUpdate ={ new SqlParameter("@gid", SqlDbType.VarChar, 36),                            
                                                         new SqlParameter(PARM_FEE_NAME,SqlDbType.VarChar,100),                            
						                                 new SqlParameter(PARM_FEE_CUSTOMER_NAME,SqlDbType.VarChar,50),						  
						                                 new SqlParameter(PARM_FEE_UNIT,SqlDbType.VarChar,20),						  
						                                 new SqlParameter(PARM_FEE_UNIT_PRICE,SqlDbType.Decimal,20),	
                                                         new SqlParameter(PARM_FEE_QUANTITY,SqlDbType.Decimal,20),						  
						                                 new SqlParameter(PARM_FEE_COMMISSION_RATE,SqlDbType.Decimal,20),						                       
                                                         new SqlParameter(PARM_FEE_AMOUNT,SqlDbType.Decimal,20),						  
						                                 new SqlParameter(PARM_FEE_CURRENCY,SqlDbType.VarChar,20),					   
                                                         new SqlParameter(PARM_FEE_EXCHANGE_RATE,SqlDbType.Decimal,20),
                                                         new SqlParameter(PARM_FEE_FRT,SqlDbType.VarChar,20),						 
						                                 new SqlParameter(PARM_FEE_REMARK,SqlDbType.VarChar),
                                                         new SqlParameter(PARM_FEE_ISADVANCEPAY,SqlDbType.Bit),
                                                         new SqlParameter("@LINENUM",SqlDbType.Int)
                            };
                            sqlParamsUpdate[0].Value = feeEntity.GID;
                            sqlParamsUpdate[1].Value = feeEntity.FeeName;
                            sqlParamsUpdate[2].Value = feeEntity.CustomerName;
                            sqlParamsUpdate[3].Value = feeEntity.Unit;
                            sqlParamsUpdate[4].Value = feeEntity.UnitPrice;
                            sqlParamsUpdate[5].Value = feeEntity.Quantity;
                            sqlParamsUpdate[6].Value = feeEntity.CommissionRate;
                            sqlParamsUpdate[7].Value = feeEntity.Amount;
                            sqlParamsUpdate[8].Value = feeEntity.Currency;
                            sqlParamsUpdate[9].Value = feeEntity.ExchangeRate;
                            sqlParamsUpdate[10].Value = feeEntity.FeeFrt;
                            sqlParamsUpdate[11].Value = feeEntity.Remark;
                            sqlParamsUpdate[12].Value = feeEntity.IsAdvancePay;
                            sqlParamsUpdate[13].Value = feeEntity.LINENUM;

                            // Updates the content fields only; type, business, status and
                            // WMSOUTBSNO stay as stored.
                            SqlHelper.ExecuteNonQuery(dbTran, CommandType.Text, SQL_UPDATE_CH_FE, sqlParamsUpdate);
                        }
                        else if (iCurrentStatus < 0)
                        {
                            SqlParameter[] sqlParamsInsert ={ new SqlParameter("@gid", SqlDbType.VarChar, 36),                                                        
						                                 new SqlParameter(PARM_FEE_NAME,SqlDbType.VarChar,100),                            
						                                 new SqlParameter(PARM_FEE_CUSTOMER_NAME,SqlDbType.VarChar,50),						  
						                                 new SqlParameter(PARM_FEE_UNIT,SqlDbType.VarChar,20),						  
						                                 new SqlParameter(PARM_FEE_UNIT_PRICE,SqlDbType.Decimal,20),	
                                                         new SqlParameter(PARM_FEE_QUANTITY,SqlDbType.Decimal,20),						  
						                                 new SqlParameter(PARM_FEE_COMMISSION_RATE,SqlDbType.Decimal,20),						                       
                                                         new SqlParameter(PARM_FEE_AMOUNT,SqlDbType.Decimal,20),						  
						                                 new SqlParameter(PARM_FEE_CURRENCY,SqlDbType.VarChar,20),					   
                                                         new SqlParameter(PARM_FEE_EXCHANGE_RATE,SqlDbType.Decimal,20),
                                                         new SqlParameter(PARM_FEE_FRT,SqlDbType.VarChar,20),						 
						                                 new SqlParameter(PARM_FEE_REMARK,SqlDbType.VarChar),
                                                         new SqlParameter(PARM_FEE_ISADVANCEPAY,SqlDbType.Bit),
						                                 new SqlParameter(PARM_FEE_TYPE,SqlDbType.Int),	
                                                         new SqlParameter("@bsno",SqlDbType.VarChar,100),
						                                 new SqlParameter(PARM_FEE_ENTER_OPERATOR,SqlDbType.VarChar,50),						 
						                                 new SqlParameter(PARM_FEE_STATUS,SqlDbType.Int),
                                                         new SqlParameter(PARM_FEE_AUDIT_WMSOUTBSNO,SqlDbType.VarChar,100),
                                                         new SqlParameter("@LINENUM",SqlDbType.Int)
                            };
                            sqlParamsInsert[0].Value = feeEntity.GID;
                            sqlParamsInsert[1].Value = feeEntity.FeeName;
                            sqlParamsInsert[2].Value = feeEntity.CustomerName;
                            sqlParamsInsert[3].Value = feeEntity.Unit;
                            sqlParamsInsert[4].Value = feeEntity.UnitPrice;
                            sqlParamsInsert[5].Value = feeEntity.Quantity;
                            sqlParamsInsert[6].Value = feeEntity.CommissionRate;
                            sqlParamsInsert[7].Value = feeEntity.Amount;
                            sqlParamsInsert[8].Value = feeEntity.Currency;
                            sqlParamsInsert[9].Value = feeEntity.ExchangeRate;
                            sqlParamsInsert[10].Value = feeEntity.FeeFrt;
                            sqlParamsInsert[11].Value = feeEntity.Remark;
                            sqlParamsInsert[12].Value = feeEntity.IsAdvancePay;
                            sqlParamsInsert[13].Value = feeEntity.FeeType;
                            sqlParamsInsert[14].Value = feeEntity.BSNO;
                            sqlParamsInsert[15].Value = feeEntity.EnterOperator;
                            sqlParamsInsert[16].Value = feeEntity.FeeStatus;
                            // A null WMSOUTBSNO is stored as an empty string, and any other value
                            // is trimmed, exactly as in the other overload.
                            sqlParamsInsert[17].Value = feeEntity.WMSOUTBSNO == null ? "" : feeEntity.WMSOUTBSNO.ToString().Trim();
                            sqlParamsInsert[18].Value = feeEntity.LINENUM;
                            // Inserted through dbTran, so a later failure in the profit step also
                            // removes this row.
                            SqlHelper.ExecuteNonQuery(dbTran, CommandType.Text, SQL_INSERT_CH_FEE, sqlParamsInsert);
                        }
                    }

                    #region 利润相关汇总
                    // A null feeProfitEntity skips fee_gain entirely, so only the fee rows change.
                    if (feeProfitEntity != null)
                    {
                        SqlParameter[] sqlParamsBSNO ={ new SqlParameter("@bsno", SqlDbType.VarChar, 100) };
                        // Keyed by tempBSNO. The profit entity's own business key, if it has one,
                        // is not used here.
                        sqlParamsBSNO[0].Value = tempBSNO;

                        // Given the connection string rather than dbTran, so this check is not
                        // part of the transaction and sees only committed rows.
                        object objBSNO = SqlHelper.ExecuteScalar(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_FEE_PROFIT_BY_BSNO, sqlParamsBSNO);

                        if (objBSNO == null)
                        {
                            // For a new fee_gain row, positions 0 to 15 here must match the index
                            // assignments below. SQL binds by name, so the names must match
                            // SQL_INSERT_FEE_PROFIT. The row key is a newly generated Guid string.
                            SqlParameter[] sqlParamsBSNOInsert ={ new SqlParameter("@gid", SqlDbType.VarChar, 36),
                                                            new SqlParameter("@bsno",SqlDbType.VarChar,100),
                                                            new SqlParameter(PARM_FEEPROFIT_RMB_DR, SqlDbType.Decimal, 20),//DR-0
                                                            new SqlParameter(PARM_FEEPROFIT_USD_DR, SqlDbType.Decimal, 20),//DR-1
                                                            new SqlParameter(PARM_FEEPROFIT_OTHER_DR, SqlDbType.Decimal, 20),//DR-2
                                                            new SqlParameter(PARM_FEEPROFIT_RMB_CR, SqlDbType.Decimal, 20),//CR-0
                                                            new SqlParameter(PARM_FEEPROFIT_USD_CR, SqlDbType.Decimal, 20),//CR-1
                                                            new SqlParameter(PARM_FEEPROFIT_OTHER_CR, SqlDbType.Decimal, 20),//CR-2
                                                            new SqlParameter(PARM_FEEPROFIT_DR_TOTAL, SqlDbType.Decimal, 20),
                                                            new SqlParameter(PARM_FEEPROFIT_CR_TOTAL, SqlDbType.Decimal, 20),
                                                            new SqlParameter(PARM_FEEPROFIT_RMB_PROFIT, SqlDbType.Decimal, 20),
                                                            new SqlParameter(PARM_FEEPROFIT_USD_PROFIT, SqlDbType.Decimal, 20),
                                                            new SqlParameter(PARM_FEEPROFIT_OTHER_PROFIT, SqlDbType.Decimal, 20),
                                                            new SqlParameter(PARM_FEEPROFIT_PROFIT_TOTAL, SqlDbType.Decimal, 20),
                                                            new SqlParameter(PARM_FEEPROFIT_PROFIT_RATE, SqlDbType.VarChar, 12),                            
                                                            new SqlParameter(PARM_FEEPROFIT_CREATE_USER, SqlDbType.VarChar, 12)};

                            //因为只可能存在两种币种，但到底哪个主币种，是不确定的，所有三种币种都要插入
                            sqlParamsBSNOInsert[0].Value = Guid.NewGuid().ToString();
                            sqlParamsBSNOInsert[1].Value = tempBSNO;
                            // The caller's figures are stored as they are. Nothing here checks
                            // that DRTTL equals the converted currency debits or that TTLProfit
                            // equals DRTTL minus CRTTL.
                            sqlParamsBSNOInsert[2].Value = feeProfitEntity.RMBDR;
                            sqlParamsBSNOInsert[3].Value = feeProfitEntity.USDDR;
                            sqlParamsBSNOInsert[4].Value = feeProfitEntity.OTHERDR;
                            sqlParamsBSNOInsert[5].Value = feeProfitEntity.RMBCR;
                            sqlParamsBSNOInsert[6].Value = feeProfitEntity.USDCR;
                            sqlParamsBSNOInsert[7].Value = feeProfitEntity.OTHERCR;
                            sqlParamsBSNOInsert[8].Value = feeProfitEntity.DRTTL;
                            sqlParamsBSNOInsert[9].Value = feeProfitEntity.CRTTL;
                            sqlParamsBSNOInsert[10].Value = feeProfitEntity.RMBProfit;
                            sqlParamsBSNOInsert[11].Value = feeProfitEntity.USDProfit;
                            sqlParamsBSNOInsert[12].Value = feeProfitEntity.OTHERProfit;
                            sqlParamsBSNOInsert[13].Value = feeProfitEntity.TTLProfit;
                            // ProfitRate is bound as text, into the same column the SQL
                            // recalculations fill with strings such as "13.33%".
                            sqlParamsBSNOInsert[14].Value = feeProfitEntity.ProfitRate;
                            sqlParamsBSNOInsert[15].Value = feeProfitEntity.CreateUser;

                            // CREATETIME is set with GETDATE() in the SQL; CreateUser comes from
                            // the entity.
                            SqlHelper.ExecuteNonQuery(dbTran, CommandType.Text, SQL_INSERT_FEE_PROFIT, sqlParamsBSNOInsert);
                        }
                        else
                        {
                            // For an existing row, every amount column and PROFITRATE are
                            // overwritten with the caller's values. Unlike
                            // SQL_UPDATE_FEE_GAIN_RECALCULATE, this also writes the OT columns.
                            SqlParameter[] sqlParamsBSNOInsert ={ new SqlParameter("@bsno",SqlDbType.VarChar,100),
                                                            new SqlParameter(PARM_FEEPROFIT_RMB_DR, SqlDbType.Decimal, 20),
                                                            new SqlParameter(PARM_FEEPROFIT_USD_DR, SqlDbType.Decimal, 20),
                                                            new SqlParameter(PARM_FEEPROFIT_OTHER_DR, SqlDbType.Decimal, 20),
                                                            new SqlParameter(PARM_FEEPROFIT_RMB_CR, SqlDbType.Decimal, 20),
                                                            new SqlParameter(PARM_FEEPROFIT_USD_CR, SqlDbType.Decimal, 20),
                                                            new SqlParameter(PARM_FEEPROFIT_OTHER_CR, SqlDbType.Decimal, 20),
                                                            new SqlParameter(PARM_FEEPROFIT_DR_TOTAL, SqlDbType.Decimal, 20),
                                                            new SqlParameter(PARM_FEEPROFIT_CR_TOTAL, SqlDbType.Decimal, 20),
                                                            new SqlParameter(PARM_FEEPROFIT_RMB_PROFIT, SqlDbType.Decimal, 20),
                                                            new SqlParameter(PARM_FEEPROFIT_USD_PROFIT, SqlDbType.Decimal, 20),
                                                            new SqlParameter(PARM_FEEPROFIT_OTHER_PROFIT, SqlDbType.Decimal, 20),
                                                            new SqlParameter(PARM_FEEPROFIT_PROFIT_TOTAL, SqlDbType.Decimal, 20),
                                                            new SqlParameter(PARM_FEEPROFIT_PROFIT_RATE, SqlDbType.VarChar, 12),
                                                            new SqlParameter(PARM_FEEPROFIT_MODIFIED_USER, SqlDbType.VarChar, 12)
                                                        };

                            sqlParamsBSNOInsert[0].Value = tempBSNO;
                            sqlParamsBSNOInsert[1].Value = feeProfitEntity.RMBDR;
                            sqlParamsBSNOInsert[2].Value = feeProfitEntity.USDDR;
                            sqlParamsBSNOInsert[3].Value = feeProfitEntity.OTHERDR;
                            sqlParamsBSNOInsert[4].Value = feeProfitEntity.RMBCR;
                            sqlParamsBSNOInsert[5].Value = feeProfitEntity.USDCR;
                            sqlParamsBSNOInsert[6].Value = feeProfitEntity.OTHERCR;
                            sqlParamsBSNOInsert[7].Value = feeProfitEntity.DRTTL;
                            sqlParamsBSNOInsert[8].Value = feeProfitEntity.CRTTL;
                            sqlParamsBSNOInsert[9].Value = feeProfitEntity.RMBProfit;
                            sqlParamsBSNOInsert[10].Value = feeProfitEntity.USDProfit;
                            sqlParamsBSNOInsert[11].Value = feeProfitEntity.OTHERProfit;
                            sqlParamsBSNOInsert[12].Value = feeProfitEntity.TTLProfit;
                            sqlParamsBSNOInsert[13].Value = feeProfitEntity.ProfitRate;
                            // ModifiedUser comes from the entity; MODIFIEDTIME is set by GETDATE()
                            // in the SQL.
                            sqlParamsBSNOInsert[14].Value = feeProfitEntity.ModifiedUser;

                            // Matched by BSNO. If another session removed the row after the check
                            // above, this affects nothing and the call still commits.
                            SqlHelper.ExecuteNonQuery(dbTran, CommandType.Text, SQL_UPDATE_FEE_PROFIT_BY_BSNO, sqlParamsBSNOInsert);
                        }
                    }
                    #endregion

                    // Commits the fee rows and the fee_gain write as one unit.
                    dbTran.Commit();
                    iRetn = 1;
                }
                catch (Exception ex)
                {
                    iRetn = -1;
                    dbTran.Rollback();
                    iRetn = -2;
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
            return iRetn;
        }

        /// <summary>
        /// 获得审核费用记录代码
        /// </summary>
        /// <param name="tempBSNO">业务BSNO</param>
        /// <param name="tempUserID">操作人ID</param>
        /// <returns>费用集合</returns>
        public IList<FeeEntity> GetAuditFeeByBSNO(string tempBSNO, string tempUserID)
        {
            // An empty list when nothing is waiting for this auditor on this business.
            IList<FeeEntity> feeLsitReturn = new List<FeeEntity>();
            // @auditor appears twice in the SQL, once per workflow-type group, and one parameter
            // serves both.
            SqlParameter[] sqlParams ={new SqlParameter("@bsno", SqlDbType.VarChar, 100),
                                         new SqlParameter(PARM_WORKFLOW_DO_AUDITOR, SqlDbType.VarChar, 36)};
            sqlParams[0].Value = tempBSNO;
            sqlParams[1].Value = tempUserID;

            // A fee qualifies when it belongs to tempBSNO and either has status 0, 2 or 6 with its
            // GID as a BILLNO in workflow_do assigned to this auditor under a workflow of TYPE 1,
            // 11 or 72, or has status 0, 3, 4 or 7 and is assigned under TYPE 3, 13 or 73.
            // Example: a status-2 fee assigned only under TYPE 3 is excluded, because status 2 is
            // accepted only in the first group.
            using (SqlDataReader objReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_WAITTING_AUDIT_FEE, sqlParams))
            {
                try
                {
                    // Rows arrive ordered by ENTERDATE ascending, so the oldest fee is first in
                    // the list.
                    while (objReader.Read())
                    {
                        FeeEntity objFee = new FeeEntity();

                        if (!objReader.IsDBNull(0))
                        {
                            objFee.GID = objReader.GetString(0);
                        }
                        if (!objReader.IsDBNull(1))
                        {
                            objFee.BSNO = objReader.GetString(1);
                        }
                        if (!objReader.IsDBNull(2))
                        {
                            objFee.FeeType = objReader.GetInt32(2);
                        }
                        if (!objReader.IsDBNull(3))
                        {
                            objFee.FeeName = objReader.GetString(3);
                        }
                        if (!objReader.IsDBNull(4))
                        {
                            objFee.FeeDescription = objReader.GetString(4);
                        }
                        if (!objReader.IsDBNull(5))
                        {
                            objFee.CustomerType = objReader.GetString(5);
                        }
                        if (!objReader.IsDBNull(6))
                        {
                            objFee.CustomerName = objReader.GetString(6);
                        }
                        if (!objReader.IsDBNull(7))
                        {
                            objFee.Unit = objReader.GetString(7);
                        }
                        if (!objReader.IsDBNull(8))
                        {
                            objFee.UnitPrice = objReader.GetDecimal(8);
                        }
                        if (!objReader.IsDBNull(9))
                        {
                            objFee.Quantity = objReader.GetDecimal(9);
                        }
                        if (!objReader.IsDBNull(10))
                        {
                            objFee.Amount = objReader.GetDecimal(10);
                        }
                        if (!objReader.IsDBNull(11))
                        {
                            objFee.Currency = objReader.GetString(11);
                        }
                        if (!objReader.IsDBNull(12))
                        {
                            objFee.ExchangeRate = objReader.GetDecimal(12);
                        }
                        if (!objReader.IsDBNull(13))
                        {
                            objFee.Reason = objReader.GetString(13);
                        }
                        if (!objReader.IsDBNull(14))
                        {
                            objFee.Remark = objReader.GetString(14);
                        }
                        if (!objReader.IsDBNull(15))
                        {
                            objFee.CommissionRate = objReader.GetDecimal(15);
                        }
                        if (!objReader.IsDBNull(16))
                        {
                            objFee.Settlement = objReader.GetDecimal(16);
                        }
                        if (!objReader.IsDBNull(17))
                        {
                            objFee.Invoice = objReader.GetDecimal(17);
                        }
                        if (!objReader.IsDBNull(18))
                        {
                            objFee.OrderAmount = objReader.GetDecimal(18);
                        }
                        if (!objReader.IsDBNull(19))
                        {
                            objFee.OrderInvoice = objReader.GetDecimal(19);
                        }
                        if (!objReader.IsDBNull(20))
                        {
                            objFee.SubmitDate = objReader.GetDateTime(20);
                        }
                        if (!objReader.IsDBNull(21))
                        {
                            objFee.AuditOperator = objReader.GetString(21);
                        }
                        if (!objReader.IsDBNull(22))
                        {
                            objFee.AuditDate = objReader.GetDateTime(22);
                        }
                        if (!objReader.IsDBNull(23))
                        {
                            objFee.EnterOperator = objReader.GetString(23);
                        }
                        if (!objReader.IsDBNull(24))
                        {
                            objFee.EnterDate = objReader.GetDateTime(24);
                        }
                        if (!objReader.IsDBNull(25))
                        {
                            objFee.DebitNO = objReader.GetString(25);
                        }
                        if (!objReader.IsDBNull(26))
                        {
                            objFee.IsDebit = objReader.GetBoolean(26);
                        }
                        if (!objReader.IsDBNull(27))
                        {
                            objFee.IsOpen = objReader.GetBoolean(27);
                        }
                        if (!objReader.IsDBNull(28))
                        {
                            objFee.IsAdvancePay = objReader.GetBoolean(28);
                        }
                        if (!objReader.IsDBNull(29))
                        {
                            objFee.Sort = objReader.GetInt32(29);
                        }
                        if (!objReader.IsDBNull(30))
                        {
                            objFee.IsInvoice = objReader.GetBoolean(30);
                        }
                        if (!objReader.IsDBNull(31))
                        {
                            // The status code read here lets callers see which of the two workflow
                            // groups admitted the fee.
                            objFee.FeeStatus = objReader.GetInt32(31);
                        }
                        if (!objReader.IsDBNull(32))
                        {
                            objFee.FeeFrt = objReader.GetString(32);
                        }

                        // Each qualifying fee appears once, even if several workflow_do rows point
                        // to it, because the workflow match is an IN test rather than a join.
                        feeLsitReturn.Add(objFee);
                    }
                }
                catch (Exception ex)
                {
                    // The reader is disposed by the finally block before the exception reaches the
                    // caller.
                    throw ex;
                }
                finally
                {
                    if (objReader != null)
                    {
                        objReader.Dispose();
                    }
                }
            }
            return feeLsitReturn;
        }

        /// <summary>
        /// Runs whatever text the caller passes, without parameters, and returns the result sets as
        /// a DataSet. Nothing here limits it to fee tables or to SELECT statements.
        /// </summary>
        public DataSet GetExcuteSql(string strSql)
        {
            DataSet objDataSet = new DataSet();
            objDataSet = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
            return objDataSet;
        }

        #region 费用代码的SQL语句段
        /// <summary>
        /// 插入费用的SQL语句段
        /// </summary>
        private const string PARM_FEE_GID = "@gid";
        /// <summary>
        /// SqlClient binds parameters by these names. Renaming a constant requires the same change
        /// to the matching placeholder in every SQL text that uses it.
        /// </summary>
        private const string PARM_FEE_BSNO = "@bsno";
        private const string PARM_FEE_TYPE = "@fee_type";
        private const string PARM_FEE_NAME = "@fee_name";
        private const string PARM_FEE_DESCRIPTION  = "@fee_description";
        private const string PARM_FEE_CUSTOMER_TYPE= "@customer_type";
        private const string PARM_FEE_CUSTOMER_NAME= "@customer_name";
        private const string PARM_FEE_UNIT = "@unit";
        private const string PARM_FEE_UNIT_PRICE= "@unit_price";
        private const string PARM_FEE_QUANTITY= "@quantity";
        private const string PARM_FEE_AMOUNT= "@amount";
        private const string PARM_FEE_CURRENCY = "@currency";
        private const string PARM_FEE_EXCHANGE_RATE = "@exchange_rate";
        private const string PARM_FEE_REASON = "@reason";
        private const string PARM_FEE_REMARK = "@remark";
        private const string PARM_FEE_COMMISSION_RATE = "@comm_rate";
        private const string PARM_FEE_SETTLEMENT= "@settlement";
        private const string PARM_FEE_INVOICE= "@invoice";
        private const string PARM_FEE_ORDER_AMOUNT= "@order_amount";
        private const string PARM_FEE_ORDER_INVOCE= "@order_invoice";
        private const string PARM_FEE_SUBMIT_DATE = "@submit_date";
        private const string PARM_FEE_AUDIT_OPERATOR= "@audit_operator";
        private const string PARM_FEE_AUDIT_DATE= "@audit_date";
        private const string PARM_FEE_ENTER_OPERATOR = "@enter_operator";
        private const string PARM_FEE_ENTER_DATE = "@enter_date";
        private const string PARM_FEE_DEBITNO = "@debitno";
        private const string PARM_FEE_ISDEBIT = "@is_debit";
        private const string PARM_FEE_ISOPEN = "@is_open";
        private const string PARM_FEE_ISADVANCEPAY = "@is_advance_pay";
        private const string PARM_FEE_SORT = "@sort";
        private const string PARM_FEE_ISINVOICE = "@is_invoice";
        private const string PARM_FEE_STATUS = "@fee_status";
        private const string PARM_FEE_FRT = "@fee_frt";
        private const string PARM_FEE_AUDIT_STATUS = "@audit_status";
        private const string PARM_FEE_AUDIT_WMSOUTBSNO = "@WMSOUTBSNO";

        /// <summary>
        /// 费用利润的SQL参数
        /// </summary>
        private const string PARM_FEEPROFIT_GID = "@gid";
        private const string PARM_FEEPROFIT_BSNO = "@bsno";
        /// <summary>
        /// The fee_gain parameters pair RMB, USD and other-currency debit (DR) and credit (CR)
        /// amounts with their totals. SQL_INSERT_FEE_PROFIT maps the other_* names to the
        /// OT-prefixed columns.
        /// </summary>
        private const string PARM_FEEPROFIT_RMB_DR = "@rmb_dr";
        private const string PARM_FEEPROFIT_USD_DR = "@usd_dr";
        private const string PARM_FEEPROFIT_OTHER_DR = "@other_dr";
        private const string PARM_FEEPROFIT_RMB_CR = "@rmb_cr";
        private const string PARM_FEEPROFIT_USD_CR = "@usd_cr";
        private const string PARM_FEEPROFIT_OTHER_CR = "@other_cr";
        /// <summary>
        /// The DR and CR totals are single-currency sums. The recalculation SQL builds them as the
        /// RMB amount plus the USD amount times EXCHANGERATE.
        /// </summary>
        private const string PARM_FEEPROFIT_DR_TOTAL = "@dr_total";
        private const string PARM_FEEPROFIT_CR_TOTAL = "@cr_total";
        private const string PARM_FEEPROFIT_STL_DR_RMB = "@stl_dr_rmb";
        private const string PARM_FEEPROFIT_STL_DR_USD = "@stl_dr_usd";
        private const string PARM_FEEPROFIT_STL_DR_OTHER = "@stl_dr_other";
        private const string PARM_FEEPROFIT_STL_CR_RMB = "@stl_cr_rmb";
        private const string PARM_FEEPROFIT_STL_CR_USD = "@stl_cr_usd";
        private const string PARM_FEEPROFIT_STL_CR_OTHER = "@stl_cr_other";
        private const string PARM_FEEPROFIT_STL_DR_TOTAL = "@stl_dr_total";
        private const string PARM_FEEPROFIT_STL_CR_TOTAL = "@stl_cr_total";
        private const string PARM_FEEPROFIT_RMB_PROFIT = "@rmb_profit";
        private const string PARM_FEEPROFIT_USD_PROFIT = "@usd_profit";
        private const string PARM_FEEPROFIT_OTHER_PROFIT = "@other_profit";
        private const string PARM_FEEPROFIT_PROFIT_TOTAL = "@profit_total";
        /// <summary>
        /// Bound as VarChar(12), because the stored rate is a percent string rather than a number.
        /// </summary>
        private const string PARM_FEEPROFIT_PROFIT_RATE = "@profit_rate";
        private const string PARM_FEEPROFIT_CREATE_USER = "@create_user";
        private const string PARM_FEEPROFIT_CREATE_TIME = "@create_time";
        private const string PARM_FEEPROFIT_MODIFIED_USER = "@modified_user";
        private const string PARM_FEEPROFIT_MODIFIED_TIME = "@modified_time";

        /// <summary>
        /// 审核工作流程参数
        /// </summary>
        private const string PARM_WORKFLOW_DO_AUDITOR = "@auditor";

        /// <summary>
        /// 费用消息参数
        /// </summary>
        private const string PARM_MESSAGE_GID = "@gid";
        private const string PARM_MESSAGE_NAME = "@name";
        private const string PARM_MESSAGE_DESCRIPTION = "@description";
        private const string PARM_MESSAGE_CREATE_TIME = "@create_time";
        private const string PARM_MESSAGE_IS_READ = "@is_read";
        private const string PARM_MESSAGE_READ_COUNT = "@read_count";
        private const string PARM_MESSAGE_MESSAGE_CONTENT = "@message_content";
        private const string PARM_MESSAGE_LAST_READ_TIME = "@last_readtime";
        private const string PARM_MESSAGE_RECEIVER = "@receiver";
        private const string PARM_MESSAGE_TYPE = "@type";
        private const string PARM_MESSAGE_TASK_URL = "@task_url";
        private const string PARM_MESSAGE_TASK_ID = "@task_id";
 
        /// <summary>
        /// 查询费用代码结合语句段
        /// </summary>
        private const string SQL_SELECT_FEE_ALL = " SELECT top 10 GID, BSNO, FEETYPE, FEENAME, FEEDESCRIPTION, CUSTOMERTYPE, CUSTOMERNAME, UNIT, UNITPRICE, "
            + " QUANTITY, AMOUNT, CURRENCY, " 
            + " EXCHANGERATE, REASON, REMARK, COMMISSIONRATE, SETTLEMENT, INVOICE, ORDERAMOUNT, ORDERINVOICE, SUBMITDATE, AUDITOPERATOR, " 
            + " AUDITDATE, ENTEROPERATOR, ENTERDATE, DEBITNO, ISDEBIT, ISOPEN, ISADVANCEDPAY, SORT, ISINVOICE, FEESTATUS, FEEFRT " 
            + " FROM ch_fee";
        
        /// <summary>
        /// 根据费用GID查询对应费用代码
        /// </summary>
        private const string SQL_SELECT_FEE_BY_GID = " SELECT GID, BSNO, FEETYPE, FEENAME, FEEDESCRIPTION, CUSTOMERTYPE, CUSTOMERNAME, UNIT, UNITPRICE, "
            + " QUANTITY, AMOUNT, CURRENCY, " 
            + " EXCHANGERATE, REASON, REMARK, COMMISSIONRATE, SETTLEMENT, INVOICE, ORDERAMOUNT, ORDERINVOICE, SUBMITDATE, AUDITOPERATOR, " 
            + " AUDITDATE, ENTEROPERATOR, ENTERDATE, DEBITNO, ISDEBIT, ISOPEN, ISADVANCEDPAY, SORT, ISINVOICE, FEESTATUS, FEEFRT " 
            + " FROM ch_fee WHERE GID = @gid ";

        /// <summary>
        /// Selects the same 33 columns in the same order as the other fee SELECTs, filtered by
        /// exact WMSOUTBSNO equality, for GetFeeByWmsOutBsno.
        /// </summary>
        private const string SQL_SELECT_FEE_BY_WmsOutBsno = " SELECT GID, BSNO, FEETYPE, FEENAME, FEEDESCRIPTION, CUSTOMERTYPE, CUSTOMERNAME, UNIT, UNITPRICE, "
            + " QUANTITY, AMOUNT, CURRENCY, "
            + " EXCHANGERATE, REASON, REMARK, COMMISSIONRATE, SETTLEMENT, INVOICE, ORDERAMOUNT, ORDERINVOICE, SUBMITDATE, AUDITOPERATOR, "
            + " AUDITDATE, ENTEROPERATOR, ENTERDATE, DEBITNO, ISDEBIT, ISOPEN, ISADVANCEDPAY, SORT, ISINVOICE, FEESTATUS, FEEFRT "
            + " FROM ch_fee WHERE WMSOUTBSNO = @WMSOUTBSNO ";

        /// <summary>
        /// 根据业务BSNO查询对应费用代码
        /// </summary>
        private const string SQL_SELECT_FEE_BY_BSNO = " SELECT GID, BSNO, FEETYPE, FEENAME, FEEDESCRIPTION, CUSTOMERTYPE, CUSTOMERNAME, UNIT, UNITPRICE, "
            + " QUANTITY, AMOUNT, CURRENCY, " 
            + " EXCHANGERATE, REASON, REMARK, COMMISSIONRATE, SETTLEMENT, INVOICE, ORDERAMOUNT, ORDERINVOICE, SUBMITDATE, AUDITOPERATOR, " 
            + " AUDITDATE, ENTEROPERATOR, ENTERDATE, DEBITNO, ISDEBIT, ISOPEN, ISADVANCEDPAY, SORT, ISINVOICE, FEESTATUS, FEEFRT " 
            + " FROM ch_fee WHERE BSNO = @bsno ";

        /// <summary>
        /// 根据业务BSNO查询对应费用代码(确认页面要显示的费用与其他页面不一样)
        /// </summary>
        private const string SQL_SELECT_FEE_BY_BSNO_FEESTATUS = " SELECT GID, BSNO, FEETYPE, FEENAME, FEEDESCRIPTION, CUSTOMERTYPE, CUSTOMERNAME, UNIT, UNITPRICE, "
            + " QUANTITY, AMOUNT, CURRENCY, "
            + " EXCHANGERATE, REASON, REMARK, COMMISSIONRATE, SETTLEMENT, INVOICE, ORDERAMOUNT, ORDERINVOICE, SUBMITDATE, AUDITOPERATOR, "
            + " AUDITDATE, ENTEROPERATOR, ENTERDATE, DEBITNO, ISDEBIT, ISOPEN, ISADVANCEDPAY, SORT, ISINVOICE, FEESTATUS, FEEFRT "
            + " FROM ch_fee WHERE BSNO = @bsno and FEETYPE=1 and FEESTATUS<>9 and CUSTOMERNAME=(select CUSTOMERNAME from op_seae where BSNO = @bsno)";

        /// <summary>
        /// 根据业务BSNO查询对应费用代码(管理员操作的费用确认页面要显示审核不通过费用的数据，未行成完整数据功能，暂时加个特殊条件查询)#29086+
        /// </summary>
        private const string SQL_SELECT_FEE_BY_BSNO_FEESTATUS1 = " SELECT GID, BSNO, FEETYPE, FEENAME, FEEDESCRIPTION, CUSTOMERTYPE, CUSTOMERNAME, UNIT, UNITPRICE, "
            + " QUANTITY, AMOUNT, CURRENCY, "
            + " EXCHANGERATE, REASON, REMARK, COMMISSIONRATE, SETTLEMENT, INVOICE, ORDERAMOUNT, ORDERINVOICE, SUBMITDATE, AUDITOPERATOR, "
            + " AUDITDATE, ENTEROPERATOR, ENTERDATE, DEBITNO, ISDEBIT, ISOPEN, ISADVANCEDPAY, SORT, ISINVOICE, FEESTATUS, FEEFRT "
            + " FROM ch_fee WHERE BSNO = @bsno and FEETYPE=1 and FEESTATUS=9 and CUSTOMERNAME=(select CUSTOMERNAME from op_seae where BSNO = @bsno)";

        /// <summary>
        /// 根据业务BSNO和费用类型查询对应费用代码
        /// </summary>
        private const string SQL_SELECT_FEE_BY_BSNO_AND_TYPE = " SELECT GID, BSNO, FEETYPE, FEENAME, FEEDESCRIPTION, CUSTOMERTYPE, CUSTOMERNAME, UNIT, UNITPRICE, "
            + " QUANTITY, AMOUNT, CURRENCY, " 
            + " EXCHANGERATE, REASON, REMARK, COMMISSIONRATE, SETTLEMENT, INVOICE, ORDERAMOUNT, ORDERINVOICE, SUBMITDATE, AUDITOPERATOR, " 
            + " AUDITDATE, ENTEROPERATOR, ENTERDATE, DEBITNO, ISDEBIT, ISOPEN, ISADVANCEDPAY, SORT, ISINVOICE, FEESTATUS, FEEFRT " 
            + " FROM ch_fee WHERE BSNO = @bsno AND FEETYPE like @fee_type"; 

        /// <summary>
        /// 插入费用的SQL语句
        /// </summary>
        private const string SQL_INSERT_FEE = " INSERT INTO ch_fee(GID, BSNO, FEETYPE, FEENAME, FEEDESCRIPTION, CUSTOMERTYPE, CUSTOMERNAME, UNIT, UNITPRICE, "
            + " QUANTITY, AMOUNT, CURRENCY, "
            + " EXCHANGERATE, REASON, REMARK, COMMISSIONRATE, SETTLEMENT, INVOICE, ORDERAMOUNT, ORDERINVOICE, SUBMITDATE, AUDITOPERATOR, " 
            + " AUDITDATE, ENTEROPERATOR, ENTERDATE, DEBITNO, ISDEBIT, ISOPEN, ISADVANCEDPAY, SORT, ISINVOICE, FEESTATUS, FEEFRT ) "
            + " VALUES " 
            + " (@gid,@bsno,@fee_type,@fee_name,@fee_description,@customer_type,@customer_name,@unit,@unit_price,@quantity,@amount,@currency, "
            + " @exchange_rate,@reason,@remark,@comm_rate,@settlement,@invoice,@order_amount,@order_invoice,@submit_date,@audit_operator, "
            + " @audit_date,@enter_operator,@enter_date,@debitno,@is_debit,@is_open,@is_advance_pay,@sort,@is_invoice,@fee_status,@fee_frt)";      
       
        /// <summary>
        /// 查询费用列表（用于GRID显示）的SQL语句，前10条
        /// </summary>
        private const string SQL_SELECT_FEE_LIST = " SELECT top 10 GID, FEETYPE, FEENAME, CUSTOMERNAME, UNIT, UNITPRICE, COMMISSIONRATE, "
            + " QUANTITY, AMOUNT, CURRENCY, " 
            + " EXCHANGERATE,REMARK,FEEFRT " 
            + " FROM ch_fee";

        /// <summary>
        /// 从数据表中删除一条费用记录SQL语句
        /// </summary>
        private const string SQL_DELETE_FEE_BY_GID = "DELETE FROM ch_fee WHERE GID = @gid";

        /// <summary>
        /// 更新费用STATUS
        /// </summary>
        private const string SQL_UPDATE_FEE_STATUS_BY_GID = "UPDATE ch_fee SET FEESTATUS = @fee_status WHERE GID = @gid";

        /// <summary>
        /// 更新费用审核状态
        /// </summary>
        private const string SQL_UPDATE_FEE_AUDITSTATUS = "UPDATE ch_fee SET AUDITSTATUS = @audit_status WHERE GID = @gid ";

        /// <summary>
        /// 验证费用是否已经执行SQL语句
        /// </summary>
        private const string SQL_SELECT_FEE_IS_RUNNING = " SELECT COUNT(*) FROM ch_fee WHERE (ORDERAMOUNT <> 0 OR ORDERINVOICE <> 0) AND GID = @gid ";

        /// <summary>
        /// 插入费用的SQL语句
        /// </summary>
        private const string SQL_INSERT_CH_FEE = " INSERT INTO ch_fee(GID,FEENAME,CUSTOMERNAME,UNIT,UNITPRICE,QUANTITY,COMMISSIONRATE,AMOUNT,CURRENCY,EXCHANGERATE,FEEFRT,REMARK,ISADVANCEDPAY,FEETYPE,BSNO,ENTEROPERATOR,ENTERDATE,FEESTATUS,WMSOUTBSNO,LINENUM) "
            + " VALUES(@gid,@fee_name,@customer_name,@unit,@unit_price,@quantity,@comm_rate,@amount,@currency,@exchange_rate,@fee_frt,@remark,@is_advance_pay,@fee_type, @bsno,@enter_operator,GETDATE(),@fee_status,@WMSOUTBSNO,@LINENUM) ";

        /// <summary>
        /// 修改费用的SQL语句
        /// </summary>
        private const string SQL_UPDATE_CH_FE = " UPDATE ch_fee SET FEENAME = @fee_name,CUSTOMERNAME = @customer_name,UNIT = @unit,UNITPRICE = @unit_price,QUANTITY = @quantity,COMMISSIONRATE = @comm_rate, "
            + " AMOUNT = @amount,CURRENCY = @currency,EXCHANGERATE = @exchange_rate,FEEFRT = @fee_frt,REMARK = @remark,ISADVANCEDPAY = @is_advance_pay,LINENUM=@LINENUM "
            + " WHERE GID = @gid ";

        /// <summary>
        /// 根据GID查询费用的状态的SQL语句
        /// </summary>
        private const string SQL_SELECT_CH_FEE_STATUS = "SELECT FEESTATUS FROM ch_fee WHERE GID = @gid";

        /// <summary>
        /// 根据BSNO查询费用利润的SQL类型
        /// </summary>
        private const string SQL_SELECT_FEE_PROFIT_BY_BSNO = "SELECT BSNO FROM fee_gain WHERE BSNO = @bsno ";

        /// <summary>
        /// 插入费用利润的SQL语句
        /// </summary>
        private const string SQL_INSERT_FEE_PROFIT = " INSERT INTO fee_gain(GID, BSNO, RMBDR, USDDR, OTDR, RMBCR, USDCR, OTCR, DRTTL, CRTTL,"
            + "RMBPROFIT, "
            + " USDPROFIT,"
            + "OTPROFIT, TTLPROFIT, PROFITRATE,CREATEUSER,CREATETIME ) VALUES (@gid, @bsno, @rmb_dr, @usd_dr, @other_dr, @rmb_cr, @usd_cr, @other_cr, @dr_total, @cr_total, @rmb_profit, @usd_profit, @other_profit, @profit_total, @profit_rate, @create_user, GETDATE())";

        /// <summary>
        /// 根据Bsno修改费用利润的SQL语句
        /// </summary>
        private const string SQL_UPDATE_FEE_PROFIT_BY_BSNO = " UPDATE fee_gain SET RMBDR = @rmb_dr,USDDR = @usd_dr,OTDR = @other_dr,RMBCR = @rmb_cr,USDCR = @usd_cr,OTCR = @other_cr, "
            + "DRTTL = @dr_total,CRTTL = @cr_total,RMBPROFIT = @rmb_profit,USDPROFIT = @usd_profit,OTPROFIT = @other_profit,TTLPROFIT = @profit_total, "
            + "PROFITRATE = @profit_rate,MODIFIEDUSER = @modified_user,MODIFIEDTIME = GETDATE() WHERE BSNO = @bsno ";

        /// <summary>
        /// 更新利润百分比
        /// </summary>
        private const string SQL_UPDATE_FEE_PROFIT_PRECENT = " UPDATE fee_gain SET PROFITRATE = A.PROFITRATE FROM ( SELECT BSNO,(CAST(CAST(CASE WHEN CRTTL = 0 "
        + "THEN 0 ELSE (ROUND(TTLPROFIT/CRTTL,4))*100 END as decimal(18,2)) as varchar(20))+'%')as PROFITRATE FROM fee_gain WHERE BSNO = @bsno )"
        + "as A WHERE fee_gain.BSNO = A.BSNO";

        /// <summary>
        /// 获得用户审核的费用项目SQL语句
        /// </summary>
        private const string SQL_SELECT_WAITTING_AUDIT_FEE = " SELECT GID, BSNO, FEETYPE, FEENAME, FEEDESCRIPTION, CUSTOMERTYPE, CUSTOMERNAME, UNIT, UNITPRICE, "
            + "QUANTITY, AMOUNT, CURRENCY, " 
            + "EXCHANGERATE, REASON, REMARK, COMMISSIONRATE, SETTLEMENT, INVOICE, ORDERAMOUNT, ORDERINVOICE, SUBMITDATE, AUDITOPERATOR, " 
            + "AUDITDATE, ENTEROPERATOR, ENTERDATE, DEBITNO, ISDEBIT, ISOPEN, ISADVANCEDPAY, SORT, ISINVOICE, FEESTATUS, FEEFRT " 
            + " FROM ch_fee WHERE BSNO = @bsno AND ((FEESTATUS = 0 OR FEESTATUS = 2 OR FEESTATUS = 6) AND " 
            + " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID WHERE (B.TYPE = 1 or B.TYPE = 11 OR B.TYPE=72) AND A.AUDITOR = @auditor ) " 
            + " OR ((FEESTATUS = 0 OR FEESTATUS = 7 OR FEESTATUS = 3 OR FEESTATUS = 4) AND " 
            + " GID IN (SELECT A.BILLNO FROM workflow_do as A INNER JOIN workflow as B ON A.WORKFLOWID = B.GID WHERE (B.TYPE = 3 or B.TYPE = 13 OR B.TYPE=73) " 
            + " AND A.AUDITOR = @auditor )))" 
            + "  ORDER BY ENTERDATE ASC ";

        /// <summary>
        /// 费用利润重新重算
        /// </summary>
        private const string SQL_UPDATE_FEE_GAIN_RECALCULATE = " UPDATE fee_gain SET RMBDR = B.RMBDR,RMBCR = B.RMBCR,USDDR = B.USDDR,USDCR = B.USDCR,"
        + "RMBPROFIT = A.RMBPROFIT, USDPROFIT = A.USDPROFIT,TTLPROFIT = A.TTLPROFIT,DRTTL = A.DRTTL,CRTTL = A.CRTTL,MODIFIEDUSER = @modified_user,MODIFIEDTIME = GETDATE(),"
        + "PROFITRATE = A.PROFITRATE "
        + " FROM (SELECT SUM(RMBDR) AS RMBDR,SUM(RMBCR) AS RMBCR,SUM(USDDR) AS USDDR,SUM(USDCR) AS USDCR "
        + " FROM (SELECT CURRENCY,SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as RMBDR, "
        + "SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as RMBCR, "
        + " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as USDDR, "
        + " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as USDCR, "
        + " FEETYPE FROM ch_fee WHERE BSNO = @bsno and FEENAME in (select [name] from code_fee where FEETYPE='普通') "
        + "GROUP BY CURRENCY,EXCHANGERATE,FEETYPE ) AS D) AS B, "
        + " (SELECT SUM(RMBDR) - SUM(RMBCR) AS RMBPROFIT,SUM(USDDR) - SUM(USDCR) AS USDPROFIT,SUM(RMBDR+USDTORMBDR) as DRTTL, " 
        + " SUM(RMBCR+USDTORMBCR) as CRTTL,SUM(RMBDR+USDTORMBDR)- SUM(RMBCR+USDTORMBCR) as TTLPROFIT, "
        + "(CAST(CAST(CASE WHEN SUM(RMBCR+USDTORMBCR) = 0 THEN 100 ELSE "
        + "(ROUND(((SUM(RMBDR+USDTORMBDR)- SUM(RMBCR+USDTORMBCR))/SUM(RMBCR+USDTORMBCR)),4))*100 END as decimal(18,2)) as varchar(20))+'%') AS PROFITRATE "
        + " FROM (SELECT CURRENCY,SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as RMBDR, "
        + "SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as RMBCR, "
        + " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as USDDR, "
        + " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as USDCR, "
        + " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT*EXCHANGERATE ELSE 0 END) as USDTORMBDR, "
        + " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT*EXCHANGERATE ELSE 0 END) as USDTORMBCR,FEETYPE "
        + " FROM ch_fee WHERE BSNO = @bsno and FEENAME in (select [name] from code_fee where FEETYPE='普通') GROUP BY CURRENCY,EXCHANGERATE,FEETYPE ) AS C) AS A "
        + "WHERE fee_gain.BSNO = @bsno ";

        /// <summary>
        /// 插入费用补充利润重新重算
        /// </summary>
        private const string SQL_INSERT_FEE_GAIN_RECALCULATE = " INSERT INTO fee_gain(BSNO,RMBDR,USDDR,OTDR,RMBCR,USDCR,OTCR,STLDRRMB,STLDRUSD,"
        + "  STLDROT,STLCRRMB,STLCRUSD,STLCROT,STLDRTTL,STLCRTTL,RMBPROFIT,USDPROFIT,OTPROFIT, "
        + " DRTTL,CRTTL,TTLPROFIT,PROFITRATE,CREATEUSER,CREATETIME)"
        + "  SELECT * FROM ( SELECT BSNO,SUM(RMBDR) AS RMBDR,SUM(USDDR) AS USDDR,0 AS OTDR,SUM(RMBCR) AS RMBCR,SUM(USDCR) AS USDCR,0 AS OTCR, "
        + " 0 AS STLDRRMB,0 AS STLDRUSD,0 AS STLDROT,0 AS STLCRRMB,0 AS STLCRUSD,0 AS STLCROT,0 AS STLDRTTL,0 AS STLCRTTL,SUM(RMBDR) - SUM(RMBCR) AS RMBPROFIT, " 
        + " SUM(USDDR) - SUM(USDCR) AS USDPROFIT,0 AS OTPROFIT FROM " 
        + " (SELECT CURRENCY,BSNO,SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as RMBDR, " 
        + " SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as RMBCR, " 
        + " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as USDDR, "
        + " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as USDCR,FEETYPE " 
        + " FROM ch_fee WHERE BSNO = @bsno and FEENAME in (select [name] from code_fee where FEETYPE='普通') GROUP BY CURRENCY,EXCHANGERATE,FEETYPE,BSNO ) AS D GROUP BY BSNO) AS B," 
        + "  (SELECT SUM(RMBDR+USDTORMBDR) as DRTTL,SUM(RMBCR+USDTORMBCR) as CRTTL, "
        + "SUM(RMBDR+USDTORMBDR)- SUM(RMBCR+USDTORMBCR) as TTLPROFIT, " 
        + "(CAST(CAST(CASE WHEN SUM(RMBCR+USDTORMBCR) = 0 THEN 100 ELSE " 
        + "(ROUND(((SUM(RMBDR+USDTORMBDR)- SUM(RMBCR+USDTORMBCR))/SUM(RMBCR+USDTORMBCR)),4))*100 END as decimal(18,2)) as varchar(20))+'%') AS PROFITRATE, "
        + "@create_user as CREATEUSER,GETDATE() as CREATETIME   " 
        + "FROM (SELECT CURRENCY,SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as RMBDR, " 
        + "SUM(CASE WHEN CURRENCY='RMB' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as RMBCR, "
        + " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT ELSE 0 END) as USDDR, " 
        + " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT ELSE 0 END) as USDCR, "
        + " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 1 THEN AMOUNT*EXCHANGERATE ELSE 0 END) as USDTORMBDR, " 
        + " SUM(CASE WHEN CURRENCY='USD' AND FEETYPE = 2 THEN AMOUNT*EXCHANGERATE ELSE 0 END) as USDTORMBCR,FEETYPE "
        + " FROM ch_fee WHERE BSNO = @bsno and FEENAME in (select [name] from code_fee where FEETYPE='普通') GROUP BY CURRENCY,EXCHANGERATE,FEETYPE ) AS C) AS A ";

        /// <summary>
        /// 解除业务应收费用锁定
        /// </summary>
        private const string SQL_UPDATE_CH_FEE_ISINVOICE_UNLOCK = " UPDATE ch_fee SET ISINVOICE = 0 WHERE GID = @gid";

        /// <summary>
        /// 业务应收费用锁定
        /// </summary>
        private const string SQL_UPDATE_CH_FEE_ISINVOICE_LOCK = " UPDATE ch_fee SET ISINVOICE = 1 WHERE GID = @gid";

        #endregion 费用代码的SQL语句段

    }
}
