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
    }
}
