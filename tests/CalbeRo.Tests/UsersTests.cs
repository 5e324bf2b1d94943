/*
 * Checks the user screens against rows inserted straight into the user tables. It covers the grid
 * source's list and its department filter, and the escaping of a name that holds a quote and a
 * backslash. It also covers deletion through handle=deleteuser. The usergrid detail must show a
 * user's code and entering user but never the user's password.
 */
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
            // The page is checked only for its grid container; the rows themselves come from
            // UserGridSource.
            Assert.Contains("mygrid_container_user", web.Get("Users/UserManageList.aspx"));
            string gid = Guid.NewGuid().ToString(), code = WebSession.Unique("u");
            // @p1 fills both USERNAME and CODENAME with the unique code, which the grid shows in
            // its second cell.
            WebSession.Execute("INSERT INTO [user] (GID, USERNAME, CODENAME, PASSWORD, SHOWNAME) VALUES (@p0, @p1, @p1, '1', N'测试员')", gid, code);
            WebSession.Execute("INSERT INTO user_baseinfo (GID, USERID, COMPANYNAME, DEPTNAME, OFFICEPHONE) VALUES (@p0, @p1, N'演示公司', N'单证部', '0532-1')", Guid.NewGuid().ToString(), gid);

            // A list row holds the GID as its id and these cells in order: "0", code, shown name,
            // company, department, office phone and an empty last cell.
            Assert.Contains("{id:\"" + gid + "\",data:[\"0\",\"" + code + "\",\"测试员\",\"演示公司\",\"单证部\",\"0532-1\",\"\"]}",
                web.Data("Users/UserGridSource.aspx?handle=list"));
            string dept = web.Data("Users/UserGridSource.aspx?handle=userlist&deptname=" + Uri.EscapeDataString("单证部"));
            Assert.Contains(gid, dept);
            // The department filter leaves out the fixed user GID that the other tests use, which
            // is not under this department.
            Assert.DoesNotContain("U0000000-0000-0000-0000-000000000001", dept);

            // a name with a quote and a backslash stays one value of the grid's data
            string quoted = Guid.NewGuid().ToString();
            // The shown name holds a double quote and a backslash inside its text.
            WebSession.Execute("INSERT INTO [user] (GID, USERNAME, CODENAME, PASSWORD, SHOWNAME) VALUES (@p0, @p1, @p1, '1', N'测\"试\\员')", quoted, WebSession.Unique("u"));
            WebSession.Execute("INSERT INTO user_baseinfo (GID, USERID, COMPANYNAME, DEPTNAME) VALUES (@p0, @p1, N'演示公司', N'单证部')", Guid.NewGuid().ToString(), quoted);
            // Both handles must escape these as \" and \\, so the name stays one string value in
            // the grid's data.
            Assert.Contains("\"测\\\"试\\\\员\"", web.Data("Users/UserGridSource.aspx?handle=userlist&deptname=" + Uri.EscapeDataString("单证部")));
            Assert.Contains("\"测\\\"试\\\\员\"", web.Data("Users/UserGridSource.aspx?handle=list"));
            // Marks this extra user deleted once the escaping is checked.
            WebSession.Execute("UPDATE [user] SET ISDELETED = 1 WHERE GID = @p0", quoted);

            // deleteuser answers "1" and sets ISDELETED on the row instead of removing it. The
            // list then leaves the user out.
            Assert.Equal("1", web.Data("Users/UserGridSource.aspx?handle=deleteuser&checkuser=" + gid));
            Assert.True(Convert.ToBoolean(WebSession.Scalar("SELECT ISDELETED FROM [user] WHERE GID = @p0", gid)));
            Assert.DoesNotContain(gid, web.Data("Users/UserGridSource.aspx?handle=list"));
        }

        // Users/usergrid.aspx's detail (getinfo) of a user: its name, code and entering user, not its password
        [Fact]
        public void UserGridDetailShowsTheUserWithoutItsPassword()
        {
            var web = WebSession.Admin();
            // The id is 100000000 plus the hash's low 26 bits, so it always has nine digits. For
            // example, a hash of 0x12345678 keeps 0x2345678, which is 36984440, and gives the id
            // 136984440.
            string id = (100000000 + (Guid.NewGuid().GetHashCode() & 0x3FFFFFF)).ToString(), code = WebSession.Unique("u"), password = WebSession.Unique("pw");
            WebSession.Execute("INSERT INTO [user] (GID, USERNAME, CODENAME, PASSWORD, SHOWNAME, CREATEUSER) VALUES (@p0, @p1, @p1, @p2, N'测试员', 'U0000000-0000-0000-0000-000000000001')", id, code, password);
            WebSession.Execute("INSERT INTO user_company (GID, USERID, COMPANYID) VALUES (@p0, @p1, 'C0000000-0000-0000-0000-000000000001')", Guid.NewGuid().ToString(), id);

            string info = web.Data("Users/usergrid.aspx?getinfo=1&id=" + id);
            Assert.Contains("<td>" + code + "</td>", info);
            Assert.Contains("<td>录入人：</td><td>admin</td>", info);
            // The password is unique text, so its absence anywhere in the answer shows the detail
            // does not print it.
            Assert.DoesNotContain(password, info);
        }
    }
}
