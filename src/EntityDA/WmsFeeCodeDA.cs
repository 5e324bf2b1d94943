/*
 * Maintains wms_feeCode rows keyed by GID. Add and Update go through EntityRowMapper, Delete is
 * parameterized, and the count and list queries take caller-built SQL fragments. Write methods
 * return true when at least one row is affected.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.Models;
using WebSqlHelper;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// 数据访问类:wms_feeCode（仓储业务的其他费用单价）
    /// </summary>
    public class WmsFeeCodeDA
    {
        public WmsFeeCodeDA()
        { }

        /// <summary>
        /// 获取记录总数
        /// </summary>
        public int GetRecordCount(string strWhere)
        {
            // strWhere must not be null, because it is trimmed. A blank condition counts the whole
            // table; "CUSTOMER='A'" gives "select count(1) FROM wms_feeCode where CUSTOMER='A'".
            string strSql = "select count(1) FROM wms_feeCode" + (strWhere.Trim() != "" ? " where " + strWhere : "");
            object obj = SqlHelper.GetSingle(SqlHelper.ConnectionStringLocalTransaction, strSql);
            // A null result maps to 0.
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(WmsFeeCodeEntity model)
        {
            return EntityRowMapper.InsertColumns("wms_feeCode", model, null) > 0;
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(WmsFeeCodeEntity model)
        {
            return EntityRowMapper.UpdateColumns("wms_feeCode", "GID", model, null) > 0;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string GID)
        {
            // Returns false when no row has that GID.
            return SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                "delete from wms_feeCode where GID=@GID", new SqlParameter("@GID", GID)) > 0;
        }

        /// <summary>
        /// 按调用者给出的查询语句取列表
        /// </summary>
        public DataSet GetRateListByCondition(string strSql)
        {
            // The caller's query is run as given.
            return SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
        }
    }
}
