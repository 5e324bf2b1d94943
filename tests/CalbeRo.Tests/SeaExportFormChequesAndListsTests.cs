/*
 * Exercises a set of unrelated screens as an admin: the WebForms sea export form and the MVC list
 * behind it, cheque books and cheque numbering, the book type dropdowns, a warehouse stock list,
 * the box list's port name and the release list's columns. Most tests seed rows with
 * WebSession.Execute and then assert on fragments of a grid source or page. The bill and cheque
 * tests instead post real forms and then check the stored rows.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>A bill edited on the WebForms form, cheque numbers, the book types, the handling stock, the box lists' ports, the release list.</summary>
    public class SeaExportFormChequesAndListsTests
    {
        [Fact]
        public void ABillEditedTwiceOnSeaExportInfoKeepsItsMasternoAndStaysListed()
        {
            var job = new MvcJob("MvcShipping/MsOpSeae");
            string mblno = WebSession.Unique("MB"), page = job.Web.Get("Shipping/SeaExportInfo.aspx?handle=add");
            job.Web.PostBack("Shipping/SeaExportInfo.aspx?handle=add", page, "", new Dictionary<string, string> { { "hdEnter", "1" }, { "tbMBLNO", mblno } });
            // The add post gives back no id the test reads, so the bill is found again by its
            // unique MBLNO.
            string bsno = Convert.ToString(WebSession.Scalar("SELECT BSNO FROM op_seae WHERE MBLNO = @p0", mblno));
            string last = null;
            // last is assigned inside the array, so after the loop it holds the second HBLNO, the
            // one the final edit saved.
            foreach (string hblno in new[] { WebSession.Unique("H"), last = WebSession.Unique("H") })
            {
                string edit = "Shipping/SeaExportInfo.aspx?handle=edit&id=" + bsno;
                // Each edit fetches the form again, so its hidden fields match the current record
                // before the post.
                job.Web.PostBack(edit, job.Web.Get(edit), "", new Dictionary<string, string> { { "hdEnter", "1" }, { "tbMBLNO", mblno }, { "tbHBLNO", hblno } });
            }
            // Matching on the last HBLNO confirms the second edit landed, and MASTERNO must still
            // equal the bill's own BSNO.
            Assert.Equal(bsno, Convert.ToString(WebSession.Scalar("SELECT MASTERNO FROM op_seae WHERE BSNO = @p0 AND HBLNO = @p1", bsno, last)));
            Assert.Contains("\"MBLNO\": \"" + mblno + "\"", job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "MBLNO='" + mblno + "'", "load", ""));
        }

        [Fact]
        public void TwoChequesFromOneBookGetTwoNumbers()
        {
            var web = WebSession.Admin();
            // start is a seven-digit number ending in zero. For example, a remainder of 23457
            // gives 123457, which rounds down to 123450 and is prefixed to 0123450. The end built
            // below then becomes 0123459, a book of ten numbers.
            string currency = WebSession.Unique("Q", 6), start = "0" + (100000 + Math.Abs(Guid.NewGuid().GetHashCode()) % 800000) / 10 * 10;   // a book of ten
            string post = "{\"name\":\"" + currency + "\",\"type\":\"0\",\"code\":\"" + currency + "\",\"start\":\"" + start + "\",\"end\":\"" + (start.Substring(0, 6) + "9")
                + "\",\"comp\":\"C0000000-0000-0000-0000-000000000001\",\"creator\":\"U0000000-0000-0000-0000-000000000001\",\"CURRENCY\":\"" + currency + "\"}";
            // The book is created through a GET, with its JSON escaped into the query string.
            Assert.Contains("\"result\":1", web.Get("cheque/ChequeBooksGridSource.aspx?handle=createCheque&post=" + Uri.EscapeDataString(post)));
            // Each cheque posts a freshly fetched add form in the book's currency, so both cheques
            // draw from that book.
            foreach (string amount in new[] { "88.8", "66" })
                web.PostBack("Shipping/ChCheckInfo.aspx?handle=add", web.Get("Shipping/ChCheckInfo.aspx?handle=add"), "", new Dictionary<string, string> {
                    { "hdEnter", "1" }, { "hd_comboCURRENCY", currency }, { "tbCHEQUEAMOUNT", amount }, { "tbCHEQUEMAKETIME", "2026-12-10" }, { "hd_tbMAKETIMEUPPER", "贰零贰陆年零壹拾贰月零壹拾日" } });
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(DISTINCT CHEQUENO) FROM ch_fee_cheque WHERE CHEQUECURRENCY = @p0", currency)));
            // Both of the book's items must also be marked made out.
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee_chequeitems i JOIN ch_fee_chequebooks b ON b.GID = i.BOOKID WHERE b.CURRENCY = @p0 AND i.ISMAKEOUT = 1", currency)));
        }

        [Fact]
        public void BothBookFormsOfferTheirTypesAndTheChequeBookChecksItsNumbers()
        {
            var web = WebSession.Admin();
            string cheque = web.Get("cheque/ChequeBooksInfo.aspx?handle=add");
            Assert.Contains("<option value=\"1\">现金支票</option>", cheque);
            Assert.Contains("handle=validCheque", cheque);
            Assert.Contains("<option value=\"2\">自由发票</option>", web.Get("Invoice/InvoiceBookEdit.aspx?handle=add"));
        }

        [Fact]
        public void AHandlingLotOfTwoGoodsShowsTwoStockRowsAndNoImportLot()
        {
            var web = WebSession.Admin();
            string client = WebSession.Unique("客户"), lot = Guid.NewGuid().ToString(), coal = Guid.NewGuid().ToString();
            // The lot row has an empty goods name; its goods come from the wms_in rows whose
            // ASSOCIATEDNO points at it.
            WebSession.Execute("INSERT INTO WMS (GID, CUSTOMERNAME, WMSDATE, GOODSNAME, ISDELETE, CORPID) VALUES (@p0, @p1, '2026-12-10', '', 0, 'C0000000-0000-0000-0000-000000000001')", lot, client);
            WebSession.Execute("INSERT INTO wms_in (GID, ASSOCIATEDNO, GOODSNAME, GOODSRKSL, GOODSPACK, ISDELETE) VALUES (@p0, @p1, N'煤', 20, 2, 0)", coal, lot);
            WebSession.Execute("INSERT INTO wms_in (GID, ASSOCIATEDNO, GOODSNAME, GOODSRKSL, GOODSPACK, ISDELETE) VALUES (@p0, @p1, N'矿', 8, 1, 0)", Guid.NewGuid().ToString(), lot);
            // Taking 5 out of the 20 units of coal leaves 15, while the 8 units of the other goods
            // stay whole.
            WebSession.Execute("INSERT INTO WMS_OUT_Detail (GID, INBSNO, GOODSPFSL, GOODSPACKPFSL) VALUES (@p0, @p1, 5, 1)", Guid.NewGuid().ToString(), coal);
            // A second WMS row for the same client carries goods and quantities but no wms_in
            // rows, and it must not be listed.
            WebSession.Execute("INSERT INTO WMS (GID, CUSTOMERNAME, WMSDATE, GOODSNAME, GOODSRKSL, GOODSPACK, ISDELETE, CORPID) VALUES (@p0, @p1, '2026-12-09', N'进口钢材', 50, 5, 0, 'C0000000-0000-0000-0000-000000000001')", Guid.NewGuid().ToString(), client);
            string list = web.Get("PRITEVIK/vw_wms_stocktake_gridsource.aspx?handle=list&cur_page=1&show_page=100&sel=" + Uri.EscapeDataString(" AND CLIENTNAME = '" + client + "'"));
            // The columns read name, an empty field, quantity in, quantity out and quantity left,
            // each with four decimals.
            Assert.Contains("\"煤\",\"\",\"20.0000\",\"5.0000\",\"15.0000\"", list);
            Assert.Contains("\"矿\",\"\",\"8.0000\",\"0.0000\",\"8.0000\"", list);
            Assert.DoesNotContain("进口钢材", list);
        }

        [Fact]
        public void TheBoxListShowsItsPortsName()
        {
            string port = WebSession.Unique("P"), box = WebSession.Unique("BX");
            WebSession.Execute("INSERT INTO code_disport (PORTID, PORT, CNAME) VALUES (@p0, 'I52PORT', @p1)", port, port + "港");
            // The container's position holds the port's PORTID, and the list must show that port's
            // CNAME instead.
            WebSession.Execute("INSERT INTO container_info (cntrno, status, position) VALUES (@p0, 1, @p1)", box, port);
            Assert.Contains(port + "港", WebSession.Admin().Get("box/BoxGridSource.aspx?handle=list&cur_page=1&show_page=100&xh=" + box));
        }

        [Fact]
        public void TheReleaseListNamesItsColumnsInTheSourcesOrderAndReadsAStatusOnce()
        {
            // The id matches no bill, so the page is checked only for its header row and its grid
            // loader.
            string page = WebSession.Admin().Get("Shipping/SeaExportInfoBlissueSur.aspx?id=" + WebSession.Unique("BS"));
            Assert.Contains("<th>BLSTATUS</th><th>OPTIME</th><th>OPNAME</th><th>DElFLAG</th><th>ISADD</th><th>REMARK</th>", page);
            Assert.Contains("Grid.loadRows(\"grid\", \"SeaExportInfoBlissueSurGridSource.aspx?read=view", page);
        }
    }
}
