/*
 * Reads and writes rows of the role table through SqlHelper, always passing the same connection
 * string. The two reads map each reader row onto a RoleEntity by column ordinal, so each SELECT
 * column list must stay in step with the ordinals in its mapping block. Insert and update take a
 * new typed parameter array from a private factory method, fill it by index from the entity, and
 * turn the affected-row count into 1 or -1. GetRoleList instead returns a DataSet for whatever SQL
 * text the caller hands in.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.DataAccess;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// Holds no instance state: every call builds its own parameters and passes the connection
    /// string again, so instances share nothing but the constants.
    /// </summary>
    public class RoleDA
    {
        #region SQLParmeter
        private const string PARM_MODULE_GID = "@gid";
        private const string PARM_USER_GID = "@userid";
        private const string PARM_ROLE_NAME = "@name";
        private const string PARM_ROLE_DESCRIPTION = "@description";
        private const string PARM_ROLE_CREATEUSER = "@createuser";
        private const string PARM_ROLE_STATE = "@state";
        private const string PARM_ROLE_SORT = "@sort";
        private const string PARM_ROLE_MODIFIEDUSER = "@modifieduser";
        #endregion

        #region SQLStatement
        /// <summary>
        /// The column order here fixes the reader ordinals 0 to 8 used in GetRoleByID and GetAll;
        /// adding or reordering a column shifts every later GetString/GetInt32 call onto the wrong
        /// column.
        /// </summary>
        private const string SQL_SELECT_ROLE = " SELECT GID,NAME,DESCRIPTION,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,STATE,SORT FROM role WHERE GID = @gid ";
        private const string SQL_SELECT_ROLE_ALL = " SELECT GID,NAME,DESCRIPTION,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,STATE,SORT FROM role ";
        /// <summary>
        /// Only six columns are supplied; CREATETIME, MODIFIEDUSER and MODIFIEDTIME are not written
        /// by this statement.
        /// </summary>
        private const string SQL_INSERT_ROLE = " INSERT INTO role (GID,NAME,DESCRIPTION,CREATEUSER,STATE,SORT) VALUES(@gid,@name,@description,@createuser,@state,@sort) ";
        /// <summary>
        /// Rewrites name, description, modifier, state and sort for the row with the given GID;
        /// CREATEUSER, CREATETIME and MODIFIEDTIME are left untouched.
        /// </summary>
        private const string SQL_UPDATE_ROLE = " UPDATE role SET NAME = @name,DESCRIPTION = @description,MODIFIEDUSER = @modifieduser,"+
                                               "  STATE = @state,SORT = @sort WHERE GID = @gid ";
        private const string SQL_SELECT_USER_ROLE = " SELECT A.GID,A.NAME,A.DESCRIPTION,A.CREATEUSER,A.CREATETIME,A.MODIFIEDUSER,A.MODIFIEDTIME,A.STATE,A.SORT,C.USERNAME FROM role as A " +
                                                    " INNER JOIN user_role as B ON A.GID = B.ROLEID INNER JOIN [user] as C ON B.USERID = C.GID AND C.GID = @userid ";
        #endregion
       
        /// <summary>
        /// 依照ID查询角色
        /// </summary>
        /// <param name="strRoleGID">角色ID</param>
        /// <returns></returns>
        public RoleEntity GetRoleByID(string strRoleGID)
        {
            RoleEntity roleEntity = null;
            // Bound as VarChar(36), matching the GID size used by the insert and update parameter
            // arrays.
            SqlParameter parmGID = new SqlParameter(PARM_MODULE_GID, SqlDbType.VarChar, 36);
            parmGID.Value = strRoleGID;

            using (SqlDataReader objReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_ROLE, parmGID))
            {
                try
                {
                    // The entity is created before the first Read, so a GID with no matching row
                    // still returns a RoleEntity whose fields keep their defaults; when this
                    // method returns, the result is never null.
                    roleEntity = new RoleEntity();
                    // If several rows came back, each pass writes into the same entity, so the
                    // last row's values win.
                    while (objReader.Read())
                    {
                        // IsDBNull is checked first because GetString and GetDateTime throw on a
                        // NULL column; a NULL simply leaves the entity's default value in place.
                        if (!objReader.IsDBNull(0))
                        {
                            roleEntity.GID = objReader.GetString(0);
                        }

                        if (!objReader.IsDBNull(1))
                        {
                            roleEntity.RoleName = objReader.GetString(1);
                        }
                        if (!objReader.IsDBNull(2))
                        {
                            roleEntity.RoleDescription = objReader.GetString(2);
                        }
                        if (!objReader.IsDBNull(3))
                        {
                            roleEntity.CreateUserID = objReader.GetString(3);
                        }
                        if (!objReader.IsDBNull(4))
                        {
                            roleEntity.CreateTime = objReader.GetDateTime(4);
                        }
                        if (!objReader.IsDBNull(5))
                        {
                            roleEntity.ModifiedUserID = objReader.GetString(5);
                        }
                        if (!objReader.IsDBNull(6))
                        {
                            roleEntity.ModifiedTime = objReader.GetDateTime(6);
                        }
                        if (!objReader.IsDBNull(7))
                        {
                            // GetInt32 requires STATE to be an int column; a smallint or bigint
                            // column would make SqlDataReader throw InvalidCastException.
                            roleEntity.State = objReader.GetInt32(7);
                        }
                        if (!objReader.IsDBNull(8))
                        {
                            roleEntity.Sort = objReader.GetInt32(8);
                        }
                    }
                }
                catch (Exception objEx)
                {
                    throw objEx;
                }
            }
            return roleEntity;
        }

        public IList<RoleEntity> GetAll()
        {
            IList<RoleEntity> roleList = new List<RoleEntity>();
            // Null is passed for the parameters because this statement has no placeholders.
            using (SqlDataReader objReader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_ROLE_ALL, null))
            {
                try
                {
                    while (objReader.Read())
                    {
                        // A new entity for each row keeps the list items independent of each
                        // other; an empty table gives an empty list, not null.
                        RoleEntity roleEntity = new RoleEntity();
                        if (!objReader.IsDBNull(0))
                        {
                            roleEntity.GID = objReader.GetString(0);
                        }

                        if (!objReader.IsDBNull(1))
                        {
                            roleEntity.RoleName = objReader.GetString(1);
                        }
                        if (!objReader.IsDBNull(2))
                        {
                            roleEntity.RoleDescription = objReader.GetString(2);
                        }
                        if (!objReader.IsDBNull(3))
                        {
                            roleEntity.CreateUserID = objReader.GetString(3);
                        }
                        if (!objReader.IsDBNull(4))
                        {
                            roleEntity.CreateTime = objReader.GetDateTime(4);
                        }
                        if (!objReader.IsDBNull(5))
                        {
                            roleEntity.ModifiedUserID = objReader.GetString(5);
                        }
                        if (!objReader.IsDBNull(6))
                        {
                            roleEntity.ModifiedTime = objReader.GetDateTime(6);
                        }
                        if (!objReader.IsDBNull(7))
                        {
                            roleEntity.State = objReader.GetInt32(7);
                        }
                        if (!objReader.IsDBNull(8))
                        {
                            roleEntity.Sort = objReader.GetInt32(8);
                        }
                        //将实体加到IList中
                        roleList.Add(roleEntity);
                    }
                }
                catch (Exception objEx)
                {
                    throw objEx;
                }
            }
            return roleList;
        }

        /// <summary>
        /// 插入角色
        /// </summary>
        /// <param name="roleEntity"></param>
        /// <returns></returns>
        public int InserRole(RoleEntity roleEntity)
        {
            int iResult = 0;

            // The factory returns the parameters in a fixed order (gid, name, description, state,
            // sort, createuser), and the indexes below depend on it; SqlClient binds by parameter
            // name, so the order inside the INSERT text does not matter.
            SqlParameter[] parms = this.GetInsertParms();
            parms[0].Value = roleEntity.GID;
            parms[1].Value = roleEntity.RoleName;
            parms[2].Value = roleEntity.RoleDescription;
            parms[3].Value = roleEntity.State;
            parms[4].Value = roleEntity.Sort;
            parms[5].Value = roleEntity.CreateUserID;

            // The connection is handed to SqlHelper and disposed by the using block whether the
            // call returns or throws.
            using (SqlConnection aConnection = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                int iRecordCount = SqlHelper.ExecuteNonQuery(aConnection, CommandType.Text, SQL_INSERT_ROLE, parms);
                // Any affected-row count above zero maps to 1 and anything else to -1, so the
                // initial 0 is never returned; database errors leave as exceptions instead.
                if (iRecordCount > 0)
                {
                    iResult = 1;
                }
                else
                {
                    iResult = -1;
                }
            }
            return iResult;
        }

        /// <summary>
        /// 更新角色
        /// </summary>
        /// <param name="roleEntity">角色的Entity</param>
        /// <returns></returns>
        public int UpdateRole(RoleEntity roleEntity)
        {
            int iResult = 0;

            // Indexes 0 to 4 mean the same as in InserRole, but slot 5 holds the modifying user
            // here instead of the creator.
            SqlParameter[] parms = GetUpdateParms();
            parms[0].Value = roleEntity.GID;
            parms[1].Value = roleEntity.RoleName;
            parms[2].Value = roleEntity.RoleDescription;
            parms[3].Value = roleEntity.State;
            parms[4].Value = roleEntity.Sort;
            parms[5].Value = roleEntity.ModifiedUserID;

            using (SqlConnection aConnection = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                int iRecordCount = SqlHelper.ExecuteNonQuery(aConnection, CommandType.Text, SQL_UPDATE_ROLE, parms);
                // A GID that matches no row affects zero rows and returns -1, which lets callers
                // tell a missing role from a successful update.
                if (iRecordCount > 0)
                {
                    iResult = 1;
                }
                else
                {
                    iResult = -1;
                }
            }
            return iResult;
        }

        /// <summary>
        /// 获取插入Role的SqlParameter
        /// </summary>
        /// <returns></returns>
        private SqlParameter[] GetInsertParms()
        {
            // The declared sizes cap what is sent: SqlClient truncates a longer variable-length
            // value to Size, so a 200-character name goes out as its first 150 characters.
            SqlParameter[] parms ={
                                 new SqlParameter(PARM_MODULE_GID,SqlDbType.VarChar,36),
                                 new SqlParameter(PARM_ROLE_NAME,SqlDbType.VarChar,150),
                                 new SqlParameter(PARM_ROLE_DESCRIPTION,SqlDbType.VarChar,300),
                                 new SqlParameter(PARM_ROLE_STATE,SqlDbType.Int),
                                 new SqlParameter(PARM_ROLE_SORT,SqlDbType.Int),
                                 new SqlParameter(PARM_ROLE_CREATEUSER,SqlDbType.VarChar,36)
                                 
                             };
            return parms;
        }

        /// <summary>
        /// 获取修改Role的SqlParameter
        /// </summary>
        /// <returns></returns>
        private SqlParameter[] GetUpdateParms()
        {
            // A new array is built on every call because a SqlParameter cannot sit in two
            // commands' collections at once; sharing one array between calls would raise an
            // ArgumentException.
            SqlParameter[] parms ={
                                 new SqlParameter(PARM_MODULE_GID,SqlDbType.VarChar,36),
                                 new SqlParameter(PARM_ROLE_NAME,SqlDbType.VarChar,150),
                                 new SqlParameter(PARM_ROLE_DESCRIPTION,SqlDbType.VarChar,300),
                                 new SqlParameter(PARM_ROLE_STATE,SqlDbType.Int),
                                 new SqlParameter(PARM_ROLE_SORT,SqlDbType.Int),
                                 new SqlParameter(PARM_ROLE_MODIFIEDUSER,SqlDbType.VarChar,36)
                             };
            return parms;
        }


        /// <summary>
        /// 获取Role List
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        public DataSet GetRoleList(string strSql)
        {
            DataSet ds = new DataSet();
            // Runs strSql exactly as given, with no parameters, and returns the DataSet that
            // SqlHelper fills from it.
            ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
            return ds;
        }
    }
}
