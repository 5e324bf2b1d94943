/*
 * Reads and writes sea export businesses in op_seae, keyed by BSNO, mostly through
 * EntityRowMapper, and sets the FEESTATUS fee lock. Write methods turn the affected-row count into
 * 1 or -1. Also runs caller-built SQL text and reads one field from its first row.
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
    /// Data access for the sea export businesses (table op_seae, key BSNO).
    /// </summary>
    public class SeaExportInfoDA
    {
        private const string TABLE = "op_seae";
        /// <summary>
        /// Shared by GetID, which maps the row to an entity, and GetFieldAll, which returns it as a
        /// raw DataSet.
        /// </summary>
        private const string SQL_SELECT_BY_BSNO = "SELECT * FROM op_seae WHERE BSNO = @bsno";
        private const string SQL_SET_FEESTATUS = "UPDATE op_seae SET FEESTATUS = @feestatus WHERE BSNO = @bsno";

        /// <summary>
        /// 根据业务编号获取业务; 不存在时返回BSNO为空的实体
        /// </summary>
        public TopSeaeEntity GetID(string strBSNO)
        {
            // A null BSNO is sent as DBNull; "BSNO = NULL" matches no row under SQL Server's
            // default null handling, so it yields the empty result.
            return EntityRowMapper.ReadOne<TopSeaeEntity>(SQL_SELECT_BY_BSNO, new SqlParameter("@bsno", (object)strBSNO ?? DBNull.Value));
        }

        /// <summary>
        /// 业务的全部栏位 (一行), 供提单的栏位模板取值
        /// </summary>
        public DataSet GetFieldAll(string strBSNO)
        {
            return SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_BY_BSNO, new SqlParameter("@bsno", (object)strBSNO ?? DBNull.Value));
        }

        /// <summary>
        /// 新增业务; 成功返回1, 失败返回-1
        /// </summary>
        public int InserInfo(TopSeaeEntity infoEntity)
        {
            // "> 0" counts any affected row as success; zero rows gives -1.
            return EntityRowMapper.Insert(TABLE, infoEntity, null) > 0 ? 1 : -1;
        }

        /// <summary>
        /// 修改业务 (表单未给值的栏位不动); 成功返回1, 失败返回-1
        /// </summary>
        public int UpdateInfo(TopSeaeEntity infoEntity)
        {
            // Keyed on BSNO, so an entity whose BSNO matches no row affects zero rows and returns
            // -1.
            return EntityRowMapper.UpdateColumns(TABLE, "BSNO", infoEntity, null) > 0 ? 1 : -1;
        }

        /// <summary>
        /// EDI导入的业务一并新增 (一个事务); 没有所属公司的记到strCompanyID下. 成功返回1, 失败返回-1
        /// </summary>
        public int InsertTopSeaesEDI(IList<TopSeaeEntity> infoEntities, string strCompanyID)
        {
            // All EDI rows share one transaction, so one failed insert undoes the ones before it.
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    foreach (TopSeaeEntity infoEntity in infoEntities)
                    {
                        // The default company is written into the caller's entity object itself,
                        // so the caller sees the filled-in CORPID afterwards.
                        if (String.IsNullOrEmpty(infoEntity.CORPID))
                        {
                            infoEntity.CORPID = strCompanyID;
                        }
                        EntityRowMapper.Insert(TABLE, infoEntity, trans);
                    }
                    trans.Commit();
                    return 1;
                }
                catch (SqlException)
                {
                    // Only SqlException is caught here; any other exception propagates. Disposing
                    // an uncommitted SqlTransaction at the end of the using block rolls it back.
                    trans.Rollback();
                    return -1;
                }
            }
        }

        /// <summary>
        /// 费用锁定 (FEESTATUS = 1); 成功返回1
        /// </summary>
        public int LockFeeStatus(string strBSNO)
        {
            return SetFeeStatus(strBSNO, true);
        }

        /// <summary>
        /// 费用解锁 (FEESTATUS = 0); 成功返回1
        /// </summary>
        public int UnLockFeeStatus(string strBSNO)
        {
            return SetFeeStatus(strBSNO, false);
        }

        /// <summary>
        /// Sends the flag as a bit parameter, so true becomes 1 and false becomes 0. An unknown
        /// BSNO updates nothing and returns -1.
        /// </summary>
        private int SetFeeStatus(string strBSNO, bool locked)
        {
            SqlParameter[] parms = new SqlParameter[]{
                new SqlParameter("@feestatus", SqlDbType.Bit),
                new SqlParameter("@bsno", SqlDbType.VarChar, 100)
            };
            parms[0].Value = locked;
            parms[1].Value = (object)strBSNO ?? DBNull.Value;
            return SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SET_FEESTATUS, parms) > 0 ? 1 : -1;
        }

        /// <summary>
        /// 执行查询语句
        /// </summary>
        public DataSet GetExcuteSql(string strSql)
        {
            // The caller's text is executed as given.
            return SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
        }

        /// <summary>
        /// 查询语句第一行的一个栏位; 没有行时为空串
        /// </summary>
        public string GetStrSQL(string strfield, string strSQL)
        {
            // The field is read from the first row only. A DBNull value turns into "" through
            // ToString. A column name not in the result throws from the DataRow indexer.
            DataSet ds = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strSQL);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                return ds.Tables[0].Rows[0][strfield].ToString();
            }
            return "";
        }
    }
}
