/*
 * Tests Reports/RptExport sheets and assorted page handles. They first seed data through the
 * screens' own actions where those exist, and with direct SQL where none does. Finance tests post
 * a balanced bank/income voucher and audit it, then ask a screen's data action for its query and
 * pass it to RptExport as condition1. Each check keeps only the text before the trailing page
 * markup, because that markup echoes the query back. The remaining tests post ASP.NET forms with
 * the markup from a prior GET, or call grid-source handles. They assert on the replies and on the
 * rows those calls write or delete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>Reports/RptExport's finance exports, handed the query that their screen's
    /// data action gives (GetDataListSQL / GetDataListStr), and the untested handles of the CRM, import, warehouse and bulk pages.</summary>
    public class ReportExportsAndPageHandlesTests
    {
        /// <summary>
        /// Creates a ledger set through its screen only when no undeleted one exists, so later
        /// tests reuse whichever set is there; it posts on the caller's own session.
        /// </summary>
        static void FinanceSet(MvcJob job)
        {
            // Scalar returns null when the query finds no row, which is the only case that
            // triggers the save.
            if (WebSession.Scalar("SELECT TOP 1 GID FROM cw_design_startusing WHERE ISDELETE = 0") == null)
                job.Web.Post("MvcShipping/MsCwDesignStartusing/Save", new Dictionary<string, string> {
                    { "body", "[{\"GID\":\"*\",\"STARTNAME\":\"E账套\",\"STARTMONTH\":\"2024-01-01\",\"ISENABLE\":false}]" } });
        }

        /// <summary>
        /// Inserts a detailed, enabled account for 2024-01 straight into cw_accitems_gl and returns
        /// its new GID; the kind argument is written into PACCGID and attribute into ACCATTRIBUTE.
        /// </summary>
        static string Account(string accid, string name, string dc, string kind, string attribute)
        {
            string gid = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO cw_accitems_gl (GID, ACCID, ACCNAME, DETAILED, DC, [YEAR], [MONTH], ISENABLE, ISDELETE, PACCGID, ACCATTRIBUTE) VALUES (@p0, @p1, @p2, 1, @p3, '2024', '01', 1, 0, @p4, @p5)", gid, accid, name, dc, kind, attribute);
            return gid;
        }

        /// <summary>A bank and an income account of unique codes, and a voucher between them entered and audited
        /// on the voucher screen: the two accounts' codes and GIDs.</summary>
        static string[] AuditedIncome(string day, decimal amount)
        {
            // FinanceSet runs on this job's session before any account or voucher is written.
            var vouchers = new MvcJob("MvcShipping/MsCwVouchersGl");
            FinanceSet(vouchers);
            string bank = WebSession.Unique("1002", 12), income = WebSession.Unique("6001", 12);
            string bankGid = Account(bank, "银行存款", "借", "ZC", "资产"), incomeGid = Account(income, "主营业务收入", "贷", "SY", "损益");
            string vkno = WebSession.Unique("记", 5);
            // One debit line on the bank account and one credit line on the income account for the
            // same amount keep the voucher balanced; a decimal such as 591 is concatenated into
            // the JSON as the bare number 591.
            string saved = vouchers.Call("SaveEdit", "opstatus", "add", "data", "{\"ORDNO\":\"*\",\"VOUNO\":\"1\",\"VKNO\":\"" + vkno + "\",\"VOUDATE\":\"" + day + "\",\"ATTACHS\":1}",
                "body", "[{\"GID\":\"*\",\"EXPLAN\":\"收运费\",\"ACCID\":\"" + bank + "\",\"ACCALL\":\"" + bank + "-银行存款\",\"AMTDR\":" + amount + ",\"AMTCR\":0,\"DC\":\"借\",\"FCYNO\":\"RMB\"},"
                + "{\"GID\":\"*\",\"EXPLAN\":\"收运费\",\"ACCID\":\"" + income + "\",\"ACCALL\":\"" + income + "-主营业务收入\",\"AMTDR\":0,\"AMTCR\":" + amount + ",\"DC\":\"贷\",\"FCYNO\":\"RMB\"}]", "DelBody", "[]");
            // Reads the saved voucher's ORDNO out of the reply text, which the regex expects with
            // a space after the colon and a VOU prefix; with no match the value is empty and the
            // audit assert below fails.
            string ordno = System.Text.RegularExpressions.Regex.Match(saved, "\"ORDNO\": \"(VOU\\w+)\"").Groups[1].Value;
            // iTYPE 1 is the audit call; the reply must report exactly one successful voucher.
            Assert.Contains("成功：1条", vouchers.Call("setISCHECKED", "gids", ordno, "iTYPE", "1", "iOK", "0", "iSkip", "0"));
            // Callers index this array as [0] bank code, [1] bank GID, [2] income code, [3] income
            // GID, [4] voucher word VKNO, [5] ORDNO.
            return new[] { bank, bankGid, income, incomeGid, vkno, ordno };
        }

        [Fact]
        public void TheVoucherExportsAreSheetsOfTheVouchersAndTheirSums()
        {
            string[] acc = AuditedIncome("2024-12-04", 591);
            var web = WebSession.Admin();
            // the audited vouchers' list: its lines, and one line a voucher
            string lines = Export(web, "MsCwVouchersGlIndex", "MsCwVouchersGl", "ORDNO='" + acc[5] + "'");
            Assert.Contains("591.0000", lines);
            string sums = Export(web, "MsCwVouchersGlIndexHJ", "MsCwVouchersGl", "ORDNO='" + acc[5] + "'");
            Assert.Contains("591.0000", sums);
            // Adding AMTDR > 600 excludes both lines (debits 591 and 0), so no 591.0000 appears
            // even in the echoed page, proving condition1 filters the sheet.
            Assert.DoesNotContain("591.0000", web.Get("Reports/RptExport.aspx?handle=MsCwVouchersGlIndex&formname=MsCwVouchersGl&condition1=" + Uri.EscapeDataString("ORDNO='" + acc[5] + "' and AMTDR > 600")));

            // the voucher summary: its list fills the user's rows; the export takes the accounts' filter (condition2)
            var summary = new MvcJob("MvcShipping/RptCwVouchersGl");
            // The strCbZKM fragment starts with " or " because it is appended to an accounts
            // filter; the regex requires DR 591 in the same JSON object as the bank ACCID, with
            // 2024-12-01 before the voucher day 2024-12-04.
            Assert.Matches("\"ACCID\": \"" + acc[0] + "\",[^}]*\"DR\": 591", summary.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "VKNO='" + acc[4] + "'",
                "strCbZKM", " or ACCID='" + acc[0] + "'", "VOUDATEbgn", "2024-12-01"));
            // The export takes the same three inputs positionally: the voucher filter as
            // condition1, the " or ACCID" fragment as condition2, the begin date as condition3.
            string sheet = web.Get("Reports/RptExport.aspx?handle=RptCwVouchersGlIndex&formname=RptCwVouchersGl&condition1=" + Uri.EscapeDataString("VKNO='" + acc[4] + "'")
                + "&condition2=" + Uri.EscapeDataString(" or ACCID='" + acc[0] + "'") + "&condition3=2024-12-01");
            // Cutting at the page markup matters here because the echoed query contains the bank
            // code, which would let the next assert pass without the sheet.
            sheet = sheet.Substring(0, sheet.IndexOf("<!DOCTYPE", StringComparison.OrdinalIgnoreCase));
            Assert.Contains(acc[0], sheet);
            Assert.Contains("591.0000", sheet);
        }

        [Fact]
        public void TheTaxFreeInvoiceExportIsASheetOfTheInvoicesChargesByKind()
        {
            // an invoice of a freight fee (no screen here enters an invoice and its fees without the invoice program)
            string fee = Guid.NewGuid().ToString(), billno = WebSession.Unique("INV");
            // The freight fee is 1234 USD at rate 1 with TAX 0; its GID links it to the first
            // ch_fee_do row below.
            WebSession.Execute("INSERT INTO ch_fee (GId, BsNo, FeeType, FeeName, CustomerName, Amount, Currency, ExChangerate, Settlement, TAX) VALUES (@p0, 'BS-E2', 1, N'海运费', N'测试客户', 1234, 'USD', 1, 0, 0)", fee);
            // INVOICENO is given the same value as BILLNO (both @p1), so the later INVOICENO
            // filter finds this invoice.
            WebSession.Execute("INSERT INTO ch_fee_invoice (GID, BILLNO, INVOICENO, CUSTOMERNAME, CURRENCY, AMOUNT, BILLSTATUS, INVOICETYPE, COMPANYID, OPERATETIME, VOUNO) VALUES (@p0, @p1, @p1, N'测试客户', 'USD', 1234, 1, 1, 'C0000000-0000-0000-0000-000000000001', GETDATE(), '')", Guid.NewGuid().ToString(), billno);
            // Two fee rows under the invoice: the freight fee tied to the ch_fee row, and a 321
            // RMB port charge whose fresh FEEID has no ch_fee row; the sheet must show both kinds.
            WebSession.Execute("INSERT INTO ch_fee_do (Gid, bsno, feeid, feename, BILLNO, CURRENCY, AMOUNT, EXCHANGERATE, customername) VALUES (NEWID(), 'BS-E2', @p0, N'海运费', @p1, 'USD', 1234, 1, N'测试客户'), (NEWID(), 'BS-E2', NEWID(), N'港杂费', @p1, 'RMB', 321, 1, N'测试客户')", fee, billno);

            var job = new MvcJob("MvcShipping/RptChFeeInvoiceDutyFree");
            // The invoice screen's GetDataListSQL, filtered by INVOICENO with an empty printstr,
            // supplies the whole query handed to the export.
            string sheet = Export(job.Web, "RptChFeeInvoiceDutyFreeIndex", "RptChFeeInvoiceDutyFree", Query(job.Call("GetDataListSQL", "condition", "INVOICENO='" + billno + "'", "printstr", "")));
            Assert.Contains(billno, sheet);
            Assert.Contains("1234", sheet);
            Assert.Contains("321", sheet);
        }

        [Fact]
        public void TheStockTakeExportIsASheetOfTheLotsInOutAndLeft()
        {
            // a lot of 10 entered on the warehouse screen, 4 of it issued
            string bl = WebSession.Unique("E2S"), outno = WebSession.Unique("E2O", 20);
            var wms = new MvcJob("MvcShipping/WMS");
            // Saves a lot of 10 with stock 10 and no detail or rate lines; the regex takes the
            // first GID in the reply, used as the lot's id.
            string lot = System.Text.RegularExpressions.Regex.Match(wms.Call("Save", "opstatus", "add", "WMSINBody", "[]", "WMSINBodyDel", "[]", "WMSRATEBody", "[]", "WMSRATEBodyDel", "[]",
                "data", "{\"GID\":\"\",\"WMSDATE\":\"2026-04-01\",\"CUSTOMERNAME\":\"E2库存客户\",\"STORAGENAME\":\"E2仓\",\"GOODSNAME\":\"冻虾\",\"GOODSRKSL\":10,\"GOODSSTOCK\":10,\"GOODSPACKSTOCK\":0,\"ASSOCIATEDNO\":\"\",\"BLNO\":\"" + bl + "\",\"CORPID\":\"C0000000-0000-0000-0000-000000000001\"}"),
                "\"GID\":\\s*\"([^\"]*)").Groups[1].Value;
            // Issues 4 from the lot: the detail line's INBSNO is the lot's GID, with a fresh line
            // GID and OUTBSNO "*".
            Assert.Contains("\"Success\": true", wms.Call("SaveWMSOUT", "opstatus", "add", "WMSOUTDetailBodyDel", "[]",
                "data", "{\"GID\":\"\",\"BSNO\":\"" + outno + "\",\"ASSOCIATEDNO\":\"\",\"INGIDNEW\":\"\",\"ISCHANGE\":\"False\",\"DODATE\":\"2026-04-10\",\"CUSTOMERNAME\":\"E2库存客户\"}",
                "WMSOUTDetailBody", "[{\"GID\":\"" + Guid.NewGuid() + "\",\"INBSNO\":\"" + lot + "\",\"OUTBSNO\":\"*\",\"CUSTOMERNAME\":\"E2库存客户\",\"GOODSNAME\":\"冻虾\",\"GOODSPFSL\":4,\"GOODSPACKPFSL\":0,\"TRUCKNO\":\"鲁E2\",\"STARTBILLINGDATE\":\"2026-04-01\",\"ENDBILLINGDATE\":\"2026-04-10\",\"ENDBILLINGDATEAP\":\"2026-04-10\"}]"));

            // the OA stock report's export: condition1 filters the lot tables (wms, and wms_in joined to wms, where a bare BLNO is
            // ambiguous), condition2 and condition4 the issues counted in the period and in all, condition3 the lots' rows
            var web = WebSession.Admin();
            // Opening the report screen only has to render its form; the export is fetched
            // separately below.
            Assert.Contains("<form", web.Get("OA/RptWms/RptVwWmsStocktakeIndex"));
            // Only condition3 carries a filter, the lot's BLNO; the other conditions are sent
            // empty.
            string sheet = web.Get("Reports/RptExport.aspx?handle=RptVwWmsStocktakeIndex&formname=RptVwWmsStocktake&condition1=&condition2=&condition3=" + Uri.EscapeDataString("BLNO='" + bl + "'") + "&condition4=");
            // A reply starting with '<' would be an HTML page rather than the sheet.
            Assert.False(sheet.TrimStart().StartsWith("<"));
            sheet = sheet.Substring(0, sheet.IndexOf("<!DOCTYPE", StringComparison.OrdinalIgnoreCase));
            Assert.Contains(bl, sheet);
            // in 10, out 4, left 6
            Assert.Contains("10.0000", sheet);
            Assert.Contains("4.0000", sheet);
            Assert.Contains("6.0000", sheet);
        }

        [Fact]
        public void TheCashierExportsAreSheetsOfTheBankJournalAndItsDaysAndMonthsBalances()
        {
            // a cashier set enabled on its screen, a bank account opened with 500, and 1000 entered on the bank journal's screen
            var journal = new MvcJob("MvcShipping/MsCtBankJournal");
            FinanceSet(journal);
            // The newest undeleted ledger set, ordered by STARTMONTH, is the one the cashier set
            // is linked to.
            string cw = Convert.ToString(WebSession.Scalar("SELECT TOP 1 GID FROM cw_design_startusing WHERE ISDELETE = 0 ORDER BY STARTMONTH DESC"));
            // Saves a cashier set tied to that ledger set through STARTGID, starting 2024-01 and
            // not yet enabled.
            journal.Web.Post("MvcShipping/MsCtDesignStartusing/Save", new Dictionary<string, string> { { "body", "[{\"GID\":\"*\",\"STARTMONTH\":\"2024-01-01\",\"STARTGID\":\"" + cw + "\",\"ISENABLE\":false}]" } });
            // Picks the newest cashier set of that ledger set by CREATETIME, which is the row just
            // saved.
            string ct = Convert.ToString(WebSession.Scalar("SELECT TOP 1 GID FROM ct_design_startusing WHERE STARTGID = @p0 AND ISDELETE = 0 ORDER BY CREATETIME DESC", cw));
            // Enabling goes through the screen's onISENABLE action, which must answer Success
            // true.
            Assert.Contains("\"Success\": true", journal.Web.Post("MvcShipping/MsCtDesignStartusing/onISENABLE", new Dictionary<string, string> { { "data", "{\"GID\":\"" + ct + "\"}" } }));
            string accid = WebSession.Unique("1002", 12), acc = Account(accid, "工商银行", "借", "ZC", "资产"), billno = WebSession.Unique("JE");
            // An opening ledger row for 2024-01-01, flagged IsInitialEntry 1 and tied to the
            // account and cashier set, carries 500 in its year and last-balance columns.
            WebSession.Execute("INSERT INTO ct_genleg_accitems (GID, [YEAR], [MONTH], [DAY], LINKGID, CURRENCY, AMTYEARDR, AMTYEARCR, AMTYEARBLC, AMTDR, AMTCR, AMTBLC, AMTLASTDR, AMTLASTCR, AMTLASTBLC, "
                + "FCYYEARDR, FCYYEARCR, FCYYEARBLC, FCYDR, FCYCR, FCYBLC, FCYLASTDR, FCYLASTCR, FCYLASTBLC, QTYYEARDR, QTYYEARCR, QTYYEARBLC, QTYDR, QTYCR, QTYBLC, QTYLASTDR, QTYLASTCR, QTYLASTBLC, IsInitialEntry, ACCDATE, STARTGID) "
                + "VALUES (NEWID(), '2024', '01', '01', @p0, 'RMB', 500, 0, 500, 0, 0, 0, 500, 0, 500, 0, 0, 0, 0, 0, 0, 0, 0, 0, 500, 0, 500, 0, 0, 0, 500, 0, 500, 1, '2024-01', @p1)", acc, ct);
            // The matching initial balance row puts the same 500 into its day-journal and
            // bank-journal balance columns.
            WebSession.Execute("INSERT INTO ct_initial_balance (GID, ACCGID, CURRENCY, STARTGID, QTYYEARBLC_D, AMTYEARBLC_D, QTYYEARCR_D, QTYYEARDR_D, QTYYEARBLC_DH, QTYYEARBLC_B, QTYYEARDR_B, QTYYEARCR_B, QTYYEARBLC_BH) "
                + "VALUES (NEWID(), @p0, 'RMB', @p1, 500, 500, 0, 0, 500, 500, 0, 0, 500)", acc, ct);
            // Enters a 1000 debit on 2024-01-05 on the bank journal screen, under a bill number
            // the unmatched-entries sheet is checked for.
            Assert.Contains("\"Success\": true", journal.Call("SaveEdit", "body", "[{\"GID\":\"*\",\"ISINITIAL\":false,\"ACCGID\":\"" + acc + "\",\"FCYNO\":\"RMB\",\"VOUDATE\":\"2024-01-05\",\"ACCDATE\":\"2024-01\",\"SETTLETYPE\":0,"
                + "\"BILLNO\":\"" + billno + "\",\"SVOUDATE\":\"2024-01-05\",\"DC\":\"借\",\"DR\":1000,\"CR\":0,\"FCYEXRATE\":1,\"EXPLAN\":\"货款\",\"ENTERED\":\"管理员\",\"FENTRYID\":0}]"));
            var web = journal.Web;

            // the unmatched entries' export (RptCtBankJSChecking): the journal's side, by the account's filter
            string unmatched = web.Get("Reports/RptExport.aspx?handle=RptCtBankJSCheckingIndex&formname=RptCtBankJSChecking&condition1=" + Uri.EscapeDataString("ACCGID='" + acc + "' and FCYNO='RMB'") + "&condition2=" + Uri.EscapeDataString("银行日记账"));
            unmatched = unmatched.Substring(0, unmatched.IndexOf("<!DOCTYPE", StringComparison.OrdinalIgnoreCase));
            Assert.Contains(billno, unmatched);
            Assert.Contains("1000.0000", unmatched);

            // the day's ledger (RptCtGenlegAccitems): the day, the account, the currency; and the months' ledger from month to month
            string day = web.Get("Reports/RptExport.aspx?handle=RptCtGenlegAccitemsIndex&formname=RptCtGenlegAccitems&condition1=2024-01-05&condition2=" + accid + "&condition3=RMB");
            day = day.Substring(0, day.IndexOf("<!DOCTYPE", StringComparison.OrdinalIgnoreCase));
            Assert.Contains(accid, day);
            Assert.Contains("1500.0000", day);
            // From month 2024-01 to month 2024-01 the monthly ledger reaches the same 1500.0000.
            string months = web.Get("Reports/RptExport.aspx?handle=RptCtGenlegAccitemsMonthIndex&formname=RptCtGenlegAccitemsMonth&condition1=2024-01&condition2=2024-01&condition3=" + accid + "&condition4=RMB");
            months = months.Substring(0, months.IndexOf("<!DOCTYPE", StringComparison.OrdinalIgnoreCase));
            Assert.Contains(accid, months);
            Assert.Contains("1500.0000", months);
        }

        [Fact]
        public void TheOutboundFormsLookupsFindTheLotsNumbersTheImportBillsCustomerAndTheStorageFee()
        {
            // a lot entered on the warehouse screen with its customs and permit numbers and its rates: 5 free days, then 2 a day
            string customno = WebSession.Unique("BG"), bztchno = WebSession.Unique("BZ"), mbl = WebSession.Unique("MBE2");
            var wms = new MvcJob("MvcShipping/WMS");
            // The lot line's GID is chosen here so the cubic-metre grid source can later be asked
            // by it.
            string line = Guid.NewGuid().ToString();
            // The first rate grade has scale 5 at price 0, the free days; the second has scale 999
            // at price 2 per day.
            string lot = System.Text.RegularExpressions.Regex.Match(wms.Call("Save", "opstatus", "add", "WMSINBodyDel", "[]", "WMSRATEBodyDel", "[]",
                "WMSINBody", "[{\"GID\":\"" + line + "\",\"ASSOCIATEDNO\":\"*\",\"GOODSNAME\":\"冻虾\",\"GOODSPACK\":\"10\",\"DODATE\":\"2026-04-01\"}]",
                "WMSRATEBody", "[{\"GID\":\"" + Guid.NewGuid() + "\",\"BSNO\":\"\",\"FEETYPE\":1,\"FEEGRADE\":1,\"FEESCALE\":5,\"FEEPRICE\":0,\"ADDPRICE\":0,\"CAPPRICE\":0,\"FEEUNIT\":\"天\"},"
                + "{\"GID\":\"" + Guid.NewGuid() + "\",\"BSNO\":\"\",\"FEETYPE\":1,\"FEEGRADE\":2,\"FEESCALE\":999,\"FEEPRICE\":2,\"ADDPRICE\":0,\"CAPPRICE\":0,\"FEEUNIT\":\"天\"}]",
                "data", "{\"GID\":\"\",\"WMSDATE\":\"2026-04-01\",\"CUSTOMERNAME\":\"E2货主\",\"STORAGENAME\":\"E2仓\",\"GOODSNAME\":\"冻虾\",\"GOODSRKSL\":10,\"GOODSSTOCK\":10,\"GOODSPACKSTOCK\":0,\"ASSOCIATEDNO\":\"\",\"BLNO\":\"" + mbl + "\","
                + "\"CUSTOMNO\":\"" + customno + "\",\"BZTCHNO\":\"" + bztchno + "\",\"CORPID\":\"C0000000-0000-0000-0000-000000000001\"}"),
                "\"GID\":\\s*\"([^\"]*)").Groups[1].Value;
            // Both rate lines are stored with the lot's GID as their BSNO.
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM wms_rate WHERE BSNO = @p0", lot)));
            // the sea import bill that the goods came on (the import screens' own tests enter such bills)
            WebSession.Execute("INSERT INTO op_zenmerio (BSNO, MASTERNO, CUSTNO, CUSTOMERNAME, MBLNO, APPROVENO, BSSTATUS, CORPID) VALUES (@p0, @p0, @p0, N'E2进口客户', @p1, 'SJ-E2', 1, 'C0000000-0000-0000-0000-000000000001')", WebSession.Unique("ZE2"), mbl);

            var web = wms.Web;
            // The outbound form's markup refers to the grid source whose handles are called below.
            Assert.Contains("WmsRateGridSource.aspx", web.Get("ZenmerioFee/WmsOutEdit.aspx"));
            const string Grid = "ZenmerioFee/WmsRateGridSource.aspx?handle=";
            Assert.Equal(customno, web.Data(Grid + "getCustomno&id=" + lot));
            Assert.Equal(bztchno, web.Data(Grid + "getBztchno&id=" + lot));
            Assert.Equal("E2进口客户", web.Data(Grid + "getoutcustomer&mblnonew=" + mbl));
            Assert.Equal("SJ-E2", web.Data(Grid + "getinspectionno&mblnonew=" + mbl));
            // 4 going out after 10 days: 5 free days, then 5 days at 2
            Assert.Equal("{wmsfee:[{bsno:\"" + lot + "\",\"jsdays\":\"5\",\"totaloutfee\":\"40.0000\"}]}", web.Data(Grid + "getWmsFeeAndFeeDays&bsno=" + lot + "&outnums=4&feedays=10"));
            // a lot not taken in through an import change has no locked lot behind it
            Assert.Equal("0", web.Data(Grid + "getiswmsin&gids=" + lot));
            // the LCL and the cubic-metre outbound forms ask their own grid sources the same (the latter by the lot's line)
            Assert.Equal("{wmsfee:[{bsno:\"" + lot + "\",\"jsdays\":\"5\",\"totaloutfee\":\"40.0000\"}]}", web.Data("ZenmerioInfoLCL/WmsRateLCLGridSource.aspx?handle=getWmsFeeAndFeeDays&bsno=" + lot + "&outnums=4&feedays=10"));
            Assert.Equal("0", web.Data("ZenmerioInfoLCL/WmsRateLCLGridSource.aspx?handle=getiswmsin&gids=" + lot));
            // The cubic-metre grid source looks up the customs number by the lot's line GID
            // instead of the lot's GID.
            Assert.Equal(customno, web.Data("ZenmerioFee/WmsOutEditCBMGridSource.aspx?handle=getCustomno&id=" + line));
            Assert.Equal("0", web.Data("ZenmerioFee/WmsOutEditCBMGridSource.aspx?handle=getiswmsin&gids=" + lot));
            // an owner typed on the form (the goods' new owner) is added to the clients once, coded by its name's initials
            string owner = WebSession.Unique("转移");
            // The first call's reply is not checked; only the client row it writes is.
            web.Data(Grid + "setaddclient&client=" + Uri.EscapeDataString(owner));
            Assert.StartsWith("ZY", Convert.ToString(WebSession.Scalar("SELECT CODENAME FROM info_client WHERE SHORTNAME = @p0", owner)));
            // Adding the same owner again answers "0", and the count below confirms no second row
            // was written.
            Assert.Equal("0", web.Data(Grid + "setaddclient&client=" + Uri.EscapeDataString(owner)));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM info_client WHERE SHORTNAME = @p0", owner)));
        }

        /// <summary>A lot entered on the warehouse screen for a business bill: its GID.</summary>
        static string Lot(MvcJob wms, string associatedno, string day, int quantity, int packs)
        {
            // The lot has no detail or rate lines and no BLNO; its quantity fills GOODSRKSL and
            // GOODSSTOCK, its packs GOODSPACK and GOODSPACKSTOCK.
            string saved = wms.Call("Save", "opstatus", "add", "WMSINBody", "[]", "WMSINBodyDel", "[]", "WMSRATEBody", "[]", "WMSRATEBodyDel", "[]",
                "data", "{\"GID\":\"\",\"WMSDATE\":\"" + day + "\",\"CUSTOMERNAME\":\"E2货主\",\"STORAGENAME\":\"E2仓\",\"GOODSNAME\":\"纸浆\",\"GOODSRKSL\":" + quantity + ",\"GOODSSTOCK\":" + quantity
                + ",\"GOODSPACK\":" + packs + ",\"GOODSPACKSTOCK\":" + packs + ",\"ASSOCIATEDNO\":\"" + associatedno + "\",\"BLNO\":\"\",\"CORPID\":\"C0000000-0000-0000-0000-000000000001\"}");
            Assert.Contains("\"Success\": true", saved);
            // The GID is taken only after Success is asserted, from the first GID in the reply.
            return System.Text.RegularExpressions.Regex.Match(saved, "\"GID\":\\s*\"([^\"]*)").Groups[1].Value;
        }

        [Fact]
        public void TheImportWarehouseListsSumTheirShownPage()
        {
            // two lots of an import bill and two of an LCL import bill, entered on the warehouse screen on two days
            var wms = new MvcJob("MvcShipping/WMS");
            string bsno = WebSession.Unique("SI"), lcl = WebSession.Unique("topseailcl");
            // The lots of 2026-10-03 are the newest of each bill, so they fill page 1 when a page
            // holds one row.
            Lot(wms, bsno, "2026-10-02", 10, 3);
            Lot(wms, bsno, "2026-10-03", 5, 2);
            Lot(wms, lcl, "2026-10-02", 7, 1);
            Lot(wms, lcl, "2026-10-03", 4, 6);
            var web = wms.Web;

            // the list's page sums (getfpk2): the newest lot on page 1 of one row, the other on page 2; the whole list on a page of 30
            string Sums(string grid, int page, int rows) => string.Join(",", web.Data(grid + "&cur_page=" + page + "&show_page=" + rows + "&handle=getfpk2").Split(',').Skip(2));
            string import = "ZenmerioInfo/WmsListGridSource.aspx?associatedno=" + bsno;
            // Page 1 of one row is the 2026-10-03 lot: 2 packs, quantity 5.
            Assert.Equal("2.0000,5.0000", Sums(import, 1, 1));
            // Page 2 is the older lot, 3 packs and 10; a page of 30 holds both, 3 + 2 = 5 packs
            // and 10 + 5 = 15.
            Assert.Equal("3.0000,10.0000", Sums(import, 2, 1));
            Assert.Equal("5.0000,15.0000", Sums(import, 1, 30));
            string lclList = "ZenmerioInfoLCL/WmsLCLListGridData.aspx?associatedno=" + lcl;
            // The LCL list pages the same way: its newest lot has 6 packs and 4, the older 1 pack
            // and 7.
            Assert.Equal("6.0000,4.0000", Sums(lclList, 1, 1));
            Assert.Equal("1.0000,7.0000", Sums(lclList, 2, 1));
        }

        [Fact]
        public void ASeaImportBillsFormAddsAHouseBillUnderItACopyAndANewBill()
        {
            var web = WebSession.Admin();
            string mblno = WebSession.Unique("MBH"), hbl = WebSession.Unique("HB"), copy = WebSession.Unique("MBC");
            const string Add = "ZenmerioInfo/SeaImportInfo.aspx?handle=add";
            // hdEnter 0 submits the add form; the master bill number is what the new BSNO is
            // looked up by, and KGS 1200 is what the copy must keep.
            web.PostBack(Add, web.Get(Add), "", new Dictionary<string, string> { { "hdEnter", "0" }, { "tbMBLNO", mblno }, { "tbKGS", "1200" } });
            string bsno = (string)WebSession.Scalar("SELECT BSNO FROM op_zenmerio WHERE MBLNO = @p0", mblno);
            string edit = "ZenmerioInfo/SeaImportInfo.aspx?handle=edit&id=" + bsno;

            // the house bill button: a new bill under the master, numbered after the master's bills
            string house = web.PostBack(edit, web.Get(edit), "", new Dictionary<string, string> { { "ibAddHblno.x", "1" }, { "ibAddHblno.y", "1" } });
            Assert.Contains("value=\"addhblno\"", house);
            // The returned form is in addhblno mode with the master's number followed by -1
            // already filled in.
            Assert.Contains("value=\"" + mblno + "-1\"", house);
            // The house bill form is posted from the markup the button returned, so it stays in
            // addhblno mode.
            web.PostBack(edit, house, "", new Dictionary<string, string> { { "hdEnter", "0" }, { "tbMBLNO", mblno + "-1" }, { "tbHBLNO", hbl } });
            // The house bill points at the master through PARENTID and sits at LEVELS 1.
            Assert.Equal(bsno, WebSession.Scalar("SELECT PARENTID FROM op_zenmerio WHERE HBLNO = @p0", hbl));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT LEVELS FROM op_zenmerio WHERE HBLNO = @p0", hbl)));

            // the copy button keeps the bill's fields for a new bill; the add button clears them
            string full = web.PostBack(edit, web.Get(edit), "", new Dictionary<string, string> { { "ibFullAdd.x", "1" }, { "ibFullAdd.y", "1" } });
            Assert.Contains("value=\"addfull\"", full);
            web.PostBack(edit, full, "", new Dictionary<string, string> { { "hdEnter", "0" }, { "tbMBLNO", copy } });
            // The copy keeps the master's KGS of 1200 but is saved under a new BSNO.
            Assert.Equal(1200m, Convert.ToDecimal(WebSession.Scalar("SELECT KGS FROM op_zenmerio WHERE MBLNO = @p0", copy)));
            Assert.NotEqual(bsno, WebSession.Scalar("SELECT BSNO FROM op_zenmerio WHERE MBLNO = @p0", copy));
            // the copy is no house bill of its own, so it can be deleted
            string copyEdit = "ZenmerioInfo/SeaImportInfo.aspx?handle=edit&id=" + WebSession.Scalar("SELECT BSNO FROM op_zenmerio WHERE MBLNO = @p0", copy);
            // The copy's BSNO is read again to open its own edit page before its delete button is
            // posted.
            web.PostBack(copyEdit, web.Get(copyEdit), "", new Dictionary<string, string> { { "ibDel.x", "1" }, { "ibDel.y", "1" } });
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_zenmerio WHERE MBLNO = @p0", copy)));
            string blank = web.PostBack(edit, web.Get(edit), "", new Dictionary<string, string> { { "ibAdd.x", "1" }, { "ibAdd.y", "1" } });
            // The add button returns the form in add mode without the master's bill number.
            Assert.Contains("value=\"add\"", blank);
            Assert.DoesNotContain("value=\"" + mblno + "\"", blank);
        }

        [Fact]
        public void AQuotationsFormOffersTheContainerKindsFindsItsFeesAndDeletesOne()
        {
            var web = WebSession.Admin();
            string name = WebSession.Unique("报价"), client = "InfoClient" + Guid.NewGuid().ToString("N");
            // The client row is inserted directly, and its GID is passed to the quotation form as
            // clientgid.
            WebSession.Execute("INSERT INTO crm_info_client (GID, ISJHCU, CODENAME, SHORTNAME, DESCRIPTION, SALE, OPNAME, OPTIME) VALUES (@p0, 0, @p1, @p1, N'报价客户有限公司', N'', N'管理员', GETDATE())", client, name);
            string add = "CRM/CRMClientQuotationInfo.aspx?handle=add&clientgid=" + client;
            // A quotation with one 20GP container fee at 1200, sent as JSON in recvContainer
            // alongside the form fields and h_post 1.
            web.PostBack(add, web.Get(add), "", new Dictionary<string, string> {
                { "hd_comboSALE", "管理员" }, { "tbQUOTATIONDATE", "2026-04-02" }, { "hd_comboPORTLOAD", "QINGDAO" }, { "hd_comboPORTDISCHARGE", "HAMBURG" }, { "tbGOODSNAME", "TOYS" }, { "h_post", "1" },
                { "recvContainer", "{\"rows\":[{\"id\":\"\",\"fname\":\"OCEAN\",\"cust\":\"COSCO\",\"unit\":\"20GP\",\"price\":\"1200\",\"remark\":\"\"}]}" } });
            // The quotation is found by its client and its fee row by LINKGID; an empty fee GID
            // would mean the container row was not saved.
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM crm_quotation WHERE CLIENTGID = @p0", client));
            string fee = Convert.ToString(WebSession.Scalar("SELECT GID FROM crm_quotation_detail WHERE LINKGID = @p0", gid));
            Assert.NotEqual("", fee);

            const string Grid = "CRM/CRMClientQuotationListGridSource.aspx?";
            // The container kinds list includes 20GP with num 20.
            Assert.Contains("{name:\"20GP\",num:20}", web.Data(Grid + "handle=getctn"));
            Assert.Equal("1", web.Data(Grid + "handle=exist&type=1&linkgid=" + gid));
            // Deleting the fee by its GID answers "1", after which neither the detail row nor its
            // OCEAN cell remains.
            Assert.Equal("1", web.Data(Grid + "handle=delete&feegid=" + fee));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM crm_quotation_detail WHERE GID = @p0", fee)));
            Assert.DoesNotContain("OCEAN", web.Data(Grid + "handle=cells&type=1&linkgid=" + gid));
        }

        [Fact]
        public void AWarehouseFeeRowIsRecoveredAndDeletedOnItsGrid()
        {
            // a month's fee row saved on the warehouse fee screen
            var web = WebSession.Admin();
            string gid = Guid.NewGuid().ToString(), client = WebSession.Unique("仓储客户");
            // The fee row is posted as JSON whose $type entries name the model types; PriteVikFee1
            // carries the GID used to find, recover and delete the row.
            string json = "{\"$type\":\"CalbeRo.Models.JsonPriteVikFeeGroupEntity, CalbeRo\",\"JsonPriteVikFeeEntities\":[{\"$type\":\"CalbeRo.Models.JsonPriteVikFeeEntity, CalbeRo\","
                + "\"PriteVikFee1\":\"" + gid + "\",\"PriteVikFee2\":\"" + client + "\",\"PriteVikFee3\":\"一号仓\",\"PriteVikFee4\":\"A区\",\"PriteVikFee5\":\"2.5\",\"PriteVikFee6\":\"100\","
                + "\"PriteVikFee7\":\"250\",\"PriteVikFee8\":\"面积\",\"PriteVikFee9\":\"月租\"}]}";
            // The year and month drop-downs set the month the row is saved under.
            web.PostBack("PRITEVIK/PriteVikFee.aspx", web.Get("PRITEVIK/PriteVikFee.aspx"), "", new Dictionary<string, string> { { "recvContainer", json }, { "ddlFEEYEAR", "2024" }, { "ddlFEEMONTH", "06" } });
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM wms_fee WHERE GID = @p0", gid)));

            // the row's undo (recover) gives back its saved cells; delete removes it
            const string Grid = "PRITEVIK/PriteVikFeeGridSource.aspx";
            // Recover returns the saved cells comma-separated with a 0 after the GID, the three
            // numbers with four decimals and a trailing flag.
            Assert.Equal(gid + ",0," + client + ",一号仓,A区,2.5000,100.0000,250.0000,面积,月租,否", web.Data(Grid + "?read=recover&gid=" + gid));
            Assert.Equal("1", web.Data(Grid + "?read=delete&gid=" + gid));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM wms_fee WHERE GID = @p0", gid)));
            // Once the row is deleted, recover answers "-3".
            Assert.Equal("-3", web.Data(Grid + "?read=recover&gid=" + gid));
        }

        [Fact]
        public void TheImportFeeServiceCountsABillsFeesByKindTellsWhetherItsFeesAreLockedAndAFeeIsSentToAudit()
        {
            var web = WebSession.Admin();
            string mblno = WebSession.Unique("MBF");
            const string Add = "ZenmerioInfo/SeaImportInfo.aspx?handle=add";
            // The bill is entered through its own form so that the service handles find a real
            // BSNO.
            web.PostBack(Add, web.Get(Add), "", new Dictionary<string, string> { { "hdEnter", "0" }, { "tbMBLNO", mblno } });
            string bsno = (string)WebSession.Scalar("SELECT BSNO FROM op_zenmerio WHERE MBLNO = @p0", mblno);
            // two charges and a cost of the bill (as its fee grid saves them)
            const string Fee = "INSERT INTO ch_fee (GId, BsNo, FeeType, FeeName, CustomerName, Unit, UnitPrice, Quantity, Amount, Currency, ExChangerate, FeeStatus, EnterOperator) VALUES (NEWID(), @p0, @p1, @p2, N'进口客户', N'票', 300, 1, 300, 'RMB', 1, 1, N'管理员')";
            WebSession.Execute(Fee, bsno, 1, "换单费");
            WebSession.Execute(Fee, bsno, 1, "港杂费");
            WebSession.Execute(Fee, bsno, 2, "运费");

            const string Service = "ZenmerioFee/ZenmerioFeeService.aspx?handle=";
            // Two fees are of type 1 and one of type 2, so the counts are 2 and 1.
            Assert.Equal("2", web.Data(Service + "getfeepage&feetype=1&bsno=" + bsno));
            Assert.Equal("1", web.Data(Service + "getfeepage&feetype=2&bsno=" + bsno));
            // With the bill's fee status untouched, checkopstatus reports opstatus 1 and feestatus
            // 1.
            Assert.Equal("{\"valid\":[{\"opstatus\":1,\"feestatus\":1}]}", web.Data(Service + "checkopstatus&bsno=" + bsno));
            // a fee sent to audit where the company has no import fee audit flow is audited at once (10), and not sent twice (-1)
            const string Audit = "AuditProcess/AuditService.aspx?oplb=op_Zenmerio&handle=";
            // The type-2 fee is the only one of its kind, so the scalar picks it.
            string fee = Convert.ToString(WebSession.Scalar("SELECT GId FROM ch_fee WHERE BsNo = @p0 AND FeeType = 2", bsno));
            // Before the audit call the fee has no pending change and no audit history, both
            // answering "0".
            Assert.Equal("0", web.Data(Audit + "existmodify&id=" + fee));
            Assert.Equal("0", web.Data(Audit + "history&id=" + fee));
            Assert.Equal("10", web.Data(Audit + "audit&id=" + fee));
            // The first audit answers "10" and leaves the fee's FeeStatus at 0.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT FeeStatus FROM ch_fee WHERE GId = @p0", fee)));
            // Sending the same fee again answers "-1".
            Assert.Equal("-1", web.Data(Audit + "audit&id=" + fee));
            // Setting the bill's FEESTATUS to 1 directly makes checkopstatus report feestatus -1.
            WebSession.Execute("UPDATE op_zenmerio SET FEESTATUS = 1 WHERE BSNO = @p0", bsno);
            Assert.Equal("{\"valid\":[{\"opstatus\":1,\"feestatus\":-1}]}", web.Data(Service + "checkopstatus&bsno=" + bsno));
        }

        [Fact]
        public void AContactIsDeletedFromTheContactListAndAnotherIsAddedFromAContactsForm()
        {
            var web = WebSession.Admin();
            string client = "InfoClient" + Guid.NewGuid().ToString("N"), name = WebSession.Unique("王"), other = WebSession.Unique("李");
            WebSession.Execute("INSERT INTO crm_info_client (GID, ISJHCU, CODENAME, SHORTNAME, DESCRIPTION, SALE, OPNAME, OPTIME) VALUES (@p0, 0, @p1, @p1, N'联系客户有限公司', N'管理员', N'管理员', GETDATE())", client, WebSession.Unique("联系"));
            string add = "CRM/CRMClientContactInfo.aspx?handle=add&LINKID=" + client;
            // The contact is tied to the client through the LINKID passed in the add address.
            web.PostBack(add, web.Get(add), "", new Dictionary<string, string> { { "tbSHOWNAME", name }, { "tbJOB", "经理" }, { "btnEnter.x", "1" }, { "btnEnter.y", "1" } });
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM info_client_contact WHERE LINKID = @p0 AND SHOWNAME = @p1", client, name));
            Assert.NotEqual("", gid);

            // the contact form's add button: a blank form for a new contact of the same client
            string edit = "CRM/CRMClientContactInfo.aspx?handle=edit&id=" + gid;
            // The add button on an existing contact's edit page returns a form without that
            // contact's name.
            string blank = web.PostBack(edit, web.Get(edit), "", new Dictionary<string, string> { { "ibAdd.x", "1" }, { "ibAdd.y", "1" } });
            Assert.DoesNotContain("value=\"" + name + "\"", blank);
            // Saving the blank form from its returned markup creates a second contact under the
            // same client.
            web.PostBack(edit, blank, "", new Dictionary<string, string> { { "tbSHOWNAME", other }, { "btnEnter.x", "1" }, { "btnEnter.y", "1" } });
            Assert.Equal(client, WebSession.Scalar("SELECT LINKID FROM info_client_contact WHERE SHOWNAME = @p0", other));
            // The first contact keeps its name, so the add did not overwrite it.
            Assert.Equal(name, WebSession.Scalar("SELECT SHOWNAME FROM info_client_contact WHERE GID = @p0", gid));

            // the contact list's delete button, on the chosen row
            const string List = "CRM/CRMClientContactList.aspx";
            // hid_id carries the chosen row's GID for the list's delete button.
            web.PostBack(List, web.Get(List), "", new Dictionary<string, string> { { "hid_id", gid }, { "btDel", "Del" } });
            // Delete only sets ISDELETED, so the row is still found by its GID.
            Assert.True(Convert.ToBoolean(WebSession.Scalar("SELECT ISDELETED FROM info_client_contact WHERE GID = @p0", gid)));
            // ISNULL reads a null flag on the other contact as not deleted.
            Assert.False(Convert.ToBoolean(WebSession.Scalar("SELECT ISNULL(ISDELETED, 0) FROM info_client_contact WHERE SHOWNAME = @p0", other)));
        }

        [Fact]
        public void ABulkBusinessesCheckedContainerIsDeletedFromItsGrid()
        {
            // a bulk business entered on its form, with one container saved on its grid
            var web = WebSession.Admin();
            string mblno = WebSession.Unique("BULK"), cntrno = WebSession.Unique("TGHU", 11);
            const string Add = "BrinolorInfo/Opsean.aspx?handle=add";
            // The bulk business form is saved through its save-and-new image button, with weight,
            // measurement and the direct radio button set.
            web.PostBack(Add, web.Get(Add), "", new Dictionary<string, string> { { "txt_mblNu", mblno }, { "txt_voyNu", "V1" }, { "txt_etdTime", "2026-05-01" },
                { "txt_grossWeight", "12.5" }, { "dro_grossWeight", "KGS" }, { "txt_measurement", "3" }, { "dro_measruement", "CBM" }, { "radbtn_direct", "radbtn_direct" }, { "img_btnSaveNew.x", "1" }, { "img_btnSaveNew.y", "1" } });
            string bsno = (string)WebSession.Scalar("SELECT BSNO FROM op_brinolor WHERE MBLNO = @p0", mblno);
            string edit = "BrinolorInfo/Opsean.aspx?handle=edit&id=" + bsno;
            // The add container button returns the edit page with a new editable row in the
            // container grid.
            string page = web.PostBack(edit, web.Get(edit), "", new Dictionary<string, string> { { "img_addnewcont.x", "1" }, { "img_addnewcont.y", "1" } });
            // ctl02 is the grid's first data row; lbSave is posted as the event target with that
            // row's fields.
            Assert.Contains("操作成功", web.PostBack(edit, page, "gridviewContainer$ctl02$lbSave", new Dictionary<string, string> { { "gridviewContainer$ctl02$txt_ctnnum", "1" },
                { "gridviewContainer$ctl02$txt_cntrno", cntrno }, { "gridviewContainer$ctl02$txt_sealno", "S1" }, { "gridviewContainer$ctl02$txt_pkgs", "10" }, { "gridviewContainer$ctl02$txt_kgs", "1000" },
                { "gridviewContainer$ctl02$txt_tareweight", "2200" }, { "gridviewContainer$ctl02$txt_cbm", "30" }, { "gridviewContainer$ctl02$txt_remark", "" } }));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_ctn WHERE BSNO = @p0", bsno)));

            // the delete button with no container checked says so; with the container checked it deletes it
            page = web.Get(edit);
            Assert.Contains("您没有选择要删除项", web.PostBack(edit, page, "", new Dictionary<string, string> { { "Img_deleContain.x", "1" }, { "Img_deleContain.y", "1" } }));
            // Checking the first row's box lets the same delete button remove the container, while
            // the bulk business itself stays.
            Assert.Contains("操作成功", web.PostBack(edit, web.Get(edit), "", new Dictionary<string, string> { { "gridviewContainer$ctl02$checkitems", "on" }, { "Img_deleContain.x", "1" }, { "Img_deleContain.y", "1" } }));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_ctn WHERE BSNO = @p0", bsno)));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_brinolor WHERE BSNO = @p0", bsno)));
        }

        [Fact]
        public void ALotsFormTakesItsFieldsFromTheImportBillOfAMasterBillNumberAndClearsThem()
        {
            // an import bill entered on its form
            var web = WebSession.Admin();
            string mblno = WebSession.Unique("MBW");
            const string Bill = "ZenmerioInfo/SeaImportInfo.aspx?handle=add";
            web.PostBack(Bill, web.Get(Bill), "", new Dictionary<string, string> { { "hdEnter", "0" }, { "tbMBLNO", mblno }, { "tbKGS", "1200" } });
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_zenmerio WHERE MBLNO = @p0", mblno)));

            // the lot form's find button (Button2) fills the lot from the bill of the master bill number typed; the clear button (Button1) empties it
            const string Add = "ZenmerioInfo/WmsInfo.aspx?handle=add";
            // Button2 is posted with the master bill number in txt_blno2 to fill the lot form from
            // that import bill.
            string found = web.PostBack(Add, web.Get(Add), "", new Dictionary<string, string> { { "txt_blno2", mblno }, { "Button2", "Button2" } });
            // The regex accepts the id and value attributes in either order.
            Assert.Matches("id=\"tbBLNO\"[^>]*value=\"" + mblno + "\"|value=\"" + mblno + "\"[^>]*id=\"tbBLNO\"", found);
            // Button1 is posted from the filled markup and must leave no field holding the number.
            string cleared = web.PostBack(Add, found, "", new Dictionary<string, string> { { "txt_blno2", mblno }, { "Button1", "Button1" } });
            Assert.DoesNotContain("value=\"" + mblno + "\"", cleared);
        }

        /// <summary>The query that a screen's data action answers with (its "Data").</summary>
        static string Query(string answer)
        {
            // Takes the string value of a Data, data, Datas, datas or totalCount key up to the
            // last quote followed by a comma or brace, with Singleline so a multi-line query still
            // matches; Regex.Unescape then turns the JSON escapes back into SQL text.
            string sql = System.Text.RegularExpressions.Regex.Unescape(System.Text.RegularExpressions.Regex.Match(answer, "\"(?:[Dd]atas?|totalCount)\": \"(.*)\"\\s*[,}]", System.Text.RegularExpressions.RegexOptions.Singleline).Groups[1].Value);
            // An empty result means no such key was found in the answer.
            Assert.NotEqual("", sql);
            return sql;
        }

        /// <summary>RptExport's sheet for a handle, handed the screen's whole query as condition1.</summary>
        static string Export(WebSession web, string handle, string form, string sql)
        {
            // The whole query goes escaped as condition1.
            string sheet = web.Get("Reports/RptExport.aspx?handle=" + handle + "&formname=" + form + "&condition1=" + Uri.EscapeDataString(sql));
            // A leading '<' means an HTML page came back instead of the sheet; the message shows
            // up to its first 400 characters.
            Assert.False(sheet.TrimStart().StartsWith("<"), sheet.Length > 400 ? sheet.Substring(0, 400) : sheet);
            // the page's own markup follows the sheet (it echoes the query in its form's address)
            int page = sheet.IndexOf("<!DOCTYPE", StringComparison.OrdinalIgnoreCase);
            // When no page markup follows, the whole reply is returned.
            return page >= 0 ? sheet.Substring(0, page) : sheet;
        }

        [Fact]
        public void TheLedgerAndTheDetailLedgerExportsAreSheetsOfTheQueriesTheirScreensGive()
        {
            string[] acc = AuditedIncome("2024-09-12", 813);

            // the general ledger: its screen asks GetDataListSQL for the query of what it lists, and hands it to the export
            var ledger = new MvcJob("MvcShipping/RptCwGL");
            // Filtering by LINKGID of the income account, with the month fragment appended through
            // ACCDATEbgn, yields a ledger of that account alone.
            string sheet = Export(ledger.Web, "RptCwGLIndex", "RptCwGL", Query(ledger.Call("GetDataListSQL", "condition", "LINKGID='" + acc[3] + "'",
                "ACCDATEbgn", " and ACCDATE='2024-09'", "ACCDATEend", "", "strCbHSKM", "", "strCURRENCY", "RMB")));
            Assert.Contains(acc[2], sheet);
            Assert.Contains("813.0000", sheet);
            // The bank code must not appear, since only the income account was queried.
            Assert.DoesNotContain(acc[0], sheet);

            // the detail ledger: its list fills the user's rows, GetDataListStr gives the query of them
            var detail = new MvcJob("MvcShipping/RptCwGLDetail");
            // Name/value pairs shared by the detail and multi-column ledgers: the month 2024-09,
            // RMB and the bank account's code.
            string[] query = { "condition", "ACCDATE>='2024-09' and ACCDATE<='2024-09'", "ACCDATEbgn", " and ACCDATE='2024-09'", "ACCDATEend", " and ACCDATE='2024-09'",
                "strCURRENCY", "RMB", "strACCID", acc[0], "strCustNAME", "", "strDeptName", "", "strSALE", "", "strITEMNAME", "" };
            // The list call adds paging and sType ahead of the shared query, and its bank row must
            // show DR 813.
            Assert.Contains("\"DR\": 813", detail.Call("GetDataList", new[] { "start", "0", "limit", "50", "sort", "", "sType", "0" }.Concat(query).ToArray()));
            // GetDataListStr takes the same query plus isPrint false and answers with the query
            // for the export.
            string rows = Export(detail.Web, "RptCwGLDetailIndex", "RptCwGLDetail", Query(detail.Call("GetDataListStr", query.Concat(new[] { "isPrint", "false" }).ToArray())));
            Assert.Contains("813.0000", rows);

            // the multi-column ledger: GetDataListSQL's query, and the account's columns that the screen shows (condition2)
            var columns = new MvcJob("MvcShipping/RptCwGLDetailColumn");
            // The multi-column ledger needs strSubjectAccount and acctype besides the shared
            // pairs.
            string[] colQuery = query.Concat(new[] { "strSubjectAccount", "", "acctype", "1" }).ToArray();
            // The row explained as the freight receipt must carry 813 in the column named after
            // the bank account and its debit side.
            Assert.Matches("\"EXPLAN\": \"收运费\"[^}]*\"银行存款借\": 813", columns.Call("GetDataList", new[] { "start", "0", "limit", "50", "sort", "" }.Concat(colQuery).ToArray()));
            // condition2 is the column list, beginning with a comma, that the sheet adds to its
            // query.
            string sheet2 = columns.Web.Get("Reports/RptExport.aspx?handle=RptCwGLDetailColumnIndex&formname=RptCwGLDetailColumn&condition1=" + Uri.EscapeDataString(Query(columns.Call("GetDataListSQL", colQuery)))
                + "&condition2=" + Uri.EscapeDataString(",[银行存款借]"));
            Assert.False(sheet2.TrimStart().StartsWith("<"));
            Assert.Contains("813.0000", sheet2.Substring(0, sheet2.IndexOf("<!DOCTYPE", StringComparison.OrdinalIgnoreCase)));
        }

        [Fact]
        public void TheStatementExportsAreSheetsOfTheFiguresTheirScreensShow()
        {
            string[] acc = AuditedIncome("2024-10-09", 427);
            const string Corp = "C0000000-0000-0000-0000-000000000001";

            // the balance sheet: a line of a new template on the bank account's balance, counted again, then its query exported
            string sofpTemplate = WebSession.Unique("资产负债表"), sofpLine = Guid.NewGuid().ToString();
            // A new balance sheet template line for 2024-10 whose line number 2 the next call
            // links the account to.
            WebSession.Execute("INSERT INTO cw_sofp_template (GID, TEMPLATE, ACCDATE, LINENUM, LINENUM1, ACCTYPE, QTYLASTBLC, QTYYEARBLC, LINENUM2, ACCTYPE2, QTYLASTBLC2, QTYYEARBLC2, STARTGID, CORPID) "
                + "VALUES (@p0, @p1, '2024-10', 2, 2, N'货币资金', '0', '0', 3, N'短期借款', 0, 0, '', @p2)", sofpLine, sofpTemplate, Corp);
            var sofp = new MvcJob("MvcShipping/RptCwSofp");
            // Links the bank account's GID to the line with + and balance; the reply lists the
            // account as code-name.
            Assert.Contains(acc[0] + "-银行存款", sofp.Call("SaveEdit", "data", "{\"ACCNAME\":\"" + acc[1] + "\",\"OPERATORS\":\"+\",\"ACCESS\":\"余额\"}", "LINKGID", sofpLine, "LINKNUM", "2", "ACCDATE", "2024-10"));
            // The recount fills the template's figures, which the export then reads: the 427
            // voucher's balance.
            Assert.Contains("操作成功", sofp.Call("GetRecount", "TEMPLATE", sofpTemplate, "ACCDATE", "2024-10"));
            string sheet = Export(sofp.Web, "RptCwSofpIndex", "RptCwSofp", Query(sofp.Call("GetDataListSQL", "TEMPLATE", sofpTemplate, "ACCDATE", "2024-10")));
            Assert.Contains("2024-10", sheet);
            Assert.Contains("427.0000", sheet);

            // the income statement: a line on the income account, the month's and the year's figures
            string plTemplate = WebSession.Unique("利润表"), plLine = Guid.NewGuid().ToString();
            // A one-line income statement template for 2024-10, later linked to the income
            // account.
            WebSession.Execute("INSERT INTO cw_pl_template (GID, TEMPLATE, ACCDATE, LINENUM, ACCTYPE, QTYLASTBLC, QTYBLC, STARTGID, CORPID) VALUES (@p0, @p1, '2024-10', 1, N'一、营业收入', '0', '0', '', @p2)", plLine, plTemplate, Corp);
            var pl = new MvcJob("MvcShipping/RptCwPL");
            // The income account's GID is linked with +, and the reply lists it as code-name.
            Assert.Contains(acc[2] + "-主营业务收入", pl.Call("SaveEdit", "data", "{\"ACCNAME\":\"" + acc[3] + "\",\"OPERATORS\":\"+\"}", "LINKGID", plLine, "ACCDATE", "2024-10"));
            Assert.Contains("操作成功", pl.Call("GetRecount", "TEMPLATE", plTemplate, "ACCDATE", "2024-10"));
            string statement = Export(pl.Web, "RptCwPLIndex", "RptCwPL", Query(pl.Call("GetDataListSQL", "TEMPLATE", plTemplate, "ACCDATE", "2024-10")));
            Assert.Contains("427.0000", statement);

            // the cash flow statement: a line of a new scheme on the bank account's debits
            string model = Guid.NewGuid().ToString(), item = Guid.NewGuid().ToString(), cfsLine = Guid.NewGuid().ToString();
            // The cash flow scheme is tied to the newest undeleted ledger set through the
            // subquery.
            WebSession.Execute("INSERT INTO cw_cfs_model (GID, MODELNAME, ISDEFAULT, STARTGID, CORPID) VALUES (@p0, @p1, 0, (SELECT TOP 1 GID FROM cw_design_startusing WHERE ISDELETE = 0 ORDER BY STARTMONTH DESC), @p2)", model, WebSession.Unique("现金流量"), Corp);
            // One detailed inflow item of the scheme, which the template line below refers to.
            WebSession.Execute("INSERT INTO cw_cfs_model_item (GID, MODELGID, ITEMNAME, LINENUM, DETAILED, ISALTER, PACCGID, ITEMTYPE) VALUES (@p0, @p1, N'销售商品收到的现金', 1, 1, 0, '0', N'流入')", item, model);
            WebSession.Execute("INSERT INTO cw_cfs_template (GID, MODELGID, ITEMGID, ACCDATE, QTYLASTBLC, QTYBLC, QTYLASTBLC_S, QTYBLC_S, QTYLASTBLC_H, QTYBLC_H, CORPID) VALUES (@p0, @p1, @p2, '2024-10', 0, 0, 0, 0, 0, 0, @p3)", cfsLine, model, item, Corp);
            var cfs = new MvcJob("MvcShipping/RptCwCfs");
            // The bank account's debit amount feeds the line, so the 427 debit appears after the
            // recount.
            Assert.Contains(acc[0] + "-银行存款", cfs.Call("SaveEdit", "data", "{\"ACCNAME\":\"" + acc[1] + "\",\"OPERATORS\":\"+\",\"ACCESS\":\"借方发生额\"}", "LINKGID", cfsLine, "sACCDATE", "2024-10"));
            Assert.Contains("操作成功", cfs.Call("GetRecount", "sMODELGID", model, "sACCDATE", "2024-10"));
            // The cash flow export filters by the scheme and the month, as the screen's
            // GetDataListSQL gives them.
            string flows = Export(cfs.Web, "RptCwCfsIndex", "RptCwCfs", Query(cfs.Call("GetDataListSQL", "sMODELGID", model, "sACCDATE", "2024-10")));
            Assert.Contains("2024-10", flows);
            Assert.Contains("427.0000", flows);
        }
    }
}
