using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.DataAccess;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// Data access for the statuses of a business (table op_status).
    /// </summary>
    public class OpStatusDA
    {
        private const string SQL_SELECT_BY_BSNO = "SELECT STATUS FROM op_status WHERE BSNO = @bsno";

        /// <summary>
        /// 业务的全部状态
        /// </summary>
        public IList<OpStatusEntity> GetOpStatusByBSNO(string strBSNO)
        {
            IList<OpStatusEntity> list = new List<OpStatusEntity>();
            using (SqlDataReader reader = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_BY_BSNO, new SqlParameter("@bsno", (object)strBSNO ?? DBNull.Value)))
            {
                while (reader.Read())
                {
                    OpStatusEntity entity = new OpStatusEntity();
                    entity.Status = reader.IsDBNull(0) ? "" : reader.GetValue(0).ToString();
                    list.Add(entity);
                }
            }
            return list;
        }
    }
}
