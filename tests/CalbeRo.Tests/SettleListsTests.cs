/*
 * Walks the settlement flows the way the pages chain them. A grid source caches a customer's fees
 * under names the caller chooses and posts them into a session object. A Do page then reads that
 * object by name and saves the settlement or application. The tests seed bills and fees in SQL,
 * drive these steps over HTTP, and then look up bill numbers and RMB totals in the database and in
 * the list grids. The remaining tests cover the exchange rate list, the invoice book and make-out
 * pages, and the CRM client frame.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>The settlement, invoice and CRM screens as a user reaches them: settlements on the lists of their kind, US dollar fees at
    /// the rate entered, an invoice book from the menu, the CRM client frame's tabs.</summary>
    public class SettleListsTests
    {
        /// <summary>
        /// This company id is used for the settlement rows, the bank head lookup and the invoice
        /// book, so all of them meet in one company's lists.
        /// </summary>
        private const string Company = "C0000000-0000-0000-0000-000000000001";

        /// <summary>
        /// Inserts one sea freight fee on a bill with its settlement, order and invoice amounts and
        /// its status all zero, and returns its GID so a test can find the fee's settlement row
        /// later. The tests pass type 2 for pay fees and 1 for receivable ones.
        /// </summary>
        private static string AddFee(string bsno, string customer, int type, string currency, decimal amount)
        {
            string fee = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO ch_fee (GID, BSNO, FEETYPE, FEENAME, CUSTOMERNAME, CURRENCY, AMOUNT, SETTLEMENT, ORDERAMOUNT, INVOICE, ORDERINVOICE, FEESTATUS) "
                + "VALUES (@p0, @p1, @p2, N'海运费', @p3, @p4, @p5, 0, 0, 0, 0, 0)", fee, bsno, type, customer, currency, amount);
            return fee;
        }

        // Settlements/CommonSettlement.aspx's bills posted to Settlements/DoPaySettlement.aspx (FeePaySettleDA): the
        // pay settlement is numbered <BANKSHEAD>CR<year><month><4 digits>, its US dollar fee counted at the rate
        // sent, and it is on Settlements/PaySettlement.aspx's list (RecvSettlementGridSource paysettlelist, CR only)
        [Fact]
        public void APaySettlementIsNumberedCRAndListedWithItsDollarsAtTheRate()
        {
            var web = WebSession.Admin();
            // cache is the shared prefix of the four cache and session names; the suffixes o, b, t
            // and p keep them apart, and the p name is the one passed to DoPaySettlement as obj.
            string customer = WebSession.Unique("付费客户"), bsno = WebSession.Unique("BS"), cache = WebSession.Unique("crno");
            WebSession.Execute("INSERT INTO op_seae (BSNO, CUSTOMERNAME, MBLNO, HBLNO) VALUES (@p0, @p1, @p2, @p3)", bsno, customer, "M" + bsno, "H" + bsno);
            string rmb = AddFee(bsno, customer, 2, "RMB", 500), usd = AddFee(bsno, customer, 2, "USD", 300);

            string source = "Settlements/SettlementGridSource.aspx?do=paysettle&ordercachename=" + cache + "o&bsnocachename=" + cache + "b&totalcachename=" + cache + "t&postsession=" + cache + "p"
                + "&search=" + Uri.EscapeDataString("{\"cus\":\"" + customer + "\"}");
            // cacheorder and then postpaysettle run on the same cache names, in this order, before
            // the Do page is opened.
            Assert.Contains("\"state\":1", web.Data(source + "&handle=cacheorder&op=check"));
            Assert.Equal("1", web.Data(source + "&handle=postpaysettle"));
            // currency=1 with rex=7.1 sets the dollar rate the fees are counted at.
            string url = "Settlements/DoPaySettlement.aspx?obj=" + cache + "p&currency=1&uex=0.1408&rex=7.1";
            Assert.Contains("付费结算提交成功", web.PostBack(url, web.Get(url), "", new Dictionary<string, string> { { "h_enter", "2" }, { "sel_settlemode", "3" } }));

            // 500 RMB plus 300 USD at 7.1 is 500 + 2130 = 2630, so the bill is found through the
            // dollar fee only if the rate was applied.
            string billno = Convert.ToString(WebSession.Scalar("SELECT s.BILLNO FROM ch_fee_settlement s INNER JOIN ch_fee_do d ON d.BILLNO = s.BILLNO WHERE d.FEEID = @p0 AND s.AMOUNTRMB = 2630", usd));
            // A null bank head reads as empty, and the pattern then starts straight at CR.
            string head = Convert.ToString(WebSession.Scalar("SELECT ISNULL(BANKSHEAD, '') FROM company WHERE GID = @p0", Company)).Trim();
            Assert.Matches("^" + Regex.Escape(head) + "CR[0-9]{10}$", billno);
            // The RMB fee must be in the same bill as the dollar one.
            Assert.Equal(billno, WebSession.Scalar("SELECT BILLNO FROM ch_fee_do WHERE FEEID = @p0", rmb));
            string list = web.Data("Settlements/RecvSettlementGridSource.aspx?handle=paysettlelist&cur_page=1&show_page=30&search=" + Uri.EscapeDataString("{\"no\":\"" + billno + "\"}"));
            Assert.Contains("\"" + billno + "\"", list);
            // The grid shows the 2630 total with four decimals.
            Assert.Contains("\"2630.0000\"", list);
        }

        // Settlements/DoRecvApplication.aspx (ChFeeRecvApplicationDA) keeps a receivable application in RMB with CURR
        // RMB, which Settlements/DoRecvApplicationSettlement.aspx (opened for it from RecvApplicationSettlement)
        // reads: settling it gives a DR settlement of the application's amount, on the receivable list
        [Fact]
        public void AReceivableApplicationInRMBIsSettledIntoADRSettlement()
        {
            var web = WebSession.Admin();
            string customer = WebSession.Unique("收费客户"), bsno = WebSession.Unique("BS"), cache = WebSession.Unique("recvcur");
            WebSession.Execute("INSERT INTO op_seae (BSNO, CUSTOMERNAME, MBLNO, HBLNO, OP) VALUES (@p0, @p1, @p2, @p3, N'管理员')", bsno, customer, "M" + bsno, "H" + bsno);
            // Here 300 RMB plus 100 USD at rex=7 gives 300 + 700 = 1000, the AMOUNTRMB looked up
            // below.
            AddFee(bsno, customer, 1, "RMB", 300);
            AddFee(bsno, customer, 1, "USD", 100);
            string source = "Settlements/SettlementGridSourceApp.aspx?do=recvsettleapp&bstype=0&ordercachename=" + cache + "o&bsnocachename=" + cache + "b&totalcachename=" + cache + "t&postsession=" + cache + "p"
                + "&search=" + Uri.EscapeDataString("{\"cus\":\"" + customer + "\"}");
            Assert.Contains("\"state\":1", web.Data(source + "&handle=cacheorder&op=check"));
            Assert.Equal("1", web.Data(source + "&handle=postpaysettle"));
            string url = "Settlements/DoRecvApplication.aspx?obj=" + cache + "p&currency=1&uex=0.15&rex=7&mod=&oplb=op_seae";
            Assert.Contains("申请提交成功", web.PostBack(url, web.Get(url), "", new Dictionary<string, string> { { "h_enter", "2" }, { "sel_settlemode", "3" } }));
            string billno = Convert.ToString(WebSession.Scalar("SELECT BILLNO FROM ch_fee_recvapplication WHERE CUSTOMERNAME = @p0 AND CURR = 'RMB' AND AMOUNTRMB = 1000", customer));
            // Convert.ToString turns a missing row's null into an empty string, so this assertion
            // fails when no application was saved.
            Assert.NotEqual("", billno);

            url = "Settlements/DoRecvApplicationSettlement.aspx?billno=" + billno;
            // The application is settled on its own page by its bill number, with h_enter set to 1
            // rather than the 2 used on the application form.
            Assert.Contains("收费结算成功", web.PostBack(url, web.Get(url), "", new Dictionary<string, string> { { "h_enter", "1" }, { "sel_settlemode", "3" } }));
            string settle = Convert.ToString(WebSession.Scalar("SELECT BILLNO FROM ch_fee_settlement WHERE CUSTOMERNAME = @p0 AND AMOUNTRMB = 1000", customer));
            // Only the end of the pattern is anchored, so any prefix may come before DR.
            Assert.Matches("DR[0-9]{10}$", settle);
            Assert.Contains("\"" + settle + "\"", web.Data("Settlements/SettlementGridSourceApp.aspx?handle=settlelist&cur_page=1&show_page=30&search=" + Uri.EscapeDataString("{\"no\":\"" + settle + "\"}")));
        }

        // Settlements/Settlement.aspx (menu 收费结算) lists the receivable settlements, numbered DR
        // (SettlementGridSourceApp settlelist), and not the pay ones
        [Fact]
        public void TheReceivableSettlementListShowsDRSettlementsOnly()
        {
            var web = WebSession.Admin();
            Assert.Contains("SettlementGridSourceApp.aspx?handle=settlelist", web.Get("Settlements/Settlement.aspx"));
            // The two rows differ only in their numbers, so the number alone decides which one the
            // list shows.
            string customer = WebSession.Unique("收费客户"), dr = WebSession.Unique("DR", 16), cr = WebSession.Unique("CR", 16);
            foreach (string no in new[] { dr, cr })
                WebSession.Execute("INSERT INTO ch_fee_settlement (GID, BILLNO, CUSTOMERNAME, BILLTYPE, BILLSTATUS, SETTLETYPE, SETTLEMODE, AMOUNTRMB, AMOUNTUSD, SETTLEUSER, SETTLETIME, COMPANYID, ISDELETE) "
                    + "VALUES (@p0, @p1, @p2, 1, 1, 3, 2, 800, 800, 'U0000000-0000-0000-0000-000000000001', GETDATE(), @p3, 0)", Guid.NewGuid().ToString(), no, customer, Company);
            string list = web.Data("Settlements/SettlementGridSourceApp.aspx?handle=settlelist&cur_page=1&show_page=30&search=" + Uri.EscapeDataString("{\"cus\":\"" + customer + "\"}"));
            Assert.Contains("\"" + dr + "\"", list);
            Assert.DoesNotContain(cr, list);
            // AMOUNTRMB and AMOUNTUSD appear side by side, each with four decimals.
            Assert.Contains("\"800.0000\",\"800.0000\"", list);
        }

        // FeeCodes/ExchangeRateListGridSource.aspx, where the fee pickers' fillRates reads the US dollar rate: a rate
        // entered on ParameterSet/ExchangeRateEdit.aspx is listed as currency, description, value, type
        [Fact]
        public void AnEnteredDollarRateIsListedWhereThePickersReadIt()
        {
            var web = WebSession.Admin();
            string currency = Convert.ToString(WebSession.Scalar("SELECT TOP 1 GID FROM code_currency WHERE CODENAME = 'USD'"));
            // An empty string here means no USD row was found, so one is added for the rate to
            // point at.
            if (currency == "")
            {
                currency = Guid.NewGuid().ToString();
                WebSession.Execute("INSERT INTO code_currency (GID, CODENAME, NAME, DESCRIPTION, DEFAULTRATE) VALUES (@p0, 'USD', N'美元', N'美元', 7)", currency);
            }
            string page = web.Get("ParameterSet/ExchangeRateEdit.aspx?handle=add");
            // The rate form is posted with the currency's GID, the value, the common type, a
            // validity range, and btn_enter to save.
            web.PostBack("ParameterSet/ExchangeRateEdit.aspx?handle=add", page, "", new Dictionary<string, string> {
                { "sel_currency", currency }, { "txt_rateval", "7.0456" }, { "sel_type", "common" }, { "txt_begintime", "2026-01-01" }, { "txt_endtime", "2027-12-31" }, { "btn_enter", "enter" } });
            string list = web.Data("FeeCodes/ExchangeRateListGridSource.aspx?handle=ratelist");
            // The row starts with 0, followed by USD, any description, the entered value and its
            // type.
            Assert.Matches("data:\\[\"0\",\"USD\",\"[^\"]*\",\"7.0456\",\"common\"", list);
        }

        // The menu's invoice book (db/023: Invoice/InvoiceBookEdit.aspx?handle=add) offers the user's company, and
        // a book made for it (its COMPANYID) gives a make-out (Invoice/InvoiceMakeOutModify.aspx) the company's first free number
        [Fact]
        public void AnInvoiceBookFromTheMenuGivesTheMakeOutItsNumber()
        {
            var web = WebSession.Admin();
            Assert.Equal("~/Invoice/InvoiceBookEdit.aspx?handle=add", WebSession.Scalar("SELECT MODULEURL FROM sys_module WHERE NAME = 'modInvoiceBook'"));
            Assert.Contains("value=\"" + Company + "\"", web.Get("Invoice/InvoiceBookEdit.aspx?handle=add"));
            // The first number has eight digits, from 10000000 to 99999999, and the book ends at
            // first + 1, so it holds two numbers, such as 12345678 and 12345679.
            int first = Math.Abs(Guid.NewGuid().GetHashCode()) % 90000000 + 10000000;
            string code = WebSession.Unique("IC", 12), post = "{\"name\":\"发票簿\",\"desp\":\"\",\"creator\":\"U0000000-0000-0000-0000-000000000001\",\"code\":\"" + code
                + "\",\"start\":\"" + first + "\",\"end\":\"" + (first + 1) + "\",\"comp\":\"" + Company + "\",\"type\":\"\"}";
            Assert.Contains("{result:1,", web.Data("Invoice/InvoiceBookGridSource.aspx?handle=createinvoice&bookid=&post=" + Uri.EscapeDataString(post)));
            Assert.Equal(Company, WebSession.Scalar("SELECT COMPANYID FROM ch_fee_invoicebooks WHERE INVOICECODE = @p0", code));
            // This takes the lowest number in any of the company's books that is not locked,
            // deleted or made out. It may come from an older book, so the test asks the database
            // rather than expecting first.
            string free = Convert.ToString(WebSession.Scalar("SELECT TOP 1 A.INVOICENUM FROM ch_fee_invoiceitems A INNER JOIN ch_fee_invoicebooks B ON A.BOOKID = B.GID "
                + "WHERE A.ISLOCK <> 1 AND A.ISDELETE <> 1 AND A.ISMAKEOUT <> 1 AND B.COMPANYID = @p0 ORDER BY A.INVOICENUM", Company));
            // The direct make-out page must carry that same number in its h_invoiceno hidden
            // field.
            Assert.Contains("id=\"h_invoiceno\" type=\"hidden\" value=\"" + free + "\"", web.Get("Invoice/InvoiceMakeOutModify.aspx?handle=directmake"));
        }

        // CRM/CRMClientEdit.aspx (the client list's Edit): the frame's module (db/034) gives its left tree the client's
        // info, contacts and visits, each opening in a tab for that client
        [Fact]
        public void TheClientFrameOpensTheClientsTabs()
        {
            var web = WebSession.Admin();
            // The id is made up; the frame is checked only for the links it writes.
            string id = WebSession.Unique("InfoClient"), frame = web.Get("CRM/CRMClientEdit.aspx?handle=edit&id=" + id);
            // Each tab opens with handle=edit, the same client id and an empty isenabled.
            foreach (string tab in new[] { "CRMClientInfo", "CRMClientContactList", "CRMClientVisitList" })
                Assert.Contains("'../CRM/" + tab + ".aspx?handle=edit&id=" + id + "&isenabled=');", frame);
        }
    }
}
