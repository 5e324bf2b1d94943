/*
 * Checks that a warehouse lot, once locked in, is offered by the fee pickers under its warehouse
 * kind. The lot is seeded into wms and wms_in, the lock action enters its fees into ch_fee under
 * the lot's GID, and then the invoice picker and the payment settlement picker are searched with
 * bill kind 7 and kind 1.
 */
using System;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>The fee pickers find the warehouse bills (VW_Settlement's kinds 6-9).</summary>
    public class FeePickerWarehouseBillsTests
    {
        static string Search(string cus, string bty)
        {
            // The search JSON carries every field the picker page sends, all blank except the
            // customer and the bill kind, and is escaped for the query string.
            return Uri.EscapeDataString("{\"cus\":\"" + cus + "\",\"bno\":\"\",\"ves\":\"\",\"voy\":\"\",\"fnm\":\"\",\"bty\":\"" + bty + "\",\"fty\":\"\",\"cur\":\"\",\"op\":\"\"}");
        }

        // 装卸入库's lock (WmsListGridSource islock) enters the lot's fees under its GID; 导入费用开票 (InvoiceApplicationGridSource do=import)
        // and 付费结算选费 (SettlementGridSource do=paysettle) list the lot under 仓储入库 (7), not under 海运出口 (1).
        [Fact]
        public void ALockedInLotIsListedByThePickersUnderWarehouseIn()
        {
            var web = WebSession.Admin();
            string lot = "Wms" + Guid.NewGuid().ToString("N"), customer = WebSession.Unique("货主"), truck = WebSession.Unique("车队");
            WebSession.Execute("INSERT INTO wms (GID, WMSNO, CUSTOMERNAME, TRUCKNAME, WMSOP, ISLOCK, ISDELETE) VALUES (@p0, @p1, @p2, @p3, N'管理员', 0, 0)", lot, WebSession.Unique("RK"), customer, truck);
            // The in-line has a receivable fee of 100 and a payable fee of 40, which is why the
            // lock must enter two fee rows.
            WebSession.Execute("INSERT INTO wms_in (GID, ASSOCIATEDNO, GOODSPACK, GOODSRKSL, ARFEE, APFEE, ISLOCK, ISDELETE) VALUES (@p0, @p1, 10, 10, 100, 40, 0, 0)", Guid.NewGuid().ToString(), lot);
            // The lock action answers an empty string when it succeeds.
            Assert.Equal("", web.Data("PRITEVIK/WmsListGridSource.aspx?handle=islock&gids=" + lot + "&islockdate=2026-12-06"));
            // Both fees sit under the lot's GID as BSNO with FEESTATUS 0.
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee WHERE BSNO = @p0 AND FEESTATUS = 0", lot)));

            // A new ordercachename for each search keeps earlier ticks from mixing into the
            // listing.
            string import = "Invoice/InvoiceApplicationGridSource.aspx?do=import&handle=ordersearch&ordercachename=" + Guid.NewGuid() + "&search=";
            // Under kind 7 the lot is listed with its check cell, the kind name 仓储入库 and the
            // customer.
            Assert.Contains("{id:\"" + lot + "\",data:[\"0\",\"仓储入库\",\"" + customer + "\"", web.Data(import + Search(customer, "7")));
            Assert.DoesNotContain(lot, web.Data(import + Search(customer, "1")));
            // The payment picker is searched with no customer, so the lot is found by kind alone.
            Assert.Contains(lot, web.Data("Settlements/SettlementGridSource.aspx?do=paysettle&handle=ordersearch&ordercachename=" + Guid.NewGuid() + "&search=" + Search("", "7")));
        }
    }
}
