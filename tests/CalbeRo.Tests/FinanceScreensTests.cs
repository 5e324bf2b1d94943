/*
 * Exercises the MvcShipping finance and cashier screens end to end: MvcJob posts to a controller's
 * actions, while WebSession.Execute and Scalar seed rows and read results straight from the
 * tables. Helpers build the shared setup: FinanceSet finds or makes the newest finance set,
 * CashierSet makes and enables a cashier set under it, Account seeds chart accounts, Opening seeds
 * a bank account's opening, Entry and Voucher save through the screens, and PrintRows runs the SQL
 * that print actions answer. Tests rely on that order: a cashier set before journal entries,
 * accounts before vouchers, and auditing before ledger reports. Unique codes keep tests from
 * reading each other's rows.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>MvcShipping's finance screens: the finance and cashier sets, rates, items, bank accounts,
    /// the bank journal and statement, vouchers, ledgers and statements.</summary>
    public class FinanceScreensTests
    {
        /// <summary>The finance set (总账账套) that the screens work in: the newest one, made through its
        /// screen when there is none.</summary>
        internal static string FinanceSet(MvcJob job)
        {
            // The newest undeleted set by start month is taken, which may be a set made by another
            // test; the same query runs before and after the save.
            const string newest = "SELECT TOP 1 GID FROM cw_design_startusing WHERE ISDELETE = 0 ORDER BY STARTMONTH DESC";
            // A null answer counts as no set, and one is made through the screen: GID "*" for new,
            // starting 2024-01, not enabled.
            if (WebSession.Scalar(newest) == null)
                job.Web.Post("MvcShipping/MsCwDesignStartusing/Save", new Dictionary<string, string> {
                    { "body", "[{\"GID\":\"*\",\"STARTNAME\":\"H账套\",\"STARTMONTH\":\"2024-01-01\",\"ISENABLE\":false}]" } });
            // Read again so that a set just made is the one returned.
            return Convert.ToString(WebSession.Scalar(newest));
        }

        /// <summary>A new cashier set (出纳账套) of the finance set, starting in 2024-01, enabled through its screen.</summary>
        static string CashierSet(MvcJob job)
        {
            // A cashier set is always made under the finance set the screens use, so its STARTGID
            // matches FinanceSet's answer.
            string cw = FinanceSet(job);
            job.Web.Post("MvcShipping/MsCtDesignStartusing/Save", new Dictionary<string, string> {
                { "body", "[{\"GID\":\"*\",\"STARTMONTH\":\"2024-01-01\",\"STARTGID\":\"" + cw + "\",\"ISENABLE\":false}]" } });
            // The newest undeleted cashier set of that finance set by CREATETIME is taken as the
            // one just saved.
            string gid = Convert.ToString(WebSession.Scalar("SELECT TOP 1 GID FROM ct_design_startusing WHERE STARTGID = @p0 AND ISDELETE = 0 ORDER BY CREATETIME DESC", cw));
            // Enabling through the screen's action matters: the cashier screens work in the
            // enabled set (see CashierSetEnabledIsTheOneTheCashierScreensWorkIn).
            Assert.Contains("\"Success\": true", job.Web.Post("MvcShipping/MsCtDesignStartusing/onISENABLE", new Dictionary<string, string> { { "data", "{\"GID\":\"" + gid + "\"}" } }));
            return gid;
        }

        /// <summary>An account (科目) of the chart, as the chart's screen leaves it: detailed, enabled, of the year 2024
        /// (or the year given), a top account of its kind (ZC assets, SY profit and loss...).</summary>
        static string Account(string accid, string name, string dc, string kind = "ZC", string attribute = "资产", string year = "2024")
        {
            string gid = Guid.NewGuid().ToString();
            // PACCGID holds the kind code for a top account; the tests pass a parent's GID in the
            // same argument to make a sub-account. DETAILED 1 and ISENABLE 1 match what the
            // chart's screen leaves, and the month is always '01' of the given year.
            WebSession.Execute("INSERT INTO cw_accitems_gl (GID, ACCID, ACCNAME, DETAILED, DC, [YEAR], [MONTH], ISENABLE, ISDELETE, PACCGID, ACCATTRIBUTE) VALUES (@p0, @p1, @p2, 1, @p3, @p6, '01', 1, 0, @p4, @p5)", gid, accid, name, dc, kind, attribute, year);
            return gid;
        }

        /// <summary>The opening balance of a bank account in the cashier set on 2024-01-01, as the initial
        /// balance screen leaves it: the ledger's first day and the book's and the bank's opening.</summary>
        static void Opening(string ct, string acc, decimal amount)
        {
            // Ledger row for 2024-01-01 flagged IsInitialEntry, with the amount in the year, the
            // last and the QTY columns alike; a negative amount stands for an overdrawn opening,
            // as BankJournalRunningBalanceStartsFromAnOverdrawnOpening uses it.
            WebSession.Execute("INSERT INTO ct_genleg_accitems (GID, [YEAR], [MONTH], [DAY], LINKGID, CURRENCY, AMTYEARDR, AMTYEARCR, AMTYEARBLC, AMTDR, AMTCR, AMTBLC, AMTLASTDR, AMTLASTCR, AMTLASTBLC, "
                + "FCYYEARDR, FCYYEARCR, FCYYEARBLC, FCYDR, FCYCR, FCYBLC, FCYLASTDR, FCYLASTCR, FCYLASTBLC, QTYYEARDR, QTYYEARCR, QTYYEARBLC, QTYDR, QTYCR, QTYBLC, QTYLASTDR, QTYLASTCR, QTYLASTBLC, IsInitialEntry, ACCDATE, STARTGID) "
                + "VALUES (NEWID(), '2024', '01', '01', @p0, 'RMB', @p1, 0, @p1, 0, 0, 0, @p1, 0, @p1, 0, 0, 0, 0, 0, 0, 0, 0, 0, @p1, 0, @p1, 0, 0, 0, @p1, 0, @p1, 1, '2024-01', @p2)", acc, amount, ct);
            // The book's (_D) and the bank's (_B) opening balances are given the same amount.
            WebSession.Execute("INSERT INTO ct_initial_balance (GID, ACCGID, CURRENCY, STARTGID, QTYYEARBLC_D, AMTYEARBLC_D, QTYYEARCR_D, QTYYEARDR_D, QTYYEARBLC_DH, QTYYEARBLC_B, QTYYEARDR_B, QTYYEARCR_B, QTYYEARBLC_BH) "
                + "VALUES (NEWID(), @p0, 'RMB', @p2, @p1, @p1, 0, 0, @p1, @p1, 0, 0, @p1)", acc, amount, ct);
        }

        /// <summary>An entry of the bank journal (or, on its screen, of the bank's statement) saved through its screen: its GID.</summary>
        static string Entry(MvcJob job, string acc, string day, decimal dr, decimal cr, string billno)
        {
            // Saves one new entry (GID "*") on the debit side marker 借 with the given DR and CR;
            // the same body serves the journal and the statement screens.
            Assert.Contains("\"Success\": true", job.Call("SaveEdit", "body", "[{\"GID\":\"*\",\"ISINITIAL\":false,\"ACCGID\":\"" + acc + "\",\"FCYNO\":\"RMB\",\"VOUDATE\":\"" + day + "\",\"ACCDATE\":\"2024-01\",\"SETTLETYPE\":0,"
                + "\"BILLNO\":\"" + billno + "\",\"SVOUDATE\":\"" + day + "\",\"DC\":\"借\",\"DR\":" + dr + ",\"CR\":" + cr + ",\"FCYEXRATE\":1,\"EXPLAN\":\"货款\",\"ENTERED\":\"管理员\",\"FENTRYID\":0}]"));
            // The table is chosen from the last URL posted, so Entry must be called right after
            // SaveEdit on the job it was given; a statement job writes ct_bank_statement.
            string table = job.Web.LastUrl.Contains("Statement") ? "ct_bank_statement" : "ct_bank_journal";
            // Accounts are unique per test, so the account and the bill number find the entry just
            // saved even when bill numbers such as J1 repeat across tests.
            return Convert.ToString(WebSession.Scalar("SELECT TOP 1 GID FROM " + table + " WHERE ACCGID = @p0 AND BILLNO = @p1", acc, billno));
        }

        [Fact]
        public void BankJournalEntriesKeepARunningBalanceThatTheDaysLedgerAddsUp()
        {
            var job = new MvcJob("MvcShipping/MsCtBankJournal");
            string ct = CashierSet(job), accid = WebSession.Unique("1002", 12), acc = Account(accid, "招商银行", "借");
            Opening(ct, acc, 500);
            // GetInitData answers the enabled cashier set's GID and its start month joined by a
            // full-width comma.
            Assert.Contains(ct + "，2024-01", job.Call("GetInitData", "isInitial", "0"));
            string inflow = Entry(job, acc, "2024-01-05", 1000, 0, "J1"), outflow = Entry(job, acc, "2024-01-05", 0, 300, "J2");
            // Opening 500 plus the debit of 1000 gives a running balance of 1500.
            Assert.Equal(1500m, Convert.ToDecimal(WebSession.Scalar("SELECT BLC FROM ct_bank_journal WHERE GID = @p0", inflow)));
            // The outflow's balance is 1500 − 300 = 1200.
            Assert.Contains("\"BLC\": 1200", job.Call("GetData", "handle", "edit", "condition", "GID='" + outflow + "'"));
            // The detail list holds only the two entries, without the opening or total rows.
            Assert.Contains("\"Total\": 2", job.Call("GetDetailList", "condition", "ACCGID='" + acc + "'"));
            // the journal's list: the opening balance, the entries, then the day's, the period's and the whole total
            string journal = job.Call("GetDataList", "start", "0", "limit", "50", "sort", "", "condition", "ACCGID='" + acc + "' and FCYNO='RMB'");
            // Six rows: the opening, two entries, then the day's, the period's and the whole
            // total.
            Assert.Contains("\"Total\": 6", journal);
            Assert.Matches("\"BLC\": 500[^}]*\"EXPLAN\": \"（期初余额）\"", journal);
            // The day total for 2024-01-05 carries DR 1000, CR 300 and the closing balance 1200.
            Assert.Matches("\"VOUDATE\": \"2024-01-05[^}]*\"DR\": 1000[^}]*\"CR\": 300[^}]*\"BLC\": 1200[^}]*\"EXPLAN\": \"本日合计\"", journal);
            // The period total is dated at the month's end, 2024-01-31, with the same sums.
            Assert.Matches("\"VOUDATE\": \"2024-01-31[^}]*\"DR\": 1000[^}]*\"CR\": 300[^}]*\"BLC\": 1200[^}]*\"EXPLAN\": \"本期合计\"", journal);

            var ledger = new MvcJob("MvcShipping/RptCtGenlegAccitems");
            // The cashier day ledger is asked for the account's code and the entries' day.
            string day = ledger.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "sVOUDATE", "2024-01-05", "sACCID", accid, "sCURRENCY", "RMB");
            Assert.Contains("\"AMTDR\": 1000", day);
            Assert.Contains("\"AMTCR\": 300", day);
            // AMTLASTBLC is the day's closing balance, 500 + 1000 − 300 = 1200.
            Assert.Contains("\"AMTLASTBLC\": 1200", day);

            // Deleting the outflow brings the day's closing back to 1500, so the day ledger
            // follows deletions.
            Assert.Contains("\"Success\": true", job.Call("Delete", "gids", outflow));
            Assert.Contains("\"AMTLASTBLC\": 1500", ledger.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "sVOUDATE", "2024-01-05", "sACCID", accid, "sCURRENCY", "RMB"));
        }

        [Fact]
        public void BankJournalSaveAnswersWithTheEntriesOfItsDay()
        {
            var job = new MvcJob("MvcShipping/MsCtBankJournal");
            string ct = CashierSet(job), acc = Account(WebSession.Unique("1002", 12), "工商银行", "借");
            Opening(ct, acc, 0);
            string answer = job.Call("SaveEdit", "body", "[{\"GID\":\"*\",\"ISINITIAL\":false,\"ACCGID\":\"" + acc + "\",\"FCYNO\":\"RMB\",\"VOUDATE\":\"2024-01-09\",\"ACCDATE\":\"2024-01\",\"SETTLETYPE\":0,"
                + "\"BILLNO\":\"" + WebSession.Unique("J") + "\",\"SVOUDATE\":\"2024-01-09\",\"DC\":\"借\",\"DR\":100,\"CR\":0,\"FCYEXRATE\":1,\"EXPLAN\":\"货款\",\"ENTERED\":\"管理员\",\"FENTRYID\":0}]");
            Assert.Contains("\"Success\": true", answer);
            // The save's answer carries the entries of the saved day, recognised here by its
            // VOUDATE.
            Assert.Contains("\"VOUDATE\": \"2024-01-09", answer);
        }

        /// <summary>
        /// Reads an entry's side marker and balance to two places, for example "贷 300.00": the side
        /// and the magnitude are kept apart.
        /// </summary>
        const string BalanceOf = "SELECT DC + ' ' + CONVERT(varchar(20), CONVERT(decimal(18,2), BLC)) FROM ct_bank_journal WHERE GID = @p0";

        [Fact]
        public void BankJournalRunningBalanceKeepsTheSignOfAnOverdrawnDay()
        {
            var job = new MvcJob("MvcShipping/MsCtBankJournal");
            string ct = CashierSet(job), acc = Account(WebSession.Unique("1002", 12), "中国银行", "借");
            Opening(ct, acc, 0);
            // From an opening of 0, a credit of 300 on the 5th and a debit of 100 on the 6th.
            string outflow = Entry(job, acc, "2024-01-05", 0, 300, WebSession.Unique("J")), inflow = Entry(job, acc, "2024-01-06", 100, 0, WebSession.Unique("J"));
            // An overdrawn balance reads as the credit side, 贷, with the magnitude 300.
            Assert.Equal("贷 300.00", WebSession.Scalar(BalanceOf, outflow));
            // The next day's debit lowers the overdraft to 300 − 100 = 200 and keeps the credit
            // side.
            Assert.Equal("贷 200.00", WebSession.Scalar(BalanceOf, inflow));
        }

        [Fact]
        public void BankJournalRunningBalanceStartsFromAnOverdrawnOpening()
        {
            var job = new MvcJob("MvcShipping/MsCtBankJournal");
            string ct = CashierSet(job), acc = Account(WebSession.Unique("1002", 12), "中国银行", "借");
            Opening(ct, acc, -500);
            // Opening −500 plus a debit of 200 is −300, which reads "贷 300.00".
            Assert.Equal("贷 300.00", WebSession.Scalar(BalanceOf, Entry(job, acc, "2024-01-05", 200, 0, WebSession.Unique("J"))));
        }

        [Fact]
        public void BankJournalFirstEntryOfAnAccountWithoutAnOpeningIsSaved()
        {
            var job = new MvcJob("MvcShipping/MsCtBankJournal");
            // No Opening call: the account has no opening row at all.
            CashierSet(job);
            string acc = Account(WebSession.Unique("1002", 12), "中国银行", "借");
            // The first entry is saved and its balance starts from zero: 0 + 1000 reads "借
            // 1000.00".
            Assert.Equal("借 1000.00", WebSession.Scalar(BalanceOf, Entry(job, acc, "2024-01-05", 1000, 0, WebSession.Unique("J"))));
        }

        [Fact]
        public void BankJournalDeletingAnEntryRecalculatesTheEntriesAfterIt()
        {
            var job = new MvcJob("MvcShipping/MsCtBankJournal");
            string ct = CashierSet(job), acc = Account(WebSession.Unique("1002", 12), "中国银行", "借");
            Opening(ct, acc, 500);
            // Balances run 500 + 100 = 600, then 600 + 1000 = 1600, then 1600 − 300 = 1300.
            Entry(job, acc, "2024-01-04", 100, 0, WebSession.Unique("J"));
            string deleted = Entry(job, acc, "2024-01-05", 1000, 0, WebSession.Unique("J")), later = Entry(job, acc, "2024-01-06", 0, 300, WebSession.Unique("J"));
            Assert.Equal("借 1300.00", WebSession.Scalar(BalanceOf, later));
            // Deleting the middle entry must recompute every later entry, not only the day ledger.
            Assert.Contains("\"Success\": true", job.Call("Delete", "gids", deleted));
            // Without the 1000, the later entry's balance is 600 − 300 = 300.
            Assert.Equal("借 300.00", WebSession.Scalar(BalanceOf, later));
        }

        [Fact]
        public void BankJournalSavesAnEntryOfASubAccountOfCash()
        {
            var job = new MvcJob("MvcShipping/MsCtBankJournal");
            string ct = CashierSet(job), cashid = WebSession.Unique("1001", 12), cash = Account(cashid, "库存现金", "借");
            // The sub-account's code extends the cash code with "01" and its parent is the cash
            // account's GID, passed in the kind argument.
            string acc = Account(cashid + "01", "人民币", "借", cash);
            Opening(ct, acc, 100);
            // Opening 100 plus the debit of 50 gives "借 150.00".
            Assert.Equal("借 150.00", WebSession.Scalar(BalanceOf, Entry(job, acc, "2024-01-05", 50, 0, WebSession.Unique("J"))));
        }

        [Fact]
        public void JournalAndStatementEntriesAreMatchedAndAMatchedEntryIsKeptUntilTheMatchIsUndone()
        {
            var job = new MvcJob("MvcShipping/MsCtBankJournal");
            string ct = CashierSet(job), acc = Account(WebSession.Unique("1002", 12), "建设银行", "借");
            Opening(ct, acc, 0);
            string journal = Entry(job, acc, "2024-01-08", 800, 0, "J8");
            var statement = new MvcJob("MvcShipping/MsCtBankStatement");
            // The bank's side of the same 800 is saved through the statement screen as a credit;
            // Entry reads it back from ct_bank_statement.
            string bank = Entry(statement, acc, "2024-01-08", 0, 800, "S8");
            // A statement entry's date is stored at 23:59 of the day given.
            Assert.Equal(new DateTime(2024, 1, 8, 23, 59, 0), Convert.ToDateTime(WebSession.Scalar("SELECT VOUDATE FROM ct_bank_statement WHERE GID = @p0", bank)));
            Assert.Contains("\"CR\": 800", statement.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "ACCGID='" + acc + "'"));
            Assert.Contains("S8", statement.Call("GetData", "handle", "edit", "condition", "GID='" + bank + "'"));
            Assert.Contains("\"GID\": \"" + bank + "\"", statement.Call("GetDetailList", "condition", "ACCGID='" + acc + "'"));
            // Importing with no file answers the prompt to choose one and writes nothing.
            Assert.Contains("请选择上传的文件", statement.Call("onImportExcelData", "strACCGID", acc, "strFCYNO", "RMB", "strfile", ""));

            var unmatched = new MvcJob("MvcShipping/RptCtBankJSChecking");
            // Before matching, the journal entry is in the unmatched report's journal list
            // (GetDataList) and the statement entry in its bank list (GetDataList2).
            Assert.Contains(journal, unmatched.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "ACCGID='" + acc + "'"));
            Assert.Contains(bank, unmatched.Call("GetDataList2", "start", "0", "limit", "20", "sort", "", "condition", "ACCGID='" + acc + "'"));

            var checking = new MvcJob("MvcShipping/MsCtBankChecking");
            // entries of which a number or flag was never written (NULL) are listed too
            WebSession.Execute("UPDATE ct_bank_journal SET FENTRYID=NULL WHERE GID=@p0", journal);
            WebSession.Execute("UPDATE ct_bank_statement SET ISIMPORT=NULL WHERE GID=@p0", bank);
            Assert.Contains(journal, checking.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "ACCGID='" + acc + "'"));
            Assert.Contains(bank, checking.Call("GetDataListStatement", "start", "0", "limit", "20", "sort", "", "condition", "ACCGID='" + acc + "'"));
            // FENTRYID is set back to 0 before the entries are matched.
            WebSession.Execute("UPDATE ct_bank_journal SET FENTRYID=0 WHERE GID=@p0", journal);
            // a match on a date that does not exist is not saved, and not reported as saved
            Assert.Contains("\"Success\": false", checking.Call("onAddClick", "gidJ", journal, "gidS", bank, "sACCGID", acc, "sVOUDATE", "2024-02-30"));
            Assert.Contains("操作成功", checking.Call("onAddClick", "gidJ", journal, "gidS", bank, "sACCGID", acc, "sVOUDATE", "2024-01-08"));
            // A match writes one checking row for each side, both linked by LINKGID.
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ct_bank_checking WHERE LINKGID IN (@p0, @p1)", journal, bank)));

            // Once matched, the journal side of the unmatched report is empty.
            Assert.Contains("\"total\": 0", unmatched.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "ACCGID='" + acc + "'"));
            // While the match stands, neither side can be deleted; both answer the message that
            // matched data cannot be changed.
            Assert.Contains("已经对账的数据，不允许操作", job.Call("Delete", "gids", journal));
            Assert.Contains("已经对账的数据，不允许操作", statement.Call("Delete", "gids", bank));
            // Undoing the match is what frees both entries for deletion.
            Assert.Contains("操作成功", checking.Call("Delete", "gidJ", journal, "gidS", bank, "sql", "", "sCbVOUDATE", "0", "sACCGID", acc));
            Assert.Contains("\"Success\": true", job.Call("Delete", "gids", journal));
            // The statement's delete answers "操作完成" instead of a Success flag, so the row count
            // below checks that it really went.
            Assert.Contains("操作完成", statement.Call("Delete", "gids", bank));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ct_bank_statement WHERE GID = @p0", bank)));
        }

        [Fact]
        public void BankReconciliationAddsWhatEachSideHasNotYetEnteredToTheOtherSidesBalance()
        {
            var job = new MvcJob("MvcShipping/MsCtBankJournal");
            string ct = CashierSet(job), acc = Account(WebSession.Unique("1002", 12), "农业银行", "借");
            // Opening 1000 and a journal debit of 300 on the 10th give a journal balance of 1300.
            Opening(ct, acc, 1000);
            Entry(job, acc, "2024-01-10", 300, 0, "J10");
            var statement = new MvcJob("MvcShipping/MsCtBankStatement");
            // A statement amount of 500 on the 12th that the journal lacks, while the journal's
            // 300 is missing from the statement.
            Entry(statement, acc, "2024-01-12", 0, 500, "S12");

            var report = new MvcJob("MvcShipping/RptCtBankReconciliation");
            string lines = report.Call("GetDataList", "start", "0", "limit", "50", "sort", "", "sACCGID", acc, "sFCYNO", "RMB", "sVOUDATE", "2024-01-31");
            // Five lines: the journal balance, the two additions, the detail line and the adjusted
            // balance.
            Assert.Contains("\"totalCount\": 5", lines);
            Assert.Matches("\"ITEM1\": \"银行日记账余额：\",\\s*\"AMOUNT1\": 1300", lines);
            // 500 the bank has and the books lack stands beside 300 the books have and the bank
            // lacks.
            Assert.Matches("\"ITEM1\": \"加：银行已收企业未收\",\\s*\"AMOUNT1\": 500[^}]*\"ITEM2\": \"加：企业已收银行未收\",\\s*\"AMOUNT2\": 300", lines);
            // what each side has not entered, line by line, beside each other
            Assert.Matches("\"ITEM1\": \"1.  2024-01-12\",\\s*\"AMOUNT1\": 500[^}]*\"ITEM2\": \"1.  2024-01-10    （无凭证）\",\\s*\"AMOUNT2\": 300", lines);
            // Adjusted balance of the books: 1300 + 500 = 1800.
            Assert.Matches("\"ITEM1\": \"调节后余额（单位）\",\\s*\"AMOUNT1\": 1800", lines);
            // The print action's SQL, run by PrintRows, gives the same adjusted line with 1800.
            Assert.Contains("调节后余额（单位）|1800.", PrintRows(report.Call("GetDataListStr", "sACCGID", acc, "sFCYNO", "RMB", "sVOUDATE", "2024-01-31", "sTYPE", "1")));
        }

        [Fact]
        public void BankReconciliationOnADayThatDoesNotExistIsNotAnsweredWithTheLastRunsRows()
        {
            var report = new MvcJob("MvcShipping/RptCtBankReconciliation");
            CashierSet(report);
            string acc = Account(WebSession.Unique("1002", 12), "交通银行", "借");
            // A first run on a real date leaves report rows behind for this account.
            Assert.Contains("调节后余额（单位）", report.Call("GetDataList", "start", "0", "limit", "50", "sort", "", "sACCGID", acc, "sFCYNO", "RMB", "sVOUDATE", "2024-01-31"));
            string answer;
            // The second run on an impossible date may throw; either way its answer or message
            // must not report success with the first run's rows.
            try { answer = report.Call("GetDataList", "start", "0", "limit", "50", "sort", "", "sACCGID", acc, "sFCYNO", "RMB", "sVOUDATE", "2024-02-30"); }
            catch (Exception e) { answer = e.Message; }
            Assert.DoesNotContain("\"success\": true", answer);
        }

        [Fact]
        public void GeneralLedgerDetailListsTheAccountsAuditedVoucherLinesWithItsMonthsTotals()
        {
            var job = new MvcJob("MvcShipping/MsCwVouchersGl");
            FinanceSet(job);
            string bank = WebSession.Unique("1002", 12), income = WebSession.Unique("6001", 12);
            Account(bank, "银行存款", "借");
            Account(income, "主营业务收入", "贷", "SY", "损益");
            // A balanced voucher of 600 in April between the bank and income accounts.
            string ordno = Voucher(job, WebSession.Unique("记", 5), "2024-04-15", bank, 600, income, 600);
            // iTYPE 1 audits; only audited vouchers reach the ledger reports below.
            Assert.Contains("成功：1条", job.Call("setISCHECKED", "gids", ordno, "iTYPE", "1", "iOK", "0", "iSkip", "0"));

            var detail = new MvcJob("MvcShipping/RptCwGLDetail");
            string rows = detail.Call("GetDataList", "start", "0", "limit", "50", "sort", "", "condition", "ACCDATE>='2024-04' and ACCDATE<='2024-04'",
                "ACCDATEbgn", " and ACCDATE='2024-04'", "ACCDATEend", " and ACCDATE='2024-04'", "strCURRENCY", "RMB", "strACCID", bank,
                "strCustNAME", "", "strDeptName", "", "strSALE", "", "strITEMNAME", "", "sType", "0");
            // Four rows for the month, among them the voucher's line, the month's total and the
            // year's running total.
            Assert.Contains("\"totalCount\": 4", rows);
            // The voucher line's date is written without a leading zero in the month, "2024-4-15",
            // and its balance is 600.
            Assert.Matches("\"VOUDATE\": \"2024-4-15[^}]*\"DR\": 600[^}]*\"BLC\": 600[^}]*\"EXPLAN\": \"收运费\"[^}]*\"ORDNO\": \"" + ordno + "\"", rows);
            // The month's total is dated at its last day, 2024-4-30.
            Assert.Matches("\"VOUDATE\": \"2024-4-30[^}]*\"DR\": 600[^}]*\"BLC\": 600[^}]*\"EXPLAN\": \"本期合计\"", rows);
            Assert.Contains("\"EXPLAN\": \"本年累计\"", rows);
            var columns = new MvcJob("MvcShipping/RptCwGLDetailColumn");
            string cols = columns.Call("GetDataList", "start", "0", "limit", "50", "sort", "", "condition", "ACCDATE>='2024-04' and ACCDATE<='2024-04'",
                "ACCDATEbgn", " and ACCDATE='2024-04'", "ACCDATEend", " and ACCDATE='2024-04'", "strCURRENCY", "RMB", "strACCID", bank,
                "strCustNAME", "", "strDeptName", "", "strSALE", "", "strITEMNAME", "", "strSubjectAccount", "", "acctype", "1");
            // the multi-column ledger: the debits under a column of the account
            Assert.Contains("\"sum\": 4", cols);
            Assert.Matches("\"EXPLAN\": \"收运费\"[^}]*\"银行存款借\": 600", cols);
            Assert.Matches("\"EXPLAN\": \"本期合计\"[^}]*\"银行存款借\": 600", cols);
            Assert.Contains("收运费|", PrintRows(detail.Call("GetDataListStr", "condition", "ACCDATE>='2024-04' and ACCDATE<='2024-04'", "ACCDATEbgn", " and ACCDATE='2024-04'",
                "ACCDATEend", " and ACCDATE='2024-04'", "strCURRENCY", "RMB", "strACCID", bank, "strCustNAME", "", "strDeptName", "", "strSALE", "", "strITEMNAME", "", "isPrint", "true")));
            // The currency list offers 综合本位币, which the next test uses as the currency to take all
            // currencies converted.
            Assert.Contains("\"CODENAME\":\"综合本位币\"", detail.Call("GetCodeCurrencyList"));
            string[] colQuery = { "condition", "ACCDATE>='2024-04' and ACCDATE<='2024-04'", "ACCDATEbgn", " and ACCDATE='2024-04'", "ACCDATEend", " and ACCDATE='2024-04'", "strCURRENCY", "RMB",
                "strACCID", bank, "strCustNAME", "", "strDeptName", "", "strSALE", "", "strITEMNAME", "", "strSubjectAccount", "", "acctype", "1" };
            Assert.Contains("收运费|", PrintRows(columns.Call("GetDataListStr", colQuery)));
            Assert.Contains("收运费|", PrintRows(columns.Call("GetDataListSQL", colQuery)));
            Assert.Contains("\"ACCID\":\"" + bank + "\"", columns.Call("GetCwAccitemsGl", "condition", "", "ACCDATEbgn", " and ACCDATE='2024-04'", "ACCDATEend", " and ACCDATE='2024-04'",
                "strCURRENCY", "RMB", "strACCID", bank, "strCustNAME", "", "strDeptName", "", "strSALE", "", "strITEMNAME", ""));
            // The bank account alone cannot make a multi-column ledger, and the check answers that
            // message.
            Assert.Contains("您所选的科目无法生成多栏账", columns.Call("GetIsSubject", "condition", "ACCID='" + bank + "'", "ACCDATEbgn", "2024-04"));
        }

        [Fact]
        public void GeneralLedgerDetailInAllCurrenciesConvertsAForeignLineOfOverAMillion()
        {
            var job = new MvcJob("MvcShipping/MsCwVouchersGl");
            FinanceSet(job);
            string bank = WebSession.Unique("1002", 12), income = WebSession.Unique("6001", 12);
            Account(bank, "银行存款", "借");
            Account(income, "主营业务收入", "贷", "SY", "损益");
            string ordno = Voucher(job, WebSession.Unique("记", 5), "2024-04-16", bank, 1400000, income, 1400000);
            Assert.Contains("成功：1条", job.Call("setISCHECKED", "gids", ordno, "iTYPE", "1", "iOK", "0", "iSkip", "0"));
            // the bank line in a foreign currency: 200000 at 7, its local amount left to the rate
            WebSession.Execute("UPDATE cw_vouitems_gl SET AMTDR = 0, FCYDR = 200000, FCYEXRATE = 7 WHERE ORDNO = @p0 AND ACCID = @p1", ordno, bank);
            string rows = new MvcJob("MvcShipping/RptCwGLDetail").Call("GetDataList", "start", "0", "limit", "50", "sort", "", "condition", "ACCDATE>='2024-04' and ACCDATE<='2024-04'",
                "ACCDATEbgn", " and ACCDATE='2024-04'", "ACCDATEend", " and ACCDATE='2024-04'", "strCURRENCY", "综合本位币", "strACCID", bank,
                "strCustNAME", "", "strDeptName", "", "strSALE", "", "strITEMNAME", "", "sType", "0");
            // The all-currencies report must convert it: 200000 × 7 = 1400000, which passes the
            // million without losing digits.
            Assert.Matches("\"DR\": 1400000[^}]*\"ORDNO\": \"" + ordno + "\"", rows);
        }

        [Fact]
        public void UnmatchedJournalEntriesKeepTheCentsOfTheirBalanceInTheLocalCurrency()
        {
            var job = new MvcJob("MvcShipping/MsCtBankJournal");
            string ct = CashierSet(job), acc = Account(WebSession.Unique("1002", 12), "花旗银行", "借");
            Opening(ct, acc, 0);
            string entry = Entry(job, acc, "2024-01-15", 100, 0, WebSession.Unique("J"));
            // Setting the rate to 7.125 makes the local balance 100 × 7.125 = 712.5.
            WebSession.Execute("UPDATE ct_bank_journal SET FCYEXRATE = 7.125 WHERE GID = @p0", entry);
            string unmatched = new MvcJob("MvcShipping/RptCtBankJSChecking").Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "ACCGID='" + acc + "'");
            // The half unit must survive in the unmatched report's balance.
            Assert.Matches("\"QTYBLC\": 712\\.5", unmatched);
        }

        [Fact]
        public void CashierDayIsClosedOnceEntriesBeforeItAreRefusedAndItIsReopened()
        {
            var job = new MvcJob("MvcShipping/MsCtCarryOver");
            string ct = CashierSet(job);
            // Closes the cashier day 2024-01-10; closing the same day again is refused.
            Assert.Contains("操作成功", job.Call("onCARRYClick", "ACCDAY", "2024-01-10", "ISCARRY", "1"));
            Assert.Contains("此日期已经轧账", job.Call("onCARRYClick", "ACCDAY", "2024-01-10", "ISCARRY", "1"));
            Assert.Contains("\"ACCDAY\": \"2024-01-10", job.Call("GetDataList", "condition", "STARTGID='" + ct + "'"));
            Assert.Contains("\"ACCDAY\": \"2024-01-10", job.Call("GetData", "handle", "edit", "condition", "STARTGID='" + ct + "' and ISCARRY=1"));
            // After the close an entry dated the 9th is refused with the closed date named, and
            // one dated the 11th is accepted.
            Assert.Contains("[2024-01-10]已经轧账", job.Call("onIsCARRY", "gid", "*", "voudate", "2024-01-09", "tablename", "ct_bank_journal"));
            Assert.Contains("\"Success\": true", job.Call("onIsCARRY", "gid", "*", "voudate", "2024-01-11", "tablename", "ct_bank_journal"));

            // Reopening back to the 5th unlocks the 9th again and marks the row of the 5th
            // ISRETURN.
            Assert.Contains("操作成功", job.Call("onRETURNClick", "ACCDAY", "2024-01-05"));
            Assert.Contains("\"Success\": true", job.Call("onIsCARRY", "gid", "*", "voudate", "2024-01-09", "tablename", "ct_bank_journal"));
            Assert.Equal(true, WebSession.Scalar("SELECT ISRETURN FROM ct_carry_over WHERE STARTGID = @p0 AND ACCDAY = '2024-01-05'", ct));
            // After reopening to the 5th, reopening to the 8th is refused because it is later than
            // the last close.
            Assert.Contains("不能大于上次轧账日期", job.Call("onRETURNClick", "ACCDAY", "2024-01-08"));
        }

        /// <summary>A voucher of the general ledger (or, on its screen, of the vouchers for the finance software)
        /// saved through its screen, of two lines: its ORDNO.</summary>
        static string Voucher(MvcJob job, string vkno, string day, string debit, decimal dr, string credit, decimal cr)
        {
            // Saves a voucher header (ORDNO "*" for new, VOUNO "1", one attachment) with two
            // lines, debit on the first account and credit on the second; ACCALL is "code-name" as
            // the account picker fills it, and DelBody is empty.
            string saved = job.Call("SaveEdit", "opstatus", "add", "data", "{\"ORDNO\":\"*\",\"VOUNO\":\"1\",\"VKNO\":\"" + vkno + "\",\"VOUDATE\":\"" + day + "\",\"ATTACHS\":1}",
                "body", "[{\"GID\":\"*\",\"EXPLAN\":\"收运费\",\"ACCID\":\"" + debit + "\",\"ACCALL\":\"" + debit + "-银行存款\",\"AMTDR\":" + dr + ",\"AMTCR\":0,\"DC\":\"借\",\"FCYNO\":\"RMB\"},"
                + "{\"GID\":\"*\",\"EXPLAN\":\"收运费\",\"ACCID\":\"" + credit + "\",\"ACCALL\":\"" + credit + "-主营业务收入\",\"AMTDR\":0,\"AMTCR\":" + cr + ",\"DC\":\"贷\",\"FCYNO\":\"RMB\"}]", "DelBody", "[]");
            Assert.Contains("\"Success\": true", saved);
            // The ORDNO the screen assigned, beginning with VOU, is taken from the answer; it is
            // empty when the answer has none.
            return System.Text.RegularExpressions.Regex.Match(saved, "\"ORDNO\": \"(VOU\\w+)\"").Groups[1].Value;
        }

        [Fact]
        public void VouchersAreNumberedInTheirWordAndMonthAndOnlyABalancedOneIsAuditedIntoTheLedger()
        {
            var job = new MvcJob("MvcShipping/MsCwVouchersGl");
            FinanceSet(job);
            // The voucher word is unique, so its numbering in February starts at 1.
            string bank = WebSession.Unique("1002", 12), income = WebSession.Unique("6001", 12), vkno = WebSession.Unique("记", 5);
            string bankGid = Account(bank, "银行存款", "借");
            Account(income, "主营业务收入", "贷", "SY", "损益");
            // The second voucher has a debit of 500 against a credit of 400 and is not balanced.
            string balanced = Voucher(job, vkno, "2024-02-10", bank, 500, income, 500), unbalanced = Voucher(job, vkno, "2024-02-12", bank, 500, income, 400);
            // The full number is the word, the year and month, and a four-digit count: the first
            // is …2024020001, the next …2024020002.
            Assert.Equal(vkno + "2024020001", WebSession.Scalar("SELECT VOUALLNO FROM cw_vouchers_gl WHERE ORDNO = @p0", balanced));
            Assert.Equal(vkno + "2024020002", WebSession.Scalar("SELECT VOUALLNO FROM cw_vouchers_gl WHERE ORDNO = @p0", unbalanced));
            string list = job.Call("GetDataListHJ", "start", "0", "limit", "20", "sort", "", "condition", "VKNO='" + vkno + "'");
            Assert.Contains("\"Total\": 2", list);
            // The total list shows the unbalanced voucher's credit of 400.
            Assert.Contains("\"QTYCR\": 400", list);
            Assert.Contains("\"Total\": 2", job.Call("GetDetailList", "condition", "ORDNO='" + balanced + "'"));
            Assert.Contains("\"VOUALLNO\": \"" + vkno + "2024020001\"", job.Call("GetData", "handle", "edit", "condition", "ORDNO='" + balanced + "'"));

            // Auditing both: the balanced one passes, the unbalanced one is skipped for debits and
            // credits that differ.
            Assert.Contains("成功：1条，跳过：1条。问题：借贷不平衡", job.Call("setISCHECKED", "gids", balanced + "," + unbalanced, "iTYPE", "1", "iOK", "0", "iSkip", "0"));
            Assert.Equal(true, WebSession.Scalar("SELECT ISCHECKED FROM cw_vouchers_gl WHERE ORDNO = @p0", balanced));
            // The ledger's February row for the bank holds only the balanced voucher's 500.
            Assert.Equal(500m, Convert.ToDecimal(WebSession.Scalar("SELECT AMTDR FROM cw_genleg_accitems WHERE LINKGID = @p0 AND ACCDATE = '2024-02'", bankGid)));

            var summary = new MvcJob("MvcShipping/RptCwVouchersGl");
            string sums = summary.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "VKNO='" + vkno + "'", "strCbZKM", " or ACCID='" + bank + "'", "VOUDATEbgn", "2024-02-01");
            Assert.Matches("\"ACCID\": \"" + bank + "\",[^}]*\"DR\": 500[^}]*\"CR\": 0", sums);
            // Both vouchers debit the bank 500, yet the totals are 500 each side, so the unaudited
            // voucher is left out of the summary.
            Assert.Matches("\"ACCID\": \"合计：\",[^}]*\"DR\": 500[^}]*\"CR\": 500", sums);
            string[] query = { "condition", "VKNO='" + vkno + "'", "strCbZKM", " or ACCID='" + bank + "'", "VOUDATEbgn", "2024-02-01" };
            Assert.Contains("|合计：|", PrintRows(summary.Call("GetDataListStr", query)));
            Assert.Matches("\"GID\": \"合计：\",[^}]*\"DR\": 500[^}]*\"CR\": 500", summary.Call("GetDataSumList", query));
            // The title counts one voucher and one attachment, the audited voucher's ATTACHS.
            Assert.Contains("【凭证数：1 张，附件数：1 张】", summary.Call("getlbTitle", query));
            // With no query, GetData answers a range from the first of a month to a date.
            Assert.Matches("\"Data\": \"\\d{4}-\\d{2}-01，\\d{4}-\\d{2}-\\d{2}\"", summary.Call("GetData"));

            // The unbalanced, unaudited voucher can be deleted, leaving one in the list.
            Assert.Contains("\"Success\": true", job.Call("Delete", "gids", unbalanced));
            Assert.Contains("\"Total\": 1", job.Call("GetDataListHJ", "start", "0", "limit", "20", "sort", "", "condition", "VKNO='" + vkno + "'"));
        }

        [Fact]
        public void AuditedVoucherIsInTheGeneralLedgerAndTheTrialBalanceOfItsMonth()
        {
            var job = new MvcJob("MvcShipping/MsCwVouchersGl");
            FinanceSet(job);
            string bank = WebSession.Unique("1002", 12), income = WebSession.Unique("6001", 12);
            string bankGid = Account(bank, "银行存款", "借"), incomeGid = Account(income, "主营业务收入", "贷", "SY", "损益");
            string ordno = Voucher(job, WebSession.Unique("记", 5), "2024-03-15", bank, 800, income, 800);
            Assert.Contains("成功：1条", job.Call("setISCHECKED", "gids", ordno, "iTYPE", "1", "iOK", "0", "iSkip", "0"));

            var ledger = new MvcJob("MvcShipping/RptCwGL");
            string gl = ledger.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "LINKGID='" + incomeGid + "'",
                "ACCDATEbgn", " and ACCDATE='2024-03'", "ACCDATEend", "", "strCbHSKM", "", "strCURRENCY", "RMB");
            // Three ledger rows for the income account in March, among them the month's total.
            Assert.Contains("\"totalCount\": 3", gl);
            // The month's total credits 800 and leaves a balance of 800 on the income account.
            Assert.Matches("\"CR\": 800[^}]*\"BLC\": 800[^}]*\"EXPLAN\": \"本期合计\"", gl);
            string[] glQuery = { "condition", "LINKGID='" + incomeGid + "'", "ACCDATEbgn", " and ACCDATE='2024-03'", "ACCDATEend", "", "strCbHSKM", "", "strCURRENCY", "RMB" };
            Assert.Contains("本期合计|", PrintRows(ledger.Call("GetDataListStr", glQuery)));
            Assert.Contains("本期合计|", PrintRows(ledger.Call("GetDataListSQL", glQuery)));
            Assert.Contains("\"CODENAME\":\"综合本位币\"", ledger.Call("GetCodeCurrencyList"));

            var balance = new MvcJob("MvcShipping/RptCwGenlegAccitems");
            string trial = balance.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "LINKGID in ('" + bankGid + "','" + incomeGid + "')",
                "ACCDATEbgn", " and ACCDATE='2024-03'", "ACCDATEend", " and ACCDATE='2024-03'", "strCbHSKM", "", "strCURRENCY", "RMB", "strCbJZFS", "");
            // Three rows: one per account and the total.
            Assert.Contains("\"Total\": 3", trial);
            // The trial balance's total row debits and credits 800 each.
            Assert.Matches("\"AMTDR\": 800[^}]*\"AMTCR\": 800[^}]*\"LINKCODE\": \"合计：\"", trial);
            Assert.Contains("合计：|", PrintRows(balance.Call("GetDataListStr", "condition", "LINKGID in ('" + bankGid + "','" + incomeGid + "')",
                "ACCDATEbgn", " and ACCDATE='2024-03'", "ACCDATEend", " and ACCDATE='2024-03'", "strCbHSKM", "", "strCURRENCY", "RMB", "strCbJZFS", "")));
            // With no query, GetData answers a year and month.
            Assert.Matches("\"Data\": \"\\d{4}-\\d{2}\"", balance.Call("GetData"));
        }

        [Fact]
        public void VouchersOfTwoMonthsAuditedTogetherAreEachInTheLedgerOfTheirMonth()
        {
            var job = new MvcJob("MvcShipping/MsCwVouchersGl");
            FinanceSet(job);
            string bank = WebSession.Unique("1002", 12), income = WebSession.Unique("6001", 12), vkno = WebSession.Unique("记", 5);
            string bankGid = Account(bank, "银行存款", "借");
            Account(income, "主营业务收入", "贷", "SY", "损益");
            string may = Voucher(job, vkno, "2024-05-10", bank, 100, income, 100), june = Voucher(job, vkno, "2024-06-10", bank, 200, income, 200);
            // Two vouchers of different months audited in one call both pass.
            Assert.Contains("成功：2条", job.Call("setISCHECKED", "gids", may + "," + june, "iTYPE", "1", "iOK", "0", "iSkip", "0"));
            // Each month's ledger row holds only its own voucher: 100 in May and 200 in June.
            Assert.Equal(100m, Convert.ToDecimal(WebSession.Scalar("SELECT AMTDR FROM cw_genleg_accitems WHERE LINKGID = @p0 AND ACCDATE = '2024-05'", bankGid)));
            Assert.Equal(200m, Convert.ToDecimal(WebSession.Scalar("SELECT AMTDR FROM cw_genleg_accitems WHERE LINKGID = @p0 AND ACCDATE = '2024-06'", bankGid)));
        }

        [Fact]
        public void VoucherOnAnAccountWhoseParentIsOfAnotherYearIsAudited()
        {
            var job = new MvcJob("MvcShipping/MsCwVouchersGl");
            FinanceSet(job);
            string parent = Guid.NewGuid().ToString(), bank = WebSession.Unique("1002", 12), income = WebSession.Unique("6001", 12);
            // the parent account as last year's chart has it
            WebSession.Execute("INSERT INTO cw_accitems_gl (GID, ACCID, ACCNAME, DETAILED, DC, [YEAR], [MONTH], ISENABLE, ISDELETE, PACCGID, ACCATTRIBUTE) VALUES (@p0, @p1, N'银行存款', 0, N'借', '2023', '01', 1, 0, 'ZC', N'资产')", parent, WebSession.Unique("1002", 12));
            string bankGid = Account(bank, "农业银行", "借", parent);
            Account(income, "主营业务收入", "贷", "SY", "损益");
            string ordno = Voucher(job, WebSession.Unique("记", 5), "2024-07-10", bank, 300, income, 300);
            // The voucher on the child is audited and posted to July even though its parent is of
            // another year.
            Assert.Contains("成功：1条", job.Call("setISCHECKED", "gids", ordno, "iTYPE", "1", "iOK", "0", "iSkip", "0"));
            Assert.Equal(300m, Convert.ToDecimal(WebSession.Scalar("SELECT AMTDR FROM cw_genleg_accitems WHERE LINKGID = @p0 AND ACCDATE = '2024-07'", bankGid)));
        }

        [Fact]
        public void OpeningBalancesOfTheChartAreEnteredCheckedForBalanceAndDeletedUnlessPosted()
        {
            var job = new MvcJob("MvcShipping/MsCwGenlegAccitems");
            FinanceSet(job);
            string cash = WebSession.Unique("1001", 12), capital = WebSession.Unique("4001", 12);
            string cashGid = Account(cash, "库存现金", "借"), capitalGid = Account(capital, "实收资本", "贷", "QY", "权益");
            // Saving a row's opening writes an initial ledger row flagged IsInitialEntry with the
            // debit of 300.
            Assert.Contains("\"Success\": true", job.Call("SaveRow", "data", "{\"GID\":\"" + cashGid + "\",\"ACCID\":\"" + cash + "\",\"ACCNAME\":\"库存现金\",\"DC\":\"借\",\"DR\":300,\"CR\":0,\"PACCGID\":\"0\"}"));
            Assert.Matches("\"DR\": 300[^}]*\"IsInitialEntry\": true", job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "LINKGID='" + cashGid + "'"));
            // GetDataListCA lists the account under its kind, ZC.
            Assert.Matches("\"ACCID\": \"" + cash + "\"[^}]*\"DR\": 300", job.Call("GetDataListCA", "PACCGID", "ZC", "condition", " and ACCID='" + cash + "'"));
            // With only 300 on the debit side, the total check reports an unbalanced opening.
            Assert.Contains("借贷不平衡", job.Call("GetDataListHJ", "condition", ""));
            Assert.Contains("\"Success\": true", job.Call("SaveRow", "data", "{\"GID\":\"" + capitalGid + "\",\"ACCID\":\"" + capital + "\",\"ACCNAME\":\"实收资本\",\"DC\":\"贷\",\"DR\":0,\"CR\":300,\"PACCGID\":\"0\"}"));
            // The capital's credit of 300 balances the 300 of cash.
            Assert.Contains("\"借贷平衡\"", job.Call("GetDataListHJ", "condition", ""));

            string row = Convert.ToString(WebSession.Scalar("SELECT GID FROM cw_genleg_accitems WHERE LINKGID = @p0", capitalGid));
            // dataER's ISENABLE decides: while it is true, deletion is refused as posted; with
            // false the row is deleted.
            Assert.Contains("已经入账的项目不允许删除", job.Call("DeleteDetail", "dataER", "{\"GID\":\"" + capitalGid + "\",\"ISENABLE\":true,\"PACCGID\":\"0\"}", "data", "{\"GID\":\"" + row + "\"}"));
            Assert.Contains("\"Success\": true", job.Call("DeleteDetail", "dataER", "{\"GID\":\"" + capitalGid + "\",\"ISENABLE\":false,\"PACCGID\":\"0\"}", "data", "{\"GID\":\"" + row + "\"}"));
            Assert.Contains("\"total\": 0", job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "LINKGID='" + capitalGid + "'"));
            // an account's opening entered through its form, by currency
            string bank = WebSession.Unique("1002", 12), bankGid = Account(bank, "银行存款", "借");
            // The form saves one opening per currency; the body row's debit of 200 becomes the
            // row's AMTLASTBLC.
            Assert.Contains("\"Success\": true", job.Call("SaveEdit", "data", "{\"GID\":\"" + bankGid + "\",\"ACCID\":\"" + bank + "\",\"ACCNAME\":\"银行存款\",\"DC\":\"借\",\"PACCGID\":\"0\"}",
                "body", "[{\"GID\":\"*\",\"CURRENCY\":\"RMB\",\"DEPTACC\":\"\",\"EMPLACC\":\"\",\"CORPACC\":\"\",\"ITEMACC\":\"\",\"DR\":\"200\",\"CR\":\"0\"}]"));
            Assert.Equal(200m, Convert.ToDecimal(WebSession.Scalar("SELECT AMTLASTBLC FROM cw_genleg_accitems WHERE LINKGID = @p0", bankGid)));
            // Saving the form again with an empty body must keep the existing row, which the
            // following check counts as one.
            Assert.Contains("\"Success\": true", job.Call("SaveEdit", "data", "{\"GID\":\"" + bankGid + "\",\"ACCID\":\"" + bank + "\",\"ACCNAME\":\"银行存款\",\"DC\":\"借\",\"PACCGID\":\"0\"}", "body", "[]"));   // the form saved again with no row changed
            Assert.Matches("\"total\": 1[^$]*\"DR\": 200", job.Call("GetDataEdit", "condition", "LINKGID='" + bankGid + "'"));
            Assert.Contains("|200.", PrintRows(job.Call("GetDataListStr", "sort", "", "condition", "LINKGID='" + bankGid + "'")));
            Assert.Matches("\"data\": \"\\d{4}-\\d{2}\"", job.Call("GetSTARTMONTH"));
            // The rows are removed so the finance set checks below see only the 2019 row.
            WebSession.Execute("DELETE FROM cw_genleg_accitems WHERE LINKGID IN (@p0, @p1)", cashGid, bankGid);

            // a finance set started for an earlier year takes that year's balances, and is kept while they use it
            string old = Guid.NewGuid().ToString();
            // A 2019 row with an empty STARTGID stands for balances waiting for a set of that
            // year.
            WebSession.Execute("INSERT INTO cw_genleg_accitems (GID, [YEAR], [MONTH], LINKGID, CURRENCY, ACCDATE, STARTGID, ISDELETE, ISENABLE, CORPID) VALUES (@p0, '2019', '05', @p1, 'RMB', '2019-05', '', 0, 1, 'C0000000-0000-0000-0000-000000000001')", old, bankGid);
            // Enabling 2019-05 makes a set named "账套2019-05" and gives its GID to the waiting row;
            // enabling it again is refused.
            Assert.Contains("操作成功", job.Call("setSTARTMONTH", "isSTART", "1", "STARTMONTH", "2019-05"));
            Assert.Contains("账套已经启用", job.Call("setSTARTMONTH", "isSTART", "1", "STARTMONTH", "2019-05"));
            Assert.Equal("账套2019-05", WebSession.Scalar("SELECT STARTNAME FROM cw_design_startusing WHERE GID = (SELECT STARTGID FROM cw_genleg_accitems WHERE GID = @p0)", old));
            // Disabling is refused while a row uses the set; once the row is gone, disabling
            // deletes the set, leaving no set of 2019-05.
            Assert.Contains("账套已经被使用，不允许更改", job.Call("setSTARTMONTH", "isSTART", "0", "STARTMONTH", "2019-05"));
            WebSession.Execute("DELETE FROM cw_genleg_accitems WHERE GID = @p0", old);
            Assert.Contains("操作成功", job.Call("setSTARTMONTH", "isSTART", "0", "STARTMONTH", "2019-05"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM cw_design_startusing WHERE STARTMONTH = '2019-05'")));
        }

        /// <summary>An opening balance (期初) of 1000 of an account in a year and currency, not posted: the row's GID.</summary>
        static string Ledger(string account, string year, string currency)
        {
            string gid = Guid.NewGuid().ToString();
            // An unposted year opening of 1000 on the debit side, dated January of the given year,
            // with ISENABLE 0.
            WebSession.Execute("INSERT INTO cw_genleg_accitems (GID, [YEAR], [MONTH], LINKGID, DEPTACC, EMPLACC, CORPACC, ITEMACC, CURRENCY, AMTYEARDR, ACCDATE, ISDELETE, ISENABLE, IsInitialEntry, CORPID, MODIFIEDTIME) "
                + "VALUES (@p0, @p1, '01', @p2, '', '', '', '', @p3, 1000, @p4, 0, 0, 1, 'C0000000-0000-0000-0000-000000000001', GETDATE())", gid, year, account, currency, year + "-01");
            return gid;
        }

        /// <summary>The year of the books' month.</summary>
        static string BooksYear(MvcJob job)
        {
            // The year is the four digits before the first dash of GetACCDATE's data; empty when
            // absent.
            return System.Text.RegularExpressions.Regex.Match(job.Web.Post("MvcShipping/MsCwCurrencyRate/GetACCDATE", new Dictionary<string, string>()), "\"data\": \"(\\d{4})-").Groups[1].Value;
        }

        /// <summary>What the chart's opening screen sends for an account's opening of 100 under its parent.</summary>
        static string OpeningRow(string account, string parent)
        {
            // Opening debit of 100 under the given parent, in the shape the chart's opening screen
            // posts.
            return "{\"GID\":\"" + account + "\",\"ACCNAME\":\"明细\",\"DC\":\"借\",\"DR\":100,\"CR\":0,\"PACCGID\":\"" + parent + "\"}";
        }

        [Fact]
        public void LedgerRowWithoutAmountsOrFlagsIsListed()
        {
            var job = new MvcJob("MvcShipping/MsCwGenlegAccitems");
            string account = Guid.NewGuid().ToString();
            // A row with no amounts and a NULL ISENABLE must still be listed, with its year debit
            // read as 0.
            WebSession.Execute("INSERT INTO cw_genleg_accitems (GID, [YEAR], [MONTH], LINKGID, CURRENCY, ISDELETE, ISENABLE, CORPID, MODIFIEDTIME) VALUES (@p0, '2024', '01', @p1, 'RMB', 0, NULL, 'C0000000-0000-0000-0000-000000000001', GETDATE())", Guid.NewGuid().ToString(), account);
            Assert.Matches("\"total\": 1[^$]*\"AMTYEARDR\": 0", job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "LINKGID='" + account + "'"));
        }

        [Fact]
        public void ParentsOpeningAddsUpItsAccountsOpeningsOfTheYearOnly()
        {
            var job = new MvcJob("MvcShipping/MsCwGenlegAccitems");
            FinanceSet(job);
            string year = BooksYear(job), parent = Account(WebSession.Unique("1012", 12), "其他货币资金", "借", year: year);
            string child = Account(WebSession.Unique("1012", 12), "存出投资款", "借", parent, year: year), other = Account(WebSession.Unique("1012", 12), "银行汇票", "借", parent, year: year);
            // The sibling's opening of the year before must not count towards the parent of this
            // year.
            Ledger(other, (int.Parse(year) - 1).ToString(), "RMB");   // the other account's opening of the year before
            Func<decimal> opening = () => Convert.ToDecimal(WebSession.Scalar("SELECT AMTYEARDR FROM cw_genleg_accitems WHERE LINKGID = @p0", parent));
            Assert.Contains("\"Success\": true", job.Call("SaveRow", "data", OpeningRow(child, parent)));
            // Saving the same opening twice replaces it: the parent reads 100, not 200, and not
            // 1100 with the sibling's old year.
            Assert.Contains("\"Success\": true", job.Call("SaveRow", "data", OpeningRow(child, parent)));
            Assert.Equal(100m, opening());
            string line = Convert.ToString(WebSession.Scalar("SELECT GID FROM cw_genleg_accitems WHERE LINKGID = @p0", child));
            Assert.Contains("\"Success\": true", job.Call("DeleteDetail", "dataER", "{\"GID\":\"" + child + "\",\"ISENABLE\":false,\"PACCGID\":\"" + parent + "\"}", "data", "{\"GID\":\"" + line + "\"}"));
            // Deleting the child's line takes the parent's opening back to 0.
            Assert.Equal(0m, opening());
            WebSession.Execute("DELETE FROM cw_genleg_accitems WHERE LINKGID IN (@p0, @p1)", parent, other);
        }

        [Fact]
        public void OpeningUnderAParentOutsideTheYearsChartIsSaved()
        {
            var job = new MvcJob("MvcShipping/MsCwGenlegAccitems");
            FinanceSet(job);
            string account = Account(WebSession.Unique("1012", 12), "存出保证金", "借", year: BooksYear(job));
            // The parent GID matches no account of the chart, yet the opening is saved.
            Assert.Contains("\"Success\": true", job.Call("SaveRow", "data", OpeningRow(account, Guid.NewGuid().ToString())));
            WebSession.Execute("DELETE FROM cw_genleg_accitems WHERE LINKGID = @p0", account);
        }

        [Fact]
        public void DeletionIsAnsweredWhenTheParentsSumsFailAfterItIsCommitted()
        {
            var job = new MvcJob("MvcShipping/MsCwGenlegAccitems");
            FinanceSet(job);
            string year = BooksYear(job), parent = Account(WebSession.Unique("1012", 12), "其他货币资金", "借", year: year);
            string child = Account(WebSession.Unique("1012", 12), "存出投资款", "借", parent, year: year), other = Account(WebSession.Unique("1012", 12), "银行汇票", "借", parent, year: year);
            // The currency is unique and has no rate, so the parent's new row cannot be priced
            // when its sums are redone.
            string currency = WebSession.Unique("Q", 8), line = Ledger(child, year, currency);   // a currency without a rate: the parent's new row cannot be priced
            Ledger(other, year, currency);
            // The answer reports an error, yet the line is already gone, as the count below
            // checks: the deletion is committed before the parent's sums fail.
            Assert.Contains("删除出现错误", job.Call("DeleteDetail", "dataER", "{\"GID\":\"" + child + "\",\"ISENABLE\":false,\"PACCGID\":\"" + parent + "\"}", "data", "{\"GID\":\"" + line + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM cw_genleg_accitems WHERE GID = @p0", line)));
            WebSession.Execute("DELETE FROM cw_genleg_accitems WHERE LINKGID IN (@p0, @p1)", parent, other);
        }

        [Fact]
        public void VoucherForTheFinanceSoftwareIsNumberedInItsMonthListedAndOnlyABalancedOneExported()
        {
            var job = new MvcJob("MvcShipping/MsCwVouchers");
            string bank = WebSession.Unique("1002", 12), income = WebSession.Unique("6001", 12);
            // The word 记 is shared with other tests, so numbers are checked relative to the first
            // voucher; the second is not balanced, 600 against 500.
            string first = Voucher(job, "记", "2024-05-06", bank, 600, income, 600), second = Voucher(job, "记", "2024-05-07", bank, 600, income, 500);
            int no = Convert.ToInt32(WebSession.Scalar("SELECT VOUNO FROM cw_vouchers WHERE ORDNO = @p0", first));
            // The second voucher's full number is the year and month followed by the next count to
            // four digits, for example 202405 and 0042 after 41.
            Assert.Equal("202405" + (no + 1).ToString("0000"), WebSession.Scalar("SELECT VOUALLNO FROM cw_vouchers WHERE ORDNO = @p0", second));
            Assert.Contains("\"totalCount\": 2", job.Call("GetDetailList", "condition", "ORDNO='" + first + "'"));
            Assert.Contains("\"ACCID\": \"" + income + "\"", job.Call("GetDataCwVVList", "start", "0", "limit", "20", "sort", "", "condition", "ORDNO='" + first + "'"));
            Assert.Contains("\"totalCount\": 2", job.Call("GetDataListHJ", "start", "0", "limit", "20", "sort", "", "condition", "ORDNO in ('" + first + "','" + second + "')"));

            Assert.Contains("\"Success\": true", job.Call("getIsExport", "condition", "", "gids", first));
            // Only a balanced voucher can be exported; the second is refused.
            Assert.Contains("借贷不平衡，不能导出凭证", job.Call("getIsExport", "condition", "", "gids", second));
            Assert.Contains("\"Success\": true", job.Call("Delete", "gids", second));
            // Deleting a voucher removes its lines from cw_vouitems as well.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM cw_vouitems WHERE ORDNO = @p0", second)));
            Assert.Contains("\"VOUALLNO\": \"202405", job.Call("GetData", "handle", "edit", "condition", "ORDNO='" + first + "'"));
            // RMB's rate is answered as "RMB，1".
            Assert.Contains("RMB，1", job.Call("GetFCYEXRATE", "FCY", "RMB", "LINKGID", ""));
            string line = Convert.ToString(WebSession.Scalar("SELECT GID FROM cw_vouitems WHERE ORDNO = @p0 AND ACCID = @p1", first, income));
            Assert.Contains("\"Success\": true", job.Call("DeleteDetail", "data", "{\"GID\":\"" + line + "\"}"));
            // Deleting the first voucher's credit line unbalances it, so export is then refused.
            Assert.Contains("借贷不平衡，不能导出凭证", job.Call("getIsExport", "condition", "", "gids", first));
        }

        [Fact]
        public void IncomeStatementLineSumsItsLinkedAccountsFromAuditedVouchersOfTheMonthAndTheYear()
        {
            var job = new MvcJob("MvcShipping/MsCwVouchersGl");
            FinanceSet(job);
            string bank = WebSession.Unique("1002", 12), income = WebSession.Unique("6001", 12), template = WebSession.Unique("利润表");
            Account(bank, "银行存款", "借");
            string incomeGid = Account(income, "主营业务收入", "贷", "SY", "损益");
            // 900 in June and 100 in July, both audited.
            Assert.Contains("成功：2条", job.Call("setISCHECKED", "gids", Voucher(job, WebSession.Unique("记", 5), "2024-06-03", bank, 900, income, 900) + ","
                + Voucher(job, WebSession.Unique("记", 5), "2024-07-08", bank, 100, income, 100), "iTYPE", "1", "iOK", "0", "iSkip", "0"));
            string line = Guid.NewGuid().ToString();
            // Statement line for July with zero sums until it is recounted.
            WebSession.Execute("INSERT INTO cw_pl_template (GID, TEMPLATE, ACCDATE, LINENUM, ACCTYPE, QTYLASTBLC, QTYBLC, STARTGID, CORPID) VALUES (@p0, @p1, '2024-07', 1, N'一、营业收入', '0', '0', '', 'C0000000-0000-0000-0000-000000000001')", line, template);

            var pl = new MvcJob("MvcShipping/RptCwPL");
            // Links the income account to the line with "+"; the answer names the account as
            // code-name.
            Assert.Contains(income + "-主营业务收入", pl.Call("SaveEdit", "data", "{\"ACCNAME\":\"" + incomeGid + "\",\"OPERATORS\":\"+\"}", "LINKGID", line, "ACCDATE", "2024-07"));
            Assert.Contains("操作成功", pl.Call("GetRecount", "TEMPLATE", template, "ACCDATE", "2024-07"));
            string statement = pl.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "TEMPLATE", template, "ACCDATE", "2024-07");
            // After recounting July, QTYLASTBLC is 900 + 100 = 1000 and QTYBLC is July's 100
            // alone.
            Assert.Contains("\"QTYLASTBLC\": \"1000.0000\"", statement);
            Assert.Contains("\"QTYBLC\": \"100.0000\"", statement);
            Assert.Contains("|1000.", PrintRows(pl.Call("GetDataListStr", "TEMPLATE", template, "ACCDATE", "2024-07")));
            Assert.Contains("|1000.", PrintRows(pl.Call("GetDataListSQL", "TEMPLATE", template, "ACCDATE", "2024-07")));

            string detail = Convert.ToString(WebSession.Scalar("SELECT GID FROM cw_pl_template_detail WHERE LINKGID = @p0", line));
            // Deleting the line's formula leaves it no detail rows.
            Assert.Contains("\"Success\": true", pl.Call("DeleteDetail", "data", "{\"GID\":\"" + detail + "\"}"));
            Assert.Contains("\"total\": 0", pl.Call("GetDetailList", "ACCDATE", "2024-07", "condition", "LINKGID='" + line + "'"));
        }

        [Fact]
        public void BalanceSheetLineShowsTheBalanceOfItsLinkedAccountAtTheMonthsEnd()
        {
            var job = new MvcJob("MvcShipping/MsCwVouchersGl");
            FinanceSet(job);
            string bank = WebSession.Unique("1002", 12), income = WebSession.Unique("6001", 12), template = WebSession.Unique("资产负债表");
            string bankGid = Account(bank, "银行存款", "借");
            Account(income, "主营业务收入", "贷", "SY", "损益");
            // 750 debited to the bank in August and audited.
            Assert.Contains("成功：1条", job.Call("setISCHECKED", "gids", Voucher(job, WebSession.Unique("记", 5), "2024-08-20", bank, 750, income, 750), "iTYPE", "1", "iOK", "0", "iSkip", "0"));
            string line = Guid.NewGuid().ToString();
            // One line holding both sides: 货币资金 on the left and 短期借款 on the right.
            WebSession.Execute("INSERT INTO cw_sofp_template (GID, TEMPLATE, ACCDATE, LINENUM, LINENUM1, ACCTYPE, QTYLASTBLC, QTYYEARBLC, LINENUM2, ACCTYPE2, QTYLASTBLC2, QTYYEARBLC2, STARTGID, CORPID) "
                + "VALUES (@p0, @p1, '2024-08', 2, 2, N'货币资金', '0', '0', 3, N'短期借款', 0, 0, '', 'C0000000-0000-0000-0000-000000000001')", line, template);

            var sofp = new MvcJob("MvcShipping/RptCwSofp");
            // ACCESS 余额 takes the account's balance, and LINKNUM 2 ties the formula to the left
            // side's line number.
            Assert.Contains(bank + "-银行存款", sofp.Call("SaveEdit", "data", "{\"ACCNAME\":\"" + bankGid + "\",\"OPERATORS\":\"+\",\"ACCESS\":\"余额\"}", "LINKGID", line, "LINKNUM", "2", "ACCDATE", "2024-08"));
            Assert.Contains("操作成功", sofp.Call("GetRecount", "TEMPLATE", template, "ACCDATE", "2024-08"));
            string sheet = sofp.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "TEMPLATE", template, "ACCDATE", "2024-08");
            // The left side reads 750 at the month's end; the right side, with no formula, reads
            // 0.
            Assert.Contains("\"QTYLASTBLC\": \"750.0000\"", sheet);
            Assert.Contains("\"QTYLASTBLC2\": \"0.0000\"", sheet);
            // With 750 on one side and 0 on the other, the cash flow screen refuses to go on until
            // the sheet balances.
            Assert.Contains("资产负债表不平衡，请先调整", new MvcJob("MvcShipping/RptCwCfs").Call("onIsCwSofp", "sACCDATE", "2024-08"));
            Assert.Contains("货币资金|750.", PrintRows(sofp.Call("GetDataListStr", "TEMPLATE", template, "ACCDATE", "2024-08")));
            Assert.Contains("货币资金|750.", PrintRows(sofp.Call("GetDataListSQL", "TEMPLATE", template, "ACCDATE", "2024-08")));
            string detail = Convert.ToString(WebSession.Scalar("SELECT GID FROM cw_sofp_template_detail WHERE LINKGID = @p0", line));
            Assert.Contains(detail, sofp.Call("GetDetailList", "ACCDATE", "2024-08", "condition", "LINKGID='" + line + "'"));
            Assert.Contains("\"Success\": true", sofp.Call("DeleteDetail", "data", "{\"GID\":\"" + detail + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM cw_sofp_template_detail WHERE LINKGID = @p0", line)));
        }

        /// <summary>A bank account and an income account of unique codes and names, and an audited voucher
        /// between them in the month given: the bank account's code and name.</summary>
        static string[] AuditedIncome(string day, decimal amount)
        {
            var job = new MvcJob("MvcShipping/MsCwVouchersGl");
            FinanceSet(job);
            // The bank account gets a unique name because the chart and comparison reports label
            // their data by account name.
            string bank = WebSession.Unique("1002", 12), income = WebSession.Unique("6001", 12), name = WebSession.Unique("银行");
            Account(bank, name, "借");
            Account(income, "主营业务收入", "贷", "SY", "损益");
            Assert.Contains("成功：1条", job.Call("setISCHECKED", "gids", Voucher(job, WebSession.Unique("记", 5), day, bank, amount, income, amount), "iTYPE", "1", "iOK", "0", "iSkip", "0"));
            // Answers the bank account's code and name, in that order.
            return new[] { bank, name };
        }

        [Fact]
        public void LedgerChartShowsTheMonthsBalanceOfTheAccount()
        {
            string[] bank = AuditedIncome("2024-09-12", 420);
            var job = new MvcJob("MvcShipping/RptCwGLDetailColumnChart");
            string chart = job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "strACCDATE", "2024-09", "strCURRENCY", "RMB", "strACCID", bank[0],
                "strCustNAME", "", "strDeptName", "", "strSALE", "", "strITEMNAME", "", "strSubjectAccount", "", "acctype", "1", "sumfieldtype", "本期合计", "isDETAILED", "true");
            Assert.Contains("\"sum\": 1", chart);
            // One object, the bank account by name, with the month's balance of 420.
            Assert.Matches("\"OBJNAME\": \"" + bank[1] + "\",\\s*\"OBJNUM\": 420", chart);
            // the month's voucher lines of the account asked for by its name
            Assert.Contains("EXPLAN:\"收运费\"", job.Call("GetDataListDetail", "strACCDATE", "2024-09", "strCURRENCY", "RMB", "strACCID", bank[0], "strInquireField", bank[1], "sumfieldtype", "本期合计", "acctype", "1"));
        }

        [Fact]
        public void LedgerComparisonPutsTheAccountsBalanceUnderEachMonth()
        {
            string[] bank = AuditedIncome("2024-10-12", 330);
            var job = new MvcJob("MvcShipping/RptCwGLDetailColumnCompare");
            // The months of the range come back with field names such as "2024/11".
            Assert.Contains("\"MONTHFIELDNAME\": \"2024/11\"", job.Call("GetMonthsData", "startmonth", "2024-10-01", "endmonth", "2024-11-01"));
            string[] query = { "OBJNAME", "", "sumfieldtype", "本期合计", "strACCDATEbgn", "2024-10", "strACCDATEend", "2024-11", "strCURRENCY", "RMB", "strACCID", bank[0],
                "strCustNAME", "", "strDeptName", "", "strSALE", "", "strITEMNAME", "", "strSubjectAccount", "", "acctype", "1" };
            Assert.Contains("\"MONTHNAME\": \"" + bank[1] + "\"", job.Call("GetObjListData", query));
            // Under October the column named Z followed by the account name holds 330.
            Assert.Matches("\"MONTHNAME\": \"2024-10\",\\s*\"Z" + bank[1] + "\": 330", job.Call("SumListData", query));
            // the business comparison beside it: each month of the range, with the TEU of the businesses opened in it
            Assert.Matches("\"MONTHNAME\": \"2024年10月\",\\s*\"MONTHNO\": 0,\\s*\"MONTHNUM\": 0[\\s\\S]*\"MONTHNAME\": \"2024年11月\",\\s*\"MONTHNO\": 1",
                job.Call("GetDataList", "condition", "B.BSNO='" + WebSession.Unique("BS") + "'", "sort", "", "printstr", "", "sumfieldtype", "TEU", "startmonth", "2024-10-01", "endmonth", "2024-11-01"));
        }

        /// <summary>A settlement of a customer's bill as the settlement screen leaves it: its number.</summary>
        static string Settlement(int billstatus, int billtype, decimal amount)
        {
            string billno = WebSession.Unique("ST");
            // Both the status and the kind vary; the amount is written as AMOUNTRMB and
            // ACCOUNTS_MONEY alike.
            WebSession.Execute("INSERT INTO ch_fee_settlement (GID, BILLNO, BILLDATE, SETTLEMODE, CUSTOMERNAME, SETTLETYPE, AMOUNTRMB, AMOUNTUSD, RATE, BILLTYPE, BILLSTATUS, SETTLETIME, CREATETIME, AUDITTIME, "
                + "COMPANYID, VOUCHERNO, ISEXPORT, ACCOUNTS_RATE, ACCOUNTS_MONEY, PREPAY_RATE, PREPAY_MONEY, AHSR_RATE, AHSR_MONEY, FINANCIAL_RATE, FINANCIAL_MONEY, ADVANCE_RATE, ADVANCE_MONEY) "
                + "VALUES (NEWID(), @p0, '2024-02-02', 1, N'测试客户', 1, @p1, 0, 1, @p2, @p3, '2024-02-02', '2024-02-02', '2024-02-02', 'C0000000-0000-0000-0000-000000000001', '', 0, 1, @p1, 0, 0, 0, 0, 0, 0, 0, 0)",
                billno, amount, billtype, billstatus);
            return billno;
        }

        [Fact]
        public void SettledBillsAreListedForTheirVoucherAndTheirFormsOpen()
        {
            var job = new MvcJob("MvcShipping/MsCwVouchersGlSettlement");
            string received = Settlement(1, 1, 1000), paid = Settlement(1, 2, 300), open = Settlement(0, 1, 50);
            string list = job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "BILLNO in ('" + received + "','" + paid + "','" + open + "')");
            // Only the two settlements of status 1 are listed; the one of status 0 is left out.
            Assert.Contains("\"Total\": 2", list);
            // Kind 1 is named 应收结算 and kind 2 应付结算.
            Assert.Matches("\"BILLNO\": \"" + received + "\"[^}]*\"AMOUNTRMB\": 1000[^}]*\"BILLTYPENAME\": \"应收结算\"", list);
            Assert.Matches("\"BILLNO\": \"" + paid + "\"[^}]*\"BILLTYPENAME\": \"应付结算\"", list);
            // Each form of the screen must answer a page holding a form.
            foreach (string form in new[] { "Edit", "RecvAppEdit", "RecvInvEdit", "RecvBLEdit", "PayAppEdit", "PayBLEdit" })
                Assert.Contains("<form", job.Web.Get("MvcShipping/MsCwVouchersGlSettlement/" + form));
        }

        /// <summary>An invoice of one fee as the invoice screen leaves it (the fee, the invoice and the fee's
        /// line on it): the invoice's GID and number.</summary>
        static string[] Invoice(string currency, decimal amount, decimal settled)
        {
            string fee = Guid.NewGuid().ToString(), gid = Guid.NewGuid().ToString(), billno = WebSession.Unique("INV");
            // The fee's Settlement column holds the amount already settled.
            WebSession.Execute("INSERT INTO ch_fee (GId, BsNo, FeeType, FeeName, CustomerName, Amount, Currency, ExChangerate, Settlement, TAX) VALUES (@p0, 'BS-H', 1, N'海运费', N'测试客户', @p1, @p2, 1, @p3, 0)", fee, amount, currency, settled);
            WebSession.Execute("INSERT INTO ch_fee_invoice (GID, BILLNO, INVOICENO, CUSTOMERNAME, CURRENCY, AMOUNT, BILLSTATUS, INVOICETYPE, COMPANYID, OPERATETIME, VOUNO) VALUES (@p0, @p1, @p1, N'测试客户', @p2, @p3, 1, 1, 'C0000000-0000-0000-0000-000000000001', GETDATE(), '')", gid, billno, currency, amount);
            // The fee's line on the invoice ties the fee to the invoice by BILLNO.
            WebSession.Execute("INSERT INTO ch_fee_do (Gid, bsno, feeid, feename, BILLNO, CURRENCY, AMOUNT, EXCHANGERATE, customername) VALUES (NEWID(), 'BS-H', @p0, N'海运费', @p1, @p2, @p3, 1, N'测试客户')", fee, billno, currency, amount);
            return new[] { gid, billno };
        }

        [Fact]
        public void InvoiceIsListedWithWhatIsUnsettledAndAVoucherIsNotMadeTwiceOrWithoutTheLedgersAccounts()
        {
            var job = new MvcJob("MvcShipping/MsCwVouchersGlInvoice");
            string[] invoice = Invoice("USD", 1000, 400);
            // NOSTL is what is not yet settled: 1000 − 400 = 600.
            Assert.Matches("\"INVOICENO\": \"" + invoice[1] + "\"[^}]*\"NOSTL\": \"600.0000\"", job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "BILLNO='" + invoice[1] + "'"));
            Assert.Contains("\"CURR\": \"USD\"", job.Call("GetCodeCurrencyList", "strGids", " and GID in ('" + invoice[0] + "')"));
            Assert.Contains(invoice[1] + "|", PrintRows(job.Call("GetDataListSQL", "condition", "BILLNO='" + invoice[1] + "'")));
            Assert.Contains("\"Success\": true", job.Call("onIsCwVouchers", "strGids", invoice[0]));
            // With no ledger accounts set, the voucher is refused with the prompt to set up the
            // books first.
            Assert.Contains("请先设置帐套信息", job.Call("onAddCwVouchers", "strGids", invoice[0], "dataDiv", "{\"VKNO\":\"记\",\"VOUDATE\":\"2024-02-01\"}", "jsonBody", "[]"));

            // Giving the invoice a voucher number makes it count as already vouchered, so the
            // check refuses a second voucher.
            WebSession.Execute("UPDATE ch_fee_invoice SET VOUNO = N'记2024020099' WHERE GID = @p0", invoice[0]);
            Assert.Contains("有已经生成凭证的数据，不允许重复生成", job.Call("onIsCwVouchers", "strGids", invoice[0]));
        }

        [Fact]
        public void WriteOffInvoiceIsListedItsCurrencyGivenAndAVoucherIsNotMadeTwiceOrWithoutTheLedgersAccounts()
        {
            var job = new MvcJob("MvcShipping/MsCwVouchersGlInvoiceHeXiao");
            string fee = Guid.NewGuid().ToString(), billno = WebSession.Unique("HX");
            WebSession.Execute("INSERT INTO ch_fee (GId, BsNo, FeeType, FeeName, CustomerName, Amount, Currency, ExChangerate, Settlement, TAX) VALUES (@p0, 'BS-H', 2, N'海运费', N'船公司', 800, 'USD', 7, 0, 0)", fee);
            WebSession.Execute("INSERT INTO ch_fee_invoicehexiao (BILLNO, BILLSTATUS, CURR, CUSTOMERNAME, INVNO, AMOUNT, INVAMOUNT, TAXRATE, TAX, INVDATE, OP, OPDATE, VOUNO) VALUES (@p0, 1, 'USD', N'船公司', @p0, 800, 800, 0, 0, '2024-02-05', N'管理员', GETDATE(), '')", billno);
            WebSession.Execute("INSERT INTO ch_fee_do (Gid, bsno, feeid, feename, BILLNO, CURRENCY, AMOUNT, EXCHANGERATE, customername) VALUES (NEWID(), 'BS-H', @p0, N'海运费', @p1, 'USD', 800, 7, N'船公司')", fee, billno);

            Assert.Matches("\"BILLNO\": \"" + billno + "\"[^}]*\"AMOUNT\": 800", job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "BILLNO='" + billno + "'"));
            Assert.Contains("\"CURR\": \"USD\"", job.Call("GetCodeCurrencyList", "strBILLNOs", " and BILLNO in ('" + billno + "')"));
            Assert.Contains(billno + "|", PrintRows(job.Call("GetDataListSQL", "condition", "BILLNO='" + billno + "'")));
            // The check passes while the write-off has no voucher number.
            Assert.Contains("\"Success\": true", job.Call("onIsCwVouchers", "strBILLNOs", billno));
            Assert.Contains("请先设置帐套信息", job.Call("onAddCwVouchers", "strBILLNOs", billno, "dataDiv", "{\"VKNO\":\"记\",\"VOUDATE\":\"2024-02-05\"}", "jsonBody", "[]"));
            WebSession.Execute("UPDATE ch_fee_invoicehexiao SET VOUNO = N'记2024020098' WHERE BILLNO = @p0", billno);
            Assert.Contains("有已经生成凭证的数据，不允许重复生成", job.Call("onIsCwVouchers", "strBILLNOs", billno));
        }

        /// <summary>The lines of the general ledger's voucher of the number given, as "account:debit:credit;".</summary>
        internal static string VoucherLines(object vouallno)
        {
            // Builds "account:debit:credit;" for each line, ordered by debit so the debit line
            // comes first; amounts are formatted to whole units.
            var lines = new System.Text.StringBuilder();
            using (var conn = new System.Data.SqlClient.SqlConnection(WebSession.Database))
            {
                conn.Open();
                var cmd = new System.Data.SqlClient.SqlCommand("SELECT i.ACCID, i.AMTDR, i.AMTCR FROM cw_vouitems_gl i JOIN cw_vouchers_gl v ON v.ORDNO = i.ORDNO WHERE v.VOUALLNO = @p0 ORDER BY i.AMTDR DESC", conn);
                cmd.Parameters.AddWithValue("@p0", vouallno);
                using (var reader = cmd.ExecuteReader())
                    while (reader.Read()) lines.Append(reader[0]).Append(':').Append(Convert.ToDecimal(reader[1]).ToString("0")).Append(':').Append(Convert.ToDecimal(reader[2]).ToString("0")).Append(';');
            }
            return lines.ToString();
        }

        [Fact]
        public void InvoiceAndWriteOffGetOneVoucherEachOnTheLedgersReceivableAndPayableAccounts()
        {
            var job = new MvcJob("MvcShipping/MsCwVouchersGlInvoice");
            FinanceSet(job);
            string ar = WebSession.Unique("1122", 12), ap = WebSession.Unique("2202", 12), income = WebSession.Unique("6001", 12), cost = WebSession.Unique("6401", 12), tax = WebSession.Unique("2221", 12);
            Account(ar, "应收账款", "借");
            Account(ap, "应付账款", "贷", "FZ", "负债");
            Account(income, "主营业务收入", "贷", "SY", "损益");
            Account(cost, "主营业务成本", "借", "SY", "损益");
            Account(tax, "应交税费", "贷", "FZ", "负债");
            // the ledger's settings (no screen of the program keeps them): the accounts that the vouchers take
            WebSession.Execute("UPDATE cw_design_gl SET AR = @p0, ARFC = @p0, AP = @p1, APFC = @p1, MBINCOME = @p2, TMFCI = @p2, MBSPENDING = @p3, TMSFC = @p3, OUTPUTTAX = @p4, INPUTTAX = @p4, TVW = N'记'", ar, ap, income, cost, tax);
            string seaItem = Guid.NewGuid().ToString(), airItem = Guid.NewGuid().ToString();
            try
            {
                string[] invoice = Invoice("RMB", 300, 0);
                string[] args = { "strGids", invoice[0], "dataDiv", "{\"VKNO\":\"记\",\"VOUDATE\":\"2024-02-01\"}", "jsonBody", "[{\"CURR\":\"RMB\",\"FCYEXRATE\":\"1\"}]" };
                // One invoice of 300 gives one voucher: receivable debited 300, income credited
                // 300.
                Assert.Contains("共1票发票单，生成1条凭证，失败0条凭证", job.Call("onAddCwVouchers", args));
                Assert.Equal(ar + ":300:0;" + income + ":0:300;", VoucherLines(WebSession.Scalar("SELECT VOUNO FROM ch_fee_invoice WHERE GID = @p0", invoice[0])));
                // The same call again is refused because the invoice now has a voucher.
                Assert.Contains("有已经生成凭证的数据，不允许重复生成", job.Call("onAddCwVouchers", args));

                var writeOff = new MvcJob("MvcShipping/MsCwVouchersGlInvoiceHeXiao");
                string fee = Guid.NewGuid().ToString(), billno = WebSession.Unique("HX");
                WebSession.Execute("INSERT INTO ch_fee (GId, BsNo, FeeType, FeeName, CustomerName, Amount, Currency, ExChangerate, Settlement, TAX) VALUES (@p0, 'BS-H', 2, N'海运费', N'船公司', 800, 'RMB', 1, 0, 0)", fee);
                WebSession.Execute("INSERT INTO ch_fee_invoicehexiao (BILLNO, BILLSTATUS, CURR, CUSTOMERNAME, INVNO, AMOUNT, INVAMOUNT, TAXRATE, TAX, INVDATE, OP, OPDATE, VOUNO) VALUES (@p0, 1, 'RMB', N'船公司', @p0, 800, 800, 0, 0, '2024-02-05', N'管理员', GETDATE(), '')", billno);
                WebSession.Execute("INSERT INTO ch_fee_do (Gid, bsno, feeid, feename, BILLNO, CURRENCY, AMOUNT, EXCHANGERATE, customername) VALUES (NEWID(), 'BS-H', @p0, N'海运费', @p1, 'RMB', 800, 1, N'船公司')", fee, billno);
                Assert.Contains("生成1条凭证，失败0条凭证", writeOff.Call("onAddCwVouchers", "strBILLNOs", billno, "dataDiv", "{\"VKNO\":\"记\",\"VOUDATE\":\"2024-02-05\"}", "jsonBody", "[{\"CURR\":\"RMB\",\"FCYEXRATE\":\"1\"}]"));
                // The write-off of 800 debits cost and credits payable.
                Assert.Equal(cost + ":800:0;" + ap + ":0:800;", VoucherLines(WebSession.Scalar("SELECT VOUNO FROM ch_fee_invoicehexiao WHERE BILLNO = @p0", billno)));

                // no rate given (all in the home currency): the voucher is made all the same
                string[] plain = Invoice("RMB", 120, 0);
                // An empty rate list still makes the voucher when everything is in the home
                // currency.
                Assert.Contains("生成1条凭证，失败0条凭证", job.Call("onAddCwVouchers", "strGids", plain[0], "dataDiv", "{\"VKNO\":\"记\",\"VOUDATE\":\"2024-02-01\"}", "jsonBody", "[]"));
                Assert.Equal(ar + ":120:0;" + income + ":0:120;", VoucherLines(WebSession.Scalar("SELECT VOUNO FROM ch_fee_invoice WHERE GID = @p0", plain[0])));
                string plainBill = WebSession.Unique("HX");
                WebSession.Execute("INSERT INTO ch_fee_invoicehexiao (BILLNO, BILLSTATUS, CURR, CUSTOMERNAME, INVNO, AMOUNT, INVAMOUNT, TAXRATE, TAX, INVDATE, OP, OPDATE, VOUNO) VALUES (@p0, 1, 'RMB', N'船公司', @p0, 150, 150, 0, 0, '2024-02-05', N'管理员', GETDATE(), '')", plainBill);
                WebSession.Execute("INSERT INTO ch_fee_do (Gid, bsno, feeid, feename, BILLNO, CURRENCY, AMOUNT, EXCHANGERATE, customername) VALUES (NEWID(), 'BS-H', NEWID(), N'海运费', @p0, 'RMB', 150, 1, N'船公司')", plainBill);
                Assert.Contains("生成1条凭证，失败0条凭证", writeOff.Call("onAddCwVouchers", "strBILLNOs", plainBill, "dataDiv", "{\"VKNO\":\"记\",\"VOUDATE\":\"2024-02-05\"}", "jsonBody", "[]"));
                Assert.Equal(cost + ":150:0;" + ap + ":0:150;", VoucherLines(WebSession.Scalar("SELECT VOUNO FROM ch_fee_invoicehexiao WHERE BILLNO = @p0", plainBill)));

                // a bill in dollars on a cost account kept in foreign currency, at the rate given
                WebSession.Execute("UPDATE cw_accitems_gl SET ISFCY = 1 WHERE ACCID = @p0", cost);
                WebSession.Execute("INSERT INTO cw_accitems_currency (GID, LINKGID, CURRENCY) SELECT NEWID(), GID, 'USD' FROM cw_accitems_gl WHERE ACCID = @p0", ap);
                string usdBill = WebSession.Unique("HX");
                WebSession.Execute("INSERT INTO ch_fee_invoicehexiao (BILLNO, BILLSTATUS, CURR, CUSTOMERNAME, INVNO, AMOUNT, INVAMOUNT, TAXRATE, TAX, INVDATE, OP, OPDATE, VOUNO) VALUES (@p0, 1, 'USD', N'船公司', @p0, 100, 100, 0, 0, '2024-02-05', N'管理员', GETDATE(), '')", usdBill);
                WebSession.Execute("INSERT INTO ch_fee_do (Gid, bsno, feeid, feename, BILLNO, CURRENCY, AMOUNT, EXCHANGERATE, customername) VALUES (NEWID(), 'BS-H', NEWID(), N'海运费', @p0, 'USD', 100, 7, N'船公司')", usdBill);
                Assert.Contains("生成1条凭证，失败0条凭证", writeOff.Call("onAddCwVouchers", "strBILLNOs", usdBill, "dataDiv", "{\"VKNO\":\"记\",\"VOUDATE\":\"2024-02-05\"}", "jsonBody", "[{\"CURR\":\"RMB\",\"FCYEXRATE\":\"1\"},{\"CURR\":\"USD\",\"FCYEXRATE\":\"7\"}]"));
                // 100 dollars at the rate 7 given in the body makes local amounts of 700 on both
                // lines.
                Assert.Equal(cost + ":700:0;" + ap + ":0:700;", VoucherLines(WebSession.Scalar("SELECT VOUNO FROM ch_fee_invoicehexiao WHERE BILLNO = @p0", usdBill)));

                // item accounting on the receivable account: each line takes the item of its own bill's kind
                string sea = WebSession.Unique("BS"), air = WebSession.Unique("BS");
                // One sea export bill and one air export bill, each mapped to its own item through
                // cw_design_gl_item by kind.
                WebSession.Execute("INSERT INTO op_seae (BSNO) VALUES (@p0)", sea);
                WebSession.Execute("INSERT INTO op_aire (BSNO) VALUES (@p0)", air);
                WebSession.Execute("INSERT INTO cw_item (GID, ITEMCODE, ITEMNAME) VALUES (@p0, @p1, N'海运出口项目'), (@p2, @p3, N'空运出口项目')", seaItem, WebSession.Unique("I"), airItem, WebSession.Unique("I"));
                WebSession.Execute("INSERT INTO cw_design_gl_item (GID, ITEMGID, OPTYPE) VALUES (NEWID(), @p0, N'海运出口'), (NEWID(), @p1, N'空运出口')", seaItem, airItem);
                // Item accounting is switched on for the receivable account, so each of its lines
                // needs an item.
                WebSession.Execute("UPDATE cw_accitems_gl SET ISITEMACC = 1 WHERE ACCID = @p0", ar);
                string[] both = Invoice("RMB", 100, 0);
                // The invoice's first line moves to the sea bill, and a second line of 200 on the
                // air bill is added to it.
                WebSession.Execute("UPDATE ch_fee_do SET bsno = @p0 WHERE BILLNO = @p1", sea, both[1]);
                WebSession.Execute("INSERT INTO ch_fee_do (Gid, bsno, feeid, feename, BILLNO, CURRENCY, AMOUNT, EXCHANGERATE, customername) VALUES (NEWID(), @p0, NEWID(), N'空运费', @p1, 'RMB', 200, 1, N'测试客户')", air, both[1]);
                Assert.Contains("生成1条凭证，失败0条凭证", job.Call("onAddCwVouchers", args[0], both[0], args[2], args[3], args[4], args[5]));
                string itemLine = "SELECT i.ITEMGID FROM cw_vouitems_gl i JOIN cw_vouchers_gl v ON v.ORDNO = i.ORDNO JOIN ch_fee_invoice f ON f.VOUNO = v.VOUALLNO WHERE f.GID = @p0 AND i.AMTDR = @p1";
                // The receivable lines are told apart by their debits: 100 takes the sea item and
                // 200 the air item.
                Assert.Equal(seaItem, Convert.ToString(WebSession.Scalar(itemLine, both[0], 100)));
                Assert.Equal(airItem, Convert.ToString(WebSession.Scalar(itemLine, both[0], 200)));
            }
            finally
            {
                // Clears the settings on every row and drops the item mappings even when an
                // assertion fails.
                WebSession.Execute("UPDATE cw_design_gl SET AR = NULL, ARFC = NULL, AP = NULL, APFC = NULL, MBINCOME = NULL, TMFCI = NULL, MBSPENDING = NULL, TMSFC = NULL, OUTPUTTAX = NULL, INPUTTAX = NULL, TVW = NULL");
                WebSession.Execute("DELETE FROM cw_design_gl_item WHERE ITEMGID IN (@p0, @p1)", seaItem, airItem);
            }
        }

        [Fact]
        public void TaxFreeInvoiceStatementSplitsTheInvoicesFeesIntoFreightPortAndOtherCharges()
        {
            var job = new MvcJob("MvcShipping/RptChFeeInvoiceDutyFree");
            // An invoice whose own line is 1000 dollars of 海运费.
            string[] invoice = Invoice("USD", 1000, 0);
            // Adds 300 RMB of 港杂费 and 10 dollars of 文件费 at the rate 7.
            WebSession.Execute("INSERT INTO ch_fee_do (Gid, bsno, feeid, feename, BILLNO, CURRENCY, AMOUNT, EXCHANGERATE) VALUES (NEWID(), 'BS-H', NEWID(), N'港杂费', @p0, 'RMB', 300, 1), (NEWID(), 'BS-H', NEWID(), N'文件费', @p0, 'USD', 10, 7)", invoice[1]);
            string list = job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "INVOICENO='" + invoice[1] + "'", "ACCDATEbgn", "", "ACCDATEend", "", "strCbHSKM", "", "strCURRENCY", "");
            Assert.Contains("\"Total\": 1", list);
            // One row for the invoice: 1000 in gjUSD, 300 in gkRMB, and the file fee converted
            // into qtRMB as 10 × 7 = 70.
            Assert.Matches("\"gjUSD\": 1000[^}]*\"gjRMB\": 0[^}]*\"gkRMB\": 300[^}]*\"qtRMB\": 70", list);
            Assert.Contains("国际运费USD", job.Call("GetDataListStr", "condition", "INVOICENO='" + invoice[1] + "'", "printstr", ""));
            Assert.Contains(invoice[1] + "|", PrintRows(job.Call("GetDataListSQL", "condition", "INVOICENO='" + invoice[1] + "'", "printstr", "")));
        }

        [Fact]
        public void CashFlowLineSumsTheDebitsOfItsLinkedAccountInTheMonth()
        {
            string[] bank = AuditedIncome("2024-11-05", 640);
            string model = Guid.NewGuid().ToString(), item = Guid.NewGuid().ToString(), line = Guid.NewGuid().ToString(), name = WebSession.Unique("现金流量");
            // The scheme belongs to the newest finance set, the same query FinanceSet runs.
            WebSession.Execute("INSERT INTO cw_cfs_model (GID, MODELNAME, ISDEFAULT, STARTGID, CORPID) VALUES (@p0, @p1, 0, (SELECT TOP 1 GID FROM cw_design_startusing WHERE ISDELETE = 0 ORDER BY STARTMONTH DESC), 'C0000000-0000-0000-0000-000000000001')", model, name);
            WebSession.Execute("INSERT INTO cw_cfs_model_item (GID, MODELGID, ITEMNAME, LINENUM, DETAILED, ISALTER, PACCGID, ITEMTYPE) VALUES (@p0, @p1, N'销售商品收到的现金', 1, 1, 0, '0', N'流入')", item, model);
            // The line for November starts with all sums at zero.
            WebSession.Execute("INSERT INTO cw_cfs_template (GID, MODELGID, ITEMGID, ACCDATE, QTYLASTBLC, QTYBLC, QTYLASTBLC_S, QTYBLC_S, QTYLASTBLC_H, QTYBLC_H, CORPID) VALUES (@p0, @p1, @p2, '2024-11', 0, 0, 0, 0, 0, 0, 'C0000000-0000-0000-0000-000000000001')", line, model, item);
            string bankGid = Convert.ToString(WebSession.Scalar("SELECT GID FROM cw_accitems_gl WHERE ACCID = @p0", bank[0]));

            var job = new MvcJob("MvcShipping/RptCwCfs");
            Assert.Contains(name, job.Call("GetCwCfsModelList", "condition", "GID='" + model + "'"));
            // ACCESS 借方发生额 takes the account's debits of the month; the answer names the account
            // as code-name.
            Assert.Contains(bank[0] + "-" + bank[1], job.Call("SaveEdit", "data", "{\"ACCNAME\":\"" + bankGid + "\",\"OPERATORS\":\"+\",\"ACCESS\":\"借方发生额\"}", "LINKGID", line, "sACCDATE", "2024-11"));
            Assert.Contains("操作成功", job.Call("GetRecount", "sMODELGID", model, "sACCDATE", "2024-11"));
            // After recounting, the line holds the month's debit of 640.
            Assert.Matches("\"QTYBLC\": 640[^}]*\"ITEMNAME\": \"销售商品收到的现金\"", job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "sMODELGID", model, "sACCDATE", "2024-11"));
            // An empty scheme name is refused.
            Assert.Contains("方案名称不允许为空", job.Call("onAddModel", "dataDiv", ""));
            // The print row reads the item, its direction, the month, one more field and then 640.
            Assert.Matches("销售商品收到的现金\\|流入\\|2024-11\\|[^|]*\\|640", PrintRows(job.Call("GetDataListStr", "sMODELGID", model, "sACCDATE", "2024-11")));
            Assert.Contains("|销售商品收到的现金|", PrintRows(job.Call("GetDataListSQL", "sMODELGID", model, "sACCDATE", "2024-11")));
            // an item under the line, added and deleted
            string added = WebSession.Unique("收到的税费返还");
            // An item is added under the line through SaveItem, then deleted through DeleteItem.
            Assert.Contains("\"Success\": true", job.Call("SaveItem", "body", "[{\"GID\":\"*\",\"ITEMNAME\":\"" + added + "\",\"ITEMTYPE\":\"流入\"}]", "sMODELGID", model, "sITEMGID", item, "sLINENUM", "1"));
            Assert.Contains("销售商品收到的现金", job.Call("GetCwCfsModelItemList", "sMODELGID", model));
            Assert.Contains(added, job.Call("GetCwCfsModelItemList2", "sITEMGID", item));
            string addedGid = Convert.ToString(WebSession.Scalar("SELECT GID FROM cw_cfs_model_item WHERE ITEMNAME = @p0", added));
            Assert.Contains("\"Success\": true", job.Call("DeleteItem", "data", "{\"GID\":\"" + addedGid + "\",\"MODELGID\":\"" + model + "\"}"));
            Assert.DoesNotContain(added, job.Call("GetCwCfsModelItemList2", "sITEMGID", item));
            // the adjusting column of the line, then its formula deleted
            Assert.Matches("\"QTYBLC\": 640[^}]*\"ITEMNAME\": \"销售商品收到的现金\"", job.Call("GetDataListTZ", "start", "0", "limit", "20", "sort", "", "sMODELGID", model, "sACCDATE", "2024-11"));
            // The adjusting save sets the line's H columns to 5, while the other sums stay as
            // sent.
            Assert.Contains("\"Success\": true", job.Call("SaveRowTZ", "data", "{\"GID\":\"" + line + "\",\"MODELGID\":\"" + model + "\",\"ITEMGID\":\"" + item + "\",\"ACCDATE\":\"2024-11\",\"QTYLASTBLC\":640,\"QTYBLC\":640,\"QTYLASTBLC_S\":0,\"QTYBLC_S\":0,\"QTYLASTBLC_H\":5,\"QTYBLC_H\":5}"));
            Assert.Equal(5m, Convert.ToDecimal(WebSession.Scalar("SELECT QTYBLC_H FROM cw_cfs_template WHERE GID = @p0", line)));
            string formula = Convert.ToString(WebSession.Scalar("SELECT GID FROM cw_cfs_template_detail WHERE LINKGID = @p0", line));
            Assert.Contains(formula, job.Call("GetDetailList", "sACCDATE", "2024-11", "condition", "LINKGID='" + line + "'"));
            // Deleting the linking formula leaves the line with no detail rows.
            Assert.Contains("\"Success\": true", job.Call("DeleteDetail", "data", "{\"GID\":\"" + formula + "\",\"LINKGID\":\"" + line + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM cw_cfs_template_detail WHERE LINKGID = @p0", line)));
        }

        [Fact]
        public void FinanceSetIsSavedListedEnabledAndDeletedUnlessEnabled()
        {
            var job = new MvcJob("MvcShipping/MsCwDesignStartusing");
            string name = WebSession.Unique("账套");
            Assert.Contains("\"Success\": true", job.Call("Save", "body", "[{\"GID\":\"*\",\"STARTNAME\":\"" + name + "\",\"STARTMONTH\":\"2023-01-01\",\"ISENABLE\":false}]"));
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM cw_design_startusing WHERE STARTNAME = @p0", name));
            // The start month 2023-01-01 is listed as "2023-01".
            Assert.Contains("\"STARTMONTH\": \"2023-01\"", job.Call("GetDataList", "condition", "STARTNAME='" + name + "'"));
            Assert.Contains("\"GID\": \"" + gid + "\"", job.Call("GetData", "handle", "edit", "condition", "STARTNAME='" + name + "'"));
            // GetSTARTMONTH answers the start month of the newest undeleted set.
            Assert.Contains("\"STARTMONTH\": \"" + WebSession.Scalar("SELECT TOP 1 STARTMONTH FROM cw_design_startusing WHERE ISDELETE = 0 ORDER BY STARTMONTH DESC"), job.Call("GetSTARTMONTH", "STARTGID", gid));

            Assert.Contains("\"Success\": true", job.Call("onISENABLE", "data", "{\"GID\":\"" + gid + "\"}"));
            // An enabled set cannot be deleted; once disabled directly in the table, it can.
            Assert.Contains("账套已经被使用", job.Call("Delete", "data", "{\"GID\":\"" + gid + "\"}"));
            WebSession.Execute("UPDATE cw_design_startusing SET ISENABLE = 0 WHERE GID = @p0", gid);
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"GID\":\"" + gid + "\"}"));
            // After deletion the set's listing counts 0.
            Assert.Contains("\"count\": 0", job.Call("GetDataList", "condition", "STARTNAME='" + name + "'"));
        }

        [Fact]
        public void CashierSetIsSavedInTheFinanceSetEnabledAndKeptWhileABankAccountUsesIt()
        {
            var job = new MvcJob("MvcShipping/MsCtDesignStartusing");
            string ct = CashierSet(job);
            Assert.Contains(ct, job.Call("GetDataList", "condition", ""));
            Assert.Matches("\"data\": \".+，\\d{4}-\\d{2}\"", job.Call("GetInitData", "condition", ""));
            // CashierSet leaves its set enabled.
            Assert.Equal(true, WebSession.Scalar("SELECT ISENABLE FROM ct_design_startusing WHERE GID = @p0", ct));
            string cw = FinanceSet(job);
            Assert.Contains("\"STARTGID\": \"" + cw + "\"", job.Call("GetData", "handle", "edit", "condition", "GID='" + ct + "'"));
            Assert.Contains("\"GID\": \"" + cw + "\"", job.Call("GetSTARTGID", "condition", ""));

            var deploy = new MvcJob("MvcShipping/MsCtBankDeploy");
            string acc = Account(WebSession.Unique("1002", 8), "银行存款", "借");
            // An import layout on a bank account uses the cashier set, so deleting the set is
            // refused.
            Assert.Contains("\"Success\": true", deploy.Call("Save", "body", "[{\"GID\":\"*\",\"ACCGID\":\"" + acc + "\",\"FCYNO\":\"RMB\",\"STARTROW\":\"2\",\"VOUDATE\":\"A\",\"VOUTIME\":\"B\",\"EXPLAN\":\"C\",\"DR\":\"D\",\"CR\":\"E\",\"BLC\":\"F\"}]"));
            Assert.Contains("账期已经使用", job.Call("Delete", "data", "{\"GID\":\"" + ct + "\"}"));
            // Without the layout, the set can be deleted and leaves the list.
            WebSession.Execute("DELETE FROM ct_bank_deploy WHERE ACCGID = @p0", acc);
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"GID\":\"" + ct + "\"}"));
            Assert.DoesNotContain(ct, job.Call("GetDataList", "condition", ""));
        }

        [Fact]
        public void CashierSetWithoutADeleteTimeIsListed()
        {
            var job = new MvcJob("MvcShipping/MsCtDesignStartusing");
            string ct = CashierSet(job);
            // A NULL DELETETIME must not hide the set; the finally block puts DELETETIME back to
            // CREATETIME whatever the outcome.
            WebSession.Execute("UPDATE ct_design_startusing SET DELETETIME = NULL WHERE GID = @p0", ct);
            try { Assert.Contains(ct, job.Call("GetDataList", "condition", "")); }
            finally { WebSession.Execute("UPDATE ct_design_startusing SET DELETETIME = CREATETIME WHERE GID = @p0", ct); }
        }

        [Fact]
        public void CashierSetEnabledIsTheOneTheCashierScreensWorkIn()
        {
            var job = new MvcJob("MvcShipping/MsCtBankJournal");
            string ct = CashierSet(job), other = Guid.NewGuid().ToString();
            // the company's cashier set of another finance set, enabled before
            WebSession.Execute("INSERT INTO ct_design_startusing (GID, STARTMONTH, STARTGID, ISENABLE, CORPID, ISDELETE, CREATETIME, MODIFIEDTIME) "
                + "SELECT @p0, '2099-01', @p1, 1, CORPID, 0, GETDATE(), GETDATE() FROM ct_design_startusing WHERE GID = @p2", other, Guid.NewGuid().ToString(), ct);
            try
            {
                // Enabling the test's set again must make it the one the journal screen works in,
                // with its own start month.
                Assert.Contains("\"Success\": true", job.Web.Post("MvcShipping/MsCtDesignStartusing/onISENABLE", new Dictionary<string, string> { { "data", "{\"GID\":\"" + ct + "\"}" } }));
                Assert.Contains(ct + "，2024-01", job.Call("GetInitData", "isInitial", "0"));
            }
            finally { WebSession.Execute("DELETE FROM ct_design_startusing WHERE GID = @p0", other); }
        }

        [Fact]
        public void BankAccountImportLayoutIsSavedListedWithItsAccountChangedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsCtBankDeploy");
            CashierSet(job);
            string acc = Account(WebSession.Unique("1002", 8), "工商银行", "借");
            Assert.Contains("\"Success\": true", job.Call("Save", "body", "[{\"GID\":\"*\",\"ACCGID\":\"" + acc + "\",\"FCYNO\":\"RMB\",\"STARTROW\":\"2\",\"VOUDATE\":\"A\",\"VOUTIME\":\"B\",\"EXPLAN\":\"C\",\"DR\":\"D\",\"CR\":\"E\",\"BLC\":\"F\"}]"));
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM ct_bank_deploy WHERE ACCGID = @p0", acc));
            // The layout is listed with its account's name as ACCNAME2.
            Assert.Contains("\"ACCNAME2\": \"工商银行\"", job.Call("GetDataList", "condition", "ACCGID='" + acc + "'"));

            // Saving with the existing GID changes that layout's start row to 3 instead of adding
            // one.
            Assert.Contains("\"Success\": true", job.Call("Save", "body", "[{\"GID\":\"" + gid + "\",\"ACCGID\":\"" + acc + "\",\"FCYNO\":\"RMB\",\"STARTROW\":\"3\",\"VOUDATE\":\"A\",\"VOUTIME\":\"B\",\"EXPLAN\":\"C\",\"DR\":\"D\",\"CR\":\"E\",\"BLC\":\"F\"}]"));
            Assert.Contains("\"STARTROW\": \"3\"", job.Call("GetData", "handle", "edit", "condition", "GID='" + gid + "'"));
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"GID\":\"" + gid + "\"}"));
            Assert.Contains("\"Total\": 0", job.Call("GetDataList", "condition", "ACCGID='" + acc + "'"));
        }

        [Fact]
        public void CostItemIsSavedChangedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsCwItem");
            string code = WebSession.Unique("I");
            Assert.Contains("\"Success\": true", job.Call("Save", "body", "[{\"GID\":\"*\",\"ITEMCODE\":\"" + code + "\",\"ITEMNAME\":\"差旅费\",\"FINANCESOFTCODE\":\"F01\"}]"));
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM cw_item WHERE ITEMCODE = @p0", code));
            // Saving with the existing GID changes the name and code of the same item.
            Assert.Contains("\"Success\": true", job.Call("Save", "body", "[{\"GID\":\"" + gid + "\",\"ITEMCODE\":\"" + code + "\",\"ITEMNAME\":\"办公费\",\"FINANCESOFTCODE\":\"F02\"}]"));
            Assert.Contains("办公费", job.Call("GetDataList", "condition", "ITEMCODE='" + code + "'"));
            Assert.Contains("F02", job.Call("GetData", "handle", "edit", "condition", "GID='" + gid + "'"));
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"GID\":\"" + gid + "\"}"));
            Assert.Contains("\"totalCount\": 0", job.Call("GetDataList", "condition", "ITEMCODE='" + code + "'"));
        }

        [Fact]
        public void CurrencyGetsAMonthlyRateForTheYearOfThePeriodAndARateIsChanged()
        {
            var job = new MvcJob("MvcShipping/MsCwCurrencyRate");
            FinanceSet(job);
            string code = WebSession.Unique("C", 6), cur = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO code_currency (GID, CODENAME, NAME, DEFAULTRATE) VALUES (@p0, @p1, N'测试币', 6.5)", cur, code);
            string year = System.Text.RegularExpressions.Regex.Match(job.Call("GetACCDATE"), "\"data\": \"(\\d{4})-").Groups[1].Value;
            // a rate of the year that another company keeps does not stand for this company's rates
            WebSession.Execute("INSERT INTO cw_currency_rate (GID, LINKGID, ACCDATE, BEGRATE, ENDRATE, CORPID, ISDELETE) VALUES (@p0, @p1, @p2, 7, 7, @p3, 0)", Guid.NewGuid().ToString(), cur, year + "-01", Guid.NewGuid().ToString());
            string list = job.Call("GetDataList", "currency", code);
            // The currency gets twelve monthly rates for the year of the books, up to December.
            Assert.Contains("\"total\": 12", list);
            Assert.Contains("\"ACCDATE\": \"" + year + "-12\"", list);
            // Asking again still answers twelve, so the months are not added twice.
            Assert.Contains("\"total\": 12", job.Call("GetDataList", "currency", code));

            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM cw_currency_rate WHERE LINKGID = @p0 AND ACCDATE = @p1", cur, year + "-03"));
            // Saving March changes its rates to 6.6 and 6.7.
            Assert.Contains("\"Success\": true", job.Call("Save", "currency", code, "body", "[{\"GID\":\"" + gid + "\",\"ACCDATE\":\"" + year + "-03\",\"BEGRATE\":6.6,\"ENDRATE\":6.7}]"));
            Assert.Equal(6.7m, Convert.ToDecimal(WebSession.Scalar("SELECT ENDRATE FROM cw_currency_rate WHERE GID = @p0", gid)));
            // GetData answers the currency's default rate, 6.5, as the opening rate.
            Assert.Contains("\"BEGRATE\": 6.5", job.Call("GetData", "currency", code));
        }

        /// <summary>What a print or export action answers: the SQL that its print designer runs, run here, its rows'
        /// values joined by '|'.</summary>
        static string PrintRows(string answer)
        {
            // Takes the string value of the first data, datas or totalCount member, up to the last
            // quote before a comma or brace, and unescapes it into the SQL to run.
            string sql = System.Text.RegularExpressions.Regex.Unescape(System.Text.RegularExpressions.Regex.Match(answer, "\"(?:[Dd]atas?|totalCount)\": \"(.*)\"\\s*[,}]", System.Text.RegularExpressions.RegexOptions.Singleline).Groups[1].Value);
            var rows = new System.Text.StringBuilder();
            using (var conn = new System.Data.SqlClient.SqlConnection(WebSession.Database))
            {
                conn.Open();
                // Every column of every row is appended followed by '|', so a row reads "a|b|c|"
                // and no rows give an empty string.
                using (var reader = new System.Data.SqlClient.SqlCommand(sql, conn).ExecuteReader())
                    while (reader.Read())
                        for (int i = 0; i < reader.FieldCount; i++) rows.Append(Convert.ToString(reader[i])).Append('|');
            }
            return rows.ToString();
        }

        [Fact]
        public void VoucherIsPagedToItsNeighboursLosesALineIsUnauditedAndItsListsPrint()
        {
            var job = new MvcJob("MvcShipping/MsCwVouchersGl");
            FinanceSet(job);
            string bank = WebSession.Unique("1002", 12), income = WebSession.Unique("6001", 12), vkno = WebSession.Unique("记", 5), where = "VKNO='" + vkno + "'";
            Account(bank, "银行存款", "借");
            Account(income, "主营业务收入", "贷", "SY", "损益");
            string first = Voucher(job, vkno, "2024-06-01", bank, 70, income, 70), second = Voucher(job, vkno, "2024-06-02", bank, 30, income, 30);
            // iTYPE 1 from the second voucher answers the end of the list, and from the first it
            // answers the second; iTYPE 2 from the second answers the first.
            Assert.Contains("已经没有上一张了", job.Call("setPrevious", "iTYPE", "1", "ORDNO", second, "strCondition", where));
            Assert.Contains("\"Message\": \"" + first + "\"", job.Call("setPrevious", "iTYPE", "2", "ORDNO", second, "strCondition", where + " and ACCDATE='2024-06'"));
            Assert.Contains("\"Message\": \"" + second + "\"", job.Call("setPrevious", "iTYPE", "1", "ORDNO", first, "strCondition", where));
            Assert.Contains("\"ACCID\": \"" + bank + "\"", job.Call("GetDataVW", "handle", "edit", "condition", "ORDNO='" + first + "'"));
            // Four rows: two lines for each of the two vouchers.
            Assert.Contains("\"Total\": 4", job.Call("GetDataCwVVList", "start", "0", "limit", "20", "sort", "", "condition", where));
            // The total list's print data holds the second voucher's full number, with count 0002.
            Assert.Contains(vkno + "2024060002|", PrintRows(job.Call("GetDataListStrHJ", "condition", where)));
            Assert.Contains("|" + income + "|", PrintRows(job.Call("GetDataListStr", "condition", where)));
            Assert.Contains("RMB，1", job.Call("GetFCYEXRATE", "FCY", "RMB", "LINKGID", ""));
            // A currency that does not exist is answered with the prompt to set it up.
            Assert.Contains("请先设置对应的币别信息", job.Call("GetFCYEXRATE", "FCY", WebSession.Unique("X", 3), "LINKGID", ""));
            // A fee name with no finance code is answered with the prompt to set one.
            Assert.Contains("请先设置对应的财务代码", job.Call("GetISFINANCESOFTCODE", "TYPE", "ITEMNAME", "VALUE", WebSession.Unique("费")));

            // The first voucher's credit line of 70 is deleted, leaving it unbalanced.
            string line = Convert.ToString(WebSession.Scalar("SELECT GID FROM cw_vouitems_gl WHERE ORDNO = @p0 AND AMTCR = 70", first));
            Assert.Contains("\"Success\": true", job.Call("DeleteDetail", "data", "{\"GID\":\"" + line + "\"}"));
            // Auditing both passes the second and skips the unbalanced first.
            Assert.Contains("成功：1条，跳过：1条。问题：借贷不平衡", job.Call("setISCHECKED", "gids", first + "," + second, "iTYPE", "1", "iOK", "0", "iSkip", "0"));
            // iTYPE 0 undoes the audit of the second voucher.
            Assert.Contains("成功：1条", job.Call("setISCHECKED", "gids", second, "iTYPE", "0", "iOK", "0", "iSkip", "0"));
            Assert.Equal(false, WebSession.Scalar("SELECT ISCHECKED FROM cw_vouchers_gl WHERE ORDNO = @p0", second));
        }

        [Fact]
        public void BankJournalTakesTheLedgersBankVoucherLinesOnceAndOverwritesOneOnlyWhenAsked()
        {
            var job = new MvcJob("MvcShipping/MsCtBankJournal");
            string ct = CashierSet(job), bank = WebSession.Unique("1002", 12), acc = Account(bank, "交通银行", "借"), income = WebSession.Unique("6001", 12);
            Account(income, "主营业务收入", "贷", "SY", "损益");
            Opening(ct, acc, 100);
            // The voucher is saved and not audited; its bank line is what the journal takes.
            string ordno = Voucher(new MvcJob("MvcShipping/MsCwVouchersGl"), WebSession.Unique("记", 5), "2024-01-20", bank, 250, income, 250);
            string line = Convert.ToString(WebSession.Scalar("SELECT GID FROM cw_vouitems_gl WHERE ORDNO = @p0 AND ACCID = @p1", ordno, bank));
            // The check passes while no journal entry holds the line.
            Assert.Contains("\"Success\": true", job.Call("isImportExcelGID", "gids", line));
            // Taking the bank's voucher lines answers "1", and the new entry keeps the line's GID
            // as VGID.
            Assert.Contains("\"Message\": \"1\"", job.Call("onImportExcelData", "condition", "ACCID='" + bank + "'"));
            string entry = Convert.ToString(WebSession.Scalar("SELECT GID FROM ct_bank_journal WHERE VGID = @p0", line));
            // Opening 100 plus the voucher's 250 gives a balance of 350.
            Assert.Equal(350m, Convert.ToDecimal(WebSession.Scalar("SELECT BLC FROM ct_bank_journal WHERE GID = @p0", entry)));
            // Once the entry exists, the same line is reported as already in the journal.
            Assert.Contains("已经存在对应的日记账记录", job.Call("isImportExcelGID", "gids", line));
            // A second take writes nothing: it answers 0 followed by the line already taken.
            Assert.Contains("\"Message\": \"0," + line, job.Call("onImportExcelData", "condition", "ACCID='" + bank + "'"));
            // The UPDATE mode overwrites the given entry from the line instead of adding another,
            // so the account still has one entry.
            Assert.Contains("\"Success\": true", job.Call("onImportExcelGID", "gids", line, "sTYPE", "UPDATE", "sCtGID", entry));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ct_bank_journal WHERE ACCGID = @p0", acc)));

            // the entry on the day's ledger, the journal's and the unmatched entries' print data, the checking screen's forms
            Assert.Contains("|250.", PrintRows(new MvcJob("MvcShipping/RptCtGenlegAccitems").Call("GetDataListStr", "sVOUDATE", "2024-01-20", "sACCID", bank, "sCURRENCY", "RMB", "sTYPE", "1")));
            var unmatched = new MvcJob("MvcShipping/RptCtBankJSChecking");
            Assert.Contains(entry, PrintRows(unmatched.Call("GetDataListStr", "condition", "ACCGID='" + acc + "'", "sTYPE", "1")));
            // The statement side has no rows, so its print data is empty.
            Assert.Equal("", PrintRows(unmatched.Call("GetDataListStr2", "condition", "ACCGID='" + acc + "'", "sTYPE", "1")));
            var checking = new MvcJob("MvcShipping/MsCtBankChecking");
            Assert.Contains("\"VGID\": \"" + line + "\"", checking.Call("GetData", "handle", "edit", "condition", "GID='" + entry + "'"));
            // The checking screen's statement form answers a data object for the account.
            Assert.Contains("\"data\": {", checking.Call("GetDataStatement", "handle", "edit", "condition", "ACCGID='" + acc + "'"));
        }

        [Fact]
        public void FinanceScreensEditFormsOpenOnTheirDataActions()
        {
            var web = WebSession.Admin();
            foreach (string screen in new[] { "MsCtBankChecking", "MsCtBankDeploy", "MsCtBankJournal", "MsCtBankStatement", "MsCtCarryOver", "MsCtDesignStartusing", "MsCtExplan",
                "MsCwCurrencyRate", "MsCwGenlegAccitems", "MsCwItem", "MsCwVouchers", "MsCwVouchersGl", "MsCwVouchersGlInvoice", "MsCwVouchersGlInvoiceHeXiao", "RptChFeeInvoiceDutyFree",
                "RptCtBankJSChecking", "RptCtBankReconciliation", "RptCtGenlegAccitems", "RptCwCfs", "RptCwGL", "RptCwGLDetail", "RptCwGLDetailColumn", "RptCwGenlegAccitems", "RptCwPL", "RptCwSofp", "RptCwVouchersGl" })
                Assert.Contains("/MvcShipping/" + screen + "/", web.Get("MvcShipping/" + screen + "/Edit"));
        }

        [Fact]
        public void ExplanationKindIsSavedWithItsPhrasesAndDeletedWithThem()
        {
            var job = new MvcJob("MvcShipping/MsCtExplan");
            CashierSet(job);
            string kind = WebSession.Unique("摘要");
            // GID "*" makes a new kind of phrases for the cashier module.
            Assert.Contains("\"Success\": true", job.Call("Save", "data", "{\"GID\":\"*\",\"EXPLANTYPE\":\"" + kind + "\",\"MODULETYPE\":\"出纳\"}"));
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM ct_explan WHERE EXPLANTYPE = @p0", kind));
            Assert.Contains(kind, job.Call("GetDataList", "condition", "EXPLANTYPE='" + kind + "'"));

            // A phrase is saved under the kind by its LINKGID.
            Assert.Contains("\"Success\": true", job.Call("SaveDetail", "sLINKGID", gid, "data", "{\"GID\":\"*\",\"LINKGID\":\"" + gid + "\",\"EXPLAN\":\"收货款\"}"));
            string detail = job.Call("GetDataListDetail", "condition", "LINKGID='" + gid + "'");
            Assert.Contains("收货款", detail);
            Assert.Contains("\"MODULETYPE\": \"出纳\"", job.Call("GetData", "handle", "edit", "condition", "GID='" + gid + "'"));
            string phrase = Convert.ToString(WebSession.Scalar("SELECT GID FROM ct_explan_detail WHERE LINKGID = @p0", gid));
            Assert.Contains("收货款", job.Call("GetDataDetail", "handle", "edit", "condition", "GID='" + phrase + "'"));
            Assert.Contains("\"Success\": true", job.Call("DeleteDetail", "data", "{\"GID\":\"" + phrase + "\"}"));
            Assert.DoesNotContain("收货款", job.Call("GetDataListDetail", "condition", "LINKGID='" + gid + "'"));
            // Deleting the kind deletes its remaining phrases, as the count below checks.
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"GID\":\"" + gid + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ct_explan_detail WHERE LINKGID = @p0", gid)));
        }

        [Fact]
        public void ExplanationKindSaveAnswersWithTheKindSaved()
        {
            var job = new MvcJob("MvcShipping/MsCtExplan");
            CashierSet(job);
            // Two kinds saved in turn: each answer must name the kind it saved.
            foreach (string kind in new[] { WebSession.Unique("摘要"), WebSession.Unique("摘要") })
                Assert.Contains("\"EXPLANTYPE\": \"" + kind + "\"", job.Call("Save", "data", "{\"GID\":\"*\",\"EXPLANTYPE\":\"" + kind + "\",\"MODULETYPE\":\"出纳\"}"));
        }

        [Fact]
        public void AutomaticMatchingPairsStatementAndJournalEntriesOfOneAmountWithinTheDaysGiven()
        {
            var job = new MvcJob("MvcShipping/MsCtBankJournal");
            string ct = CashierSet(job), acc = Account(WebSession.Unique("1002", 12), "农业银行", "借");
            Opening(ct, acc, 0);
            // Journal debits of 800 (A1) and 500 (A2), both on the 8th.
            string near = Entry(job, acc, "2024-01-08", 800, 0, "A1"), far = Entry(job, acc, "2024-01-08", 500, 0, "A2");
            var statement = new MvcJob("MvcShipping/MsCtBankStatement");
            // Statement entries of 800 (B1) two days later and 500 (A2) twelve days later.
            string bankNear = Entry(statement, acc, "2024-01-10", 0, 800, "B1"), bankFar = Entry(statement, acc, "2024-01-20", 0, 500, "A2");
            var checking = new MvcJob("MvcShipping/MsCtBankChecking");
            // sDaysOf is how many days apart two entries may be; sCbBILLNO 1 also requires their
            // bill numbers to agree.
            Func<string, string, string> auto = (days, billno) => checking.Call("onAutoClick", "sACCGID", acc, "sVOUDATE", "2024-01-31", "sVOUDATEend", "2024-01-31",
                "sDaysOf", days, "sCbSETTLETYPE", "0", "sCbBILLNO", billno, "sCbVOUDATE", "0");
            // Reads a statement entry's CHECKINGGID, with NULL read as an empty string.
            const string checkingOf = "SELECT ISNULL(CHECKINGGID, '') FROM ct_bank_statement WHERE GID = @p0";

            // bill numbers asked to agree: B1 is not A1, and the A2s are twelve days apart
            Assert.Contains("没有符合条件的对账单记录！", auto("3", "1"));
            // by amount within three days: the 800s (two days apart), not the 500s
            Assert.Contains("成功对账 1对对账单记录！", auto("3", "0"));
            string ck = Convert.ToString(WebSession.Scalar(checkingOf, bankNear));
            // An automatic match gets a CHECKINGGID beginning with "auto", shared by the journal
            // entry it paired.
            Assert.StartsWith("auto", ck);
            Assert.Equal(ck, Convert.ToString(WebSession.Scalar("SELECT CHECKINGGID FROM ct_bank_journal WHERE GID = @p0", near)));
            // Two checking rows for the pair, dated by the given sVOUDATE, 2024-01-31.
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ct_bank_checking WHERE GID = @p0 AND VOUDATE = '2024-01-31'", ck)));
            // The 500s, twelve days apart, stay unmatched.
            Assert.Equal("", Convert.ToString(WebSession.Scalar(checkingOf, bankFar)));
            // twelve days reach the 500s, whose bill numbers agree
            Assert.Contains("成功对账 1对对账单记录！", auto("12", "1"));
            Assert.Equal(Convert.ToString(WebSession.Scalar(checkingOf, bankFar)), Convert.ToString(WebSession.Scalar("SELECT CHECKINGGID FROM ct_bank_journal WHERE GID = @p0", far)));
        }
        [Fact]
        public void BalanceRowIsSavedOnItsFormLinkedByTheNameGivenChangedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsCwGenlegAccitems");
            string name = WebSession.Unique("科目"), linked = Guid.NewGuid().ToString(), gid = Guid.NewGuid().ToString();
            // the row of that name that the form's single-row save links the new row to (cw_genleg_accitems.ACCNAME)
            WebSession.Execute("INSERT INTO cw_genleg_accitems (GID, [YEAR], [MONTH], ACCNAME, CURRENCY, ISDELETE, ISENABLE, CORPID) VALUES (@p0, '2024', '05', @p1, 'RMB', 1, 0, 'C0000000-0000-0000-0000-000000000001')", linked, name);
            Func<string, decimal, string> save = (opstatus, amount) => job.Call("Save", "opstatus", opstatus, "data", "{\"GID\":\"" + gid + "\",\"YEAR\":\"2024\",\"MONTH\":\"05\",\"LINKNAME\":\"" + name
                + "\",\"DEPTACC\":\"\",\"EMPLACC\":\"\",\"CORPACC\":\"\",\"ITEMACC\":\"\",\"CURRENCY\":\"RMB\",\"AMTYEARDR\":" + amount + ",\"ACCDATE\":\"2024-05\"}");
            // Adding answers the new row's GID and the linked row's GID as its LINKGID.
            Assert.Matches("\"Success\": true[^$]*\"GID\": \"" + gid + "\"[^$]*\"LINKGID\": \"" + linked + "\"", save("add", 150));
            // Editing to 180 answers the year debit as DR.
            Assert.Contains("\"DR\": 180", save("edit", 180));
            Assert.Equal(180m, Convert.ToDecimal(WebSession.Scalar("SELECT AMTYEARDR FROM cw_genleg_accitems WHERE GID = @p0 AND LINKGID = @p1", gid, linked)));
            Assert.Contains("\"Success\": true", save("delete", 180));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM cw_genleg_accitems WHERE GID = @p0", gid)));
        }

        [Fact]
        public void MultiColumnLedgerOffersTheCustomersOfTheAccountsLinesOrTheAccountItselfAsItsColumns()
        {
            var job = new MvcJob("MvcShipping/MsCwVouchersGl");
            FinanceSet(job);
            string ar = WebSession.Unique("1122", 12), income = WebSession.Unique("6001", 12), customer = WebSession.Unique("客户");
            // The receivable account keeps customer accounting, so its line can carry a customer.
            WebSession.Execute("UPDATE cw_accitems_gl SET ISCORPACC = 1 WHERE GID = @p0", Account(ar, "应收账款", "借"));
            Account(income, "主营业务收入", "贷", "SY", "损益");
            // ACCALL joins the account and the customer with the ▁ sign, as the voucher form
            // writes it.
            string saved = job.Call("SaveEdit", "opstatus", "add", "data", "{\"ORDNO\":\"*\",\"VOUNO\":\"1\",\"VKNO\":\"" + WebSession.Unique("记", 5) + "\",\"VOUDATE\":\"2024-04-18\",\"ATTACHS\":1}",
                "body", "[{\"GID\":\"*\",\"EXPLAN\":\"应收运费\",\"ACCID\":\"" + ar + "\",\"ACCALL\":\"" + ar + "-应收账款▁" + customer + "\",\"AMTDR\":450,\"AMTCR\":0,\"DC\":\"借\",\"FCYNO\":\"RMB\"},"
                + "{\"GID\":\"*\",\"EXPLAN\":\"应收运费\",\"ACCID\":\"" + income + "\",\"ACCALL\":\"" + income + "-主营业务收入\",\"AMTDR\":0,\"AMTCR\":450,\"DC\":\"贷\",\"FCYNO\":\"RMB\"}]", "DelBody", "[]");
            string ordno = System.Text.RegularExpressions.Regex.Match(saved, "\"ORDNO\": \"(VOU\\w+)\"").Groups[1].Value;
            Assert.Contains("成功：1条", job.Call("setISCHECKED", "gids", ordno, "iTYPE", "1", "iOK", "0", "iSkip", "0"));

            var columns = new MvcJob("MvcShipping/RptCwGLDetailColumn");
            Func<string, string> subjects = kind => columns.Call("GetSubject", "condition", "ACCDATE>='2024-04' and ACCDATE<='2024-04'", "ACCDATEbgn", " and ACCDATE='2024-04'", "ACCDATEend", " and ACCDATE='2024-04'",
                "strCURRENCY", "RMB", "strACCID", ar, "strCustNAME", "", "strDeptName", "", "strSALE", "", "strITEMNAME", "", "strSubjectAccount", kind);
            // Asked by customer, the column is the line's customer.
            Assert.Matches("\"DC\":\"借\",\"NAME\":\"" + customer + "\"", subjects("客户"));
            // Asked by account, or with no kind, the column is the account's own name.
            Assert.Matches("\"DC\":\"借\",\"NAME\":\"应收账款\"", subjects("科目"));
            Assert.Matches("\"DC\":\"借\",\"NAME\":\"应收账款\"", subjects(""));
            // A kind it does not offer is answered with success false.
            Assert.Contains("\"success\":false", subjects("部门"));
        }

        /// <summary>
        /// GID of the default cash flow scheme expected in the database.
        /// </summary>
        const string DefaultCashFlowScheme = "H0000000-0000-0000-0270-000000000100";

        [Fact]
        public void CashFlowBalancingPutsTheBalanceSheetsCashOnTheDefaultSchemesClosingLineThroughOtherOperatingCash()
        {
            var job = new MvcJob("MvcShipping/RptCwCfs");
            // the balance sheet of 2023-12 as its screen leaves it: cash 100 at the month's end, 40 at the year's start, balanced
            WebSession.Execute("INSERT INTO cw_sofp_template (GID, TEMPLATE, ACCDATE, LINENUM, LINENUM1, ACCTYPE, QTYLASTBLC, QTYYEARBLC, LINENUM2, ACCTYPE2, QTYLASTBLC2, QTYYEARBLC2, STARTGID, CORPID) "
                + "VALUES (NEWID(), N'资产负债表', '2023-12', 2, 2, N'货币资金', '100', '40', 2, N'短期借款', 100, 0, '', 'C0000000-0000-0000-0000-000000000001')");
            Assert.Contains("操作成功", job.Call("GetRecount", "sMODELGID", DefaultCashFlowScheme, "sACCDATE", "2023-12"));
            // Balancing after recounting puts the cash on the closing line through other operating
            // cash.
            Assert.Contains("操作成功", job.Call("onAutoLevel", "sMODELGID", DefaultCashFlowScheme, "sACCDATE", "2023-12"));
            string lines = job.Call("GetDataList", "start", "0", "limit", "50", "sort", "", "sMODELGID", DefaultCashFlowScheme, "sACCDATE", "2023-12");
            // The default scheme has 25 lines.
            Assert.Contains("\"TotalCount\": 25", lines);
            // Other operating cash received holds 100 for the month's end and 40 for the year's
            // start; the pattern allows trailing zeros.
            Assert.Matches("\"QTYLASTBLC\": 100(\\.0+)?,\\s*\"QTYBLC\": 40(\\.0+)?,[^}]*\"ITEMNAME\": \"收到其他与经营活动有关的现金\"", lines);
            Assert.Matches("\"QTYLASTBLC\": 100(\\.0+)?,\\s*\"QTYBLC\": 40(\\.0+)?,[^}]*\"ITEMNAME\": \"经营活动产生的现金流量净额\"", lines);
            // The net operating cash and the closing cash line carry the same 100 and 40.
            Assert.Matches("\"QTYLASTBLC\": 100(\\.0+)?,\\s*\"QTYBLC\": 40(\\.0+)?,[^}]*\"ITEMNAME\": \"五、期末现金余额\"", lines);
        }

        [Fact]
        public void CashFlowSchemeIsAddedFromTheDefaultOneUnderItsName()
        {
            var job = new MvcJob("MvcShipping/RptCwCfs");
            string cw = FinanceSet(job), name = WebSession.Unique("方案");
            // A new scheme is copied from the default one under the given name.
            Assert.Contains("操作成功", job.Call("onAddModel", "dataDiv", name));
            // The copy is not the default.
            Assert.Matches("\"MODELNAME\": \"" + name + "\"[^}]*\"ISDEFAULT\": false", job.Call("GetCwCfsModelList", "condition", "MODELNAME='" + name + "'"));
            // The new scheme belongs to the newest finance set.
            Assert.Equal(cw, WebSession.Scalar("SELECT STARTGID FROM cw_cfs_model WHERE MODELNAME = @p0", name));
            string model = Convert.ToString(WebSession.Scalar("SELECT GID FROM cw_cfs_model WHERE MODELNAME = @p0", name));
            // The copy has the default scheme's 25 items.
            Assert.Equal(25, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM cw_cfs_model_item WHERE MODELGID = @p0", model)));
            Assert.Contains("操作成功", job.Call("GetRecount", "sMODELGID", model, "sACCDATE", "2024-05"));
            // Recounting May lists all 25 lines.
            Assert.Contains("\"TotalCount\": 25", job.Call("GetDataList", "start", "0", "limit", "50", "sort", "", "sMODELGID", model, "sACCDATE", "2024-05"));
        }
    }
}
