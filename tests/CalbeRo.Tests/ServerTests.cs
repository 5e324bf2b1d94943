using System;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>The server as the code expects it: Chinese dates (yyyy-M-d H:mm:ss), addresses in any case.</summary>
    public class ServerTests
    {
        // CW/CwVouchersAddDoGridSource.ashx (isvouchers, as CW/CwVouchersAddDo.aspx asks it for the settlements
        // chosen on CwVouchersChFeeSettlementList): the voucher takes its year, month and number from the
        // server's date read as text, and the settlement gets its number
        [Fact]
        public void AVoucherMadeFromASettlementTakesTheYearAndMonthOfTheServersDate()
        {
            var web = WebSession.Admin();
            string gid = Guid.NewGuid().ToString(), billno = WebSession.Unique("CVS");
            WebSession.Execute("INSERT INTO ch_fee_settlement (GID, BILLNO, BILLSTATUS, SETTLEMODE, CUSTOMERNAME, SETTLETYPE, AMOUNTUSD, AMOUNTRMB, SETTLEUSER, SETTLETIME, ISDELETE) "
                + "VALUES (@p0, @p1, 1, 2, N'青岛船代', 3, 0, 200, N'管理员', '2026-04-01', 0)", gid, billno);
            WebSession.Execute("INSERT INTO ch_fee_do (GID, BILLNO, BSNO, FEEID, FEENAME, FEETYPE, CUSTOMERNAME, CURRENCY, AMOUNT, DOAMOUNT, ORIGAMOUNT, CATEGORY, ISDELETED) "
                + "VALUES (@p0, @p1, @p2, @p3, N'海运费', 1, N'青岛船代', 'RMB', 200, 200, 200, 2, 0)", Guid.NewGuid().ToString(), billno, "BS" + billno, Guid.NewGuid().ToString());
            DateTime today = (DateTime)WebSession.Scalar("SELECT GETDATE()");

            Assert.StartsWith("VOU", web.Data("CW/CwVouchersAddDoGridSource.ashx?read=isvouchers&gids=" + gid));
            string vouno = (string)WebSession.Scalar("SELECT VOUNO FROM ch_fee_settlement WHERE GID = @p0", gid);
            Assert.StartsWith(today.ToString("yyyyMM"), vouno);
            Assert.Equal(200m, Convert.ToDecimal(WebSession.Scalar("SELECT AMTDR FROM cw_vouchers WHERE VOUALLNO = @p0 AND ACCYEAR = @p1 AND ACCMONTH = @p2",
                vouno, today.ToString("yyyy"), today.ToString("MM"))));
        }

        // The addresses that the code writes in another case than the files' (AuditService's and
        // MessageService's shipping/orderlist.aspx, DoApplication's settlements/feepayaudit.aspx,
        // FeePayAuditService's paysettleapplication.aspx) open their pages
        [Fact]
        public void AddressesInAnotherCaseOpenTheirPages()
        {
            var web = WebSession.Admin();
            Assert.Contains("OrderList\n</title>", web.Get("shipping/orderlist.aspx").Replace("\r", ""));
            Assert.Contains("FeePayAudit\n</title>", web.Get("settlements/feepayaudit.aspx").Replace("\r", ""));
            Assert.Contains("PaySettleApplication\n</title>", web.Get("Settlements/paysettleapplication.aspx").Replace("\r", ""));
            Assert.Contains("var Grid", web.Get("scripts/GRID.JS"));
        }
    }
}
