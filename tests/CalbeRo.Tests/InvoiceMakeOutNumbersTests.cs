using System;
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>An application made out is 已开出 and leaves 开票's waiting list until its invoice is voided; each make-out
    /// writes the fee's invoice number and ORDERINVSETTLEMENT, so the Account area's invoice fee list leaves what the WebForms pickers do;
    /// the make-out form of an application lists each line at the amount applied for.</summary>
    public class InvoiceMakeOutNumbersTests
    {
        private const string Source = "Invoice/InvoiceApplicationGridSource.aspx";

        private static string AddFee(string bsno, string customer, decimal amount)
        {
            string fee = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO op_seae (BSNO, CUSTOMERNAME, MBLNO, HBLNO) VALUES (@p0, @p1, @p2, @p3)", bsno, customer, "M" + bsno, "H" + bsno);
            WebSession.Execute("INSERT INTO ch_fee (GID, BSNO, FEETYPE, FEENAME, CUSTOMERNAME, CURRENCY, AMOUNT, EXCHANGERATE, SETTLEMENT, ORDERAMOUNT, INVOICE, ORDERINVOICE, ORDERINVSETTLEMENT, FEESTATUS, ISINVOICE) "
                + "VALUES (@p0, @p1, 1, N'报关费', @p2, 'RMB', @p3, 1, 0, 0, 0, 0, 0, 0, 0)", fee, bsno, customer, amount);
            return fee;
        }

        /// <summary>The fee's invoice number, and what is left of it on the Account area's invoice fee list (Chfee_invoice/GetFeeDetailList).</summary>
        private static string Left(WebSession web, string fee)
        {
            string list = web.Data("Account/Chfee_invoice/GetFeeDetailList?condition=" + Uri.EscapeDataString("f.GID='" + fee + "'"));
            int at = list.IndexOf("\"BalAmount\":");
            return WebSession.Scalar("SELECT ISNULL(INVOICENUM,'') FROM ch_fee WHERE GID = @p0", fee) + "/" + (at < 0 ? list : list.Substring(at + 12).Split(',')[0].Trim());
        }

        // 发票申请 (CommonInvoiceApplication, InvoiceApplicationModify) applies for 30 of an 80 fee and posts it; 开票 (InvoiceMakeOutList's
        // waiting list, InvoiceMakeOutModify makeout) lists the line at 30 and makes it out: 已开出, gone from the list, the fee numbered,
        // 50 left on both lists; voided, the application is 未提交 without the number, and posted it is waiting again
        [Fact]
        public void AnApplicationMadeOutLeavesTheWaitingListUntilItsInvoiceIsVoided()
        {
            var web = WebSession.Admin();
            string customer = WebSession.Unique("开票客户"), bsno = WebSession.Unique("BS"), fee = AddFee(bsno, customer, 80), cache = WebSession.Unique("i77app");
            string cached = Source + "?do=app&ordercachename=" + cache + "o&bsnocachename=" + cache + "b&totalcachename=" + cache + "t&postsession=" + cache + "p";
            Assert.Contains("\"state\":1", web.Data(cached + "&handle=cacheorder&op=check&search=" + Uri.EscapeDataString("{\"cus\":\"" + customer + "\"}")));
            web.Data(cached + "&handle=changefee&bsno=" + bsno + "&feeid=" + fee + "&cstl=30&ustl=0");
            Assert.Equal("1", web.Data(cached + "&handle=postinvoiceapp"));
            string url = "Invoice/InvoiceApplicationModify.aspx?postsession=" + cache + "p&currency=1&uex=0.15&rex=6.8&oplb=op_seae&cno=0&vel=0&mbl=0&etd=0&pol=0&pod=0&detail=0&rn=";
            Assert.Contains("发票申请提交成功", web.PostBack(url, web.Get(url), "", new Dictionary<string, string> {
                { "h_enter", "1" }, { "h_total", "RMB 30.0000" }, { "h_payable", customer }, { "txt_invoiceno", "" }, { "txt_remark", "开票申请" } }));
            string app = (string)WebSession.Scalar("SELECT a.GID FROM ch_fee_invoiceapplication a INNER JOIN ch_fee_do d ON d.BILLNO = a.BILLNO WHERE d.FEEID = @p0", fee);
            Assert.Equal("1", web.Data(Source + "?handle=postapply&appid=" + app));
            Assert.Contains(app, web.Data(Source + "?handle=makeoutapp"));
            Assert.Contains("doamount:\"30.0000\",origamount:\"30.0000\"", web.Data("Invoice/InvoiceModifyGridSource.aspx?handle=getinvoiceappmake&invoiceappid=" + app));

            string invoiceno = WebSession.Unique("FP");
            url = "Invoice/InvoiceMakeOutModify.aspx?handle=makeout&id=" + app;
            Assert.Contains("发票开出成功", web.PostBack(url, web.Get(url), "", new Dictionary<string, string> {
                { "h_enter", "2" }, { "h_invoiceno", invoiceno }, { "txt_total", "RMB 30.0000" }, { "txt_remark", "开票" } }));
            Assert.Equal(3, Convert.ToInt32(WebSession.Scalar("SELECT BILLSTATUS FROM ch_fee_invoiceapplication WHERE GID = @p0", app)));
            Assert.DoesNotContain(app, web.Data(Source + "?handle=makeoutapp"));
            Assert.Equal(invoiceno + "/50.0000", Left(web, fee));
            Assert.Contains("\"RMB\",\"80.0000\",\"50.0000\"", web.Data(Source + "?do=app&handle=orderfee&bsno=" + bsno + "&ordercachename=" + Guid.NewGuid()));

            string invoice = (string)WebSession.Scalar("SELECT GID FROM ch_fee_invoice WHERE INVOICENO = @p0", invoiceno);
            Assert.Equal("1", web.Data(Source + "?handle=voidinvoice&invoiceid=" + invoice));
            Assert.Equal("1/", WebSession.Scalar("SELECT CAST(BILLSTATUS AS varchar) + '/' + ISNULL(INVBILLNO,'') + ISNULL(INVOICENO,'') FROM ch_fee_invoiceapplication WHERE GID = @p0", app));
            Assert.Equal("/50.0000", Left(web, fee));
            Assert.Equal("1", web.Data(Source + "?handle=postapply&appid=" + app));
            Assert.Contains(app, web.Data(Source + "?handle=makeoutapp"));
        }

        // 导入费用开票 (ImportFee, InvoiceMakeOutModify import) makes out a 200 fee in full: numbered, 0 left on the Account area's list as on
        // the picker; the invoice deleted on 开票, the number is gone and 200 is left again
        [Fact]
        public void AFeeMadeOutFromImportFeeCarriesTheInvoiceNumberUntilTheInvoiceIsDeleted()
        {
            var web = WebSession.Admin();
            string customer = WebSession.Unique("开票客户"), bsno = WebSession.Unique("BS"), fee = AddFee(bsno, customer, 200), cache = WebSession.Unique("i77imp");
            string cached = Source + "?do=import&ordercachename=" + cache + "o&bsnocachename=" + cache + "b&totalcachename=" + cache + "t&postsession=" + cache + "p";
            Assert.Contains("\"state\":1", web.Data(cached + "&handle=cacheorder&op=check&search=" + Uri.EscapeDataString("{\"cus\":\"" + customer + "\"}")));
            Assert.Equal("1", web.Data(cached + "&handle=postinvoiceapp"));
            string url = "Invoice/InvoiceMakeOutModify.aspx?handle=import&postsession=" + cache + "p&currency=1&uex=0.15&rex=6.8&cno=0&vel=0&mbl=0&etd=0&pol=0&pod=0&detail=0&rn=";
            string form = web.Get(url), invoiceno = WebSession.Unique("FP");
            string made = System.Text.RegularExpressions.Regex.Match(form, "id=\"txt_makeouttime\" type=\"text\" value=\"([^\"]*)\"").Groups[1].Value;
            Assert.Contains("发票开出成功", web.PostBack(url, form, "", new Dictionary<string, string> {
                { "h_enter", "1" }, { "h_invoiceno", invoiceno }, { "h_customer", customer }, { "txt_total", "RMB 200.0000" }, { "txt_makeouttime", made }, { "txt_remark", "开票" } }));
            Assert.Equal(invoiceno + "/0.0000", Left(web, fee));
            Assert.DoesNotContain(fee, web.Data(Source + "?do=import&handle=orderfee&bsno=" + bsno + "&ordercachename=" + Guid.NewGuid()));

            string invoice = (string)WebSession.Scalar("SELECT GID FROM ch_fee_invoice WHERE INVOICENO = @p0", invoiceno);
            Assert.Equal("1", web.Data(Source + "?handle=deleteinvoice&invoiceid=" + invoice));
            Assert.Equal("/200.0000", Left(web, fee));
        }
    }
}
