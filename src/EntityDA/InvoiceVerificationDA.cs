/*
 * Loads one invoice verification record from ch_fee_invoiceverification by GID through a
 * parameterized query and a data reader. Each non-NULL column is copied into an
 * InvoiceVerificationEntity by its ordinal in the SELECT list, and a GID with no matching row
 * yields null.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.Models;

namespace CalbeRo.EntityDA
{
    public class InvoiceVerificationDA
    {
        private const string PARM_INVOICE_VERIFICATION_GID = "@gid";
        private const string PARM_INVOICE_VERIFICATION_INVOICE_ID = "@invoice_id";
        private const string PARM_INVOICE_VERIFICATION_SETTLEMENT_ID = "@settlement_id";
        private const string PARM_INVOICE_VERIFICATION_CREATE_USER = "@create_user";
        private const string PARM_INVOICE_VERIFICATION_CREATE_TIME = "@create_time";
        private const string PARM_INVOICE_VERIFICATION_MODIFIED_USER = "@modified_user";
        private const string PARM_INVOICE_VERIFICATION_MODIFIED_TIME = "@modified_time";
        private const string PARM_INVOICE_VERIFICATION_REMARK = "@remark";
        private const string PARM_INVOICE_VERIFICATION_IS_DELETE = "@is_delete";
        private const string PARM_INVOICE_VERIFICATION_AMOUNT = "@amount";
        private const string PARM_INVOICE_VERIFICATION_DO_AMOUNT = "@do_amount";

        /// <summary>
        /// The query selects thirteen columns in fixed order. The ordinals 0 to 12 used by the
        /// reader below depend on this order, including DELETEUSER and DELETETIME at the end.
        /// </summary>
        private const string SQL_SELECT_INVOICE_VERIFICATION_BY_GID = " SELECT GID, INVOICEID, SETTLEMENTID, CREATEUSER, CREATETIME, MODIFIEDUSER, MODIFIEDTIME, REMARK, ISDELETE, AMOUNT, DOAMOUNT,  DELETEUSER, DELETETIME  FROM ch_fee_invoiceverification WHERE GID = @gid ";

        public InvoiceVerificationEntity GetInvoiceVerificationByGID(string tempInvoiceVerificationID)
        {
            // Stays null unless a row is read, which is how the caller sees a missing record.
            InvoiceVerificationEntity invoiceVerificationEntity = null;
            SqlParameter[] commandParameters ={
				new SqlParameter(PARM_INVOICE_VERIFICATION_GID, SqlDbType.VarChar,36)//编号
			};
            // The ID is bound to @gid as VarChar(36) instead of being placed in the SQL text.
            commandParameters[0].Value = tempInvoiceVerificationID;
            using (SqlDataReader sqlDataReader = WebSqlHelper.SqlHelper.ExecuteReader(WebSqlHelper.SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_INVOICE_VERIFICATION_BY_GID, commandParameters))
            {
                try
                {
                    while (sqlDataReader.Read())
                    {
                        // A fresh entity is made for each row, so with several matching rows only
                        // the last row's values are returned; NULL columns leave that property at
                        // its default.
                        invoiceVerificationEntity = new InvoiceVerificationEntity();
                        if (!sqlDataReader.IsDBNull(0))  //编号
                        {
                            invoiceVerificationEntity.GID = sqlDataReader.GetString(0);
                        }
                        if (!sqlDataReader.IsDBNull(1))  //发票编号
                        {
                            invoiceVerificationEntity.InvoiceID = sqlDataReader.GetString(1);
                        }
                        if (!sqlDataReader.IsDBNull(2))  //结算单编号
                        {
                            invoiceVerificationEntity.SettlementID = sqlDataReader.GetString(2);
                        }
                        if (!sqlDataReader.IsDBNull(3))  //创建人
                        {
                            invoiceVerificationEntity.CreateUser = sqlDataReader.GetString(3);
                        }
                        if (!sqlDataReader.IsDBNull(4))  //创建日期
                        {
                            invoiceVerificationEntity.CreateTime = sqlDataReader.GetDateTime(4);
                        }
                        if (!sqlDataReader.IsDBNull(5))  //修改人
                        {
                            invoiceVerificationEntity.ModifiedUser = sqlDataReader.GetString(5);
                        }
                        if (!sqlDataReader.IsDBNull(6))  //修改日期
                        {
                            invoiceVerificationEntity.ModifiedTime = sqlDataReader.GetDateTime(6);
                        }
                        if (!sqlDataReader.IsDBNull(7)) //备注
                        {
                            invoiceVerificationEntity.Remark = sqlDataReader.GetString(7);
                        }
                        if (!sqlDataReader.IsDBNull(8))  //是否删除
                        {
                            // ISDELETE must be a bit column for GetBoolean, and AMOUNT and
                            // DOAMOUNT must be decimal-typed columns for GetDecimal; a type
                            // mismatch throws InvalidCastException.
                            invoiceVerificationEntity.IsDelete = sqlDataReader.GetBoolean(8);
                        }
                        if (!sqlDataReader.IsDBNull(9))  //金额
                        {
                            invoiceVerificationEntity.Amount = sqlDataReader.GetDecimal(9);
                        }
                        if (!sqlDataReader.IsDBNull(10)) //生产费用
                        {
                            invoiceVerificationEntity.DoAmount = sqlDataReader.GetDecimal(10);
                        }
                        if (!sqlDataReader.IsDBNull(11)) //作废人
                        {
                            invoiceVerificationEntity.DeleteUser = sqlDataReader.GetString(11);
                        }
                        if (!sqlDataReader.IsDBNull(12)) //作废时间
                        {
                            invoiceVerificationEntity.DeleteTime = sqlDataReader.GetDateTime(12);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The exception goes back to the caller, and the finally block still disposes
                    // the reader.
                    throw ex;
                }
                finally
                {
                    if (sqlDataReader != null) { ((IDisposable)sqlDataReader).Dispose(); }
                }
                // The return sits inside the using block, which disposes the reader once more on
                // exit.
                return invoiceVerificationEntity;
            }
        }
    }
}
