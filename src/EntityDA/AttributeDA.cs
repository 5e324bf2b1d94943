/*
 * Reads and writes rows of the attribute table through parameterized SQL. Insert, update and
 * delete all pass through one Execute helper, which binds a fixed parameter set and reduces the
 * affected-row count to 1 or -1. Lookups go through EntityRowMapper.ReadOne. Deletion is a soft
 * delete that stamps the deleting user and time. The lookup by name skips soft-deleted rows; the
 * lookup by GID does not.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.DataAccess;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// Data access for the attribute definitions (table attribute). Deleting marks the row
    /// ISDELETE = 1; the lists leave such rows out.
    /// </summary>
    public class AttributeDA
    {
        private const string SQL_SELECT_COLUMNS = " SELECT GID,NAME,DESCRIPTION,DEFAULTVALUE,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME,ISDELETE,DELETEUSER,DELETETIME,TYPEID,STATE,SORT FROM attribute ";
        private const string SQL_SELECT_BY_GID = SQL_SELECT_COLUMNS + " WHERE GID = @gid ";
        /// <summary>
        /// ISNULL treats a NULL ISDELETE as 0, so rows that were never flagged still match.
        /// </summary>
        private const string SQL_SELECT_BY_NAME = SQL_SELECT_COLUMNS + " WHERE NAME = @name AND ISNULL(ISDELETE,0) <> 1 ";
        /// <summary>
        /// CREATETIME comes from the database clock, and ISDELETE starts at 0, so new rows appear
        /// in the name lookup.
        /// </summary>
        private const string SQL_INSERT = " INSERT INTO attribute (GID,NAME,DESCRIPTION,DEFAULTVALUE,TYPEID,STATE,SORT,CREATEUSER,CREATETIME,ISDELETE) " +
                                          " VALUES (@gid,@name,@description,@default_value,@type_id,@state,@sort,@user,GETDATE(),0) ";
        private const string SQL_UPDATE = " UPDATE attribute SET NAME = @name,DESCRIPTION = @description,DEFAULTVALUE = @default_value,TYPEID = @type_id, " +
                                          " STATE = @state,SORT = @sort,MODIFIEDUSER = @user,MODIFIEDTIME = GETDATE() WHERE GID = @gid ";
        private const string SQL_DELETE = " UPDATE attribute SET ISDELETE = 1,DELETEUSER = @user,DELETETIME = GETDATE() WHERE GID = @gid ";

        /// <summary>
        /// 依照ID查询属性; 不存在时返回GID为空的实体
        /// </summary>
        public AttributeEntity GetAttributeByID(string strGID)
        {
            // The parameter carries no explicit type; a null GID is sent as DBNull.
            return EntityRowMapper.ReadOne<AttributeEntity>(SQL_SELECT_BY_GID, new SqlParameter("@gid", (object)strGID ?? DBNull.Value));
        }

        /// <summary>
        /// 依照名称查询属性; 不存在时返回GID为空的实体
        /// </summary>
        public AttributeEntity GetAttributeByName(string strName)
        {
            return EntityRowMapper.ReadOne<AttributeEntity>(SQL_SELECT_BY_NAME, new SqlParameter("@name", (object)strName ?? DBNull.Value));
        }

        /// <summary>
        /// 新增属性; 成功返回1
        /// </summary>
        public int InsertAttribute(AttributeEntity entity)
        {
            return Execute(SQL_INSERT, entity.GID, entity, entity.CreateUser);
        }

        /// <summary>
        /// 修改属性; 成功返回1
        /// </summary>
        public int UpdateAttribute(AttributeEntity entity)
        {
            return Execute(SQL_UPDATE, entity.GID, entity, entity.ModifiedUser);
        }

        /// <summary>
        /// 删除属性; 成功返回1
        /// </summary>
        public int DeleteAttributeByGID(string strGID, string strUserID)
        {
            return Execute(SQL_DELETE, strGID, null, strUserID);
        }

        private int Execute(string sql, string gid, AttributeEntity entity, string user)
        {
            SqlParameter[] parms = new SqlParameter[]{
                new SqlParameter("@gid", SqlDbType.VarChar, 36),
                new SqlParameter("@user", SqlDbType.VarChar, 36),
                new SqlParameter("@name", SqlDbType.VarChar, 100),
                new SqlParameter("@description", SqlDbType.VarChar, 200),
                new SqlParameter("@default_value", SqlDbType.VarChar, 200),
                new SqlParameter("@type_id", SqlDbType.VarChar, 36),
                new SqlParameter("@state", SqlDbType.Int),
                new SqlParameter("@sort", SqlDbType.Int)
            };
            // Null strings are sent as DBNull, so the matching columns are stored as NULL.
            parms[0].Value = (object)gid ?? DBNull.Value;
            parms[1].Value = (object)user ?? DBNull.Value;
            if (entity != null)
            {
                parms[2].Value = (object)entity.Name ?? DBNull.Value;
                parms[3].Value = (object)entity.Description ?? DBNull.Value;
                parms[4].Value = (object)entity.DefaultValue ?? DBNull.Value;
                parms[5].Value = (object)entity.TypeID ?? DBNull.Value;
                parms[6].Value = entity.State;
                parms[7].Value = entity.Sort;
            }
            else
            {
                // Rebuilt with just the first two parameters when there is no entity, so the
                // delete command carries only @gid and @user.
                parms = new SqlParameter[] { parms[0], parms[1] };
            }
            int rows = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, sql, parms);
            // Any positive count maps to 1, and zero rows maps to -1, e.g. an update or delete
            // whose GID matches nothing.
            return rows > 0 ? 1 : -1;
        }
    }
}
