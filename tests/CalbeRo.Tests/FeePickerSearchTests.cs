using System;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>The fee pickers' search selects, sent as their grid sources read them.</summary>
    public class FeePickerSearchTests
    {
        // The search (and fsearch) JSON as grid.js's Combo.feeSearch writes it: every key, an empty select as "".
        static string Search(string cus, string ves, string fty, string cur, string op = "")
        {
            return "{\"cus\":\"" + cus + "\",\"bno\":\"\",\"ves\":\"" + ves + "\",\"voy\":\"\",\"fnm\":\"\",\"bty\":\"1\",\"fty\":\"" + fty
                + "\",\"cur\":\"" + cur + "\",\"op\":\"" + op + "\"}";
        }

        // 导入费用开票 (InvoiceApplicationGridSource do=import) and 付费申请选费 (SettlementGridSourceApp): a search by vessel,
        // business type, fee type, currency (and OP) lists only the bills that match; a bill holding two clients' fees
        // lists, with one client chosen (fsearch), only that client's fees.
        [Fact]
        public void TheFeePickersSearchesListOnlyWhatTheirSelectsChoose()
        {
            var web = WebSession.Admin();
            Assert.Contains("&fsearch=\" + encodeURIComponent(searchJson())", web.Get("Invoice/ImportFee.aspx")); // its fee list gets the selects too
            string vessel = WebSession.Unique("VSL"), a = WebSession.Unique("甲客户"), b = WebSession.Unique("乙客户");
            string bill1 = WebSession.Unique("BS"), bill2 = WebSession.Unique("BS");
            WebSession.Execute("INSERT INTO op_seae (BSNO, CUSTOMERNAME, MBLNO, VESSEL, OP) VALUES (@p0, @p1, @p2, @p3, N'管理员')", bill1, a, "M" + bill1, vessel);
            WebSession.Execute("INSERT INTO op_seae (BSNO, CUSTOMERNAME, MBLNO, VESSEL, OP) VALUES (@p0, @p1, @p2, @p3, N'销售一')", bill2, b, "M" + bill2, vessel);
            foreach (var fee in new[] { new object[] { bill1, 1, a, "RMB", 100 }, new object[] { bill1, 2, b, "USD", 50 }, new object[] { bill2, 2, b, "RMB", 30 } })
                WebSession.Execute("INSERT INTO ch_fee (GID, BSNO, FEETYPE, FEENAME, CUSTOMERNAME, CURRENCY, AMOUNT, SETTLEMENT, ORDERAMOUNT, INVOICE, ORDERINVOICE, FEESTATUS) "
                    + "VALUES (@p0, @p1, @p2, N'海运费', @p3, @p4, @p5, 0, 0, 0, 0, 0)", Guid.NewGuid().ToString(), fee[0], fee[1], fee[2], fee[3], fee[4]);

            string invoice = "Invoice/InvoiceApplicationGridSource.aspx?do=import&handle=ordersearch&search=";
            string payUsd = web.Data(invoice + Uri.EscapeDataString(Search("", vessel, "2", "2"))), payRmb = web.Data(invoice + Uri.EscapeDataString(Search("", vessel, "2", "1")));
            Assert.Contains(bill1, payUsd); Assert.DoesNotContain(bill2, payUsd);
            Assert.Contains(bill2, payRmb); Assert.DoesNotContain(bill1, payRmb);
            Assert.Contains(bill1, web.Data(invoice + Uri.EscapeDataString(Search("", vessel, "", ""))));
            Assert.Contains(bill2, web.Data(invoice + Uri.EscapeDataString(Search("", vessel, "", ""))));

            string app = web.Data("Settlements/SettlementGridSourceApp.aspx?do=paysettleapp&handle=ordersearch&search=" + Uri.EscapeDataString(Search("", vessel, "", "", "销售一")));
            Assert.Contains(bill2, app); Assert.DoesNotContain(bill1, app);

            string fees = web.Data("Invoice/InvoiceApplicationGridSource.aspx?do=import&handle=orderfee&bsno=" + bill1 + "&fsearch=" + Uri.EscapeDataString(Search(b, "", "", "")));
            Assert.Contains(b, fees); Assert.DoesNotContain(a, fees);
        }
    }
}
