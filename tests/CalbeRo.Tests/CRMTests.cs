using System;
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    public class CRMTests
    {
        private static string AddClient(string shortName)
        {
            string gid = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO crm_info_client (GID, ISJHCU, CODENAME, SHORTNAME, DESCRIPTION, CHIEF, TEL, FAX, STLNAME, SALE, OPNAME, OPTIME) "
                + "VALUES (@p0, 0, 'C001', @p1, N'青岛贸易有限公司', N'张三', '86-0-0', '0532-2', '0', N'管理员', N'管理员', GETDATE())", gid, shortName);
            return gid;
        }

        private static string List(WebSession web, string query)
        {
            return web.Data("CRM/CRMClientListGridSource.aspx?handle=list&cur_page=1&show_page=50" + query);
        }

        [Fact]
        public void ClientListShowsSearchesAppliesAndDeletesClients()
        {
            var web = WebSession.Admin();
            Assert.Contains("name=\"tbname\"", web.Get("CRM/CRMClientList.aspx"));
            string name = "青岛" + Environment.TickCount, gid = AddClient(name);

            // a blank telephone of the form 86-0-0 shows empty, settlement 0 shows RMB
            Assert.Contains("{id:\"" + gid + "\",data:[\"0\",\"未转正\",\"C001\",\"" + name + "\",\"青岛贸易有限公司\",\"张三\",\"\",\"0532-2\",\"RMB\",\"管理员\",\"管理员\"", List(web, ""));
            Assert.StartsWith("{rows:[{id:\"" + gid + "\"", List(web, "&tbname=" + Uri.EscapeDataString(name)));

            Assert.Equal("", web.Data("CRM/CRMClientListGridSource.aspx?handle=isjhcu&gids=" + gid));
            Assert.Contains(gid, List(web, "&ddlISJHCU=1"));
            Assert.DoesNotContain(gid, List(web, "&ddlISJHCU=0"));

            Assert.Equal("", web.Data("CRM/CRMClientListGridSource.aspx?handle=isdel&gids=" + gid));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM crm_info_client WHERE GID = @p0", gid)));
        }

        [Fact]
        public void ClientFormAddsAClientAndSavesItsEdit()
        {
            var web = WebSession.Admin();
            string code = "K" + Environment.TickCount, form = web.Get("CRM/CRMClientInfo.aspx?handle=add");
            string saved = web.PostBack("CRM/CRMClientInfo.aspx?handle=add", form, "", new Dictionary<string, string> {
                { "btnEnter", "save" }, { "hd_Code", code }, { "hd_Name", "测试客户有限公司" }, { "hd_ShortName", "测试客户" },
                { "txtPrincipal", "李四" }, { "txtPhone1", "86" }, { "txtPhone2", "532" }, { "txtPhone3", "8888" }, { "txtCTNNUM", "3" } });
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM crm_info_client WHERE CODENAME = @p0", code));
            Assert.StartsWith("InfoClient", gid);
            Assert.Contains("reloadParent('" + gid + "')", saved);
            Assert.Contains("{id:\"" + gid + "\",data:[\"0\",\"未转正\",\"" + code + "\",\"测试客户\",\"测试客户有限公司\",\"李四\",\"86-532-8888\",\"\"", List(web, ""));

            string edit = "CRM/CRMClientInfo.aspx?handle=edit&id=" + gid;
            web.PostBack(edit, web.Get(edit), "", new Dictionary<string, string> {
                { "btnEnter", "save" }, { "hd_Code", code }, { "hd_Name", "测试客户有限公司" }, { "hd_ShortName", "测试客户" }, { "txtPrincipal", "王五" } });
            Assert.Equal("王五", WebSession.Scalar("SELECT CHIEF FROM crm_info_client WHERE GID = @p0", gid));
        }

        [Fact]
        public void ClientAlreadyAppliedForIsNotAppliedAgain()
        {
            var web = WebSession.Admin();
            string gid = AddClient("applied" + Environment.TickCount);
            WebSession.Execute("UPDATE crm_info_client SET ISJHCU = 1 WHERE GID = @p0", gid);
            Assert.Equal("有已经转正或申请的客户，不允许操作！", web.Data("CRM/CRMClientListGridSource.aspx?handle=isjhcu&gids=" + gid));
        }

        [Fact]
        public void ClientOfACompanySalesmanIsNotDeleted()
        {
            var web = WebSession.Admin();
            string sale = Guid.NewGuid().ToString(), attr = Guid.NewGuid().ToString(), name = "销售" + Environment.TickCount;
            WebSession.Execute("INSERT INTO [user] (GID, USERNAME, CODENAME, PASSWORD, SHOWNAME) VALUES (@p0, @p1, @p1, '1', @p1)", sale, name);
            WebSession.Execute("INSERT INTO user_company (USERID, COMPANYID) VALUES (@p0, 'C0000000-0000-0000-0000-000000000001')", sale);
            WebSession.Execute("INSERT INTO user_attribute (GID, NAME, DESCRIPTION, DEFAULTVALUE) VALUES (@p0, 'issaleman', N'是否销售', 'false')", attr);
            WebSession.Execute("INSERT INTO user_userattribute (GID, USERID, ATTRIBUTEID, VALUE) VALUES (@p0, @p1, @p2, 'true')", Guid.NewGuid().ToString(), sale, attr);
            string gid = AddClient("assigned" + Environment.TickCount);
            WebSession.Execute("UPDATE crm_info_client SET SALE = @p1 WHERE GID = @p0", gid, name);

            Assert.Equal("有已经分配销售的客户，不允许删除！", web.Data("CRM/CRMClientListGridSource.aspx?handle=isdel&gids=" + gid));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM crm_info_client WHERE GID = @p0", gid)));
        }
    }
}
