using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.DataAccess;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// Data access for the rates published to the booking site (table eb_pricequery); each row
    /// links by LINKGID to the crm_price_carrier rate it was published from.
    /// </summary>
    public class EBPricequeryDA
    {
        private const string SQL_SELECT_BY_LINKGID = "SELECT * FROM eb_pricequery WHERE LINKGID = @linkgid AND TYPE = @type";

        /// <summary>
        /// 取运价已发布的记录 (类型 FCL / LCL / LC)
        /// </summary>
        public IList<EBPricequeryEntity> GetEBPricequeryByLINKGID(string strLINKGID, string strTYPE)
        {
            IList<EBPricequeryEntity> list = new List<EBPricequeryEntity>();
            SqlParameter[] parms = new SqlParameter[]{
                new SqlParameter("@linkgid", SqlDbType.VarChar, 100),
                new SqlParameter("@type", SqlDbType.VarChar, 10)
            };
            parms[0].Value = (object)strLINKGID ?? DBNull.Value;
            parms[1].Value = (object)strTYPE ?? DBNull.Value;
            using (SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_BY_LINKGID, parms))
            {
                while (reader.Read())
                {
                    EBPricequeryEntity entity = new EBPricequeryEntity();
                    EntityRowMapper.Fill(entity, reader);
                    list.Add(entity);
                }
            }
            return list;
        }

        /// <summary>
        /// 执行查询语句
        /// </summary>
        public DataSet GetExcuteSql(string strSql)
        {
            return SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
        }

        /// <summary>
        /// 执行计数语句 (SELECT COUNT(*) ...), 返回总数
        /// </summary>
        public int GetPageTotal(string strSql)
        {
            object count = SqlHelper.ExecuteScalar(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
            return (count == null || count == DBNull.Value) ? 0 : Convert.ToInt32(count);
        }
    }
}
