using System;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>MvcShipping's code tables: one record at a time, or the grid's rows at once.</summary>
    public class MvcShippingTests
    {
        [Fact]
        public void BlTypeIsAddedLoadedForEditChangedDeletedAndEnteredInTheGrid()
        {
            var job = new MvcJob("MvcShipping/MsCodeBltype");
            string gid = Guid.NewGuid().ToString();
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + gid + "\",\"BLTYPE\":\"正本提单\"}"));
            Assert.Contains("正本提单", job.Call("GetData", "handle", "edit", "condition", "GID='" + gid + "'"));

            string changed = job.Call("Save", "opstatus", "edit", "data", "{\"GID\":\"" + gid + "\",\"BLTYPE\":\"电放提单\"}");
            Assert.Contains("\"BLTYPE\": \"电放提单\"", changed);
            Assert.Contains("电放提单", job.Call("GetDataList", "condition", "GID='" + gid + "'", "sort", "[{\"property\":\"BLTYPE\",\"direction\":\"DESC\"}]"));

            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"GID\":\"" + gid + "\"}"));
            Assert.Contains("\"total\": 0", job.Call("GetDataList", "condition", "GID='" + gid + "'", "sort", ""));

            string name = "副本" + new Random().Next(100000);
            Assert.Contains("\"Success\": true", job.Call("SaveDetail", "body", "[{\"GID\":\"\",\"BLTYPE\":\"" + name + "\"},{\"GID\":\"*\",\"BLTYPE\":\"" + name + "B\"}]"));
            Assert.Contains("\"total\": 2", job.Call("GetDataList", "condition", "BLTYPE LIKE '" + name + "%'", "sort", ""));
        }

        [Fact]
        public void CountryIsAddedAndFoundByCodeWhateverItsCase()
        {
            var job = new MvcJob("MvcShipping/MsCodeCountry");
            string gid = Guid.NewGuid().ToString(), code = "Q" + new Random().Next(10000);
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add",
                "data", "{\"GID\":\"" + gid + "\",\"COUNTRYID\":\"" + code + "\",\"COUNTRY\":\"测试国\",\"COUNTRYENAME\":\"TESTLAND\",\"CHAU\":\"亚洲\"}"));
            Assert.Contains("TESTLAND", job.Call("GetDataList", "condition", "COUNTRYID='" + code.ToLowerInvariant() + "'", "sort", ""));
            Assert.Contains("测试国", job.Call("GetData", "handle", "edit", "condition", "GID='" + gid + "'"));
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"GID\":\"" + gid + "\"}"));
        }
        [Fact]
        public void AirportIsAddedListedWithItsCodeAndNameLoadedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsCodeAirPort");
            string gid = Guid.NewGuid().ToString(), code = "X" + new Random().Next(100, 999);
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add",
                "data", "{\"GID\":\"" + gid + "\",\"PORTID\":\"" + code + "\",\"PORTENAME\":\"PUDONG\",\"PORTCNAME\":\"浦东\",\"COUNTRY\":\"CHINA\",\"CITY\":\"SHANGHAI\"}"));
            string list = job.Call("GetDataList", "condition", "PORTID='" + code + "'", "sort", "");
            Assert.Contains("\"CODEANDNAME\": \"" + code + "-PUDONG\"", list);
            Assert.Contains("浦东", job.Call("GetData", "handle", "edit", "condition", "GID='" + gid + "'"));
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"GID\":\"" + gid + "\"}"));
            Assert.DoesNotContain(gid, job.Call("GetDataList", "condition", "PORTID='" + code + "'", "sort", ""));
        }
    }
}
