/*
 * Reads and writes user extension attributes in SQL Server: attribute definitions live in
 * user_attribute, and per-user values live in user_userattribute, joined on ATTRIBUTEID. The three
 * read methods run fixed SQL text through SqlHelper.ExecuteReader and copy columns by ordinal
 * position into UserAttributeEntity objects. For joined rows they attach a UserAttributeRefEntity
 * that holds the per-user part. The insert and update methods open their own connection and run
 * one statement per list entry, reusing a single command and parameter array. The class keeps no
 * state between calls; each method depends only on its arguments and the shared connection string.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using CalbeRo.Models;
using System.Data;
using CalbeRo.DataAccess;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// 用户扩展属性数据访问类
    /// </summary>
    public class UserAttributeDA
    {
        #region  用户扩展属性相关

        #region  定义参数名称
        /// <summary>
        /// 用户扩展属性GID
        /// </summary>
        private const string PARM_REF_GID = "@gid";
        /// <summary>
        /// 用户GID
        /// </summary>
        private const string PARM_REF_USERID = "@userid";
        /// <summary>
        /// 扩展属性GID
        /// </summary>
        private const string PARM_REF_ATTRIBUTEID = "@attributeid";
        /// <summary>
        /// 用户扩展属性值
        /// </summary>
        private const string PARM_REF_ATTRIBUTEVALUE = "@attribute_value";
        /// <summary>
        /// 用户扩展属性名称
        /// </summary>
        private const string PARM_USER_ATTRIBUTE_NAME = "@name";
        /// <summary>
        /// 添加修改删除的用户GID
        /// </summary>
        private const string PARM_USERS_GID = "@userid";
        #endregion

        /// <summary>
        /// The column order here fixes the ordinals GetUserAttributeAll reads, 0 for GID through 9
        /// for SORT, so reordering this list means changing those reads too.
        /// </summary>
        private const string SQL_SELECT_USERATTR_ALL = " SELECT GID,NAME,DESCRIPTION,DEFAULTVALUE,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,STATE,SORT " +
                                                      " FROM user_attribute ";

        private const string SQL_SELECT_USERATTR_ALL_BY = " SELECT GID,NAME,DESCRIPTION,DEFAULTVALUE,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,STATE,SORT " +
                                                          " FROM user_attribute WHERE 1> 0 "; 

        /// <summary>
        /// 查询用户扩展属性
        /// </summary>
        private const string SQL_SELECT_USERATTR = "SELECT A.GID,A.NAME,A.DESCRIPTION,A.DEFAULTVALUE,A.STATE,B.USERID,B.VALUE,B.GID FROM " +
                                                    "    user_attribute AS A INNER JOIN user_userattribute AS B " +
                                                    " ON A.GID = B.ATTRIBUTEID " +
                                                    "WHERE B.USERID = @userid";

        /// <summary>
        /// 向user_userattribute表插入新记录
        /// </summary>
        private const string SQL_INSERT_USERATTRREF = "INSERT INTO user_userattribute(" +
                                                        "GID," +
                                                        "USERID," +
                                                        "ATTRIBUTEID," +
                                                        "VALUE) VALUES(@gid,@userid,@attributeid,@attribute_value)";

        /// <summary>
        /// 更新user_userattribute表
        /// </summary>
        private const string SQL_UPDATE_USERATTRREF = "update user_userattribute set VALUE=@attribute_value where USERID=@userid and GID=@gid and ATTRIBUTEID=@attributeid";

        /// <summary>
        /// 通过用户GID与扩展属性名称查询扩展属性在数据表中的GID
        /// </summary>
        private const string SQL_SELECT_USERATTR_BY_GID_AND_ATTRNAME = "SELECT A.GID,A.NAME,A.DESCRIPTION,A.DEFAULTVALUE,A.STATE,B.USERID,B.VALUE,B.GID " +
                                                                        "FROM user_attribute AS A INNER JOIN user_userattribute AS B " +
                                                                        "ON A.GID = B.ATTRIBUTEID " +
                                                                        "WHERE B.USERID = @userid " +
                                                                        "AND A.NAME = @name ";

        #region 查询所有属性列表

        /// <summary>
        /// 获取用户扩展属性列表
        /// </summary>
        public IList<UserAttributeEntity> GetUserAttributeAll()
        {
            IList<UserAttributeEntity> retEntities = null;
            // No parameters are passed because this query has no placeholders; the using block
            // disposes the reader even when a read throws.
            using (SqlDataReader dr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_USERATTR_ALL, null))
            {
                // The list is created once the reader is obtained, so a table with no rows gives
                // an empty list, not null.
                retEntities = new List<UserAttributeEntity>();
                try
                {
                    while (dr.Read())
                    {
                        UserAttributeEntity attrEntity = new UserAttributeEntity();
                        // Each column is checked for DBNull before its typed getter, because
                        // GetString, GetDateTime and GetInt32 throw on a NULL column; a NULL
                        // leaves that property at its default.
                        if (!dr.IsDBNull(0))
                        {
                            attrEntity.Gid = dr.GetString(0);
                        }
                        if (!dr.IsDBNull(1))
                        {
                            attrEntity.AttributeName = dr.GetString(1);
                        }
                        if (!dr.IsDBNull(2))
                        {
                            attrEntity.Description = dr.GetString(2);
                        }
                        if (!dr.IsDBNull(3))
                        {
                            attrEntity.DefaultValue = dr.GetString(3);
                        }
                        if (!dr.IsDBNull(4))
                        {
                            attrEntity.CreateUserID = dr.GetString(4);
                        }
                        if (!dr.IsDBNull(5))
                        {
                            // CreateTime and ModifiedTime use GetDateTime, so those columns must
                            // hold date/time values for the cast to succeed.
                            attrEntity.CreateTime = dr.GetDateTime(5);
                        }
                        if (!dr.IsDBNull(6))
                        {
                            attrEntity.ModifiedUserID = dr.GetString(6);
                        }
                        if (!dr.IsDBNull(7))
                        {
                            attrEntity.ModifiedTime = dr.GetDateTime(7);
                        }
                        // STATE and SORT are read as 32-bit integers; a column of another integer
                        // width would make GetInt32 throw InvalidCastException.
                        if (!dr.IsDBNull(8))
                        {
                            attrEntity.State = dr.GetInt32(8);
                        }
                        if (!dr.IsDBNull(9))
                        {
                            attrEntity.Sort = dr.GetInt32(9);
                        }
                        // Each row gets a new entity, so the result has exactly one entry per row
                        // read, in the order the server returns them, since the query has no ORDER
                        // BY.
                        retEntities.Add(attrEntity);
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }

            }
            return retEntities;
        }
        #endregion
        #region 查询用户指定扩展属性字段的值

        /// <summary>
        /// 查询用户指定扩展属性字段的值
        /// </summary>
        public IList<UserAttributeEntity> GetUserAttributeValue(string strUserGID)
        {
            IList<UserAttributeEntity> retUAs = null;
            // The user id is declared as VarChar(36), like every id parameter in this class.
            SqlParameter parSysAttrUserID = new SqlParameter(PARM_REF_USERID, SqlDbType.VarChar, 36);
            parSysAttrUserID.Value = strUserGID;
            using (SqlDataReader dr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_USERATTR, parSysAttrUserID))
            {
                // As in GetUserAttributeAll, a user with no stored attributes yields an empty
                // list, not null.
                retUAs = new List<UserAttributeEntity>();

                try
                {
                    while (dr.Read())
                    {
                        UserAttributeEntity attrEntity = new UserAttributeEntity();
                        // A new ref entity per row holds the user_userattribute side of the join,
                        // so each returned attribute carries its own value object.
                        UserAttributeRefEntity attrReEntity = new UserAttributeRefEntity();
                        if (!dr.IsDBNull(0))
                        {
                            attrEntity.Gid = dr.GetString(0);
                        }
                        if (!dr.IsDBNull(1))
                        {
                            attrEntity.AttributeName = dr.GetString(1);
                        }
                        if (!dr.IsDBNull(2))
                        {
                            attrEntity.Description = dr.GetString(2);
                        }
                        if (!dr.IsDBNull(3))
                        {
                            attrEntity.DefaultValue = dr.GetString(3);
                        }
                        // These ordinals follow SQL_SELECT_USERATTR, not the all-columns query, so
                        // STATE is at 4 here but at 8 in GetUserAttributeAll.
                        if (!dr.IsDBNull(4))
                        {
                            attrEntity.State = dr.GetInt32(4);
                        }
                        if (!dr.IsDBNull(5))
                        {
                            attrReEntity.UserID = dr.GetString(5);
                            
                        }
                        if (!dr.IsDBNull(6))
                        {
                            attrReEntity.AttributeValue = dr.GetString(6);
                            
                        }
                        // Column 7 is B.GID, the row id in user_userattribute, which goes to the
                        // ref entity, while column 0 (A.GID) is the attribute's id. The ref's
                        // AttributeID is not filled, but the join condition makes it equal to
                        // attrEntity.Gid.
                        if (!dr.IsDBNull(7))
                        {
                            attrReEntity.Gid = dr.GetString(7);
                        }
                        attrEntity.RefEntity = attrReEntity;
                        // Because of the INNER JOIN, only attributes the user has a row for
                        // appear; an attribute with no stored value for this user is left out
                        // rather than returned with its DefaultValue.
                        retUAs.Add(attrEntity);
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            return retUAs;
        }
        #endregion

        #region 向用户扩展属性引用表中插入新记录

        /// <summary>
        ///  向用户扩展属性引用表中插入新记录
        /// </summary>
        public Boolean InsertUserAttribute(String strUserGid,IList<UserAttributeRefEntity> refEntities)
        {
            // With an empty list the loop never runs, so false is returned.
            Boolean res = false;
            SqlCommand comm = new SqlCommand();
            // The id values are declared as VarChar of length 36. The AttributeValue size is
            // taken from the value itself, so it is sent whole.
            SqlParameter[] parms = new SqlParameter[] 
                        {
                            new SqlParameter(PARM_REF_GID, SqlDbType.VarChar,36),
                            new SqlParameter(PARM_REF_USERID,SqlDbType.VarChar,36),
                            new SqlParameter(PARM_REF_ATTRIBUTEID,SqlDbType.VarChar,36),
                            new SqlParameter(PARM_REF_ATTRIBUTEVALUE,SqlDbType.VarChar)
                        };
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                conn.Open();
                // Each entry is inserted by its own statement on one open connection with no
                // transaction, so if a later insert throws, the rows already inserted stay in the
                // table.
                foreach (UserAttributeRefEntity refEntity in refEntities)
                {
                    // The row id comes from refEntity.Gid, so the caller must set a distinct id on
                    // every entry before the call.
                    parms[0].Value = refEntity.Gid;
                    parms[1].Value = refEntity.UserID;
                    parms[2].Value = refEntity.AttributeID;
                    parms[3].Value = refEntity.AttributeValue;
                    // The same four parameter objects are reused on every pass, with only their
                    // values changed.
                    comm.Parameters.AddRange(parms);
                    comm.Connection = conn;
                    comm.CommandType = CommandType.Text;
                    comm.CommandText = SQL_INSERT_USERATTRREF;
                    int ret = comm.ExecuteNonQuery();
                    // Clearing detaches the parameters from the command so the next pass can
                    // AddRange the same objects again; otherwise the second pass would add
                    // parameters that already belong to the collection.
                    comm.Parameters.Clear();
                    // res is overwritten on each pass, so the return value reflects only the last
                    // entry. For example, with three entries where the first affects 0 rows and
                    // the last affects 1, the method returns true.
                    if (ret > 0)
                    {
                        res = true;
                    }
                    else
                    {
                        res = false;
                    }
                }
            }
            return res;
        }
        #endregion

        #region 更新用户自定义属性性

        /// <summary>
        /// Updates the VALUE of each given user_userattribute row and returns whether the last row
        /// processed was changed; an empty list returns false.
        /// </summary>
        public Boolean UpdateUserAttribute(String strUserGid, IList<UserAttributeRefEntity> tempAttrEntity)
        {
            Boolean res = false;
            SqlCommand comm = new SqlCommand();
            // This has the same declared sizes as the insert, with the attribute value size
            // taken from the value itself.
            SqlParameter[] parms = new SqlParameter[] 
                        {
                            new SqlParameter(PARM_REF_GID, SqlDbType.VarChar,36),
                            new SqlParameter(PARM_REF_USERID,SqlDbType.VarChar,36),
                            new SqlParameter(PARM_REF_ATTRIBUTEID,SqlDbType.VarChar,36),
                            new SqlParameter(PARM_REF_ATTRIBUTEVALUE,SqlDbType.VarChar)
                        };
            // One connection serves every entry, and each update commits on its own, so entries
            // processed before a failing one keep their new values.
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                conn.Open();
                foreach (UserAttributeRefEntity refEntity in tempAttrEntity)
                {
                    parms[0].Value = refEntity.Gid;
                    parms[1].Value = refEntity.UserID;
                    parms[2].Value = refEntity.AttributeID;
                    parms[3].Value = refEntity.AttributeValue;
                    comm.Parameters.AddRange(parms);
                    comm.Connection = conn;
                    comm.CommandType = CommandType.Text;
                    // A row changes only when USERID, GID and ATTRIBUTEID all match the entry, so
                    // an entry whose Gid belongs to another user or attribute affects 0 rows
                    // instead of changing data.
                    comm.CommandText = SQL_UPDATE_USERATTRREF;
                    // ExecuteNonQuery returns the number of rows affected; 0 means no matching
                    // row, and no row is inserted in that case.
                    int ret = comm.ExecuteNonQuery();
                    comm.Parameters.Clear();
                    if (ret > 0)
                    {
                        res = true;
                    }
                    else
                    {
                        res = false;
                    }
                }
            }
            return res;
        }
        #endregion
        #region 通过用户GID与扩展属性名称查询用户扩展属性对象
        /// <summary>
        /// 通过用户GID与扩展属性名称查询用户扩展属性对象
        /// </summary>
        public UserAttributeEntity GetUserAttributeByIdAndAttrName( string tempUserID, string tempUserAttributeName)
        {
            // result stays null when no row matches both the user and the name, so callers must
            // check for null.
            UserAttributeEntity result = null;
            // The name is declared as VarChar(50) and the user id as VarChar(36), matching the
            // other methods.
            SqlParameter[] parms = new SqlParameter[] 
                        {
                            new SqlParameter(PARM_REF_USERID,SqlDbType.VarChar,36),
                            new SqlParameter(PARM_USER_ATTRIBUTE_NAME,SqlDbType.VarChar,50)                       
                        };
            parms[0].Value = tempUserID;
            parms[1].Value = tempUserAttributeName;
            using (SqlDataReader dr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_USERATTR_BY_GID_AND_ATTRNAME, parms))
            {
                try
                {
                    // If several rows match, for example the same attribute stored twice for one
                    // user, each pass replaces result, so the last row read is returned.
                    while (dr.Read())
                    {
                        result = new UserAttributeEntity();
                        UserAttributeRefEntity attrReEntity = new UserAttributeRefEntity();
                        if (!dr.IsDBNull(0))
                        {
                            result.Gid = dr.GetString(0);
                        }
                        if (!dr.IsDBNull(1))
                        {
                            result.AttributeName = dr.GetString(1);
                        }
                        if (!dr.IsDBNull(2))
                        {
                            result.Description = dr.GetString(2);
                        }
                        if (!dr.IsDBNull(3))
                        {
                            result.DefaultValue = dr.GetString(3);
                        }
                        if (!dr.IsDBNull(4))
                        {
                            result.State = dr.GetInt32(4);
                        }
                        if (!dr.IsDBNull(5))
                        {
                            attrReEntity.UserID = dr.GetString(5);
                        }
                        if (!dr.IsDBNull(6))
                        {
                            attrReEntity.AttributeValue = dr.GetString(6);

                        }

                        if (!dr.IsDBNull(7))
                        {
                            attrReEntity.Gid = dr.GetString(7);
                        }
                        // The ref entity is attached to the entity for its own row, so the
                        // returned object's value and row id come from the same joined row.
                        result.RefEntity = attrReEntity;
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            // The reader is disposed before returning, so only the copied entity, not the reader,
            // leaves the method.
            return result;
        }
        #endregion

        #endregion
    }

}
