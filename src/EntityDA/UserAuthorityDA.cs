/*
 * Reads and writes the user_authority_info and user_authority_range tables through SqlHelper,
 * using only parameterised SQL text held in the constants at the top of the class, except for the
 * two methods that run caller-supplied SQL. Authority definitions live in user_authority_info, and
 * each user gets one user_authority_range row per authority, holding an integer visible range and
 * an integer operate range. Readers copy each non-null column into the matching entity property by
 * column position, so a column left null in the database keeps the property's default. Write
 * methods return the row count that SqlHelper.ExecuteNonQuery reports.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using CalbeRo.Models;
using System.Data;
using WebSqlHelper;
namespace CalbeRo.EntityDA
{
    /// <summary>
    /// Data-access class with no instance state: every method builds its own parameters and its own
    /// connection or reader, so one instance can serve any number of calls in any order.
    /// </summary>
    public class UserAuthorityDA
    {
        #region 字段/属性

        /// <summary>
        /// Parameter names must match the @ placeholders in the SQL constants below character for
        /// character; each SqlParameter is bound to its placeholder by this name.
        /// </summary>
        private const string PARM_USER_AUTHORIYT_INFO_GID = "@gid";
        private const string PARM_USER_AUTHORITY_INFO_NAME = "@name";
        private const string PARM_USER_AUTHORITY_INFO_DESCRIPTION = "@description";
        private const string PARM_USER_AUTHORITY_INFO_MODULE_URL = "@module_url";
        private const string PARM_USER_AUTHORITY_INFO_IS_ALL = "@is_all";
        private const string PARM_USER_AUTHORITY_INFO_IS_COMPANY = "@is_company";
        private const string PARM_USER_AUTHORITY_INFO_IS_DEPT = "@is_dept";
        private const string PARM_USER_AUTHORITY_INFO_IS_PERSON = "@is_person";
        private const string PARM_USER_AUTHORITY_INFO_CREATE_USER = "@create_user";
        private const string PARM_USER_AUTHORITY_INFO_CREATE_TIME = "@create_time";
        private const string PARM_USER_AUTHORITY_INFO_MODIFIED_USER = "@modified_user";
        private const string PARM_USER_AUTHORITY_INFO_MODIFIED_TIME = "@modified_time";
        private const string PARM_USER_AUTHORITY_INFO_IS_DELETE = "@is_delete";
        private const string PARM_USER_AUTHORITY_RANGE_GID = "@gid";
        private const string PARM_USER_AUTHORITY_RANGE_USER_ID = "@user_id";
        private const string PARM_USER_AUTHORITY_RANGE_AUTHORITY_ID = "@authority_id";
        private const string PARM_USER_AUTHORITY_RANGE_VISIBLE_RANGE = "@visible_range";
        private const string PARM_USER_AUTHORITY_RANGE_OPERATE_RANGE = "@operate_range";
        /// <summary>
        /// The range create and modify constants reuse the same names as the info ones, so the two
        /// sets can be mixed without changing the bound placeholder.
        /// </summary>
        private const string PARM_USER_AUTHORITY_RANGE_CREATE_USER = "@create_user";
        private const string PARM_USER_AUTHORITY_RANGE_CREATE_TIME = "@create_time";
        private const string PARM_USER_AUTHORITY_RANGE_MODIFIED_USER = "@modified_user";
        private const string PARM_USER_AUTHORITY_RANGE_MODIFIED_TIME = "@modified_time";

        /// <summary>
        /// Column order here fixes the reader indexes 0 to 12 used in GetUserAuthorityInfo and
        /// GetAllUserAuthorityInfo, so adding or moving a column means changing those indexes too.
        /// </summary>
        private const string SQL_SELECT_USER_AUTHORITY_INFO_BY_GID =
            " SELECT GID, NAME, DESCRIPTION, MODULEURL, ISALL, ISCOMPANY, ISDEPT, ISPERSON, CREATEUSER, CREATETIME, MODIFIEDUSER, MODIFIEDTIME,ISDELETE FROM user_authority_info WHERE GID = @gid ";

        /// <summary>
        /// Finds a user's range row for an authority by the authority's NAME rather than its GID,
        /// through the join on AUTHORITYID. Its column order matches reader indexes 0 to 8 in the
        /// range readers.
        /// </summary>
        private const string SQL_SELECT_USER_AUTHORITY_RANGE_BY_USERID_AND_NAME =
            " SELECT A.GID, A.USERID, A.AUTHORITYID, A.VISIBLERANGE, A.OPERATERANGE, A.CREATEUSER, A.CREATETIME, A.MODIFIEDUSER, A.MODIFIEDTIME " +
            " FROM user_authority_range as A INNER JOIN user_authority_info as B ON A.AUTHORITYID = B.GID " +
            " WHERE A.USERID = @user_id AND B.NAME = @name ";

        private const string SQL_SELECT_USER_AUTHORITY_RANGE_BY_NAME_AND_TYPE =
            " SELECT DISTINCT A.GID, A.USERID, A.AUTHORITYID, A.VISIBLERANGE, A.OPERATERANGE, A.CREATEUSER, A.CREATETIME, A.MODIFIEDUSER, A.MODIFIEDTIME " +
            " FROM user_authority_range as A INNER JOIN user_authority_info as B ON A.AUTHORITYID = B.GID " +
            " WHERE B.NAME = @name AND B.ISDELETE <> 1 " +
            " AND OPERATERANGE <= @operate_range ";

        /// <summary>
        /// Returns how many range rows already exist for one user and authority;
        /// UpdateUserAuthority uses it to choose between update and insert.
        /// </summary>
        private const string SQL_SELECT_USER_AUTHORITY_RANGE_BY_USERID_AND_AUTHORITY =
            " SELECT COUNT(*) FROM user_authority_range WHERE USERID = @user_id AND AUTHORITYID = @authority_id ";

        /// <summary>
        /// MODIFIEDTIME comes from the database server's clock through GETDATE(), so no time
        /// parameter is passed for it.
        /// </summary>
        private const string SQL_UPDATE_USER_AUTHORITY_RANGE_VIS_BY_USERID_AND_AUTHORITY =
            " UPDATE user_authority_range SET VISIBLERANGE = @visible_range,MODIFIEDUSER = @modified_user,MODIFIEDTIME = GETDATE() " +
            " WHERE USERID = @user_id AND AUTHORITYID = @authority_id ";

        /// <summary>
        /// Same shape as the visible-range update but sets OPERATERANGE instead; both touch every
        /// row matching the user and authority pair.
        /// </summary>
        private const string SQL_UPDATE_USER_AUTHORITY_RANGE_OP_BY_USERID_AND_AUTHORITY =
            " UPDATE user_authority_range SET OPERATERANGE = @operate_range,MODIFIEDUSER = @modified_user,MODIFIEDTIME = GETDATE() " +
            " WHERE USERID = @user_id AND AUTHORITYID = @authority_id ";

        /// <summary>
        /// CREATETIME is filled by GETDATE() on the server, so the create-time parameter constant
        /// is never bound here.
        /// </summary>
        private const string SQL_INSERT_USER_AUTHORITY_RANGE =
            " INSERT INTO user_authority_range(GID,USERID,AUTHORITYID,VISIBLERANGE,OPERATERANGE,CREATEUSER,CREATETIME) " +
            " VALUES(@gid,@user_id,@authority_id,@visible_range,@operate_range,@create_user,GETDATE()) ";


        /// <summary>
        /// Same column list as the GID lookup, filtered with ISDELETE &lt;&gt; 1, which also leaves
        /// out rows whose ISDELETE is NULL.
        /// </summary>
        private const string SQL_SELECT_USER_AUTHORITY_INFO_ALL_NO_DELETE =
            " SELECT GID, NAME, DESCRIPTION, MODULEURL, ISALL, ISCOMPANY, ISDEPT, ISPERSON, CREATEUSER, CREATETIME, MODIFIEDUSER, MODIFIEDTIME,ISDELETE FROM user_authority_info WHERE ISDELETE <> 1 ";
        /// <summary>
        /// Inserts one range row per authority for the user, each with a fresh newid() GID and both
        /// ranges set to 3. ISNULL here treats a NULL ISDELETE as 0, so these authorities are
        /// included, unlike in the &lt;&gt; 1 filters above.
        /// </summary>
        private const string SQL_INSERT_USER_AUTHORITY_RANGE_FOR_NEWUSER =
            " INSERT INTO user_authority_range(GID,USERID,AUTHORITYID,VISIBLERANGE,OPERATERANGE,CREATEUSER,CREATETIME) " +
            " SELECT newid(),@user_id,GID,3,3,@create_user,GETDATE() FROM user_authority_info WHERE ISNULL(ISDELETE,0) <> 1 ";
        #endregion
        /// <summary>
        /// Lists every range row for the named, non-deleted authority whose operate range is at
        /// most tempOperateRange. It returns an empty list, never null, when nothing matches.
        /// </summary>
        public IList<UserAuthorityRangeEntity> GetAuthorityUsersByNameAndRange(string tempModuleName, int tempOperateRange)
        {

            IList<UserAuthorityRangeEntity> tempUserAuthorityRangeEntityList = new List<UserAuthorityRangeEntity>();

            // Name is sent as VarChar(50), so a module name longer than that does not fit the
            // declared parameter size.
            SqlParameter[] parms = new SqlParameter[]{
                new SqlParameter(PARM_USER_AUTHORITY_INFO_NAME, SqlDbType.VarChar,50),
                new SqlParameter(PARM_USER_AUTHORITY_RANGE_OPERATE_RANGE,SqlDbType.Int)
            };
            parms[0].Value = tempModuleName;
            parms[1].Value = tempOperateRange;
            // The using block disposes the reader once every row has been read or when an
            // exception leaves the block.
            using (SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_USER_AUTHORITY_RANGE_BY_NAME_AND_TYPE, parms))
            {
                try
                {
                    while (reader.Read())
                    {
                        // A new entity per row, so each list element holds only that row's values.
                        UserAuthorityRangeEntity tempUserAuthorityRangeEntity = new UserAuthorityRangeEntity();

                        // Indexes 0 to 8 follow the SELECT list of the name-and-type query: GID,
                        // USERID, AUTHORITYID, VISIBLERANGE, OPERATERANGE, CREATEUSER, CREATETIME,
                        // MODIFIEDUSER, MODIFIEDTIME.
                        if (!reader.IsDBNull(0))
                        {
                            tempUserAuthorityRangeEntity.GID = reader.GetString(0);
                        }
                        if (!reader.IsDBNull(1))
                        {
                            tempUserAuthorityRangeEntity.UserID = reader.GetString(1);
                        }
                        if (!reader.IsDBNull(2))
                        {
                            tempUserAuthorityRangeEntity.AuthorityID = reader.GetString(2);
                        }
                        if (!reader.IsDBNull(3))
                        {
                            // GetInt32 requires VISIBLERANGE to be a 32-bit integer column; a
                            // different numeric type makes the reader throw an
                            // InvalidCastException.
                            tempUserAuthorityRangeEntity.VisableRange = reader.GetInt32(3);
                        }
                        if (!reader.IsDBNull(4))
                        {
                            tempUserAuthorityRangeEntity.OperateRange = reader.GetInt32(4);
                        }
                        if (!reader.IsDBNull(5))
                        {
                            tempUserAuthorityRangeEntity.CreateUser = reader.GetString(5);
                        }
                        if (!reader.IsDBNull(6))
                        {
                            tempUserAuthorityRangeEntity.CreateTime = reader.GetDateTime(6);
                        }
                        if (!reader.IsDBNull(7))
                        {
                            tempUserAuthorityRangeEntity.ModifiedUser = reader.GetString(7);
                        }
                        if (!reader.IsDBNull(8))
                        {
                            tempUserAuthorityRangeEntity.ModifiedTime = reader.GetDateTime(8);
                        }
                        // The DISTINCT in the query removes only rows identical in every selected
                        // column, and A.GID is among them, so no row is dropped here.
                        tempUserAuthorityRangeEntityList.Add(tempUserAuthorityRangeEntity);
                    }
                }
                catch (Exception ex)
                {
                    // Any read or cast failure is thrown on to the caller; nothing is caught and
                    // swallowed.
                    throw ex;
                }
            }
            return tempUserAuthorityRangeEntityList;
        }

        /// <summary>
        /// Loads one authority definition by GID. The result is never null: when no row matches, it
        /// is an empty entity with default properties.
        /// </summary>
        public UserAuthorityEntity GetUserAuthorityInfo(string tempUserAuthorityGID)
        {
            UserAuthorityEntity tempUserAuthorityEntity = null;

            // The GID is sent as VarChar(36), the length of a GUID written with hyphens.
            SqlParameter parm = new SqlParameter(PARM_USER_AUTHORIYT_INFO_GID, SqlDbType.VarChar,36);
            parm.Value = tempUserAuthorityGID;
            using (SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_USER_AUTHORITY_INFO_BY_GID, parm))
            {
                try
                {
                    // Created before the loop, so a GID with no matching row still returns this
                    // empty entity rather than null, and callers cannot test for null to detect a
                    // missing authority.
                    tempUserAuthorityEntity = new UserAuthorityEntity();
                    // Each row overwrites the same entity, so if more than one row came back the
                    // last row read would supply the values.
                    while (reader.Read())
                    {
                        if (!reader.IsDBNull(0))
                        {
                            tempUserAuthorityEntity.GID = reader.GetString(0);
                        }
                        if (!reader.IsDBNull(1))
                        {
                            tempUserAuthorityEntity.Name = reader.GetString(1);
                        }
                        if (!reader.IsDBNull(2))
                        {
                            tempUserAuthorityEntity.Description = reader.GetString(2);
                        }
                        if (!reader.IsDBNull(3))
                        {
                            tempUserAuthorityEntity.ModuleUrl = reader.GetString(3);
                        }
                        if (!reader.IsDBNull(4))
                        {
                            // GetBoolean needs ISALL and the other flag columns to be bit columns;
                            // other types make the reader throw.
                            tempUserAuthorityEntity.IsAll = reader.GetBoolean(4);
                        }
                        if (!reader.IsDBNull(5))
                        {
                            tempUserAuthorityEntity.IsCompany = reader.GetBoolean(5);
                        }
                        if (!reader.IsDBNull(6))
                        {
                            tempUserAuthorityEntity.IsDepartment = reader.GetBoolean(6);
                        }
                        if (!reader.IsDBNull(7))
                        {
                            tempUserAuthorityEntity.IsPerson = reader.GetBoolean(7);
                        }
                        if (!reader.IsDBNull(8))
                        {
                            tempUserAuthorityEntity.CreateUser = reader.GetString(8);
                        }
                        if (!reader.IsDBNull(9))
                        {
                            tempUserAuthorityEntity.CreateTime = reader.GetDateTime(9);
                        }
                        if (!reader.IsDBNull(10))
                        {
                            tempUserAuthorityEntity.ModifiedUser = reader.GetString(10);
                        }
                        if (!reader.IsDBNull(11))
                        {
                            tempUserAuthorityEntity.ModifiedTime = reader.GetDateTime(11);
                        }
                        if (!reader.IsDBNull(12))
                        {
                            // ISDELETE is not filtered in this query, so a deleted authority is
                            // still returned, with IsDelete true.
                            tempUserAuthorityEntity.IsDelete = reader.GetBoolean(12);
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return tempUserAuthorityEntity;
        }

        /// <summary>
        /// Finds a user's range row for an authority given by name. Like GetUserAuthorityInfo it
        /// returns an empty entity, not null, when there is no match.
        /// </summary>
        public UserAuthorityRangeEntity GetUserAuthorityRange(string tempUserID, string tempModuleName)
        {
            UserAuthorityRangeEntity tempUserAuthorityRangeEntity = null;
            // The user ID goes as VarChar(36) and the name as VarChar(50), matching the sizes used
            // elsewhere in this class.
            SqlParameter[] parms = new SqlParameter[]{
                new SqlParameter(PARM_USER_AUTHORITY_RANGE_USER_ID, SqlDbType.VarChar,36),
                new SqlParameter(PARM_USER_AUTHORITY_INFO_NAME,SqlDbType.VarChar,50)
            };
            parms[0].Value = tempUserID;
            parms[1].Value = tempModuleName;
            using (SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_USER_AUTHORITY_RANGE_BY_USERID_AND_NAME, parms))
            {
                try
                {
                    // Allocated before reading, so "no row" shows up as an entity whose GID and
                    // other strings are still their defaults.
                    tempUserAuthorityRangeEntity = new UserAuthorityRangeEntity();
                    // If the user has several range rows for authorities sharing this name, the
                    // last one read wins.
                    while (reader.Read())
                    {

                        if (!reader.IsDBNull(0))
                        {
                            tempUserAuthorityRangeEntity.GID = reader.GetString(0);
                        }
                        if (!reader.IsDBNull(1))
                        {
                            tempUserAuthorityRangeEntity.UserID = reader.GetString(1);
                        }
                        if (!reader.IsDBNull(2))
                        {
                            tempUserAuthorityRangeEntity.AuthorityID = reader.GetString(2);
                        }
                        if (!reader.IsDBNull(3))
                        {
                            tempUserAuthorityRangeEntity.VisableRange = reader.GetInt32(3);
                        }
                        if (!reader.IsDBNull(4))
                        {
                            tempUserAuthorityRangeEntity.OperateRange = reader.GetInt32(4);
                        }
                        if (!reader.IsDBNull(5))
                        {
                            tempUserAuthorityRangeEntity.CreateUser = reader.GetString(5);
                        }
                        if (!reader.IsDBNull(6))
                        {
                            tempUserAuthorityRangeEntity.CreateTime = reader.GetDateTime(6);
                        }
                        if (!reader.IsDBNull(7))
                        {
                            tempUserAuthorityRangeEntity.ModifiedUser = reader.GetString(7);
                        }
                        if (!reader.IsDBNull(8))
                        {
                            tempUserAuthorityRangeEntity.ModifiedTime = reader.GetDateTime(8);
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }

            return tempUserAuthorityRangeEntity;
        }

        /// <summary>
        /// Runs a caller-built SQL statement whose first column of the first row is a count. It
        /// maps that count to 1 when positive and to -1 otherwise, so it never returns 0. For
        /// example, a count of 7 returns 1, and a count of 0 returns -1.
        /// </summary>
        public int GetSqlCount(string tempSql)
        {
            int resultVal = 0;
            using (SqlConnection tempConnection = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                // The scalar is unboxed straight to int, so the statement's first value must be a
                // non-null int; a null result or a bigint makes the cast throw.
                int tempCount = (int)SqlHelper.ExecuteScalar(tempConnection, CommandType.Text, tempSql, (SqlParameter[])null);
                if (tempCount > 0)
                {
                    resultVal = 1;
                }
                else
                {
                    resultVal = -1;
                }
            }
            return resultVal;
        }

        /// <summary>
        /// Runs the caller's SQL text as is and returns every result set it yields as tables of the
        /// DataSet.
        /// </summary>
        public DataSet GetExcuteSql(string strSql)
        {
            DataSet objds = new DataSet();
            // The DataSet built on the line above is replaced by the one SqlHelper returns.
            objds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
            return objds;
        }

        /// <summary>
        /// Sets one range value for the user tempCheckUserID on authority tempAuthorityID.
        /// tempUserID is recorded as the modifying or creating user. A tempRangeType of 1 selects
        /// the visible range, and any other value selects the operate range. It returns the
        /// affected row count from the update or the insert.
        /// </summary>
        public int UpdateUserAuthority(string tempUserID, int tempRangeType, int tempRangeVal, string tempAuthorityID,string tempCheckUserID)
        {
            int resultVal = 0;

            // The count, update and insert all run on this one connection object, which the using
            // block disposes at the end.
            using (SqlConnection tempConnection = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Parameter order in the array does not matter; each is bound by name to the
                    // count query's @authority_id and @user_id.
                    SqlParameter[] tempSelectParms = new SqlParameter[]{
                        new SqlParameter(PARM_USER_AUTHORITY_RANGE_AUTHORITY_ID,SqlDbType.VarChar,36),
                        new SqlParameter(PARM_USER_AUTHORITY_RANGE_USER_ID, SqlDbType.VarChar, 36),
                    };
                    tempSelectParms[0].Value = tempAuthorityID;
                    tempSelectParms[1].Value = tempCheckUserID;
                    int tempCount = (int)SqlHelper.ExecuteScalar(tempConnection, CommandType.Text, SQL_SELECT_USER_AUTHORITY_RANGE_BY_USERID_AND_AUTHORITY, tempSelectParms);
                    // An existing row is updated in place, so an earlier value for the other range
                    // stays as it was.
                    if (tempCount > 0)
                    {
                        // Only exactly 1 picks the visible range; 0, 2 or any other value falls to
                        // the operate-range branch.
                        if (tempRangeType == 1)
                        {
                            SqlParameter[] tempUpdateParamsVis = new SqlParameter[]{
                                new SqlParameter(PARM_USER_AUTHORITY_RANGE_AUTHORITY_ID,SqlDbType.VarChar,36),
                                new SqlParameter(PARM_USER_AUTHORITY_RANGE_USER_ID, SqlDbType.VarChar, 36),
                                new SqlParameter(PARM_USER_AUTHORITY_RANGE_VISIBLE_RANGE,SqlDbType.Int),
                                new SqlParameter(PARM_USER_AUTHORITY_RANGE_MODIFIED_USER,SqlDbType.VarChar,36)
                                
                            };
                            tempUpdateParamsVis[0].Value = tempAuthorityID;
                            tempUpdateParamsVis[1].Value = tempCheckUserID;
                            tempUpdateParamsVis[2].Value = tempRangeVal;
                            // The acting user, not the user being changed, goes into MODIFIEDUSER.
                            tempUpdateParamsVis[3].Value = tempUserID;

                            // Updates every row for this user and authority pair, so resultVal can
                            // exceed 1 if duplicates exist.
                            resultVal = SqlHelper.ExecuteNonQuery(tempConnection, CommandType.Text, SQL_UPDATE_USER_AUTHORITY_RANGE_VIS_BY_USERID_AND_AUTHORITY, tempUpdateParamsVis);
                        }
                        else
                        {
                            SqlParameter[] tempUpdateParamsOp = new SqlParameter[]{
                                new SqlParameter(PARM_USER_AUTHORITY_RANGE_AUTHORITY_ID,SqlDbType.VarChar,36),
                                new SqlParameter(PARM_USER_AUTHORITY_RANGE_USER_ID, SqlDbType.VarChar, 36),
                                new SqlParameter(PARM_USER_AUTHORITY_RANGE_OPERATE_RANGE,SqlDbType.Int),
                                new SqlParameter(PARM_USER_AUTHORITY_RANGE_MODIFIED_USER,SqlDbType.VarChar,36)
                                
                            };
                            tempUpdateParamsOp[0].Value = tempAuthorityID;
                            tempUpdateParamsOp[1].Value = tempCheckUserID;
                            tempUpdateParamsOp[2].Value = tempRangeVal;
                            tempUpdateParamsOp[3].Value = tempUserID;

                            resultVal = SqlHelper.ExecuteNonQuery(tempConnection, CommandType.Text, SQL_UPDATE_USER_AUTHORITY_RANGE_OP_BY_USERID_AND_AUTHORITY, tempUpdateParamsOp);
                        }

                    }

                    else
                    {
                        // No row yet for this pair, so one is created. The range not being set
                        // gets 4, which the inline comments mark as not operable and not visible.
                        SqlParameter[] tempInsertParams = new SqlParameter[]{
                                new SqlParameter(PARM_USER_AUTHORIYT_INFO_GID,SqlDbType.VarChar,36),
                                new SqlParameter(PARM_USER_AUTHORITY_RANGE_USER_ID, SqlDbType.VarChar, 36),
                                new SqlParameter(PARM_USER_AUTHORITY_RANGE_AUTHORITY_ID,SqlDbType.VarChar,36),
                                new SqlParameter(PARM_USER_AUTHORITY_RANGE_VISIBLE_RANGE,SqlDbType.Int),
                                new SqlParameter(PARM_USER_AUTHORITY_RANGE_OPERATE_RANGE,SqlDbType.Int),
                                new SqlParameter(PARM_USER_AUTHORITY_RANGE_CREATE_USER,SqlDbType.VarChar,36),
                        };
                        // The row's GID is made on the client here, unlike the bulk insert for new
                        // users, which uses newid() on the server.
                        tempInsertParams[0].Value = Guid.NewGuid().ToString();
                        tempInsertParams[1].Value = tempCheckUserID;
                        tempInsertParams[2].Value = tempAuthorityID;
                        if (tempRangeType == 1)
                        {
                            tempInsertParams[3].Value = tempRangeVal;
                            // Example: tempRangeType 1 with tempRangeVal 2 inserts VISIBLERANGE 2
                            // and OPERATERANGE 4.
                            tempInsertParams[4].Value = 4;//不可操作
                        }
                        else
                        {
                            tempInsertParams[3].Value = 4;//不可见
                            // Example: tempRangeType 2 with tempRangeVal 1 inserts VISIBLERANGE 4
                            // and OPERATERANGE 1.
                            tempInsertParams[4].Value = tempRangeVal;
                        }
                        // The acting user becomes CREATEUSER; CREATETIME is set by the server.
                        tempInsertParams[5].Value = tempUserID;

                        resultVal = SqlHelper.ExecuteNonQuery(tempConnection, CommandType.Text, SQL_INSERT_USER_AUTHORITY_RANGE, tempInsertParams);
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return resultVal;
        }

        /// <summary>
        /// Returns all authority definitions whose ISDELETE is not 1, one entity per row, or an
        /// empty list when none remain.
        /// </summary>
        public IList<UserAuthorityEntity> GetAllUserAuthorityInfo()
        {
            IList<UserAuthorityEntity> tempAuthorityInfoList = new List<UserAuthorityEntity>();

            // A null parameter array is passed because the query has no placeholders.
            using (SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_USER_AUTHORITY_INFO_ALL_NO_DELETE, (SqlParameter[])null))
            {
                try
                {
                    while (reader.Read())
                    {
                        UserAuthorityEntity tempResultEntity = new UserAuthorityEntity();
                        // Indexes 0 to 12 follow the column order of the all-not-deleted query,
                        // the same order as the GID lookup.
                        if (!reader.IsDBNull(0))
                        {
                            tempResultEntity.GID = reader.GetString(0);
                        }
                        if (!reader.IsDBNull(1))
                        {
                            tempResultEntity.Name = reader.GetString(1);
                        }
                        if (!reader.IsDBNull(2))
                        {
                            tempResultEntity.Description = reader.GetString(2);
                        }
                        if (!reader.IsDBNull(3))
                        {
                            tempResultEntity.ModuleUrl = reader.GetString(3);
                        }
                        if (!reader.IsDBNull(4))
                        {
                            tempResultEntity.IsAll = reader.GetBoolean(4);
                        }
                        if (!reader.IsDBNull(5))
                        {
                            tempResultEntity.IsCompany = reader.GetBoolean(5);
                        }
                        if (!reader.IsDBNull(6))
                        {
                            tempResultEntity.IsDepartment = reader.GetBoolean(6);
                        }
                        if (!reader.IsDBNull(7))
                        {
                            tempResultEntity.IsPerson = reader.GetBoolean(7);
                        }
                        if (!reader.IsDBNull(8))
                        {
                            tempResultEntity.CreateUser = reader.GetString(8);
                        }
                        if (!reader.IsDBNull(9))
                        {
                            tempResultEntity.CreateTime = reader.GetDateTime(9);
                        }
                        if (!reader.IsDBNull(10))
                        {
                            tempResultEntity.ModifiedUser = reader.GetString(10);
                        }
                        if (!reader.IsDBNull(11))
                        {
                            tempResultEntity.ModifiedTime = reader.GetDateTime(11);
                        }
                        if (!reader.IsDBNull(12))
                        {
                            tempResultEntity.IsDelete = reader.GetBoolean(12);
                        }
                        // Each row gets its own entity, so unlike the single-row lookups, rows
                        // never overwrite one another.
                        tempAuthorityInfoList.Add(tempResultEntity);
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }

            return tempAuthorityInfoList;
        }

        /// <summary>
        /// Gives a new user a range row for every authority that is not marked deleted, all with
        /// both ranges set to 3. It returns the number of rows inserted. For example, 5 authority
        /// rows with one marked deleted yield 4 inserts and a return of 4.
        /// </summary>
        public int InsertUserAuthorityRangeForNewUser(string tempNewUserID, string tempOperator)
        {
            int resultVal = 0;

            using (SqlConnection tempConnection = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Only the user ID and the operator are bound; the GID, authority ID, both
                    // ranges and create time all come from the INSERT ... SELECT itself.
                    SqlParameter[] tempInsertParams = new SqlParameter[]{                                
                                new SqlParameter(PARM_USER_AUTHORITY_RANGE_USER_ID, SqlDbType.VarChar, 36),
                                new SqlParameter(PARM_USER_AUTHORITY_RANGE_CREATE_USER,SqlDbType.VarChar,36),
                        };
                    tempInsertParams[0].Value = tempNewUserID;
                    tempInsertParams[1].Value = tempOperator;

                    // No check for existing rows is made first, so calling this twice for the same
                    // user inserts a second full set of range rows.
                    resultVal = SqlHelper.ExecuteNonQuery(tempConnection, CommandType.Text, SQL_INSERT_USER_AUTHORITY_RANGE_FOR_NEWUSER, tempInsertParams);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }

            return resultVal;
        }

    }
}
