/*
 * Checks the truck-check report: two trucks are inserted under a random prefix, and the report is
 * queried with a condition and sort that should keep only the truck due before the asked date. The
 * JSON answer is then checked for the row count, the kept row's fields, and the other truck's
 * absence.
 */
using System;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>RptMng's report screens: the query they build runs through sMsExesqlQry.</summary>
    public class RptMngTests
    {
        [Fact]
        public void TruckCheckReportListsTheTrucksDueInTheAskedWindow()
        {
            var job = new MvcJob("RptMng/MsRptTruckCheck");
            // The random five-digit prefix keeps this run's trucks apart from rows left by earlier
            // runs, so the LIKE condition matches only the two inserted here.
            string prefix = "鲁" + new Random().Next(10000, 99999);
            WebSession.Scalar("INSERT INTO TMSWLTRUCK (ORGCODE, TRUCKNO, NSDQDATE, TRUNCCLASS, NATIVEADDR) VALUES ('DEMO', N'" + prefix + "A', '2027-03-31', N'重型', N'济南')");
            WebSession.Scalar("INSERT INTO TMSWLTRUCK (ORGCODE, TRUCKNO, NSDQDATE, TRUNCCLASS, NATIVEADDR) VALUES ('DEMO', N'" + prefix + "B', '2027-09-30', N'轻型', N'青岛')");

            // Truck A's date 2027-03-31 falls before 2027-06-30 and B's 2027-09-30 does not, so
            // with the prefix match exactly one row should come back.
            string report = job.Call("QryData", "start", "0", "limit", "20",
                "condition", "TRUCKNO LIKE N'" + prefix + "%' AND NSDQDATE < '2027-06-30'", "sort", "[{\"property\":\"TRUCKNO\",\"direction\":\"ASC\"}]");
            // The count must be 1 even though the page allows 20 rows, so "sum" counts the
            // filtered rows, not the page size.
            Assert.Contains("\"sum\": 1", report);
            Assert.Contains("\"TRUCKNO\": \"" + prefix + "A\"", report);
            Assert.Contains("\"NATIVEADDR\": \"济南\"", report);
            Assert.DoesNotContain(prefix + "B", report);
        }
    }
}
