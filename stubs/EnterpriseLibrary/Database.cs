// Stand-in for Enterprise Library Data's Database (Microsoft.Practices.EnterpriseLibrary.Data):
// the command, parameter and execute members that the application calls, run through ADO.NET.
using System;
using System.Data;
using System.Data.Common;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public abstract class Database
    {
        readonly string connectionString;
        readonly DbProviderFactory dbProviderFactory;

        /// <summary>
        /// Stores both arguments without checks; the library's constructor throws on a null or
        /// empty connection string and on a null factory.
        /// </summary>
        protected Database(string connectionString, DbProviderFactory dbProviderFactory)
        {
            this.connectionString = connectionString;
            this.dbProviderFactory = dbProviderFactory;
        }

        public string ConnectionString { get { return connectionString; } }

        public DbProviderFactory DbProviderFactory { get { return dbProviderFactory; } }

        /// <summary>A new, unopened connection on this database.</summary>
        public virtual DbConnection CreateConnection()
        {
            DbConnection connection = dbProviderFactory.CreateConnection();
            connection.ConnectionString = connectionString;
            return connection;
        }

        public virtual string BuildParameterName(string name)
        {
            return name;
        }

        // ---- commands ----

        public DbCommand GetSqlStringCommand(string query)
        {
            return CreateCommand(CommandType.Text, query);
        }

        public DbCommand GetStoredProcCommand(string storedProcedureName)
        {
            return CreateCommand(CommandType.StoredProcedure, storedProcedureName);
        }

        /// <summary>A stored procedure command whose parameters, read from the server, take the values in order.</summary>
        public DbCommand GetStoredProcCommand(string storedProcedureName, params object[] parameterValues)
        {
            DbCommand command = GetStoredProcCommand(storedProcedureName);
            AssignParameters(command, parameterValues);
            return command;
        }

        DbCommand CreateCommand(CommandType type, string text)
        {
            DbCommand command = dbProviderFactory.CreateCommand();
            command.CommandType = type;
            command.CommandText = text;
            return command;
        }

        void AssignParameters(DbCommand command, object[] parameterValues)
        {
            // Values go to the parameters in order with no count check, so extra values are
            // dropped and unmatched parameters keep their derived state; the library throws
            // InvalidOperationException when the counts differ.
            if (parameterValues == null || parameterValues.Length == 0)
                return;
            // Parameters are read from the server on every call; the library caches them per
            // connection string and procedure name.
            using (DbConnection connection = CreateConnection())
            {
                connection.Open();
                command.Connection = connection;
                DiscoverParameters(command);
                command.Connection = null;
            }
            int i = 0;
            foreach (DbParameter p in command.Parameters)
            {
                if (p.Direction == ParameterDirection.ReturnValue)
                    continue;
                if (i >= parameterValues.Length)
                    break;
                p.Value = parameterValues[i++] ?? DBNull.Value;
            }
        }

        /// <summary>
        /// Only SqlClient commands are supported, and the command must already be on an open
        /// connection, as AssignParameters arranges; the library's version opens a connection of
        /// its own and calls a provider-specific DeriveParameters.
        /// </summary>
        public virtual void DiscoverParameters(DbCommand command)
        {
            System.Data.SqlClient.SqlCommand sqlCommand = command as System.Data.SqlClient.SqlCommand;
            if (sqlCommand == null)
                throw new NotSupportedException("Parameter discovery needs SqlClient.");
            System.Data.SqlClient.SqlCommandBuilder.DeriveParameters(sqlCommand);
        }

        // ---- parameters ----

        public void AddParameter(DbCommand command, string name, DbType dbType, int size, ParameterDirection direction,
            bool nullable, byte precision, byte scale, string sourceColumn, DataRowVersion sourceVersion, object value)
        {
            DbParameter parameter = command.CreateParameter();
            parameter.ParameterName = BuildParameterName(name);
            parameter.DbType = dbType;
            parameter.Size = size;
            parameter.Direction = direction;
            parameter.IsNullable = nullable;
            ((IDbDataParameter)parameter).Precision = precision;
            ((IDbDataParameter)parameter).Scale = scale;
            parameter.SourceColumn = sourceColumn ?? string.Empty;
            parameter.SourceVersion = sourceVersion;
            parameter.Value = value ?? DBNull.Value;
            command.Parameters.Add(parameter);
        }

        public void AddParameter(DbCommand command, string name, DbType dbType, ParameterDirection direction,
            string sourceColumn, DataRowVersion sourceVersion, object value)
        {
            AddParameter(command, name, dbType, 0, direction, false, 0, 0, sourceColumn, sourceVersion, value);
        }

        public void AddInParameter(DbCommand command, string name, DbType dbType, object value)
        {
            AddParameter(command, name, dbType, ParameterDirection.Input, string.Empty, DataRowVersion.Default, value);
        }

        public void AddInParameter(DbCommand command, string name, DbType dbType)
        {
            AddParameter(command, name, dbType, ParameterDirection.Input, string.Empty, DataRowVersion.Default, null);
        }

        public void AddInParameter(DbCommand command, string name, DbType dbType, string sourceColumn, DataRowVersion sourceVersion)
        {
            AddParameter(command, name, dbType, 0, ParameterDirection.Input, true, 0, 0, sourceColumn, sourceVersion, null);
        }

        public void AddOutParameter(DbCommand command, string name, DbType dbType, int size)
        {
            AddParameter(command, name, dbType, size, ParameterDirection.Output, true, 0, 0, string.Empty, DataRowVersion.Default, DBNull.Value);
        }

        public object GetParameterValue(DbCommand command, string name)
        {
            return command.Parameters[BuildParameterName(name)].Value;
        }

        public void SetParameterValue(DbCommand command, string parameterName, object value)
        {
            command.Parameters[BuildParameterName(parameterName)].Value = value ?? DBNull.Value;
        }

        // ---- execution ----

        /// <summary>Runs the command on a connection of its own, opened for the call and closed after.</summary>
        T OnOwnConnection<T>(DbCommand command, Func<DbCommand, T> run)
        {
            // A new connection is opened on every call, even inside a System.Transactions
            // TransactionScope, where the library reuses one connection for the whole scope.
            using (DbConnection connection = CreateConnection())
            {
                connection.Open();
                command.Connection = connection;
                return run(command);
            }
        }

        static T InTransaction<T>(DbCommand command, DbTransaction transaction, Func<DbCommand, T> run)
        {
            command.Connection = transaction.Connection;
            command.Transaction = transaction;
            return run(command);
        }

        DataSet Fill(DbCommand command)
        {
            DataSet dataSet = new DataSet();
            LoadInto(command, dataSet, new[] { "Table" });
            return dataSet;
        }

        void LoadInto(DbCommand command, DataSet dataSet, string[] tableNames)
        {
            using (DbDataAdapter adapter = dbProviderFactory.CreateDataAdapter())
            {
                adapter.SelectCommand = command;
                string systemName = "Table";
                for (int i = 0; i < tableNames.Length; i++)
                {
                    string mapped = i == 0 ? systemName : systemName + i;
                    adapter.TableMappings.Add(mapped, tableNames[i]);
                }
                adapter.Fill(dataSet);
            }
        }

        public DataSet ExecuteDataSet(DbCommand command)
        {
            return OnOwnConnection(command, Fill);
        }

        public DataSet ExecuteDataSet(DbCommand command, DbTransaction transaction)
        {
            return InTransaction(command, transaction, Fill);
        }

        public DataSet ExecuteDataSet(CommandType commandType, string commandText)
        {
            return ExecuteDataSet(CreateCommand(commandType, commandText));
        }

        public DataSet ExecuteDataSet(DbTransaction transaction, CommandType commandType, string commandText)
        {
            return ExecuteDataSet(CreateCommand(commandType, commandText), transaction);
        }

        public DataSet ExecuteDataSet(string storedProcedureName, params object[] parameterValues)
        {
            return ExecuteDataSet(GetStoredProcCommand(storedProcedureName, parameterValues));
        }

        public void LoadDataSet(DbCommand command, DataSet dataSet, string tableName)
        {
            LoadDataSet(command, dataSet, new[] { tableName });
        }

        public void LoadDataSet(DbCommand command, DataSet dataSet, string[] tableNames)
        {
            OnOwnConnection(command, c => { LoadInto(c, dataSet, tableNames); return 0; });
        }

        public void LoadDataSet(DbCommand command, DataSet dataSet, string tableName, DbTransaction transaction)
        {
            InTransaction(command, transaction, c => { LoadInto(c, dataSet, new[] { tableName }); return 0; });
        }

        /// <summary>A reader that closes its connection when it is closed.</summary>
        public IDataReader ExecuteReader(DbCommand command)
        {
            DbConnection connection = CreateConnection();
            try
            {
                connection.Open();
                command.Connection = connection;
                return command.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                connection.Dispose();
                throw;
            }
        }

        public IDataReader ExecuteReader(DbCommand command, DbTransaction transaction)
        {
            return InTransaction(command, transaction, c => (IDataReader)c.ExecuteReader());
        }

        public IDataReader ExecuteReader(CommandType commandType, string commandText)
        {
            return ExecuteReader(CreateCommand(commandType, commandText));
        }

        public IDataReader ExecuteReader(DbTransaction transaction, CommandType commandType, string commandText)
        {
            return ExecuteReader(CreateCommand(commandType, commandText), transaction);
        }

        public IDataReader ExecuteReader(string storedProcedureName, params object[] parameterValues)
        {
            return ExecuteReader(GetStoredProcCommand(storedProcedureName, parameterValues));
        }

        public int ExecuteNonQuery(DbCommand command)
        {
            return OnOwnConnection(command, c => c.ExecuteNonQuery());
        }

        public int ExecuteNonQuery(DbCommand command, DbTransaction transaction)
        {
            return InTransaction(command, transaction, c => c.ExecuteNonQuery());
        }

        public int ExecuteNonQuery(CommandType commandType, string commandText)
        {
            return ExecuteNonQuery(CreateCommand(commandType, commandText));
        }

        public int ExecuteNonQuery(DbTransaction transaction, CommandType commandType, string commandText)
        {
            return ExecuteNonQuery(CreateCommand(commandType, commandText), transaction);
        }

        public int ExecuteNonQuery(string storedProcedureName, params object[] parameterValues)
        {
            return ExecuteNonQuery(GetStoredProcCommand(storedProcedureName, parameterValues));
        }

        public object ExecuteScalar(DbCommand command)
        {
            return OnOwnConnection(command, c => c.ExecuteScalar());
        }

        public object ExecuteScalar(DbCommand command, DbTransaction transaction)
        {
            return InTransaction(command, transaction, c => c.ExecuteScalar());
        }

        public object ExecuteScalar(CommandType commandType, string commandText)
        {
            return ExecuteScalar(CreateCommand(commandType, commandText));
        }

        public object ExecuteScalar(DbTransaction transaction, CommandType commandType, string commandText)
        {
            return ExecuteScalar(CreateCommand(commandType, commandText), transaction);
        }

        public object ExecuteScalar(string storedProcedureName, params object[] parameterValues)
        {
            return ExecuteScalar(GetStoredProcCommand(storedProcedureName, parameterValues));
        }
    }
}
