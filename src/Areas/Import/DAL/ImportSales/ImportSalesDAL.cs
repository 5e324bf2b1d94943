/*
 * Reads and updates sales orders, delivery notices, sales prepayment audits and fee settlements
 * through Enterprise Library's Database, each method getting its own Database from
 * DatabaseFactory. The list readers build SQL text from a caller-supplied where clause and sort,
 * then pass it to FillList, which copies each result column onto the model property of the same
 * name. The remaining weight and boxes of a cargo or sale detail are never stored; they are
 * recomputed from the detail tables on every read and insert, and only sales with MAINSTATE 0 or 1
 * count against a cargo. SetAdvancePay and RemoveSettlement run their steps in one transaction and
 * return -1 after a rollback; every other write is a single statement. Private helpers at the end
 * split GID lists, append where and order by, and delete detail rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Reflection;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using CalbeRo.Areas.Import.Models.ImportTrade;
using CalbeRo.Areas.Import.Models.Comm;

namespace CalbeRo.Areas.Import.DAL.ImportSales
{
    /// <summary>
    /// 销售订单 Import_Sales / Import_Saledetail, 出运通知 Import_Delivery / Import_Deliverydetail,
    /// 销售预收审核 SalesAdvancePay_state, and the fee settlement (Ch_Fee_Settlement, ch_fee_do, ch_fee)
    /// that the sales and delivery screens run. Heads and bodies are saved through ModelObjectRepository;
    /// this class reads them and runs the status and settlement statements.
    /// SALESTATUS: 0 unlocked, 1 locked; MAINSTATE: 0 new, 1 audited, 2 finished.
    /// Import_Delivery.BSSTATUS: 0 unlocked, 1 locked.
    /// </summary>
    public class ImportSalesDAL
    {
        #region 销售订单

        /// <summary>
        /// DELIVERYWEIGHT adds up the weight of every delivery detail that names this sale, on any
        /// delivery and whatever its state, and isnull turns "no delivery yet" into 0. strCondition
        /// is appended as SQL text in which the head is aliased s.
        /// </summary>
        public static List<ImportSalesmb> GetDataList(string strCondition, string userid, string usercode, string companyid, string sort)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select s.*");
            strSql.Append(",isnull((select sum(isnull(d.WEIGHT,0)) from Import_Deliverydetail d where d.SALESNO=s.SALESNO),0) as DELIVERYWEIGHT");
            strSql.Append(" from Import_Sales s");
            AppendWhere(strSql, strCondition);
            AppendSort(strSql, sort, "s.SALESNO desc");
            return FillList<ImportSalesmb>(strSql.ToString());
        }

        /// <summary>
        /// Passes a null sort, so the first row follows whatever order AppendSort then gives. When
        /// nothing matches, the result is a new empty model, not null, so callers can read its
        /// properties without a null check.
        /// </summary>
        public static ImportSalesmb GetData(string strCondition, string userid, string usercode, string companyid)
        {
            List<ImportSalesmb> list = GetDataList(strCondition, userid, usercode, companyid, null);
            return list.Count > 0 ? list[0] : new ImportSalesmb();
        }

        /// <summary>
        /// 销售单号: the contract number (or XS + date when there is none), a dash and the next two-digit number.
        /// </summary>
        public static string GetSALESNO(string BSNO)
        {
            // Only BSNO is trimmed; the fallback is XS followed by the eight digits of today's
            // date in yyyyMMdd form.
            string prefix = string.IsNullOrEmpty(BSNO) ? "XS" + DateTime.Now.ToString("yyyyMMdd") : BSNO.Trim();
            Database db = DatabaseFactory.CreateDatabase();
            // The like pattern only narrows the candidates. An underscore or percent sign in the
            // contract number would act as a wildcard, and a suffix such as 02-A is not a number,
            // so the loop re-checks both before counting a row.
            DbCommand cmd = db.GetSqlStringCommand("select SALESNO from Import_Sales where SALESNO like @PREFIX");
            db.AddInParameter(cmd, "@PREFIX", DbType.String, prefix + "-%");
            int max = 0;
            using (IDataReader dr = db.ExecuteReader(cmd))
            {
                while (dr.Read())
                {
                    int n;
                    string no = Convert.ToString(dr["SALESNO"]);
                    // Keeps the highest numeric suffix. For example, C1-01, C1-02 and C1-X give
                    // max 2, so the result is C1-03.
                    if (no.StartsWith(prefix + "-") && int.TryParse(no.Substring(prefix.Length + 1), out n) && n > max) max = n;
                }
                dr.Close();
            }
            // When no number exists yet, max stays 0 and the first number is prefix-01. The "00"
            // format pads but does not limit, so after 99 the next number is prefix-100.
            return prefix + "-" + (max + 1).ToString("00");
        }

        /// <summary>
        /// 可销售货物: the contract's cargo with what the unfinished sales have not yet taken.
        /// </summary>
        public static List<ImportCargomb> GetCargoList(string strCondition, string userid, string usercode, string companyid, string sort)
        {
            // Lists cargo rows, not contracts, so a contract with three cargo rows appears three
            // times, each row carrying its own remaining weight.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select c.GID,m.HTH,m.BUYER,c.NAME,c.FACTORYNO");
            // Takes the contract's state name from tSysEnumValue for LangId 0; it is null when the
            // contract's state has no entry there.
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=28 and EnumValueID=m.MainState) as MAINSTATEREF");
            strSql.Append(",m.ARRIVALDATE,c.WEIGHT,isnull(c.WEIGHT_ACT,0) as WEIGHT_ACT");
            // WEIGHT_REMAIN is the actual weight minus the weight held by details of new or
            // audited sales; details of finished sales (MAINSTATE 2) are not subtracted. For
            // example, WEIGHT_ACT 20, an open sale holding 8 and a finished sale holding 5 give
            // 12.
            strSql.Append(",isnull(c.WEIGHT_ACT,0)-isnull((select sum(isnull(WEIGHT,0)) from Import_Saledetail where CARGO_GID=c.GID and (select MAINSTATE from Import_Sales where SALESNO=Import_Saledetail.SALESNO) in (0,1)),0) as WEIGHT_REMAIN");
            strSql.Append(",c.PRICE as COSTPRICE,c.PRODUCTIONDATE_MIN,c.PRODUCTIONDATE_MAX");
            // The earliest warehouse date of the cargo; it is null when the cargo has no wms rows.
            strSql.Append(",(select min(WMSDATE) from wms where CARGO_GID=c.GID) as WMSDATE");
            // The left join keeps cargo whose contract row is missing; HTH, BUYER, ARRIVALDATE and
            // MAINSTATEREF are then null.
            strSql.Append(" from Import_cargo c left join Import_main m on m.CONTRACTNO=c.CONTRACTNO");
            AppendWhere(strSql, strCondition);
            AppendSort(strSql, sort, "m.HTH");
            return FillList<ImportCargomb>(strSql.ToString());
        }

        /// <summary>
        /// 加入销售明细: one Import_Saledetail row per cargo GID in CargoList (comma separated), with the weight
        /// and boxes that are still free; a cargo already in the sale is left out.
        /// </summary>
        public static int AddSales(string SALESNO, string CargoList, string orgcode, string userId)
        {
            // Counts only the rows actually inserted, so an unknown cargo GID or one already in
            // the sale adds 0.
            int count = 0;
            Database db = DatabaseFactory.CreateDatabase();
            foreach (string gid in SplitList(CargoList))
            {
                // The insert-select works out the free weight and boxes in the same way as
                // GetCargoList. It takes currency and exchange rate from the sale head, falling
                // back to RMB and 1 when the head has none or does not exist, and starts price and
                // amounts at 0 for the screen to fill in.
                DbCommand cmd = db.GetSqlStringCommand(
                    "insert into Import_Saledetail (GID,SALESNO,CARGO_GID,BSNO,WEIGHT,BOXCOUNT,CURRENCY,EXCHANGERATE,PRICE,AMOUNT,AMOUNTRMB,PRICERMB)"
                    + " select @GID,@SALESNO,c.GID,c.CONTRACTNO"
                    + ",isnull(c.WEIGHT_ACT,0)-isnull((select sum(isnull(WEIGHT,0)) from Import_Saledetail where CARGO_GID=c.GID and (select MAINSTATE from Import_Sales where SALESNO=Import_Saledetail.SALESNO) in (0,1)),0)"
                    + ",isnull(c.BOXCOUNT_ACT,0)-isnull((select sum(isnull(BOXCOUNT,0)) from Import_Saledetail where CARGO_GID=c.GID and (select MAINSTATE from Import_Sales where SALESNO=Import_Saledetail.SALESNO) in (0,1)),0)"
                    + ",isnull((select CURRENCY from Import_Sales where SALESNO=@SALESNO),'RMB'),isnull((select EXCHANGERATE from Import_Sales where SALESNO=@SALESNO),1),0,0,0,0"
                    + " from Import_cargo c where c.GID=@CARGO_GID"
                    + " and not exists (select 1 from Import_Saledetail where SALESNO=@SALESNO and CARGO_GID=c.GID)");
                // Every GID runs as its own statement without a transaction, so an error part way
                // through leaves the rows already inserted in place.
                db.AddInParameter(cmd, "@GID", DbType.String, Guid.NewGuid().ToString());
                db.AddInParameter(cmd, "@SALESNO", DbType.String, SALESNO ?? "");
                db.AddInParameter(cmd, "@CARGO_GID", DbType.String, gid);
                count += db.ExecuteNonQuery(cmd);
            }
            return count;
        }

        /// <summary>
        /// 销售明细; the condition names the detail as s.
        /// </summary>
        public static List<ImportSaledetailmb> GetDetailList(string strCondition, string userid, string usercode, string companyid, string sort)
        {
            // The detail's own sale is usually open, so its own weight is part of the subtraction.
            // WEIGHT_REMAIN therefore shows what is still free beyond everything already sold,
            // this row included.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select s.*,m.HTH,c.NAME,isnull(c.WEIGHT_ACT,0) as WEIGHT_ACT,sa.CUSTOMERNAME");
            strSql.Append(",isnull(c.WEIGHT_ACT,0)-isnull((select sum(isnull(WEIGHT,0)) from Import_Saledetail where CARGO_GID=c.GID and (select MAINSTATE from Import_Sales where SALESNO=Import_Saledetail.SALESNO) in (0,1)),0) as WEIGHT_REMAIN");
            strSql.Append(",isnull(c.BOXCOUNT_ACT,0)-isnull((select sum(isnull(BOXCOUNT,0)) from Import_Saledetail where CARGO_GID=c.GID and (select MAINSTATE from Import_Sales where SALESNO=Import_Saledetail.SALESNO) in (0,1)),0) as BOXCOUNT_REMAIN");
            strSql.Append(",c.PRICE as COSTPRICE");
            // Delivery_Weight and Delivery_Boxcount add up every delivery detail made from this
            // sale detail, on all deliveries.
            strSql.Append(",isnull((select sum(isnull(WEIGHT,0)) from Import_Deliverydetail where SALEDETAIL_GID=s.GID),0) as Delivery_Weight");
            strSql.Append(",isnull((select sum(isnull(BOXCOUNT,0)) from Import_Deliverydetail where SALEDETAIL_GID=s.GID),0) as Delivery_Boxcount");
            strSql.Append(" from Import_Saledetail s");
            strSql.Append(" left join Import_cargo c on c.GID=s.CARGO_GID");
            strSql.Append(" left join Import_main m on m.CONTRACTNO=c.CONTRACTNO");
            // Both joins are left joins, so a detail whose cargo, contract or head is missing
            // still appears, with those columns null.
            strSql.Append(" left join Import_Sales sa on sa.SALESNO=s.SALESNO");
            AppendWhere(strSql, strCondition);
            AppendSort(strSql, sort, "m.HTH");
            return FillList<ImportSaledetailmb>(strSql.ToString());
        }

        /// <summary>
        /// 删除销售明细: the listed detail GIDs, or all of the sale's when GIDList is empty.
        /// </summary>
        public static int DeleteDetail(string SALESNO, string GIDList)
        {
            // Because the SALESNO test always stays in the where clause, a listed GID that belongs
            // to another sale is not deleted.
            return DeleteRows("Import_Saledetail", "SALESNO", SALESNO, GIDList);
        }

        /// <summary>
        /// The state is set without checking the current one. Auditing a finished sale therefore
        /// moves it back to 1, and from then on its details count against cargo weight again.
        /// </summary>
        public static int SetSalesAudit(string SALESNO)
        {
            return UpdateSales("MAINSTATE='1'", SALESNO);
        }

        public static int SetSalesUnAudit(string SALESNO)
        {
            // Also reopens a finished sale, since nothing checks that MAINSTATE was 1. Its details
            // then count again in every WEIGHT_REMAIN.
            return UpdateSales("MAINSTATE='0'", SALESNO);
        }

        /// <summary>
        /// Once the sale is at 2, its details stop counting in WEIGHT_REMAIN, and whatever weight
        /// they held becomes free for new sales.
        /// </summary>
        public static int SetSalesOver(string SALESNO)
        {
            return UpdateSales("MAINSTATE='2'", SALESNO);
        }

        /// <summary>
        /// 锁定销售单: the sale itself, or, given a delivery number, the sales that the delivery carries.
        /// </summary>
        public static int LockSaleStatus(string BILLNO)
        {
            Database db = DatabaseFactory.CreateDatabase();
            // One parameter is matched both as a sale number and as a delivery number. A delivery
            // number locks every sale that has a detail on that delivery; the result is the number
            // of sales updated.
            DbCommand cmd = db.GetSqlStringCommand("update Import_Sales set SALESTATUS='1' where SALESNO=@BILLNO"
                + " or SALESNO in (select SALESNO from Import_Deliverydetail where DELIVERYNO=@BILLNO)");
            db.AddInParameter(cmd, "@BILLNO", DbType.String, BILLNO ?? "");
            return db.ExecuteNonQuery(cmd);
        }

        /// <summary>
        /// 解锁销售单; -1 when a delivery already takes goods from it.
        /// </summary>
        public static int UnLockSaleStatus(string SALESNO)
        {
            Database db = DatabaseFactory.CreateDatabase();
            // Any delivery detail that names the sale blocks unlocking, on any delivery and
            // whether that delivery is locked or not. Deleting those details with
            // DeleteDeliveryDetail is what allows the unlock.
            DbCommand cmdC = db.GetSqlStringCommand("select count(*) from Import_Deliverydetail where SALESNO=@SALESNO");
            db.AddInParameter(cmdC, "@SALESNO", DbType.String, SALESNO ?? "");
            if (Convert.ToInt32(db.ExecuteScalar(cmdC)) > 0)
                return -1;
            return UpdateSales("SALESTATUS='0'", SALESNO);
        }

        private static int UpdateSales(string strSet, string SALESNO)
        {
            Database db = DatabaseFactory.CreateDatabase();
            // strSet is joined into the SQL text as written; the callers in this class pass only
            // fixed assignments.
            DbCommand cmd = db.GetSqlStringCommand("update Import_Sales set " + strSet + " where SALESNO=@SALESNO");
            db.AddInParameter(cmd, "@SALESNO", DbType.String, SALESNO ?? "");
            return db.ExecuteNonQuery(cmd);
        }

        #endregion

        #region 销售预收审核

        public static List<SalesStateAuditmb> GetSalesStateDataList(string strCondition, string userid, string usercode, string companyid, string sort)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select st.GID,st.SALESNO,st.DOAMOUNT,st.AD_BILLNO,st.PASSED,st.CREATEUSER,st.CREATETIME,st.AUDITOR,st.AUDITTIME");
            // PASSED '1' and '2' get their names here; any other value, null included, shows as
            // 未审核.
            strSql.Append(",case st.PASSED when '1' then '通过' when '2' then '驳回' else '未审核' end as PASSED_REF");
            strSql.Append(",(select SHOWNAME from [user] where GID=st.CREATEUSER) as CREATEUSER_REF");
            strSql.Append(",(select SHOWNAME from [user] where GID=st.AUDITOR) as AUDITOR_REF");
            strSql.Append(",s.CUSTOMERNAME,s.OP,s.SALER,s.CORPID,s.DEPTGID,s.CARGONAME,s.REMARK,s.CURRENCY,s.EXCHANGERATE,s.AMOUNT,s.AMOUNTRMB");
            strSql.Append(",s.SALESDATE,s.DELIVERYDATE,s.DELIVERYADDRESS,s.DELIVERYCONTACTS,s.DELIVERYTEL,s.BSSTATUS,s.FEESTATUS,s.MAINSTATE,s.SALESTATUS");
            // The left join keeps state rows whose sale no longer exists, with all s columns null.
            strSql.Append(" from SalesAdvancePay_state st left join Import_Sales s on s.SALESNO=st.SALESNO");
            AppendWhere(strSql, strCondition);
            AppendSort(strSql, sort, "st.CREATETIME desc");
            return FillList<SalesStateAuditmb>(strSql.ToString());
        }

        /// <summary>
        /// 审核预收取用: PASSED on one SalesAdvancePay_state row, and the audit time.
        /// </summary>
        public static int SetRKState(string GID, string PASSED)
        {
            Database db = DatabaseFactory.CreateDatabase();
            // PASSED is stored as given, without any check of its value. AUDITTIME takes the
            // database server's clock, and AUDITOR is left as it was. A GID that matches nothing
            // updates 0 rows.
            DbCommand cmd = db.GetSqlStringCommand("update SalesAdvancePay_state set PASSED=@PASSED,AUDITTIME=getdate() where GID=@GID");
            db.AddInParameter(cmd, "@PASSED", DbType.String, PASSED ?? "");
            db.AddInParameter(cmd, "@GID", DbType.String, GID ?? "");
            return db.ExecuteNonQuery(cmd);
        }

        /// <summary>
        /// 预收取用: each passed SalesAdvancePay_state row of the sale becomes a ch_fee_advance_payment_detail
        /// of the settlement billno (what ChsettlementDAL.GetAPBodyList reads), and p_update_payment brings
        /// the prepayment's amount and status up to date.
        /// </summary>
        public static int SetAdvancePay(string billno, string SALESNO)
        {
            // Holds the number of detail rows inserted, or -1 once the transaction has been rolled
            // back.
            int count = 0;
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection con = db.CreateConnection())
            {
                con.Open();
                DbTransaction trans = con.BeginTransaction();
                try
                {
                    // Only state rows with PASSED '1' are copied. The amount comes from the state
                    // row and the settle user from its auditor, with ISFINISH 0. The not exists
                    // test means running again for the same settlement does not add a prepayment's
                    // detail a second time.
                    DbCommand cmdI = db.GetSqlStringCommand(
                        "insert into ch_fee_advance_payment_detail (GID,LINKGID,BILLNO,SETTLELINKGID,SETTLEBILLNO,FEETYPE,CUSTOMERNAME,CURRENCY,DOAMOUNT,SETTLEUSER,SETTLETIME,ISFINISH,COMPANYID)"
                        + " select NEWID(),ap.GID,ap.BILLNO,'',@SETTLEBILLNO,ap.FEETYPE,ap.CUSTOMERNAME,ap.CURRENCY,st.DOAMOUNT,st.AUDITOR,getdate(),0,ap.COMPANYID"
                        + " from SalesAdvancePay_state st inner join ch_fee_advance_payment ap on ap.BILLNO=st.AD_BILLNO"
                        + " where st.SALESNO=@SALESNO and st.PASSED='1'"
                        + " and not exists (select 1 from ch_fee_advance_payment_detail where SETTLEBILLNO=@SETTLEBILLNO and LINKGID=ap.GID)");
                    db.AddInParameter(cmdI, "@SETTLEBILLNO", DbType.String, billno ?? "");
                    db.AddInParameter(cmdI, "@SALESNO", DbType.String, SALESNO ?? "");
                    count = db.ExecuteNonQuery(cmdI, trans);

                    // distinct means p_update_payment runs once per prepayment, even when several
                    // passed rows of the sale point to the same AD_BILLNO. It covers all passed
                    // rows, including ones linked in an earlier call.
                    DbCommand cmdB = db.GetSqlStringCommand("select distinct AD_BILLNO from SalesAdvancePay_state where SALESNO=@SALESNO and PASSED='1'");
                    db.AddInParameter(cmdB, "@SALESNO", DbType.String, SALESNO ?? "");
                    List<string> adBillNos = new List<string>();
                    // The reader is read to the end and closed before any procedure runs, so no
                    // reader is open on the transaction's connection when the next commands use
                    // it.
                    using (IDataReader dr = db.ExecuteReader(cmdB, trans))
                    {
                        while (dr.Read()) adBillNos.Add(Convert.ToString(dr["AD_BILLNO"]));
                        dr.Close();
                    }
                    foreach (string adBillNo in adBillNos)
                    {
                        DbCommand cmdP = db.GetStoredProcCommand("p_update_payment");
                        db.AddInParameter(cmdP, "@con_no", DbType.String, adBillNo);
                        db.AddInParameter(cmdP, "@stl_no", DbType.String, billno ?? "");
                        db.ExecuteNonQuery(cmdP, trans);
                    }
                    // Commits only after the insert and every procedure call have succeeded.
                    trans.Commit();
                }
                catch
                {
                    // Any exception undoes the insert and every procedure call together. The
                    // exception is not rethrown; callers see only -1.
                    trans.Rollback();
                    count = -1;
                }
            }
            return count;
        }

        #endregion

        #region 费用与结算

        /// <summary>
        /// 费用: ch_fee rows of a sale or a delivery.
        /// </summary>
        public static List<MsChFee_Sales> GetFeeList(string strCondition, string sort)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select ch_fee.*");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99024 and EnumValueID=ch_fee.FeeStatus) as FeeStatus_Ref");
            strSql.Append(",(select EnumValueName from tSysEnumValue where LangId=0 and EnumTypeID=99020 and EnumValueID=ch_fee.FeeType) as FeeType_Ref");
            // AMOUNTRMB treats a null rate as 1 and a null amount as 0. For example, 100 at a rate
            // of 7.1 gives 710.
            strSql.Append(",isnull(ch_fee.Amount,0)*isnull(ch_fee.ExChangerate,1) as AMOUNTRMB");
            // top 1 has no order by, so when a fee sits in more than one settlement, which bill
            // number shows is not fixed.
            strSql.Append(",(select top 1 BILLNO from ch_fee_do where FEEID=ch_fee.GID) as SETTLEBILLNO");
            strSql.Append(" from ch_fee");
            AppendWhere(strSql, strCondition);
            AppendSort(strSql, sort, "FeeType,FeeName");
            return FillList<MsChFee_Sales>(strSql.ToString());
        }

        /// <summary>
        /// 结算: the fees that the settlement's ch_fee_do rows name take their amounts as settled.
        /// </summary>
        public static int FeeSettlement(string billno)
        {
            Database db = DatabaseFactory.CreateDatabase();
            // Adds the settlement's amounts to what is already settled, so each call adds them
            // again; it pairs with RemoveSettlement, which subtracts them. For example, SETTLEMENT
            // 300 and this bill's rows of 200 and 50 for the fee give 550.
            DbCommand cmd = db.GetSqlStringCommand("update ch_fee set SETTLEMENT=isnull(SETTLEMENT,0)+isnull((select sum(DOAMOUNT) from ch_fee_do where BILLNO=@BILLNO and FEEID=ch_fee.GID),0)"
                + " where GID in (select FEEID from ch_fee_do where BILLNO=@BILLNO)");
            db.AddInParameter(cmd, "@BILLNO", DbType.String, billno ?? "");
            return db.ExecuteNonQuery(cmd);
        }

        /// <summary>
        /// 删除结算: takes the settlement's amounts off its fees and deletes its ch_fee_do rows and its
        /// Ch_Fee_Settlement; what it took from prepayments stays.
        /// </summary>
        public static int DelSettlement(string BILLNO)
        {
            // Goes through RemoveSettlement, so it also returns -1 after a rollback. Prepayment
            // DOAMOUNT is not changed here.
            return RemoveSettlement(BILLNO, false);
        }

        /// <summary>
        /// 撤销结算: as DelSettlement, and the prepayment details that it used go too; -1 on failure.
        /// </summary>
        public static int SetUnSettlement(string BILLNO)
        {
            // Deleting the prepayment details does not change ch_fee_advance_payment.DOAMOUNT;
            // ResetDoamount brings it back in line with the details that remain.
            return RemoveSettlement(BILLNO, true);
        }

        private static int RemoveSettlement(string BILLNO, bool withAdvancePay)
        {
            // Adds up the rows affected by all the statements together, fee rows included, so the
            // result is not a count of any one table.
            int count = 0;
            Database db = DatabaseFactory.CreateDatabase();
            using (DbConnection con = db.CreateConnection())
            {
                con.Open();
                DbTransaction trans = con.BeginTransaction();
                try
                {
                    List<string> statements = new List<string>();
                    // The subtraction must run before ch_fee_do is deleted, because it reads those
                    // rows; once they are gone, every sum would be 0 and no fee would be reduced.
                    // For example, 550 settled with 250 from this bill gives 300.
                    statements.Add("update ch_fee set SETTLEMENT=isnull(SETTLEMENT,0)-isnull((select sum(DOAMOUNT) from ch_fee_do where BILLNO=@BILLNO and FEEID=ch_fee.GID),0)"
                        + " where GID in (select FEEID from ch_fee_do where BILLNO=@BILLNO)");
                    statements.Add("delete from ch_fee_do where BILLNO=@BILLNO");
                    statements.Add("delete from Ch_Fee_Settlement where BILLNO=@BILLNO");
                    if (withAdvancePay)
                        statements.Add("delete from ch_fee_advance_payment_detail where SETTLEBILLNO=@BILLNO");
                    foreach (string strSql in statements)
                    {
                        DbCommand cmd = db.GetSqlStringCommand(strSql);
                        db.AddInParameter(cmd, "@BILLNO", DbType.String, BILLNO ?? "");
                        // Every statement gets its own command with its own @BILLNO, all on the
                        // one transaction.
                        count += db.ExecuteNonQuery(cmd, trans);
                    }
                    trans.Commit();
                }
                catch
                {
                    // Any failure undoes the fee subtraction and all the deletes together, and the
                    // caller sees only -1.
                    trans.Rollback();
                    count = -1;
                }
            }
            return count;
        }

        /// <summary>
        /// 预收金额重算: each prepayment's DOAMOUNT is again the sum of its details.
        /// </summary>
        public static int ResetDoamount()
        {
            Database db = DatabaseFactory.CreateDatabase();
            // Only prepayments whose stored amount differs are written, so the result is the
            // number corrected. For example, details of 100 and 50 with 200 stored give 150; a
            // prepayment with no details gets 0.
            DbCommand cmd = db.GetSqlStringCommand("update ch_fee_advance_payment set DOAMOUNT=isnull((select sum(DOAMOUNT) from ch_fee_advance_payment_detail where LINKGID=ch_fee_advance_payment.GID),0)"
                + " where isnull(DOAMOUNT,0)<>isnull((select sum(DOAMOUNT) from ch_fee_advance_payment_detail where LINKGID=ch_fee_advance_payment.GID),0)");
            return db.ExecuteNonQuery(cmd);
        }

        /// <summary>
        /// 结算是否已生成凭证: the number of the settlement's rows that carry a voucher number.
        /// </summary>
        public static int GetVOUNO(string BILLNO)
        {
            Database db = DatabaseFactory.CreateDatabase();
            // A null VOUNO and an empty VOUNO both count as no voucher, so 0 means nothing of this
            // settlement has a voucher yet.
            DbCommand cmd = db.GetSqlStringCommand("select count(*) from Ch_Fee_Settlement where BILLNO=@BILLNO and isnull(VOUNO,'')<>''");
            db.AddInParameter(cmd, "@BILLNO", DbType.String, BILLNO ?? "");
            return Convert.ToInt32(db.ExecuteScalar(cmd));
        }

        #endregion

        #region 出运通知

        public static List<Deliverymb> GetDeliveryList(string strCondition, string userid, string usercode, string companyid, string sort)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select Import_Delivery.*");
            // The name lookups are null when the company or department row is missing.
            strSql.Append(",(select NAME from [company] where GID=Import_Delivery.CORPID) as CORPRef");
            strSql.Append(",(select DEPTNAME from sys_dept where GID=Import_Delivery.DEPTGID) as DEPTRef");
            strSql.Append(" from Import_Delivery");
            AppendWhere(strSql, strCondition);
            AppendSort(strSql, sort, "DELIVERYNO desc");
            return FillList<Deliverymb>(strSql.ToString());
        }

        public static Deliverymb GetDeliveryData(string strCondition, string userid, string usercode, string companyid)
        {
            // Like GetData, it returns a new empty model when nothing matches, so callers never
            // get null.
            List<Deliverymb> list = GetDeliveryList(strCondition, userid, usercode, companyid, null);
            return list.Count > 0 ? list[0] : new Deliverymb();
        }

        /// <summary>
        /// 出运明细; the condition names the detail as D.
        /// </summary>
        public static List<DeliveryDetailmb> GetDeliveryDetailList(string strCondition, string userid, string usercode, string companyid, string sort)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select D.*,m.HTH,c.NAME as CARGONAME,c.FACTORYNO,c.WEIGHT as CARGOWEIGHT");
            strSql.Append(",s.WEIGHT as WEIGHT_SALE,s.BOXCOUNT as BOXCOUNT_SALE,s.CARGO_GID,sa.CUSTOMERNAME,sa.SALESTATUS,sa.MAINSTATE");
            // WEIGHT_DE and BOXCOUNT_DE add up every delivery of the same sale detail, this row
            // included, not just this delivery.
            strSql.Append(",isnull((select sum(isnull(WEIGHT,0)) from Import_Deliverydetail where SALEDETAIL_GID=D.SALEDETAIL_GID),0) as WEIGHT_DE");
            strSql.Append(",isnull((select sum(isnull(BOXCOUNT,0)) from Import_Deliverydetail where SALEDETAIL_GID=D.SALEDETAIL_GID),0) as BOXCOUNT_DE");
            // GOODSSTOCK and GOODSPACKSTOCK are not wrapped in isnull, so they are null rather
            // than 0 when the cargo has no wms rows.
            strSql.Append(",(select sum(isnull(GOODSSTOCK,0)) from wms where CARGO_GID=s.CARGO_GID) as GOODSSTOCK");
            strSql.Append(",(select sum(isnull(GOODSPACKSTOCK,0)) from wms where CARGO_GID=s.CARGO_GID) as GOODSPACKSTOCK");
            strSql.Append(" from Import_Deliverydetail D");
            strSql.Append(" left join Import_Saledetail s on s.GID=D.SALEDETAIL_GID");
            strSql.Append(" left join Import_Sales sa on sa.SALESNO=s.SALESNO");
            strSql.Append(" left join Import_cargo c on c.GID=s.CARGO_GID");
            strSql.Append(" left join Import_main m on m.CONTRACTNO=c.CONTRACTNO");
            AppendWhere(strSql, strCondition);
            AppendSort(strSql, sort, "m.HTH");
            return FillList<DeliveryDetailmb>(strSql.ToString());
        }

        /// <summary>
        /// 加入出运明细: one Import_Deliverydetail row per sale detail GID in DetailList (comma separated),
        /// for the weight and boxes not yet delivered; a sale detail already in the delivery is left out.
        /// </summary>
        public static int AddDeliveryDetail(string DELIVERYNO, string DetailList, string warehousecode, string usercode)
        {
            int count = 0;
            Database db = DatabaseFactory.CreateDatabase();
            foreach (string gid in SplitList(DetailList))
            {
                // Each new row takes the sale detail's weight and boxes minus everything already
                // delivered from it on any delivery; warehouse stock does not limit it. SALESNO is
                // copied from the sale detail, which is what LockSaleStatus and UnLockSaleStatus
                // look up, and WEIGHT_EX and BOXCOUNT_EX start at 0.
                DbCommand cmd = db.GetSqlStringCommand(
                    "insert into Import_Deliverydetail (GID,DELIVERYNO,SALEDETAIL_GID,SALESNO,WEIGHT,BOXCOUNT,WEIGHT_EX,BOXCOUNT_EX)"
                    + " select @GID,@DELIVERYNO,s.GID,s.SALESNO"
                    + ",isnull(s.WEIGHT,0)-isnull((select sum(isnull(WEIGHT,0)) from Import_Deliverydetail where SALEDETAIL_GID=s.GID),0)"
                    + ",isnull(s.BOXCOUNT,0)-isnull((select sum(isnull(BOXCOUNT,0)) from Import_Deliverydetail where SALEDETAIL_GID=s.GID),0)"
                    + ",0,0 from Import_Saledetail s where s.GID=@SALEDETAIL_GID"
                    + " and not exists (select 1 from Import_Deliverydetail where DELIVERYNO=@DELIVERYNO and SALEDETAIL_GID=s.GID)");
                db.AddInParameter(cmd, "@GID", DbType.String, Guid.NewGuid().ToString());
                db.AddInParameter(cmd, "@DELIVERYNO", DbType.String, DELIVERYNO ?? "");
                db.AddInParameter(cmd, "@SALEDETAIL_GID", DbType.String, gid);
                // Each GID is its own statement, with no transaction around them. An unknown sale
                // detail, or one already in this delivery, adds 0.
                count += db.ExecuteNonQuery(cmd);
            }
            return count;
        }

        /// <summary>
        /// 删除出运明细: the listed detail GIDs, or all of the delivery's when GIDList is empty.
        /// </summary>
        public static int DeleteDeliveryDetail(string DELIVERYNO, string GIDList)
        {
            // Removing delivery details frees their weight for other deliveries of the same sale
            // detail. It also lets UnLockSaleStatus succeed once no detail names the sale.
            return DeleteRows("Import_Deliverydetail", "DELIVERYNO", DELIVERYNO, GIDList);
        }

        public static int LockDelivery(string DELIVERYNO)
        {
            // Sets only the delivery's BSSTATUS; the sales it carries are locked separately, by
            // LockSaleStatus with the delivery number.
            return UpdateDelivery("1", DELIVERYNO);
        }

        public static int UnLockDelivery(string DELIVERYNO)
        {
            return UpdateDelivery("0", DELIVERYNO);
        }

        private static int UpdateDelivery(string BSSTATUS, string DELIVERYNO)
        {
            Database db = DatabaseFactory.CreateDatabase();
            DbCommand cmd = db.GetSqlStringCommand("update Import_Delivery set BSSTATUS=@BSSTATUS where DELIVERYNO=@DELIVERYNO");
            // The status is passed as the string 0 or 1.
            db.AddInParameter(cmd, "@BSSTATUS", DbType.String, BSSTATUS);
            db.AddInParameter(cmd, "@DELIVERYNO", DbType.String, DELIVERYNO ?? "");
            return db.ExecuteNonQuery(cmd);
        }

        #endregion

        #region 公共

        private static int DeleteRows(string table, string billField, string billNo, string GIDList)
        {
            Database db = DatabaseFactory.CreateDatabase();
            // Table and column names are joined into the text; they come only from the fixed names
            // the callers in this class pass.
            StringBuilder strSql = new StringBuilder("delete from " + table + " where " + billField + "=@BILLNO");
            // The command starts with empty text because its parameters are added while the SQL is
            // still being built; the text is set just before it runs.
            DbCommand cmd = db.GetSqlStringCommand("");
            db.AddInParameter(cmd, "@BILLNO", DbType.String, billNo ?? "");
            List<string> gids = SplitList(GIDList);
            if (gids.Count > 0)
            {
                strSql.Append(" and GID in (");
                for (int i = 0; i < gids.Count; i++)
                {
                    // Each GID gets its own parameter. For example, the list a,b gives GID in
                    // (@GID0,@GID1).
                    strSql.Append(i == 0 ? "" : ",").Append("@GID" + i);
                    db.AddInParameter(cmd, "@GID" + i, DbType.String, gids[i]);
                }
                strSql.Append(")");
            }
            cmd.CommandText = strSql.ToString();
            return db.ExecuteNonQuery(cmd);
        }

        private static List<string> SplitList(string list)
        {
            List<string> items = new List<string>();
            // A null list gives an empty list, and empty pieces such as those from a trailing or
            // doubled comma are dropped.
            foreach (string s in (list ?? "").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Spaces are trimmed first and quotes after, so ' a' keeps its inner space while
                // 'a', "b" gives a and b.
                string item = s.Trim().Trim('\'', '"');
                if (item != "") items.Add(item);
            }
            return items;
        }

        private static void AppendWhere(StringBuilder strSql, string strCondition)
        {
            // A condition that is only whitespace adds nothing, so every row is read; any other
            // condition is appended exactly as given.
            if (!string.IsNullOrEmpty(strCondition) && strCondition.Trim() != "")
                strSql.Append(" where " + strCondition);
        }

        private static void AppendSort(StringBuilder strSql, string sort, string defaultSort)
        {
            string pagesort = CalbeRo.Areas.CommMng.Models.DatasetSort.Getsortstring(sort);
            // When Getsortstring returns null or empty, the default order given by the caller is
            // used.
            strSql.Append(" order by " + (string.IsNullOrEmpty(pagesort) ? defaultSort : pagesort));
        }

        /// <summary>
        /// 按列名（不分大小写）给同名的可写属性赋值
        /// </summary>
        private static List<T> FillList<T>(string strSql) where T : new()
        {
            List<T> list = new List<T>();
            Database db = DatabaseFactory.CreateDatabase();
            using (IDataReader dr = db.ExecuteReader(CommandType.Text, strSql))
            {
                // Each column is matched to a property once, before any rows are read. Columns
                // without a matching, writable, non-indexed property stay null in this array and
                // are skipped. If two properties differ only in case, GetProperty with IgnoreCase
                // throws AmbiguousMatchException.
                PropertyInfo[] fields = new PropertyInfo[dr.FieldCount];
                for (int i = 0; i < dr.FieldCount; i++)
                {
                    PropertyInfo p = typeof(T).GetProperty(dr.GetName(i), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                    if (p != null && p.CanWrite && p.GetIndexParameters().Length == 0) fields[i] = p;
                }
                while (dr.Read())
                {
                    T item = new T();
                    for (int i = 0; i < fields.Length; i++)
                    {
                        // A database null leaves the property at whatever value new T() gave it.
                        if (fields[i] == null || dr.IsDBNull(i)) continue;
                        object value = dr.GetValue(i);
                        // A Nullable target such as int? converts to int, since Convert.ChangeType
                        // cannot target Nullable itself.
                        Type t = Nullable.GetUnderlyingType(fields[i].PropertyType) ?? fields[i].PropertyType;
                        if (t == typeof(string))
                            fields[i].SetValue(item, Convert.ToString(value), null);
                        else if (value is IConvertible)
                            fields[i].SetValue(item, Convert.ChangeType(value, t), null);
                    }
                    list.Add(item);
                }
                dr.Close();
            }
            return list;
        }

        #endregion
    }
}
