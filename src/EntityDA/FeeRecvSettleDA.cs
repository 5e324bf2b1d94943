/*
 * Settles receipt applications by reusing FeePaySettleDA's internal steps inside a transaction
 * opened here. Each settlement writes a header with a DR bill number, then each application's
 * lines, link row and settled totals on ch_fee_recvapplication. SettleFeeRecvApplication settles
 * one application with lines chosen by the caller and may add extra fees and statements.
 * MergeRecvApplicationSettle settles several applications in full under one header. Both return 1
 * after commit and -1 after a rollback on any exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using CalbeRo.Models;
using WebSqlHelper;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// 数据访问类:按收费申请(ch_fee_recvapplication)结算（结算步骤见 FeePaySettleDA）
    /// </summary>
    public class FeeRecvSettleDA
    {
        /// <summary>
        /// 结算一张收费申请：结算单，给出的明细，另生成的费用和语句
        /// </summary>
        /// <returns>1 成功，-1 失败（全部回滚）</returns>
        public int SettleFeeRecvApplication(FeeSettlementEntity tempFeeSettlement, ChFeeRecvApplicationEntity tempApplication, IList<FeeDoEntity> tempFeeDoEntities,
            string tempCompanyID, string strUserID, IList<FeeEntity> tempAfterFees, ArrayList tempSqls)
        {
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // The header must be written first because SettleApplication stamps its BillNO
                    // on every line and its GID on the link row.
                    FeePaySettleDA.InsertSettlement(tran, tempFeeSettlement, strUserID, tempCompanyID, "DR");
                    // The caller's line list is used as given, so only those lines are settled.
                    // The application ends as 4 or 5 depending on whether their totals reach its
                    // applied amounts.
                    FeePaySettleDA.SettleApplication(tran, "ch_fee_recvapplication", tempFeeSettlement, tempApplication.GID, tempApplication.BILLNO, tempFeeDoEntities, strUserID);
                    // Extra fees and statements run after the settlement in the same transaction,
                    // so a failure in any of them undoes the whole settlement.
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

        /// <summary>
        /// 合并结算收费申请：一张结算单结算各申请的全部明细
        /// </summary>
        /// <returns>1 成功，-1 失败（全部回滚）</returns>
        public int MergeRecvApplicationSettle(IList<ChFeeRecvApplicationEntity> tempApplications, FeeSettlementEntity tempFeeSettlement, string tempCompanyID, string strUserID)
        {
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    FeePaySettleDA.InsertSettlement(tran, tempFeeSettlement, strUserID, tempCompanyID, "DR");
                    foreach (ChFeeRecvApplicationEntity app in tempApplications)
                        FeePaySettleDA.SettleApplication(tran, "ch_fee_recvapplication", tempFeeSettlement, app.GID, app.BILLNO, null, strUserID);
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
