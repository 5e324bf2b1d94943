/*
 * Tests the receivable settlement grid source. Each test inserts a settlement straight into the
 * database, sometimes with a fee and a fee_do row that share its bill number, and then calls the
 * grid's settlelist, settlelistpage and cancelrecvsettle handles over an admin web session. Bill
 * numbers come from WebSession.Unique, so rows left by other runs never match the search.
 */
using System;
using Xunit;

namespace CalbeRo.Tests
{
    public class SettlementsTests
    {
        private const string Grid = "Settlements/SettlementGridSource.aspx";

        /// <summary>
        /// Inserts one undeleted settlement under a fresh GID, with fixed amounts and the admin as
        /// settling user. It returns the GID so a test can match it against the grid row's id.
        /// </summary>
        private static string AddSettlement(string billno)
        {
            string gid = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO ch_fee_settlement (GID, BILLNO, BILLSTATUS, SETTLEMODE, CUSTOMERNAME, SETTLETYPE, AMOUNTUSD, AMOUNTRMB, SETTLEUSER, SETTLETIME, REMARK, ISDELETE) "
                + "VALUES (@p0, @p1, 1, 2, N'青岛客户', 3, 0, 300, 'U0000000-0000-0000-0000-000000000001', '2026-03-02', N'海运费结算', 0)", gid, billno);
            return gid;
        }

        [Fact]
        public void RecvSettlementListShowsABillAndItsCancelRollsBackTheFee()
        {
            var web = WebSession.Admin();
            Assert.Contains("Settlements/Settlement.aspx", web.Get("Default.aspx"));
            Assert.Contains("txt_billno", web.Get("Settlements/Settlement.aspx"));
            string billno = WebSession.Unique("CR"), fee = Guid.NewGuid().ToString();
            string gid = AddSettlement(billno);
            WebSession.Execute("INSERT INTO ch_fee (GID, BSNO, FEETYPE, FEENAME, AMOUNT, SETTLEMENT, FEESTATUS) VALUES (@p0, @p1, 1, N'海运费', 300, 300, 0)", fee, billno);
            WebSession.Execute("INSERT INTO ch_fee_do (GID, BILLNO, FEEID, AMOUNT) VALUES (@p0, @p1, @p2, 300)", Guid.NewGuid().ToString(), billno, fee);

            // The search filter is a JSON object holding the bill number under "no". It is escaped
            // so that it travels as a single query parameter.
            string search = "&search=" + Uri.EscapeDataString("{\"no\":\"" + billno + "\"}");
            // Exactly one row is expected. The stored codes come back as text labels, the user id
            // as the user's name, and amounts with four decimals, so 300 shows as 300.0000.
            Assert.Equal("{rows:[{id:\"" + gid + "\",data:[\"0\",\"" + billno + "\",\"锁定\",\"自由\",\"青岛客户\",\"电汇\",\"0.0000\",\"300.0000\",\"管理员\",\"2026-3-2 0:00:00\",\"海运费结算\"]}]}",
                web.Data(Grid + "?handle=settlelist&cur_page=1&show_page=30" + search));
            Assert.Equal("1", web.Data(Grid + "?handle=settlelistpage&show_page=30" + search));

            // Cancelling answers 1, resets the linked fee's SETTLEMENT from 300 to 0, and takes
            // the bill out of the list.
            Assert.Equal("1", web.Data(Grid + "?handle=cancelrecvsettle&billno=" + billno));
            Assert.Equal(0m, Convert.ToDecimal(WebSession.Scalar("SELECT SETTLEMENT FROM ch_fee WHERE GID = @p0", fee)));
            Assert.Equal("{rows:[]}", web.Data(Grid + "?handle=settlelist&cur_page=1&show_page=30" + search));
        }

        [Fact]
        public void ACancelledOrUnknownBillIsNotCancelledAgain()
        {
            var web = WebSession.Admin();
            string billno = WebSession.Unique("CR");
            AddSettlement(billno);
            web.Data(Grid + "?handle=cancelrecvsettle&billno=" + billno);
            // The first cancel has already run, so a second one answers -3. A bill number that was
            // never inserted answers -4.
            Assert.Equal("-3", web.Data(Grid + "?handle=cancelrecvsettle&billno=" + billno));
            Assert.Equal("-4", web.Data(Grid + "?handle=cancelrecvsettle&billno=NONE" + billno));
        }
    }
}
