/*
 * Checks that the warehouse detail grid lists stock lots found by bill number and storage name,
 * and only the right company's. Lots are created through the WMS controller's Save action, and a
 * regex takes the new GID from its reply. The grid source is then given a URL-escaped JSON search
 * in hid_sel. It is asked for rows with handle=list and for the page count with handle=page,
 * including a search whose bill number ends in a comma.
 */
using System;
using System.Text.RegularExpressions;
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
            // two lots taken in on the warehouse screen, one of them another company's
            var wms = new MvcJob("MvcShipping/WMS");
            string blno = WebSession.Unique("BLW");
            // Save with opstatus add and empty body arrays creates one lot with 10 received and 4
            // in stock. The regex yields an empty string when the reply carries no GID.
            Func<string, string, string> lot = (corp, bl) => Regex.Match(wms.Call("Save", "opstatus", "add", "WMSINBody", "[]", "WMSINBodyDel", "[]", "WMSRATEBody", "[]", "WMSRATEBodyDel", "[]",
                "data", "{\"GID\":\"\",\"WMSDATE\":\"2026-02-01\",\"CUSTOMERNAME\":\"青岛客户\",\"STORAGENAME\":\"一号仓\",\"GOODSNAME\":\"钢材\",\"GOODSRKSL\":10,\"GOODSSTOCK\":4,\"ASSOCIATEDNO\":\"\",\"BLNO\":\"" + bl + "\",\"CORPID\":\"" + corp + "\"}"),
                "\"GID\": \"([^\"]*)\"").Groups[1].Value;
            // The second lot differs in CORPID and in bill number, and its GID must never appear
            // in the rows.
            string nid = lot("C0000000-0000-0000-0000-000000000001", blno), other = lot("C0000000-0000-0000-0000-000000000099", blno + "X");
            Assert.StartsWith("Wms", nid);
            string wmsno = Convert.ToString(WebSession.Scalar("SELECT WMSNO FROM WMS WHERE GID = @p0", nid));

            string search = Uri.EscapeDataString("{\"no\":\"" + blno + "\",\"storagename\":\"一号仓\"}");
            string rows = web.Data("WMS/VwWmsDetailListGridSource.aspx?handle=list&cur_page=1&show_page=30&hid_sel=" + search);
            // Rows open with the check cell, the bill number, an empty cell, customer, storage and
            // goods. Two empty cells follow, then the WMSNO read back from the table.
            Assert.StartsWith("{rows:[{id:\"" + nid + "\",data:[\"0\",\"" + blno + "\",\"\",\"青岛客户\",\"一号仓\",\"钢材\",\"\",\"\",\"" + wmsno + "\",", rows);
            // GOODSRKSL 10 and GOODSSTOCK 4 come back with four decimals, with 0.0000 and an empty
            // cell between them.
            Assert.Contains("\"10.0000\",\"0.0000\",\"\",\"4.0000\"", rows);
            Assert.DoesNotContain(other, rows);
            // One matching lot at 30 rows a page gives a page count of 1.
            Assert.Equal("1", web.Data("WMS/VwWmsDetailListGridSource.aspx?handle=page&show_page=30&hid_sel=" + search));
            // a comma typed in a search box keeps the search to what comes before it
            string comma = Uri.EscapeDataString("{\"no\":\"" + blno + ",\",\"storagename\":\"一号仓\"}");
            // The trailing comma still finds the same lot first, and the page count below stays 1.
            Assert.StartsWith("{rows:[{id:\"" + nid + "\",", web.Data("WMS/VwWmsDetailListGridSource.aspx?handle=list&cur_page=1&show_page=30&hid_sel=" + comma));
            Assert.Equal("1", web.Data("WMS/VwWmsDetailListGridSource.aspx?handle=page&show_page=30&hid_sel=" + comma));
            // The same bill number under another storage name finds nothing, so storagename
            // filters as well.
            Assert.Equal("{rows:[]}", web.Data("WMS/VwWmsDetailListGridSource.aspx?handle=list&cur_page=1&show_page=30&hid_sel=" + Uri.EscapeDataString("{\"no\":\"" + blno + "\",\"storagename\":\"二号仓\"}")));
        }
    }
}
