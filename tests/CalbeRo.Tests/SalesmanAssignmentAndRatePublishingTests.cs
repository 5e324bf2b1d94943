/*
 * Two checks against the running site as admin: a client row is assigned to the salesman the
 * picker offers, after which deleting it is refused. A carrier rate whose ETD is text is
 * published, and the text is copied as it stands into the price query table under the rate's GID.
 */
using System;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>A client assigned to the seeded salesman, and a carrier rate whose sailing day is text published.</summary>
    public class SalesmanAssignmentAndRatePublishingTests
    {
        [Fact]
        public void ClientIsAssignedToTheSeededSalesman()
        {
            var web = WebSession.Admin();
            string gid = Guid.NewGuid().ToString(), name = WebSession.Unique("assign");
            // A fresh GID and unique name make this client the only row the setassign and isdel
            // calls touch.
            WebSession.Execute("INSERT INTO crm_info_client (GID, ISJHCU, CODENAME, SHORTNAME, DESCRIPTION, OPNAME, OPTIME) VALUES (@p0, 1, @p1, @p1, @p1, N'管理员', GETDATE())", gid, name);

            // the assignment's picker offers the company's salesman, and the assigned client is no longer deleted
            Assert.Contains("<option value=\"sale1\">sale1 | 销售一</option>", web.Data("CRM/CRMClientAssignListGridSource.aspx?handle=issaleman&mask=%25&pos=0"));
            // An empty answer from setassign counts as success here; the next line confirms it by
            // reading the SALE column back.
            Assert.Equal("", web.Data("CRM/CRMClientAssignListGridSource.aspx?handle=setassign&sale=" + Uri.EscapeDataString("销售一") + "&gids=" + gid));
            Assert.Equal("销售一", WebSession.Scalar("SELECT SALE FROM crm_info_client WHERE GID = @p0", gid));
            // isdel returns the refusal text instead of deleting, because SALE is now set.
            Assert.Equal("有已经分配销售的客户，不允许删除！", web.Data("CRM/CRMClientListGridSource.aspx?handle=isdel&gids=" + gid));
        }

        [Fact]
        public void RateWhoseSailingDayIsTextIsPublished()
        {
            var web = WebSession.Admin();
            string gid = Guid.NewGuid().ToString();
            // ETD holds a weekday in words, not a date, and LOCKFLAG and ISISSUE start at 0, so
            // the publish step must accept a non-date sailing day.
            WebSession.Execute("INSERT INTO crm_price_carrier (GID, TYPE, LOCKFLAG, ISISSUE, CARRIER, ETD, TT) VALUES (@p0, 'FCL', 0, 0, 'MSK', N'周五', '30')", gid);

            // isISSUE=1 publishes the rate; an empty answer means no error, and the following
            // query finds the copied row by LINKGID and TYPE.
            Assert.Equal("", web.Data("FeeCodes/CrmPriceCarrierListAdapter.aspx?handle=btIssue&isISSUE=1&hdISSUEGID=" + gid));
            Assert.Equal("周五", WebSession.Scalar("SELECT ETD FROM eb_pricequery WHERE LINKGID = @p0 AND TYPE = 'FCL'", gid));
        }
    }
}
