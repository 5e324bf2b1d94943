/*
 * Reads and updates fee records in the ch_fee table and their linked ch_fee_do rows, and moves
 * fees through a numeric status workflow. GetDataList builds a SELECT string, adds visibility and
 * sort clauses, and passes it to SetData, which maps each row onto an MsChFee. Audit is the write
 * path. It checks every fee's current status, required fields and downstream records before any
 * update runs. It then updates each fee in its own transaction, using CanPass and CanRetract to
 * adjust the target status. Payable non-RMB fees with certain names also get an Import_Payment row
 * added or removed after each commit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using HcUtility.Comm;
using System.Data;
using CalbeRo.MvcShipping.DAL.MsBaseInfoDAL;
using CalbeRo.Areas.Import.Models.Comm;
using System.Data.Common;

namespace CalbeRo.Areas.Import.DAL.Comm
{
    /// <summary>
    /// All members are static and every call opens its own Database from DatabaseFactory, so
    /// nothing is held between calls.
    /// </summary>
    public class MsChFeeDAL
    {
        /// <summary>
        /// Convenience overload that passes an empty sort string, so the result falls back to
        /// ordering by the sort column.
        /// </summary>
        public static List<MsChFee> GetDataList(string strCondition, string USERID)
        {
            return GetDataList(strCondition, "", USERID);
        }
        /// <summary>
        /// strCondition is appended to the WHERE clause as raw SQL text, so it must already be a
        /// valid predicate over ch_fee columns and must not be null, because Trim is called on it.
        /// </summary>
        public static List<MsChFee> GetDataList(string strCondition, string sort, string USERID)
        {
            // When GetUserModuleEnable returns false for "modFeenotopen", rows are limited to
            // those with ISOPEN=0 or entered by this user.
            bool CanSeeOpen = MsBaseInfoDAL.GetUserModuleEnable("modFeenotopen", USERID);
            // Single quotes are doubled because the user id is embedded inside a quoted SQL
            // literal below; a null id becomes an empty string rather than throwing.
            string userId = (USERID ?? string.Empty).Replace("'", "''");

            StringBuilder strSql = new StringBuilder();
            strSql.Append("SELECT ");
            strSql.Append("GId,BsNo,FeeStatus,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99024 and EnumValueID=ch_fee.FeeStatus) as FeeStatus_Ref");
            strSql.Append(",FeeType,");
            strSql.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=ch_fee.FeeType) as FeeType_Ref");
            strSql.Append(",FeeName,");
            strSql.Append("(select NAME from vMsTruckFeeType where NAME=ch_fee.FeeName) as FeeName_Ref");
            strSql.Append(",FeeDescription,CustomerType,CustomerName,");
            strSql.Append("(select top 1 CustName from vMsTruckClient where CustName=ch_fee.CustomerName) as CustomerName_Ref");
            strSql.Append(",Unit,UnitPrice,Quantity,Amount,Currency,ExChangerate,Reason");
            strSql.Append(",Remark,Commissionrate,Settlement,Invoice,OrderAmount,OrderInvoice,SubmitDate");
            strSql.Append(",(select showname from [user] where gid=ch_fee.Auditoperator) Auditoperator,AuditDate,EnteroPerator,EnterDate,DebitNo,IsDebit");
            strSql.Append(",IsOpen,case IsOpen when '0' then '否' when 1 then '是' else '' end IsOpen_Ref");
            strSql.Append(",IsAdvancedpay,Sort,IsInvoice,FeeFrt,IsCrmOrderFee,AuditStatus,InvoiceNum");
            strSql.Append(",ChequeNum,WmsOutBsNo,accdate,voucherno");
            strSql.Append(",(select ShowName from [user] where GID=ch_fee.EnteroPerator) as OpName");
            strSql.Append(",dbo.F_SettlementDate(gid,1) SettlementDate ");
            strSql.Append(",CARGO_GID,(select name from import_cargo where gid=CARGO_GID) CARGO_NAME ");
            strSql.Append(" from ch_fee  ");
            // With no condition, the visibility filter is applied whether or not CanSeeOpen is
            // true, so an empty condition never returns other users' non-open fees.
            if (strCondition.Trim() != string.Empty)
            {
                if (!CanSeeOpen)
                {
                    // The caller's condition comes first and the visibility filter is joined with
                    // AND, so a condition containing a top-level OR should be parenthesised by the
                    // caller to keep the filter effective.
                    strSql.Append(" where " + strCondition + " and (ISOPEN=0 or EnteroPerator='" + userId + "')");
                }
                else
                    strSql.Append(" where " + strCondition);
            }
            else
            {
                // For example, USERID "ab'c" yields EnteroPerator='ab''c' here.
                strSql.Append(" where (ISOPEN=0 or EnteroPerator='" + userId + "')");
            }

            // Getsortstring turns the client sort argument into an ORDER BY fragment; an empty
            // result falls back to the sort column so the order is always deterministic.
            string sortstr = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            if (!string.IsNullOrEmpty(sortstr))
            { strSql.Append(" order by " + sortstr); }
            else
            {
                strSql.Append(" order by sort");
            }

            // The column aliases built above must match the names SetData reads, or the reader
            // lookup throws at runtime.
            return SetData(strSql);
        }

        /// <summary>
        /// Runs the SQL text unparameterised and materialises every row. The reader is disposed by
        /// the using block even if a conversion throws midway.
        /// </summary>
        private static List<MsChFee> SetData(StringBuilder strSql)
        {
            List<MsChFee> List = new List<MsChFee>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    //创建对象
                    MsChFee model = new MsChFee();
                    model.GId = Convert.ToString(dr["GId"]);
                    model.BsNo = Convert.ToString(dr["BsNo"]);
                    // Convert.ToDecimal throws on DBNull, so the unguarded numeric columns here
                    // and below must be non-null in every returned row; string columns read DBNull
                    // as an empty string.
                    model.FeeStatus = Convert.ToDecimal(dr["FeeStatus"]);
                    model.FeeStatus_Ref = Convert.ToString(dr["FeeStatus_Ref"]);
                    model.FeeType = Convert.ToDecimal(dr["FeeType"]);
                    model.FeeType_Ref = Convert.ToString(dr["FeeType_Ref"]);
                    model.FeeName = Convert.ToString(dr["FeeName"]);
                    model.FeeName_Ref = Convert.ToString(dr["FeeName_Ref"]);
                    model.FeeDescription = Convert.ToString(dr["FeeDescription"]);
                    model.CustomerType = Convert.ToString(dr["CustomerType"]);
                    model.CustomerName = Convert.ToString(dr["CustomerName"]);
                    model.CustomerName_Ref = Convert.ToString(dr["CustomerName_Ref"]);
                    model.Unit = Convert.ToString(dr["Unit"]);
                    model.UnitPrice = Convert.ToDecimal(dr["UnitPrice"]);
                    model.Quantity = Convert.ToDecimal(dr["Quantity"]);
                    model.Amount = Convert.ToDecimal(dr["Amount"]);
                    model.Currency = Convert.ToString(dr["Currency"]);
                    model.ExChangerate = Convert.ToDecimal(dr["ExChangerate"]);
                    model.Reason = Convert.ToString(dr["Reason"]);
                    model.Remark = Convert.ToString(dr["Remark"]);
                    model.Commissionrate = Convert.ToDecimal(dr["Commissionrate"]);
                    model.Settlement = Convert.ToDecimal(dr["Settlement"]);
                    // Invoice and the date columns are guarded, so a NULL leaves the model's
                    // default value instead of throwing.
                    if (dr["Invoice"] != DBNull.Value) model.Invoice = Convert.ToDecimal(dr["Invoice"]);
                    model.OrderAmount = Convert.ToDecimal(dr["OrderAmount"]);
                    model.OrderInvoice = Convert.ToDecimal(dr["OrderInvoice"]);
                    if (dr["SubmitDate"] != DBNull.Value) model.SubmitDate = Convert.ToDateTime(dr["SubmitDate"]);
                    model.Auditoperator = Convert.ToString(dr["Auditoperator"]);
                    if (dr["AuditDate"] != DBNull.Value) model.AuditDate = Convert.ToDateTime(dr["AuditDate"]);
                    model.EnteroPerator = Convert.ToString(dr["EnteroPerator"]);
                    if (dr["EnterDate"] != DBNull.Value) model.EnterDate = Convert.ToDateTime(dr["EnterDate"]);
                    model.DebitNo = Convert.ToString(dr["DebitNo"]);
                    model.IsDebit = Convert.ToString(dr["IsDebit"]);
                    model.IsOpen = Convert.ToString(dr["IsOpen"]);
                    model.IsOpen_Ref = Convert.ToString(dr["IsOpen_Ref"]);
                    model.IsAdvancedpay = Convert.ToString(dr["IsAdvancedpay"]);
                    model.Sort = Convert.ToString(dr["Sort"]);
                    model.IsInvoice = Convert.ToString(dr["IsInvoice"]);
                    model.FeeFrt = Convert.ToString(dr["FeeFrt"]);
                    model.IsCrmOrderFee = Convert.ToString(dr["IsCrmOrderFee"]);
                    model.AuditStatus = Convert.ToDecimal(dr["AuditStatus"]);
                    model.InvoiceNum = Convert.ToString(dr["InvoiceNum"]);
                    model.ChequeNum = Convert.ToString(dr["ChequeNum"]);
                    model.WmsOutBsNo = Convert.ToString(dr["WmsOutBsNo"]);
                    model.ACCDATE = Convert.ToString(dr["ACCDATE"]);
                    model.VOUCHERNO = Convert.ToString(dr["VOUCHERNO"]);
                    model.OpName = Convert.ToString(dr["OpName"]);
                    model.CARGO_GID = Convert.ToString(dr["CARGO_GID"]);
                    model.CARGO_NAME = Convert.ToString(dr["CARGO_NAME"]);

                    List.Add(model);
                }
                dr.Close();
            }
            return List;
        }


        /// <summary>
        /// Returns a DBResult whose Data is the list of NewStatusmb entries. The checks run in
        /// fixed phases: status transition, completeness, lock and downstream records, then per-fee
        /// updates. All checks finish for the whole list before any row is written. CanDo is
        /// compared with the literal string "True" to bypass the CanPass and CanRetract
        /// adjustments.
        /// </summary>
        internal static DBResult Audit(int newStatus, List<MsChFee> chfeeList, string USERID, string CanDo)
        {
            DBResult result = new DBResult();
            List<NewStatusmb> newStatuslist = new List<NewStatusmb>();
            result.Data = newStatuslist;

            //判断数据状态是否正确
            foreach (MsChFee model in chfeeList)
            {
                MsChFee msChFee = model;
                decimal oldStatus = msChFee.FeeStatus;
                // Any target status not listed below keeps dealable true, so such a value skips
                // the transition check entirely.
                bool dealable = true;
                if (newStatus == 2)	//提交
                {
                    // Submit (2) is allowed from status 1 or 6; for example, a fee at 0 fails here
                    // and the whole call returns before any update.
                    dealable = (oldStatus == 1) || (oldStatus == 6);
                }
                else if (newStatus == 0)	//审核
                {
                    dealable = (oldStatus == 2);
                }
                else if (newStatus == 6)	//驳回
                {
                    dealable = oldStatus == 0 || oldStatus == 2;
                }
                else if (newStatus == 8 || newStatus == 9)	//审批(结算)
                {
                    dealable = (oldStatus == 0);
                }
                else if (newStatus == 10)	//申请融资
                {
                    dealable = oldStatus == 0 || oldStatus == 1 || oldStatus == 2;
                }

                // The first fee that fails decides the message and nothing in the list is updated,
                // because this loop runs before any write.
                if (!dealable)
                {
                    result.Success = false;
                    if (newStatus == 2)	//提交
                    {
                        result.Message = "只有在'录入状态'和'驳回提交'状态下才能进行 提交审核 操作";
                    }
                    else if (newStatus == 0)	//审核
                    {
                        result.Message = "只有在‘提交审核’状态下才能进行 审核通过 操作";
                    }
                    else if (newStatus == 6)	//驳回
                    {
                        result.Message = "只有在‘审核通过’或‘提交审核’状态下才能进行 驳回提交 操作";
                    }
                    else if (newStatus == 8 || newStatus == 9)	//审批(结算)
                    {
                        result.Message = "只有在‘审核通过’状态下才能进行 结算 操作";

                    }
                    else if (newStatus == 10)	//申请融资
                    {
                        result.Message = "只有在‘审核通过’或‘提交审核’或‘录入状态’状态下才能进行 提交融资 操作";
                    }

                    return result;
                }
            }

            List<string> BsNoArray = new List<string>();
            foreach (MsChFee model in chfeeList)
            {
                MsChFee msChFee = model;
                string BsNo = msChFee.BsNo;
                if (!BsNoArray.Contains(BsNo))
                {
                    BsNoArray.Add(BsNo);
                }
            }

            // One Database instance serves the pre-checks and the update connection below;
            // CanPass, CanRetract and the Import_Payment helpers create their own.
            Database db = DatabaseFactory.CreateDatabase();

            //判断数据完整性
            if (newStatus != 6)
            {
                // Rejection (6) skips this check so incomplete fees can still be sent back; every
                // other target needs a name, a customer, a non-zero amount, a currency and a
                // non-zero rate.
                foreach (MsChFee model in chfeeList)
                {
                    MsChFee msChFee = model;
                    if (msChFee.FeeName == "" || msChFee.CustomerName == "" || msChFee.Amount == 0 || msChFee.Currency == "" || msChFee.ExChangerate == 0)
                    {
                        result.Success = false;
                        result.Message = "费用名称，结算对象，金额，币别，汇率都必须填写。";
                        return result;
                    }
                }

            }

            // GIDs are deduplicated so each fee's lock and downstream checks run once even if it
            // appears twice in the list.
            List<string> GIDarray = new List<string>();
            foreach (MsChFee model in chfeeList)
            {
                MsChFee msChFee = model;
                string GID = msChFee.GId;
                if (!GIDarray.Contains(GID))
                {
                    GIDarray.Add(GID);
                }
            }
            foreach (string GID in GIDarray)
            {
                string gid = GID;
                if (newStatus == 6)
                {
                    string _sql = string.Empty;
                    // For fees whose bsno contains XXH, a voucher flag or a non-empty accounting
                    // date makes the query return 1, which blocks rejection; fees not matching the
                    // filter return no row, which converts to an empty string and passes.
                    _sql = "select case when ISVOU=1 or (ACCDATE<>'' and accdate is not null) ";
                    _sql += " then 1 else 0 end FeeStatus from ch_fee where bsno like '%XXH%' and Gid=@gid";
                    DbCommand _dbcmd = db.GetSqlStringCommand(_sql);
                    db.AddInParameter(_dbcmd, "@gid", DbType.String, gid);
                    string _feestatus = Convert.ToString(db.ExecuteScalar(_dbcmd));
                    if (_feestatus == "1") { result.Success = false; result.Message = "费用已经锁定或已生成凭证，不允许驳回或撤回"; return result; }
                }
                if (newStatus == 6)
                {
                    string _sql = string.Empty;
                    // Only ch_fee_do rows not flagged deleted and in categories 4, 5 or 6 count;
                    // one such row blocks rejection.
                    _sql = " select isnull(count(*),0) from ch_fee_do where FEEID=@gid and (isdeleted is null or isdeleted=0) ";
                    _sql += @" and CATEGORY in (4,5,6) ";
                    DbCommand _dbcmd = db.GetSqlStringCommand(_sql);
                    db.AddInParameter(_dbcmd, "@gid", DbType.String, gid);
                    var doStatus = Convert.ToInt32(db.ExecuteScalar(_dbcmd));
                    if (doStatus > 0) { result.Success = false; result.Message = "费用已经进入申请流程，不允许驳回或撤回"; return result; }
                }
            }

            // This check runs for every target status, not only rejection: a fee of type 1 or 2
            // with any ch_fee_do row not flagged deleted stops the whole call with the message for
            // its type.
            foreach (MsChFee model in chfeeList)
            {
                MsChFee msChFee = model;
                string GID = msChFee.GId;
                decimal feetype = msChFee.FeeType;
                // Each type joins a different application table; the count only includes ch_fee_do
                // rows that join to the fee.
                if (feetype == 1)
                {
                    string _sql = string.Empty;
                    _sql = "select count(cfd.gid) _count from ch_fee c ";
                    _sql += "left join ch_fee_do cfd on cfd.feeid=c.gid ";
                    _sql += " left join ch_fee_recvapplication cfp on cfp.applicant=cfd.gid ";
                    _sql += " where c.gid=@gid ";
                    _sql += " and (cfd.isdeleted<>1 or cfd.isdeleted is null) ";
                    DbCommand _dbcmd = db.GetSqlStringCommand(_sql);
                    db.AddInParameter(_dbcmd, "@gid", DbType.String, GID);
                    Int16 doStatus = Convert.ToInt16(db.ExecuteScalar(_dbcmd));
                    if (doStatus > 0) { result.Success = false; result.Message = "费用已经处于收费申请流程，不允许驳回或撤回"; return result; }
                }
                else if (feetype == 2)
                {
                    string _sql = string.Empty;
                    _sql = "select count(cfd.gid) _count from ch_fee c ";
                    _sql += "left join ch_fee_do cfd on cfd.feeid=c.gid ";
                    _sql += " left join ch_fee_payapplication cfp on cfp.applicant=cfd.gid ";
                    _sql += " where c.gid=@gid ";
                    _sql += " and (cfd.isdeleted<>1 or cfd.isdeleted is null) ";
                    DbCommand _dbcmd = db.GetSqlStringCommand(_sql);
                    db.AddInParameter(_dbcmd, "@gid", DbType.String, GID);
                    Int16 doStatus = Convert.ToInt16(db.ExecuteScalar(_dbcmd));
                    if (doStatus > 0) { result.Success = false; result.Message = "费用已经处于付费申请流程，不允许驳回或撤回"; return result; }
                }
                
            }
            // Only the audit target also writes Auditoperator; every other target just sets the
            // status and stamps Auditdate.
            string sql = "update ch_fee set FeeStatus=@FeeStatus, Auditdate=getdate() where gid=@gid";
            if (newStatus == 0) //审核
            {
                sql = "update ch_fee set FeeStatus=@FeeStatus,Auditoperator=@Auditoperator, Auditdate=getdate() where gid=@gid";
            }
            // The connection is always closed in the finally block; each fee gets its own
            // transaction on it, so fees committed before a later failure stay committed.
            using (DbConnection conn = db.CreateConnection())
            {
                conn.Open();

                //开启事务
                try
                {

                    result.Success = true;

                    //执行状态调整
                    foreach (MsChFee model in chfeeList)
                    {
                        MsChFee msChFee = model;

                        try
                        {
                            // The transaction covers only the status re-read and the update for
                            // this fee; the enum lookup and the Import_Payment writes run outside
                            // it.
                            var trans = conn.BeginTransaction();

                            // Re-reads the stored status inside the transaction so a concurrent
                            // change since the list was loaded is caught before writing.
                            DbCommand dbCommand = db.GetSqlStringCommand("select FeeStatus from ch_fee where gid=@gid");
                            db.AddInParameter(dbCommand, "@gid", DbType.String, msChFee.GId);
                            Object oldStatus = db.ExecuteScalar(dbCommand, trans);
                            var newStatusTmp = 1;//提交、审核、驳回
                            var ispass = false;
                            // Without the CanDo override, a submit becomes status 0 at once when
                            // CanPass holds; otherwise it stays 2.
                            if (CanDo != "True" && newStatus == 2)
                            {
                                ispass = CanPass(msChFee);
                                if (ispass)
                                {
                                    newStatusTmp = 0;
                                }
                                else { newStatusTmp = newStatus; }
                            }
                            else
                                newStatusTmp = newStatus;

                            bool isRetract = false;
                            // Without the override, rejecting a fee already at 0 is applied as 6
                            // only if CanRetract holds; otherwise the fee is rewritten as 0, so
                            // the update still runs and refreshes Auditdate.
                            if (CanDo != "True" && msChFee.FeeStatus == Convert.ToDecimal(0) && newStatus == 6)
                            {
                                isRetract = CanRetract(msChFee);
                                if (isRetract)
                                {
                                    newStatusTmp = 6;
                                }
                                else { newStatusTmp = 0; }
                            }
                            // Looks up the display name of the final status for the client; the
                            // entry is added to the result list before the concurrency checks, so
                            // a fee that then fails still has an entry.
                            DbCommand dbCommandNewStatusmb = db.GetSqlStringCommand("select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99024 and EnumValueID=@EnumValueID");
                            db.AddInParameter(dbCommandNewStatusmb, "@EnumValueID", DbType.Int32, newStatusTmp);
                            string NewStatusRef = Convert.ToString(db.ExecuteScalar(dbCommandNewStatusmb));
                            NewStatusmb A = new NewStatusmb(); A.NewStatus = Convert.ToString(newStatusTmp); A.NewStatusRef = NewStatusRef;
                            newStatuslist.Add(A);
                            // A missing row means the fee was never saved; a stored status
                            // different from the model's means someone changed it. Both throw
                            // MsChFeeDealException so their message reaches the caller.
                            if (oldStatus == null)
                            {
                                throw new MsChFeeDealException("'" + msChFee.FeeName + "'数据还没有保存，不想允许提交，请保存后重试！");
                            }
                            else if (Convert.ToInt32(oldStatus) != msChFee.FeeStatus)
                            {
                                throw new MsChFeeDealException("'" + msChFee.FeeName + "'费用状态已经改变，不想允许提交，请刷新后重试！");
                            }

                            DbCommand cmd = db.GetSqlStringCommand(sql);
                            db.AddInParameter(cmd, "@FeeStatus", DbType.Int32, newStatusTmp);
                            db.AddInParameter(cmd, "@gid", DbType.String, msChFee.GId);
                            // The operator parameter is added whenever the resulting status is 0,
                            // including auto-passed submits and refused retracts; only the audit
                            // statement names it.
                            if (newStatusTmp == 0)
                            {
                                db.AddInParameter(cmd, "@Auditoperator", DbType.String, USERID);
                            }
                            db.ExecuteNonQuery(cmd, trans);
                            // The commit happens before the Import_Payment changes, so those run
                            // under no transaction and a failure there is still reported through
                            // the catch below.
                            trans.Commit();
                            // The condition uses the requested status, not the adjusted one, so a
                            // submit that CanPass moved straight to 0 still inserts the record.
                            if (msChFee.FeeType == 2 && newStatus == 2 && msChFee.Currency != "RMB" && (msChFee.FeeName=="预付款" || msChFee.FeeName=="尾款" || msChFee.FeeName == "购货款")) //提交进入入账锁
                            {
                                InsertRecord(msChFee, USERID);
                            }
                            // Rejection removes the record by fee gid, mirroring the insert on
                            // submit; the same type, currency and name filter applies to both.
                            if (msChFee.FeeType == 2 && newStatus == 6 && msChFee.Currency != "RMB" && (msChFee.FeeName == "预付款" || msChFee.FeeName == "尾款" || msChFee.FeeName == "购货款"))//驳回退出入账锁，锁定金额
                            {
                                DeleteRecord(msChFee.GId);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Known workflow errors pass their own message through; any other
                            // exception is replaced by a generic message.
                            result.Success = false;
                            if (ex is MsChFeeDealException)
                                result.Message = ex.Message;
                            else
                                result.Message = "执行提交发生未知错误，请重试";
                        }

                        // The loop stops at the first failing fee; on success the message and Data
                        // are reset after each fee, so they reflect the last one processed.
                        if (!result.Success)
                        {
                            break;
                        }
                        else
                        {
                            result.Message = "提交成功";
                            result.Data = newStatuslist;
                        }
                    }
                }
                finally
                {
                    conn.Close();
                }
            }

            return result;
        }

        private static void SetBillFeeStatus(string bsNo, string feeOpStatus, string updateBsBillSql, string updatePcBillSql, Database db, DbTransaction transaction)
        {
            string transactionString = string.Empty;
            if (bsNo.StartsWith("TMSBS"))
            {
                transactionString = updateBsBillSql;
            }
            else
            {
                transactionString = updatePcBillSql;
            }
            DbCommand updateBillCommand = db.GetSqlStringCommand(transactionString);
            db.AddInParameter(updateBillCommand, "@FeeOpStatus", DbType.String, feeOpStatus);
            db.AddInParameter(updateBillCommand, "@gid", DbType.String, bsNo);
            db.ExecuteNonQuery(updateBillCommand, transaction);
        }

        /// <summary>
        /// Counts the fees of one business number that are in a given status. It runs on the
        /// caller's transaction so it sees that transaction's uncommitted changes.
        /// </summary>
        private static int GetFeeStatusRecordCount(Database db, string bsNo, int feeStatus, DbTransaction transaction)
        {
            DbCommand _getRecordCommand = db.GetSqlStringCommand("select count(*) from ch_fee where BsNo=@BsNo and FeeStatus=@FeeStatus");
            db.AddInParameter(_getRecordCommand, "@BsNo", DbType.String, bsNo);
            db.AddInParameter(_getRecordCommand, "@FeeStatus", DbType.Int32, feeStatus);
            int reuslt = Convert.ToInt32(db.ExecuteScalar(_getRecordCommand, transaction));
            return reuslt;
        }

        /// <summary>
        /// Compares the receivable total (ys) and payable total (yf) of fees that share this fee's
        /// code_fee group and business number, counting only statuses 0, 8, 9, 10 and 11. The
        /// result is true when the totals balance within 0.1 once this fee's Amount times
        /// ExChangerate is added.
        /// </summary>
        public static bool CanPass(MsChFee msChFee)
        {
            StringBuilder sb = new StringBuilder();
            // Each sum is wrapped in isnull so a group with no matching fees gives 0 rather than
            // NULL, which Convert.ToDecimal would reject.
            sb.Append("select isnull(( select sum(amount)  from ch_fee where feename in(");
            sb.Append(" select name from code_fee where FEEGROUP=(select FEEGROUP from code_fee where name=@FeeName)");
            sb.Append(" ) and feetype=1 and feestatus in(0,8,9,10,11)");
            sb.Append(" and bsno=@BsNo),0) ys");
            sb.Append(" ,isnull(( select sum(amount) from ch_fee where feename in(");
            sb.Append(" select name from code_fee where FEEGROUP=(select FEEGROUP from code_fee where name=@FeeName)");
            sb.Append(" ) and feetype=2 and feestatus in(0,8,9,10,11)");
            sb.Append(" and bsno=@BsNo),0) yf");
            sb.Append(" ,isnull((select feegroup from code_fee where name=@FeeName ),'') feegroup");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(sb.ToString());
            db.AddInParameter(cmd, "@FeeName", DbType.String, msChFee.FeeName ?? string.Empty);
            db.AddInParameter(cmd, "@BsNo", DbType.String, msChFee.BsNo ?? string.Empty);
            decimal ys = 0;
            decimal yf = 0;
            // If code_fee has no group for the fee name, the query returns an empty string and
            // this default is kept.
            string feegroup = "其他";
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                while (dr.Read())
                {
                    ys = Convert.ToDecimal(dr["ys"]);
                    yf = Convert.ToDecimal(dr["yf"]);
                    if (Convert.ToString(dr["feegroup"]) != "")
                    {
                        feegroup = Convert.ToString(dr["feegroup"]);
                    }
                }
                dr.Close();
            }
            // Fees in the group named 融资款 never pass automatically.
            if (feegroup == "融资款")
            {
                return false;
            }
            if (msChFee.FeeType == 1)
            {
                // Receivable case: for example, ys 100, yf 200, Amount 50 and rate 2 give 100 +
                // 100 = 200 >= 199.9, so the result is true.
                if ((ys + Convert.ToDecimal(msChFee.Amount) * Convert.ToDecimal(msChFee.ExChangerate)) >= (yf - 0.1m))
                {
                    return true;
                }
                return false;
            }
            // Any type other than 1 is treated as payable: for example, ys 300, yf 200, Amount 50
            // and rate 2 give 300 >= 200 + 100 - 0.1 = 299.9, so the result is true.
            if (ys >= (yf + Convert.ToDecimal(msChFee.Amount) * Convert.ToDecimal(msChFee.ExChangerate) - 0.1m))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Uses the same group totals as CanPass and decides whether an audited fee may return to
        /// status 6. Here this fee's Amount is subtracted from yf without the exchange rate, and a
        /// 0.1 margin is added.
        /// </summary>
        public static bool CanRetract(MsChFee msChFee)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("select isnull(( select sum(amount)  from ch_fee where feename in(");
            sb.Append(" select name from code_fee where FEEGROUP=(select FEEGROUP from code_fee where name=@FeeName)");
            sb.Append(" ) and feetype=1 and feestatus in(0,8,9,10,11)");
            sb.Append(" and bsno=@BsNo),0) ys");
            sb.Append(" ,isnull(( select sum(amount) from ch_fee where feename in(");
            sb.Append(" select name from code_fee where FEEGROUP=(select FEEGROUP from code_fee where name=@FeeName)");
            sb.Append(" ) and feetype=2 and feestatus in(0,8,9,10,11)");
            sb.Append(" and bsno=@BsNo),0) yf");
            sb.Append(" ,isnull((select feegroup from code_fee where name=@FeeName ),'') feegroup");
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(sb.ToString());
            db.AddInParameter(cmd, "@FeeName", DbType.String, msChFee.FeeName ?? string.Empty);
            db.AddInParameter(cmd, "@BsNo", DbType.String, msChFee.BsNo ?? string.Empty);
            decimal ys = 0;
            decimal yf = 0;
            string feegroup = "其他";
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                while (dr.Read())
                {
                    ys = Convert.ToDecimal(dr["ys"]);
                    yf = Convert.ToDecimal(dr["yf"]);
                    if (Convert.ToString(dr["feegroup"]) != "")
                    {
                        feegroup = Convert.ToString(dr["feegroup"]);
                    }
                }
                dr.Close();
            }
            // In the group named 融资款 the fee type is ignored and only the balance rule below
            // decides.
            if (feegroup == "融资款")
            {
                // For example, ys 100, yf 150 and Amount 60 give 100 >= 150 - 60 + 0.1 = 90.1, so
                // the result is true.
                if (ys >= (yf - msChFee.Amount + 0.1m))
                {
                    return true;
                }
                return false;
            }
            // Payable fees outside that group can always be retracted; receivable fees must
            // satisfy the same balance rule.
            if (msChFee.FeeType == 2) { return true; }
            if (ys >= (yf - msChFee.Amount + 0.1m))
            {
                return true;
            }
            return false;
        }

        #region 付款、收款锁定金额关联操作
        /// <summary>
        /// Creates the Import_Payment row for one fee and returns the affected-row count from
        /// ExecuteNonQuery; the Audit caller ignores that count.
        /// </summary>
        private static int InsertRecord(MsChFee msChFee, string USERID)
        {
            StringBuilder sb = new StringBuilder();
            // The delete and insert run as one batch keyed on the fee gid, so repeating a submit
            // replaces the row instead of adding a duplicate.
            sb.Append(" delete from Import_Payment where gid=@gid ");
            sb.Append(" Insert into Import_Payment (gid,amount,CURRENCY,op,buyer,seller,remark,CREATETIME,PAYTIME,FEENAME) ");
            sb.Append(" (select cf.gid ,cf.AMOUNT,cf.currency,@op,M.buyer,cf.CUSTOMERNAME,'',getdate() createtime,null,cf.FEENAME ");
            // The left join keeps the row when no import_main contract matches the fee's BSNO;
            // buyer is then NULL.
            sb.Append(" from ch_fee cf left join import_main m on m.contractno=cf.BSNO where cf.gid=@gid) ");
            int strResult = 0;
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(sb.ToString());
            db.AddInParameter(cmd, "@gid", DbType.String, msChFee.GId ?? string.Empty);
            db.AddInParameter(cmd, "@op", DbType.String, USERID ?? string.Empty);
            strResult = db.ExecuteNonQuery(cmd);
            return strResult;
        }

        /// <summary>
        /// Removes the Import_Payment row for a fee gid; if none exists, nothing is affected and 0
        /// is returned.
        /// </summary>
        private static int DeleteRecord(string Feeid)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(" delete from import_payment where gid=@gid ");
            int strResult = 0;
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand(sb.ToString());
            db.AddInParameter(cmd, "@gid", DbType.String, Feeid ?? string.Empty);
            strResult = db.ExecuteNonQuery(cmd);
            return strResult;
        }

        #endregion

        /// <summary>
        /// Lists ch_fee_do rows joined to their parent fee. Like GetDataList, the condition is
        /// appended as raw SQL and must not be null.
        /// </summary>
        public static List<MsChFeeDo> GetChFeeDo(string condition)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(" select fd.gid,f.bsno,f.customername,f.feeid,f.feename,fd.Doamount,f.feetype, ");
            sb.Append("(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=f.FeeType) as FeeType_Ref");
            sb.Append(" ,fd.createtime from ch_fee_do fd ");
            sb.Append(" left join ch_fee f on f.gid=fd.feeid   ");
            if (condition.Trim() != string.Empty)
            {
                sb.Append(" where " + condition);
            }
            else
            {
                // Unlike GetDataList, an empty condition skips the query and returns an empty
                // list, so the whole table is never returned.
                return new List<MsChFeeDo>();
            }
            return SetChFeeDo(sb);
        }
        /// <summary>
        /// Every column is read as a string, so Doamount and createtime keep the reader's default
        /// text form, and NULLs become empty strings.
        /// </summary>
        private static List<MsChFeeDo> SetChFeeDo(StringBuilder strSql)
        {
            List<MsChFeeDo> List = new List<MsChFeeDo>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql.ToString()))
            {
                while (dr.Read())
                {
                    //创建对象
                    MsChFeeDo model = new MsChFeeDo();
                    model.Gid = Convert.ToString(dr["Gid"]);
                    model.bsno = Convert.ToString(dr["bsno"]);
                    model.customername = Convert.ToString(dr["customername"]);
                    model.feeid = Convert.ToString(dr["feeid"]);
                    model.feename = Convert.ToString(dr["feename"]);
                    model.Doamount = Convert.ToString(dr["Doamount"]);
                    model.feetype = Convert.ToString(dr["feetype"]);
                    model.createtime = Convert.ToString(dr["createtime"]);   
                    List.Add(model);
                }
                dr.Close();
            }
            return List;
        }
    }
    /// <summary>
    /// Marks errors whose message is meant for the user; Audit's catch passes only this type's
    /// message through unchanged.
    /// </summary>
    class MsChFeeDealException : Exception
    {
        internal MsChFeeDealException(string message) : base(message) { }
    }
}
