/*
 * Reads and writes the user_action table, which links users to action GIDs. Each method makes its
 * own round trip through SqlHelper using SqlHelper.ConnectionStringLocalTransaction. The three
 * readers map the same seven columns, GID through MODIFIEDTIME, into UserActionEntity objects and
 * return either one entity or a list. The writers work per module rather than per action: they add
 * or remove rows for every action whose MODULEID matches. Two count queries report whether a
 * module's actions are granted to one user or to anyone. The class keeps no state between calls,
 * so its methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using WebSqlHelper;
using System.Data.SqlClient;
using System.Data;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// Holds only SQL text and parameter-name constants, and every call builds fresh SqlParameter
    /// objects, so an instance carries nothing from one call to the next.
    /// </summary>
    public class UserActionDA
    {
        /// <summary>
        /// 用户权限GID
        /// </summary>
        private const string PARM_USER_ACTION_GID = "@gid";

        /// <summary>
        /// 权限ID
        /// </summary>
        private const string PARM_USER_ACTION_ACTION_ID = "@action_id";

        /// <summary>
        /// 用户ID
        /// </summary>
        private const string PARM_USER_ACTION_USER_ID = "@user_id";

        /// <summary>
        /// 创建者用户ID
        /// </summary>
        private const string PARM_USER_ACTION_CREATE_USER = "@create_user";

        /// <summary>
        /// 创建时间
        /// </summary>
        private const string PARM_USER_ACTION_CREATE_TIME = "@create_time";

        /// <summary>
        /// 修改人
        /// </summary>
        private const string PARM_USER_ACTION_MODIFIED_USER = "@modified_user";

        /// <summary>
        /// 修改日期
        /// </summary>
        private const string PARM_USER_ACTION_MODIFIED_TIME = "@modified_time";

        /// <summary>
        /// 模块ID
        /// </summary>
        private const string PARM_ACTION_MODULE_ID = "@module_id";

        /// <summary>
        /// 根据GID获取用户权限SQL
        /// </summary>
        private const string SQL_SELECT_USER_ACTION_BY_GID =
               "SELECT GID, ACTIONID, USERID, CREATEUSER, CREATETIME, MODIFIEDUSER, MODIFIEDTIME FROM user_action WHERE GID = @gid";

        /// <summary>
        /// 根据权限ID获取用户权限SQL
        /// </summary>
        private const string SQL_SELECT_USER_ACTION_BY_ACTION_ID =
              @"SELECT GID, ACTIONID,USERID,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME FROM user_action WHERE ACTIONID = @action_id and " + 
                       @"USERID in (select USERID from user_company where COMPANYID in " + 
                       @"(SELECT COMPANYID FROM  dbo.user_company WHERE USERID = @USERID))"; 
        
        /// <summary>
        /// 根据用户ID获取用户权限SQL
        /// </summary>
        private const string SQL_SELECT_USER_ACTION_BY_USER_ID =
               "SELECT GID, ACTIONID, USERID, CREATEUSER, CREATETIME, MODIFIEDUSER, MODIFIEDTIME FROM user_action WHERE USERID = @user_id";

        /// <summary>
        /// 仅根据权限ID获取用户权限SQL
        /// </summary>
        private const string SQL_SELECT_USER_ACTION_BY_ACTION_ID_ONLY =
               "SELECT GID, ACTIONID, USERID, CREATEUSER, CREATETIME, MODIFIEDUSER, MODIFIEDTIME FROM user_action WHERE ACTIONID = @action_id";

        /// <summary>
        /// 根据用户ID,模块ID获取用户权限
        /// </summary>
        private const string SQL_SELECT_USER_ACTION_BY_USERID_AND_MODULEID =
               @" SELECT COUNT(*) FROM [action] as A INNER JOIN user_action AS B ON A.GID = B.ACTIONID WHERE A.MODULEID = @module_id AND B.USERID = @user_id ";

        /// <summary>
        /// 批量新增用户权限数据
        /// </summary>
        private const string SQL_INSERT_USER_ACTION_ADD =
            @" INSERT INTO user_action(GID,ACTIONID,USERID,CREATEUSER,CREATETIME)  " + 
            @"SELECT newid(),GID,@user_id,@create_user,GETDATE() FROM [action] WHERE MODULEID = @module_id ";

        /// <summary>
        /// 根据模块ID删除用户权限数据
        /// </summary>
        private const string SQL_DELETE_USER_ACTION =
            @" DELETE user_action WHERE ACTIONID IN (SELECT GID FROM [action] WHERE MODULEID = @module_id) AND USERID = @user_id ";

        /// <summary>
        /// 检查是否存在用户权限
        /// </summary>
        private const string SQL_SELECT_USER_ACTION_VALIDATE = 
            @" SELECT COUNT(*) FROM user_action WHERE ACTIONID IN (SELECT GID FROM [action] WHERE MODULEID = @module_id) ";
        

        /// <summary>
        /// 根据GID获取用户权限数据
        /// </summary>
        /// <param name="tempUserActionGID">用户权限GID</param>
        /// <returns>用户权限实体</returns>
        public UserActionEntity GetUserActionByGID(string tempUserActionGID)
        {
            // The parameter is VarChar with size 36, which fits a GUID in its 36-character text
            // form; SqlParameter truncates a longer input string to that size before sending it.
            SqlParameter parmUserActionGID = new SqlParameter(PARM_USER_ACTION_GID, SqlDbType.VarChar, 36);
            parmUserActionGID.Value = tempUserActionGID;

            // Stays null when the query returns no rows, so callers get null for an unknown GID
            // and must check for it before using the result.
            UserActionEntity entity = null;

            // The using block disposes the reader before the method returns. By then the entity
            // has already been filled, so nothing returned depends on the open reader.
            using (SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction,
                                           CommandType.Text, SQL_SELECT_USER_ACTION_BY_GID, parmUserActionGID))
            {
                try
                {
                    // Each row replaces entity with a new object, so if more than one row matched,
                    // the last row read is the one returned. For a GID that matches a single row,
                    // that row is the result.
                    while (reader.Read())
                    {
                        entity = new UserActionEntity();

                        // Ordinals 0 to 6 follow the SELECT order GID, ACTIONID, USERID,
                        // CREATEUSER, CREATETIME, MODIFIEDUSER, MODIFIEDTIME, so reordering the
                        // SELECT list means changing every index below. Each IsDBNull test leaves
                        // the property at its default for a NULL column, because GetString and
                        // GetDateTime throw on NULL.
                        if (!reader.IsDBNull(0))
                        {
                            entity.GID = reader.GetString(0);
                        }
                        if (!reader.IsDBNull(1))
                        {
                            entity.ActionID = reader.GetString(1);
                        }
                        if (!reader.IsDBNull(2))
                        {
                            entity.UserID = reader.GetString(2);
                        }
                        if (!reader.IsDBNull(3))
                        {
                            entity.CreateUser = reader.GetString(3);
                        }
                        if (!reader.IsDBNull(4))
                        {
                            entity.CreateTime = reader.GetDateTime(4);
                        }
                        if (!reader.IsDBNull(5))
                        {
                            entity.ModifiedUser = reader.GetString(5);
                        }
                        if (!reader.IsDBNull(6))
                        {
                            entity.ModifiedTime = reader.GetDateTime(6);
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
        /// 根据权限ID获取用户权限数据
        /// </summary>
        /// <param name="tempActionGID">权限GID</param>
        /// <returns>用户权限实体</returns>
        public UserActionEntity GetUserActionByActionID(string tempActionGID)
        {
            // Binds @action_id. The command below runs SQL_SELECT_USER_ACTION_BY_ACTION_ID_ONLY,
            // which filters on ACTIONID alone with no user or company scope.
            SqlParameter parmUserActionGID = new SqlParameter(PARM_USER_ACTION_ACTION_ID, SqlDbType.VarChar, 36);
            parmUserActionGID.Value = tempActionGID;

            UserActionEntity entity = null;

            using (SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction,
                                           CommandType.Text, SQL_SELECT_USER_ACTION_BY_ACTION_ID_ONLY, parmUserActionGID))
            {
                try
                {
                    // Several users can hold the same action, so several rows can match. Each row
                    // overwrites entity, and with no ORDER BY it is not fixed which row comes
                    // back. Example: three users holding the action give three reads, and the
                    // result is whichever row the server returned third.
                    while (reader.Read())
                    {
                        entity = new UserActionEntity();

                        if (!reader.IsDBNull(0))
                        {
                            entity.GID = reader.GetString(0);
                        }
                        if (!reader.IsDBNull(1))
                        {
                            entity.ActionID = reader.GetString(1);
                        }
                        if (!reader.IsDBNull(2))
                        {
                            entity.UserID = reader.GetString(2);
                        }
                        if (!reader.IsDBNull(3))
                        {
                            entity.CreateUser = reader.GetString(3);
                        }
                        if (!reader.IsDBNull(4))
                        {
                            entity.CreateTime = reader.GetDateTime(4);
                        }
                        if (!reader.IsDBNull(5))
                        {
                            entity.ModifiedUser = reader.GetString(5);
                        }
                        if (!reader.IsDBNull(6))
                        {
                            entity.ModifiedTime = reader.GetDateTime(6);
                        }

                    }
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            // Null when no user holds the action.
            return entity;
        }

        /// <summary>
        /// 根据权限ID获取用户权限数据
        /// </summary>
        /// <param name="tempActionGID">权限GID</param>
        /// <param name="strUserID">用户ID</param>
        /// <returns>用户权限实体列表</returns>
        public IList<CalbeRo.Models.UserActionEntity> GetUserActionByActionIDALL(string tempActionGID,string strUserID)
        {
            // Uses two parameters: @action_id for ACTIONID, and @USERID, which feeds only the
            // innermost subquery of SQL_SELECT_USER_ACTION_BY_ACTION_ID to find that user's
            // companies.
            SqlParameter[] parms = { new SqlParameter(PARM_USER_ACTION_ACTION_ID, SqlDbType.VarChar, 36),
                                                new SqlParameter("@USERID", SqlDbType.VarChar,36)};            
            parms[0].Value = tempActionGID;
            // The query returns the action's user_action rows for every user who shares at least
            // one COMPANYID with strUserID in user_company. Example: user U is in companies C1 and
            // C2, V is in C2, and W is only in C3. If all three hold the action, rows for U and V
            // are returned and W's row is left out.
            parms[1].Value = strUserID;
            IList<CalbeRo.Models.UserActionEntity> records = new List<CalbeRo.Models.UserActionEntity>();
            // If the user has no user_company rows, the innermost subquery is empty and the IN
            // test fails for everyone. The list then comes back empty rather than null.
            using (SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction,
                                           CommandType.Text, SQL_SELECT_USER_ACTION_BY_ACTION_ID, parms))
            {
                try
                {
                    // Unlike the single-entity lookups, this loop creates a new entity for each
                    // row and adds it to records, so every matching row is kept in the order the
                    // server returns it.
                    while (reader.Read())
                    {
                        UserActionEntity entity = new UserActionEntity();

                        if (!reader.IsDBNull(0))
                        {
                            entity.GID = reader.GetString(0);
                        }
                        if (!reader.IsDBNull(1))
                        {
                            entity.ActionID = reader.GetString(1);
                        }
                        if (!reader.IsDBNull(2))
                        {
                            entity.UserID = reader.GetString(2);
                        }
                        if (!reader.IsDBNull(3))
                        {
                            entity.CreateUser = reader.GetString(3);
                        }
                        if (!reader.IsDBNull(4))
                        {
                            entity.CreateTime = reader.GetDateTime(4);
                        }
                        if (!reader.IsDBNull(5))
                        {
                            entity.ModifiedUser = reader.GetString(5);
                        }
                        if (!reader.IsDBNull(6))
                        {
                            entity.ModifiedTime = reader.GetDateTime(6);
                        }
                        records.Add(entity);
                    }
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            // Never null: an empty list means no rows matched.
            return records;
        }
        
        /// <summary>
        /// 根据用户ID获取用户权限数据
        /// </summary>
        /// <param name="tempUserGID">用户GID</param>
        /// <returns>用户权限实体列表</returns>
        public IList<UserActionEntity> GetUserActionByUserID(string tempUserGID)
        {
            // Binds @user_id to USERID, so every action row for that user comes back, across all
            // modules.
            SqlParameter parmUserActionGID = new SqlParameter(PARM_USER_ACTION_USER_ID, SqlDbType.VarChar, 36);
            parmUserActionGID.Value = tempUserGID;
            IList<UserActionEntity> records = new List<UserActionEntity>();
            using (SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction,
                                           CommandType.Text, SQL_SELECT_USER_ACTION_BY_USER_ID, parmUserActionGID))
            {
                try
                {
                    // Uses the same ordinal mapping as the GID lookup, and each row becomes its
                    // own entity in records.
                    while (reader.Read())
                    {
                        UserActionEntity entity = new UserActionEntity();

                        if (!reader.IsDBNull(0))
                        {
                            entity.GID = reader.GetString(0);
                        }
                        if (!reader.IsDBNull(1))
                        {
                            entity.ActionID = reader.GetString(1);
                        }
                        if (!reader.IsDBNull(2))
                        {
                            entity.UserID = reader.GetString(2);
                        }
                        if (!reader.IsDBNull(3))
                        {
                            entity.CreateUser = reader.GetString(3);
                        }
                        if (!reader.IsDBNull(4))
                        {
                            entity.CreateTime = reader.GetDateTime(4);
                        }
                        if (!reader.IsDBNull(5))
                        {
                            entity.ModifiedUser = reader.GetString(5);
                        }
                        if (!reader.IsDBNull(6))
                        {
                            entity.ModifiedTime = reader.GetDateTime(6);
                        }
                        records.Add(entity);
                    }
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            // Empty list when the user holds no actions.
            return records;
        }

        /// <summary>
        /// 根据用户ID以及模块ID获取用户权限
        /// </summary>
        /// <param name="tempUserID">用户ID</param>
        /// <param name="tempModuleID">模块ID</param>
        /// <returns>是否存在用户权限</returns>
        public bool IsExistUserModule(string tempUserID, string tempModuleID)
        {
            // Defaults to false and becomes true only after the count query completes with a
            // positive count.
            bool result = false;
            SqlParameter[] parms = { new SqlParameter(PARM_ACTION_MODULE_ID, SqlDbType.VarChar, 36),
                                                new SqlParameter(PARM_USER_ACTION_USER_ID, SqlDbType.VarChar,36)};
            parms[0].Value = tempModuleID;
            parms[1].Value = tempUserID;

            // The using block disposes the connection handed to the helper, whether the query
            // returns or throws.
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {                    
                    // Joins [action] to user_action on the action GID and counts rows whose action
                    // belongs to the module and whose grant belongs to the user. COUNT(*) comes
                    // back as a SQL int, so the boxed scalar unboxes directly to int. Example: a
                    // user granted 2 of a module's 5 actions gives count 2 and true; none gives 0
                    // and false.
                    int count = (int)SqlHelper.ExecuteScalar(conn, CommandType.Text, SQL_SELECT_USER_ACTION_BY_USERID_AND_MODULEID, parms);

                    if (count > 0)
                    {
                        result = true;
                    }
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            return result;
        }

        /// <summary>
        /// 判断该模块权限是否在用户权限中存在
        /// </summary>
        /// <param name="tempModuleID">模块ID</param>
        /// <returns>用户权限数量</returns>
        public int GetExistUserActionModule(string tempModuleID)
        {
            // Unlike IsExistUserModule, this count ignores USERID: it counts grants to every user
            // for any action whose MODULEID matches.
            int result = 0;

            SqlParameter parmModuleID = new SqlParameter(PARM_ACTION_MODULE_ID, SqlDbType.VarChar,36);
            parmModuleID.Value = tempModuleID;            

            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Returns the raw count, not a flag. Example: two users each holding 3 of the
                    // module's actions give 6. A module with no actions, or whose actions nobody
                    // holds, gives 0.
                    result = (Int32)SqlHelper.ExecuteScalar(conn, CommandType.Text, SQL_SELECT_USER_ACTION_VALIDATE, parmModuleID);
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            return result;
        }

        /// <summary>
        /// 添加用户权限数据
        /// </summary>
        /// <param name="tempUserID">用户ID</param>
        /// <param name="tempModuleID">模块ID</param>
        /// <param name="tempCreateUserID">创建者用户ID</param>
        /// <returns>影响行数</returns>
        public int InsertUserAction(string tempUserID, string tempModuleID, string tempCreateUserID)
        {
            int result = 0;

            SqlParameter[] parms = 
            {                
                new SqlParameter(PARM_USER_ACTION_USER_ID, SqlDbType.VarChar, 36),
                new SqlParameter(PARM_ACTION_MODULE_ID,SqlDbType.VarChar, 36),
                new SqlParameter(PARM_USER_ACTION_CREATE_USER, SqlDbType.VarChar, 36)
            };

            parms[0].Value = tempUserID;
            parms[1].Value = tempModuleID;
            parms[2].Value = tempCreateUserID;

            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // A single INSERT ... SELECT adds one row for each action in [action] whose
                    // MODULEID matches. Each row gets a fresh newid() GID, the given user and
                    // creator, and GETDATE() as CREATETIME; MODIFIEDUSER and MODIFIEDTIME are left
                    // unset. Example: a module with 4 actions adds 4 rows, and a module with none
                    // adds 0. Nothing skips actions the user already holds, so repeating the call
                    // for the same user and module inserts another full set unless the table
                    // rejects it.
                    result = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, SQL_INSERT_USER_ACTION_ADD, parms);
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            return result;
        }

        /// <summary>
        /// 删除用户权限数据
        /// </summary>
        /// <param name="tempUserID">用户ID</param>
        /// <param name="tempModuleID">模块ID</param>
        /// <returns>影响行数</returns>
        public int DeleteUserAction(string tempUserID, string tempModuleID)
        {
            int result = 0;

            SqlParameter[] parms =
            {
                new SqlParameter(PARM_USER_ACTION_USER_ID, SqlDbType.VarChar, 36),
                new SqlParameter(PARM_ACTION_MODULE_ID, SqlDbType.VarChar, 36)
            };

            parms[0].Value = tempUserID;
            parms[1].Value = tempModuleID;

            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Removes the user's rows for every action currently in the module, leaving
                    // the user's grants in other modules and other users' grants in this module
                    // untouched. Calling this and then InsertUserAction for the same user and
                    // module leaves exactly one row per module action for that user.
                    result = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, SQL_DELETE_USER_ACTION, parms);
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            return result;
        }
    }
}
