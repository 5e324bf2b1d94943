// Stand-in for Enterprise Library Data's SqlDatabase: a Database on ADO.NET's SqlClient.
using System.Data.SqlClient;

namespace Microsoft.Practices.EnterpriseLibrary.Data.Sql
{
    public class SqlDatabase : Database
    {
        public SqlDatabase(string connectionString)
            : base(connectionString, SqlClientFactory.Instance)
        {
        }

        /// <summary>SQL Server parameter names start with '@'.</summary>
        public override string BuildParameterName(string name)
        {
            if (string.IsNullOrEmpty(name) || name[0] == '@')
                return name;
            return "@" + name;
        }
    }
}
