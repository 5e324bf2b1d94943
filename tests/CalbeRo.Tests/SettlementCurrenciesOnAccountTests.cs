using System;
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>A settlement and an application made on the WebForms forms keep each line's
    /// currency (ch_fee_do ORIGCURRENCY), so Account's GetBillSum sums RMB and USD apart; the settlement keeps CURR as
    /// Account's lists read it ("" when it holds both), so they show its AMOUNTUSD.</summary>
    public class SettlementCurrenciesOnAccountTests
    {
        // A bill of the customer with an RMB and a USD fee of the side (1 收, 2 付), ticked and posted on the picker's
        // grid source; returns the form's address (both currencies kept apart, currency=3).
        static string Chosen(WebSession web, string source, string form, int side, decimal rmb, decimal usd, out string customer)
        {
            customer = WebSession.Unique("八三客户");
            string bsno = WebSession.Unique("BS"), cache = WebSession.Unique("i83a");
            WebSession.Execute("INSERT INTO op_seae (BSNO, CUSTOMERNAME, MBLNO, HBLNO, OP) VALUES (@p0, @p1, @p2, @p3, N'管理员')", bsno, customer, "M" + bsno, "H" + bsno);
            foreach (var fee in new[] { Tuple.Create("RMB", rmb, 1m), Tuple.Create("USD", usd, 7m) })
                WebSession.Execute("INSERT INTO ch_fee (GID, BSNO, FEETYPE, FEENAME, CUSTOMERNAME, CURRENCY, AMOUNT, EXCHANGERATE, SETTLEMENT, ORDERAMOUNT, INVOICE, ORDERINVOICE, FEESTATUS) "
                    + "VALUES (@p0, @p1, @p2, N'海运费', @p3, @p4, @p5, @p6, 0, 0, 0, 0, 0)", Guid.NewGuid().ToString(), bsno, side, customer, fee.Item1, fee.Item2, fee.Item3);
            string cached = source + "&ordercachename=" + cache + "o&bsnocachename=" + cache + "b&totalcachename=" + cache + "t&postsession=" + cache + "p"
                + "&search=" + Uri.EscapeDataString("{\"cus\":\"" + customer + "\"}");
            Assert.Contains("\"state\":1", web.Data(cached + "&handle=cacheorder&op=check"));
            Assert.Equal("1", web.Data(cached + "&handle=postpaysettle"));
            return form + "?obj=" + cache + "p&currency=3&uex=0&rex=0&mod=&oplb=op_seae";
        }

        static void SumsApart(string sum, string side, string rmb, string usd)
        {
            Assert.Matches("\"FEETYPEREF\": \"" + side + "\",\\s*\"AMOUNT\": " + rmb + ",\\s*\"CURRENCY\": \"RMB\"", sum);
            Assert.Matches("\"FEETYPEREF\": \"" + side + "\",\\s*\"AMOUNT\": " + usd + ",\\s*\"CURRENCY\": \"USD\"", sum);
        }

        // 付费结算选费 -> DoPaySettlement's Post of 120 RMB + 15 USD: CURR "", each line's ORIGCURRENCY its own; Account
        // 付费结算 (Chfee_settlement) lists AMOUNTRMB 120 and AMOUNTUSD 15, and GetBillSum sums 120 RMB and 15 USD apart
        [Fact]
        public void AWebFormsPaySettlementInTwoCurrenciesIsReadApartOnAccount()
        {
            var web = WebSession.Admin();
            string customer, url = Chosen(web, "Settlements/SettlementGridSource.aspx?do=paysettle", "Settlements/DoPaySettlement.aspx", 2, 120, 15, out customer);
            Assert.Contains("付费结算提交成功", web.PostBack(url, web.Get(url), "", new Dictionary<string, string> { { "h_enter", "2" }, { "sel_settlemode", "3" } }));
            string billno = Convert.ToString(WebSession.Scalar("SELECT BILLNO FROM ch_fee_settlement WHERE CUSTOMERNAME = @p0 AND AMOUNTRMB = 120 AND AMOUNTUSD = 15 AND CURR = ''", customer));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee_do WHERE BILLNO = @p0 AND ORIGCURRENCY = 'USD' AND ORIGAMOUNT = 15", billno)));
            string list = web.Post("Account/Chfee_settlement/GetDataList", new Dictionary<string, string> {
                { "start", "0" }, { "limit", "10" }, { "sort", "" }, { "condition", "BILLNO='" + billno + "' and BILLTYPE=2" }, { "billtype", "2" } });
            Assert.Matches("\"AMOUNTRMB\": 120.0000,[^}]*\"AMOUNTUSD\": 15.0000", list);
            SumsApart(web.Post("Account/Chfee_settlement/GetBillSum", new Dictionary<string, string> { { "condition", "BILLNO='" + billno + "'" } }), "付", "120.0000", "15.0000");
        }

        // 收费申请选费 -> DoRecvApplication's Post of 80 RMB + 9 USD: Account 收费申请's GetBillSum sums 80 RMB and 9 USD apart
        [Fact]
        public void AWebFormsReceivableApplicationInTwoCurrenciesIsSummedApartOnAccount()
        {
            var web = WebSession.Admin();
            string customer, url = Chosen(web, "Settlements/SettlementGridSourceApp.aspx?do=recvsettleapp&bstype=0", "Settlements/DoRecvApplication.aspx", 1, 80, 9, out customer);
            Assert.Contains("申请提交成功", web.PostBack(url, web.Get(url), "", new Dictionary<string, string> { { "h_enter", "2" }, { "sel_settlemode", "3" } }));
            string billno = Convert.ToString(WebSession.Scalar("SELECT BILLNO FROM ch_fee_recvapplication WHERE CUSTOMERNAME = @p0", customer));
            SumsApart(web.Post("Account/Chfee_recvapplication/GetBillSum", new Dictionary<string, string> { { "condition", "c.BILLNO='" + billno + "'" } }), "收", "80.0000", "9.0000");
        }
    }
}
