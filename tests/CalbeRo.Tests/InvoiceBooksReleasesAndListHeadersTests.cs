/*
 * Exercises several unrelated pages, each test checking both the markup the page serves and the
 * rows its posts leave in the database. Invoice and cheque books are created through their grid
 * sources with JSON posts. The list pages' header cells are counted against the cells of one data
 * row. The bulk Excel export is fetched as raw bytes and read as a workbook. The last test seeds
 * an invoice with one fee line and verifies it, then checks the settlement's customer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using NPOI.HSSF.UserModel;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>Invoice books made in turn, the bill saved from the menu, a message's task link, a handling lot's
    /// storage in the stock, the lists' headers, the bulk Excel's order number, the verified invoice's customer.</summary>
    public class InvoiceBooksReleasesAndListHeadersTests
    {
        /// <summary>
        /// Fixed company and admin user GIDs that the posts and inserted rows refer to.
        /// </summary>
        const string Corp = "C0000000-0000-0000-0000-000000000001", Admin = "U0000000-0000-0000-0000-000000000001";

        /// <summary>
        /// Escapes a JSON post or filter so it survives as one query parameter.
        /// </summary>
        static string Esc(string s) { return Uri.EscapeDataString(s); }

        [Fact]
        public void TwoInvoiceBooksAreMadeInTurnOnOnePage()
        {
            var web = WebSession.Admin();
            string page = web.Get("Invoice/InvoiceBookEdit.aspx?handle=add"), grid = "Invoice/InvoiceBookGridSource.aspx?handle=";
            Assert.Contains("onclick=\"createBook(&#39;&#39;)\"", page);                 // Create sends no book id: a new book each time
            Assert.Contains("handle=validinvoice&startnum=", page);
            // A start number above the end number is refused with -2.
            Assert.Equal("-2", web.Data(grid + "validinvoice&startnum=9660950&endnum=9660941"));
            // A hash taken modulo 8,000,000 and rounded down to a hundred, plus 1,000,000, gives a
            // start from 1,000,000 to 8,999,900. The second book's start is 10 higher, so the two
            // four-number books never overlap.
            int first = 1000000 + Math.Abs(Guid.NewGuid().GetHashCode()) % 8000000 / 100 * 100;   // numbers no other book holds
            foreach (string start in new[] { first.ToString(), (first + 10).ToString() })
            {
                string code = WebSession.Unique("S6A"), post = "{\"name\":\"" + code + "\",\"desp\":\"\",\"creator\":\"" + Admin + "\",\"code\":\"" + code
                    + "\",\"start\":\"" + start + "\",\"end\":\"" + (int.Parse(start) + 3) + "\",\"comp\":\"" + Corp + "\",\"type\":\"1\"}";
                // The empty bookid is what makes each call create a new book.
                Assert.Contains("{result:1,", web.Data(grid + "createinvoice&bookid=&post=" + Esc(post)));
                // A book from start to start + 3 holds four invoice numbers.
                Assert.Equal(4, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee_invoiceitems i JOIN ch_fee_invoicebooks b ON b.GID = i.BOOKID WHERE b.INVOICECODE = @p0", code)));
            }
        }

        [Fact]
        public void ABillSavedFromTheMenuOpensItsTabsInTheMenusFrame()
        {
            var web = WebSession.Admin();
            string mblno = WebSession.Unique("S6E"), page = web.Get("Shipping/SeaExportInfo.aspx?handle=add");
            Assert.Contains("if (parent !== window && parent.CreateTab) parent.location", page);   // only the tab page is replaced, never the menu
            string answer = web.PostBack("Shipping/SeaExportInfo.aspx?handle=add", page, "", new Dictionary<string, string> { { "hdEnter", "1" }, { "tbMBLNO", mblno } });
            // The saved bill's BSNO is taken from the reloadParent call in the answer. If it is
            // missing, the MBLNO lookup fails.
            string bsno = Regex.Match(answer, "reloadParent\\('([^']*)','add'\\)").Groups[1].Value;
            Assert.Equal(mblno, WebSession.Scalar("SELECT MBLNO FROM op_seae WHERE BSNO = @p0", bsno));
            // The edit frame opens the saved bill's info page in edit mode.
            Assert.Contains("SeaExportInfo.aspx?handle=edit&id=" + bsno, web.Get("Shipping/Edit.aspx?handle=edit&id=" + bsno));
        }

        [Fact]
        public void AReleaseAskedForOnItsTabIsApprovedAndItsMessageLinksBack()
        {
            var web = WebSession.Admin();
            string bsno = WebSession.Unique("S6M");
            // The bill's issue type is 电放, which gives it the release tab checked below.
            WebSession.Execute("INSERT INTO op_seae (BSNO, CUSTNO, MBLNO, ISSUETYPE, OP, CORPID, BSSTATUS, FEESTATUS) VALUES (@p0, @p0, @p0, N'电放', N'管理员', @p1, 0, 0)", bsno, Corp);
            string release = "Shipping/SeaExportInfoBlissueSur.aspx?id=" + bsno, tab = "Shipping/SeaExportInfoBlissueSur.aspx?handle=edit&opstatus=op_seae&id=" + bsno;
            Assert.Contains("'H','../" + tab + "');", web.Get("Shipping/Edit.aspx?handle=edit&id=" + bsno));     // the bill's 电放 tab
            // The SQDF button asks for the release. It leaves an op_blissue row with status 申请电放,
            // whose ID the audit page takes.
            web.PostBack(tab, web.Get(tab), "", new Dictionary<string, string> { { "btSQDF", "SQDF" } });
            string id = Convert.ToString(WebSession.Scalar("SELECT ID FROM op_blissue WHERE BSNO = @p0 AND BLSTATUS = N'申请电放'", bsno));
            // The audit page approves the request named in hdSur.
            web.PostBack("Shipping/SeaExportInfoBlissueSurAudit.aspx", web.Get("Shipping/SeaExportInfoBlissueSurAudit.aspx"), "", new Dictionary<string, string> { { "hdSur", id }, { "btSQDF", "SQDF" } });

            // The approval sends the admin a message whose task is the bill.
            string message = Convert.ToString(WebSession.Scalar("SELECT GID FROM sys_message WHERE TASKID = @p0 AND RECEIVER = @p1", bsno, Admin));
            Assert.Contains("\"url\":\"" + release + "\"", web.Data("Message/MessageService.aspx?handle=getmessageinfo&id=" + message));
            Assert.Contains("link.href = \"../\" + url", web.Get("Message/Message.aspx"));
            Assert.Contains(">批准电放</cell>", web.Data("Shipping/SeaExportInfoBlissueSurGridSource.aspx?read=view&BSNO=" + bsno));
        }

        [Fact]
        public void AHandlingLotsStockShowsItsLinesStorageAndArea()
        {
            var web = WebSession.Admin();
            string wmsno = WebSession.Unique("S6W"), goods = WebSession.Unique("S6G"), form = "PRITEVIK/PriteVikInfo.aspx?handle=add";
            // One stock-in line. WmsIn2 is the storage and WmsIn3 the area asserted below, and the
            // $type names are what the form's JSON carries.
            string line = "{\"$type\":\"CalbeRo.Models.JsonWmsInEntity, CalbeRo\",\"WmsIn1\":\"" + Guid.NewGuid() + "\",\"WmsIn2\":\"S6A库\",\"WmsIn3\":\"S6A区\",\"WmsIn4\":\"" + goods
                + "\",\"WmsIn5\":\"M1\",\"WmsIn6\":\"吨\",\"WmsIn7\":\"10\",\"WmsIn8\":\"10\",\"WmsIn9\":\"0\",\"WmsIn10\":\"0\",\"WmsIn11\":\"\"}";
            web.PostBack(form, web.Get(form), "", new Dictionary<string, string> { { "tbWMSNO", wmsno }, { "tbWMSDATE", "2026-12-14" }, { "hd_comboCUSTOMERNAME", "S6H货主" },
                { "recvContainer", "{\"$type\":\"CalbeRo.Models.JsonWmsInGroupEntity, CalbeRo\",\"JsonWmsInEntities\":[" + line + "]}" } });
            // The goods name is unique, so the filter returns only this lot.
            string lots = web.Data("WMS/VwWmsStocktakeListGridSource.aspx?cur_page=1&show_page=100&handle=list&sel=" + Esc(" AND GOODSNAME = '" + goods + "'"));
            // The list shows the owner followed by the storage.
            Assert.Contains("\"S6H货主\",\"S6A库\"", lots);
            Assert.Equal("S6A区", WebSession.Scalar("SELECT AREANAME FROM VW_WMS_STOCKTAKE WHERE GOODSNAME = @p0", goods));
        }

        [Fact]
        public void TheChequeBookListHasAHeaderForEachColumn()
        {
            var web = WebSession.Admin();
            // The start is "0" plus a number from 100000 to 899990 rounded to tens. The end keeps
            // its first six characters and ends in 2; for example "0123450" gives "0123452", three
            // cheques.
            string currency = WebSession.Unique("Q", 6), start = "0" + (100000 + Math.Abs(Guid.NewGuid().GetHashCode()) % 800000) / 10 * 10;
            string post = "{\"name\":\"" + currency + "\",\"type\":\"0\",\"code\":\"" + currency + "\",\"start\":\"" + start + "\",\"end\":\"" + (start.Substring(0, 6) + "2")
                + "\",\"comp\":\"" + Corp + "\",\"creator\":\"" + Admin + "\",\"CURRENCY\":\"" + currency + "\"}";
            web.Get("cheque/ChequeBooksGridSource.aspx?handle=createCheque&post=" + Esc(post));
            string book = Convert.ToString(WebSession.Scalar("SELECT GID FROM ch_fee_chequebooks WHERE CURRENCY = @p0", currency)), page = web.Get("cheque/ChequeBooksInfo.aspx?handle=add");
            // Counts the th cells in the named table's first row.
            Func<string, int> headers = table => Regex.Matches(Regex.Match(page, "<table id=\"" + table + "\".*?</tr>").Value, "<th>").Count;
            // Counts the quoted strings in one row's data array. The minus one drops the row's
            // quoted id, which the regex also matches.
            Func<string, string, int> cells = (list, id) => Regex.Matches(Regex.Match(list, "\\{id:\"" + id + "\",data:\\[[^\\]]*\\]").Value, "\"[^\"]*\"").Count - 1;
            string books = web.Data("cheque/ChequeBooksGridSource.aspx?handle=booklist&cur_page=1&show_page=1000");
            Assert.Contains("\"" + currency + "\"]}", books);                          // CURRENCY, the last column
            Assert.Equal(headers("books"), cells(books, book));
            string items = web.Data("cheque/ChequeBooksGridSource.aspx?handle=itemlist&bookid=" + book + "&cur_page=1&show_page=100");
            // The first cheque of the book is used for the item list's row.
            string item = Regex.Match(items, "\\{id:\"([^\"]+)\"").Groups[1].Value;
            Assert.Equal(headers("grid"), cells(items, item));
        }

        [Fact]
        public void TheBulkExcelsOrderNumberIsTheBillsCustno()
        {
            var web = WebSession.Admin();
            string custno = WebSession.Unique("S6D"), mblno = WebSession.Unique("S6M"), add = "BrinolorInfo/Opsean.aspx?handle=add", list = "BrinolorInfo/sea_base_info.aspx";
            // Saves a new sea bill with the order number and MBLNO that the export is matched on.
            web.PostBack(add, web.Get(add), "", new Dictionary<string, string> { { "txt_CUSTNO", custno }, { "txt_mblNu", mblno }, { "txt_grossWeight", "12.5" }, { "txt_measurement", "3" }, { "radbtn_direct", "radbtn_direct" }, { "img_btnSaveNew.x", "1" }, { "img_btnSaveNew.y", "1" } });
            var form = new Dictionary<string, string>();
            // Copies the list page's hidden fields, decoded, so the export post is accepted as a
            // postback.
            foreach (Match m in Regex.Matches(web.Get(list), "<input[^>]*type=\"hidden\"[^>]*name=\"([^\"]+)\"[^>]*value=\"([^\"]*)\""))
                form[m.Groups[1].Value] = System.Net.WebUtility.HtmlDecode(m.Groups[2].Value);
            form["txt_allsearch"] = mblno; form["img_btnexcel.x"] = "1"; form["img_btnexcel.y"] = "1";
            // Posted directly, because the answer is the workbook's bytes rather than a page.
            byte[] sheet = web.Client.PostAsync(list, new FormUrlEncodedContent(form)).Result.Content.ReadAsByteArrayAsync().Result;
            // The export is read as a legacy .xls workbook.
            var rows = new HSSFWorkbook(new System.IO.MemoryStream(sheet)).GetSheetAt(0);
            Assert.Equal("委托编号", rows.GetRow(0).GetCell(0).ToString());
            Assert.Equal(custno, rows.GetRow(1).GetCell(0).ToString());
        }

        [Fact]
        public void AVerifiedInvoicesSettlementCarriesTheFeesCustomer()
        {
            var web = WebSession.Admin();
            string run = WebSession.Unique("S6V"), customer = WebSession.Unique("S6客户"), cache = WebSession.Unique("verify");
            // One value is used as BSNO, fee GID, invoice GID, bill number and invoice number, so
            // the rows find each other.
            WebSession.Execute("INSERT INTO op_seae (BSNO, CUSTOMERNAME, MBLNO, HBLNO) VALUES (@p0, @p1, @p0, @p0)", run, customer);
            WebSession.Execute("INSERT INTO ch_fee (GID, BSNO, FEETYPE, FEENAME, CUSTOMERNAME, CURRENCY, AMOUNT, SETTLEMENT, FEESTATUS) VALUES (@p0, @p0, 1, N'海运费', @p1, 'RMB', 300, 0, 0)", run, customer);
            WebSession.Execute("INSERT INTO ch_fee_invoice (GID, BILLNO, INVOICENO, INVOICETYPE, ISNEEDFEE, ISNEEDPRINT, ISDELETE, CUSTOMERNAME, AMOUNT, CURRENCY, APPLICANT) VALUES (@p0, @p0, @p0, 1, 1, 0, 0, @p1, 300, 'RMB', @p2)", run, customer, Admin);
            // The invoice's fee line, category 7, for the whole 300.
            WebSession.Execute("INSERT INTO ch_fee_do (GID, BILLNO, BSNO, FEEID, FEENAME, FEETYPE, CUSTOMERNAME, CURRENCY, AMOUNT, DOAMOUNT, ORIGAMOUNT, CATEGORY, ISDELETED) VALUES (@p0, @p0, @p0, @p0, N'海运费', 1, @p1, 'RMB', 300, 300, 300, 7, 0)", run, customer);
            string grid = "Invoice/InvoiceApplicationGridSource.aspx?handle=", page = web.Get("Invoice/InvoiceVerificationEdit.aspx?id=" + run);
            // The page takes the customer from the 5th cell of the chosen fee rows when none is
            // set.
            Assert.Contains("customer = customer || rows[j].cells[4].textContent", page);      // the chosen fees' 5th cell, their CUSTOMERNAME
            Assert.Contains("\",\"" + run + "\",\"" + run + "\",\"" + customer + "\",\"海运费\"", web.Data(grid + "unverificationfee&invoiceid=" + run + "&cur_page=1&show_page=30"));
            // Ticks the fee into the cache that the form's post reads.
            web.Data(grid + "checkverifyfee&invoiceid=" + run + "&verifyfee=" + run + "&checktype=1&cachename=" + cache);
            Assert.Contains("操作成功", web.PostBack("Invoice/InvoiceVerificationEdit.aspx?id=" + run, page, "", new Dictionary<string, string> {
                { "h_post", "1" }, { "h_cacheid", cache }, { "ck_rmb", "on" }, { "h_rmbtotal", "300" }, { "h_usdtotal", "0" }, { "h_customer", customer }, { "h_settlemode", "3" } }));
            // The settlement is reached through the bill's fee line of category 2.
            Assert.Equal(customer, WebSession.Scalar("SELECT s.CUSTOMERNAME FROM ch_fee_settlement s JOIN ch_fee_do d ON d.BILLNO = s.BILLNO WHERE d.FEEID = @p0 AND d.CATEGORY = 2", run));
        }
    }
}
