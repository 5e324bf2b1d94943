/*
 * Runs the import path of invoice make-out through one admin web session. A fee of 100 is seeded
 * on a fresh op_seae booking, ticked on the application grid, cut to 30, and posted into a cache,
 * then read back from the make-out form and its grid. The four cache names share one unique
 * prefix. Only the post-session name (suffix p) carries the selection on to the make-out page and
 * to getinvoiceapp.
 */
using System;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>导入费用开票's make-out form (InvoiceMakeOutModify, handle=import) lists the imported fees from the
    /// posted cache (InvoiceModifyGridSource getinvoiceapp), each at the amount taken.</summary>
    public class ImportFeeMakeOutTests
    {
        // ImportFee ticks a 100 fee, Change amount takes 30 of it, Make out posts the cache; getinvoiceapp lists the line at 30
        [Fact]
        public void TheImportMakeOutListsEachFeeAtTheAmountTaken()
        {
            var web = WebSession.Admin();
            string customer = WebSession.Unique("开票客户"), bsno = WebSession.Unique("BS"), fee = Guid.NewGuid().ToString(), cache = WebSession.Unique("i80imp");
            WebSession.Execute("INSERT INTO op_seae (BSNO, CUSTOMERNAME, MBLNO, HBLNO) VALUES (@p0, @p1, @p2, @p3)", bsno, customer, "M" + bsno, "H" + bsno);
            WebSession.Execute("INSERT INTO ch_fee (GID, BSNO, FEETYPE, FEENAME, CUSTOMERNAME, CURRENCY, AMOUNT, EXCHANGERATE, SETTLEMENT, ORDERAMOUNT, INVOICE, ORDERINVOICE, ORDERINVSETTLEMENT, FEESTATUS, ISINVOICE) "
                + "VALUES (@p0, @p1, 1, N'报关费', @p2, 'RMB', 100, 1, 0, 0, 0, 0, 0, 0, 0)", fee, bsno, customer);
            // Every grid call carries the same four cache names, so the tick, the change and the
            // post all act on one selection.
            string cached = "Invoice/InvoiceApplicationGridSource.aspx?do=import&ordercachename=" + cache + "o&bsnocachename=" + cache + "b&totalcachename=" + cache + "t&postsession=" + cache + "p";
            Assert.Contains("\"state\":1", web.Data(cached + "&handle=checkfee&op=check&bsno=" + bsno + "&feeid=" + fee + "&search=" + Uri.EscapeDataString("{\"cus\":\"" + customer + "\"}")));
            web.Data(cached + "&handle=changefee&bsno=" + bsno + "&feeid=" + fee + "&cstl=30&ustl=0");
            Assert.Equal("1", web.Data(cached + "&handle=postinvoiceapp"));
            Assert.Contains("handle=getinvoiceapp&", web.Get("Invoice/InvoiceMakeOutModify.aspx?handle=import&postsession=" + cache + "p&currency=1&uex=0.15&rex=6.8"));
            // Both doamount and origamount read 30 rather than the fee's 100, so the posted line
            // carries the changed amount.
            Assert.Equal("{invoice:[{id:\"" + fee + "\",feename:\"报关费\",currency:\"RMB\",doamount:\"30\",origamount:\"30\",ftype:\"1\",origname:\"报关费\"}]}",
                web.Data("Invoice/InvoiceModifyGridSource.aspx?handle=getinvoiceapp&settlectype=1&cachename=" + cache + "p&rate=6.8"));
        }
    }
}
