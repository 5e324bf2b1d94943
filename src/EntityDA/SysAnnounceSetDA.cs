/*
 * Records each user's state for an announcement in sys_announce_set: a row is inserted when it is
 * read, its close state and interval are updated by GID, and rows are deleted or counted per user.
 * Write methods turn the affected-row count into 1 or -1.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.DataAccess;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// Data access for what each user did with an announcement (table sys_announce_set): read,
    /// closed (ISCLOSE) or deleted from the user's list (ISDELETE).
    /// </summary>
    public class SysAnnounceSetDA
    {
        private const string TABLE = "sys_announce_set";
        /// <summary>
        /// ModifiedTime is stamped with the database server's clock, not the caller's entity value.
        /// </summary>
        private const string SQL_UPDATE_ISCLOSE = "UPDATE sys_announce_set SET ISCLOSE = @isclose,InterVal = @interval,ModifiedTime = GETDATE() WHERE GID = @gid";
        private const string SQL_COUNT_READ = "SELECT COUNT(*) FROM sys_announce_set WHERE CLIENTGID = @user";

        /// <summary>
        /// 执行查询语句
        /// </summary>
        public DataSet GetExcuteSql(string strSql)
        {
            return SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
        }

        /// <summary>
        /// 记录用户已阅; 成功返回1, 失败返回-1
        /// </summary>
        public int InsertUserMsgSetting(SysAnnounceSetEntity entity)
        {
            // An unset creation time is filled with the web server's time; a supplied one is kept.
            if (entity.CreateTime == DateTime.MinValue)
            {
                entity.CreateTime = DateTime.Now;
            }
            return EntityRowMapper.Insert(TABLE, entity, null) > 0 ? 1 : -1;
        }

        /// <summary>
        /// 修改用户的关闭状态; 成功返回1, 失败返回-1
        /// </summary>
        public int UpdateUserMsgISCLOSE(SysAnnounceSetEntity entity)
        {
            SqlParameter[] parms = new SqlParameter[]{
                new SqlParameter("@isclose", entity.ISCLOSE),
                new SqlParameter("@interval", entity.InterVal),
                new SqlParameter("@gid", (object)entity.GID ?? DBNull.Value)
            };
            // A GID that matches no row returns -1.
            return SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_UPDATE_ISCLOSE, parms) > 0 ? 1 : -1;
        }

        /// <summary>
        /// 执行删除语句; 成功返回1, 失败返回-1
        /// </summary>
        public int DeleteGID(string strSql)
        {
            // Runs the caller's statement as given; deleting zero rows counts as failure, -1.
            return SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql, null) > 0 ? 1 : -1;
        }

        /// <summary>
        /// 用户已阅的公告数
        /// </summary>
        public string GetTYPENUM(string strUserID)
        {
            // COUNT(*) always returns one row, so the scalar is a number. A null user ID goes in
            // as DBNull, matches no CLIENTGID and gives "0"; three rows give "3".
            object count = SqlHelper.ExecuteScalar(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_COUNT_READ, new SqlParameter("@user", (object)strUserID ?? DBNull.Value));
            return Convert.ToInt32(count).ToString();
        }
    }
}
