/*
 * Exercises the client-company endpoint end to end. It inserts a fresh client straight into
 * info_client and lists its company rows. It then saves a finance code for one company, and saves
 * again with INSERTED set, expecting the same single row to carry the new value.
 */
using System;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>OA's client companies: per client and company, the values such as the finance code.</summary>
    public class OATests
    {
        [Fact]
        public void ClientsFinanceCodeIsEnteredThenChangedInPlace()
        {
            var job = new MvcJob("OA/ClientCompany");
            string client = Guid.NewGuid().ToString();
            WebSession.Scalar("INSERT INTO info_client (GID, CODENAME, SHORTNAME) VALUES ('" + client + "', 'KH" + client.Substring(0, 4) + "', N'新客户')");
            // The placeholders are swapped with Replace rather than string.Format, because the
            // JSON braces would break a format string.
            string row = "{\"CustomerGID\":\"" + client + "\",\"CompanyID\":\"C0000000-0000-0000-0000-000000000001\",\"RelationShipName\":\"财务代码\",\"FieldName\":\"CWDM\",\"Value\":\"{0}\",\"NumValue\":\"0\",\"INSERTED\":\"{1}\"}";

            string list = job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "customergid='" + client + "'");
            Assert.Contains("\"total\": 1", list);
            // Before any save, the new client already lists one company row with an empty
            // INSERTED.
            Assert.Contains("\"INSERTED\": \"\"", list);

            Assert.Contains("\"Success\": true", job.Call("Save", "CCBody", "[" + row.Replace("{0}", "1122").Replace("{1}", "") + "]", "CCDelBody", "[]"));
            list = job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "customergid='" + client + "' and companyid<>''");
            Assert.Contains("\"Value\": \"1122\"", list);
            Assert.Contains("\"CompanyName\": \"演示公司\"", list);
            Assert.DoesNotContain("\"INSERTED\": \"\"", list);

            // A non-empty INSERTED marks the row as already stored, so total must stay 1 after
            // this second save while Value changes from 1122 to 2233.
            Assert.Contains("\"Success\": true", job.Call("Save", "CCBody", "[" + row.Replace("{0}", "2233").Replace("{1}", "entered") + "]", "CCDelBody", "[]"));
            list = job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "customergid='" + client + "' and companyid<>''");
            Assert.Contains("\"total\": 1", list);
            Assert.Contains("\"Value\": \"2233\"", list);
        }
    }
}
