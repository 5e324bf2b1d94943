/*
 * Exercises the railway operation controller's waybill, foreign station, tracking, booking and
 * house-bill actions, and the bulk operation's batch fee change. Each test goes through an MvcJob
 * that posts name/value pairs, then checks the reply text or the stored rows. Several replies are
 * read with regexes, and what they lift is posted back: the waybill's AS_ID and listed rows, and
 * each bulk fee object. The tests therefore depend on the controllers' JSON spacing, "key": value.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>MsOpRailway's stations, bookings, tracking, waybills saved again and house bills, and MsOpBulk's fee screens.</summary>
    public class RailwayBookingsTrackingAndBulkFeesTests
    {
        /// <summary>
        /// Ok is the success text looked for in the replies; Admin is sent as the fee's
        /// EnteroPerator.
        /// </summary>
        const string Ok = "\"Success\": true", Admin = "U0000000-0000-0000-0000-000000000001";

        // BillEdit: a waybill with a train and a road row saved, saved again with the rows as they are listed back, then a row deleted
        [Fact]
        public void AWaybillIsSavedTwiceAndARowDeleted()
        {
            var job = new MvcJob("MvcShipping/MsOpRailway");
            string bsno = WebSession.Unique("RW", 30), train = WebSession.Unique("T");
            // The train and road rows are sent with empty GIDs, so they are new rows.
            string saved = job.Call("BillSave", "opstatus", "add", "data", "{\"BSNO\":\"" + bsno + "\"}",
                "body", "[{\"SORTNO\":\"1\",\"TRAINNO\":\"" + train + "\",\"GID\":\"\"}]", "bodyroad", "[{\"SORTNO\":\"1\",\"CARRIER\":\"RC\",\"GID\":\"\"}]");
            Assert.Contains(Ok, saved);
            // The saved waybill's AS_ID is what its train and road rows are stored under as BSNO.
            // Every later query and condition uses asid, not bsno.
            string asid = Regex.Match(saved, "\"AS_ID\": \"([^\"]+)\"").Groups[1].Value, cond = "BSNO='" + asid + "'";
            // Singleline lets .* span lines, and the greedy match runs to the reply's last ] to
            // take the whole list array.
            string trains = Regex.Match(job.Call("GetBodyTrainList", "condition", cond), "\"list\": (\\[.*\\])", RegexOptions.Singleline).Groups[1].Value;
            string roads = Regex.Match(job.Call("GetBodyRoadList", "condition", cond), "\"list\": (\\[.*\\])", RegexOptions.Singleline).Groups[1].Value;
            // The listed rows go back as they are, with their GIDs. The train row must then still
            // be a single row with SORTNO 1.
            Assert.Contains(Ok, job.Call("BillSave", "opstatus", "edit", "data", "{\"AS_ID\":\"" + asid + "\",\"BSNO\":\"" + bsno + "\"}", "body", trains, "bodyroad", roads));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT SORTNO FROM op_railway_bill_train WHERE BSNO = @p0 AND TRAINNO = @p1", asid, train)));
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM op_railway_bill_road WHERE BSNO = @p0", asid));
            // The road row is removed by its GID; afterwards no road row is left under the
            // waybill.
            Assert.Contains(Ok, job.Call("DeleteBillRoadDetail", "data", "{\"GID\":\"" + gid + "\",\"BSNO\":\"" + asid + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_railway_bill_road WHERE BSNO = @p0", asid)));
        }

        // FrPortIndex / FrPortEdit: a station abroad added (its GID from the page), reopened by its GID, deleted from the list
        [Fact]
        public void AStationAbroadIsAddedReopenedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsOpRailway");
            Assert.Contains("DeleteFrPort", job.Web.Get("MvcShipping/MsOpRailway/FrPortIndex"));
            // Unique("F", 8) gives a port code of the given length.
            string gid = Guid.NewGuid().ToString(), code = WebSession.Unique("F", 8);
            Assert.Contains(Ok, job.Call("SaveFrPort", "opstatus", "add", "data", "{\"GID\":\"" + gid + "\",\"PORTID\":\"" + code + "\",\"PORTCNAME\":\"站\"}"));
            Assert.Contains(code, job.Call("GetFrPortData", "handle", "edit", "condition", "GID='" + gid + "'", "isall", "true"));
            // DeleteFrPort takes the bare GID, not a JSON object.
            Assert.Contains(Ok, job.Call("DeleteFrPort", "data", gid));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM code_railway_frport WHERE GID = @p0", gid)));
        }

        // PiLiangTracking: a tracking put after each chosen container's latest one, bill by bill; the latest per container is then the new one
        [Fact]
        public void ABatchTrackingFollowsEachContainersLatest()
        {
            var job = new MvcJob("MvcShipping/MsOpRailway");
            string a = WebSession.Unique("RB", 30), b = WebSession.Unique("RB", 30), ca = WebSession.Unique("C"), cb = WebSession.Unique("C");
            // Each bill starts with one 发车 tracking, SORTNO 1, on its own container.
            Assert.Contains(Ok, job.Call("SaveTrackingDetail", "bsno", a, "body", "[{\"BSNO\":\"*\",\"TK_ID\":\"\",\"SORTNO\":\"1\",\"CNTRNO\":\"" + ca + "\",\"ACTIVITY\":\"发车\"}]"));
            Assert.Contains(Ok, job.Call("SaveTrackingDetail", "bsno", b, "body", "[{\"BSNO\":\"*\",\"TK_ID\":\"\",\"SORTNO\":\"1\",\"CNTRNO\":\"" + cb + "\",\"ACTIVITY\":\"发车\"}]"));
            // A 到站 tracking with SORTNO 2 goes on each container, bill by bill.
            foreach (var pair in new[] { new[] { a, ca }, new[] { b, cb } })
                Assert.Contains(Ok, job.Call("SaveTrackingDetail", "bsno", pair[0], "body", "[{\"BSNO\":\"*\",\"TK_ID\":\"\",\"SORTNO\":2,\"CNTRNO\":\"" + pair[1] + "\",\"ACTIVITY\":\"到站\",\"LOCATION\":\"ERLIAN\"}]"));
            // isfirst true asks for the latest tracking per container. For containers ca and cb
            // that gives two 到站 rows and no 发车.
            string latest = job.Call("GetBodyTrackingList", "condition", "BSNO in ('" + a + "','" + b + "')", "isfirst", "true");
            Assert.Equal(2, Regex.Matches(latest, "到站").Count);
            Assert.DoesNotContain("发车", latest);
        }

        // OrderIndex: the bookings are the bills with an ORDERNO; a second bill with the same one is refused
        [Fact]
        public void BookingsAreListedByTheirOrderNumber()
        {
            var job = new MvcJob("MvcShipping/MsOpRailway");
            Assert.Contains("OrderEdit", job.Web.Get("MvcShipping/MsOpRailway/OrderIndex"));
            string order = WebSession.Unique("O"), cust = WebSession.Unique("C");
            string rec = "{\"BSNO\":\"railway" + Guid.NewGuid() + "\",\"ACCDATE\":\"2024-06\",\"ORDERNO\":\"" + order + "\",\"CUSTOMERNAME\":\"" + cust + "\"";
            // The first booking with this ORDERNO is saved.
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", rec + "}", "data2", "{}", "body", "[]", "ctnbody", "[]"));
            // A second bill with the same ORDERNO must be refused with 订舱编号重复.
            Assert.Contains("订舱编号重复", job.Call("Save", "opstatus", "add", "data", "{\"BSNO\":\"railway" + Guid.NewGuid() + "\",\"ACCDATE\":\"2024-06\",\"ORDERNO\":\"" + order + "\"}", "data2", "{}", "body", "[]", "ctnbody", "[]"));
            // The booking list keeps to bills with a non-empty ORDERNO, here narrowed to the
            // unique order.
            Assert.Contains(cust, job.Call("GetDataList", "start", "0", "limit", "100", "sort", "", "condition", "ORDERNO<>'' and ORDERNO like '%" + order + "%'", "load", ""));
        }

        // FenList: a house bill made under its master is listed by MASTERNO, and reopened with its MASTERNO (GetData)
        [Fact]
        public void AHouseBillIsListedUnderItsMaster()
        {
            var job = new MvcJob("MvcShipping/MsOpRailway");
            string master = "railway" + Guid.NewGuid(), house = "railway" + Guid.NewGuid(), hbl = WebSession.Unique("H");
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"BSNO\":\"" + master + "\"}", "data2", "{}", "body", "[]", "ctnbody", "[]"));
            // The house bill names the master in MASTERNO. The list condition then excludes the
            // master's own row by BSNO.
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"BSNO\":\"" + house + "\",\"MASTERNO\":\"" + master + "\",\"HBLNO\":\"" + hbl + "\"}", "data2", "{}", "body", "[]", "ctnbody", "[]"));
            Assert.Contains(hbl, job.Call("GetDataList", "start", "0", "limit", "100", "sort", "", "condition", "MASTERNO='" + master + "' and BSNO<>'" + master + "'", "load", ""));
            // Reopening the house bill returns its MASTERNO.
            Assert.Contains("\"MASTERNO\": \"" + master + "\"", job.Call("GetData", "handle", "edit", "condition", "BSNO='" + house + "'"));
        }

        // MsOpBulk's PiLiangFeeEdit: two bills' payable fees listed together and changed at once, each bill's under its own BsNo
        [Fact]
        public void TwoBulkBillsFeesAreChangedAtOnce()
        {
            var job = new MvcJob("MvcShipping/MsOpBulk");
            Assert.Contains("piliangFees", job.Web.Get("MvcShipping/MsOpBulk/PiLiangFeeEdit"));
            string a = WebSession.Unique("PB", 20), b = WebSession.Unique("PB", 20), cust = WebSession.Unique("TC");
            foreach (string bs in new[] { a, b })
                Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"BSNO\":\"" + bs + "\",\"CUSTNO\":\"" + bs + "\",\"CUSTOMERNAME\":\"" + cust + "\",\"ACCDATE\":\"2026-05\",\"OP\":\"管理员\",\"SALE\":\"管理员\"}", "data2", "{\"GOODSNAME\":\"煤\"}"));
            foreach (string bs in new[] { a, b })
                Assert.Contains(Ok, job.Web.Post("MvcShipping/MsChFee/Save", new System.Collections.Generic.Dictionary<string, string> { { "bsno", bs },
                    { "chfeebody", "[{\"GId\":\"" + Guid.NewGuid() + "\",\"BsNo\":\"*\",\"FeeType\":2,\"FeeStatus\":1,\"EnteroPerator\":\"" + Admin + "\",\"FeeName\":\"运费\",\"CustomerName\":\"" + cust + "\",\"UnitPrice\":10,\"Quantity\":2,\"Amount\":20,\"Currency\":\"RMB\",\"ExChangerate\":1}]" } }));
            // Lists the payable fees of both bills together, as PiLiangFeeEdit does.
            string list = job.Web.Post("MvcShipping/MsChFee/GetDataList", new System.Collections.Generic.Dictionary<string, string> { { "billno", "" }, { "type", "2" }, { "optype", "op_Bulk" }, { "condition", "BsNo in ('" + a + "','" + b + "') and FeeType=2" } });
            // Each flat JSON object with a BsNo is one fee row. It is posted back under its own
            // bill with UnitPrice 12 and Amount 24.
            foreach (Match m in Regex.Matches(list, "\\{[^{}]*\"BsNo\": \"([^\"]+)\"[^{}]*\\}"))
                Assert.Contains(Ok, job.Web.Post("MvcShipping/MsChFee/Save", new System.Collections.Generic.Dictionary<string, string> { { "bsno", m.Groups[1].Value },
                    { "chfeebody", "[" + Regex.Replace(Regex.Replace(m.Value, "\"UnitPrice\": [0-9.]+", "\"UnitPrice\": 12"), "\"Amount\": [0-9.]+", "\"Amount\": 24") + "]" } }));
            // Both fees changed gives 24 + 24 = 48. With only one changed it would be 44, and with
            // none 40.
            Assert.Equal(48m, Convert.ToDecimal(WebSession.Scalar("SELECT SUM(Amount) FROM ch_fee WHERE CustomerName = @p0", cust)));
        }
    }
}
