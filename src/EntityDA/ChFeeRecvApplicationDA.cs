/*
 * Stores receipt applications and books the amount each applied fee line reserves on its fee.
 * Saving writes the header, writes its lines to ch_fee_do under the application's bill number and
 * raises ch_fee.ORDERAMOUNT of each fee by the line's DoAmount; rejecting lowers ORDERAMOUNT by
 * the same amounts, flags the lines deleted and sets the header status. Both writes run in one
 * transaction and roll back wholly on any exception, giving -1.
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
    /// 数据访问类:ch_fee_recvapplication（收费申请）；申请的费用明细在 ch_fee_do（BILLNO 为申请单号），
    /// 申请中的金额记在 ch_fee.ORDERAMOUNT
    /// </summary>
    public class ChFeeRecvApplicationDA
    {
        /// <summary>
        /// CURR is also returned as CURRENCY so that the entity's CURRENCY property is filled from
        /// the stored currency.
        /// </summary>
        private const string SQL_SELECT_RECV_APPLICATION = "SELECT *, CURR as CURRENCY FROM ch_fee_recvapplication ";

        /// <summary>
        /// 按申请单号（或GID）取收费申请；没有时各字段为空
        /// </summary>
        public ChFeeRecvApplicationEntity GetModel(string tempBillNO)
        {
            // One value is tried both as bill number and as GID; null is sent as an empty string.
            return EntityRowMapper.ReadOne<ChFeeRecvApplicationEntity>(SQL_SELECT_RECV_APPLICATION + " WHERE BILLNO = @bill_no OR GID = @bill_no", new SqlParameter("@bill_no", tempBillNO ?? ""));
        }

        /// <summary>
        /// 按申请单号取公司的收费申请；没有时各字段为空
        /// </summary>
        public ChFeeRecvApplicationEntity GetModel(string tempBillNO, string tempCompanyID)
        {
            // An empty company id switches the company condition off, so the lookup then matches
            // on bill number alone.
            return EntityRowMapper.ReadOne<ChFeeRecvApplicationEntity>(SQL_SELECT_RECV_APPLICATION + " WHERE BILLNO = @bill_no AND (@company_id = '' OR COMPANYID = @company_id)",
                new SqlParameter("@bill_no", tempBillNO ?? ""), new SqlParameter("@company_id", tempCompanyID ?? ""));
        }

        /// <summary>
        /// 保存收费申请：新单号（RA+年月+顺序号），申请（币种CURR：只有美元时USD，否则RMB），费用明细，费用的申请金额
        /// </summary>
        /// <returns>1 成功，-1 失败（全部回滚）</returns>
        public int InsertFeeRecvApplication(IList<FeeDoEntity> tempFeeDoEntities, ChFeeRecvApplicationEntity tempApplication)
        {
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // GID and bill number are filled only when the caller left them empty, and
                    // both are settled before anything is written because the lines below carry
                    // the bill number.
                    if (string.IsNullOrEmpty(tempApplication.GID))
                        tempApplication.GID = Guid.NewGuid().ToString();
                    if (string.IsNullOrEmpty(tempApplication.BILLNO))
                        tempApplication.BILLNO = InvoiceDA.NewBillNO(tran, "ch_fee_recvapplication", "RA");
                    // DateTime.MinValue, the default of an unset DateTime, is read as unset and
                    // replaced with the local time of the running process.
                    if (tempApplication.APPLYTIME == DateTime.MinValue)
                        tempApplication.APPLYTIME = DateTime.Now;
                    // Only a USD-only application is USD: USD 100 with RMB 0 gives USD, USD 100
                    // with RMB 50 gives RMB, and both 0 gives RMB.
                    if (string.IsNullOrEmpty(tempApplication.CURRENCY))
                        tempApplication.CURRENCY = tempApplication.AMOUNTUSD != 0 && tempApplication.AMOUNTRMB == 0 ? "USD" : "RMB";
                    EntityRowMapper.InsertColumns("ch_fee_recvapplication", tempApplication, tran);
                    // The currency is written to CURR in a statement of its own inside the same
                    // transaction, since the entity calls it CURRENCY, as the select alias shows.
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, "UPDATE ch_fee_recvapplication SET CURR = @curr WHERE GID = @gid",
                        InvoiceDA.Parm("@curr", tempApplication.CURRENCY), new SqlParameter("@gid", tempApplication.GID));
                    foreach (FeeDoEntity feeDo in tempFeeDoEntities)
                    {
                        feeDo.BillNO = tempApplication.BILLNO;
                        InvoiceDA.InsertFeeDo(tran, feeDo);
                        // Each line raises ORDERAMOUNT of its own fee, so two lines on one fee add
                        // up: 30 and 20 raise it by 50.
                        InvoiceDA.AddFeeAmount(tran, "ORDERAMOUNT", feeDo.FeeID, feeDo.DoAmount);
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
        /// 审核驳回收费申请：申请置为驳回(6)，明细的申请金额从费用退回，明细置为删除
        /// </summary>
        /// <returns>1 成功，-1 失败（全部回滚）</returns>
        public int FeeRecvApplicationAuditReject(IList<FeeDoEntity> tempFeeDoEntities, string tempBillNO, string tempCompanyID)
        {
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // The caller's list, not the stored lines, drives the reversal, so it must
                    // hold the same FeeID and DoAmount values that were added when the application
                    // was saved.
                    foreach (FeeDoEntity feeDo in tempFeeDoEntities)
                        InvoiceDA.AddFeeAmount(tran, "ORDERAMOUNT", feeDo.FeeID, -feeDo.DoAmount);
                    // Lines are only flagged deleted and stamped with the server clock; they stay
                    // in ch_fee_do under the bill number.
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, "UPDATE ch_fee_do SET ISDELETED = 1, DELETETIME = GETDATE() WHERE BILLNO = @bill_no",
                        new SqlParameter("@bill_no", tempBillNO ?? ""));
                    // The company condition works as in GetModel: an empty company id matches the
                    // bill number in any company.
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text,
                        "UPDATE ch_fee_recvapplication SET BILLSTATUS = 6 WHERE BILLNO = @bill_no AND (@company_id = '' OR COMPANYID = @company_id)",
                        new SqlParameter("@bill_no", tempBillNO ?? ""), new SqlParameter("@company_id", tempCompanyID ?? ""));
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
