/*
 * Records requests to change or delete rows of ch_fee in the ch_fee_modify table and carries out
 * the audit decisions on them, doing all database work through SqlHelper calls on one connection
 * string. Three readers map the same 23 selected columns by ordinal into FeeModifyEntity lists.
 * The submit methods insert request rows and then set the fee's FEESTATUS. The reject and pass
 * methods move APPLYSTATUS with guarded updates that match only rows in an expected previous
 * state, then set FEESTATUS, copy the requested values into ch_fee, or delete the fee row. Each
 * write method opens a SqlTransaction, commits after its last statement, and on an exception rolls
 * back and rethrows.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WebSqlHelper;
using System.Collections.Generic;
using System.Collections;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// Holds only constants and no instance fields, so instances can be created freely;
    /// ApplyModifyPass makes its own to call GetFeeModifyByFeeID. Apply status values matched or
    /// written here are 1, 2 and 3, and fee status values written are 0, 3, 4 and 7. They are all
    /// plain integer literals with no named constants.
    /// </summary>
    public class FeeModifyDA
    {
        #region 参数
        /// <summary>
        /// Each parameter name below must match a placeholder in the SQL texts character for
        /// character, or the statement runs with an unbound parameter.
        /// </summary>
        private const String PARM_FEE_MODIFY_GID = "@gid";

        private const String PARM_FEE_MODIFY_TYPE = "@type";

        private const String PARM_FEE_MODIFY_APPLY_TYPE = "@apply_type";

        private const String PARM_FEE_MODIFY_REASON = "@reason";

        private const String PARM_FEE_MODIFY_FEE_ID = "@fee_id";

        private const String PARM_FEE_MODIFY_BSNO = "@bsno";
        
        private const String PARM_FEE_MODIFY_FEE_NAME = "@fee_name";

        private const String PARM_FEE_MODIFY_CUSTOMER_NAME = "@customer_name";

        private const String PARM_FEE_MODIFY_UNIT = "@unit";

        private const String PARM_FEE_MODIFY_UNIT_PRICE = "@unit_price";

        private const String PARM_FEE_MODIFY_QUANTITY = "@quantity";

        private const String PARM_FEE_MODIFY_AMOUNT = "@amount";

        private const String PARM_FEE_MODIFY_CURRENCY = "@currency";

        private const String PARM_FEE_MODIFY_FRT = "@frt";

        private const String PARM_FEE_MODIFY_COMMISSION_RATE = "@commission_rate";

        private const String PARM_FEE_MODIFY_EXCHANGE_RATE = "@exchange_rate";

        private const String PARM_FEE_MODIFY_IS_ADVANCE_PAY = "@is_advanced_pay";

        private const String PARM_FEE_MODIFY_AUDIT_USER = "@audit_user";

        private const String PARM_FEE_MODIFY_AUDIT_TIME = "@audit_time";

        private const String PARM_FEE_MODIFY_APPLY_USER = "@apply_user";

        private const String PARM_FEE_MODIFY_APPLY_TIME = "@apply_time";

        private const String PARM_FEE_MODIFY_APPLY_STATUS = "@apply_status";
        //由于表ch_fee_modify中没有2状态，这里手工使用两个参数做更新
        private const String PARM_FEE_STATUS = "@fee_status";

        /// <summary>
        /// Used only in WHERE clauses: a request row changes only if its APPLYSTATUS still equals
        /// this value, so auditing the same fee a second time finds nothing at status 1 and updates
        /// no rows instead of raising an error.
        /// </summary>
        private const String PARM_FEE_PREVIOUS_STATUS = "@previous_status";

        /// <summary>
        /// Shared by the apply insert (REMARK in ch_fee_modify) and the pass update (REMARK in
        /// ch_fee).
        /// </summary>
        private const String PARM_FEE_MODIFY_APPLY_REMARK = "@remark";

        #endregion

        #region SQL

        /// <summary>
        /// All four selects list the same 23 columns in the same order, and the readers fetch them
        /// by ordinal 0 to 22, so adding, removing or reordering a column here means changing every
        /// reader's indexes.
        /// </summary>
        private const String SQL_SELECT_FEE_MODIFY_BY_GID = "SELECT GID, TYPE, APPLYTYPE, REASON,FEEID, BSNO, FEENAME, CUSTOMERNAME, UNIT, UNITPRICE, " +
                 "QUANTITY, AMOUNT, CURRENCY,FRT,COMMISSIONRATE,EXCHANGERATE,ISADVANCEDPAY,AUDITUSER,AUDITTIME, " +
                 "APPLYUSER, APPLYTIME, APPLYSTATUS,REMARK  " +
                 "FROM ch_fee_modify WHERE GID = @gid";

        /// <summary>
        /// Newest request first; ApplyModifyPass relies on this order when it picks the first row
        /// with ApplyType 2.
        /// </summary>
        private const String SQL_SELECT_FEE_MODIFY_BY_FEEID = "SELECT GID, TYPE, APPLYTYPE, REASON,FEEID,BSNO, FEENAME, CUSTOMERNAME, UNIT, UNITPRICE, " +
                 "QUANTITY, AMOUNT, CURRENCY,FRT,COMMISSIONRATE,EXCHANGERATE, ISADVANCEDPAY,AUDITUSER,AUDITTIME, " +
                 "APPLYUSER, APPLYTIME, APPLYSTATUS,REMARK  " +
                 "FROM ch_fee_modify WHERE FEEID = @fee_id AND APPLYSTATUS = @apply_status ORDER BY APPLYTIME DESC";

        /// <summary>
        /// Returns every request for the fee whatever its status, unordered, so a caller can test
        /// whether any request exists at all.
        /// </summary>
        private const String SQL_SELECT_FEE_MODIFY_BY_FEEID_EXIST = "SELECT GID, TYPE, APPLYTYPE, REASON,FEEID,BSNO, FEENAME, CUSTOMERNAME, UNIT, UNITPRICE, " +
                 "QUANTITY, AMOUNT, CURRENCY,FRT,COMMISSIONRATE,EXCHANGERATE, ISADVANCEDPAY,AUDITUSER,AUDITTIME, " +
                 "APPLYUSER, APPLYTIME, APPLYSTATUS,REMARK  " +
                 "FROM ch_fee_modify WHERE FEEID = @fee_id ";

        /// <summary>
        /// AUDITUSER and AUDITTIME are left out, so a new request carries no audit data until one
        /// of the status updates stamps it. APPLYTIME comes from the database server clock through
        /// getdate(), not from the entity. The 20 placeholders correspond one to one with
        /// GetApplyParameters.
        /// </summary>
        private const String SQL_INSERT_FEE_MODIFY = "INSERT INTO ch_fee_modify(GID, TYPE, APPLYTYPE, REASON,FEEID,BSNO, FEENAME, CUSTOMERNAME, UNIT, UNITPRICE, " +
                 "QUANTITY, AMOUNT, CURRENCY,FRT,COMMISSIONRATE,EXCHANGERATE,ISADVANCEDPAY, " +
                 "APPLYUSER, APPLYTIME, APPLYSTATUS,REMARK) VALUES (@gid,@type,@apply_type,@reason,@fee_id,@bsno,@fee_name,@customer_name,@unit,@unit_price," +
                 "@quantity,@amount,@currency,@frt,@commission_rate,@exchange_rate,@is_advanced_pay,@apply_user,getdate(),@apply_status,@remark)";

        private const String SQL_UPDATE_FEE_STATUS = "UPDATE ch_fee SET FEESTATUS = @fee_status WHERE GID = @fee_id";

        private const String SQL_UPDATE_FEE_MODIFY_STATUS = "UPDATE ch_fee_modify SET APPLYSTATUS = @apply_status,AUDITUSER = @audit_user,AUDITTIME = GETDATE() WHERE FEEID = @fee_id AND APPLYSTATUS = @previous_status";

        private const String SQL_UPDATE_FEE_MODIFY_PENDING_STATUS = "UPDATE ch_fee_modify SET APPLYSTATUS = @apply_status,AUDITUSER = @audit_user,AUDITTIME = GETDATE() WHERE FEEID = @fee_id AND APPLYSTATUS = @previous_status AND AUDITTIME IS NULL";

        /// <summary>
        /// Removes the fee itself; its ch_fee_modify rows are not deleted and remain visible to
        /// GetFeeModifyHistory.
        /// </summary>
        private const String SQL_DELETE_FEE = "DELETE FROM ch_fee WHERE GID = @fee_id";

        /// <summary>
        /// Full request history for one fee, newest first, without a status filter.
        /// </summary>
        private const String SQL_SELECT_FEE_MODIFY_HISTORY = " SELECT GID, TYPE, APPLYTYPE, REASON,FEEID,BSNO, FEENAME, CUSTOMERNAME, UNIT, UNITPRICE, " +
                 "QUANTITY, AMOUNT, CURRENCY,FRT,COMMISSIONRATE,EXCHANGERATE, ISADVANCEDPAY,AUDITUSER, AUDITTIME, " +
                 "APPLYUSER, APPLYTIME, APPLYSTATUS,REMARK  " +
                 "FROM ch_fee_modify WHERE FEEID = @fee_id ORDER BY APPLYTIME DESC ";

        #endregion
        #region 判断此应收应付是否有在ch_fee_modify等待修改或则删除记录
        /// <summary>
        /// 根据传入应收应付ID获取所有符合条件的记录,传入参数：应收应付ID
        /// </summary>
        /// <param name="tempFeeID">应收应付ID</param>
        /// <returns>返回IList</returns>
        public IList<FeeModifyEntity> GetExistFeeModify(String tempFeeID)
        {
            // The list stays empty when the fee has no request rows, so callers can check Count to
            // see whether any request exists.
            IList<FeeModifyEntity> tempFeeModifyList = new List<FeeModifyEntity>();

            SqlParameter parmt_fee_modify_fee_id = new SqlParameter(PARM_FEE_MODIFY_FEE_ID, SqlDbType.VarChar, 36);
            parmt_fee_modify_fee_id.Value = tempFeeID;

            // The reader sits in a using block, so it is released even if mapping a row throws.
            using (SqlDataReader dr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                SQL_SELECT_FEE_MODIFY_BY_FEEID_EXIST, parmt_fee_modify_fee_id))
            {
                try
                {
                    while (dr.Read())
                    {
                        FeeModifyEntity entity = new FeeModifyEntity();
                        // A column is read only when it is not DBNull; a null column leaves the
                        // entity property at whatever FeeModifyEntity initialises it to.
                        if (!dr.IsDBNull(0))
                        {
                            entity.GID = dr.GetString(0);
                        }
                        if (!dr.IsDBNull(1))
                        {
                            // The typed getters (GetInt32, GetDecimal, GetBoolean, GetDateTime)
                            // throw InvalidCastException if the column's SQL type does not match,
                            // so column types in ch_fee_modify and these calls must change
                            // together.
                            entity.Type = dr.GetInt32(1);
                        }
                        if (!dr.IsDBNull(2))
                        {
                            entity.ApplyType = dr.GetInt32(2);
                        }
                        if (!dr.IsDBNull(3))
                        {
                            entity.Reason = dr.GetString(3);
                        }
                        if (!dr.IsDBNull(4))
                        {
                            entity.FeeID = dr.GetString(4);
                        }
                        if (!dr.IsDBNull(5))
                        {
                            entity.BSNO = dr.GetString(5);
                        }
                        if (!dr.IsDBNull(6))
                        {
                            entity.FeeName = dr.GetString(6);
                        }
                        if (!dr.IsDBNull(7))
                        {
                            entity.CustomerName = dr.GetString(7);
                        }
                        if (!dr.IsDBNull(8))
                        {
                            entity.Unit = dr.GetString(8);
                        }
                        if (!dr.IsDBNull(9))
                        {
                            entity.UnitPrice = dr.GetDecimal(9);
                        }
                        if (!dr.IsDBNull(10))
                        {
                            entity.Quantity = dr.GetDecimal(10);
                        }
                        if (!dr.IsDBNull(11))
                        {
                            entity.Amount = dr.GetDecimal(11);
                        }
                        if (!dr.IsDBNull(12))
                        {
                            entity.Currency = dr.GetString(12);
                        }
                        if (!dr.IsDBNull(13))
                        {
                            entity.FRT = dr.GetString(13);
                        }
                        if (!dr.IsDBNull(14))
                        {
                            entity.CommissionRate = dr.GetDecimal(14);
                        }
                        if (!dr.IsDBNull(15))
                        {
                            entity.ExchangeRate = dr.GetDecimal(15);
                        }
                        if (!dr.IsDBNull(16))
                        {
                            // GetBoolean needs ISADVANCEDPAY to come back as a bit column.
                            entity.IsAdvancePay = dr.GetBoolean(16);
                        }
                        if (!dr.IsDBNull(17))
                        {
                            entity.AuditUser = dr.GetString(17);
                        }
                        if (!dr.IsDBNull(18))
                        {
                            // AUDITTIME stays null until an audit update stamps it, so requests
                            // not yet audited come back without AuditTime set.
                            entity.AuditTime = dr.GetDateTime(18);
                        }
                        if (!dr.IsDBNull(19))
                        {
                            entity.ApplyUser = dr.GetString(19);
                        }
                        if (!dr.IsDBNull(20))
                        {
                            entity.ApplyTime = dr.GetDateTime(20);
                        }
                        if (!dr.IsDBNull(21))
                        {
                            entity.ApplyStatus = dr.GetInt32(21);
                        }
                        if (!dr.IsDBNull(22))
                        {
                            entity.Remark = dr.GetString(22);
                        }

                        tempFeeModifyList.Add(entity);
                    }
                }
                catch (Exception eee)
                {
                    throw (eee);
                }
                finally
                {
                    dr.Dispose();
                }
            }
            return tempFeeModifyList;
        }
        #endregion

        #region 根据应收应付ID获取符合状态的ch_fee_modify记录
        /// <summary>
        /// 根据应收应付ID获取符合状态的ch_fee_modify记录
        /// </summary>
        /// <param name="tempFeeID"></param>
        /// <param name="tempApplyStatus"></param>
        /// <returns></returns>
        public IList<FeeModifyEntity> GetFeeModifyByFeeID(String tempFeeID, int tempApplyStatus)
        {
            // Unlike GetExistFeeModify, this filters on APPLYSTATUS and returns rows newest first;
            // a status with no matching rows yields an empty list.
            IList<FeeModifyEntity> tempFeeModifyList = new List<FeeModifyEntity>();

            // The status is bound as Int so it compares directly with APPLYSTATUS.
            SqlParameter[] parmtFeeModify = {
				new SqlParameter(PARM_FEE_MODIFY_FEE_ID, SqlDbType.VarChar, 36),
				new SqlParameter(PARM_FEE_MODIFY_APPLY_STATUS, SqlDbType.Int)};
            parmtFeeModify[0].Value = tempFeeID;
            parmtFeeModify[1].Value = tempApplyStatus;

            using (SqlDataReader dr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                SQL_SELECT_FEE_MODIFY_BY_FEEID, parmtFeeModify))
            {
                try
                {
                    while (dr.Read())
                    {
                        // Row mapping is the same as in GetExistFeeModify, ordinal for ordinal.
                        FeeModifyEntity entity = new FeeModifyEntity();
                        if (!dr.IsDBNull(0))
                        {
                            entity.GID = dr.GetString(0);
                        }
                        if (!dr.IsDBNull(1))
                        {
                            entity.Type = dr.GetInt32(1);
                        }
                        if (!dr.IsDBNull(2))
                        {
                            entity.ApplyType = dr.GetInt32(2);
                        }
                        if (!dr.IsDBNull(3))
                        {
                            entity.Reason = dr.GetString(3);
                        }
                        if (!dr.IsDBNull(4))
                        {
                            entity.FeeID = dr.GetString(4);
                        }
                        if (!dr.IsDBNull(5))
                        {
                            entity.BSNO = dr.GetString(5);
                        }
                        if (!dr.IsDBNull(6))
                        {
                            entity.FeeName = dr.GetString(6);
                        }
                        if (!dr.IsDBNull(7))
                        {
                            entity.CustomerName = dr.GetString(7);
                        }
                        if (!dr.IsDBNull(8))
                        {
                            entity.Unit = dr.GetString(8);
                        }
                        if (!dr.IsDBNull(9))
                        {
                            entity.UnitPrice = dr.GetDecimal(9);
                        }
                        if (!dr.IsDBNull(10))
                        {
                            entity.Quantity = dr.GetDecimal(10);
                        }
                        if (!dr.IsDBNull(11))
                        {
                            entity.Amount = dr.GetDecimal(11);
                        }
                        if (!dr.IsDBNull(12))
                        {
                            entity.Currency = dr.GetString(12);
                        }
                        if (!dr.IsDBNull(13))
                        {
                            entity.FRT = dr.GetString(13);
                        }
                        if (!dr.IsDBNull(14))
                        {
                            entity.CommissionRate = dr.GetDecimal(14);
                        }
                        if (!dr.IsDBNull(15))
                        {
                            entity.ExchangeRate = dr.GetDecimal(15);
                        }
                        if (!dr.IsDBNull(16))
                        {
                            entity.IsAdvancePay = dr.GetBoolean(16);
                        }
                        if (!dr.IsDBNull(17))
                        {
                            entity.AuditUser = dr.GetString(17);
                        }
                        if (!dr.IsDBNull(18))
                        {
                            entity.AuditTime = dr.GetDateTime(18);
                        }
                        if (!dr.IsDBNull(19))
                        {
                            entity.ApplyUser = dr.GetString(19);
                        }
                        if (!dr.IsDBNull(20))
                        {
                            entity.ApplyTime = dr.GetDateTime(20);
                        }
                        if (!dr.IsDBNull(21))
                        {
                            entity.ApplyStatus = dr.GetInt32(21);
                        }
                        if (!dr.IsDBNull(22))
                        {
                            entity.Remark = dr.GetString(22);
                        }

                        tempFeeModifyList.Add(entity);
                    }
                }
                catch (Exception eee)
                {
                    throw (eee);
                }
                finally
                {
                    dr.Dispose();
                }
            }
            return tempFeeModifyList;
        }
        #endregion

        #region 提交修改申请

        #region 参数赋值
        /// <summary>
        /// 参数
        /// </summary>
        /// <returns></returns>
        private SqlParameter[] GetAuditParameters()
        {
            // Builds 21 parameters that include audit user and audit time but no remark. Its index
            // order differs from GetApplyParameters, so index-based assignments written for one do
            // not fit the other.
            SqlParameter[] parmtFeeModify = {
				new SqlParameter(PARM_FEE_MODIFY_GID, SqlDbType.VarChar, 36),
			    new SqlParameter(PARM_FEE_MODIFY_TYPE, SqlDbType.Int),
			    new SqlParameter(PARM_FEE_MODIFY_APPLY_TYPE, SqlDbType.Int),
			    new SqlParameter(PARM_FEE_MODIFY_REASON, SqlDbType.VarChar, 100),
			    new SqlParameter(PARM_FEE_MODIFY_FEE_ID, SqlDbType.VarChar, 36),
                new SqlParameter(PARM_FEE_MODIFY_BSNO, SqlDbType.VarChar, 100),
			    new SqlParameter(PARM_FEE_MODIFY_FEE_NAME, SqlDbType.VarChar, 100),
			    new SqlParameter(PARM_FEE_MODIFY_CUSTOMER_NAME, SqlDbType.VarChar, 50),
			    new SqlParameter(PARM_FEE_MODIFY_UNIT, SqlDbType.VarChar, 20),
			    new SqlParameter(PARM_FEE_MODIFY_UNIT_PRICE, SqlDbType.Decimal, 18),
			    new SqlParameter(PARM_FEE_MODIFY_QUANTITY, SqlDbType.Decimal, 18),
			    new SqlParameter(PARM_FEE_MODIFY_AMOUNT, SqlDbType.Decimal, 18),
                 new SqlParameter(PARM_FEE_MODIFY_CURRENCY, SqlDbType.VarChar, 20),
			    new SqlParameter(PARM_FEE_MODIFY_FRT, SqlDbType.VarChar, 20),
			    new SqlParameter(PARM_FEE_MODIFY_COMMISSION_RATE, SqlDbType.Decimal, 18),
			    new SqlParameter(PARM_FEE_MODIFY_EXCHANGE_RATE, SqlDbType.Decimal, 18),
			    new SqlParameter(PARM_FEE_MODIFY_IS_ADVANCE_PAY, SqlDbType.Bit),
			    new SqlParameter(PARM_FEE_MODIFY_AUDIT_USER, SqlDbType.VarChar, 36),
			    new SqlParameter(PARM_FEE_MODIFY_AUDIT_TIME, SqlDbType.DateTime),
			    new SqlParameter(PARM_FEE_MODIFY_APPLY_USER, SqlDbType.VarChar, 36),
                 new SqlParameter(PARM_FEE_MODIFY_APPLY_STATUS,SqlDbType.Int)};
            return parmtFeeModify;
        }

        /// <summary>
        /// Returns a new array on every call because a SqlParameter can belong to only one
        /// command's parameter collection, and SqlClient throws if the same object is added to a
        /// second command. The insert methods assign by this index order: 17 apply user, 18 apply
        /// status, 19 remark.
        /// </summary>
        public SqlParameter[] GetApplyParameters()
        {
            SqlParameter[] parmtFeeModify = {
				new SqlParameter(PARM_FEE_MODIFY_GID, SqlDbType.VarChar, 36),
			    new SqlParameter(PARM_FEE_MODIFY_TYPE, SqlDbType.Int),
			    new SqlParameter(PARM_FEE_MODIFY_APPLY_TYPE, SqlDbType.Int),
			    new SqlParameter(PARM_FEE_MODIFY_REASON, SqlDbType.VarChar, 100),
			    new SqlParameter(PARM_FEE_MODIFY_FEE_ID, SqlDbType.VarChar, 36),
                new SqlParameter(PARM_FEE_MODIFY_BSNO, SqlDbType.VarChar, 100),
			    new SqlParameter(PARM_FEE_MODIFY_FEE_NAME, SqlDbType.VarChar, 100),
			    new SqlParameter(PARM_FEE_MODIFY_CUSTOMER_NAME, SqlDbType.VarChar, 50),
			    new SqlParameter(PARM_FEE_MODIFY_UNIT, SqlDbType.VarChar, 20),
			    new SqlParameter(PARM_FEE_MODIFY_UNIT_PRICE, SqlDbType.Decimal, 18),
			    new SqlParameter(PARM_FEE_MODIFY_QUANTITY, SqlDbType.Decimal, 18),
			    new SqlParameter(PARM_FEE_MODIFY_AMOUNT, SqlDbType.Decimal, 18),
                 new SqlParameter(PARM_FEE_MODIFY_CURRENCY, SqlDbType.VarChar, 20),
			    new SqlParameter(PARM_FEE_MODIFY_FRT, SqlDbType.VarChar, 20),
			    new SqlParameter(PARM_FEE_MODIFY_COMMISSION_RATE, SqlDbType.Decimal, 18),
			    new SqlParameter(PARM_FEE_MODIFY_EXCHANGE_RATE, SqlDbType.Decimal, 18),
			    new SqlParameter(PARM_FEE_MODIFY_IS_ADVANCE_PAY, SqlDbType.Bit),
			    new SqlParameter(PARM_FEE_MODIFY_APPLY_USER, SqlDbType.VarChar, 36),
                 new SqlParameter(PARM_FEE_MODIFY_APPLY_STATUS,SqlDbType.Int),
                 new SqlParameter(PARM_FEE_MODIFY_APPLY_REMARK,SqlDbType.VarChar,100)};
            return parmtFeeModify;
        }
        #endregion

        #region 申请插入数据
        /// <summary>
        /// 申请插入数据
        /// </summary>
        /// <param name="tempFeeModifyEntities"></param>
        /// <returns></returns>
        public int InsertApplyModify(IList<FeeModifyEntity> tempFeeModifyEntities)
        {
            // Returns 1 once the transaction commits; any failure reaches the caller as the
            // rethrown exception after rollback.
            int intRecordAffected = 0;

            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Each entity becomes one ch_fee_modify row; the inserts and the status update
                    // are passed trans so they belong to the transaction committed below.
                    foreach (FeeModifyEntity entity in tempFeeModifyEntities)
                    {
                        // A fresh parameter array per entity, since the previous row's parameters
                        // are still attached to the previous command.
                        SqlParameter[] parmtApplyModify = GetApplyParameters();
                        parmtApplyModify[0].Value = entity.GID;
                        parmtApplyModify[1].Value = entity.Type;
                        parmtApplyModify[2].Value = entity.ApplyType;
                        parmtApplyModify[3].Value = entity.Reason;
                        parmtApplyModify[4].Value = entity.FeeID;
                        parmtApplyModify[5].Value = entity.BSNO;
                        parmtApplyModify[6].Value = entity.FeeName;
                        parmtApplyModify[7].Value = entity.CustomerName;
                        parmtApplyModify[8].Value = entity.Unit;
                        parmtApplyModify[9].Value = entity.UnitPrice;
                        parmtApplyModify[10].Value = entity.Quantity;
                        parmtApplyModify[11].Value = entity.Amount;
                        parmtApplyModify[12].Value = entity.Currency;
                        parmtApplyModify[13].Value = entity.FRT;
                        parmtApplyModify[14].Value = entity.CommissionRate;
                        parmtApplyModify[15].Value = entity.ExchangeRate;
                        parmtApplyModify[16].Value = entity.IsAdvancePay;
                        parmtApplyModify[17].Value = entity.ApplyUser;
                        // ApplyStatus comes from the entity and is not fixed here; the audit
                        // methods act only on rows whose status is 1 or 2.
                        parmtApplyModify[18].Value = entity.ApplyStatus;
                        parmtApplyModify[19].Value = entity.Remark;

                        SqlHelper.ExecuteNonQuery(trans, CommandType.Text,
                        SQL_INSERT_FEE_MODIFY, parmtApplyModify);
                    }

                    // After all inserts the fee gets FEESTATUS 3, using only the first entity's
                    // FeeID, so every entity in the list is expected to belong to that one fee.
                    // With an empty list nothing is inserted and tempFeeModifyEntities[0] throws
                    // ArgumentOutOfRangeException, which the catch turns into a rollback and
                    // rethrow.
                    SqlParameter[] parmtFeeModify = {
				        new SqlParameter(PARM_FEE_STATUS, SqlDbType.Int),
				        new SqlParameter(PARM_FEE_MODIFY_FEE_ID, SqlDbType.VarChar, 36)};

                    parmtFeeModify[0].Value = 3;
                    parmtFeeModify[1].Value = tempFeeModifyEntities[0].FeeID;

                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text,
                        SQL_UPDATE_FEE_STATUS, parmtFeeModify);

                    // Commit comes only after both the inserts and the status update have
                    // succeeded.
                    trans.Commit();
                    intRecordAffected = 1;
                }
                catch (Exception eee)
                {
                    intRecordAffected = -1;
                    // Rollback undoes what the transaction has done before the error, then the
                    // caught exception is rethrown to the caller.
                    trans.Rollback();
                    intRecordAffected = -2;
                    throw (eee);
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }

            return intRecordAffected;
        }
        /// <summary>
        /// Single-request variant: inserts one ch_fee_modify row with the same 20-parameter layout
        /// and sets the fee's FEESTATUS to 4 rather than 3. Returns 1 after commit.
        /// </summary>
        public int InsertApplyModifyForDelete(FeeModifyEntity tempFeeModifyEntity)
        {
            int intRecordAffected = 0;

            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    SqlParameter[] parmtApplyModify = GetApplyParameters();
                    parmtApplyModify[0].Value = tempFeeModifyEntity.GID;
                    parmtApplyModify[1].Value = tempFeeModifyEntity.Type;
                    parmtApplyModify[2].Value = tempFeeModifyEntity.ApplyType;
                    parmtApplyModify[3].Value = tempFeeModifyEntity.Reason;
                    parmtApplyModify[4].Value = tempFeeModifyEntity.FeeID;
                    parmtApplyModify[5].Value = tempFeeModifyEntity.BSNO;
                    parmtApplyModify[6].Value = tempFeeModifyEntity.FeeName;
                    parmtApplyModify[7].Value = tempFeeModifyEntity.CustomerName;
                    parmtApplyModify[8].Value = tempFeeModifyEntity.Unit;
                    parmtApplyModify[9].Value = tempFeeModifyEntity.UnitPrice;
                    parmtApplyModify[10].Value = tempFeeModifyEntity.Quantity;
                    parmtApplyModify[11].Value = tempFeeModifyEntity.Amount;
                    parmtApplyModify[12].Value = tempFeeModifyEntity.Currency;
                    parmtApplyModify[13].Value = tempFeeModifyEntity.FRT;
                    parmtApplyModify[14].Value = tempFeeModifyEntity.CommissionRate;
                    parmtApplyModify[15].Value = tempFeeModifyEntity.ExchangeRate;
                    parmtApplyModify[16].Value = tempFeeModifyEntity.IsAdvancePay;
                    parmtApplyModify[17].Value = tempFeeModifyEntity.ApplyUser;
                    // As in InsertApplyModify, the inserted APPLYSTATUS is whatever the entity
                    // carries.
                    parmtApplyModify[18].Value = tempFeeModifyEntity.ApplyStatus;
                    parmtApplyModify[19].Value = tempFeeModifyEntity.Remark;

                    SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                    SQL_INSERT_FEE_MODIFY, parmtApplyModify);

                    SqlParameter[] parmtFeeModify = {
				        new SqlParameter(PARM_FEE_STATUS, SqlDbType.Int),
				        new SqlParameter(PARM_FEE_MODIFY_FEE_ID, SqlDbType.VarChar, 36)};

                    // FEESTATUS 4 sets this path apart from InsertApplyModify, which writes 3.
                    parmtFeeModify[0].Value = 4;
                    parmtFeeModify[1].Value = tempFeeModifyEntity.FeeID;

                    SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                        SQL_UPDATE_FEE_STATUS, parmtFeeModify);

                    trans.Commit();
                    intRecordAffected = 1;
                }
                catch (Exception eee)
                {
                    intRecordAffected = -1;
                    trans.Rollback();
                    intRecordAffected = -2;
                    throw (eee);
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }

            return intRecordAffected;
        }
        #endregion
        #endregion

        #region 查询待确认的记录
        /// <summary>
        /// 查询待确认的记录
        /// </summary>
        /// <returns></returns>
        public DataSet GetApplyListByCondition(string strSql)
        {
            // Runs the caller's SQL text exactly as given, with no parameters, and returns
            // SqlHelper's DataSet; the empty DataSet created first is simply replaced by that
            // result. The whole query, filter included, comes from the caller.
            DataSet ds = new DataSet();
            ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
            return ds;
        }
        #endregion

        #region 应收应付申请修改审核
        #region 审核拒绝
        /// <summary>
        /// 应收应付申请修改审核拒绝
        /// </summary>
        /// <param name="tempFeeID"></param>
        /// <param name="strAuditUser"></param>
        /// <returns></returns>
        public int ApplyModifyReject(String tempFeeID, string strAuditUser)
        {
            // Runs three statements for one fee: requests at status 1 go to 3, requests already at
            // 2 but never stamped go to 3, then the fee gets FEESTATUS 7. Returns 1 after commit.
            int intRecordAffected = 0;

            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    SqlParameter[] parmtFeeModify = {
				    new SqlParameter(PARM_FEE_MODIFY_APPLY_STATUS, SqlDbType.Int),
				    new SqlParameter(PARM_FEE_MODIFY_FEE_ID, SqlDbType.VarChar, 36),
                    new SqlParameter(PARM_FEE_PREVIOUS_STATUS, SqlDbType.Int),
                     new SqlParameter(PARM_FEE_MODIFY_AUDIT_USER, SqlDbType.VarChar, 36)};

                    // APPLYSTATUS becomes 3 only for rows still at the guard value bound just
                    // below.
                    parmtFeeModify[0].Value = 3;
                    parmtFeeModify[1].Value = tempFeeID;
                    //像这种状态较复杂的更新，最好使用状态值进行控制，不要使用应用层变量控制，
                    //确保事务的强一致性，减少应用层判断。
                    parmtFeeModify[2].Value = 1;
                    parmtFeeModify[3].Value = strAuditUser;

                    SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                        SQL_UPDATE_FEE_MODIFY_STATUS, parmtFeeModify);

                    SqlParameter[] parmtFeeModifys = {
				        new SqlParameter(PARM_FEE_MODIFY_APPLY_STATUS, SqlDbType.Int),
				        new SqlParameter(PARM_FEE_MODIFY_FEE_ID, SqlDbType.VarChar, 36),
                        new SqlParameter(PARM_FEE_PREVIOUS_STATUS,SqlDbType.Int),
                        new SqlParameter(PARM_FEE_MODIFY_AUDIT_USER,SqlDbType.VarChar, 36)};

                    // This second update catches rows already at 2 with a null AUDITTIME. Example:
                    // request A at 1, B at 2 with no audit time, C at 2 with an audit time; the
                    // first update moves A to 3 and stamps it, this one moves B to 3, and C is
                    // left at 2.
                    parmtFeeModifys[0].Value = 3;
                    parmtFeeModifys[1].Value = tempFeeID;
                    parmtFeeModifys[2].Value = 2;
                    parmtFeeModifys[3].Value = strAuditUser;

                    SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                        SQL_UPDATE_FEE_MODIFY_PENDING_STATUS, parmtFeeModifys);

                    SqlParameter[] parmtFeeModifyss = {
				        new SqlParameter(PARM_FEE_STATUS, SqlDbType.Int),
				        new SqlParameter(PARM_FEE_MODIFY_FEE_ID, SqlDbType.VarChar, 36)};

                    // The fee's FEESTATUS is set to 7 whether or not either update matched a
                    // request.
                    parmtFeeModifyss[0].Value = 7;
                    parmtFeeModifyss[1].Value = tempFeeID;

                    SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                        SQL_UPDATE_FEE_STATUS, parmtFeeModifyss);

                    trans.Commit();
                    intRecordAffected = 1;
                }
                catch (Exception eee)
                {
                    intRecordAffected = -1;
                    trans.Rollback();
                    intRecordAffected = -2;
                    throw (eee);
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }

            return intRecordAffected;
        }

        /// <summary>
        /// Unlike ApplyModifyReject, runs only the status-1 update, so requests already at 2 are
        /// not changed. The fee still ends with FEESTATUS 7, and the method returns 1 after commit.
        /// </summary>
        public int ApplyDeleteReject(string tempFeeID, string tempAuditUser)
        {
            int intRecordAffected = 0;
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    SqlParameter[] parmtFeeModify = {
				        new SqlParameter(PARM_FEE_MODIFY_APPLY_STATUS, SqlDbType.Int),
				        new SqlParameter(PARM_FEE_MODIFY_FEE_ID, SqlDbType.VarChar, 36),
                        new SqlParameter(PARM_FEE_PREVIOUS_STATUS,SqlDbType.Int),
                        new SqlParameter(PARM_FEE_MODIFY_AUDIT_USER,SqlDbType.VarChar,36)};

                    parmtFeeModify[0].Value = 3;
                    parmtFeeModify[1].Value = tempFeeID;
                    parmtFeeModify[2].Value = 1;
                    parmtFeeModify[3].Value = tempAuditUser;

                    SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                        SQL_UPDATE_FEE_MODIFY_STATUS, parmtFeeModify);

                    SqlParameter[] parmtFeeStatus = {
				        new SqlParameter(PARM_FEE_STATUS, SqlDbType.Int),
				        new SqlParameter(PARM_FEE_MODIFY_FEE_ID, SqlDbType.VarChar, 36)};

                    parmtFeeStatus[0].Value = 7;
                    parmtFeeStatus[1].Value = tempFeeID;

                    SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                        SQL_UPDATE_FEE_STATUS, parmtFeeStatus);

                    trans.Commit();
                    intRecordAffected = 1;
                }
                catch (Exception eee)
                {
                    intRecordAffected = -1;
                    trans.Rollback();
                    intRecordAffected = -2;
                    throw (eee);
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }

            return intRecordAffected;
        }
        #endregion

        #region 审核通过
        /// <summary>
        /// 应收应付申请修改审核通过
        /// </summary>
        /// <param name="tempFeeID"></param>
        /// <param name="tempAuditUserID"></param>
        /// <returns></returns>
        public int ApplyModifyPass(string tempFeeID, string tempAuditUserID)
        {
            // Approves the fee's pending requests and writes the requested values into ch_fee.
            // Steps: move status-1 requests to 2, stamp unaudited status-2 requests, reload all
            // status-2 requests, then update ch_fee from the newest one with ApplyType 2. Returns
            // 1 after commit.
            int intRecordAffected = 0;

            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    SqlParameter[] parmtFeeModify = {
				    new SqlParameter(PARM_FEE_MODIFY_APPLY_STATUS, SqlDbType.Int),
				    new SqlParameter(PARM_FEE_MODIFY_FEE_ID, SqlDbType.VarChar, 36),
                    new SqlParameter(PARM_FEE_PREVIOUS_STATUS, SqlDbType.Int),
                     new SqlParameter(PARM_FEE_MODIFY_AUDIT_USER, SqlDbType.VarChar, 36)};

                    // Requests at 1 become 2 and receive AUDITUSER and AUDITTIME, which also keeps
                    // them out of the AUDITTIME IS NULL update that follows.
                    parmtFeeModify[0].Value = 2;
                    parmtFeeModify[1].Value = tempFeeID;
                    parmtFeeModify[2].Value = 1;
                    parmtFeeModify[3].Value = tempAuditUserID;

                    SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                        SQL_UPDATE_FEE_MODIFY_STATUS, parmtFeeModify);

                    SqlParameter[] parmtFeeModifys = {
				        new SqlParameter(PARM_FEE_MODIFY_APPLY_STATUS, SqlDbType.Int),
				        new SqlParameter(PARM_FEE_MODIFY_FEE_ID, SqlDbType.VarChar, 36),
                        new SqlParameter(PARM_FEE_PREVIOUS_STATUS,SqlDbType.Int),
                        new SqlParameter(PARM_FEE_MODIFY_AUDIT_USER,SqlDbType.VarChar, 36)};

                    // Stamps requests that were already at 2 without an audit time; their status
                    // stays 2.
                    parmtFeeModifys[0].Value = 2;
                    parmtFeeModifys[1].Value = tempFeeID;
                    parmtFeeModifys[2].Value = 2;
                    parmtFeeModifys[3].Value = tempAuditUserID;

                    SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                        SQL_UPDATE_FEE_MODIFY_PENDING_STATUS, parmtFeeModifys);

                    // The reload goes through GetFeeModifyByFeeID, which runs its own
                    // SqlHelper.ExecuteReader on the connection string, so it relies on the two
                    // updates above having been executed first. Rows come back newest first.
                    FeeModifyDA feeModifyDA = new FeeModifyDA();
                    IList<FeeModifyEntity> feeModifyEntities = feeModifyDA.GetFeeModifyByFeeID(tempFeeID, 2);

                    string updateSql = string.Empty;
                    SqlParameter[] updateParms = null;

                    // At least two status-2 rows are required; fewer raises "No Modify Record",
                    // which the catch rolls back and rethrows. The count includes every status-2
                    // row of the fee, also ones stamped by earlier approvals. Example: Count 1
                    // throws; Count 2 or more goes on to the loop.
                    if (feeModifyEntities.Count >= 2)
                    {
                        foreach (FeeModifyEntity entity in feeModifyEntities)
                        {
                            // The first row with ApplyType 2 in newest-first order supplies the
                            // new values and the loop stops, so older ApplyType 2 rows are
                            // ignored. Example: rows newest first with ApplyType 1, 2, 2 skip the
                            // first, use the second, and never reach the third.
                            if (entity.ApplyType == 2)
                            {
                                // Overwrites name, customer, unit, unit price, quantity, amount,
                                // currency, both rates, remark and FEEFRT, and resets FEESTATUS;
                                // the request's BSNO and IsAdvancePay are not written.
                                updateSql = "UPDATE ch_fee SET FEENAME = @fee_name,CUSTOMERNAME = @customer_name,UNIT = @unit, " +
                                            "FEESTATUS = @fee_status,UNITPRICE = @unit_price,QUANTITY = @quantity,AMOUNT = @amount, " +
                                            "CURRENCY = @currency,EXCHANGERATE = @exchange_rate,COMMISSIONRATE = @commission_rate,REMARK = @remark,FEEFRT = @frt WHERE GID = @fee_id";
                                // These parameters take their SQL types from the values. The ??
                                // String.Empty fallbacks give every text parameter a value,
                                // because a parameter whose Value is null is not sent and the
                                // command fails; a null field in the request therefore becomes an
                                // empty string in ch_fee.
                                updateParms = new SqlParameter[] {
                                    new SqlParameter(PARM_FEE_MODIFY_FEE_NAME, entity.FeeName ?? String.Empty),
                                    new SqlParameter(PARM_FEE_MODIFY_CUSTOMER_NAME, entity.CustomerName ?? String.Empty),
                                    new SqlParameter(PARM_FEE_MODIFY_UNIT, entity.Unit ?? String.Empty),
                                    new SqlParameter(PARM_FEE_STATUS, (object)0),
                                    new SqlParameter(PARM_FEE_MODIFY_UNIT_PRICE, entity.UnitPrice),
                                    new SqlParameter(PARM_FEE_MODIFY_QUANTITY, entity.Quantity),
                                    new SqlParameter(PARM_FEE_MODIFY_AMOUNT, entity.Amount),
                                    new SqlParameter(PARM_FEE_MODIFY_CURRENCY, entity.Currency ?? String.Empty),
                                    new SqlParameter(PARM_FEE_MODIFY_EXCHANGE_RATE, entity.ExchangeRate),
                                    new SqlParameter(PARM_FEE_MODIFY_COMMISSION_RATE, entity.CommissionRate),
                                    new SqlParameter(PARM_FEE_MODIFY_APPLY_REMARK, entity.Remark ?? String.Empty),
                                    new SqlParameter(PARM_FEE_MODIFY_FRT, entity.FRT ?? String.Empty),
                                    new SqlParameter(PARM_FEE_MODIFY_FEE_ID, tempFeeID ?? String.Empty)};
                                break;
                            }
                        }

                    }
                    else 
                    {
                        throw (new Exception("No Modify Record"));
                    }

                    // The ch_fee update runs last, after the reload, so ch_fee changes only when
                    // enough status-2 requests were found.
                    SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                        updateSql, updateParms);

                    trans.Commit();
                    intRecordAffected = 1;
                }
                catch (Exception eee)
                {
                    intRecordAffected = -1;
                    trans.Rollback();
                    intRecordAffected = -2;
                    throw (eee);
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }

            return intRecordAffected;
        }

        /// <summary>
        /// 应收应付申请删除审核通过-删除应收应付记录并更新ch_fee_modify状态
        /// </summary>
        /// <param name="tempFeeID"></param>
        /// <param name="tempAuditUserID"></param>
        /// <returns></returns>
        public int ApplyDeletePass(string tempFeeID, string tempAuditUserID)
        {
            // Approves a delete request: requests at status 1 become 2 with an audit stamp, then
            // the fee row is deleted from ch_fee. Unlike ApplyModifyPass, requests already at 2
            // are not stamped. Returns 1 after commit.
            int intRecordAffected = 0;

            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    SqlParameter[] parmtFeeModify = {
				        new SqlParameter(PARM_FEE_MODIFY_APPLY_STATUS, SqlDbType.Int),
				        new SqlParameter(PARM_FEE_MODIFY_FEE_ID, SqlDbType.VarChar, 36),
                        new SqlParameter(PARM_FEE_PREVIOUS_STATUS,SqlDbType.Int),
                        new SqlParameter(PARM_FEE_MODIFY_AUDIT_USER,SqlDbType.VarChar, 36)};

                    parmtFeeModify[0].Value = 2;
                    parmtFeeModify[1].Value = tempFeeID;
                    parmtFeeModify[2].Value = 1;
                    parmtFeeModify[3].Value = tempAuditUserID;

                    SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                        SQL_UPDATE_FEE_MODIFY_STATUS, parmtFeeModify);

                    // The fee GID for SQL_DELETE_FEE, bound through the @fee_id name that
                    // statement uses.
                    SqlParameter parmFEEIDFrom = new SqlParameter(PARM_FEE_MODIFY_FEE_ID, SqlDbType.VarChar, 36);
                    parmFEEIDFrom.Value = tempFeeID;

                    SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                        SQL_DELETE_FEE, parmFEEIDFrom);

                    trans.Commit();
                    intRecordAffected = 1;
                }
                catch (Exception eee)
                {
                    intRecordAffected = -1;
                    trans.Rollback();
                    intRecordAffected = -2;
                    throw (eee);
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }

            return intRecordAffected;
        }
        #endregion


        #endregion
        #region 历史申请记录查询
        /// <summary>
        /// 查询历史记录
        /// </summary>
        /// <returns></returns>
        public IList<FeeModifyEntity> GetFeeModifyHistory(string tempFeeID)
        {
            // Returns every request of the fee, all statuses, newest first; the list is empty when
            // there are none.
            IList<FeeModifyEntity> tempFeeModifyList = new List<FeeModifyEntity>();

            SqlParameter[] parmtFeeModify = {
				new SqlParameter(PARM_FEE_MODIFY_FEE_ID, SqlDbType.VarChar, 36)
                                           };
            parmtFeeModify[0].Value = tempFeeID;

            using (SqlDataReader dr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                SQL_SELECT_FEE_MODIFY_HISTORY, parmtFeeModify))
            {
                try
                {
                    while (dr.Read())
                    {
                        // Same ordinal-by-ordinal mapping as the other two readers.
                        FeeModifyEntity entity = new FeeModifyEntity();
                        if (!dr.IsDBNull(0))
                        {
                            entity.GID = dr.GetString(0);
                        }
                        if (!dr.IsDBNull(1))
                        {
                            entity.Type = dr.GetInt32(1);
                        }
                        if (!dr.IsDBNull(2))
                        {
                            entity.ApplyType = dr.GetInt32(2);
                        }
                        if (!dr.IsDBNull(3))
                        {
                            entity.Reason = dr.GetString(3);
                        }
                        if (!dr.IsDBNull(4))
                        {
                            entity.FeeID = dr.GetString(4);
                        }
                        if (!dr.IsDBNull(5))
                        {
                            entity.BSNO = dr.GetString(5);
                        }
                        if (!dr.IsDBNull(6))
                        {
                            entity.FeeName = dr.GetString(6);
                        }
                        if (!dr.IsDBNull(7))
                        {
                            entity.CustomerName = dr.GetString(7);
                        }
                        if (!dr.IsDBNull(8))
                        {
                            entity.Unit = dr.GetString(8);
                        }
                        if (!dr.IsDBNull(9))
                        {
                            entity.UnitPrice = dr.GetDecimal(9);
                        }
                        if (!dr.IsDBNull(10))
                        {
                            entity.Quantity = dr.GetDecimal(10);
                        }
                        if (!dr.IsDBNull(11))
                        {
                            entity.Amount = dr.GetDecimal(11);
                        }
                        if (!dr.IsDBNull(12))
                        {
                            entity.Currency = dr.GetString(12);
                        }
                        if (!dr.IsDBNull(13))
                        {
                            entity.FRT = dr.GetString(13);
                        }
                        if (!dr.IsDBNull(14))
                        {
                            entity.CommissionRate = dr.GetDecimal(14);
                        }
                        if (!dr.IsDBNull(15))
                        {
                            entity.ExchangeRate = dr.GetDecimal(15);
                        }
                        if (!dr.IsDBNull(16))
                        {
                            entity.IsAdvancePay = dr.GetBoolean(16);
                        }
                        if (!dr.IsDBNull(17))
                        {
                            entity.AuditUser = dr.GetString(17);
                        }
                        if (!dr.IsDBNull(18))
                        {
                            entity.AuditTime = dr.GetDateTime(18);
                        }
                        if (!dr.IsDBNull(19))
                        {
                            entity.ApplyUser = dr.GetString(19);
                        }
                        if (!dr.IsDBNull(20))
                        {
                            entity.ApplyTime = dr.GetDateTime(20);
                        }
                        if (!dr.IsDBNull(21))
                        {
                            entity.ApplyStatus = dr.GetInt32(21);
                        }
                        if (!dr.IsDBNull(22))
                        {
                            entity.Remark = dr.GetString(22);
                        }

                        tempFeeModifyList.Add(entity);
                    }
                }
                catch (Exception eee)
                {
                    throw (eee);
                }
                finally
                {
                    dr.Dispose();
                }
            }
            return tempFeeModifyList;

        }
        #endregion

    }
}
