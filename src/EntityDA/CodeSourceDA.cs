/*
 * Runs SQL text built by the caller against the local-transaction connection string through
 * WebSqlHelper and returns the resulting DataSet; no parameters are bound, so the caller supplies
 * the complete statement.
 */
using System.Data;
using System.Data.SqlClient;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// DA CODE_SOURCE
    /// 取序号的数据源
    /// </summary>
    public class CodeSourceDA
    {
        private const string PARM_CODE_SOURCE_GID = "@gid";
        private const string PARM_CODE_SOURCE_SOURCE_NAME = "@source_name";
        private const string PARM_CODE_SOURCE_CORP_ID = "@corp_id";

        /// <summary>
        /// 执行SQL语句
        /// </summary>
        /// <param name="strSQL"></param>
        /// <returns></returns>
        public DataSet GetExcuteSql(string strSql)
        {
            DataSet ds = new DataSet();
            ds = WebSqlHelper.SqlHelper.ExecuteDataset(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
            return ds;

        }
    }
}
