using System;
using System.Text.RegularExpressions;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>Group D: settlements, applications, invoices, accounts, vouchers and cheques.</summary>
    public class GroupDTests
    {
        private const string Admin = "U0000000-0000-0000-0000-000000000001";

        private static string Search(string json)
        {
            return "&search=" + Uri.EscapeDataString(json);
        }

        /// <summary>Opens a screen from the main menu as a user does and returns its page.</summary>
        private static string Open(WebSession web, string screen)
        {
            Assert.Contains(screen, web.Get("Default.aspx"));
            return web.Get(screen);
        }

        private static string AddSettlement(string billno, string remark)
        {
            string gid = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO ch_fee_settlement (GID, BILLNO, BILLSTATUS, SETTLEMODE, CUSTOMERNAME, SETTLETYPE, AMOUNTUSD, AMOUNTRMB, SETTLEUSER, SETTLETIME, REMARK, ISDELETE) "
                + "VALUES (@p0, @p1, 1, 2, N'青岛船代', 3, 0, 200, @p2, '2026-04-01', @p3, 0)", gid, billno, Admin, remark);
            return gid;
        }

        private static string AddFee(string bsno, int feetype, decimal amount, decimal settled)
        {
            string fee = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO ch_fee (GID, BSNO, FEETYPE, FEENAME, CUSTOMERNAME, CURRENCY, AMOUNT, SETTLEMENT, FEESTATUS) VALUES (@p0, @p1, @p2, N'海运费', N'青岛船代', 'RMB', @p3, @p4, @p5)",
                fee, bsno, feetype, amount, settled, settled == 0 ? 0 : 9);
            return fee;
        }

        // Settlements/PaySettlement.aspx with its grid source RecvSettlementGridSource.aspx
        [Fact]
        public void PaySettlementListFindsABillAndItsCancelGivesTheFeeBack()
        {
            var web = WebSession.Admin();
            Assert.Contains("RecvSettlementGridSource.aspx?handle=paysettlelist", Open(web, "Settlements/PaySettlement.aspx"));
            string billno = WebSession.Unique("CRP"), gid = AddSettlement(billno, N("付费结算"));
            string fee = AddFee(billno, 2, 200, 200);
            WebSession.Execute("INSERT INTO ch_fee_do (GID, BILLNO, FEEID, AMOUNT, DOAMOUNT, CATEGORY) VALUES (@p0, @p1, @p2, 200, 200, 8)", Guid.NewGuid().ToString(), billno, fee);

            string grid = "Settlements/RecvSettlementGridSource.aspx?handle=paysettlelist&cur_page=1&show_page=30" + Search("{\"no\":\"" + billno + "\"}");
            Assert.Equal("{rows:[{id:\"" + gid + "\",data:[\"0\",\"" + billno + "\",\"锁定\",\"自由\",\"青岛船代\",\"电汇\",\"\",\"\",\"0.0000\",\"200.0000\",\"管理员\",\"04/01/2026 00:00:00\",\"付费结算\"]}]}", web.Data(grid));
            Assert.Equal("1", web.Data("Settlements/RecvSettlementGridSource.aspx?handle=paysettlelistpage&show_page=30" + Search("{\"no\":\"" + billno + "\",\"amount1\":\"100\",\"amount2\":\"300\"}")));
            Assert.Equal("0", web.Data("Settlements/RecvSettlementGridSource.aspx?handle=paysettlelistpage&show_page=30" + Search("{\"no\":\"" + billno + "\",\"amount1\":\"300\"}")));

            Assert.Equal("1", web.Data("Settlements/RecvSettlementGridSource.aspx?handle=cancelpaysettle&paysettleid=" + gid));
            Assert.Equal(0m, Convert.ToDecimal(WebSession.Scalar("SELECT SETTLEMENT FROM ch_fee WHERE GID = @p0", fee)));
            Assert.Equal("{rows:[]}", web.Data(grid));
        }

        private static string N(string s) { return s; }
    }
}
