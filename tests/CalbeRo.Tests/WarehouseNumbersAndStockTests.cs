/*
 * Checks warehouse out bills, stock lists and handling lists against rows seeded straight into the
 * database or through the ImportAndWarehouseScreensTests helpers (StockLot, Lot, OutLine,
 * OutBillJson, OutLines). Each test names its clients with WebSession.Unique, so a search on the
 * client picks out only its own rows. It then reads the grid sources' answers through Data and
 * matches exact cell strings. Searches go to the grid sources as escaped SQL fragments in the sel
 * parameter, and none of the tests removes its rows.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>The warehouse mends: the seeded number rules give each out bill its own number and
    /// lines; the stock views read a handling lot's lines and a lot's owner as the forms write them.</summary>
    public class WarehouseNumbersAndStockTests
    {
        /// <summary>
        /// This company id is written to CORPID on the WMS and wms_in rows that the tests insert.
        /// </summary>
        private const string Corp = "C0000000-0000-0000-0000-000000000001";

        [Fact]
        public void TwoOutBillsKeepTheirOwnNumbersLinesAndTotals()
        {
            var web = WebSession.Admin();
            string client = WebSession.Unique("两张出库单客户");
            string lot = ImportAndWarehouseScreensTests.StockLot(client);
            const string Form = "ZenmerioFee/WmsOutEdit.aspx?handle=add&ischangecust=0";
            string[] bsno = new string[2];
            for (int i = 0; i < 2; i++)
            {
                // A fresh page on each pass, so that each postback carries that page's own hidden
                // fields.
                string page = web.Get(Form);
                // The client's stock rows as the form's in-list grid gives them; OutLines builds
                // the bill's line from them.
                string rows = web.Data("ZenmerioFee/WmsRateGridSource.aspx?handle=wmsinlist&search=" + Uri.EscapeDataString("{\"cus\":\"" + client + "\"}"));
                // Pass 0 posts 2 packs and 1 ton, and pass 1 posts 3 packs and 2 tons.
                string packs = (i + 2).ToString(), tons = (i + 1).ToString();
                // The date "2026-03-1" + i gives 2026-03-10 and 2026-03-11, which the lookup below
                // matches on DODATE.
                web.PostBack(Form, page, "", new Dictionary<string, string> { { "h_post_2", "2" },
                    { "WoContainer", ImportAndWarehouseScreensTests.OutBillJson(client, "", "2026-03-1" + i, tons, packs, "出库") }, { "WoDetailContainer", ImportAndWarehouseScreensTests.OutLines(rows, packs, tons, "0", "鲁A" + i, "") } });
                bsno[i] = (string)WebSession.Scalar("SELECT BSNO FROM WMS_OUT WHERE CUSTOMERNAME = @p0 AND DODATE = @p1", client, new DateTime(2026, 3, 10 + i));
                // The seeded number rule gives a BSNO that starts with CK and the current year.
                Assert.StartsWith("CK" + DateTime.Now.Year, bsno[i]);
                // The header keeps the posted tons in GOODSPFSL and the packs in GOODSPACKPFSL.
                Assert.Equal(i + 1m, Convert.ToDecimal(WebSession.Scalar("SELECT GOODSPFSL FROM WMS_OUT WHERE BSNO = @p0", bsno[i])));
                Assert.Equal(i + 2m, Convert.ToDecimal(WebSession.Scalar("SELECT GOODSPACKPFSL FROM WMS_OUT WHERE BSNO = @p0", bsno[i])));
                Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM WMS_OUT_Detail WHERE OUTBSNO = @p0", bsno[i])));
            }
            Assert.NotEqual(bsno[0], bsno[1]);
            // Both bills' lines point at the lot through INBSNO: tons 1+2=3 and packs 2+3=5 add up
            // to 8.
            Assert.Equal(8m, Convert.ToDecimal(WebSession.Scalar("SELECT SUM(GOODSPFSL) + SUM(GOODSPACKPFSL) FROM WMS_OUT_Detail WHERE INBSNO = @p0", lot)));
        }

        [Fact]
        public void HandlingLotIsInStockAndSettledByItsLines()
        {
            var web = WebSession.Admin();
            string client = WebSession.Unique("装卸行客户"), lot = Guid.NewGuid().ToString();
            // as PRITEVIK/PriteVikInfo saves a lot: the header without goods or quantities, the goods on its lines
            WebSession.Execute("INSERT INTO WMS (GID, WMSNO, WMSDATE, CUSTOMERNAME, GOODSNAME, GOODSPACK, GOODSRKSL, CORPID, ISDELETE) VALUES (@p0, @p1, '2026-03-01', @p2, '', 0, 0, @p3, 0)",
                lot, "ZX" + lot.Substring(0, 6), client, Corp);
            string first = null;
            // Each pair is packs then tons: 6 packs and 4 tons, then 2 packs and 1 ton; ARFEE
            // below is tons×10, giving 40 and 10.
            foreach (var line in new[] { new[] { "6", "4" }, new[] { "2", "1" } })
            {
                string gid = Guid.NewGuid().ToString();
                // Keeps the GID of the first line, the one that goods go out of.
                first = first ?? gid;
                WebSession.Execute("INSERT INTO wms_in (GID, ASSOCIATEDNO, CLIENTNAME, GOODSNAME, GOODSMODEL, CHARGEUNIT, GOODSPACK, GOODSRKSL, ARFEE, APFEE, ISDELETE, CORPID) VALUES (@p0, @p1, @p2, N'木箱', 'X1', N'吨', @p3, @p4, @p5, 0, 0, @p6)",
                    gid, lot, client, decimal.Parse(line[0]), decimal.Parse(line[1]), decimal.Parse(line[1]) * 10, Corp);
            }
            // what goes out of a handling lot is taken from one of its lines (WMS_OUT_Detail.INBSNO, the line's GID)
            ImportAndWarehouseScreensTests.OutLine(first, client, "木箱", 2, 3, 0, 0, "2026-03-05");

            string rows = web.Data("PRITEVIK/vw_wms_stocktake_gridsource.aspx?cur_page=1&show_page=30&handle=list&sel=" + Uri.EscapeDataString(" AND CLIENTNAME = '" + client + "'"));
            // The first line shows 4 tons in, 2 out and 2 left, then 6 packs in, 3 out and 3 left.
            Assert.Contains("{id:\"" + first + "\",data:[\"" + client + "\",\"木箱\",\"X1\",\"4.0000\",\"2.0000\",\"2.0000\",\"6.0000\",\"3.0000\",\"3.0000\"]}", rows);
            // The second line is untouched: 1 ton with 0 out and 1 left, and 2 packs with 0 out
            // and 2 left.
            Assert.Contains(",data:[\"" + client + "\",\"木箱\",\"X1\",\"1.0000\",\"0.0000\",\"1.0000\",\"2.0000\",\"0.0000\",\"2.0000\"]}", rows);

            // the handling settlement: the lines' quantity and fee by goods and rate (5 t, 50 at 10 a ton)
            rows = web.Data("PRITEVIK/VwPritevikSettlementListGridSource.aspx?cur_page=1&show_page=30&handle=list&sel=" + Uri.EscapeDataString(" AND CUSTOMERNAME = '" + client + "' AND ENTERDATE < '2026-03-02'"));
            // Tons 4+1=5 at a rate of 10.00 give a fee of 40+10=50.
            Assert.Contains(",data:[\"" + client + "\",\"木箱\",\"5.0000\",\"10.00\",\"50\",", rows);
        }

        [Fact]
        public void StockListSumsByTheCustomerWhereALotHasNoRemark()
        {
            var web = WebSession.Admin();
            string customer = WebSession.Unique("无备注货主");
            // The lot gets an empty second argument; the search below matches REMARK on the
            // customer's name, so the view must put the customer there for this lot.
            ImportAndWarehouseScreensTests.Lot(customer, "", "线材", 9, 3, 0, 0, "2026-02-01");
            string rows = web.Data("WMS/VwWmsStocktakeList2GridSource.aspx?cur_page=1&show_page=30&handle=list&sel=" + Uri.EscapeDataString(" AND REMARK LIKE '%" + customer + "%'"));
            Assert.Contains("data:[\"" + customer + "\",\"线材\",", rows);
            Assert.Contains("\"9.0000\",\"9.0000\",\"0\",\"9.0000\",\"吨\"]", rows);
        }

        // a search of two clients is one term of the handling stock list's query: the list keeps to the lines in stock
        [Fact]
        public void HandlingStockListOfTwoClientsShowsOnlyTheLinesInStock()
        {
            var web = WebSession.Admin();
            string kept = WebSession.Unique("有货客户"), gone = WebSession.Unique("出清客户");
            var lines = new Dictionary<string, string>();
            foreach (string client in new[] { kept, gone })
            {
                lines[client] = Guid.NewGuid().ToString();
                // Each client's line sits under a lot of its own, returned by Lot and stored as
                // ASSOCIATEDNO, with 2 packs and 4 tons.
                WebSession.Execute("INSERT INTO wms_in (GID, ASSOCIATEDNO, CLIENTNAME, GOODSNAME, GOODSMODEL, CHARGEUNIT, GOODSPACK, GOODSRKSL, ISDELETE, CORPID) VALUES (@p0, @p1, @p2, N'木箱', 'X1', N'吨', 2, 4, 0, @p3)",
                    lines[client], ImportAndWarehouseScreensTests.Lot(client, "", "", 0, 0, 0, 0, "2026-03-01"), client, Corp);
            }
            // all of the second client's line went out
            ImportAndWarehouseScreensTests.OutLine(lines[gone], gone, "木箱", 4, 2, 0, 0, "2026-03-05");

            // The OR between the two client terms carries no parentheses of its own.
            string sel = "&sel=" + Uri.EscapeDataString(" AND CLIENTNAME = '" + kept + "' OR CLIENTNAME = '" + gone + "'");
            string rows = web.Data("PRITEVIK/vw_wms_stocktake_gridsource.aspx?cur_page=1&show_page=30&handle=list" + sel);
            Assert.Contains("{id:\"" + lines[kept] + "\"", rows);
            // The second client's line had all 4 tons and 2 packs taken out, so it must not
            // appear.
            Assert.DoesNotContain(lines[gone], rows);
            // The page action answers "1" because only the kept client's line matches.
            Assert.Equal("1", web.Data("PRITEVIK/vw_wms_stocktake_gridsource.aspx?handle=page" + sel));
        }

        // a search of two clients is one term of the handling detail list's and income list's queries: page 2 goes on from page 1
        [Fact]
        public void HandlingDetailAndIncomeListsOfTwoClientsShowEachRowOnOnePage()
        {
            var web = WebSession.Admin();
            string early = WebSession.Unique("明细A客户"), late = WebSession.Unique("明细B客户");
            // Both clients get the same lot and outbound figures; only the out dates differ, 04-10
            // against 04-20.
            string first = ImportAndWarehouseScreensTests.OutLine(ImportAndWarehouseScreensTests.Lot(early, "", "锌锭", 10, 4, 50, 20, "2026-04-02"), early, "锌锭", 4, 1, 20, 8, "2026-04-10");
            string second = ImportAndWarehouseScreensTests.OutLine(ImportAndWarehouseScreensTests.Lot(late, "", "锌锭", 10, 4, 50, 20, "2026-04-02"), late, "锌锭", 4, 1, 20, 8, "2026-04-20");

            // the detail list, the latest outbound line first
            const string Detail = "PRITEVIK/VwPritevikDetailListGridSource.aspx?handle=list&show_page=1";
            string sel = "&sel=" + Uri.EscapeDataString(" AND CUSTOMERNAME = '" + early + "' OR CUSTOMERNAME = '" + late + "'");
            // The line that went out on 04-20 leads page 1 with one row a page, and the one from
            // 04-10 follows on page 2.
            Assert.StartsWith("{rows:[{id:\"" + second + "\"", web.Data(Detail + "&cur_page=1" + sel));
            Assert.StartsWith("{rows:[{id:\"" + first + "\"", web.Data(Detail + "&cur_page=2" + sel));

            // the income list, by client's name
            const string Income = "PRITEVIK/VwWmsZXsumlistGridSource.aspx?handle=list&show_page=1";
            // The terms are in the reverse order from the detail search; the unique names start
            // 明细A and 明细B, so the early client comes first by name.
            sel = "&sel=" + Uri.EscapeDataString(" AND CUSTOMERNAME = '" + late + "' OR CUSTOMERNAME = '" + early + "'");
            Assert.StartsWith("{rows:[{id:\"" + early + "\"", web.Data(Income + "&cur_page=1" + sel));
            Assert.StartsWith("{rows:[{id:\"" + late + "\"", web.Data(Income + "&cur_page=2" + sel));
        }

        // the handling detail list's page sums (getfpk2) add up the rows that the list shows on that page, the latest outbound line first
        [Fact]
        public void HandlingDetailPageSumsAddUpTheRowsListedOnThatPage()
        {
            var web = WebSession.Admin();
            string client = WebSession.Unique("页合计客户");
            // the earlier lot's goods went out first
            string earlier = ImportAndWarehouseScreensTests.OutLine(ImportAndWarehouseScreensTests.Lot(client, "", "锌锭", 10, 4, 50, 20, "2026-04-01"), client, "锌锭", 3, 1, 30, 12, "2026-04-10");
            string later = ImportAndWarehouseScreensTests.OutLine(ImportAndWarehouseScreensTests.Lot(client, "", "锌锭", 6, 2, 60, 24, "2026-04-05"), client, "锌锭", 2, 1, 20, 8, "2026-04-25");
            const string Grid = "PRITEVIK/VwPritevikDetailListGridSource.aspx?show_page=1";
            string sel = "&sel=" + Uri.EscapeDataString(" AND CUSTOMERNAME = '" + client + "'");
            Assert.StartsWith("{rows:[{id:\"" + later + "\"", web.Data(Grid + "&handle=list&cur_page=1" + sel));
            // Page 1 holds only the later line: its lot's 6, 2, 60, 24 come as 2, 6, 60, 24, and
            // its outbound 2, 1, 20, 8 as 1, 2, 20, 8, so each group of four swaps the first two
            // figures.
            Assert.Equal("2.0000,6.0000,60.0000,24.0000,1.0000,2.0000,20.0000,8.0000", web.Data(Grid + "&handle=getfpk2&cur_page=1" + sel));
            Assert.StartsWith("{rows:[{id:\"" + earlier + "\"", web.Data(Grid + "&handle=list&cur_page=2" + sel));
            // Page 2 holds the earlier line: its lot's 10, 4, 50, 20 and its outbound 3, 1, 30, 12
            // come in the same swapped order.
            Assert.Equal("4.0000,10.0000,50.0000,20.0000,1.0000,3.0000,30.0000,12.0000", web.Data(Grid + "&handle=getfpk2&cur_page=2" + sel));
        }
    }
}
