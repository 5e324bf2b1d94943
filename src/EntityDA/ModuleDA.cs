/*
 * Reads and writes rows of the sys_module table, where each module points at its parent through
 * PARENTID and the string '0' marks a top-level module, and it touches the [action] and
 * user_action tables that decide which modules a user can reach. Each entity-returning method runs
 * one fixed SELECT through SqlHelper, walks the SqlDataReader and copies its ten columns by
 * position into ModuleEntity objects, skipping NULL columns. InsertModule and DeleteModule span
 * the module and action tables inside one SqlTransaction, which commits only after every statement
 * has run. The one piece of instance state is the module type last given to GetModuleByType, which
 * Type exposes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using CalbeRo.Models;
using WebSqlHelper;
namespace CalbeRo.EntityDA
{
    /// <summary>
    /// Holds no connection of its own: every method obtains its connection or transaction through
    /// SqlHelper using ConnectionStringLocalTransaction, so no call depends on an earlier one
    /// except through the Type field.
    /// </summary>
    public class ModuleDA
    {
        #region SQL & PARM

        #region Sql Parm Name
        private const string PARM_MODULE_GID = "@gid";
        private const string PARM_MODULE_NAME = "@name";
        private const string PARM_MODULE_DESCRIPTION = "@description";
        private const string PARM_MODULE_MODULE_URL = "@module_url";
        private const string PARM_MODULE_MODULE_ICON = "@module_icon";
        private const string PARM_MODULE_PARENT_ID = "@parent_id";
        private const string PARM_MODULE_SORT = "@sort";
        private const string PARM_MODULE_STATE = "@state";
        private const string PARM_MODULE_TYPE = "@type";
        private const string PARM_MODULE_CREATE_USER = "@create_user";
        private const string PARM_MODULE_CREATE_TIME = "@create_time";
        private const string PARM_MODULE_MODIFIED_USER = "@modified_user";
        private const string PARM_MODULE_MODIFIED_TIME = "@modified_time";
        private const string PARM_MODULE_SHOW_ROOT_STATES = "@show_root_states";
        private const string PARM_USER_ACTION_USER_ID = "@user_id";
        private const string PARM_USER_ACTION_ACTION_ID = "@action_id";
        private const string PARM_ACTION_GID = "@gid";
        private const string PARM_ACTION_NAME = "@name";
        private const string PARM_ACTION_DESCRIPTION = "@description";
        private const string PARM_ACTION_CREATE_USER = "@create_user";
        private const string PARM_ACTION_MODULE_ID = "@module_id";
        #endregion

        #region Sql Command Text SQL_SELECT_MODULE
        /// <summary>
        /// Lookup of one module by GID. Every SELECT below lists the same ten columns in the same
        /// order, and the read loops copy them by ordinal 0 to 9. A column added or moved in one
        /// query must therefore be matched in every query and every loop.
        /// </summary>
        private const string SQL_SELECT_MODULE =
            "SELECT GID,NAME,DESCRIPTION,MODULEURL,MODULEICON,SORT,STATE,PARENTID,SHOWROOTSTATE,TYPE " +
            "FROM sys_module " +
            "WHERE GID = @gid " +
            "ORDER BY SORT ASC ";
        #endregion

        #region Sql Command Text SQL_SELECT_MODULE_BY_NAME
        /// <summary>
        /// Lookup by exact NAME. Whether the match ignores case depends on the column's collation
        /// in the database, not on this code.
        /// </summary>
        private const string SQL_SELECT_MODULE_BY_NAME =
            "SELECT GID,NAME,DESCRIPTION,MODULEURL,MODULEICON,SORT,STATE,PARENTID,SHOWROOTSTATE,TYPE " +
            "FROM sys_module " +
            "WHERE NAME = @name ";
        #endregion

        #region Sql Command Text SQL_SELECT_MODULE_ALL
        /// <summary>
        /// All modules whose STATE is not 1, in SORT order. A row whose STATE is NULL is also left
        /// out, because NULL &lt;&gt; 1 is not true in SQL.
        /// </summary>
        private const string SQL_SELECT_MODULE_ALL =
            "SELECT GID,NAME,DESCRIPTION,MODULEURL,MODULEICON,SORT,STATE,PARENTID,SHOWROOTSTATE,TYPE " +
            "FROM sys_module " +
            "WHERE STATE <> 1 " +
            "ORDER BY SORT ASC ";
        #endregion

        #region Sql Command Text SQL_SELECT_MODULE_USER_ALL
        /// <summary>
        /// The full list narrowed to modules the user holds at least one action for. user_action
        /// links the user to an action, and that action's MODULEID names the module. IN returns
        /// each module once, even when several of its actions are granted.
        /// </summary>
        private const string SQL_SELECT_MODULE_USER_ALL =
                " SELECT GID,NAME,DESCRIPTION,MODULEURL,MODULEICON,SORT,STATE,PARENTID,SHOWROOTSTATE,TYPE " +
                " FROM sys_module " +
                " WHERE STATE <> 1 " +
                " AND GID IN " +
                " ( " +
                " SELECT B.MODULEID FROM user_action as A INNER JOIN [action] as B ON A.ACTIONID = B.GID " +
                " WHERE USERID = @user_id " +
                " ) " +
                " ORDER BY SORT ASC ";
        #endregion

        #region Sql Command Text SQL_SELECT_MODULE_PARENT
        /// <summary>
        /// Top-level modules: PARENTID is the string '0', STATE is not 1, and TYPE is 0. The value
        /// 0 is not a member of the ModuleType enum below.
        /// </summary>
        private const string SQL_SELECT_MODULE_PARENT =
            "SELECT GID,NAME,DESCRIPTION,MODULEURL,MODULEICON,SORT,STATE,PARENTID,SHOWROOTSTATE,TYPE " +
            "FROM sys_module " +
            "WHERE PARENTID = '0' " +
            "AND STATE <> 1 " +
            "AND TYPE = 0 " +
            "ORDER BY SORT ASC ";
        #endregion

        #region Sql Command Text SQL_SELECT_MODULE_USER_PARENT
        /// <summary>
        /// Top-level TYPE 0 modules limited to those the user holds an action for. The join is the
        /// same one used in the per-user full list.
        /// </summary>
        private const string SQL_SELECT_MODULE_USER_PARENT =
                " SELECT GID,NAME,DESCRIPTION,MODULEURL,MODULEICON,SORT,STATE,PARENTID,SHOWROOTSTATE,TYPE " +
                " FROM sys_module " +
                " WHERE PARENTID = '0' " +
                " AND STATE <> 1 " +
                " AND TYPE = 0 " +
                " AND GID IN " +
                " ( " +
                " SELECT B.MODULEID FROM user_action as A INNER JOIN [action] as B ON A.ACTIONID = B.GID " +
                " WHERE USERID = @user_id " +
                " ) " +
                " ORDER BY SORT ASC ";
        #endregion

        #region Sql Command Text SQL_SELECT_MODULE_SUB
        /// <summary>
        /// Children of one parent. Because of the PARENTID &lt;&gt; '0' test, passing '0' as the
        /// parent returns no rows. Top-level modules come from the parent queries instead.
        /// </summary>
        private const string SQL_SELECT_MODULE_SUB =
            "SELECT GID,NAME,DESCRIPTION,MODULEURL,MODULEICON,SORT,STATE,PARENTID,SHOWROOTSTATE,TYPE " +
            "FROM sys_module " +
            "WHERE PARENTID <> '0' " +
            "AND PARENTID = @gid " +
            "AND STATE <> 1 " +
            "ORDER BY SORT ASC ";
        #endregion

        #region Sql Command Text SQL_SELECT_MODULE_ALLSUB
        /// <summary>
        /// Every module below the top level that is not in state 1, from all parents at once. Rows
        /// are ordered by SORT alone, so children of different parents are mixed together.
        /// </summary>
        private const string SQL_SELECT_MODULE_ALLSUB =
            "SELECT GID,NAME,DESCRIPTION,MODULEURL,MODULEICON,SORT,STATE,PARENTID,SHOWROOTSTATE,TYPE " +
            "FROM sys_module " +
            "WHERE PARENTID <> '0' " +
            "AND STATE <> 1 " +
            "ORDER BY SORT ASC ";
        #endregion

        #region Sql Command Text SQL_SELECT_MODULE_USER_ALLSUB
        /// <summary>
        /// All child modules the user holds an action for. It uses the same STATE and action
        /// filters as the other per-user queries.
        /// </summary>
        private const string SQL_SELECT_MODULE_USER_ALLSUB =
                " SELECT GID,NAME,DESCRIPTION,MODULEURL,MODULEICON,SORT,STATE,PARENTID,SHOWROOTSTATE,TYPE " +
                " FROM sys_module " +
                " WHERE PARENTID <> '0' " +
                " AND STATE <> 1  " +
                " AND GID IN " +
                " ( " +
                " SELECT B.MODULEID FROM user_action as A INNER JOIN [action] as B ON A.ACTIONID = B.GID " +
                " WHERE USERID = @user_id " +
                " ) " +
                " ORDER BY SORT ASC ";
        #endregion

        #region Sql Command Text SQL_SELECT_MODULE_USERBASE
        /// <summary>
        /// Modules whose PARENTID is the string '1' and whose STATE is not 1, in SORT order.
        /// </summary>
        private const string SQL_SELECT_MODULE_USERBASE =
            "SELECT GID,NAME,DESCRIPTION,MODULEURL,MODULEICON,SORT,STATE,PARENTID,SHOWROOTSTATE,TYPE " +
            "FROM sys_module " +
            "WHERE PARENTID = '1'" +
            "AND STATE <> 1 " +
            "ORDER BY SORT ASC ";
        #endregion

        #region Sql Command Text SQL_SELECT_MODULE_USERBASE_SUB
        /// <summary>
        /// Modules whose parent is neither '0' nor '1'. There is no STATE filter here, so modules
        /// in state 1 are returned as well.
        /// </summary>
        private const string SQL_SELECT_MODULE_USERBASE_SUB =
            "SELECT GID,NAME,DESCRIPTION,MODULEURL,MODULEICON,SORT,STATE,PARENTID,SHOWROOTSTATE,TYPE " +
            "FROM sys_module " +
            "WHERE PARENTID <> '1' " +
            "AND PARENTID <> '0'  " +
            "ORDER BY SORT ASC ";
        #endregion

        #region Sql Command Text SQL_SELECT_MODULE_BY_TYPE
        private const string SQL_SELECT_MODULE_BY_TYPE =
            "SELECT GID,NAME,DESCRIPTION,MODULEURL,MODULEICON,SORT,STATE,PARENTID,SHOWROOTSTATE,TYPE " +
            "FROM sys_module " +
            "WHERE PARENTID = '0' " +
            "AND STATE <> 1 " +
            "AND TYPE = @type " +
            "ORDER BY SORT ASC ";
        #endregion

        #region Sql Command Text SQL_UPDATE_MODULE_
        /// <summary>
        /// Overwrites every editable column of the row with the matching GID. MODIFIEDTIME comes
        /// from the server clock through GETDATE(), not from the entity. CREATEUSER and CREATETIME
        /// keep the values set at insert.
        /// </summary>
        private const string SQL_UPDATE_MODULE =
            " UPDATE sys_module " +
            " SET NAME = @name," +
            "DESCRIPTION = @DESCRIPTION," +
            "MODULEURL = @module_url," +
            "MODULEICON = @module_icon," +
            "STATE = @state," +
            "SORT = @sort," +
            "PARENTID = @parent_id," +
            " MODIFIEDUSER = @modified_user," +
            "MODIFIEDTIME = GETDATE()," +
            "SHOWROOTSTATE = @show_root_states, " +
            "TYPE = @type " +
            " WHERE GID = @gid ";
        #endregion

        #region Sql Command Text SQL_INSERT_MODULE
        /// <summary>
        /// CREATETIME comes from GETDATE() on the server. GID is supplied by the caller, so the new
        /// module's key must be chosen before InsertModule runs.
        /// </summary>
        private const string SQL_INSERT_MODULE =
            " INSERT INTO sys_module(GID,NAME,DESCRIPTION,MODULEURL,MODULEICON,STATE,SORT,PARENTID,CREATEUSER,CREATETIME,SHOWROOTSTATE,TYPE) " +
            " VALUES(@gid,@name,@description,@module_url,@module_icon,@state,@sort,@parent_id,@create_user,GETDATE(),@show_root_states,@type) ";
        #endregion

        #region Sql Command Text SQL_DELETE_MODULE
        /// <summary>
        /// Removes only the module row. DeleteModule removes its action and user_action rows first,
        /// using separate commands.
        /// </summary>
        private const string SQL_DELETE_MODULE =
            " DELETE FROM sys_module WHERE GID = @gid";
        #endregion

        #region Sql Command Text SQL_SELECT_MODULE_BY_DESCRIPTION_LIKE
        /// <summary>
        /// Matches DESCRIPTION against a LIKE pattern that the caller builds, as
        /// GetModuleByDescriptionLike does with surrounding % signs. There is no STATE filter, so
        /// state 1 modules also match.
        /// </summary>
        private const string SQL_SELECT_MODULE_BY_DESCRIPTION_LIKE =
            " SELECT GID,NAME,DESCRIPTION,MODULEURL,MODULEICON,SORT,STATE,PARENTID,SHOWROOTSTATE,TYPE " +
            " FROM sys_module WHERE DESCRIPTION LIKE @description ";
        #endregion

        #region Sql Command Text  SQL_SELECT_ACTION_BY_MODULE_ID
        /// <summary>
        /// Counts the actions already tied to a module. InsertModule uses this count to decide
        /// whether to add one.
        /// </summary>
        private const string SQL_SELECT_ACTION_BY_MODULE_ID =
            " SELECT COUNT(*) FROM [action] WHERE MODULEID = @module_id ";
        #endregion

        #region Sql Command Text SQL_INSERT_ACTION
        /// <summary>
        /// New actions start with STATE 0 and SORT 0 and a server-side CREATETIME. The other five
        /// columns come from the ActionEntity.
        /// </summary>
        private const string SQL_INSERT_ACTION =
            " INSERT INTO [action](GID,NAME,DESCRIPTION,MODULEID,CREATEUSER,CREATETIME,STATE,SORT) " +
            " VALUES(@gid,@name,@description,@module_id,@create_user,GETDATE(),0,0) ";
        #endregion

        #region Sql Command Text SQL_SELECT_ACTIONID_BY_MODULE_ID
        /// <summary>
        /// Action GIDs for one module. DeleteModule reads this query as a scalar, taking the GID of
        /// the first row returned.
        /// </summary>
        private const string SQL_SELECT_ACTIONID_BY_MODULE_ID =
            " SELECT GID FROM [action] WHERE MODULEID = @module_id ";
        #endregion

        #region Sql Command Text SQL_DELETE_USER_ACTION
        /// <summary>
        /// Removes every user's link to one action, so no user_action row still names that action
        /// once it is deleted.
        /// </summary>
        private const string SQL_DELETE_USER_ACTION =
            " DELETE FROM user_action WHERE ACTIONID = @action_id ";
        #endregion

        #region Sql Command Text SQL_DELETE_ACTION
        /// <summary>
        /// Deletes a single action row by its GID.
        /// </summary>
        private const string SQL_DELETE_ACTION =
            " DELETE FROM [action] WHERE GID = @gid ";
        #endregion
        #endregion

        #region Enum

        //定义系统级别
        public enum ModuleType
        {
            /// <summary>
            /// Module types as stored in sys_module.TYPE: 1 client, 2 sea freight export, 3 sea
            /// freight import, 4 inland. GetModuleByType sends these numbers to the database, so
            /// renumbering a member changes which rows it finds.
            /// </summary>
            USER = 1,       //客户端
            SEAEXPORT = 2,  //货运系统 - 出口
            SEAIMPORT = 3,	//货运系统 - 进口
            SEAILCLMPORT = 4 //货运系统 - 内陆
        }
        /// <summary>
        /// The last type passed to GetModuleByType, also readable and settable through Type. It
        /// belongs to each instance and is not used by any query.
        /// </summary>
        private ModuleType _module_type;
        #endregion

        #region 根据模块ID查找模块对象
        /// <summary>
        /// Reads the module with the given GID. On a normal return the result is not null: when no
        /// row matches, an empty ModuleEntity with default fields comes back. Callers need to check
        /// a field such as Gid rather than the reference.
        /// </summary>
        public ModuleEntity GetModuleByID(string moduleID)
        {
            ModuleEntity moduleEntity = null;
            SqlParameter objSqlParameter_GID = new SqlParameter(PARM_MODULE_GID, SqlDbType.VarChar, 36);
            objSqlParameter_GID.Value = moduleID;
            // The using block disposes the reader whether the loop finishes or throws. The GID is
            // bound as a 36-character varchar parameter, not spliced into the SQL text.
            using (SqlDataReader dataReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_MODULE, objSqlParameter_GID))
            {
                try
                {
                    // Created before the loop, so it is still returned when Read finds no row.
                    moduleEntity = new ModuleEntity();
                    // Each row overwrites the same entity. If several rows matched, the last one
                    // in SORT order would win, and a NULL column in that row would leave the
                    // earlier row's value in place.
                    while (dataReader.Read())
                    {
                        // Each column is copied only when it is not DBNull, so a NULL leaves the
                        // property at its initial value. The Get calls need matching column types:
                        // GetString fails on a non-character column, and GetInt32 fails on
                        // anything but an int.
                        if (!dataReader.IsDBNull(0))
                        {
                            moduleEntity.Gid = dataReader.GetString(0);
                        }
                        if (!dataReader.IsDBNull(1))
                        {
                            moduleEntity.ModuleName = dataReader.GetString(1);
                        }
                        if (!dataReader.IsDBNull(2))
                        {
                            moduleEntity.ModuleDescription = dataReader.GetString(2);
                        }
                        if (!dataReader.IsDBNull(3))
                        {
                            moduleEntity.ModuleUrl = dataReader.GetString(3);
                        }
                        if (!dataReader.IsDBNull(4))
                        {
                            moduleEntity.ModuleIcon = dataReader.GetString(4);
                        }
                        if (!dataReader.IsDBNull(5))
                        {
                            moduleEntity.ModuleSort = dataReader.GetInt32(5);
                        }
                        if (!dataReader.IsDBNull(6))
                        {
                            moduleEntity.ModuleState = dataReader.GetInt32(6);
                        }
                        if (!dataReader.IsDBNull(7))
                        {
                            moduleEntity.ParentID = dataReader.GetString(7);
                        }
                        if (!dataReader.IsDBNull(8))
                        {
                            moduleEntity.ShowRootState = dataReader.GetInt32(8);
                        }
                        if (!dataReader.IsDBNull(9))
                        {
                            moduleEntity.ModuleType = dataReader.GetInt32(9);
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            // Reached after the reader is disposed. For an unknown GID this is the empty entity
            // created above.
            return moduleEntity;
        }
        #endregion

        #region 根据模块名称 模糊查找模块对象
        /// <summary>
        /// Finds modules whose description contains the given text anywhere. It returns one entity
        /// per matching row.
        /// </summary>
        public IList<ModuleEntity> GetModuleByDescriptionLike(string tempModuleName)
        {
            IList<ModuleEntity> moduleEntityList = new List<ModuleEntity>();
            SqlParameter objSqlParameter_DESCRIPTION = new SqlParameter(PARM_MODULE_DESCRIPTION, SqlDbType.VarChar);
            // Wraps the input in % signs, e.g. 'port' becomes '%port%' and matches 'Sea export'. A
            // % or _ in the input also acts as a wildcard. A null input becomes '%%', which
            // matches every non-NULL description.
            objSqlParameter_DESCRIPTION.Value = "%" + tempModuleName + "%";
            using (SqlDataReader dataReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_MODULE_BY_DESCRIPTION_LIKE, objSqlParameter_DESCRIPTION))
            {
                try
                {
                    // Unlike the single-row lookups, a new entity is created for each row and
                    // added to the list, so values never carry over between rows. With no matches
                    // the result is an empty list, not null.
                    while (dataReader.Read())
                    {
                        ModuleEntity moduleEntity = new ModuleEntity();
                        if (!dataReader.IsDBNull(0))
                        {
                            moduleEntity.Gid = dataReader.GetString(0);
                        }
                        if (!dataReader.IsDBNull(1))
                        {
                            moduleEntity.ModuleName = dataReader.GetString(1);
                        }
                        if (!dataReader.IsDBNull(2))
                        {
                            moduleEntity.ModuleDescription = dataReader.GetString(2);
                        }
                        if (!dataReader.IsDBNull(3))
                        {
                            moduleEntity.ModuleUrl = dataReader.GetString(3);
                        }
                        if (!dataReader.IsDBNull(4))
                        {
                            moduleEntity.ModuleIcon = dataReader.GetString(4);
                        }
                        if (!dataReader.IsDBNull(5))
                        {
                            moduleEntity.ModuleSort = dataReader.GetInt32(5);
                        }
                        if (!dataReader.IsDBNull(6))
                        {
                            moduleEntity.ModuleState = dataReader.GetInt32(6);
                        }
                        if (!dataReader.IsDBNull(7))
                        {
                            moduleEntity.ParentID = dataReader.GetString(7);
                        }
                        if (!dataReader.IsDBNull(8))
                        {
                            moduleEntity.ShowRootState = dataReader.GetInt32(8);
                        }
                        if (!dataReader.IsDBNull(9))
                        {
                            moduleEntity.ModuleType = dataReader.GetInt32(9);
                        }
                        moduleEntityList.Add(moduleEntity);
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }

            }
            return moduleEntityList;
        }
        #endregion

        #region 根据模块名称查找模块对象
        /// <summary>
        /// Finds a module by exact name, using the same single-entity pattern as GetModuleByID. An
        /// unknown name returns an empty ModuleEntity, not null.
        /// </summary>
        public ModuleEntity GetModuleByName(string moduleName)
        {
            ModuleEntity moduleEntity = null;
            SqlParameter objSqlParameter_NAME = new SqlParameter(PARM_MODULE_NAME, SqlDbType.VarChar, 36);
            objSqlParameter_NAME.Value = moduleName;
            using (SqlDataReader dataReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction,
                CommandType.Text, SQL_SELECT_MODULE_BY_NAME, objSqlParameter_NAME))
            {
                try
                {
                    // If several modules share the name, each row overwrites this entity in turn.
                    // The query has no ORDER BY, so which row's values end up here is not fixed.
                    moduleEntity = new ModuleEntity();
                    while (dataReader.Read())
                    {
                        if (!dataReader.IsDBNull(0))
                        {
                            moduleEntity.Gid = dataReader.GetString(0);
                        }
                        if (!dataReader.IsDBNull(1))
                        {
                            moduleEntity.ModuleName = dataReader.GetString(1);
                        }
                        if (!dataReader.IsDBNull(2))
                        {
                            moduleEntity.ModuleDescription = dataReader.GetString(2);
                        }
                        if (!dataReader.IsDBNull(3))
                        {
                            moduleEntity.ModuleUrl = dataReader.GetString(3);
                        }
                        if (!dataReader.IsDBNull(4))
                        {
                            moduleEntity.ModuleIcon = dataReader.GetString(4);
                        }
                        if (!dataReader.IsDBNull(5))
                        {
                            moduleEntity.ModuleSort = dataReader.GetInt32(5);
                        }
                        if (!dataReader.IsDBNull(6))
                        {
                            moduleEntity.ModuleState = dataReader.GetInt32(6);
                        }
                        if (!dataReader.IsDBNull(7))
                        {
                            moduleEntity.ParentID = dataReader.GetString(7);
                        }
                        if (!dataReader.IsDBNull(8))
                        {
                            moduleEntity.ShowRootState = dataReader.GetInt32(8);
                        }
                        if (!dataReader.IsDBNull(9))
                        {
                            moduleEntity.ModuleType = dataReader.GetInt32(9);
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return moduleEntity;
        }
        #endregion

        #region 查找全部模块
        /// <summary>
        /// 查找全部模块
        /// </summary>
        /// <returns>所有的模块信息</returns>
        public List<ModuleEntity> GetAll()
        {
            // Filled with all modules not in state 1. An empty table, or one where every module is
            // in state 1, gives an empty list.
            List<ModuleEntity> moduleEntityList = new List<ModuleEntity>();
            using (SqlDataReader dataReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction,
                CommandType.Text, SQL_SELECT_MODULE_ALL))
            {
                try
                {
                    while (dataReader.Read())
                    {
                        ModuleEntity moduleEntity = new ModuleEntity();
                        if (!dataReader.IsDBNull(0))
                        {
                            moduleEntity.Gid = dataReader.GetString(0);
                        }
                        if (!dataReader.IsDBNull(1))
                        {
                            moduleEntity.ModuleName = dataReader.GetString(1);
                        }
                        if (!dataReader.IsDBNull(2))
                        {
                            moduleEntity.ModuleDescription = dataReader.GetString(2);
                        }
                        if (!dataReader.IsDBNull(3))
                        {
                            moduleEntity.ModuleUrl = dataReader.GetString(3);
                        }
                        if (!dataReader.IsDBNull(4))
                        {
                            moduleEntity.ModuleIcon = dataReader.GetString(4);
                        }
                        if (!dataReader.IsDBNull(5))
                        {
                            moduleEntity.ModuleSort = dataReader.GetInt32(5);
                        }
                        if (!dataReader.IsDBNull(6))
                        {
                            moduleEntity.ModuleState = dataReader.GetInt32(6);
                        }
                        if (!dataReader.IsDBNull(7))
                        {
                            moduleEntity.ParentID = dataReader.GetString(7);
                        }
                        if (!dataReader.IsDBNull(8))
                        {
                            moduleEntity.ShowRootState = dataReader.GetInt32(8);
                        }
                        if (!dataReader.IsDBNull(9))
                        {
                            moduleEntity.ModuleType = dataReader.GetInt32(9);
                        }
                        moduleEntityList.Add(moduleEntity);
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return moduleEntityList;
        }
        #endregion

        #region 查找用户默认模块
        /// <summary>
        /// Lists modules at any level that the given user holds at least one action for, skipping
        /// state 1. Duplicate grants still yield one entity per module.
        /// </summary>
        public List<ModuleEntity> GetUserAll(string tempSelectedUserID)
        {
            List<ModuleEntity> moduleEntityList = new List<ModuleEntity>();
            SqlParameter objSqlParameter_USER_ID = new SqlParameter(PARM_USER_ACTION_USER_ID, SqlDbType.VarChar, 36);
            objSqlParameter_USER_ID.Value = tempSelectedUserID;
            // The user id is bound once as a 36-character varchar and compared with USERID inside
            // the subquery.
            using (SqlDataReader dataReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_MODULE_USER_ALL, objSqlParameter_USER_ID))
            {
                try
                {
                    while (dataReader.Read())
                    {
                        ModuleEntity moduleEntity = new ModuleEntity();
                        if (!dataReader.IsDBNull(0))
                        {
                            moduleEntity.Gid = dataReader.GetString(0);
                        }
                        if (!dataReader.IsDBNull(1))
                        {
                            moduleEntity.ModuleName = dataReader.GetString(1);
                        }
                        if (!dataReader.IsDBNull(2))
                        {
                            moduleEntity.ModuleDescription = dataReader.GetString(2);
                        }
                        if (!dataReader.IsDBNull(3))
                        {
                            moduleEntity.ModuleUrl = dataReader.GetString(3);
                        }
                        if (!dataReader.IsDBNull(4))
                        {
                            moduleEntity.ModuleIcon = dataReader.GetString(4);
                        }
                        if (!dataReader.IsDBNull(5))
                        {
                            moduleEntity.ModuleSort = dataReader.GetInt32(5);
                        }
                        if (!dataReader.IsDBNull(6))
                        {
                            moduleEntity.ModuleState = dataReader.GetInt32(6);
                        }
                        if (!dataReader.IsDBNull(7))
                        {
                            moduleEntity.ParentID = dataReader.GetString(7);
                        }
                        if (!dataReader.IsDBNull(8))
                        {
                            moduleEntity.ShowRootState = dataReader.GetInt32(8);
                        }
                        if (!dataReader.IsDBNull(9))
                        {
                            moduleEntity.ModuleType = dataReader.GetInt32(9);
                        }
                        moduleEntityList.Add(moduleEntity);
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }

            }
            return moduleEntityList;
        }
        #endregion

        #region 查找全部的父模块

        /// <summary>
        /// Returns top-level modules of TYPE 0 that are not in state 1, in SORT order, for all
        /// users alike.
        /// </summary>
        public List<ModuleEntity> GetParentModule()
        {
            List<ModuleEntity> moduleEntityList = new List<ModuleEntity>();
            using (SqlDataReader dataReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_MODULE_PARENT))
            {
                try
                {
                    while (dataReader.Read())
                    {
                        ModuleEntity moduleEntity = new ModuleEntity();
                        if (!dataReader.IsDBNull(0))
                        {
                            moduleEntity.Gid = dataReader.GetString(0);
                        }
                        if (!dataReader.IsDBNull(1))
                        {
                            moduleEntity.ModuleName = dataReader.GetString(1);
                        }
                        if (!dataReader.IsDBNull(2))
                        {
                            moduleEntity.ModuleDescription = dataReader.GetString(2);
                        }
                        if (!dataReader.IsDBNull(3))
                        {
                            moduleEntity.ModuleUrl = dataReader.GetString(3);
                        }
                        if (!dataReader.IsDBNull(4))
                        {
                            moduleEntity.ModuleIcon = dataReader.GetString(4);
                        }
                        if (!dataReader.IsDBNull(5))
                        {
                            moduleEntity.ModuleSort = dataReader.GetInt32(5);
                        }
                        if (!dataReader.IsDBNull(6))
                        {
                            moduleEntity.ModuleState = dataReader.GetInt32(6);
                        }
                        if (!dataReader.IsDBNull(7))
                        {
                            moduleEntity.ParentID = dataReader.GetString(7);
                        }
                        if (!dataReader.IsDBNull(8))
                        {
                            moduleEntity.ShowRootState = dataReader.GetInt32(8);
                        }
                        if (!dataReader.IsDBNull(9))
                        {
                            moduleEntity.ModuleType = dataReader.GetInt32(9);
                        }
                        moduleEntityList.Add(moduleEntity);
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return moduleEntityList;
        }
        #endregion

        #region 查找用户默认父模块
        /// <summary>
        /// Per-user version of GetParentModule: only top-level TYPE 0 modules that the user reaches
        /// through granted actions.
        /// </summary>
        public List<ModuleEntity> GetUserParentModule(string tempSelectedUserID)
        {
            List<ModuleEntity> moduleEntityList = new List<ModuleEntity>();
            SqlParameter objSqlParameter_USER_ID = new SqlParameter(PARM_USER_ACTION_USER_ID, SqlDbType.VarChar, 36);
            objSqlParameter_USER_ID.Value = tempSelectedUserID;
            using (SqlDataReader dataReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_MODULE_USER_PARENT, objSqlParameter_USER_ID))
            {
                try
                {
                    while (dataReader.Read())
                    {
                        ModuleEntity moduleEntity = new ModuleEntity();
                        if (!dataReader.IsDBNull(0))
                        {
                            moduleEntity.Gid = dataReader.GetString(0);
                        }
                        if (!dataReader.IsDBNull(1))
                        {
                            moduleEntity.ModuleName = dataReader.GetString(1);
                        }
                        if (!dataReader.IsDBNull(2))
                        {
                            moduleEntity.ModuleDescription = dataReader.GetString(2);
                        }
                        if (!dataReader.IsDBNull(3))
                        {
                            moduleEntity.ModuleUrl = dataReader.GetString(3);
                        }
                        if (!dataReader.IsDBNull(4))
                        {
                            moduleEntity.ModuleIcon = dataReader.GetString(4);
                        }
                        if (!dataReader.IsDBNull(5))
                        {
                            moduleEntity.ModuleSort = dataReader.GetInt32(5);
                        }
                        if (!dataReader.IsDBNull(6))
                        {
                            moduleEntity.ModuleState = dataReader.GetInt32(6);
                        }
                        if (!dataReader.IsDBNull(7))
                        {
                            moduleEntity.ParentID = dataReader.GetString(7);
                        }
                        if (!dataReader.IsDBNull(8))
                        {
                            moduleEntity.ShowRootState = dataReader.GetInt32(8);
                        }
                        if (!dataReader.IsDBNull(9))
                        {
                            moduleEntity.ModuleType = dataReader.GetInt32(9);
                        }
                        moduleEntityList.Add(moduleEntity);
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return moduleEntityList;
        }
        #endregion

        #region 查找全部的子模块
        /// <summary>
        /// Returns child modules from every parent in one list. Each entity's ParentID is the only
        /// link back to its parent.
        /// </summary>
        public List<ModuleEntity> GetAllSubModules()
        {
            List<ModuleEntity> moduleEntityList = new List<ModuleEntity>();
            using (SqlDataReader dataReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_MODULE_ALLSUB))
            {
                try
                {
                    while (dataReader.Read())
                    {
                        ModuleEntity moduleEntity = new ModuleEntity();
                        if (!dataReader.IsDBNull(0))
                        {
                            moduleEntity.Gid = dataReader.GetString(0);
                        }
                        if (!dataReader.IsDBNull(1))
                        {
                            moduleEntity.ModuleName = dataReader.GetString(1);
                        }
                        if (!dataReader.IsDBNull(2))
                        {
                            moduleEntity.ModuleDescription = dataReader.GetString(2);
                        }
                        if (!dataReader.IsDBNull(3))
                        {
                            moduleEntity.ModuleUrl = dataReader.GetString(3);
                        }
                        if (!dataReader.IsDBNull(4))
                        {
                            moduleEntity.ModuleIcon = dataReader.GetString(4);
                        }
                        if (!dataReader.IsDBNull(5))
                        {
                            moduleEntity.ModuleSort = dataReader.GetInt32(5);
                        }
                        if (!dataReader.IsDBNull(6))
                        {
                            moduleEntity.ModuleState = dataReader.GetInt32(6);
                        }
                        if (!dataReader.IsDBNull(7))
                        {
                            moduleEntity.ParentID = dataReader.GetString(7);
                        }
                        if (!dataReader.IsDBNull(8))
                        {
                            moduleEntity.ShowRootState = dataReader.GetInt32(8);
                        }
                        if (!dataReader.IsDBNull(9))
                        {
                            moduleEntity.ModuleType = dataReader.GetInt32(9);
                        }
                        moduleEntityList.Add(moduleEntity);
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return moduleEntityList;
        }
        #endregion

        #region 查找用户默认子模块
        /// <summary>
        /// Per-user version of GetAllSubModules. A child is included when the user holds an action
        /// on that child itself, whether or not any action on its parent is granted.
        /// </summary>
        public List<ModuleEntity> GetUserAllSubModules(string tempSelectedUserID)
        {
            List<ModuleEntity> moduleEntityList = new List<ModuleEntity>();
            SqlParameter objSqlParameter_USER_ID = new SqlParameter(PARM_USER_ACTION_USER_ID, SqlDbType.VarChar, 36);
            objSqlParameter_USER_ID.Value = tempSelectedUserID;
            using (SqlDataReader dataReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_MODULE_USER_ALLSUB, objSqlParameter_USER_ID))
            {
                try
                {
                    while (dataReader.Read())
                    {
                        ModuleEntity moduleEntity = new ModuleEntity();
                        if (!dataReader.IsDBNull(0))
                        {
                            moduleEntity.Gid = dataReader.GetString(0);
                        }
                        if (!dataReader.IsDBNull(1))
                        {
                            moduleEntity.ModuleName = dataReader.GetString(1);
                        }
                        if (!dataReader.IsDBNull(2))
                        {
                            moduleEntity.ModuleDescription = dataReader.GetString(2);
                        }
                        if (!dataReader.IsDBNull(3))
                        {
                            moduleEntity.ModuleUrl = dataReader.GetString(3);
                        }
                        if (!dataReader.IsDBNull(4))
                        {
                            moduleEntity.ModuleIcon = dataReader.GetString(4);
                        }
                        if (!dataReader.IsDBNull(5))
                        {
                            moduleEntity.ModuleSort = dataReader.GetInt32(5);
                        }
                        if (!dataReader.IsDBNull(6))
                        {
                            moduleEntity.ModuleState = dataReader.GetInt32(6);
                        }
                        if (!dataReader.IsDBNull(7))
                        {
                            moduleEntity.ParentID = dataReader.GetString(7);
                        }
                        if (!dataReader.IsDBNull(8))
                        {
                            moduleEntity.ShowRootState = dataReader.GetInt32(8);
                        }
                        if (!dataReader.IsDBNull(9))
                        {
                            moduleEntity.ModuleType = dataReader.GetInt32(9);
                        }
                        moduleEntityList.Add(moduleEntity);
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return moduleEntityList;
        }
        #endregion

        #region 查找指定父模块的子模块
        /// <summary>
        /// Returns the direct children of one parent GID. An unknown GID, or '0', gives an empty
        /// list.
        /// </summary>
        public List<ModuleEntity> GetSubModule(string strParentGid)
        {
            List<ModuleEntity> moduleEntityList = new List<ModuleEntity>();
            SqlParameter objSqlParameter_GID = new SqlParameter(PARM_MODULE_GID, SqlDbType.VarChar, 36);
            objSqlParameter_GID.Value = strParentGid;
            // strParentGid binds to @gid, which this query compares with PARENTID rather than with
            // the module's own GID.
            using (SqlDataReader dataReader = SqlHelper.ExecuteReader(
                SqlHelper.ConnectionStringLocalTransaction,
                CommandType.Text,
                SQL_SELECT_MODULE_SUB,
                objSqlParameter_GID))
            {
                try
                {
                    while (dataReader.Read())
                    {
                        ModuleEntity moduleEntity = new ModuleEntity();
                        if (!dataReader.IsDBNull(0))
                        {
                            moduleEntity.Gid = dataReader.GetString(0);
                        }
                        if (!dataReader.IsDBNull(1))
                        {
                            moduleEntity.ModuleName = dataReader.GetString(1);
                        }
                        if (!dataReader.IsDBNull(2))
                        {
                            moduleEntity.ModuleDescription = dataReader.GetString(2);
                        }
                        if (!dataReader.IsDBNull(3))
                        {
                            moduleEntity.ModuleUrl = dataReader.GetString(3);
                        }
                        if (!dataReader.IsDBNull(4))
                        {
                            moduleEntity.ModuleIcon = dataReader.GetString(4);
                        }
                        if (!dataReader.IsDBNull(5))
                        {
                            moduleEntity.ModuleSort = dataReader.GetInt32(5);
                        }
                        if (!dataReader.IsDBNull(6))
                        {
                            moduleEntity.ModuleState = dataReader.GetInt32(6);
                        }
                        if (!dataReader.IsDBNull(7))
                        {
                            moduleEntity.ParentID = dataReader.GetString(7);
                        }
                        if (!dataReader.IsDBNull(8))
                        {
                            moduleEntity.ShowRootState = dataReader.GetInt32(8);
                        }
                        if (!dataReader.IsDBNull(9))
                        {
                            moduleEntity.ModuleType = dataReader.GetInt32(9);
                        }
                        moduleEntityList.Add(moduleEntity);
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return moduleEntityList;
        }
        #endregion

        #region 查找全部的模块

        /// <summary>
        /// Returns the same rows as GetAll: every module not in state 1, in SORT order.
        /// </summary>
        public List<ModuleEntity> GetModules(string strSql, string strGid)
        {
            List<ModuleEntity> moduleEntityList = new List<ModuleEntity>();
            SqlParameter objSqlParameter_GID = null;
            // strGid must not be null, because Trim is called on it before any query runs. A blank
            // or whitespace-only value skips building the parameter.
            if (!strGid.Trim().Equals(""))
            {
                objSqlParameter_GID = new SqlParameter(PARM_MODULE_GID, SqlDbType.VarChar, 36);
                objSqlParameter_GID.Value = strGid;
            }
            using (SqlDataReader dataReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                SQL_SELECT_MODULE_ALL))
            {
                try
                {
                    while (dataReader.Read())
                    {
                        ModuleEntity moduleEntity = new ModuleEntity();
                        if (!dataReader.IsDBNull(0))
                        {
                            moduleEntity.Gid = dataReader.GetString(0);
                        }
                        if (!dataReader.IsDBNull(1))
                        {
                            moduleEntity.ModuleName = dataReader.GetString(1);
                        }
                        if (!dataReader.IsDBNull(2))
                        {
                            moduleEntity.ModuleDescription = dataReader.GetString(2);
                        }
                        if (!dataReader.IsDBNull(3))
                        {
                            moduleEntity.ModuleUrl = dataReader.GetString(3);
                        }
                        if (!dataReader.IsDBNull(4))
                        {
                            moduleEntity.ModuleIcon = dataReader.GetString(4);
                        }
                        if (!dataReader.IsDBNull(5))
                        {
                            moduleEntity.ModuleSort = dataReader.GetInt32(5);
                        }
                        if (!dataReader.IsDBNull(6))
                        {
                            moduleEntity.ModuleState = dataReader.GetInt32(6);
                        }
                        if (!dataReader.IsDBNull(7))
                        {
                            moduleEntity.ParentID = dataReader.GetString(7);
                        }
                        if (!dataReader.IsDBNull(8))
                        {
                            moduleEntity.ShowRootState = dataReader.GetInt32(8);
                        }
                        if (!dataReader.IsDBNull(9))
                        {
                            moduleEntity.ModuleType = dataReader.GetInt32(9);
                        }
                        moduleEntityList.Add(moduleEntity);
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return moduleEntityList;
        }
        #endregion

        #region 查找用户默认的父模块
        /// <summary>
        /// Returns modules whose ParentID is '1', leaving out state 1, in SORT order.
        /// </summary>
        public List<ModuleEntity> GetUserBaseParentModule()
        {
            List<ModuleEntity> moduleEntityList = new List<ModuleEntity>();
            using (SqlDataReader dataReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                SQL_SELECT_MODULE_USERBASE))
            {
                try
                {
                    while (dataReader.Read())
                    {
                        ModuleEntity moduleEntity = new ModuleEntity();
                        if (!dataReader.IsDBNull(0))
                        {
                            moduleEntity.Gid = dataReader.GetString(0);
                        }
                        if (!dataReader.IsDBNull(1))
                        {
                            moduleEntity.ModuleName = dataReader.GetString(1);
                        }
                        if (!dataReader.IsDBNull(2))
                        {
                            moduleEntity.ModuleDescription = dataReader.GetString(2);
                        }
                        if (!dataReader.IsDBNull(3))
                        {
                            moduleEntity.ModuleUrl = dataReader.GetString(3);
                        }
                        if (!dataReader.IsDBNull(4))
                        {
                            moduleEntity.ModuleIcon = dataReader.GetString(4);
                        }
                        if (!dataReader.IsDBNull(5))
                        {
                            moduleEntity.ModuleSort = dataReader.GetInt32(5);
                        }
                        if (!dataReader.IsDBNull(6))
                        {
                            moduleEntity.ModuleState = dataReader.GetInt32(6);
                        }
                        if (!dataReader.IsDBNull(7))
                        {
                            moduleEntity.ParentID = dataReader.GetString(7);
                        }
                        if (!dataReader.IsDBNull(8))
                        {
                            moduleEntity.ShowRootState = dataReader.GetInt32(8);
                        }
                        if (!dataReader.IsDBNull(9))
                        {
                            moduleEntity.ModuleType = dataReader.GetInt32(9);
                        }
                        moduleEntityList.Add(moduleEntity);
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return moduleEntityList;
        }
        #endregion

        #region 查找用户默认的子模块
        /// <summary>
        /// Returns modules under any parent other than '0' and '1', including those in state 1.
        /// </summary>
        public List<ModuleEntity> GetAllUserBaseSubModules()
        {
            List<ModuleEntity> moduleEntityList = new List<ModuleEntity>();
            using (SqlDataReader dataReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                SQL_SELECT_MODULE_USERBASE_SUB))
            {
                try
                {
                    while (dataReader.Read())
                    {
                        ModuleEntity moduleEntity = new ModuleEntity();
                        if (!dataReader.IsDBNull(0))
                        {
                            moduleEntity.Gid = dataReader.GetString(0);
                        }
                        if (!dataReader.IsDBNull(1))
                        {
                            moduleEntity.ModuleName = dataReader.GetString(1);
                        }
                        if (!dataReader.IsDBNull(2))
                        {
                            moduleEntity.ModuleDescription = dataReader.GetString(2);
                        }
                        if (!dataReader.IsDBNull(3))
                        {
                            moduleEntity.ModuleUrl = dataReader.GetString(3);
                        }
                        if (!dataReader.IsDBNull(4))
                        {
                            moduleEntity.ModuleIcon = dataReader.GetString(4);
                        }
                        if (!dataReader.IsDBNull(5))
                        {
                            moduleEntity.ModuleSort = dataReader.GetInt32(5);
                        }
                        if (!dataReader.IsDBNull(6))
                        {
                            moduleEntity.ModuleState = dataReader.GetInt32(6);
                        }
                        if (!dataReader.IsDBNull(7))
                        {
                            moduleEntity.ParentID = dataReader.GetString(7);
                        }
                        if (!dataReader.IsDBNull(8))
                        {
                            moduleEntity.ShowRootState = dataReader.GetInt32(8);
                        }
                        if (!dataReader.IsDBNull(9))
                        {
                            moduleEntity.ModuleType = dataReader.GetInt32(9);
                        }
                        moduleEntityList.Add(moduleEntity);
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return moduleEntityList;
        }
        #endregion

        #region 根据类型查找模块对象
        /// <summary>
        /// Returns top-level modules whose TYPE equals the given enum value, and records that value
        /// on the instance so Type reads it back afterward.
        /// </summary>
        public List<ModuleEntity> GetModuleByType(ModuleType moduleType)
        {
            // Stored before the query runs, so Type has already changed if the query then throws.
            _module_type = moduleType;
            List<ModuleEntity> moduleEntityList = new List<ModuleEntity>();
            SqlParameter objSqlParameter_MODULE_TYPE = new SqlParameter(PARM_MODULE_TYPE, SqlDbType.Int);
            // The enum is assigned as-is. With SqlDbType.Int the parameter sends its integer
            // value, e.g. ModuleType.SEAEXPORT goes out as 2. A cast value outside the enum, such
            // as (ModuleType)9, is sent unchanged and matches whatever rows carry that TYPE.
            objSqlParameter_MODULE_TYPE.Value = moduleType;
            using (SqlDataReader dataReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction,
                CommandType.Text, SQL_SELECT_MODULE_BY_TYPE, objSqlParameter_MODULE_TYPE))
            {
                try
                {
                    while (dataReader.Read())
                    {
                        ModuleEntity moduleEntity = new ModuleEntity();
                        if (!dataReader.IsDBNull(0))
                        {
                            moduleEntity.Gid = dataReader.GetString(0);
                        }
                        if (!dataReader.IsDBNull(1))
                        {
                            moduleEntity.ModuleName = dataReader.GetString(1);
                        }
                        if (!dataReader.IsDBNull(2))
                        {
                            moduleEntity.ModuleDescription = dataReader.GetString(2);
                        }
                        if (!dataReader.IsDBNull(3))
                        {
                            moduleEntity.ModuleUrl = dataReader.GetString(3);
                        }
                        if (!dataReader.IsDBNull(4))
                        {
                            moduleEntity.ModuleIcon = dataReader.GetString(4);
                        }
                        if (!dataReader.IsDBNull(5))
                        {
                            moduleEntity.ModuleSort = dataReader.GetInt32(5);
                        }
                        if (!dataReader.IsDBNull(6))
                        {
                            moduleEntity.ModuleState = dataReader.GetInt32(6);
                        }
                        if (!dataReader.IsDBNull(7))
                        {
                            moduleEntity.ParentID = dataReader.GetString(7);
                        }
                        if (!dataReader.IsDBNull(8))
                        {
                            moduleEntity.ShowRootState = dataReader.GetInt32(8);
                        }
                        if (!dataReader.IsDBNull(9))
                        {
                            moduleEntity.ModuleType = dataReader.GetInt32(9);
                        }
                        moduleEntityList.Add(moduleEntity);
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return moduleEntityList;
        }
        #endregion

        #region 模块类型属性
        /// <summary>
        /// 模块类型
        /// </summary>
        public ModuleType Type
        {
            // Plain accessor over _module_type. Setting it does not re-run any query.
            get
            {
                return _module_type;
            }
            set
            {
                _module_type = value;
            }
        }
        #endregion

        #region 更新、新建、删除模块信息
        #region 返回一个执行sql语句的结果数据集的方法
        /// <summary>
        /// Runs the given SQL text with no parameters and returns the DataSet that
        /// SqlHelper.ExecuteDataset fills from it.
        /// </summary>
        public DataSet GetExcuteSql(string strSql)
        {
            DataSet ds = new DataSet();
            ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
            return ds;
        }
        #endregion

        #region 更新模块
        /// <summary>
        /// Updates the module whose GID is moduleEntity.Gid. Returns 1 when at least one row
        /// changed and -1 when none did, e.g. for a GID that is not in the table. A database error
        /// is not caught here and reaches the caller.
        /// </summary>
        public int UpdateModule(ModuleEntity moduleEntity)
        {
            int result = 0;
            // The assignments below fill this array by index, not by name, so inserting an entry
            // shifts every later index. The SQL binds the parameters by name.
            SqlParameter[] parms = new SqlParameter[]{
                new SqlParameter(PARM_MODULE_NAME, SqlDbType.VarChar,150),
                new SqlParameter(PARM_MODULE_DESCRIPTION, SqlDbType.VarChar,150),
                new SqlParameter(PARM_MODULE_MODULE_URL, SqlDbType.VarChar,50),
                new SqlParameter(PARM_MODULE_MODULE_ICON, SqlDbType.VarChar,50),
                new SqlParameter(PARM_MODULE_PARENT_ID, SqlDbType.VarChar,36),
                new SqlParameter(PARM_MODULE_SORT, SqlDbType.Int),
                new SqlParameter(PARM_MODULE_STATE, SqlDbType.Int),
                new SqlParameter(PARM_MODULE_MODIFIED_USER, SqlDbType.VarChar,36),
                new SqlParameter(PARM_MODULE_SHOW_ROOT_STATES, SqlDbType.Int),
                new SqlParameter(PARM_MODULE_TYPE, SqlDbType.Int),
                new SqlParameter(PARM_MODULE_GID, SqlDbType.VarChar,36)};
            parms[0].Value = moduleEntity.ModuleName;
            parms[1].Value = moduleEntity.ModuleDescription;
            parms[2].Value = moduleEntity.ModuleUrl;
            parms[3].Value = moduleEntity.ModuleIcon;
            parms[4].Value = moduleEntity.ParentID;
            parms[5].Value = moduleEntity.ModuleSort;
            parms[6].Value = moduleEntity.ModuleState;
            parms[7].Value = moduleEntity.ModifiedUser;
            parms[8].Value = moduleEntity.ShowRootState;
            parms[9].Value = moduleEntity.ModuleType;
            parms[10].Value = moduleEntity.Gid;
            // The connection is passed to SqlHelper and is disposed by this using block when the
            // update returns or throws.
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                int rowAffected = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, SQL_UPDATE_MODULE, parms);
                // rowAffected counts the rows the UPDATE touched. Because GID is the WHERE key, 0
                // means no such module exists.
                if (rowAffected > 0)
                {
                    result = 1;
                }
                else
                {
                    result = -1;
                }
            }
            return result;
        }
        #endregion

        #region 新建一个模块对象
        /// <summary>
        /// 新建一个模块对象
        /// </summary>
        /// <param name="moduleEntity">模块对象</param>
        /// <returns>成功返回1</returns>
        public int InsertModule(ModuleEntity moduleEntity, ActionEntity actionEntity)
        {
            // Inserts a module and, if no action yet refers to its GID, one action for it, all in
            // one transaction. Returns 1 after commit. On any error it rolls back and rethrows, so
            // a negative value never reaches the caller.
            int rowAffected = 0;
            // SqlHelper opens the connection and starts the transaction. Every command below
            // passes trans, so they share that connection and commit or roll back together.
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    SqlParameter[] parms ={
                        new SqlParameter(PARM_MODULE_GID, SqlDbType.VarChar, 36),
                        new SqlParameter(PARM_MODULE_NAME,SqlDbType.VarChar,150),
                        new SqlParameter(PARM_MODULE_DESCRIPTION,SqlDbType.VarChar,150),
                        new SqlParameter(PARM_MODULE_MODULE_URL,SqlDbType.VarChar,50),
                        new SqlParameter(PARM_MODULE_MODULE_ICON,SqlDbType.VarChar,50),
                        new SqlParameter(PARM_MODULE_PARENT_ID,SqlDbType.VarChar,36),
                        new SqlParameter(PARM_MODULE_SORT,SqlDbType.Int),
                        new SqlParameter(PARM_MODULE_STATE,SqlDbType.Int),
                        new SqlParameter(PARM_MODULE_CREATE_USER,SqlDbType.VarChar,36),
                        new SqlParameter(PARM_MODULE_SHOW_ROOT_STATES,SqlDbType.Int),
                        new SqlParameter(PARM_MODULE_TYPE,SqlDbType.Int)
                    };
                    // GID is the key of the new row and must already be set on the entity by the
                    // caller.
                    parms[0].Value = moduleEntity.Gid;
                    parms[1].Value = moduleEntity.ModuleName;
                    parms[2].Value = moduleEntity.ModuleDescription;
                    parms[3].Value = moduleEntity.ModuleUrl;
                    parms[4].Value = moduleEntity.ModuleIcon;
                    parms[5].Value = moduleEntity.ParentID;
                    parms[6].Value = moduleEntity.ModuleSort;
                    parms[7].Value = moduleEntity.ModuleState;
                    parms[8].Value = moduleEntity.CreateUser;
                    parms[9].Value = moduleEntity.ShowRootState;
                    parms[10].Value = moduleEntity.ModuleType;
                    // The module row is inserted first. If this fails, for example on a key
                    // violation, control goes straight to the rollback and no action is added.
                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_INSERT_MODULE, parms);

                    //检查模块对应的操作是否已经存在
                    SqlParameter[] checkParm ={
                        new SqlParameter(PARM_ACTION_MODULE_ID, SqlDbType.VarChar,36)
                    };
                    checkParm[0].Value = moduleEntity.Gid;
                    // COUNT(*) comes back as a boxed int, so the direct cast unboxes it. The count
                    // uses moduleEntity.Gid, while the action added below takes its module id from
                    // actionEntity.ModuleID. The two must hold the same value for the check and
                    // the new row to refer to one module.
                    int actionCount = (int)SqlHelper.ExecuteScalar(trans, CommandType.Text, SQL_SELECT_ACTION_BY_MODULE_ID, checkParm);

                    // An existing action for this GID is kept and no second one is added. For
                    // example, a count of 1 skips the insert and goes straight to commit.
                    if (actionCount == 0)
                    {
                        //添加操作
                        SqlParameter[] parmsAction ={
                        new SqlParameter(PARM_ACTION_GID,SqlDbType.VarChar,36),
                        new SqlParameter(PARM_ACTION_NAME,SqlDbType.VarChar,50),
                        new SqlParameter(PARM_ACTION_DESCRIPTION,SqlDbType.VarChar,50),
                        new SqlParameter(PARM_ACTION_MODULE_ID,SqlDbType.VarChar,36),
                        new SqlParameter(PARM_ACTION_CREATE_USER,SqlDbType.VarChar,36)
                    };
                        // actionEntity is read only inside this branch, so it is not touched when
                        // an action for the module already exists.
                        parmsAction[0].Value = actionEntity.GID;
                        parmsAction[1].Value = actionEntity.ActionName;
                        parmsAction[2].Value = actionEntity.Description;
                        parmsAction[3].Value = actionEntity.ModuleID;
                        parmsAction[4].Value = actionEntity.CreateUserID;
                        SqlHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_INSERT_ACTION, parmsAction);
                    }
                    // Reached only after every statement above ran without an exception. The
                    // return value 1 is set after the commit.
                    trans.Commit();
                    rowAffected = 1;
                }
                catch (Exception ex)
                {
                    // The rollback undoes the module insert and any action insert from this call
                    // before the exception is rethrown to the caller.
                    rowAffected = -1;
                    //捕获到异常后回滚事务
                    trans.Rollback();
                    rowAffected = -2;
                    throw ex;
                }
                finally
                {
                    // SqlHelper.CloseConnection runs on both the commit and the rollback path,
                    // before the using block disposes the transaction.
                    SqlHelper.CloseConnection();
                }
            }
            return rowAffected;
        }
        #endregion

        #region 删除模块
        /// <summary>
        /// Deletes a module together with its action and that action's user links in one
        /// transaction. Returns 1 after commit; on failure it rolls back and rethrows.
        /// </summary>
        public int DeleteModule(string tempModuleGID)
        {
            int rowAffectecd = 0;
            // Holds the action GID found for the module, cast from the scalar result.
            string strActionID = "";
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    //查找当前模块对应的操作
                    SqlParameter modulIDParm =
                        new SqlParameter(PARM_ACTION_MODULE_ID, SqlDbType.VarChar, 36);
                    modulIDParm.Value = tempModuleGID;
                    // The scalar is the GID from the first row of the action query. The cast to
                    // string requires that column to hold character data.
                    strActionID = (string)SqlHelper.ExecuteScalar(trans, CommandType.Text,
                        SQL_SELECT_ACTIONID_BY_MODULE_ID, modulIDParm);
                    // The three deletes run only when the lookup result is not the empty string.
                    // If it is empty, all three are skipped and the transaction commits with
                    // nothing changed.
                    if (strActionID != "")
                    {
                        //删除用户与操作之间的对应关系
                        SqlParameter actionIDParm =
                            new SqlParameter(PARM_USER_ACTION_ACTION_ID, SqlDbType.VarChar, 36);
                        actionIDParm.Value = strActionID;
                        // User links are removed first, then the action, then the module, so at no
                        // step does a remaining row point at one already deleted.
                        SqlHelper.ExecuteNonQuery(trans, CommandType.Text,
                            SQL_DELETE_USER_ACTION, actionIDParm);
                        //删除操作
                        SqlParameter actioGIDParm =
                            new SqlParameter(PARM_ACTION_GID, SqlDbType.VarChar, 36);
                        actioGIDParm.Value = strActionID;
                        SqlHelper.ExecuteNonQuery(trans, CommandType.Text,
                            SQL_DELETE_ACTION, actioGIDParm);
                        SqlParameter[] parms ={
                        new SqlParameter(PARM_MODULE_GID,SqlDbType.VarChar,36)
                    };
                        parms[0].Value = tempModuleGID;
                        // The module row is removed last, with @gid set to the module GID rather
                        // than the action GID used just above.
                        SqlHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_DELETE_MODULE, parms);
                    }
                    // The commit makes the link, action and module deletes take effect together.
                    // If any of them threw, none of them do.
                    trans.Commit();
                    rowAffectecd = 1;
                }
                catch (Exception ex)
                {
                    // The rollback restores the links, the action and the module before the
                    // exception goes back to the caller.
                    rowAffectecd = -1;
                    trans.Rollback();
                    rowAffectecd = -2;
                    throw ex;
                }
                finally
                {
                    // Called on both the success and the failure path, as in InsertModule.
                    SqlHelper.CloseConnection();
                }
            }
            return rowAffectecd;
        }
        #endregion
        #endregion
    }
}
