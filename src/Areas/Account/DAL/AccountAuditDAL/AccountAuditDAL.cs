/*
 * Moves a batch of fee records to a new status, as an audit, rejection or completion step. Audit
 * first reads each record's stored status through GetStoredStatus and checks it against the
 * transitions allowed for the requested status. If any record fails, it returns a failure before
 * anything is written. Only when every record passes does it look up the new status's display name
 * and update all records inside one transaction, so the batch changes together or not at all.
 * Failures are reported through the returned DBResult rather than thrown.
 */
using CalbeRo.Areas.Account.Models.Chfee_management;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;

namespace CalbeRo.Areas.Account.DAL.AccountAuditDAL
{
    public class AccountAuditDAL
    {
        #region 审核和驳回和取消审核

        /// <summary>
        /// 审核
        /// </summary>
        /// <param name="newStatus"></param>
        /// <param name="chfeeList"></param>
        /// <returns></returns>
        internal static DBResult Audit(int newStatus, List<C_Mmb> chfeeList)
        {
            DBResult result = new DBResult();
            Database db = DatabaseFactory.CreateDatabase();
            // A newStatus other than 2, 0, 6, 8 or 9 leaves statusAllowed true, so no transition
            // check is made for it. For example, newStatus 6 with stored status 2 passes, while
            // stored status 1 stops the whole batch.
            foreach (var chfee in chfeeList)
            {
                int oldStatus = GetStoredStatus(db, chfee.Feeid);
                bool statusAllowed = true;
                string feeid = chfee.Feeid;
                //检查状态的合法性
                if (newStatus == 2)
                {
                    //只有录入状态或驳回提交才能提交审核
                    statusAllowed = (oldStatus == 1 || oldStatus == 6);
                }
                else if (newStatus == 0)
                {
                    //只有显示[提交审核]的状态才能最终审核通过
                    statusAllowed = (oldStatus == 2);
                }
                else if (newStatus == 6)
                {
                    //只有显示[审核通过]或[提交审核]的状态才能点击驳回
                    statusAllowed = (oldStatus == 0 || oldStatus == 2);
                }
                else if (newStatus == 8 || newStatus == 9)
                {
                    //只有显示[审核通过]的状态才能点击审核完毕或者失败完毕
                    statusAllowed = (oldStatus == 0);
                }
                // The first record that fails ends the call with Success false and the message for
                // that target status, and no record in the batch is written.
                if (!statusAllowed)
                {
                    result.Success = false;
                    if (newStatus == 2)
                        result.Message = "只有在'录入状态'和'驳回提交'状态下才能提交审核操作";
                    else if (newStatus == 0)
                    {
                        result.Message = "只有在‘提交审核’状态下才能进行此操作";
                    }
                    else if (newStatus == 6)
                    {
                        result.Message = "只有在‘审核通过’或‘提交审核’状态下才能进行此操作";
                    }
                    else if (newStatus == 8 || newStatus == 9)
                    {
                        result.Message = "只有在‘审核通过’状态下才能进行此操作";
                    }
                    return result;
                }
            }
            // An empty chfeeList skips validation and still commits an empty transaction,
            // returning success.
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();
                try
                {
                    DbCommand cmd1 = db.GetSqlStringCommand("select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99024 and EnumValueID=@EnumValueID");
                    db.AddInParameter(cmd1, "@EnumValueID", DbType.Int32, newStatus);
                    // The label comes from enum type 99024 with LangId 0, is read before the
                    // transaction starts, and is returned in result.Data on success.
                    string newStatusName = Convert.ToString(db.ExecuteScalar(cmd1));
                    DbTransaction tran = conn.BeginTransaction();
                    try
                    {
                        foreach (var chfee in chfeeList)
                        {
                            DbCommand cmd = db.GetSqlStringCommand("update ch_fee_management set FeeStatus=@FeeStatus where Feeid=@Feeid");
                            db.AddInParameter(cmd, "@FeeStatus", DbType.Int32, newStatus);
                            db.AddInParameter(cmd, "@Feeid", DbType.String, chfee.Feeid);
                            db.ExecuteNonQuery(cmd, tran);
                        }
                        // The commit happens only after every update has run; an exception from
                        // any of them rolls back the whole batch.
                        tran.Commit();
                        result.Success = true;
                        result.Message = "提交成功";
                        result.Data = newStatusName;
                    }
                    catch (Exception ex)
                    {
                        tran.Rollback();
                        result.Success = false;
                        // MsChFeeDealException messages reach the caller unchanged, while any
                        // other error is replaced by a generic retry message, so other exception
                        // details are not returned.
                        if (ex is MsChFeeDealException)
                            result.Message = ex.Message;
                        else
                            result.Message = "执行提交发生未知错误，请重试";
                    }
                }
                finally
                {
                    conn.Close();
                }
            }



            return result;
        }

        /// <summary>
        /// Returns -1 when the Feeid has no row or a NULL status; since -1 matches no allowed
        /// source status, a missing record fails every checked transition.
        /// </summary>
        private static int GetStoredStatus(Database db, string feeid)
        {
            DbCommand cmd = db.GetSqlStringCommand("select FeeStatus from ch_fee_management where Feeid=@Feeid");
            db.AddInParameter(cmd, "@Feeid", DbType.String, feeid);
            object value = db.ExecuteScalar(cmd);
            if (value == null || value == DBNull.Value)
                return -1;
            return Convert.ToInt32(value);
        }
        #endregion
    }


    /// <summary>
    /// 特殊异常类
    /// </summary>
    class MsChFeeDealException : Exception
    {
        internal MsChFeeDealException(string message)
            : base(message)
        {
        }
    }
}
