/*
 * Drives the TruckMng screens end to end through MvcJob and WebSession: each fact posts form
 * fields to a screen's actions the way its page would, checks the JSON answer by string or pattern
 * matching, and reads or seeds rows directly in the database with WebSession.Scalar and Execute.
 * The static helpers at the top supply the shared steps: a first page of a list, the next free
 * SerialNo, a saved head-and-rows bill and the number the screen gave it. Later helpers seed
 * business bills, dispatches with fees, transfers, moved LTL goods and a one-step workflow, which
 * several facts build on. Many facts key their rows by WebSession.Unique values or new GUIDs so
 * their searches find only their own rows. The facts that change a user's visible range put it
 * back in a finally block.
 */
using System;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>
    /// The truck fleet screens of TruckMng (stores, repairs, tyres, mileage, drivers,
    /// insurers, teams, distances...), each reached from its menu entry, with rows entered through
    /// its own data actions and checked in the list and in the tables.
    /// </summary>
    public class TruckFleetScreensTests
    {
        /// <summary>
        /// Asks a screen's GetDataList for the first page of at most 20 rows with an empty sort,
        /// filtered by a raw SQL condition that the caller builds by string concatenation. The key
        /// that holds the row count differs by screen (totalCount, total, TotalProperty,
        /// totalProperty, RecordCount, count, TotalCount), so each fact matches the key its own
        /// screen returns.
        /// </summary>
        static string List(MvcJob job, string condition)
        {
            return job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", condition);
        }

        /// <summary>A serial number that no row of the table has yet (the screens give SerialNo themselves).</summary>
        static int NextSerial(string table)
        {
            // MAX + 1 over the whole table, where ISNULL turns an empty table's NULL into 0, so
            // the first number is 1. The table name is pasted into the SQL text rather than bound,
            // so callers pass only fixed table names.
            return Convert.ToInt32(WebSession.Scalar("SELECT ISNULL(MAX(SerialNo), 0) + 1 FROM " + table));
        }

        static int Count(string sql, params object[] values)
        {
            return Convert.ToInt32(WebSession.Scalar(sql, values));
        }

        static string BillNoOf(string json)
        {
            // Returns the string value of the first "BillNo" key found anywhere in the text,
            // whether or not a space follows the colon. When nothing matches, Groups[1].Value is
            // an empty string, and one fact relies on that to check that a save gave a number. If
            // a body row also carries a BillNo, whichever occurrence comes first in the text is
            // returned.
            return System.Text.RegularExpressions.Regex.Match(json, "\"BillNo\":\\s*\"([^\"]*)\"").Groups[1].Value;
        }

        /// <summary>Saves a bill (a head and its rows) as its edit form does, and gives back the number the screen gave it.</summary>
        static string SaveBill(MvcJob job, string head, string body)
        {
            // New bills go in with opstatus add and an empty delete list. Callers pass BillNo "*"
            // in the head and an empty BillNo in each row, and the screen numbers the bill.
            string saved = job.Call("Save", "opstatus", "add", "data", head, "body", body, "delbody", "[]");
            // The \s* accepts both "Success":true and "Success": true. Some screens omit the
            // space, as the purchase and fleet-truck facts below show by matching without it.
            Assert.Matches("\"Success\":\\s*true", saved);
            return BillNoOf(saved);
        }

        [Fact]
        public void RepairStandardIsSavedChangedListedAndDeleted()
        {
            // The standard is keyed by a unique WxLxCode. The edit reuses that code, so the list
            // must then show a single row carrying the new name, not two rows.
            var job = new MvcJob("TruckMng/MsKfBzWx");
            string code = WebSession.Unique("JW");
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add", "data", "{\"WxLxCode\":\"" + code + "\",\"WxLxName\":\"二级保养\",\"FyTotal\":500}"));
            // The edit is sent with opstatus edit and the same key, and it changes both the name
            // and the cost of the existing row.
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "edit", "data", "{\"WxLxCode\":\"" + code + "\",\"WxLxName\":\"三级保养\",\"FyTotal\":800}"));
            string list = List(job, "WxLxCode='" + code + "'");
            Assert.Contains("\"totalCount\": 1", list);
            Assert.Contains("三级保养", list);
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"WxLxCode\":\"" + code + "\"}"));
            // Deletion is checked in tMsKfBzWx itself and not only through the list, so a row that
            // is merely hidden from the list would fail here.
            Assert.Equal(0, Count("SELECT COUNT(*) FROM tMsKfBzWx WHERE WxLxCode = @p0", code));
        }

        [Fact]
        public void SparePartFileIsSavedWithItsUnitListedAndDeleted()
        {
            var job = new MvcJob("TruckMng/MsTruckPlu");
            string plu = WebSession.Unique("JP");
            // The part is keyed by a unique PluCode. Its unit is checked again in the list row,
            // which shows the field is stored and returned unchanged.
            string saved = job.Call("Save", "opstatus", "add", "data", "{\"PluCode\":\"" + plu + "\",\"PluName\":\"机油\",\"Unit\":\"桶\",\"Spec\":\"4L\",\"Price\":120}");
            Assert.Contains("\"Success\": true", saved);
            string list = List(job, "PluCode='" + plu + "'");
            Assert.Contains("\"totalCount\": 1", list);
            // The list row carries the unit exactly as saved. The delete below sends only the
            // PluCode, so that field alone identifies the row.
            Assert.Contains("\"Unit\": \"桶\"", list);
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"PluCode\":\"" + plu + "\"}"));
            Assert.Equal(0, Count("SELECT COUNT(*) FROM tMsTruckPlu WHERE PluCode = @p0", plu));
        }

        [Fact]
        public void PartsStockInIsSavedWithItsRowsAndItsBatchTakesThePrice()
        {
            var job = new MvcJob("TruckMng/MsKfJh");
            string pcNo = WebSession.Unique("JPC");
            // The head has BillNo "*" and its one row has an empty BillNo. The screen numbers the
            // head and the row takes the same number, which GetBodyList by that number then
            // proves. The unique pcNo is the batch number that ties this stock-in row to the batch
            // saved below.
            string billNo = SaveBill(job, "{\"BillNo\":\"*\",\"BillType\":\"0\"}",
                "[{\"BillNo\":\"\",\"SerialNo\":1,\"PluCode\":\"JP1\",\"PluName\":\"机油\",\"Unit\":\"桶\",\"Price\":12.5,\"JhCount\":4,\"JhTotal\":50,\"PcNo\":\"" + pcNo + "\"}]");
            Assert.StartsWith("JH", billNo);
            Assert.Contains("\"totalCount\": 1", List(job, "BillNo='" + billNo + "'"));
            // GetBodyList returns the rows of one bill by its number, here the one row with a
            // count of 4 and its unit.
            string rows = job.Call("GetBodyList", "billno", billNo);
            Assert.Contains("\"JhCount\": 4", rows);
            Assert.Contains("\"Unit\": \"桶\"", rows);

            // the batch of the part that came in (MsJhSparepart) shows the price of its stock-in row
            var batch = new MvcJob("TruckMng/MsJhSparepart");
            // The batch is saved with its batch number and stock-in bill number but no price. The
            // answer returns the saved row with FPrice taken from the stock-in row of the same
            // batch, 12.5, and with the company code filled in from the logged-in user.
            string saved = batch.Call("Save", "opstatus", "add", "data", "{\"PcNo\":\"" + pcNo + "\",\"PluCode\":\"JP1\",\"PluName\":\"机油\",\"Unit\":\"桶\",\"JhBillNo\":\"" + billNo + "\",\"RealMil\":100}");
            Assert.Contains("\"Success\": true", saved);
            Assert.Contains("\"OrgCode\": \"DEMO\"", saved);
            // 12.5 is the Price of the stock-in row above. The batch itself was sent without
            // FPrice, so the value can only come from that row.
            Assert.Contains("\"FPrice\": 12.5", saved);
            Assert.Contains("\"TotalProperty\": 1", List(batch, "PcNo='" + pcNo + "'"));
            Assert.Contains("\"Success\": true", batch.Call("Delete", "data", "{\"PcNo\":\"" + pcNo + "\"}"));

            // The stock-in is deleted after its batch. The check is on tMsKfJhBody, so deleting
            // the head must remove its rows as well.
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"BillNo\":\"" + billNo + "\"}"));
            Assert.Equal(0, Count("SELECT COUNT(*) FROM tMsKfJhBody WHERE BillNo = @p0", billNo));
        }

        [Fact]
        public void PartBatchWithoutAStockInRowIsListed()
        {
            var batch = new MvcJob("TruckMng/MsJhSparepart");
            string pcNo = WebSession.Unique("JPC");
            // The batch is inserted directly, with no stock-in bill behind it, to see how the list
            // handles a batch with no price source.
            WebSession.Execute("INSERT INTO tMsJhSparepart (PcNo, PluCode, PluName, OrgCode, RealMil) VALUES (@p0, 'JP1', N'机油', 'DEMO', 100)", pcNo);
            string list = List(batch, "PcNo='" + pcNo + "'");
            Assert.Contains("\"TotalProperty\": 1", list);
            // The list still shows the batch and gives FPrice 0 where no stock-in row supplies a
            // price, so an unmatched batch is kept rather than dropped.
            Assert.Contains("\"FPrice\": 0", list);
        }

        [Fact]
        public void PartsIssueIsSavedWithItsRowsListedAndDeleted()
        {
            var job = new MvcJob("TruckMng/MsKfLy");
            string truckNo = WebSession.Unique("J沪");
            // An issue carries the truck the parts go to. The unique truck number keeps this bill
            // apart, and the row records 2 issued at 12.5, a total of 25.
            string billNo = SaveBill(job, "{\"BillNo\":\"*\",\"BillType\":\"0\",\"TruckNo\":\"" + truckNo + "\"}",
                "[{\"BillNo\":\"\",\"SerialNo\":1,\"PluCode\":\"JP1\",\"PluName\":\"机油\",\"Unit\":\"桶\",\"Price\":12.5,\"LyCount\":2,\"LyTotal\":25}]");
            Assert.StartsWith("LY", billNo);
            Assert.Contains("\"total\": 1", List(job, "BillNo='" + billNo + "'"));
            Assert.Contains("\"LyCount\": 2", job.Call("GetBodyList", "billno", billNo));
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"BillNo\":\"" + billNo + "\"}"));
            // Both the head and the body tables are checked after the delete, so a delete that
            // left either behind would fail.
            Assert.Equal(0, Count("SELECT COUNT(*) FROM tMsKfLyHead WHERE BillNo = @p0", billNo));
            Assert.Equal(0, Count("SELECT COUNT(*) FROM tMsKfLyBody WHERE BillNo = @p0", billNo));
        }

        [Fact]
        public void PartsStockInSearchForTwoBillsListsNoTyreBill()
        {
            var job = new MvcJob("TruckMng/MsKfJh");
            // PluType 0 marks a parts bill and 1 a tyre bill. Both bills are saved with no rows,
            // since only the head decides which list shows them.
            string part = SaveBill(job, "{\"BillNo\":\"*\",\"BillType\":\"0\",\"PluType\":\"0\"}", "[]");
            string tyre = SaveBill(job, "{\"BillNo\":\"*\",\"BillType\":\"0\",\"PluType\":\"1\"}", "[]");
            // the parts list shows parts bills only, whichever bills a search names
            string list = List(job, "BillNo='" + tyre + "' or BillNo='" + part + "'");
            // The condition ORs the numbers of both bills, yet only one row comes back. The
            // screen's parts filter therefore covers the whole condition, each side of the OR
            // included.
            Assert.Contains("\"totalCount\": 1", list);
            Assert.DoesNotContain(tyre, list);
        }

        [Fact]
        public void PartsIssueSearchForTwoBillsListsNoTyreBill()
        {
            var job = new MvcJob("TruckMng/MsKfLy");
            string part = SaveBill(job, "{\"BillNo\":\"*\",\"BillType\":\"0\",\"PluType\":\"0\"}", "[]");
            string tyre = SaveBill(job, "{\"BillNo\":\"*\",\"BillType\":\"0\",\"PluType\":\"1\"}", "[]");
            // the parts issues' list shows parts bills only, whichever bills a search names
            string list = List(job, "BillNo='" + tyre + "' or BillNo='" + part + "'");
            // This screen reports its count as total rather than totalCount, so the same check
            // uses its key.
            Assert.Contains("\"total\": 1", list);
            Assert.DoesNotContain(tyre, list);
        }

        [Fact]
        public void PartsPurchaseIsSavedWithItsRowsListedAndDeleted()
        {
            var job = new MvcJob("TruckMng/KfCg");
            // Purchase bills are numbered with CG. This screen answers without a space after the
            // colon, so its checks match "totalCount":1 and "Success":true.
            string billNo = SaveBill(job, "{\"BillNo\":\"*\"}", "[{\"BillNo\":\"\",\"SerialNo\":1,\"PluCode\":\"JP1\",\"PluName\":\"机油\",\"Unit\":\"桶\",\"Price\":12.5,\"CgCount\":2}]");
            Assert.StartsWith("CG", billNo);
            Assert.Contains("\"totalCount\":1", List(job, "BillNo='" + billNo + "'"));
            Assert.Contains("\"PluCode\":\"JP1\"", job.Call("GetBodyList", "billno", billNo));
            Assert.Contains("\"Success\":true", job.Call("Delete", "data", "{\"BillNo\":\"" + billNo + "\"}"));
            Assert.Equal(0, Count("SELECT COUNT(*) FROM tKfCgBody WHERE BillNo = @p0", billNo));
        }

        [Fact]
        public void StockOutAndStockInBillsAreSavedWithTheirRowsAndDeleted()
        {
            // The stock-out screen (CK) and the stock-in screen (RK) share one flow. The screen
            // name cut from the path chooses the expected prefix and builds the body table name,
            // for example ValreRelCk gives tValreRelCkBody.
            foreach (string path in new[] { "TruckMng/ValreRelCk", "TruckMng/ValreRelRk" })
            {
                var job = new MvcJob(path);
                string screen = path.Substring("TruckMng/".Length);
                string billNo = SaveBill(job, "{\"BillNo\":\"*\"}", "[{\"BillNo\":\"\",\"SerialNo\":1,\"PluCode\":\"JP1\",\"PluName\":\"机油\",\"Unit\":\"桶\",\"Price\":12.5}]");
                // The prefix check ties each screen to its own number series, so a stock-in
                // numbered CK would fail here.
                Assert.StartsWith(screen == "ValreRelCk" ? "CK" : "RK", billNo);
                Assert.Contains("\"totalCount\": 1", List(job, "BillNo='" + billNo + "'"));
                Assert.Contains("\"PluName\": \"机油\"", job.Call("GetBodyList", "billno", billNo));
                Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"BillNo\":\"" + billNo + "\"}"));
                // The body table name is built from the screen name, so the same check covers
                // tValreRelCkBody and tValreRelRkBody.
                Assert.Equal(0, Count("SELECT COUNT(*) FROM t" + screen + "Body WHERE BillNo = @p0", billNo));
            }
        }

        [Fact]
        public void BulkCargoBillIsSavedListedAndDeleted()
        {
            var job = new MvcJob("TruckMng/ValreRelBulk");
            string cust = WebSession.Unique("客户");
            // The bulk cargo bill is found by a unique customer name and numbered SH. It is saved
            // with no rows, and only its head table is checked after the delete.
            string billNo = SaveBill(job, "{\"BillNo\":\"*\",\"CustName\":\"" + cust + "\"}", "[]");
            Assert.StartsWith("SH", billNo);
            Assert.Contains("\"totalCount\": 1", List(job, "BillNo='" + billNo + "'"));
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"BillNo\":\"" + billNo + "\"}"));
            Assert.Equal(0, Count("SELECT COUNT(*) FROM tValreRelBulkHead WHERE BillNo = @p0", billNo));
        }

        [Fact]
        public void FleetTruckIsSavedLoadedAndDeleted()
        {
            var job = new MvcJob("TruckMng/WlTruck");
            string truckNo = WebSession.Unique("J沪");
            // The fleet truck is keyed by a unique truck number. This screen also answers with no
            // space after the colon.
            Assert.Contains("\"Success\":true", job.Call("Save", "opstatus", "add", "data", "{\"TruckNo\":\"" + truckNo + "\",\"TruckSpec\":\"20T\",\"TruckType\":\"1\"}"));
            Assert.Contains("\"totalCount\":1", List(job, "TruckNo='" + truckNo + "'"));
            // GetData with handle edit loads the single record that matches the condition, as the
            // edit form opens it, and shows the saved TruckSpec.
            Assert.Contains("\"TruckSpec\":\"20T\"", job.Call("GetData", "handle", "edit", "condition", "TruckNo='" + truckNo + "'"));
            Assert.Contains("\"Success\":true", job.Call("Delete", "data", "{\"TruckNo\":\"" + truckNo + "\"}"));
            Assert.Equal(0, Count("SELECT COUNT(*) FROM tWlTruck WHERE TruckNo = @p0", truckNo));
        }

        [Fact]
        public void InsurerIsSavedListedAndDeleted()
        {
            var job = new MvcJob("TruckMng/ValreRelInsureLtd");
            string code = WebSession.Unique("JI");
            // The insurer is keyed by a unique code and saved with opstatus add.
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add", "data", "{\"Code\":\"" + code + "\",\"Name\":\"平安保险\"}"));
            // A second add under the same code is refused with Success false. The list still shows
            // the first name, so the refused save changed nothing.
            Assert.Contains("\"Success\": false", job.Call("Save", "opstatus", "add", "data", "{\"Code\":\"" + code + "\",\"Name\":\"重复\"}"));
            Assert.Contains("平安保险", List(job, "Code='" + code + "'"));
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"Code\":\"" + code + "\"}"));
            Assert.Equal(0, Count("SELECT COUNT(*) FROM tValreRelInsureLtd WHERE Code = @p0", code));
        }

        [Fact]
        public void DriverIsSavedInTheUsersCompanyListedAndDeleted()
        {
            var job = new MvcJob("TruckMng/ValreRelDriver");
            string code = WebSession.Unique("JD");
            // The data sent carries no company, yet the answer contains the saved record with the
            // company code filled in from the logged-in user.
            string saved = job.Call("Save", "opstatus", "add", "data", "{\"DrvCode\":\"" + code + "\",\"DrvName\":\"张三\",\"Mobile\":\"13800000000\"}");
            Assert.Contains("\"Success\": true", saved);
            Assert.Contains("\"OrgCode\": \"DEMO\"", saved);
            string list = List(job, "DrvCode='" + code + "'");
            Assert.Contains("\"totalProperty\": 1", list);
            // The driver is deleted by its GID. The save did not send one, so the GID is read back
            // from the table by the unique driver code, and the list is then checked with this
            // screen's totalProperty key.
            string gid = (string)WebSession.Scalar("SELECT GID FROM tValreRelDriver WHERE DrvCode = @p0", code);
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"GID\":\"" + gid + "\"}"));
            Assert.Contains("\"totalProperty\": 0", List(job, "DrvCode='" + code + "'"));
        }

        [Fact]
        public void MileageIsSavedSummedAndDeleted()
        {
            var job = new MvcJob("TruckMng/MsMlieage");
            string truckNo = WebSession.Unique("J沪");
            // On this screen the caller supplies SerialNo, so the fact takes the next free number.
            // The delete below is keyed by that number alone.
            int serial = NextSerial("tMsMlieage");
            string saved = job.Call("Save", "opstatus", "add", "data", "{\"SerialNo\":" + serial + ",\"TruckNo\":\"" + truckNo + "\",\"RptDate\":\"2026-12-01\",\"TotalMil\":1000,\"HeavyMileage\":600,\"EmptyMileage\":400}");
            Assert.Contains("\"Success\": true", saved);
            Assert.Contains("\"totalCount\": 1", List(job, "TruckNo='" + truckNo + "'"));
            // GetDataSum totals the rows that match the condition. With the single row of this
            // unique truck, the sum equals its own 1000.
            Assert.Contains("\"TotalMil\": 1000", job.Call("GetDataSum", "handle", "edit", "condition", "TruckNo='" + truckNo + "'"));
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"SerialNo\":" + serial + "}"));
            Assert.Equal(0, Count("SELECT COUNT(*) FROM tMsMlieage WHERE TruckNo = @p0", truckNo));
        }

        [Fact]
        public void TyreRepairIsSavedInTheUsersCompanyAndListed()
        {
            var job = new MvcJob("TruckMng/ValreRelTyreWx");
            string truckNo = WebSession.Unique("J沪");
            int serial = NextSerial("tValreRelTyreWx");
            // SerialNo is supplied by the fact as on the mileage screen, and the repair cost of 80
            // is checked in the list.
            string saved = job.Call("Save", "opstatus", "add", "data", "{\"SerialNo\":" + serial + ",\"TruckNo\":\"" + truckNo + "\",\"PcNo\":\"JT1\",\"PluCode\":\"JP1\",\"WxTotal\":80,\"WxDate\":\"2026-12-01\"}");
            Assert.Contains("\"Success\": true", saved);
            string list = List(job, "TruckNo='" + truckNo + "'");
            // This list reports its count as TotalCount with a capital T, unlike the other
            // screens.
            Assert.Contains("\"TotalCount\": 1", list);
            Assert.Contains("\"WxTotal\": 80", list);
            // The company code is checked in the table because this save's answer is not
            // inspected. It must equal the logged-in user's company, which the data sent did not
            // contain.
            Assert.Equal("DEMO", WebSession.Scalar("SELECT OrgCode FROM tValreRelTyreWx WHERE SerialNo = @p0", serial));
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"SerialNo\":" + serial + "}"));
            Assert.Contains("\"TotalCount\": 0", List(job, "TruckNo='" + truckNo + "'"));
        }

        [Fact]
        public void TyreFileIsSavedListedAndDeleted()
        {
            var job = new MvcJob("TruckMng/ValreRelTyreAcc");
            string truckNo = WebSession.Unique("J沪");
            int serial = NextSerial("tValreRelTyreAcc");
            // The tyre file row records the truck, batch, part, tyre position and planned mileage,
            // and is keyed by the SerialNo the fact chose.
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add", "data", "{\"SerialNo\":" + serial + ",\"TruckNo\":\"" + truckNo + "\",\"PcNo\":\"JT1\",\"PluCode\":\"JP1\",\"TyrePos\":\"1\",\"UseDate\":\"2026-12-01\",\"PlanMil\":100000}"));
            string list = List(job, "TruckNo='" + truckNo + "'");
            Assert.Contains("\"totalCount\": 1", list);
            Assert.Contains("\"PlanMil\": 100000", list);
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"SerialNo\":" + serial + "}"));
            Assert.Contains("\"totalCount\": 0", List(job, "TruckNo='" + truckNo + "'"));
        }

        [Fact]
        public void CityDistanceIsAddedListedByItsConditionAndDeleted()
        {
            var job = new MvcJob("TruckMng/CityDistance");
            string id = WebSession.Unique("JC"), name = WebSession.Unique("城");
            // This screen saves as a grid: ProjectBody holds new or changed rows and
            // ProjectDelBody holds the rows to drop. The new row is sent with an empty id, so the
            // fact gives it an id of its own right after.
            Assert.Contains("\"Success\": true", job.Call("Save", "ProjectBody", "[{\"id\":\"\",\"NAME\":\"" + name + "\",\"DISTANCE\":\"100\",\"PAY_DISTANCE\":\"90\",\"IN_PROVINCE\":\"1\",\"AREANAME\":\"华东\"}]", "ProjectDelBody", "[]"));
            // NAME is unique for each run, so this update touches only the row just added. The id
            // it sets is what the edit and delete below use to address the row.
            WebSession.Execute("UPDATE City_Distance SET id = @p0 WHERE NAME = @p1", id, name);
            string list = List(job, "NAME='" + name + "'");
            Assert.Contains("\"RecordCount\": 1", list);
            // IN_PROVINCE 1 comes back as the in-province label in IN_PROVINCE_REF. The edit below
            // sends 0, and the list then shows the other label.
            Assert.Contains("\"IN_PROVINCE_REF\": \"省内\"", list);
            Assert.Contains("\"Success\": true", job.Call("Save", "ProjectBody", "[{\"id\":\"" + id + "\",\"NAME\":\"" + name + "\",\"DISTANCE\":\"120\",\"IN_PROVINCE\":\"0\"}]", "ProjectDelBody", "[]"));
            Assert.Contains("省外", List(job, "NAME='" + name + "'"));
            // The delete posts only ProjectDelBody with the row's id and no ProjectBody at all, so
            // the save accepts a missing changed-rows list.
            Assert.Contains("\"Success\": true", job.Web.Post("TruckMng/CityDistance/Save", new System.Collections.Generic.Dictionary<string, string> { { "ProjectDelBody", "[{\"id\":\"" + id + "\"}]" } }));
            Assert.Contains("\"RecordCount\": 0", List(job, "NAME='" + name + "'"));
        }

        [Fact]
        public void TruckTeamIsSavedAndTakesATruck()
        {
            var job = new MvcJob("TruckMng/ValreRelTruckTeam");
            string gid = Guid.NewGuid().ToString(), team = WebSession.Unique("队");
            // The team row carries a GID made by the fact, so AddTeamTruck can name the team
            // without reading it back. The team name is unique and is found in the list by
            // TEAMNAME.
            Assert.Contains("\"Success\": true", job.Call("Save", "ProjectBody", "[{\"GID\":\"" + gid + "\",\"TEAMNAME\":\"" + team + "\",\"ORGCODE\":\"DEMO\"}]", "ProjectDelBody", "[]"));
            Assert.Contains("\"TEAMNAME\": \"" + team + "\"", List(job, "TEAMNAME='" + team + "'"));

            string truckNo = WebSession.Unique("J沪");
            // The truck screen's save takes every grid list: its rows, its cards and its monthly
            // costs, each with a delete list, all sent empty here. The answer is not checked; the
            // team steps below show the truck exists.
            job.Web.Post("TruckMng/ValreRelTruck/Save", new System.Collections.Generic.Dictionary<string, string> {
                { "opstatus", "add" }, { "data", "{\"TruckNo\":\"" + truckNo + "\",\"TruckType\":\"1\"}" },
                { "body", "[]" }, { "delbody", "[]" }, { "Cardbody", "[]" }, { "Carddelbody", "[]" }, { "TruckMonthbody", "[]" }, { "TruckMonthdelbody", "[]" } });
            // AddTeamTruck writes the team's GID into the truck's TEAMGID column and answers with
            // the team's trucks, one here.
            Assert.Contains("\"totalCount\": 1", job.Call("AddTeamTruck", "TEAMGID", gid, "TRUCKNO", truckNo));
            Assert.Equal(gid, WebSession.Scalar("SELECT TEAMGID FROM tValreRelTruck WHERE TruckNo = @p0", truckNo));
            job.Call("DelTeamTruck", "TRUCKNO", truckNo);
            // DelTeamTruck clears TEAMGID to an empty string rather than NULL, which is what this
            // equality check expects.
            Assert.Equal("", WebSession.Scalar("SELECT TEAMGID FROM tValreRelTruck WHERE TruckNo = @p0", truckNo));
        }
        [Fact]
        public void TruckRepairIsSavedWithItsItemsAndPartsAndDeleted()
        {
            var job = new MvcJob("TruckMng/MsKfWx");
            string truckNo = WebSession.Unique("J沪");
            // Two sets of rows go in with the head: body holds the repair items and bodyplu holds
            // the parts, each with its own delete list. Both sets are numbered by the head's new
            // BillNo.
            string saved = job.Call("Save", "opstatus", "add", "data", "{\"BillNo\":\"*\",\"TruckNo\":\"" + truckNo + "\"}",
                "body", "[{\"BillNo\":\"\",\"SerialNo\":1,\"WxLxCode\":\"JW1\",\"FyTotal\":100}]", "delbody", "[]",
                "bodyplu", "[{\"BillNo\":\"\",\"SerialNo\":1,\"PluCode\":\"JP1\",\"PluName\":\"机油\"}]", "delbodyplu", "[]");
            Assert.Contains("\"Success\": true", saved);
            string billNo = BillNoOf(saved);
            Assert.Contains("\"TotalProperty\": 1", List(job, "BillNo='" + billNo + "'"));
            Assert.Contains("\"WxLxCode\": \"JW1\"", job.Call("GetBodyList", "billno", billNo));
            // GetBodyList shows the repair items only, so the parts row is counted directly in
            // tMsKfWxPlu under the same bill number.
            Assert.Equal(1, Count("SELECT COUNT(*) FROM tMsKfWxPlu WHERE BillNo = @p0", billNo));
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"BillNo\":\"" + billNo + "\"}"));
            Assert.Equal(0, Count("SELECT COUNT(*) FROM tMsKfWxHead WHERE BillNo = @p0", billNo));
        }

        [Fact]
        public void StockRowIsSavedInTheUsersCompanyListedAndDeleted()
        {
            var job = new MvcJob("TruckMng/MsLsKc");
            int serial = NextSerial("tMsLsKc");
            // The stock row is keyed by a caller-given SerialNo. The answer shows the company code
            // filled in from the user, and this screen reports its count as total.
            string saved = job.Call("Save", "opstatus", "add", "data", "{\"SerialNo\":" + serial + ",\"CkCode\":\"CK1\",\"PluCode\":\"JP1\",\"JxCount\":5,\"JxTotal\":60}");
            Assert.Contains("\"OrgCode\": \"DEMO\"", saved);
            // The condition here is a number without quotes, since SerialNo is numeric.
            string list = List(job, "SerialNo=" + serial);
            Assert.Contains("\"total\": 1", list);
            Assert.Contains("\"JxCount\": 5", list);
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"SerialNo\":" + serial + "}"));
            Assert.Contains("\"total\": 0", List(job, "SerialNo=" + serial));
        }

        [Fact]
        public void StockBatchRowIsSavedListedAndDeleted()
        {
            var job = new MvcJob("TruckMng/MsLsKcPc");
            int serial = NextSerial("tMsLsKcPc");
            // The batch stock row ties a store, a part and a batch number together. It is listed
            // and deleted by the caller-given SerialNo.
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add", "data", "{\"SerialNo\":" + serial + ",\"CkCode\":\"CK1\",\"PluCode\":\"JP1\",\"PcNo\":\"JPC9\",\"Unit\":\"桶\"}"));
            string list = List(job, "SerialNo=" + serial);
            Assert.Contains("\"totalCount\": 1", list);
            Assert.Contains("\"PcNo\": \"JPC9\"", list);
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"SerialNo\":" + serial + "}"));
            Assert.Equal(0, Count("SELECT COUNT(*) FROM tMsLsKcPc WHERE SerialNo = @p0", serial));
        }

        [Fact]
        public void PartsLedgerRowIsSavedListedAndDeleted()
        {
            var job = new MvcJob("TruckMng/MsLsPluAcc");
            int serial = NextSerial("tMsLsPluAcc");
            // A ledger row records one movement (TzType, a bill number and the moved count
            // JxFsCount) against a store and a part.
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add", "data", "{\"SerialNo\":" + serial + ",\"CkCode\":\"CK1\",\"PluCode\":\"JP1\",\"TzType\":\"1\",\"BillNo\":\"JH1\",\"JxFsCount\":5}"));
            string list = List(job, "SerialNo=" + serial);
            Assert.Contains("\"totalCount\": 1", list);
            Assert.Contains("\"JxFsCount\": 5", list);
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"SerialNo\":" + serial + "}"));
            Assert.Equal(0, Count("SELECT COUNT(*) FROM tMsLsPluAcc WHERE SerialNo = @p0", serial));
        }

        [Fact]
        public void ShortHaulBillIsNumberedSavedListedAndDeleted()
        {
            var job = new MvcJob("TruckMng/ValreRelDj");
            string cust = WebSession.Unique("客户");
            // The short-haul bill has no row grids, so only data is posted. It is numbered DJ and
            // found later by that number.
            string saved = job.Call("Save", "opstatus", "add", "data", "{\"BillNo\":\"*\",\"CustName\":\"" + cust + "\"}");
            Assert.Contains("\"Success\": true", saved);
            string billNo = BillNoOf(saved);
            Assert.StartsWith("DJ", billNo);
            // As on the other screens that fill it, the company code comes from the logged-in
            // user, not from the data sent.
            Assert.Contains("\"OrgCode\": \"DEMO\"", saved);
            Assert.Contains("\"totalCount\": 1", List(job, "BillNo='" + billNo + "'"));
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"BillNo\":\"" + billNo + "\"}"));
            Assert.Equal(0, Count("SELECT COUNT(*) FROM tValreRelDjHead WHERE BillNo = @p0", billNo));
        }
        /// <summary>
        /// Saves a business bill on the given screen with one container numbered mblNo + "C" and
        /// empty fixed-fee and fee grids. It asserts success and returns the number the screen
        /// gave. Facts then find the bill by that number or by the unique bill of lading.
        /// </summary>
        static string SaveBusinessBill(MvcJob job, string screen, string mblNo)
        {
            string saved = job.Web.Post("TruckMng/" + screen + "/Save", new System.Collections.Generic.Dictionary<string, string> {
                { "opstatus", "add" }, { "data", "{\"CustCode\":\"KH001\",\"CustName\":\"测试客户\",\"MblNo\":\"" + mblNo + "\",\"DstArea\":\"上海\"}" },
                { "ctnbody", "[{\"BillNo\":\"\",\"SerialNo\":1,\"ContainerType\":\"R1GP\",\"ContainerQty\":1,\"ContainerNo\":\"" + mblNo + "C\"}]" },
                { "ctndelbody", "[]" }, { "fixbody", "[]" }, { "fixdelbody", "[]" }, { "chfeebody", "[]" }, { "chfeedelbody", "[]" } });
            Assert.Contains("\"Success\": true", saved);
            return BillNoOf(saved);
        }

        [Fact]
        public void FeeAuditListsABusinessBillAndLocksItOnlyWhenItsFeesArePassed()
        {
            var job = new MvcJob("TruckMng/ValreRelBsAudit");
            string mblNo = WebSession.Unique("JMBL");
            // The bill is saved on ValreRelBs while the checks run through the audit screen's job.
            // Both screens share the login session of that job.
            string billNo = SaveBusinessBill(job, "ValreRelBs", mblNo);
            // The fees of a business bill hang on its GId, which starts with TMSBS, and not on its
            // BillNo. That is why the fees seeded below use the GId as BsNo.
            string gid = (string)WebSession.Scalar("SELECT GId FROM tValreRelBsHead WHERE BillNo = @p0", billNo);
            Assert.StartsWith("TMSBS", gid);

            // The audit list is searched by BsBillNo and shows the bill's containers joined into
            // ContainerNos, here the one container mblNo + "C".
            string list = List(job, "BsBillNo='" + billNo + "'");
            Assert.Contains("\"totalCount\": 1", list);
            Assert.Contains("\"ContainerNos\": \"" + mblNo + "C\"", list);
            Assert.Contains("\"BillType\": \"0\"", list);

            string bill = "[{\"BillType\":\"0\",\"BillNo\":\"" + billNo + "\",\"BsBillNo\":\"" + billNo + "\"}]";
            // A fee at status 1 on the bill blocks the lock, so Lock answers Success false with
            // the refusal message checked next.
            WebSession.Execute("INSERT INTO ch_fee (GId, BsNo, FeeStatus) VALUES (@p0, @p1, 1)", Guid.NewGuid().ToString(), gid);
            string refused = job.Call("Lock", "jsonbilllist", bill, "lockType", "1", "newStatus", "1");
            Assert.Contains("\"Success\": false", refused);
            Assert.Contains("费用没有全部审核通过", refused);

            // Once every fee of the bill is at status 0, the same Lock call succeeds and sets the
            // head's BillStatus to "1".
            WebSession.Execute("UPDATE ch_fee SET FeeStatus = 0 WHERE BsNo = @p0", gid);
            Assert.Contains("\"Success\": true", job.Call("Lock", "jsonbilllist", bill, "lockType", "1", "newStatus", "1"));
            Assert.Equal("1", WebSession.Scalar("SELECT BillStatus FROM tValreRelBsHead WHERE BillNo = @p0", billNo));
            // its fixed fees by the kind of bill; a kind it doesn't know is refused
            Assert.Contains("\"Success\": true", job.Call("GetFixFeeDataList", "billno", billNo, "billtype", "0"));
            // Bill type 9 is not a known kind, so the answer carries the refusal text instead of a
            // list.
            Assert.Contains("输入的类型不存在", job.Call("GetFixFeeDataList", "billno", billNo, "billtype", "9"));
        }

        [Fact]
        public void ContractBusinessBillIsSavedListedAndPrintedOnlyWhenItsFeesArePassed()
        {
            var job = new MvcJob("TruckMng/ValreRelBs_HT");
            string mblNo = WebSession.Unique("JMBL");
            // The contract screen numbers its bills with HTTD and otherwise saves the same fields
            // as the plain business bill.
            string billNo = SaveBusinessBill(job, "ValreRelBs_HT", mblNo);
            Assert.StartsWith("HTTD", billNo);
            Assert.Contains("\"totalCount\": 1", List(job, "MblNo='" + mblNo + "'"));
            Assert.Contains(mblNo + "C", job.Call("GetCtnBodyList", "billno", billNo));

            string gid = (string)WebSession.Scalar("SELECT GId FROM tValreRelBsHead WHERE BillNo = @p0", billNo);
            // Printing is allowed with no fees at all, and still allowed with a fee at status 0.
            // Adding one fee at status 1 is enough to refuse it, even though the status-0 fee is
            // still there.
            Assert.Contains("\"success\": true", job.Call("GetIsPrint", "billno", billNo, "Gid", gid));
            WebSession.Execute("INSERT INTO ch_fee (GId, BsNo, FeeStatus) VALUES (@p0, @p1, 0)", Guid.NewGuid().ToString(), gid);
            Assert.Contains("\"success\": true", job.Call("GetIsPrint", "billno", billNo, "Gid", gid));
            WebSession.Execute("INSERT INTO ch_fee (GId, BsNo, FeeStatus) VALUES (@p0, @p1, 1)", Guid.NewGuid().ToString(), gid);
            Assert.Contains("\"success\": false", job.Call("GetIsPrint", "billno", billNo, "Gid", gid));

            // The delete needs both the BillNo and the GId in its data. The head row is then gone
            // from tValreRelBsHead.
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"BillNo\":\"" + billNo + "\",\"GId\":\"" + gid + "\"}"));
            Assert.Equal(0, Count("SELECT COUNT(*) FROM tValreRelBsHead WHERE BillNo = @p0", billNo));
        }
        /// <summary>
        /// Adds a truck of TruckType 1 with the given card rows and an empty list for every other
        /// grid. The cards are sent with an empty OWNGID and are later found by the truck number,
        /// so the save links them to the truck.
        /// </summary>
        static void SaveTruck(MvcJob job, string truckNo, string cards)
        {
            Assert.Contains("\"Success\": true", job.Web.Post("TruckMng/ValreRelTruck/Save", new System.Collections.Generic.Dictionary<string, string> {
                { "opstatus", "add" }, { "data", "{\"TruckNo\":\"" + truckNo + "\",\"TruckType\":\"1\"}" },
                { "body", "[]" }, { "delbody", "[]" }, { "Cardbody", cards }, { "Carddelbody", "[]" }, { "TruckMonthbody", "[]" }, { "TruckMonthdelbody", "[]" } }));
        }

        [Fact]
        public void FuelCardOfATruckTakesTopUpsAndFillsAndShowsWhatRemains()
        {
            var job = new MvcJob("TruckMng/Card");
            string truckNo = WebSession.Unique("J沪"), card = Guid.NewGuid().ToString();
            SaveTruck(job, truckNo, "[{\"GID\":\"" + card + "\",\"CARDNO\":\"YK001\",\"CARDTYPE\":\"1\",\"OWNGID\":\"\"}]");
            Assert.Contains("\"CARDNO\": \"YK001\"", job.Call("GetDataList", "OWNGID", truckNo));

            // DealCard records one movement on the truck's card of the given type: the top-up adds
            // 500 and the two fills take 120 and 100, so 500 − 120 − 100 = 400 remains. The
            // answers of these calls are not checked.
            job.Call("DealCard", "BILLNO", "PC1", "OWNID", truckNo, "CARDTYPE", "1", "Operate", "充值", "Innum", "500", "Outnum", "0");
            job.Call("DealCard", "BILLNO", "PC2", "OWNID", truckNo, "CARDTYPE", "1", "Operate", "加油", "Innum", "0", "Outnum", "120");
            job.Call("DealCard", "BILLNO", "PC2", "OWNID", truckNo, "CARDTYPE", "1", "Operate", "加油", "Innum", "0", "Outnum", "100");
            Assert.Contains("\"data\": \"400", job.Call("GetCardRemain", "OWNID", truckNo, "CARDTYPE", "1"));
            Assert.Contains("\"REMAIN\": \"400", job.Call("GetDataList", "OWNGID", truckNo));
            // Three movements were recorded but two use rows are expected for the card; the two
            // fills share bill PC2.
            Assert.Contains("\"totalProperty\": 2", job.Call("GetUseList", "CARDGID", card));
            Assert.Contains("\"data\": \"2\"", job.Call("SearchCardUse", "GID", card));

            // The PC2 use row is found by card and bill number and deleted first, then the card
            // itself. Each delete answers data 1, and the card is gone from tSavings_card.
            string use = (string)WebSession.Scalar("SELECT GID FROM tCard_Use WHERE CARDGID = @p0 AND BILLNO = 'PC2'", card);
            Assert.Contains("\"data\": 1", job.Call("DeleteCardUse", "GID", use));
            Assert.Contains("\"data\": 1", job.Call("DeleteCard", "GID", card));
            Assert.Equal(0, Count("SELECT COUNT(*) FROM tSavings_card WHERE GID = @p0", card));
        }

        [Fact]
        public void TruckFeeIsCreatedChangedListedAndDeleted()
        {
            var job = new MvcJob("TruckMng/ValreRelTruckFee");
            string truckNo = WebSession.Unique("J沪");
            SaveTruck(job, truckNo, "[]");
            // CreateTruckFee answers with the new row, its GID included. The truck is saved first
            // so the fee has a truck to belong to.
            string created = job.Call("CreateTruckFee", "data", "{\"TruckNo\":\"" + truckNo + "\",\"FeeDate\":\"2026-12-01 00:00:00\",\"FeeName\":\"路桥费\",\"Amount\":150}");
            Assert.Contains("\"Amount\": \"150", created);
            // The GID is pulled out with a pattern that expects a space after the colon, as this
            // answer is formatted.
            string gid = System.Text.RegularExpressions.Regex.Match(created, "\"GID\": \"([^\"]*)\"").Groups[1].Value;
            // SaveTruckFee changes the same row, found by its GID, from 150 to 180, and the answer
            // shows the new amount.
            Assert.Contains("\"Amount\": \"180", job.Call("SaveTruckFee", "data", "{\"GID\":\"" + gid + "\",\"TruckNo\":\"" + truckNo + "\",\"FeeDate\":\"2026-12-02\",\"FeeName\":\"路桥费\",\"Amount\":180}"));
            Assert.Contains("\"totalCount\": 1", List(job, "TruckNo='" + truckNo + "'"));
            Assert.Contains("路桥费", job.Call("GetData", "condition", "GID='" + gid + "'"));
            Assert.Contains("\"Success\": true", job.Call("DeleteTruckFee", "data", "{\"GID\":\"" + gid + "\"}"));
            Assert.Contains("\"totalCount\": 0", List(job, "TruckNo='" + truckNo + "'"));
        }

        [Fact]
        public void GpsAndMonitorPointScreensOpenFromTheMenu()
        {
            var gps = new MvcJob("TruckMng/GPSLocation");
            // Each view is loaded as a page and recognised by its title text, the screen name and
            // the view name joined by " - ".
            foreach (string view in new[] { "Edit", "IndexTyre", "EditTyre" })
                Assert.Contains("GPSLocation - " + view, gps.Web.Get("TruckMng/GPSLocation/" + view));
            var point = new MvcJob("TruckMng/ValreRel_LK_Point");
            Assert.Contains("ValreRel_LK_Point - Edit", point.Web.Get("TruckMng/ValreRel_LK_Point/Edit"));
        }
        /// <summary>A business bill with one dispatch, whose fees are a land freight of 800 to receive and fuel of 300 to pay.</summary>
        static string DispatchWithFees(MvcJob job, string mblNo)
        {
            // The dispatch refers to the business bill through RefBillNo and shares its bill of
            // lading, so reports can find both by MblNo.
            string billNo = SaveBusinessBill(job, "ValreRelBs", mblNo);
            string saved = job.Web.Post("TruckMng/ValreRelPc/Save", new System.Collections.Generic.Dictionary<string, string> {
                { "opstatus", "add" }, { "data", "{\"RefBillNo\":\"" + billNo + "\",\"TruckNo\":\"J沪R1\",\"ContainerType\":\"R1GP\",\"MblNo\":\"" + mblNo + "\",\"ExpDate\":\"2026-12-05\"}" },
                { "ctnbody", "[]" }, { "ctndelbody", "[]" }, { "fixbody", "[]" }, { "fixdelbody", "[]" }, { "chfeebody", "[]" }, { "chfeedelbody", "[]" } });
            Assert.Contains("\"Success\": true", saved);
            // A dispatch's fees hang on its gId, which is looked up from the number the save
            // returned.
            string gid = (string)WebSession.Scalar("SELECT gId FROM tValreRelPcHead WHERE BillNo = @p0", BillNoOf(saved));
            // FeeType 1 is the receivable of 800 and FeeType 2, seeded next, the payable of 300.
            // Both are at FeeStatus 0, so they count wherever only audited fees are summed.
            WebSession.Execute("INSERT INTO ch_fee (GId, BsNo, FeeStatus, FeeType, FeeName, Amount) VALUES (@p0, @p1, 0, 1, '陆运费', 800)", Guid.NewGuid().ToString(), gid);
            WebSession.Execute("INSERT INTO ch_fee (GId, BsNo, FeeStatus, FeeType, FeeName, Amount) VALUES (@p0, @p1, 0, 2, '油费', 300)", Guid.NewGuid().ToString(), gid);
            return BillNoOf(saved);
        }

        [Fact]
        public void ProfitReportShowsEachDispatchsReceivablesPayablesAndProfit()
        {
            var job = new MvcJob("TruckMng/RPT_zb_lrbb");
            string mblNo = WebSession.Unique("JMBL");
            string pcNo = DispatchWithFees(job, mblNo);
            // The condition uses the report's alias h for the dispatch head, so the column name
            // must carry that prefix.
            string report = List(job, "h.mblno='" + mblNo + "'");
            Assert.Contains("\"totalCount\": 1", report);
            Assert.Contains("\"billno\": \"" + pcNo + "\"", report);
            Assert.Contains("\"ys\": \"800", report);
            Assert.Contains("\"yf\": \"300", report);
            // lr is the receivable minus the payable, 800 − 300 = 500, on the dispatch row.
            Assert.Contains("\"lr\": \"500", report);
            Assert.Contains("\"ContainerType\": \"20GP\"", report);
            Assert.Contains("\"success\": true", job.Call("GetDept", "condition", ""));
        }

        [Fact]
        public void LandFreightReportSumsTheAuditedFeesOfACustomersDispatches()
        {
            var job = new MvcJob("TruckMng/RPT_ly");
            string mblNo = WebSession.Unique("JMBL");
            DispatchWithFees(job, mblNo);
            // The land freight report uses the alias N for the business bill and names the
            // customer of that bill.
            string report = List(job, "N.MblNo='" + mblNo + "'");
            Assert.Contains("\"totalCount\": 1", report);
            Assert.Contains("\"CUSTOMERNAME\": \"测试客户\"", report);
            Assert.Contains("\"lyf\": \"800", report);
            Assert.Contains("\"zf\": \"300", report);
            // zong adds the two fees of the dispatch, 800 + 300 = 1100.
            Assert.Contains("\"zong\": \"1100", report);
        }

        [Fact]
        public void LandFreightReportCountsTheFeesOnceForABillOfSeveralContainers()
        {
            var job = new MvcJob("TruckMng/RPT_ly");
            string mblNo = WebSession.Unique("JMBL");
            DispatchWithFees(job, mblNo);
            // the containers as the bill's Excel import keeps them: a row each, under the bill's GId
            string gid = (string)WebSession.Scalar("SELECT GId FROM tValreRelBsHead WHERE MblNo = @p0", mblNo);
            // Two container rows are added under the bill's GId. The freight and the total below
            // stay at 800 and 1100, the same as without them, so the fees are not repeated once
            // per container.
            for (int i = 1; i <= 2; i++)
                WebSession.Execute("INSERT INTO tValreRelBsCtn (BillNo, SerialNo, ContainerType, ContainerQty, ContainerNo) VALUES (@p0, @p1, '40GP', 1, @p2)", gid, i, mblNo + i);
            string report = List(job, "N.MblNo='" + mblNo + "'");
            Assert.Contains("\"lyf\": \"800", report);
            Assert.Contains("\"zong\": \"1100", report);
        }
        /// <summary>Two transfers of one truck on one day to one destination, as the Excel import of the screen enters them (status 1, entered).</summary>
        static string[] Transfers(string truckNo)
        {
            // Row i gets Tons 10 − 5i, Amount_1 1000 − 500i and Amount_2 600 − 300i. That makes
            // the first row 10, 1000, 600 and the second 5, 500, 300. Both have distance 100,
            // nothing paid and HZSTATUS 1.
            var gids = new[] { Guid.NewGuid().ToString(), Guid.NewGuid().ToString() };
            // The contract and bill of lading numbers differ per row (HT0/M0 and HT1/M1), while
            // truck, day and destination are shared. That is what lets the grouped list join them
            // into one row.
            for (int i = 0; i < 2; i++)
                WebSession.Execute("INSERT INTO tValreRel_HH_ZY (GID, OrgCode, Destination, ExpDate, TruckNo, ContractNo, MBLNO, Tons, Amount_1, Amount_2, Paid_Amount_1, Paid_Amount_2, HZSTATUS, In_Province, Distance, Pay_Distance)"
                    + " VALUES (@p0, 'DEMO', N'苏州', '2026-12-03', @p1, @p2, @p3, @p4, @p5, @p6, 0, 0, 1, 1, 100, 100)", gids[i], truckNo, "HT" + i, "M" + i, 10 - 5 * i, 1000 - 500 * i, 600 - 300 * i);
            return gids;
        }

        [Fact]
        public void TransfersAreListedGroupedSubmittedAndSettledInTurn()
        {
            var job = new MvcJob("TruckMng/ValreRel_HH_ZY");
            string truckNo = WebSession.Unique("J沪");
            string[] gids = Transfers(truckNo);
            // Remain_Amount_1 of the first row is its full 1000, since nothing has been paid.
            string list = List(job, "TruckNo='" + truckNo + "'");
            Assert.Contains("\"totalCount\": 2", list);
            Assert.Contains("\"Remain_Amount_1\": \"1000", list);
            // GetDataList_2 groups the truck's transfers of the same day and destination into one
            // row. It joins the contract numbers and adds the amounts, 1000 + 500 = 1500.
            string grouped = job.Call("GetDataList_2", "start", "0", "limit", "20", "sort", "", "condition", "TruckNo='" + truckNo + "'");
            Assert.Contains("\"ContractNo\": \"HT0,HT1\"", grouped);
            Assert.Contains("\"Amount_1\": \"1500", grouped);

            // GIDList is a comma-separated list of quoted GIDs that the server pastes into its
            // SQL, so each GID is wrapped in single quotes.
            string all = "'" + gids[0] + "','" + gids[1] + "'";
            // Submit moves both rows from status 1 (entered) to 2. The answer is not checked; the
            // count below is.
            job.Call("Submit", "GIDList", all);
            Assert.Equal(2, Count("SELECT COUNT(*) FROM tValreRel_HH_ZY WHERE TruckNo = @p0 AND HZSTATUS = 2", truckNo));

            // 1200 received: the older bills first, the first in full, the rest on the second
            Assert.Contains("\"Success\": true", job.Call("SetSettlement", "GIDList", all, "Amount_Settlement", "1200", "Type", "1"));
            Assert.Equal(1000m, WebSession.Scalar("SELECT Paid_Amount_1 FROM tValreRel_HH_ZY WHERE GID = @p0", gids[0]));
            // After 1000 on the first row, the second of 500 takes the remaining 200, leaving 300
            // of it unpaid.
            Assert.Equal(200m, WebSession.Scalar("SELECT Paid_Amount_1 FROM tValreRel_HH_ZY WHERE GID = @p0", gids[1]));

            string row = "{\"GID\":\"" + gids[0] + "\",\"OrgCode\":\"DEMO\",\"Destination\":\"苏州\",\"ExpDate\":\"2026-12-03\",\"TruckNo\":\"" + truckNo + "\",\"ContractNo\":\"HT0\",\"MBLNO\":\"M0\",\"Tons\":\"12\",\"Amount_1\":\"1000\",\"Amount_2\":\"600\",\"Remark\":\"改吨位\"}";
            // The grid save takes changed rows in body. The row is sent whole with only the
            // tonnage changed from 10 to 12.
            Assert.Contains("\"Success\": true", job.Call("Save", "body", "[" + row + "]", "delbody", "[]"));
            Assert.Equal(12m, WebSession.Scalar("SELECT Tons FROM tValreRel_HH_ZY WHERE GID = @p0", gids[0]));
        }

        [Fact]
        public void TransferAuditPassesOnlySubmittedTransfersAndRejectsThem()
        {
            var job = new MvcJob("TruckMng/ValreRel_HH_ZY_Audit");
            string truckNo = WebSession.Unique("J沪");
            string[] gids = Transfers(truckNo);
            string first = "'" + gids[0] + "'", second = "'" + gids[1] + "'";
            // Audit on a row still at status 1 leaves it unchanged, since only submitted rows can
            // be passed.
            job.Call("Audit", "GIDList", first);
            Assert.Equal(1, WebSession.Scalar("SELECT HZSTATUS FROM tValreRel_HH_ZY WHERE GID = @p0", gids[0]));

            // Once both are submitted (status 2), Audit passes the first to 0 and Reject sends the
            // second to 6.
            job.Call("Submit", "GIDList", first + "," + second);
            job.Call("Audit", "GIDList", first);
            job.Call("Reject", "GIDList", second);
            // A passed transfer reads status 0 and a rejected one 6. Both rows are still listed on
            // the audit screen.
            Assert.Equal(0, WebSession.Scalar("SELECT HZSTATUS FROM tValreRel_HH_ZY WHERE GID = @p0", gids[0]));
            Assert.Equal(6, WebSession.Scalar("SELECT HZSTATUS FROM tValreRel_HH_ZY WHERE GID = @p0", gids[1]));
            Assert.Contains("\"totalProperty\": 2", List(job, "TruckNo='" + truckNo + "'"));
        }
        [Fact]
        public void DispatchGridNumbersNewRowsAndTheOperationReportShowsThem()
        {
            var job = new MvcJob("TruckMng/MsRptPcHeadEdit");
            string mblNo = WebSession.Unique("JMBL");
            // BillNo "*" asks the grid save to number the row, and the empty OrgCode is filled
            // from the user's company, as the table check below shows.
            string row = "{\"BillNo\":\"*\",\"TruckNo\":\"J沪E1\",\"MblNo\":\"" + mblNo + "\",\"ExpDate\":\"2026-12-06T08:00:00\",\"CustomerName\":\"客户A\",\"OrgCode\":\"\"}";
            Assert.Contains("\"Success\": true", job.Call("SaveList", "data", "[" + row + "]"));
            string list = List(job, "MblNo='" + mblNo + "'");
            Assert.Contains("\"totalProperty\": 1", list);
            // New rows get a GId starting with PC_ and the status label of a new dispatch.
            Assert.Contains("\"GId\": \"PC_", list);
            Assert.Contains("\"PCSTATUSREF\": \"派车\"", list);
            string billNo = BillNoOf(list);
            Assert.StartsWith("PC", billNo);
            Assert.Equal("DEMO", WebSession.Scalar("SELECT OrgCode FROM tValreRelPcHead WHERE BillNo = @p0", billNo));

            // The edit is the same row with its real BillNo and GId in place of "*", and a
            // different truck. The change must reach that same head row rather than add a new one.
            string changed = row.Replace("\"BillNo\":\"*\"", "\"BillNo\":\"" + billNo + "\",\"GId\":\"" + WebSession.Scalar("SELECT gId FROM tValreRelPcHead WHERE BillNo = @p0", billNo) + "\"").Replace("J沪E1", "J沪E2");
            Assert.Contains("\"Success\": true", job.Call("SaveList", "data", "[" + changed + "]"));
            Assert.Equal("J沪E2", WebSession.Scalar("SELECT TruckNo FROM tValreRelPcHead WHERE BillNo = @p0", billNo));

            var report = new MvcJob("TruckMng/MsRptPcHeadOperate");
            // The operation report uses alias A and reports its row count as sum.
            string rows = report.Call("QryData_ZALDEREN", "start", "0", "limit", "20", "sort", "", "condition", "A.MblNo='" + mblNo + "'");
            Assert.Contains("\"sum\": 1", rows);
            Assert.Contains("\"TruckNo\": \"J沪E2\"", rows);
        }

        [Fact]
        public void DispatchQueryShowsTheDispatchesOfItsKindWithTheirBusinessBill()
        {
            var job = new MvcJob("TruckMng/MsRptPcHeadQry");
            string mblNo = WebSession.Unique("JMBL");
            string billNo = SaveBusinessBill(job, "ValreRelBs", mblNo);
            // Two dispatches on the same business bill, with BsType 7 and 1. The query keeps only
            // its own kind, 7, and shows the business bill's customer beside it.
            foreach (string bsType in new[] { "7", "1" })
                Assert.Contains("\"Success\": true", job.Web.Post("TruckMng/ValreRelPc/Save", new System.Collections.Generic.Dictionary<string, string> {
                    { "opstatus", "add" }, { "data", "{\"RefBillNo\":\"" + billNo + "\",\"TruckNo\":\"J沪Q" + bsType + "\",\"BsType\":" + bsType + ",\"MblNo\":\"" + mblNo + "\"}" },
                    { "ctnbody", "[]" }, { "ctndelbody", "[]" }, { "fixbody", "[]" }, { "fixdelbody", "[]" }, { "chfeebody", "[]" }, { "chfeedelbody", "[]" } }));
            // The customer checked below comes from the business bill, so the query joins each
            // dispatch to its bill.
            string rows = job.Call("QryData", "start", "0", "limit", "20", "sort", "", "condition", "A.MblNo='" + mblNo + "'");
            Assert.Contains("\"sum\": 1", rows);
            Assert.Contains("J沪Q7", rows);
            Assert.Contains("测试客户", rows);
        }

        [Fact]
        public void DispatchOperationReportKeepsASearchForTwoBillsToTheUsersDataRange()
        {
            var job = new MvcJob("TruckMng/MsRptPcHeadEdit");
            string own = WebSession.Unique("JMBL"), other = WebSession.Unique("JMBL");
            foreach (string mblNo in new[] { own, other })
                Assert.Contains("\"Success\": true", job.Call("SaveList", "data", "[{\"BillNo\":\"*\",\"TruckNo\":\"J沪E1\",\"MblNo\":\"" + mblNo + "\",\"ExpDate\":\"2026-12-06T08:00:00\",\"CustomerName\":\"客户A\",\"OrgCode\":\"\"}]"));
            // The second dispatch is moved to another company, so a company-only range must hide
            // it.
            WebSession.Execute("UPDATE tValreRelPcHead SET OrgCode = 'OTHER' WHERE MblNo = @p0", other);
            // The visible range is stored per user and authority. The {0} is filled with 1 for the
            // company range and with 0 afterwards.
            string range = "UPDATE user_authority_range SET VISIBLERANGE = {0} WHERE USERID = 'U0000000-0000-0000-0000-000000000001'"
                + " AND AUTHORITYID = (SELECT GID FROM user_authority_info WHERE NAME = 'modTruckBs')";
            var report = new MvcJob("TruckMng/MsRptPcHeadOperate");
            // The finally block sets the range back to 0 even when an assertion fails, since later
            // facts read the same row for this user.
            try
            {
                // company range: the user's company's dispatches only, whichever dispatches a search names
                WebSession.Execute(string.Format(range, "1"));
                string rows = report.Call("QryData_ZALDEREN", "start", "0", "limit", "20", "sort", "", "condition", "A.MblNo='" + other + "' or A.MblNo='" + own + "'");
                // The comma after the 1 stops the pattern from matching counts such as 10 or 12.
                Assert.Contains("\"sum\": 1,", rows);
                Assert.DoesNotContain(other, rows);
            }
            finally
            {
                WebSession.Execute(string.Format(range, "0"));
            }
        }

        [Fact]
        public void DispatchQuerySearchForTwoBillsShowsOnlyTheDispatchesOfItsKind()
        {
            var job = new MvcJob("TruckMng/MsRptPcHeadQry");
            string mblNo = WebSession.Unique("JMBL"), other = WebSession.Unique("JMBL");
            string billNo = SaveBusinessBill(job, "ValreRelBs", mblNo);
            foreach (string bsType in new[] { "7", "1" })
                Assert.Contains("\"Success\": true", job.Web.Post("TruckMng/ValreRelPc/Save", new System.Collections.Generic.Dictionary<string, string> {
                    { "opstatus", "add" }, { "data", "{\"RefBillNo\":\"" + billNo + "\",\"TruckNo\":\"J沪Q" + bsType + "\",\"BsType\":" + bsType + ",\"MblNo\":\"" + mblNo + "\"}" },
                    { "ctnbody", "[]" }, { "ctndelbody", "[]" }, { "fixbody", "[]" }, { "fixdelbody", "[]" }, { "chfeebody", "[]" }, { "chfeedelbody", "[]" } }));
            // a search for two bills of lading keeps to the query's kind of dispatch and each one's business bill
            string rows = job.Call("QryData", "start", "0", "limit", "20", "sort", "", "condition", "A.MblNo='" + other + "' or A.MblNo='" + mblNo + "'");
            // The other bill of lading has no dispatch, so the OR can only bring in the BsType 1
            // dispatch, which the query's own kind filter keeps out.
            Assert.Contains("\"sum\": 1,", rows);
            Assert.Contains("J沪Q7", rows);
            Assert.DoesNotContain("J沪Q1", rows);
        }
        [Fact]
        public void FleetCheckOfAccountsSumsTheFreightAndOtherFeesPerBillAndPerDispatch()
        {
            var job = new MvcJob("TruckMng/ValreRelCheckAcc");
            string mblNo = WebSession.Unique("JMBL");
            string pcNo = DispatchWithFees(job, mblNo);
            // 500 of the 800 freight is marked as settled, and only on this dispatch's fee row.
            WebSession.Execute("UPDATE ch_fee SET Settlement = 500 WHERE FeeName = '陆运费' AND BsNo = (SELECT gId FROM tValreRelPcHead WHERE BillNo = @p0)", pcNo);

            string bills = List(job, "MblNo='" + mblNo + "'");
            // Two rows come back for this bill of lading. They carry the freight of 800, the
            // settled 500 and other fees of 300.
            Assert.Contains("\"totalCount\": 2", bills);
            Assert.Contains("\"Freight\": 800", bills);
            Assert.Contains("\"Settlement\": 500", bills);
            Assert.Contains("\"ExtrasFee\": 300", bills);

            Assert.Contains("ValreRelCheckAcc - PcIndex", job.Web.Get("TruckMng/ValreRelCheckAcc/PcIndex"));
            // The dispatch view is filtered to the receivable fee type 1, so one row comes back.
            // It carries the freight of 800, the business bill's customer as WTDW and the
            // dispatch's truck.
            string dispatches = job.Call("GetDataPcList", "start", "0", "limit", "20", "sort", "", "condition", "PcBillNo='" + pcNo + "' and FeeType=1");
            Assert.Contains("\"totalCount\": 1", dispatches);
            Assert.Contains("\"WTDW\": \"测试客户\"", dispatches);
            Assert.Contains("\"TruckNo\": \"J沪R1\"", dispatches);
            Assert.Contains("\"Freight\": 800", dispatches);
        }
        [Fact]
        public void ShortHaulDispatchIsSavedListedAndReckonsItsFuelFromTheTrucksNorm()
        {
            var job = new MvcJob("TruckMng/ValreRelDjPc");
            string truckNo = WebSession.Unique("J沪");
            // The truck's loaded norm row (LoadType 1) carries FuelTotal 30 and FuelPrice 7, the
            // two factors of the fuel formula below. 20 t over 100 km gives 14 + 30 = 44.
            Assert.Contains("\"Success\": true", job.Web.Post("TruckMng/ValreRelTruck/Save", new System.Collections.Generic.Dictionary<string, string> {
                { "opstatus", "add" }, { "data", "{\"TruckNo\":\"" + truckNo + "\",\"TruckType\":\"1\"}" },
                { "body", "[{\"TruckNo\":\"\",\"SerialNo\":1,\"LoadType\":\"1\",\"FuelTotal\":30,\"FuelPrice\":7}]" }, { "delbody", "[]" },
                { "Cardbody", "[]" }, { "Carddelbody", "[]" }, { "TruckMonthbody", "[]" }, { "TruckMonthdelbody", "[]" } }));
            // loaded: 100 km x 20 t x 7 / 1000 + 100 km x 30 / 100
            Assert.Contains("\"data\": 44.0", job.Call("GetTruckFuel", "truckNo", truckNo, "loadType", "1", "ton", "20", "mil", "100"));

            // NoLoadMil 40 and OverLoadMil 60 are saved, and the head's TotalMil is checked to be
            // their sum, 100.
            string saved = job.Call("Save", "opstatus", "add", "data", "{\"TruckNo\":\"" + truckNo + "\",\"NoLoadMil\":40,\"OverLoadMil\":60,\"FuelQty\":44}",
                "poundbody", "[]", "pounddelbody", "[]", "fixbody", "[]", "fixdelbody", "[]", "chfeebody", "[]", "chfeedelbody", "[]");
            Assert.Contains("\"Success\": true", saved);
            string billNo = BillNoOf(saved);
            // The total is read from the shared dispatch head table, where short-haul dispatches
            // are kept alongside the other kinds.
            Assert.Equal(100m, WebSession.Scalar("SELECT TotalMil FROM tValreRelPcHead WHERE BillNo = @p0", billNo));
            string list = List(job, "BillNo='" + billNo + "'");
            Assert.Contains("\"total\": 1", list);
            Assert.Contains("\"TruckNo\": \"" + truckNo + "\"", list);
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"BillNo\":\"" + billNo + "\"}"));
            Assert.Equal(0, Count("SELECT COUNT(*) FROM tValreRelPcHead WHERE BillNo = @p0", billNo));
        }
        [Fact]
        public void ABillNoSearchOfTwoDispatchesListsOnlyTheShortHaulOne()
        {
            var job = new MvcJob("TruckMng/ValreRelDjPc");
            // A bulk dispatch is made through the bulk screen and a short-haul dispatch through
            // this one, and both land in the dispatch head table. The short-haul list must leave
            // out the bulk one even when the search names it.
            string bulk = BillNoOf(job.Web.Post("TruckMng/ValreRelBulkPc/Save", new System.Collections.Generic.Dictionary<string, string> {
                { "opstatus", "add" }, { "data", "{\"TruckNo\":\"" + WebSession.Unique("J沪") + "\"}" }, { "body", "[]" }, { "delbody", "[]" } }));
            string shortHaul = BillNoOf(job.Call("Save", "opstatus", "add", "data", "{\"TruckNo\":\"" + WebSession.Unique("J沪") + "\"}",
                "poundbody", "[]", "pounddelbody", "[]", "fixbody", "[]", "fixdelbody", "[]", "chfeebody", "[]", "chfeedelbody", "[]"));
            // An empty number would mean the bulk save failed, and the DoesNotContain check below
            // would then prove nothing.
            Assert.NotEqual("", bulk);

            string list = List(job, "BillNo='" + bulk + "' or BillNo='" + shortHaul + "'");
            Assert.Contains("\"BillNo\": \"" + shortHaul + "\"", list);
            Assert.DoesNotContain(bulk, list);
        }
        [Fact]
        public void BulkDispatchIsNumberedWithItsFuelTicketListedAndDeleted()
        {
            var job = new MvcJob("TruckMng/ValreRelBulkPc");
            string truckNo = WebSession.Unique("J沪");
            // The dispatch has one row with its departure time, numbered by the head's new bill
            // number.
            string saved = job.Call("Save", "opstatus", "add", "data", "{\"TruckNo\":\"" + truckNo + "\",\"CustomerName\":\"散货客户\"}",
                "body", "[{\"BillNo\":\"\",\"SerialNo\":1,\"DepartureDate\":\"2026-12-07T00:00:00\"}]", "delbody", "[]");
            Assert.Contains("\"Success\": true", saved);
            string billNo = BillNoOf(saved);
            Assert.StartsWith("PC", billNo);
            // The bulk save also gives the head a fuel ticket number starting with YP, in its own
            // column.
            Assert.StartsWith("YP", (string)WebSession.Scalar("SELECT oilticketno FROM tValreRelPcHead WHERE BillNo = @p0", billNo));
            Assert.Contains("\"count\": 1", List(job, "BillNo='" + billNo + "'"));
            Assert.Contains("\"SerialNo\": 1", job.Call("GetBodyList", "billno", billNo));
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"BillNo\":\"" + billNo + "\"}"));
            Assert.Equal(0, Count("SELECT COUNT(*) FROM tValreRelPcHead WHERE BillNo = @p0", billNo));
        }

        [Fact]
        public void BulkDispatchSearchForTwoBillsListsNoHeldDispatch()
        {
            var job = new MvcJob("TruckMng/ValreRelBulkPc");
            string[] billNos = new string[2];
            for (int i = 0; i < 2; i++)
            {
                // chache false registers the first dispatch, and true keeps the second as held.
                string saved = job.Call("Save", "opstatus", "add", "data", "{\"TruckNo\":\"" + WebSession.Unique("J沪") + "\",\"CustomerName\":\"散货客户\"}",
                    "body", "[]", "delbody", "[]", "chache", i == 0 ? "false" : "true");
                Assert.Contains("\"Success\": true", saved);
                billNos[i] = BillNoOf(saved);
            }
            // the dispatch list shows registered dispatches only (the held ones have their own list), whichever bills a search names
            string list = List(job, "p.BillNo='" + billNos[1] + "' or p.BillNo='" + billNos[0] + "'");
            // This list reports its count as count, and finds only the registered dispatch.
            Assert.Contains("\"count\": 1", list);
            Assert.DoesNotContain(billNos[1], list);
        }
        [Fact]
        public void MonthlyTruckAccountsListWithTheirDriversName()
        {
            var job = new MvcJob("TruckMng/ValreRel_IxridexMain");
            string drvCode = WebSession.Unique("JD"), truckNo = WebSession.Unique("J沪");
            // The driver is saved first so the monthly list can join the row's DrvCode to a name.
            Assert.Contains("\"Success\": true", job.Web.Post("TruckMng/ValreRelDriver/Save", new System.Collections.Generic.Dictionary<string, string> {
                { "opstatus", "add" }, { "data", "{\"DrvCode\":\"" + drvCode + "\",\"DrvName\":\"李四\"}" } }));
            // a month's row as the screen's Excel import enters it
            WebSession.Execute("INSERT INTO tmswl_IxridexMain (GID, ACCDATE, TruckNo, DrvCode, TotalMil, FuelAmount) VALUES (@p0, '2026-12', @p1, @p2, 1000, 3000)", Guid.NewGuid().ToString(), truckNo, drvCode);
            string list = List(job, "TruckNo='" + truckNo + "'");
            Assert.Contains("\"totalCount\": 1", list);
            Assert.Contains("\"DrvName\": \"李四\"", list);
            Assert.Contains("\"FuelAmount\": \"3000", list);
        }
        [Fact]
        public void WaybillDispatchIsCreatedChangedListedAndDeleted()
        {
            var job = new MvcJob("TruckMng/ValreRel_Ixridex");
            string mblNo = WebSession.Unique("JWB");
            // CreatePC makes a dispatch straight from the waybill fields and answers with its
            // number.
            string created = job.Call("CreatePC", "data", "{\"TruckNo\":\"J沪W1\",\"CustName\":\"运单客户\",\"ArriveDate\":\"2026-12-08T00:00:00\",\"MblNo\":\"" + mblNo + "\"}");
            Assert.Contains("\"Success\": true", created);
            string billNo = BillNoOf(created);
            // The dispatch refers to itself: its RefBillNo equals its own BillNo.
            Assert.Equal(billNo, WebSession.Scalar("SELECT RefBillNo FROM tValreRelPcHead WHERE BillNo = @p0", billNo));
            Assert.Contains("\"totalCount\": 1", List(job, "MblNo='" + mblNo + "'"));

            string gid = (string)WebSession.Scalar("SELECT gId FROM tValreRelPcHead WHERE BillNo = @p0", billNo);
            // SavePC needs the row's BillNo and GId, and answers with the saved row showing the
            // new truck.
            Assert.Contains("\"TruckNo\": \"J沪W2\"", job.Call("SavePC", "data", "{\"BillNo\":\"" + billNo + "\",\"GId\":\"" + gid + "\",\"TruckNo\":\"J沪W2\",\"MblNo\":\"" + mblNo + "\"}"));
            Assert.Equal("J沪W2", WebSession.Scalar("SELECT TruckNo FROM tValreRelPcHead WHERE BillNo = @p0", billNo));

            // DeletePC is keyed by the BillNo, and the list then shows no row for the bill of
            // lading.
            Assert.Contains("\"Success\": true", job.Call("DeletePC", "data", "{\"BillNo\":\"" + billNo + "\"}"));
            Assert.Contains("\"totalCount\": 0", List(job, "MblNo='" + mblNo + "'"));
        }
        [Fact]
        public void PortFuelOfATruckIsEnteredAndPricedByTheDaysPrice()
        {
            var job = new MvcJob("TruckMng/ValreRel_Port_FuelTruckList");
            string truckNo = WebSession.Unique("J沪"), drvCode = WebSession.Unique("JD");
            job.Web.Post("TruckMng/ValreRelDriver/Save", new System.Collections.Generic.Dictionary<string, string> {
                { "opstatus", "add" }, { "data", "{\"DrvCode\":\"" + drvCode + "\",\"DrvName\":\"王五\"}" } });
            // a day that has no price yet (one price a day and fuel type)
            string day = Convert.ToDateTime(WebSession.Scalar("SELECT DATEADD(day, 1, ISNULL(MAX(FuelDate), '2026-01-01')) FROM tValreRel_Port_FuelPrice")).ToString("yyyy-MM-dd");
            // The day is one past the latest price day in the table, so the price saved below is
            // the first for that day and fuel type.
            string fuel = "[{\"GID\":\"" + Guid.NewGuid() + "\",\"TRUCKNO\":\"" + truckNo + "\",\"DRVCODE\":\"" + drvCode + "\",\"FuelType\":\"柴油\",\"FuelQty\":\"100\",\"FuelDate\":\"" + day + "\"}]";
            string price = "[{\"GID\":\"" + Guid.NewGuid() + "\",\"FuelDate\":\"" + day + "\",\"FuelType\":\"柴油\",\"Price\":\"7.5\",\"COMPANYID\":\"C0000000-0000-0000-0000-000000000001\"}]";
            // the screen saves one grid at a time: the trucks' fuel, then the day's prices
            Assert.Contains("\"Success\": true", job.Call("SaveFuelDate", "FuelDate", fuel));
            Assert.Contains("\"Success\": true", job.Call("SaveFuelDate", "FuelPrice", price));

            string days = job.Call("GetFuelDate", "start", "0", "limit", "20", "sort", "", "condition", "TRUCKNO='" + truckNo + "'");
            Assert.Contains("\"totalCount\": 1", days);
            Assert.Contains("王五", days);
            string trucks = job.Call("GetFuelTruckList", "start", "0", "limit", "20", "sort", "", "condition", "TRUCKNO='" + truckNo + "'");
            Assert.Contains("\"totalCount\": 1", trucks);
            // The truck list prices each fill by the day's price, so 100 l at 7.5 gives 750.
            Assert.Contains("750", trucks);
            Assert.Contains("王五", job.Call("GetFuelTruck", "handle", "edit", "condition", "TRUCKNO='" + truckNo + "'"));
            // the day's prices of every company and fuel (the days from the GetDays procedure)
            string prices = job.Call("GetFuelPrice", "start", "0", "limit", "50", "sort", "", "condition", "'" + day + "','" + day + "'", "condition2", " #t1.fueltype='柴油'");
            // In this call the condition is the two quoted dates of a range and condition2 filters
            // the temporary table #t1, so they take forms unlike the other conditions.
            Assert.Contains("\"FuelDate\": \"" + day + "\"", prices);
            Assert.Contains("\"Price\": \"7.5", prices);
        }
        [Fact]
        public void PortContainerWorkIsNumberedSavedWithItsTrucksAndListed()
        {
            var job = new MvcJob("TruckMng/ValreRel_Port");
            string truckNo = WebSession.Unique("J沪");
            // The head is sent with an empty GID and BODYTYPE ctn. The screen gives it a GID
            // starting with GQ, and the container rows take that GID as LINKID.
            string saved = job.Call("SaveCtn", "opstatus", "add", "data", "{\"GID\":\"\",\"TRUCKNO\":\"" + truckNo + "\",\"EXPDATE\":\"2026-12-10\",\"ACCDATE\":\"2026-12\",\"BODYTYPE\":\"ctn\"}",
                "Ctn", "[{\"GID\":\"" + Guid.NewGuid() + "\",\"LINKID\":\"\",\"TRUCKNO\":\"" + truckNo + "\",\"Ctn20\":\"2\",\"TEU\":2,\"Amount_1\":300}]", "CtnDel", "[]");
            Assert.Contains("\"Success\": true", saved);
            Assert.Contains("\"BODYTYPE_REF\": \"集装箱\"", saved);
            // The GID is read from the answer; the first GID in it is the head's.
            string gid = System.Text.RegularExpressions.Regex.Match(saved, "\"GID\": \"([^\"]*)\"").Groups[1].Value;
            Assert.StartsWith("GQ", gid);

            Assert.Contains("\"total\": 1", List(job, "P.TRUCKNO='" + truckNo + "'"));
            string trucks = job.Call("GetCtn", "start", "0", "limit", "20", "sort", "", "GID", gid);
            Assert.Contains("\"total\": 1", trucks);
            Assert.Contains("\"LINKID\": \"" + gid + "\"", trucks);
            Assert.Contains("\"Amount_1\": \"300", trucks);

            // An edit with no container rows changes the head only. The new remark is then read
            // back through GetData by the head's GID.
            Assert.Contains("\"Success\": true", job.Call("SaveCtn", "opstatus", "edit", "data", "{\"GID\":\"" + gid + "\",\"TRUCKNO\":\"" + truckNo + "\",\"EXPDATE\":\"2026-12-10\",\"ACCDATE\":\"2026-12\",\"BODYTYPE\":\"ctn\",\"REMARK\":\"夜班\"}", "Ctn", "[]", "CtnDel", "[]"));
            Assert.Contains("夜班", job.Call("GetData", "handle", "edit", "condition", "P.GID='" + gid + "'"));
        }
        [Fact]
        public void FleetFuelBillWeighsTheFillsTakenAgainstTheRatedFuelOfItsDispatches()
        {
            var job = new MvcJob("TruckMng/ValreRel_ZALDEREN_FuelTruckList");
            string truckNo = WebSession.Unique("J沪");
            // a dispatch of the truck with 50 l rated for 200 loaded km
            Assert.Contains("\"Success\": true", job.Web.Post("TruckMng/ValreRelDjPc/Save", new System.Collections.Generic.Dictionary<string, string> {
                { "opstatus", "add" }, { "data", "{\"TruckNo\":\"" + truckNo + "\",\"ExpDate\":\"2026-12-11\",\"RatedFuel\":50,\"OverLoadMil\":200}" },
                { "poundbody", "[]" }, { "pounddelbody", "[]" }, { "fixbody", "[]" }, { "fixdelbody", "[]" }, { "chfeebody", "[]" }, { "chfeedelbody", "[]" } }));
            // The bill covers that one day for the truck, with list price 5 and discounted price
            // 4. It picks up the dispatch's 50 l rated, and FUELRATE 25 matches 50 l over 200 km,
            // 25 a hundred.
            string saved = job.Call("Save", "opstatus", "add", "data", "{\"TRUCKNO\":\"" + truckNo + "\",\"EXPDATE_BGN\":\"2026-12-11\",\"EXPDATE_END\":\"2026-12-11\",\"FUELPRICE\":\"5\",\"FUELPRICE_AGIO\":\"4\",\"REALFUEL\":\"0\",\"AMOUNT\":\"0\"}");
            Assert.Contains("\"Success\": true", saved);
            string gid = System.Text.RegularExpressions.Regex.Match(saved, "\"GID\": \"([^\"]*)\"").Groups[1].Value;
            Assert.StartsWith("JY", gid);
            Assert.Contains("\"RATEDFUEL\": \"50", saved);
            // REALFUEL and AMOUNT are sent as 0 and are filled once fills are taken into the bill.
            Assert.Contains("\"FUELRATE\": \"25", saved);

            // a fill of 40 l from the fuel card import, taken into the bill
            string fill = Guid.NewGuid().ToString();
            // An empty BSNO marks the fill as not yet in any bill, and CH holds the truck number.
            WebSession.Execute("INSERT INTO tValreRel_FuelDateInput (GID, CH, FUEL, JYTIME, BSNO) VALUES (@p0, @p1, 40, '2026-12-11', '')", fill, truckNo);
            Assert.Contains("\"totalCount\": 1", job.Call("GetFuelDateInputList", "start", "0", "limit", "20", "sort", "", "condition", "CH='" + truckNo + "'"));
            // AddZALDERENFuel takes the listed fills into the bill, which sets REALFUEL to 40 and
            // works out the amounts checked next.
            Assert.Contains("\"Success\": true", job.Call("AddZALDERENFuel", "GID", gid, "GIDList", fill));
            string bill = List(job, "GID='" + gid + "'");
            Assert.Contains("\"REALFUEL\": \"40", bill);
            Assert.Contains("\"AMOUNT\": \"40", bill);       // (50 - 40) x 4
            Assert.Contains("\"SAVEAMOUNT\": \"10", bill);   // (5 - 4) x (50 - 40)

            // a fill in a bill is not deleted as an import; out of it, it is
            Assert.Contains("\"Success\": false", job.Call("DeleteDetail", "FuelDateInputList", fill));
            Assert.Contains("\"Success\": true", job.Call("DelZALDERENFuel", "GID", gid, "GIDList", fill));
            Assert.Contains("\"REALFUEL\": \"0", List(job, "GID='" + gid + "'"));
            Assert.Contains("\"Success\": true", job.Call("DeleteDetail", "FuelDateInputList", fill));
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"GID\":\"" + gid + "\"}"));
            Assert.Contains("\"totalCount\": 0", List(job, "GID='" + gid + "'"));
        }
        [Fact]
        public void MonthlyFleetReportIsStartedSavedWithItsTrucksAndDeleted()
        {
            // A fresh session logs in itself. The login answer must carry the link to the monthly
            // report.
            var web = new WebSession();
            Assert.Contains("/TruckMng/TMSRPT/MONTH_Index", web.LogIn("DEMO", "admin", "123456"));
            Assert.Contains("<form", web.Get("TruckMng/TMSRPT/MONTH_Index"));
            // Posts name and value pairs, taken two at a time from the array, to the named TMSRPT
            // action.
            Func<string, string[], string> call = (action, fields) =>
            {
                var form = new System.Collections.Generic.Dictionary<string, string>();
                for (int i = 0; i + 1 < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
                return web.Post("TruckMng/TMSRPT/" + action, form);
            };

            // MONTH_GetData with handle add returns a new head with a GID and the operator filled
            // in. That GID is reused for the save.
            string fresh = call("MONTH_GetData", new[] { "handle", "add", "condition", "" });
            Assert.Contains("\"OP\": \"管理员\"", fresh);
            string gid = System.Text.RegularExpressions.Regex.Match(fresh, "\"GID\": \"([^\"]*)\"").Groups[1].Value;
            string head = "{\"GID\":\"" + gid + "\",\"COMPANYID\":\"C0000000-0000-0000-0000-000000000001\",\"EXPDATEBGN\":\"2026-12-01\",\"EXPDATEEND\":\"2026-12-31\",\"FUELPRICE\":\"7\",\"OP\":\"管理员\"}";
            string truck = "[{\"GID\":\"" + Guid.NewGuid() + "\",\"LINKGID\":\"\",\"COMPANYID\":\"C0000000-0000-0000-0000-000000000001\",\"TRUCKNO\":\"J沪M1\",\"TEU\":\"10\",\"OVERLOADMIL\":\"1000\",\"AMOUNT\":\"5000\"}]";
            string saved = call("Save", new[] { "opstatus", "add", "data", head, "body", truck, "delbody", "[]" });
            Assert.Contains("\"Success\": true", saved);
            Assert.Contains("\"EXPDATEEND\": \"2026-12-31\"", saved);
            Assert.Contains("\"total\": 1", call("MONTH_GetDataList", new[] { "start", "0", "limit", "20", "sort", "", "condition", "GID='" + gid + "'" }));
            string trucks = call("GetBodyList", new[] { "start", "0", "limit", "20", "condition", "LINKGID='" + gid + "'" });
            Assert.Contains("\"TRUCKNO\": \"J沪M1\"", trucks);
            // The company summary counts the one truck and sums its AMOUNT, 5000.
            string company = call("GetCompanyDetailList", new[] { "start", "0", "limit", "20", "condition", "LINKGID='" + gid + "'" });
            Assert.Contains("\"TRUCKCOUNT\": \"1\"", company);
            Assert.Contains("\"AMOUNT\": \"5000", company);

            // Deleting the head also removes its truck detail rows, as both checks show.
            Assert.Contains("\"Success\": true", call("Delete", new[] { "data", head }));
            Assert.Equal(0, Count("SELECT COUNT(*) FROM TMSRPT_MONTH WHERE GID = @p0", gid));
            Assert.Equal(0, Count("SELECT COUNT(*) FROM TMSRPT_MONTH_TRUCKDETAIL WHERE LINKGID = @p0", gid));
        }
        [Fact]
        public void MonthlyFleetReportsCompanySummaryCountsTheHazardousGoodsContainers()
        {
            var web = new WebSession();
            Assert.Contains("/TruckMng/TMSRPT/MONTH_Index", web.LogIn("DEMO", "admin", "123456"));
            string link = Guid.NewGuid().ToString();
            // The detail row is inserted under a made-up LINKGID with the hazardous goods bill
            // type and 2 TEU.
            WebSession.Execute("INSERT INTO TMSRPT_MONTH_TRUCKDETAIL (GID, LINKGID, COMPANYID, TRUCKNO, PcBillType, TEU, TONS, AMOUNT) VALUES (@p0, @p1, 'C1', N'J沪T1', N'危险品', 2, 30, 500)", Guid.NewGuid().ToString(), link);
            // The summary puts that row's 2 TEU in its hazardous goods TEU column.
            string list = web.Post("TruckMng/TMSRPT/GetCompanyDetailList", Form("start", "0", "limit", "10", "condition", "LINKGID='" + link + "'"));
            Assert.Contains("\"WXP_TEU\": \"2", list);
        }

        [Fact]
        public void MonthlyFleetReportIsRemadeFromTheTrucksDispatchesOfItsPeriod()
        {
            var web = new WebSession();
            Assert.Contains("/TruckMng/TMSRPT/MONTH_Index", web.LogIn("DEMO", "admin", "123456"));
            Assert.Contains("<form", web.Get("TruckMng/TMSRPT/MONTH_Index"));
            string truckNo = WebSession.Unique("J沪");
            Assert.Contains("\"Success\": true", web.Post("TruckMng/ValreRelTruck/Save", new System.Collections.Generic.Dictionary<string, string> {
                { "opstatus", "add" }, { "data", "{\"TruckNo\":\"" + truckNo + "\",\"TruckType\":\"1\"}" },
                { "body", "[]" }, { "delbody", "[]" }, { "Cardbody", "[]" }, { "Carddelbody", "[]" }, { "TruckMonthbody", "[]" }, { "TruckMonthdelbody", "[]" } }));
            // two dispatches of the truck in the period, one after it
            foreach (string day in new[] { "2025-11-03", "2025-11-20", "2025-12-01" })
                Assert.Contains("\"Success\": true", web.Post("TruckMng/ValreRelDjPc/Save", new System.Collections.Generic.Dictionary<string, string> {
                    { "opstatus", "add" }, { "data", "{\"TruckNo\":\"" + truckNo + "\",\"ExpDate\":\"" + day + "\",\"RatedFuel\":50,\"RealFuel\":40,\"OverLoadMil\":200}" },
                    { "poundbody", "[]" }, { "pounddelbody", "[]" }, { "fixbody", "[]" }, { "fixdelbody", "[]" }, { "chfeebody", "[]" }, { "chfeedelbody", "[]" } }));

            string gid = Guid.NewGuid().ToString();
            string head = "{\"GID\":\"" + gid + "\",\"COMPANYID\":\"C0000000-0000-0000-0000-000000000001\",\"ACCDATE\":\"2025-11\",\"EXPDATEBGN\":\"2025-11-01\",\"EXPDATEEND\":\"2025-11-30\",\"FUELPRICE\":\"7\"}";
            // ReMake builds the report's truck rows from the dispatches of the head's company and
            // period.
            Assert.Contains("\"Success\": true", web.Post("TruckMng/TMSRPT/ReMake", new System.Collections.Generic.Dictionary<string, string> { { "data", head } }));
            // Two of the three dispatches fall in the period. Loaded km are 200 + 200 = 400, fuel
            // is 40 + 40 = 80 l at price 7 = 560, and the two dispatches fall on two different
            // days, giving WORKDAYS 2.
            Assert.Equal(400m, Convert.ToDecimal(WebSession.Scalar("SELECT OVERLOADMIL FROM TMSRPT_MONTH_TRUCKDETAIL WHERE LINKGID = @p0 AND TRUCKNO = @p1", gid, truckNo)));
            Assert.Equal(560m, Convert.ToDecimal(WebSession.Scalar("SELECT FUELAMOUNT FROM TMSRPT_MONTH_TRUCKDETAIL WHERE LINKGID = @p0 AND TRUCKNO = @p1", gid, truckNo)));
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT WORKDAYS FROM TMSRPT_MONTH_TRUCKDETAIL WHERE LINKGID = @p0 AND TRUCKNO = @p1", gid, truckNo)));
            // made again, the report's rows are replaced, not added to
            web.Post("TruckMng/TMSRPT/ReMake", new System.Collections.Generic.Dictionary<string, string> { { "data", head } });
            // The second ReMake is not checked for success. This check shows the truck still has
            // one row, not two.
            Assert.Equal(1, Count("SELECT COUNT(*) FROM TMSRPT_MONTH_TRUCKDETAIL WHERE LINKGID = @p0 AND TRUCKNO = @p1", gid, truckNo));
        }

        [Fact]
        public void ExpenseClaimIsBookedAsAVoucherFromItsFeesAndItsPaymentOnlyWhenEachHasAnAccount()
        {
            var job = new MvcJob("TruckMng/Baoxiao");
            // the finance settings (the voucher word, the attachments...) as their screen saves them
            string settings = job.Web.Get("ParameterSet/CwDesignSet.aspx");
            // PostBack submits the fetched page's form with these fields. ibEnter.x and ibEnter.y
            // are the click position an image button sends, and they make the page run its save.
            Assert.Contains("操作成功", job.Web.PostBack("ParameterSet/CwDesignSet.aspx", settings, "", new System.Collections.Generic.Dictionary<string, string> {
                { "rblFSOFTCODE", "2" }, { "tbTVW", "记" }, { "tbBPVW", "付" }, { "tbBRTW", "收" }, { "tbAFFIXNO", "1" }, { "rblAMCODE", "2" }, { "tbAR", "1122" }, { "tbAP", "2202" }, { "ibEnter.x", "1" }, { "ibEnter.y", "1" } }));
            string remark = WebSession.Unique("JBX"), fee = WebSession.Unique("差旅费", 9), bankCode = WebSession.Unique("JB", 8);
            Assert.Contains("\"Success\": true", job.Web.Post("OA/Baoxiao2/Save", new System.Collections.Generic.Dictionary<string, string> {
                { "opstatus", "add" }, { "data", "{\"BXGID\":\"\",\"COMPANY\":\"演示公司\",\"DEPTNAME\":\"操作部\",\"BXSTATUS\":\"1\"}" },
                { "data2", "{\"REMARK\":\"" + remark + "\",\"CREATEDATE\":\"2026-06-05\"}" }, { "FeeBody", "[]" }, { "FeeDelBody", "[]" }, { "Paybody", "[]" }, { "PayDelbody", "[]" } }));
            // The claim's BXGID is read back by its unique remark.
            string bx = Convert.ToString(WebSession.Scalar("SELECT BXGID FROM OA_Baoxiao WHERE REMARK = @p0", remark));
            // the claimed fee (a travel expense, its fee group the expense account) and its payment from a bank account
            WebSession.Execute("INSERT INTO code_fee (GID, [NAME], FEEGROUP) VALUES (@p0, @p1, '660201')", Guid.NewGuid().ToString(), fee);
            // The expense account is added only when the chart lacks it, so repeated runs do not
            // add it twice.
            WebSession.Execute("INSERT INTO cw_accitems (GID, ACCID, ACCNAME, DC, DETAILED) SELECT @p0, '660201', N'差旅费', '借', 1 WHERE NOT EXISTS (SELECT 1 FROM cw_accitems WHERE ACCID = '660201')", Guid.NewGuid().ToString());
            // The fee is tied to the claim twice, since both BsNo and BXGID hold the claim's
            // BXGID. It is a payable at status 1 of 120 with no tax.
            WebSession.Execute("INSERT INTO ch_fee (GId, BsNo, FeeType, FeeName, REASON, Amount, NOTAXAMOUNT, TAX, ISADVANCEDPAY, Currency, ExChangerate, FeeStatus, BXGID) VALUES (@p0, @p1, 2, @p2, N'费用', 120, 120, 0, 0, 'RMB', 1, 1, @p1)", Guid.NewGuid().ToString(), bx, fee);
            WebSession.Execute("INSERT INTO OA_baoxiao_pay (GID, BXGID, FINANCIALCODE, AMOUNT, TICKETNO) VALUES (@p0, @p1, @p2, 120, 'T1')", Guid.NewGuid().ToString(), bx, bankCode);
            // book posts CreateVoucher for this one claim. feesql is a parenthesised, quoted list
            // that the server pastes into its SQL.
            Func<string> book = () => job.Call("CreateVoucher", "VoucherDate", "2026-06-30", "UsdExrate", "7", "User", "admin", "useRate", "1", "feesql", "('" + bx + "')", "DEPTGID", "", "zhaiyao", "报销差旅费");

            // the bank account has no account of the chart yet
            WebSession.Execute("INSERT INTO sys_bank (GID, FINANCESOFTCODE, BANKNAME, SUBJECTCODE) VALUES (@p0, @p1, N'工商银行', @p2)", Guid.NewGuid().ToString(), bankCode, bankCode);
            // The bank's subject code has no row in cw_accitems yet, so booking is refused with
            // the credit-side message.
            Assert.Contains("贷方:工商银行 没有对应的财务科目", book());
            Assert.Equal(0, Count("SELECT COUNT(*) FROM OA_Baoxiao WHERE BXGID = @p0 AND ISVOU = 1", bx));

            WebSession.Execute("INSERT INTO cw_accitems (GID, ACCID, ACCNAME, DC, DETAILED) VALUES (@p0, @p1, N'工商银行存款', '借', 1)", Guid.NewGuid().ToString(), bankCode);
            // With the bank's account added, the same booking succeeds and marks the claim as
            // booked with its voucher number.
            Assert.Contains("\"Success\": true", book());
            string voucher = Convert.ToString(WebSession.Scalar("SELECT VOUCHERNO FROM OA_Baoxiao WHERE BXGID = @p0 AND ISVOU = 1", bx));
            Assert.StartsWith("202606", voucher);
            string ordno = Convert.ToString(WebSession.Scalar("SELECT ORDNO FROM cw_vouchers WHERE VOUALLNO = @p0", voucher));
            // The voucher's debit total, the bank credit and the expense debit are each 120, one
            // line for each side of the claim.
            Assert.Equal(120m, Convert.ToDecimal(WebSession.Scalar("SELECT AMTDR FROM cw_vouchers WHERE ORDNO = @p0", ordno)));
            Assert.Equal(120m, Convert.ToDecimal(WebSession.Scalar("SELECT AMTCR FROM cw_vouitems WHERE ORDNO = @p0 AND ACCID = @p1", ordno, bankCode)));
            Assert.Equal(120m, Convert.ToDecimal(WebSession.Scalar("SELECT AMTDR FROM cw_vouitems WHERE ORDNO = @p0 AND ACCID = '660201'", ordno)));
        }

        [Fact]
        public void FeesOfABusinessBillAreSubmittedPassedOnlyInTurnAndRejected()
        {
            var job = new MvcJob("TruckMng/ValreRelBs");
            // The fee is saved with the bill at status 1. Its BsNo is empty, and the fact later
            // finds it by the bill number in BsNo.
            string fee = "[{\"GId\":\"" + Guid.NewGuid() + "\",\"BsNo\":\"\",\"FeeStatus\":1,\"FeeType\":1,\"FeeName\":\"陆运费\",\"CustomerName\":\"测试客户\",\"UnitPrice\":800,\"Quantity\":1,\"Amount\":800,\"Currency\":\"RMB\",\"ExChangerate\":1}]";
            string saved = job.Call("Save", "opstatus", "add", "data", "{\"CustCode\":\"KH001\",\"CustName\":\"测试客户\",\"MblNo\":\"" + WebSession.Unique("JMBL") + "\"}",
                "ctnbody", "[]", "ctndelbody", "[]", "fixbody", "[]", "fixdelbody", "[]", "chfeebody", fee, "chfeedelbody", "[]");
            // The bill's number is what MsChFee lists the fees by.
            string billNo = BillNoOf(saved);
            // Builds the form the same pairwise way as Form and posts it to MsChFee.
            Func<string, string[], string> fees = (action, fields) =>
            {
                var form = new System.Collections.Generic.Dictionary<string, string>();
                for (int i = 0; i + 1 < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
                return job.Web.Post("TruckMng/MsChFee/" + action, form);
            };
            // entered keeps the fees' JSON array from the first '[' of the list answer. Each Audit
            // call then trims trailing braces, spaces and newlines, so only the array is sent.
            Func<string> entered = () => { string l = fees("GetDataList", new[] { "billno", billNo }); return l.Substring(l.IndexOf('[')); };
            Assert.Contains("\"sum\": 1", fees("GetDataList", new[] { "billno", billNo }));
            Assert.Contains("\"sum\": 0", fees("GetAuditDataList", new[] { "billno", billNo }));

            // Passing (0) is refused while the fee is at 1, because a fee must first be submitted
            // (2). After that the audit list shows it, 0 passes it and 6 rejects it.
            string refused = fees("Audit", new[] { "newStatus", "0", "list", entered().TrimEnd('}', ' ', '\n') });
            Assert.Contains("只有在‘提交审核’状态下才能进行此操作", refused);
            Assert.Contains("\"Success\": true", fees("Audit", new[] { "newStatus", "2", "list", entered().TrimEnd('}', ' ', '\n') }));
            Assert.Contains("\"sum\": 1", fees("GetAuditDataList", new[] { "billno", billNo }));
            Assert.Contains("\"Success\": true", fees("Audit", new[] { "newStatus", "0", "list", entered().TrimEnd('}', ' ', '\n') }));
            // A passed fee reads FeeStatus 0 in ch_fee.
            Assert.Equal(0, WebSession.Scalar("SELECT FeeStatus FROM ch_fee WHERE BsNo = @p0", billNo));
            Assert.Contains("\"Success\": true", fees("Audit", new[] { "newStatus", "6", "list", entered().TrimEnd('}', ' ', '\n') }));
            // The rejected fee reads 6 and is still found by the list of all audit states.
            Assert.Equal(6, WebSession.Scalar("SELECT FeeStatus FROM ch_fee WHERE BsNo = @p0", billNo));
            Assert.Contains("\"sum\": 1", fees("GetAuditDataList_ALL", new[] { "billno", billNo }));
        }
        [Fact]
        public void OutsourcedDispatchIsOpenedNumberedSavedListedAndAnLclHaulIsMade()
        {
            var job = new MvcJob("TruckMng/PcHeadEdit_WFSD");
            // GetData with handle add returns a new dispatch with its kind filled and a new gId.
            // That gId is used as both gId and PGid of the first save.
            string fresh = job.Call("GetData", "handle", "add", "condition", "");
            Assert.Contains("\"BLTYPE\": \"派车单票\"", fresh);
            // The key is spelled gId on this screen.
            string gid = System.Text.RegularExpressions.Regex.Match(fresh, "\"gId\": \"([^\"]*)\"").Groups[1].Value;
            string mblNo = WebSession.Unique("JWF");
            string saved = job.Call("SaveWFSD", "opstatus", "add", "data", "{\"BillNo\":\"*\",\"gId\":\"" + gid + "\",\"PGid\":\"" + gid + "\",\"TruckNo\":\"J沪S1\",\"ExpDate\":\"2026-12-12\",\"MblNo\":\"" + mblNo + "\",\"CustomerName\":\"外协客户\"}");
            Assert.Contains("\"Success\": true", saved);
            Assert.StartsWith("PC", BillNoOf(saved));
            // The company code is checked by the gId the fact sent, which shows the save kept it.
            Assert.Equal("DEMO", WebSession.Scalar("SELECT OrgCode FROM tValreRelPcHead WHERE gId = @p0", gid));
            string list = job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "MblNo='" + mblNo + "'");
            Assert.Contains("\"Total\": 1", list);
            Assert.Contains("\"CustomerName\": \"外协客户\"", list);

            string lcl = WebSession.Unique("JPX");
            // CreatePC here makes an LCL dispatch from the given fields, and its number starts
            // with PX.
            Assert.Contains("\"Success\": true", job.Call("CreatePC", "MblNo", lcl, "CustomerName", "拼箱客户", "ContainerQty", "1", "Ton", "2", "LoadCount", "1"));
            Assert.StartsWith("PX", (string)WebSession.Scalar("SELECT BillNo FROM tValreRelPcHead WHERE MblNo = @p0", lcl));
        }
        [Fact]
        public void LtlLineIsSavedAndTakesItsPointsInAndOut()
        {
            var job = new MvcJob("TruckMng/ValreRel_LK_Line");
            string p1 = Guid.NewGuid().ToString(), p2 = Guid.NewGuid().ToString(), line = Guid.NewGuid().ToString(), name = WebSession.Unique("J线");
            // Two points are saved as new grid rows, marked by an empty INSERTED, with names
            // sharing a unique prefix.
            Assert.Contains("\"Success\": true", job.Call("SavePoint", "Body", "[{\"GID\":\"" + p1 + "\",\"NAME\":\"" + name + "A\",\"SEQUENCE\":\"1\",\"INSERTED\":\"\"},{\"GID\":\"" + p2 + "\",\"NAME\":\"" + name + "B\",\"SEQUENCE\":\"2\",\"INSERTED\":\"\"}]", "DelBody", "[]"));
            string points = job.Call("GetPointList", "start", "0", "limit", "20", "sort", "", "condition", "P.NAME like '" + name + "%'");
            Assert.Contains("\"totalCount\": 2", points);
            // The point list gives 0 in its goods count column for points that no goods have moved
            // through yet.
            Assert.Contains("\"托盘\": \"0\"", points);

            Assert.Contains("\"Success\": true", job.Call("SaveLine", "Body", "[{\"GID\":\"" + line + "\",\"NAME\":\"" + name + "\",\"NoLoadMil\":\"10\",\"OverLoadMil\":\"20\",\"SEQUENCE\":\"1\",\"INSERTED\":\"\"}]", "DelBody", "[]"));
            Assert.Contains("\"OverLoadMil\": \"20", List(job, "GID='" + line + "'"));

            // AddLineDetail adds the points as stops of the line from a comma-separated list of
            // GIDs, unquoted here.
            Assert.Contains("\"Success\": true", job.Call("AddLineDetail", "LINE_GID", line, "POINTGIDList", p1 + "," + p2));
            string stops = job.Call("GetLineDetailList", "start", "0", "limit", "20", "sort", "", "LINE_GID", line);
            Assert.Contains("\"totalCount\": 2", stops);
            Assert.Contains("\"NAME\": \"" + name + "B\"", stops);
            // The first stop is found by its line and point and deleted, which leaves one stop.
            string first = (string)WebSession.Scalar("SELECT GID FROM tValreRel_LK_LineDetail WHERE LINE_GID = @p0 AND POINT_GID = @p1", line, p1);
            Assert.Contains("\"Success\": true", job.Call("DelLineDetail", "LineDetailList", first));
            Assert.Contains("\"totalCount\": 1", job.Call("GetLineDetailList", "start", "0", "limit", "20", "sort", "", "LINE_GID", line));
            // the remaining stop's order and remark changed on the line's grid
            string second = (string)WebSession.Scalar("SELECT GID FROM tValreRel_LK_LineDetail WHERE LINE_GID = @p0 AND POINT_GID = @p1", line, p2);
            // The grid save sends the stop with its INSERTED value as read from the table,
            // changing only its SEQUENCE and REMARK.
            Assert.Contains("\"Success\": true", job.Call("SaveLineDetail", "Body", "[{\"GID\":\"" + second + "\",\"LINE_GID\":\"" + line + "\",\"POINT_GID\":\"" + p2 + "\",\"SEQUENCE\":\"1\",\"REMARK\":\"首站\",\"INSERTED\":\"" + WebSession.Scalar("SELECT INSERTED FROM tValreRel_LK_LineDetail WHERE GID = @p0", second) + "\"}]", "DelBody", "[]"));
            Assert.Equal("首站", WebSession.Scalar("SELECT REMARK FROM tValreRel_LK_LineDetail WHERE GID = @p0", second));
        }
        /// <summary>LTL goods entered on their screen, a point and a dispatch, and a move of the goods at the point on the dispatch (as the dispatch's goods make it): 10 out, 3 back.</summary>
        static string[] LtlGoodsMoved(MvcJob job, string kind, string area)
        {
            // Returns the goods' GID, the point's name and the truck number in that order, which
            // the callers use as moved[0], moved[1] and moved[2]. The goods start with 100 in
            // stock.
            string cargo = Guid.NewGuid().ToString(), point = Guid.NewGuid().ToString(), name = WebSession.Unique("J点");
            Assert.Contains("\"Success\": true", job.Web.Post("TruckMng/ValreRel_LK_CargoInfo/Save", new System.Collections.Generic.Dictionary<string, string> {
                { "Body", "[{\"GID\":\"" + cargo + "\",\"CARGOTYPE\":\"桶\",\"CARGONAME\":\"" + kind + "\",\"AREA\":\"" + area + "\",\"STARTNUM\":\"100\",\"INSERTED\":\"\"}]" }, { "DelBody", "[]" } }));
            job.Web.Post("TruckMng/ValreRel_LK_Line/SavePoint", new System.Collections.Generic.Dictionary<string, string> {
                { "Body", "[{\"GID\":\"" + point + "\",\"NAME\":\"" + name + "\",\"INSERTED\":\"\"}]" }, { "DelBody", "[]" } });
            string truckNo = WebSession.Unique("J沪");
            // The dispatch comes from the grid save, numbered by "*", and is found again by its
            // unique truck.
            job.Web.Post("TruckMng/MsRptPcHeadEdit/SaveList", new System.Collections.Generic.Dictionary<string, string> {
                { "data", "[{\"BillNo\":\"*\",\"TruckNo\":\"" + truckNo + "\",\"ExpDate\":\"2026-12-14T08:00:00\"}]" } });
            string pcNo = (string)WebSession.Scalar("SELECT BillNo FROM tValreRelPcHead WHERE TruckNo = @p0", truckNo);
            // One move at the point on that dispatch: 10 out and 3 back in, against the starting
            // 100.
            WebSession.Execute("INSERT INTO tValreRel_LK_CargoDo (GID, PC_BILLNO, CARGOINFO_GID, INNUM, OUTNUM, DODATE, SEQUENCE, POINT_GID) VALUES (@p0, @p1, @p2, 3, 10, '2026-12-14', 1, @p3)",
                Guid.NewGuid().ToString(), pcNo, cargo, point);
            // The goods' kind and area are not returned; the callers pass them in and use them
            // again in their own checks.
            return new[] { cargo, name, truckNo };
        }

        [Fact]
        public void LtlGoodsAreEnteredAndShowWhatIsLeftInTheYard()
        {
            var job = new MvcJob("TruckMng/ValreRel_LK_CargoInfo");
            string[] moved = LtlGoodsMoved(job, "矿泉桶", "周边");
            string goods = List(job, "GID='" + moved[0] + "'");
            Assert.Contains("\"totalCount\": 1", goods);
            Assert.Contains("\"CARGONAME\": \"矿泉桶\"", goods);
            // The remaining stock is worked out from the starting count and every move of the
            // goods.
            Assert.Contains("\"Remain\": \"93", goods);    // 100 - 10 + 3
        }

        [Fact]
        public void LtlReportCountsTheGoodsInAndOutByPointTruckAndDay()
        {
            var job = new MvcJob("TruckMng/ValreRel_LK_RPT");
            string[] moved = LtlGoodsMoved(job, "山泉桶", "市内");
            string byPoint = job.Call("GetCargoDoRPT_POINT", "start", "0", "limit", "20", "sort", "", "condition", "NAME='" + moved[1] + "'");
            // The report builds its columns from the goods' kind, its area and the direction, so
            // the kind and area passed to the helper appear in the key.
            Assert.Contains("\"山泉桶_市内_出\": \"10", byPoint);
            Assert.Contains("\"山泉桶_市内_入\": \"3", byPoint);
            // One dispatch went through the point, so the trip count is 1.
            Assert.Contains("\"车次\": \"1\"", byPoint);
            Assert.Contains("\"山泉桶_市内_出\": \"10", job.Call("GetCargoDoRPT_TRUCKNO", "start", "0", "limit", "20", "sort", "", "condition", "TRUCKNO='" + moved[2] + "'"));
            Assert.Contains("\"山泉桶_市内_出\": \"10", job.Call("GetCargoDoRPT_DRVNAME", "start", "0", "limit", "20", "sort", "", "condition", "TRUCKNO='" + moved[2] + "'"));
            Assert.Contains("\"山泉桶_市内_出\": \"10", job.Call("GetCargoDoRPT_EXPDATE", "start", "0", "limit", "20", "sort", "", "condition", "TRUCKNO='" + moved[2] + "'"));
            Assert.Contains(moved[1], job.Call("GetCargoDoList", "start", "0", "limit", "20", "sort", "", "condition", "D.CARGOINFO_GID='" + moved[0] + "'"));
        }
        [Fact]
        public void LtlDispatchDetailListsTheGoodsLoadedAndTheirTotal()
        {
            var job = new MvcJob("TruckMng/ValreRel_LK_RPT");
            string[] moved = LtlGoodsMoved(job, "纯净桶", "郊区");
            string pcNo = (string)WebSession.Scalar("SELECT BillNo FROM tValreRelPcHead WHERE TruckNo = @p0", moved[2]);
            // A loaded row for the same dispatch and goods: 1 pallet, 4 pieces and a weight of
            // 20.5.
            WebSession.Execute("INSERT INTO tValreRel_LK_Cargo (GID, SEQUENCE, PC_BILLNO, CARGOINFO_GID, PalletCount, CargoCount, WEIGHT) VALUES (@p0, 1, @p1, @p2, 1, 4, 20.5)",
                Guid.NewGuid().ToString(), pcNo, moved[0]);
            string detail = job.Call("GetPCDetailList", "start", "0", "limit", "20", "sort", "", "condition", "c.PC_BILLNO='" + pcNo + "'");
            // Two rows: the goods row and a total row.
            Assert.Contains("\"totalCount\": 2", detail);
            Assert.Contains("\"CARGO_NAME\": \"纯净桶\"", detail);
            Assert.Contains("\"TruckNo\": \"" + moved[2] + "\"", detail);
            // the total row: its blank numbers are 0, as SQL Server gives them
            Assert.Contains("\"PC_BILLNO\": \"合计\"", detail);
            Assert.Contains("\"SEQUENCE\": \"0\"", detail);
            // The weight is checked after the total label, so it is the total row's 20.5 and not
            // the goods row's.
            Assert.Contains("\"WEIGHT\": \"20.5", detail.Substring(detail.IndexOf("合计")));
        }

        [Fact]
        public void FeesOfABillWhoseFeesAreLockedAreNotRejected()
        {
            var job = new MvcJob("TruckMng/ValreRelBs");
            string billNo = SaveBusinessBill(job, "ValreRelBs", WebSession.Unique("JMBL"));
            string gid = (string)WebSession.Scalar("SELECT GId FROM tValreRelBsHead WHERE BillNo = @p0", billNo);
            // FeeStatus 1 on the business bill's head locks its fees.
            WebSession.Execute("UPDATE tValreRelBsHead SET FeeStatus = 1 WHERE BillNo = @p0", billNo);
            string fee = "[{\"GId\":\"" + Guid.NewGuid() + "\",\"BsNo\":\"" + gid + "\",\"FeeStatus\":0}]";
            // The fee names the bill by GId in BsNo. Rejecting it (6) is refused with the locked
            // message, although the fee row itself does not exist in ch_fee.
            string refused = job.Web.Post("TruckMng/MsChFee/Audit", new System.Collections.Generic.Dictionary<string, string> { { "newStatus", "6" }, { "list", fee } });
            Assert.Contains("\"Success\": false", refused);
            Assert.Contains("单据的费用已经锁定，不允许驳回费用", refused);
        }

        [Fact]
        public void FeeWithAnEmptyBookingDateIsRejected()
        {
            var job = new MvcJob("TruckMng/ValreRelBs");
            string fee = Guid.NewGuid().ToString(), bsNo = "XXH" + Guid.NewGuid().ToString("N");
            // ACCDATE is an empty string rather than NULL, and the fee is unbooked (ISVOU 0). The
            // reject must still go through.
            WebSession.Execute("INSERT INTO ch_fee (GId, BsNo, FeeStatus, ACCDATE, ISVOU) VALUES (@p0, @p1, 2, '', 0)", fee, bsNo);
            string list = "[{\"GId\":\"" + fee + "\",\"BsNo\":\"" + bsNo + "\",\"FeeStatus\":2}]";
            Assert.Contains("\"Success\": true", job.Web.Post("TruckMng/MsChFee/Audit", Form("newStatus", "6", "list", list)));
            // Count reads the FeeStatus column as an int here, not a count.
            Assert.Equal(6, Count("SELECT FeeStatus FROM ch_fee WHERE GId = @p0", fee));
        }

        [Fact]
        public void PartsListsKeepToTheUsersDataRange()
        {
            var job = new MvcJob("TruckMng/MsKfJh");
            string billNo = SaveBill(job, "{\"BillNo\":\"*\",\"BillType\":\"0\"}", "[]");
            string range = "UPDATE user_authority_range SET VISIBLERANGE = {0} WHERE USERID = 'U0000000-0000-0000-0000-000000000001'"
                + " AND AUTHORITYID = (SELECT GID FROM user_authority_info WHERE NAME = 'modTruckPj')";
            // Each step changes the bill's OrgCode or UserCode so the same search goes from one
            // row to none. The finally block sets the range back to 0 for later facts.
            try
            {
                // company range: the user's company's bills only
                WebSession.Execute(string.Format(range, "1"));
                Assert.Contains("\"totalCount\": 1", List(job, "BillNo='" + billNo + "'"));
                // Moving the bill to another company hides it under the company range.
                WebSession.Execute("UPDATE tMsKfJhHead SET OrgCode = 'OTHER' WHERE BillNo = @p0", billNo);
                Assert.Contains("\"totalCount\": 0", List(job, "BillNo='" + billNo + "'"));
                // own range: the bills the user made, whatever their company
                WebSession.Execute(string.Format(range, "3"));
                Assert.Contains("\"totalCount\": 1", List(job, "BillNo='" + billNo + "'"));
                // The own range ignores the company, so only a change of maker hides the bill
                // again.
                WebSession.Execute("UPDATE tMsKfJhHead SET UserCode = 'other' WHERE BillNo = @p0", billNo);
                Assert.Contains("\"totalCount\": 0", List(job, "BillNo='" + billNo + "'"));
            }
            finally
            {
                WebSession.Execute(string.Format(range, "0"));
            }
        }

        /// <summary>
        /// Pairs the arguments as name and value. A lone last name is dropped, and a repeated name
        /// keeps its last value.
        /// </summary>
        static System.Collections.Generic.Dictionary<string, string> Form(params string[] fields)
        {
            var form = new System.Collections.Generic.Dictionary<string, string>();
            for (int i = 0; i + 1 < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
            return form;
        }

        /// <summary>A one-step flow of the admin for the bills of a workflow name (as OA/WorkFlow sets it up).</summary>
        static void OneStepFlow(string name)
        {
            // Any workflow type of the same name is deleted first, so the new one is the only
            // match. TYPENO is a random number from 1000 to 999999999 that ties the type to its
            // flow.
            string flow = Guid.NewGuid().ToString(), type = new Random().Next(1000, 1000000000).ToString();
            // Only the type is deleted by name; flows and steps already in the tables stay as they
            // are.
            WebSession.Execute("DELETE FROM workflow_type WHERE NAME = @p0", name);
            WebSession.Execute("INSERT INTO workflow_type (GID, NAME, DESCRIPTION, TYPENO) VALUES (@p0, @p1, @p1, @p2)", Guid.NewGuid().ToString(), name, type);
            WebSession.Execute("INSERT INTO workflow (GID, NAME, DESCRIPTION, TYPE, ISDEFAULT) VALUES (@p0, @p1, @p1, @p2, 1)", flow, name, type);
            // The flow is the default for its type and has a single step marked last, whose
            // auditor is the admin user, so one audit finishes it.
            WebSession.Execute("INSERT INTO workflow_step (GID, NAME, STEPNO, GROUPID, AUDITOR, NEXTGROUP, ISLAST, WORKFLOWID, DESCRIPTION, TASKURL) VALUES (@p0, 's1', 1, 1, 'U0000000-0000-0000-0000-000000000001', '0', 1, @p1, 's1', '')", Guid.NewGuid().ToString(), flow);
        }

        [Fact]
        public void MonthlyFleetReportTakesLastMonthsFixedCostsAndItsInsuranceAndGoesThroughItsAudit()
        {
            var web = new WebSession();
            Assert.Contains("/TruckMng/TMSRPT/MONTH_Index", web.LogIn("DEMO", "admin", "123456"));
            // Every call of this fact goes through the same logged-in session.
            Func<string, string[], string> call = (action, fields) => web.Post("TruckMng/TMSRPT/" + action, Form(fields));
            string company = Guid.NewGuid().ToString(), truckNo = WebSession.Unique("J沪"), gid = Guid.NewGuid().ToString();
            // head(g, m, last) builds a month head with ACCDATE m, a period from day 01 to the
            // given last day, and fuel price 7, for a company made up by this fact.
            Func<string, string, string, string> head = (g, m, last) => "{\"GID\":\"" + g + "\",\"COMPANYID\":\"" + company + "\",\"ACCDATE\":\"" + m
                + "\",\"EXPDATEBGN\":\"" + m + "-01\",\"EXPDATEEND\":\"" + m + "-" + last + "\",\"FUELPRICE\":\"7\"}";
            // truck(amount) puts the amount in both ZJF and SBF, with GJJ at 0, for the fact's one
            // truck.
            Func<string, string> truck = amount => "[{\"GID\":\"" + Guid.NewGuid() + "\",\"LINKGID\":\"\",\"COMPANYID\":\"" + company + "\",\"TRUCKNO\":\"" + truckNo + "\",\"ZJF\":\"" + amount + "\",\"SBF\":\"" + amount + "\",\"GJJ\":\"0\"}]";
            // The month before is saved with 300 in both costs, and this month below with 0.
            Assert.Contains("\"Success\": true", call("Save", new[] { "opstatus", "add", "data", head(Guid.NewGuid().ToString(), "2026-09", "30"), "body", truck("300"), "delbody", "[]" }));
            string month = head(gid, "2026-10", "31");
            Assert.Contains("\"Success\": true", call("Save", new[] { "opstatus", "add", "data", month, "body", truck("0"), "delbody", "[]" }));
            // Reads one column of this month's truck row.
            Func<string, decimal> fee = column => Convert.ToDecimal(WebSession.Scalar("SELECT " + column + " FROM TMSRPT_MONTH_TRUCKDETAIL WHERE LINKGID = @p0", gid));

            // the fixed costs of the month before; the part of the truck's insurance that falls in the month
            Assert.Contains("审核成功", call("LoadBeforeFee", new[] { "data", month }));
            // LoadBeforeFee copied the previous month's 300 into this month's ZJF and SBF.
            Assert.Equal(300m, fee("ZJF"));
            Assert.Equal(300m, fee("SBF"));
            string policy = WebSession.Unique("JBX");
            // The policy lies wholly inside the month, so all of its 310 falls in it.
            WebSession.Execute("INSERT INTO tValreRelInsureHead (BillNo, TruckNo, NoticeDays, InsureBgnDate, InsureEndDate) VALUES (@p0, @p1, 30, '2026-10-01', '2026-10-31')", policy, truckNo);
            WebSession.Execute("INSERT INTO tValreRelInsureBody (BillNo, SerialNo, InsureType, InsureTotal, InsureAmount) VALUES (@p0, 1, N'交强险', 310, 100000)", policy);
            Assert.Contains("\"Success\": true", call("MakeBX", new[] { "data", month }));
            // MakeBX writes the month's share of the insurance, here the whole 310, into BXF.
            Assert.Equal(310m, fee("BXF"));

            // its audit: submitted, passed, sent back, submitted again and withdrawn (once)
            OneStepFlow("TMSRPT_MONTHAudit");
            // Reads BLSTATUS of this month's head.
            Func<string> status = () => Convert.ToString(WebSession.Scalar("SELECT BLSTATUS FROM TMSRPT_MONTH WHERE GID = @p0", gid));
            string[] bill = { "USERID", "U0000000-0000-0000-0000-000000000001", "bill", gid };
            // BLSTATUS goes 1 on submit, 2 when passed, 4 when sent back, 1 on a second submit and
            // 0 when withdrawn.
            call("StartAudit", bill); Assert.Equal("1", status());
            Assert.Contains("审核成功", call("Audit", bill)); Assert.Equal("2", status());
            Assert.Contains("审核成功", call("AuditBack", bill)); Assert.Equal("4", status());
            call("StartAudit", bill); Assert.Equal("1", status());
            Assert.Contains("撤回成功", call("ResetAudit", bill)); Assert.Equal("0", status());
            // A second withdraw finds nothing to undo, so it answers with the failure message.
            Assert.Contains("撤回失败", call("ResetAudit", bill));
        }

        [Fact]
        public void DispatchIsPairedWithASecondBillMarkedAndDeletedOnlyWithoutFees()
        {
            var job = new MvcJob("TruckMng/ValreRelBs");
            string mblNo = WebSession.Unique("JMBL"), first = SaveBusinessBill(job, "ValreRelBs", mblNo), second = SaveBusinessBill(job, "ValreRelBs", mblNo + "B");
            // Posts a form built from pairs to a ValreRelPc action.
            Func<string, string[], string> pc = (action, fields) => job.Web.Post("TruckMng/ValreRelPc/" + action, Form(fields));
            string saved = pc("Save", new[] { "opstatus", "add", "data", "{\"RefBillNo\":\"" + first + "\",\"TruckNo\":\"J沪R1\",\"MblNo\":\"" + mblNo + "\"}",
                "ctnbody", "[]", "ctndelbody", "[]", "fixbody", "[]", "fixdelbody", "[]", "chfeebody", "[]", "chfeedelbody", "[]" });
            // The dispatch's GId is looked up by the number its save returned.
            string pcNo = BillNoOf(saved), gid = (string)WebSession.Scalar("SELECT GId FROM tValreRelPcHead WHERE BillNo = @p0", pcNo);
            // Reads one column of the dispatch head, converted to a string; bit columns read
            // "True" or "False".
            Func<string, string> column = name => Convert.ToString(WebSession.Scalar("SELECT " + name + " FROM tValreRelPcHead WHERE BillNo = @p0", pcNo));

            // the second bill carried back on the same trip, and taken off again
            Assert.Contains("添加双背路单成功", pc("AddSB", new[] { "BS_BILLNO", second, "PC_BILLNO", pcNo }));
            // AddSB sets IsDouble, copies the second bill's bill of lading into MblNoSe and adds a
            // BS_PC_Status link between the two.
            Assert.Equal("True", column("IsDouble"));
            Assert.Equal(mblNo + "B", column("MblNoSe"));
            Assert.Equal(1, Count("SELECT COUNT(*) FROM BS_PC_Status WHERE PC_BILLNO = @p0 AND BS_BILLNO = @p1", pcNo, second));
            string head = "{\"BillNo\":\"" + pcNo + "\",\"GId\":\"" + gid + "\",\"RefBillNo\":\"" + first + "\"}";
            // DeletePC with the second bill's number undoes the pairing only, and leaves the
            // dispatch in place.
            Assert.Contains("删除双背路单成功", pc("DeletePC", new[] { "BS_BILLNO", second, "data", head }));
            Assert.Equal("False", column("IsDouble"));
            // The pairing is undone: IsDouble is false and the BS_PC_Status link is gone.
            Assert.Equal(0, Count("SELECT COUNT(*) FROM BS_PC_Status WHERE PC_BILLNO = @p0", pcNo));

            // marked as finished and given a group id, in a list of quoted ids
            Assert.Contains("\"rows\": \"1\"", pc("SetEnd", new[] { "GIDList", "'" + gid + "'", "isEnd", "1" }));
            // SetEnd and SetPGID take quoted GID lists and answer with the number of rows they
            // changed.
            Assert.Equal("True", column("isEnd"));
            string group = Guid.NewGuid().ToString();
            // SetPGID writes the given group id into the head's PGid.
            Assert.Contains("\"rows\": \"1\"", pc("SetPGID", new[] { "GIDList", "'" + gid + "'", "PGID", group }));
            Assert.Equal(group, column("PGid"));

            // a dispatch with a fee is not deleted; without it, deleted from its own bill it is
            string fee = Guid.NewGuid().ToString();
            // A fee on the dispatch's GId blocks its delete.
            WebSession.Execute("INSERT INTO ch_fee (GId, BsNo, FeeStatus, FeeType, FeeName, Amount) VALUES (@p0, @p1, 0, 1, N'陆运费', 800)", fee, gid);
            // With its own bill's number, DeletePC deletes the dispatch itself, and the fee blocks
            // it.
            Assert.Contains("此票业务存在费用", pc("DeletePC", new[] { "BS_BILLNO", first, "data", head }));
            WebSession.Execute("DELETE FROM ch_fee WHERE GId = @p0", fee);
            // With the fee removed, the same call deletes the dispatch head.
            Assert.Contains("\"Success\": true", pc("DeletePC", new[] { "BS_BILLNO", first, "data", head }));
            Assert.Equal(0, Count("SELECT COUNT(*) FROM tValreRelPcHead WHERE BillNo = @p0", pcNo));
        }

        [Fact]
        public void TransfersArePricedByTonAndDistanceAndASubmissionIsWithdrawn()
        {
            var job = new MvcJob("TruckMng/ValreRel_HH_ZY");
            string truckNo = WebSession.Unique("J沪");
            string[] gids = Transfers(truckNo);
            // BillingType 0 prices both transfers by ton and distance.
            WebSession.Execute("UPDATE tValreRel_HH_ZY SET BillingType = 0 WHERE TruckNo = @p0", truckNo);
            // priced 2 a ton-kilometre to receive; paid a fixed 300
            Assert.Contains("保存成功", job.Call("SetPrice", "Price_1", "2", "Price_2", "", "Price_3", "", "Pay_Amount_2", "300", "GIdSql", "('" + gids[0] + "','" + gids[1] + "')"));
            // The first transfer is 10 t over 100 km at 2 a ton-km, 2000.
            Assert.Equal(2000m, WebSession.Scalar("SELECT Amount_1 FROM tValreRel_HH_ZY WHERE GID = @p0", gids[0]));   // 10 t x 100 km x 2
            // The second is 5 t × 100 km × 2 = 1000.
            Assert.Equal(1000m, WebSession.Scalar("SELECT Amount_1 FROM tValreRel_HH_ZY WHERE GID = @p0", gids[1]));
            Assert.Equal(300m, WebSession.Scalar("SELECT Pay_Amount_2 FROM tValreRel_HH_ZY WHERE GID = @p0", gids[1]));

            // Submitting only the first leaves the second at status 1.
            job.Call("Submit", "GIDList", "'" + gids[0] + "'");
            Assert.Equal(2, WebSession.Scalar("SELECT HZSTATUS FROM tValreRel_HH_ZY WHERE GID = @p0", gids[0]));
            job.Call("Repeal", "GIDList", "'" + gids[0] + "','" + gids[1] + "'");   // the entered one stays as it is
            // Repeal returns the submitted transfer to 1 and leaves the entered one at 1, so both
            // read 1.
            Assert.Equal(2, Count("SELECT COUNT(*) FROM tValreRel_HH_ZY WHERE TruckNo = @p0 AND HZSTATUS = 1", truckNo));
        }

        [Fact]
        public void PortOtherReturnContainerMoveAndPortFeeWorkIsSavedWithItsTrucksAndLoaded()
        {
            var job = new MvcJob("TruckMng/ValreRel_Port");
            // Each kind has its own view, save action, grid fields (kind and kind + "Del"), row
            // loader "Get" + kind and head loader "Get" + kind + "Data". BODYTYPE is the kind in
            // lower case.
            foreach (string kind in new[] { "Other", "RO", "MovCtn", "GJ" })
            {
                Assert.Contains("<form", job.Web.Get("TruckMng/ValreRel_Port/" + kind));
                string truckNo = WebSession.Unique("J沪");
                // The grid rows go under the field named after the kind, with an amount of 250
                // each.
                string saved = job.Call("Save" + kind, "opstatus", "add", "data", "{\"GID\":\"\",\"TRUCKNO\":\"" + truckNo + "\",\"EXPDATE\":\"2026-12-10\",\"ACCDATE\":\"2026-12\",\"BODYTYPE\":\"" + kind.ToLower() + "\"}",
                    kind, "[{\"GID\":\"" + Guid.NewGuid() + "\",\"LINKID\":\"\",\"TRUCKNO\":\"" + truckNo + "\",\"Amount_1\":250}]", kind + "Del", "[]");
                Assert.Contains("\"Success\": true", saved);
                // As with containers, the head gets a GID starting with GQ and its rows take it as
                // LINKID.
                string gid = System.Text.RegularExpressions.Regex.Match(saved, "\"GID\": \"([^\"]*)\"").Groups[1].Value;
                Assert.StartsWith("GQ", gid);
                Assert.Contains("\"total\": 1", List(job, "P.TRUCKNO='" + truckNo + "'"));
                string trucks = job.Call("Get" + kind, "start", "0", "limit", "20", "sort", "", "GID", gid);
                Assert.Contains("\"LINKID\": \"" + gid + "\"", trucks);
                Assert.Contains("\"Amount_1\": \"250", trucks);
                // The head loader takes the bare GID as its condition.
                Assert.Contains(truckNo, job.Call("Get" + kind + "Data", "handle", "edit", "condition", gid));
            }
        }

        [Fact]
        public void WaybillRepairDispatchTakesItsFeesAndAMonthsSummaryIsChangedAndDeleted()
        {
            var job = new MvcJob("TruckMng/ValreRel_Ixridex");
            string mblNo = WebSession.Unique("JWX");
            // CreateWXPC makes a repair dispatch that refers to itself: its RefBillNo equals its
            // own BillNo.
            string created = job.Call("CreateWXPC", "data", "{\"TruckNo\":\"J沪W1\",\"CustName\":\"运单客户\",\"ArriveDate\":\"2026-12-08T00:00:00\",\"MblNo\":\"" + mblNo + "\"}");
            Assert.Contains("\"Success\": true", created);
            string billNo = BillNoOf(created), gid = (string)WebSession.Scalar("SELECT gId FROM tValreRelPcHead WHERE BillNo = @p0", billNo);
            // The self-reference shows the dispatch stands on its own, with no business bill
            // behind it.
            Assert.Equal(billNo, WebSession.Scalar("SELECT RefBillNo FROM tValreRelPcHead WHERE BillNo = @p0", billNo));
            // the dispatch's fees (entered on its fee grid) changed and dropped from this screen
            string[] fees = { Guid.NewGuid().ToString(), Guid.NewGuid().ToString() };
            // Two fees of 600 on the dispatch's GId, FeeType 1 and 2.
            for (int i = 0; i < 2; i++)
                WebSession.Execute("INSERT INTO ch_fee (GId, BsNo, FeeStatus, FeeType, FeeName, Amount) VALUES (@p0, @p1, 0, @p2, N'运费', 600)", fees[i], gid, i + 1);
            // fee(i, amount) builds the row of fees[i] with FeeType i + 1, 1 for the receivable
            // grid and 2 for the payable.
            Func<int, string, string> fee = (i, amount) => "[{\"GId\":\"" + fees[i] + "\",\"BsNo\":\"" + gid + "\",\"FeeType\":\"" + (i + 1) + "\",\"FeeName\":\"运费\",\"Amount\":\"" + amount + "\",\"FeeStatus\":\"0\"}]";
            // The receivable is changed to 700, and the payable is sent in ChFee_YFDelBody, which
            // deletes it.
            Assert.Contains("\"Success\": true", job.Call("SaveCHFEE", "ChFeeBody", fee(0, "700"), "ChFeeDelBody", "[]", "ChFee_YFBody", "[]", "ChFee_YFDelBody", fee(1, "600")));
            Assert.Equal(700m, WebSession.Scalar("SELECT Amount FROM ch_fee WHERE GId = @p0", fees[0]));
            Assert.Equal(0, Count("SELECT COUNT(*) FROM ch_fee WHERE GId = @p0", fees[1]));
            // The remaining fees are cleared before the dispatch is deleted.
            WebSession.Execute("DELETE FROM ch_fee WHERE BsNo = @p0", gid);
            Assert.Contains("\"Success\": true", job.Call("DeletePC", "data", "{\"BillNo\":\"" + billNo + "\"}"));

            // a month's summary of a truck as the Excel import enters it, changed and deleted from the screen
            string summary = Guid.NewGuid().ToString(), truckNo = WebSession.Unique("J沪");
            // The summary is inserted directly, as an import would enter it.
            WebSession.Execute("INSERT INTO tValreRel_IxridexMain (GID, ACCDATE, TruckNo, TotalMil, FuelAmount) VALUES (@p0, '2026-12', @p1, 1000, 3000)", summary, truckNo);
            // SaveYDHZ changes the summary found by its GID, TotalMil from 1000 to 1200.
            Assert.Contains("\"Success\": true", job.Call("SaveYDHZ", "data", "{\"GID\":\"" + summary + "\",\"ACCDATE\":\"2026-12\",\"TruckNo\":\"" + truckNo + "\",\"TotalMil\":\"1200\",\"FuelAmount\":\"3000\"}"));
            Assert.Equal(1200m, WebSession.Scalar("SELECT TotalMil FROM tValreRel_IxridexMain WHERE GID = @p0", summary));
            Assert.Contains("\"Success\": true", job.Call("DeleteYDHZ", "data", "{\"GID\":\"" + summary + "\"}"));
            Assert.Equal(0, Count("SELECT COUNT(*) FROM tValreRel_IxridexMain WHERE GID = @p0", summary));
        }

        [Fact]
        public void DriversAttachmentIsListedUploadedRenamedAndDeleted()
        {
            var job = new MvcJob("TruckMng/ValreRelDriver");
            string code = WebSession.Unique("JD");
            // The driver is saved first so its GID can serve as the owner of the file.
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add", "data", "{\"DrvCode\":\"" + code + "\",\"DrvName\":\"赵六\"}"));
            string driver = (string)WebSession.Scalar("SELECT GID FROM tValreRelDriver WHERE DrvCode = @p0", code), file = Guid.NewGuid().ToString();
            // row(pid, name) builds the file's row with a fixed GID, so both saves address the
            // same row.
            Func<string, string, string> row = (pid, name) => "[{\"GID\":\"" + file + "\",\"PID\":\"" + pid + "\",\"FILENAME\":\"" + name + "\",\"FILETYPE\":\"jpg\",\"UPLOADEMPLY\":\"admin\",\"UPLOADDATE\":\"2026-12-01\"}]";
            // SaveFile with PID "*" stores a new file row for the driver named in bsno. The second
            // save, with the driver's GID as PID, renames it.
            Assert.Contains("更新成功", job.Call("SaveFile", "bsno", driver, "body", row("*", "驾驶证.jpg")));
            Assert.Contains("驾驶证.jpg", job.Call("GetFileList", "PID", driver));

            // the picture itself, posted as the upload form does
            Assert.Contains("上传成功", job.Web.Upload("TruckMng/ValreRelDriver/UploadFile", null, "LoadImage", "licence.jpg", new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 }, "fileGid", file));
            // The upload sent four bytes under field LoadImage, with fileGid naming the file row,
            // and DATALENGTH reads those 4.
            Assert.Equal(4, Count("SELECT DATALENGTH(IMGFILE) FROM info_files WHERE GID = @p0", file));

            // The second save sends the same file row with a new name and the driver's GID as PID.
            Assert.Contains("更新成功", job.Call("SaveFile", "bsno", driver, "body", row(driver, "行驶证.jpg")));
            Assert.Equal("行驶证.jpg", WebSession.Scalar("SELECT FILENAME FROM info_files WHERE GID = @p0", file));
            // DeleteUploadFile takes a quoted GID list, and the driver's file list is then empty.
            Assert.Contains("删除成功", job.Call("DeleteUploadFile", "data", "'" + file + "'"));
            Assert.Contains("\"totalProperty\": 0", job.Call("GetFileList", "PID", driver));
        }

        [Fact]
        public void CardUseRowIsEnteredOnTheCardAndDeleted()
        {
            var job = new MvcJob("TruckMng/Card");
            string truckNo = WebSession.Unique("J沪"), card = Guid.NewGuid().ToString(), use = Guid.NewGuid().ToString();
            SaveTruck(job, truckNo, "[{\"GID\":\"" + card + "\",\"CARDNO\":\"YK002\",\"CARDTYPE\":\"1\",\"OWNGID\":\"\"}]");
            // A top-up of 300 entered as a row of the card's use grid.
            string row = "[{\"GID\":\"" + use + "\",\"CARDGID\":\"\",\"CARDNO\":\"YK002\",\"BILLNO\":\"PC9\",\"OPERATE\":\"充值\",\"INNUM\":\"300\",\"OUTNUM\":\"0\"}]";
            // SaveCardUse saves the row under the card, whose remain is then 300.
            Assert.Contains("\"Success\": true", job.Call("SaveCardUse", "CARDGID", card, "CardUsebody", row, "CardUseDelbody", "[]"));
            Assert.Contains("\"data\": \"300", job.Call("GetCardRemain", "OWNID", truckNo, "CARDTYPE", "1"));
            // The same row is sent in the delete list, now with its CARDGID, which removes it.
            Assert.Contains("\"Success\": true", job.Call("SaveCardUse", "CARDGID", card, "CardUseDelbody", row.Replace("\"CARDGID\":\"\"", "\"CARDGID\":\"" + card + "\"")));
            Assert.Contains("\"totalProperty\": 0", job.Call("GetUseList", "CARDGID", card));
        }

        [Fact]
        public void RepairedTyreIsTakenBackIntoTheStoreAsATyreReturn()
        {
            var job = new MvcJob("TruckMng/ValreRelTyreWx");
            string truckNo = WebSession.Unique("J沪"), pcNo = WebSession.Unique("JT");
            int serial = NextSerial("tValreRelTyreWx");
            // A repair of 80 on a tyre with a unique batch, TyreType 1.
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add", "data", "{\"SerialNo\":" + serial + ",\"TruckNo\":\"" + truckNo + "\",\"PcNo\":\"" + pcNo + "\",\"PluCode\":\"JP2\",\"PLUNAME\":\"轮胎\",\"TyreType\":\"1\",\"WxTotal\":80,\"WxDate\":\"2026-12-01\"}"));
            // TyreJhGd turns the repair into a stock-in numbered JH.
            string taken = job.Call("TyreJhGd", "data", "{\"SerialNo\":" + serial + "}");
            string billNo = System.Text.RegularExpressions.Regex.Match(taken, "\"BillNo\": \"([^\"]*)\"").Groups[1].Value;
            Assert.StartsWith("JH", billNo);
            // the tyre returns' list (MsKfJh IndexTyreGd) shows it, with the tyre's batch at its repair cost
            var returns = new MvcJob("TruckMng/MsKfJh");
            // The tyre returns' list opens as its own page and finds the new stock-in by its
            // number.
            Assert.Contains("<form", returns.Web.Get("TruckMng/MsKfJh/IndexTyreGd"));
            Assert.Contains("\"totalCount\": 1", returns.Call("GetDataListTyreGd", "start", "0", "limit", "20", "sort", "", "condition", "BillNo='" + billNo + "'"));
            string rows = returns.Call("GetBodyList", "billno", billNo);
            Assert.Contains("\"PcNo\": \"" + pcNo + "\"", rows);
            // The stock-in row carries the tyre's batch and JhTotal 80, the repair cost.
            Assert.Contains("\"JhTotal\": 80", rows);
        }

        [Fact]
        public void OutsourcedDispatchGridNumbersNewRowsChangesThemAndSplitsShowTheirFreight()
        {
            var job = new MvcJob("TruckMng/PcHeadEdit_WFSD");
            string mblNo = WebSession.Unique("JWF");
            string row = "{\"BillNo\":\"*\",\"TruckNo\":\"J沪S2\",\"ExpDate\":\"2026-12-13T08:00:00\",\"MblNo\":\"" + mblNo + "\",\"CustomerName\":\"外协客户\"}";
            Assert.Contains("\"Success\": true", job.Call("SaveWFSDList", "data", "[" + row + "]"));
            string billNo = (string)WebSession.Scalar("SELECT BillNo FROM tValreRelPcHead WHERE MblNo = @p0", mblNo), gid = (string)WebSession.Scalar("SELECT gId FROM tValreRelPcHead WHERE MblNo = @p0", mblNo);
            Assert.StartsWith("PC", billNo);
            Assert.StartsWith("PC_", gid);
            Assert.Contains("\"Success\": true", job.Call("SaveWFSDList", "data", "[" + row.Replace("\"BillNo\":\"*\"", "\"BillNo\":\"" + billNo + "\",\"gId\":\"" + gid + "\"").Replace("J沪S2", "J沪S3") + "]"));
            Assert.Equal("J沪S3", WebSession.Scalar("SELECT TruckNo FROM tValreRelPcHead WHERE gId = @p0", gid));

            WebSession.Execute("INSERT INTO ch_fee (GId, BsNo, FeeStatus, FeeType, FeeName, Amount) VALUES (@p0, @p1, 0, 1, N'运费', 900)", Guid.NewGuid().ToString(), gid);
            string split = job.Call("GetDataFenList", "start", "0", "limit", "20", "sort", "", "condition", "MblNo='" + mblNo + "'");
            Assert.Contains("\"Total\": 1", split);
            Assert.Contains("\"YUNFEI\": \"900", split);
            Assert.Contains("\"TotalFee\": \"900", split);
        }

        [Fact]
        public void SecondaryViewsOfTheTruckScreensOpen()
        {
            // A logged-in admin session that loads each view as a page.
            var web = WebSession.Admin();
            // Each view must come back as a page holding a form.
            foreach (string view in new[] { "MsKfJh/HCIndex", "MsKfJh/HCEdit", "MsKfJh/EditTyreGd", "MsKfLy/HCIndex", "MsKfLy/HCEdit", "PcHeadEdit_WFSD/FeeEdit", "TMSRPT/MONTH_Edit",
                "TMSRPT/MONTH_View", "ValreRelBulkPc/IndexChache", "ValreRelBulkPc/IndexQuery", "ValreRelBulkPc/EditChache", "ValreRelPc/Edit_ZALDEREN" })
                Assert.Contains("<form", web.Get("TruckMng/" + view));
        }

        [Fact]
        public void TyreStockInsAndIssuesAndBulkDraftsAndPoundsHaveTheirOwnLists()
        {
            var job = new MvcJob("TruckMng/MsKfJh");
            // The login answer is the menu, which is checked for each list entry.
            string menu = job.Web.LogIn("DEMO", "admin", "123456");
            // Each entry must be in the menu and open as a page with a form.
            foreach (string entry in new[] { "MsKfJh/IndexTyre", "MsKfJh/IndexTyreGd", "MsKfLy/IndexTyre", "ValreRelBulkPc/IndexQuery", "ValreRelBulkPc/IndexChache" })
            {
                Assert.Contains("/TruckMng/" + entry, menu);
                Assert.Contains("<form", job.Web.Get("TruckMng/" + entry));
            }
            // a tyre stock-in and a tyre issue are in the tyre lists, not in the parts lists
            string jh = SaveBill(job, "{\"BillNo\":\"*\",\"BillType\":\"0\",\"PluType\":\"1\"}", "[]");
            // The tyre stock-in is found by GetDataListTyre.
            Assert.Contains("\"totalCount\": 1", job.Call("GetDataListTyre", "start", "0", "limit", "20", "sort", "", "condition", "BillNo='" + jh + "'"));
            // The same bill is absent from the parts list.
            Assert.Contains("\"totalCount\": 0", List(job, "BillNo='" + jh + "'"));
            Assert.Contains("\"PluType\": \"1\"", job.Call("GetDataTyre", "handle", "add", "condition", ""));
            var issue = new MvcJob("TruckMng/MsKfLy");
            // The tyre issue carries a truck like any issue.
            string ly = SaveBill(issue, "{\"BillNo\":\"*\",\"BillType\":\"0\",\"PluType\":\"1\",\"TruckNo\":\"J沪T1\"}", "[]");
            Assert.Contains("\"total\": 1", issue.Call("GetDataListTyre", "start", "0", "limit", "20", "sort", "", "condition", "BillNo='" + ly + "'"));
            Assert.Contains("\"total\": 0", List(issue, "BillNo='" + ly + "'"));

            // a bulk dispatch kept as a draft, and a dispatch's pounds in the pound query
            var bulk = new MvcJob("TruckMng/ValreRelBulkPc");
            string truckNo = WebSession.Unique("J沪");
            // chache true saves a draft, shown in the held list.
            string draft = BillNoOf(bulk.Call("Save", "opstatus", "add", "chache", "true", "data", "{\"TruckNo\":\"" + truckNo + "\"}", "body", "[]", "delbody", "[]"));
            Assert.Contains(draft, bulk.Call("GetChacheDataList", "start", "0", "limit", "20", "sort", "", "condition", "BillNo='" + draft + "'"));
            // PcBillType 1 with a departure row makes a dispatch that the query list finds under
            // alias p.
            string pc = BillNoOf(bulk.Call("Save", "opstatus", "add", "data", "{\"TruckNo\":\"" + truckNo + "\",\"PcBillType\":\"1\"}", "body", "[{\"BillNo\":\"\",\"SerialNo\":1,\"DepartureDate\":\"2026-12-07T00:00:00\"}]", "delbody", "[]"));
            Assert.Contains(pc, bulk.Call("GetDataQueryList", "start", "0", "limit", "20", "sort", "", "condition", "p.BillNo='" + pc + "'"));
        }

        [Fact]
        public void TrucksMonthlyCostsAreSavedWithItAndListed()
        {
            var job = new MvcJob("TruckMng/ValreRelTruck");
            string truckNo = WebSession.Unique("J沪");
            // Monthly cost rows are sent with an empty TRUCKNO and later listed under the new
            // truck, so the save fills in the truck.
            string month = "[{\"GID\":\"" + Guid.NewGuid() + "\",\"TRUCKNO\":\"\",\"ACCDATE\":\"2026-11\",\"ZJF\":\"1200\",\"BXF\":\"300\",\"GZCR\":\"500\"}]";
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add", "data", "{\"TruckNo\":\"" + truckNo + "\",\"TruckType\":\"1\"}",
                "body", "[]", "delbody", "[]", "Cardbody", "[]", "Carddelbody", "[]", "TruckMonthbody", month, "TruckMonthdelbody", "[]"));
            // GetTruckMonthList is searched by TRUCKNO and shows the month and its costs.
            string months = job.Call("GetTruckMonthList", "condition", "TRUCKNO='" + truckNo + "'");
            Assert.Contains("\"ACCDATE\": \"2026-11\"", months);
            Assert.Contains("\"ZJF\": \"1200", months);
            // GetDrvCodeList is called with no fields and must still answer success.
            Assert.Contains("\"success\": true", job.Call("GetDrvCodeList"));
        }

        [Fact]
        public void SeaExportTruckLetterIsDispatchedAndItsStatusFollowsTheTruck()
        {
            var job = new MvcJob("TruckMng/ValreRelBs");
            Assert.Contains("<form", job.Web.Get("TruckMng/ValreRelPc/Edit_ZALDEREN"));
            string letter = Guid.NewGuid().ToString(), mblNo = WebSession.Unique("JZD");
            // The letter starts out waiting for a truck.
            WebSession.Execute("INSERT INTO op_letter_truck (LE_ID, TRUCKSTATUS) VALUES (@p0, N'待派车')", letter);
            // save(status, truck, more) posts Save_ZALDEREN with the letter's LE_ID as RefBillNo,
            // 10 km empty and 30 km loaded; more adds fields to the data.
            Func<string, string, string, string> save = (status, truck, more) => job.Web.Post("TruckMng/ValreRelPc/Save_ZALDEREN", Form("opstatus", status,
                "data", "{\"RefBillNo\":\"" + letter + "\",\"TruckNo\":\"" + truck + "\",\"MblNo\":\"" + mblNo + "\",\"ExpDate\":\"2026-12-14\",\"NoLoadMil\":10,\"OverLoadMil\":30" + more + "}",
                "ctnbody", "[]", "ctndelbody", "[]", "fixbody", "[]", "fixdelbody", "[]", "chfeebody", "[]", "chfeedelbody", "[]"));
            string saved = save("add", "J沪Z1", "");
            Assert.Contains("\"Success\": true", saved);
            string billNo = BillNoOf(saved);
            // 10 + 30 = 40.
            Assert.Equal(40m, WebSession.Scalar("SELECT TotalMil FROM tValreRelPcHead WHERE BillNo = @p0", billNo));   // empty and loaded
            Assert.Equal("已派车", WebSession.Scalar("SELECT TRUCKSTATUS FROM op_letter_truck WHERE LE_ID = @p0", letter));
            Assert.Contains("\"totalCount\": 1", job.Web.Post("TruckMng/ValreRelPc/GetDataList_ZALDEREN", Form("condition", "MblNo='" + mblNo + "'")));

            // the truck taken off again: the letter waits for one
            string gid = (string)WebSession.Scalar("SELECT gId FROM tValreRelPcHead WHERE BillNo = @p0", billNo);
            // An edit that clears TruckNo sets the letter back to waiting.
            Assert.Contains("\"Success\": true", save("edit", "", ",\"BillNo\":\"" + billNo + "\",\"GId\":\"" + gid + "\""));
            Assert.Equal("待派车", WebSession.Scalar("SELECT TRUCKSTATUS FROM op_letter_truck WHERE LE_ID = @p0", letter));
        }

        [Fact]
        public void DispatchTakesTheTrucksRatedFuelForItsLoadAndOnlyFreeTrucks()
        {
            var job = new MvcJob("TruckMng/ValreRelTruck");
            string truckNo = WebSession.Unique("J沪");
            // 30 l a hundred km loaded from 10 to 40 t
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add", "data", "{\"TruckNo\":\"" + truckNo + "\",\"TruckType\":\"1\"}",
                "body", "[{\"TruckNo\":\"\",\"SerialNo\":1,\"LoadType\":\"1\",\"Ton1\":10,\"Ton2\":40,\"FuelTotal\":30}]", "delbody", "[]", "Cardbody", "[]", "Carddelbody", "[]", "TruckMonthbody", "[]", "TruckMonthdelbody", "[]"));
            // Posts a form built from pairs to a ValreRelPc action.
            Func<string, string[], string> pc = (action, fields) => job.Web.Post("TruckMng/ValreRelPc/" + action, Form(fields));
            // The norm rows were saved with the truck as 30 l per 100 km for loads from 10 to 40
            // t, so 20 t over 200 km gives 30 × 2 = 60.
            Assert.Contains("\"data\": 60", pc("GetTruckFuel", new[] { "truckNo", truckNo, "loadType", "1", "ton", "20", "mil", "200" }));
            // 50 t falls outside every norm row, which gives 0.
            Assert.Contains("\"data\": 0", pc("GetTruckFuel", new[] { "truckNo", truckNo, "loadType", "1", "ton", "50", "mil", "200" }));
            // The free-truck condition is appended to the screen's own WHERE, so it starts with
            // and.
            string condition = " and A.TruckNo='" + truckNo + "'";
            Assert.Contains(truckNo, pc("GetTruckNoCanUse", new[] { "condition", condition }));
            // on an unfinished dispatch the truck is no longer free
            Assert.Contains("\"Success\": true", pc("Save", new[] { "opstatus", "add", "data", "{\"RefBillNo\":\"\",\"TruckNo\":\"" + truckNo + "\"}",
                "ctnbody", "[]", "ctndelbody", "[]", "fixbody", "[]", "fixdelbody", "[]", "chfeebody", "[]", "chfeedelbody", "[]" }));
            // On a dispatch not yet finished, the truck leaves the free list.
            Assert.DoesNotContain(truckNo, pc("GetTruckNoCanUse", new[] { "condition", condition }));
            // The truck still appears in the full truck list.
            Assert.Contains(truckNo, pc("GetTruckNoList", new[] { "condition", "A.TruckNo='" + truckNo + "'" }));
        }

        /// <summary>
        /// field names the count column, JhCount on a stock-in row or LyCount on an issue row.
        /// Price and count go in as JSON numbers.
        /// </summary>
        static string PartRow(string plu, string price, string field, string count)
        {
            return "[{\"BillNo\":\"\",\"SerialNo\":1,\"PluCode\":\"" + plu + "\",\"PluName\":\"机油\",\"Unit\":\"桶\",\"Price\":" + price + ",\"" + field + "\":" + count + "}]";
        }

        [Fact]
        public void PartsIssueOffersThePricesOfThePartsPostedStockInsWithWhatIsLeft()
        {
            var jh = new MvcJob("TruckMng/MsKfJh");
            // posted is a JzDate field appended to a head, and only heads with it count as posted.
            string plu = WebSession.Unique("JP"), posted = ",\"JzDate\":\"2026-12-01T00:00:00\"";
            // posted stock-ins of the part at two prices, and one at a third price not posted yet
            SaveBill(jh, "{\"BillNo\":\"*\",\"BillType\":\"0\"" + posted + "}", PartRow(plu, "12.5", "JhCount", "4"));
            // A second posted stock-in of the same part, 2 at 15.
            SaveBill(jh, "{\"BillNo\":\"*\",\"BillType\":\"0\"" + posted + "}", PartRow(plu, "15", "JhCount", "2"));
            // This stock-in of 9 at 20 has no JzDate, so it is not posted.
            SaveBill(jh, "{\"BillNo\":\"*\",\"BillType\":\"0\"}", PartRow(plu, "20", "JhCount", "9"));
            // a posted issue of one at the first price
            var ly = new MvcJob("TruckMng/MsKfLy");
            // The issue takes 1 at 12.5 and is posted.
            SaveBill(ly, "{\"BillNo\":\"*\",\"BillType\":\"0\",\"TruckNo\":\"J沪L1\"" + posted + "}", PartRow(plu, "12.5", "LyCount", "1"));

            // GetPrice lists the distinct prices of posted stock-ins, 12.5 and 15, and leaves out
            // 20 from the unposted bill.
            string prices = ly.Call("GetPrice", "PluCode", plu);
            Assert.Matches("\"Price\": 12\\.50*,", prices);
            Assert.Matches("\"Price\": 15(\\.0*)?,", prices);
            Assert.DoesNotMatch("\"Price\": 20", prices);
            // What is left per price: 4 − 1 = 3 at 12.5 and 2 at 15. The patterns allow trailing
            // zeros.
            string left = ly.Call("GetPriceJxCountList", "PluCode", plu);
            Assert.Matches("\"PriceAndJxCount\": \"12\\.50*-剩余数量3(\\.0*)?\"", left);
            Assert.Matches("\"PriceAndJxCount\": \"15(\\.0*)?-剩余数量2(\\.0*)?\"", left);
            // An unknown part gives an empty data array.
            Assert.Equal("[]", System.Text.RegularExpressions.Regex.Match(ly.Call("GetPrice", "PluCode", WebSession.Unique("JP")), "\"data\": (\\[\\])").Groups[1].Value);
        }

        [Fact]
        public void StockInRowsOfAPartAreListedWithThePartsName()
        {
            var part = new MvcJob("TruckMng/MsTruckPlu");
            string plu = WebSession.Unique("JP"), name = WebSession.Unique("刹车片");
            // The part's name is unique, so PluCode_Ref proves the row is joined to the parts
            // file.
            Assert.Contains("\"Success\": true", part.Call("Save", "opstatus", "add", "data", "{\"PluCode\":\"" + plu + "\",\"PluName\":\"" + name + "\",\"Unit\":\"套\",\"Price\":300}"));
            var jh = new MvcJob("TruckMng/MsKfJh");
            string billNo = SaveBill(jh, "{\"BillNo\":\"*\",\"BillType\":\"0\"}", PartRow(plu, "300", "JhCount", "2"));

            // GetBodyInfoList searches stock-in rows by part and returns the bill number of each
            // row.
            string rows = jh.Call("GetBodyInfoList", "condition", "PluCode='" + plu + "'");
            Assert.Contains("\"totalCount\": 1", rows);
            Assert.Contains("\"BillNo\": \"" + billNo + "\"", rows);
            Assert.Contains("\"PluCode_Ref\": \"" + name + "\"", rows);
            Assert.Contains("\"JhCount\": 2", rows);
            // An unknown part gives no rows.
            Assert.Contains("\"totalCount\": 0", jh.Call("GetBodyInfoList", "condition", "PluCode='" + WebSession.Unique("JP") + "'"));
        }

        [Fact]
        public void DispatchsFixedFeeIsListedOnItsGridAtTheStartingStatus()
        {
            // The session of a job on another screen is used to post to ValreRelPc.
            var web = new MvcJob("TruckMng/ValreRelBs").Web;
            Func<string, string[], string> pc = (action, fields) => web.Post("TruckMng/ValreRelPc/" + action, Form(fields));
            // A fixed fee of 10 × 3 = 30.
            string fee = "[{\"GId\":\"" + Guid.NewGuid() + "\",\"SerialNo\":1,\"CreditDebit\":\"1\",\"FeeTypeName\":\"" + WebSession.Unique("过路费") + "\",\"DistCount\":10,\"Price\":3,\"FsTotal\":30}]";
            string pcNo = BillNoOf(pc("Save", new[] { "opstatus", "add", "data", "{\"TruckNo\":\"J沪C2\"}",
                "ctnbody", "[]", "ctndelbody", "[]", "fixbody", fee, "fixdelbody", "[]", "chfeebody", "[]", "chfeedelbody", "[]" }));
            // The fixed rows may be keyed by the head's GId or by its BillNo. The join accepts
            // either, and the grid is then asked with that key.
            string key = (string)WebSession.Scalar("SELECT f.BillNo FROM tValreRelPcFixed f JOIN tValreRelPcHead h ON f.BillNo IN (h.GId, h.BillNo) WHERE h.BillNo = @p0", pcNo);
            string grid = pc("GetFeeFixBodyList", new[] { "billno", key });
            Assert.Contains("\"totalCount\": 1", grid);
            Assert.Contains("\"FsTotal\": 30", grid);
            // The fixed fee is listed at the starting status 0.
            Assert.Contains("\"FeeStatus\": 0", grid);
            // the transport report counts it among the dispatch's fixed costs
            Assert.Contains("\"FixFsTotal\": 30", new MvcJob("RptMng/MsRptWlTrans").Call("GetDataList", "start", "0", "limit", "10", "sort", "", "condition", "BillNo='" + pcNo + "'"));
        }

        [Fact]
        public void DispatchFormOffersTheBillsContainersNotYetDispatchedTheirSealsAndTheDrivers()
        {
            var job = new MvcJob("TruckMng/ValreRelBs");
            string mblNo = WebSession.Unique("JMBL"), drvCode = WebSession.Unique("JD");
            // The business bill is saved first; its containers are added below.
            string billNo = SaveBusinessBill(job, "ValreRelBs", mblNo);
            // its containers as the bill's Excel import enters them (under the bill's GId, where the pickers look)
            string gid = (string)WebSession.Scalar("SELECT GId FROM tValreRelBsHead WHERE BillNo = @p0", billNo);
            // Two containers with their seals, inserted under the bill's GId.
            WebSession.Execute("INSERT INTO tValreRelBsCtn (BillNo, SerialNo, ContainerType, ContainerQty, ContainerNo, SealNo) VALUES (@p0, 1, 'R1GP', 1, @p1, 'SA'), (@p0, 2, 'R1GP', 1, @p2, 'SB')",
                gid, mblNo + "A", mblNo + "B");
            // Posts a form built from pairs to a ValreRelPc action.
            Func<string, string[], string> pc = (action, fields) => job.Web.Post("TruckMng/ValreRelPc/" + action, Form(fields));
            // the first container dispatched
            string pcNo = BillNoOf(pc("Save", new[] { "opstatus", "add", "data", "{\"RefBillNo\":\"" + billNo + "\",\"TruckNo\":\"J沪C1\",\"ContainerNo\":\"" + mblNo + "A\"}",
                "ctnbody", "[]", "ctndelbody", "[]", "fixbody", "[]", "fixdelbody", "[]", "chfeebody", "[]", "chfeedelbody", "[]" }));

            // a new dispatch is offered the other container; the first dispatch itself, both
            string offered = pc("GetContainerNoList", new[] { "pcbillNo", "", "bsBillNo", billNo });
            // With an empty pcbillNo, only the container not yet dispatched is offered.
            Assert.Contains("\"totalCount\": 1", offered);
            Assert.Contains("\"ContainerNo\": \"" + mblNo + "B\"", offered);
            // With the first dispatch's number, its own container is offered as well, 2 in all.
            Assert.Contains("\"totalCount\": 2", pc("GetContainerNoList", new[] { "pcbillNo", pcNo, "bsBillNo", billNo }));
            // each container's seal
            string seals = pc("GetSealNoList", new[] { "bsBillNo", billNo });
            // GetSealNoList lists both containers of the bill.
            Assert.Contains("\"totalCount\": 2", seals);
            // Each container comes with its own seal, here the first container with SA.
            Assert.Matches("\"ContainerNo\": \"" + mblNo + "A\",\\s*\"SealNo\": \"SA\"", seals);

            // the drivers, each as code and name
            Assert.Contains("\"Success\": true", job.Web.Post("TruckMng/ValreRelDriver/Save", Form("opstatus", "add", "data", "{\"DrvCode\":\"" + drvCode + "\",\"DrvName\":\"钱七\",\"Mobile\":\"137\"}")));
            // Drivers come back as code and name joined by a hyphen.
            Assert.Contains("\"CodeAndName\": \"" + drvCode + "-钱七\"", pc("GetDrvNameList", new[] { "condition", "" }));
        }

        [Fact]
        public void DoubleTripPickerOffersOtherBillsDispatchesDueTheDayTheBillIsToArrive()
        {
            var job = new MvcJob("TruckMng/ValreRelBs");
            string mblNo = WebSession.Unique("JMBL");
            // bill(mbl) saves a business bill with that bill of lading and the arrival day both
            // bills share.
            Func<string, string> bill = mbl => BillNoOf(job.Web.Post("TruckMng/ValreRelBs/Save", Form("opstatus", "add",
                "data", "{\"CustCode\":\"KH001\",\"CustName\":\"测试客户\",\"MblNo\":\"" + mbl + "\",\"NeedArriveDate\":\"2026-12-20\"}",
                "ctnbody", "[]", "ctndelbody", "[]", "fixbody", "[]", "fixdelbody", "[]", "chfeebody", "[]", "chfeedelbody", "[]")));
            // Two bills with bills of lading that differ by their last letter.
            string first = bill(mblNo + "A"), second = bill(mblNo + "B");
            Func<string, string[], string> pc = (action, fields) => job.Web.Post("TruckMng/ValreRelPc/" + action, Form(fields));
            Func<string, string, string, string> dispatch = (refBill, truck, expDate) => BillNoOf(pc("Save", new[] { "opstatus", "add",
                "data", "{\"RefBillNo\":\"" + refBill + "\",\"TruckNo\":\"" + truck + "\",\"ExpDate\":\"" + expDate + "\",\"MblNo\":\"" + mblNo + "\"}",
                "ctnbody", "[]", "ctndelbody", "[]", "fixbody", "[]", "fixdelbody", "[]", "chfeebody", "[]", "chfeedelbody", "[]" }));
            // Three dispatches: one of the first bill, and two of the second, on the arrival day
            // and the day after.
            string own = dispatch(first, "J沪S1", "2026-12-20");
            string sameDay = dispatch(second, "J沪S2", "2026-12-20");
            string otherDay = dispatch(second, "J沪S3", "2026-12-21");

            // the first bill's dispatch may carry back a dispatch of another bill due the day the first bill is to arrive
            string offered = pc("GetSBPC", new[] { "condition", "MblNo='" + mblNo + "'", "refbillno", first });
            // Only the second bill's dispatch on the arrival day is offered.
            Assert.Contains("\"totalCount\": 1", offered);
            Assert.Contains("\"BillNo\": \"" + sameDay + "\"", offered);
            Assert.DoesNotContain(otherDay, offered);
            Assert.DoesNotContain(own, offered);
            // once it carries the first bill back, it is no longer offered
            Assert.Contains("添加双背路单成功", pc("AddSB", new[] { "BS_BILLNO", first, "PC_BILLNO", sameDay }));
            // After AddSB pairs it, nothing is offered.
            Assert.Contains("\"totalCount\": 0", pc("GetSBPC", new[] { "condition", "MblNo='" + mblNo + "'", "refbillno", first }));
        }

        [Fact]
        public void RepairDispatchIsNumberedInTheDispatchSeries()
        {
            // the number the dispatch series (bill type 0111) gives next, as tSysBillType keeps it
            Func<string> last = () => Convert.ToString(WebSession.Scalar("SELECT PrefixNo + YearNo + MonthNo + RIGHT('0000' + CONVERT(varchar, MaxSerial), 4) FROM tSysBillType WHERE BillCode = '0111'"));
            var job = new MvcJob("TruckMng/ValreRel_Ixridex");
            string mblNo = WebSession.Unique("JWX");
            foreach (string truck in new[] { "J沪X1", "J沪X2" })
            {
                string created = job.Call("CreateWXPC", "data", "{\"TruckNo\":\"" + truck + "\",\"CustName\":\"维修\",\"MblNo\":\"" + mblNo + "\"}");
                Assert.Contains("\"Success\": true", created);
                string billNo = BillNoOf(created);
                // Each new repair dispatch must equal the series' latest number, so the second
                // pass shows the counter moved on. last() pads the serial to four digits, so
                // serial 7 becomes ...0007, and a serial over 9999 keeps only its last four
                // digits.
                Assert.Equal(last(), billNo);
                Assert.StartsWith("PC", billNo);
                Assert.Equal(billNo, WebSession.Scalar("SELECT RefBillNo FROM tValreRelPcHead WHERE BillNo = @p0 AND TruckNo = @p1", billNo, truck));
                Assert.Contains("\"Success\": true", job.Call("DeletePC", "data", "{\"BillNo\":\"" + billNo + "\"}"));
            }
        }
    }
}
