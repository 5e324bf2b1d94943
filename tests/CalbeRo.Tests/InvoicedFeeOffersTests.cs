using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>An invoiced fee is no longer offered by the fee pickers (ImportFee, CommonInvoiceApplication),
    /// a partly invoiced one is offered for what is left, and a voided invoice gives back what it took.</summary>
    public class InvoicedFeeOffersTests
    {
        private const string Source = "Invoice/InvoiceApplicationGridSource.aspx";

        private static string Search(string json) { return "&search=" + Uri.EscapeDataString(json); }

        /// <summary>A sea export bill of the customer with a receivable fee (status 0, not locked); returns the fee's GID.</summary>
        private static string AddFee(string bsno, string customer, decimal amount)
        {
            string fee = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO op_seae (BSNO, CUSTOMERNAME, MBLNO, HBLNO) VALUES (@p0, @p1, @p2, @p3)", bsno, customer, "M" + bsno, "H" + bsno);
            WebSession.Execute("INSERT INTO ch_fee (GID, BSNO, FEETYPE, FEENAME, CUSTOMERNAME, CURRENCY, AMOUNT, SETTLEMENT, ORDERAMOUNT, INVOICE, ORDERINVOICE, FEESTATUS) "
                + "VALUES (@p0, @p1, 1, N'海运费', @p2, 'RMB', @p3, 0, 0, 0, 0, 0)", fee, bsno, customer, amount);
            return fee;
        }

        /// <summary>What the picker offers of the bill's fees (orderfee), as its page loads them.</summary>
        private static string Offered(WebSession web, string kind, string bsno)
        {
            return web.Data(Source + "?do=" + kind + "&handle=orderfee&bsno=" + bsno + "&ordercachename=" + Guid.NewGuid());
        }

        private static string Fees(string fee)
        {
            return Convert.ToString(WebSession.Scalar("SELECT CAST(INVOICE AS varchar) + '/' + CAST(ORDERINVOICE AS varchar) FROM ch_fee WHERE GID = @p0", fee));
        }

        // ImportFee (a bill's second fee ticked and unticked), then InvoiceMakeOutModify (import): the fee made out is offered no more, the other
        // still is; voided, the invoice gives it back in full
        [Fact]
        public void AFeeMadeOutFromImportFeeIsOfferedAgainOnlyWhenItsInvoiceIsVoided()
        {
            var web = WebSession.Admin();
            string customer = WebSession.Unique("开票客户"), bsno = WebSession.Unique("BS"), fee = AddFee(bsno, customer, 100), cache = WebSession.Unique("i74imp");
            string cached = Source + "?do=import&ordercachename=" + cache + "o&bsnocachename=" + cache + "b&totalcachename=" + cache + "t&postsession=" + cache + "p";
            string other = Guid.NewGuid().ToString();   // the bill's second fee, ticked and unticked again: the bill and its first fee stay chosen
            WebSession.Execute("INSERT INTO ch_fee (GID, BSNO, FEETYPE, FEENAME, CUSTOMERNAME, CURRENCY, AMOUNT, SETTLEMENT, ORDERAMOUNT, INVOICE, ORDERINVOICE, FEESTATUS) VALUES (@p0, @p1, 1, N'文件费', @p2, 'RMB', 80, 0, 0, 0, 0, 0)", other, bsno, customer);
            Assert.Contains("\"state\":1", web.Data(cached + "&handle=cacheorder&op=check" + Search("{\"cus\":\"" + customer + "\"}")));
            web.Data(cached + "&handle=checkfee&op=uncheck&bsno=" + bsno + "&feeid=" + other);
            Assert.Equal("1", web.Data(cached + "&handle=postinvoiceapp"));
            string url = "Invoice/InvoiceMakeOutModify.aspx?handle=import&postsession=" + cache + "p&currency=1&uex=0.15&rex=6.8&cno=0&vel=0&mbl=0&etd=0&pol=0&pod=0&detail=0&rn=";
            string form = web.Get(url), made = Regex.Match(form, "id=\"txt_makeouttime\" type=\"text\" value=\"([^\"]*)\"").Groups[1].Value;
            Assert.Contains("发票开出成功", web.PostBack(url, form, "", new Dictionary<string, string> {
                { "h_enter", "1" }, { "h_invoiceno", WebSession.Unique("FP") }, { "h_customer", customer }, { "txt_total", "RMB 100.0000" }, { "txt_makeouttime", made }, { "txt_remark", "开票" } }));

            Assert.Equal("100.0000/100.0000", Fees(fee));
            Assert.Equal("0.0000/0.0000", Fees(other));
            Assert.DoesNotContain(fee, Offered(web, "import", bsno));
            Assert.Contains(other, Offered(web, "import", bsno));

            string invoice = (string)WebSession.Scalar("SELECT GID FROM ch_fee_invoice WHERE CUSTOMERNAME = @p0", customer);
            Assert.Equal("1", web.Data(Source + "?handle=voidinvoice&invoiceid=" + invoice));
            Assert.Equal("0.0000/0.0000", Fees(fee));
            Assert.Contains("{id:\"" + fee + "\",data:[\"0\",\"收\",\"" + customer + "\",\"海运费\",\"RMB\",\"100.0000\",\"100.0000\"", Offered(web, "import", bsno));
        }

        // CommonInvoiceApplication applies for 40 of the fee, InvoiceMakeOutModify (makeout) makes the application out: 60 stays offered;
        // voided, that invoice gives back only its invoiced amount, the application still holding its 40
        [Fact]
        public void APartlyAppliedFeeMadeOutStaysOfferedForWhatIsLeft()
        {
            var web = WebSession.Admin();
            string customer = WebSession.Unique("开票客户"), bsno = WebSession.Unique("BS"), fee = AddFee(bsno, customer, 100), cache = WebSession.Unique("i74app");
            string cached = Source + "?do=app&ordercachename=" + cache + "o&bsnocachename=" + cache + "b&totalcachename=" + cache + "t&postsession=" + cache + "p";
            Assert.Contains("\"state\":1", web.Data(cached + "&handle=cacheorder&op=check" + Search("{\"cus\":\"" + customer + "\"}")));
            web.Data(cached + "&handle=changefee&bsno=" + bsno + "&feeid=" + fee + "&cstl=40&ustl=0");
            Assert.Equal("1", web.Data(cached + "&handle=postinvoiceapp"));
            string url = "Invoice/InvoiceApplicationModify.aspx?postsession=" + cache + "p&currency=1&uex=0.15&rex=6.8&oplb=op_seae&cno=0&vel=0&mbl=0&etd=0&pol=0&pod=0&detail=0&rn=";
            Assert.Contains("发票申请提交成功", web.PostBack(url, web.Get(url), "", new Dictionary<string, string> {
                { "h_enter", "1" }, { "h_total", "RMB 40.0000" }, { "h_payable", customer }, { "txt_invoiceno", "" }, { "txt_remark", "开票申请" } }));
            string app = (string)WebSession.Scalar("SELECT a.GID FROM ch_fee_invoiceapplication a INNER JOIN ch_fee_do d ON d.BILLNO = a.BILLNO WHERE d.FEEID = @p0", fee);

            url = "Invoice/InvoiceMakeOutModify.aspx?handle=makeout&id=" + app;
            Assert.Contains("发票开出成功", web.PostBack(url, web.Get(url), "", new Dictionary<string, string> {
                { "h_enter", "2" }, { "h_invoiceno", WebSession.Unique("FP") }, { "txt_total", "RMB 40.0000" }, { "txt_remark", "开票" } }));
            Assert.Equal("40.0000/40.0000", Fees(fee));
            Assert.Contains("\"RMB\",\"100.0000\",\"60.0000\"", Offered(web, "app", bsno));

            string invoice = (string)WebSession.Scalar("SELECT GID FROM ch_fee_invoice WHERE CUSTOMERNAME = @p0", customer);
            Assert.Equal("1", web.Data(Source + "?handle=voidinvoice&invoiceid=" + invoice));
            Assert.Equal("0.0000/40.0000", Fees(fee));
            Assert.Contains("\"RMB\",\"100.0000\",\"60.0000\"", Offered(web, "import", bsno));
        }
    }
}
