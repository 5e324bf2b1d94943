using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>CommonPayApplicationAudit's Pass the audit calls a page function that no property of
    /// the button (or its form) hides, and the post it makes (h_audit 1) passes the user's step of the application.
    /// grid.js's showApplication, which empties the fees, is script alone: no server-side test.</summary>
    public class PayApplicationAuditPassTests
    {
        // A pay-application flow (type 2) of one step audited by admin; 付费申请选费's Choose all and Apply, DoApplication's Post;
        // then the audit screen as 申请审核's Audit opens it, posted as its Pass the audit does
        [Fact]
        public void APassedAuditFinishesTheStep()
        {
            var web = WebSession.Admin();
            string flow = Guid.NewGuid().ToString(), customer = WebSession.Unique("九二甲"), bsno = WebSession.Unique("BS"), cache = WebSession.Unique("i92a"), fee = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO workflow (GID, NAME, DESCRIPTION, TYPE, ISDEFAULT, ISDELETE, COMPANYID) VALUES (@p0, @p1, @p1, 2, 1, 0, 'C0000000-0000-0000-0000-000000000001')", flow, cache);
            WebSession.Execute("INSERT INTO workflow_step (GID, NAME, STEPNO, GROUPID, AUDITOR, NEXTGROUP, ISLAST, WORKFLOWID) VALUES (@p0, N'审核', 1, 1, 'U0000000-0000-0000-0000-000000000001', '0', 1, @p1)", Guid.NewGuid().ToString(), flow);
            try
            {
                WebSession.Execute("INSERT INTO op_seae (BSNO, CUSTOMERNAME, MBLNO, HBLNO, OP) VALUES (@p0, @p1, @p2, @p2, N'管理员')", bsno, customer, "M" + bsno);
                WebSession.Execute("INSERT INTO ch_fee (GID, BSNO, FEETYPE, FEENAME, CUSTOMERNAME, CURRENCY, AMOUNT, EXCHANGERATE, SETTLEMENT, ORDERAMOUNT, FEESTATUS) VALUES (@p0, @p1, 2, N'海运费', @p2, 'RMB', 70, 1, 0, 0, 0)", fee, bsno, customer);
                string cached = "Settlements/SettlementGridSourceApp.aspx?do=paysettleapp&ordercachename=" + cache + "o&bsnocachename=" + cache + "b&totalcachename=" + cache + "t&postsession=" + cache + "p";
                Assert.Contains("\"state\":1", web.Data(cached + "&handle=cacheorder&op=check&search=" + Uri.EscapeDataString("{\"cus\":\"" + customer + "\"}")));
                Assert.Equal("1", web.Data(cached + "&handle=postpaysettle"));
                string url = "Settlements/DoApplication.aspx?obj=" + cache + "p&currency=1&uex=0&rex=0&mod=&oplb=op_seae";
                Assert.Contains("申请提交成功", web.PostBack(url, web.Get(url), "", new Dictionary<string, string> { { "h_enter", "2" }, { "sel_settlemode", "3" } }));
                string app = (string)WebSession.Scalar("SELECT BILLNO FROM ch_fee_do WHERE FEEID = @p0", fee);
                url = "Settlements/CommonPayApplicationAudit.aspx?id=" + WebSession.Scalar("SELECT GID FROM ch_fee_payapplication WHERE BILLNO = @p0", app) + "&billno=" + app + "&oplb=op_Seae&mod=";
                string page = web.Get(url), call = Regex.Match(page, "value=\"Pass the audit\" onclick=\"(\\w+)\\(\\)\"").Groups[1].Value;
                // an inline handler finds the button's and the form's own members before the page's functions
                Assert.DoesNotContain(call, new[] { "", "accept", "alt", "click", "focus", "blur", "select", "form", "name", "value", "type", "submit", "reset", "action", "method", "target" });
                Assert.Matches("function " + call + "\\(\\) \\{\\s+document.getElementById\\(\"h_audit\"\\).value = \"1\";", page);
                Assert.Contains("审批完成", web.PostBack(url, page, "", new Dictionary<string, string> { { "h_audit", "1" } }));
                Assert.Equal(true, WebSession.Scalar("SELECT ISFINISH FROM workflow_do WHERE BILLNO = @p0 AND WORKFLOWID = @p1 AND AUDITTIME IS NOT NULL", app, flow));
            }
            finally
            {
                WebSession.Execute("DELETE FROM workflow_step WHERE WORKFLOWID = @p0", flow);
                WebSession.Execute("DELETE FROM workflow WHERE GID = @p0", flow);
            }
        }
    }
}
