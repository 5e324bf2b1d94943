using System;
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>A saved pay application posts as a plain Post does, and the receivable
    /// application list shows the settlement of a settled application.</summary>
    public class PayApplicationPostAndSettledApplicationsTests
    {
        // A customer's bill (operated by admin) with one fee of the kind given, all chosen on the fee-choosing
        // source and posted under cache + "p", as the pickers' Search, Choose all and Apply do.
        static string Choose(WebSession web, string source, int feetype, decimal amount, out string fee)
        {
            string customer = WebSession.Unique("客户"), bsno = WebSession.Unique("BS"), cache = WebSession.Unique("i83b");
            fee = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO op_seae (BSNO, CUSTOMERNAME, MBLNO, HBLNO, OP) VALUES (@p0, @p1, @p2, @p3, N'管理员')", bsno, customer, "M" + bsno, "H" + bsno);
            WebSession.Execute("INSERT INTO ch_fee (GID, BSNO, FEETYPE, FEENAME, CUSTOMERNAME, CURRENCY, AMOUNT, SETTLEMENT, ORDERAMOUNT, FEESTATUS) VALUES (@p0, @p1, @p2, N'海运费', @p3, 'RMB', @p4, 0, 0, 0)",
                fee, bsno, feetype, customer, amount);
            string search = "&search=" + Uri.EscapeDataString("{\"cus\":\"" + customer + "\"}");
            string cached = source + "&ordercachename=" + cache + "o&bsnocachename=" + cache + "b&totalcachename=" + cache + "t&postsession=" + cache + "p";
            Assert.Contains("\"state\":1", web.Data(cached + "&handle=cacheorder&op=check" + search));
            Assert.Equal("1", web.Data(cached + "&handle=postpaysettle"));
            return cache + "p";
        }

        // DoApplication's Save, then Post, stores the application 3 with its line of category 4, as a plain Post.
        [Fact]
        public void ASavedPayApplicationPostsAsAPlainPost()
        {
            var web = WebSession.Admin();
            string fee, url = "Settlements/DoApplication.aspx?obj=" + Choose(web, "Settlements/SettlementGridSourceApp.aspx?do=paysettleapp", 2, 300, out fee) + "&currency=1&uex=0&rex=0&mod=&oplb=op_seae";
            string saved = web.PostBack(url, web.Get(url), "", new Dictionary<string, string> { { "h_enter", "1" }, { "sel_settlemode", "3" } });
            Assert.Contains("申请保存成功", saved);
            Assert.Contains("申请提交成功", web.PostBack(url, saved, "", new Dictionary<string, string> { { "h_enter", "2" }, { "sel_settlemode", "3" } }));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee_payapplication a INNER JOIN ch_fee_do d ON d.BILLNO = a.BILLNO "
                + "WHERE d.FEEID = @p0 AND a.BILLSTATUS = 3 AND d.CATEGORY = 4 AND d.DOAMOUNT = 300", fee)));
        }

        // An application settled on DoRecvApplicationSettlement (收费申请结算) is listed on 收费申请 with its settlement's number, until it is cancelled.
        [Fact]
        public void ASettledReceivableApplicationIsListedWithItsSettlement()
        {
            var web = WebSession.Admin();
            string fee, url = "Settlements/DoRecvApplication.aspx?obj=" + Choose(web, "Settlements/SettlementGridSourceApp.aspx?do=recvsettleapp&bstype=0", 1, 500, out fee) + "&currency=1&uex=0&rex=0&mod=&oplb=op_seae";
            Assert.Contains("申请提交成功", web.PostBack(url, web.Get(url), "", new Dictionary<string, string> { { "h_enter", "2" }, { "sel_settlemode", "3" } }));
            string app = (string)WebSession.Scalar("SELECT BILLNO FROM ch_fee_do WHERE FEEID = @p0", fee);
            url = "Settlements/DoRecvApplicationSettlement.aspx?billno=" + app;
            Assert.Contains("收费结算成功", web.PostBack(url, web.Get(url), "", new Dictionary<string, string> { { "h_enter", "1" }, { "sel_settlemode", "3" } }));
            string settlement = (string)WebSession.Scalar("SELECT BILLNO FROM ch_fee_do WHERE FEEID = @p0 AND BILLNO <> @p1", fee, app);
            string list = "Settlements/RecvSettlementGridSource.aspx?handle=recvapp&cur_page=1&show_page=30&search=" + Uri.EscapeDataString("{\"no\":\"" + app + "\"}");
            Assert.Contains("\"" + settlement + "\"", web.Data(list));
            // 收费结算's Cancel (FeeSettlementDA.CacelRecvSettle's UPDATE ch_fee_do ... FROM ch_fee_do AS D) takes it back off the list
            Assert.Equal("1", web.Data("Settlements/SettlementGridSource.aspx?handle=cancelrecvsettle&billno=" + settlement));
            Assert.DoesNotContain("\"" + settlement + "\"", web.Data(list));
        }
    }
}
