/*
 * Drives the message screen and its service page with the admin session. A message inserted
 * straight into sys_message is listed, counted, read, filtered and deleted. The user's
 * notification settings are saved and deleted, and the list must page only the signed-in user's
 * messages. Expected numbers come from the database just before the calls, so other rows in the
 * table do not upset them.
 */
using System;
using Xunit;

namespace CalbeRo.Tests
{
    public class MessageTests
    {
        /// <summary>
        /// The seeded admin's user id: the receiver of the inserted messages and the key of the
        /// settings row.
        /// </summary>
        private const string Admin = "U0000000-0000-0000-0000-000000000001";

        [Fact]
        public void MessageScreenListsCountsReadsAndDeletesAMessage()
        {
            var web = WebSession.Admin();
            Assert.Contains("mygrid_container_message", web.Get("Message/Message.aspx"));
            string gid = Guid.NewGuid().ToString(), text = WebSession.Unique("msg");
            WebSession.Execute("INSERT INTO sys_message (GID, NAME, DESCRIPTION, CREATETIME, ISREAD, READCOUNT, MESSAGECONTENT, RECEIVER, TYPE) VALUES (@p0, 'test', N'审核通知', GETDATE(), 0, 0, @p1, @p2, 1)",
                gid, text, Admin);
            // Counted after the insert with the filter the screen's totals are checked against; a
            // null ISDELETE counts as not deleted.
            int unread = Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM sys_message WHERE RECEIVER = @p0 AND ISREAD = 0 AND ISNULL(ISDELETE,0) <> 1", Admin));

            Assert.Contains("{id:\"" + gid + "\",data:[\"0\",\"审核通知\"", web.Data("Message/MessageService.aspx?handle=messagelist"));
            // The trailing comma keeps an expected unread count of, say, 1 from matching a reply
            // of 12.
            Assert.Contains("\"unread\":" + unread + ",", web.Data("Message/MessageService.aspx?handle=messagetotal"));

            Assert.Equal("1", web.Data("Message/MessageService.aspx?handle=setread&id=" + gid));
            Assert.Contains("\"isread\":1", web.Data("Message/MessageService.aspx?handle=getmessageinfo&id=" + gid));
            // Marking the message read lowers the unread total by exactly one.
            Assert.Contains("\"unread\":" + (unread - 1) + ",", web.Data("Message/MessageService.aspx?handle=messagetotal"));
            // the list's read filter: 1 unread only, 2 read only
            Assert.DoesNotContain(gid, web.Data("Message/MessageService.aspx?handle=messagelist&search=" + Uri.EscapeDataString("{\"read\":\"1\"}")));
            Assert.Contains(gid, web.Data("Message/MessageService.aspx?handle=messagelist&search=" + Uri.EscapeDataString("{\"read\":\"2\"}")));

            Assert.Equal("1", web.Data("Message/MessageService.aspx?handle=deletemessage&id=" + gid));
            Assert.DoesNotContain(gid, web.Data("Message/MessageService.aspx?handle=messagelist"));
        }

        [Fact]
        public void MessageSettingSavesTheIntervalAndKindsThenDeletes()
        {
            var web = WebSession.Admin();
            web.Get("Message/MessageSetting.aspx");
            Assert.Equal("1", web.Data("Message/MessageService.aspx?handle=saveuserset&times=5&issys=1&isapp=0&isaudit=1"));
            // A second save for the same user replaces the first: the count below finds one row,
            // holding the second call's values.
            Assert.Equal("1", web.Data("Message/MessageService.aspx?handle=saveuserset&times=7&issys=0&isapp=1&isaudit=0"));
            Assert.Contains("\"interval\":7}", web.Data("Message/MessageService.aspx?handle=messagetotal"));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM user_message_setting WHERE USERID = @p0 AND MESSAGEINTERVAL = 7 AND ISREADSYS = 0 AND ISREADAPPLY = 1 AND ISREADAUDIT = 0", Admin)));

            Assert.Equal("1", web.Data("Message/MessageService.aspx?handle=deleteuserset"));
            // With the settings row deleted, the total reports an interval of 0; the closing brace
            // pins the exact value.
            Assert.Contains("\"interval\":0}", web.Data("Message/MessageService.aspx?handle=messagetotal"));
        }

        [Fact]
        public void MessageListsSecondPageHoldsTheUsersOwnSecondMessage()
        {
            var web = WebSession.Admin();
            string other = Guid.NewGuid().ToString(), first = Guid.NewGuid().ToString(), second = Guid.NewGuid().ToString();
            // Creation times sit about ninety years ahead, offset by seconds, so these four
            // outrank everything else in a newest-first list. The other user's get +4 and +3, the
            // admin's first +2 and second +1.
            string insert = "INSERT INTO sys_message (GID, NAME, DESCRIPTION, CREATETIME, ISREAD, READCOUNT, MESSAGECONTENT, RECEIVER, TYPE) VALUES (@p0, 'test', N'审核通知', DATEADD(second, @p2, DATEADD(year, 90, GETDATE())), 0, 0, N'分页', @p1, 1)";
            try
            {
                // another user's newer messages are no part of the admin's pages
                WebSession.Execute(insert, Guid.NewGuid().ToString(), other, 4);
                WebSession.Execute(insert, Guid.NewGuid().ToString(), other, 3);
                WebSession.Execute(insert, first, Admin, 2);
                WebSession.Execute(insert, second, Admin, 1);
                // Newest first at one per page, page 2 must be the admin's second message. Had the
                // other user's messages leaked in, page 2 would hold one of theirs.
                string page2 = web.Data("Message/MessageService.aspx?handle=messagelist&cur_page=2&show_page=1");
                Assert.Contains(second, page2);
                Assert.DoesNotContain(first, page2);
            }
            finally
            {
                // Matching on the content and the far-future time also removes rows left by
                // earlier failed runs.
                WebSession.Execute("DELETE FROM sys_message WHERE MESSAGECONTENT = N'分页' AND CREATETIME > DATEADD(year, 80, GETDATE())");
            }
        }
    }
}
