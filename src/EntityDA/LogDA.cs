/*
 * Writes operation-log rows to sys_log, stamped with the server's time, and runs caller-supplied
 * query text for listing and counting log entries. Each call opens its own connection, and the
 * calls share no state.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.DataAccess;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// Data access for the operation log (table sys_log).
    /// </summary>
    public class LogDA
    {
        private const string SQL_INSERT_LOG = " INSERT INTO sys_log (GID,NAME,LOGTYPE,LOGCONTENT,CREATEUSER,CREATETIME) VALUES (@gid,@name,@logtype,@logcontent,@createuser,GETDATE()) ";

        /// <summary>
        /// 写入日志
        /// </summary>
        /// <param name="logEntity">日志</param>
        /// <returns>成功返回1, 失败返回-1</returns>
        public int InsertLog(LogEntity logEntity)
        {
            // Parameters are typed varchar with fixed sizes; the content parameter has no size, so
            // its size follows the value.
            SqlParameter[] parms = new SqlParameter[]{
                new SqlParameter("@gid", SqlDbType.VarChar, 36),
                new SqlParameter("@name", SqlDbType.VarChar, 100),
                new SqlParameter("@logtype", SqlDbType.VarChar, 50),
                new SqlParameter("@logcontent", SqlDbType.VarChar),
                new SqlParameter("@createuser", SqlDbType.VarChar, 36)
            };
            // An empty GID gets a new Guid, and the value is not written back to logEntity.
            parms[0].Value = String.IsNullOrEmpty(logEntity.GID) ? Guid.NewGuid().ToString() : logEntity.GID;
            // Null fields are sent as DBNull, so those columns receive NULL.
            parms[1].Value = (object)logEntity.Name ?? DBNull.Value;
            parms[2].Value = (object)logEntity.LogType ?? DBNull.Value;
            parms[3].Value = (object)logEntity.LogContent ?? DBNull.Value;
            parms[4].Value = (object)logEntity.CreateUserID ?? DBNull.Value;

            int iResult = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_INSERT_LOG, parms);
            // Any affected row counts as success. Database errors are not caught and reach the
            // caller.
            return iResult > 0 ? 1 : -1;
        }

        /// <summary>
        /// 执行查询语句
        /// </summary>
        public DataSet GetExcuteSql(string strSql)
        {
            return SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
        }

        /// <summary>
        /// 执行计数语句 (SELECT COUNT(*) ...), 返回总数
        /// </summary>
        public int GetPageTotal(string strSql)
        {
            // No result or a NULL result gives 0.
            object count = SqlHelper.ExecuteScalar(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
            return (count == null || count == DBNull.Value) ? 0 : Convert.ToInt32(count);
        }
    }
}
