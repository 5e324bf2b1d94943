using System;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.DataAccess;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// Data access for the status records of a business (table op_status, key ST_ID).
    /// </summary>
    public class OpStatusListDA
    {
        private const string SQL_SELECT_BY_ID = "SELECT * FROM op_status WHERE ST_ID = @id";
        private const string SQL_SELECT_BY_BSNO = "SELECT TOP 1 * FROM op_status WHERE BSNO = @bsno";
        private const string SQL_DELETE = "DELETE FROM op_status WHERE ST_ID = @id";

        /// <summary>
        /// 依照ID取记录; 不存在时返回ST_ID为空的实体
        /// </summary>
        public OpStatusListEntity GetOpStatusListByID(string strID)
        {
            return EntityRowMapper.ReadOne<OpStatusListEntity>(SQL_SELECT_BY_ID, new SqlParameter("@id", (object)strID ?? DBNull.Value));
        }

        /// <summary>
        /// 业务的第一条记录; 没有时返回null
        /// </summary>
        public OpStatusListEntity GetOpStatusListByBSNOAndType(string strBSNO)
        {
            return EntityRowMapper.ReadOneOrNull<OpStatusListEntity>(SQL_SELECT_BY_BSNO, new SqlParameter("@bsno", (object)strBSNO ?? DBNull.Value));
        }

        /// <summary>
        /// 删除记录; 成功返回1, 失败返回-1
        /// </summary>
        public int DeleteOpStatusListByGid(string strID)
        {
            return SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_DELETE, new SqlParameter("@id", (object)strID ?? DBNull.Value)) > 0 ? 1 : -1;
        }

        /// <summary>
        /// 表格新增的记录: the grid's statements in one transaction; 成功返回1, 失败返回-1
        /// </summary>
        public int InsertOpStatusListFromGrid(System.Collections.ArrayList sqls)
        {
            return EntityRowMapper.ExecuteAll(sqls);
        }

        /// <summary>
        /// 表格修改的记录: the grid's statements in one transaction; 成功返回1, 失败返回-1
        /// </summary>
        public int UpdateOpStatusListFromGrid(System.Collections.ArrayList sqls)
        {
            return EntityRowMapper.ExecuteAll(sqls);
        }

        /// <summary>
        /// 执行查询语句
        /// </summary>
        public DataSet GetExcuteSql(string strSql)
        {
            return SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
        }
    }
}
