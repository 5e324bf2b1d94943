/*
 * Maintains the fee lines of fee templates. SaveFeeTemplateDetail inserts or updates a batch of
 * lines in one transaction, Delete removes one line by GID, and GetExcuteSql runs a query given by
 * the caller. The SQL texts are fixed constants, and Parms builds a single parameter set from an
 * entity that serves both the insert and the update.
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
    /// Data access for the fee lines of the fee templates (table code_fee_templatedetail, linked to
    /// code_fee_template by TEMPLATEID).
    /// </summary>
    public class FeeTemplateDetailDA
    {
        /// <summary>
        /// The count decides, line by line, whether SQL_UPDATE or SQL_INSERT is run.
        /// </summary>
        private const string SQL_EXISTS = " SELECT COUNT(*) FROM code_fee_templatedetail WHERE GID = @GID ";
        /// <summary>
        /// CREATETIME is stamped by the server; the insert never sets MODIFIEDUSER or MODIFIEDTIME.
        /// </summary>
        private const string SQL_INSERT = " INSERT INTO code_fee_templatedetail (GID,TEMPLATEID,FEECODE,FEENAME,CUSTOMERNAME,CLIENT,UNIT,CURRENCY,UNITPRICE,REMARK,SORT,CREATEUSER,CREATETIME,FEETYPE,EXCHANGERATE) " +
                                          " VALUES (@GID,@TEMPLATEID,@FEECODE,@FEENAME,@CUSTOMERNAME,@CLIENT,@UNIT,@CURRENCY,@UNITPRICE,@REMARK,@SORT,@CREATEUSER,GETDATE(),@FEETYPE,@EXCHANGERATE) ";
        /// <summary>
        /// TEMPLATEID, CREATEUSER and CREATETIME are not touched by an update, so a line cannot
        /// move to another template this way.
        /// </summary>
        private const string SQL_UPDATE = " UPDATE code_fee_templatedetail SET FEECODE = @FEECODE,FEENAME = @FEENAME,CUSTOMERNAME = @CUSTOMERNAME,CLIENT = @CLIENT,UNIT = @UNIT, " +
                                          " CURRENCY = @CURRENCY,UNITPRICE = @UNITPRICE,REMARK = @REMARK,SORT = @SORT,FEETYPE = @FEETYPE,EXCHANGERATE = @EXCHANGERATE, " +
                                          " MODIFIEDUSER = @MODIFIEDUSER,MODIFIEDTIME = GETDATE() WHERE GID = @GID ";
        private const string SQL_DELETE = " DELETE FROM code_fee_templatedetail WHERE GID = @GID ";

        /// <summary>
        /// 保存模板的费用: a line whose GID is in the table is updated, the others are added. 成功返回1, 失败返回-1
        /// </summary>
        public int SaveFeeTemplateDetail(IList<FeeTemplateDetailEntity> details)
        {
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    foreach (FeeTemplateDetailEntity detail in details)
                    {
                        // A line without a GID gets a new GUID, which the existence check then
                        // does not find, so the line is inserted. The new GID stays on the entity
                        // for the caller.
                        if (String.IsNullOrEmpty(detail.GID))
                        {
                            detail.GID = Guid.NewGuid().ToString();
                        }
                        // The check runs in the same transaction as the writes, so it sees lines
                        // already saved earlier in this batch.
                        int exists = Convert.ToInt32(SqlHelper.ExecuteScalar(trans, CommandType.Text, SQL_EXISTS, new SqlParameter("@GID", detail.GID)));
                        SqlHelper.ExecuteNonQuery(trans, CommandType.Text, exists > 0 ? SQL_UPDATE : SQL_INSERT, Parms(detail));
                    }
                    trans.Commit();
                    return 1;
                }
                catch (SqlException)
                {
                    // Only a SqlException is turned into a rollback and a return of -1.
                    trans.Rollback();
                    return -1;
                }
            }
        }

        /// <summary>
        /// 删除一条模板费用; 成功返回1, 失败返回-1
        /// </summary>
        public int Delete(string strGID)
        {
            // A null GID is sent as DBNull, which matches no row. The method returns 1 when at
            // least one row was removed and -1 when none matched.
            int rows = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_DELETE, new SqlParameter("@GID", (object)strGID ?? DBNull.Value));
            return rows > 0 ? 1 : -1;
        }

        /// <summary>
        /// 执行查询语句
        /// </summary>
        public DataSet GetExcuteSql(string strSql)
        {
            return SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
        }

        private static SqlParameter[] Parms(FeeTemplateDetailEntity detail)
        {
            return new SqlParameter[]{
                new SqlParameter("@GID", detail.GID),
                new SqlParameter("@TEMPLATEID", (object)detail.TemplateID ?? DBNull.Value),
                new SqlParameter("@FEECODE", (object)detail.FeeCode ?? DBNull.Value),
                new SqlParameter("@FEENAME", (object)detail.FeeName ?? DBNull.Value),
                new SqlParameter("@CUSTOMERNAME", (object)detail.CustomerName ?? DBNull.Value),
                new SqlParameter("@CLIENT", detail.Client),
                new SqlParameter("@UNIT", (object)detail.Unit ?? DBNull.Value),
                new SqlParameter("@CURRENCY", (object)detail.Currency ?? DBNull.Value),
                new SqlParameter("@UNITPRICE", detail.UnitPrice),
                new SqlParameter("@REMARK", (object)detail.Remark ?? DBNull.Value),
                new SqlParameter("@SORT", detail.Sort),
                new SqlParameter("@CREATEUSER", (object)detail.CreateUser ?? DBNull.Value),
                new SqlParameter("@MODIFIEDUSER", (object)detail.ModifiedUser ?? DBNull.Value),
                new SqlParameter("@FEETYPE", detail.FeeType),
                new SqlParameter("@EXCHANGERATE", detail.ExchangeRate)
            };
        }
    }
}
