/*
 * Keeps the cheque table and the cheque book in step: issuing a cheque inserts it and marks its
 * number as made out, and repealing one flags it as deleted and marks the number as not made out,
 * each pair in one transaction. Reads and plain edits touch only the cheque table. Write methods
 * fold their outcome into 1 or -1, and only SqlException is caught.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.DataAccess;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// Data access for the cheques made out (table ch_fee_cheque, key GID). A repealed cheque is
    /// marked ISDELETE and its number in the cheque book (ch_fee_chequeitems) is no longer made out.
    /// </summary>
    public class ChFeeChequeDA
    {
        private const string TABLE = "ch_fee_cheque";
        private const string SQL_SELECT_BY_GID = "SELECT * FROM ch_fee_cheque WHERE GID = @gid";
        /// <summary>
        /// The cheque row stays in the table; it is only flagged, with who repealed it, why, and
        /// when by the server clock.
        /// </summary>
        private const string SQL_REPEAL = "UPDATE ch_fee_cheque SET ISDELETE = 1,DELETEOPERATOR = @user,DELETECAUSE = @cause,DELETETIME = GETDATE() WHERE GID = @gid";
        /// <summary>
        /// Matched by number, not by cheque GID, so RepealInfo has to be given the number that
        /// belongs to the cheque.
        /// </summary>
        private const string SQL_FREE_NUMBER = "UPDATE ch_fee_chequeitems SET ISMAKEOUT = 0 WHERE CHEQUENUM = @chequeno";
        private const string SQL_MAKEOUT_NUMBER = "UPDATE ch_fee_chequeitems SET ISMAKEOUT = 1,MAKEOUTUSER = @user,MAKEOUTTIME = GETDATE() WHERE CHEQUENUM = @chequeno";

        /// <summary>
        /// 取支票; 不存在时返回GID为空的实体
        /// </summary>
        public ChFeeChequeEntity GetID(string strGID)
        {
            // A null strGID is sent as DBNull, which matches no row, so the caller then gets the
            // entity with an empty GID.
            return EntityRowMapper.ReadOne<ChFeeChequeEntity>(SQL_SELECT_BY_GID, new SqlParameter("@gid", (object)strGID ?? DBNull.Value));
        }

        /// <summary>
        /// 新增支票, 其支票号在支票簿中记为已开出 (一个事务); 成功返回1, 失败返回-1
        /// </summary>
        public int InserInfo(ChFeeChequeEntity entity)
        {
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    int rows = EntityRowMapper.Insert(TABLE, entity, trans);
                    // The book entry is found by CHEQUENUM equal to the cheque's CHEQUENO, and the
                    // same user that created the cheque is stored as MAKEOUTUSER.
                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_MAKEOUT_NUMBER, new SqlParameter("@user", (object)entity.CREATEUSER ?? DBNull.Value), new SqlParameter("@chequeno", (object)entity.CHEQUENO ?? DBNull.Value));
                    trans.Commit();
                    // The result comes from the cheque insert alone; how many book rows the
                    // statement above changed does not enter into it.
                    return rows > 0 ? 1 : -1;
                }
                catch (SqlException)
                {
                    trans.Rollback();
                    return -1;
                }
            }
        }

        /// <summary>
        /// 修改支票; 成功返回1, 失败返回-1
        /// </summary>
        public int UpdateInfo(ChFeeChequeEntity entity)
        {
            // Keyed on GID; any positive row count gives 1 and zero gives -1.
            return EntityRowMapper.Update(TABLE, "GID", entity, null) > 0 ? 1 : -1;
        }

        /// <summary>
        /// 作废支票 (一个事务); 成功返回1, 失败返回-1
        /// </summary>
        public int RepealInfo(string strGID, string strCause, string strUserID, string strChequeNO)
        {
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    SqlParameter[] parms = new SqlParameter[]{
                        new SqlParameter("@user", (object)strUserID ?? DBNull.Value),
                        new SqlParameter("@cause", (object)strCause ?? DBNull.Value),
                        new SqlParameter("@gid", (object)strGID ?? DBNull.Value)
                    };
                    // The result comes from this statement alone; the book update that follows
                    // does not change it.
                    int rows = SqlHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_REPEAL, parms);
                    // strChequeNO is given separately rather than read from the cheque row, so the
                    // caller must pass the number that belongs to strGID.
                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_FREE_NUMBER, new SqlParameter("@chequeno", (object)strChequeNO ?? DBNull.Value));
                    trans.Commit();
                    return rows > 0 ? 1 : -1;
                }
                catch (SqlException)
                {
                    trans.Rollback();
                    return -1;
                }
            }
        }

        /// <summary>
        /// 执行查询语句
        /// </summary>
        public DataSet GetSeaExportListByCondition(string strSql)
        {
            // Runs strSql unchanged as a text command on the local-transaction connection string
            // and returns the DataSet the helper fills.
            return SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
        }
    }
}
