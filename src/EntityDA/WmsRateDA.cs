/*
 * Basic create, read, update and delete calls for wms_rate rows. GID identifies one row, and BSNO
 * groups the tier rows of one business code. Every call runs by itself on
 * SqlHelper.ConnectionStringLocalTransaction, so a caller that replaces a code's tiers (DeleteDTj,
 * then several Add calls) gets no transaction across those calls. Methods that take SQL text run
 * it as given.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.Models;
using WebSqlHelper;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// 数据访问类:wms_rate（仓储费率，每个业务编号BSNO按等级FEEGRADE分阶梯）
    /// </summary>
    public class WmsRateDA
    {
        public WmsRateDA()
        { }

        /// <summary>
        /// 获取记录总数
        /// </summary>
        public int GetRecordCount(string strWhere)
        {
            // Blank strWhere counts the whole table. A null strWhere throws on Trim.
            string strSql = "select count(1) FROM wms_rate" + (strWhere.Trim() != "" ? " where " + strWhere : "");
            object obj = SqlHelper.GetSingle(SqlHelper.ConnectionStringLocalTransaction, strSql);
            // A null scalar gives 0.
            return obj == null ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(WmsRateEntity model)
        {
            return EntityRowMapper.InsertColumns("wms_rate", model, null) > 0;
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(WmsRateEntity model)
        {
            // UpdateColumns matches the row by the model's GID, so GID must hold the existing
            // row's key.
            return EntityRowMapper.UpdateColumns("wms_rate", "GID", model, null) > 0;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string GID)
        {
            return SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                "delete from wms_rate where GID=@GID", new SqlParameter("@GID", GID)) > 0;
        }

        /// <summary>
        /// 删除一个业务编号的全部阶梯费率
        /// </summary>
        public bool DeleteDTj(string strBSNO)
        {
            // The ">= 0" check makes this true even when the code had no rows, so removing nothing
            // still counts as success. A null BSNO is sent as "" and matches only rows whose BSNO
            // is empty.
            return SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                "delete from wms_rate where BSNO=@BSNO", new SqlParameter("@BSNO", strBSNO ?? "")) >= 0;
        }

        /// <summary>
        /// 批量删除数据，GIDlist 是调用者已加引号的 GID 列表
        /// </summary>
        public bool DeleteList(string GIDlist)
        {
            // GIDlist goes into the IN list unchanged, so its items must already be quoted:
            // "'a','b'" gives in ('a','b'). Returns true only when at least one row was deleted.
            return SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                "delete from wms_rate where GID in (" + GIDlist + ")") > 0;
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public WmsRateEntity GetModel(string GID)
        {
            // Returns null when no row has this GID.
            return EntityRowMapper.ReadOneOrNull<WmsRateEntity>("select * from wms_rate where GID=@GID", new SqlParameter("@GID", GID));
        }

        /// <summary>
        /// 按调用者给出的查询语句取费率列表
        /// </summary>
        public DataSet GetRateListByCondition(string strSql)
        {
            // Only delegates; both methods run the caller's full SQL text against the local
            // connection.
            return GetExcuteSql(strSql);
        }

        /// <summary>
        /// 执行sql命令
        /// </summary>
        public DataSet GetExcuteSql(string strSql)
        {
            return SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
        }
    }
}
