/*
 * Runs a complete SQL statement supplied by the caller on the default connection and returns the
 * resulting DataSet as is.
 */
using System.Data;
using WebSqlHelper;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// 数据访问类:fee_gain（业务利润）
    /// </summary>
    public class FeeProfitDA
    {
        /// <summary>
        /// 按调用者给出的查询语句取利润列表
        /// </summary>
        public DataSet GetProfitistByCondition(string strSql)
        {
            return SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
        }
    }
}
