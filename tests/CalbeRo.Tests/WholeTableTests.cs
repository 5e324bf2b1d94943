using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: TestCollectionOrderer("CalbeRo.Tests.WholeTablesLast", "CalbeRo.Tests")]

namespace CalbeRo.Tests
{
    /// <summary>Runs the collection "Whole tables" after every other, in xunit's own order otherwise:
    /// its jobs change whole tables that other tests read.</summary>
    public class WholeTablesLast : ITestCollectionOrderer
    {
        readonly DefaultTestCollectionOrderer standard;

        public WholeTablesLast(IMessageSink sink) { standard = new DefaultTestCollectionOrderer(); }

        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> collections)
        {
            return standard.OrderTestCollections(collections).OrderBy(c => c.DisplayName == "Whole tables" ? 1 : 0);
        }
    }

    /// <summary>The jobs that change whole tables: the start of the books, their posting, the repair page's buttons.</summary>
    [Collection("Whole tables")]
    public class WholeTableTests
    {
        // MvcShipping/MsCwDesignStartusing's start of the books (setSTARTMONTH, isSTART 1) for a month of
        // its own: the books' month is that one, the chart's accounts move into its year, and the finance
        // screens answer in it; MsCwGenlegAccitems' posting (setISENABLE) then enables the year's accounts,
        // gives each an opening row, and refuses a second posting
        [Fact]
        public void TheBooksStartInAMonthAndTheirOpeningIsPostedOnce()
        {
            var books = new MvcJob("MvcShipping/MsCwDesignStartusing");
            string latest = Convert.ToString(WebSession.Scalar("SELECT ISNULL(MAX(STARTMONTH), '2026-12') FROM cw_design_startusing"));
            string month = (int.Parse(latest.Substring(0, 4)) + 1) + "-01", year = month.Substring(0, 4);
            string account = Guid.NewGuid().ToString(), accid = WebSession.Unique("1001", 12);
            WebSession.Execute("INSERT INTO cw_accitems_gl (GID, ACCID, ACCNAME, DETAILED, DC, [YEAR], [MONTH], ISENABLE, ISDELETE, PACCGID, ACCATTRIBUTE) VALUES (@p0, @p1, N'库存现金', 1, N'借', @p2, '01', 0, 0, 'ZC', N'资产')", account, accid, year);

            Assert.Contains("操作成功", books.Call("setSTARTMONTH", "isSTART", "1", "STARTMONTH", month));
            Assert.Contains("\"STARTMONTH\": \"" + month + "\"", books.Call("GetSTARTMONTH", "STARTGID", ""));
            Assert.Contains("账套已经启用", books.Call("setSTARTMONTH", "isSTART", "1", "STARTMONTH", month));
            Assert.Contains("\"success\": true", new MvcJob("MvcShipping/MsCwCurrencyRate").Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", ""));

            var chart = new MvcJob("MvcShipping/MsCwGenlegAccitems");
            Assert.Contains("\"data\": \"" + month + "\"", chart.Call("GetSTARTMONTH", "STARTGID", ""));
            Assert.Contains("\"Success\": true", chart.Call("SaveRow", "data", "{\"GID\":\"" + account + "\",\"ACCID\":\"" + accid + "\",\"ACCNAME\":\"库存现金\",\"DC\":\"借\",\"DR\":300,\"CR\":0,\"PACCGID\":\"0\"}"));
            Assert.Contains("操作完成", chart.Call("setISENABLE", "ISENABLE", "1"));
            Assert.Equal(true, WebSession.Scalar("SELECT ISENABLE FROM cw_accitems_gl WHERE GID = @p0", account));
            Assert.Equal(300m, Convert.ToDecimal(WebSession.Scalar("SELECT AMTLASTBLC FROM cw_genleg_accitems WHERE LINKGID = @p0 AND [YEAR] = @p1 AND ISENABLE = 1", account, year)));
            Assert.Contains("数据已入账，不予以操作", chart.Call("setISENABLE", "ISENABLE", "1"));
        }

        private static string Press(string button, string text)
        {
            const string url = "Temp/SetUpdateWmsRateFEESCALE.aspx";
            var web = WebSession.Admin();
            Assert.Contains(url, web.Get("Default.aspx"));
            return web.PostBack(url, web.Get(url), "", new Dictionary<string, string> { { button, text } });
        }

        // Temp/SetUpdateWmsRateFEESCALE.aspx's 重算仓储计费天数 (Button1): a storage bill's rate tiers
        // get their end of billing (its start plus the tier's days) and their days per tier instead of
        // the cumulative days
        [Fact]
        public void StorageRateTiersGetTheirEndOfBillingAndTheirOwnDays()
        {
            string wms = Guid.NewGuid().ToString(), first = Guid.NewGuid().ToString(), second = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO wms (GID, WMSDATE, FREESTORAGEPERIOD) VALUES (@p0, '2026-03-01', 5)", wms);
            WebSession.Execute("INSERT INTO wms_rate (GID, BSNO, FEEGRADE, FEESCALE) VALUES (@p0, @p2, 1, 10), (@p1, @p2, 2, 30)", first, second, wms);
            Assert.Contains("alert('操作成功！')", Press("Button1", "重算仓储计费天数"));
            Assert.Equal(10m, Convert.ToDecimal(WebSession.Scalar("SELECT FEESCALE FROM wms_rate WHERE GID = @p0", first)));
            Assert.Equal(20m, Convert.ToDecimal(WebSession.Scalar("SELECT FEESCALE FROM wms_rate WHERE GID = @p0", second)));
            Assert.Equal(new DateTime(2026, 3, 15), WebSession.Scalar("SELECT ENDBILLINGDATE FROM wms_rate WHERE GID = @p0", first));
        }

        // The repair page's 总账科目全称 (Button3) and 凭证科目全称 (Button4): a ledger voucher's entry under a
        // sub-account gets the account's full name (parent_child, its ▁ suffix kept), and an entry of the
        // finance software's vouchers its account's name with the customer it is kept by
        [Fact]
        public void VoucherEntriesGetTheirAccountsFullNames()
        {
            string parent = Guid.NewGuid().ToString(), child = Guid.NewGuid().ToString(), accid = WebSession.Unique("6601", 12);
            string ordno = Guid.NewGuid().ToString(), entry = Guid.NewGuid().ToString(), year = "2025";
            WebSession.Execute("INSERT INTO cw_accitems_gl (GID, ACCID, ACCNAME, [YEAR], [MONTH], PACCGID) VALUES (@p0, @p1, N'销售费用', @p3, '05', 'SY'), (@p2, @p4, N'运费', @p3, '05', @p0)", parent, accid, child, year, accid + "01");
            WebSession.Execute("INSERT INTO cw_vouchers_gl (GID, ORDNO, ACCYEAR, ACCMONTH, ISDELETE) VALUES (@p0, @p0, @p1, '05', 0)", ordno, year);
            WebSession.Execute("INSERT INTO cw_vouitems_gl (GID, ORDNO, ACCID, ACCNAME, ACCALL) VALUES (@p0, @p1, @p2, N'运费', N'运费▁青岛船代')", entry, ordno, accid + "01");
            Assert.Contains("alert('操作完成！')", Press("Button3", "总账科目全称"));
            Assert.Equal("销售费用_运费▁青岛船代", WebSession.Scalar("SELECT ACCALL FROM cw_vouitems_gl WHERE GID = @p0", entry));

            string voucher = Guid.NewGuid().ToString(), item = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO cw_vouchers (ORDNO) VALUES (@p0)", voucher);
            WebSession.Execute("INSERT INTO cw_vouitems (GID, ORDNO, ACCNAME, ACCALL, CUSTOMERNAME, ISCORPACC, ISDEPTACC, ISEMPLACC, ISITEMACC) VALUES (@p0, @p1, N'应收账款', '', N'青岛船代', 1, 0, 0, 0)", item, voucher);
            Assert.Contains("alert('操作完成！')", Press("Button4", "凭证科目全称"));
            Assert.Equal("应收账款▁青岛船代", WebSession.Scalar("SELECT ACCALL FROM cw_vouitems WHERE GID = @p0", item));
        }

        // The repair page's 生成台账凭证 (Button5): each voucher number that fees carry is made again from its
        // fees through the ledger's settings (cw_design_gl: its accounts, income in full), in the year of the books' month: the voucher's
        // old entries go, and it gets the receivable and the income of its fees under its own number
        [Fact]
        public void LedgerVouchersAreMadeAgainFromTheirFees()
        {
            var rates = new MvcJob("MvcShipping/MsCwCurrencyRate");
            FinanceScreensTests.FinanceSet(rates);
            string year = System.Text.RegularExpressions.Regex.Match(rates.Call("GetACCDATE"), "\"data\": \"(\\d{4})-").Groups[1].Value;
            string ar = WebSession.Unique("1122", 12), income = WebSession.Unique("6001", 12), ap = WebSession.Unique("2202", 12), cost = WebSession.Unique("6401", 12);
            foreach (var account in new[] { new[] { ar, "应收账款", "借", "ZC" }, new[] { income, "主营业务收入", "贷", "SY" }, new[] { ap, "应付账款", "贷", "FZ" }, new[] { cost, "主营业务成本", "借", "SY" } })
                WebSession.Execute("INSERT INTO cw_accitems_gl (GID, ACCID, ACCNAME, DETAILED, DC, [YEAR], [MONTH], ISENABLE, ISDELETE, PACCGID, ISCORPACC) VALUES (NEWID(), @p0, @p1, 1, @p2, @p3, '01', 1, 0, @p4, @p5)", account[0], account[1], account[2], year, account[3], account[0] == income);
            string fee = Guid.NewGuid().ToString(), bsno = WebSession.Unique("BS"), ordno = Guid.NewGuid().ToString(), vouallno = WebSession.Unique("记");
            WebSession.Execute("INSERT INTO ch_fee (GId, BsNo, FeeType, FeeName, CustomerName, Amount, Currency, ExChangerate, VOUALLNO) VALUES (@p0, @p1, 1, N'海运费', N'青岛船代', 500, 'RMB', 1, @p2)", fee, bsno, vouallno);
            WebSession.Execute("INSERT INTO VW_FEE (GID, BSNO, FEETYPE, FEENAME, SETTLEMENTNAME, AMOUNT, CURRENCY, EXCHANGERATE, VOUALLNO) VALUES (@p0, @p1, N'收', N'海运费', N'青岛船代', 500, 'RMB', 1, @p2)", fee, bsno, vouallno);
            WebSession.Execute("INSERT INTO cw_vouchers_gl (ORDNO, VOUNO, VKNO, VOUALLNO, VOUDATE, ACCYEAR, ACCMONTH, PREPARED, ISCHECKED, ISDELETE) VALUES (@p0, '0001', N'记', @p1, @p2, @p3, '01', N'管理员', 0, 0)", ordno, vouallno, year + "-01-15", year);
            WebSession.Execute("INSERT INTO cw_vouitems_gl (GID, ORDNO, ITEMNO, ACCID, AMTDR, AMTCR, MODIFIEDTIME) VALUES (NEWID(), @p0, 1, '9999', 1, 0, @p1)", ordno, year + "-01-15");
            WebSession.Execute("UPDATE cw_design_gl SET AR = @p0, ARFC = @p0, MBINCOME = @p1, TMFCI = @p1, AP = @p2, APFC = @p2, MBSPENDING = @p3, TMSFC = @p3, TVW = N'记', AMCODE = N'全额', ISMBINCOME = 1, ISCLIENTNAME = 1", ar, income, ap, cost);
            try
            {
                Assert.Contains("alert('操作完成！')", Press("Button5", "生成台账凭证"));
            }
            finally
            {
                WebSession.Execute("UPDATE cw_design_gl SET AR = NULL, ARFC = NULL, MBINCOME = NULL, TMFCI = NULL, AP = NULL, APFC = NULL, MBSPENDING = NULL, TMSFC = NULL, TVW = NULL, AMCODE = NULL, ISMBINCOME = 0, ISCLIENTNAME = 0");
            }
            Assert.Equal(ar + ":500:0;" + income + ":0:500;", FinanceScreensTests.VoucherLines(vouallno));
            // the merged income line names its client, as its account asks
            Assert.Equal("青岛船代", WebSession.Scalar("SELECT i.CUSTOMERNAME FROM cw_vouitems_gl i JOIN cw_vouchers_gl v ON v.ORDNO = i.ORDNO WHERE v.VOUALLNO = @p0 AND i.ACCID = @p1", vouallno, income));
            Assert.Equal(vouallno, WebSession.Scalar("SELECT VOUALLNO FROM cw_vouchers_gl WHERE ORDNO = @p0", ordno));
        }
    }
}
