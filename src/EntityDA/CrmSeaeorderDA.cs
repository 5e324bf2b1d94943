/*
 * Reads, saves and deletes booking orders in crm_seaeorder, together with their container rows in
 * crm_seaeorderctn and fee rows in crm_orderfee, where BSNO holds the order number. Single-row
 * reads and writes go through EntityRowMapper. Work that touches several tables opens one
 * SqlTransaction, runs each statement through SqlHelper on it, and then commits or rolls back as a
 * whole. PostAudit sets the status and reason. AuditPassCopyToOpSeae inserts the business into
 * op_seae, copies the given fees into ch_fee under the business number, and sets ORSTATUS to 0.
 * Most methods turn an affected-row count into 1 or -1, or turn a database error into a message
 * string.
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
    /// Data access for the sales booking orders (table crm_seaeorder, key ORDNO). ORSTATUS: 1
    /// submitted for audit, 0 passed (copied into op_seae), 2 rejected.
    /// </summary>
    public class CrmSeaeorderDA
    {
        /// <summary>
        /// Only EntityRowMapper's Insert and Update calls use this name; the SELECT and DELETE
        /// statements below spell the table out themselves.
        /// </summary>
        private const string TABLE = "crm_seaeorder";
        private const string SQL_SELECT_BY_ORDNO = "SELECT * FROM crm_seaeorder WHERE ORDNO = @ordno";
        private const string SQL_DELETE = "DELETE FROM crm_seaeorder WHERE ORDNO = @ordno";
        private const string SQL_DELETE_CTN = "DELETE FROM crm_seaeorderctn WHERE ORDNO = @ordno";
        /// <summary>
        /// An order's fees are found through BSNO, which holds the order number, not through an
        /// ORDNO column.
        /// </summary>
        private const string SQL_DELETE_FEE = "DELETE FROM crm_orderfee WHERE BSNO = @ordno";
        private const string SQL_COUNT_FEE = "SELECT COUNT(*) FROM crm_orderfee WHERE BSNO = @ordno";
        /// <summary>
        /// Status and reason are written together, so every status change overwrites the previous
        /// reason; the audit-pass path writes an empty reason.
        /// </summary>
        private const string SQL_SET_STATUS = "UPDATE crm_seaeorder SET ORSTATUS = @status,ORREASON = @reason WHERE ORDNO = @ordno";
        /// <summary>
        /// GID is not taken from the order fee: FeeParms makes a new Guid for each row. ENTERDATE
        /// comes from the server clock through GETDATE().
        /// </summary>
        private const string SQL_INSERT_FEE = " INSERT INTO ch_fee(GID, BSNO, FEETYPE, FEENAME, FEEDESCRIPTION, CUSTOMERTYPE, CUSTOMERNAME, UNIT, UNITPRICE, "
            + " QUANTITY, AMOUNT, CURRENCY, EXCHANGERATE, REASON, REMARK, COMMISSIONRATE, SETTLEMENT, INVOICE, ORDERAMOUNT, ORDERINVOICE, "
            + " ENTEROPERATOR, ENTERDATE, DEBITNO, ISDEBIT, ISOPEN, ISADVANCEDPAY, SORT, ISINVOICE, FEESTATUS, FEEFRT ) VALUES "
            + " (@gid,@bsno,@fee_type,@fee_name,@fee_description,@customer_type,@customer_name,@unit,@unit_price,@quantity,@amount,@currency, "
            + " @exchange_rate,@reason,@remark,@comm_rate,@settlement,@invoice,@order_amount,@order_invoice, "
            + " @enter_operator,GETDATE(),@debitno,@is_debit,@is_open,@is_advance_pay,@sort,@is_invoice,@fee_status,@fee_frt)";

        /// <summary>
        /// 取订舱; 不存在时返回ORDNO为空的实体
        /// </summary>
        public CrmSeaeorderEntity GetID(string strORDNO)
        {
            // A null number is sent as DBNull, and ORDNO = NULL matches no row, so a null argument
            // behaves like an order that does not exist.
            return EntityRowMapper.ReadOne<CrmSeaeorderEntity>(SQL_SELECT_BY_ORDNO, new SqlParameter("@ordno", (object)strORDNO ?? DBNull.Value));
        }

        /// <summary>
        /// 订舱的全部栏位 (一行)
        /// </summary>
        public DataSet GetFieldAll(string strORDNO)
        {
            // Runs the same query as GetID but returns a DataSet, for callers that bind the
            // columns directly instead of reading an entity.
            return SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SELECT_BY_ORDNO, new SqlParameter("@ordno", (object)strORDNO ?? DBNull.Value));
        }

        /// <summary>
        /// 新增订舱; 成功返回1, 失败返回-1
        /// </summary>
        public int InserInfo(CrmSeaeorderEntity entity)
        {
            // Any positive affected count becomes 1, and zero rows becomes -1.
            return EntityRowMapper.Insert(TABLE, entity, null) > 0 ? 1 : -1;
        }

        /// <summary>
        /// 修改订舱; 成功返回1, 失败返回-1
        /// </summary>
        public int UpdateInfo(CrmSeaeorderEntity entity)
        {
            // the edit form does not carry the booking date: the order keeps the one it was entered on
            if (entity.BSDATE == DateTime.MinValue) entity.BSDATE = GetID(entity.ORDNO).BSDATE;
            // The row is matched on ORDNO, so an entity whose number is not in the table updates
            // nothing and returns -1.
            return EntityRowMapper.Update(TABLE, "ORDNO", entity, null) > 0 ? 1 : -1;
        }

        /// <summary>
        /// 执行更新语句; 成功返回1, 失败返回-1
        /// </summary>
        public int UpdateInfoCNTRTOTAL(string strSql, string strUserID)
        {
            // Runs the caller's complete statement as given, with no parameters and outside any
            // transaction; any positive affected count gives 1.
            return SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql, null) > 0 ? 1 : -1;
        }

        /// <summary>
        /// 删除订舱及其箱和费用; 成功返回空串, 否则为错误信息
        /// </summary>
        public string GetCrmSeaeorderDel(string strORDNO, string strUserID)
        {
            // The three deletes share one transaction, so an order is never left without its fees
            // and containers while its own row remains, or the other way round.
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Child rows go first (fees, then containers, then the order row); a
                    // SqlException at any step rolls back all three.
                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_DELETE_FEE, new SqlParameter("@ordno", strORDNO));
                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_DELETE_CTN, new SqlParameter("@ordno", strORDNO));
                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_DELETE, new SqlParameter("@ordno", strORDNO));
                    trans.Commit();
                    // An empty string means success; an order that does not exist still commits
                    // and returns empty, because deleting zero rows raises no error.
                    return "";
                }
                catch (SqlException ex)
                {
                    // Only SqlException is caught here; any other exception leaves through the
                    // using block, which disposes the transaction without committing it.
                    trans.Rollback();
                    return ex.Message;
                }
            }
        }

        /// <summary>
        /// 订舱的费用数
        /// </summary>
        public int GetCrmOrderFeeCountByOrderNO(string strORDNO)
        {
            object count = SqlHelper.ExecuteScalar(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_COUNT_FEE, new SqlParameter("@ordno", (object)strORDNO ?? DBNull.Value));
            // COUNT(*) always returns one row; the null and DBNull checks map any empty result to
            // 0.
            return (count == null || count == DBNull.Value) ? 0 : Convert.ToInt32(count);
        }

        /// <summary>
        /// 设置订舱的审核状态及原因; 成功返回1, 失败返回-1
        /// </summary>
        public int PostAudit(string strORDNO, string strStatus, string strReason)
        {
            // A null status or reason is sent as DBNull, which writes NULL into that column; for
            // example, PostAudit(no, "2", text) marks the order rejected with that text.
            SqlParameter[] parms = new SqlParameter[]{
                new SqlParameter("@status", (object)strStatus ?? DBNull.Value),
                new SqlParameter("@reason", (object)strReason ?? DBNull.Value),
                new SqlParameter("@ordno", (object)strORDNO ?? DBNull.Value)
            };
            // Returns 1 when an order with that number exists, and -1 when ORDNO matches nothing.
            return SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, SQL_SET_STATUS, parms) > 0 ? 1 : -1;
        }

        /// <summary>
        /// 审核通过: the business goes into op_seae under the order's number, the order's fees into
        /// ch_fee, and the order is marked passed, in one transaction. 成功返回1, 失败返回-1
        /// </summary>
        public int AuditPassCopyToOpSeae(TopSeaeEntity topSeaeEntity, IList<CrmOrderFeeEntity> orderFees, string strUserID)
        {
            // The business insert, the fee copies and the status change share one transaction, so
            // a failing fee leaves no op_seae row and the order keeps its audit status.
            using (SqlTransaction trans = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // topSeaeEntity.BSNO also serves as the order number: it keys the copied fees
                    // and selects the crm_seaeorder row to mark as passed.
                    EntityRowMapper.Insert("op_seae", topSeaeEntity, trans);
                    // The fees come from the caller, not from crm_orderfee; with an empty list the
                    // order is still passed, and no fee is copied.
                    foreach (CrmOrderFeeEntity fee in orderFees)
                    {
                        SqlHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_INSERT_FEE, FeeParms(fee, topSeaeEntity.BSNO, strUserID));
                    }
                    SqlParameter[] parms = new SqlParameter[]{
                        new SqlParameter("@status", "0"),
                        new SqlParameter("@reason", ""),
                        new SqlParameter("@ordno", topSeaeEntity.BSNO)
                    };
                    // The affected count is not checked, so if no order has ORDNO equal to BSNO,
                    // the business and fees still commit and the method returns 1.
                    SqlHelper.ExecuteNonQuery(trans, CommandType.Text, SQL_SET_STATUS, parms);
                    trans.Commit();
                    return 1;
                }
                catch (SqlException)
                {
                    trans.Rollback();
                    return -1;
                }
            }
        }

        /// <summary>
        /// Builds one parameter set per fee. Fields with a null guard go as DBNull when null, the
        /// others go as they are, and strUserID becomes ENTEROPERATOR.
        /// </summary>
        private static SqlParameter[] FeeParms(CrmOrderFeeEntity fee, string strBSNO, string strUserID)
        {
            // A new Guid on every call means that copying the same fee twice gives two separate
            // ch_fee rows.
            return new SqlParameter[]{
                new SqlParameter("@gid", Guid.NewGuid().ToString()),
                new SqlParameter("@bsno", strBSNO),
                new SqlParameter("@fee_type", fee.FeeType),
                new SqlParameter("@fee_name", (object)fee.FeeName ?? DBNull.Value),
                new SqlParameter("@fee_description", (object)fee.FeeDescription ?? DBNull.Value),
                new SqlParameter("@customer_type", (object)fee.CustomerType ?? DBNull.Value),
                new SqlParameter("@customer_name", (object)fee.CustomerName ?? DBNull.Value),
                new SqlParameter("@unit", (object)fee.Unit ?? DBNull.Value),
                new SqlParameter("@unit_price", fee.UnitPrice),
                new SqlParameter("@quantity", fee.Quantity),
                new SqlParameter("@amount", fee.Amount),
                new SqlParameter("@currency", (object)fee.Currency ?? DBNull.Value),
                new SqlParameter("@exchange_rate", fee.ExchangeRate),
                new SqlParameter("@reason", (object)fee.Reason ?? DBNull.Value),
                new SqlParameter("@remark", (object)fee.Remark ?? DBNull.Value),
                new SqlParameter("@comm_rate", fee.CommissionRate),
                new SqlParameter("@settlement", fee.Settlement),
                new SqlParameter("@invoice", fee.Invoice),
                new SqlParameter("@order_amount", fee.OrderAmount),
                new SqlParameter("@order_invoice", fee.OrderInvoice),
                new SqlParameter("@enter_operator", (object)strUserID ?? DBNull.Value),
                new SqlParameter("@debitno", (object)fee.DebitNO ?? DBNull.Value),
                new SqlParameter("@is_debit", fee.IsDebit),
                new SqlParameter("@is_open", fee.IsOpen),
                new SqlParameter("@is_advance_pay", fee.IsAdvancePay),
                new SqlParameter("@sort", fee.Sort),
                new SqlParameter("@is_invoice", fee.IsInvoice),
                new SqlParameter("@fee_status", fee.FeeStatus),
                new SqlParameter("@fee_frt", (object)fee.FeeFrt ?? DBNull.Value)
            };
        }
    }
}
