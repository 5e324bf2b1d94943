using System;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.DataAccess;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// Data access for the bills of lading of a sea export business (table op_seae_billmanage,
    /// key AS_ID).
    /// </summary>
    public class TopSeaeBillmanageDA
    {
        private const string TABLE = "op_seae_billmanage";
        private const string SQL_SELECT_BY_ID = "SELECT * FROM op_seae_billmanage WHERE AS_ID = @AS_ID";
        private const string SQL_DELETE = "DELETE FROM op_seae_billmanage WHERE 1=0 ";

        /// <summary>
        /// 根据ID获取提单
        /// </summary>
        public TopSeaeBillmanageEntity GetID(string strAS_ID)
        {
            return EntityRowMapper.ReadOne<TopSeaeBillmanageEntity>(SQL_SELECT_BY_ID, new SqlParameter("@AS_ID", (object)strAS_ID ?? DBNull.Value));
        }

        /// <summary>
        /// 新增提单; 成功返回1, 失败返回-1
        /// </summary>
        public int InserInfo(TopSeaeBillmanageEntity infoEntity)
        {
            return EntityRowMapper.Insert(TABLE, infoEntity, null) > 0 ? 1 : -1;
        }

        /// <summary>
        /// 修改提单; 成功返回1, 失败返回-1
        /// </summary>
        public int UpdateInfo(TopSeaeBillmanageEntity infoEntity)
        {
            return EntityRowMapper.Update(TABLE, "AS_ID", infoEntity, null) > 0 ? 1 : -1;
        }

        /// <summary>
        /// 删除提单. strWhere is the callers' list of " or AS_ID='...'" conditions.
        /// </summary>
        /// <returns>空串为成功, 否则为错误信息</returns>
        public string GetTopSeaeBillmanageDel(string strWhere)
        {
            try
            {
                SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_DELETE + strWhere, null);
                return "";
            }
            catch (SqlException ex)
            {
                return ex.Message.Replace("'", "").Replace("\r", " ").Replace("\n", " ");
            }
        }
    }
}
