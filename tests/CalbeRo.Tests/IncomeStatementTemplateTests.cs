/*
 * Checks that an audited month's vouchers feed the income statement template for that month. Two
 * profit-and-loss accounts are inserted directly, and two vouchers moving 600 and 200 from cost to
 * income are saved and audited through the vouchers job. The RptCwPL job then recounts the
 * template for 2024-05 twice: the first recount gives the month its lines so each can be linked to
 * an account, and the second works out the balances read back with Line.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>The statements' seeded templates: the income statement (RptCwPL) of a month worked out from its audited vouchers.</summary>
    public class IncomeStatementTemplateTests
    {
        /// <summary>
        /// Inserts a detailed, enabled ledger account tagged as profit and loss. The fresh GID it
        /// returns is what the template's SaveEdit takes as ACCNAME, not the account code.
        /// </summary>
        static string Account(string accid, string name, string dc)
        {
            string gid = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO cw_accitems_gl (GID, ACCID, ACCNAME, DETAILED, DC, [YEAR], [MONTH], ISENABLE, ISDELETE, PACCGID, ACCATTRIBUTE) VALUES (@p0, @p1, @p2, 1, @p3, '2024', '01', 1, 0, 'SY', N'损益')", gid, accid, name, dc);
            return gid;
        }

        /// <summary>
        /// Saves a balanced two-line voucher, with the debit line and credit line both for the
        /// amount, and then audits it. The "*" values leave the order number and line GIDs for the
        /// save to fill in.
        /// </summary>
        static void AuditedVoucher(MvcJob job, string day, string debit, string credit, decimal amount)
        {
            string saved = job.Call("SaveEdit", "opstatus", "add", "data", "{\"ORDNO\":\"*\",\"VOUNO\":\"1\",\"VKNO\":\"" + WebSession.Unique("记", 5) + "\",\"VOUDATE\":\"" + day + "\",\"ATTACHS\":1}",
                "body", "[{\"GID\":\"*\",\"EXPLAN\":\"运费\",\"ACCID\":\"" + debit + "\",\"ACCALL\":\"" + debit + "\",\"AMTDR\":" + amount + ",\"AMTCR\":0,\"DC\":\"借\",\"FCYNO\":\"RMB\"},"
                + "{\"GID\":\"*\",\"EXPLAN\":\"运费\",\"ACCID\":\"" + credit + "\",\"ACCALL\":\"" + credit + "\",\"AMTDR\":0,\"AMTCR\":" + amount + ",\"DC\":\"贷\",\"FCYNO\":\"RMB\"}]", "DelBody", "[]");
            // Takes the VOU order number from the save's reply. If the reply does not match, this
            // is an empty string and the audit assertion below fails.
            string ordno = System.Text.RegularExpressions.Regex.Match(saved, "\"ORDNO\": \"(VOU\\w+)\"").Groups[1].Value;
            Assert.Contains("成功：1条", job.Call("setISCHECKED", "gids", ordno, "iTYPE", "1", "iOK", "0", "iSkip", "0"));
        }

        static decimal Line(int linenum)
        {
            // QTYBLC of one line of the month's income statement. Convert.ToDecimal turns a
            // missing row, which comes back as null, into 0.
            return Convert.ToDecimal(WebSession.Scalar("SELECT QTYBLC FROM cw_PL_template WHERE TEMPLATE = N'利润表' AND ACCDATE = '2024-05' AND LINENUM = @p0", linenum));
        }

        [Fact]
        public void TheSeededIncomeStatementSubtractsTheCostFromTheIncomeOfTheMonth()
        {
            var job = new MvcJob("MvcShipping/MsCwVouchersGl");
            FinanceScreensTests.FinanceSet(job);
            string income = WebSession.Unique("6001", 12), cost = WebSession.Unique("6401", 12);
            string incomeGid = Account(income, "主营业务收入", "贷"), costGid = Account(cost, "主营业务成本", "借");
            AuditedVoucher(job, "2024-05-06", cost, income, 600);
            AuditedVoucher(job, "2024-05-07", cost, income, 200);

            // the month takes the template's lines (db/330_ledger_statement_templates.sql's 2024-01); each line gets its account on Edit
            var pl = new MvcJob("MvcShipping/RptCwPL");
            // The month has no lines until this first recount, so the GID lookups below depend on
            // it.
            Assert.Contains("操作成功", pl.Call("GetRecount", "TEMPLATE", "利润表", "ACCDATE", "2024-05"));
            foreach (var link in new[] { new[] { "1", incomeGid }, new[] { "2", costGid } })
            {
                object line = WebSession.Scalar("SELECT GID FROM cw_PL_template WHERE TEMPLATE = N'利润表' AND ACCDATE = '2024-05' AND LINENUM = @p0", Convert.ToInt32(link[0]));
                Assert.Contains("\"Success\": true", pl.Call("SaveEdit", "data", "{\"ACCNAME\":\"" + link[1] + "\",\"OPERATORS\":\"+\"}", "LINKGID", Convert.ToString(line), "ACCDATE", "2024-05"));
            }
            Assert.Contains("操作成功", pl.Call("GetRecount", "TEMPLATE", "利润表", "ACCDATE", "2024-05"));
            Assert.Contains("二、主营业务利润", pl.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "TEMPLATE", "利润表", "ACCDATE", "2024-05"));
            Assert.True(Line(1) >= 800m);
            Assert.Equal(Line(1) - Line(2) - Line(3), Line(4));
            Assert.Equal(Line(4), Line(15));
        }
    }
}
