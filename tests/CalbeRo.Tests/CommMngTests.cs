/*
 * Signs in as the admin user of the DEMO company on a new session and posts to three reference
 * lookups, each with a condition form field. It then checks the JSON text they return: the users
 * with their code-and-name and department, the department list, and enum values narrowed by an
 * enum type id.
 */
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>CommMng's reference lookups that the edit screens fill their pickers from.</summary>
    public class CommMngTests
    {
        [Fact]
        public void LookupsAnswerWithTheSignedInCompanysUsersDepartmentsAndEnumValues()
        {
            var web = new WebSession();
            web.LogIn("DEMO", "admin", "123456");
            // An empty condition asks the user and department lookups for their whole lists.
            var none = new Dictionary<string, string> { { "condition", "" } };

            string users = web.Post("CommMng/BasicDataRef/GetUserRefList", none);
            Assert.Contains("\"CodeAndName\":\"admin-管理员\"", users);
            Assert.Contains("\"DEPTGID\":\"D0000000-0000-0000-0000-000000000001\"", users);
            Assert.Contains("\"DEPTNAME\":\"操作部\"", users);

            Assert.Contains("\"DeptName\":\"操作部\"", web.Post("CommMng/BasicDataRef/GetDeptList", none));

            string types = web.Post("CommMng/BasicDataRef/GetTSysEnumValueList", new Dictionary<string, string> { { "condition", "EnumTypeID=99019" } });
            Assert.Contains("牵引车", types);
            Assert.Contains("挂车", types);
            // The same answer must not contain 重载, so the condition narrows the enum values rather
            // than returning them all.
            Assert.DoesNotContain("重载", types);
        }
    }
}
