using System;
using Xunit;

namespace CalbeRo.Tests
{
    public class WMSTests
    {
        [Fact]
        public void WarehouseDetailListsTheCompanysStockBySearch()
        {
            var web = WebSession.Admin();
            Assert.Contains("WMS/VwWmsDetailList.aspx", web.Get("Default.aspx"));
            Assert.Contains("mygrid_container_seae", web.Get("WMS/VwWmsDetailList.aspx"));
            string blno = WebSession.Unique("BLW"), nid = Guid.NewGuid().ToString(), other = Guid.NewGuid().ToString();
            const string Insert = "INSERT INTO VW_WMS_DETAIL (NID, CORPID, BLNO, CUSTOMERNAME, STORAGENAME, GOODSNAME, WMSNO, WMSDATE, GOODSRKSL, GOODSSTOCK) VALUES (@p0, @p1, @p2, N'青岛客户', N'一号仓', N'钢材', 'WMS1', '2026-02-01', 10, 4)";
            WebSession.Execute(Insert, nid, "C0000000-0000-0000-0000-000000000001", blno);
            WebSession.Execute(Insert, other, "C0000000-0000-0000-0000-000000000099", blno + "X");

            string search = Uri.EscapeDataString("{\"no\":\"" + blno + "\",\"storagename\":\"一号仓\"}");
            string rows = web.Data("WMS/VwWmsDetailListGridSource.aspx?handle=list&cur_page=1&show_page=30&hid_sel=" + search);
            Assert.StartsWith("{rows:[{id:\"" + nid + "\",data:[\"0\",\"" + blno + "\",\"\",\"青岛客户\",\"一号仓\",\"钢材\",\"\",\"\",\"WMS1\",", rows);
            Assert.Contains("\"10.0000\",\"\",\"\",\"4.0000\"", rows);
            Assert.DoesNotContain(other, rows);
            Assert.Equal("1", web.Data("WMS/VwWmsDetailListGridSource.aspx?handle=page&show_page=30&hid_sel=" + search));
            Assert.Equal("{rows:[]}", web.Data("WMS/VwWmsDetailListGridSource.aspx?handle=list&cur_page=1&show_page=30&hid_sel=" + Uri.EscapeDataString("{\"no\":\"" + blno + "\",\"storagename\":\"二号仓\"}")));
        }
    }
}
