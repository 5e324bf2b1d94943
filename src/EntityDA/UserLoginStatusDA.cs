/*
 * Keeps one sign-in record per session in user_login_status. It inserts a record at sign-in, moves
 * its sign-in time to now on re-sign, deletes it by GID, and reads a user's most recent record.
 * All timestamps come from GETDATE on the database server. The read also returns that server's
 * current time, so a caller can compare the sign-in time and expiry against a single clock.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WebSqlHelper;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// 用户登录状态数据访问类 (user_login_status): one row per signed-in user, read by the login
    /// pages and PageBase to decide whether a remembered sign-in has expired.
    /// </summary>
    public class UserLoginStatusDA
    {
        private const string PARM_GID = "@gid";
        private const string PARM_USERID = "@userid";
        private const string PARM_SESSIONID = "@sessionid";
        private const string PARM_EXPIRES_MINUTES = "@expires_minutes";

        /// <summary>
        /// If a user has several rows, the latest sign-in wins. SERVERDATETIME is the database's
        /// current time in the same row; e.g. sign-in 10:00, EXPIRESMINUTES 30 and server time
        /// 10:45 means 45 minutes have passed, beyond the 30 allowed.
        /// </summary>
        private const string SQL_SELECT_BY_USERID = "SELECT TOP 1 GID,USERID,SIGNINTIME,SIGNOUTTIME,SESSIONID,EXPIRESMINUTES,ISDELETE,GETDATE() AS SERVERDATETIME " +
                                                    "FROM user_login_status WHERE USERID = @userid ORDER BY SIGNINTIME DESC";
        /// <summary>
        /// SIGNOUTTIME is not in the column list, and ISDELETE always starts at 0.
        /// </summary>
        private const string SQL_INSERT = "INSERT INTO user_login_status(GID,USERID,SIGNINTIME,SESSIONID,EXPIRESMINUTES,ISDELETE) " +
                                          "VALUES(@gid,@userid,GETDATE(),@sessionid,@expires_minutes,0)";
        private const string SQL_UPDATE_FOR_RESIGN = "UPDATE user_login_status SET SIGNINTIME = GETDATE() WHERE GID = @gid";
        private const string SQL_DELETE = "DELETE FROM user_login_status WHERE GID = @gid";

        public UserLoginStatusDA()
        {
        }

        /// <summary>
        /// 获取用户的登录状态; with no row the returned entity's GID stays null.
        /// </summary>
        public UserLoginStatusEntity GetLoginStatusByUserID(string tempUserID)
        {
            UserLoginStatusEntity entity = new UserLoginStatusEntity();
            // The length 36 fits a GUID in its string form.
            SqlParameter[] parms = new SqlParameter[] { new SqlParameter(PARM_USERID, SqlDbType.VarChar, 36) };
            parms[0].Value = tempUserID;
            using (SqlDataReader dr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_BY_USERID, parms))
            {
                if (dr.Read())
                {
                    // GID and USERID are read without a null check, so these columns must hold
                    // values or GetString throws.
                    entity.GID = dr.GetString(0);
                    entity.UserID = dr.GetString(1);
                    // Each nullable column is checked first; a NULL leaves the entity's default in
                    // place.
                    if (!dr.IsDBNull(2))
                    {
                        entity.SignInTime = dr.GetDateTime(2);
                    }
                    if (!dr.IsDBNull(3))
                    {
                        entity.SignOutTime = dr.GetDateTime(3);
                    }
                    if (!dr.IsDBNull(4))
                    {
                        entity.SessionID = dr.GetString(4);
                    }
                    if (!dr.IsDBNull(5))
                    {
                        entity.ExpiresMinutes = dr.GetInt32(5);
                    }
                    if (!dr.IsDBNull(6))
                    {
                        entity.IsDelete = dr.GetBoolean(6);
                    }
                    // GETDATE never yields NULL, so no check is needed.
                    entity.ServerDateTime = dr.GetDateTime(7);
                }
            }
            return entity;
        }

        /// <summary>
        /// 添加登录状态, signed in now
        /// </summary>
        public int InsertLoginStatus(UserLoginStatusEntity tempEntity)
        {
            SqlParameter[] parms = new SqlParameter[] {
                new SqlParameter(PARM_GID, SqlDbType.VarChar, 36),
                new SqlParameter(PARM_USERID, SqlDbType.VarChar, 36),
                new SqlParameter(PARM_SESSIONID, SqlDbType.VarChar, 100),
                new SqlParameter(PARM_EXPIRES_MINUTES, SqlDbType.Int)
            };
            parms[0].Value = tempEntity.GID;
            parms[1].Value = tempEntity.UserID;
            // Only SessionID is mapped from null to DBNull; GID and UserID are expected to be set.
            parms[2].Value = (object)tempEntity.SessionID ?? DBNull.Value;
            parms[3].Value = tempEntity.ExpiresMinutes;
            // Returns the raw affected-row count, 1 on success. There is no try/catch, so database
            // errors propagate to the caller.
            return SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_INSERT, parms);
        }

        /// <summary>
        /// 重新登录: the sign-in time becomes now
        /// </summary>
        public int UpdateLoginStatusForReSign(UserLoginStatusEntity tempEntity)
        {
            SqlParameter[] parms = new SqlParameter[] { new SqlParameter(PARM_GID, SqlDbType.VarChar, 36) };
            parms[0].Value = tempEntity.GID;
            // Only SIGNINTIME changes; the session ID, expiry and ISDELETE are kept.
            return SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_UPDATE_FOR_RESIGN, parms);
        }

        /// <summary>
        /// 删除登录状态
        /// </summary>
        public int DeleteUserLoginStatus(string tempGID)
        {
            SqlParameter[] parms = new SqlParameter[] { new SqlParameter(PARM_GID, SqlDbType.VarChar, 36) };
            parms[0].Value = tempGID;
            // Returns 0 when no row has that GID.
            return SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_DELETE, parms);
        }
    }
}
