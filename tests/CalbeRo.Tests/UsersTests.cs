using System;
using Xunit;

namespace CalbeRo.Tests
{
    public class UsersTests
    {
        [Fact]
        public void UserScreenListsFiltersByDepartmentAndDeletes()
        {
            var web = WebSession.Admin();
            Assert.Contains("mygrid_container_user", web.Get("Users/UserManageList.aspx"));
            string gid = Guid.NewGuid().ToString(), code = WebSession.Unique("u");
            WebSession.Execute("INSERT INTO [user] (GID, USERNAME, CODENAME, PASSWORD, SHOWNAME) VALUES (@p0, @p1, @p1, '1', N'测试员')", gid, code);
            WebSession.Execute("INSERT INTO user_baseinfo (GID, USERID, COMPANYNAME, DEPTNAME, OFFICEPHONE) VALUES (@p0, @p1, N'演示公司', N'单证部', '0532-1')", Guid.NewGuid().ToString(), gid);

            Assert.Contains("{id:\"" + gid + "\",data:[\"0\",\"" + code + "\",\"测试员\",\"演示公司\",\"单证部\",\"0532-1\",\"\"]}",
                web.Data("Users/UserGridSource.aspx?handle=list"));
            string dept = web.Data("Users/UserGridSource.aspx?handle=userlist&deptname=" + Uri.EscapeDataString("单证部"));
            Assert.Contains(gid, dept);
            Assert.DoesNotContain("U0000000-0000-0000-0000-000000000001", dept);

            Assert.Equal("1", web.Data("Users/UserGridSource.aspx?handle=deleteuser&checkuser=" + gid));
            Assert.True(Convert.ToBoolean(WebSession.Scalar("SELECT ISDELETED FROM [user] WHERE GID = @p0", gid)));
            Assert.DoesNotContain(gid, web.Data("Users/UserGridSource.aspx?handle=list"));
        }
    }
}
