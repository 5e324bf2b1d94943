/*
 * Covers the invoice application grid source as a staged exchange: each handle reads or writes
 * server-side caches named by the ordercachename, bsnocachename, totalcachename and postsession
 * parameters, so calls must share one cache prefix and follow the order a user would tick, search,
 * post and submit. AddFee seeds a bill with one open receivable fee of 100 RMB, and Cached builds
 * the URL that ties a call to a cache prefix and a customer search. One test checks that a new
 * search drops what was ticked before it, the other that ImportFee invoices only part of a fee and
 * leaves the rest on offer.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>A new search on the fee pickers drops what was ticked under the one before;
    /// ImportFee invoices part of a fee.</summary>
    public class FeePickerNewSearchAndPartInvoiceTests
    {
        private const string Source = "Invoice/InvoiceApplicationGridSource.aspx";

        /// <summary>A sea export bill of the customer with a 100 receivable fee; returns the fee's GID.</summary>
        private static string AddFee(string bsno, string customer)
        {
            string fee = Guid.NewGuid().ToString();
            // The bill carries the customer's name, which is what the picker's "cus" search
            // matches; the MBL and HBL numbers are derived from BSNO only to be distinct.
            WebSession.Execute("INSERT INTO op_seae (BSNO, CUSTOMERNAME, MBLNO, HBLNO) VALUES (@p0, @p1, @p2, @p3)", bsno, customer, "M" + bsno, "H" + bsno);
            // Nothing of the fee is settled, ordered or invoiced yet, so all 100 is open to the
            // pickers.
            WebSession.Execute("INSERT INTO ch_fee (GID, BSNO, FEETYPE, FEENAME, CUSTOMERNAME, CURRENCY, AMOUNT, SETTLEMENT, ORDERAMOUNT, INVOICE, ORDERINVOICE, FEESTATUS) "
                + "VALUES (@p0, @p1, 1, N'海运费', @p2, 'RMB', 100, 0, 0, 0, 0, 0)", fee, bsno, customer);
            return fee;
        }

        private static string Cached(string kind, string cache, string customer)
        {
            // All four caches share the prefix with the suffixes o, b, t and p; the p name is
            // later passed as postsession to the modify page, which takes the posted application
            // from it.
            return Source + "?do=" + kind + "&ordercachename=" + cache + "o&bsnocachename=" + cache + "b&totalcachename=" + cache + "t&postsession=" + cache + "p"
                + "&search=" + Uri.EscapeDataString("{\"cus\":\"" + customer + "\"}");
        }

        // CommonInvoiceApplication: 乙's bill ticked, then search() for 甲 (Clear the choice, ordersearch with ordercachename)
        // and 甲's bill ticked: the application holds 甲's fee alone (before: both; with ordercachename alone: no line)
        [Fact]
        public void ASecondSearchAppliesOnlyWhatIsTickedUnderIt()
        {
            var web = WebSession.Admin();
            string first = WebSession.Unique("乙"), second = WebSession.Unique("甲"), bsno1 = WebSession.Unique("BS"), bsno2 = WebSession.Unique("BS");
            string fee1 = AddFee(bsno1, first), fee2 = AddFee(bsno2, second), cache = WebSession.Unique("i77b");
            // First customer's bill ticked under the shared cache.
            web.Data(Cached("app", cache, first) + "&handle=checkorder&op=check&bsno=" + bsno1);
            // An uncheck through cacheorder under the second customer's search stands for the page
            // clearing its choice before the new search.
            web.Data(Cached("app", cache, second) + "&handle=cacheorder&op=uncheck");
            // The new search by ordercachename alone lists the second customer's bill.
            Assert.Contains(bsno2, web.Data(Source + "?handle=ordersearch&do=app&ordercachename=" + cache + "o&search=" + Uri.EscapeDataString("{\"cus\":\"" + second + "\"}")));
            // Ticking the second bill answers a total of 100.0000, not 200, which proves the first
            // bill's tick was dropped.
            Assert.Contains("\"recvrmb\":100.0000,", web.Data(Cached("app", cache, second) + "&handle=checkorder&op=check&bsno=" + bsno2));
            // postinvoiceapp answers "1" once the application is stored under the postsession
            // cache.
            Assert.Equal("1", web.Data(Cached("app", cache, second) + "&handle=postinvoiceapp"));
            string url = "Invoice/InvoiceApplicationModify.aspx?postsession=" + cache + "p&currency=1&uex=0.15&rex=6.8&oplb=op_seae&cno=0&vel=0&mbl=0&etd=0&pol=0&pod=0&detail=0&rn=";
            Assert.Contains("发票申请提交成功", web.PostBack(url, web.Get(url), "", new Dictionary<string, string> {
                { "h_enter", "1" }, { "h_total", "RMB 100.0000" }, { "h_payable", second }, { "txt_invoiceno", "" }, { "txt_remark", "开票申请" } }));
            // Only the second customer's fee gets a ch_fee_do line from the submitted application;
            // the first fee gets none.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee_do WHERE FEEID = @p0", fee2)));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee_do WHERE FEEID = @p0", fee1)));
        }

        // ImportFee: the bill ticked, then Change amount to 30 of its 100 fee (the totals follow it), then Make out (InvoiceMakeOutModify, import): 30 invoiced, 70 still offered
        [Fact]
        public void ImportFeeInvoicesPartOfAFee()
        {
            var web = WebSession.Admin();
            string customer = WebSession.Unique("开票客户"), bsno = WebSession.Unique("BS"), fee = AddFee(bsno, customer), cache = WebSession.Unique("i77b");
            // Ticking the bill answers the whole fee, 100.0000.
            Assert.Contains("\"recvrmb\":100.0000,", web.Data(Cached("import", cache, customer) + "&handle=checkorder&op=check&bsno=" + bsno));
            // changefee sets this fee's RMB amount to 30 (cstl) and its USD amount to 0 (ustl);
            // the total then reads 30, without decimal places.
            Assert.Contains("\"recvrmb\":30,", web.Data(Cached("import", cache, customer) + "&handle=changefee&bsno=" + bsno + "&feeid=" + fee + "&cstl=30&ustl=0"));
            Assert.Equal("1", web.Data(Cached("import", cache, customer) + "&handle=postinvoiceapp"));
            string url = "Invoice/InvoiceMakeOutModify.aspx?handle=import&postsession=" + cache + "p&currency=1&uex=0.15&rex=6.8&cno=0&vel=0&mbl=0&etd=0&pol=0&pod=0&detail=0&rn=";
            // The make out time is taken from the form's own text field and posted back unchanged;
            // it is empty when the field is absent.
            string form = web.Get(url), made = Regex.Match(form, "id=\"txt_makeouttime\" type=\"text\" value=\"([^\"]*)\"").Groups[1].Value;
            Assert.Contains("发票开出成功", web.PostBack(url, form, "", new Dictionary<string, string> {
                { "h_enter", "1" }, { "h_invoiceno", WebSession.Unique("FP") }, { "h_customer", customer }, { "txt_total", "RMB 30" }, { "txt_makeouttime", made }, { "txt_remark", "开票" } }));
            // The fee's INVOICE column holds the 30 made out, not the 100.
            Assert.Equal(30m, Convert.ToDecimal(WebSession.Scalar("SELECT INVOICE FROM ch_fee WHERE GID = @p0", fee)));
            // A fresh cache name keeps earlier ticks out of the listing; the fee shows its amount
            // 100.0000 and 70.0000 still open, that is 100 − 30.
            Assert.Contains("\"RMB\",\"100.0000\",\"70.0000\"", web.Data(Source + "?do=import&handle=orderfee&bsno=" + bsno + "&ordercachename=" + Guid.NewGuid()));
        }
    }
}
