/*
 * Reads and writes rows of the attribute_type table through SqlHelper, mapping each row to and
 * from AttributeTypeEntity. Insert and update each open their own SqlConnection and send a fixed
 * parameterised statement, so the caller supplies only the entity. The two read methods run a
 * SELECT whose column order is fixed, then copy each non-NULL column into the entity by its
 * position in that list. The list query leaves out rows with ISDELETE = 1, but the lookup by GID
 * does not. The last method runs whatever SQL text it is given and returns the result as a
 * DataSet.
 */
using CalbeRo.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using WebSqlHelper;

namespace CalbeRo.EntityDA
{
    public class AttributeTypeDA
    {
        #region 属性SQL
        /// <summary>
        /// Parameter names must match the @ placeholders in the SQL strings below, because
        /// SqlClient binds parameters by name.
        /// </summary>
        private const string PARM_ATTR_TYPE_GID = "@gid";
        private const string PARM_ATTR_TYPE_NAME = "@name";
        private const string PARM_ATTR_TYPE_DESCRIPTION = "@description";
        private const string PARM_ATTR_TYPE_CREATE_USER = "@create_user";
        private const string PARM_ATTR_TYPE_CREATE_TIME = "@create_time";
        private const string PARM_ATTR_TYPE_MODIFIED_USER = "@modified_user";
        private const string PARM_ATTR_TYPE_MODIFIED_TIME = "@modified_time";
        private const string PARM_ATTR_TYPE_IS_DELETE = "@is_delete";
        private const string PARM_ATTR_TYPE_DELETE_USER = "@delete_user";
        private const string PARM_ATTR_TYPE_DELETE_TIME = "@delete_time";
        private const string PARM_ATTR_TYPE_SORT = "@sort";

        /// <summary>
        /// The column order here fixes the reader positions 0 to 10 used in GetAttributeTypeByID
        /// and GetAttributeTypeAll, so adding or reordering columns means changing both readers.
        /// </summary>
        private const string SQL_SELECT_ATTR_TYPE_BY_GID = " SELECT GID, NAME, DESCRIPTION, CREATEUSER, CREATETIME, MODIFIEDUSER, MODIFIEDTIME, ISDELETE, DELETEUSER, DELETETIME,SORT FROM attribute_type WHERE GID = @gid";
        /// <summary>
        /// In SQL, `ISDELETE &lt;&gt; 1` is unknown for a NULL ISDELETE, so rows whose flag is NULL
        /// are left out along with deleted ones.
        /// </summary>
        private const string SQL_SELECT_ATTR_TYPE_ALL = " SELECT GID, NAME, DESCRIPTION, CREATEUSER, CREATETIME, MODIFIEDUSER, MODIFIEDTIME, ISDELETE, DELETEUSER, DELETETIME,SORT FROM attribute_type WHERE ISDELETE <> 1 ";
        /// <summary>
        /// CREATETIME comes from the database clock through GETDATE(), so the entity's CreateTime
        /// is never sent; the modified and delete columns are not set here.
        /// </summary>
        private const string SQL_INSERT_ATTR_TYPE = " INSERT INTO attribute_type(GID, NAME, DESCRIPTION, CREATEUSER, CREATETIME,SORT) VALUES(@gid,@name,@description,@create_user,GETDATE(),@sort) ";
        /// <summary>
        /// Only NAME, DESCRIPTION, MODIFIEDUSER, MODIFIEDTIME and SORT change; the create columns
        /// and the ISDELETE flag keep their stored values, and MODIFIEDTIME comes from GETDATE().
        /// </summary>
        private const string SQL_UPDATE_ATTR_TYPE_BY_GID = " UPDATE attribute_type SET NAME = @name,DESCRIPTION = @description,MODIFIEDUSER = @modified_user,MODIFIEDTIME = GETDATE(),SORT = @sort WHERE GID = @gid ";
        #endregion

