/*
 * Drives the cheque-book grid source over HTTP with a signed-in session and checks what it stores.
 * One test creates a book through handle=createCheque with a URL-escaped JSON post, reads its GID
 * back by cheque code, then expects the book in booklist and each of its cheques in itemlist.
 * Another stores a comma in the description and a quote and backslash in the name, then reads the
 * list back. The third asks validCheque about four number ranges. Every request goes to the same
 * grid path, and the handle parameter picks what it does.
 */
using System;
using Xunit;

namespace CalbeRo.Tests
{
    public class ChequeTests
    {
        /// <summary>
        /// Every request in this class goes to this one grid source. The handle query parameter
        /// picks the action: createCheque, booklist, itemlist or validCheque.
        /// </summary>
        private const string Grid = "cheque/ChequeBooksGridSource.aspx";

        [Fact]
        public void ChequeBookScreenCreatesAndListsABookWithItsCheques()
        {
            // Default.aspx must link the info screen, and that screen must render its txt_code
            // field before anything is posted. A missing menu entry therefore fails here rather
            // than at the save.
            var web = WebSession.Admin();
            Assert.Contains("cheque/ChequeBooksInfo.aspx", web.Get("Default.aspx"));
            Assert.Contains("txt_code", web.Get("cheque/ChequeBooksInfo.aspx"));
            // Name and code come from Unique, and the book is later found by that code alone.
            string name = WebSession.Unique("chq"), code = WebSession.Unique("CQ");
            // The JSON is concatenated by hand and then URL-escaped as a whole. Start and end stay
            // text with their leading zero, and the list below expects 0500 and 0502 back
            // unchanged.
            string post = Uri.EscapeDataString("{\"name\":\"" + name + "\",\"desp\":\"现金支票\",\"type\":\"1\",\"code\":\"" + code + "\",\"start\":\"0500\",\"end\":\"0502\","
                + "\"comp\":\"C0000000-0000-0000-0000-000000000001\",\"creator\":\"U0000000-0000-0000-0000-000000000001\",\"CURRENCY\":\"RMB\"}");
            Assert.Equal("{\"result\":[{\"result\":1}]}", web.Data(Grid + "?handle=createCheque&post=" + post));

            // createCheque answers only a result flag, so the new book's GID is read back through
            // its cheque code.
            string book = Convert.ToString(WebSession.Scalar("SELECT GID FROM ch_fee_chequebooks WHERE CHEQUECODE = @p0", code));
            // The book row's count column is 3: cheques 0500 through 0502, both ends included. The
            // creator is shown by name rather than by the creator id that was posted.
            Assert.Contains("{id:\"" + book + "\",data:[\"0\",\"" + name + "\",\"现金支票\",\"" + code + "\",\"0500\",\"0502\",\"3\",\"0\",\"0\",\"管理员\"", web.Data(Grid + "?handle=booklist&cur_page=1&show_page=100"));
            string items = web.Data(Grid + "?handle=itemlist&bookid=" + book + "&cur_page=1&show_page=30");
            // Counting the "{id:" markers counts the item rows: 0500, 0501 and 0502 give 3. The
            // middle one keeps its four-digit form.
            Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(items, "\\{id:").Count);
            Assert.Contains("data:[\"0\",\"0501\",", items);
        }

        [Fact]
        public void ABookWithACommaInItsDescriptionIsCreatedAndAQuotedNameStillLists()
        {
            var web = WebSession.Admin();
            string name = WebSession.Unique("chq"), code = WebSession.Unique("CQ");
            // start lies in 100000..899999, and a zero is put in front of it. For example, start
            // 123456 gives the range 0123456 to 0123457, which is two cheques outside the 0500
            // range of the first test.
            int start = 100000 + Math.Abs(Guid.NewGuid().GetHashCode()) % 800000;   // cheque numbers are unique across books
            string post = Uri.EscapeDataString("{\"name\":\"" + name + "\",\"desp\":\"现金, 支票\",\"type\":\"1\",\"code\":\"" + code + "\",\"start\":\"0" + start + "\",\"end\":\"0" + (start + 1) + "\","
                + "\"comp\":\"C0000000-0000-0000-0000-000000000001\",\"creator\":\"U0000000-0000-0000-0000-000000000001\",\"CURRENCY\":\"RMB\"}");
            Assert.Equal("{\"result\":[{\"result\":1}]}", web.Data(Grid + "?handle=createCheque&post=" + post));
            // The comma has to survive the save into DESCRIPTION unchanged.
            Assert.Equal("现金, 支票", WebSession.Scalar("SELECT DESCRIPTION FROM ch_fee_chequebooks WHERE CHEQUECODE = @p0", code));
            // The name is changed directly in the table, adding a double quote and a backslash
            // that the create form never sent.
            WebSession.Execute("UPDATE ch_fee_chequebooks SET NAME = @p1 WHERE CHEQUECODE = @p0", code, name + " \"A\\B\"");
            // The list must show the quote as &quot; and the backslash doubled, while the comma in
            // the description stays inside its own cell.
            Assert.Contains("\"" + name + " &quot;A\\\\B&quot;\",\"现金, 支票\",", web.Data(Grid + "?handle=booklist&cur_page=1&show_page=100"));
        }

        [Fact]
        public void ChequeNumberRangesAreChecked()
        {
            var web = WebSession.Admin();
            // validCheque answers a code as plain text and creates nothing. 0500..0502 gives 1, a
            // start after its end gives -2, and the two other ranges shown give -1 and -4.
            Assert.Equal("1", web.Data(Grid + "?handle=validCheque&startnum=0500&endnum=0502"));
            Assert.Equal("-1", web.Data(Grid + "?handle=validCheque&startnum=0500&endnum=1502"));
            Assert.Equal("-2", web.Data(Grid + "?handle=validCheque&startnum=0502&endnum=0500"));
            Assert.Equal("-4", web.Data(Grid + "?handle=validCheque&startnum=1&endnum=3000"));
        }
    }
}
