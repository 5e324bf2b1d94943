/*
 * Exercises the attribute-type grid and the announcement pages by posting their forms back through
 * an admin session and reading the grid sources and the database. The announcement tests insert or
 * create their own rows, identified by GID, and delete those rows at the end.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>The attribute types and the announcements: what their pages' script reaches and no other test does.</summary>
    public class AttributeTypesAndAnnouncementsTests
    {
        [Fact]
        public void AttributeTypesAreListedAndCounted()
        {
            var web = WebSession.Admin();
            // The add form is fetched first so the postback can send its page state back with the
            // typed fields.
            string name = WebSession.Unique("atype"), form = web.Get("Attributes/AttributeTypeEdit.aspx?handle=add");
            web.PostBack("Attributes/AttributeTypeEdit.aspx?handle=add", form, "", new Dictionary<string, string> {
                { "btn_enter", "enter" }, { "txt_name", name }, { "txt_description", "类型" }, { "txt_sort", "1" } });
            string list = web.Data("Attributes/AttributeGridSource.aspx?handle=attrtype");
            // A new type's grid row carries its name, its description and the admin's display name
            // as creator.
            Assert.Matches("data:\\[\"0\",\"" + name + "\",\"类型\",\"管理员\"", list);
            // The page-count source must report the same number as there are rows in the list.
            Assert.Equal(Regex.Matches(list, "\\{id:").Count.ToString(), web.Data("Attributes/AttributeGridSource.aspx?handle=attrtypepage"));
        }

        [Fact]
        public void AnAnnouncementSavedInItsTabAfterAnotherWasOpenedChangesOnlyItself()
        {
            var web = WebSession.Admin();
            string first = Guid.NewGuid().ToString(), second = Guid.NewGuid().ToString(), text = WebSession.Unique("改");
            foreach (string gid in new[] { first, second })
                WebSession.Execute("INSERT INTO sys_announce (GID, DESCRIPTION, ANNOUNCECONTENT, CREATETIME, ISDELETE, ISISSUE, TYPE) VALUES (@p0, N'原文', N'正文', GETDATE(), 0, 0, 1)", gid);
            string tab1 = "Message/SysAnnounceInfo.aspx?handle=edit&id=" + first, form1 = web.Get(tab1);
            // Opening a second announcement in the same session between the first one's form and
            // its postback must not redirect the save.
            web.Get("Message/SysAnnounceInfo.aspx?handle=edit&id=" + second);   // a second tab of the same session
            web.PostBack(tab1, form1, "", new Dictionary<string, string> { { "hdEnter", "1" }, { "rblTYPE", "1" }, { "tbDESCRIPTION", text }, { "tbANNOUNCECONTENT", "正文" } });
            // "text/原文" means only the first announcement took the new description and the second
            // kept its own.
            Assert.Equal(text + "/原文", WebSession.Scalar("SELECT (SELECT DESCRIPTION FROM sys_announce WHERE GID = @p0) + '/' + (SELECT DESCRIPTION FROM sys_announce WHERE GID = @p1)", first, second));
            WebSession.Execute("DELETE FROM sys_announce WHERE GID IN (@p0, @p1)", first, second);
        }

        [Fact]
        public void AnnouncementsWrittenOnTheFormArePublishedTogetherAndReadInTurn()
        {
            var web = WebSession.Admin();
            var gids = new List<string>();
            foreach (string text in new[] { WebSession.Unique("先"), WebSession.Unique("后") })
            {
                string form = web.Get("Message/SysAnnounceInfo.aspx?handle=add");
                // The form issues its own GID in the hidden hdGid field. That GID is kept to find
                // the row after the save.
                gids.Add(Regex.Match(form, "id=\"hdGid\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value);
                web.PostBack("Message/SysAnnounceInfo.aspx?handle=add", form, "", new Dictionary<string, string> {
                    { "hdEnter", "1" }, { "rblTYPE", "1" }, { "tbDESCRIPTION", text }, { "tbANNOUNCECONTENT", "正文" }, { "tbBEGINTIME", "2026-01-01" }, { "tbENDTIME", "2099-12-31" } });
            }
            // both get their creation time, so the reader steps from the newer to the older one
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM sys_announce WHERE GID IN (@p0, @p1) AND CREATETIME IS NOT NULL", gids[0], gids[1])));
            string list = web.Get("Message/SysAnnounceList.aspx");
            // Both announcements are published in one submit, their GIDs joined by a comma.
            Assert.Contains("操作成功", web.PostBack("Message/SysAnnounceList.aspx", list, "btSubmit", new Dictionary<string, string> {
                { "hdISISSUEGID", gids[0] + "," + gids[1] }, { "isISISSUEGID", "1" } }));
            Func<string, string, int> count = (handle, gid) => int.Parse(web.Data("Message/SysAnnounceClientGridSource.aspx?handle=" + handle + "&id=" + gid));
            // The two counts come out one apart in opposite directions for the two announcements,
            // which holds when they sit next to each other in creation order.
            Assert.Equal(count("getmessagecount2", gids[0]) + 1, count("getmessagecount2", gids[1]));
            Assert.Equal(count("getmessagecount", gids[1]) + 1, count("getmessagecount", gids[0]));
            WebSession.Execute("DELETE FROM sys_announce WHERE GID IN (@p0, @p1)", gids[0], gids[1]);
        }
    }
}
