/*
 * Drives one receivable fee through choosing and posting an application, settling that application
 * and cancelling the settlement, reading the database between steps. The business row and a 300
 * RMB fee with ORDERAMOUNT 0 are inserted directly. Each page call then reads what the previous
 * one wrote: the cached choice, the posted session key, or the application's BILLNO. The steps
 * must therefore run in this order. The final asserts check that cancelling gives ORDERAMOUNT back
 * as 300 while the fee is unsettled, and that the application's BILLSTATUS reads 0.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>Cancelling on 收费结算 the settlement of a receivable application gives its amount back
    /// to the fee's ORDERAMOUNT (FeeSettlementDA.CacelRecvSettle), so the fee stays with the application.</summary>
    public class RecvSettlementCancelTests
    {
        // 收费申请选费's Choose all and Apply, DoRecvApplication's Post, 收费申请结算's DoRecvApplicationSettlement Settle,
        // then 收费结算's Cancel settlement (SettlementGridSourceApp cancelrecvsettle)
        [Fact]
        public void ACancelledApplicationSettlementGivesTheFeeBackToItsApplication()
        {
            var web = WebSession.Admin();
            string customer = WebSession.Unique("八六乙"), bsno = WebSession.Unique("BS"), cache = WebSession.Unique("i86b"), fee = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO op_seae (BSNO, CUSTOMERNAME, MBLNO, HBLNO, OP) VALUES (@p0, @p1, @p2, @p2, N'管理员')", bsno, customer, "M" + bsno);
            WebSession.Execute("INSERT INTO ch_fee (GID, BSNO, FEETYPE, FEENAME, CUSTOMERNAME, CURRENCY, AMOUNT, SETTLEMENT, ORDERAMOUNT, FEESTATUS) VALUES (@p0, @p1, 1, N'海运费', @p2, 'RMB', 300, 0, 0, 0)",
                fee, bsno, customer);
            // All four cache names share one prefix with suffixes o, b, t and p; the p key is the
            // one DoRecvApplication is later given as obj, so postpaysettle must fill it first.
            string cached = "Settlements/SettlementGridSourceApp.aspx?do=recvsettleapp&bstype=0&ordercachename=" + cache + "o&bsnocachename=" + cache + "b&totalcachename=" + cache + "t&postsession=" + cache + "p";
            Assert.Contains("\"state\":1", web.Data(cached + "&handle=cacheorder&op=check&search=" + Uri.EscapeDataString("{\"cus\":\"" + customer + "\"}")));
            Assert.Equal("1", web.Data(cached + "&handle=postpaysettle"));
            string url = "Settlements/DoRecvApplication.aspx?obj=" + cache + "p&currency=1&uex=0&rex=0&mod=&oplb=op_seae";
            Assert.Contains("申请提交成功", web.PostBack(url, web.Get(url), "", new Dictionary<string, string> { { "h_enter", "2" }, { "sel_settlemode", "3" } }));
            // At this point the fee has only one ch_fee_do row, the application's, so the scalar
            // is unambiguous.
            string app = (string)WebSession.Scalar("SELECT BILLNO FROM ch_fee_do WHERE FEEID = @p0", fee);
            url = "Settlements/DoRecvApplicationSettlement.aspx?billno=" + app;
            Assert.Contains("收费结算成功", web.PostBack(url, web.Get(url), "", new Dictionary<string, string> { { "h_enter", "1" }, { "sel_settlemode", "3" } }));
            Assert.Equal(0m, WebSession.Scalar("SELECT ORDERAMOUNT FROM ch_fee WHERE GID = @p0", fee));
            // Settling adds a second ch_fee_do row for the fee; excluding the application's BILLNO
            // leaves the settlement's number.
            string settlement = (string)WebSession.Scalar("SELECT BILLNO FROM ch_fee_do WHERE FEEID = @p0 AND BILLNO <> @p1", fee, app);
            Assert.Equal("1", web.Data("Settlements/SettlementGridSourceApp.aspx?handle=cancelrecvsettle&billno=" + settlement));
            // The SETTLEMENT = 0 filter makes the scalar null, and the assert fail, if cancelling
            // left the fee marked settled.
            Assert.Equal(300m, WebSession.Scalar("SELECT ORDERAMOUNT FROM ch_fee WHERE GID = @p0 AND SETTLEMENT = 0", fee));
            Assert.Equal("0", WebSession.Scalar("SELECT BILLSTATUS FROM ch_fee_recvapplication WHERE BILLNO = @p0", app).ToString());
        }
    }
}
