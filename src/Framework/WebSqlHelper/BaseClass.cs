using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace WebSqlHelper
{
    /// <summary>
    /// Short forms over SqlHelper for the pages: db runs a statement with its parameters on the
    /// default database and gives back a table, a row, a single value or the rows touched.
    /// </summary>
    public class BaseClass
    {
        public class db
        {
            /// <summary>A SqlClient parameter; the name gets its '@' when it has none.</summary>
            public static DbParameter GetParameter(string name, object value)
            {
                return new SqlParameter(name.StartsWith("@") ? name : "@" + name, value ?? DBNull.Value);
            }

            public static DataTable GetSqlStrTable(string sql, params DbParameter[] parameters)
            {
                DataSet ds = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, sql, ToSql(parameters));
                return ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable();
            }

            /// <summary>The first row, null when there is none.</summary>
            public static DataRow GetSqlStrRow(string sql, params DbParameter[] parameters)
            {
                DataTable dt = GetSqlStrTable(sql, parameters);
                return dt.Rows.Count > 0 ? dt.Rows[0] : null;
            }

            public static object GetSqlStrScalar(string sql, params DbParameter[] parameters)
            {
                return SqlHelper.ExecuteScalar(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, sql, ToSql(parameters));
            }

            public static int SetSqlStrNonQuery(string sql, params DbParameter[] parameters)
            {
                return SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, sql, ToSql(parameters));
            }

            private static SqlParameter[] ToSql(DbParameter[] parameters)
            {
                if (parameters == null)
                    return null;
                SqlParameter[] result = new SqlParameter[parameters.Length];
                for (int i = 0; i < parameters.Length; i++)
                    result[i] = (SqlParameter)parameters[i];
                return result;
            }
        }
    }
}
