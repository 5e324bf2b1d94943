/*
 * Maintains arrears report modules on three levels, a module, its fields and the fee names under a
 * fee field, and can turn a module's fields into a real table. Deletes walk the levels child first
 * so no row stays linked to a removed parent. Each statement runs on its own without a
 * transaction, and Execute folds every row count into 1 or -1. CreateTable reads the module's
 * table name and its fields, refuses when either is missing or a table of that name exists, and
 * then issues one CREATE TABLE.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using CalbeRo.DataAccess;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// Data access for the arrears report modules: code_owefee_module (one module and the name of
    /// the table it is generated into), code_owefee_module_detail (its fields; ISFEEFIELD marks the
    /// fee columns) and code_owefee_module_detail_fee (the fee names summed into a fee column).
    /// </summary>
    public class CodeOwefeeModuleSetDA
    {
        /// <summary>
        /// 新增模块
        /// </summary>
        public int Insert(string strGID, string strModuleName, string strTableName, string strUserID, string strCompanyID)
        {
            // The caller supplies the GID; the creation time comes from the server clock.
            return Execute("INSERT INTO code_owefee_module (GID,MODULENAME,TABLENAME,CREATEUSER,CREATETIME,CORPID) VALUES (@gid,@name,@table,@user,GETDATE(),@corpid)",
                P("@gid", strGID), P("@name", strModuleName), P("@table", strTableName), P("@user", strUserID), P("@corpid", strCompanyID));
        }

        /// <summary>
        /// 删除模块及其栏位; 成功返回1
        /// </summary>
        public int DelteGid(string strGID)
        {
            // Fee names are found through the module's fields, so this has to run before the
            // fields are deleted; only the last statement's result is returned, so a module
            // without fields still gives 1.
            Execute("DELETE FROM code_owefee_module_detail_fee WHERE LINKGID IN (SELECT GID FROM code_owefee_module_detail WHERE LINKGID = @gid)", P("@gid", strGID));
            Execute("DELETE FROM code_owefee_module_detail WHERE LINKGID = @gid", P("@gid", strGID));
            return Execute("DELETE FROM code_owefee_module WHERE GID = @gid", P("@gid", strGID));
        }

        /// <summary>
        /// 修改模块名称; 成功返回1
        /// </summary>
        public int UpdateGid(CodeOweFeeModuleEntity entity)
        {
            return Execute("UPDATE code_owefee_module SET MODULENAME = @name WHERE GID = @gid", P("@name", entity.MODULENAME), P("@gid", entity.GID));
        }

        /// <summary>
        /// 新增模块栏位 (isFeeField: 费用栏位)
        /// </summary>
        public int InsertFee(string strGID, string strLinkGID, string strFields, string strFieldName, bool isFeeField, int iSort)
        {
            // isFeeField decides later in CreateTable whether the field becomes an amount column,
            // and iSort its position.
            return Execute("INSERT INTO code_owefee_module_detail (GID,LINKGID,FIELDS,FIELDNAME,ISFEEFIELD,SORT) VALUES (@gid,@link,@fields,@fieldname,@isfee,@sort)",
                P("@gid", strGID), P("@link", strLinkGID), P("@fields", strFields), P("@fieldname", strFieldName), P("@isfee", isFeeField), P("@sort", iSort));
        }

        /// <summary>
        /// 删除模块栏位及其费用; 成功返回1
        /// </summary>
        public int DelteGidFee(string strGID)
        {
            // The fee names go first because they are linked to this field's GID.
            Execute("DELETE FROM code_owefee_module_detail_fee WHERE LINKGID = @gid", P("@gid", strGID));
            return Execute("DELETE FROM code_owefee_module_detail WHERE GID = @gid", P("@gid", strGID));
        }

        /// <summary>
        /// 修改模块栏位; 成功返回1
        /// </summary>
        public int UpdateGidFee(CodeOweFeeModuleDetailEntity entity)
        {
            return Execute("UPDATE code_owefee_module_detail SET FIELDS = @fields,FIELDNAME = @fieldname WHERE GID = @gid",
                P("@fields", entity.FIELDS), P("@fieldname", entity.FIELDNAME), P("@gid", entity.GID));
        }

        /// <summary>
        /// 费用栏位下新增一个费用名称
        /// </summary>
        public int InsertDetailFee(string strLinkGID, string strFieldName, int iSort)
        {
            // The GID is made here, unlike Insert and InsertFee, where the caller supplies it.
            return Execute("INSERT INTO code_owefee_module_detail_fee (GID,LINKGID,FIELDNAME,SORT) VALUES (@gid,@link,@fieldname,@sort)",
                P("@gid", Guid.NewGuid().ToString()), P("@link", strLinkGID), P("@fieldname", strFieldName), P("@sort", iSort));
        }

        /// <summary>
        /// 生成模块的表: one column per field of the module, the fee fields as amounts. 成功返回1; the
        /// table already there, or a module without table name or fields, gives -1.
        /// </summary>
        public int CreateTable(string strGID)
        {
            // A module that is not found gives null, and a NULL name gives DBNull; both become ""
            // below and end in -1.
            object table = SqlHelper.ExecuteScalar(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                "SELECT TABLENAME FROM code_owefee_module WHERE GID = @gid", P("@gid", strGID));
            string tableName = table == null || table == DBNull.Value ? "" : table.ToString().Trim();
            if (tableName == "")
            {
                return -1;
            }
            // The existence check is by name across all schemas; the COUNT result is turned into a
            // number with Convert.ToInt32.
            object exists = SqlHelper.ExecuteScalar(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                "SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @table", P("@table", tableName));
            if (Convert.ToInt32(exists) > 0)
            {
                return -1;
            }
            // Fields come in SORT order, which becomes the column order; rows whose FIELDS is NULL
            // or blank are left out.
            DataSet fields = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                "SELECT FIELDS,ISFEEFIELD FROM code_owefee_module_detail WHERE LINKGID = @gid AND ISNULL(FIELDS,'') <> '' ORDER BY SORT", P("@gid", strGID));
            if (fields.Tables[0].Rows.Count == 0)
            {
                return -1;
            }
            // Every generated table starts with a GID key column of 36 characters, whatever fields
            // the module has.
            StringBuilder sql = new StringBuilder("CREATE TABLE " + Quote(tableName) + " (GID varchar(36) NOT NULL PRIMARY KEY");
            foreach (DataRow row in fields.Tables[0].Rows)
            {
                // A NULL ISFEEFIELD counts as not a fee field.
                bool isFee = row["ISFEEFIELD"] != DBNull.Value && Convert.ToBoolean(row["ISFEEFIELD"]);
                // For table T with fields CUSTNAME (not fee) and OWEAMT (fee) in that order, the
                // statement becomes CREATE TABLE [T] (GID varchar(36) NOT NULL PRIMARY KEY,
                // [CUSTNAME] varchar(200) NULL, [OWEAMT] decimal(18,2) NULL).
                sql.Append(", ").Append(Quote(row["FIELDS"].ToString().Trim())).Append(isFee ? " decimal(18,2) NULL" : " varchar(200) NULL");
            }
            sql.Append(")");
            // SQL errors here, such as two fields with the same name, leave the method as
            // exceptions instead of -1.
            SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, sql.ToString(), null);
            return 1;
        }

        private static string Quote(string name)
        {
            // Closing brackets are doubled so the name stays one identifier: a]b becomes [a]]b].
            return "[" + name.Replace("]", "]]") + "]";
        }

        private static SqlParameter P(string name, object value)
        {
            // A null value is sent as DBNull so the column gets NULL.
            return new SqlParameter(name, value ?? DBNull.Value);
        }

        private static int Execute(string sql, params SqlParameter[] parms)
        {
            // Any positive count gives 1, so a statement that changes several rows still reports
            // 1; zero rows gives -1.
            return SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, sql, parms) > 0 ? 1 : -1;
        }
    }
}
