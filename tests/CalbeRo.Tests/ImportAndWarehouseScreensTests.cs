/*
 * Drives the WebForms warehouse, import, LCL, handling, box, bulk, audit and manifest screens end
 * to end through signed-in WebSession objects. Rows are seeded straight into the database with
 * WebSession.Execute, the screens' grid sources are read with Data, forms are posted with
 * PostBack, and the stored result is checked with WebSession.Scalar. Lot and OutLine write the WMS
 * and WMS_OUT_Detail rows that most warehouse cases start from, and the private helpers build the
 * JSON that the forms' scripts would post. Most cases make their own keys with Guid.NewGuid or
 * WebSession.Unique and filter their queries by them, so they can share one database. A few cases
 * change settings that others read as well: the numbering rules, the box reminder days and admin's
 * list layout.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>The WebForms import, warehouse, box and other business screens (ZenmerioInfo, ZenmerioInfoLCL, ZenmerioFee,
    /// PRITEVIK, WMS, box, BrinolorInfo, AuditProcess), with the helpers that enter lots and outbound bills for other tests.</summary>
    public class ImportAndWarehouseScreensTests
    {
        /// <summary>
        /// The company id written on every seeded WMS, WMS_OUT_Detail, wms_in and op_zenmerio row;
        /// the sea import form is asserted to store this same value, so seeded rows and form-made
        /// rows fall under the same company.
        /// </summary>
        private const string Corp = "C0000000-0000-0000-0000-000000000001";

        /// <summary>A lot taken into the warehouse (a row of WMS), as the warehouse-in screen saves it.</summary>
        internal static string Lot(string customer, string remark, string goods, decimal quantity, decimal packs, decimal arfee, decimal apfee, string date)
        {
            // The lot's WMSNO is "WMS" plus the first six characters of this GID, which is why
            // later expected rows rebuild the number from lot.Substring(0, 6) instead of reading
            // it back.
            string gid = Guid.NewGuid().ToString();
            // Quantity (@p6) fills GOODSRKSL, GOODSSTOCK and GOODSRKSLACTUAL, and packs (@p7) fill
            // GOODSPACK, GOODSPACKSTOCK and GOODSPACKACTUAL, so a new lot has all of its intake
            // still in stock. Storage, model M1, standard S1, grade A, slice 2 and the unit are
            // fixed here; that is where those cells in the expected grid rows come from. The
            // remark argument lands in REMARK, the column the owner stock list is searched by.
            WebSession.Execute("INSERT INTO WMS (GID, WMSNO, WMSDATE, CUSTOMERNAME, REMARK, STORAGENAME, GOODSNAME, GOODSMODEL, GOODSSTANDARD, GOODSGRADE, GOODSSLICE, CHARGEUNIT, GOODSRKSL, GOODSSTOCK, GOODSPACK, GOODSPACKSTOCK, GOODSRKSLACTUAL, GOODSPACKACTUAL, ARFEE, APFEE, CORPID, ISDELETE) "
                + "VALUES (@p0, @p1, @p2, @p3, @p4, N'一号仓', @p5, 'M1', 'S1', 'A', 2, N'吨', @p6, @p6, @p7, @p7, @p6, @p7, @p8, @p9, @p10, 0)",
                gid, "WMS" + gid.Substring(0, 6), DateTime.Parse(date), customer, remark, goods, quantity, packs, arfee, apfee, Corp);
            // The GID is what outbound lines take as INBSNO and what the per-lot grids report as
            // the row id.
            return gid;
        }

        /// <summary>An outbound line taken from a lot (a row of WMS_OUT_Detail).</summary>
        internal static string OutLine(string lot, string customer, string goods, decimal quantity, decimal packs, decimal arfee, decimal apfee, string date)
        {
            // The line's own OUTBSNO is "OUT" plus the first six characters of this GID; OutBill
            // later overwrites it with the bill's number.
            string gid = Guid.NewGuid().ToString();
            // The lot's GID goes into INBSNO, which ties the line to its lot; GOODSPFSL holds the
            // quantity out and GOODSPACKPFSL the packs out. The lot's GOODSSTOCK is left
            // untouched, so a list that shows 7 left of a 10-ton lot after 3 went out gets that
            // figure from the lines, while GOODSSTOCK still reads 10. OutBill lowers GOODSSTOCK by
            // itself.
            WebSession.Execute("INSERT INTO WMS_OUT_Detail (GID, INBSNO, OUTBSNO, CUSTOMERNAME, DODATE, STORAGENAME, GOODSNAME, GOODSMODEL, GOODSSTANDARD, GOODSGRADE, GOODSSLICE, CHARGEUNIT, GOODSPFSL, GOODSPACKPFSL, ARFEE, APFEE, CORPID) "
                + "VALUES (@p0, @p1, @p2, @p3, @p4, N'一号仓', @p5, 'M1', 'S1', 'A', 2, N'吨', @p6, @p7, @p8, @p9, @p10)",
                gid, lot, "OUT" + gid.Substring(0, 6), customer, DateTime.Parse(date), goods, quantity, packs, arfee, apfee, Corp);
            // This GID is the row id the handling detail list reports, and the key OutBill and the
            // export case use to set OUTBSNO afterwards.
            return gid;
        }

        /// <summary>
        /// Wraps a SQL condition as the sel parameter the grid sources read. Every caller writes
        /// the condition starting with " AND ", and Uri.EscapeDataString keeps its quotes, spaces
        /// and Chinese names intact in the query string.
        /// </summary>
        private static string Sel(string sql)
        {
            return "&sel=" + Uri.EscapeDataString(sql);
        }

        /// <summary>
        /// Owner stock list: two lots of one owner and one outbound line are summed into one owner
        /// row, then listed per lot by customer, then exported.
        /// </summary>
        [Fact]
        public void StockListSumsAnOwnersLotsLessWhatWentOut()
        {
            var web = WebSession.Admin();
            // The menu must link the stock list and the list must name its second grid source, so
            // the path a user clicks is checked as well as the data.
            Assert.Contains("WMS/VwWmsStocktakeList.aspx", web.Get("Default.aspx"));
            Assert.Contains("VwWmsStocktakeList2GridSource.aspx", web.Get("WMS/VwWmsStocktakeList.aspx"));
            // The owner goes into REMARK through Lot's remark argument and the customer into
            // CUSTOMERNAME; the owner grid is searched by the first and the per-lot grid by the
            // second.
            string owner = WebSession.Unique("货主"), customer = WebSession.Unique("客户");
            // First lot: 10 tons in 4 packs. Its GID is kept because the outbound line and the
            // per-lot row both refer to it.
            string lot = Lot(customer, owner, "钢材", 10, 4, 0, 0, "2026-02-01");
            // Second lot of the same owner and goods: 5 tons in 2 packs, so the owner grid has two
            // lots to add together.
            Lot(customer, owner, "钢材", 5, 2, 0, 0, "2026-02-03");
            // 3 tons in 1 pack go out of the first lot only, so the second lot keeps all 5.
            OutLine(lot, customer, "钢材", 3, 1, 0, 0, "2026-02-10");

            // Owner grid source, first page of 30 rows; the list, page, getsum and setexcel
            // handles all take the same sel.
            const string Grid2 = "WMS/VwWmsStocktakeList2GridSource.aspx?cur_page=1&show_page=30";
            // The owner condition is applied to the list, page and sum handles alike, so all three
            // describe the same rows.
            string rows = web.Data(Grid2 + "&handle=list" + Sel(" AND REMARK = '" + owner + "'"));
            // Trace of the expected row: packs 4 + 2 = 6 in, 6 in stock, 1 out, 5 left; tons 10 +
            // 5 = 15 in, 15 in stock, 3 out, 12 left; then the unit. The stock columns show 6 and
            // 15 because the seeded lines never lowered GOODSSTOCK.
            Assert.Contains("data:[\"" + owner + "\",\"钢材\",\"S1\",\"2.0000\",\"6.0000\",\"6.0000\",\"1.0000\",\"5.0000\",\"15.0000\",\"15.0000\",\"3.0000\",\"12.0000\",\"吨\"]", rows);
            // The page handle returns the number of matching rows, not pages: one owner row gives
            // "1", and the per-lot grid below gives "2" for two lots at 30 a page.
            Assert.Equal("1", web.Data(Grid2 + "&handle=page" + Sel(" AND REMARK = '" + owner + "'")));
            // getsum returns tons in, out, left, then packs in, out, left (15, 3, 12, 6, 1, 5),
            // joined by the full-width comma "，", so an expected text with ASCII commas would
            // never match.
            Assert.Equal("15.0000，3.0000，12.0000，6.0000，1.0000，5.0000", web.Data(Grid2 + "&handle=getsum" + Sel(" AND REMARK = '" + owner + "'")));
            // With no sel the list comes back empty rather than listing every owner's stock, so
            // the grid shows nothing until a search is given.
            Assert.Equal("{rows:[]}", web.Data(Grid2 + "&handle=list"));

            // the stock of each lot by customer: the first lot has 7 left, the second all 5
            const string Grid = "WMS/VwWmsStocktakeListGridSource.aspx?cur_page=1&show_page=30";
            // The per-lot grid is searched by CUSTOMERNAME, which both lots share.
            rows = web.Data(Grid + "&handle=list" + Sel(" AND CUSTOMERNAME = '" + customer + "'"));
            // Rows start with a "0" check cell, then customer and storage; the first row's id is
            // the first lot's GID.
            Assert.StartsWith("{rows:[{id:\"" + lot + "\",data:[\"0\",\"" + customer + "\",\"一号仓\",", rows);
            // The first lot's tail: 10 in, 10 in stock (GOODSSTOCK untouched), 3 out, 7 left, then
            // the unit.
            Assert.Contains("\"10.0000\",\"10.0000\",\"3.0000\",\"7.0000\",\"吨\"]}", rows);
            // Two lots of the customer, so the row count is "2".
            Assert.Equal("2", web.Data(Grid + "&handle=page" + Sel(" AND CUSTOMERNAME = '" + customer + "'")));

            // the export: the SQL that the page's script keeps for the Excel button, and the sheet it gives
            string sql = web.Data(Grid2 + "&handle=setexcel" + Sel(" AND REMARK = '" + owner + "'"));
            // Checks only that the owner condition survived into the kept statement, not its whole
            // text.
            Assert.Contains("REMARK = '" + owner + "'", sql);
            // The list page is fetched first because PostBack posts back from the page it is
            // given.
            string page = web.Get("WMS/VwWmsStocktakeList.aspx");
            // The statement goes back in hid_SQLExcel, and the ibExcel.x and ibExcel.y fields are
            // how an image button's click reaches the server in a post.
            string sheet = web.PostBack("WMS/VwWmsStocktakeList.aspx", page, "", new Dictionary<string, string> { { "hid_SQLExcel", sql }, { "ibExcel.x", "1" }, { "ibExcel.y", "1" } });
            // The exported sheet comes before the page's own markup, so only the text ahead of
            // "<!DOCTYPE" is searched; if that marker were missing, IndexOf would give -1 and
            // Substring would throw.
            int start = sheet.IndexOf("<!DOCTYPE");
            // 12.0000 is the tons left for the owner, so finding it proves the sheet holds the
            // summed row and not just the headers.
            Assert.Contains("12.0000", sheet.Substring(0, start));
        }

        /// <summary>
        /// Handling stock list: what is left of each client line, with lines that have gone out in
        /// full dropped.
        /// </summary>
        [Fact]
        public void HandlingStockListShowsWhatIsLeftOfEachClientsLots()
        {
            var web = WebSession.Admin();
            // The menu must link the handling stock list, and the list page must name its grid
            // source.
            Assert.Contains("PRITEVIK/VwWmsStocktakeList.aspx", web.Get("Default.aspx"));
            string page = web.Get("PRITEVIK/VwWmsStocktakeList.aspx");
            Assert.Contains("vw_wms_stocktake_gridsource.aspx", page);
            string client = WebSession.Unique("装卸客户");
            // handling lots as PriteVikInfo saves them: a header without goods, the goods on its lines
            Func<string, decimal, decimal, string> line = (date, quantity, packs) =>
            {
                // Each call to the lambda makes a goods-less WMS lot (Lot with empty goods and
                // zero figures) and a wms_in line under it that carries goods, packs and quantity;
                // it returns the line's GID, not the lot's.
                string gid = Guid.NewGuid().ToString();
                // ASSOCIATEDNO takes the new lot's GID, so the Lot call runs first and its return
                // value ties the line to its lot.
                WebSession.Execute("INSERT INTO wms_in (GID, ASSOCIATEDNO, CLIENTNAME, GOODSNAME, GOODSMODEL, CHARGEUNIT, GOODSPACK, GOODSRKSL, ISDELETE, CORPID) VALUES (@p0, @p1, @p2, N'铝锭', 'M1', N'吨', @p3, @p4, 0, @p5)",
                    gid, Lot(client, "", "", 0, 0, 0, 0, date), client, packs, quantity, Corp);
                return gid;
            };
            // First line: 10 tons in 4 packs on day 1; second line: 2 tons in 1 pack on day 2.
            string lot = line("2026-03-01", 10, 4), gone = line("2026-03-02", 2, 1);
            // 3 tons in 1 pack out of the first line; OutLine's lot argument here is the wms_in
            // line's GID.
            OutLine(lot, client, "铝锭", 3, 1, 0, 0, "2026-03-05");
            // All 2 tons and the 1 pack of the second line go out, leaving it nothing.
            OutLine(gone, client, "铝锭", 2, 1, 0, 0, "2026-03-06");

            const string Grid = "PRITEVIK/vw_wms_stocktake_gridsource.aspx?cur_page=1&show_page=30";
            string sel = Sel(" AND CLIENTNAME = '" + client + "'");
            // Equal on the whole text means the list holds exactly one row: the emptied line is
            // left out. Trace: 10 in, 3 out, 7 left; 4 packs in, 1 out, 3 left; the row id is the
            // first wms_in line.
            Assert.Equal("{rows:[{id:\"" + lot + "\",data:[\"" + client + "\",\"铝锭\",\"M1\",\"10.0000\",\"3.0000\",\"7.0000\",\"4.0000\",\"1.0000\",\"3.0000\"]}]}", web.Data(Grid + "&handle=list" + sel));
            // One remaining row, so the row count is "1".
            Assert.Equal("1", web.Data(Grid + "&handle=page" + sel));

            // The excel handle returns the statement that the page's Excel button exports.
            string sql = web.Data(Grid + "&handle=excel" + sel);
            // The page fetched before the lines were made is still good for the post, since only
            // hdSQL and the image button fields matter here.
            string sheet = web.PostBack("PRITEVIK/VwWmsStocktakeList.aspx", page, "", new Dictionary<string, string> { { "hdSQL", sql }, { "ibExcel.x", "1" }, { "ibExcel.y", "1" } });
            // Sheet cells are tab separated; the same six figures as the grid row must appear side
            // by side.
            Assert.Contains("10.0000\t3.0000\t7.0000\t4.0000\t1.0000\t3.0000", sheet);
        }

        /// <summary>
        /// Handling settlement: a client's quantities and fees summed over the dates asked.
        /// </summary>
        [Fact]
        public void HandlingSettlementSumsEachClientsFeesInTheDatesAsked()
        {
            var web = WebSession.Admin();
            Assert.Contains("PRITEVIK/VwPritevikSettlementList.aspx", web.Get("Default.aspx"));
            string page = web.Get("PRITEVIK/VwPritevikSettlementList.aspx");
            Assert.Contains("VwPritevikSettlementListGridSource.aspx", page);
            string client = WebSession.Unique("结算客户");
            // Lot: 10 tons in 4 packs, receivable 50 and payable 20, entered on day 2.
            string lot = Lot(client, "", "铜板", 10, 4, 50, 20, "2026-03-02");
            // Outbound line: 4 tons in 1 pack, receivable 20 and payable 8, on day 20 of the same
            // month.
            OutLine(lot, client, "铜板", 4, 1, 20, 8, "2026-03-20");

            const string Grid = "VwPritevikSettlementListGridSource.aspx?cur_page=1&show_page=30";
            // ENTERDATE from the first of the month up to but not including the next month's
            // first.
            string march = Sel(" AND CUSTOMERNAME = '" + client + "' AND ENTERDATE >= '2026-03-01' AND ENTERDATE < '2026-04-01'");
            string rows = web.Data("PRITEVIK/" + Grid + "&handle=list" + march);
            // Trace: quantity 10 + 4 = 14, receivable 50 + 20 = 70, payable 20 + 8 = 28; the 5.00
            // and 2.00 cells match 70 / 14 and 28 / 14.
            Assert.Contains(",data:[\"" + client + "\",\"铜板\",\"14.0000\",\"5.00\",\"70\",\"2.00\",\"28\"]}", rows);
            // One client and goods row, so the row count is "1".
            Assert.Equal("1", web.Data("PRITEVIK/" + Grid + "&handle=page" + march));
            // A window ending on the 10th leaves out the line of the 20th: 10, then 50 / 10 =
            // 5.00, 50, then 20 / 10 = 2.00, 20.
            Assert.Contains("\"10.0000\",\"5.00\",\"50\",\"2.00\",\"20\"]}", web.Data("PRITEVIK/" + Grid + "&handle=list" + Sel(" AND CUSTOMERNAME = '" + client + "' AND ENTERDATE < '2026-03-10'")));
            // No sel gives an empty list, as with the other stock grids.
            Assert.Equal("{rows:[]}", web.Data("PRITEVIK/" + Grid + "&handle=list"));

            // The March statement is the one posted with the export below.
            string sql = web.Data("PRITEVIK/" + Grid + "&handle=excel" + march);
            // The date boxes are posted along with hdSQL; the sheet must still hold the month's
            // summed row.
            string sheet = web.PostBack("PRITEVIK/VwPritevikSettlementList.aspx", page, "", new Dictionary<string, string> { { "hdSQL", sql }, { "tbENTERDATE", "2026-03-01" }, { "tbENTERDATE2", "2026-03-31" }, { "ibExcel.x", "1" }, { "ibExcel.y", "1" } });
            // The tab-separated sheet row carries the same five figures as the grid.
            Assert.Contains("14.0000\t5.00\t70\t2.00\t28", sheet);
        }

        // the handling stock list's and settlement's Excel buttons sheet the search that their grid source built for this session,
        // not a statement posted with it (here the one built for another session's search of another client)
        [Fact]
        public void HandlingStockAndSettlementExportsSheetTheSessionsOwnSearchNotAPostedStatement()
        {
            // This session's own searches are the ones its exports must follow.
            var web = WebSession.Admin();
            // Two clients with the same prefix, told apart by the unique part Unique adds.
            string mine = WebSession.Unique("导出客户"), other = WebSession.Unique("导出客户");
            // Each client gets one wms_in line of 10 tons in 4 packs with fees 50 and 20, under a
            // goods-less lot.
            foreach (string client in new[] { mine, other })
                WebSession.Execute("INSERT INTO wms_in (GID, ASSOCIATEDNO, CLIENTNAME, GOODSNAME, GOODSMODEL, CHARGEUNIT, GOODSPACK, GOODSRKSL, ARFEE, APFEE, ISDELETE, CORPID) VALUES (@p0, @p1, @p2, N'铝锭', 'M1', N'吨', 4, 10, 50, 20, 0, @p3)",
                    Guid.NewGuid().ToString(), Lot(client, "", "", 0, 0, 0, 0, "2026-03-02"), client, Corp);

            // Excel handle of the handling stock grid; calling it builds the export statement for
            // the calling session.
            const string Stock = "PRITEVIK/vw_wms_stocktake_gridsource.aspx?cur_page=1&show_page=30&handle=excel";
            // A second admin session builds the statement for the other client; its text is what
            // gets posted below.
            string others = WebSession.Admin().Data(Stock + Sel(" AND CLIENTNAME = '" + other + "'"));
            // The page is fetched before the own search, so the search made next is the last one
            // this session ran before the post.
            string page = web.Get("PRITEVIK/VwWmsStocktakeList.aspx");
            // This session's own search, for its own client, is made last before the export.
            web.Data(Stock + Sel(" AND CLIENTNAME = '" + mine + "'"));
            string sheet = web.PostBack("PRITEVIK/VwWmsStocktakeList.aspx", page, "", new Dictionary<string, string> { { "hdSQL", others }, { "ibExcel.x", "1" }, { "ibExcel.y", "1" } });
            // Substring(4) drops as many characters as the prefix given to Unique has; the
            // trailing tab requires the name to end a sheet cell.
            Assert.Contains(mine.Substring(4) + "\t", sheet);
            // The other client's name must not appear, although its statement was the one posted.
            Assert.DoesNotContain(other.Substring(4), sheet);

            // The same check for the handling settlement export.
            const string Settlement = "PRITEVIK/VwPritevikSettlementListGridSource.aspx?cur_page=1&show_page=30&handle=excel";
            // Again a separate session builds the other client's statement.
            others = WebSession.Admin().Data(Settlement + Sel(" AND CUSTOMERNAME = '" + other + "'"));
            page = web.Get("PRITEVIK/VwPritevikSettlementList.aspx");
            web.Data(Settlement + Sel(" AND CUSTOMERNAME = '" + mine + "'"));
            // The settlement page is posted with the other session's statement in hdSQL.
            sheet = web.PostBack("PRITEVIK/VwPritevikSettlementList.aspx", page, "", new Dictionary<string, string> { { "hdSQL", others }, { "ibExcel.x", "1" }, { "ibExcel.y", "1" } });
            // Own client in the sheet, the other one absent, as for the stock export.
            Assert.Contains(mine.Substring(4) + "\t", sheet);
            Assert.DoesNotContain(other.Substring(4), sheet);
        }

        [Fact]
        public void HandlingDetailListsEachLotWithItsOutboundLinesAndSums()
        {
            // Handling detail list: one row for each outbound line, with its lot's figures beside
            // its own.
            var web = WebSession.Admin();
            string client = WebSession.Unique("明细客户");
            // Lot: 10 tons in 4 packs, fees 50 and 20.
            string lot = Lot(client, "", "锌锭", 10, 4, 50, 20, "2026-04-02");
            // Outbound line: 4 tons in 1 pack, fees 20 and 8; its GID is kept because it becomes
            // the row id.
            string line = OutLine(lot, client, "锌锭", 4, 1, 20, 8, "2026-04-20");

            const string Grid = "PRITEVIK/VwPritevikDetailListGridSource.aspx?cur_page=1&show_page=30";
            string sel = Sel(" AND CUSTOMERNAME = '" + client + "'");
            // The list is searched by customer alone, so this client's single line is the only
            // row.
            string rows = web.Data(Grid + "&handle=list" + sel);
            // The row id is the outbound line, not the lot; the cell after the storage is empty.
            Assert.StartsWith("{rows:[{id:\"" + line + "\",data:[\"" + client + "\",\"一号仓\",\"\",\"锌锭\",\"M1\",", rows);
            // The lot's 10 and 4, its stock 10 and 4, the line's 1 pack and 4 tons, the unit, then
            // the lot's fees 50 and 20 and the line's 20 and 8.
            Assert.Contains("\"10.0000\",\"4.0000\",\"10.0000\",\"4.0000\",\"1.0000\",\"4.0000\",\"吨\",\"50.0000\",\"20.0000\",\"20.0000\",\"8.0000\"", rows);
            // One line, so the row count is "1".
            Assert.Equal("1", web.Data(Grid + "&handle=page" + sel));
            // getfpk joins with ASCII commas, unlike getsum's full-width ones; the totals are the
            // same eight figures as the row in a different order.
            Assert.Equal("4.0000,10.0000,50.0000,20.0000,1.0000,4.0000,20.0000,8.0000", web.Data(Grid + "&handle=getfpk" + sel));
        }

        [Fact]
        public void HandlingIncomeSumsStorageAndHandlingFeesByClient()
        {
            // Handling income per client: storage from wms_fee, handling from lots and lines, less
            // payables.
            var web = WebSession.Admin();
            string client = WebSession.Unique("收入客户");
            // Lot: receivable 50 and payable 20.
            string lot = Lot(client, "", "锡锭", 10, 4, 50, 20, "2026-05-02");
            // Line: receivable 20 and payable 8.
            OutLine(lot, client, "锡锭", 4, 1, 20, 8, "2026-05-20");
            // A storage fee row for the client in the fifth month of the year: 50 of area at 2
            // gives ARFEE 100.
            WebSession.Execute("INSERT INTO wms_fee (GID, FEEYEAR, FEEMONTH, CLIENTNAME, STORAGENAME, AREANAME, UNITPRICE, ACREAGE, ARFEE, UNIT, ISLOCK) VALUES (@p0, 2026, 5, @p1, N'一号仓', N'A区', 2, 50, 100, N'面积', 0)", Guid.NewGuid().ToString(), client);

            const string Grid = "PRITEVIK/VwWmsZXsumlistGridSource.aspx?cur_page=1&show_page=30";
            // ENTERDATE limited to that month.
            string may = Sel(" AND CUSTOMERNAME = '" + client + "' AND ENTERDATE >= '2026-05-01' AND ENTERDATE < '2026-06-01'");
            // Trace: storage 100, handling 50 + 20 = 70, total 100 + 70 = 170, payable 20 + 8 =
            // 28, net 170 - 28 = 142; the row id is the client name.
            Assert.Equal("{rows:[{id:\"" + client + "\",data:[\"" + client + "\",\"100\",\"70\",\"170\",\"28\",\"142\"]}]}", web.Data(Grid + "&handle=list" + may));
            // One client row, so the row count is "1".
            Assert.Equal("1", web.Data(Grid + "&handle=page" + may));
            // Before the 10th only the lot counts: 100, 50, 150, 20, and 150 - 20 = 130. The
            // storage fee still shows, so it is not filtered by that bound.
            Assert.Contains("\"100\",\"50\",\"150\",\"20\",\"130\"]", web.Data(Grid + "&handle=list" + Sel(" AND CUSTOMERNAME = '" + client + "' AND ENTERDATE < '2026-05-10'")));
        }

        [Fact]
        public void OutTotalSumsAClientsOutboundGoodsInTheDatesAsked()
        {
            // Outbound totals by goods over the dates asked.
            var web = WebSession.Admin();
            string client = WebSession.Unique("出库客户");
            // One lot of 20 tons in 8 packs.
            string lot = Lot(client, "", "钢卷", 20, 8, 0, 0, "2026-06-01");
            // First line: 4 tons in 2 packs on day 5.
            OutLine(lot, client, "钢卷", 4, 2, 0, 0, "2026-06-05");
            // Second line: 6 tons in 3 packs on day 25.
            OutLine(lot, client, "钢卷", 6, 3, 0, 0, "2026-06-25");

            const string Grid = "WMS/VwWmsOutTotalListGridSource.aspx?cur_page=1&show_page=30";
            // This grid takes its search as a JSON hid_sel, not a SQL sel; btime2 and etime2 bound
            // the dates and chargeunit the unit.
            string june = "&hid_sel=" + Uri.EscapeDataString("{\"btime2\":\"2026-06-01\",\"etime2\":\"2026-06-30\",\"cus\":\"" + client + "\",\"chargeunit\":\"吨\"}");
            // Trace: packs 2 + 3 = 5, tons 4 + 6 = 10 in one row. The id joins client, goods,
            // standard, grade, slice and unit, which are the values the two lines are grouped
            // under.
            Assert.Equal("{rows:[{id:\"" + client + "钢卷S1A2.0000吨\",data:[\"0\",\"" + client + "\",\"钢卷\",\"S1\",\"A\",\"2.0000\",\"5.0000\",\"10.0000\",\"吨\"]}]}", web.Data(Grid + "&handle=list" + june));
            // One grouped row, so the row count is "1".
            Assert.Equal("1", web.Data(Grid + "&handle=page" + june));
            // With no start date and an end on the 10th, only the first line is counted.
            string early = "&hid_sel=" + Uri.EscapeDataString("{\"etime2\":\"2026-06-10\",\"cus\":\"" + client + "\"}");
            // That line alone: 2 packs and 4 tons.
            Assert.Contains("\"2.0000\",\"4.0000\",\"吨\"]}", web.Data(Grid + "&handle=list" + early));
            // The export statement matches the customer with LIKE and wildcards on both sides.
            Assert.Contains("AND CUSTOMERNAME LIKE '%" + client + "%'", web.Data(Grid + "&handle=excel" + june));
            // a second goods of the client's: one line a page, page 2 shows the other
            OutLine(Lot(client, "", "钢板", 10, 5, 0, 0, "2026-06-01"), client, "钢板", 1, 1, 0, 0, "2026-06-07");
            // With one row a page, page 1 and page 2 are fetched with the same search.
            string one = web.Data("WMS/VwWmsOutTotalListGridSource.aspx?cur_page=1&show_page=1&handle=list" + june), two = web.Data("WMS/VwWmsOutTotalListGridSource.aspx?cur_page=2&show_page=1&handle=list" + june);
            // Page 2 holds a row of this client, so the second goods did make a second row.
            Assert.StartsWith("{rows:[{id:\"" + client, two);
            // The two pages differ, so paging moves on instead of repeating the first row.
            Assert.NotEqual(one, two);
        }

        /// <summary>
        /// Builds a rate grid's RateContainer from rows written as id|grade|scale|price|remark; no
        /// field may hold '|', though a remark may hold commas and colons. An empty price is sent
        /// as "" and is listed back as 0.0000. Every row gets the unit 吨天 and the same customer.
        /// </summary>
        private static string Rates(string cus, params string[] rows)
        {
            var items = new List<string>();
            foreach (string row in rows)
            {
                string[] v = row.Split('|');
                // v[3] is the price and v[4] the remark; a row with fewer than five parts would
                // throw IndexOutOfRangeException here.
                items.Add("{\"id\":\"" + v[0] + "\",\"fgrade\":\"" + v[1] + "\",\"fscale\":\"" + v[2] + "\",\"fprice\":\"" + v[3] + "\",\"funit\":\"吨天\",\"remark\":\"" + v[4] + "\",\"cus\":\"" + cus + "\"}");
            }
            return "[" + string.Join(",", items) + "]";
        }

        [Fact]
        public void RateScreenAddsChangesListsAndDeletesABusinessRates()
        {
            // Rate screen of a business: add three rates, change one, list by business, by
            // customer and by client, then delete one.
            var web = WebSession.Admin();
            string bsno = WebSession.Unique("RATE"), cus = WebSession.Unique("费率客户"), first = Guid.NewGuid().ToString(), second = Guid.NewGuid().ToString(), third = Guid.NewGuid().ToString();
            // The screen is keyed by the business number (id) and the customer name (cust), and
            // both go into the URL.
            string path = "ZenmerioFee/WmsRateEdit.aspx?id=" + bsno + "&cust=" + Uri.EscapeDataString(cus);
            string page = web.Get(path);
            Assert.Contains("WmsRateGridSource.aspx", page);
            // Three rates with grades 1 to 3; the third has no price and a remark with a comma and
            // a colon, and h_post=1 marks the post as a save.
            web.PostBack(path, page, "", new Dictionary<string, string> { { "RateContainer", Rates(cus, first + "|1|30|0.5|首期", second + "|2|60|0.8|", third + "|3|90||散货,整箱:A") }, { "h_post", "1" } });

            const string Grid = "ZenmerioFee/WmsRateGridSource.aspx";
            // getrate lists the rates of one business and customer.
            string rows = web.Data(Grid + "?handle=getrate&bsno=" + bsno + "&cus=" + Uri.EscapeDataString(cus));
            // First row in grade order: 0.5 is shown as 0.5000 and the creator's name follows the
            // remark.
            Assert.StartsWith("{rows:[{id:\"" + first + "\",data:[\"0\",\"1\",\"30\",\"0.5000\",\"吨天\",\"首期\",\"管理员\",", rows);
            Assert.Contains("{id:\"" + second + "\",data:[\"0\",\"2\",\"60\",\"0.8000\",", rows);
            // The empty price reads back as 0.0000, and the remark comes back whole with its comma
            // and colon.
            Assert.Contains("{id:\"" + third + "\",data:[\"0\",\"3\",\"90\",\"0.0000\",\"吨天\",\"散货,整箱:A\",", rows);

            // The post carries only the first rate, with its price raised to 0.6.
            web.PostBack(path, web.Get(path), "", new Dictionary<string, string> { { "RateContainer", Rates(cus, first + "|1|30|0.6|调价") }, { "h_post", "1" } });
            // The stored price changed on the same GID, so the post updated the row instead of
            // adding one.
            Assert.Equal(0.6m, Convert.ToDecimal(WebSession.Scalar("SELECT FEEPRICE FROM wms_rate WHERE GID = @p0", first)));
            // getratebycus finds the changed rate by customer alone.
            Assert.Contains("\"0.6000\",\"吨天\",\"调价\"", web.Data(Grid + "?handle=getratebycus&cus=" + Uri.EscapeDataString(cus)));

            // the client's rate contracts, as the client's rate list shows them
            string client = Guid.NewGuid().ToString();
            // SHORTNAME is set to the customer name the rates carry.
            WebSession.Execute("INSERT INTO info_client (GID, CODENAME, SHORTNAME) VALUES (@p0, @p1, @p2)", client, WebSession.Unique("KH"), cus);
            // Contract number, goods and validity are written straight onto the business's rates.
            WebSession.Execute("UPDATE wms_rate SET CONTRACTNO = 'HT01', GOODSNAME = N'钢材', STARTTIME = '2026-01-01', ENDTIME = '2026-12-31' WHERE BSNO = @p0", bsno);
            // The client's rate list page must use the getratelist handle.
            Assert.Contains("getratelist", web.Get("ZenmerioFee/WmsRateList.aspx?id=" + client));
            // getratelist, keyed by the client's GID, shows customer, contract, start, end and
            // goods; the dates come in the server's unpadded date-time form.
            Assert.Contains(",data:[\"0\",\"" + cus + "\",\"HT01\",\"2026-1-1 0:00:00\",\"2026-12-31 0:00:00\",\"钢材\"]}", web.Data(Grid + "?handle=getratelist&custid=" + client));

            // deleterate answers "True".
            Assert.Equal("True", web.Data(Grid + "?handle=deleterate&gid=" + second));
            // The second rate, which was not in the change post, stayed until this delete and is
            // gone after it.
            Assert.DoesNotContain(second, web.Data(Grid + "?handle=getrate&bsno=" + bsno + "&cus=" + Uri.EscapeDataString(cus)));
        }

        /// <summary>A container number as the box screens check it: four letters and seven digits.</summary>
        private static string BoxNo()
        {
            // Four letters and seven digits: the hash modulo 10,000,000 is padded to seven digits,
            // so a value of 123 gives "TBOX0000123".
            return "TBOX" + (Math.Abs(Guid.NewGuid().GetHashCode()) % 10000000).ToString("D7");
        }

        /// <summary>
        /// Posts the box edit form as a save with the image button ibsave; port and rent end are
        /// optional and default to empty.
        /// </summary>
        private static string SaveBox(WebSession web, string path, string cntrno, string status, string remark, string port = "", string rentEnd = "")
        {
            // The page is fetched again on every call, so each save posts back from a fresh form;
            // type 20GP, own source and buy date are fixed.
            return web.PostBack(path, web.Get(path), "", new Dictionary<string, string> { { "cntrno", cntrno }, { "Cntype", "20GP" }, { "CnSource", "自有" }, { "Status", status },
                { "Buytime", "2026-01-02" }, { "Rent_endtime", rentEnd }, { "ddlPORT", port }, { "tbREMARK", remark }, { "ibsave.x", "1" }, { "ibsave.y", "1" } });
        }

        [Fact]
        public void ContainerScreensAddListChangeAndDeleteABox()
        {
            // Box screens: add, list, change and delete one container.
            var web = WebSession.Admin();
            Assert.Contains("box/boxlist.aspx", web.Get("Default.aspx"));
            Assert.Contains("BoxGridSource.aspx", web.Get("box/boxlist.aspx"));
            string cntrno = BoxNo();
            // The add answers with its saved message.
            Assert.Contains("已保存成功", SaveBox(web, "box/BoxEdit.aspx?handle=add", cntrno, "1", "新箱"));
            // The new box's Cntrid, read back by number; it is parsed as an int when used as a
            // parameter below.
            string id = Convert.ToString(WebSession.Scalar("SELECT Cntrid FROM container_info WHERE cntrno = @p0", cntrno));

            // xh filters the box list by container number.
            string rows = web.Data("box/BoxGridSource.aspx?handle=list&cur_page=1&show_page=30&xh=" + cntrno);
            // The row id is the Cntrid, followed by the check cell and the number.
            Assert.StartsWith("{rows:[{id:\"" + id + "\",data:[\"0\",\"" + cntrno + "\",", rows);
            // The status 1 saved is shown as its text in the row.
            Assert.Contains("可用", rows);
            // One matching box, so the row count is "1".
            Assert.Equal("1", web.Data("box/BoxGridSource.aspx?handle=page&show_page=30&xh=" + cntrno));

            // The edit form is opened by Cntrid.
            string path = "box/BoxEdit.aspx?handle=edit&id=" + id;
            // The edit form shows the stored number.
            Assert.Contains("value=\"" + cntrno + "\"", web.Get(path));
            // The edit saves status 3 and a new remark.
            Assert.Contains("已保存成功", SaveBox(web, path, cntrno, "3", "维修中"));
            // The stored status changed on the same row.
            Assert.Equal(3, Convert.ToInt32(WebSession.Scalar("SELECT status FROM container_info WHERE Cntrid = @p0", int.Parse(id))));
            Assert.Equal("维修中", WebSession.Scalar("SELECT REMARK FROM container_info WHERE Cntrid = @p0", int.Parse(id)));

            string list = web.Get("box/boxlist.aspx");
            // btDel is posted as the event target with the box's id in hid_id, as the list's
            // script would.
            web.PostBack("box/boxlist.aspx", list, "btDel", new Dictionary<string, string> { { "hid_id", id } });
            // No row with that number is left.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM container_info WHERE cntrno = @p0", cntrno)));
        }

        [Fact]
        public void ContainerListsKeepAColumnsVisibilityWhenTheLayoutIsSavedWithoutIt()
        {
            // The user id that admin's layout rows are stored under in user_setting.
            const string admin = "U0000000-0000-0000-0000-000000000001";
            // A unique column title, so the stored XML can only match what this case posted.
            string title = WebSession.Unique("H");
            // The layout as the list's script posts it: $type names for the deserializer, col2 the
            // column, col3 its title, col4 its index, col5 its width and col6 its visibility.
            Func<int, int, string> layout = (width, visible) => "{\"$type\":\"CalbeRo.Models.JsonColumnGroupEntity, CalbeRo\",\"ShowCount\":30,\"JsonColumnEntities\":["
                + "{\"$type\":\"CalbeRo.Models.JsonColumnEntity, CalbeRo\",\"col1\":\"1\",\"col2\":\"cntrno\",\"col3\":\"" + title + "\",\"col4\":1,\"col5\":" + width + ",\"col6\":" + visible + "}]}";
            // Clears admin's type 1 layout first, so a layout left by an earlier run cannot decide
            // the outcome.
            WebSession.Execute("DELETE FROM user_setting WHERE USERID = @p0 AND TYPE = 1", admin);
            var web = WebSession.Admin();
            try
            {
                // First save: width 100 and visible 1.
                web.PostBack("box/boxlist.aspx", web.Get("box/boxlist.aspx"), "", new Dictionary<string, string> { { "hid_setting", layout(100, 1) } });
                // its visibility not posted (-1): the stored one kept, on the box list and on the box business list that share the layout
                web.PostBack("box/boxlist.aspx", web.Get("box/boxlist.aspx"), "", new Dictionary<string, string> { { "hid_setting", layout(120, -1) } });
                // The stored XML has the new width 120 and the visibility 1 from the first save.
                Assert.Contains("<description>" + title + "</description><index>1</index><width>120</width><visible>1</visible>", (string)WebSession.Scalar("SELECT XML FROM user_setting WHERE USERID = @p0 AND TYPE = 1", admin));
                // The box business list saves under the same type 1 layout.
                web.PostBack("box/BoxBusiness.aspx", web.Get("box/BoxBusiness.aspx"), "", new Dictionary<string, string> { { "hid_setting", layout(130, -1) } });
                // Width 130 from that screen, visibility still 1.
                Assert.Contains("<description>" + title + "</description><index>1</index><width>130</width><visible>1</visible>", (string)WebSession.Scalar("SELECT XML FROM user_setting WHERE USERID = @p0 AND TYPE = 1", admin));
            }
            finally
            {
                // The cleanup runs even when an assert fails, so admin's layout is not left
                // changed.
                WebSession.Execute("DELETE FROM user_setting WHERE USERID = @p0 AND TYPE = 1", admin);
            }
        }

        [Fact]
        public void ContainerScreenRefusesAMissingWrongOrRepeatedNumber()
        {
            // Box number checks on add: missing, malformed and repeated.
            var web = WebSession.Admin();
            string cntrno = BoxNo();
            // An empty number gets the enter-a-number message.
            Assert.Contains("请输入箱号", SaveBox(web, "box/BoxEdit.aspx?handle=add", "", "1", ""));
            // AB12 is not four letters and seven digits.
            Assert.Contains("错误的箱号", SaveBox(web, "box/BoxEdit.aspx?handle=add", "AB12", "1", ""));
            // A valid box is saved first so that the next add repeats its number.
            SaveBox(web, "box/BoxEdit.aspx?handle=add", cntrno, "1", "");
            // The repeat is sent with status 2 to see whether it overwrites the stored box.
            Assert.Contains("此箱号的箱子已经录入", SaveBox(web, "box/BoxEdit.aspx?handle=add", cntrno, "2", ""));
            // Still one box of that number, with the status 1 of the first save.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM container_info WHERE cntrno = @p0 AND status = 1", cntrno)));
        }

        [Fact]
        public void ContainerBusinessIsEnteredByBoxNumbersListedAndDeleted()
        {
            // Box business: a list of box numbers entered against a vessel and voyage, then listed
            // and deleted.
            var web = WebSession.Admin();
            string vessel = WebSession.Unique("V"), voyage = WebSession.Unique("VY", 8), known = BoxNo(), unknown = BoxNo();
            // The vessel must exist in code_vessel for the screen to accept it.
            WebSession.Execute("INSERT INTO code_vessel (VSID, VESSEL) VALUES (@p0, @p0)", vessel);
            // Only this box is registered; the other number is not.
            SaveBox(web, "box/BoxEdit.aspx?handle=add", known, "1", "");

            string page = web.Get("box/BoxBusinessInputs.aspx");
            // The two box numbers go in content on separate lines; the port fields start empty.
            var fields = new Dictionary<string, string> { { "Vessel", vessel }, { "Voyage", voyage }, { "Etd", "2026-07-01" }, { "ReachTime", "2026-07-09" },
                { "ddlPORT0", "CNTAO" }, { "ddlPORT", "" }, { "hd_comboPORT", "" }, { "content", known + "\r\n" + unknown }, { "ibexcel.x", "1" }, { "ibexcel.y", "1" } };
            // Without a destination port the import is refused.
            Assert.Contains("请选择目的港", web.PostBack("box/BoxBusinessInputs.aspx", page, "", fields));
            // Both the port list value and the combo's hidden text are filled in.
            fields["ddlPORT"] = "JPTYO";
            fields["hd_comboPORT"] = "TOKYO";
            // One box imported, and the unregistered number named in the message.
            Assert.Contains("导入成功1个箱子，以下箱号未登记：" + unknown, web.PostBack("box/BoxBusinessInputs.aspx", page, "", fields));
            // The import writes the voyage onto the registered box's container_info row.
            Assert.Equal(voyage, WebSession.Scalar("SELECT voyage FROM container_info WHERE cntrno = @p0", known));
            // The business row made for the box on this vessel.
            string id = Convert.ToString(WebSession.Scalar("SELECT b_id FROM container_business WHERE box_no = @p0 AND vessel = @p1", known, vessel));

            Assert.Contains("box/BoxBusiness.aspx", web.Get("Default.aspx"));
            Assert.Contains("BoxBusinessGridSource.aspx", web.Get("box/BoxBusiness.aspx"));
            const string Grid = "box/BoxBusinessGridSource.aspx?cur_page=1&show_page=30&cm=";
            // cm filters by vessel and hc by voyage, dsdate and dedate bound the sailing dates,
            // and isdate is a further date bound.
            string rows = web.Data(Grid + vessel + "&handle=list&hc=" + voyage + "&dsdate=2026-07-01&dedate=2026-07-31&isdate=2026-01-01");
            // The first row is the business just made.
            Assert.StartsWith("{rows:[{id:\"" + id + "\",", rows);
            // Box number, an empty cell, then vessel and voyage.
            Assert.Contains("\"" + known + "\",\"\",\"" + vessel + "\",\"" + voyage + "\",", rows);
            Assert.Contains("\"2026-07-01\",", rows);
            // A window that starts after the sailing date finds nothing.
            Assert.Equal("{rows:[]}", web.Data(Grid + vessel + "&handle=list&dsdate=2026-08-01"));

            // btDel with the business id deletes it.
            web.PostBack("box/BoxBusiness.aspx", web.Get("box/BoxBusiness.aspx"), "btDel", new Dictionary<string, string> { { "hid_id", id } });
            // No business row of the vessel is left.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM container_business WHERE vessel = @p0", vessel)));
        }

        [Fact]
        public void ContainerReportsCountBoxesByVoyageAndPort()
        {
            // Box reports: counts by vessel and voyage, and by port.
            var web = WebSession.Admin();
            string port = WebSession.Unique("P", 8), vessel = WebSession.Unique("V"), voyage = WebSession.Unique("VY", 8), first = BoxNo(), second = BoxNo();
            // A port of this case's own, whose CNAME the port report shows.
            WebSession.Execute("INSERT INTO code_disport (PORTID, PORT, CNAME) VALUES (@p0, @p0, @p1)", port, "港" + port);
            WebSession.Execute("INSERT INTO code_vessel (VSID, VESSEL) VALUES (@p0, @p0)", vessel);
            // Both boxes are saved standing at that port.
            SaveBox(web, "box/BoxEdit.aspx?handle=add", first, "1", "", port);
            SaveBox(web, "box/BoxEdit.aspx?handle=add", second, "1", "", port);
            // This time the box numbers are comma separated; the screen takes both boxes.
            web.PostBack("box/BoxBusinessInputs.aspx", web.Get("box/BoxBusinessInputs.aspx"), "", new Dictionary<string, string> { { "Vessel", vessel }, { "Voyage", voyage }, { "Etd", "2026-07-01" },
                { "ReachTime", "2026-07-09" }, { "ddlPORT0", port }, { "ddlPORT", port }, { "hd_comboPORT", port }, { "content", first + "," + second }, { "ibexcel.x", "1" }, { "ibexcel.y", "1" } });

            // by voyage: the boxes of each vessel and voyage sailing in the dates asked, by container type
            string page = web.Get("box/BoxReport1.aspx");
            // Report by voyage, searched by sailing dates through the btsearch event target.
            string report = web.PostBack("box/BoxReport1.aspx", page, "btsearch", new Dictionary<string, string> { { "sdate", "2026-07-01" }, { "edate", "2026-07-02" } });
            // The vessel and voyage are in one cell, followed by the count of 2.
            Assert.Matches("<td>" + vessel + voyage + "</td><td>2</td>", report);
            // The ibsave image button exports the same report.
            string sheet = web.PostBack("box/BoxReport1.aspx", page, "", new Dictionary<string, string> { { "sdate", "2026-07-01" }, { "edate", "2026-07-02" }, { "ibsave.x", "1" }, { "ibsave.y", "1" } });
            // The export is the bare table starting with "<div>", not a whole page.
            Assert.StartsWith("<div>", sheet.Trim());
            Assert.Contains(vessel + voyage + "</td><td>2</td>", sheet);

            // by port: the boxes where they stand
            Assert.Contains("<td>港" + port + "</td><td>2</td>", web.Get("box/BoxReport2.aspx"));
        }

        [Fact]
        public void ContainerRemindersListRentsEndingAndBoxesIdleBeyondTheDaysSet()
        {
            // Box reminders: rents ending within the days set, and boxes idle past them.
            var web = WebSession.Admin();
            string page = web.Get("box/boxtimeset.aspx");
            // An empty first deadline is refused.
            Assert.Contains("请输入期限", web.PostBack("box/boxtimeset.aspx", page, "", new Dictionary<string, string> { { "deadline1", "" }, { "deadline2", "10" }, { "ibEnter.x", "1" }, { "ibEnter.y", "1" } }));
            // Rent reminder of 30 days and idle reminder of 10 days; these settings are shared and
            // stay after this case.
            Assert.Contains("保存成功", web.PostBack("box/boxtimeset.aspx", page, "", new Dictionary<string, string> { { "deadline1", "30" }, { "deadline2", "10" }, { "ibEnter.x", "1" }, { "ibEnter.y", "1" } }));
            // The saved deadline shows on the form again.
            Assert.Contains("value=\"30\"", web.Get("box/boxtimeset.aspx"));

            // Four boxes: rent ending in 10 days, rent long ended, idle, and rent ending far
            // ahead.
            string ending = BoxNo(), ended = BoxNo(), idle = BoxNo(), far = BoxNo();
            // Ten days ahead is inside the 30 days set.
            SaveBox(web, "box/BoxEdit.aspx?handle=add", ending, "1", "", "", DateTime.Today.AddDays(10).ToString("yyyy-MM-dd"));
            // A rent that ended long ago.
            SaveBox(web, "box/BoxEdit.aspx?handle=add", ended, "1", "", "", "2000-01-01");
            // The idle box also has an ended rent; only its business record matters below.
            SaveBox(web, "box/BoxEdit.aspx?handle=add", idle, "1", "", "", "2000-01-01");
            // A rent ending far ahead.
            SaveBox(web, "box/BoxEdit.aspx?handle=add", far, "1", "", "", "2099-01-01");
            // The rent report is read without a search.
            string rents = web.Get("box/boxReport3.aspx");
            // The box whose rent ends within 30 days is listed.
            Assert.Contains("<td>" + ending + "</td>", rents);
            // A rent that has already ended is not listed.
            Assert.DoesNotContain(ended, rents);
            // a rent ending years away is not due within the 30 days set
            Assert.DoesNotContain(far, rents);

            // A business record with an old opertime and state 0 makes the box idle far longer
            // than the 10 days set.
            WebSession.Execute("INSERT INTO container_business (box_no, vessel, voyage, opertime, state) VALUES (@p0, 'V1', 'VY1', '2020-01-01', 0)", idle);
            // The idle report is read without a search.
            string idles = web.Get("box/boxReport4.aspx");
            // The box with the old business record is listed.
            Assert.Contains("<td>" + idle + "</td>", idles);
            // The box with no business record is not.
            Assert.DoesNotContain(ending, idles);
        }

        [Fact]
        public void OutboundFeeCodesAreAddedChangedListedAndDeleted()
        {
            // Outbound fee codes: add, change, list and delete one fee code.
            var web = WebSession.Admin();
            string bsno = WebSession.Unique("FEE"), gid = Guid.NewGuid().ToString(), path = "ZenmerioFee/WmsFeeCodeEdit.aspx?id=" + bsno;
            // Every post uses the same GID, so the second post can only change the first row.
            Func<string, string> fee = price => "[{\"id\":\"" + gid + "\",\"price\":\"" + price + "\",\"remark\":\"按吨\",\"bsno\":\"" + bsno + "\"}]";
            string page = web.Get(path);
            Assert.Contains("handle=wmsfeecodelist", page);
            // First save at 12.5.
            web.PostBack(path, page, "", new Dictionary<string, string> { { "h_feecache", fee("12.5") }, { "h_post", "1" } });
            // Second save at 13, from a fresh page.
            web.PostBack(path, web.Get(path), "", new Dictionary<string, string> { { "h_feecache", fee("13") }, { "h_post", "1" } });

            const string Grid = "ZenmerioFee/WmsRateGridSource.aspx?handle=";
            // The list shows 13.0000, the remark and the creator: the change took the place of the
            // first price.
            Assert.StartsWith("{rows:[{id:\"" + gid + "\",data:[\"0\",\"13.0000\",\"按吨\",\"管理员\",", web.Data(Grid + "wmsfeecodelist&bsno=" + bsno));
            // The fee name is stored although the post never sent one.
            Assert.Equal("出库费", WebSession.Scalar("SELECT FEENAME FROM wms_feeCode WHERE GID = @p0", gid));
            // deleteWmsFeeCode answers "True".
            Assert.Equal("True", web.Data(Grid + "deleteWmsFeeCode&gid=" + gid));
            // After the delete the business has no fee codes.
            Assert.Equal("{rows:[]}", web.Data(Grid + "wmsfeecodelist&bsno=" + bsno));
        }

        [Fact]
        public void StorageFeeQueryChargesEachLotsStockByItsRateSteps()
        {
            // Storage fee query: a lot's stock charged by its rate steps.
            var web = WebSession.Admin();
            string client = WebSession.Unique("仓租客户");
            string lot = Lot(client, "", "钢板", 10, 4, 0, 0, "2026-08-01");
            // The rates are entered on the lot's GID as the business number.
            string rates = "ZenmerioFee/WmsRateEdit.aspx?id=" + lot + "&cust=" + Uri.EscapeDataString(client);
            // Step 1: 5 days at 0, free; step 2: up to 30 days at 0.5.
            web.PostBack(rates, web.Get(rates), "", new Dictionary<string, string> { { "RateContainer", Rates(client, Guid.NewGuid() + "|1|5|0|免期", Guid.NewGuid() + "|2|30|0.5|") }, { "h_post", "1" } });

            Assert.Contains("ZenmerioFee/WmsFeeQuery.aspx", web.Get("Default.aspx"));
            Assert.Contains("handle=WmsFeeQuery", web.Get("ZenmerioFee/WmsFeeQuery.aspx"));
            // The fee is reckoned to the outdate given; isout false asks for stock that is still
            // in.
            string search = Uri.EscapeDataString("{\"cus\":\"" + client + "\",\"blno\":\"\",\"customno\":\"\",\"outdate\":\"2026-08-10\",\"isout\":\"false\"}");
            string rows = web.Data("ZenmerioFee/WmsRateGridSource.aspx?handle=WmsFeeQuery&cur_page=1&show_page=30&search=" + search);
            // A row of the client, after the check cell.
            Assert.Contains(",data:[\"0\",\"" + client + "\",", rows);
            // ten days in the warehouse: five free, five at 0.5 a ton a day on the 10 tons in stock
            Assert.Contains("\"2026-08-01\",\"2026-08-10\",\"一号仓\",\"钢板\",\"M1\",\"10.0000\",\"4.0000\",\"10\",\"5\",\"25.0000\",", rows);
            // The query leaves one row of this client in wms_wmsrate_test.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM wms_wmsrate_test WHERE CUSTOMERNAME = @p0 AND GID IS NOT NULL", client)));
            // A second page of one row still answers with the rows wrapper.
            Assert.StartsWith("{rows:[", web.Data("ZenmerioFee/WmsRateGridSource.aspx?handle=WmsFeeQuery&cur_page=2&show_page=1&search=" + search));
        }

        /// <summary>An outbound bill taken from a locked lot (a row of WMS_OUT with its line), the lot's stock already reduced.</summary>
        private static string OutBill(string lot, string client, decimal quantity, out string bsno)
        {
            // The outbound bill's GID, returned to the caller.
            string gid = Guid.NewGuid().ToString();
            // The bill number goes out through bsno.
            bsno = WebSession.Unique("CK");
            // Locks the lot and takes the quantity off its stock, as the outbound form does;
            // deleting the bill must give it back.
            WebSession.Execute("UPDATE WMS SET ISLOCK = 1, GOODSSTOCK = GOODSSTOCK - @p1 WHERE GID = @p0", lot, quantity);
            // The bill header carries receivable 40 and payable 15, a truck name, and admin as its
            // creator.
            WebSession.Execute("INSERT INTO WMS_OUT (GID, BSNO, CUSTOMERNAME, DODATE, STORAGENAME, GOODSNAME, GOODSPFSL, GOODSPACKPFSL, TRUCKNAME, ARFEE, APFEE, ISLOCK, ISCHANGE, ISDELETE, CORPID, CREATEUSER) "
                + "VALUES (@p0, @p1, @p2, '2026-09-05', N'一号仓', N'钢管', @p3, 1, N'运输公司', 40, 15, 0, 0, 0, @p4, 'U0000000-0000-0000-0000-000000000001')", gid, bsno, client, quantity, Corp);
            // The line carries the same fees as the header.
            OutLine(lot, client, "钢管", quantity, 1, 40, 15, "2026-09-05");
            // Points the line at the bill's number and at its lot. The WHERE matches every line of
            // the lot, so each OutBill call needs a lot of its own.
            WebSession.Execute("UPDATE WMS_OUT_Detail SET OUTBSNO = @p0, ASSOCIATEDNO = @p1 WHERE INBSNO = @p2", bsno, lot, lot);
            return gid;
        }

        [Fact]
        public void OutboundListShowsLocksUnlocksAndDeletesABill()
        {
            // Outbound list: list, book the fees, refuse to unbook audited fees, unbook, delete.
            var web = WebSession.Admin();
            string client = WebSession.Unique("出库单客户"), bsno;
            string lot = Lot(client, "", "钢管", 10, 4, 0, 0, "2026-09-01");
            // 4 of the lot's 10 tons go out.
            string gid = OutBill(lot, client, 4, out bsno);

            Assert.Contains("ZenmerioFee/WmsOutList.aspx", web.Get("Default.aspx"));
            Assert.Contains("handle=wmsoutlist", web.Get("ZenmerioFee/WmsOutList.aspx"));
            const string Grid = "ZenmerioFee/WmsRateGridSource.aspx?handle=";
            string search = "&search=" + Uri.EscapeDataString("{\"cus\":\"" + client + "\"}");
            // wmsoutlist is searched by customer.
            string rows = web.Data(Grid + "wmsoutlist&cur_page=1&show_page=30" + search);
            Assert.Contains("{id:\"" + gid + "\",", rows);
            Assert.Contains(bsno, rows);
            // wmsoutlistpage returns the row count.
            Assert.Equal("1", web.Data(Grid + "wmsoutlistpage&show_page=30" + search));

            // booking the bill's fees: its charge to the client and its cost to the carrier
            Assert.StartsWith("操作成功", web.Data(Grid + "islock&gids=" + gid));
            Assert.Equal("1", web.Data(Grid + "getislock&gids=" + gid));
            // Trace: the bill's receivable 40 and payable 15 are booked as ch_fee rows, 40 + 15 =
            // 55.
            Assert.Equal(55m, Convert.ToDecimal(WebSession.Scalar("SELECT SUM(AMOUNT) FROM ch_fee WHERE BSNO = @p0 OR WMSOUTBSNO = @p1", gid, bsno)));
            // Marks the booked fees as status 2.
            WebSession.Execute("UPDATE ch_fee SET FEESTATUS = 2 WHERE BSNO = @p0 OR WMSOUTBSNO = @p1", gid, bsno);
            // With fees in that status the unbooking is refused.
            Assert.Contains("不允许取消入账", web.Data(Grid + "notlock&gids=" + gid));
            // Back to status 0.
            WebSession.Execute("UPDATE ch_fee SET FEESTATUS = 0 WHERE BSNO = @p0 OR WMSOUTBSNO = @p1", gid, bsno);
            // Now the unbooking answers with an empty string.
            Assert.Equal("", web.Data(Grid + "notlock&gids=" + gid));
            // The bill is no longer locked.
            Assert.Equal("0", web.Data(Grid + "getislock&gids=" + gid));

            // deleting the bill gives its goods back to the lot
            Assert.Equal("1", web.Data(Grid + "deletewmsout&wmsoutgid=" + gid));
            // The 4 tons come back to the lot: 10 - 4 + 4 = 10.
            Assert.Equal(10m, Convert.ToDecimal(WebSession.Scalar("SELECT GOODSSTOCK FROM WMS WHERE GID = @p0", lot)));
            // The bill row is gone.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM WMS_OUT WHERE GID = @p0", gid)));
        }

        [Fact]
        public void HandlingInListFindsLocksAndUnlocksALot()
        {
            // Handling in-list: find a client's lots by date, lock and unlock.
            var web = WebSession.Admin();
            Assert.Contains("PRITEVIK/WmsList.aspx", web.Get("Default.aspx"));
            Assert.Contains("WmsListGridSource.aspx", web.Get("PRITEVIK/WmsList.aspx"));
            string client = WebSession.Unique("入库客户");
            // A lot with fees 30 and 12 in the tenth month.
            string lot = Lot(client, "", "钢坯", 10, 4, 30, 12, "2026-10-02");
            // A second lot a month later, outside the date search.
            Lot(client, "", "钢坯", 5, 2, 0, 0, "2026-11-02");
            // the bill's line, whose handling fees the lock books
            WebSession.Execute("UPDATE WMS SET TRUCKNAME = N'装卸队' WHERE GID = @p0", lot);
            // The lot's wms_in line with receivable 30 and payable 12.
            WebSession.Execute("INSERT INTO WMS_IN (GID, ASSOCIATEDNO, BSNO, CUSTOMERNAME, GOODSNAME, GOODSRKSL, GOODSSTOCK, ARFEE, APFEE, ISDELETE) VALUES (@p0, @p1, @p2, @p3, N'钢坯', 10, 10, 30, 12, 0)",
                Guid.NewGuid().ToString(), lot, WebSession.Unique("RK"), client);

            const string Grid = "PRITEVIK/WmsListGridSource.aspx?cur_page=1&show_page=30&customername=";
            // Client and a window covering the first lot's month; the handle is appended per call.
            string october = Grid + Uri.EscapeDataString(client) + "&wmsdate=2026-10-01&wmsdate2=2026-10-31&handle=";
            // Check cell and lock cell both "0", then the WMSNO rebuilt from the GID, an empty
            // cell, the date and the client.
            Assert.StartsWith("{rows:[{id:\"" + lot + "\",data:[\"0\",\"0\",\"WMS" + lot.Substring(0, 6) + "\",\"\",\"2026-10-02\",\"" + client + "\",", web.Data(october + "list"));
            // Only the first lot falls in the window.
            Assert.Equal("1", web.Data(october + "page"));
            // Without dates both lots are counted.
            Assert.Equal("2", web.Data(Grid + Uri.EscapeDataString(client) + "&handle=page"));

            // The lock answers with an empty string when it goes through.
            Assert.Equal("", web.Data(october + "islock&gids=" + lot + "&islockdate=2026-10-31"));
            // getislock gives "1" for one locked lot.
            Assert.Equal("1", web.Data(october + "getislock&gids=" + lot));
            // The lock cell now reads "1".
            Assert.Contains("\"1\",\"WMS" + lot.Substring(0, 6) + "\"", web.Data(october + "list"));
            // Trace: the line's 30 and 12 are booked, 30 + 12 = 42.
            Assert.Equal(42m, Convert.ToDecimal(WebSession.Scalar("SELECT SUM(AMOUNT) FROM ch_fee WHERE BSNO = @p0 OR WMSOUTBSNO = @p0", lot)));
            // Unlocking answers with an empty string.
            Assert.Equal("", web.Data(october + "notlock&gids=" + lot));
            // The lot is unlocked again.
            Assert.Equal("0", web.Data(october + "getislock&gids=" + lot));
        }

        // a bill saved with a blank number takes the rule's number, and its lines take that number as their BSNO
        [Fact]
        public void HandlingInBillSavedWithABlankNumberGivesItsLinesTheGeneratedNumber()
        {
            // A bill saved with a blank number gets a generated one.
            var web = WebSession.Admin();
            string client = WebSession.Unique("装卸客户"), line = Guid.NewGuid().ToString();
            // tbWMSNO is empty; one line of 4 packs and 10 tons with fees 30 and 12.
            SaveInBill(web, "PRITEVIK/PriteVikInfo.aspx?handle=add", "", client, InLines(line + "|钢坯|4|10|30|12"));
            // The generated number is read back by client.
            string wmsno = Convert.ToString(WebSession.Scalar("SELECT WMSNO FROM WMS WHERE CUSTOMERNAME = @p0", client));
            // The number is not empty.
            Assert.NotEqual("", wmsno);
            // The line's BSNO holds the same generated number.
            Assert.Equal(wmsno, WebSession.Scalar("SELECT BSNO FROM WMS_IN WHERE GID = @p0", line));
        }

        // locking lots where one has no client refuses, and locks none of them
        [Fact]
        public void HandlingInListDoesNotLockLotsWhenOneHasNoClient()
        {
            // Locking refuses all when one lot has no client.
            var web = WebSession.Admin();
            // The second lot is given an empty customer.
            string lot = Lot(WebSession.Unique("入库客户"), "", "钢坯", 10, 4, 30, 12, "2026-10-02"), bare = Lot("", "", "钢坯", 5, 2, 10, 4, "2026-10-02");
            // Both lots are sent in one call, and the answer is the empty-client refusal.
            Assert.Equal("应收客户有为空数据，不允许操作!", web.Data("PRITEVIK/WmsListGridSource.aspx?handle=islock&gids=" + lot + "," + bare + "&islockdate=2026-10-31"));
            // Neither lot is locked: the refusal comes before any lock.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM WMS WHERE GID IN (@p0, @p1) AND ISLOCK = 1", lot, bare)));
        }

        // the in-list's column layout is saved once, under the type it is looked up by, and keeps a column's visibility when sent without one
        [Fact]
        public void HandlingInListLayoutIsSavedOnceAndKeepsItsVisibility()
        {
            // A user of this case's own, so its layout rows cannot be mixed with another user's.
            string code = WebSession.Unique("wl", 6), user = Guid.NewGuid().ToString(), list = "PRITEVIK/WmsList.aspx";
            // The new user's name and code are both the unique code.
            WebSession.Execute("INSERT INTO [user] (GID, USERNAME, CODENAME, PASSWORD, SHOWNAME) VALUES (@p0, @p1, @p1, 'pw1', @p1)", user, code);
            // The rows the sign-in and the list need: base info, company and an attribute.
            WebSession.Execute("INSERT INTO user_baseinfo (GID, USERID, COMPANYNAME) VALUES (@p0, @p1, N'演示公司')", Guid.NewGuid().ToString(), user);
            WebSession.Execute("INSERT INTO user_company (USERID, COMPANYID) VALUES (@p0, 'C0000000-0000-0000-0000-000000000001')", user);
            WebSession.Execute("INSERT INTO user_userattribute (GID, USERID, ATTRIBUTEID, VALUE) VALUES (@p0, @p1, 'A0000000-0000-0000-0000-000000000001', 'true')", Guid.NewGuid().ToString(), user);
            var web = new WebSession();
            // Signs in as the new user, not admin.
            web.LogIn("DEMO", code, "pw1");
            // The in-list's layout for WMSNO at index 0.
            Func<string, string, string> layout = (width, visible) => "{\"$type\":\"CalbeRo.Models.JsonColumnGroupEntity, CalbeRo\",\"ShowCount\":20,\"JsonColumnEntities\":["
                + "{\"$type\":\"CalbeRo.Models.JsonColumnEntity, CalbeRo\",\"col1\":\"1\",\"col2\":\"WMSNO\",\"col3\":\"入库单号\",\"col4\":0,\"col5\":" + width + ",\"col6\":" + visible + "}]}";
            // First save: width 80 and visible 1.
            web.PostBack(list, web.Get(list), "", new Dictionary<string, string> { { "hid_setting", layout("80", "1") } });
            // Second save: width 90 and no visibility sent.
            web.PostBack(list, web.Get(list), "", new Dictionary<string, string> { { "hid_setting", layout("90", "-1") } });
            // Still one setting row for the user.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM user_setting WHERE USERID = @p0", user)));
            // The setting handle reads the layout back with width 90 and the visibility 1 from the
            // first save.
            Assert.Contains("\"name\":\"WMSNO\",\"description\":\"入库单号\",\"index\":0,\"width\":90,\"visible\":1", web.Data("PRITEVIK/WmsListGridSource.aspx?handle=setting"));
        }

        /// <summary>
        /// Builds recvContainer for the handling in-bill from lines written as
        /// gid|goods|packs|quantity|arfee|apfee; storage, area, model and unit are fixed. The edit
        /// case reads packs and quantity back from the third and fourth fields.
        /// </summary>
        private static string InLines(params string[] lines)
        {
            var items = new List<string>();
            foreach (string line in lines)
            {
                string[] v = line.Split('|');
                // v[2] is packs, v[3] quantity (stored as GOODSRKSL), and v[4] and v[5] the fees;
                // WmsIn11 is always empty.
                items.Add("{\"$type\":\"CalbeRo.Models.JsonWmsInEntity, CalbeRo\",\"WmsIn1\":\"" + v[0] + "\",\"WmsIn2\":\"一号仓\",\"WmsIn3\":\"A区\",\"WmsIn4\":\"" + v[1]
                    + "\",\"WmsIn5\":\"M1\",\"WmsIn6\":\"吨\",\"WmsIn7\":\"" + v[2] + "\",\"WmsIn8\":\"" + v[3] + "\",\"WmsIn9\":\"" + v[4] + "\",\"WmsIn10\":\"" + v[5] + "\",\"WmsIn11\":\"\"}");
            }
            return "{\"$type\":\"CalbeRo.Models.JsonWmsInGroupEntity, CalbeRo\",\"JsonWmsInEntities\":[" + string.Join(",", items) + "]}";
        }

        /// <summary>
        /// Posts the handling in-bill form with its header and lines; client, truck, operator and
        /// store keeper go through the combos' hidden fields.
        /// </summary>
        private static string SaveInBill(WebSession web, string path, string wmsno, string client, string lines)
        {
            // An empty wmsno leaves the numbering to the screen.
            return web.PostBack(path, web.Get(path), "", new Dictionary<string, string> { { "tbWMSNO", wmsno }, { "tbCLIENTBSNO", "KH1" }, { "tbWMSDATE", "2026-10-05" },
                { "hd_comboCUSTOMERNAME", client }, { "hd_comboTRUCK", "装卸队" }, { "hd_comboWMSOP", "操作员" }, { "hd_comboSTOREMAN", "库管" }, { "recvContainer", lines } });
        }

        [Fact]
        public void HandlingInBillIsEnteredWithItsLinesChangedAndItsLineDeleted()
        {
            // Handling in-bill: enter with lines, change a line, refuse a repeated number, delete
            // a line.
            var web = WebSession.Admin();
            string wmsno = WebSession.Unique("RKD"), client = WebSession.Unique("装卸客户");
            Assert.Contains("PriteVikInfoGridSource.aspx", web.Get("PRITEVIK/PriteVikInfo.aspx?handle=add"));
            // Two lines: 4 packs and 10 tons of one goods, 2 and 5 of another.
            SaveInBill(web, "PRITEVIK/PriteVikInfo.aspx?handle=add", wmsno, client, InLines(Guid.NewGuid() + "|钢坯|4|10|30|12", Guid.NewGuid() + "|铁矿|2|5|10|4"));
            // The bill's GID, found by its number.
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM WMS WHERE WMSNO = @p0", wmsno));
            Assert.Equal(client, WebSession.Scalar("SELECT CUSTOMERNAME FROM WMS WHERE GID = @p0", gid));

            const string Grid = "PRITEVIK/PriteVikInfoGridSource.aspx?read=list&showcount=30&id=";
            string rows = web.Data(Grid + gid);
            // the goods cell offers the goods codes after the line's own goods
            Assert.Matches("<cell[^>]*>钢坯(<option[^<]*</option>)*</cell><cell>M1</cell><cell>吨</cell><cell>4.0000</cell><cell>10.0000</cell><cell>30.0000</cell><cell>12.0000</cell>", rows);
            // The line of the first goods, needed to change and delete it.
            string line = Convert.ToString(WebSession.Scalar("SELECT GID FROM WMS_IN WHERE ASSOCIATEDNO = @p0 AND GOODSNAME = N'钢坯'", gid));

            string edit = "PRITEVIK/PriteVikInfo.aspx?handle=edit&id=" + gid;
            Assert.Contains("value=\"" + wmsno + "\"", web.Get(edit));
            // The same line with 12 tons and receivable 36.
            SaveInBill(web, edit, wmsno, client, InLines(line + "|钢坯|4|12|36|12"));
            // The line's quantity changed in place.
            Assert.Equal(12m, Convert.ToDecimal(WebSession.Scalar("SELECT GOODSRKSL FROM WMS_IN WHERE GID = @p0", line)));
            // 46 matches the two lines' receivables, 36 + 10.
            Assert.Contains(">46.0000<", web.Get(edit));

            // a second bill may not take the same number
            Assert.Contains("已经生成，不允许重复生成", SaveInBill(web, "PRITEVIK/PriteVikInfo.aspx?handle=add", wmsno, client, InLines(Guid.NewGuid() + "|钢坯|1|1|1|1")));
            // Still one bill of that number.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM WMS WHERE WMSNO = @p0", wmsno)));

            // Deleting the line answers "1".
            Assert.Equal("1", web.Data("PRITEVIK/PriteVikInfoGridSource.aspx?read=delete&gid=" + line));
            // The deleted goods no longer shows in the bill's lines.
            Assert.DoesNotContain("钢坯", web.Data(Grid + gid));
        }

        [Fact]
        public void ImportWarehouseInListSumsLocksAndRefusesToUnlockALotWithOutbound()
        {
            // Import warehouse in-list: list a business's lots, sum them, lock, and refuse to
            // unlock a lot with outbound.
            var web = WebSession.Admin();
            string client = WebSession.Unique("进口仓储客户"), bsno = WebSession.Unique("SI");
            string lot = Lot(client, "", "纸浆", 10, 4, 30, 12, "2026-10-02"), other = Lot(client, "", "纸浆", 5, 2, 20, 8, "2026-10-03");
            // Both lots are tied to the business number.
            WebSession.Execute("UPDATE WMS SET ASSOCIATEDNO = @p0 WHERE GID IN (@p1, @p2)", bsno, lot, other);
            Assert.Contains("ZenmerioInfo/WmsList.aspx", web.Get("Default.aspx"));
            Assert.Contains("WmsListGridSource.aspx", web.Get("ZenmerioInfo/WmsList.aspx?id=" + bsno));

            // Searched by business number and client.
            string grid = "ZenmerioInfo/WmsListGridSource.aspx?cur_page=1&show_page=30&associatedno=" + bsno + "&customername=" + Uri.EscapeDataString(client) + "&handle=";
            string rows = web.Data(grid + "list");
            Assert.Contains("{id:\"" + lot + "\",", rows);
            Assert.Contains("{id:\"" + other + "\",", rows);
            Assert.Equal("2", web.Data(grid + "page"));
            // getfpk trace: receivable 30 + 20 = 50, payable 12 + 8 = 20, packs 4 + 2 = 6, tons 10
            // + 5 = 15.
            Assert.Equal("50.0000,20.0000,6.0000,15.0000", web.Data(grid + "getfpk"));
            // The export statement reads wms with deleted rows left out.
            Assert.Contains("FROM wms WHERE 1=1 and ISDELETE=0", web.Data(grid + "setexcel"));

            // Both lots are locked in one call.
            Assert.Equal("", web.Data(grid + "islock&gids=" + lot + "," + other));
            // Both are locked.
            Assert.Equal("2", web.Data(grid + "getislock&gids=" + lot + "," + other));
            // An outbound line is added to the first lot after locking.
            OutLine(lot, client, "纸浆", 3, 1, 0, 0, "2026-10-10");
            // Unlocking a lot with outbound is refused with its message.
            Assert.Equal("有“已做出库”的入账数据，不允许取消入账！", web.Data(grid + "notlock&gids=" + lot));
            // It stays locked.
            Assert.Equal("1", web.Data(grid + "getislock&gids=" + lot));
            // The lot without outbound unlocks.
            Assert.Equal("", web.Data(grid + "notlock&gids=" + other));
            // It is unlocked.
            Assert.Equal("0", web.Data(grid + "getislock&gids=" + other));
        }

        /// <summary>
        /// Builds recvContainer for the import in-bill from gid|container|packs|quantity; packs and
        /// quantity are each sent twice, and seal, fees 30 and 12 and the kind of load are fixed.
        /// </summary>
        private static string ImportLines(params string[] lines)
        {
            var items = new List<string>();
            foreach (string line in lines)
            {
                string[] v = line.Split('|');
                // WmsIn6 and WmsIn8 both take v[2], WmsIn7 and WmsIn9 both take v[3].
                items.Add("{\"$type\":\"CalbeRo.Models.JsonWmsInEntity2, CalbeRo\",\"WmsIn1\":\"" + v[0] + "\",\"WmsIn2\":1,\"WmsIn3\":\"1X40\",\"WmsIn4\":\"" + v[1]
                    + "\",\"WmsIn5\":\"SEAL1\",\"WmsIn6\":\"" + v[2] + "\",\"WmsIn7\":\"" + v[3] + "\",\"WmsIn8\":\"" + v[2] + "\",\"WmsIn9\":\"" + v[3]
                    + "\",\"WmsIn10\":\"30\",\"WmsIn11\":\"12\",\"WmsIn12\":\"0\",\"WmsIn13\":\"0\",\"WmsIn14\":\"\",\"WmsIn15\":\"整柜\"}");
            }
            return "{\"$type\":\"CalbeRo.Models.JsonWmsInGroupEntity2, CalbeRo\",\"JsonWmsInEntities\":[" + string.Join(",", items) + "]}";
        }

        [Fact]
        public void ImportInBillIsEnteredWithItsContainersAndRatesAndRefusesARepeatedNumber()
        {
            // Import in-bill: enter with a container, add rates, refuse a repeated number, delete
            // a line.
            var web = WebSession.Admin();
            string wmsno = WebSession.Unique("JKRK"), client = WebSession.Unique("进口客户"), cntr = BoxNo(), line = Guid.NewGuid().ToString(), rate = Guid.NewGuid().ToString();
            string add = "ZenmerioInfo/WmsInfo.aspx?handle=add";
            // A new dictionary is built on every call, so the repeat post does not carry fields
            // set for the first one.
            Func<string, Dictionary<string, string>> header = no => new Dictionary<string, string> { { "tbWMSNO", no }, { "tbBLNO", "BL" + no }, { "tbWMSDATE", "2026-10-05" },
                { "tbSTARTBILLINGDATE", "2026-10-05" }, { "tbSTARTBILLINGDATEAP", "2026-10-05" }, { "tbFREESTORAGEPERIOD", "5" }, { "tbFREESTORAGEPERIODAP", "0" }, { "ddlCHARGEUNIT", "吨" },
                { "ddlGOODSSTANDARD", "" }, { "hd_comboCUSTOMERNAME", client }, { "hd_comboSTORAGENAME", "一号仓" }, { "hd_comboGOODSNAME", "纸浆" }, { "hd_comboARCLIENT", client }, { "hd_comboTRUCKNAME", "" } };
            var fields = header(wmsno);
            // One container line of 4 packs and 10 tons.
            fields["recvContainer"] = ImportLines(line + "|" + cntr + "|4|10");
            string page = web.Get(add);
            Assert.Contains("WmsInfoGridSource.aspx", page);
            web.PostBack(add, page, "", fields);
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM WMS WHERE WMSNO = @p0", wmsno));
            // The bill's GOODSRKSL is the line's 10 tons.
            Assert.Equal(10m, Convert.ToDecimal(WebSession.Scalar("SELECT GOODSRKSL FROM WMS WHERE GID = @p0", gid)));
            // The line row with its check cell and sequence.
            Assert.Contains("<row id=\"" + line + "\"><cell>0</cell><cell>1</cell>", web.Data("ZenmerioInfo/WmsInfoGridSource.aspx?read=list&showcount=30&id=" + gid));
            // Container, seal, packs and tons on the line.
            Assert.Contains("<cell>" + cntr + "</cell><cell>SEAL1</cell><cell>4.0000</cell><cell>10.0000</cell>", web.Data("ZenmerioInfo/WmsInfoGridSource.aspx?read=list&showcount=30&id=" + gid));

            string edit = "ZenmerioInfo/WmsInfo.aspx?handle=edit&id=" + gid;
            page = web.Get(edit);
            // The edit form shows the stored number.
            Assert.Contains("value=\"" + wmsno + "\"", page);
            // The rates go in recvContainer_2 on the edit form; the second remark holds a comma, a
            // colon and an ampersand.
            web.PostBack(edit, page, "", new Dictionary<string, string> { { "recvContainer_2", "[{\"id\":\"" + rate + "\",\"fgrade\":\"1\",\"feetype\":\"1\",\"fscale\":\"30\",\"funit\":\"吨天\","
                + "\"fprice\":\"0.5\",\"addprice\":\"0\",\"capprice\":\"0\",\"endbillingdate\":\"2026-12-31\",\"remark\":\"首期\",\"cus\":\"" + client + "\"},"
                + "{\"id\":\"" + Guid.NewGuid() + "\",\"fgrade\":\"2\",\"feetype\":\"1\",\"fscale\":\"60\",\"funit\":\"吨天\",\"fprice\":\"0.8\",\"addprice\":\"0\",\"capprice\":\"0\","
                + "\"endbillingdate\":\"2027-06-30\",\"remark\":\"次期,含税:A&B\",\"cus\":\"" + client + "\"}]" } });
            // The bill's rates, listed by the bill's GID.
            string rates = web.Data("ZenmerioInfo/WmsRateGridSource.aspx?read=list&showcount=30&id=" + gid);
            Assert.Contains("<row id=\"" + rate + "\"><cell>0</cell><cell>1</cell>", rates);
            // First step: price 0.5, add and cap prices 0, end date and remark.
            Assert.Contains("<cell>0.5000</cell><cell>0.0000</cell><cell>0.0000</cell><cell>2026-12-31</cell><cell>首期</cell>", rates);
            // The ampersand comes back escaped as &amp; in the XML.
            Assert.Contains("<cell>0.8000</cell><cell>0.0000</cell><cell>0.0000</cell><cell>2027-06-30</cell><cell>次期,含税:A&amp;B</cell>", rates);

            fields = header(wmsno);
            // A different container and quantity; only the number repeats.
            fields["recvContainer"] = ImportLines(Guid.NewGuid() + "|" + BoxNo() + "|1|1");
            // The repeat is refused.
            Assert.Contains("已经生成，不允许重复生成", web.PostBack(add, web.Get(add), "", fields));
            // Still one bill of that number.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM WMS WHERE WMSNO = @p0", wmsno)));

            // Deleting the line answers "1".
            Assert.Equal("1", web.Data("ZenmerioInfo/WmsInfoGridSource.aspx?read=delete&gid=" + line));
            // The deleted line is gone from the bill's list.
            Assert.DoesNotContain(line, web.Data("ZenmerioInfo/WmsInfoGridSource.aspx?read=list&showcount=30&id=" + gid));
        }

        [Fact]
        public void LclRateScreenAddsListsAndDeletesABusinessRates()
        {
            // LCL rate screen: add, list and delete.
            var web = WebSession.Admin();
            string bsno = WebSession.Unique("LRATE"), cus = WebSession.Unique("拼箱客户"), gid = Guid.NewGuid().ToString(), open = Guid.NewGuid().ToString();
            string path = "ZenmerioInfoLCL/WmsRateLCLEdit.aspx?id=" + bsno + "&cust=" + Uri.EscapeDataString(cus);
            string page = web.Get(path);
            Assert.Contains("WmsRateLCLGridSource.aspx", page);
            // a second line with its price left empty and a remark holding a comma and a colon
            web.PostBack(path, page, "", new Dictionary<string, string> { { "RateContainer", Rates(cus, gid + "|1|10|1.5|拼箱", open + "|2|20||散货,整箱:A") }, { "h_post", "1" } });

            const string Grid = "ZenmerioInfoLCL/WmsRateLCLGridSource.aspx";
            string rates = web.Data(Grid + "?handle=getrate&bsno=" + bsno + "&cus=" + Uri.EscapeDataString(cus));
            // Price 1.5 reads back as 1.5000.
            Assert.Contains("{id:\"" + gid + "\",data:[\"0\",\"1\",\"10\",\"1.5000\",\"吨天\",\"拼箱\",", rates);
            // The empty price reads back as 0.0000 and the remark whole.
            Assert.Contains("{id:\"" + open + "\",data:[\"0\",\"2\",\"20\",\"0.0000\",\"吨天\",\"散货,整箱:A\",", rates);
            // Each delete answers "True".
            Assert.Equal("True", web.Data(Grid + "?handle=deleterate&gid=" + gid));
            Assert.Equal("True", web.Data(Grid + "?handle=deleterate&gid=" + open));
            // No rate of the business is left.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM wms_rate WHERE BSNO = @p0", bsno)));
        }

        [Fact]
        public void LclStorageFeeQueryChargesEachLotsStockByItsRateSteps()
        {
            // LCL storage fee query.
            var web = WebSession.Admin();
            string client = WebSession.Unique("拼箱仓租");
            string lot = Lot(client, "", "纸箱", 8, 4, 0, 0, "2026-08-01");
            string rates = "ZenmerioInfoLCL/WmsRateLCLEdit.aspx?id=" + lot + "&cust=" + Uri.EscapeDataString(client);
            // A single step of 30 days at 1, with no free days.
            web.PostBack(rates, web.Get(rates), "", new Dictionary<string, string> { { "RateContainer", Rates(client, Guid.NewGuid() + "|1|30|1|") }, { "h_post", "1" } });

            Assert.Contains("handle=WmsFeeQuery", web.Get("ZenmerioInfoLCL/WmsFeeLCLQuery.aspx"));
            // Reckoned to the fourth day.
            string search = Uri.EscapeDataString("{\"cus\":\"" + client + "\",\"blno\":\"\",\"customno\":\"\",\"outdate\":\"2026-08-04\",\"isout\":\"false\"}");
            string rows = web.Data("ZenmerioInfoLCL/WmsRateLCLGridSource.aspx?handle=WmsFeeQuery&cur_page=1&show_page=30&search=" + search);
            // four days at 1 a ton a day on the 8 tons in stock
            Assert.Contains("\"2026-08-01\",\"2026-08-04\",\"一号仓\",\"纸箱\",\"M1\",\"8.0000\",\"4.0000\",\"4\",\"0\",\"32.0000\",", rows);
        }

        [Fact]
        public void LclOutboundListShowsLocksUnlocksAndDeletesABill()
        {
            // LCL outbound list: lock refused with an empty-customer bill, lock, unlock, delete.
            var web = WebSession.Admin();
            string client = WebSession.Unique("拼箱出库"), bsno;
            string lot = Lot(client, "", "钢管", 10, 4, 0, 0, "2026-09-01");
            // 6 of the lot's 10 tons go out.
            string gid = OutBill(lot, client, 6, out bsno);

            Assert.Contains("handle=wmsoutlist", web.Get("ZenmerioInfoLCL/WmsOutLCLList.aspx"));
            const string Grid = "ZenmerioInfoLCL/WmsRateLCLGridSource.aspx?handle=";
            string search = "&search=" + Uri.EscapeDataString("{\"cus\":\"" + client + "\"}");
            // The bill is listed under its customer.
            Assert.Contains("{id:\"" + gid + "\",", web.Data(Grid + "wmsoutlist&cur_page=1&show_page=30" + search));

            // chosen with a bill that has no customer, it is not locked
            string blank = Guid.NewGuid().ToString();
            // A bill with an empty customer.
            WebSession.Execute("INSERT INTO WMS_OUT (GID, BSNO, CUSTOMERNAME, ISLOCK, ISCHANGE, ISDELETE) VALUES (@p0, @p1, '', 0, 0, 0)", blank, WebSession.Unique("CK"));
            // Sent together with the good bill, the lock is refused.
            Assert.Equal("应收客户有为空数据，不允许操作!", web.Data(Grid + "islock&gids=" + gid + "," + blank));
            // The good bill was not locked either.
            Assert.Equal("0", web.Data(Grid + "getislock&gids=" + gid));
            // The empty-customer bill is removed before the good one is locked alone.
            WebSession.Execute("DELETE FROM WMS_OUT WHERE GID = @p0", blank);
            // Locked alone it goes through, answering "".
            Assert.Equal("", web.Data(Grid + "islock&gids=" + gid));
            Assert.Equal("1", web.Data(Grid + "getislock&gids=" + gid));
            // Unlocking answers "".
            Assert.Equal("", web.Data(Grid + "notlock&gids=" + gid));
            Assert.Equal("0", web.Data(Grid + "getislock&gids=" + gid));
            // Deleting answers "1".
            Assert.Equal("1", web.Data(Grid + "deletewmsout&wmsoutgid=" + gid));
            // The 6 tons come back: 10 - 6 + 6 = 10.
            Assert.Equal(10m, Convert.ToDecimal(WebSession.Scalar("SELECT GOODSSTOCK FROM WMS WHERE GID = @p0", lot)));
        }

        [Fact]
        public void LclInListShowsABusinessLotsAndLocksAndUnlocksThem()
        {
            // LCL in-list: a business's lots listed, locked and unlocked.
            var web = WebSession.Admin();
            string client = WebSession.Unique("拼箱入库"), bsno = WebSession.Unique("topseailcl");
            string lot = Lot(client, "", "纸箱", 6, 3, 18, 6, "2026-10-02");
            // The lot is tied to the business number.
            WebSession.Execute("UPDATE WMS SET ASSOCIATEDNO = @p0 WHERE GID = @p1", bsno, lot);
            // The list page of the business names its grid data source.
            Assert.Contains("WmsLCLListGridData.aspx", web.Get("ZenmerioInfoLCL/WmsLCLList.aspx?id=" + bsno));

            string grid = "ZenmerioInfoLCL/WmsLCLListGridData.aspx?cur_page=1&show_page=30&associatedno=" + bsno + "&handle=";
            Assert.Contains("{id:\"" + lot + "\",", web.Data(grid + "list"));
            // One lot, so the row count is "1".
            Assert.Equal("1", web.Data(grid + "page"));
            Assert.Equal("", web.Data(grid + "islock&gids=" + lot));
            Assert.Equal("1", web.Data(grid + "getislock&gids=" + lot));
            Assert.Equal("", web.Data(grid + "notlock&gids=" + lot));
            Assert.Equal("0", web.Data(grid + "getislock&gids=" + lot));
            // A business number with no lots lists nothing.
            Assert.Equal("{rows:[]}", web.Data("ZenmerioInfoLCL/WmsLCLListGridData.aspx?cur_page=1&show_page=30&handle=list&associatedno=" + WebSession.Unique("topseailcl")));
        }

        [Fact]
        public void LclInBillIsEnteredWithItsLinesAndRatesAndItsLineDeleted()
        {
            // LCL in-bill: enter with a line, add a rate, delete the line.
            var web = WebSession.Admin();
            string bsno = WebSession.Unique("topseailcl"), wmsno = WebSession.Unique("LCLRK"), client = WebSession.Unique("拼箱客户"), line = Guid.NewGuid().ToString(), rate = Guid.NewGuid().ToString();
            // The business number is passed in the URL.
            string add = "ZenmerioInfoLCL/WmsLCLInfo.aspx?handle=add&associatedno=" + bsno;
            string page = web.Get(add);
            Assert.Contains("WmsLCLInfoGridSource.ashx", page);
            web.PostBack(add, page, "", new Dictionary<string, string> { { "tbWMSNO", wmsno }, { "tbBLNO", "BL" + wmsno }, { "tbWMSDATE", "2026-10-05" }, { "tbFREESTORAGEPERIOD", "3" },
                { "ddlCHARGEUNIT", "CBM" }, { "hd_comboCUSTOMERNAME", client }, { "hd_comboSTORAGENAME", "一号仓" }, { "hd_comboGOODSNAME", "纸箱" }, { "hd_comboTRUCKNAME", "" },
                { "recvContainer", "{\"$type\":\"CalbeRo.Models.JsonWmsInGroupEntity3, CalbeRo\",\"JsonWmsInEntities\":[{\"$type\":\"CalbeRo.Models.JsonWmsInEntity3, CalbeRo\",\"WmsIn1\":\"" + line
                    + "\",\"WmsIn2\":3,\"WmsIn3\":6,\"WmsIn4\":18,\"WmsIn5\":6,\"WmsIn6\":\"拼箱货\"}]}" } });
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM WMS WHERE WMSNO = @p0", wmsno));
            // The bill stores the business number from the URL as ASSOCIATEDNO.
            Assert.Equal(bsno, WebSession.Scalar("SELECT ASSOCIATEDNO FROM WMS WHERE GID = @p0", gid));
            // The line's figures read back with four decimals.
            Assert.Contains("<row id=\"" + line + "\"><cell>0</cell><cell>3.0000</cell><cell>6.0000</cell><cell>18.0000</cell><cell>6.0000</cell><cell>拼箱货</cell>",
                web.Data("ZenmerioInfoLCL/WmsLCLInfoGridSource.ashx?read=list&showcount=30&id=" + gid));

            string edit = "ZenmerioInfoLCL/WmsLCLInfo.aspx?handle=edit&id=" + gid + "&associatedno=" + bsno;
            page = web.Get(edit);
            Assert.Contains("value=\"" + wmsno + "\"", page);
            // One rate step of 7 days at 2.
            web.PostBack(edit, page, "", new Dictionary<string, string> { { "recvContainer_2", "[{\"id\":\"" + rate + "\",\"fgrade\":\"1\",\"fscale\":\"7\",\"fprice\":\"2\",\"remark\":\"首期\",\"cus\":\"" + client + "\"}]" } });
            // The rate is listed by the bill's GID as bsno.
            Assert.Contains("{id:\"" + rate + "\",data:[\"0\",\"1\",\"7\",\"2.0000\",", web.Data("ZenmerioInfoLCL/WmsRateLCLGridSource.aspx?handle=getrate&bsno=" + gid + "&cus=" + Uri.EscapeDataString(client)));

            // Deleting the line answers "1".
            Assert.Equal("1", web.Data("ZenmerioInfoLCL/WmsLCLInfoGridSource.ashx?read=delete&gid=" + line));
            // The line's row is gone.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM WMS_IN WHERE GID = @p0", line)));
        }

        [Fact]
        public void StockRateTrialChargesAnImportBillsStockByItsRates()
        {
            // Stock rate trial: an import bill's stock charged by its rates.
            var web = WebSession.Admin();
            string wmsno = WebSession.Unique("SS"), client = WebSession.Unique("试算客户"), add = "ZenmerioInfo/WmsInfo.aspx?handle=add";
            // Entered with no free days on either side.
            web.PostBack(add, web.Get(add), "", new Dictionary<string, string> { { "tbWMSNO", wmsno }, { "tbBLNO", "BL" + wmsno }, { "tbWMSDATE", "2026-08-01" },
                { "tbSTARTBILLINGDATE", "2026-08-01" }, { "tbSTARTBILLINGDATEAP", "2026-08-01" }, { "tbFREESTORAGEPERIOD", "0" }, { "tbFREESTORAGEPERIODAP", "0" }, { "ddlCHARGEUNIT", "吨" },
                { "ddlGOODSSTANDARD", "" }, { "hd_comboCUSTOMERNAME", client }, { "hd_comboSTORAGENAME", "一号仓" }, { "hd_comboGOODSNAME", "纸浆" }, { "hd_comboARCLIENT", client },
                { "hd_comboTRUCKNAME", "" }, { "recvContainer", ImportLines(Guid.NewGuid() + "|" + BoxNo() + "|4|10") } });
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM WMS WHERE WMSNO = @p0", wmsno));
            string edit = "ZenmerioInfo/WmsInfo.aspx?handle=edit&id=" + gid;
            // One step of 30 days at 0.5.
            web.PostBack(edit, web.Get(edit), "", new Dictionary<string, string> { { "recvContainer_2", "[{\"id\":\"" + Guid.NewGuid() + "\",\"fgrade\":\"1\",\"feetype\":\"1\",\"fscale\":\"30\","
                + "\"funit\":\"吨天\",\"fprice\":\"0.5\",\"addprice\":\"0\",\"capprice\":\"0\",\"endbillingdate\":\"2026-12-31\",\"remark\":\"\",\"cus\":\"" + client + "\"}]" } });

            string search = "&search=" + Uri.EscapeDataString("{\"cus\":\"" + client + "\",\"blno\":\"\",\"customno\":\"\",\"outdate\":\"2026-08-10\",\"isout\":\"false\"}");
            const string Grid = "WMS/WmsWmsrateTestListGridSource.aspx?cur_page=1&show_page=30";
            string rows = web.Data(Grid + "&handle=list" + search);
            // Row id is the bill's GID, then client, BL number, an empty cell, bill number and
            // entry date.
            Assert.StartsWith("{rows:[{id:\"" + gid + "\",data:[\"0\",\"" + client + "\",\"BL" + wmsno + "\",\"\",\"" + wmsno + "\",\"2026-08-01\",", rows);
            // nine days billed at 0.5 a ton a day on the 10 tons in stock
            Assert.Contains("\"4.0000\",\"10.0000\",\"吨\",\"10\",\"9\",\"45.0000\",", rows);
            // One bill, so the row count is "1".
            Assert.Equal("1", web.Data(Grid + "&handle=page" + search));
            // The export statement reads wms_wmsrate_test.
            Assert.Contains("FROM wms_wmsrate_test", web.Data(Grid + "&handle=setexcel" + search));
        }

        [Fact]
        public void BulkBusinessListFindsBillsByDateAndWordAndDeletesThem()
        {
            // Bulk business list: search by sailing dates and words, delete.
            var web = WebSession.Admin();
            string bsno = WebSession.Unique("BR"), other = WebSession.Unique("BR"), vessel = WebSession.Unique("VSL");
            // Bulk business rows with a sailing date and the input time set by the database.
            const string Insert = "INSERT INTO op_brinolor (BSNO, CUSTOMERNAME, CUSTNO, MBLNO, VESSEL, VOYNO, ETD, ACCDATE, FEESTATUS, CORPID, INPUTTIME) VALUES (@p0, N'散货客户', @p0, @p1, @p2, 'V01', @p3, '2026-07', 0, 'C0000000-0000-0000-0000-000000000001', getdate())";
            // One sails in the seventh month.
            WebSession.Execute(Insert, bsno, "MB" + bsno, vessel, new DateTime(2026, 7, 3));
            // The other in the eighth, outside the search.
            WebSession.Execute(Insert, other, "MB" + other, vessel, new DateTime(2026, 8, 3));

            Assert.Contains("BrinolorInfo/sea_base_info.aspx", web.Get("Default.aspx"));
            string page = web.Get("BrinolorInfo/sea_base_info.aspx");
            // The word search is the vessel; the date boxes bound the sailing date.
            var search = new Dictionary<string, string> { { "txt_allsearch", vessel }, { "txt_endTime", "2026-07-01" }, { "txt_enaTime", "2026-07-31" }, { "txt_accdate", "" }, { "img_search.x", "1" }, { "img_search.y", "1" } };
            string found = web.PostBack("BrinolorInfo/sea_base_info.aspx", page, "", search);
            // Number, customer, customer number, master bill, vessel, voyage and sailing date in
            // one row.
            Assert.Contains(">" + bsno + "</a></td><td>散货客户</td><td>" + bsno + "</td><td>MB" + bsno + "</td><td>" + vessel + "</td><td>V01</td><td>2026-07-03</td>", found);
            // The other bill is outside the dates.
            Assert.DoesNotContain(other, found);

            // The found page is posted back with the number in hid_saveallinfo and the delete
            // image button.
            string deleted = web.PostBack("BrinolorInfo/sea_base_info.aspx", found, "", new Dictionary<string, string> { { "hid_saveallinfo", bsno }, { "img_DeleteInfo.x", "1" }, { "img_DeleteInfo.y", "1" } });
            Assert.Contains("删除成功", deleted);
            // The deleted bill is gone.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_brinolor WHERE BSNO = @p0", bsno)));
            // The other bill stays.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_brinolor WHERE BSNO = @p0", other)));
        }

        [Fact]
        public void TruckLetterListFindsMarksDoneAndDeletesALetter()
        {
            // Truck letter list: find, mark done, delete.
            var web = WebSession.Admin();
            string le = Guid.NewGuid().ToString(), bsno = WebSession.Unique("BR"), truck = WebSession.Unique("车队");
            // A truck letter with its status 0.
            WebSession.Execute("INSERT INTO op_letter_truck (LE_ID, TRUCK, BSNO, CTNS, TRUCKDATE, TEAMTYPE, ISTEAMSTATUS, INPUTTIME) VALUES (@p0, @p1, @p2, '1X40', '2026-07-05', 0, 0, getdate())", le, truck, bsno);
            // Its container's truck record.
            WebSession.Execute("INSERT INTO op_ctn_truck (gid, LE_ID, TEAMTYPE, ISTEAMSTATUS) VALUES (@p0, @p1, 0, 0)", Guid.NewGuid().ToString(), le);

            Assert.Contains("BrinolorInfo/OpLetterTruckList.aspx", web.Get("Default.aspx"));
            string page = web.Get("BrinolorInfo/OpLetterTruckList.aspx");
            string found = web.PostBack("BrinolorInfo/OpLetterTruckList.aspx", page, "", new Dictionary<string, string> { { "txt_startime", "2026-07-01" }, { "txt_endtime", "2026-07-31" },
                { "txtmoresearch", truck }, { "img_btnsearch.x", "1" }, { "img_btnsearch.y", "1" } });
            // The letter's row with number, truck, containers and date.
            Assert.Contains(">" + le + "</a></td><td>" + bsno + "</td><td>" + truck + "</td><td>1X40</td><td>2026-07-05</td>", found);
            Assert.Contains("生成单据", found);

            // Takes the first __doPostBack target on the found page, the row's action button,
            // which the assert above shows as its text.
            string button = System.Text.RegularExpressions.Regex.Match(found, "__doPostBack\\(&#39;([^&]+)&#39;").Groups[1].Value;
            // Posting that target marks the letter done.
            Assert.Contains("操作成功", web.PostBack("BrinolorInfo/OpLetterTruckList.aspx", found, button, new Dictionary<string, string> { { "txtmoresearch", truck } }));
            // The letter's ISTEAMSTATUS is now true.
            Assert.True((bool)WebSession.Scalar("SELECT ISTEAMSTATUS FROM op_letter_truck WHERE LE_ID = @p0", le));

            // Deleting with hid_savedeleteinfo and the delete image button.
            Assert.Contains("删除成功", web.PostBack("BrinolorInfo/OpLetterTruckList.aspx", found, "", new Dictionary<string, string> { { "hid_savedeleteinfo", le }, { "img_DeleteInfo.x", "1" }, { "img_DeleteInfo.y", "1" } }));
            // The letter is gone.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_letter_truck WHERE LE_ID = @p0", le)));
        }

        /// <summary>An import bill's fees as its fee tab books them: a receivable and a payable, in the status given.</summary>
        private static void ImportFees(string bsno, string recv, string pay, int status)
        {
            // Unit price and amount both take @p4, with quantity and rates of 1, so each fee's
            // amount equals its unit price.
            const string Insert = "INSERT INTO ch_fee (GID, BSNO, FEETYPE, FEENAME, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY, COMMISSIONRATE, AMOUNT, CURRENCY, EXCHANGERATE, FEEFRT, REMARK, ISADVANCEDPAY, FEESTATUS, ENTERDATE, ENTEROPERATOR) "
                + "VALUES (@p0, @p1, @p2, @p3, N'进口客户', N'票', @p4, 1, 1, @p4, 'RMB', 1, '', N'备注', 0, @p5, getdate(), 'U0000000-0000-0000-0000-000000000001')";
            // Receivable (type 1) of 300.
            WebSession.Execute(Insert, recv, bsno, 1, "换单费", 300m, status);
            // Payable (type 2) of 120.
            WebSession.Execute(Insert, pay, bsno, 2, "港杂费", 120m, status);
        }

        /// <summary>
        /// Shared by the full and LCL import fee screens: listing by kind, recovering, deleting by
        /// status, and the tick cache.
        /// </summary>
        private static void ImportFeeScreens(string grid, string service)
        {
            var web = WebSession.Admin();
            string bsno = WebSession.Unique("ZF"), recv = Guid.NewGuid().ToString(), pay = Guid.NewGuid().ToString();
            ImportFees(bsno, recv, pay, 1);
            // Receivables only.
            string recvRows = web.Data(grid + "?type=1&read=list&showcount=30&bsno=" + bsno);
            // The XML list starts with the receivable's row.
            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"UTF-8\"?><rows><row id=\"" + recv + "\"><cell>0</cell>", recvRows);
            // The name cell and the editable customer cell.
            Assert.Contains("<cell xmlcontent=\"1\">换单费</cell><cell xmlcontent=\"1\" editable=\"1\">进口客户</cell>", recvRows);
            // The payable is not in the receivable list.
            Assert.DoesNotContain(pay, recvRows);
            // The payable is in the type 2 list.
            Assert.Contains("<row id=\"" + pay + "\">", web.Data(grid + "?type=2&read=list&showcount=30&bsno=" + bsno));

            // recover gives the fee as comma-separated fields.
            Assert.StartsWith(recv + ",,换单费,进口客户,票,300.0000,1.0000,1.0000,300.0000,RMB,1.0000,,备注,0", web.Data(service + "?handle=recover&gid=" + recv));
            // A fee in status 1 deletes, answering "1".
            Assert.Equal("1", web.Data(service + "?handle=delete&gid=" + recv));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee WHERE GID = @p0", recv)));

            // a fee already past entry (audited: status 0) is not deleted
            WebSession.Execute("UPDATE ch_fee SET FEESTATUS = 0 WHERE GID = @p0", pay);
            // The audited fee answers "0" and is kept.
            Assert.Equal("0", web.Data(service + "?handle=delete&gid=" + pay));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee WHERE GID = @p0", pay)));
            // fees ticked under an earlier list (oldcache) are kept once however often a bill is ticked: one untick clears them
            string first = WebSession.Unique("ZF"), second = WebSession.Unique("ZF"), fee = Guid.NewGuid().ToString();
            // The first bill, whose receivable is the fee unticked later.
            ImportFees(first, fee, Guid.NewGuid().ToString(), 1);
            // A second bill.
            ImportFees(second, Guid.NewGuid().ToString(), Guid.NewGuid().ToString(), 1);
            // old and cache are two separate cache names.
            string old = WebSession.Unique("oc"), cache = WebSession.Unique("nc"), tick = service + "?handle=checkopseae&feetype=1&cachename=";
            // The first bill ticked under the old cache.
            Assert.Equal("1", web.Data(tick + old + "&op=check&bsno=" + first));
            // The second bill ticked under the new cache.
            Assert.Equal("1", web.Data(tick + cache + "&op=check&bsno=" + second));
            // Unticking the second bill twice with oldcache set; each pass answers "1", and a
            // second pass must not add the old cache's fees again.
            for (int i = 0; i < 2; i++) Assert.Equal("1", web.Data(tick + cache + "&oldcache=" + old + "&op=uncheck&bsno=" + second));
            // One untick of the first bill's fee under the new cache.
            Assert.Equal("1", web.Data(service + "?handle=checkfee&op=uncheck&cachename=" + cache + "&gid=" + fee));
            // "-1" here is the state the comment above names as cleared.
            Assert.Equal("-1", web.Data(service + "?handle=importhistory&cachename=" + cache));
        }

        [Fact]
        public void ImportFeesAreListedByKindAndDeletedOnlyWhileBeingEntered()
        {
            // The full import fee screens.
            ImportFeeScreens("ZenmerioFee/ZenmerioFeeGridSource.aspx", "ZenmerioFee/ZenmerioFeeService.aspx");

            // a fee's remark with quotes and markup is listed as text; a request with no one signed in deletes nothing
            string bsno = WebSession.Unique("ZF"), recv = Guid.NewGuid().ToString(), pay = Guid.NewGuid().ToString();
            ImportFees(bsno, recv, pay, 1);
            // A remark with quotes and markup.
            WebSession.Execute("UPDATE ch_fee SET REMARK = N'说 \"好\" <b>' WHERE GID = @p0", recv);
            // getfee lists the remark with the quotes and angle brackets escaped.
            Assert.Contains("\"说 &quot;好&quot; &lt;b&gt;\"", WebSession.Admin().Data("ZenmerioFee/ZenmerioFeeService.aspx?handle=getfee&cur_page=1&show_page=30&feetype=1&bsno=" + bsno));
            // A session that never signed in asks for the delete.
            new WebSession().Data("ZenmerioFee/ZenmerioFeeService.aspx?handle=delete&gid=" + recv);
            // The fee is still there.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee WHERE GID = @p0", recv)));
        }

        [Fact]
        public void LclImportFeesAreListedByKindAndDeletedOnlyWhileBeingEntered()
        {
            // The LCL screens run the same checks.
            ImportFeeScreens("ZenmerioInfoLCL/ZenmerioFeeLCLGridSource.aspx", "ZenmerioInfoLCL/ZenmerioFeeLCLService.aspx");
        }

        [Fact]
        public void ImportFeeReportListsAndSumsABillsChargesAndCosts()
        {
            // Import fee report: charges and costs of a bill listed and summed.
            var web = WebSession.Admin();
            string mblno = WebSession.Unique("MB");
            // Rows are written straight into VW_FEE; the RMB amount and total are both @p4 and the
            // USD amount is 0.
            const string Insert = "INSERT INTO VW_FEE (GID, BSNO, OPLBNAME, CUSTOMERNAME, MBLNO, FEETYPE, FEENAME, UNIT, QUANTITY, UNITPRICE, AMOUNTRMB, AMOUNTUSD, CURRENCY, EXCHANGERATE, TOTALRMB, FEESTATUS, LINENUM, CORPID) "
                + "VALUES (@p0, @p1, N'海运进口', N'进口客户', @p1, @p2, @p3, 1, 1, @p4, @p4, 0, 'RMB', 1, @p4, 0, @p5, 'C0000000-0000-0000-0000-000000000001')";
            string recv = Guid.NewGuid().ToString(), pay = Guid.NewGuid().ToString();
            WebSession.Execute(Insert, recv, mblno, "收", "换单费", 300m, 1);
            WebSession.Execute(Insert, pay, mblno, "付", "港杂费", 120m, 2);

            // The search condition as a SQL fragment in hid_sel.
            string sel = "&hid_sel=" + Uri.EscapeDataString(" AND MBLNO = '" + mblno + "'");
            const string Grid = "ZenmerioFee/FeeReportGridSource.aspx?cur_page=1&show_page=30";
            string rows = web.Data(Grid + "&handle=list" + sel);
            Assert.Contains("{id:\"" + recv + "\",", rows);
            Assert.Contains("{id:\"" + pay + "\",", rows);
            Assert.Contains("\"换单费\"", rows);
            // Two fees, so the row count is "2".
            Assert.Equal("2", web.Data(Grid + "&handle=page" + sel));
            // Receivable RMB 300, USD 0, total 300, then payable 120, 0, 120, joined by full-width
            // commas.
            Assert.Equal("300.0000，0.0000，300.0000，120.0000，0.0000，120.0000", web.Data(Grid + "&handle=getsum" + sel));
            // The export statement carries the condition.
            Assert.Contains("MBLNO = '" + mblno + "'", web.Data(Grid + "&handle=excel" + sel));
        }

        [Fact]
        public void OutboundRateDetailsAreListedByBillAndLineAndDeleted()
        {
            // Rate details: listed by bill and by line, deleted.
            var web = WebSession.Admin();
            string client = WebSession.Unique("费率明细"), bsno;
            string lot = Lot(client, "", "钢管", 10, 4, 0, 0, "2026-09-01");
            string bill = OutBill(lot, client, 4, out bsno);
            // The bill's one outbound line.
            string line = Convert.ToString(WebSession.Scalar("SELECT GID FROM WMS_OUT_Detail WHERE OUTBSNO = @p0", bsno));
            string free = Guid.NewGuid().ToString(), paid = Guid.NewGuid().ToString();
            // Rate detail rows keyed to the line through ASSOCIATEDNO.
            const string Insert = "INSERT INTO wms_rate_detail (GID, ASSOCIATEDNO, CUSTOMERNAME, FEETYPE, FEEGRADE, STARTBILLINGDATE, ENDBILLINGDATE, FEESCALE, FEEUNIT, FEEPRICE, GOODSPFSL, OUTFEE, REMARK, CREATETIME) "
                + "VALUES (@p0, @p1, @p2, 1, @p3, @p4, @p5, @p6, N'吨天', @p7, 4, @p8, '', getdate())";
            // Grade 1: free days 1 to 3 at price 0, fee 0.
            WebSession.Execute(Insert, free, line, client, 1, new DateTime(2026, 9, 1), new DateTime(2026, 9, 3), 3, 0m, 0m);
            // Grade 2: days 4 to 5 at 0.5 on 4 tons, fee 0.5 × 4 × 2 = 4.
            WebSession.Execute(Insert, paid, line, client, 2, new DateTime(2026, 9, 4), new DateTime(2026, 9, 5), 2, 0.5m, 4m);

            // An empty associatedno lists every line of the bill.
            const string Grid = "ZenmerioFee/WmsRateDetailGridSource.aspx?read=list&showcount=30&associatedno=&id=";
            string rows = web.Data(Grid + bill);
            Assert.Contains("<row id=\"" + free + "\">", rows);
            Assert.Contains("<row id=\"" + paid + "\">", rows);
            // The second step's start date is in the list.
            Assert.Contains("2026-09-04", rows);
            // Filtered by the line, its rates are listed.
            Assert.Contains(paid, web.Data("ZenmerioFee/WmsRateDetailGridSource.aspx?read=list&showcount=30&id=" + bill + "&associatedno=" + line));
            // Filtered by another line, none are.
            Assert.DoesNotContain(free, web.Data("ZenmerioFee/WmsRateDetailGridSource.aspx?read=list&showcount=30&id=" + bill + "&associatedno=" + Guid.NewGuid()));

            // Deleting answers "1".
            Assert.Equal("1", web.Data("ZenmerioFee/WmsRateDetailGridSource.aspx?read=delete&gid=" + free));
            // The deleted rate is gone.
            Assert.DoesNotContain(free, web.Data(Grid + bill));
            // The other stays.
            Assert.Contains(paid, web.Data(Grid + bill));
        }

        [Fact]
        public void VolumeInBillIsEnteredWithItsContainersListedAndItsLineDeleted()
        {
            // Volume in-bill: enter with a container, list, delete a line, and the goods rate
            // lookup.
            var web = WebSession.Admin();
            string wmsno = WebSession.Unique("CBM"), client = WebSession.Unique("体积客户"), cntr = BoxNo(), line = Guid.NewGuid().ToString(), add = "ZenmerioInfo/WmsInfoCBM.aspx?handle=add";
            string page = web.Get(add);
            Assert.Contains("WmsInfoCBMGridSource.aspx", page);
            // One line of 17 fields; WmsIn13 holds the quantity 12.5 and WmsIn14 and WmsIn15 the
            // fees.
            string lines = "{\"$type\":\"CalbeRo.Models.JsonWmsInGroupEntity4, CalbeRo\",\"JsonWmsInEntities\":[{\"$type\":\"CalbeRo.Models.JsonWmsInEntity4, CalbeRo\",\"WmsIn1\":\"" + line
                + "\",\"WmsIn2\":\"1X40\",\"WmsIn3\":\"" + cntr + "\",\"WmsIn4\":\"SEAL1\",\"WmsIn5\":\"A\",\"WmsIn6\":\"M1\",\"WmsIn7\":\"S1\",\"WmsIn8\":\"1\",\"WmsIn9\":\"2\","
                + "\"WmsIn10\":\"3\",\"WmsIn11\":\"4\",\"WmsIn12\":\"5\",\"WmsIn13\":\"12.5\",\"WmsIn14\":\"30\",\"WmsIn15\":\"12\",\"WmsIn16\":\"A-01\",\"WmsIn17\":\"拼柜\"}]}";
            web.PostBack(add, page, "", new Dictionary<string, string> { { "tbWMSNO", wmsno }, { "tbBLNO", "BL" + wmsno }, { "tbWMSDATE", "2026-10-05" }, { "tbSTARTBILLINGDATE", "2026-10-05" },
                { "tbSTARTBILLINGDATEAP", "2026-10-05" }, { "tbFREESTORAGEPERIOD", "0" }, { "tbFREESTORAGEPERIODAP", "0" }, { "ddlCHARGEUNIT", "CBM" }, { "ddlGOODSSTANDARD", "" },
                { "hd_comboCUSTOMERNAME", client }, { "hd_comboSTORAGENAME", "一号仓" }, { "hd_comboGOODSNAME", "纸浆" }, { "hd_comboARCLIENT", "" }, { "hd_comboTRUCKNAME", "" }, { "recvContainer", lines } });
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM WMS WHERE WMSNO = @p0", wmsno));
            // The bill's GOODSRKSL is the line's 12.5.
            Assert.Equal(12.5m, Convert.ToDecimal(WebSession.Scalar("SELECT GOODSRKSL FROM WMS WHERE GID = @p0", gid)));

            string grid = "ZenmerioInfo/WmsInfoCBMGridSource.aspx?read=list&showcount=30&goodname=" + Uri.EscapeDataString("纸浆") + "&id=" + gid;
            string rows = web.Data(grid);
            Assert.Contains("<row id=\"" + line + "\">", rows);
            Assert.Contains("<cell>" + cntr + "</cell><cell>SEAL1</cell>", rows);
            // Packs 5, quantity 12.5 and fees 30 and 12 on the line.
            Assert.Contains("<cell>5.0000</cell><cell>12.5000</cell><cell>30.0000</cell><cell>12.0000</cell>", rows);
            // The edit form shows the number.
            Assert.Contains("value=\"" + wmsno + "\"", web.Get("ZenmerioInfo/WmsInfoCBM.aspx?handle=edit&id=" + gid));

            // Deleting the line answers "1".
            Assert.Equal("1", web.Data("ZenmerioInfo/WmsInfoCBMGridSource.aspx?read=delete&gid=" + line));
            // The line is gone.
            Assert.DoesNotContain(line, web.Data(grid));

            string goods = WebSession.Unique("只付货");
            // Goods with receivable rate 0 and payable rate 1.5.
            WebSession.Execute("INSERT INTO code_goods (GID, GOODCODE, GOODNAME, ARRATE, APRATE) VALUES (@p0, @p1, @p1, 0, 1.5)", Guid.NewGuid().ToString(), goods);
            // Trace: quantity 2 × 0 = 0.00 and 2 × 1.5 = 3.00.
            Assert.StartsWith("0.00,3.00", web.Data("ZenmerioInfo/WmsInfoCBMGridSource.aspx?read=goodsrksl&goodsrksl=2&goodname=" + Uri.EscapeDataString(goods)));
        }

        [Fact]
        public void ImportTruckGridSourceListsRecoversAndDeletesABillsTrucks()
        {
            // Import truck grid: list, recover, delete.
            var web = WebSession.Admin();
            string bsno = WebSession.Unique("ZT"), trucker = WebSession.Unique("车队"), gid = Guid.NewGuid().ToString();
            // A client flagged as a trucker and not stopped.
            WebSession.Execute("INSERT INTO info_client (GID, CODENAME, SHORTNAME, ISTRUCK, ISSTOP, CORPID) VALUES (@p0, @p1, @p2, 1, 0, 'C0000000-0000-0000-0000-000000000001')", Guid.NewGuid().ToString(), WebSession.Unique("CD"), trucker);
            WebSession.Execute("INSERT INTO op_zenmerio_truck (GID, BSNO, TRUCKER, TRUCKNO, TRUCKDATE) VALUES (@p0, @p1, @p2, N'鲁B12345', '2026-10-05')", gid, bsno, trucker);

            const string Grid = "ZenmerioInfo/SeaImportInfoTruckGridSource.aspx";
            string rows = web.Data(Grid + "?read=list&showcount=30&BSNO=" + bsno);
            // The trucker cell is followed by option elements.
            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"UTF-8\"?><rows><row id=\"" + gid + "\"><cell xmlcontent=\"1\">" + trucker + "<option value=", rows);
            Assert.Contains("<cell>鲁B12345</cell>", rows);
            // recover gives GID, trucker, truck number and date in the server's unpadded date-time
            // form, with a trailing comma.
            Assert.Equal(gid + "," + trucker + ",鲁B12345,2026-10-5 0:00:00,", web.Data(Grid + "?read=recover&GID=" + gid));
            // Deleting answers "1".
            Assert.Equal("1", web.Data(Grid + "?read=delete&GID=" + gid));
            // No truck row of the bill is left.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_zenmerio_truck WHERE BSNO = @p0", bsno)));
        }

        [Fact]
        public void ImportBusinessLettersAreListedAndDeletedWithTheirKindsRecord()
        {
            // Import business letters: listed newest first and deleted with their kind's record.
            var web = WebSession.Admin();
            string bsno = WebSession.Unique("ZL"), letter = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO op_letter (LE_ID, BSNO, LETTERNAME, INPUTBY, INPUTTIME) VALUES (@p0, @p1, N'电放保函', N'管理员', '2026-10-05')", letter, bsno);
            // The kind's own record for the letter.
            WebSession.Execute("INSERT INTO op_letter_sur (LE_ID) VALUES (@p0)", letter);

            string path = "ZenmerioInfo/SeaImportInfoBusiness.aspx?id=" + bsno;
            string page = web.Get(path);
            Assert.Contains("SeaImportInfoBusinessGridSource.aspx", page);
            // The add page offers the letter's kind.
            Assert.Contains("电放保函", web.Get("ZenmerioInfo/SeaImportInfoBusinessAdding.aspx?id=" + bsno));
            const string Grid = "ZenmerioInfo/SeaImportInfoBusinessGridSource.aspx?cur_page=1&show_page=30&strBSNO=";
            // The letter's name and author.
            Assert.StartsWith("{rows:[{id:\"" + letter + "\",data:[\"电放保函\",\"管理员\",", web.Data(Grid + bsno + "&handle=list"));
            // One letter, so the row count is "1".
            Assert.Equal("1", web.Data(Grid + bsno + "&handle=page"));
            // an older letter, one letter a page: the second page shows it
            string older = Guid.NewGuid().ToString();
            // A letter entered earlier.
            WebSession.Execute("INSERT INTO op_letter (LE_ID, BSNO, LETTERNAME, INPUTBY, INPUTTIME) VALUES (@p0, @p1, N'提货单', N'管理员', '2026-10-01')", older, bsno);
            // With one row a page, page 2 holds the older letter, so the list is newest first.
            Assert.StartsWith("{rows:[{id:\"" + older + "\",data:[\"提货单\"", web.Data("ZenmerioInfo/SeaImportInfoBusinessGridSource.aspx?cur_page=2&show_page=1&strBSNO=" + bsno + "&handle=list"));

            // btDel is posted with the letter's id and its name.
            web.PostBack(path, page, "btDel", new Dictionary<string, string> { { "hid_id", letter }, { "hid_LETTERNAME", "电放保函" } });
            // The letter is gone.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_letter WHERE LE_ID = @p0", letter)));
            // Its kind's record is gone too.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_letter_sur WHERE LE_ID = @p0", letter)));
        }

        [Fact]
        public void ImportContainerGridSourceListsRecoversAndDeletesABillsContainers()
        {
            // Import container grid: list, recover, delete.
            var web = WebSession.Admin();
            string bsno = WebSession.Unique("ZC"), ctn = Guid.NewGuid().ToString(), cntr = BoxNo();
            // One 20GP container of 10 packages, 1000 kg, tare 2200 and 20 CBM.
            WebSession.Execute("INSERT INTO op_ctn (CTN_ID, BSNO, CTNALL, CTNNUM, CNTRNO, SEALNO, PKGS, KINDPKGS, KGS, TAREWEIGHT, CBM, REMARK) VALUES (@p0, @p1, '20GP', 1, @p2, 'S1', 10, N'件', 1000, 2200, 20, N'整箱')", ctn, bsno, cntr);
            // a kind of package, which the container lines offer for their packages
            WebSession.Execute("INSERT INTO code_package (GID, PKGS, CEXPLAIN) VALUES (@p0, 1, N'件')", Guid.NewGuid().ToString());

            const string Grid = "ZenmerioInfo/SeaImportInfoGridSource.aspx";
            string rows = web.Data(Grid + "?read=list&showcount=30&BSNO=" + bsno);
            // The type cell is followed by option elements.
            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"UTF-8\"?><rows><row id=\"" + ctn + "\"><cell xmlcontent=\"1\">20GP<option", rows);
            // Count, number, seal, packages.
            Assert.Contains("<cell>1</cell><cell>" + cntr + "</cell><cell>S1</cell><cell>10</cell>", rows);
            // Weight, tare, volume and remark end the only row.
            Assert.Contains("<cell>1000.0000</cell><cell>2200.0000</cell><cell>20.0000</cell><cell>整箱</cell></row></rows>", rows);
            // recover gives every field comma separated.
            Assert.Equal(ctn + ",20GP,1," + cntr + ",S1,10,件,1000.0000,2200.0000,20.0000,整箱", web.Data(Grid + "?read=recover&CTN_ID=" + ctn));
            // Deleting answers "1".
            Assert.Equal("1", web.Data(Grid + "?read=delete&CTN_ID=" + ctn));
            // The container row is gone.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_ctn WHERE CTN_ID = @p0", ctn)));
        }

        [Fact]
        public void LclContainerGridSourceListsRecoversAndDeletesABillsContainers()
        {
            // The LCL container grid, same steps.
            var web = WebSession.Admin();
            string bsno = WebSession.Unique("topseailcl"), ctn = Guid.NewGuid().ToString(), cntr = BoxNo();
            WebSession.Execute("INSERT INTO op_ctn (CTN_ID, BSNO, CTNALL, CTNNUM, CNTRNO, SEALNO, PKGS, KINDPKGS, KGS, TAREWEIGHT, CBM, REMARK) VALUES (@p0, @p1, '20GP', 1, @p2, 'S1', 10, N'件', 1000, 2200, 20, N'拼箱')", ctn, bsno, cntr);
            WebSession.Execute("INSERT INTO code_package (GID, PKGS, CEXPLAIN) VALUES (@p0, 1, N'件')", Guid.NewGuid().ToString());

            const string Grid = "ZenmerioInfoLCL/SeaImportLCLInfoGridSource.aspx";
            string rows = web.Data(Grid + "?read=list&showcount=30&BSNO=" + bsno);
            Assert.Contains("<row id=\"" + ctn + "\">", rows);
            Assert.Contains("<cell>" + cntr + "</cell>", rows);
            // recover starts with id, type, count, number and seal.
            Assert.StartsWith(ctn + ",20GP,1," + cntr + ",S1,", web.Data(Grid + "?read=recover&CTN_ID=" + ctn));
            Assert.Equal("1", web.Data(Grid + "?read=delete&CTN_ID=" + ctn));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_ctn WHERE CTN_ID = @p0", ctn)));
        }

        private static void OutboundDetailScreen(string page, string grid)
        {
            // Shared by the full and LCL outbound detail screens.
            var web = WebSession.Admin();
            string client = WebSession.Unique("出库明细"), bsno, business = WebSession.Unique("topseailcl");
            string lot = Lot(client, "", "钢管", 10, 4, 0, 0, "2026-09-01");
            string bill = OutBill(lot, client, 4, out bsno);
            // Ties the line to a business and sets its fee days.
            WebSession.Execute("UPDATE WMS_OUT_Detail SET ASSOCIATEDNO = @p0, FEEDAYS = '5' WHERE OUTBSNO = @p1", business, bsno);
            // The line's GID, the expected row id.
            string line = Convert.ToString(WebSession.Scalar("SELECT GID FROM WMS_OUT_Detail WHERE OUTBSNO = @p0", bsno));

            // The detail page is opened with the business and the bill.
            Assert.Contains("handle=wmsoutdetaillist", web.Get(page + "?opseaibsno=" + business + "&wmsoutbsno=" + bsno));
            string rows = web.Data(grid + "?handle=wmsoutdetaillist&opseaibsno=" + business + "&wmsoutbsno=" + bsno);
            // Check cell, an empty cell, the lot's number rebuilt from its GID, then the bill's
            // number.
            Assert.StartsWith("{rows:[{id:\"" + line + "\",data:[\"0\",\"\",\"WMS" + lot.Substring(0, 6) + "\",\"" + bsno + "\",", rows);
            // The lot's entry date and the bill's date.
            Assert.Contains("\"2026-09-01\",\"2026-09-05\",", rows);
            // Packs 1, tons 4, and the line's fees 40 and 15.
            Assert.Contains("\"1.0000\",\"4.0000\",\"40.0000\",\"15.0000\",", rows);
            // Another bill number lists nothing.
            Assert.Equal("{rows:[]}", web.Data(grid + "?handle=wmsoutdetaillist&opseaibsno=" + business + "&wmsoutbsno=" + WebSession.Unique("CK")));
        }

        [Fact]
        public void OutboundDetailScreenShowsABillsLinesWithTheirLots()
        {
            OutboundDetailScreen("ZenmerioFee/WmsOutDetail.aspx", "ZenmerioFee/WmsRateGridSource.aspx");
        }

        [Fact]
        public void LclOutboundDetailScreenShowsABillsLinesWithTheirLots()
        {
            OutboundDetailScreen("ZenmerioInfoLCL/WmsOutDetailLCL.aspx", "ZenmerioInfoLCL/WmsRateLCLGridSource.aspx");
        }

        [Fact]
        public void FeeAuditListsTheBillsAndFeesAwaitingTheUsersAudit()
        {
            // Fee audit: the bills and fees waiting for the user's audit.
            var web = WebSession.Admin();
            string bsno = WebSession.Unique("AUD"), flow = Guid.NewGuid().ToString(), fee = Guid.NewGuid().ToString(), other = Guid.NewGuid().ToString();
            // A workflow of type 11, which the audit row below uses.
            WebSession.Execute("INSERT INTO WorkFlow (GID, TYPE) VALUES (@p0, '11')", flow);
            WebSession.Execute("INSERT INTO op_zenmerio (BSNO, CUSTNO, FEESTATUS, MBLNO, HBLNO, CUSTOMERNAME, VESSEL, VOYNO, ETD, ACCDATE, DESTINATION) VALUES (@p0, @p0, 0, 'MB1', 'HB1', N'审核客户', 'V', '01', '2026-10-01', '2026-10', 'QD')", bsno);
            const string Fee = "INSERT INTO ch_fee (GID, BSNO, FEETYPE, FEENAME, CUSTOMERNAME, AMOUNT, FEESTATUS, CURRENCY, ENTERDATE) VALUES (@p0, @p1, 1, @p2, N'审核客户', 300, @p3, 'RMB', getdate())";
            // A fee in status 2, the one with an audit row.
            WebSession.Execute(Fee, fee, bsno, "换单费", 2);
            // A fee in status 1 with no audit row.
            WebSession.Execute(Fee, other, bsno, "港杂费", 1);
            // An unfinished audit row for the first fee, with admin as auditor.
            WebSession.Execute("INSERT INTO workflow_do (GID, WORKFLOWID, BILLNO, BSNO, AUDITOR, ISFINISH, AUDITTIME) VALUES (@p0, @p1, @p2, @p3, 'U0000000-0000-0000-0000-000000000001', 0, getdate())", Guid.NewGuid().ToString(), flow, fee, bsno);

            const string Grid = "AuditProcess/FeeAuditGridSource.aspx?";
            // The bill row: kind, number, lock state, bills, customer, and vessel with voyage in
            // one cell.
            Assert.Contains("{id:\"" + bsno + "\",data:[\"0\",\"海运进口\",\"" + bsno + "\",\"未锁定\",\"MB1\",\"HB1\",\"审核客户\",\"V 01\",", web.Data(Grid + "type=1&init=0"));
            // a customer searched for by a name with a comma in it
            Assert.Contains("{id:\"" + bsno + "\"", web.Data(Grid + "type=1&init=0&search=" + Uri.EscapeDataString("{\"cus\":\"审核客户,青岛\",\"cus2\":\"0\"}")));
            // The fees of the bill waiting for audit.
            string fees = web.Data(Grid + "type=2&handle=op_Zenmerio&init=2&bsno=" + bsno);
            // The first row is the fee with the audit row.
            Assert.StartsWith("{rows:[{id:\"" + fee + "\",data:[\"1\",\"提交审核\",\"换单费\",\"审核客户\",", fees);
            // The fee without one is not listed.
            Assert.DoesNotContain(other, fees);
            // type=4 returns the column set as JSON.
            Assert.StartsWith("{\"columns\":[{\"gid\":0,\"bsno\":0,", web.Data(Grid + "type=4&bsno=" + bsno));
        }

        [Fact]
        public void AuditServiceLocksAnImportBillsFeesOnlyWhenAllAreAudited()
        {
            // Audit service locks an import bill's fees only when all are audited.
            var web = WebSession.Admin();
            string bsno = WebSession.Unique("LK"), fee = Guid.NewGuid().ToString();
            // A bill with its fees open.
            WebSession.Execute("INSERT INTO op_zenmerio (BSNO, FEESTATUS, CUSTOMERNAME) VALUES (@p0, 0, N'锁定客户')", bsno);
            // A fee in status 2.
            WebSession.Execute("INSERT INTO ch_fee (GID, BSNO, FEETYPE, FEENAME, AMOUNT, FEESTATUS, CURRENCY) VALUES (@p0, @p1, 1, N'换单费', 300, 2, 'RMB')", fee, bsno);

            const string Service = "AuditProcess/AuditService.aspx?";
            // getstatus gives the fee's status.
            Assert.Equal("2", web.Data(Service + "handle=getstatus&id=" + fee));
            // a fee still in audit keeps the bill's fees open
            Assert.Equal("-2", web.Data(Service + "handle=lockfee&oplb=op_Zenmerio&bsno=" + bsno));
            // The bill stays open.
            Assert.False((bool)WebSession.Scalar("SELECT FEESTATUS FROM op_zenmerio WHERE BSNO = @p0", bsno));

            // The fee is now audited.
            WebSession.Execute("UPDATE ch_fee SET FEESTATUS = 0 WHERE GID = @p0", fee);
            // The lock answers "2".
            Assert.Equal("2", web.Data(Service + "handle=lockfee&oplb=op_Zenmerio&bsno=" + bsno));
            // The bill is locked.
            Assert.True((bool)WebSession.Scalar("SELECT FEESTATUS FROM op_zenmerio WHERE BSNO = @p0", bsno));
            // Unlock answers "3".
            Assert.Equal("3", web.Data(Service + "handle=unlockfee&oplb=op_Zenmerio&bsno=" + bsno));
            // The bill is open again.
            Assert.False((bool)WebSession.Scalar("SELECT FEESTATUS FROM op_zenmerio WHERE BSNO = @p0", bsno));
        }

        [Fact]
        public void AuditServiceLocksACustomsBillsFeesOnlyWhenAllAreAudited()
        {
            // The same for a customs bill.
            var web = WebSession.Admin();
            string bsno = WebSession.Unique("LA"), fee = Guid.NewGuid().ToString();
            // A customs bill with the figures filled in.
            WebSession.Execute("INSERT INTO op_apply (BSNO, BSSTATUS, FEESTATUS, CUSTOMERNAME, PKGS, KGS, NETWEIGHT, CBM, NOBILL) VALUES (@p0, 0, 0, N'锁定客户', 1, 1, 1, 1, '0')", bsno);
            // A fee in status 2.
            WebSession.Execute("INSERT INTO ch_fee (GID, BSNO, FEETYPE, FEENAME, AMOUNT, FEESTATUS, CURRENCY) VALUES (@p0, @p1, 1, N'报关费', 300, 2, 'RMB')", fee, bsno);

            const string Lock = "AuditProcess/AuditService.aspx?handle=lockfee&oplb=op_Apply&bsno=";
            // Refused with "-2".
            Assert.Equal("-2", web.Data(Lock + bsno));
            // The bill stays open.
            Assert.False((bool)WebSession.Scalar("SELECT FEESTATUS FROM op_apply WHERE BSNO = @p0", bsno));
            WebSession.Execute("UPDATE ch_fee SET FEESTATUS = 0 WHERE GID = @p0", fee);
            // With the fee audited, "2".
            Assert.Equal("2", web.Data(Lock + bsno));
            // Locked.
            Assert.True((bool)WebSession.Scalar("SELECT FEESTATUS FROM op_apply WHERE BSNO = @p0", bsno));
        }

        /// <summary>Turns on a warehouse numbering rule (type 3) through CodeRuleSet, as a user chooses the type, then the number.</summary>
        internal static void WarehouseRule(WebSession web, string name, string prefix)
        {
            // Rule page.
            const string Rules = "ParameterSet/CodeRuleSet.aspx";
            // Choosing type 3 posts back to fill the rule names.
            string page = web.PostBack(Rules, web.Get(Rules), "ddlRULETYPE", new Dictionary<string, string> { { "ddlRULETYPE", "3" } });
            // Choosing the name posts back to load that rule.
            page = web.PostBack(Rules, page, "ddlRULENAME", new Dictionary<string, string> { { "ddlRULETYPE", "3" }, { "ddlRULENAME", name } });
            // Saves and turns on the rule. The case that enters an outbound bill checks that its
            // numbers start with the prefix and the current year. This rule is shared, so it stays
            // changed for every later case.
            Assert.Contains("成功提交", web.PostBack(Rules, page, "", new Dictionary<string, string> { { "ddlRULETYPE", "3" }, { "ddlRULENAME", name }, { "tbRULECONTENT", prefix },
                { "ddlRULEDATE", "自然月份" }, { "ddlRULEYEAR", "4" }, { "tbRULENOLENGTH", "4" }, { "cbISSTARTUSING", "on" }, { "ibEnter.x", "1" }, { "ibEnter.y", "1" } }));
        }

        // The names that the outbound form's script gives the columns of its lots grid (Grid.json).
        private static readonly string[] OutColumns = { "chk", "cust", "blno", "indate", "startbillingdate", "goodsname", "goodsmodel", "marketvalue", "areaname", "packstock", "stock", "outpacknum", "outnum",
            "arfee", "apfee", "truckno", "remark", "storage", "opseaibsno", "kgs", "outcus", "inbsno", "wmsoutdetailgid", "startbillingdateap", "chargeunit", "packstockedit", "stockedit", "marketvalue2" };

        /// <summary>What the outbound form's script puts in WoDetailContainer: the grid source's first row, its cells named
        /// as the script names them, with the quantities, fees and truck entered on it.</summary>
        internal static string OutLines(string rows, string outpacknum, string outnum, string arfee, string truckno, string owner)
        {
            // Takes the first {id:...,data:[...]} row of the grid text; the lazy match stops at
            // the first ]}.
            var row = System.Text.RegularExpressions.Regex.Match(rows, "\\{id:\"([^\"]*)\",data:\\[(.*?)\\]\\}");
            // When no row matches, the grid text becomes the failure message.
            Assert.True(row.Success, rows);
            // Every quoted cell of the row; a cell holding an escaped quote would split wrongly
            // here.
            var cells = System.Text.RegularExpressions.Regex.Matches(row.Groups[2].Value, "\"([^\"]*)\"");
            var items = new List<string> { "\"id\":\"" + row.Groups[1].Value + "\"" };
            // Pairs the i-th cell with the i-th column name, so the grid source's cell order must
            // match OutColumns, and a row with fewer cells throws.
            for (int i = 0; i < OutColumns.Length; i++)
            {
                string value = cells[i].Groups[1].Value;
                // Only the quantities, fee, truck and new owner are replaced; every other cell
                // goes back as the grid gave it.
                if (OutColumns[i] == "outpacknum") value = outpacknum;
                if (OutColumns[i] == "outnum") value = outnum;
                if (OutColumns[i] == "arfee") value = arfee;
                if (OutColumns[i] == "truckno") value = truckno;
                if (OutColumns[i] == "outcus") value = owner;
                items.Add("\"" + OutColumns[i] + "\":\"" + value + "\"");
            }
            // One line, as the form's script puts it in WoDetailContainer.
            return "[{" + string.Join(",", items) + "}]";
        }

        /// <summary>What the outbound form's script puts in WoContainer: the bill's own fields.</summary>
        internal static string OutBillJson(string client, string owner, string outdate, string outnum, string outpacknum, string remark)
        {
            // outnum and outpacknum go in unquoted, as JSON numbers. Other cases change this text
            // with Replace on exact pieces such as "isJsFee":false, "opseaibsno":"" and the
            // oldcustfeedate, so those must stay spelled as they are here.
            return "[{\"cust\":\"" + client + "\",\"outcus\":\"" + owner + "\",\"outdate\":\"" + outdate + "\",\"goodsname\":\"钢卷\",\"goodsmodel\":\"M1\",\"outnum\":" + outnum + ",\"outpacknum\":" + outpacknum
                + ",\"remark\":\"" + remark + "\",\"inspectionno\":\"\",\"validdate\":\"\",\"remark2\":\"\",\"totalno\":\"\",\"clientbsno\":\"\",\"customno\":\"\",\"truckno\":\"鲁A1\",\"storage\":\"一号仓\",\"arclient\":\"\",\"arclientwmsout\":\"\",\"truckname\":\"\","
                + "\"opseaibsno\":\"\",\"isJsFee\":false,\"oldcustfeedate\":\"" + outdate + "\",\"mblnonew\":\"\",\"chargeunit\":\"吨\",\"bztchno\":\"\",\"iscollecting\":false}]";
        }

        /// <summary>A lot of coils locked into stock (what the in-list's lock does), billed from its entry day.</summary>
        internal static string StockLot(string client)
        {
            // A lot of 10 tons in 4 packs.
            string lot = Lot(client, "", "钢卷", 10, 4, 0, 0, "2026-03-01");
            // Locked, with both billing starts on its entry day.
            WebSession.Execute("UPDATE WMS SET ISLOCK = 1, STARTBILLINGDATE = '2026-03-01', STARTBILLINGDATEAP = '2026-03-01' WHERE GID = @p0", lot);
            return lot;
        }

        [Fact]
        public void OutboundBillIsEnteredFromALotInStockAndChangedOnItsForm()
        {
            // Outbound form: enter a bill from a lot in stock, then change it.
            var web = WebSession.Admin();
            // Both numbering rules must be on, or the bill and its line get no number of that
            // form.
            WarehouseRule(web, "出库单号", "CK");
            WarehouseRule(web, "出库明细单号", "CKMX");
            string client = WebSession.Unique("出库表单客户");
            // A locked lot of 10 tons in 4 packs.
            string lot = StockLot(client);

            Assert.Contains("WmsOutEdit.aspx?handle=add", web.Get("ZenmerioFee/WmsOutList.aspx"));
            const string Form = "ZenmerioFee/WmsOutEdit.aspx?handle=add&ischangecust=0";
            string page = web.Get(Form);
            // The form's script names its lots grid "wmsin".
            Assert.Contains("Grid.json(\"wmsin\"", page);
            // The lots the form offers for the client.
            string rows = web.Data("ZenmerioFee/WmsRateGridSource.aspx?handle=wmsinlist&search=" + Uri.EscapeDataString("{\"cus\":\"" + client + "\"}"));
            // The lot is the first row.
            Assert.StartsWith("{rows:[{id:\"" + lot + "\",data:[\"0\",\"" + client + "\",", rows);

            // three tons in one package go out on March 10th
            string saved = web.PostBack(Form, page, "", new Dictionary<string, string> { { "h_post_2", "2" },
                { "WoContainer", OutBillJson(client, "", "2026-03-10", "3", "1", "出库") }, { "WoDetailContainer", OutLines(rows, "1", "3", "12", "鲁A1", "") } });
            // The bill found by its customer.
            string gid = (string)WebSession.Scalar("SELECT GID FROM WMS_OUT WHERE CUSTOMERNAME = @p0", client);
            // The answer's script reloads the parent with the new bill.
            Assert.Contains("reloadParentEdit('" + gid + "'", saved);
            string bsno = (string)WebSession.Scalar("SELECT BSNO FROM WMS_OUT WHERE GID = @p0", gid);
            // The number starts with CK and the current year.
            Assert.StartsWith("CK" + DateTime.Now.Year, bsno);
            // The bill's quantity is 3.
            Assert.Equal(3m, Convert.ToDecimal(WebSession.Scalar("SELECT GOODSPFSL FROM WMS_OUT WHERE GID = @p0", gid)));
            // The bill's receivable is 12.
            Assert.Equal(12m, Convert.ToDecimal(WebSession.Scalar("SELECT ARFEE FROM WMS_OUT WHERE GID = @p0", gid)));
            // The line's number starts with CKMX and the current year.
            Assert.StartsWith("CKMX" + DateTime.Now.Year, (string)WebSession.Scalar("SELECT BSNO FROM WMS_OUT_Detail WHERE OUTBSNO = @p0 AND INBSNO = @p1", bsno, lot));
            // The lot's stock: 10 - 3 = 7.
            Assert.Equal(7m, Convert.ToDecimal(WebSession.Scalar("SELECT GOODSSTOCK FROM WMS WHERE GID = @p0", lot)));
            // Its packs: 4 - 1 = 3.
            Assert.Equal(3m, Convert.ToDecimal(WebSession.Scalar("SELECT GOODSPACKSTOCK FROM WMS WHERE GID = @p0", lot)));

            // the bill opens again with its line, on which five tons in two packages are entered instead
            string edit = "ZenmerioFee/WmsOutEdit.aspx?handle=edit&outgid=" + gid;
            page = web.Get(edit);
            Assert.Contains("value=\"" + bsno + "\"", page);
            // The lines of the bill, as the edit form lists them.
            rows = web.Data("ZenmerioFee/WmsRateGridSource.aspx?handle=wmsinlistedit&bsno=&wmsoutbsno=" + bsno);
            // Out 3, stock 7, packs out 1, pack stock 3, receivable 12.
            Assert.Contains("\"3.0000\",\"7.0000\",\"1.0000\",\"3.0000\",\"12.0000\"", rows);
            // 5 tons in 2 packs and receivable 20 instead.
            web.PostBack(edit, page, "", new Dictionary<string, string> { { "h_post_2", "2" }, { "txt_outbsno", bsno },
                { "WoContainer", OutBillJson(client, "", "2026-03-12", "5", "2", "改") }, { "WoDetailContainer", OutLines(rows, "2", "5", "20", "鲁A2", "") } });
            // The bill's quantity is 5.
            Assert.Equal(5m, Convert.ToDecimal(WebSession.Scalar("SELECT GOODSPFSL FROM WMS_OUT WHERE GID = @p0", gid)));
            // The new remark is stored.
            Assert.Equal("改", WebSession.Scalar("SELECT REMARK FROM WMS_OUT WHERE GID = @p0", gid));
            // One line of 5 tons with the new truck, so the old line was replaced, not joined by a
            // second one.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM WMS_OUT_Detail WHERE OUTBSNO = @p0 AND GOODSPFSL = 5 AND TRUCKNO = N'鲁A2'", bsno)));
            // Stock is 10 - 5 = 5, not 7 - 5: the change replaces the old quantity.
            Assert.Equal(5m, Convert.ToDecimal(WebSession.Scalar("SELECT GOODSSTOCK FROM WMS WHERE GID = @p0", lot)));
            // Packs 4 - 2 = 2.
            Assert.Equal(2m, Convert.ToDecimal(WebSession.Scalar("SELECT GOODSPACKSTOCK FROM WMS WHERE GID = @p0", lot)));

            // a remark with a comma and a colon is kept whole
            page = web.Get(edit);
            // The lines are read again from the grid.
            web.PostBack(edit, page, "", new Dictionary<string, string> { { "h_post_2", "2" }, { "txt_outbsno", bsno },
                { "WoContainer", OutBillJson(client, "", "2026-03-12", "5", "2", "改, 见: 附件") }, { "WoDetailContainer", OutLines(web.Data("ZenmerioFee/WmsRateGridSource.aspx?handle=wmsinlistedit&bsno=&wmsoutbsno=" + bsno), "2", "5", "20", "鲁A2", "") } });
            // The remark is stored whole.
            Assert.Equal("改, 见: 附件", WebSession.Scalar("SELECT REMARK FROM WMS_OUT WHERE GID = @p0", gid));
        }

        [Fact]
        public void OutboundFormRefusesALineOutBeforeItCameInAndTransfersCargoRightToANewOwner()
        {
            // Refusing a line going out before its lot came in, and a transfer of cargo right.
            var web = WebSession.Admin();
            string client = WebSession.Unique("货权客户"), owner = WebSession.Unique("新货主");
            // The lot came in on the first of the month.
            string lot = StockLot(client);
            string rows = web.Data("ZenmerioFee/WmsRateGridSource.aspx?handle=wmsinlist&search=" + Uri.EscapeDataString("{\"cus\":\"" + client + "\"}"));

            // going out on February 20th, before the lot came in on March 1st: refused, nothing saved
            const string Form = "ZenmerioFee/WmsOutEdit.aspx?handle=add&ischangecust=0";
            // The bill goes out before the lot came in.
            string refused = web.PostBack(Form, web.Get(Form), "", new Dictionary<string, string> { { "h_post_2", "2" },
                { "WoContainer", OutBillJson(client, "", "2026-02-20", "3", "1", "") }, { "WoDetailContainer", OutLines(rows, "1", "3", "0", "", "") } });
            // Refused with the date message.
            Assert.Contains("出库日期不能小于入库日期", refused);
            // No bill was saved.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM WMS_OUT WHERE CUSTOMERNAME = @p0", client)));
            // The stock is untouched.
            Assert.Equal(10m, Convert.ToDecimal(WebSession.Scalar("SELECT GOODSSTOCK FROM WMS WHERE GID = @p0", lot)));

            // four tons in two packages change hands: the new owner gets a lot of its own
            const string Transfer = "ZenmerioFee/WmsOutEdit.aspx?handle=add&ischangecust=1";
            // The transfer form.
            string page = web.Get(Transfer);
            Assert.Contains("货权转移", page);
            // h_post_2=3 marks the transfer; 4 tons in 2 packs go to the new owner.
            web.PostBack(Transfer, page, "", new Dictionary<string, string> { { "h_post_2", "3" },
                { "WoContainer", OutBillJson(client, owner, "2026-03-10", "4", "2", "") }, { "WoDetailContainer", OutLines(rows, "2", "4", "0", "", owner) } });
            // The bill's CLIENTNAMEOLD holds the new owner's name, ISCHANGE is 1 and the quantity
            // 4.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM WMS_OUT WHERE CUSTOMERNAME = @p0 AND CLIENTNAMEOLD = @p1 AND ISCHANGE = 1 AND GOODSPFSL = 4", client, owner)));
            // The old lot keeps 10 - 4 = 6.
            Assert.Equal(6m, Convert.ToDecimal(WebSession.Scalar("SELECT GOODSSTOCK FROM WMS WHERE GID = @p0", lot)));
            // The new owner's lot has 4.
            Assert.Equal(4m, Convert.ToDecimal(WebSession.Scalar("SELECT GOODSSTOCK FROM WMS WHERE CUSTOMERNAME = @p0", owner)));
            // And 2 packs.
            Assert.Equal(2m, Convert.ToDecimal(WebSession.Scalar("SELECT GOODSPACKSTOCK FROM WMS WHERE CUSTOMERNAME = @p0", owner)));
        }

        /// <summary>An outbound bill of three tons out on March 10th, entered on the outbound form opened from the
        /// business bill it goes out for (bsno, the sea import bill; none when empty); its GID.</summary>
        internal static string OutBill(WebSession web, string client, string business)
        {
            // The business goes in the URL only when it is given.
            string form = "ZenmerioFee/WmsOutEdit.aspx?handle=add&ischangecust=0" + (business == "" ? "" : "&bsno=" + business);
            // The lots offered for the client.
            string rows = web.Data("ZenmerioFee/WmsRateGridSource.aspx?handle=wmsinlist&search=" + Uri.EscapeDataString("{\"cus\":\"" + client + "\"}"));
            web.PostBack(form, web.Get(form), "", new Dictionary<string, string> { { "h_post_2", "2" },
                { "WoContainer", OutBillJson(client, "", "2026-03-10", "3", "1", "").Replace("\"opseaibsno\":\"\"", "\"opseaibsno\":\"" + business + "\"") }, { "WoDetailContainer", OutLines(rows, "1", "3", "0", "", "") } });
            // The bill found by customer, so each client may have only one bill here.
            return (string)WebSession.Scalar("SELECT GID FROM WMS_OUT WHERE CUSTOMERNAME = @p0", client);
        }

        /// <summary>A fee row as the outbound form's fee grids send it (recvContainer, payContainer).</summary>
        private static string Fee(string gid, int type, string bill, string name, string client, decimal amount)
        {
            // Unit price 2 and quantity 3 are fixed; only the amount passed in is stored as the
            // fee's amount.
            return "[{\"id\":\"" + gid + "\",\"type\":\"" + type + "\",\"bsno\":\"" + bill + "\",\"outbsno\":\"\",\"fname\":\"" + name + "\",\"cust\":\"" + client + "\",\"unit\":\"吨\",\"price\":\"2\","
                + "\"quant\":\"3\",\"com\":\"0\",\"amount\":\"" + amount + "\",\"cur\":\"RMB\",\"rate\":\"1\",\"frt\":\"\",\"remark\":\"\",\"isadv\":\"0\"}]";
        }

        [Fact]
        public void OutboundBillsFeeGridSavesAndListsTheFeesOfItsImportBillAndRefusesABillOfNoBusiness()
        {
            // Outbound bill's fees saved on its import bill; a bill with no business is refused.
            var web = WebSession.Admin();
            string client = WebSession.Unique("出库费用客户"), import = WebSession.Unique("SEAI");
            // The import bill the outbound goes out for.
            WebSession.Execute("INSERT INTO op_zenmerio (BSNO, CUSTNO, FEESTATUS, CUSTOMERNAME, CORPID) VALUES (@p0, @p0, 0, @p1, @p2)", import, client, Corp);
            StockLot(client);
            // The outbound bill made from the import bill.
            string bill = OutBill(web, client, import);
            // The bill's ASSOCIATEDNO is the import bill.
            Assert.Equal(import, WebSession.Scalar("SELECT ASSOCIATEDNO FROM WMS_OUT WHERE GID = @p0", bill));
            string edit = "ZenmerioFee/WmsOutEdit.aspx?handle=edit&outgid=" + bill;
            string page = web.Get(edit);
            // The edit form lists fees through the import fee service.
            Assert.Contains("ZenmerioFeeService.aspx?handle=getfee", page);
            // The hidden h_bsno holds the import bill.
            Assert.Contains("id=\"h_bsno\" type=\"hidden\" value=\"" + import + "\"", page);
            string recv = Guid.NewGuid().ToString(), pay = Guid.NewGuid().ToString();
            // h_post=1 saves the fee grids: a receivable of 6 to the client and a payable of 4 to
            // the handling team.
            web.PostBack(edit, page, "", new Dictionary<string, string> { { "h_post", "1" },
                { "recvContainer", Fee(recv, 1, import, "仓储费", client, 6m) }, { "payContainer", Fee(pay, 2, import, "装卸费", "装卸队", 4m) } });
            // The receivable is stored on the import bill.
            Assert.Equal(6m, Convert.ToDecimal(WebSession.Scalar("SELECT Amount FROM ch_fee WHERE GId = @p0 AND BsNo = @p1 AND FeeType = 1", recv, import)));
            // So is the payable.
            Assert.Equal(4m, Convert.ToDecimal(WebSession.Scalar("SELECT Amount FROM ch_fee WHERE GId = @p0 AND BsNo = @p1 AND FeeType = 2", pay, import)));

            // The import fee list, by kind.
            string fees = "ZenmerioFee/ZenmerioFeeService.aspx?handle=getfee&cur_page=1&show_page=30&bsno=" + import + "&feetype=";
            string listed = web.Data(fees + "1");
            // The receivable is the first row.
            Assert.StartsWith("{rows:[{id:\"" + recv + "\",data:[\"0\",\"仓储费\",\"" + client + "\"", listed);
            // The payable is not among the receivables.
            Assert.DoesNotContain(pay, listed);
            // It is among the payables.
            Assert.Contains("{id:\"" + pay + "\"", web.Data(fees + "2"));

            // an outbound bill that goes out for no business bill has no bill to put fees on: refused
            string alone = WebSession.Unique("出库费用客户"), refused = Guid.NewGuid().ToString();
            // A client with a bill of no business.
            StockLot(alone);
            // Its edit form.
            edit = "ZenmerioFee/WmsOutEdit.aspx?handle=edit&outgid=" + OutBill(web, alone, "");
            // A receivable with no bill.
            web.PostBack(edit, web.Get(edit), "", new Dictionary<string, string> { { "h_post", "1" }, { "recvContainer", Fee(refused, 1, "", "仓储费", alone, 6m) } });
            // Not saved.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee WHERE GId = @p0", refused)));
        }

        /// <summary>A lot of coils in stock with its storage rates entered on its in-bill: five free days to March 5th,
        /// then 0.5 a ton a day.</summary>
        private static string RatedLot(WebSession web, string client)
        {
            // The rates are entered on the in-bill's edit form, keyed by the lot.
            string lot = StockLot(client), edit = "ZenmerioInfo/WmsInfo.aspx?handle=edit&id=" + lot;
            // Step 1: 5 days at 0 ending on the 5th; step 2: up to 30 days at 0.5.
            web.PostBack(edit, web.Get(edit), "", new Dictionary<string, string> { { "recvContainer_2", "[{\"id\":\"" + Guid.NewGuid() + "\",\"fgrade\":\"1\",\"feetype\":\"1\",\"fscale\":\"5\",\"funit\":\"吨天\","
                + "\"fprice\":\"0\",\"addprice\":\"0\",\"capprice\":\"0\",\"endbillingdate\":\"2026-03-05\",\"remark\":\"免期\",\"cus\":\"" + client + "\"},{\"id\":\"" + Guid.NewGuid() + "\",\"fgrade\":\"2\",\"feetype\":\"1\",\"fscale\":\"30\","
                + "\"funit\":\"吨天\",\"fprice\":\"0.5\",\"addprice\":\"0\",\"capprice\":\"0\",\"endbillingdate\":\"2026-12-31\",\"remark\":\"\",\"cus\":\"" + client + "\"}]" } });
            return lot;
        }

        [Fact]
        public void OutboundFormsFeeUpdateTakesEachLinesBillingStartFromItsLotAgainAndReckonsTheStorageFee()
        {
            // The fee update on the outbound form takes each line's billing start from its lot
            // again.
            var web = WebSession.Admin();
            WarehouseRule(web, "出库单号", "CK");
            WarehouseRule(web, "出库明细单号", "CKMX");
            string client = WebSession.Unique("仓租更新客户");
            string lot = RatedLot(web, client);
            // An ordinary bill of 3 tons on the 10th.
            string bill = OutBill(web, client, "");
            string bsno = (string)WebSession.Scalar("SELECT BSNO FROM WMS_OUT WHERE GID = @p0", bill);
            string edit = "ZenmerioFee/WmsOutEdit.aspx?handle=edit&outgid=" + bill;
            string page = web.Get(edit);
            // The form has the fee update button.
            Assert.Contains("onclick=\"updateFee()\"", page);
            // And the hidden flag it sets.
            Assert.Contains("h_isUpdateSTARTBILLINGDATE", page);
            // the line's billing start was changed to March 8th: within the free days, no fee
            string lines = OutLines(web.Data("ZenmerioFee/WmsRateGridSource.aspx?handle=wmsinlistedit&bsno=&wmsoutbsno=" + bsno), "1", "3", "0", "", "");
            // The line's billing start is changed to the 8th.
            lines = System.Text.RegularExpressions.Regex.Replace(lines, "\"startbillingdate\":\"[^\"]*\"", "\"startbillingdate\":\"2026-03-08\"");
            // as the form's script sends a line: its lot (inbsno) first
            string inbsno = System.Text.RegularExpressions.Regex.Match(lines, "\"inbsno\":\"[^\"]*\",").Value;
            // Moves it to the front: "[{" + inbsno + the rest after "[{" with inbsno taken out. It
            // is never the last field, so its comma always separates it from the next.
            lines = "[{" + inbsno + lines.Substring(2).Replace(inbsno, "");
            // ck_jsfee and isJsFee ask for the fee to be reckoned.
            var fields = new Dictionary<string, string> { { "h_post_2", "2" }, { "txt_outbsno", bsno }, { "ck_jsfee", "on" },
                { "WoContainer", OutBillJson(client, "", "2026-03-10", "3", "1", "").Replace("\"isJsFee\":false", "\"isJsFee\":true") }, { "WoDetailContainer", lines } };
            web.PostBack(edit, page, "", fields);
            // From the 8th to the 10th lies within the free days, so no fee.
            Assert.Equal(0m, Convert.ToDecimal(WebSession.Scalar("SELECT GOODSOUTFEE FROM WMS_OUT_Detail WHERE INBSNO = @p0", lot)));
            // The line keeps the 8th.
            Assert.Equal(new DateTime(2026, 3, 8), Convert.ToDateTime(WebSession.Scalar("SELECT STARTBILLINGDATE FROM WMS_OUT_Detail WHERE INBSNO = @p0", lot)));

            // the fee update: from the lot's billing start, March 1st, four days past the free ones
            fields["h_isUpdateSTARTBILLINGDATE"] = "1";
            // Posted from a fresh page with the same fields.
            web.PostBack(edit, web.Get(edit), "", fields);
            // The line's start is the lot's again.
            Assert.Equal(new DateTime(2026, 3, 1), Convert.ToDateTime(WebSession.Scalar("SELECT STARTBILLINGDATE FROM WMS_OUT_Detail WHERE INBSNO = @p0", lot)));
            // Trace: 4 days at 0.5 on 3 tons, 4 × 0.5 × 3 = 6.
            Assert.Equal(6m, Convert.ToDecimal(WebSession.Scalar("SELECT GOODSOUTFEE FROM WMS_OUT_Detail WHERE INBSNO = @p0", lot)));
            // The bill's fee is the line's.
            Assert.Equal(6m, Convert.ToDecimal(WebSession.Scalar("SELECT GOODSOUTFEE FROM WMS_OUT WHERE GID = @p0", bill)));
        }

        [Fact]
        public void OutboundFormsOldOwnersFeeDayReckonsATransfersStorageFeeToThatDayWithoutMovingTheNewOwnersLot()
        {
            // A transfer's fee reckoned to the old owner's day.
            var web = WebSession.Admin();
            WarehouseRule(web, "出库单号", "CK");
            WarehouseRule(web, "出库明细单号", "CKMX");
            string client = WebSession.Unique("上家客户"), owner = WebSession.Unique("下家货主");
            string lot = RatedLot(web, client);
            const string Transfer = "ZenmerioFee/WmsOutEdit.aspx?handle=add&ischangecust=1";
            string rows = web.Data("ZenmerioFee/WmsRateGridSource.aspx?handle=wmsinlist&search=" + Uri.EscapeDataString("{\"cus\":\"" + client + "\"}"));
            // The transfer of 4 tons in 2 packs on the 10th.
            web.PostBack(Transfer, web.Get(Transfer), "", new Dictionary<string, string> { { "h_post_2", "3" },
                { "WoContainer", OutBillJson(client, owner, "2026-03-10", "4", "2", "") }, { "WoDetailContainer", OutLines(rows, "2", "4", "0", "", owner) } });
            // The transfer bill of the old client.
            string bill = (string)WebSession.Scalar("SELECT GID FROM WMS_OUT WHERE CUSTOMERNAME = @p0 AND ISCHANGE = 1", client);
            string bsno = (string)WebSession.Scalar("SELECT BSNO FROM WMS_OUT WHERE GID = @p0", bill);
            // No fee yet.
            Assert.Equal(0m, Convert.ToDecimal(WebSession.Scalar("SELECT ISNULL(GOODSOUTFEE, 0) FROM WMS_OUT WHERE GID = @p0", bill)));

            // the old owner bears the storage to March 8th: the program reckons two days past the free ones, on four tons
            string edit = "ZenmerioFee/WmsOutEdit.aspx?handle=edit&outgid=" + bill;
            string page = web.Get(edit);
            // The form has the old owner's fee day button.
            Assert.Contains("onclick=\"oldCustFeeDate()\"", page);
            // The lines, with the new owner.
            string lines = OutLines(web.Data("ZenmerioFee/WmsRateGridSource.aspx?handle=wmsinlistedit&bsno=&wmsoutbsno=" + bsno), "2", "4", "0", "", owner);
            // h_isOldCustFeeDateEnter and the date boxes give the 8th, and the bill's JSON carries
            // the same date.
            web.PostBack(edit, page, "", new Dictionary<string, string> { { "h_post_2", "3" }, { "txt_outbsno", bsno }, { "ck_jsfee", "on" }, { "h_isOldCustFeeDateEnter", "1" },
                { "txt_oldcustFeeDate1", "2026-03-08" }, { "txt_oldcustFeeDate", "2026-03-08" },
                { "WoContainer", OutBillJson(client, owner, "2026-03-10", "4", "2", "").Replace("\"isJsFee\":false", "\"isJsFee\":true").Replace("\"oldcustfeedate\":\"2026-03-10\"", "\"oldcustfeedate\":\"2026-03-08\"") },
                { "WoDetailContainer", lines } });
            // The bill keeps the 8th.
            Assert.Equal(new DateTime(2026, 3, 8), Convert.ToDateTime(WebSession.Scalar("SELECT OLDCUSTFEEDATE FROM WMS_OUT WHERE GID = @p0", bill)));
            // So does the line's end of billing.
            Assert.Equal(new DateTime(2026, 3, 8), Convert.ToDateTime(WebSession.Scalar("SELECT ENDBILLINGDATE FROM WMS_OUT_Detail WHERE INBSNO = @p0", lot)));
            // Trace: 2 days at 0.5 on 4 tons, 2 × 0.5 × 4 = 4.
            Assert.Equal(4m, Convert.ToDecimal(WebSession.Scalar("SELECT GOODSOUTFEE FROM WMS_OUT WHERE GID = @p0", bill)));
            // Still one lot for the new owner.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM WMS WHERE CUSTOMERNAME = @p0", owner)));
            // With its 4 tons.
            Assert.Equal(4m, Convert.ToDecimal(WebSession.Scalar("SELECT GOODSSTOCK FROM WMS WHERE CUSTOMERNAME = @p0", owner)));
            // The old lot keeps 6.
            Assert.Equal(6m, Convert.ToDecimal(WebSession.Scalar("SELECT GOODSSTOCK FROM WMS WHERE GID = @p0", lot)));
        }

        [Fact]
        public void LclImportListFindsBillsByCustomerVesselAndDates()
        {
            // LCL import list: find bills by customer, vessel and dates.
            var web = WebSession.Admin();
            Assert.Contains("ZenmerioInfoLCL/SeaImportLCLList.aspx", web.Get("Default.aspx"));
            Assert.Contains("handle=getopseae", web.Get("ZenmerioInfoLCL/SeaImportLCLList.aspx"));
            string bsno = WebSession.Unique("LCL"), client = WebSession.Unique("拼箱客户");
            // A bill sailing on the 5th.
            WebSession.Execute("INSERT INTO op_zenmerio (BSNO, MBLNO, HBLNO, CUSTNO, CUSTOMERNAME, VESSEL, VOYNO, ETD, OP, INPUTBY, CORPID) VALUES (@p0, @p1, @p2, @p3, @p4, 'LCL STAR', 'V7', '2026-04-05', N'管理员', N'管理员', @p5)",
                bsno, "MB" + bsno, "HB" + bsno, "C" + bsno, client, Corp);

            const string Service = "ZenmerioInfoLCL/ZenmerioFeeLCLService.aspx?cur_page=1&show_page=30&search=";
            // The search JSON with customer, vessel and a window covering the sailing date.
            string april = Uri.EscapeDataString("{\"no\":\"\",\"cus\":\"" + client + "\",\"vessel\":\"LCL STAR\",\"op\":\"\",\"btime\":\"2026-04-01\",\"etime\":\"2026-04-30\"}");
            // Bills, customer number, customer, an empty cell, vessel and voyage.
            Assert.StartsWith("{rows:[{id:\"" + bsno + "\",data:[\"0\",\"MB" + bsno + "\",\"HB" + bsno + "\",\"C" + bsno + "\",\"" + client + "\",\"\",\"LCL STAR\",\"V7\",", web.Data(Service + april + "&handle=getopseae"));
            // One bill, so the row count is "1".
            Assert.Equal("1", web.Data(Service + april + "&handle=getopseaepage"));
            // The no field finds it by HBL.
            Assert.Contains("{id:\"" + bsno + "\"", web.Data(Service + Uri.EscapeDataString("{\"no\":\"HB" + bsno + "\"}") + "&handle=getopseae"));
            // An end before the sailing date finds nothing.
            Assert.Equal("{rows:[]}", web.Data(Service + Uri.EscapeDataString("{\"cus\":\"" + client + "\",\"etime\":\"2026-04-01\"}") + "&handle=getopseae"));

            // a customer name with a comma finds its own bill, not every name that starts the same
            string bsno2 = WebSession.Unique("LCL"), client2 = client + ",有限公司";
            // Its own bill.
            WebSession.Execute("INSERT INTO op_zenmerio (BSNO, CUSTOMERNAME, ETD, OP, INPUTBY, CORPID) VALUES (@p0, @p1, '2026-04-06', N'管理员', N'管理员', @p2)", bsno2, client2, Corp);
            // The comma name alone.
            string comma = Uri.EscapeDataString("{\"no\":\"\",\"cus\":\"" + client2 + "\",\"btime\":\"\"}");
            // Its bill comes first.
            Assert.StartsWith("{rows:[{id:\"" + bsno2 + "\"", web.Data(Service + comma + "&handle=getopseae"));
            // And it is the only one.
            Assert.Equal("1", web.Data(Service + comma + "&handle=getopseaepage"));
        }

        [Fact]
        public void HandlingOutboundListFindsAClientsBillsAndSumsThem()
        {
            // Handling outbound list: find and sum a client's bills.
            var web = WebSession.Admin();
            Assert.Contains("PRITEVIK/PriteVikOutList.aspx", web.Get("Default.aspx"));
            Assert.Contains("handle=wmsoutlist", web.Get("PRITEVIK/PriteVikOutList.aspx"));
            string client = WebSession.Unique("装卸出库客户"), bsno;
            // A bill of 4 tons with fees 40 and 15.
            string gid = OutBill(Lot(client, "", "钢管", 10, 4, 0, 0, "2026-09-01"), client, 4, out bsno);
            // Storage fees of 25 and 10 on the bill.
            WebSession.Execute("UPDATE WMS_OUT SET GOODSOUTFEE = 25, GOODSOUTFEEAP = 10 WHERE GID = @p0", gid);

            const string Grid = "ZenmerioFee/WmsRateGridSource.aspx?search=";
            // Dates, customer, bill and goods.
            string search = Uri.EscapeDataString("{\"bt\":\"2026-09-01\",\"et\":\"2026-09-30\",\"cus\":\"" + client + "\",\"bsno\":\"\",\"goods\":\"钢管\"}");
            string rows = web.Data(Grid + search + "&handle=wmsoutlist&cur_page=1&show_page=100");
            // The first cells: check "0", a flag "否", an empty cell.
            Assert.StartsWith("{rows:[{id:\"" + gid + "\",data:[\"0\",\"否\",\"\",", rows);
            Assert.Contains("\"" + bsno + "\"", rows);
            // One bill, so the row count is "1".
            Assert.Equal("1", web.Data(Grid + search + "&handle=wmsoutlistpage"));
            // Trace: storage 25 and 10, handling 40 and 15, 1 pack and 4 tons.
            Assert.Equal("25.0000,10.0000,40.0000,15.0000,1.0000,4.0000", web.Data(Grid + search + "&handle=getfpk"));
            // An end before the bill's date finds nothing.
            Assert.Equal("{rows:[]}", web.Data(Grid + Uri.EscapeDataString("{\"cus\":\"" + client + "\",\"et\":\"2026-09-04\"}") + "&handle=wmsoutlist&cur_page=1&show_page=100"));
        }

        // the handling outbound list's Excel button sheets the search that its grid source built for this session,
        // not a statement posted with it (here the one built for another session's search of another client)
        [Fact]
        public void HandlingOutboundExportSheetsTheSessionsOwnSearchNotAPostedStatement()
        {
            // The handling outbound export follows the session's own search.
            var web = WebSession.Admin();
            string mine = WebSession.Unique("出库导出客户"), other = WebSession.Unique("出库导出客户");
            foreach (string client in new[] { mine, other })
            {
                // a handling lot's line (wms_in, numbered by its GID) and the outbound bill that took from it
                string line = Guid.NewGuid().ToString(), bsno = WebSession.Unique("CK");
                // A wms_in line whose BSNO is its own GID, under a goods-less lot.
                WebSession.Execute("INSERT INTO wms_in (GID, BSNO, ASSOCIATEDNO, CLIENTNAME, GOODSNAME, GOODSRKSL, GOODSPACK, ISDELETE, CORPID) VALUES (@p0, @p0, @p1, @p2, N'钢管', 10, 4, 0, @p3)",
                    line, Lot(client, "", "", 0, 0, 0, 0, "2026-09-01"), client, Corp);
                // A bill of the client.
                WebSession.Execute("INSERT INTO WMS_OUT (GID, BSNO, CUSTOMERNAME, DODATE, STORAGENAME, GOODSNAME, GOODSPFSL, GOODSPACKPFSL, ISLOCK, ISCHANGE, ISDELETE, CORPID, CREATEUSER) "
                    + "VALUES (@p0, @p1, @p2, '2026-09-05', N'一号仓', N'钢管', 4, 1, 0, 0, 0, @p3, 'U0000000-0000-0000-0000-000000000001')", Guid.NewGuid().ToString(), bsno, client, Corp);
                // The outbound line takes the wms_in line as its lot and the bill's number.
                WebSession.Execute("UPDATE WMS_OUT_Detail SET OUTBSNO = @p0 WHERE GID = @p1", bsno, OutLine(line, client, "钢管", 4, 1, 0, 0, "2026-09-05"));
            }

            const string Grid = "ZenmerioFee/WmsRateGridSource.aspx?handle=wmsoutlistexcel&search=";
            // The other client's statement, built by another session.
            string others = WebSession.Admin().Data(Grid + Uri.EscapeDataString("{\"cus\":\"" + other + "\"}"));
            string page = web.Get("PRITEVIK/PriteVikOutList.aspx");
            // This session's own search.
            web.Data(Grid + Uri.EscapeDataString("{\"cus\":\"" + mine + "\"}"));
            // btExcel1 is posted as the event target, with the other statement in hdSQL.
            string sheet = web.PostBack("PRITEVIK/PriteVikOutList.aspx", page, "btExcel1", new Dictionary<string, string> { { "hdSQL", others } });
            // Substring(6) drops as many characters as the prefix has.
            Assert.Contains(mine.Substring(6) + "\t", sheet);
            // The other client is absent.
            Assert.DoesNotContain(other.Substring(6), sheet);
        }

        [Fact]
        public void SeaImportBillIsEnteredChangedAndRefusesARepeatedMasterBill()
        {
            // Sea import bill: enter, change, refuse a repeated master bill.
            var web = WebSession.Admin();
            string mblno = WebSession.Unique("MBI");
            const string Add = "ZenmerioInfo/SeaImportInfo.aspx?handle=add";
            string page = web.Get(Add);
            Assert.Contains("onclick=\"enter()\"", page);
            // hdEnter 0 with master bill, weight and remark.
            string saved = web.PostBack(Add, page, "", new Dictionary<string, string> { { "hdEnter", "0" }, { "tbMBLNO", mblno }, { "tbKGS", "1200" }, { "tbREMARK", "整箱" } });
            // The bill's number, found by master bill.
            string bsno = (string)WebSession.Scalar("SELECT BSNO FROM op_zenmerio WHERE MBLNO = @p0", mblno);
            // The script reloads the parent in add mode.
            Assert.Contains("reloadParent('" + bsno + "','add')", saved);
            // Weight 1200 stored.
            Assert.Equal(1200m, Convert.ToDecimal(WebSession.Scalar("SELECT KGS FROM op_zenmerio WHERE BSNO = @p0", bsno)));
            // The bill takes the company id.
            Assert.Equal(Corp, WebSession.Scalar("SELECT CORPID FROM op_zenmerio WHERE BSNO = @p0", bsno));

            // opened again for editing, it takes a new weight
            string edit = "ZenmerioInfo/SeaImportInfo.aspx?handle=edit&id=" + bsno;
            page = web.Get(edit);
            Assert.Contains(mblno, page);
            // Edit with 1500, reloading in edit mode.
            Assert.Contains("reloadParent('" + bsno + "','edit')", web.PostBack(edit, page, "", new Dictionary<string, string> { { "hdEnter", "0" }, { "tbMBLNO", mblno }, { "tbKGS", "1500" } }));
            // Stored.
            Assert.Equal(1500m, Convert.ToDecimal(WebSession.Scalar("SELECT KGS FROM op_zenmerio WHERE BSNO = @p0", bsno)));

            // another bill with the same master bill number is refused
            Assert.Contains("主提单号不允许重复", web.PostBack(Add, web.Get(Add), "", new Dictionary<string, string> { { "hdEnter", "0" }, { "tbMBLNO", mblno } }));
            // Still one bill.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_zenmerio WHERE MBLNO = @p0", mblno)));
        }

        /// <summary>A bulk business entered on its form (BrinolorInfo/Opsean), with one container saved on its grid; gives its BSNO.</summary>
        private static string BulkBusiness(WebSession web, string mblno, string cntrno)
        {
            const string Add = "BrinolorInfo/Opsean.aspx?handle=add";
            // The add form's fields, saved with img_btnSaveNew.
            string saved = web.PostBack(Add, web.Get(Add), "", new Dictionary<string, string> { { "txt_mblNu", mblno }, { "txt_voyNu", "V1" }, { "txt_etdTime", "2026-05-01" },
                { "txt_grossWeight", "12.5" }, { "dro_grossWeight", "KGS" }, { "txt_measurement", "3" }, { "dro_measruement", "CBM" }, { "txt_shipper", "青岛发货人" }, { "radbtn_direct", "radbtn_direct" }, { "img_btnSaveNew.x", "1" }, { "img_btnSaveNew.y", "1" } });
            // The business found by master bill.
            string bsno = (string)WebSession.Scalar("SELECT BSNO FROM op_brinolor WHERE MBLNO = @p0", mblno);
            // The script reloads the parent.
            Assert.Contains("reloadParent('" + bsno + "','saveInfo')", saved);
            string edit = "BrinolorInfo/Opsean.aspx?handle=edit&id=" + bsno;
            // The add-container image button gives the page with a new grid row.
            string page = web.PostBack(edit, web.Get(edit), "", new Dictionary<string, string> { { "img_addnewcont.x", "1" }, { "img_addnewcont.y", "1" } });
            // ctl02 is that new row; saving it through its link button stores the container.
            Assert.Contains("操作成功", web.PostBack(edit, page, "gridviewContainer$ctl02$lbSave", new Dictionary<string, string> { { "gridviewContainer$ctl02$txt_ctnnum", "1" },
                { "gridviewContainer$ctl02$txt_cntrno", cntrno }, { "gridviewContainer$ctl02$txt_sealno", "S1" }, { "gridviewContainer$ctl02$txt_pkgs", "10" }, { "gridviewContainer$ctl02$txt_kgs", "1000" },
                { "gridviewContainer$ctl02$txt_tareweight", "2200" }, { "gridviewContainer$ctl02$txt_cbm", "30" }, { "gridviewContainer$ctl02$txt_remark", "" } }));
            return bsno;
        }

        [Fact]
        public void BulkBusinessIsEnteredWithAContainerChangedAndDeleted()
        {
            // Bulk business: enter with a container, change, refuse a repeat, delete.
            var web = WebSession.Admin();
            Assert.Contains("Opsean.aspx?handle=add", web.Get("BrinolorInfo/sea_base_info.aspx"));
            string mblno = WebSession.Unique("BULK"), cntrno = WebSession.Unique("TGHU", 11);
            string bsno = BulkBusiness(web, mblno, cntrno);
            // The direct radio button is stored as the order type.
            Assert.Equal("直接引入", WebSession.Scalar("SELECT ORDERTYPE FROM op_brinolor WHERE BSNO = @p0", bsno));
            // Weight 12.5.
            Assert.Equal(12.5m, Convert.ToDecimal(WebSession.Scalar("SELECT GROSSWEIGHT FROM op_brinolor WHERE BSNO = @p0", bsno)));
            // The container with 1000 kg.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_ctn WHERE BSNO = @p0 AND CNTRNO = @p1 AND KGS = 1000", bsno, cntrno)));

            // opened again, it shows what was entered and takes a new shipper and weight
            string edit = "BrinolorInfo/Opsean.aspx?handle=edit&id=" + bsno;
            string page = web.Get(edit);
            // The shipper on the form.
            Assert.Contains("value=\"青岛发货人\"", page);
            // And the container.
            Assert.Contains("value=\"" + cntrno + "\"", page);
            // New shipper, weight and unit, saved with img_btnSave.
            Assert.Contains("reloadParent('" + bsno + "','updateInfo')", web.PostBack(edit, page, "", new Dictionary<string, string> { { "txt_mblNu", mblno }, { "txt_shipper", "烟台发货人" },
                { "txt_grossWeight", "20" }, { "dro_grossWeight", "TON" }, { "txt_measurement", "3" }, { "txt_etdTime", "2026-05-02" }, { "img_btnSave.x", "1" }, { "img_btnSave.y", "1" } }));
            // New shipper stored.
            Assert.Equal("烟台发货人", WebSession.Scalar("SELECT SHIPPER FROM op_brinolor WHERE BSNO = @p0", bsno));
            // New weight unit stored.
            Assert.Equal("TON", WebSession.Scalar("SELECT Grossweightunit FROM op_brinolor WHERE BSNO = @p0", bsno));

            // a second business with the same waybill number is refused
            const string Add = "BrinolorInfo/Opsean.aspx?handle=add";
            // A repeated waybill number is refused.
            Assert.Contains("该运单号已经存在", web.PostBack(Add, web.Get(Add), "", new Dictionary<string, string> { { "txt_mblNu", mblno }, { "txt_grossWeight", "1" }, { "txt_measurement", "1" },
                { "img_btnSaveNew.x", "1" }, { "img_btnSaveNew.y", "1" } }));
            // Still one.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_brinolor WHERE MBLNO = @p0", mblno)));

            // deleting it takes its containers with it
            Assert.Contains("reloadParent('" + bsno + "','dele')", web.PostBack(edit, web.Get(edit), "", new Dictionary<string, string> { { "ibDel.x", "1" }, { "ibDel.y", "1" } }));
            // Gone.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_brinolor WHERE BSNO = @p0", bsno)));
            // Its containers too.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_ctn WHERE BSNO = @p0", bsno)));
        }

        [Fact]
        public void BulkDispatchMakesATruckLetterForAContainerAndChangesItsDriver()
        {
            // Bulk dispatch: a truck letter for a container, then a driver change.
            var web = WebSession.Admin();
            Assert.Contains("BrinolorCtnList.aspx?handdle=addItem", web.Get("BrinolorInfo/OpLetterTruckList.aspx"));
            string mblno = WebSession.Unique("DISP"), cntrno = WebSession.Unique("MSKU", 11);
            string bsno = BulkBusiness(web, mblno, cntrno);
            string ctn = (string)WebSession.Scalar("SELECT CTN_ID FROM op_ctn WHERE BSNO = @p0", bsno);
            // The waybill exists.
            Assert.Equal("{\"result\":\"1\"}", web.Data("BrinolorInfo/BrinolorAjax.aspx?type=mblnoisexist&mblno=" + mblno));
            // Another does not.
            Assert.Equal("{\"result\":\"0\"}", web.Data("BrinolorInfo/BrinolorAjax.aspx?type=mblnoisexist&mblno=X" + mblno));

            // the containers to load, found by waybill number; the ticked one gets its truck and driver on a new letter
            const string List = "BrinolorInfo/BrinolorCtnList.aspx?handdle=addItem";
            // The containers to load, found by waybill number.
            string found = web.PostBack(List, web.Get(List), "", new Dictionary<string, string> { { "goods", "rad_loadGood" }, { "txt_allsearch", mblno }, { "imgbtn_search.x", "1" }, { "imgbtn_search.y", "1" } });
            // The container is offered.
            Assert.Contains(cntrno, found);
            // Ticking row ctl02 with truck, driver and mobile, then making the letter.
            string made = web.PostBack(List, found, "", new Dictionary<string, string> { { "goods", "rad_loadGood" }, { "txt_allsearch", mblno }, { "gridview_ctnlist$ctl02$checkItems", "on" },
                { "gridview_ctnlist$ctl02$txt_TRUCKNO", "鲁B1" }, { "gridview_ctnlist$ctl02$txt_DRIVER", "张三" }, { "gridview_ctnlist$ctl02$txt_MOBILE", "139" }, { "img_MakeLetterTruck.x", "1" }, { "img_MakeLetterTruck.y", "1" } });
            // The container's dispatch record names the letter.
            string letter = (string)WebSession.Scalar("SELECT LE_ID FROM op_ctn_truck WHERE CTN_ID = @p0 AND TEAMTYPE = 0", ctn);
            // The answer opens the letter.
            Assert.Contains("BrinolorCtnList.aspx?id=" + letter + "&handdle=oneEdit", made);
            // The truck is stored.
            Assert.Equal("鲁B1", WebSession.Scalar("SELECT TRUCKNO FROM op_ctn_truck WHERE CTN_ID = @p0", ctn));
            // One letter by admin.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_letter_truck WHERE LE_ID = @p0 AND TEAMTYPE = 0 AND INPUTBY = N'管理员'", letter)));
            // The container's team state is 0.
            Assert.Equal("{\"result\":\"\",\"teamstatus\":\"0\"}", web.Data("BrinolorInfo/BrinolorAjax.aspx?type=teamTruck&idd=" + ctn));

            // the letter opens with its container, whose driver is changed on the same dispatch record
            string one = "BrinolorInfo/BrinolorCtnList.aspx?id=" + letter + "&handdle=oneEdit";
            // The letter's edit page.
            string page = web.Get(one);
            // Shows the driver entered.
            Assert.Contains("value=\"张三\"", page);
            // The row's save link with new truck, driver, id card and mobile.
            Assert.Contains("修改成功", web.PostBack(one, page, "gridview_ctnlist$ctl02$link_save", new Dictionary<string, string> { { "gridview_ctnlist$ctl02$txt_TRUCKNO", "鲁B2" },
                { "gridview_ctnlist$ctl02$txt_DRIVER", "李四" }, { "gridview_ctnlist$ctl02$txt_IDENTITYCARD", "370200" }, { "gridview_ctnlist$ctl02$txt_MOBILE", "138" } }));
            // Still one dispatch record.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_ctn_truck WHERE CTN_ID = @p0", ctn)));
            // With the new driver.
            Assert.Equal("李四", WebSession.Scalar("SELECT DRIVER FROM op_ctn_truck WHERE CTN_ID = @p0", ctn));
        }

        // The names that the volume outbound form's script gives the columns of its in-bill lines grid.
        private static readonly string[] CbmColumns = { "chk", "cust", "blno", "bsno", "indate", "startbillingdate", "goodsgrade", "goodsname", "goodsmodel", "goodsstandard", "thickness", "width", "length",
            "goodsslice", "packstock", "stock", "outpacknum", "outnum", "arfee", "apfee", "truckno", "remark", "storage", "opseaibsno", "kgs", "outcus", "inbsno", "wmsoutdetailgid", "startbillingdateap", "packstockedit", "stockedit" };

        /// <summary>
        /// Like OutLines, but for the volume form's columns, and only the quantities and truck are
        /// replaced.
        /// </summary>
        private static string CbmLines(string rows, string outpacknum, string outnum, string truckno)
        {
            // The first row.
            var row = System.Text.RegularExpressions.Regex.Match(rows, "\\{id:\"([^\"]*)\",data:\\[(.*?)\\]\\}");
            Assert.True(row.Success, rows);
            var cells = System.Text.RegularExpressions.Regex.Matches(row.Groups[2].Value, "\"([^\"]*)\"");
            var items = new List<string> { "\"id\":\"" + row.Groups[1].Value + "\"" };
            for (int i = 0; i < CbmColumns.Length; i++)
                items.Add("\"" + CbmColumns[i] + "\":\"" + (CbmColumns[i] == "outpacknum" ? outpacknum : CbmColumns[i] == "outnum" ? outnum : CbmColumns[i] == "truckno" ? truckno : cells[i].Groups[1].Value) + "\"");
            return "[{" + string.Join(",", items) + "}]";
        }

        [Fact]
        public void VolumeOutboundBillIsEnteredFromAnInBillLineAndChangedOnItsForm()
        {
            // Volume outbound: enter from an in-bill line, then change.
            var web = WebSession.Admin();
            WarehouseRule(web, "出库单号", "CK");
            string client = WebSession.Unique("体积出库客户"), lot = Lot(client, "", "木箱", 20, 8, 0, 0, "2026-03-01"), line = Guid.NewGuid().ToString();
            // A locked CBM lot.
            WebSession.Execute("UPDATE WMS SET ISLOCK = 1, CHARGEUNIT = 'CBM', STARTBILLINGDATE = '2026-03-01' WHERE GID = @p0", lot);
            // Its in-bill line with 20 CBM in 8 packs.
            WebSession.Execute("INSERT INTO wms_in (GID, BSNO, CLIENTNAME, CUSTOMERNAME, DODATE, STORAGENAME, GOODSNAME, GOODSMODEL, CHARGEUNIT, GOODSRKSL, GOODSSTOCK, GOODSPACK, GOODSPACKSTOCK, ISLOCK, ISDELETE, CORPID, ASSOCIATEDNO) "
                + "VALUES (@p0, @p1, @p2, @p2, '2026-03-01', N'一号仓', N'木箱', 'M1', 'CBM', 20, 20, 8, 8, 1, 0, @p3, @p4)", line, WebSession.Unique("IN"), client, Corp, lot);

            const string Form = "ZenmerioFee/WmsOutEditCBM.aspx?handle=add&ischangecust=0";
            string page = web.Get(Form);
            Assert.Contains("WmsOutEditCBMGridSource.aspx?handle=", page);
            string rows = web.Data("ZenmerioFee/WmsOutEditCBMGridSource.aspx?handle=wmsinlist&search=" + Uri.EscapeDataString("{\"cus\":\"" + client + "\"}"));
            // The line is the first row.
            Assert.StartsWith("{rows:[{id:\"" + line + "\",data:[\"0\",\"" + client + "\",", rows);

            // six cubic metres in two packages go out on March 10th
            string bill = "[{\"cust\":\"" + client + "\",\"outcus\":\"\",\"outdate\":\"2026-03-10\",\"goodsname\":\"木箱\",\"goodsmodel\":\"M1\",\"outnum\":6,\"outpacknum\":2,\"totalno\":\"\",\"remark\":\"体积\",\"inspectionno\":\"\","
                + "\"customno\":\"\",\"truckno\":\"鲁A3\",\"storage\":\"一号仓\",\"arclient\":\"\",\"truckname\":\"\",\"opseaibsno\":\"\",\"isJsFee\":false,\"oldcustfeedate\":\"2026-03-10\"}]";
            // The volume form uses h_post, not h_post_2.
            string saved = web.PostBack(Form, page, "", new Dictionary<string, string> { { "h_post", "2" }, { "WoContainer", bill }, { "WoDetailContainer", CbmLines(rows, "2", "6", "鲁A3") } });
            string gid = (string)WebSession.Scalar("SELECT GID FROM WMS_OUT WHERE CUSTOMERNAME = @p0", client);
            Assert.Contains("reloadParentEdit('" + gid + "'", saved);
            string bsno = (string)WebSession.Scalar("SELECT BSNO FROM WMS_OUT WHERE GID = @p0", gid);
            // The bill takes CBM.
            Assert.Equal("CBM", WebSession.Scalar("SELECT CHARGEUNIT FROM WMS_OUT WHERE GID = @p0", gid));
            // One line of 6 from the in-bill line.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM WMS_OUT_Detail WHERE OUTBSNO = @p0 AND INBSNO = @p1 AND GOODSPFSL = 6", bsno, line)));
            // Stock 20 - 6 = 14.
            Assert.Equal(14m, Convert.ToDecimal(WebSession.Scalar("SELECT GOODSSTOCK FROM wms_in WHERE GID = @p0", line)));
            // Packs 8 - 2 = 6.
            Assert.Equal(6m, Convert.ToDecimal(WebSession.Scalar("SELECT GOODSPACKSTOCK FROM wms_in WHERE GID = @p0", line)));

            // opened again, its line takes four cubic metres in one package instead
            string edit = "ZenmerioFee/WmsOutEditCBM.aspx?handle=edit&outgid=" + gid;
            page = web.Get(edit);
            rows = web.Data("ZenmerioFee/WmsOutEditCBMGridSource.aspx?handle=wmsinlistedit&bsno=&wmsoutbsno=" + bsno);
            // 4 in 1 pack instead.
            web.PostBack(edit, page, "", new Dictionary<string, string> { { "h_post", "2" }, { "txt_outbsno", bsno }, { "WoContainer", bill.Replace("\"outnum\":6,\"outpacknum\":2", "\"outnum\":4,\"outpacknum\":1") },
                { "WoDetailContainer", CbmLines(rows, "1", "4", "鲁A4") } });
            // The bill's quantity is 4.
            Assert.Equal(4m, Convert.ToDecimal(WebSession.Scalar("SELECT GOODSPFSL FROM WMS_OUT WHERE GID = @p0", gid)));
            // 20 - 4 = 16, so the old 6 was given back first.
            Assert.Equal(16m, Convert.ToDecimal(WebSession.Scalar("SELECT GOODSSTOCK FROM wms_in WHERE GID = @p0", line)));
            // 8 - 1 = 7.
            Assert.Equal(7m, Convert.ToDecimal(WebSession.Scalar("SELECT GOODSPACKSTOCK FROM wms_in WHERE GID = @p0", line)));
        }

        [Fact]
        public void BillFramesNameTheFormThatOpensTheirBill()
        {
            // Bill frames open their bill's form.
            var web = WebSession.Admin();
            string mblno = WebSession.Unique("FRM"), lcl = WebSession.Unique("LCLF");
            string add = "ZenmerioInfo/SeaImportInfo.aspx?handle=add";
            // A sea import bill made through its form.
            web.PostBack(add, web.Get(add), "", new Dictionary<string, string> { { "hdEnter", "0" }, { "tbMBLNO", mblno } });
            string bsno = (string)WebSession.Scalar("SELECT BSNO FROM op_zenmerio WHERE MBLNO = @p0", mblno);
            // An LCL bill.
            WebSession.Execute("INSERT INTO op_zenmerio (BSNO, MBLNO, CUSTOMERNAME, CORPID, BSSTATUS, FEESTATUS) VALUES (@p0, @p1, N'拼箱客户', @p2, 0, 0)", lcl, "MB" + lcl, Corp);
            // A bulk business.
            string bulk = BulkBusiness(web, "B" + mblno, WebSession.Unique("TCNU", 11));

            // each frame opens its bill's form in its first tab; the form shows the bill
            var frames = new Dictionary<string, string> {
                { "ZenmerioInfo/SeaImportEdit.aspx?handle=edit&id=" + bsno, "ZenmerioInfo/SeaImportInfo.aspx?handle=edit&id=" + bsno + "&opstatus=op_zenmerio|" + mblno },
                { "ZenmerioInfoLCL/SeaImportLCLEdit.aspx?handle=edit&id=" + lcl, "ZenmerioInfoLCL/SeaImportLCLInfo.aspx?handle=edit&id=" + lcl + "|MB" + lcl },
                { "BrinolorInfo/BrinolorEdit.aspx?handle=edit&id=" + bulk, "BrinolorInfo/Opsean.aspx?handle=edit&id=" + bulk + "|B" + mblno } };
            foreach (var frame in frames)
            {
                // The form URL and the text it must show.
                string[] form = frame.Value.Split('|');
                // The frame makes a tab.
                Assert.Contains("CreateTab(", web.Get(frame.Key));
                // Naming the form.
                Assert.Contains("'" + form[0] + "'", web.Get(frame.Key));
                // Which shows the bill.
                Assert.Contains(form[1], web.Get(form[0]));
            }
        }

        [Fact]
        public void LclImportBillIsEnteredChangedAndRefusesAVesselAlreadyEntered()
        {
            // LCL import bill: enter, change, refuse a repeated vessel.
            var web = WebSession.Admin();
            string mblno = WebSession.Unique("MBL"), vessel = WebSession.Unique("VSL");
            const string Add = "ZenmerioInfoLCL/SeaImportLCLInfo.aspx?handle=add";
            string page = web.Get(Add);
            Assert.Contains("onclick=\"enter()\"", page);
            // With weight and vessel.
            string saved = web.PostBack(Add, page, "", new Dictionary<string, string> { { "hdEnter", "0" }, { "tbMBLNO", mblno }, { "tbBSKGS", "800" }, { "hd_comboVESSEL", vessel } });
            string bsno = (string)WebSession.Scalar("SELECT BSNO FROM op_zenmerio WHERE MBLNO = @p0", mblno);
            // The number starts with topseailcl.
            Assert.StartsWith("topseailcl", bsno);
            Assert.Contains("reloadParent('" + bsno + "','add')", saved);
            // Vessel stored.
            Assert.Equal(vessel, WebSession.Scalar("SELECT VESSEL FROM op_zenmerio WHERE BSNO = @p0", bsno));
            // The weight unit stored although none was posted.
            Assert.Equal("吨", WebSession.Scalar("SELECT UNITOFWEIGHT FROM op_zenmerio WHERE BSNO = @p0", bsno));

            // opened again, it shows the bill and takes a new bill weight
            string edit = "ZenmerioInfoLCL/SeaImportLCLInfo.aspx?handle=edit&id=" + bsno;
            page = web.Get(edit);
            Assert.Contains(mblno, page);
            Assert.Contains("reloadParent('" + bsno + "','edit')", web.PostBack(edit, page, "", new Dictionary<string, string> { { "hdEnter", "0" }, { "tbMBLNO", mblno }, { "tbBSKGS", "900" }, { "hd_comboVESSEL", vessel } }));
            // 900 stored.
            Assert.Equal(900m, Convert.ToDecimal(WebSession.Scalar("SELECT BSKGS FROM op_zenmerio WHERE BSNO = @p0", bsno)));
            // 0.00 posted.
            Assert.Contains("reloadParent('" + bsno + "','edit')", web.PostBack(edit, web.Get(edit), "", new Dictionary<string, string> { { "hdEnter", "0" }, { "tbMBLNO", mblno }, { "tbBSKGS", "0.00" }, { "hd_comboVESSEL", vessel } }));
            // Stored as 0.
            Assert.Equal(0m, Convert.ToDecimal(WebSession.Scalar("SELECT BSKGS FROM op_zenmerio WHERE BSNO = @p0", bsno)));

            // a second LCL bill on the same vessel is refused
            Assert.Contains("船名不允许重复", web.PostBack(Add, web.Get(Add), "", new Dictionary<string, string> { { "hdEnter", "0" }, { "tbMBLNO", "X" + mblno }, { "hd_comboVESSEL", vessel } }));
            // Still one bill on it.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_zenmerio WHERE VESSEL = @p0", vessel)));
        }

        [Fact]
        public void OutboundBillChargesStorageByTheLotsRateSteps()
        {
            // Outbound bill charges storage by the lot's rates.
            var web = WebSession.Admin();
            string client = WebSession.Unique("仓租出库客户");
            string lot = StockLot(client);
            // the lot's rates, entered on its in-bill: five free days to March 5th, then 0.5 a ton a day
            string edit = "ZenmerioInfo/WmsInfo.aspx?handle=edit&id=" + lot;
            web.PostBack(edit, web.Get(edit), "", new Dictionary<string, string> { { "recvContainer_2", "[{\"id\":\"" + Guid.NewGuid() + "\",\"fgrade\":\"1\",\"feetype\":\"1\",\"fscale\":\"5\",\"funit\":\"吨天\","
                + "\"fprice\":\"0\",\"addprice\":\"0\",\"capprice\":\"0\",\"endbillingdate\":\"2026-03-05\",\"remark\":\"免期\",\"cus\":\"" + client + "\"},{\"id\":\"" + Guid.NewGuid() + "\",\"fgrade\":\"2\",\"feetype\":\"1\",\"fscale\":\"30\","
                + "\"funit\":\"吨天\",\"fprice\":\"0.5\",\"addprice\":\"0\",\"capprice\":\"0\",\"endbillingdate\":\"2026-12-31\",\"remark\":\"\",\"cus\":\"" + client + "\"}]" } });
            // Two storage steps.
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM WMS_RATE WHERE BSNO = @p0 AND FEETYPE = 1", lot)));

            // three tons out on March 10th with the storage fee reckoned: four days past the free ones
            const string Form = "ZenmerioFee/WmsOutEdit.aspx?handle=add&ischangecust=0";
            // The lots offered.
            string rows = web.Data("ZenmerioFee/WmsRateGridSource.aspx?handle=wmsinlist&search=" + Uri.EscapeDataString("{\"cus\":\"" + client + "\"}"));
            // The fee is reckoned.
            web.PostBack(Form, web.Get(Form), "", new Dictionary<string, string> { { "h_post_2", "2" }, { "ck_jsfee", "on" },
                { "WoContainer", OutBillJson(client, "", "2026-03-10", "3", "1", "").Replace("\"isJsFee\":false", "\"isJsFee\":true") }, { "WoDetailContainer", OutLines(rows, "1", "3", "0", "", "") } });
            // Trace: 4 days at 0.5 on 3 tons, 4 × 0.5 × 3 = 6.
            Assert.Equal(6m, Convert.ToDecimal(WebSession.Scalar("SELECT GOODSOUTFEE FROM WMS_OUT WHERE CUSTOMERNAME = @p0", client)));
            // The line has the same fee.
            Assert.Equal(6m, Convert.ToDecimal(WebSession.Scalar("SELECT GOODSOUTFEE FROM WMS_OUT_Detail WHERE INBSNO = @p0", lot)));
        }

        [Fact]
        public void BoxExcelImportOpensFromTheBusinessListAndRefusesMissingFields()
        {
            // Box Excel import: opened from the business list, fields required in turn.
            var web = WebSession.Admin();
            string vessel = WebSession.Unique("V");
            WebSession.Execute("INSERT INTO code_vessel (VSID, VESSEL) VALUES (@p0, @p0)", vessel);
            Assert.Contains("BoxBusinessExcel.aspx", web.Get("box/BoxBusiness.aspx"));
            string page = web.Get("box/BoxBusinessExcel.aspx");
            // The vessel is offered.
            Assert.Contains("<option value=\"" + vessel + "\">", page);
            var fields = new Dictionary<string, string> { { "Vessel", "" }, { "Voyage", "" }, { "Etd", "2026-07-01" }, { "ReachTime", "2026-07-09" },
                { "ddlPORT0", "CNTAO" }, { "ddlPORT", "" }, { "ibexcel", "excel" } };
            // No vessel.
            Assert.Contains("请选择船名", web.PostBack("box/BoxBusinessExcel.aspx", page, "", fields));
            fields["Vessel"] = vessel;
            // No voyage.
            Assert.Contains("请输入航次", web.PostBack("box/BoxBusinessExcel.aspx", page, "", fields));
            fields["Voyage"] = "V1";
            // No port.
            Assert.Contains("请选择目的港", web.PostBack("box/BoxBusinessExcel.aspx", page, "", fields));
            fields["ddlPORT"] = "JPTYO";
            // No file.
            Assert.Contains("请选择要导入的文件", web.PostBack("box/BoxBusinessExcel.aspx", page, "", fields));
        }

        private static string Soap(WebSession web, string method, Dictionary<string, string> fields)
        {
            // Posts the fields to the web service method.
            string body = web.Post("PrineTix/PrineTix.asmx/" + method, fields);
            // Decodes the <string> element; with no such element, IndexOf gives -1 and Substring
            // throws.
            return System.Net.WebUtility.HtmlDecode(body.Substring(body.IndexOf("<string")));
        }

        [Fact]
        public void ManifestServiceStoresABillWithItsCopyAndHandsEachStatusOutOnce()
        {
            // The service is called with no sign-in.
            var web = new WebSession();
            // Its WSDL lists the method.
            Assert.Contains("UpdateCustomMainfast", web.Get("PrineTix/PrineTix.asmx?wsdl"));
            string mbl = WebSession.Unique("MB"), cntr = WebSession.Unique("CN");
            // The address block given to each party.
            string party = "<Address><Line>L</Line><CityName>C</CityName><CountryCode>CN</CountryCode></Address>";
            // A manifest with one container and one cargo line.
            string xml = "<Manifest xmlns=\"urn:Declaration:datamodel:standard:CN:MT2101:1\"><Head><MessageID>M" + mbl + "</MessageID><FunctionCode>9</FunctionCode><SendTime>20260101</SendTime></Head>"
                + "<Declaration><ExitCustomsOffice><ID>4200</ID></ExitCustomsOffice><Agent><ID>AG</ID></Agent><Carrier><ID>CA</ID></Carrier><BorderTransportMeans><JourneyID>V001</JourneyID><Name>SHIP</Name><ArrivalDateTime>20260201</ArrivalDateTime></BorderTransportMeans>"
                + "<Consignment><TransportContractDocument><ID>" + mbl + "</ID><ConditionCode>CY</ConditionCode><ChangeReasonCode>R1</ChangeReasonCode></TransportContractDocument><GrossVolumeMeasure>12</GrossVolumeMeasure>"
                + "<LoadingLocation><ID>CNTAO</ID></LoadingLocation><UnloadingLocation><ID>USLAX</ID></UnloadingLocation><GoodsReceiptPlace><ID>CNTAO</ID></GoodsReceiptPlace><FreightPayment><MethodCode>PP</MethodCode></FreightPayment>"
                + "<ConsignmentPackaging><QuantityQuantity>10</QuantityQuantity><TypeCode>CT</TypeCode></ConsignmentPackaging><Consignee><Name>CNEE</Name>" + party + "</Consignee><Consignor><Name>SHPR</Name>" + party + "</Consignor><NotifyParty><Name>NTFY</Name>" + party + "</NotifyParty>"
                + "<TransportEquipment><EquipmentIdentification><ID>" + cntr + "</ID></EquipmentIdentification><FullnessCode>5</FullnessCode><SealID>SEAL1</SealID></TransportEquipment>"
                + "<ConsignmentItem><SequenceNumeric>1</SequenceNumeric><ConsignmentItemPackaging><QuantityQuantity>10</QuantityQuantity><TypeCode>CT</TypeCode></ConsignmentItemPackaging><Commodity><CargoDescription>TOYS</CargoDescription></Commodity>"
                + "<GoodsMeasure><GrossMassMeasure>1000.5</GrossMassMeasure></GoodsMeasure><EquipmentIdentification><ID>" + cntr + "</ID></EquipmentIdentification></ConsignmentItem></Consignment><RepresentativePerson><Name>REP</Name></RepresentativePerson></Declaration></Manifest>";
            // XdocAfter 1 with sender details.
            var fields = new Dictionary<string, string> { { "Xdoc", xml }, { "XdocAfter", "1" }, { "Corpid", Corp }, { "SenderOp", "op" }, { "SenderHandphone", "139" }, { "SenderEmail", "e@x" }, { "SenderFax", "f" }, { "Mblno", mbl } };
            // Stored.
            Assert.Contains(">成功<", Soap(web, "UpdateCustomMainfast", fields));
            // the bill, and its copy sent after it (function code 0, message id with an A in front), with the bill's container and cargo line
            const string Bill = "SELECT XmlMessageID + '|' + KINDPKGS + '|' + CONSIGNEE + '|' + SHIPPER + '|' + ZipFileName FROM op_custom_manifest WHERE MBLNO = @p0 AND XmlFunctionCode = @p1";
            // The bill with function code 9.
            Assert.Equal("M" + mbl + "|CT|CNEE|SHPR|" + mbl, Convert.ToString(WebSession.Scalar(Bill, mbl, "9")));
            // Its copy with code 0 and an A in front.
            Assert.Equal("AM" + mbl + "|CT|CNEE|SHPR|" + mbl, Convert.ToString(WebSession.Scalar(Bill, mbl, "0")));
            // The send time.
            Assert.Equal("20260101", Convert.ToString(WebSession.Scalar("SELECT XmlSendTime FROM op_custom_manifest WHERE MBLNO = @p0 AND XmlFunctionCode = '9'", mbl)));
            // Container seal, cargo and weight through the joins.
            Assert.Equal("SEAL1|TOYS|1000.5", Convert.ToString(WebSession.Scalar("SELECT c.SEALNO + '|' + g.GOODSNAME + '|' + CAST(CAST(g.GROSSWEIGHT AS decimal(18,1)) AS varchar(20)) FROM op_custom_manifest m JOIN op_custom_manifest_ctn c ON c.BSNO = m.GID JOIN op_custom_manifest_cargo g ON g.BSNO = m.GID AND g.CNTRNO = c.CNTRNO WHERE m.MBLNO = @p0 AND m.XmlFunctionCode = '9'", mbl)));
            // A master bill with a path part.
            fields["Mblno"] = "../" + mbl;
            // Refused.
            Assert.Contains("Invalid Mblno", Soap(web, "UpdateCustomMainfast", fields));

            // Next status id, max plus 1.
            int id = Convert.ToInt32(WebSession.Scalar("SELECT ISNULL(MAX(CH_ID), 0) + 1 FROM op_custom_status"));
            // Two statuses, one with no container.
            WebSession.Execute("INSERT INTO op_custom_status (CH_ID, MBLNO, CNTRNO, STATUS, VOYNO) VALUES (@p0, @p1, @p2, N'放行', 'V001'), (@p0 + 1, @p1, NULL, N'退单', 'V001')", id, mbl, cntr);
            // Loaded.
            string status = Soap(web, "LoadCustomMainfastStatus", new Dictionary<string, string> { { "Mblno", mbl } });
            Assert.Contains("<CH_ID>" + id + "</CH_ID>", status);
            Assert.Contains("<STATUS>放行</STATUS>", status);
            Assert.Contains("<CNTRNO>" + cntr + "</CNTRNO>", status);
            Assert.Contains("<STATUS>退单</STATUS>", status);
            // Both marked posted.
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_custom_status WHERE MBLNO = @p0 AND ISPOSTED = 1", mbl)));
            // A second call gives none.
            Assert.DoesNotContain("<BillStatus>", Soap(web, "LoadCustomMainfastStatus", new Dictionary<string, string> { { "Mblno", mbl } }));
            // An empty master bill gives an empty string element.
            Assert.Equal("<string xmlns=\"PrineTix\" />", Soap(web, "LoadCustomMainfastStatus", new Dictionary<string, string> { { "Mblno", "" } }));
        }
    }
}
