/*
 * Runs the MSDS screen's Save, GetDataList, GetData and Delete actions for one record keyed by a
 * new GID. The add sends no company or inputter, yet the answer carries the signed-in admin's
 * company and display name. The list joins the Chinese and English goods names with a hyphen.
 */
using System;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>MvcContainer's dangerous-goods (MSDS) file, kept per company.</summary>
    public class MvcContainerTests
    {
        [Fact]
        public void MsdsIsAddedForTheCompanyChangedAndDeleted()
        {
            var job = new MvcJob("MvcContainer/MsCodeMsds");
            string gid = Guid.NewGuid().ToString();
            string saved = job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + gid + "\",\"GOODNAME\":\"SULPHURIC ACID\",\"CHEMICALCGOODSNAME\":\"硫酸\",\"UNNO\":\"1830\",\"DCLASS\":\"8\"}");
            Assert.Contains("\"Success\": true", saved);
            Assert.Contains("\"COMPANYID\": \"C0000000-0000-0000-0000-000000000001\"", saved);
            Assert.Contains("\"INPUTBYREF\": \"管理员\"", saved);
            Assert.Contains("\"GOODNAMEANDCNAME\": \"硫酸-SULPHURIC ACID\"", job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "GID='" + gid + "'"));

            string record = "{\"GID\":\"" + gid + "\",\"GOODNAME\":\"SULPHURIC ACID\",\"CHEMICALCGOODSNAME\":\"硫酸\",\"UNNO\":\"1830\",\"DCLASS\":\"8\",\"PACKINGGROUP\":\"II\",\"COMPANYID\":\"C0000000-0000-0000-0000-000000000001\"}";
            // The edit sends the company back with the record. The new packing group shows both in
            // the save answer and on reload.
            Assert.Contains("\"PACKINGGROUP\": \"II\"", job.Call("Save", "opstatus", "edit", "data", record));
            Assert.Contains("\"PACKINGGROUP\": \"II\"", job.Call("GetData", "handle", "edit", "condition", "GID='" + gid + "'"));

            // Delete takes a JSON array of whole records; the list then counts none for the GID.
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "[" + record + "]"));
            Assert.Contains("\"totalCount\": 0", job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "GID='" + gid + "'"));
        }
    }
}
