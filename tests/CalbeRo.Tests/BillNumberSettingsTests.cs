using System;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>The bill number settings (MsSysBillNoSet): the seeded bill types that they offer, the company's own rules.</summary>
    public class BillNumberSettingsTests
    {
        [Fact]
        public void BillNumberSettingsListTheSeededBillTypesToChooseFrom()
        {
            var job = new MvcJob("MvcShipping/MsSysBillNoSet");
            string answer = job.Call("GetBillTypeDataList", "condition", "", "sort", "");
            Assert.Contains("\"BillName\": \"海运出口\"", answer);
            Assert.Contains("\"NoLength\": 12", answer);
        }

        // Index and Edit: a search for two rules (an OR) keeps to the user's company, so the other company's rule, whose name
        // sorts first, is neither listed nor read as the record
        [Fact]
        public void ASearchForTwoRulesKeepsToTheUsersCompany()
        {
            var job = new MvcJob("MvcShipping/MsSysBillNoSet");
            string other = WebSession.Unique("A规则"), own = WebSession.Unique("B规则");
            WebSession.Execute("INSERT INTO sys_billno_set (GID, COMPANYID, OPLBNAME, RULEBLNO, RULEDATETYPE, BILLTYPE, ISEDIT) VALUES (@p0, 'C0000000-0000-0000-0308-000000000001', @p1, '', N'业务日期', '0101', 0)", Guid.NewGuid().ToString(), other);
            WebSession.Execute("INSERT INTO sys_billno_set (GID, COMPANYID, OPLBNAME, RULEBLNO, RULEDATETYPE, BILLTYPE, ISEDIT) VALUES (@p0, 'C0000000-0000-0000-0000-000000000001', @p1, '', N'业务日期', '0101', 0)", Guid.NewGuid().ToString(), own);
            string condition = "OPLBNAME='" + own + "' or OPLBNAME='" + other + "'";
            string list = job.Call("GetDataList", "condition", condition, "sort", "");
            Assert.Contains(own, list);
            Assert.DoesNotContain(other, list);
            Assert.Contains("\"OPLBNAME\": \"" + own + "\"", job.Call("GetData", "handle", "edit", "condition", condition));
        }
    }
}
