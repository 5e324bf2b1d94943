/*
 * Manages invoice applications and the fee amounts they reserve. InsertInvoiceApplication writes
 * the header and its ch_fee_do lines, adding each line's amount to the fee's ORDERINVOICE.
 * voidInvoiceApplication and DeleteInvoiceApplication return those amounts and then either flag or
 * remove the lines and the header. These three each run in one transaction and return 1 on commit
 * or -1 after a rollback. The other methods are single reads or one status update on the default
 * connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.Models;
using WebSqlHelper;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// 数据访问类:ch_fee_invoiceapplication（发票申请）；申请的费用明细在 ch_fee_do（BILLNO 为申请单号），
    /// 申请中的金额记在 ch_fee.ORDERINVOICE
    /// </summary>
    public class InvoiceApplicationDA
    {
        /// <summary>
        /// INVOICECUSTNAME is aliased to InvoiceCustomer so that it maps onto that entity property.
        /// Both lookup methods append their own WHERE clause to this text.
        /// </summary>
        private const string SQL_SELECT_INVOICE_APPLICATION = "SELECT GID,BILLNO,BILLSTATUS,CUSTOMERNAME,INVOICECUSTNAME as InvoiceCustomer,CURRENCY,INVOICENO,"
            + "AMOUNTCAPITAL,APPLYAMOUNT,RATE,APPLICANT,APPLYTIME,COMPANYID,REMARK,BSNO,MBLNO,VESSELVOYAGE,ETD,POL,POD,ISAPPLY,ISDELETE,FEEITEM FROM ch_fee_invoiceapplication ";

        /// <summary>
        /// 执行sql命令
        /// </summary>
        public DataSet GetExcuteSql(string strSql)
        {
            // Runs the caller's statement unchanged.
            return SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
        }

        /// <summary>
        /// 数据库服务器的当前时间
        /// </summary>
        public DateTime GetServerTime()
        {
            // The time comes from the database server, so it lines up with the GETDATE() stamps
            // written by the statements here.
            return Convert.ToDateTime(SqlHelper.ExecuteScalar(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, "SELECT GETDATE()"));
        }

        /// <summary>
        /// 调用者给出的统计语句的结果（记录数）
        /// </summary>
        public int GetInvoiceApplicationPageCount(string strSql)
        {
            // Expects the statement to return a single count; a NULL result or no row gives 0.
            object obj = SqlHelper.ExecuteScalar(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
            return obj == null || obj == DBNull.Value ? 0 : Convert.ToInt32(obj);
        }

        /// <summary>
        /// 按GID取发票申请；没有时各字段为空
        /// </summary>
        public InvoiceApplicationEntity GetInvoiceApplicationByGID(string tempInvoiceAppID)
        {
            return EntityRowMapper.ReadOne<InvoiceApplicationEntity>(SQL_SELECT_INVOICE_APPLICATION + " WHERE GID = @gid", new SqlParameter("@gid", tempInvoiceAppID ?? ""));
        }

        /// <summary>
        /// 按申请单号取发票申请；没有时各字段为空
        /// </summary>
        public InvoiceApplicationEntity GetInvoiceApplicationByBillNO(string tempBillNO)
        {
            return EntityRowMapper.ReadOne<InvoiceApplicationEntity>(SQL_SELECT_INVOICE_APPLICATION + " WHERE BILLNO = @bill_no", new SqlParameter("@bill_no", tempBillNO ?? ""));
        }

        /// <summary>
        /// 可以审核发票申请的用户（公司内设置了接收审核消息的用户），列 userid
        /// </summary>
        public DataTable GetMessageAuditor(string tempCompanyID)
        {
            // DISTINCT keeps one row per user, even when several setting or company rows match
            // that user.
            string strSql = "SELECT DISTINCT A.USERID as userid FROM user_message_setting as A INNER JOIN user_company as B ON A.USERID = B.USERID "
                + " WHERE A.ISREADAUDIT = 1 AND B.COMPANYID = @company_id";
            return SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql, new SqlParameter("@company_id", tempCompanyID ?? "")).Tables[0];
        }

        /// <summary>
        /// 保存发票申请：新单号，申请头，费用明细，费用的申请开票金额(ORDERINVOICE)
        /// </summary>
        /// <returns>1 成功，-1 失败（全部回滚）</returns>
        public int InsertInvoiceApplication(InvoiceApplicationEntity tempInvoiceApp, IList<FeeDoEntity> tempFeeDoEntities)
        {
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // The GID and bill number are filled only when empty. A new bill number comes
                    // from InvoiceDA.NewBillNO for this table with prefix IV, inside the
                    // transaction.
                    if (string.IsNullOrEmpty(tempInvoiceApp.GID))
                        tempInvoiceApp.GID = Guid.NewGuid().ToString();
                    if (string.IsNullOrEmpty(tempInvoiceApp.BillNO))
                        tempInvoiceApp.BillNO = InvoiceDA.NewBillNO(tran, "ch_fee_invoiceapplication", "IV");
                    string strSql = "INSERT INTO ch_fee_invoiceapplication(GID,BILLNO,BILLSTATUS,CUSTOMERNAME,INVOICECUSTNAME,CURRENCY,INVOICENO,AMOUNTCAPITAL,APPLYAMOUNT,RATE,"
                        + "APPLICANT,APPLYTIME,ENTERTIME,COMPANYID,REMARK,BSNO,MBLNO,VESSELVOYAGE,ETD,POL,POD,ISAPPLY,ISDELETE,FEEITEM) VALUES(@gid,@bill_no,@bill_status,@customer_name,"
                        + "@invoice_customer,@currency,@invoice_no,@amount_capital,@apply_amount,@rate,@applicant,GETDATE(),GETDATE(),@company_id,@remark,@bsno,@mbl_no,"
                        + "@vessel_voyage,@etd,@pol,@pod,@is_apply,0,@fee_item)";
                    // BILLSTATUS is 1 when IsApply is set and 0 otherwise. ISDELETE starts at 0,
                    // and both APPLYTIME and ENTERTIME take the server time.
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSql,
                        new SqlParameter("@gid", tempInvoiceApp.GID),
                        new SqlParameter("@bill_no", tempInvoiceApp.BillNO),
                        new SqlParameter("@bill_status", tempInvoiceApp.IsApply ? 1 : 0),
                        InvoiceDA.Parm("@customer_name", tempInvoiceApp.CustomerName),
                        InvoiceDA.Parm("@invoice_customer", tempInvoiceApp.InvoiceCustomer),
                        InvoiceDA.Parm("@currency", tempInvoiceApp.Currency),
                        InvoiceDA.Parm("@invoice_no", tempInvoiceApp.InvoiceNO),
                        InvoiceDA.Parm("@amount_capital", tempInvoiceApp.AmountCapital),
                        new SqlParameter("@apply_amount", tempInvoiceApp.ApplyAmount),
                        new SqlParameter("@rate", tempInvoiceApp.Rate),
                        InvoiceDA.Parm("@applicant", tempInvoiceApp.Applicant),
                        InvoiceDA.Parm("@company_id", tempInvoiceApp.CompanyID),
                        InvoiceDA.Parm("@remark", tempInvoiceApp.Remark),
                        InvoiceDA.Parm("@bsno", tempInvoiceApp.BSNO),
                        InvoiceDA.Parm("@mbl_no", tempInvoiceApp.MBLNO),
                        InvoiceDA.Parm("@vessel_voyage", tempInvoiceApp.VesselVoyage),
                        InvoiceDA.Parm("@etd", tempInvoiceApp.ETD),
                        InvoiceDA.Parm("@pol", tempInvoiceApp.POL),
                        InvoiceDA.Parm("@pod", tempInvoiceApp.POD),
                        new SqlParameter("@is_apply", tempInvoiceApp.IsApply),
                        InvoiceDA.Parm("@fee_item", tempInvoiceApp.FeeItem));
                    foreach (FeeDoEntity feeDo in tempFeeDoEntities)
                    {
                        // Each line is tied to the application by bill number, and its amount is
                        // then added to the fee's ORDERINVOICE. A failure on any line also rolls
                        // back the header.
                        feeDo.BillNO = tempInvoiceApp.BillNO;
                        InvoiceDA.InsertFeeDo(tran, feeDo);
                        InvoiceDA.AddFeeAmount(tran, "ORDERINVOICE", feeDo.FeeID, feeDo.DoAmount);
                    }
                    tran.Commit();
                    return 1;
                }
                catch (Exception)
                {
                    tran.Rollback();
                    return -1;
                }
            }
        }

        /// <summary>
        /// 改发票申请的状态（是否提交一并改）
        /// </summary>
        /// <returns>改到的行数</returns>
        public int UpdateInvoiceApplicationStatus(string tempInvoiceAppID, int tempBillStatus, bool tempIsApply, string tempBillNO)
        {
            // Only the status and the submitted flag change. A GID with no row returns 0 and is
            // not treated as an error.
            return SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                "UPDATE ch_fee_invoiceapplication SET BILLSTATUS = @bill_status, ISAPPLY = @is_apply WHERE GID = @gid",
                new SqlParameter("@bill_status", tempBillStatus), new SqlParameter("@is_apply", tempIsApply), new SqlParameter("@gid", tempInvoiceAppID ?? ""));
        }

        /// <summary>
        /// 作废发票申请：申请置为作废，费用明细置为删除，退回费用的申请开票金额
        /// </summary>
        /// <returns>1 成功，-1 失败（全部回滚）</returns>
        public int voidInvoiceApplication(string tempInvoiceAppID, string strUserID, string tempBillNO)
        {
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Amounts are returned to ORDERINVOICE first, keyed by the bill number. Only
                    // then are the lines flagged ISDELETED and the header flagged ISDELETE, all in
                    // one transaction.
                    InvoiceDA.ReturnFeeAmounts(tran, "ORDERINVOICE", tempBillNO);
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, "UPDATE ch_fee_do SET ISDELETED = 1 WHERE BILLNO = @bill_no", new SqlParameter("@bill_no", tempBillNO ?? ""));
                    // The header stays in the table, marked deleted, with the operator and time
                    // recorded.
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text,
                        "UPDATE ch_fee_invoiceapplication SET ISDELETE = 1, OPERATOR = @operator, OPERATETIME = GETDATE() WHERE GID = @gid",
                        new SqlParameter("@operator", strUserID ?? ""), new SqlParameter("@gid", tempInvoiceAppID ?? ""));
                    tran.Commit();
                    return 1;
                }
                catch (Exception)
                {
                    tran.Rollback();
                    return -1;
                }
            }
        }

        /// <summary>
        /// 删除发票申请和它的费用明细，退回费用的申请开票金额
        /// </summary>
        /// <returns>1 成功，-1 失败（全部回滚）</returns>
        public int DeleteInvoiceApplication(string tempInvoiceAppID)
        {
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // The bill number is read from the header inside the transaction, because the
                    // amount return and the line delete are keyed by it rather than by the GID.
                    object billNO = SqlHelper.ExecuteScalar(tran, CommandType.Text, "SELECT BILLNO FROM ch_fee_invoiceapplication WHERE GID = @gid", new SqlParameter("@gid", tempInvoiceAppID ?? ""));
                    string strBillNO = billNO == null || billNO == DBNull.Value ? "" : billNO.ToString();
                    InvoiceDA.ReturnFeeAmounts(tran, "ORDERINVOICE", strBillNO);
                    // Lines are removed before the header; unlike in voidInvoiceApplication, these
                    // rows are deleted rather than flagged.
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, "DELETE FROM ch_fee_do WHERE BILLNO = @bill_no", new SqlParameter("@bill_no", strBillNO));
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, "DELETE FROM ch_fee_invoiceapplication WHERE GID = @gid", new SqlParameter("@gid", tempInvoiceAppID ?? ""));
                    tran.Commit();
                    return 1;
                }
                catch (Exception)
                {
                    tran.Rollback();
                    return -1;
                }
            }
        }
    }
}
