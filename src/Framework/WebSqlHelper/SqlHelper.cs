/*
 * Runs SQL text or stored procedures through SqlClient and hands back a row count, reader, scalar,
 * DataSet or table. Every executor builds a new SqlCommand, passes it through PrepareCommand
 * (which opens the connection if needed, attaches any transaction and copies in the parameters),
 * runs it, then clears the parameters from the command. Overloads take a connection string, where
 * the helper opens and disposes its own connection; an open connection, which the caller keeps and
 * closes; or a transaction, which runs on the transaction's connection. The default connection
 * string is resolved once and cached. BeginTransaction and CloseConnection share one connection
 * field per thread.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace WebSqlHelper
{
    /// <summary>
    /// Runs SQL on the application's database through SqlClient. ConnectionStringLocalTransaction
    /// is the default database's connection string; BeginTransaction opens a connection for the
    /// calling thread that CloseConnection closes again.
    /// </summary>
    public class SqlHelper
    {
        /// <summary>
        /// Set on the first read of ConnectionStringLocalTransaction and kept for the life of the
        /// process. No lock guards it.
        /// </summary>
        private static string _connectionString;

        /// <summary>
        /// ThreadStatic gives each thread its own copy, starting at null. A connection opened by
        /// BeginTransaction is seen only by CloseConnection on the same thread.
        /// </summary>
        [ThreadStatic]
        private static SqlConnection _transactionConnection;

        public static string ConnectionStringLocalTransaction
        {
            get
            {
                // CreateDatabase with no name builds the default database from the Enterprise
                // Library configuration. Its string is read once and reused by every later call.
                if (_connectionString == null)
                    _connectionString = DatabaseFactory.CreateDatabase().ConnectionString;
                return _connectionString;
            }
        }

        // ---- commands ----

        private static void PrepareCommand(SqlCommand cmd, SqlConnection conn, SqlTransaction trans, CommandType cmdType, string cmdText, SqlParameter[] cmdParms)
        {
            // Opening here lets callers pass a closed connection, and an open one, such as a
            // transaction's, is used as it is. This method never closes it, so whoever owns the
            // connection closes it.
            if (conn.State != ConnectionState.Open)
                conn.Open();
            cmd.Connection = conn;
            cmd.CommandText = cmdText;
            cmd.CommandType = cmdType;
            if (trans != null)
                cmd.Transaction = trans;
            if (cmdParms != null)
            {
                foreach (SqlParameter parm in cmdParms)
                {
                    // A null element in the array adds nothing, so it does not reach the
                    // collection.
                    if (parm == null)
                        continue;
                    // SqlClient sends no parameter whose Value is null, so a procedure would
                    // report it as missing. DBNull.Value sends SQL NULL instead. Output and
                    // ReturnValue parameters are left alone because they receive values.
                    if ((parm.Direction == ParameterDirection.Input || parm.Direction == ParameterDirection.InputOutput) && parm.Value == null)
                        parm.Value = DBNull.Value;
                    // A SqlParameter can belong to only one collection, and Add throws if it is
                    // already in another. This is why every executor clears the collection after
                    // running.
                    cmd.Parameters.Add(parm);
                }
            }
        }

        public static int ExecuteNonQuery(string connectionString, CommandType cmdType, string cmdText, params SqlParameter[] commandParameters)
        {
            // The using disposes the connection even when the command throws.
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                return ExecuteNonQuery(conn, cmdType, cmdText, commandParameters);
            }
        }

        /// <summary>
        /// The caller's connection is opened if it is closed and is left open afterwards.
        /// </summary>
        public static int ExecuteNonQuery(SqlConnection connection, CommandType cmdType, string cmdText, params SqlParameter[] commandParameters)
        {
            SqlCommand cmd = new SqlCommand();
            PrepareCommand(cmd, connection, null, cmdType, cmdText, commandParameters);
            // This is the number of rows affected, or -1 for statements that report none, such as
            // a SELECT or anything under SET NOCOUNT ON.
            int val = cmd.ExecuteNonQuery();
            // Clearing detaches the parameters, so the same SqlParameter objects can be passed to
            // another call. Their output values stay readable on the objects.
            cmd.Parameters.Clear();
            return val;
        }

        public static int ExecuteNonQuery(SqlTransaction trans, CommandType cmdType, string cmdText, params SqlParameter[] commandParameters)
        {
            SqlCommand cmd = new SqlCommand();
            // After Commit or Rollback, trans.Connection is null, so a finished transaction fails
            // here.
            PrepareCommand(cmd, trans.Connection, trans, cmdType, cmdText, commandParameters);
            int val = cmd.ExecuteNonQuery();
            cmd.Parameters.Clear();
            return val;
        }

        /// <summary>A reader whose connection closes with it.</summary>
        public static SqlDataReader ExecuteReader(string connectionString, CommandType cmdType, string cmdText, params SqlParameter[] commandParameters)
        {
            // There is no using because the connection has to outlive the method. The reader
            // closes it.
            SqlConnection conn = new SqlConnection(connectionString);
            try
            {
                SqlCommand cmd = new SqlCommand();
                PrepareCommand(cmd, conn, null, cmdType, cmdText, commandParameters);
                // With CloseConnection, closing or disposing the reader also closes the
                // connection, so the caller has to dispose the reader.
                SqlDataReader rdr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                cmd.Parameters.Clear();
                return rdr;
            }
            catch
            {
                // On failure no reader exists to close the connection, so it is closed here before
                // rethrowing.
                conn.Close();
                throw;
            }
        }

        public static SqlDataReader ExecuteReader(SqlConnection connection, CommandType cmdType, string cmdText, params SqlParameter[] commandParameters)
        {
            SqlCommand cmd = new SqlCommand();
            PrepareCommand(cmd, connection, null, cmdType, cmdText, commandParameters);
            // Without CloseConnection, the connection stays open after the reader closes. The
            // caller manages both.
            SqlDataReader rdr = cmd.ExecuteReader();
            cmd.Parameters.Clear();
            return rdr;
        }

        public static SqlDataReader ExecuteReader(SqlTransaction trans, CommandType cmdType, string cmdText, params SqlParameter[] commandParameters)
        {
            SqlCommand cmd = new SqlCommand();
            PrepareCommand(cmd, trans.Connection, trans, cmdType, cmdText, commandParameters);
            SqlDataReader rdr = cmd.ExecuteReader();
            cmd.Parameters.Clear();
            return rdr;
        }

        /// <summary>
        /// Forwards unchanged to ExecuteReader. The connection overload below does the same.
        /// </summary>
        public static SqlDataReader ExecuteQueryReader(SqlTransaction trans, CommandType cmdType, string cmdText, params SqlParameter[] commandParameters)
        {
            return ExecuteReader(trans, cmdType, cmdText, commandParameters);
        }

        public static SqlDataReader ExecuteQueryReader(SqlConnection connection, CommandType cmdType, string cmdText, params SqlParameter[] commandParameters)
        {
            return ExecuteReader(connection, cmdType, cmdText, commandParameters);
        }

        public static object ExecuteScalar(string connectionString, CommandType cmdType, string cmdText, params SqlParameter[] commandParameters)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                return ExecuteScalar(connection, cmdType, cmdText, commandParameters);
            }
        }

        public static object ExecuteScalar(SqlConnection connection, CommandType cmdType, string cmdText, params SqlParameter[] commandParameters)
        {
            SqlCommand cmd = new SqlCommand();
            PrepareCommand(cmd, connection, null, cmdType, cmdText, commandParameters);
            // This is the first column of the first row. It is null when there are no rows and
            // DBNull.Value when that value is NULL.
            object val = cmd.ExecuteScalar();
            cmd.Parameters.Clear();
            return val;
        }

        public static object ExecuteScalar(SqlTransaction trans, CommandType cmdType, string cmdText, params SqlParameter[] commandParameters)
        {
            SqlCommand cmd = new SqlCommand();
            PrepareCommand(cmd, trans.Connection, trans, cmdType, cmdText, commandParameters);
            object val = cmd.ExecuteScalar();
            cmd.Parameters.Clear();
            return val;
        }

        /// <summary>The first column of the first row, null when there is none or it is NULL.</summary>
        public static object GetSingle(string connectionString, string sql)
        {
            object obj = ExecuteScalar(connectionString, CommandType.Text, sql);
            // Both cases become null, so callers test one value. A COUNT(*) of 0 still comes back
            // as a boxed 0, not null.
            return obj == null || obj == DBNull.Value ? null : obj;
        }

        /// <summary>
        /// PrepareCommand has already opened the connection, and Fill leaves an already open
        /// connection open. Each result set becomes its own table: Table, Table1 and so on.
        /// </summary>
        private static DataSet Fill(SqlCommand cmd)
        {
            DataSet ds = new DataSet();
            using (SqlDataAdapter da = new SqlDataAdapter(cmd))
            {
                // Disposing the adapter does not touch the command's connection.
                da.Fill(ds);
            }
            cmd.Parameters.Clear();
            return ds;
        }

        public static DataSet ExecuteDataset(string connectionString, CommandType cmdType, string cmdText, params SqlParameter[] commandParameters)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                return ExecuteDataset(conn, cmdType, cmdText, commandParameters);
            }
        }

        public static DataSet ExecuteDataset(SqlConnection connection, CommandType cmdType, string cmdText, params SqlParameter[] commandParameters)
        {
            SqlCommand cmd = new SqlCommand();
            PrepareCommand(cmd, connection, null, cmdType, cmdText, commandParameters);
            return Fill(cmd);
        }

        public static DataSet ExecuteDataset(SqlTransaction trans, CommandType cmdType, string cmdText, params SqlParameter[] commandParameters)
        {
            SqlCommand cmd = new SqlCommand();
            PrepareCommand(cmd, trans.Connection, trans, cmdType, cmdText, commandParameters);
            return Fill(cmd);
        }

        public static DataSet ExecuteQueryDataset(SqlTransaction trans, CommandType cmdType, string cmdText, params SqlParameter[] commandParameters)
        {
            return ExecuteDataset(trans, cmdType, cmdText, commandParameters);
        }

        public static DataSet ExecuteQueryDataset(string connectionString, CommandType cmdType, string cmdText, params SqlParameter[] commandParameters)
        {
            return ExecuteDataset(connectionString, cmdType, cmdText, commandParameters);
        }

        /// <summary>The rows of a query on the default database.</summary>
        public static DataSet Query(string sql, params SqlParameter[] cmdParms)
        {
            // Each call opens and disposes its own connection on the default database.
            return ExecuteDataset(ConnectionStringLocalTransaction, CommandType.Text, sql, cmdParms);
        }

        public static DataSet OpenSqlDataSet(string connectionString, string sql)
        {
            return ExecuteDataset(connectionString, CommandType.Text, sql);
        }

        /// <summary>Runs the statement; true when it went through.</summary>
        public static bool ExecuteSqlCommand(string connectionString, string sql)
        {
            // A single statement is wrapped in an array, so it also runs inside a transaction and
            // returns false on a SqlException.
            return ExecuteSqlCommand(connectionString, new[] { sql });
        }

        /// <summary>Runs the statements in one transaction; true when all went through, false (rolled back) otherwise.</summary>
        public static bool ExecuteSqlCommand(string connectionString, string[] sqls)
        {
            // The connection is disposed on every path, and disposing it rolls back a transaction
            // that is still open.
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                conn.Open();
                SqlTransaction trans = conn.BeginTransaction();
                try
                {
                    foreach (string sql in sqls)
                    {
                        // Null, empty and whitespace-only entries are skipped. An array of nothing
                        // but blanks commits an empty transaction and returns true.
                        if (string.IsNullOrEmpty(sql) || sql.Trim().Length == 0)
                            continue;
                        // Every statement shares the one transaction, and the first SqlException
                        // stops the loop.
                        ExecuteNonQuery(trans, CommandType.Text, sql);
                    }
                    trans.Commit();
                    return true;
                }
                catch (SqlException)
                {
                    // Rollback undoes the earlier statements. With three statements where the
                    // second fails, the first is undone, the third never runs and false is
                    // returned. Exceptions other than SqlException are not caught; they propagate,
                    // and disposal rolls the transaction back.
                    trans.Rollback();
                    return false;
                }
            }
        }

        /// <summary>
        /// Forwards unchanged to the single-statement ExecuteSqlCommand.
        /// </summary>
        public static bool ExecuteSql(string connectionString, string sql)
        {
            return ExecuteSqlCommand(connectionString, sql);
        }

        /// <summary>Runs the query on the default database; the first table it returns.</summary>
        public static DataTable ExecuteSql(string sql)
        {
            // A statement that returns no result set, such as an UPDATE, yields an empty DataTable
            // rather than null.
            DataSet ds = ExecuteDataset(ConnectionStringLocalTransaction, CommandType.Text, sql);
            return ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable();
        }

        /// <summary>Runs a stored procedure; its return value.</summary>
        public static int ExecuteSqlStoredProcedureReturn(SqlConnection connection, string procedureName, params SqlParameter[] commandParameters)
        {
            SqlCommand cmd = BuildProcedureCommand(connection, procedureName, commandParameters);
            cmd.ExecuteNonQuery();
            // The value is read by the name BuildProcedureCommand gave the return parameter. It is
            // available only after ExecuteNonQuery has run.
            object value = cmd.Parameters["@ReturnValue"].Value;
            cmd.Parameters.Clear();
            // A missing value gives 0. Anything else goes through Convert.ToInt32.
            return value == null || value == DBNull.Value ? 0 : Convert.ToInt32(value);
        }

        /// <summary>Runs a stored procedure; its return value as text.</summary>
        public static string ExecuteSqlStoredProcedureReturnString(SqlConnection connection, string procedureName, params SqlParameter[] commandParameters)
        {
            SqlCommand cmd = BuildProcedureCommand(connection, procedureName, commandParameters);
            cmd.ExecuteNonQuery();
            object value = cmd.Parameters["@ReturnValue"].Value;
            cmd.Parameters.Clear();
            // A missing value gives an empty string, and anything else its ToString text.
            return value == null || value == DBNull.Value ? string.Empty : value.ToString();
        }

        private static SqlCommand BuildProcedureCommand(SqlConnection connection, string procedureName, SqlParameter[] commandParameters)
        {
            SqlCommand cmd = new SqlCommand();
            PrepareCommand(cmd, connection, null, CommandType.StoredProcedure, procedureName, commandParameters);
            // The return parameter is added after the caller's parameters. A SQL Server
            // procedure's return value is always an int.
            cmd.Parameters.Add(new SqlParameter("@ReturnValue", SqlDbType.Int) { Direction = ParameterDirection.ReturnValue });
            return cmd;
        }

        // ---- transactions ----

        /// <summary>Opens a connection for the calling thread and starts a transaction on it; CloseConnection closes it.</summary>
        public static SqlTransaction BeginTransaction(string connectionString)
        {
            // Closing first means a second BeginTransaction on the same thread disposes the
            // earlier connection, which rolls back its uncommitted work.
            CloseConnection();
            SqlConnection conn = new SqlConnection(connectionString);
            conn.Open();
            _transactionConnection = conn;
            // The transaction itself is not stored. The caller commits or rolls it back, then
            // calls CloseConnection.
            return conn.BeginTransaction();
        }

        /// <summary>Closes the connection that BeginTransaction opened on this thread.</summary>
        public static void CloseConnection()
        {
            // The field is cleared before Dispose, so a second call does nothing. Disposing a
            // connection whose transaction is still open rolls that transaction back.
            SqlConnection conn = _transactionConnection;
            _transactionConnection = null;
            if (conn != null)
                conn.Dispose();
        }
    }
}
