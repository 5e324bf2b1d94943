/*
 * Drives the invoice pages end to end: applying for a customer's fees, making the application out
 * to an invoice, deleting one, and verifying fees against an invoice or a received amount. Fees,
 * banks and received amounts are inserted straight into the tables. Choose ticks a customer's
 * bills into a named set of session caches and posts them. Apply, MakeOut and the verification
 * pages then read whatever was posted under that cache's name. Each test uses unique customer
 * names, because the helpers find their rows by customer.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace CalbeRo.Tests
{
    // Invoices' banks, deleting an invoice, verifications of a changed amount,
    // received amounts verified fee by fee and at the page's rate
    public class InvoiceBanksAndVerificationsTests
    {
        /// <summary>
        /// Company GID that every inserted bank and received amount belongs to.
        /// </summary>
        private const string Company = "C0000000-0000-0000-0000-000000000001";
        /// <summary>
        /// Grid source page whose handle parameter selects the action for most calls below.
        /// </summary>
        private const string Source = "Invoice/InvoiceApplicationGridSource.aspx";

        /// <summary>
        /// Escapes the JSON search so it survives as one query parameter.
        /// </summary>
        private static string Search(string json) { return "&search=" + Uri.EscapeDataString(json); }

        /// <summary>A sea export bill of the customer with a receivable fee (audited, status 0); returns the fee's GID.</summary>
        private static string AddFee(string bsno, string customer, string currency, decimal amount)
        {
            // The NOT EXISTS guard lets a second fee reuse a bill already inserted, as in the
            // received-amount test with an RMB and a USD fee on one bill.
            string fee = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO op_seae (BSNO, CUSTOMERNAME, MBLNO, HBLNO) SELECT @p0, @p1, @p2, @p3 WHERE NOT EXISTS (SELECT 1 FROM op_seae WHERE BSNO = @p0)", bsno, customer, "M" + bsno, "H" + bsno);
            WebSession.Execute("INSERT INTO ch_fee (GID, BSNO, FEETYPE, FEENAME, CUSTOMERNAME, CURRENCY, AMOUNT, SETTLEMENT, ORDERAMOUNT, INVOICE, ORDERINVOICE, FEESTATUS) "
                + "VALUES (@p0, @p1, 1, N'海运费', @p2, @p3, @p4, 0, 0, 0, 0, 0)", fee, bsno, customer, currency, amount);
            return fee;
        }

        /// <summary>A bank of the company in the currency; returns its GID.</summary>
        private static string AddBank(string name, string currency)
        {
            string gid = Guid.NewGuid().ToString();
            // The account is "A" plus the name, which is the value the make-out test later passes
            // as h_account.
            WebSession.Execute("INSERT INTO sys_bank (GID, LINKID, CODENAME, CURRENCY, BANKNAME, ACCOUNT) VALUES (@p0, @p1, @p2, @p3, @p2, @p4)", gid, Company, name, currency, "A" + name);
            return gid;
        }

        /// <summary>What the fee-choosing screens' scripts do: the customer's bills ticked into the caches and posted.</summary>
        private static string Choose(WebSession web, string source, string customer, string cache, string post)
        {
            // One prefix gives four cache names, with suffixes o, b, t and p. The posted one (p)
            // is what later pages are given.
            string cached = source + "&ordercachename=" + cache + "o&bsnocachename=" + cache + "b&totalcachename=" + cache + "t&postsession=" + cache + "p";
            // The check call ticks every bill matching the customer's search, and state 1 reports
            // success.
            Assert.Contains("\"state\":1", web.Data(cached + "&handle=cacheorder&op=check" + Search("{\"cus\":\"" + customer + "\"}")));
            // Posting the ticked bills answers "1" when it succeeds.
            Assert.Equal("1", web.Data(cached + "&handle=" + post));
            return cached;
        }

        /// <summary>An application for the customer's fees in the currency (1 RMB, 2 USD), posted; returns its GID.</summary>
        private static string Apply(WebSession web, string customer, string currency, string total)
        {
            string cache = WebSession.Unique("i54app");
            Choose(web, Source + "?do=app", customer, cache, "postinvoiceapp");
            // The currency code is 1 for RMB and 2 for USD. uex and rex are the rates the page is
            // opened with.
            string url = "Invoice/InvoiceApplicationModify.aspx?postsession=" + cache + "p&currency=" + currency + "&uex=0.1418&rex=7.05&oplb=op_seae&cno=0&vel=0&mbl=0&etd=0&pol=0&pod=0&detail=0&rn=";
            // h_enter 1 submits the form, and h_total must match the posted fees' total in the
            // page's "CUR amount" form.
            Assert.Contains("发票申请提交成功", web.PostBack(url, web.Get(url), "", new Dictionary<string, string> {
                { "h_enter", "1" }, { "h_total", total }, { "h_payable", customer }, { "txt_invoiceno", "" }, { "txt_remark", "申请" } }));
            // The customer name is unique per test, so this finds the one application just made.
            string app = (string)WebSession.Scalar("SELECT GID FROM ch_fee_invoiceapplication WHERE CUSTOMERNAME = @p0", customer);
            // Submits the saved application so that it can be made out.
            Assert.Equal("1", web.Data(Source + "?handle=postapply&appid=" + app));
            return app;
        }

        /// <summary>The application made out (InvoiceMakeOutModify, makeout) with the bank chosen; returns the invoice's GID.</summary>
        private static string MakeOut(WebSession web, string app, string bank, string account)
        {
            string url = "Invoice/InvoiceMakeOutModify.aspx?handle=makeout&id=" + app, page = web.Get(url);
            // Echoes the total the make-out page shows, so the form posts the amount it was given.
            string total = Regex.Match(page, "id=\"txt_total\" type=\"text\" value=\"([^\"]*)\"").Groups[1].Value;
            Assert.Contains("发票开出成功", web.PostBack(url, page, "", new Dictionary<string, string> {
                { "h_enter", "2" }, { "h_bank", bank }, { "h_account", account }, { "txt_total", total }, { "txt_remark", "开票" } }));
            // The invoice is found through the application's INVBILLNO, which the make-out sets.
            return (string)WebSession.Scalar("SELECT GID FROM ch_fee_invoice WHERE BILLNO = (SELECT INVBILLNO FROM ch_fee_invoiceapplication WHERE GID = @p0)", app);
        }

        // A USD application is offered the USD banks; the chosen bank is written into h_bank, stored, and
        // shown on InvoiceMakeOutEdit; the application list opens InvoiceApplicationEdit
        [Fact]
        public void AUsdInvoiceIsMadeOutWithAUsdBankThatIsStoredAndShown()
        {
            var web = WebSession.Admin();
            // The application list links each row to its edit page.
            Assert.Contains("InvoiceApplicationEdit.aspx?id=", web.Get("Invoice/InvoiceApplicationList.aspx"));
            string customer = WebSession.Unique("美元客户"), bank = WebSession.Unique("USDBANK");
            AddFee(WebSession.Unique("BS"), customer, "USD", 100);
            AddBank(bank, "USD");
            // A single 100 USD fee gives the total "USD 100.0000".
            string app = Apply(web, customer, "2", "USD 100.0000");
            Assert.Contains("id=\"h_customer\" type=\"hidden\" value=\"" + customer + "\"", web.Get("Invoice/InvoiceApplicationEdit.aspx?id=" + app));
            string page = web.Get("Invoice/InvoiceMakeOutModify.aspx?handle=makeout&id=" + app);
            Assert.Contains("id=\"h_settlecurrency\" type=\"hidden\" value=\"USD\"", page);
            // The page's script copies the selected bank into the hidden field that is posted.
            Assert.Contains("document.getElementById(\"h_bank\").value = value(\"sel_bank\")", page);
            Assert.Contains("\"bank\":\"" + bank + "\"", web.Data(Source + "?handle=bankinfo&currency=USD"));
            // Banks are filtered by currency, so the USD bank is absent from the RMB list.
            Assert.DoesNotContain(bank, web.Data(Source + "?handle=bankinfo&currency=RMB"));

            string invoice = MakeOut(web, app, bank, "A" + bank);
            // Only matches if the invoice stored the bank, its account and the USD currency
            // together.
            Assert.Equal(bank, WebSession.Scalar("SELECT BANK FROM ch_fee_invoice WHERE GID = @p0 AND CURRENCY = 'USD' AND ACCOUNT = @p1", invoice, "A" + bank));
            Assert.Contains("id=\"h_bank\" type=\"hidden\" value=\"" + bank + "\"", web.Get("Invoice/InvoiceMakeOutEdit.aspx?id=" + invoice));
        }

        // An invoice of imported fees (ImportFee, then InvoiceMakeOutModify import) records its fees' invoiced
        // amounts; deleting it deletes its lines and gives the amounts back
        [Fact]
        public void ADeletedInvoicesFeesAreFreeToInvoiceAgain()
        {
            var web = WebSession.Admin();
            string page = web.Get("Invoice/ImportFee.aspx");
            Assert.Contains("source(\"validatepost\")", page);
            Assert.Contains("source(\"checkfee\")", page);
            string customer = WebSession.Unique("删除客户"), fee = AddFee(WebSession.Unique("BS"), customer, "RMB", 800), cache = WebSession.Unique("i54imp");
            // The import path uses the same caches as an application, but it is made out directly
            // without an application.
            Choose(web, Source + "?do=import", customer, cache, "postinvoiceapp");
            string url = "Invoice/InvoiceMakeOutModify.aspx?handle=import&postsession=" + cache + "p&currency=1&uex=0.1418&rex=7.05&cno=0&vel=0&mbl=0&etd=0&pol=0&pod=0&detail=0&rn=";
            // The make-out time the form offers is posted back unchanged.
            string form = web.Get(url), made = Regex.Match(form, "id=\"txt_makeouttime\" type=\"text\" value=\"([^\"]*)\"").Groups[1].Value;
            Assert.Contains("发票开出成功", web.PostBack(url, form, "", new Dictionary<string, string> {
                { "h_enter", "1" }, { "h_customer", customer }, { "txt_total", "RMB 800.0000" }, { "txt_makeouttime", made }, { "txt_remark", "开票" } }));
            string invoice = (string)WebSession.Scalar("SELECT GID FROM ch_fee_invoice WHERE CUSTOMERNAME = @p0", customer);
            string billno = (string)WebSession.Scalar("SELECT BILLNO FROM ch_fee_invoice WHERE GID = @p0", invoice);
            // The make-out records the whole 800 as invoiced on the fee.
            Assert.Equal(800m, Convert.ToDecimal(WebSession.Scalar("SELECT INVOICE FROM ch_fee WHERE GID = @p0", fee)));

            // Delete answers nothing checked here; the assertions below read the tables instead.
            web.Data(Source + "?handle=deleteinvoice&invoiceid=" + invoice);
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee_invoice WHERE GID = @p0", invoice)));
            // The invoice's fee lines, matched by bill number and fee, go with it.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee_do WHERE BILLNO = @p0 AND FEEID = @p1", billno, fee)));
            Assert.Equal(0m, Convert.ToDecimal(WebSession.Scalar("SELECT INVOICE FROM ch_fee WHERE GID = @p0", fee)));
        }

        // InvoiceVerificationEdit: an invoice made out from an application settles the amount typed for its
        // fee, to the RMB bank chosen from the page's list
        [Fact]
        public void AVerificationOfAChangedAmountSettlesThatAmount()
        {
            var web = WebSession.Admin();
            string customer = WebSession.Unique("核销客户"), fee = AddFee(WebSession.Unique("BS"), customer, "RMB", 800), bank = AddBank(WebSession.Unique("RMBBANK"), "RMB");
            // Empty bank and account: the bank for this test is chosen later, on the verification
            // page.
            string invoice = MakeOut(web, Apply(web, customer, "1", "RMB 800.0000"), "", "");
            string url = "Invoice/InvoiceVerificationEdit.aspx?id=" + invoice, page = web.Get(url), cache = WebSession.Unique("i54ver");
            Assert.Contains("<option value=\"" + bank + "\">", page);
            // Rate 1 and settle type 1 for an RMB fee verified in RMB.
            string grid = Source + "?invoiceid=" + invoice + "&verifyfee=" + fee + "&cachename=" + cache + "&rate=1&settletype=1";
            // Ticks the fee into the verification cache before its amount is edited.
            web.Data(grid + "&handle=checkverifyfee&checktype=1");
            // 500 verified now and 300 left open make up the fee's 800. The reply totals 500 in
            // RMB.
            Assert.Contains("\"rmb\":500,", web.Data(grid + "&handle=editverifyfee&doamount=500&unamount=300"));
            web.PostBack(url, page, "", new Dictionary<string, string> {
                { "h_cacheid", cache }, { "h_post", "1" }, { "ck_rmb", "on" }, { "sel_rmbbank", bank }, { "h_rmbtotal", "500" }, { "h_usdtotal", "0" },
                { "h_customer", customer }, { "h_settlemode", "3" }, { "txt_settleTime", "2026-04-01 00:00:00" } });
            // SETTLEMENT takes the typed 500, not the fee's full 800.
            Assert.Equal(500m, Convert.ToDecimal(WebSession.Scalar("SELECT SETTLEMENT FROM ch_fee WHERE GID = @p0", fee)));
            Assert.Equal(500m, Convert.ToDecimal(WebSession.Scalar("SELECT AMOUNTRMB FROM ch_fee_settlement WHERE CUSTOMERNAME = @p0 AND ACCOUNTRMB = @p1", customer, bank)));
        }

        /// <summary>A received amount of the seeded client, chosen into a verification cache; returns the cache's name.</summary>
        private static string Receive(WebSession web, string gid, string currency, decimal amount)
        {
            // The received amount starts with nothing done (DOAMOUNT 0), in the currency and
            // amount given, for a fixed client GID.
            WebSession.Execute("INSERT INTO ch_fee_recvamount (GID, NO, DESCRIPTION, RECVAMOUNT, CURRENCY, CLIENTID, DOAMOUNT, COMPANYID, CREATEUSER, CREATETIME, SETTLETYPE, ISDELETE) "
                + "VALUES (@p0, @p1, N'收款', @p2, @p3, 'K0000000-0000-0000-0000-000000000001', 0, @p4, 'U0000000-0000-0000-0000-000000000001', '2026-04-01', 3, 0)", gid, WebSession.Unique("RA"), amount, currency, Company);
            string cache = WebSession.Unique("i54rcv");
            // Loads the received amount into the named verification cache that the verify page is
            // opened with.
            web.Data("Settlements/SettlementGridSource.aspx?handle=cacheverify&verifycachename=" + cache + "&recvamountid=" + gid);
            return cache;
        }

        // InvoiceRecvAmountVerify: 80 USD received settles the USD fee chosen alone at 80, to the USD bank
        // chosen from the page's list (its whole key); the RMB fee stays open
        [Fact]
        public void AReceivedAmountSettlesTheFeeChosenAtTheAmountTyped()
        {
            var web = WebSession.Admin();
            string customer = WebSession.Unique("收款客户"), bsno = WebSession.Unique("BS"), rmb = AddFee(bsno, customer, "RMB", 800), usd = AddFee(bsno, customer, "USD", 100);
            string bank = AddBank(WebSession.Unique("USDBANK"), "USD"), recv = Guid.NewGuid().ToString();
            // The application total is 800 RMB plus 100 USD at 7.05, which is 800 + 705 = 1505.
            string invoice = MakeOut(web, Apply(web, customer, "1", "RMB 1505.0000"), "", ""), verify = Receive(web, recv, "USD", 80);
            string url = "Invoice/InvoiceRecvAmountVerify.aspx?id=" + invoice + "&verifycachename=" + verify, page = web.Get(url), cache = WebSession.Unique("i54rv");
            Assert.Contains("<option value=\"" + bank + "\">", page);
            Assert.Contains("showTotals(\"editverifyfee&verifyfee=\"", page);
            // Only the USD fee is named, at rate 7.05 with settle type 2.
            string grid = Source + "?invoiceid=" + invoice + "&verifyfee=" + usd + "&cachename=" + cache + "&rate=7.05&settletype=2";
            web.Data(grid + "&handle=checkverifyfee&checktype=1");
            // 80 verified and 20 left open make up the USD fee's 100.
            Assert.Contains("\"usd\":80,", web.Data(grid + "&handle=editverifyfee&doamount=80&unamount=20"));
            web.PostBack(url, page, "", new Dictionary<string, string> {
                { "h_cacheid", cache }, { "h_post", "1" }, { "ck_usd", "on" }, { "sel_usdbank", bank }, { "h_rmbtotal", "0" }, { "h_usdtotal", "80" }, { "h_customer", customer },
                { "h_recvamount", "{\"recv\":[{\"id\":\"" + recv + "\",\"cur\":\"USD\",\"cstl\":\"80\",\"ustl\":\"0\"}]}" }, { "txt_settleTime", "2026-04-01 00:00:00" } });
            Assert.Equal(80m, Convert.ToDecimal(WebSession.Scalar("SELECT SETTLEMENT FROM ch_fee WHERE GID = @p0", usd)));
            // The RMB fee was not chosen, so it is left unsettled.
            Assert.Equal(0m, Convert.ToDecimal(WebSession.Scalar("SELECT SETTLEMENT FROM ch_fee WHERE GID = @p0", rmb)));
            Assert.Equal(80m, Convert.ToDecimal(WebSession.Scalar("SELECT AMOUNTUSD FROM ch_fee_settlement WHERE CUSTOMERNAME = @p0 AND ACCOUNTUSD = @p1", customer, bank)));
            // The received amount records the 80 it has given to the fee.
            Assert.Equal(80m, Convert.ToDecimal(WebSession.Scalar("SELECT DOAMOUNT FROM ch_fee_recvamount WHERE GID = @p0", recv)));
        }

        // CommonSettlement's verify path sends the page's rate, so a USD fee is verified against an RMB
        // received amount at 7.05; the received amounts' list opens one on its form, which lists the banks
        [Fact]
        public void AReceivedAmountsUsdFeeIsSettledAtThePagesRate()
        {
            var web = WebSession.Admin();
            // The verify script falls back to a rate of "1" only when h_exusdtormb is empty, so
            // the page's rate is what gets sent.
            Assert.Contains("value(\"h_exusdtormb\")) || \"1\")", web.Get("Settlements/CommonSettlement.aspx?handle=verify&verifycache=x&cur=RMB&cus="));
            Assert.Contains("LaborTimeEdit.aspx?id=", web.Get("Settlements/ReceiveAmountVerifyList.aspx"));
            Assert.Contains("handle=bankinfo&currency=", web.Get("Settlements/LaborTimeEdit.aspx?handle=add"));
            string customer = WebSession.Unique("汇率客户"), fee = AddFee(WebSession.Unique("BS"), customer, "USD", 100), cache = WebSession.Unique("i54cs");
            // Posting with exchange 7.05 fixes the rate used for the USD fee against an RMB
            // receipt.
            Choose(web, "Settlements/SettlementGridSource.aspx?do=recvsettle", customer, cache, "postrecvsettle&currency=RMB&exchange=7.05");
            // HTML-escaped quotes in the page's embedded JSON are restored before matching.
            string page = web.Get("Settlements/DoReceiveAmountVerify.aspx?obj=" + cache + "p&verifycachename=none&currency=1&uex=0.1418&rex=7.05").Replace("&quot;", "\"");
            Assert.Contains("\"id\":\"" + fee + "\"", page);
            // 100 USD at 7.05 gives 705 RMB to settle.
            Assert.Contains("\"cstl\":705,", page);
        }
    }
}
