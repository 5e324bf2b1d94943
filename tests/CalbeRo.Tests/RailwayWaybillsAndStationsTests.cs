using System;
using System.Text.RegularExpressions;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>MsOpRailway's waybills with their train and road rows (BillEdit), its tracking codes and stations (PortIndex).</summary>
    public class RailwayWaybillsAndStationsTests
    {
        const string Ok = "\"Success\": true";

        // BillEdit: new train and road rows (no GID, as the row form adds them) are stored under the waybill's AS_ID; a stored one is deleted
        [Fact]
        public void AWaybillsTrainAndRoadRowsAreStoredAndOneDeleted()
        {
            var job = new MvcJob("MvcShipping/MsOpRailway");
            Assert.Contains("DeleteBillTrainDetail", job.Web.Get("MvcShipping/MsOpRailway/BillEdit?bsno=x"));
            string bsno = WebSession.Unique("RW", 30), a = WebSession.Unique("T"), b = WebSession.Unique("T");
            string saved = job.Call("BillSave", "opstatus", "add", "data", "{\"BSNO\":\"" + bsno + "\",\"CUSTNO\":\"WB1\"}",
                "body", "[{\"SORTNO\":\"1\",\"TRAINNO\":\"" + a + "\",\"KGS\":\"20\",\"GID\":\"\"},{\"SORTNO\":\"2\",\"TRAINNO\":\"" + b + "\",\"GID\":\"\"}]",
                "bodyroad", "[{\"SORTNO\":\"1\",\"TOSTATION\":\"Dostyk\",\"GID\":\"\"}]");
            string asid = Regex.Match(saved, "\"AS_ID\": \"([^\"]+)\"").Groups[1].Value;
            Assert.Contains(Ok, saved);
            Assert.Contains("Dostyk", job.Call("GetBodyRoadList", "condition", "BSNO='" + asid + "'"));
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM op_railway_bill_train WHERE BSNO = @p0 AND TRAINNO = @p1", asid, b));
            Assert.Contains(Ok, job.Call("DeleteBillTrainDetail", "data", "{\"GID\":\"" + gid + "\",\"BSNO\":\"" + asid + "\"}"));
            Assert.Equal(a, Convert.ToString(WebSession.Scalar("SELECT TRAINNO FROM op_railway_bill_train WHERE BSNO = @p0", asid)));
        }

        // BillEdit: the bill's waybills listed by its BSNO, one reopened by its AS_ID and deleted
        [Fact]
        public void TheBillsWaybillsAreListedReopenedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsOpRailway");
            string bsno = WebSession.Unique("RW", 30), shipper = WebSession.Unique("S");
            string asid = Regex.Match(job.Call("BillSave", "opstatus", "add", "data", "{\"BSNO\":\"" + bsno + "\",\"SHIPPER\":\"" + shipper + "\"}", "body", "[]", "bodyroad", "[]"), "\"AS_ID\": \"([^\"]+)\"").Groups[1].Value;
            Assert.Contains(asid, job.Call("GetBillList", "start", "0", "limit", "100", "sort", "", "condition", "BSNO='" + bsno + "'"));
            Assert.Contains(shipper, job.Call("GetBillData", "handle", "edit", "condition", "AS_ID='" + asid + "'"));
            Assert.Contains(Ok, job.Call("BillDelete", "data", "{\"AS_ID\":\"" + asid + "\",\"BSNO\":\"" + bsno + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_railway_bill WHERE BSNO = @p0", bsno)));
        }

        // PortIndex: a station added (PortEdit) (no GID: the model makes one), changed by the listed row's GID, made a usual one
        [Fact]
        public void AStationIsAddedChangedAndMadeUsual()
        {
            var job = new MvcJob("MvcShipping/MsOpRailway");
            Assert.Contains("UpPortOffen", job.Web.Get("MvcShipping/MsOpRailway/PortIndex"));
            string code = WebSession.Unique("R", 8);
            Assert.Contains(Ok, job.Call("SavePort", "opstatus", "add", "data", "{\"PORTID\":\"" + code + "\",\"PORTCNAME\":\"st\"}"));
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM code_railwayport WHERE PORTID = @p0", code));
            Assert.Contains(Ok, job.Call("SavePort", "opstatus", "edit", "data", "{\"GID\":\"" + gid + "\",\"PORTID\":\"" + code + "\",\"PORTCNAME\":\"station\",\"ISOFTEN\":false}"));
            Assert.Contains(Ok, job.Call("UpPortOffen", "data", "[{\"GID\":\"" + gid + "\",\"ISOFTEN\":false}]"));
            Assert.Contains("station", job.Call("GetPortList", "condition", "PORTID='" + code + "'", "sort", ""));
        }
    }
}
