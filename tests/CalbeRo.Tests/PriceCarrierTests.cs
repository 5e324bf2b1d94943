/*
 * Covers the carrier rate list. Rates are inserted straight into crm_price_carrier under one
 * unique carrier, read through the grid source with the list and page handles, and then deleted by
 * posting the list page with the chosen ids.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    public class PriceCarrierTests
    {
        /// <summary>
        /// Base grid URL for page 1 of 30 rows; handle comes last, so each call appends list or
        /// page and then its filters.
        /// </summary>
        private const string Grid = "PriceCarrier/CrmPriceCarrierListGridSource.aspx?cur_page=1&show_page=30&handle=";

        /// <summary>
        /// Inserts one rate for the carrier and returns its new GID; only TYPE and LOCKFLAG vary,
        /// ISISSUE is always 1, and the prices are 1200 and 2300.
        /// </summary>
        private static string AddRate(string carrier, string type, int lockflag)
        {
            string gid = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO crm_price_carrier (GID, TYPE, CARRIER, PODLOAD, PORTDISCHARGE, DESTINATION, LANE, [20GP0], [40GP0], LOCKFLAG, ISISSUE, CORPID, COMMODITY) "
                + "VALUES (@p0, @p1, @p2, 'QINGDAO', 'HAMBURG', 'HAMBURG', N'欧洲线', '1200', '2300', @p3, 1, 'C0000000-0000-0000-0000-000000000001', N'普货')", gid, type, carrier, lockflag);
            return gid;
        }

        [Fact]
        public void CarrierRateListFiltersAndDeletesFullContainerRates()
        {
            var web = WebSession.Admin();
            // The start page must link to the list screen.
            Assert.Contains("PriceCarrier/CrmPriceCarrierList.aspx", web.Get("Default.aspx"));
            string carrier = WebSession.Unique("CR");
            string open = AddRate(carrier, "FCL", 0), locked = AddRate(carrier, "FCL", 1), lcl = AddRate(carrier, "LCL", 0);

            string rows = web.Data(Grid + "list&carrier=" + carrier);
            // The lock cell shows the no label for LOCKFLAG 0 and the yes label for 1; prices
            // print with four decimals, 1200.0000 and 2300.0000.
            Assert.Contains("{id:\"" + open + "\",data:[\"0\",\"否\",\"是\",\"" + carrier + "\",\"QINGDAO\",\"HAMBURG\",\"HAMBURG\",\"\",\"\",\"\",\"\",\"欧洲线\",\"1200.0000\",\"\",\"2300.0000\",", rows);
            Assert.Contains("{id:\"" + locked + "\",data:[\"0\",\"是\",", rows);
            // The LCL rate never shows, so the list keeps full container rates only.
            Assert.DoesNotContain(lcl, rows);
            // The page handle answers 2 for the two FCL rows, a row count, since both fit on one
            // 30-row page.
            Assert.Equal("2", web.Data(Grid + "page&carrier=" + carrier));
            string unlocked = web.Data(Grid + "list&lockflag=0&carrier=" + carrier);
            Assert.Contains(open, unlocked);
            Assert.DoesNotContain(locked, unlocked);

            string page = web.Get("PriceCarrier/CrmPriceCarrierList.aspx");
            // hid_id carries the chosen GIDs comma-separated, and btDel names the delete button.
            web.PostBack("PriceCarrier/CrmPriceCarrierList.aspx", page, "", new Dictionary<string, string> { { "hid_id", open + "," + locked }, { "btDel", "删除" } });
            Assert.Equal("{rows:[]}", web.Data(Grid + "list&carrier=" + carrier));
            // One row remains in the table: the LCL rate, which was never listed or chosen.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM crm_price_carrier WHERE CARRIER = @p0", carrier)));
        }
    }
}
