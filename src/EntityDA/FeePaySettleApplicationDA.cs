/*
 * Handles payment applications in ch_fee_payapplication: lookups by GID or bill number, status
 * changes, and the transactional paths that create or settle an application. InsertApplication is
 * the shared writer: it fills in a missing GID and bill number and inserts the header. Then, for
 * each detail, it stamps the bill number, inserts the ch_fee_do row and records DoAmount against
 * ch_fee.ORDERAMOUNT. InsertFeePayApplication and PostSavedPaySettleRequest call it inside their
 * own transaction; the latter first builds the header from a saved run settlement and deletes that
 * settlement afterwards. SettleFeePayApplication hands its steps to FeePaySettleDA, and on every
 * path any exception rolls everything back and returns -1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using CalbeRo.Models;
using WebSqlHelper;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// 数据访问类:ch_fee_payapplication（付费申请）；申请的费用明细在 ch_fee_do（BILLNO 为申请单号），
    /// 申请中的金额记在 ch_fee.ORDERAMOUNT（结算步骤见 FeePaySettleDA）
    /// </summary>
    public class FeePaySettleApplicationDA
    {
        /// <summary>
        /// CURR is read back under the name CURRENCY, the name the entity uses, while the insert
        /// below writes the CURR column; the WHERE clause is appended by each lookup.
        /// </summary>
        private const string SQL_SELECT_PAY_APPLICATION = "SELECT GID,BILLNO,BILLSTATUS,CUSTOMERNAME,CHEQUEPAYABLE,SETTLETYPE,PAYABLETIME,CURR as CURRENCY,AMOUNTRMB,AMOUNTUSD,RATE,"
            + "APPLICANT,APPLYTIME,REMARK,CHEQUENUMREMARK,COMPANYID,SETTLERMB,SETTLEUSD,SETTLERATE,SETTLEUSER,SETTLETIME FROM ch_fee_payapplication ";

        /// <summary>
        /// 执行sql命令
        /// </summary>
        public DataSet GetDataSetBySql(string strSql)
        {
            // Runs the caller's text as given, with no parameters.
            return SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);
        }

        /// <summary>
        /// 在一个事务里执行各语句
        /// </summary>
        /// <returns>1 全部成功，-1 失败（全部回滚）</returns>
        public int alDo(ArrayList tempSqls)
        {
            // All statements in the list run, or none of them do; the transaction handling is
            // inside EntityRowMapper.ExecuteAll.
            return EntityRowMapper.ExecuteAll(tempSqls);
        }

        /// <summary>
        /// 按GID取付费申请；没有时各字段为空
        /// </summary>
        public FeePayApplicationEntity GetFeePayApplicationByGID(string tempPayApplicationID)
        {
            // A null id is sent as an empty string, not as DBNull.
            return EntityRowMapper.ReadOne<FeePayApplicationEntity>(SQL_SELECT_PAY_APPLICATION + " WHERE GID = @gid", new SqlParameter("@gid", tempPayApplicationID ?? ""));
        }

        /// <summary>
        /// 按申请单号取公司的付费申请；没有时各字段为空
        /// </summary>
        public FeePayApplicationEntity GetFeePayApplicationByBillNO(string tempBillNO, string tempCompanyID)
        {
            // When the company id is empty, @company_id = '' is true and the company filter is
            // off, so the bill number is looked up across all companies; otherwise the row must
            // also belong to that company.
            return EntityRowMapper.ReadOne<FeePayApplicationEntity>(SQL_SELECT_PAY_APPLICATION + " WHERE BILLNO = @bill_no AND (@company_id = '' OR COMPANYID = @company_id)",
                new SqlParameter("@bill_no", tempBillNO ?? ""), new SqlParameter("@company_id", tempCompanyID ?? ""));
        }

        /// <summary>
        /// 按GID取申请单号
        /// </summary>
        public string GetBillNoByPaySettleAppID(string tempPayApplicationID)
        {
            object obj = SqlHelper.ExecuteScalar(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                "SELECT BILLNO FROM ch_fee_payapplication WHERE GID = @gid", new SqlParameter("@gid", tempPayApplicationID ?? ""));
            // No row or a NULL BILLNO gives an empty string.
            return obj == null || obj == DBNull.Value ? "" : obj.ToString();
        }

        /// <summary>
        /// 改付费申请的状态
        /// </summary>
        /// <returns>改到的行数</returns>
        public int UpdatePayApplicationStatus(string tempBillNO, int tempBillStatus, string tempCompanyID)
        {
            // Uses the same empty-company rule as the lookup above; it returns the raw affected
            // count, 0 when nothing matched, not 1 or -1.
            return SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                "UPDATE ch_fee_payapplication SET BILLSTATUS = @bill_status WHERE BILLNO = @bill_no AND (@company_id = '' OR COMPANYID = @company_id)",
                new SqlParameter("@bill_status", tempBillStatus), new SqlParameter("@bill_no", tempBillNO ?? ""), new SqlParameter("@company_id", tempCompanyID ?? ""));
        }

        /// <summary>
        /// 重新提交被驳回(6)的付费申请：回到已提交(1)
        /// </summary>
        /// <returns>1 成功，-1 没有这样的申请</returns>
        public int PostRejectPaySettleApplication(string tempPayApplicationID)
        {
            // BILLSTATUS = 6 in the WHERE clause guards the change: an application in any other
            // status is left alone and -1 is returned. The apply time is reset to now.
            int rows = SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                "UPDATE ch_fee_payapplication SET BILLSTATUS = 1, APPLYTIME = GETDATE() WHERE GID = @gid AND BILLSTATUS = 6", new SqlParameter("@gid", tempPayApplicationID ?? ""));
            return rows > 0 ? 1 : -1;
        }

        /// <summary>
        /// 保存付费申请：新单号（PA+年月+顺序号），申请，费用明细，费用的申请金额
        /// </summary>
        /// <returns>1 成功，-1 失败（全部回滚）</returns>
        public int InsertFeePayApplication(IList<FeeDoEntity> tempFeeDoEntities, FeePayApplicationEntity tempApplication)
        {
            // Catches every Exception, not only SqlException, so a failure while numbering or
            // inserting details also rolls back.
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    InsertApplication(tran, tempApplication, tempFeeDoEntities);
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
        /// 把保存未确认的运费结算单(run_fee_settlement/run_fee_do)提交为付费申请
        /// </summary>
        /// <returns>1 成功，-1 失败（全部回滚）</returns>
        public int PostSavedPaySettleRequest(string tempPayApplicationID, string tempRunSettleID, string strUserID, string tempRemark, string tempCompanyID)
        {
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Reads the run settlement on the same transaction; when it is missing, the
                    // method rolls back explicitly and returns -1.
                    DataRow run = FeePaySettleDA.GetRunSettle(tran, tempRunSettleID);
                    if (run == null)
                    {
                        tran.Rollback();
                        return -1;
                    }
                    FeePayApplicationEntity app = new FeePayApplicationEntity();
                    app.GID = tempPayApplicationID;
                    // An application built from a saved settlement is created directly with
                    // BILLSTATUS 3.
                    app.BillStatus = 3;
                    app.CustomerName = run["CUSTOMERNAME"].ToString();
                    app.SettleType = FeePaySettleDA.ToInt(run["SETTLETYPE"]);
                    app.PayableTime = run["PAYABLETIME"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(run["PAYABLETIME"]);
                    app.AmountRMB = FeePaySettleDA.ToDecimal(run["AMOUNTRMB"]);
                    app.AmountUSD = FeePaySettleDA.ToDecimal(run["AMOUNTUSD"]);
                    // Currency is USD only when there is a USD amount and no RMB amount: RMB 0 and
                    // USD 500 gives "USD", RMB 100 and USD 500 gives "RMB", and both 0 gives
                    // "RMB".
                    app.CURRENCY = app.AmountUSD != 0 && app.AmountRMB == 0 ? "USD" : "RMB";
                    app.Rate = FeePaySettleDA.ToDecimal(run["RATE"]);
                    app.CHEQUENUMREMARK = run["CHEQUENUMREMARK"].ToString();
                    app.Applicant = strUserID;
                    // The caller's remark wins; a null or empty one falls back to the settlement's
                    // own remark.
                    app.Remark = string.IsNullOrEmpty(tempRemark) ? run["REMARK"].ToString() : tempRemark;
                    app.CompanyID = tempCompanyID;
                    IList<FeeDoEntity> feeDos = FeePaySettleDA.GetRunFeeDos(tran, tempRunSettleID, tempCompanyID);
                    // Every detail taken from the run settlement is set to Category 4 before it is
                    // inserted.
                    foreach (FeeDoEntity feeDo in feeDos)
                        feeDo.Category = 4;
                    InsertApplication(tran, app, feeDos);
                    // The saved settlement is deleted only after the application and its details
                    // are written, all in the same transaction, so a failure leaves the saved
                    // settlement in place.
                    FeePaySettleDA.DeleteRunSettle(tran, tempRunSettleID);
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
        /// 结算一张付费申请：结算单，给出的明细，另生成的费用和语句
        /// </summary>
        /// <returns>1 成功，-1 失败（全部回滚）</returns>
        public int SettleFeePayApplication(FeeSettlementEntity tempFeeSettlement, FeePayApplicationEntity tempApplication, IList<FeeDoEntity> tempFeeDoEntities,
            string tempCompanyID, string strUserID, IList<FeeEntity> tempAfterFees, ArrayList tempSqls)
        {
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // The settlement is inserted with "CR", then the application is settled
                    // against the given details, then the extra fees and statements are applied,
                    // all on one transaction.
                    FeePaySettleDA.InsertSettlement(tran, tempFeeSettlement, strUserID, tempCompanyID, "CR");
                    FeePaySettleDA.SettleApplication(tran, "ch_fee_payapplication", tempFeeSettlement, tempApplication.GID, tempApplication.BillNO, tempFeeDoEntities, strUserID);
                    FeePaySettleDA.InsertAfterFees(tran, tempAfterFees, tempSqls);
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

        private static void InsertApplication(SqlTransaction tran, FeePayApplicationEntity app, IList<FeeDoEntity> feeDos)
        {
            // A GID or BillNO the caller already set is kept; only empty ones are generated, and
            // the bill number is generated inside the same transaction.
            if (string.IsNullOrEmpty(app.GID))
                app.GID = Guid.NewGuid().ToString();
            if (string.IsNullOrEmpty(app.BillNO))
                app.BillNO = InvoiceDA.NewBillNO(tran, "ch_fee_payapplication", "PA");
            // ENTERTIME always comes from the server clock, while APPLYTIME comes from the entity
            // or from now when it is unset (MinValue).
            string strSql = "INSERT INTO ch_fee_payapplication(GID,BILLNO,BILLSTATUS,CUSTOMERNAME,CHEQUEPAYABLE,SETTLETYPE,PAYABLETIME,CURR,AMOUNTRMB,AMOUNTUSD,RATE,"
                + "APPLICANT,APPLYTIME,ENTERTIME,REMARK,CHEQUENUMREMARK,COMPANYID) VALUES(@gid,@bill_no,@bill_status,@customer_name,@cheque_payable,@settle_type,@payable_time,"
                + "@curr,@amount_rmb,@amount_usd,@rate,@applicant,@apply_time,GETDATE(),@remark,@cheque_num_remark,@company_id)";
            SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSql,
                new SqlParameter("@gid", app.GID), new SqlParameter("@bill_no", app.BillNO), new SqlParameter("@bill_status", app.BillStatus),
                InvoiceDA.Parm("@customer_name", app.CustomerName), InvoiceDA.Parm("@cheque_payable", app.ChequePayable), new SqlParameter("@settle_type", app.SettleType),
                InvoiceDA.Parm("@payable_time", app.PayableTime), InvoiceDA.Parm("@curr", app.CURRENCY), new SqlParameter("@amount_rmb", app.AmountRMB),
                new SqlParameter("@amount_usd", app.AmountUSD), new SqlParameter("@rate", app.Rate), InvoiceDA.Parm("@applicant", app.Applicant),
                InvoiceDA.Parm("@apply_time", app.ApplyTime == DateTime.MinValue ? DateTime.Now : app.ApplyTime), InvoiceDA.Parm("@remark", app.Remark),
                InvoiceDA.Parm("@cheque_num_remark", app.CHEQUENUMREMARK), InvoiceDA.Parm("@company_id", app.CompanyID));
            foreach (FeeDoEntity feeDo in feeDos)
            {
                // Each detail is stamped with the application's bill number before it is inserted;
                // this is what links it to the application.
                feeDo.BillNO = app.BillNO;
                InvoiceDA.InsertFeeDo(tran, feeDo);
                // Records the detail's DoAmount against the ORDERAMOUNT of the fee named by FeeID,
                // in the same transaction as the detail row.
                InvoiceDA.AddFeeAmount(tran, "ORDERAMOUNT", feeDo.FeeID, feeDo.DoAmount);
            }
        }
    }
}
