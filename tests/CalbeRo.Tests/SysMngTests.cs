/*
 * Saves, reads, changes and deletes enum types on the SysMng/Enum screen, where a header row and
 * its value rows are saved as one bill. Each test works on a random type number, so the tests stay
 * apart from one another. Direct counts on tSysEnumType and tSysEnumValue check what each save
 * left behind. The last two tests do the same for the user info screen: contact details, and a
 * password change that needs the old password.
 */
using System;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>SysMng's enum screen, and the bill saving (ModelObjectRepository, ModelObjectDB) it rests on.</summary>
    public class SysMngTests
    {
        static int NewEnumType()
        {
            // Gives 90000 to 98999, because Next(9999) returns 0 through 9998. Two runs can still
            // pick the same number.
            return 90000 + new Random().Next(9999);
        }

        static string Head(int type, string name)
        {
            // The header JSON: language 0, the type number, its name, and version text "1.00".
            return "{\"LangID\":0,\"EnumTypeID\":" + type + ",\"EnumTypeName\":\"" + name + "\",\"VerNo\":\"1.00\"}";
        }

        static object Count(string sql)
        {
            return Convert.ToInt32(WebSession.Scalar(sql));
        }

        [Fact]
        public void EnumTypeIsAddedWithItsValuesListedLoadedAndDeleted()
        {
            var job = new MvcJob("SysMng/Enum");
            int type = NewEnumType();
            // The value rows leave EnumTypeID empty. The body listing later shows them under the
            // header's type, so the number comes from the header.
            string saved = job.Call("Save", "opstatus", "add", "data", Head(type, "柜型"),
                "body", "[{\"LangID\":0,\"EnumTypeID\":\"\",\"EnumValueID\":\"1\",\"EnumValueName\":\"20GP\"},{\"LangID\":0,\"EnumTypeID\":\"\",\"EnumValueID\":\"2\",\"EnumValueName\":\"40HQ\"}]",
                "Delbody", "[]");
            Assert.Contains("\"Success\": true", saved);

            Assert.Contains("柜型", job.Call("GetDataList", "start", "0", "limit", "50", "sort", "", "condition", "EnumTypeID=" + type));
            Assert.Contains("柜型", job.Call("GetData", "handle", "edit", "condition", "EnumTypeID=" + type));
            string body = job.Call("GetBodyList", "billno", type.ToString());
            // Exactly the two values saved are listed for the type.
            Assert.Contains("\"totalCount\": 2", body);
            Assert.Contains("\"EnumTypeID\": \"" + type + "\"", body);
            Assert.Contains("40HQ", body);

            // Delete takes the same header JSON, and afterwards the type no longer appears in the
            // list.
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", Head(type, "柜型")));
            Assert.Contains("\"totalCount\": 0", job.Call("GetDataList", "start", "0", "limit", "50", "sort", "", "condition", "EnumTypeID=" + type));
        }

        [Fact]
        public void ChangingABillUpdatesAddsAndDeletesItsRowsTogether()
        {
            var job = new MvcJob("SysMng/Enum");
            int type = NewEnumType();
            job.Call("Save", "opstatus", "add", "data", Head(type, "旧名"),
                "body", "[{\"EnumTypeID\":\"\",\"EnumValueID\":\"1\",\"EnumValueName\":\"一\"},{\"EnumTypeID\":\"\",\"EnumValueID\":\"2\",\"EnumValueName\":\"二\"}]",
                "Delbody", "[]");

            // One save changes the name, renames value 1 (sent with its type number), adds value 3
            // (with an empty type), and removes value 2 through Delbody.
            string saved = job.Call("Save", "opstatus", "edit", "data", Head(type, "新名"),
                "body", "[{\"EnumTypeID\":\"" + type + "\",\"EnumValueID\":\"1\",\"EnumValueName\":\"壹\"},{\"EnumTypeID\":\"\",\"EnumValueID\":\"3\",\"EnumValueName\":\"三\"}]",
                "Delbody", "[{\"EnumTypeID\":\"" + type + "\",\"EnumValueID\":\"2\"}]");
            // The reply to an edit carries the saved header, so the new name shows in it.
            Assert.Contains("\"EnumTypeName\": \"新名\"", saved);

            string body = job.Call("GetBodyList", "billno", type.ToString());
            Assert.Contains("壹", body);
            Assert.Contains("三", body);
            Assert.DoesNotContain("二", body);
            // Two rows remain, 1 and 3. Value 2 has gone and value 3 was added. tSysEnumValue
            // keeps EnumTypeID as text here, so it is compared quoted.
            Assert.Equal(2, Count("SELECT COUNT(*) FROM tSysEnumValue WHERE EnumTypeID = '" + type + "'"));
        }

        [Fact]
        public void ABodyRowBreakingTheKeyRollsTheWholeBillBack()
        {
            var job = new MvcJob("SysMng/Enum");
            int type = NewEnumType();
            // Both value rows use EnumValueID 1, so the second row breaks the value table's
            // primary key.
            string saved = job.Call("Save", "opstatus", "add", "data", Head(type, "重复"),
                "body", "[{\"EnumTypeID\":\"\",\"EnumValueID\":\"1\",\"EnumValueName\":\"甲\"},{\"EnumTypeID\":\"\",\"EnumValueID\":\"1\",\"EnumValueName\":\"乙\"}]",
                "Delbody", "[]");
            Assert.Contains("\"Success\": false", saved);
            // The failure reply passes on the database's message.
            Assert.Contains("PRIMARY KEY", saved);
            // Neither the header nor the first, valid value row remains, so the header and body
            // are saved in one transaction that is rolled back as a whole.
            Assert.Equal(0, Count("SELECT COUNT(*) FROM tSysEnumType WHERE EnumTypeID = " + type));
            Assert.Equal(0, Count("SELECT COUNT(*) FROM tSysEnumValue WHERE EnumTypeID = '" + type + "'"));
        }
        [Fact]
        public void UserChangesTheirOwnContactDetails()
        {
            var job = new MvcJob("SysMng/USERINFO");
            // GetData reads the signed-in user, so no condition is posted.
            Assert.Contains("\"SHOWNAME\": \"管理员\"", job.Call("GetData"));
            string phone = "139" + new Random().Next(10000000, 99999999);
            string body = job.Call("GetUSERINFOBodyList");
            Assert.Contains("\"GID\": \"B0000000-0000-0000-0000-000000000001\"", body);

            // The header is posted with an empty PASSWORD and no SHOWNAME. The body row, keyed by
            // its own GID and the user's GID, carries the contact fields, with a random mobile
            // number so each run writes a new value.
            string saved = job.Call("Save", "opstatus", "edit", "data", "{\"GID\":\"U0000000-0000-0000-0000-000000000001\",\"PASSWORD\":\"\"}",
                "body", "[{\"GID\":\"B0000000-0000-0000-0000-000000000001\",\"USERID\":\"U0000000-0000-0000-0000-000000000001\",\"OFFICEPHONE\":\"0532-80000000\",\"FAX\":\"0532-80000001\",\"EMAIL1\":\"admin@demo.example\",\"MOBILE\":\"" + phone + "\",\"QQ\":\"10001\"}]",
                "Delbody", "[]");
            Assert.Contains("\"Success\": true", saved);
            Assert.Contains("\"MOBILE\": \"" + phone + "\"", job.Call("GetUSERINFOBodyList"));
            // The show name is unchanged after a save that left it out.
            Assert.Contains("\"SHOWNAME\": \"管理员\"", job.Call("GetData"));
        }

        [Fact]
        public void APasswordIsNotChangedWithoutTheOldOne()
        {
            var job = new MvcJob("SysMng/USERINFO");
            // A new password is posted with an OLDPASSWORD that does not match the stored one.
            string saved = job.Call("Save", "opstatus", "edit",
                "data", "{\"GID\":\"U0000000-0000-0000-0000-000000000001\",\"SHOWNAME\":\"管理员\",\"PASSWORD\":\"654321\",\"OLDPASSWORD\":\"12345\"}",
                "body", "[]", "Delbody", "[]");
            Assert.Contains("旧密码填写错误", saved);
            // The stored password is still the original one.
            Assert.Equal("123456", WebSession.Scalar("SELECT PASSWORD FROM [user] WHERE GID = 'U0000000-0000-0000-0000-000000000001'"));
        }
    }
}
