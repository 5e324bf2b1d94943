/*
 * Exercises the import receipt screen and its grid data page. Receipts builds the JSON that the
 * recvContainer field takes, holding one receipt whose id, state and courier vary. An id of 0 adds
 * a row, and a real id edits that row. The first test adds, lists, edits, recovers, changes,
 * deletes and relists one receipt, checking the database or the grid output after each step. The
 * second test expects a post of two receipts to save neither when one has an invalid date. The
 * third test calls the screen with no business id.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    public class ZenmerioInfoTests
    {
        /// <summary>
        /// Its read parameter picks the answer: list returns XML rows, recover returns a
        /// comma-joined record, and delete returns a count.
        /// </summary>
        private const string Grid = "ZenmerioInfo/ImportReceiptListGridSource.aspx";

        /// <summary>
        /// ImportReceiptList1 carries the id, 4 the state and 7 the courier; the other fields stay
        /// fixed so the grid's expected cells are known.
        /// </summary>
        private static string Receipts(string id, string state, string trancer)
        {
            return "{\"$type\":\"CalbeRo.Models.JsonImportReceiptListGroupEntity, CalbeRo\",\"JsonImportReceiptListEntities\":[{\"$type\":\"CalbeRo.Models.JsonImportReceiptListEntity, CalbeRo\","
                + "\"ImportReceiptList1\":" + id + ",\"ImportReceiptList2\":\"正本提单\",\"ImportReceiptList3\":\"RN1\",\"ImportReceiptList4\":\"" + state + "\",\"ImportReceiptList5\":\"2026-01-05\","
                + "\"ImportReceiptList6\":\"2026-01-08\",\"ImportReceiptList7\":\"" + trancer + "\",\"ImportReceiptList8\":\"SF100\",\"ImportReceiptList9\":\"加急\",\"ImportReceiptList10\":\"\",\"ImportReceiptList11\":\"\"}]}";
        }

        [Fact]
        public void ImportReceiptScreenAddsEditsListsAndDeletesAReceipt()
        {
            var web = WebSession.Admin();
            string bsno = WebSession.Unique("IR"), path = "ZenmerioInfo/ImportReceiptList.aspx?id=" + bsno;
            web.PostBack(path, web.Get(path), "", new Dictionary<string, string> { { "recvContainer", Receipts("0", "已收", "顺丰") } });
            // The post sent id 0, so the new row's id is read back by BSNO, and every later edit
            // and grid call keys on it.
            string id = Convert.ToString(WebSession.Scalar("SELECT id FROM Import_Receipt WHERE BSNO = @p0", bsno));

            // The grid shows dates as year/month/day without zero padding, and the last cell
            // checked is the operator, 管理员.
            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"UTF-8\"?><rows><row id=\"" + id + "\"><cell>正本提单</cell><cell>RN1</cell><cell>已收</cell><cell>2026/1/5</cell><cell>2026/1/8</cell>"
                + "<cell>顺丰</cell><cell>SF100</cell><cell>加急</cell><cell>管理员</cell>", web.Data(Grid + "?read=list&showcount=30&BSNO=" + bsno));

            // Posting again with the real id edits the row in place rather than adding a second
            // one.
            web.PostBack(path, web.Get(path), "", new Dictionary<string, string> { { "recvContainer", Receipts(id, "已寄", "EMS") } });
            Assert.StartsWith(id + ",正本提单,RN1,已寄,", web.Data(Grid + "?read=recover&gid=" + id));
            Assert.Equal("EMS", WebSession.Scalar("SELECT trancer FROM Import_Receipt WHERE id = @p0", int.Parse(id)));

            // its send date cleared and a remark with angle brackets: the date is emptied and the remark listed as text
            web.PostBack(path, web.Get(path), "", new Dictionary<string, string> { { "recvContainer", Receipts(id, "已寄", "EMS").Replace("2026-01-05", "").Replace("加急", "<急>") } });
            // The table stores the remark raw, with its brackets, and stores the cleared date as
            // NULL.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM Import_Receipt WHERE id = @p0 AND Send_date IS NULL AND remark = N'<急>'", int.Parse(id))));
            // The grid escapes the brackets as &lt; and &gt; and shows the missing date as an
            // empty cell.
            Assert.Contains("<cell></cell><cell>2026/1/8</cell><cell>EMS</cell><cell>SF100</cell><cell>&lt;急&gt;</cell>", web.Data(Grid + "?read=list&showcount=30&BSNO=" + bsno));

            Assert.Equal("1", web.Data(Grid + "?read=delete&gid=" + id));
            // Once the only receipt is deleted, listing the business answers -3 instead of XML.
            Assert.Equal("-3", web.Data(Grid + "?read=list&showcount=30&BSNO=" + bsno));
        }

        // two receipts sent together, the second with a date no calendar has: neither is kept
        [Fact]
        public void ReceiptsSentTogetherAreNotHalfSavedWhenOneHasABadDate()
        {
            var web = WebSession.Admin();
            string bsno = WebSession.Unique("IR"), path = "ZenmerioInfo/ImportReceiptList.aspx?id=" + bsno;
            string good = Receipts("0", "已收", "顺丰"), bad = Receipts("0", "已收", "EMS").Replace("2026-01-05", "2026-02-30");
            // The good JSON loses its closing ]}, and the bad JSON is appended after a comma from
            // its first object onward, giving one array of two receipts.
            string both = good.Substring(0, good.Length - 2) + "," + bad.Substring(bad.IndexOf("[{") + 1);
            // Record.Exception swallows anything the postback throws, so only what reached the
            // table is judged.
            Record.Exception(() => web.PostBack(path, web.Get(path), "", new Dictionary<string, string> { { "recvContainer", both } }));
            // Zero rows for this BSNO means the valid first receipt was not kept either.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM Import_Receipt WHERE BSNO = @p0", bsno)));
        }

        [Fact]
        public void ReceiptScreenWithoutABusinessAnswersMinusOne()
        {
            // With no id query parameter, the screen answers -1.
            Assert.Equal("-1", WebSession.Admin().Data("ZenmerioInfo/ImportReceiptList.aspx"));
        }
    }
}
