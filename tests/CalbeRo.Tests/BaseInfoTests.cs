/*
 * Checks the sea import base-info page and its fee grid. A business and its fees are inserted
 * straight into the database, then read back through an admin WebSession. The grid source answers
 * handle getfee with one page of rows of a fee type and getfeepage with the page count. Receivable
 * (type 1) and payable (type 2) fees are listed apart and paged by cur_page and show_page.
 */
using System;
using Xunit;

namespace CalbeRo.Tests
{
    public class BaseInfoTests
    {
        private const string Grid = "BaseInfo/OpZenmerioBaseInfoGridSource.aspx";

        /// <summary>
        /// Writes one fee of quantity 1 whose unit price and amount both equal amount, in USD at
        /// rate 6.5 with FEESTATUS 1; type picks the receivable (1) or payable (2) list.
        /// </summary>
        private static void AddFee(string gid, string bsno, int type, string name, decimal amount, string date)
        {
            WebSession.Execute("INSERT INTO ch_fee (GID, BSNO, FEETYPE, FEENAME, CUSTOMERNAME, UNITPRICE, QUANTITY, AMOUNT, CURRENCY, EXCHANGERATE, FEESTATUS, ENTEROPERATOR, ENTERDATE) "
                + "VALUES (@p0, @p1, @p2, @p3, N'青岛客户', @p4, 1, @p4, 'USD', 6.5, 1, 'U0000000-0000-0000-0000-000000000001', @p5)", gid, bsno, type, name, amount, date);
        }

        [Fact]
        public void SeaImportBaseInfoShowsTheBusinessAndListsItsReceivableAndPayableFees()
        {
            var web = WebSession.Admin();
            Assert.Contains("ZenmerioInfo/SeaImportList.aspx", web.Get("Default.aspx"));
            Assert.Contains("sel_customer", web.Get("ZenmerioInfo/SeaImportList.aspx"));
            string bsno = WebSession.Unique("BS"), recv = Guid.NewGuid().ToString(), pay = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO op_zenmerio (BSNO, CUSTNO, CUSTOMERNAME, PORTDISCHARGE, VESSEL, VOYNO, KGS, NETWEIGHT, SALE, CNTRTOTAL) VALUES (@p0, @p1, N'青岛客户', 'QINGDAO', 'COSCO ASIA', 'V01', 1000, 900, N'张三', '1x40HQ')", bsno, "C" + bsno);
            AddFee(recv, bsno, 1, "海运费", 200m, "2026-01-02");
            AddFee(pay, bsno, 2, "码头费", 80m, "2026-01-03");

            string page = web.Get("BaseInfo/OpZenmerioBaseInfo.aspx?handle=view&bsno=" + bsno);
            Assert.Contains("id=\"dvCustnoVal\">C" + bsno + "<", page);
            Assert.Contains("id=\"dvVesselVal\">COSCO ASIA<", page);
            // KGS 1000 is shown with four decimals, as 1000.0000.
            Assert.Contains("id=\"dvKGSVal\">1000.0000<", page);

            string fees = web.Data(Grid + "?handle=getfee&feetype=1&cur_page=1&show_page=30&bsno=" + bsno);
            // The reply begins with the row id and a first cell "0"; FEESTATUS 1 is shown as the
            // status text, and amount 200 and rate 6.5 appear as 200.0000 and 6.5000.
            Assert.StartsWith("{rows:[{id:\"" + recv + "\",data:[\"0\",\"录入状态\",\"海运费\",\"青岛客户\",", fees);
            Assert.Contains("\"200.0000\",\"USD\",\"6.5000\"", fees);
            Assert.DoesNotContain(pay, fees);
            Assert.Contains("{id:\"" + pay + "\",data:[\"0\",\"录入状态\",\"码头费\"", web.Data(Grid + "?handle=getfee&feetype=2&cur_page=1&show_page=30&bsno=" + bsno));
            // One receivable fee at 30 per page gives a page count of 1.
            Assert.Equal("1", web.Data(Grid + "?handle=getfeepage&feetype=1&show_page=30&bsno=" + bsno));
        }

        [Fact]
        public void SecondPageOfReceivableFeesHoldsTheNextFee()
        {
            var web = WebSession.Admin();
            string bsno = WebSession.Unique("BS"), first = Guid.NewGuid().ToString(), second = Guid.NewGuid().ToString(), third = Guid.NewGuid().ToString();
            AddFee(first, bsno, 1, "海运费", 100m, "2026-01-02");
            AddFee(second, bsno, 1, "订舱费", 200m, "2026-01-03");
            AddFee(third, bsno, 1, "港杂费", 300m, "2026-01-04");
            // The fees are entered on rising dates and shown one per page, so page 1 must hold the
            // first and page 2 the second.
            Assert.Contains(first, web.Data(Grid + "?handle=getfee&feetype=1&cur_page=1&show_page=1&bsno=" + bsno));
            Assert.Contains(second, web.Data(Grid + "?handle=getfee&feetype=1&cur_page=2&show_page=1&bsno=" + bsno));
        }
    }
}
