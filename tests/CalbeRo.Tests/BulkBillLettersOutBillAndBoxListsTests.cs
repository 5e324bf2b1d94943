/*
 * Drives the bulk business screens under BrinolorInfo, a warehouse outbound bill and the box
 * screens through a logged-in admin WebSession, and checks each outcome both in the returned HTML
 * and directly in the database. Bulk creates a business and adds empty container lines. SaveLine
 * then fills one grid row, so it must run after Bulk has made enough rows: ctl02 is the first row
 * and ctl03 the second. Each test makes its own names and numbers with WebSession.Unique, so that
 * lookups by bill or container number find only its own rows.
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
    /// <summary>The bulk business's container lines and truck letters (BrinolorInfo), an outbound bill of no business bill, the box lists' owners.</summary>
    public class BulkBillLettersOutBillAndBoxListsTests
    {
        /// <summary>A bulk business entered on BrinolorInfo/Opsean with as many empty container lines as asked; its BSNO.</summary>
        private static string Bulk(WebSession web, string mblno, int lines)
        {
            // The add page is fetched and posted back with the header fields, and the save-and-new
            // image button is sent as its name.x/name.y pair the way a browser posts an image
            // click.
            const string Add = "BrinolorInfo/Opsean.aspx?handle=add";
            web.PostBack(Add, web.Get(Add), "", new Dictionary<string, string> { { "txt_mblNu", mblno }, { "txt_voyNu", "V55" }, { "txt_shipper", "青岛发货人" }, { "txt_consig", "东京收货人" },
                { "txt_grossWeight", "12.5" }, { "txt_measurement", "3" }, { "radbtn_direct", "radbtn_direct" }, { "img_btnSaveNew.x", "1" }, { "img_btnSaveNew.y", "1" } });
            // The new BSNO is read back by MBLNO, so callers pass a unique mblno to get their own
            // business.
            string bsno = (string)WebSession.Scalar("SELECT BSNO FROM op_brinolor WHERE MBLNO = @p0", mblno);
            string edit = "BrinolorInfo/Opsean.aspx?handle=edit&id=" + bsno;
            // Each pass refetches the edit page and clicks the add-container image once, so lines
            // = 2 leaves two empty grid rows, ctl02 and ctl03.
            for (int i = 0; i < lines; i++)
                web.PostBack(edit, web.Get(edit), "", new Dictionary<string, string> { { "img_addnewcont.x", "1" }, { "img_addnewcont.y", "1" } });
            return bsno;
        }

        /// <summary>Saves the grid's line of the given row (ctl02, ctl03...) with its count, container number and goods.</summary>
        private static string SaveLine(WebSession web, string bsno, string row, string count, string cntrno, string goods)
        {
            // p is the row's control naming prefix, so row ctl02 gives
            // gridviewContainer$ctl02$txt_cntrno; lbSave is passed as the postback target rather
            // than as a form field.
            string edit = "BrinolorInfo/Opsean.aspx?handle=edit&id=" + bsno, p = "gridviewContainer$" + row + "$";
            return web.PostBack(edit, web.Get(edit), p + "lbSave", new Dictionary<string, string> { { p + "txt_ctnnum", count }, { p + "txt_cntrno", cntrno }, { p + "txt_sealno", "S1" },
                { p + "txt_kgs", "1000" }, { p + "drop_goodnames", goods }, { p + "txt_remark", "" } });
        }

        [Fact]
        public void BulkBillsContainerLinesKeepTheirGoodsOneIsDeletedAndItsExportColumnsStandUnderTheirTitles()
        {
            var web = WebSession.Admin();
            string steel = WebSession.Unique("钢卷"), wood = WebSession.Unique("木材"), mblno = WebSession.Unique("B55");
            // Two unique goods are inserted as active codes so that the row's goods drop-down can
            // take them.
            WebSession.Execute("INSERT INTO code_goods (GOODCODE, GOODNAME, ISSTOP) VALUES (@p0, @p0, 0), (@p1, @p1, 0)", steel, wood);
            string bsno = Bulk(web, mblno, 2), first = WebSession.Unique("TGHU", 11), second = WebSession.Unique("TGHU", 11);
            Assert.Contains("操作成功", SaveLine(web, bsno, "ctl02", "1", first, steel));
            Assert.Contains("操作成功", SaveLine(web, bsno, "ctl03", "2", second, wood));
            // Re-saving the first row with a non-numeric count must be refused with the count
            // error text, and the checks below show the first line still stored with count 1 and
            // its goods.
            Assert.Contains("箱量含有不符合的字符", SaveLine(web, bsno, "ctl02", "x1", first, steel));
            Assert.Equal(steel, WebSession.Scalar("SELECT GOODSNAME FROM op_ctn WHERE BSNO = @p0 AND CNTRNO = @p1 AND CTNNUM = 1", bsno, first));
            Assert.Equal(wood, WebSession.Scalar("SELECT GOODSNAME FROM op_ctn WHERE BSNO = @p0 AND CNTRNO = @p1 AND CTNNUM = 2", bsno, second));

            string edit = "BrinolorInfo/Opsean.aspx?handle=edit&id=" + bsno, page = web.Get(edit);
            Assert.Contains(second, page);
            // The second container's row prefix is taken from the rendered input that holds its
            // number rather than assumed to be ctl03, and is then used to target that row's
            // lbDelete.
            string line = Regex.Match(Regex.Match(page, "<input[^>]*value=\"" + second + "\"[^>]*>").Value, "gridviewContainer\\$(ctl\\d+)\\$").Groups[1].Value;
            Assert.Contains("删除成功", web.PostBack(edit, page, "gridviewContainer$" + line + "$lbDelete", new Dictionary<string, string>()));
            // Scalar returns the one remaining row, so the only CNTRNO left for the business must
            // be the first one.
            Assert.Equal(first, WebSession.Scalar("SELECT CNTRNO FROM op_ctn WHERE BSNO = @p0", bsno));

            // the list's Excel sheet: the bill's values under their titles
            const string List = "BrinolorInfo/sea_base_info.aspx";
            var form = new Dictionary<string, string>();
            // The Excel export is posted directly through HttpClient to get raw bytes, so the
            // page's hidden fields are copied by hand; the pattern only matches inputs whose type,
            // name and value attributes come in that order.
            foreach (Match m in Regex.Matches(web.Get(List), "<input[^>]*type=\"hidden\"[^>]*name=\"([^\"]+)\"[^>]*value=\"([^\"]*)\""))
                form[m.Groups[1].Value] = System.Net.WebUtility.HtmlDecode(m.Groups[2].Value);
            form["txt_allsearch"] = mblno; form["img_btnexcel.x"] = "1"; form["img_btnexcel.y"] = "1";
            // Blocks on Result both for the post and for reading the body.
            byte[] sheet = web.Client.PostAsync(List, new FormUrlEncodedContent(form)).Result.Content.ReadAsByteArrayAsync().Result;
            var rows = new HSSFWorkbook(new System.IO.MemoryStream(sheet)).GetSheetAt(0);
            // cell finds the column whose header text in row 0 equals title and reads row r there;
            // if the title heads column 3, cell(1, title) returns row 1's fourth cell, and First
            // throws when no header matches.
            Func<int, string, string> cell = (r, title) => Convert.ToString(rows.GetRow(r).GetCell(Enumerable.Range(0, rows.GetRow(0).LastCellNum).First(c => rows.GetRow(0).GetCell(c).ToString() == title)));
            // Row 1 is the first data row, and the search on the unique mblno leaves this business
            // there.
            Assert.Equal(Convert.ToString(WebSession.Scalar("SELECT CUSTNO FROM op_brinolor WHERE BSNO = @p0", bsno)), cell(1, "委托编号"));
            Assert.Equal(mblno, cell(1, "运单号"));
            Assert.Equal("青岛发货人", cell(1, "发货人"));
            Assert.Equal("东京收货人", cell(1, "收货人"));
            Assert.Equal("V55", cell(1, "航次"));
        }

        [Fact]
        public void ADeliveryLetterIsMadeForAContainerThatHasALoadingLetterAndIsListedWithIt()
        {
            var web = WebSession.Admin();
            string mblno = WebSession.Unique("D55"), cntrno = WebSession.Unique("DLVU", 11), other = WebSession.Unique("DLVU", 11);
            string bsno = Bulk(web, mblno, 2);
            // Goods are left empty because only the container numbers matter here.
            SaveLine(web, bsno, "ctl02", "1", cntrno, "");
            SaveLine(web, bsno, "ctl03", "1", other, "");
            // CTN_ID of the first container, whose truck records are checked below.
            string ctn = (string)WebSession.Scalar("SELECT CTN_ID FROM op_ctn WHERE BSNO = @p0 AND CNTRNO = @p1", bsno, cntrno);
            Assert.Contains("rel=\"opener\"", web.Get("BrinolorInfo/OpLetterTruckList.aspx"));

            // both containers loaded on one letter, each on a dispatch record of its own; then the one delivered
            const string List = "BrinolorInfo/BrinolorCtnList.aspx?handdle=addItem";
            // The loading pass searches by bill number and the delivery pass by the first
            // container's number. Both rows are ticked, and each record's TRUCKNO is set to the
            // pass name so the queries below can tell loading records from delivery ones.
            foreach (var kind in new[] { "rad_loadGood", "rad_sendGood" })
            {
                string search = kind == "rad_loadGood" ? mblno : cntrno;
                string found = web.PostBack(List, web.Get(List), "", new Dictionary<string, string> { { "goods", kind }, { "txt_allsearch", search }, { "imgbtn_search.x", "1" }, { "imgbtn_search.y", "1" } });
                Assert.Contains(cntrno, found);
                web.PostBack(List, found, "", new Dictionary<string, string> { { "goods", kind }, { "txt_allsearch", search }, { "gridview_ctnlist$ctl02$checkItems", "on" }, { "gridview_ctnlist$ctl03$checkItems", "on" },
                    { "gridview_ctnlist$ctl02$txt_TRUCKNO", kind }, { "gridview_ctnlist$ctl03$txt_TRUCKNO", kind }, { "img_MakeLetterTruck.x", "1" }, { "img_MakeLetterTruck.y", "1" } });
            }
            // The business's TEAMTYPE 0 records must fall under two distinct gid values, one per
            // container.
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(DISTINCT T.gid) FROM op_ctn_truck T JOIN op_ctn C ON C.CTN_ID = T.CTN_ID WHERE C.BSNO = @p0 AND T.TEAMTYPE = 0", bsno)));
            // LE_ID of the first container's delivery record, which has TEAMTYPE 1.
            string letter = (string)WebSession.Scalar("SELECT LE_ID FROM op_ctn_truck WHERE CTN_ID = @p0 AND TEAMTYPE = 1 AND TRUCKNO = 'rad_sendGood'", ctn);
            // The same container's loading record exists and carries a letter other than the
            // delivery one.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_ctn_truck WHERE CTN_ID = @p0 AND TEAMTYPE = 0 AND TRUCKNO = 'rad_loadGood' AND LE_ID <> @p1", ctn, letter)));
            // The delivery letter row names only this container in CTNS.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_letter_truck WHERE LE_ID = @p0 AND TEAMTYPE = 1 AND BSNO = @p1 AND CTNS = @p2", letter, bsno, cntrno)));

            const string Letters = "BrinolorInfo/OpLetterTruckList.aspx";
            // check_send together with the business number narrows the letter list, which shows
            // the letter as a link followed by its BSNO cell.
            string listed = web.PostBack(Letters, web.Get(Letters), "", new Dictionary<string, string> { { "check_send", "on" }, { "txtmoresearch", bsno }, { "img_btnsearch.x", "1" }, { "img_btnsearch.y", "1" } });
            Assert.Contains(">" + letter + "</a></td><td>" + bsno + "</td>", listed);
            Assert.Contains("<td>" + cntrno + "</td>", listed);
        }

        [Fact]
        public void AnOutBillOfNoBusinessBillLoadsNoFees()
        {
            var web = WebSession.Admin();
            string alone = WebSession.Unique("无业务出库");
            // StockLot and OutBill come from ImportAndWarehouseScreensTests; OutBill's result is
            // used as the outgid that opens the edit page.
            ImportAndWarehouseScreensTests.StockLot(alone);
            string page = web.Get("ZenmerioFee/WmsOutEdit.aspx?handle=edit&outgid=" + ImportAndWarehouseScreensTests.OutBill(web, alone, ""));
            // h_bsno renders empty, and the page script returns before loading fees whenever the
            // page is not in edit mode or h_bsno is empty.
            Assert.Contains("id=\"h_bsno\" type=\"hidden\" value=\"\"", page);
            Assert.Contains("if (v(\"h_Handle\") !== \"edit\" || !v(\"h_bsno\")) return;", page);
        }

        [Fact]
        public void TheBoxListsShowTheBoxOwnerAndFindItsBoxes()
        {
            var web = WebSession.Admin();
            // Seven digits from a GUID hash: a hash of -123456789 gives 123456789 % 10000000 =
            // 3456789, so cntrno is TBOX3456789.
            string owner = WebSession.Unique("C"), name = WebSession.Unique("船东"), cntrno = "TBOX" + (Math.Abs(Guid.NewGuid().GetHashCode()) % 10000000).ToString("D7");
            // A carrier client is inserted so its code can be chosen as owner; the grid and report
            // show its SHORTNAME, not the code.
            WebSession.Execute("INSERT INTO info_client (GID, CODENAME, SHORTNAME, ISCARRIER, ISSTOP) VALUES (@p0, @p1, @p2, 1, 0)", Guid.NewGuid().ToString(), owner, name);
            const string Edit = "box/BoxEdit.aspx?handle=add";
            Assert.Contains("已保存成功", web.PostBack(Edit, web.Get(Edit), "", new Dictionary<string, string> { { "cntrno", cntrno }, { "CntrOwner", owner }, { "Cntype", "20GP" }, { "CnSource", "自有" },
                { "Status", "1" }, { "ddlPORT", "" }, { "tbREMARK", "" }, { "Rent_endtime", DateTime.Today.AddDays(5).ToString("yyyy-MM-dd") }, { "ibsave.x", "1" }, { "ibsave.y", "1" } }));
            // The xz filter takes the owner's name, and the grid row lists the container number
            // followed by the owner name.
            Assert.Contains("\"" + cntrno + "\",\"" + name + "\"", web.Data("box/BoxGridSource.aspx?handle=list&cur_page=1&show_page=30&xz=" + Uri.EscapeDataString(name)));
            // These two statements leave every sys_remind row with deadline1 '30' before the
            // report is read, inserting a row only when the table is empty.
            WebSession.Execute("UPDATE sys_remind SET deadline1 = '30'");
            WebSession.Execute("INSERT INTO sys_remind (deadline1, deadline2) SELECT '30', '10' WHERE NOT EXISTS (SELECT 1 FROM sys_remind)");
            Assert.Contains("<td>" + cntrno + "</td><td>" + name + "</td>", web.Get("box/boxReport3.aspx"));
        }
    }
}
