using System;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>进口入库's lock books the fees of a lot with no import bill under the lot.</summary>
    public class ImportLotLockFeesTests
    {
        // 进口入库's save stores ASSOCIATEDNO '' for a lot with no bill; its lock (ZenmerioInfo WmsListGridSource islock)
        // enters the 仓储装卸费 under the lot's GID, so 收费申请选费 (SettlementGridSourceApp) lists the lot under 仓储入库 (7).
        [Fact]
        public void ALockedImportLotWithNoBillIsListedUnderWarehouseIn()
        {
            var web = WebSession.Admin();
            string lot = "Wms" + Guid.NewGuid().ToString("N"), customer = WebSession.Unique("货主");
            WebSession.Execute("INSERT INTO wms (GID, WMSNO, CUSTOMERNAME, ARCLIENT, WMSOP, ASSOCIATEDNO, CORPID, ISLOCK, ISDELETE) VALUES (@p0, @p1, @p2, @p2, N'管理员', '', 'C0000000-0000-0000-0000-000000000001', 0, 0)", lot, WebSession.Unique("RK"), customer);
            WebSession.Execute("INSERT INTO wms_in (GID, ASSOCIATEDNO, GOODSPACK, GOODSRKSL, ARFEE, APFEE, ISLOCK, ISDELETE) VALUES (@p0, @p1, 10, 10, 30, 12, 0, 0)", Guid.NewGuid().ToString(), lot);
            web.Data("ZenmerioInfo/WmsListGridSource.aspx?handle=islock&gids=" + lot);
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee WHERE BSNO = @p0 AND FEENAME = N'仓储装卸费'", lot)));
            string search = Uri.EscapeDataString("{\"cus\":\"" + customer + "\",\"bno\":\"\",\"ves\":\"\",\"voy\":\"\",\"fnm\":\"\",\"bty\":\"7\",\"fty\":\"\",\"cur\":\"\",\"op\":\"\"}");
            Assert.Contains(lot, web.Data("Settlements/SettlementGridSourceApp.aspx?handle=ordersearch&do=recvsettleapp&bstype=0&ordercachename=" + Guid.NewGuid() + "&search=" + search));
        }

        // the lock pressed twice enters the lot's fees once; unlocked and locked again, once more
        [Fact]
        public void ALotLockedTwiceHasItsFeesOnce()
        {
            var web = WebSession.Admin();
            string lot = "Wms" + Guid.NewGuid().ToString("N"), grid = "ZenmerioInfo/WmsListGridSource.aspx?gids=" + lot + "&handle=";
            WebSession.Execute("INSERT INTO wms (GID, WMSNO, CUSTOMERNAME, ARCLIENT, WMSOP, ASSOCIATEDNO, CORPID, ISLOCK, ISDELETE) VALUES (@p0, @p1, @p2, @p2, N'管理员', '', 'C0000000-0000-0000-0000-000000000001', 0, 0)", lot, WebSession.Unique("RK"), WebSession.Unique("货主"));
            WebSession.Execute("INSERT INTO wms_in (GID, ASSOCIATEDNO, GOODSPACK, GOODSRKSL, ARFEE, APFEE, ISLOCK, ISDELETE) VALUES (@p0, @p1, 10, 10, 30, 12, 0, 0)", Guid.NewGuid().ToString(), lot);
            Func<int> fees = () => Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee WHERE WMSOUTBSNO = @p0", lot));
            web.Data(grid + "islock");
            web.Data(grid + "islock");
            Assert.Equal(2, fees());
            web.Data(grid + "notlock");
            Assert.Equal(0, fees());
            web.Data(grid + "islock");
            Assert.Equal(2, fees());
        }
    }
}
