/*
 * Exercises MvcShipping controllers through MvcJob calls and checks the JSON they send and the
 * rows they leave. Saved posts an add of a domestic air bill with empty cargo lists, and the air
 * tests build on it. House bills are saved first and their numbers read back, then a master naming
 * them is saved, or each bill is changed one by one as the batch screens do. The receipt test
 * drives MsOpAirn_RECEIPTWMS with its own detail arguments: it saves, saves again by GID, then
 * deletes one line.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>MsOpAirn, MsOpAirn_RECEIPTWMS, MsOpApply, MsOpOther: what their views send.</summary>
    public class DomesticAirBillViewsTests
    {
        /// <summary>
        /// Posts MsOpAirn's Save as an add, with BSNO and BLTYPE in data and the customer in data2.
        /// more is placed inside the braces of data3, so it must be bare JSON members such as
        /// "PKGS":"1".
        /// </summary>
        static string Saved(MvcJob job, string bsno, string bltype, string cust, string more)
        {
            return job.Call("Save", "opstatus", "add", "data", "{\"BSNO\":\"" + bsno + "\",\"BLTYPE\":\"" + bltype + "\"}", "data2", "{\"CUSTOMERNAME\":\"" + cust + "\"}",
                "data3", "{" + more + "}", "CargoBody", "[]", "CargoDelBody", "[]");
        }

        // MsOpAirn_RECEIPTWMS's Edit: a receipt with CUSTCODE saved, saved again by its GID (one record), then a line deleted
        [Fact]
        public void AReceiptIsSavedTwiceAsOneAndLosesALine()
        {
            var job = new MvcJob("MvcShipping/MsOpAirn_RECEIPTWMS");
            string cust = WebSession.Unique("RW"), first = Guid.NewGuid().ToString(), second = Guid.NewGuid().ToString();
            // Detail lines are sent with BSNO "*" and RECEIPTNO as the first eight characters of
            // their GID. The last query finds the surviving line under the receipt's GID, so the
            // save puts the header's GID in place of "*".
            Func<string, string> line = g => "{\"GID\":\"" + g + "\",\"BSNO\":\"*\",\"RECEIPTNO\":\"" + g.Substring(0, 8) + "\",\"CUSTOMERNAME\":\"" + cust + "\"}";
            string head = "\"CUSTCODE\":\"C1\",\"CUSTOMERNAME\":\"" + cust + "\",\"RTYPE\":\"普通\"";
            // The first save sends an empty GID with opstatus add; the server's GID for the
            // receipt is read from the answer.
            string saved = job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"\"," + head + "}", "DetailBody", "[" + line(first) + "," + line(second) + "]", "DetailDelBody", "[]");
            // Only the first "GID" string in the answer is taken as the receipt's.
            string gid = Regex.Match(saved, "\"GID\": \"([^\"]+)\"").Groups[1].Value;
            // Saved again with the same GID as an edit and a new REMARK; the count below shows
            // this changed the one record rather than adding another.
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "edit", "data", "{\"GID\":\"" + gid + "\"," + head + ",\"REMARK\":\"again\"}", "DetailBody", "[]", "DetailDelBody", "[]"));
            // DetailDelBody names the first line by its GID, with BSNO set to the receipt's GID.
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "edit", "data", "{\"GID\":\"" + gid + "\"," + head + ",\"REMARK\":\"again\"}", "DetailBody", "[]", "DetailDelBody", "[{\"GID\":\"" + first + "\",\"BSNO\":\"" + gid + "\"}]"));
            // The count and the largest REMARK are joined, so "1/again" means exactly one header
            // for this customer and that it carries the edited remark.
            Assert.Equal("1/again", WebSession.Scalar("SELECT CAST(COUNT(*) AS varchar(5)) + '/' + MAX(REMARK) FROM op_airn_RECEIPTWMS WHERE CUSTOMERNAME = @p0", cust));
            Assert.Equal(second, WebSession.Scalar("SELECT GID FROM op_airn_RECEIPT WHERE BSNO = @p0", gid));
        }

        // MsOpAirn's FenList: the master's house bills (GetFenList), two joined by the master's saves, the master not among them
        [Fact]
        public void TheMastersTwoHouseBillsAreListedWithoutIt()
        {
            var job = new MvcJob("MvcShipping/MsOpAirn");
            string cust = WebSession.Unique("AN"), mblno = WebSession.Unique("M"), master = Guid.NewGuid().ToString();
            string[] house = { Guid.NewGuid().ToString(), Guid.NewGuid().ToString() }, hblno = new string[2];
            for (int i = 0; i < 2; i++)
                hblno[i] = Regex.Match(Saved(job, house[i], "国内分单", cust, "\"PKGS\":\"1\""), "\"HBLNO\": \"([^\"]+)\"").Groups[1].Value;
            Assert.Contains("\"Success\": true", Saved(job, master, "国内主单", cust, "\"MBLNO\":\"" + mblno + "\",\"HBLNO\":\"" + hblno[0] + "\""));
            // The second house is joined by editing the same master, with data3 naming only the
            // MBLNO and the second HBLNO.
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "edit", "data", "{\"BSNO\":\"" + master + "\",\"BLTYPE\":\"国内主单\"}", "data2", "{\"CUSTOMERNAME\":\"" + cust + "\"}",
                "data3", "{\"MBLNO\":\"" + mblno + "\",\"HBLNO\":\"" + hblno[1] + "\"}", "CargoBody", "[]", "CargoDelBody", "[]"));
            // The condition picks house bills (国内分单) by the master's MBLNO. Both houses appear, so
            // both saves wrote the MBLNO onto them, and the master is kept out by its type.
            string list = job.Call("GetFenList", "start", "0", "limit", "100", "sort", "", "condition", "B.BLTYPE='国内分单' and B.MBLNO='" + mblno + "'");
            Assert.Contains(house[0], list);
            Assert.Contains(house[1], list);
            Assert.DoesNotContain(master, list);
        }

        // MsOpAirn's PiLiangFeeEdit: the fee rows typed go to each chosen bill through MsChFee's Save
        [Fact]
        public void TheBatchFeesGoToEachChosenBill()
        {
            var job = new MvcJob("MvcShipping/MsOpAirn");
            string cust = WebSession.Unique("AF");
            string[] bill = { Guid.NewGuid().ToString(), Guid.NewGuid().ToString() };
            foreach (string bsno in bill)
            {
                Saved(job, bsno, "国内分单", cust, "\"PKGS\":\"1\"");
                // FeeStatus is sent as a number and the other values as strings; BsNo is "*" while
                // the bill itself goes in the bsno field.
                string fee = "[{\"GId\":\"" + Guid.NewGuid() + "\",\"BsNo\":\"*\",\"FeeType\":\"1\",\"FeeStatus\":1,\"FeeName\":\"报关费\",\"CustomerName\":\"" + cust + "\",\"UnitPrice\":\"100\",\"Quantity\":\"2\",\"Amount\":\"200\",\"Currency\":\"RMB\",\"ExChangerate\":\"1\"}]";
                // MsChFee is a different controller from the job's, so the fee grid is posted
                // through job.Web directly.
                Assert.Contains("更新成功", job.Web.Post("MvcShipping/MsChFee/Save", new System.Collections.Generic.Dictionary<string, string> { { "bsno", bsno }, { "chfeebody", fee } }));
            }
            // Each bill gets one fee of 100 × 2 = 200, so the two bills sum to 400.
            Assert.Equal(400, Convert.ToInt32(WebSession.Scalar("SELECT SUM(AMOUNT) FROM ch_fee WHERE CUSTOMERNAME = @p0 AND BSNO IN (@p1, @p2)", cust, bill[0], bill[1])));
        }

        // MsOpAirn's PiLiangOpBill: each chosen bill read (GetData), given the fields typed and saved
        [Fact]
        public void TheBatchChangeSetsTheFlightOfEachChosenBill()
        {
            var job = new MvcJob("MvcShipping/MsOpAirn");
            string cust = WebSession.Unique("AO"), flight = WebSession.Unique("CA", 8);
            string[] bill = { Guid.NewGuid().ToString(), Guid.NewGuid().ToString() };
            foreach (string bsno in bill)
            {
                Saved(job, bsno, "国内分单", cust, "\"PKGS\":\"1\"");
                // The bill is read as the batch screen reads it before changing it; the answer
                // must contain its BSNO.
                Assert.Contains(bsno, job.Call("GetData", "handle", "edit", "condition", "BSNO='" + bsno + "'", "BLTYPE", ""));
                Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "edit", "data", "{\"BSNO\":\"" + bsno + "\",\"BLTYPE\":\"国内分单\"}", "data2", "{\"CUSTOMERNAME\":\"" + cust + "\"}",
                    "data3", "{\"VESSEL\":\"" + flight + "\"}", "CargoBody", "[]", "CargoDelBody", "[]"));
            }
            // Both bills now carry the new flight in VESSEL, so the count for this customer is 2.
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_airn WHERE CUSTOMERNAME = @p0 AND VESSEL = @p1", cust, flight)));
        }
    }
}
