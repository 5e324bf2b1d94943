/*
 * Saves one fee row on each of two screens, the container-apply cost items and the invoice detail
 * lines, then lists it back and checks the UNIT the listing shows.
 */
using System;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>The sub-lists that replaced typed JSON boxes keep a row's unit as the text the code writes.</summary>
    public class SubListUnitsTests
    {
        [Fact]
        public void ACostRowKeepsItsUnit()
        {
            var web = new WebSession();   // the cost screen (CostIndex) is the menu's entry
            Assert.Contains("/MvcContainer/MsOpCtnApply/CostIndex", web.LogIn("DEMO", "admin", "123456"));
            string pid = Guid.NewGuid().ToString();
            // The cost row is posted with LINKGID "*" under the new PID. The later listing by
            // LINKGID = pid finds it, which shows that the row was linked to that PID.
            string saved = Post(web, "SaveCtnApplyCostItems", "PID", pid,
                "body", "[{\"LINKGID\":\"*\",\"FEENAME\":\"海运费\",\"UNIT\":\"箱\",\"UNITPRICE\":\"100\",\"QUANTITY\":\"2\",\"AMOUNT\":\"200\",\"CURRENCY\":\"RMB\"}]");
            Assert.Contains("保存成功", saved);
            string listed = Post(web, "GetCtnApplyCostItemsList", "condition", "LINKGID='" + pid + "'", "sort", "");
            Assert.Contains("\"UNIT\": \"箱\"", listed);
        }

        static string Post(WebSession web, string action, params string[] fields)
        {
            var form = new System.Collections.Generic.Dictionary<string, string>();
            // Turns name/value pairs into form fields. A trailing name with no value is dropped,
            // and a repeated name keeps its last value.
            for (int i = 0; i + 1 < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
            return web.Post("MvcContainer/MsOpCtnApply/" + action, form);
        }

        [Fact]
        public void AnInvoicesFeeLineKeepsItsUnit()
        {
            var job = new MvcJob("Account/Chfee_invoice");
            string gid = Guid.NewGuid().ToString();
            // The fee line is posted with no UNIT at all, in an array, with islist "true" and a
            // new GID as the detail's parent.
            string added = job.Call("AddDetail", "bill", WebSession.Unique("FP"), "curr", "RMB", "islist", "true", "GID", gid, "invoiceno", "",
                "data", "[{\"BSNO\":\"topseaeX48\",\"CH_ID\":\"" + Guid.NewGuid() + "\",\"FeeName\":\"海运费\",\"FeeType\":1,\"DoAmount\":100,\"StlAmount\":100}]");
            Assert.Contains("\"Success\": true", added);
            string listed = job.Call("GetDetailList", "condition", "PID='" + gid + "'");
            // The listed line under that GID carries the unit 票 even though none was posted.
            Assert.Contains("\"UNIT\": \"票\"", listed);
        }
    }
}
