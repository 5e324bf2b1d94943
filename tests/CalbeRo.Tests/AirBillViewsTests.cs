/*
 * Drives the air import and export bill controllers through a signed-in session: views are checked
 * for the script their actions need, the actions are posted the way those views post them, and the
 * effect is read from the database. Job holds one session per controller. Master creates the
 * master bill that most tests hang house bills, waybills, fees or edits under, and each test gets
 * unique bill numbers from WebSession.Unique so runs do not collide.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>MsOpAire, MsOpAiri: house bills under a master with no ETA, without the master; the air waybills on
    /// BillEdit; house bills of an export master; a fee on two bills at once; the sales' bills; a change on two bills at once.</summary>
    public class AirBillViewsTests
    {
        /// <summary>
        /// Signs in as the demo admin on construction and binds one controller path. View gets a
        /// page and Call posts a form built from name/value pairs.
        /// </summary>
        class Job
        {
            public readonly WebSession Web = new WebSession();
            readonly string controller;

            public Job(string controllerPath)
            {
                controller = controllerPath;
                // Signing in must land on the controller's own Index, which proves the session can
                // reach this controller.
                Assert.Contains("/" + controllerPath + "/Index", Web.LogIn("DEMO", "admin", "123456"));
            }

            public string View(string action) { return Web.Get(controller + "/" + action); }

            public string Call(string action, params string[] fields)
            {
                var form = new Dictionary<string, string>();
                // Pairs are read two at a time, so an unpaired last name is dropped, and a
                // repeated name keeps its last value.
                for (int i = 0; i + 1 < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
                return Web.Post(controller + "/" + action, form);
            }

            /// <summary>A master bill saved as the Edit view saves it (no ETA, no ETD), the signed-in user its sales.</summary>
            public string Master(string mblno)
            {
                // A fresh BSNO per master. The assertions in the tests expect the returned BSNO to
                // identify the saved row.
                string bs = Guid.NewGuid().ToString();
                Assert.Contains("\"Success\": true", Call("Save", "opstatus", "add", "data", "{\"BSNO\":\"" + bs + "\",\"MBLNO\":\"" + mblno + "\",\"CUSTNO\":\"\"}",
                    "data2", "{\"CUSTOMERNAME\":\"测试客户\",\"SALE\":\"管理员\"}"));
                return bs;
            }
        }

        static object Scalar(string sql, params object[] values) { return WebSession.Scalar(sql, values); }

        [Fact]
        public void TwoHouseBillsGoUnderAnImportMasterWithNoEtaAndDeleteFenDeletesOneOfThemNotTheMaster()
        {
            var job = new Job("MvcShipping/MsOpAiri");
            // DeleteFen is not offered on Index, and the FenList view filters the master out of
            // its own house-bill list with B.BSNO<>.
            Assert.DoesNotContain("act_DeleteFen", job.View("Index"));
            Assert.Contains("B.BSNO<>", job.View("FenList?handle=edit"));
            string m = WebSession.Unique("MI"), master = job.Master(m), h1 = Guid.NewGuid().ToString(), h2 = Guid.NewGuid().ToString();
            // The house bills carry MASTERNO "*" and an empty ETA, and SaveFen gets the master as
            // bsno. The counts below expect both house bills to end up with MASTERNO equal to that
            // master.
            string fen = "[{\"BSNO\":\"" + h1 + "\",\"MASTERNO\":\"*\",\"CUSTNO\":\"\",\"MBLNO\":\"" + m + "\",\"HBLNO\":\"" + m + "H1\",\"ETA\":\"\",\"BLTYPE\":\"空运分票\"},"
                + "{\"BSNO\":\"" + h2 + "\",\"MASTERNO\":\"*\",\"CUSTNO\":\"\",\"MBLNO\":\"" + m + "\",\"HBLNO\":\"" + m + "H2\",\"ETA\":\"\",\"BLTYPE\":\"空运分票\"}]";
            Assert.Contains("更新成功", job.Call("SaveFen", "bsno", master, "fenbody", fen));
            // The same filter the FenList view uses: rows under the master, minus the master
            // itself.
            string list = job.Call("GetFenList", "start", "0", "limit", "100", "sort", "", "condition", "MASTERNO='" + master + "' and B.BSNO<>'" + master + "'");
            Assert.Contains(m + "H1", list); Assert.Contains(m + "H2", list); Assert.DoesNotContain("\"BSNO\": \"" + master + "\"", list);

            Assert.Contains("操作成功", job.Call("DeleteFen", "fenbody", "[{\"BSNO\":\"" + h1 + "\",\"HBLNO\":\"" + m + "H1\"}]"));
            // Of the two house bills one remains, and the master is still there with its ETA still
            // null.
            Assert.Equal(1, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM op_airi WHERE MASTERNO = @p0 AND BSNO <> @p0", master)));
            Assert.Equal(1, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM op_airi WHERE BSNO = @p0 AND ETA IS NULL", master)));
        }

        [Fact]
        public void AnExportBillsAirWaybillsAreSavedAndDeletedOnBillEdit()
        {
            var job = new Job("MvcShipping/MsOpAire");
            // BillSave is not on Index; the waybill actions belong to the BillEdit view, which
            // must offer BillDelete.
            Assert.DoesNotContain("act_BillSave", job.View("Index"));
            Assert.Contains("BillDelete", job.View("BillEdit?bsno=x"));
            string m = WebSession.Unique("ME"), bs = job.Master(m);
            // W1's reply is kept to check that it carries the AS_ID the database gave the waybill.
            string w1 = job.Call("BillSave", "opstatus", "add", "data", "{\"BSNO\":\"" + bs + "\",\"HBLNO\":\"" + m + "W1\",\"PKGS\":\"5\"}", "body", "[]");
            Assert.Contains("\"Success\": true", job.Call("BillSave", "opstatus", "add", "data", "{\"BSNO\":\"" + bs + "\",\"HBLNO\":\"" + m + "W2\"}", "body", "[]"));
            string id = Convert.ToString(Scalar("SELECT AS_ID FROM op_aire_bill WHERE HBLNO = @p0", m + "W1"));
            Assert.Contains(id, w1);
            Assert.Contains("\"Success\": true", job.Call("BillDelete", "data", "{\"AS_ID\":\"" + id + "\",\"BSNO\":\"" + bs + "\"}"));
            // After W1 is deleted, the waybill left under the bill must be W2.
            Assert.Equal(m + "W2", Convert.ToString(Scalar("SELECT HBLNO FROM op_aire_bill WHERE BSNO = @p0", bs)));
        }

        [Fact]
        public void AnExportHouseBillIsSavedUnderItsMasterAndListedWithoutIt()
        {
            var job = new Job("MvcShipping/MsOpAire");
            string m = WebSession.Unique("ME"), master = job.Master(m), h = Guid.NewGuid().ToString();
            // A house bill is saved through the plain Save with MASTERNO set, with the house-bill
            // fields in data2.
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add", "data", "{\"BSNO\":\"" + h + "\",\"MASTERNO\":\"" + master + "\",\"MBLNO\":\"" + m + "\",\"CUSTNO\":\"\"}",
                "data2", "{\"HBLNO\":\"" + m + "H1\",\"BLTYPE\":\"拼箱分票\",\"ETD\":\"\"}"));
            string list = job.Call("GetFenList", "start", "0", "limit", "100", "sort", "", "condition", "MASTERNO='" + master + "' and B.BSNO<>'" + master + "'");
            Assert.Contains(m + "H1", list); Assert.DoesNotContain("\"BSNO\": \"" + master + "\"", list);
        }

        [Fact]
        public void PiLiangFeeEditPutsOneFeeUnderEachOfTwoBills()
        {
            var job = new Job("MvcShipping/MsOpAiri");
            // The view's script saves through View.saveFees. The test posts the same fee save to
            // MsChFee once per bill, with BsNo "*" and the bill in bsno.
            Assert.Contains("View.saveFees", job.View("PiLiangFeeEdit"));
            string m = WebSession.Unique("MI"), a = job.Master(m + "A"), b = job.Master(m + "B");
            foreach (string bill in new[] { a, b })
                Assert.Contains("更新成功", job.Web.Post("MvcShipping/MsChFee/Save", new Dictionary<string, string> { { "bsno", bill },
                    { "chfeebody", "[{\"GId\":\"" + Guid.NewGuid() + "\",\"BsNo\":\"*\",\"FeeStatus\":1,\"FeeType\":1,\"FeeName\":\"报关费\",\"CustomerName\":\"测试客户\",\"Amount\":100,\"Currency\":\"RMB\",\"ExChangerate\":1}]" } }));
            // Expects exactly one 100 报关费 fee on each of the two bills.
            Assert.Equal(2, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM ch_fee WHERE BsNo IN (@p0, @p1) AND FeeName = N'报关费' AND Amount = 100", a, b)));
        }

        [Fact]
        public void TheSalesBillsAreListedOnSaleIndex()
        {
            var job = new Job("MvcShipping/MsOpAire");
            Assert.Contains("GetSaleDataList", job.View("SaleIndex"));
            string m = WebSession.Unique("ME");
            job.Master(m);
            // The sales list, filtered on the new master number, must contain the master just
            // saved by the signed-in user as sales.
            Assert.Contains(m, job.Call("GetSaleDataList", "start", "0", "limit", "100", "sort", "", "condition", "MBLNO='" + m + "'", "load", ""));
        }

        [Fact]
        public void PiLiangOpBillWritesTheTypedBoxesIntoTwoBills()
        {
            var job = new Job("MvcShipping/MsOpAire");
            Assert.Contains("saveAll()", job.View("PiLiangOpBill"));
            string m = WebSession.Unique("ME"), remark = WebSession.Unique("R");
            foreach (string bs in new[] { job.Master(m + "A"), job.Master(m + "B") })
            {
                // the bill's whole stored record (GetData's data) with the typed boxes over it, as the view sends it
                string d = job.Call("GetData", "handle", "edit", "condition", "BSNO='" + bs + "'");
                // Takes the data object out of GetData's reply: from the first brace after "data"
                // up to the reply's last brace. That last brace is left out, which holds only
                // while data is the reply's final member.
                int from = d.IndexOf('{', d.IndexOf("\"data\""));
                string rec = d.Substring(from, d.LastIndexOf('}') - from).Trim();
                Assert.Contains(bs, rec);
                // The whole record goes as data and the typed boxes as data2, so only ETD and
                // REMARK should change.
                Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "edit", "data", rec, "data2", "{\"ETD\":\"2026-12-20\",\"REMARK\":\"" + remark + "\"}"));
            }
            // Both masters must carry the unique remark and the new ETD.
            Assert.Equal(2, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM op_aire WHERE REMARK = @p0 AND ETD = '2026-12-20'", remark)));
        }

        [Fact]
        public void SaveBGMakesABookingApplicationOfTheChosenExportBill()
        {
            var job = new Job("MvcShipping/MsOpAire");
            string m = WebSession.Unique("ME"), bs = job.Master(m);
            string d = job.Call("GetDataList", "start", "0", "limit", "10", "sort", "", "condition", "MBLNO='" + m + "'", "load", "");
            int from = d.IndexOf('{', d.IndexOf("\"data\""));
            // The first row runs from its opening brace to the first closing brace, which holds
            // only while a row has no nested objects.
            string row = d.Substring(from, d.IndexOf('}', from) + 1 - from);   // the chosen row of the list, as the Index sends it
            Assert.Contains("生成成功", job.Call("SaveBG", "data", row, "data2", "{\"MBLNO\":\"" + m + "\"}"));
            // The booking application is the op_apply row with BSTYPE 3 under the chosen bill, and
            // it must carry the same MBLNO.
            Assert.Equal(m, Convert.ToString(Scalar("SELECT MBLNO FROM op_apply WHERE MASTERNO = @p0 AND BSTYPE = 3", bs)));
        }
    }
}
