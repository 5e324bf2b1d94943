/*
 * Exercises warehouse receipts and issues through the WMS MVC controller and checks stock in the
 * wms table after each step. Receipt saves a new receipt and returns its GID. The delete test
 * issues one unit against it with SaveWMSOUT, loads the issue back with GetWMSOUTData and hands
 * that record to DeleteOUT. This is the same call order the edit page's script uses. A second test
 * reads a new receipt's CREATETIME back.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>An issue deleted on WMSOUTMain's Edit gives its goods back into stock; a new warehouse receipt's creation time.</summary>
    public class WarehouseIssueDeleteAndReceiptTimeTests
    {
        /// <summary>
        /// Every successful controller reply contains this fragment, so it is matched with Contains
        /// rather than by parsing the JSON.
        /// </summary>
        const string Ok = "\"Success\": true";

        // A receipt through 仓储入库's Save (add): its GID.
        static string Receipt(MvcJob job, string customer, int quantity)
        {
            // GOODSRKSL and GOODSSTOCK both take quantity, so a new receipt starts fully in stock.
            // The regex needs at least one GID character and yields an empty string when none is
            // found.
            return Regex.Match(job.Call("Save", "opstatus", "add", "WMSINBody", "[]", "WMSINBodyDel", "[]", "WMSRATEBody", "[]", "WMSRATEBodyDel", "[]",
                "data", "{\"GID\":\"\",\"WMSDATE\":\"2026-12-01\",\"CUSTOMERNAME\":\"" + customer + "\",\"GOODSNAME\":\"钢材\",\"GOODSRKSL\":" + quantity + ",\"GOODSSTOCK\":" + quantity + ",\"GOODSPACKSTOCK\":0,\"ASSOCIATEDNO\":\"\"}"),
                "\"GID\": \"([^\"]+)\"").Groups[1].Value;
        }

        // WMSOUTMain's Edit: 删除出库单 posts the loaded issue (GetWMSOUTData's record) to DeleteOUT, as the Index's 删除 does; its 1 unit goes back.
        [Fact]
        public void AnIssueDeletedAsItsEditPostsItGivesItsStockBack()
        {
            var job = new MvcJob("MvcShipping/WMS");
            // The receipt starts with 16 in stock.
            string customer = WebSession.Unique("出库客户"), outno = WebSession.Unique("CK", 20), gid = Receipt(job, customer, 16);
            // One detail line issues 1 unit (GOODSPFSL) from the receipt, linked to it by INBSNO
            // set to the receipt's GID.
            string line = "[{\"GID\":\"" + Guid.NewGuid() + "\",\"INBSNO\":\"" + gid + "\",\"OUTBSNO\":\"*\",\"CUSTOMERNAME\":\"" + customer + "\",\"GOODSNAME\":\"钢材\",\"GOODSPFSL\":1,\"GOODSPACKPFSL\":0,\"STARTBILLINGDATE\":\"2026-12-01\",\"ENDBILLINGDATE\":\"2026-12-10\",\"ENDBILLINGDATEAP\":\"2026-12-10\"}]";
            Assert.Contains(Ok, job.Call("SaveWMSOUT", "opstatus", "add", "data", "{\"GID\":\"\",\"BSNO\":\"" + outno + "\",\"ASSOCIATEDNO\":\"\",\"DODATE\":\"2026-12-10\",\"CUSTOMERNAME\":\"" + customer + "\"}",
                "WMSOUTDetailBody", line, "WMSOUTDetailBodyDel", "[]"));
            // 16 less the 1 issued leaves 15.
            Assert.Equal(15m, Convert.ToDecimal(WebSession.Scalar("SELECT GOODSSTOCK FROM wms WHERE GID = @p0", gid)));

            // Confirms that the edit page posts the loaded record to DeleteOUT, the path the rest
            // of this test follows.
            Assert.Contains("\"/MvcShipping/WMS/DeleteOUT\", { data: JSON.stringify(loaded)", job.Web.Get("MvcShipping/WMSOUTMain/Edit?handle=edit"));
            // The condition is built from outno, a value this test made itself.
            string loaded = job.Call("GetWMSOUTData", "handle", "edit", "condition", "BSNO='" + outno + "'");
            // Keeps everything after the data key; adding 8 skips the key's own eight characters,
            // quote marks, colon and space included.
            string record = loaded.Substring(loaded.IndexOf("\"data\": ") + 8);
            // Cutting at the last closing brace drops the reply's outer brace and leaves the
            // record object whole.
            Assert.Contains(Ok, job.Call("DeleteOUT", "data", record.Substring(0, record.LastIndexOf('}')), "USERID", ""));
            // The stock is back to 16, and the next line shows the issue row removed rather than
            // flagged.
            Assert.Equal(16m, Convert.ToDecimal(WebSession.Scalar("SELECT GOODSSTOCK FROM wms WHERE GID = @p0", gid)));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM wms_out WHERE BSNO = @p0", outno)));
            // an issue saved with no lines is deleted too
            string empty = WebSession.Unique("CK", 20);
            // An issue saved with an empty line array goes through the same load and delete path.
            Assert.Contains(Ok, job.Call("SaveWMSOUT", "opstatus", "add", "data", "{\"GID\":\"\",\"BSNO\":\"" + empty + "\",\"ASSOCIATEDNO\":\"\",\"DODATE\":\"2026-12-10\",\"CUSTOMERNAME\":\"" + customer + "\"}",
                "WMSOUTDetailBody", "[]", "WMSOUTDetailBodyDel", "[]"));
            loaded = job.Call("GetWMSOUTData", "handle", "edit", "condition", "BSNO='" + empty + "'");
            record = loaded.Substring(loaded.IndexOf("\"data\": ") + 8);
            Assert.Contains(Ok, job.Call("DeleteOUT", "data", record.Substring(0, record.LastIndexOf('}')), "USERID", ""));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM wms_out WHERE BSNO = @p0", empty)));
        }

        // 仓储入库: a new receipt (Save, add) is stored with the time it is made, not 1900-01-01.
        [Fact]
        public void ANewReceiptKeepsItsCreationTime()
        {
            string gid = Receipt(new MvcJob("MvcShipping/WMS"), WebSession.Unique("入库客户"), 3);
            // Only the date part is compared, so any time on today's date passes, while a default
            // date fails.
            Assert.Equal(DateTime.Today, Convert.ToDateTime(WebSession.Scalar("SELECT CREATETIME FROM wms WHERE GID = @p0", gid)).Date);
        }
    }
}
