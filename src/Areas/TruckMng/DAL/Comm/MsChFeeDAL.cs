/*
 * Reads fee rows from ch_fee and ch_fee_do into model lists and moves a batch of fees to a new
 * FeeStatus. The read methods add an optional caller-supplied WHERE clause to a fixed SELECT. They
 * pass the text to a private mapper that builds one model per row. Audit first checks every fee's
 * current status against the target. For target 6 only, it then checks that no owning bill head or
 * voucher-linked fee is locked. Finally, inside one transaction, it re-reads and updates each fee
 * and recomputes FeeOpStatus on each affected bill head, and any failure there rolls back all of
 * those writes.
 */
using System;
using System.Data;
using System.Collections.Generic;
using CalbeRo.Areas.TruckMng.Models.Comm;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using HcUtility.Comm;
using System.Data.Common;

namespace CalbeRo.Areas.TruckMng.DAL.Comm
{
    /// <summary>
    /// 数据库访问类:费用
    /// </summary>
    public class MsChFeeDAL
    {
        /// <summary>
        /// Returns every ch_fee row matching strCondition, which is a raw SQL predicate without the
        /// WHERE keyword; an empty or whitespace-only string returns all rows. strCondition must
        /// not be null, because Trim is called on it. The *_Ref columns are display texts fetched
        /// by correlated subqueries, so a code with no match yields NULL, which the mapper turns
        /// into an empty string.
        /// </summary>
        public static List<MsChFee> GetDataList(string strCondition)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("GId,BsNo,FeeStatus,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99024 and EnumValueID=ch_fee.FeeStatus) as FeeStatus_Ref");
            strSql.Append(",FeeType,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=ch_fee.FeeType) as FeeType_Ref");
            strSql.Append(",FeeName,");
            strSql.Append("(select top 1 NAME from vMsTruckFeeType where NAME=ch_fee.FeeName) as FeeName_Ref");
            strSql.Append(",FeeDescription,CustomerType,CustomerName,");
            strSql.Append("(select CustName from vMsTruckClient where CustName=ch_fee.CustomerName) as CustomerName_Ref");
            strSql.Append(",Unit,UnitPrice,Quantity,Amount,Currency,ExChangerate,Reason");
            strSql.Append(",Remark,Commissionrate,Settlement,Invoice,OrderAmount,OrderInvoice,SubmitDate");
            strSql.Append(",Auditoperator,AuditDate,EnteroPerator,EnterDate,DebitNo,IsDebit,IsOpen");
            strSql.Append(",IsAdvancedpay,Sort,IsInvoice,FeeFrt,IsCrmOrderFee,AuditStatus,InvoiceNum");
            strSql.Append(",ChequeNum,WmsOutBsNo");
            strSql.Append(" from ch_fee  ");
            if (strCondition.Trim() != string.Empty)
            {
                strSql.Append(" where " + strCondition);
            }
            return SetData(strSql);
        }

