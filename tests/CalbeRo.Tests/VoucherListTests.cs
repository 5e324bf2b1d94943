/*
 * Checks the voucher list pages over HTTP as the seeded admin against rows written straight into
 * the database. Each test seeds its own vouchers under WebSession.Unique keys and calls the grid
 * source's handle actions (list, page, isexport, delete). It reads the answers through Data, which
 * keeps only what comes before the page's markup. The layout test instead seeds a user_setting
 * row, posts the list page back with hid_setting2 and reads the stored XML.
 */
using System;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>The voucher list (CW/CwVouchersList): what the page's own script calls and no other test does.</summary>
    public class VoucherListTests
    {
        // CW/CwVouchersList.aspx lists the vouchers from CW/CwVouchersListGridSource.aspx (the page of its
        // code-behind class), which says why an unbalanced voucher can't be exported and deletes the chosen ones
        [Fact]
        public void TheVoucherListListsChecksAndDeletesVouchers()
        {
            var web = WebSession.Admin();
            // The list page's markup must point its grid at the grid source's list action.
            Assert.Contains("CwVouchersListGridSource.aspx?handle=list", web.Get("CW/CwVouchersList.aspx"));
            string ordno = WebSession.Unique("VOU"), vouallno = WebSession.Unique("V"), source = "CW/CwVouchersListGridSource.aspx?handle=";
            // AMTDR 100 against AMTCR 90 leaves the voucher unbalanced by 10, which is what the
            // isexport call below reports by its VOUALLNO.
            WebSession.Execute("INSERT INTO cw_vouchers (ORDNO, VOUNO, VOUDATE, ACCYEAR, ACCMONTH, AMTDR, AMTCR, VOUALLNO, ISEXPORT, ISDELETE, PREPARED) "
                + "VALUES (@p0, '1', '2099-01-01', '2099', '01', 100, 90, @p1, 0, 0, N'管理员')", ordno, vouallno);

            // The row's id is the ORDNO, and its cells run from "0" and an empty cell through
            // VOUALLNO, date, year, month, VOUNO "1" and the preparer; later cells are not
            // checked.
            Assert.Contains("{id:\"" + ordno + "\",data:[\"0\",\"\",\"" + vouallno + "\",\"2099-01-01\",\"2099\",\"01\",\"1\",\"管理员\"",
                web.Data(source + "list&cur_page=1&show_page=30&strSel=all"));
            Assert.Contains(vouallno, web.Data(source + "isexport&gids=" + ordno));
            // The delete action answers with nothing at all.
            Assert.Equal("", web.Data(source + "delete&gids=" + ordno));
            // Scalar gives null here only if the row is gone from the table.
            Assert.Null(WebSession.Scalar("SELECT ORDNO FROM cw_vouchers WHERE ORDNO = @p0", ordno));
        }

        // CW/CwVouchersListGridSource.aspx: a search for either of two vouchers, one a page, lists the other one on its second page
        [Fact]
        public void TheVoucherListsSecondPageOfASearchForTwoVouchersIsTheOtherVoucher()
        {
            var web = WebSession.Admin();
            string first = WebSession.Unique("VOU"), second = WebSession.Unique("VOU"), vouallno = WebSession.Unique("V"), source = "CW/CwVouchersListGridSource.aspx?handle=";
            const string voucher = "INSERT INTO cw_vouchers (ORDNO, VOUNO, VOUDATE, ACCYEAR, ACCMONTH, AMTDR, AMTCR, VOUALLNO, ISEXPORT, ISDELETE, PREPARED) "
                + "VALUES (@p0, '1', '2099-01-01', '2099', '01', 100, 100, @p1, 0, 0, N'管理员')";
            WebSession.Execute(voucher, first, vouallno + "B");
            WebSession.Execute(voucher, second, vouallno + "A");
            try
            {
                // The SQL fragment is escaped so that its quotes, spaces and '=' survive the query
                // string as strSel.
                string search = Uri.EscapeDataString(" and VOUALLNO = '" + vouallno + "A' or VOUALLNO = '" + vouallno + "B'");
                // The page action answers "2" for this search of the two seeded vouchers.
                Assert.Equal("2", web.Data(source + "page&strSel=" + search));
                // The voucher ending in B comes on page 1 ahead of the one ending in A, so the
                // list is not ordered by VOUALLNO ascending.
                Assert.StartsWith("{rows:[{id:\"" + first + "\",", web.Data(source + "list&cur_page=1&show_page=1&strSel=" + search));
                Assert.StartsWith("{rows:[{id:\"" + second + "\",", web.Data(source + "list&cur_page=2&show_page=1&strSel=" + search));
            }
            finally
            {
                // Both vouchers are removed even when an assertion above failed.
                WebSession.Execute("DELETE FROM cw_vouchers WHERE ORDNO IN (@p0, @p1)", first, second);
            }
        }

        // CW/CwVouchersList.aspx: the voucher lines' saved layout, posted again (hid_setting2) without its visibility, keeps it
        [Fact]
        public void TheVoucherLinesLayoutKeepsItsVisibilityWhenSavedAgain()
        {
            const string admin = "U0000000-0000-0000-0000-000000000001", list = "CW/CwVouchersList.aspx";
            // The posted column has a width of 90 in col5 where the seeded XML has 80, and it
            // carries no visible flag of its own.
            const string layout = "{\"$type\":\"CalbeRo.Models.JsonColumnGroupEntity, CalbeRo\",\"ShowCount\":20,\"JsonColumnEntities\":["
                + "{\"$type\":\"CalbeRo.Models.JsonColumnEntity, CalbeRo\",\"col1\":\"1\",\"col2\":\"EXPLAN\",\"col3\":\"摘要\",\"col4\":0,\"col5\":90,\"col6\":-1}]}";
            // Clearing the user's TYPE 49 rows first leaves the insert below as the only one that
            // Scalar can read.
            WebSession.Execute("DELETE FROM user_setting WHERE USERID = @p0 AND TYPE = 49", admin);
            try
            {
                var web = WebSession.Admin();
                WebSession.Execute("INSERT INTO user_setting (GID, USERID, TYPE, XML) VALUES (@p0, @p1, '49', @p2)", Guid.NewGuid().ToString(), admin,
                    "<user-settings><gid>g</gid><userid>" + admin + "</userid><create-time>2026-01-01 00:00:00</create-time><columns><column><name>EXPLAN</name><description>摘要</description>"
                    + "<index>0</index><width>80</width><visible>1</visible></column></columns><group-by></group-by><page><page-default>15</page-default><page-pre>20</page-pre></page></user-settings>");
                // The page is fetched first so that the postback carries its hidden fields, with
                // an empty event target.
                web.PostBack(list, web.Get(list), "", new System.Collections.Generic.Dictionary<string, string> { { "hid_setting2", layout } });
                // The width took the posted 90 while visible kept the seeded 1.
                Assert.Contains("<width>90</width><visible>1</visible>", (string)WebSession.Scalar("SELECT XML FROM user_setting WHERE USERID = @p0 AND TYPE = 49", admin));
            }
            finally
            {
                WebSession.Execute("DELETE FROM user_setting WHERE USERID = @p0 AND TYPE = 49", admin);
            }
        }
    }
}
