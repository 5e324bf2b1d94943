/*
 * Reads and writes rows of the company_attribute table, which links an attribute value to a
 * company, through parameterized SQL run by SqlHelper on the ConnectionStringLocalTransaction
 * connection. Deleting only flags a row with ISDELETE = 1 plus user and time. The lookup by
 * attribute and company and the duplicate check skip flagged rows, while the lookup by GID does
 * not. Creation, modification and deletion times come from the server's GETDATE(), not from the
 * entity. Insert and update do no duplicate check of their own; IsSameAttribute answers that
 * question separately.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using WebSqlHelper;
using CalbeRo.Models;
namespace CalbeRo.EntityDA
{
    public class AttributeCompanyDA
    {
        /// <summary>
        /// Each name must match an @ placeholder in the SQL text below, or the command fails for an
        /// undeclared or unused parameter.
        /// </summary>
        private const string PARM_ATTR_COMP_GID = "@gid";
        private const string PARM_ATTR_COMP_COMPANYID = "@company_id";
        private const string PARM_ATTR_COMP_ATTRIBUTEID = "@attribute_id";
        private const string PARM_ATTR_COMP_VALUE = "@value";
        private const string PARM_ATTR_COMP_CREATE_USER = "@create_user";
        private const string PARM_ATTR_COMP_CREATE_TIME = "@create_time";
        private const string PARM_ATTR_COMP_MODIFIED_USER = "@modified_user";
        private const string PARM_ATTR_COMP_MODIFIED_TIME = "@modified_time";
        private const string PARM_ATTR_COMP_IS_DELETE = "@is_delete";
        private const string PARM_ATTR_COMP_DELETE_USER = "@delete_user";
        private const string PARM_ATTR_COMP_DELETE_TIME = "@delete_time";

        private const string SQL_INSERT_ATTR_COMP = " INSERT INTO company_attribute(GID,COMPANYID,ATTRIBUTEID,VALUE,CREATEUSER,CREATETIME) " +
            " VALUES(@gid,@company_id,@attribute_id,@value,@create_user,GETDATE()) ";
        private const string SQL_UPDATE_ATTR_COMP = " UPDATE company_attribute SET COMPANYID = @company_id,ATTRIBUTEID = @attribute_id,VALUE = @value,MODIFIEDUSER = @modified_user,MODIFIEDTIME = GETDATE() WHERE GID = @gid";
        private const string SQL_SELECT_ATTR_COMP_BY_GID = "SELECT GID,COMPANYID, ATTRIBUTEID, VALUE, CREATEUSER, CREATETIME, MODIFIEDUSER, MODIFIEDTIME, ISDELETE, DELETEUSER,DELETETIME " +
            "FROM company_attribute WHERE GID = @gid";

        /// <summary>
        /// ISNULL(ISDELETE,0) &lt;&gt; 1 treats a NULL flag as not deleted, so rows that were never
        /// deleted count as live.
        /// </summary>
        private const string SQL_SELECT_ATTR_COMP_BY_ATTRID_AND_COMPID = " SELECT GID,COMPANYID, ATTRIBUTEID, VALUE, CREATEUSER, CREATETIME, MODIFIEDUSER, MODIFIEDTIME, ISDELETE, DELETEUSER,DELETETIME" +
            " FROM company_attribute " +
            " WHERE ATTRIBUTEID = @attribute_id AND COMPANYID = @company_id AND ISNULL(ISDELETE,0) <> 1 ";
        /// <summary>
        /// Counts live rows that have the same attribute and company but another GID, so the row
        /// being edited never matches itself.
        /// </summary>
        private const string SQL_SELECT_ATTR_COMP_CHECK = " SELECT COUNT(*) FROM company_attribute" +
            " WHERE ATTRIBUTEID = @attribute_id AND COMPANYID = @company_id AND GID <> @gid AND ISNULL(ISDELETE,0) <> 1 ";

        /// <summary>
        /// This is a soft delete: the row stays in the table, and deleting it again overwrites
        /// DELETEUSER and DELETETIME.
        /// </summary>
        private const string SQL_DELETE_ATTR_COMP = " UPDATE company_attribute SET ISDELETE = 1,DELETEUSER = @delete_user,DELETETIME = GETDATE() WHERE GID = @gid ";

        /// <summary>
        /// Returns the number of rows flagged, 0 when no row has that GID, or -1 when the command
        /// throws. The exception itself is not passed to the caller.
        /// </summary>
        public int DeleteCompanyAttributeByID(string tempCompanyAttributeID, string tempOperatorID)
        {
            int nResult = 0;
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    SqlParameter[] spam = new SqlParameter[]
                    {
                        new SqlParameter(PARM_ATTR_COMP_GID,SqlDbType.VarChar,36),
                        new SqlParameter(PARM_ATTR_COMP_DELETE_USER,SqlDbType.VarChar,36)
                    };
                    spam[0].Value = tempCompanyAttributeID;
                    spam[1].Value = tempOperatorID;
                    nResult = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, SQL_DELETE_ATTR_COMP, spam);
                }
                catch (System.Exception)
                {
                    nResult = -1;
                }
            }
            return nResult;
        }

        /// <summary>
        /// 查询该公司是否创建相同属性
        /// </summary>
        /// <param name="tempCompanyAttributeID"></param>
        /// <param name="tempAttributeID"></param>
        /// <param name="tempCompanyID"></param>
        /// <returns>为 true 表示存在,不为 true 表示不存在</returns>
        public bool IsSameAttribute(string tempCompanyAttributeID, string tempAttributeID, string tempCompanyID)
        {
            bool 
                bIsSame = false;
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    SqlParameter[] spam = new SqlParameter[]
                    {
                        new SqlParameter(PARM_ATTR_COMP_GID,SqlDbType.VarChar,36),
                        new SqlParameter(PARM_ATTR_COMP_ATTRIBUTEID,SqlDbType.VarChar,36),
                        new SqlParameter(PARM_ATTR_COMP_COMPANYID,SqlDbType.VarChar,36)
                    };
                    spam[0].Value = tempCompanyAttributeID;
                    spam[1].Value = tempAttributeID;
                    spam[2].Value = tempCompanyID;
                    // COUNT(*) comes back as an int, so the cast holds. For example, if company C
                    // holds attribute A under GID g1, checking (g1, A, C) counts 0 and gives
                    // false, while checking a new GID g2 counts 1 and gives true. Any exception
                    // makes the answer false, the same as no duplicate.
                    int count = (int)SqlHelper.ExecuteScalar(conn, CommandType.Text, SQL_SELECT_ATTR_COMP_CHECK, spam);
                    if (count > 0)
                    {
                        bIsSame =  true;
                    }
                    else
                    {
                        bIsSame= false;
                    }
                }
                catch (System.Exception)
                {
                    bIsSame= false;
                }
            }
            return bIsSame;
        }
        /// <summary>
        /// Returns null when no row has the GID, and returns soft-deleted rows too, with IsDelete
        /// set. Ordinals 0 to 10 follow the SELECT list, so reordering its columns means changing
        /// these reads. NULL columns leave the entity's defaults.
        /// </summary>
        public AttributeCompanyEntity GetCompanyAttributeByID(string tempCompanyAttributeID)
        {
            AttributeCompanyEntity ace = null;
            SqlParameter spam = new SqlParameter(PARM_ATTR_COMP_GID, SqlDbType.VarChar, 36);
            spam.Value = tempCompanyAttributeID;
            using (SqlDataReader sdr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_ATTR_COMP_BY_GID, spam))
            {
                try
                {
                    // A new entity is made for each row, so the last row read wins if several
                    // share the GID.
                    while (sdr.Read())
                    {
                    	ace = new AttributeCompanyEntity();
                        if (!sdr.IsDBNull(0))
                        {
                            ace.GID = sdr.GetString(0);
                        }
                        if (!sdr.IsDBNull(1))
                        {
                            ace.CompanyID = sdr.GetString(1);
                        }
                        if (!sdr.IsDBNull(2))
                        {
                            ace.AttributeID = sdr.GetString(2);
                        }
                        if (!sdr.IsDBNull(3))
                        {
                            ace.AttributeValue = sdr.GetString(3);
                        }
                        if (!sdr.IsDBNull(4))
                        {
                            ace.CreateUser = sdr.GetString(4);
                        }
                        if (!sdr.IsDBNull(5))
                        {
                            ace.CreateTime = sdr.GetDateTime(5);
                        }
                        if (!sdr.IsDBNull(6))
                        {
                            ace.ModifiedUser = sdr.GetString(6);
                        }
                        if (!sdr.IsDBNull(7))
                        {
                            ace.ModifiedTime = sdr.GetDateTime(7);
                        }
                        if (!sdr.IsDBNull(8))
                        {
                            ace.IsDelete = sdr.GetBoolean(8);
                        }
                        if (!sdr.IsDBNull(9))
                        {
                            ace.DeleteUser = sdr.GetString(9);
                        }
                        if (!sdr.IsDBNull(10))
                        {
                            ace.DeleteTime =sdr.GetDateTime(10);
                        }                       
                    }
                }
                catch (Exception exp)
                {
                    throw exp;
                }
            }
            return ace;
        }
        /// <summary>
        /// Uses the same column mapping as GetCompanyAttributeByID, but is keyed by attribute and
        /// company and skips deleted rows. It returns null when nothing matches and the last row
        /// read when several live rows match.
        /// </summary>
        public AttributeCompanyEntity GetCompanyAttributeByAttributeAndCompany(string tempAttributeID, string tempCompanyID)
        {
            AttributeCompanyEntity ace = null;
            SqlParameter[] sqlSpam = new SqlParameter[]{
                new SqlParameter(PARM_ATTR_COMP_ATTRIBUTEID,SqlDbType.VarChar,36),
                new SqlParameter(PARM_ATTR_COMP_COMPANYID,SqlDbType.VarChar,36)
            };
            sqlSpam[0].Value = tempAttributeID;
            sqlSpam[1].Value = tempCompanyID;
            using (SqlDataReader sdr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_ATTR_COMP_BY_ATTRID_AND_COMPID, sqlSpam))
            {
                try
                {
                    while (sdr.Read())
                    {
                        ace = new AttributeCompanyEntity();
                        if (!sdr.IsDBNull(0))
                        {
                            ace.GID = sdr.GetString(0);
                        }
                        if (!sdr.IsDBNull(1))
                        {
                            ace.CompanyID = sdr.GetString(1);
                        }
                        if (!sdr.IsDBNull(2))
                        {
                            ace.AttributeID = sdr.GetString(2);
                        }
                        if (!sdr.IsDBNull(3))
                        {
                            ace.AttributeValue = sdr.GetString(3);
                        }
                        if (!sdr.IsDBNull(4))
                        {
                            ace.CreateUser = sdr.GetString(4);
                        }
                        if (!sdr.IsDBNull(5))
                        {
                            ace.CreateTime = sdr.GetDateTime(5);
                        }
                        if (!sdr.IsDBNull(6))
                        {
                            ace.ModifiedUser = sdr.GetString(6);
                        }
                        if (!sdr.IsDBNull(7))
                        {
                            ace.ModifiedTime = sdr.GetDateTime(7);
                        }
                        if (!sdr.IsDBNull(8))
                        {
                            ace.IsDelete = sdr.GetBoolean(8);
                        }
                        if (!sdr.IsDBNull(9))
                        {
                            ace.DeleteUser = sdr.GetString(9);
                        }
                        if (!sdr.IsDBNull(10))
                        {
                            ace.DeleteTime = sdr.GetDateTime(10);
                        }
                    }
                }
                catch (Exception exp)
                {
                    throw exp;
                }
            }
            return ace;
        }

        /// <summary>
        /// Returns the number of rows inserted, normally 1, and passes any exception on to the
        /// caller. CreateTime is set by GETDATE(), so the entity's CreateTime is not used.
        /// </summary>
        public int InsertCompanyAttribute(AttributeCompanyEntity tempAttributeCompanyEntity)
        {
            int nResult = 0;
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                SqlParameter[] spam = new SqlParameter[]
				{
					new SqlParameter(PARM_ATTR_COMP_GID,SqlDbType.VarChar,36),
					new SqlParameter(PARM_ATTR_COMP_COMPANYID,SqlDbType.VarChar,36),
                    new SqlParameter(PARM_ATTR_COMP_ATTRIBUTEID,SqlDbType.VarChar,36),
                    new SqlParameter(PARM_ATTR_COMP_VALUE,SqlDbType.VarChar,100),
                    new SqlParameter(PARM_ATTR_COMP_CREATE_USER,SqlDbType.VarChar,36)
				};
                // A property left null makes its parameter count as not supplied, and the insert
                // fails. DBNull.Value is what stores a NULL.
                spam[0].Value = tempAttributeCompanyEntity.GID;
                spam[1].Value = tempAttributeCompanyEntity.CompanyID;
                spam[2].Value = tempAttributeCompanyEntity.AttributeID;
                spam[3].Value = tempAttributeCompanyEntity.AttributeValue;
                spam[4].Value = tempAttributeCompanyEntity.CreateUser;
                try
                {
                    nResult = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, SQL_INSERT_ATTR_COMP, spam);
                }
                catch (System.Exception exp)
                {
                    nResult = -1;
                    throw exp;
                }
            }
            return nResult;
        }

        /// <summary>
        /// Overwrites COMPANYID, ATTRIBUTEID and VALUE on the row with that GID, whether or not it
        /// is soft-deleted, and stamps MODIFIEDUSER and MODIFIEDTIME. It returns 0 when the GID is
        /// absent and passes exceptions on.
        /// </summary>
        public int UpdateCompanyAttribute(AttributeCompanyEntity tempAttributeCompanyEntity)
        {
            int nResult = 0;
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
            {
                SqlParameter[] spam = new SqlParameter[]
				{
					new SqlParameter(PARM_ATTR_COMP_GID,SqlDbType.VarChar,36),
					new SqlParameter(PARM_ATTR_COMP_COMPANYID,SqlDbType.VarChar,36),
                    new SqlParameter(PARM_ATTR_COMP_ATTRIBUTEID,SqlDbType.VarChar,36),
                    new SqlParameter(PARM_ATTR_COMP_VALUE,SqlDbType.VarChar,100),
                    new SqlParameter(PARM_ATTR_COMP_MODIFIED_USER,SqlDbType.VarChar,36)
				};
                spam[0].Value = tempAttributeCompanyEntity.GID;
                spam[1].Value = tempAttributeCompanyEntity.CompanyID;
                spam[2].Value = tempAttributeCompanyEntity.AttributeID;
                spam[3].Value = tempAttributeCompanyEntity.AttributeValue;
                spam[4].Value = tempAttributeCompanyEntity.ModifiedUser;
                try
                {
                    nResult = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, SQL_UPDATE_ATTR_COMP, spam);
                }
                catch (System.Exception exp)
                {
                    nResult = -1;
                    throw exp;
                }
            }
            return nResult;
        }


        /// <summary>
        /// Runs the given SQL text as it is, with no parameters, and returns the filled DataSet.
        /// The empty DataSet made first is replaced by SqlHelper's result.
        /// </summary>
        public DataSet GetExcuteSql(string strSql)
        {
            DataSet dataset = new DataSet();


            dataset = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
            return dataset;
        }
    }
}
