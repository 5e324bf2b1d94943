/*
 * Loads every status row of one business number from op_status into a list of entities, with the
 * oldest completion time first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.DataAccess;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// 业务状态(op_status)
    /// </summary>
    public class OpStatusDA
    {
        /// <summary>
        /// Rows come back in COMPTIME order, and the list keeps that order.
        /// </summary>
        private const string SQL_SELECT_BY_BSNO = "SELECT ST_ID,BSNO,STATUS,COMPTIME,COMPOP,REMARK FROM op_status WHERE BSNO = @BSNO ORDER BY COMPTIME";

        /// <summary>
        /// 取一票业务的全部状态
        /// </summary>
        /// <param name="strBSNO">业务编号</param>
        /// <returns>状态集合(没有时为空集合)</returns>
        public IList<OpStatusEntity> GetOpStatusByBSNO(string strBSNO)
        {
            IList<OpStatusEntity> list = new List<OpStatusEntity>();
            SqlParameter parm = new SqlParameter("@BSNO", SqlDbType.VarChar, 100);
            // A null business number is sent as DBNull rather than rejected.
            parm.Value = (object)strBSNO ?? DBNull.Value;
            using (SqlDataReader dr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_BY_BSNO, new SqlParameter[] { parm }))
            {
                while (dr.Read())
                {
                    OpStatusEntity entity = new OpStatusEntity();
                    // ST_ID is read through GetValue and Convert.ToString, so it becomes text
                    // whatever its column type. The text columns become empty strings when null.
                    entity.GID = dr.IsDBNull(0) ? "" : Convert.ToString(dr.GetValue(0));
                    entity.BSNO = dr.IsDBNull(1) ? "" : dr.GetString(1);
                    entity.Status = dr.IsDBNull(2) ? "" : dr.GetString(2);
                    // CompleteTime is the one field left at the entity's default when its column
                    // is null.
                    if (!dr.IsDBNull(3)) entity.CompleteTime = dr.GetDateTime(3);
                    entity.CompleteOperator = dr.IsDBNull(4) ? "" : dr.GetString(4);
                    entity.Remark = dr.IsDBNull(5) ? "" : dr.GetString(5);
                    list.Add(entity);
                }
            }
            return list;
        }
    }
}
