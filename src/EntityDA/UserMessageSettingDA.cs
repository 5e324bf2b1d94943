/*
 * Stores message-prompt settings keyed by USERID in user_message_setting: an interval plus three
 * bit flags for system, apply and audit prompts. GetUserMsgSettingByUserID maps a row into
 * UserMessageSettingEntity and lets its exceptions propagate. The insert, update and delete
 * methods catch every exception and report it only as -1, returning 1 otherwise. The server
 * supplies CREATETIME on insert and MODIFIEDTIME on update through GETDATE(), so callers never
 * pass either time.
 */
using System;
using System.Text;
using CalbeRo.Models;
using WebSqlHelper;
using System.Data;
using System.Data.SqlClient;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// Keeps no instance state; each method builds its own parameters and connection.
    /// </summary>
    public class UserMessageSettingDA
    {
        /// <summary>
        /// 消息设置GID
        /// </summary>
        private const string PARM_USER_MESSAGE_SETTING_GID = "@gid";

        /// <summary>
        /// 用户消息提示用户ID
        /// </summary>
        private const string PARM_USER_MESSAGE_SETTING_USER_ID = "@user_id";

        /// <summary>
        /// 记录创建时间
        /// </summary>
        private const string PARM_USER_MESSAGE_SETTING_CREATE_TIME = "@create_time";

        /// <summary>
        /// 记录修改时间
        /// </summary>
        private const string PARM_USER_MESSAGE_SETTING_MODIFIED_TIME = "@modified_time";

        /// <summary>
        /// 消息提示间隔
        /// </summary>
        private const string PARM_USER_MESSAGE_SETTING_INTER_VAL = "@inter_val";

        /// <summary>
        /// 是否提示系统消息
        /// </summary>
        private const string PARM_USER_MESSAGE_SETTING_IS_READ_SYS = "@is_readsys";

        /// <summary>
        /// 是否提示申请流程
        /// </summary>
        private const string PARM_USER_MESSAGE_SETTING_IS_READ_APPLY = "@is_readapply";

        /// <summary>
        /// 是否提示审批流程
        /// </summary>
        private const string PARM_USER_MESSAGE_SETTING_IS_READ_AUDIT = "@is_readaudit";

        /// <summary>
        /// 根据用户ID获取用户消息提示设置
        /// </summary>
        private const string SQL_SELECT_USER_MESSAGE_SETTING_BY_USERID =
            @" SELECT GID, USERID, CREATETIME, MODIFIEDTIME, MESSAGEINTERVAL,ISREADSYS,ISREADAPPLY,ISREADAUDIT  FROM user_message_setting WHERE USERID = @user_id ";

        /// <summary>
        /// 新增用户消息提示设置
        /// </summary>
        private const string SQL_INSERT_USER_MESSAGE_SETTING =
            @" INSERT user_message_setting(GID,USERID,CREATETIME,MESSAGEINTERVAL,ISREADSYS,ISREADAPPLY,ISREADAUDIT) " 
            + " VALUES(@gid,@user_id,GETDATE(),@inter_val,@is_readsys,@is_readapply,@is_readaudit) ";

        /// <summary>
        /// 修改用户消息提示设置
        /// </summary>
        private const string SQL_UPDATE_USER_MESSAGE_SETTING =
            @" UPDATE user_message_setting SET MODIFIEDTIME = GETDATE(),MESSAGEINTERVAL = @inter_val,ISREADSYS = @is_readsys, " +
            @" ISREADAPPLY = @is_readapply,ISREADAUDIT = @is_readaudit WHERE USERID = @user_id ";

        /// <summary>
        /// 删除用户消息提示设置
        /// </summary>
        private const string SQL_DELETE_USER_MESSAGE_SETTING =
            @" DELETE FROM user_message_setting WHERE USERID = @user_id ";

        /// <summary>
        /// 删除用户消息提示设置
        /// </summary>
        /// <param name="tempUserID">用户ID</param>
        /// <returns>成功 1 失败 -1</returns>
        public int DeleteUserMsgSetting(string tempUserID)
        {
            // Starts at 0 but is always overwritten: 1 once ExecuteNonQuery returns, -1 if it
            // throws. So 0 is never returned.
            int result = 0;
            SqlParameter parmUserID = new SqlParameter(PARM_USER_MESSAGE_SETTING_USER_ID, SqlDbType.VarChar, 36);
            parmUserID.Value = tempUserID;

            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // The affected-row count is discarded, so deleting for a user with no settings
                    // row still returns 1. Every row with that USERID is removed.
                    SqlHelper.ExecuteNonQuery(conn, CommandType.Text, SQL_DELETE_USER_MESSAGE_SETTING, parmUserID);

                    result = 1;
                }
                catch
                {
                    // Any exception, including a connection failure, becomes -1 and its details
                    // are dropped.
                    result = -1;
                }
            }
            return result;
        }

        /// <summary>
        /// 根据用户ID获取用户消息提示设置
        /// </summary>
        /// <param name="tempUserID">用户ID</param>
        /// <returns>用户消息提示设置</returns>
        public UserMessageSettingEntity GetUserMsgSettingByUserID(string tempUserID)
        {
            // Stays null when the user has no settings row, so callers must handle null before
            // reading fields.
            UserMessageSettingEntity entity = null;
            SqlParameter parmUserID = new SqlParameter(PARM_USER_MESSAGE_SETTING_USER_ID, SqlDbType.VarChar, 36);
            parmUserID.Value = tempUserID;

            using (SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction,
                    CommandType.Text, SQL_SELECT_USER_MESSAGE_SETTING_BY_USERID, parmUserID))
            {
                try
                {
                    // Each row replaces entity, so if several rows share the USERID, the last one
                    // read wins.
                    while (reader.Read())
                    {
                        entity = new UserMessageSettingEntity();

                        // Ordinals follow the SELECT list GID, USERID, CREATETIME, MODIFIEDTIME,
                        // MESSAGEINTERVAL, ISREADSYS, ISREADAPPLY, ISREADAUDIT. GetInt32 and
                        // GetBoolean need MESSAGEINTERVAL to be an int column and the flags to be
                        // bit columns, and a NULL leaves the property at its default. The insert
                        // below does not set MODIFIEDTIME, so a row that was never updated can
                        // read NULL there.
                        if (!reader.IsDBNull(0))
                        {
                            entity.GID = reader.GetString(0);
                        }
                        if (!reader.IsDBNull(1))
                        {
                            entity.UserID = reader.GetString(1);
                        }
                        if (!reader.IsDBNull(2))
                        {
                            entity.CreateTime = reader.GetDateTime(2);
                        }
                        if (!reader.IsDBNull(3))
                        {
                            entity.ModifiedTime = reader.GetDateTime(3);
                        }
                        if (!reader.IsDBNull(4))
                        {
                            entity.MessageInterVal = reader.GetInt32(4);
                        }
                        if (!reader.IsDBNull(5))
                        {
                            entity.IsReadSystem = reader.GetBoolean(5);
                        }
                        if (!reader.IsDBNull(6))
                        {
                            entity.IsReadApply = reader.GetBoolean(6);
                        }
                        if (!reader.IsDBNull(7))
                        {
                            entity.IsReadAudit = reader.GetBoolean(7);
                        }

                    }
                }
                catch (Exception e)
                {
                    throw e;
                }
            }            
            return entity;
        }

        /// <summary>
        /// 新增用户消息提示设置
        /// </summary>
        /// <param name="tempUserMsgSettingEntity">用户消息提示设置</param>
        /// <returns>成功 1 失败 -1</returns>
        public int InsertUserMsgSetting(UserMessageSettingEntity tempUserMsgSettingEntity)
        {
            int result = 0;

            // GID is taken from the entity rather than generated with newid(), so the caller
            // decides the row's GID before this call.
            SqlParameter[] parms = {
                                   new SqlParameter(PARM_USER_MESSAGE_SETTING_GID, SqlDbType.VarChar, 36),
                                   new SqlParameter(PARM_USER_MESSAGE_SETTING_USER_ID, SqlDbType.VarChar, 36),                                   
                                   new SqlParameter(PARM_USER_MESSAGE_SETTING_INTER_VAL, SqlDbType.Int),
                                   new SqlParameter(PARM_USER_MESSAGE_SETTING_IS_READ_SYS, SqlDbType.Bit),
                                   new SqlParameter(PARM_USER_MESSAGE_SETTING_IS_READ_APPLY, SqlDbType.Bit),
                                   new SqlParameter(PARM_USER_MESSAGE_SETTING_IS_READ_AUDIT, SqlDbType.Bit)
                               };

            parms[0].Value = tempUserMsgSettingEntity.GID;
            parms[1].Value = tempUserMsgSettingEntity.UserID;
            parms[2].Value = tempUserMsgSettingEntity.MessageInterVal;
            parms[3].Value = tempUserMsgSettingEntity.IsReadSystem;
            parms[4].Value = tempUserMsgSettingEntity.IsReadApply;
            parms[5].Value = tempUserMsgSettingEntity.IsReadAudit;

            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // As in the delete, the row count is ignored: 1 means the statement ran, and
                    // -1 means any exception occurred, for example a key violation if the table
                    // enforces one.
                    SqlHelper.ExecuteNonQuery(conn, CommandType.Text, SQL_INSERT_USER_MESSAGE_SETTING, parms);

                    result = 1;
                }
                catch
                {
                    result = -1;
                }
            }
            return result;
        }

        /// <summary>
        /// 修改用户消息提示设置
        /// </summary>
        /// <param name="tempUserMsgSettingEntity">用户消息提示设置</param>
        /// <returns>成功 1 失败 -1</returns>
        public int UpdateUserMsgSetting(UserMessageSettingEntity tempUserMsgSettingEntity)
        {
            int result = 0;

            // There is no GID parameter: the update matches on USERID alone, so every row for that
            // user gets the same interval and flags.
            SqlParameter[] parms = {
                                   new SqlParameter(PARM_USER_MESSAGE_SETTING_USER_ID, SqlDbType.VarChar, 36),                                   
                                   new SqlParameter(PARM_USER_MESSAGE_SETTING_INTER_VAL, SqlDbType.Int),
                                   new SqlParameter(PARM_USER_MESSAGE_SETTING_IS_READ_SYS, SqlDbType.Bit),
                                   new SqlParameter(PARM_USER_MESSAGE_SETTING_IS_READ_APPLY, SqlDbType.Bit),
                                   new SqlParameter(PARM_USER_MESSAGE_SETTING_IS_READ_AUDIT, SqlDbType.Bit)
                               };

            parms[0].Value = tempUserMsgSettingEntity.UserID;
            parms[1].Value = tempUserMsgSettingEntity.MessageInterVal;
            parms[2].Value = tempUserMsgSettingEntity.IsReadSystem;
            parms[3].Value = tempUserMsgSettingEntity.IsReadApply;
            parms[4].Value = tempUserMsgSettingEntity.IsReadAudit;

            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction)) 
            {
                try
                {
                    // A user with no row yet changes 0 rows and still gets 1, so 1 does not prove
                    // that a row was updated. InsertUserMsgSetting is the method that creates the
                    // row.
                    SqlHelper.ExecuteNonQuery(conn, CommandType.Text, SQL_UPDATE_USER_MESSAGE_SETTING, parms);

                    result = 1;
                }
                catch
                {
                    result = -1;
                }
            }
            return result;
        }
    }
}
