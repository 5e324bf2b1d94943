/*
 * Reads and writes rows of the ch_fee_recvamount table, where each row is one received amount.
 * Every method opens its own connection from SqlHelper.ConnectionStringLocalTransaction and runs
 * one fixed SQL text through SqlHelper. Insert, update and delete bind values from a
 * ReceiveAmountEntity or a GID to parameters named by the constants below, and the lookup maps
 * result columns back onto a new entity by position. No state is shared between calls except these
 * constants. On any error the caught exception is rethrown, so a caller sees success as 1 and
 * failure as an exception.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using WebSqlHelper;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// 描述: 收款金额(应收账款) 的DataAccess.
    /// </summary>
    public class ReceiveAmountDA
    {       
        //收款金额表中常量
        private const string PARM_CH_FEE_RECVAMOUNT_GID = "@gid";
        /// <summary>
        /// Each name here must match a placeholder in the SQL texts below exactly, because
        /// SqlParameter binds to the statement by name and not by position in the array.
        /// </summary>
        private const string PARM_CH_FEE_RECVAMOUNT_DESCRIPTION = "@description";
        private const string PARM_CH_FEE_RECVAMOUNT_CLIENT_ID = "@client_id";
        private const string PARM_CH_FEE_RECVAMOUNT_CURRENCY = "@currency";
        private const string PARM_CH_FEE_RECVAMOUNT_RECVAMOUNT = "@recv_amount";
        private const string PARM_CH_FEE_RECVAMOUNT_CREATE_USER = "@create_user";
        private const string PARM_CH_FEE_RECVAMOUNT_CREATE_TIME = "@create_time";
        private const string PARM_CH_FEE_RECVAMOUNT_MODIFIED_USER = "@modified_user";
        private const string PARM_CH_FEE_RECVAMOUNT_MODIFIED_TIME = "@modified_time";
        private const string PARM_CH_FEE_RECVAMOUNT_DO_AMOUNT = "@do_amount";
        private const string PARM_CH_FEE_RECVAMOUNT_SETTLE_TIME = "@settle_time";
        private const string PARM_CH_FEE_RECVAMOUNT_SETTLE_USER = "@settle_user";
        private const string PARM_CH_FEE_RECVAMOUNT_REMARK = "@remark";
        private const string PARM_CH_FEE_RECVAMOUNT_IS_DELETE = "@is_delete";
        private const string PARM_CH_FEE_RECVAMOUNT_DELETE_USER = "@delete_user";
        private const string PARM_CH_FEE_RECVAMOUNT_DELETE_TIME = "@delete_time";
        private const string PARM_CH_FEE_RECVAMOUNT_IS_FINISH = "@is_finish";
        private const string PARM_CH_FEE_RECVAMOUNT_BANK = "@bank";
        private const string PARM_CH_FEE_RECVAMOUNT_ACCOUNT = "@account";
        private const string PARM_CH_FEE_RECVAMOUNT_COMPANY_ID = "@company_id";
        private const string PARM_CH_FEE_RECVAMOUNT_SETTLE_TYPE = "@settle_type";
        private const string PARM_CH_FEE_RECVAMOUNT_VOUCHER_NO = "@voucher_no";
        private const string PARM_CH_FEE_RECVAMOUNT_NO = "@no";
 

        //SQL新增,修改,删除,查询 ch_fee_recvamount
        //自定义条件查询ch_fee_recvamount
        private const string SQL_SELECT_CH_FEE_RECVAMOUNT_BY_GID =
            " SELECT  GID, DESCRIPTION, CLIENTID, CURRENCY, RECVAMOUNT, CREATEUSER, CREATETIME, MODIFIEDUSER, MODIFIEDTIME, DOAMOUNT," +
            " SETTLETIME,   SETTLEUSER, REMARK, ISNULL(ISDELETE,0), DELETEUSER, DELETETIME, ISNULL(ISFINISH,0), BANK, ACCOUNT, COMPANYID,SETTLETYPE,VOUCHERNO,NO" +
            " FROM ch_fee_recvamount WHERE GID = @gid ";
        //新增ch_fee_recvamount
        private const string SQL_INSERT_CH_FEE_RECVAMOUNT =
            " INSERT INTO ch_fee_recvamount(GID, DESCRIPTION, CLIENTID," +
            " CURRENCY, RECVAMOUNT, CREATEUSER, CREATETIME,REMARK,BANK,ACCOUNT,COMPANYID,SETTLETYPE,VOUCHERNO,NO) " +
            " VALUES (@gid,@description,@client_id,@currency,@recv_amount,@create_user,@create_time,@remark,@bank,@account,@company_id,@settle_type,@voucher_no,@no) ";
        //修改ch_fee_recvamount
        private const string SQL_UPDATE_CH_FEE_RECVAMOUNT =
            " UPDATE ch_fee_recvamount SET DESCRIPTION = @description," +
        "CLIENTID = @client_id,CURRENCY = @currency,RECVAMOUNT = @recv_amount,REMARK = @remark, " +
        " BANK = @bank,ACCOUNT = @account,COMPANYID = @company_id,SETTLETYPE = @settle_type,VOUCHERNO = @voucher_no," +
        "MODIFIEDUSER = @modified_user,MODIFIEDTIME = GETDATE(),CREATETIME = @create_time " +
        " WHERE GID = @gid ";
        //删除ch_fee_recvamount
        private const string SQL_DELETE_CH_FEE_RECVAMOUNT_BY_GID =
            " DELETE FROM ch_fee_recvamount WHERE GID = @gid ";


        // 获取服务器当前时间
        private const string SQL_SELECT_SERVER_TIME = 
            " SELECT GETDATE() ";

        
                       
        /// <summary>
        /// 修改收款金额
        /// </summary>
        /// <param name="tempReceiveAmountEntity">收款金额实体</param>
        /// <returns>-1：失败；1：成功</returns>
        public int UpdateReceiveAmount(ReceiveAmountEntity tempReceiveAmountEntity) 
        {
            // Stays 0 only if an exception escapes before the try block, and becomes 1 once the
            // statement has run.
            int result = 0;
            // The connection is handed to SqlHelper and disposed when the using block ends,
            // including when the catch rethrows.
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                // Array positions matter only for the index-based value assignments that follow.
                // There is no @create_user, so CREATEUSER keeps its stored value, and MODIFIEDTIME
                // comes from GETDATE() in the SQL, so it has no parameter.
                SqlParameter[] parms = new SqlParameter[] {
                    new SqlParameter(PARM_CH_FEE_RECVAMOUNT_GID, SqlDbType.VarChar, 36),
                    new SqlParameter(PARM_CH_FEE_RECVAMOUNT_DESCRIPTION, SqlDbType.VarChar, 200),
                    new SqlParameter(PARM_CH_FEE_RECVAMOUNT_CLIENT_ID, SqlDbType.VarChar, 36),
                    new SqlParameter(PARM_CH_FEE_RECVAMOUNT_CURRENCY, SqlDbType.VarChar, 20),
                    new SqlParameter(PARM_CH_FEE_RECVAMOUNT_RECVAMOUNT, SqlDbType.Decimal, 20),
                    new SqlParameter(PARM_CH_FEE_RECVAMOUNT_MODIFIED_USER, SqlDbType.VarChar, 36),
                    new SqlParameter(PARM_CH_FEE_RECVAMOUNT_REMARK, SqlDbType.VarChar, 300),
                    new SqlParameter(PARM_CH_FEE_RECVAMOUNT_BANK, SqlDbType.VarChar, 200),
                    new SqlParameter(PARM_CH_FEE_RECVAMOUNT_ACCOUNT, SqlDbType.VarChar, 200),
                    new SqlParameter(PARM_CH_FEE_RECVAMOUNT_COMPANY_ID, SqlDbType.VarChar, 36),
                    new SqlParameter(PARM_CH_FEE_RECVAMOUNT_SETTLE_TYPE, SqlDbType.Int),
                    new SqlParameter(PARM_CH_FEE_RECVAMOUNT_VOUCHER_NO, SqlDbType.VarChar, 100),
                    new SqlParameter(PARM_CH_FEE_RECVAMOUNT_CREATE_TIME, SqlDbType.DateTime)
                };
                // Indices 0 to 12 must follow the order of the array above; swapping two entries
                // would put, for example, a bank name into the account column.
                parms[0].Value = tempReceiveAmountEntity.GID;
                parms[1].Value = tempReceiveAmountEntity.Description;
                parms[2].Value = tempReceiveAmountEntity.ClientID;
                parms[3].Value = tempReceiveAmountEntity.Currency;
                // This Decimal parameter carries the amount received, written to RECVAMOUNT.
                parms[4].Value = tempReceiveAmountEntity.ReceiveAmount;
                parms[5].Value = tempReceiveAmountEntity.ModifiedUser;
                parms[6].Value = tempReceiveAmountEntity.Remark;
                parms[7].Value = tempReceiveAmountEntity.Bank;
                parms[8].Value = tempReceiveAmountEntity.Account;
                parms[9].Value = tempReceiveAmountEntity.CompanyID;
                parms[10].Value = tempReceiveAmountEntity.SettleType;
                parms[11].Value = tempReceiveAmountEntity.VoucherNO;
                // The update writes CREATETIME from the entity, so the entity should be loaded
                // first, for example through GetRecvAmountByGID, or the stored creation time is
                // replaced by whatever the entity holds.
                parms[12].Value = tempReceiveAmountEntity.CreateTime;

                // 执行SQL语句
                try
                {
                    // The affected row count is not read, so a GID that matches no row still leads
                    // to a result of 1.
                    SqlHelper.ExecuteNonQuery(conn, CommandType.Text, SQL_UPDATE_CH_FEE_RECVAMOUNT, parms);
                    result = 1;//成功
                }
                catch (Exception ex)
                {
                    result = -1;
                    // Rethrowing means the -1 set above does not reach the caller; the exception
                    // does.
                    throw ex;
                }
            }
            return result;
        }

        /// <summary>
        /// 新增收款
        /// </summary>
        /// <param name="tempReceiveAmountEntity">收款金额实体</param>
        /// <returns>1:"成功" ;-1:"失败"</returns>
        public int InsertReceiveAmount(ReceiveAmountEntity tempReceiveAmountEntity)
        {
            // Same pattern as the update: 0 before execution, 1 after a completed insert.
            int result = 0;
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                // Fourteen parameters match the fourteen columns in the INSERT text. MODIFIED*,
                // DOAMOUNT, SETTLE*, ISDELETE, DELETE* and ISFINISH are not supplied, so their
                // starting values are decided by the table.
                SqlParameter[] parms = new SqlParameter[] {
                    new SqlParameter(PARM_CH_FEE_RECVAMOUNT_GID, SqlDbType.VarChar, 36),
                    new SqlParameter(PARM_CH_FEE_RECVAMOUNT_DESCRIPTION, SqlDbType.VarChar, 200),
                    new SqlParameter(PARM_CH_FEE_RECVAMOUNT_CLIENT_ID, SqlDbType.VarChar, 36),
                    new SqlParameter(PARM_CH_FEE_RECVAMOUNT_CURRENCY, SqlDbType.VarChar, 20),
                    new SqlParameter(PARM_CH_FEE_RECVAMOUNT_RECVAMOUNT, SqlDbType.Decimal, 20),
                    new SqlParameter(PARM_CH_FEE_RECVAMOUNT_CREATE_USER, SqlDbType.VarChar, 36),
                    new SqlParameter(PARM_CH_FEE_RECVAMOUNT_REMARK, SqlDbType.VarChar, 300),
                    new SqlParameter(PARM_CH_FEE_RECVAMOUNT_BANK, SqlDbType.VarChar, 200),
                    new SqlParameter(PARM_CH_FEE_RECVAMOUNT_ACCOUNT, SqlDbType.VarChar, 200),
                    new SqlParameter(PARM_CH_FEE_RECVAMOUNT_COMPANY_ID, SqlDbType.VarChar, 36),
                    new SqlParameter(PARM_CH_FEE_RECVAMOUNT_SETTLE_TYPE, SqlDbType.Int),
                    new SqlParameter(PARM_CH_FEE_RECVAMOUNT_VOUCHER_NO, SqlDbType.VarChar, 100),
                    new SqlParameter(PARM_CH_FEE_RECVAMOUNT_CREATE_TIME, SqlDbType.DateTime),
                    new SqlParameter(PARM_CH_FEE_RECVAMOUNT_NO, SqlDbType.VarChar, 30)
                };
                // The caller supplies the GID; the insert does not generate one.
                parms[0].Value = tempReceiveAmountEntity.GID;
                parms[1].Value = tempReceiveAmountEntity.Description;
                parms[2].Value = tempReceiveAmountEntity.ClientID;
                parms[3].Value = tempReceiveAmountEntity.Currency;
                parms[4].Value = tempReceiveAmountEntity.ReceiveAmount;
                // Index 5 is @create_user here, whereas in the update the same index holds
                // @modified_user.
                parms[5].Value = tempReceiveAmountEntity.CreateUser;
                parms[6].Value = tempReceiveAmountEntity.Remark;
                parms[7].Value = tempReceiveAmountEntity.Bank;
                parms[8].Value = tempReceiveAmountEntity.Account;
                parms[9].Value = tempReceiveAmountEntity.CompanyID;
                parms[10].Value = tempReceiveAmountEntity.SettleType;
                parms[11].Value = tempReceiveAmountEntity.VoucherNO;
                // The creation time comes from the entity rather than from GETDATE();
                // GetServerDateTime below can provide a server-clock value for it.
                parms[12].Value = tempReceiveAmountEntity.CreateTime;
                // NO is bound as VarChar 30.
                parms[13].Value = tempReceiveAmountEntity.NO;

                // 执行SQL语句
                try
                {
                    // Any database error raised by the INSERT comes out of this call and is
                    // rethrown below.
                    SqlHelper.ExecuteNonQuery(conn, CommandType.Text, SQL_INSERT_CH_FEE_RECVAMOUNT, parms);
                    result = 1;//成功
                }
                catch (Exception ex)
                {
                    result = -1;
                    // The exception propagates, so the caller never receives -1.
                    throw ex;
                }
            }
            return result;
        }


        /// <summary>
        ///  根据GID查询收款金额
        /// </summary>
        /// <param name="tempRecvAmountGID">收款金额GID</param>
        /// <returns>收款金额实体</returns>
        public ReceiveAmountEntity GetRecvAmountByGID(string tempRecvAmountGID)
        {
            // GIDs are bound as VarChar 36 here, the same as in the insert, update and delete.
            SqlParameter parm = new SqlParameter(PARM_CH_FEE_RECVAMOUNT_GID, SqlDbType.VarChar, 36);
            parm.Value = tempRecvAmountGID;

            // Stays null when no row matches the GID, so callers must check for null before using
            // the result.
            ReceiveAmountEntity recvamount = null;
            // Disposing the reader at the end of the using block releases it even when mapping
            // throws.
            using (SqlDataReader sqlReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction,
                CommandType.Text, SQL_SELECT_CH_FEE_RECVAMOUNT_BY_GID, parm))
            {
                try
                {
                    // A new entity is built for each row read, so if several rows shared a GID
                    // only the last one would be returned.
                    while (sqlReader.Read())
                    {
                        recvamount = new ReceiveAmountEntity();

                        // GetString and the other typed getters throw on a database NULL, so each
                        // column is checked first and a NULL leaves the entity property at its
                        // default value.
                        if (!sqlReader.IsDBNull(0))
                        {
                            // Column indices follow the SELECT list: 0 is GID, 1 is DESCRIPTION,
                            // and so on up to 22 for NO. Adding or reordering columns in the SQL
                            // text means shifting every index below.
                            recvamount.GID = sqlReader.GetString(0);
                        }

                        if (!sqlReader.IsDBNull(1))
                        {
                            recvamount.Description = sqlReader.GetString(1);
                        }

                        if (!sqlReader.IsDBNull(2))
                        {
                            recvamount.ClientID = sqlReader.GetString(2);
                        }

                        if (!sqlReader.IsDBNull(3))
                        {
                            recvamount.Currency = sqlReader.GetString(3);
                        }

                        if (!sqlReader.IsDBNull(4))
                        {
                            // GetDecimal expects RECVAMOUNT to be stored as a decimal type; a
                            // float column would make it throw.
                            recvamount.ReceiveAmount = sqlReader.GetDecimal(4);
                        }

                        if (!sqlReader.IsDBNull(5))
                        {
                            recvamount.CreateUser = sqlReader.GetString(5);
                        }

                        if (!sqlReader.IsDBNull(6))
                        {
                            // CREATETIME is read back here, which is what the update later writes
                            // back unchanged when the entity round-trips.
                            recvamount.CreateTime = sqlReader.GetDateTime(6);
                        }

                        if (!sqlReader.IsDBNull(7))
                        {
                            recvamount.ModifiedUser = sqlReader.GetString(7);
                        }

                        if (!sqlReader.IsDBNull(8))
                        {
                            recvamount.ModifiedTime = sqlReader.GetDateTime(8);
                        }

                        if (!sqlReader.IsDBNull(9))
                        {
                            // DOAMOUNT is only read by this class; none of its statements write
                            // it.
                            recvamount.DoAmount = sqlReader.GetDecimal(9);
                        }

                        if (!sqlReader.IsDBNull(10))
                        {
                            recvamount.SettleTime = sqlReader.GetDateTime(10);
                        }

                        if (!sqlReader.IsDBNull(11))
                        {
                            recvamount.SettleUser = sqlReader.GetString(11);
                        }

                        if (!sqlReader.IsDBNull(12))
                        {
                            recvamount.Remark = sqlReader.GetString(12);
                        }

                        if (!sqlReader.IsDBNull(13))
                        {
                            // Column 13 is ISNULL(ISDELETE,0), so it is never NULL and a missing
                            // flag reads as false. GetBoolean expects the column to be a bit.
                            recvamount.IsDelete = sqlReader.GetBoolean(13);
                        }

                        if (!sqlReader.IsDBNull(14))
                        {
                            recvamount.DeleteUser = sqlReader.GetString(14);
                        }

                        if (!sqlReader.IsDBNull(15))
                        {
                            recvamount.DeleteTime = sqlReader.GetDateTime(15);
                        }

                        if (!sqlReader.IsDBNull(16))
                        {
                            // Column 16 is likewise wrapped in ISNULL, so IsFinish is false when
                            // ISFINISH is NULL.
                            recvamount.IsFinish = sqlReader.GetBoolean(16);
                        }

                        if (!sqlReader.IsDBNull(17))
                        {
                            recvamount.Bank = sqlReader.GetString(17);
                        }

                        if (!sqlReader.IsDBNull(18))
                        {
                            recvamount.Account = sqlReader.GetString(18);
                        }
                        if (!sqlReader.IsDBNull(19))
                        {
                            recvamount.CompanyID = sqlReader.GetString(19);
                        }
                        if (!sqlReader.IsDBNull(20))
                        {
                            // GetInt32 matches the Int type used when SETTLETYPE is written.
                            recvamount.SettleType = sqlReader.GetInt32(20);
                        }
                        if (!sqlReader.IsDBNull(21))
                        {
                            recvamount.VoucherNO = sqlReader.GetString(21);
                        }
                        if (!sqlReader.IsDBNull(22))
                        {
                            // Index 22 is the last column in the SELECT list.
                            recvamount.NO = sqlReader.GetString(22);
                        }
                    }
                }
                catch(Exception exp)
                {
                    // The mapping error is rethrown after the using block has disposed the reader.
                    throw exp;
                }
            }

            // Returns either null or the entity built from the last row read.
            return recvamount;
        }

        //根据传递的sql从数据库中读取数据
        public DataSet GetExcuteSql(string strSql)
        {
            // The empty DataSet made here is replaced by the one SqlHelper returns.
            DataSet ds = new DataSet();
            // strSql is run as given, with no parameters, so any values must already be in the
            // text; the DataSet holds one table for each result set the text produces.
            ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
            return ds;
        }

        /// <summary>
        /// 根据GID删除收款金额
        /// </summary>
        /// <param name="tempReceiveAmountGID">收款金额GID</param>
        /// <returns>-1：失败；1：成功</returns>
        public int DeleteRecvAmountByGID(string tempReceiveAmountGID)
        {
            // Same result pattern as the insert: 1 after the statement runs, and failures leave by
            // exception.
            int result = 0;
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // This removes the row outright; it does not set the ISDELETE, DELETEUSER or
                    // DELETETIME columns.
                    SqlParameter parm = new SqlParameter(PARM_CH_FEE_RECVAMOUNT_GID, SqlDbType.VarChar, 36);
                    parm.Value = tempReceiveAmountGID;                    

                    // The affected row count is ignored, so deleting a GID that does not exist
                    // still gives 1.
                    SqlHelper.ExecuteNonQuery(conn, CommandType.Text, SQL_DELETE_CH_FEE_RECVAMOUNT_BY_GID, parm);
                    result = 1;//成功
                }
                catch (Exception ex)
                {
                    result = -1;
                    // The exception is rethrown, so -1 is not returned.
                    throw ex;
                }
            }
            return result;
        }

        /// <summary>
        /// 获取服务器当前时间
        /// </summary>
        /// <returns>服务器当前时间</returns>
        public DateTime GetServerDateTime()
        {
            // MinValue is only a starting value; it is always overwritten unless the query throws.
            DateTime serverDateTime = DateTime.MinValue;

            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                // GETDATE() returns the database server's clock rather than this machine's, and
                // its result is never NULL, so the direct cast to DateTime holds. Casting null to
                // SqlParameter[] selects the ExecuteScalar overload that takes a parameter array,
                // with no parameters.
                serverDateTime = (DateTime)SqlHelper.ExecuteScalar(conn, CommandType.Text, 
                    SQL_SELECT_SERVER_TIME, (SqlParameter[])null);
            }

            // Returns the server time read above.
            return serverDateTime;
        }


    }
}