        /// <summary>
        /// 增加属性类型
        /// </summary>
        /// <param name="tempAttributeTypeEntity">属性类型Entity</param>
        /// <returns></returns>
        public int InsertAttributeType(AttributeTypeEntity tempAttributeTypeEntity)
        {
            // Holds what SqlHelper.ExecuteNonQuery returns for the insert; it stays 0 only if no
            // result is assigned.
            int resNum = 0;

            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                // The order of this array matters, because the values below are assigned by index:
                // 0 GID, 1 Name, 2 Description, 3 CreateUser, 4 Sort.
                SqlParameter[] param ={
                                          new SqlParameter(PARM_ATTR_TYPE_GID,SqlDbType.VarChar,36),
                                          new SqlParameter(PARM_ATTR_TYPE_NAME,SqlDbType.VarChar,50),
                                          new SqlParameter(PARM_ATTR_TYPE_DESCRIPTION,SqlDbType.VarChar,50),
                                          new SqlParameter(PARM_ATTR_TYPE_CREATE_USER,SqlDbType.VarChar,36),
                                          new SqlParameter(PARM_ATTR_TYPE_SORT, SqlDbType.Int)
                                      };
                param[0].Value = tempAttributeTypeEntity.GID;
                param[1].Value = tempAttributeTypeEntity.Name;
                param[2].Value = tempAttributeTypeEntity.Description;
                param[3].Value = tempAttributeTypeEntity.CreateUser;
                // Sort is sent as an Int parameter, so the entity's Sort value must fit a 32-bit
                // integer.
                param[4].Value = tempAttributeTypeEntity.Sort;

                try
                {
                    // The connection is created here and passed in; the using block disposes it
                    // when the call returns or throws.
                    resNum = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, SQL_INSERT_ATTR_TYPE, param);
                }
                catch (Exception er)
                {
                    // The exception is always rethrown, so callers never see -1 as a return value;
                    // a failure reaches them as an exception.
                    resNum = -1;
                    throw er;
                }
            }
            return resNum;
        }

        /// <summary>
        /// 修改属性类型
        /// </summary>
        /// <param name="tempAttributeTypeEntity">属性类型Entity</param>
        /// <returns></returns>
        public int UpdateAttributeType(AttributeTypeEntity tempAttributeTypeEntity)
        {
            int reNum = 0;//返回影响的行数
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                // Same layout as the insert, except that slot 3 carries ModifiedUser under
                // @modified_user instead of CreateUser.
                SqlParameter[] param ={
                                          new SqlParameter(PARM_ATTR_TYPE_GID,SqlDbType.VarChar,36),
                                          new SqlParameter(PARM_ATTR_TYPE_NAME,SqlDbType.VarChar,50),
                                          new SqlParameter(PARM_ATTR_TYPE_DESCRIPTION,SqlDbType.VarChar,50),
                                          new SqlParameter(PARM_ATTR_TYPE_MODIFIED_USER,SqlDbType.VarChar,36),
                                          new SqlParameter(PARM_ATTR_TYPE_SORT, SqlDbType.Int)
                                      };
                // GID is the only key in the WHERE clause, so an entity with a GID that matches no
                // row updates nothing.
                param[0].Value = tempAttributeTypeEntity.GID;
                param[1].Value = tempAttributeTypeEntity.Name;
                param[2].Value = tempAttributeTypeEntity.Description;
                param[3].Value = tempAttributeTypeEntity.ModifiedUser;
                param[4].Value = tempAttributeTypeEntity.Sort;

                try
                {
                    reNum = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, SQL_UPDATE_ATTR_TYPE_BY_GID, param);
                }
                catch (Exception er)
                {
                    reNum = -1;
                    throw er;
                }
            }

            return reNum;
        }

        /// <summary>
        /// 根据属性类型ID获取属性类型
        /// </summary>
        /// <param name="tempAttributeTypeID">属性类型ID</param>
        /// <returns></returns>
        public AttributeTypeEntity GetAttributeTypeByID(string tempAttributeTypeID)
        {
            // Stays null when no row has the given GID, so callers must check for null.
            AttributeTypeEntity resAttributeTypeEntity = null;

            // The id goes in as a parameter rather than being pasted into the SQL text; it is
            // declared VarChar(36) like the GID column parameters in the insert and update.
            SqlParameter paramSQL = new SqlParameter(PARM_ATTR_TYPE_GID, SqlDbType.VarChar, 36);
            paramSQL.Value = tempAttributeTypeID;

            // The reader is opened from a connection string rather than from a connection created
            // here, so the reader is the only handle that is closed below.
            SqlDataReader rdr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction,
                                                        CommandType.Text,
                                                        SQL_SELECT_ATTR_TYPE_BY_GID,
                                                        new SqlParameter[]{paramSQL});
             
             // Disposing the reader in this using block ends the query, whether the loop finishes
             // or throws.
             using(rdr){
             try
             {
                 // A new entity is built for every row read, so if several rows shared a GID, the
                 // last one read would be returned.
                 while (rdr.Read())
                 {
                     resAttributeTypeEntity = new AttributeTypeEntity();
                     // Each column is checked for NULL before the typed getter, because GetString
                     // and the other typed getters throw on a DBNull value; NULL columns leave the
                     // entity's default value in place.
                     if (!rdr.IsDBNull(0))
                     {
                         resAttributeTypeEntity.GID = rdr.GetString(0);
                     }
                     if (!rdr.IsDBNull(1))
                     {
                         resAttributeTypeEntity.Name = rdr.GetString(1);
                     }
                     if (!rdr.IsDBNull(2))
                     {
                         resAttributeTypeEntity.Description = rdr.GetString(2);
                     }
                     if (!rdr.IsDBNull(3))
                     {
                         resAttributeTypeEntity.CreateUser = rdr.GetString(3);
                     }
                     if (!rdr.IsDBNull(4))
                     {
                         resAttributeTypeEntity.CreateTime = rdr.GetDateTime(4);
                     }
                     if (!rdr.IsDBNull(5))
                     {
                         resAttributeTypeEntity.ModifiedUser = rdr.GetString(5);
                     }
                     if (!rdr.IsDBNull(6))
                     {
                         resAttributeTypeEntity.ModifiedTime = rdr.GetDateTime(6);
                     }
                     if (!rdr.IsDBNull(7))
                     {
                         // Position 7 is ISDELETE, read with GetBoolean, so the column must come
                         // back as a bit; deleted rows are still returned by this lookup.
                         resAttributeTypeEntity.IsDelete = rdr.GetBoolean(7);
                     }
                     if (!rdr.IsDBNull(8))
                     {
                         resAttributeTypeEntity.DeleteUser = rdr.GetString(8);
                     }
                     if (!rdr.IsDBNull(9))
                     {
                         resAttributeTypeEntity.DeleteTime = rdr.GetDateTime(9);
                     }
                     if (!rdr.IsDBNull(10))
                     {
                         // Position 10 is SORT, read with GetInt32.
                         resAttributeTypeEntity.Sort = rdr.GetInt32(10);
                     }
                 }

             }
             catch (Exception er)
             {
                 throw er;
             }
             // The return is inside the using block, so the reader is disposed after the value is
             // chosen.
             return resAttributeTypeEntity;
         }
        }

        

        /// <summary>
        /// 获取所有的属性类型
        /// </summary>
        /// <returns>IList AttributeTypeEntity类型</returns>
        public IList<AttributeTypeEntity> GetAttributeTypeAll()
        {
            //集合初始化
            IList<AttributeTypeEntity> resultEntityList = new List<AttributeTypeEntity>();

            // No parameters are passed, because the list query has no placeholders; the reader is
            // disposed when the using block ends.
            using (SqlDataReader rdr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_ATTR_TYPE_ALL, null))
            {
                try
                {
                    // Rows are added in the order the database returns them; the query has no
                    // ORDER BY, so callers that need the SORT order must sort the list themselves.
                    while (rdr.Read())
                    {
                        AttributeTypeEntity resAttributeTypeEntity = new AttributeTypeEntity();
                        if (!rdr.IsDBNull(0))
                        {
                            resAttributeTypeEntity.GID = rdr.GetString(0);
                        }
                        if (!rdr.IsDBNull(1))
                        {
                            resAttributeTypeEntity.Name = rdr.GetString(1);
                        }
                        if (!rdr.IsDBNull(2))
                        {
                            resAttributeTypeEntity.Description = rdr.GetString(2);
                        }
                        if (!rdr.IsDBNull(3))
                        {
                            resAttributeTypeEntity.CreateUser = rdr.GetString(3);
                        }
                        if (!rdr.IsDBNull(4))
                        {
                            resAttributeTypeEntity.CreateTime = rdr.GetDateTime(4);
                        }
                        if (!rdr.IsDBNull(5))
                        {
                            resAttributeTypeEntity.ModifiedUser = rdr.GetString(5);
                        }
                        if (!rdr.IsDBNull(6))
                        {
                            resAttributeTypeEntity.ModifiedTime = rdr.GetDateTime(6);
                        }
                        if (!rdr.IsDBNull(7))
                        {
                            resAttributeTypeEntity.IsDelete = rdr.GetBoolean(7);
                        }
                        if (!rdr.IsDBNull(8))
                        {
                            resAttributeTypeEntity.DeleteUser = rdr.GetString(8);
                        }
                        if (!rdr.IsDBNull(9))
                        {
                            resAttributeTypeEntity.DeleteTime = rdr.GetDateTime(9);
                        }
                        if (!rdr.IsDBNull(10))
                        {
                            resAttributeTypeEntity.Sort = rdr.GetInt32(10);
                        }
                        // Each row becomes its own entity, so an empty table gives an empty list,
                        // never null.
                        resultEntityList.Add(resAttributeTypeEntity);
                    }
                }
                catch (Exception er)
                {
                    throw er;
                }
            }
            // An exception part way through leaves the caller with no list at all, since the
            // rethrow skips this return.
            return resultEntityList;
        }

        /// <summary>
        /// 单纯执行Sql语句
        /// </summary>
        /// <param name="strSql"></param>
        /// <returns></returns>
        public DataSet GetExcuteSql(string strSql)
        {
            // The new DataSet is replaced straight away by what ExecuteDataset returns.
            DataSet ds = new DataSet();

            // strSql is run as-is as CommandType.Text with no parameters, so the caller builds the
            // whole statement.
            ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
            return ds;
        }
    }
}
