/*
 * Exercises the CRM client, visit and contact screens through an admin WebSession. Rows are seeded
 * straight into crm_info_client, crm_info_client_visit and info_client_contact, and the grid
 * sources' text is read back. AddClient inserts a client with fixed code, telephone and settlement
 * values whose display the tests then check. List fetches the first 50 rows of the client grid
 * with extra query text appended. The isjhcu and isdel handles answer an empty body when they act
 * and a refusal message when they do not.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    public class CRMTests
    {
        /// <summary>
        /// Returns the new GID. Every client gets CODENAME C001, so tests find their row by gid or
        /// by the unique short name.
        /// </summary>
        private static string AddClient(string shortName)
        {
            string gid = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO crm_info_client (GID, ISJHCU, CODENAME, SHORTNAME, DESCRIPTION, CHIEF, TEL, FAX, STLNAME, SALE, OPNAME, OPTIME) "
                + "VALUES (@p0, 0, 'C001', @p1, N'青岛贸易有限公司', N'张三', '86-0-0', '0532-2', '0', N'管理员', N'管理员', GETDATE())", gid, shortName);
            return gid;
        }

        /// <summary>
        /// query is appended as it stands, so it must begin with &amp;, as in "&amp;tbname=...".
        /// </summary>
        private static string List(WebSession web, string query)
        {
            return web.Data("CRM/CRMClientListGridSource.aspx?handle=list&cur_page=1&show_page=50" + query);
        }

        [Fact]
        public void ClientListShowsSearchesAppliesAndDeletesClients()
        {
            var web = WebSession.Admin();
            Assert.Contains("name=\"tbname\"", web.Get("CRM/CRMClientList.aspx"));
            string name = WebSession.Unique("青岛"), gid = AddClient(name);

            // a blank telephone of the form 86-0-0 shows empty, settlement 0 shows RMB
            Assert.Contains("{id:\"" + gid + "\",data:[\"0\",\"未转正\",\"C001\",\"" + name + "\",\"青岛贸易有限公司\",\"张三\",\"\",\"0532-2\",\"RMB\",\"管理员\",\"管理员\"", List(web, ""));
            // Searching by the unique short name puts this client in the first row.
            Assert.StartsWith("{rows:[{id:\"" + gid + "\"", List(web, "&tbname=" + Uri.EscapeDataString(name)));

            // Applying returns an empty body, after which the client is found under ddlISJHCU=1
            // and not under ddlISJHCU=0.
            Assert.Equal("", web.Data("CRM/CRMClientListGridSource.aspx?handle=isjhcu&gids=" + gid));
            Assert.Contains(gid, List(web, "&ddlISJHCU=1"));
            Assert.DoesNotContain(gid, List(web, "&ddlISJHCU=0"));

            // Deleting likewise returns an empty body and removes the row itself.
            Assert.Equal("", web.Data("CRM/CRMClientListGridSource.aspx?handle=isdel&gids=" + gid));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM crm_info_client WHERE GID = @p0", gid)));
        }

        [Fact]
        public void ClientFormAddsAClientAndSavesItsEdit()
        {
            var web = WebSession.Admin();
            // The add form is fetched and posted with its hidden code and name fields; the GID the
            // server generates begins with InfoClient.
            string code = WebSession.Unique("K"), form = web.Get("CRM/CRMClientInfo.aspx?handle=add");
            // The three phone fields 86, 532 and 8888 are joined with hyphens, which the grid
            // shows as 86-532-8888, and the fax cell after it is empty.
            string saved = web.PostBack("CRM/CRMClientInfo.aspx?handle=add", form, "", new Dictionary<string, string> {
                { "btnEnter", "save" }, { "hd_Code", code }, { "hd_Name", "测试客户有限公司" }, { "hd_ShortName", "测试客户" },
                { "txtPrincipal", "李四" }, { "txtPhone1", "86" }, { "txtPhone2", "532" }, { "txtPhone3", "8888" }, { "txtCTNNUM", "3" } });
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM crm_info_client WHERE CODENAME = @p0", code));
            Assert.StartsWith("InfoClient", gid);
            // The save response calls reloadParent with the new gid.
            Assert.Contains("reloadParent('" + gid + "')", saved);
            Assert.Contains("{id:\"" + gid + "\",data:[\"0\",\"未转正\",\"" + code + "\",\"测试客户\",\"测试客户有限公司\",\"李四\",\"86-532-8888\",\"\"", List(web, ""));

            string edit = "CRM/CRMClientInfo.aspx?handle=edit&id=" + gid;
            // The edit posts only the required code and names plus the changed principal field,
            // which is stored as CHIEF.
            web.PostBack(edit, web.Get(edit), "", new Dictionary<string, string> {
                { "btnEnter", "save" }, { "hd_Code", code }, { "hd_Name", "测试客户有限公司" }, { "hd_ShortName", "测试客户" }, { "txtPrincipal", "王五" } });
            Assert.Equal("王五", WebSession.Scalar("SELECT CHIEF FROM crm_info_client WHERE GID = @p0", gid));
        }

        [Fact]
        public void VisitListShowsSearchesAndDeletesVisits()
        {
            var web = WebSession.Admin();
            web.Get("CRM/CRMClientVisitList.aspx");
            string gid = Guid.NewGuid().ToString(), name = WebSession.Unique("拜访");
            // The visit is inserted with a time of day, but the grid shows only the date part of
            // VISITDATE and NEXTDATE.
            WebSession.Execute("INSERT INTO crm_info_client_visit (GID, CLIENTGID, SHORTNAME, CONTACTNAME, SALE, VISITWAY, VISITDATE, VISITCONTENT, NEXTACTION, NEXTDATE, NEXTCONTENT) "
                + "VALUES (@p0, @p1, @p2, N'张三', N'管理员', N'电话', '2026-12-01 09:30', N'报价', N'回访', '2026-12-20', N'签约')", gid, Guid.NewGuid().ToString(), name);

            string row = "{id:\"" + gid + "\",data:[\"0\",\"" + name + "\",\"张三\",\"管理员\",\"电话\",\"2026-12-01\",\"报价\",\"回访\",\"2026-12-20\",\"签约\",]}";
            Assert.Contains(row, web.Data("CRM/CRMClientVisitListGridSource.aspx?handle=list&cur_page=1&show_page=500"));
            // With the unique name filter, the response is exactly this one row wrapped in rows.
            Assert.Equal("{rows:[" + row + "]}", web.Data("CRM/CRMClientVisitListGridSource.aspx?handle=list&cur_page=1&show_page=30&tbname=" + Uri.EscapeDataString(name)));

            Assert.Equal("", web.Data("CRM/CRMClientVisitListGridSource.aspx?handle=isdel&gids=" + gid));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM crm_info_client_visit WHERE GID = @p0", gid)));
        }

        [Fact]
        public void AVisitWhoseTextHasQuotesIsListedAsItsText()
        {
            var web = WebSession.Admin();
            string gid = Guid.NewGuid().ToString(), name = WebSession.Unique("拜访");
            WebSession.Execute("INSERT INTO crm_info_client_visit (GID, SHORTNAME, SALE, VISITDATE, VISITCONTENT, NEXTDATE, NEXTCONTENT) VALUES (@p0, @p1, N'管理员', '2026-12-01', N'客户说\"可以\"', '2026-12-20', N'签约')", gid, name);
            // VISITCONTENT holds quotation marks, and the grid output must escape them with
            // backslashes inside its quoted string.
            Assert.Contains("\"客户说\\\"可以\\\"\"", web.Data("CRM/CRMClientVisitListGridSource.aspx?handle=list&cur_page=1&show_page=30&tbname=" + Uri.EscapeDataString(name)));
        }

        [Fact]
        public void ContactListShowsTheClientsLiveContacts()
        {
            var web = WebSession.Admin();
            string client = AddClient(WebSession.Unique("联系")), contact = Guid.NewGuid().ToString(), gone = Guid.NewGuid().ToString();
            web.Get("CRM/CRMClientContactList.aspx?id=" + client);
            // ISDELETED is the third parameter, so the first insert below makes a live contact and
            // the second a deleted one.
            const string insert = "INSERT INTO info_client_contact (GID, LINKID, SHOWNAME, TEL, MOBILE, EMAIL, JOB, SEX, AGE, MARRY, CHILDREN, HOBBIES, ISDELETED, MODIFIEDTIME) "
                + "VALUES (@p0, @p1, N'张三', '0532-1', '138', 'a@b.c', N'经理', N'男', '40', N'已婚', '1', N'钓鱼', @p2, GETDATE())";
            WebSession.Execute(insert, contact, client, 0);
            WebSession.Execute(insert, gone, client, 1);

            // Only the live contact is listed, and handle=page answers a page count of 1.
            Assert.Equal("{rows:[{id:\"" + contact + "\",data:[\"张三\",\"0532-1\",\"138\",\"a@b.c\",\"经理\",\"男\",\"40\",\"已婚\",\"1\",\"钓鱼\"]}]}",
                web.Data("CRM/CRMClientContactListGridSource.aspx?handle=list&cur_page=1&show_page=30&LINKID=" + client));
            Assert.Equal("1", web.Data("CRM/CRMClientContactListGridSource.aspx?handle=page&LINKID=" + client));
        }

        [Fact]
        public void ContactListsSecondPageShowsTheOlderContacts()
        {
            var web = WebSession.Admin();
            string client = AddClient(WebSession.Unique("联系")), older = WebSession.Unique("旧"), newer = WebSession.Unique("新");
            // MODIFIEDTIME is set @p3 minutes in the past, so older is 2 minutes back and newer is
            // 1 minute back.
            const string insert = "INSERT INTO info_client_contact (GID, LINKID, SHOWNAME, ISDELETED, MODIFIEDTIME) VALUES (@p0, @p1, @p2, 0, DATEADD(minute, -@p3, GETDATE()))";
            WebSession.Execute(insert, Guid.NewGuid().ToString(), client, older, 2);
            WebSession.Execute(insert, Guid.NewGuid().ToString(), client, newer, 1);
            // With one row per page, page 2 holding the older contact shows that the list is
            // ordered newest first.
            string second = web.Data("CRM/CRMClientContactListGridSource.aspx?handle=list&cur_page=2&show_page=1&LINKID=" + client);
            Assert.Contains(older, second);
            Assert.DoesNotContain(newer, second);
        }

        [Fact]
        public void ContactListLayoutIsSavedOnceAndKeepsItsVisibilityWhenSentAgain()
        {
            // The admin user's id. layout builds the posted column setting JSON, carrying type
            // names, a width and a visibility flag.
            const string admin = "U0000000-0000-0000-0000-000000000001", list = "CRM/CRMClientContactList.aspx";
            Func<string, string, string> layout = (width, visible) => "{\"$type\":\"CalbeRo.Models.JsonColumnGroupEntity, CalbeRo\",\"ShowCount\":20,\"JsonColumnEntities\":["
                + "{\"$type\":\"CalbeRo.Models.JsonColumnEntity, CalbeRo\",\"col1\":\"1\",\"col2\":\"SHOWNAME\",\"col3\":\"姓名\",\"col4\":0,\"col5\":" + width + ",\"col6\":" + visible + "}]}";
            // The admin's type 15 setting is cleared before the test and again in finally, so each
            // run starts with none and leaves none for other tests.
            WebSession.Execute("DELETE FROM user_setting WHERE USERID = @p0 AND TYPE = 15", admin);
            try
            {
                var web = WebSession.Admin();
                web.PostBack(list, web.Get(list), "", new Dictionary<string, string> { { "hid_setting", layout("80", "1") } });
                // The second post sends width 90 and visibility -1.
                web.PostBack(list, web.Get(list), "", new Dictionary<string, string> { { "hid_setting", layout("90", "-1") } });
                // Still one row, so the second post updated the setting instead of adding a new
                // one.
                Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM user_setting WHERE USERID = @p0 AND TYPE = 15", admin)));
                // The stored layout has the new width 90 but keeps visibility 1 from the first
                // post.
                Assert.Equal("{\"show\":20,\"columns\":[{\"name\":\"SHOWNAME\",\"description\":\"姓名\",\"index\":0,\"width\":90,\"visible\":1}]}",
                    web.Data("CRM/CRMClientContactListGridSource.aspx?handle=setting"));
            }
            finally
            {
                WebSession.Execute("DELETE FROM user_setting WHERE USERID = @p0 AND TYPE = 15", admin);
            }
        }

        [Fact]
        public void ClientAlreadyAppliedForIsNotAppliedAgain()
        {
            var web = WebSession.Admin();
            string gid = AddClient(WebSession.Unique("applied"));
            // Marking the client applied beforehand makes the apply request refuse with a message.
            WebSession.Execute("UPDATE crm_info_client SET ISJHCU = 1 WHERE GID = @p0", gid);
            Assert.Equal("有已经转正或申请的客户，不允许操作！", web.Data("CRM/CRMClientListGridSource.aspx?handle=isjhcu&gids=" + gid));
        }

        [Fact]
        public void ClientOfACompanySalesmanIsNotDeleted()
        {
            var web = WebSession.Admin();
            string sale = Guid.NewGuid().ToString(), attr = Guid.NewGuid().ToString(), name = WebSession.Unique("销售");
            // A user in the company with issaleman set to true is built, so that the client's SALE
            // names a company salesman.
            WebSession.Execute("INSERT INTO [user] (GID, USERNAME, CODENAME, PASSWORD, SHOWNAME) VALUES (@p0, @p1, @p1, '1', @p1)", sale, name);
            WebSession.Execute("INSERT INTO user_company (USERID, COMPANYID) VALUES (@p0, 'C0000000-0000-0000-0000-000000000001')", sale);
            WebSession.Execute("INSERT INTO user_attribute (GID, NAME, DESCRIPTION, DEFAULTVALUE) VALUES (@p0, 'issaleman', N'是否销售', 'false')", attr);
            WebSession.Execute("INSERT INTO user_userattribute (GID, USERID, ATTRIBUTEID, VALUE) VALUES (@p0, @p1, @p2, 'true')", Guid.NewGuid().ToString(), sale, attr);
            string gid = AddClient(WebSession.Unique("assigned"));
            WebSession.Execute("UPDATE crm_info_client SET SALE = @p1 WHERE GID = @p0", gid, name);

            Assert.Equal("有已经分配销售的客户，不允许删除！", web.Data("CRM/CRMClientListGridSource.aspx?handle=isdel&gids=" + gid));
            // The refusal leaves the client row in place.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM crm_info_client WHERE GID = @p0", gid)));
        }
    }
}