        /// <summary>
        /// Runs the text as-is on the default configured database and maps each row by column name,
        /// so every column read here must appear in the caller's SELECT. NULL strings become empty
        /// strings. Only Invoice, SubmitDate, AuditDate and EnterDate are checked for DBNull, and
        /// they keep the model default when NULL; the other decimal columns must be non-null, since
        /// Convert.ToDecimal throws on DBNull.
        /// </summary>
        private static List<MsChFee> SetData(StringBuilder strSql)
        {
            List<MsChFee> Chfee = new List<MsChFee>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    MsChFee chFee = new MsChFee();

                    chFee.GId = Convert.ToString(reader["GId"]);
                    chFee.BsNo = Convert.ToString(reader["BsNo"]);
                    chFee.FeeStatus = Convert.ToDecimal(reader["FeeStatus"]);
                    chFee.FeeStatus_Ref = Convert.ToString(reader["FeeStatus_Ref"]);
                    chFee.FeeType = Convert.ToDecimal(reader["FeeType"]);
                    chFee.FeeType_Ref = Convert.ToString(reader["FeeType_Ref"]);
                    chFee.FeeName = Convert.ToString(reader["FeeName"]);
                    chFee.FeeName_Ref = Convert.ToString(reader["FeeName_Ref"]);
                    chFee.FeeDescription = Convert.ToString(reader["FeeDescription"]);
                    chFee.CustomerType = Convert.ToString(reader["CustomerType"]);
                    chFee.CustomerName = Convert.ToString(reader["CustomerName"]);
                    chFee.CustomerName_Ref = Convert.ToString(reader["CustomerName_Ref"]);
                    chFee.Unit = Convert.ToString(reader["Unit"]);
                    chFee.UnitPrice = Convert.ToDecimal(reader["UnitPrice"]);
                    chFee.Quantity = Convert.ToDecimal(reader["Quantity"]);
                    chFee.Amount = Convert.ToDecimal(reader["Amount"]);
                    chFee.Currency = Convert.ToString(reader["Currency"]);
                    chFee.ExChangerate = Convert.ToDecimal(reader["ExChangerate"]);
                    chFee.Reason = Convert.ToString(reader["Reason"]);
                    chFee.Remark = Convert.ToString(reader["Remark"]);
                    chFee.Commissionrate = Convert.ToDecimal(reader["Commissionrate"]);
                    chFee.Settlement = Convert.ToDecimal(reader["Settlement"]);
                    if (reader["Invoice"] != DBNull.Value) chFee.Invoice = Convert.ToDecimal(reader["Invoice"]);
                    chFee.OrderAmount = Convert.ToDecimal(reader["OrderAmount"]);
                    chFee.OrderInvoice = Convert.ToDecimal(reader["OrderInvoice"]);
                    if (reader["SubmitDate"] != DBNull.Value) chFee.SubmitDate = Convert.ToDateTime(reader["SubmitDate"]);
                    chFee.Auditoperator = Convert.ToString(reader["Auditoperator"]);
                    if (reader["AuditDate"] != DBNull.Value) chFee.AuditDate = Convert.ToDateTime(reader["AuditDate"]);
                    chFee.EnteroPerator = Convert.ToString(reader["EnteroPerator"]);
                    if (reader["EnterDate"] != DBNull.Value) chFee.EnterDate = Convert.ToDateTime(reader["EnterDate"]);
                    chFee.DebitNo = Convert.ToString(reader["DebitNo"]);
                    chFee.IsDebit = Convert.ToString(reader["IsDebit"]);
                    chFee.IsOpen = Convert.ToString(reader["IsOpen"]);
                    chFee.IsAdvancedpay = Convert.ToString(reader["IsAdvancedpay"]);
                    chFee.Sort = Convert.ToString(reader["Sort"]);
                    chFee.IsInvoice = Convert.ToString(reader["IsInvoice"]);
                    chFee.FeeFrt = Convert.ToString(reader["FeeFrt"]);
                    chFee.IsCrmOrderFee = Convert.ToString(reader["IsCrmOrderFee"]);
                    chFee.AuditStatus = Convert.ToDecimal(reader["AuditStatus"]);
                    chFee.InvoiceNum = Convert.ToString(reader["InvoiceNum"]);
                    chFee.ChequeNum = Convert.ToString(reader["ChequeNum"]);
                    chFee.WmsOutBsNo = Convert.ToString(reader["WmsOutBsNo"]);

                    Chfee.Add(chFee);
                }
                reader.Close();
            }
            return Chfee;
        }

        /// <summary>
        /// Moves every fee in chfeeList to newStatus, or none of them, and reports the outcome in a
        /// DBResult. Each fee's FeeStatus is taken as its expected current state: it drives the
        /// transition rules and is compared with the stored value inside the transaction. On
        /// success, result.Data holds the display name of newStatus. An empty list passes every
        /// check, commits an empty transaction and reports success.
        /// </summary>
        internal static DBResult Audit(int newStatus, List<MsChFee> chfeeList)
        {
            DBResult result = new DBResult();
            // Transition rules, checked before any database access: target 2 needs current 1 or 6,
            // target 0 needs 2, target 6 needs 0 or 2, and targets 8 and 9 need 0; any other
            // target passes. The first fee that breaks its rule ends the call. For example,
            // newStatus 6 with fees at 2 and 1 fails on the second fee, and nothing is written.
            foreach (MsChFee chfee in chfeeList)
            {
                decimal oldStatus = chfee.FeeStatus;
                bool statusAllowed = true;
                if (newStatus == 2)
                {
                    statusAllowed = oldStatus == (decimal)1 || oldStatus == (decimal)6;
                }
                else if (newStatus == 0)
                {
                    statusAllowed = oldStatus == (decimal)2;
                }
                else if (newStatus == 6)
                {
                    statusAllowed = oldStatus == (decimal)0 || oldStatus == (decimal)2;
                }
                else if (newStatus == 8 || newStatus == 9)
                {
                    statusAllowed = oldStatus == (decimal)0;
                }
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
            // Distinct bill numbers of the batch, in first-seen order, used both for the lock
            // check and for recomputing FeeOpStatus after the update.
            List<string> gidBSList = new List<string>();
            foreach (MsChFee chfee in chfeeList)
            {
                string bsNo = chfee.BsNo;
                if (!gidBSList.Contains(bsNo))
                {
                    gidBSList.Add(bsNo);
                }
            }
            Database db = DatabaseFactory.CreateDatabase();
            foreach (string gid in gidBSList)
            {
                string bsId = gid;
                // The bill-lock check applies only to target 6; other targets skip it. Bill
                // numbers starting with TMSBS are looked up in tValreRelBsHead and all others in
                // tValreRelPcHead, the same split SetBillFeeStatus uses. A missing head row
                // converts to an empty string, so only a stored "1" blocks.
                if (newStatus != 6) continue;
                String sqlString1 = string.Empty;
                if (bsId.StartsWith("TMSBS"))
                {
                    sqlString1 = "select FeeStatus from tValreRelBsHead where Gid=@gid";
                }
                else
                {
                    sqlString1 = "select FeeStatus from tValreRelPcHead where Gid=@gid";
                }
                DbCommand dbCommand1 = db.GetSqlStringCommand(sqlString1);
                db.AddInParameter(dbCommand1, "@gid", DbType.String, bsId);
                string feeStatus = Convert.ToString(db.ExecuteScalar(dbCommand1));
                if (feeStatus == "1")
                {
                    result.Success = false;
                    result.Message = "单据的费用已经锁定，不允许驳回费用";
                    return result;
                }
            }
            // Distinct fee GIds of the batch, used for the per-fee voucher check below, which also
            // runs only for target 6.
            List<string> gidFeeList = new List<string>();
            foreach (MsChFee chfee in chfeeList)
            {
                string goldFee = chfee.GId;
                if (!gidFeeList.Contains(goldFee))
                {
                    gidFeeList.Add(goldFee);
                }
            }
            foreach (string grid in gidFeeList)
            {
                string gfId = grid;
                if (newStatus != 6) continue;
                String sqlString1 = string.Empty;
                // Returns a row only for a fee whose BsNo contains XXH, giving 1 when ISVOU is 1
                // or ACCDATE holds a non-empty value, else 0. Fees of other bills return no row,
                // which converts to an empty string and never blocks.
                sqlString1 = "select case when ISVOU=1 or (ACCDATE<>'' and accdate is not null) then 1 else 0 end FeeStatus from ch_fee where bsno like '%XXH%' and Gid=@gid";
                DbCommand dbCommand1 = db.GetSqlStringCommand(sqlString1);
                db.AddInParameter(dbCommand1, "@gid", DbType.String, gfId);
                string feeStatus = Convert.ToString(db.ExecuteScalar(dbCommand1));
                if (feeStatus == "1")
                {
                    result.Success = false;
                    result.Message = "费用已经锁定或已生成凭证，不允许驳回或撤回";
                    return result;
                }
            }
            using (DbConnection dbcn = db.CreateConnection())
            {
                dbcn.Open();
                try
                {
                    // The display name of newStatus is read before the transaction begins. An
                    // exception here is not caught, so it leaves Audit as an exception, with the
                    // connection still closed by the finally block.
                    DbCommand dbCommand = db.GetSqlStringCommand("select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99024 and EnumValueID=@EnumValueID");
                    db.AddInParameter(dbCommand, "@EnumValueID", DbType.Int32, newStatus);
                    String feeStatus = Convert.ToString(db.ExecuteScalar(dbCommand));
                    // Every read and write from here on runs on this transaction, so the per-fee
                    // checks, the updates and the bill recalculation commit or roll back together.
                    DbTransaction cd = dbcn.BeginTransaction();
                    try
                    {
                        foreach (MsChFee chfee in chfeeList)
                        {
                            // Re-reads the stored status under the transaction. No row means the
                            // fee was never saved, and a value that differs from the caller's
                            // FeeStatus means it changed after loading. Both cases throw
                            // MsChFeeDealException, which also rolls back the fees already updated
                            // in this batch.
                            DbCommand selectCommand = db.GetSqlStringCommand("select FeeStatus from ch_fee where gid=@gid");
                            db.AddInParameter(selectCommand, "@gid", DbType.String, chfee.GId);
                            Object oldStatus = db.ExecuteScalar(selectCommand, cd);
                            if (oldStatus == null)
                            {
                                throw new MsChFeeDealException("'" + chfee.FeeName + "'数据还没有保存，不想允许提交，请保存后重试！");
                            }
                            if (Convert.ToInt32(oldStatus) != chfee.FeeStatus)
                            {
                                throw new MsChFeeDealException("'" + chfee.FeeName + "'费用状态已经改变，不想允许提交，请刷新后重试！");
                            }
                            // Auditdate is set to the server clock on every status change,
                            // whatever the target.
                            DbCommand updateCommand = db.GetSqlStringCommand("update ch_fee set FeeStatus=@FeeStatus, Auditdate=getdate() where gid=@gid");
                            db.AddInParameter(updateCommand, "@FeeStatus", DbType.Int32, newStatus);
                            db.AddInParameter(updateCommand, "@gid", DbType.String, chfee.GId);
                            db.ExecuteNonQuery(updateCommand, cd); ;
                        }
                        // Derives each bill's FeeOpStatus from the counts of all its fees after
                        // the update, not only those in the batch, and the first match wins. Any
                        // fee at 6 gives "3"; otherwise any fee at 0 gives "2"; otherwise any fee
                        // at 2 gives "1"; otherwise the head is left unchanged. Example: a bill
                        // whose fees are now at 0, 2 and 2 gets "2".
                        foreach (String gid in gidBSList)
                        {
                            string bsId = gid;
                            int noTjCount = GetFeeStatusRecordCount(db, bsId, 6, cd);
                            if (noTjCount > 0)
                            {
                                SetBillFeeStatus(bsId, "3", "update tValreRelBsHead set FeeOpStatus=@FeeOpStatus where gid=@gid", "update tValreRelPcHead set FeeOpStatus=@FeeOpStatus where gid=@gid", db, cd);
                                continue;
                            }
                            int tjCount = GetFeeStatusRecordCount(db, bsId, 0, cd);
                            if (tjCount > 0)
                            {
                                SetBillFeeStatus(bsId, "2", "update tValreRelBsHead set FeeOpStatus=@FeeOpStatus where gid=@gid", "update tValreRelPcHead set FeeOpStatus=@FeeOpStatus where gid=@gid", db, cd);
                                continue;
                            }
                            int lrCount = GetFeeStatusRecordCount(db, bsId, 2, cd);
                            if (lrCount > 0)
                            {
                                SetBillFeeStatus(bsId, "1", "update tValreRelBsHead set FeeOpStatus=@FeeOpStatus where gid=@gid", "update tValreRelPcHead set FeeOpStatus=@FeeOpStatus where gid=@gid", db, cd);
                            }
                        }
                        cd.Commit();
                        result.Success = true;
                        result.Message = "提交成功";
                        result.Data = feeStatus;
                    }
                    catch (Exception exp)
                    {
                        // Any exception in the transactional block rolls back every write. Only a
                        // MsChFeeDealException message reaches the caller; any other exception,
                        // including database errors, is replaced by a generic text.
                        cd.Rollback();
                        result.Success = false;
                        if (exp is MsChFeeDealException) result.Message = exp.Message;
                        else result.Message = "执行提交发生未知错误，请重试";
                    }
                }
                finally
                {
                    dbcn.Close();
                }
            }
            return result;
        }
        /// <summary>
        /// Writes feeOpStatus to the bill head whose gid is bsNo, choosing the Bs or Pc statement
        /// by the TMSBS prefix. It runs on the given transaction, so it commits together with the
        /// fee updates. A bsNo with no head row updates nothing and raises no error.
        /// </summary>
        private static void SetBillFeeStatus(string bsNo, string feeOpStatus, string updateBsBillSql, string updatePcBillSql, Database db, DbTransaction transaction)
        {
            string sqlString = string.Empty;
            if (bsNo.StartsWith("TMSBS"))
            {
                sqlString = updateBsBillSql;
            }
            else
            {
                sqlString = updatePcBillSql;
            }
            DbCommand updateBillFeeStatus = db.GetSqlStringCommand(sqlString);
            db.AddInParameter(updateBillFeeStatus, "@FeeOpStatus", DbType.String, feeOpStatus);
            db.AddInParameter(updateBillFeeStatus, "@gid", DbType.String, bsNo);
            db.ExecuteNonQuery(updateBillFeeStatus, transaction);

        }

        /// <summary>
        /// Counts all ch_fee rows of bill bsNo that are at feeStatus. Running on the transaction
        /// makes the status updates already made in it visible to the count.
        /// </summary>
        private static int GetFeeStatusRecordCount(Database db, string bsNo, int feeStatus, DbTransaction transaction)
        {
            DbCommand getBsFeeStatusRecordCount = db.GetSqlStringCommand("select count(*) from ch_fee where BsNo=@BsNo and FeeStatus=@FeeStatus");
            db.AddInParameter(getBsFeeStatusRecordCount, "@BsNo", DbType.String, bsNo);
            db.AddInParameter(getBsFeeStatusRecordCount, "@FeeStatus", DbType.Int32, feeStatus);
            int count = Convert.ToInt32(db.ExecuteScalar(getBsFeeStatusRecordCount, transaction));
            return count;
        }

        /// <summary>
        /// Returns ch_fee_do rows joined to their fee through feeid. Unlike GetDataList, an empty
        /// condition returns an empty list without querying. Because of the left join, a do-row
        /// without a matching fee comes back with NULL fee columns, which are mapped to empty
        /// strings.
        /// </summary>
        public static List<MsChFeeDo> GetChFeeDo(string condition)
        {
            StringBuilder strSql = new StringBuilder();

            strSql.Append(" select fd.gid,f.bsno,f.customername,f.feeid,f.feename,fd.Doamount,f.feetype, ");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=f.FeeType) as FeeType_Ref");
            strSql.Append(", fd.createtime from ch_fee_do fd ");
            strSql.Append(" left join ch_fee f on f.gid=fd.feeid   ");
            if (condition.Trim() != string.Empty)
            {
                strSql.Append(" where " + condition);
            }
            else
            {
                strSql.Clear();
                return new List<MsChFeeDo>();
            }
            return SetChFeeDo(strSql);
        }

        private static List<MsChFeeDo> SetChFeeDo(StringBuilder strSql)
        {
            List<MsChFeeDo> ChFeedo = new List<MsChFeeDo>();
            Database db = DatabaseFactory.CreateDatabase();
            // Every column is mapped to a string, so Doamount and createtime arrive as text
            // formatted with the current culture, and a NULL becomes an empty string.
            using (IDataReader reader = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (reader.Read())
                {
                    MsChFeeDo chFeedo = new MsChFeeDo();

                    chFeedo.Gid = Convert.ToString(reader["Gid"]);
                    chFeedo.bsno = Convert.ToString(reader["bsno"]);
                    chFeedo.customername = Convert.ToString(reader["customername"]);
                    chFeedo.feeid = Convert.ToString(reader["feeid"]);
                    chFeedo.feename = Convert.ToString(reader["feename"]);
                    chFeedo.Doamount = Convert.ToString(reader["Doamount"]);
                    chFeedo.feetype = Convert.ToString(reader["feetype"]);
                    chFeedo.createtime = Convert.ToString(reader["createtime"]);

                    ChFeedo.Add(chFeedo);
                }
                reader.Close();
            }
            return ChFeedo;

        }
    }

    /// <summary>
    /// Carries a message meant for the user; Audit throws it for row-level failures inside the
    /// transaction and passes its message through unchanged.
    /// </summary>
    class MsChFeeDealException : Exception
    {
        internal MsChFeeDealException(String message)
            : base(message)
        {
        }
    }
}
