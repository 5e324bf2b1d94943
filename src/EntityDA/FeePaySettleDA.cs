/*
 * Records payment and receipt settlements, using one SQL transaction per public call. A settlement
 * header goes into ch_fee_settlement. Each settled fee line is copied into ch_fee_do under the
 * settlement's bill number, and the matching ch_fee row has its SETTLEMENT total and FEESTATUS
 * moved. The public methods differ only in where the lines come from: the caller's list, a saved
 * run_fee settlement, or the lines of payment applications. All of them go through
 * InsertSettlement and then SettleFeeDo or SettleApplication. The internal static steps use the
 * caller's open transaction and never commit, so FeeRecvSettleDA can reuse them inside its own
 * transaction.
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
    /// 数据访问类:付费结算(ch_fee_settlement)。结算的费用明细在 ch_fee_do（BILLNO 为结算单号），
    /// 结算金额记在 ch_fee.SETTLEMENT；按申请结算时结算与申请的关联在 ch_fee_settle_link。
    /// 收费结算(FeeRecvSettleDA)和付费申请(FeePaySettleApplicationDA)用这里的结算步骤。
    /// </summary>
    public class FeePaySettleDA
    {
        /// <summary>
        /// 按GID取结算单号
        /// </summary>
        public string GetBillNoByPaySettleID(string tempPaySettleID)
        {
            // A null id is sent as an empty string. When no row matches, or BILLNO is NULL, the
            // method returns an empty string rather than null.
            object obj = SqlHelper.ExecuteScalar(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text,
                "SELECT BILLNO FROM ch_fee_settlement WHERE GID = @gid", new SqlParameter("@gid", tempPaySettleID ?? ""));
            return obj == null || obj == DBNull.Value ? "" : obj.ToString();
        }

        /// <summary>
        /// 直接付费结算：结算单和它的费用明细
        /// </summary>
        /// <returns>1 成功，-1 失败（全部回滚）</returns>
        public int InsertFeePaySettle(IList<FeeDoEntity> tempFeeDoEntities, FeeSettlementEntity tempFeeSettlement)
        {
            // The header and all lines share this transaction, so a failure on any line also rolls
            // back the header and the earlier lines.
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // InsertSettlement must run first because it fills in BillNO when empty, and
                    // every line written by SettleFeeDo takes that number. Kind CR gives the
                    // payment-style bill number.
                    InsertSettlement(tran, tempFeeSettlement, tempFeeSettlement.SettleUser, tempFeeSettlement.CompanyID, "CR");
                    foreach (FeeDoEntity feeDo in tempFeeDoEntities)
                        SettleFeeDo(tran, feeDo, tempFeeSettlement.BillNO, false);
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
        /// 把保存未确认的运费结算单(run_fee_settlement/run_fee_do)确认为付费结算单
        /// </summary>
        /// <returns>1 成功，-1 失败（全部回滚）</returns>
        public int PostSavePaySettle(string tempPaySettleID, string tempRunSettleID, string strUserID, string tempRemark, string tempCompanyID)
        {
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // The run settlement is read inside the transaction. When it is missing
                    // nothing has been written yet, so the method rolls back and returns -1
                    // without creating a header.
                    DataRow run = GetRunSettle(tran, tempRunSettleID);
                    if (run == null)
                    {
                        tran.Rollback();
                        return -1;
                    }
                    // The new settlement takes the caller's id; if that id is empty,
                    // InsertSettlement assigns a new GUID. BillNO is never set here, so a fresh CR
                    // number is always generated.
                    FeeSettlementEntity settle = new FeeSettlementEntity();
                    settle.GID = tempPaySettleID;
                    settle.CustomerName = run["CUSTOMERNAME"].ToString();
                    // Numeric columns pass through ToInt and ToDecimal, so NULL values become 0
                    // instead of failing a cast.
                    settle.SettleMode = ToInt(run["SETTLEMODE"]);
                    settle.SettleType = ToInt(run["SETTLETYPE"]);
                    settle.AmountRMB = ToDecimal(run["AMOUNTRMB"]);
                    settle.AmountUSD = ToDecimal(run["AMOUNTUSD"]);
                    settle.AccountRMB = run["ACCOUNTRMB"].ToString();
                    settle.AccountUSD = run["ACCOUNTUSD"].ToString();
                    settle.Rate = ToDecimal(run["RATE"]);
                    // Bill type 2 and status 1 are fixed for settlements confirmed from a run
                    // settlement, whatever the run row held.
                    settle.BillType = 2;
                    settle.BillStatus = 1;
                    // A non-empty caller remark replaces the run settlement's remark; otherwise
                    // the saved remark is kept.
                    settle.Remark = string.IsNullOrEmpty(tempRemark) ? run["REMARK"].ToString() : tempRemark;
                    InsertSettlement(tran, settle, strUserID, tempCompanyID, "CR");
                    // Lines come from run_fee_do joined to ch_fee and are settled against the bill
                    // number that InsertSettlement has just set on settle.
                    foreach (FeeDoEntity feeDo in GetRunFeeDos(tran, tempRunSettleID, tempCompanyID))
                        SettleFeeDo(tran, feeDo, settle.BillNO, false);
                    // The run settlement and its lines are removed only after every line is
                    // settled and in the same transaction, so any failure leaves the saved
                    // settlement in place.
                    DeleteRunSettle(tran, tempRunSettleID);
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
        /// 撤销付费结算：退回费用的结算金额，按申请结算的申请回到审核通过(0)，结算单和明细置为删除
        /// </summary>
        /// <returns>1 成功，-1 失败（全部回滚）</returns>
        public int CacelPaySettle(string tempPaySettleID, string tempBillNO, string tempOperator, string tempCompanyID)
        {
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Active lines must be read before they are flagged deleted below, because
                    // this query skips deleted lines and each line's DOAMOUNT is needed to undo
                    // its fee's settled total.
                    DataTable dt = SqlHelper.ExecuteDataset(tran, CommandType.Text,
                        "SELECT FEEID, DOAMOUNT FROM ch_fee_do WHERE BILLNO = @bill_no AND ISNULL(ISDELETED,0) = 0", new SqlParameter("@bill_no", tempBillNO ?? "")).Tables[0];
                    foreach (DataRow row in dt.Rows)
                    {
                        // Each line's amount is taken off its fee. Status drops to 0 when nothing
                        // remains settled and to 8 otherwise; both SET expressions read the
                        // pre-update SETTLEMENT. Example: SETTLEMENT 100 and a line of 40 gives 60
                        // with status 8, while a line of 100 gives 0 with status 0.
                        SqlHelper.ExecuteNonQuery(tran, CommandType.Text,
                            "UPDATE ch_fee SET SETTLEMENT = ISNULL(SETTLEMENT,0) - @amount, FEESTATUS = CASE WHEN ISNULL(SETTLEMENT,0) - @amount <= 0 THEN 0 ELSE 8 END WHERE GID = @gid",
                            new SqlParameter("@amount", ToDecimal(row["DOAMOUNT"])), new SqlParameter("@gid", row["FEEID"].ToString()));
                    }
                    // Lines are flagged ISDELETED rather than removed, with the operator and
                    // server time recorded.
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text,
                        "UPDATE ch_fee_do SET ISDELETED = 1, DELETEUSER = @user, DELETETIME = GETDATE() WHERE BILLNO = @bill_no",
                        new SqlParameter("@user", tempOperator ?? ""), new SqlParameter("@bill_no", tempBillNO ?? ""));
                    // Applications linked to this settlement return to BILLSTATUS 0 with zeroed
                    // settled amounts. This must run before the link rows are deleted by the next
                    // statement, because the subquery finds the applications through those rows.
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text,
                        "UPDATE ch_fee_payapplication SET BILLSTATUS = 0, SETTLERMB = 0, SETTLEUSD = 0 WHERE GID IN (SELECT RELATIONSUBID FROM ch_fee_settle_link WHERE SETTLEID = @settle_id)",
                        new SqlParameter("@settle_id", tempPaySettleID ?? ""));
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, "DELETE FROM ch_fee_settle_link WHERE SETTLEID = @settle_id", new SqlParameter("@settle_id", tempPaySettleID ?? ""));
                    // The header is flagged through ISDELETE (ch_fee_do uses ISDELETED) and stays
                    // in the table.
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text,
                        "UPDATE ch_fee_settlement SET ISDELETE = 1, DELETEUSER = @user, DELETETIME = GETDATE() WHERE GID = @gid",
                        new SqlParameter("@user", tempOperator ?? ""), new SqlParameter("@gid", tempPaySettleID ?? ""));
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
        /// 合并结算付费申请：一张结算单结算各申请的全部明细
        /// </summary>
        /// <returns>1 成功，-1 失败（全部回滚）</returns>
        public int MergePayApplicationSettle(IList<FeePayApplicationEntity> tempApplications, FeeSettlementEntity tempFeeSettlement, string tempCompanyID, string strUserID)
        {
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // Every application is settled under this single header. Passing null as the
                    // line list makes SettleApplication load each application's active lines
                    // itself.
                    InsertSettlement(tran, tempFeeSettlement, strUserID, tempCompanyID, "CR");
                    foreach (FeePayApplicationEntity app in tempApplications)
                        SettleApplication(tran, "ch_fee_payapplication", tempFeeSettlement, app.GID, app.BillNO, null, strUserID);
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

        #region 结算步骤
        /// <summary>
        /// 结算单：没有GID、单号时给新的（单号 公司BANKSHEAD+kind(收费DR、付费CR)+年月+四位顺序号，结算单列表按DR/CR读）；币别见 SetCurr
        /// </summary>
        internal static void InsertSettlement(SqlTransaction tran, FeeSettlementEntity settle, string strUserID, string tempCompanyID, string kind)
        {
            // Defaults are filled only into empty or unset fields, so a caller may preset the GID,
            // bill number, user, company or times. The entity is changed in place, and callers
            // read settle.GID and settle.BillNO afterwards.
            if (string.IsNullOrEmpty(settle.GID))
                settle.GID = Guid.NewGuid().ToString();
            if (string.IsNullOrEmpty(settle.BillNO))
                settle.BillNO = NewSettleNO(tran, kind, tempCompanyID);
            if (string.IsNullOrEmpty(settle.SettleUser))
                settle.SettleUser = strUserID;
            if (string.IsNullOrEmpty(settle.CompanyID))
                settle.CompanyID = tempCompanyID;
            // DateTime.MinValue counts as not set, since that is a DateTime field's default value.
            if (settle.SettleTime == DateTime.MinValue)
                settle.SettleTime = DateTime.Now;
            if (settle.BillDate == DateTime.MinValue)
                settle.BillDate = DateTime.Now;
            // EntityRowMapper writes the entity's columns. CURR is then set by a separate UPDATE,
            // which needs the row to exist already.
            EntityRowMapper.InsertColumns("ch_fee_settlement", settle, tran);
            SetCurr(tran, settle);
        }

        /// <summary>
        /// 结算单的币别CURR：只有人民币RMB，只有美元USD，两种都有为空（财务结算列表按它读美元金额）
        /// </summary>
        internal static void SetCurr(SqlTransaction tran, FeeSettlementEntity settle)
        {
            // A USD amount of zero gives RMB, including when both amounts are zero. Otherwise an
            // RMB amount of zero gives USD, and mixed amounts give an empty string. Examples: RMB
            // 0 with USD 50 gives USD; RMB 100 with USD 50 gives empty.
            SqlHelper.ExecuteNonQuery(tran, CommandType.Text, "UPDATE ch_fee_settlement SET CURR = @curr WHERE GID = @gid",
                new SqlParameter("@curr", settle.AmountUSD == 0 ? "RMB" : settle.AmountRMB == 0 ? "USD" : ""), new SqlParameter("@gid", settle.GID));
        }

        /// <summary>
        /// Builds the next bill number from a prefix and a sequence. The prefix is the company's
        /// trimmed BANKSHEAD (empty when the company or value is missing), then kind, then the
        /// current year and month. The sequence is four digits, one above the highest number
        /// already using that prefix.
        /// </summary>
        internal static string NewSettleNO(SqlTransaction tran, string kind, string tempCompanyID)
        {
            object bankshead = SqlHelper.ExecuteScalar(tran, CommandType.Text, "SELECT TOP 1 BANKSHEAD FROM company WHERE GID = @gid", new SqlParameter("@gid", tempCompanyID ?? ""));
            string head = (bankshead == null || bankshead == DBNull.Value ? "" : bankshead.ToString().Trim()) + kind + DateTime.Now.ToString("yyyyMM");
            // Both ch_fee_settlement and ch_fee_do are searched, so a number already carried by
            // fee lines is not issued again. The lookup runs inside the caller's transaction.
            object last = SqlHelper.ExecuteScalar(tran, CommandType.Text,
                "SELECT MAX(BILLNO) FROM (SELECT BILLNO FROM ch_fee_settlement WHERE BILLNO LIKE @head UNION SELECT BILLNO FROM ch_fee_do WHERE BILLNO LIKE @head) as A", new SqlParameter("@head", head + "%"));
            int seq = 0;
            // The text after the prefix is parsed; if it is not a number, TryParse leaves seq at
            // 0. Example: prefix H with highest H0012 gives seq 12 and result H0013, and no match
            // at all gives H0001.
            if (last != null && last != DBNull.Value)
                int.TryParse(last.ToString().Substring(Math.Min(head.Length, last.ToString().Length)), out seq);
            return head + (seq + 1).ToString("0000");
        }

        /// <summary>
        /// 结算一条费用明细：明细记在结算单下，费用的结算金额加上本次金额，结清为9、部分为8；
        /// 来自申请的明细，申请金额(ORDERAMOUNT)同时减去
        /// </summary>
        internal static void SettleFeeDo(SqlTransaction tran, FeeDoEntity feeDo, string tempBillNO, bool fromApplication)
        {
            // Each call overwrites the entity's GID with a new GUID and its BillNO with the
            // settlement's number, so the caller's object becomes the settled copy.
            feeDo.GID = Guid.NewGuid().ToString();
            feeDo.BillNO = tempBillNO;
            InvoiceDA.InsertFeeDo(tran, feeDo);
            // Both SET expressions read the pre-update SETTLEMENT. With AMOUNT 100 and SETTLEMENT
            // 60, a line of 40 gives 100 and status 9, while a line of 30 gives 90 and status 8.
            // For lines from an application, the same amount is also taken off ORDERAMOUNT.
            SqlHelper.ExecuteNonQuery(tran, CommandType.Text,
                "UPDATE ch_fee SET FEESTATUS = CASE WHEN ISNULL(SETTLEMENT,0) + @amount >= AMOUNT THEN 9 ELSE 8 END, SETTLEMENT = ISNULL(SETTLEMENT,0) + @amount"
                + (fromApplication ? ", ORDERAMOUNT = ISNULL(ORDERAMOUNT,0) - @amount" : "") + " WHERE GID = @gid",
                new SqlParameter("@amount", feeDo.DoAmount), new SqlParameter("@gid", feeDo.FeeID ?? ""));
        }

        /// <summary>
        /// 按一张申请结算：申请的明细结算到结算单下，记关联（ch_fee_settle_link，收费申请列表的 F_JSDH 也读它），申请的结算金额和状态（结清4，部分5）
        /// </summary>
        internal static void SettleApplication(SqlTransaction tran, string table, FeeSettlementEntity settle, string appGID, string appBillNO, IList<FeeDoEntity> feeDos, string strUserID)
        {
            // When no lines are passed, the application's active lines are loaded by its bill
            // number. FeeRecvSettleDA passes its own list when settling a single application.
            if (feeDos == null)
                feeDos = GetFeeDos(tran, appBillNO);
            decimal rmb = 0, usd = 0;
            // Each line is settled with fromApplication true and its amount is summed by currency.
            // Only a currency of USD (trimmed, any case) counts as USD; any other or empty
            // currency is summed as RMB.
            foreach (FeeDoEntity feeDo in feeDos)
            {
                SettleFeeDo(tran, feeDo, settle.BillNO, true);
                if ((feeDo.Currency ?? "").Trim().ToUpper() == "USD")
                    usd += feeDo.DoAmount;
                else
                    rmb += feeDo.DoAmount;
            }
            // The link's RMB column holds a currency label. It is USD only when all the settled
            // amount was USD, and RMB otherwise, including when both totals are zero.
            SqlHelper.ExecuteNonQuery(tran, CommandType.Text, "INSERT INTO ch_fee_settle_link(SETTLEID,RELATIONSUBID,RMB) VALUES(@settle_id,@app_id,@rmb)",
                new SqlParameter("@settle_id", settle.GID), new SqlParameter("@app_id", appGID ?? ""), new SqlParameter("@rmb", usd != 0 && rmb == 0 ? "USD" : "RMB"));
            // The table name is concatenated into the statement, and every caller here passes one
            // of the two application table names. Status becomes 4 when both settled totals reach
            // the applied amounts and 5 otherwise, using pre-update values. Example: AMOUNTRMB
            // 1000, SETTLERMB 600 and rmb 400 with no USD gives 4, while rmb 300 gives 5.
            SqlHelper.ExecuteNonQuery(tran, CommandType.Text,
                "UPDATE " + table + " SET BILLSTATUS = CASE WHEN ISNULL(SETTLERMB,0) + @rmb >= ISNULL(AMOUNTRMB,0) AND ISNULL(SETTLEUSD,0) + @usd >= ISNULL(AMOUNTUSD,0) THEN 4 ELSE 5 END,"
                + " SETTLERMB = ISNULL(SETTLERMB,0) + @rmb, SETTLEUSD = ISNULL(SETTLEUSD,0) + @usd, SETTLEUSER = @user, SETTLETIME = GETDATE() WHERE GID = @gid",
                new SqlParameter("@rmb", rmb), new SqlParameter("@usd", usd), new SqlParameter("@user", strUserID ?? ""), new SqlParameter("@gid", appGID ?? ""));
        }

        /// <summary>
        /// 结算时另生成的费用（如汇率损益）和调用者另给的语句
        /// </summary>
        internal static void InsertAfterFees(SqlTransaction tran, IList<FeeEntity> fees, ArrayList sqls)
        {
            // Either argument may be null and is then skipped. Fees are written before the
            // statements, all inside the caller's transaction.
            if (fees != null)
            {
                foreach (FeeEntity fee in fees)
                    EntityRowMapper.InsertColumns("ch_fee", fee, tran);
            }
            if (sqls != null)
            {
                foreach (object sql in sqls)
                {
                    // Null and blank entries are skipped; every other entry's ToString() text is
                    // executed as a statement.
                    if (sql != null && sql.ToString().Trim() != "")
                        SqlHelper.ExecuteNonQuery(tran, CommandType.Text, sql.ToString());
                }
            }
        }

        /// <summary>
        /// 单据的有效费用明细
        /// </summary>
        internal static IList<FeeDoEntity> GetFeeDos(SqlTransaction tran, string tempBillNO)
        {
            IList<FeeDoEntity> list = new List<FeeDoEntity>();
            // Only lines not flagged deleted are returned, and an unknown bill number gives an
            // empty list. DOAMOUNT becomes DoAmount, which is the amount SettleFeeDo applies.
            DataTable dt = SqlHelper.ExecuteDataset(tran, CommandType.Text,
                "SELECT * FROM ch_fee_do WHERE BILLNO = @bill_no AND ISNULL(ISDELETED,0) = 0", new SqlParameter("@bill_no", tempBillNO ?? "")).Tables[0];
            foreach (DataRow row in dt.Rows)
            {
                FeeDoEntity feeDo = new FeeDoEntity();
                feeDo.BSNO = row["BSNO"].ToString();
                feeDo.MBLNO = row["MBLNO"].ToString();
                feeDo.HBLNO = row["HBLNO"].ToString();
                feeDo.CustomerName = row["CUSTOMERNAME"].ToString();
                feeDo.BSType = ToInt(row["BSTYPE"]);
                feeDo.FeeID = row["FEEID"].ToString();
                feeDo.FeeName = row["FEENAME"].ToString();
                feeDo.Currency = row["CURRENCY"].ToString();
                feeDo.OriginalFeeCSTL = ToDecimal(row["AMOUNT"]);
                feeDo.DoAmount = ToDecimal(row["DOAMOUNT"]);
                feeDo.FeeType = ToInt(row["FEETYPE"]);
                feeDo.Category = ToInt(row["CATEGORY"]);
                feeDo.BillStatus = ToInt(row["BILLSTATUS"]);
                feeDo.Remark = row["REMARK"].ToString();
                feeDo.InvoiceSettleNO = row["INVOICESETTLENO"].ToString();
                feeDo.ExchangeRate = ToDecimal(row["EXCHANGERATE"]);
                feeDo.OrigCurrency = row["ORIGCURRENCY"].ToString();
                feeDo.CompanyID = row["COMPANYID"].ToString();
                list.Add(feeDo);
            }
            return list;
        }

        /// <summary>
        /// Returns the first row found for the id, or null when there is none.
        /// </summary>
        internal static DataRow GetRunSettle(SqlTransaction tran, string tempRunSettleID)
        {
            DataTable dt = SqlHelper.ExecuteDataset(tran, CommandType.Text, "SELECT * FROM run_fee_settlement WHERE GID = @gid", new SqlParameter("@gid", tempRunSettleID ?? "")).Tables[0];
            return dt.Rows.Count > 0 ? dt.Rows[0] : null;
        }

        /// <summary>
        /// 运费结算单的费用明细，币别和金额取自费用
        /// </summary>
        internal static IList<FeeDoEntity> GetRunFeeDos(SqlTransaction tran, string tempRunSettleID, string tempCompanyID)
        {
            IList<FeeDoEntity> list = new List<FeeDoEntity>();
            // The LEFT JOIN keeps run lines whose fee row is missing; for those, CURRENCY becomes
            // an empty string and AMOUNT becomes 0.
            DataTable dt = SqlHelper.ExecuteDataset(tran, CommandType.Text,
                "SELECT A.BSNO, A.mblno, A.CUSTOMERNAME, A.FEEID, A.FEENAME, A.FEETYPE, A.EXCHANGERATE, A.ORIGAMOUNT, B.CURRENCY, B.AMOUNT FROM run_fee_do as A LEFT JOIN ch_fee as B ON A.FEEID = B.GID WHERE A.RUNSETTLEID = @run_id",
                new SqlParameter("@run_id", tempRunSettleID ?? "")).Tables[0];
            foreach (DataRow row in dt.Rows)
            {
                FeeDoEntity feeDo = new FeeDoEntity();
                feeDo.BSNO = row["BSNO"].ToString();
                feeDo.MBLNO = row["mblno"].ToString();
                // HBLNO, BillStatus and Remark are fixed values because this query does not read
                // them; the company comes from the caller.
                feeDo.HBLNO = "";
                feeDo.CustomerName = row["CUSTOMERNAME"].ToString();
                feeDo.FeeID = row["FEEID"].ToString();
                feeDo.FeeName = row["FEENAME"].ToString();
                feeDo.FeeType = ToInt(row["FEETYPE"]);
                feeDo.ExchangeRate = ToDecimal(row["EXCHANGERATE"]);
                // Both the currency and the original currency take the fee's currency.
                feeDo.Currency = row["CURRENCY"].ToString();
                feeDo.OrigCurrency = row["CURRENCY"].ToString();
                feeDo.OriginalFeeCSTL = ToDecimal(row["ORIGAMOUNT"]);
                feeDo.Amount = ToDecimal(row["AMOUNT"]);
                // The run line's ORIGAMOUNT serves both as the original amount and as the amount
                // settled.
                feeDo.DoAmount = ToDecimal(row["ORIGAMOUNT"]);
                feeDo.BillStatus = 1;
                feeDo.Remark = "";
                feeDo.CompanyID = tempCompanyID;
                list.Add(feeDo);
            }
            return list;
        }

        /// <summary>
        /// Lines are deleted before the header they belong to.
        /// </summary>
        internal static void DeleteRunSettle(SqlTransaction tran, string tempRunSettleID)
        {
            SqlHelper.ExecuteNonQuery(tran, CommandType.Text, "DELETE FROM run_fee_do WHERE RUNSETTLEID = @run_id", new SqlParameter("@run_id", tempRunSettleID ?? ""));
            SqlHelper.ExecuteNonQuery(tran, CommandType.Text, "DELETE FROM run_fee_settlement WHERE GID = @run_id", new SqlParameter("@run_id", tempRunSettleID ?? ""));
        }

        /// <summary>
        /// Returns 0 for null, for DBNull, and for text that is not a whole number; for example, a
        /// value whose text is 2.5 gives 0.
        /// </summary>
        internal static int ToInt(object value)
        {
            int result;
            return value == null || value == DBNull.Value || !int.TryParse(value.ToString(), out result) ? 0 : result;
        }

        /// <summary>
        /// Null and DBNull give 0. Other values go through Convert.ToDecimal, which throws on text
        /// that is not a number, and that exception reaches the calling method's catch.
        /// </summary>
        internal static decimal ToDecimal(object value)
        {
            return value == null || value == DBNull.Value ? 0M : Convert.ToDecimal(value);
        }
        #endregion
    }
}
