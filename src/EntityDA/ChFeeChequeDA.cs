using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using CalbeRo.DataAccess;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// 支票(ch_fee_cheque);每个字段与 ChFeeChequeEntity 的同名属性对应
    /// </summary>
    public class ChFeeChequeDA
    {
        private const string SQL_SELECT_BY_GID = "SELECT * FROM ch_fee_cheque WHERE GID=@GID";
        private const string SQL_REPEAL_CHEQUE = "UPDATE ch_fee_cheque SET ISDELETE=1,DELETEOPERATOR=@DELETEOPERATOR,DELETECAUSE=@DELETECAUSE,DELETETIME=GETDATE() WHERE GID=@GID";
        private const string SQL_CLEAR_FEE_CHEQUENUM = "UPDATE ch_fee SET CHEQUENUM='' WHERE CHEQUENUM=@CHEQUENO";

        /// <summary>
        /// 取支票;没有该支票时返回的实体GID为null
        /// </summary>
        /// <param name="strGID">支票GID</param>
        /// <returns></returns>
        public ChFeeChequeEntity GetID(string strGID)
        {
            ChFeeChequeEntity entity = new ChFeeChequeEntity();
            SqlParameter parm = new SqlParameter("@GID", SqlDbType.VarChar, 100);
            parm.Value = (object)strGID ?? DBNull.Value;
            using (SqlDataReader dr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_BY_GID, new SqlParameter[] { parm }))
            {
                if (dr.Read())
                {
                    for (int i = 0; i < dr.FieldCount; i++)
                    {
                        PropertyInfo property = typeof(ChFeeChequeEntity).GetProperty(dr.GetName(i), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                        if (property != null && property.CanWrite && !dr.IsDBNull(i))
                            property.SetValue(entity, Convert.ChangeType(dr.GetValue(i), property.PropertyType), null);
                    }
                }
            }
            return entity;
        }

        /// <summary>
        /// 作废支票:支票置删除标记,费用上的该支票号清空
        /// </summary>
        /// <param name="strGID">支票GID</param>
        /// <param name="strCause">作废原因</param>
        /// <param name="strUserID">操作人</param>
        /// <param name="strChequeNO">支票号</param>
        /// <returns>1成功,负数失败</returns>
        public int RepealInfo(string strGID, string strCause, string strUserID, string strChequeNO)
        {
            int iResult = 0;
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    SqlParameter[] parms = new SqlParameter[] {
                        new SqlParameter("@GID", (object)strGID ?? DBNull.Value),
                        new SqlParameter("@DELETEOPERATOR", (object)strUserID ?? DBNull.Value),
                        new SqlParameter("@DELETECAUSE", (object)strCause ?? DBNull.Value)
                    };
                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_REPEAL_CHEQUE, parms);
                    if (!String.IsNullOrEmpty(strChequeNO))
                    {
                        SqlHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_CLEAR_FEE_CHEQUENUM, new SqlParameter[] { new SqlParameter("@CHEQUENO", strChequeNO) });
                    }
                    trans.Commit();
                    iResult = 1;
                }
                catch (Exception ex)
                {
                    trans.Rollback();
                    iResult = -2;
                    throw ex;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
            return iResult;
        }

        /// <summary>
        /// 按查询语句取支票列表
        /// </summary>
        public DataSet GetSeaExportListByCondition(string strSql)
        {
            return SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
        }
    }
}
