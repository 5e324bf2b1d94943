/*
 * Reads and writes rows of the user_setting table through parameterized SQL text run by
 * WebSqlHelper.SqlHelper. The three query methods each run a SELECT constant that returns the same
 * twelve columns in a fixed order. They copy the non-null columns into a UserSettingEntity by
 * ordinal, so the SELECT lists and the reader indexes must stay in step. InsertUserSetting and
 * UpdateUserSetting fill the arrays built by GetParams and GetUpdateParams by position, so each
 * array's order must match the assignments that fill it. The writes return an affected-row count,
 * or -1 for a null entity and -2 when the command throws.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using CalbeRo.Models;


namespace CalbeRo.EntityDA
{
    /// <summary>
    /// 用户个性化配置DA
    /// </summary>
    public class UserSettingDA
    {
        #region const

        //Param
        private const string PARM_SETTING_GID = "@gid";//GID
        private const string PARM_SETTING_NAME = "@name";//名称
        private const string PARM_SETTING_DESCRIPTION = "@description";//描述
        private const string PARM_SETTING_TYPE = "@type";//类别
        private const string PARM_SETTING_URL = "@url";//绝对地址
        private const string PARM_SETTING_PAGE = "@page";//页面名
        private const string PARM_SETTING_XML = "@xml";//XML
        private const string PARM_SETTING_USER_ID = "@user_id";//用户的GID
        private const string PARM_SETTING_CREATE_USER = "@create_user";//创建者
        private const string PARM_SETTING_CREATE_TIME = "@create_time";//创建日期
        private const string PARM_SETTING_MODIFIED_USER = "@modified_user";//修改者
        private const string PARM_SETTING_MODIFIED_TIME = "@modified_time";//修改日期

        //sql
        //根据GID查询配置
        private const string SQL_SELECT_SETTING_BY_GID = " SELECT GID, NAME, DESCRIPTION, TYPE, URL, PAGE, XML, USERID, CREATEUSER, " +
             " CREATETIME, MODIFIEDUSER, MODIFIEDTIME FROM user_setting where GID = @gid ";
        //根据用户ID查询配置
        private const string SQL_SELECT_SETTING_BY_USER_ID = " SELECT GID, NAME, DESCRIPTION, TYPE, URL, PAGE, XML, USERID, CREATEUSER, " +
             " CREATETIME, MODIFIEDUSER, MODIFIEDTIME FROM user_setting where USERID = @user_id ";
        //根据用户ID和配置类型查询配置
        private const string SQL_SELECT_SETTING_BY_USER_ID_TYPE = " SELECT GID, NAME, DESCRIPTION, TYPE, URL, PAGE, XML, USERID, CREATEUSER, " +
             " CREATETIME, MODIFIEDUSER, MODIFIEDTIME FROM user_setting where USERID = @user_id and TYPE = @type";

        //新规配置
        private const string SQL_INSERT_SETTING = " INSERT INTO user_setting (GID, NAME, DESCRIPTION, TYPE, URL, PAGE, XML, USERID, CREATEUSER " +
            " ) VALUES(@gid,@name,@description,@type,@url,@page,@xml,@user_id,@create_user) ";

        //更新配置
        private const string SQL_UPDATE_SETTING = " UPDATE user_setting SET XML = @xml,MODIFIEDUSER = @modified_user,MODIFIEDTIME = GETDATE() " +
            " WHERE USERID = @user_id AND TYPE = @type";

        #endregion

        /// <summary>
        /// 根据GID查询个性化配置
        /// </summary>
        /// <param name="strGID">GID</param>
        /// <returns>个性化配置</returns>
        public UserSettingEntity GetUserSettingByGID(string strGID)
        {
            UserSettingEntity tempUserSettingEntity = null;
            // The GID is sent as NVarChar of length 36, the same width used for the id parameters
            // throughout this class.
            SqlParameter ParamSettingGID = new SqlParameter(PARM_SETTING_GID, SqlDbType.NVarChar, 36);
            ParamSettingGID.Value = strGID;

            // The reader is disposed when the using block ends, including when a read inside it
            // throws.
            using (SqlDataReader reader = WebSqlHelper.SqlHelper.ExecuteReader(
                 WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                SQL_SELECT_SETTING_BY_GID, ParamSettingGID))
            {
                // The entity is created before any row is read. A GID with no matching row
                // therefore returns an empty entity with default values rather than null.
                tempUserSettingEntity = new UserSettingEntity();
                try
                {
                    // Columns are read by ordinal, from 0 (GID) to 11 (MODIFIEDTIME), matching the
                    // order of the SELECT list. Adding or reordering a column in the SQL constant
                    // shifts every index after it.
                    while (reader.Read())
                    {
                        // Each IsDBNull check leaves the property at its default when the column
                        // is NULL, because GetString or GetDateTime would throw on a NULL value.
                        if (!reader.IsDBNull(0))
                        {
                            tempUserSettingEntity.GID = reader.GetString(0);
                        }
                        if (!reader.IsDBNull(1))
                        {
                            tempUserSettingEntity.Name = reader.GetString(1);
                        }
                        if (!reader.IsDBNull(2))
                        {
                            tempUserSettingEntity.Description = reader.GetString(2);
                        }
                        if (!reader.IsDBNull(3))
                        {
                            // TYPE is read with GetInt32, so the column must come back as a SQL
                            // int. Any other type makes GetInt32 throw an InvalidCastException.
                            tempUserSettingEntity.Type = reader.GetInt32(3);
                        }
                        if (!reader.IsDBNull(4))
                        {
                            tempUserSettingEntity.Url = reader.GetString(4);
                        }
                        if (!reader.IsDBNull(5))
                        {
                            tempUserSettingEntity.Page = reader.GetString(5);
                        }
                        if (!reader.IsDBNull(6))
                        {
                            tempUserSettingEntity.Xml = reader.GetString(6);
                        }
                        if (!reader.IsDBNull(7))
                        {
                            tempUserSettingEntity.UserID = reader.GetString(7);
                        }
                        if (!reader.IsDBNull(8))
                        {
                            tempUserSettingEntity.CreateUser = reader.GetString(8);
                        }
                        if (!reader.IsDBNull(9))
                        {
                            // The insert SQL does not supply CREATETIME. The update sets
                            // MODIFIEDTIME from the server clock with GETDATE(), not from the
                            // entity.
                            tempUserSettingEntity.CreateTime = reader.GetDateTime(9);
                        }
                        if (!reader.IsDBNull(10))
                        {
                            tempUserSettingEntity.ModifiedUser = reader.GetString(10);
                        }
                        if (!reader.IsDBNull(11))
                        {
                            tempUserSettingEntity.ModifiedTime = reader.GetDateTime(11);
                        }

                    }
                }
                catch (Exception ex)
                {
                    // Read failures reach the caller as exceptions. The write methods below
                    // instead turn failures into -2.
                    throw ex;
                }
            }
            // Holds the values of the matched row, or all defaults when no row matched.
            return tempUserSettingEntity;
        }

        /// <summary>
        /// 根据用户ID查询个性化配置
        /// </summary>
        /// <param name="strUserGID">用户GID</param>
        /// <returns>个性化配置</returns>
        public UserSettingEntity GetUserSettingByUserID(string strUserGID)
        {
            UserSettingEntity tempUserSettingEntity = null;
            // Only the user id filters this query, so every TYPE row belonging to that user is
            // returned by the reader.
            SqlParameter ParamSettingGID = new SqlParameter(PARM_SETTING_USER_ID, SqlDbType.NVarChar, 36);
            ParamSettingGID.Value = strUserGID;

            using (SqlDataReader reader = WebSqlHelper.SqlHelper.ExecuteReader(
                 WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                SQL_SELECT_SETTING_BY_USER_ID, ParamSettingGID))
            {
                // A user can own several settings rows, one per TYPE. Each row starts a fresh
                // entity, so this returns the last row read, without values from earlier rows.
                tempUserSettingEntity = new UserSettingEntity();
                try
                {
                    // With zero rows, the entity created before the loop is returned with default
                    // values.
                    while (reader.Read())
                    {
                        tempUserSettingEntity = new UserSettingEntity();
                        if (!reader.IsDBNull(0))
                        {
                            tempUserSettingEntity.GID = reader.GetString(0);
                        }
                        if (!reader.IsDBNull(1))
                        {
                            tempUserSettingEntity.Name = reader.GetString(1);
                        }
                        if (!reader.IsDBNull(2))
                        {
                            tempUserSettingEntity.Description = reader.GetString(2);
                        }
                        if (!reader.IsDBNull(3))
                        {
                            tempUserSettingEntity.Type = reader.GetInt32(3);
                        }
                        if (!reader.IsDBNull(4))
                        {
                            tempUserSettingEntity.Url = reader.GetString(4);
                        }
                        if (!reader.IsDBNull(5))
                        {
                            tempUserSettingEntity.Page = reader.GetString(5);
                        }
                        if (!reader.IsDBNull(6))
                        {
                            tempUserSettingEntity.Xml = reader.GetString(6);
                        }
                        if (!reader.IsDBNull(7))
                        {
                            tempUserSettingEntity.UserID = reader.GetString(7);
                        }
                        if (!reader.IsDBNull(8))
                        {
                            tempUserSettingEntity.CreateUser = reader.GetString(8);
                        }
                        if (!reader.IsDBNull(9))
                        {
                            tempUserSettingEntity.CreateTime = reader.GetDateTime(9);
                        }
                        if (!reader.IsDBNull(10))
                        {
                            tempUserSettingEntity.ModifiedUser = reader.GetString(10);
                        }
                        if (!reader.IsDBNull(11))
                        {
                            tempUserSettingEntity.ModifiedTime = reader.GetDateTime(11);
                        }

                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            // The query has no ORDER BY, so which row is read last is not fixed when the user has
            // several settings.
            return tempUserSettingEntity;
        }

        /// <summary>
        /// 根据用户ID和配置类型查询个性化配置
        /// </summary>
        /// <param name="strUserGID">用户GID</param>
        /// <param name="strType">类别</param>
        /// <returns>个性化配置</returns>
        public UserSettingEntity GetUserSettingByUserIDType(string strUserGID, string strType)
        {
            UserSettingEntity tempUserSettingEntity = null;
            SqlParameter[] parameters =
            {
                new SqlParameter(PARM_SETTING_USER_ID,SqlDbType.NVarChar,36),
                new SqlParameter(PARM_SETTING_TYPE,SqlDbType.Int)
            };
            // strType must hold integer text such as "2", because @type is declared Int and the
            // value is converted when the command runs. Other text makes the call throw.
            parameters[0].Value = strUserGID;
            parameters[1].Value = strType;

            using (SqlDataReader reader = WebSqlHelper.SqlHelper.ExecuteReader(
                 WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                SQL_SELECT_SETTING_BY_USER_ID_TYPE, parameters))
            {
                // As in the GID lookup, no matching row gives an empty entity, not null.
                tempUserSettingEntity = new UserSettingEntity();
                try
                {
                    // User id plus type is the same key that UpdateUserSetting uses in its WHERE
                    // clause, so this reads the rows that the update changes.
                    while (reader.Read())
                    {
                        if (!reader.IsDBNull(0))
                        {
                            tempUserSettingEntity.GID = reader.GetString(0);
                        }
                        if (!reader.IsDBNull(1))
                        {
                            tempUserSettingEntity.Name = reader.GetString(1);
                        }
                        if (!reader.IsDBNull(2))
                        {
                            tempUserSettingEntity.Description = reader.GetString(2);
                        }
                        if (!reader.IsDBNull(3))
                        {
                            tempUserSettingEntity.Type = reader.GetInt32(3);
                        }
                        if (!reader.IsDBNull(4))
                        {
                            tempUserSettingEntity.Url = reader.GetString(4);
                        }
                        if (!reader.IsDBNull(5))
                        {
                            tempUserSettingEntity.Page = reader.GetString(5);
                        }
                        if (!reader.IsDBNull(6))
                        {
                            tempUserSettingEntity.Xml = reader.GetString(6);
                        }
                        if (!reader.IsDBNull(7))
                        {
                            tempUserSettingEntity.UserID = reader.GetString(7);
                        }
                        if (!reader.IsDBNull(8))
                        {
                            tempUserSettingEntity.CreateUser = reader.GetString(8);
                        }
                        if (!reader.IsDBNull(9))
                        {
                            tempUserSettingEntity.CreateTime = reader.GetDateTime(9);
                        }
                        if (!reader.IsDBNull(10))
                        {
                            tempUserSettingEntity.ModifiedUser = reader.GetString(10);
                        }
                        if (!reader.IsDBNull(11))
                        {
                            tempUserSettingEntity.ModifiedTime = reader.GetDateTime(11);
                        }

                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return tempUserSettingEntity;
        }

        /// <summary>
        /// 新建个性化配置
        /// </summary>
        /// <param name="tempUserSettingEntity">个性化配置实体</param>
        /// <returns>insert行数</returns>
        public int InsertUserSetting(UserSettingEntity tempUserSettingEntity)
        {
            // Return codes are the rows inserted (1 when one row goes in), -1 when the entity is
            // null, and -2 when the insert throws.
            int returnIntRow = 0;
            if (tempUserSettingEntity != null)
            {
                // The connection is created unopened here and disposed when the using block ends,
                // whether or not the command succeeds.
                using (SqlConnection con = new SqlConnection(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction))
                {
                    // Indexes 0 to 8 follow the order built in GetParams. Reordering that array
                    // without changing these indexes puts values under the wrong @ names in
                    // SQL_INSERT_SETTING.
                    SqlParameter[] parameters = GetParams();
                    // A null property value here is sent as DBNull.
                    parameters[0].Value = (object)tempUserSettingEntity.GID ?? DBNull.Value;
                    parameters[1].Value = (object)tempUserSettingEntity.Name ?? DBNull.Value;
                    parameters[2].Value = (object)tempUserSettingEntity.Description ?? DBNull.Value;
                    // Type is assigned directly, without the DBNull fallback used for the string
                    // fields.
                    parameters[3].Value = tempUserSettingEntity.Type;
                    parameters[4].Value = (object)tempUserSettingEntity.Url ?? DBNull.Value;
                    parameters[5].Value = (object)tempUserSettingEntity.Page ?? DBNull.Value;
                    parameters[6].Value = (object)tempUserSettingEntity.Xml ?? DBNull.Value;
                    parameters[7].Value = (object)tempUserSettingEntity.UserID ?? DBNull.Value;
                    parameters[8].Value = (object)tempUserSettingEntity.CreateUser ?? DBNull.Value;
                    try
                    {
                        returnIntRow = WebSqlHelper.SqlHelper.ExecuteNonQuery(
                         con, CommandType.Text, SQL_INSERT_SETTING, parameters);
                    }
                    catch (Exception)
                    {
                        // Any insert failure becomes -2 and the exception is dropped. Callers must
                        // check for a negative result to detect it.
                        returnIntRow = -2;
                    }
                }
            }
            else
            {
                returnIntRow = -1;
            }
            return returnIntRow;
        }

        /// <summary>
        /// 更新个性化配置
        /// </summary>
        /// <param name="tempUserSettingEntity">个性化配置实体</param>
        /// <returns>update行数</returns>
        public int UpdateUserSetting(UserSettingEntity tempUserSettingEntity)
        {
            // Same return codes as InsertUserSetting. A result of 0 means no row had this user id
            // and type, so nothing was written.
            int returnIntRow = 0;
            if (tempUserSettingEntity != null)
            {
                using (SqlConnection con = new SqlConnection(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction))
                {
                    SqlParameter[] parameters = GetUpdateParams();
                    // Only XML and the modifying user are written. GID, Name, Url, Page and the
                    // other entity fields are ignored by the update. These values have no DBNull
                    // fallback, unlike the insert.
                    parameters[0].Value = tempUserSettingEntity.Xml;
                    parameters[1].Value = tempUserSettingEntity.ModifiedUser;
                    parameters[2].Value = tempUserSettingEntity.UserID;
                    // The row is found by UserID and Type. Every row of that user with that type
                    // is updated: two rows for one user with type 2 return 2.
                    parameters[3].Value = tempUserSettingEntity.Type;
                    try
                    {
                        returnIntRow = WebSqlHelper.SqlHelper.ExecuteNonQuery(
                         con, CommandType.Text, SQL_UPDATE_SETTING, parameters);
                    }
                    catch (Exception)
                    {
                        // Failures are reported only as -2, the same way the insert reports them.
                        returnIntRow = -2;
                    }
                }
            }
            else
            {
                returnIntRow = -1;
            }
            return returnIntRow;
        }

        /// <summary>
        /// 根据用户ID和配置类型更新SqlParameter数组
        /// </summary>
        /// <returns>SqlParameter数组</returns>
        private SqlParameter[] GetUpdateParams()
        {
            // NVarChar with size -1 maps to nvarchar(max), so long XML text is sent whole.
            SqlParameter[] toReturn =
            {
                new SqlParameter(PARM_SETTING_XML,SqlDbType.NVarChar,-1),
                new SqlParameter(PARM_SETTING_MODIFIED_USER,SqlDbType.NVarChar,36),
                new SqlParameter(PARM_SETTING_USER_ID,SqlDbType.NVarChar,36),
                new SqlParameter(PARM_SETTING_TYPE,SqlDbType.Int)
            };
            // New SqlParameter objects are built on every call because a single SqlParameter
            // cannot belong to two commands' parameter collections at once.
            return toReturn;
        }

        /// <summary>
        /// 获取个性化配置SqlParameter数组
        /// </summary>
        /// <returns>SqlParameter数组</returns>
        private SqlParameter[] GetParams()
        {
            // The size limits here (36 for ids, 50 for name and description, 300 url, 100 page)
            // cap what is sent. A longer value is cut to that length when sent. XML uses -1
            // (nvarchar(max)) and is sent whole.
            SqlParameter[] toReturn =
            {
                new SqlParameter(PARM_SETTING_GID,SqlDbType.NVarChar,36),
                new SqlParameter(PARM_SETTING_NAME,SqlDbType.NVarChar,50),
                new SqlParameter(PARM_SETTING_DESCRIPTION,SqlDbType.NVarChar,50),
                new SqlParameter(PARM_SETTING_TYPE,SqlDbType.Int),
                new SqlParameter(PARM_SETTING_URL,SqlDbType.NVarChar,300),
                new SqlParameter(PARM_SETTING_PAGE,SqlDbType.NVarChar,100),
                new SqlParameter(PARM_SETTING_XML,SqlDbType.NVarChar,-1),
                new SqlParameter(PARM_SETTING_USER_ID,SqlDbType.NVarChar,36),
                new SqlParameter(PARM_SETTING_CREATE_USER,SqlDbType.NVarChar,36)
            };
            // The order here is the index order that InsertUserSetting relies on when it fills
            // values.
            return toReturn;
        }

    }
}
