/*
 * Exercises the invoice-book grid page with an admin session. It creates a book from a number
 * range, lists books and their invoices, pages a customer search, refuses a duplicate invoice code
 * and validates ranges. The page answers with object literals whose keys are unquoted, so answers
 * are compared as text. Some tests also read or change ch_fee_invoicebooks directly to set up or
 * confirm state.
 */
using System;
using Xunit;

namespace CalbeRo.Tests
{
    public class InvoiceTests
    {
        private const string Grid = "Invoice/InvoiceBookGridSource.aspx";

        /// <summary>
        /// Builds the post parameter for createinvoice by plain concatenation. The description,
        /// creator, company and type are fixed, and the whole object is escaped for the query
        /// string. Values are not JSON-escaped, so callers pass names, codes and numbers with no
        /// quotes or backslashes.
        /// </summary>
        private static string Post(string name, string code, string start, string end)
        {
            return Uri.EscapeDataString("{\"name\":\"" + name + "\",\"desp\":\"增值税发票\",\"creator\":\"U0000000-0000-0000-0000-000000000001\",\"code\":\"" + code
                + "\",\"start\":\"" + start + "\",\"end\":\"" + end + "\",\"comp\":\"C0000000-0000-0000-0000-000000000001\",\"type\":\"1\"}");
        }

        [Fact]
        public void InvoiceBookScreenCreatesListsAndDeletesABook()
        {
            var web = WebSession.Admin();
            Assert.Contains("Invoice/InvoiceBookEdit.aspx", web.Get("Default.aspx"));
            Assert.Contains("txt_startnum", web.Get("Invoice/InvoiceBookEdit.aspx"));
            string name = WebSession.Unique("book"), code = WebSession.Unique("IC");
            // An empty bookid asks for a new book. The server chooses the id, so a regex pulls it
            // out of the answer.
            string created = web.Data(Grid + "?handle=createinvoice&bookid=&post=" + Post(name, code, "00100", "00103"));
            string book = System.Text.RegularExpressions.Regex.Match(created, "bookid:\"([^\"]+)\"").Groups[1].Value;
            // Comparing the whole answer once the id is known checks the result code 1 and the
            // exact shape of the reply together.
            Assert.Equal("{result:[{result:1,bookid:\"" + book + "\"}]}", created);

            // The row keeps the range as sent, leading zeros and all, and shows a count of 4,
            // because 00100 through 00103 inclusive is four numbers.
            Assert.Contains("{id:\"" + book + "\",data:[\"0\",\"" + name + "\",\"增值税发票\",\"" + code + "\",\"00100\",\"00103\",\"4\",\"0\",\"0\",\"管理员\"", web.Data(Grid + "?handle=booklist&cur_page=1&show_page=100"));
            string items = web.Data(Grid + "?handle=itemlist&bookid=" + book + "&cur_page=1&show_page=30");
            // Every invoice is one row opening with {id:, so this range gives exactly four rows,
            // and the last holds 00103.
            Assert.Equal(4, System.Text.RegularExpressions.Regex.Matches(items, "\\{id:").Count);
            Assert.Contains("data:[\"0\",\"00103\",\"0\",\"0\",\"0\"", items);

            Assert.Equal("1", web.Data(Grid + "?handle=deletebook&bookid=" + book));
            Assert.DoesNotContain(book, web.Data(Grid + "?handle=booklist&cur_page=1&show_page=100"));
        }

        [Fact]
        public void ASearchedBookListsSecondPageHoldsTheNextBook()
        {
            var web = WebSession.Admin();
            string cus = WebSession.Unique("cus");
            // The mask keeps the hash between 0 and 67108863. Times 8 plus 10000000, itself a
            // multiple of 8, gives a start aligned to a block of eight, at most 546870904, which
            // fits an int. The four books use number to number+7, two numbers each; the third, for
            // example, uses number+4 and number+5.
            int number = 10000000 + (Guid.NewGuid().GetHashCode() & 0x3FFFFFF) * 8; // invoice numbers no other book holds
            string[] books = new string[4];
            for (int i = 0; i < 4; i++)
            {
                string created = web.Data(Grid + "?handle=createinvoice&bookid=&post=" + Post(WebSession.Unique("book"), WebSession.Unique("IC"), (number + 2 * i).ToString(), (number + 2 * i + 1).ToString()));
                books[i] = System.Text.RegularExpressions.Regex.Match(created, "bookid:\"([^\"]+)\"").Groups[1].Value;
                // The three searched books share the customer name and get creation times on three
                // consecutive past days. That fixes their order: the third is newest and the first
                // is oldest.
                if (i < 3) // the fourth, newest, is not searched for
                    WebSession.Execute("UPDATE ch_fee_invoicebooks SET CUSTOMERNAME = @p0, CREATETIME = @p1 WHERE GID = @p2", cus, new DateTime(2001, 1, 1 + i), books[i]);
            }
            // newest first, a book a page: the second page holds the middle one of the three searched for
            Assert.StartsWith("{rows:[{id:\"" + books[1] + "\"", web.Data(Grid + "?handle=booklist&cur_page=2&show_page=1&search=" + Uri.EscapeDataString("{\"cus\":\"" + cus + "\"}")));
            // Cleanup runs only when every assertion passed; a failure leaves the four books in
            // the table.
            foreach (string book in books)
                web.Data(Grid + "?handle=deletebook&bookid=" + book);
        }

        [Fact]
        public void ABookWhoseInvoiceCodeIsTakenIsNotCreated()
        {
            var web = WebSession.Admin();
            string code = WebSession.Unique("DC");
            web.Data(Grid + "?handle=createinvoice&bookid=&post=" + Post("first", code, "0001", "0002"));
            // The second book reuses the first one's code with another range. It gets -3 and an
            // empty bookid, and the count shows no row was added. The first book is left in place.
            Assert.Equal("{result:[{result:-3,bookid:\"\"}]}", web.Data(Grid + "?handle=createinvoice&bookid=&post=" + Post("second", code, "0005", "0006")));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee_invoicebooks WHERE INVOICECODE = @p0", code)));
        }

        [Fact]
        public void InvoiceNumberRangesAreCheckedAgainstTheBookSize()
        {
            var web = WebSession.Admin();
            Assert.Equal("1", web.Data(Grid + "?handle=validinvoice&startnum=00101&endnum=00102"));
            // 00101 to 01200 spans 1100 numbers and gets -1. The range 1001 to 3000 below spans
            // 2000 four-digit numbers and gets -4 instead. By contrast, 00101 to 00102 was
            // accepted with 1.
            Assert.Equal("-1", web.Data(Grid + "?handle=validinvoice&startnum=00101&endnum=01200"));
            // An end below the start is answered -2.
            Assert.Equal("-2", web.Data(Grid + "?handle=validinvoice&startnum=00101&endnum=00100"));
            // When totalnum is given it must match the range: 00101 to 00110 is 10 numbers against
            // 5, so -3.
            Assert.Equal("-3", web.Data(Grid + "?handle=validinvoice&startnum=00101&endnum=00110&totalnum=5"));
            Assert.Equal("-4", web.Data(Grid + "?handle=validinvoice&startnum=1001&endnum=3000"));
        }
    }
}
