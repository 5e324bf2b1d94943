using System;
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>Issue 56: the ledger's seeded chart of accounts, MsOpApplyService, the bills' sub-lists and new records.</summary>
    public class I56Tests
    {
        // The seeded chart (db/346): the voucher's account picker lists its detailed accounts of the books' year,
        // and a voucher of two lines on them is saved
        [Fact]
        public void ALedgerVoucherOfTwoLinesIsSavedOnTheSeededChart()
        {
            var job = new MvcJob("MvcShipping/MsCwVouchersGl");
            GroupHTests.FinanceSet(job);
            Assert.Contains("\"ACCIDNAME\":\"1002-银行存款\"", job.Web.Post("CommMng/BasicDataRef/GetCwAccitemsGl", new Dictionary<string, string> { { "condition", "ACCID='1002'" } }));
            string vkno = WebSession.Unique("记", 5);
            string saved = job.Call("SaveEdit", "opstatus", "add", "data", "{\"ORDNO\":\"*\",\"VOUNO\":\"1\",\"VKNO\":\"" + vkno + "\",\"VOUDATE\":\"2024-04-15\",\"ATTACHS\":1}",
                "body", "[{\"GID\":\"*\",\"EXPLAN\":\"收运费\",\"ACCID\":\"1002\",\"ACCALL\":\"银行存款\",\"AMTDR\":600,\"AMTCR\":0,\"DC\":\"借\",\"FCYNO\":\"RMB\"},"
                + "{\"GID\":\"*\",\"EXPLAN\":\"收运费\",\"ACCID\":\"6001\",\"ACCALL\":\"主营业务收入\",\"AMTDR\":0,\"AMTCR\":600,\"DC\":\"贷\",\"FCYNO\":\"RMB\"}]", "DelBody", "[]");
            Assert.Contains("\"Success\": true", saved);
            string ordno = System.Text.RegularExpressions.Regex.Match(saved, "\"ORDNO\": \"(VOU\\w+)\"").Groups[1].Value;
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM cw_vouitems_gl WHERE ORDNO = @p0 AND ACCID IN ('1002', '6001')", ordno)));
        }
    }
}
