/*
 * Drives TruckMng's business bill screen and its dispatch screen through their actions. SaveBill
 * saves a bill with one container row under a random MblNo, and BillNoOf reads the number the
 * screen gave it. The tests then list, extend or delete the bill by that number or MblNo. One test
 * narrows the user's visible range in user_authority_range and puts it back in a finally block, so
 * that later lists see the bills again.
 */
using System;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>TruckMng's business bills (a head with its containers) and the dispatches made for them.</summary>
    public class TruckBusinessBillsTests
    {
        static string SaveBill(MvcJob job, string mblNo)
        {
            // Each Save sends the head together with every grid and its deleted rows, the unused
            // grids as empty JSON arrays. The container row's BillNo is left empty, since the bill
            // gets its TD number only from this save.
            return job.Call("Save", "opstatus", "add",
                "data", "{\"CustCode\":\"KH001\",\"CustName\":\"测试客户\",\"VoyVeg\":\"R1V001\",\"MblNo\":\"" + mblNo + "\",\"DstArea\":\"上海\"}",
                "ctnbody", "[{\"BillNo\":\"\",\"SerialNo\":1,\"ContainerType\":\"R1GP\",\"ContainerQty\":2,\"ContainerNo\":\"R1CU1234567\",\"SealNo\":\"S1\"}]",
                "ctndelbody", "[]", "fixbody", "[]", "fixdelbody", "[]", "chfeebody", "[]", "chfeedelbody", "[]");
        }

        static string BillNoOf(string json)
        {
            // 11 is the length of the quoted key, colon, space and opening quote, so the slice
            // starts at the value. The slice takes the first BillNo in the text and only finds it
            // when the reply has exactly one space after the colon.
            int at = json.IndexOf("\"BillNo\": \"") + 11;
            return json.Substring(at, json.IndexOf('"', at) - at);
        }

        [Fact]
        public void BusinessBillIsSavedWithItsContainersAndListedWithTheirNames()
        {
            var job = new MvcJob("TruckMng/ValreRelBs");
            // The random MblNo is what every list condition below filters on, so the list counts
            // refer to this bill.
            string mblNo = "R1MBL" + new Random().Next(100000);
            string saved = SaveBill(job, mblNo);
            Assert.Contains("\"Success\": true", saved);
            string billNo = BillNoOf(saved);
            Assert.StartsWith("TD", billNo);

            string list = job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "MblNo='" + mblNo + "'");
            Assert.Contains("\"total\": 1", list);
            Assert.Contains("\"VoyVeg_Ref\": \"R1V001\"", list);

            string ctn = job.Call("GetCtnBodyList", "billno", billNo);
            Assert.Contains("\"ContainerType_Ref\":\"R1GP-20GP\"", ctn);

            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"BillNo\":\"" + billNo + "\"}"));
            Assert.Contains("\"total\": 0", job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "MblNo='" + mblNo + "'"));
        }
            [Fact]
        public void DispatchIsMadeForABillAndListedUnderIt()
        {
            var job = new MvcJob("TruckMng/ValreRelBs");
            string mblNo = "R1MBL" + new Random().Next(100000);
            string billNo = BillNoOf(SaveBill(job, mblNo));
            string truckNo = "R1沪" + new Random().Next(100000);

            // GetData with handle add and a refbillno gives a new dispatch filled from the bill.
            // That is why the bill's MblNo shows in it before anything is saved.
            string fresh = job.Web.Post("TruckMng/ValreRelPc/GetData", new System.Collections.Generic.Dictionary<string, string> { { "handle", "add" }, { "condition", "" }, { "refbillno", billNo } });
            Assert.Contains("\"MblNo\": \"" + mblNo + "\"", fresh);

            string saved = job.Web.Post("TruckMng/ValreRelPc/Save", new System.Collections.Generic.Dictionary<string, string> {
                { "opstatus", "add" },
                { "data", "{\"RefBillNo\":\"" + billNo + "\",\"TruckNo\":\"" + truckNo + "\",\"ContainerType\":\"R1GP\",\"VoyVeg\":\"R1V001\",\"MblNo\":\"" + mblNo + "\"}" },
                { "ctnbody", "[]" }, { "ctndelbody", "[]" }, { "fixbody", "[]" }, { "fixdelbody", "[]" }, { "chfeebody", "[]" }, { "chfeedelbody", "[]" } });
            Assert.Contains("\"Success\": true", saved);
            Assert.Contains("\"BillNo\": \"PC", saved);

            string list = job.Web.Post("TruckMng/ValreRelPc/GetDataList", new System.Collections.Generic.Dictionary<string, string> { { "refbillno", billNo } });
            Assert.Contains("\"totalCount\": 1", list);
            Assert.Contains("\"ContainerType_Ref\": \"R1GP-20GP\"", list);
            // The bill's container row had a quantity of 2 and the dispatch was saved without
            // container rows, yet the dispatch lists a quantity of 1.
            Assert.Contains("\"ContainerQty\": 1", list);
            Assert.Contains("\"VoyVeg_Ref\": \"R1V001\"", list);

            string bills = job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "MblNo='" + mblNo + "'");
            // After the dispatch is saved, the bill's own list row shows the dispatch's truck
            // number.
            Assert.Contains("\"TruckNo\": \"" + truckNo + "\"", bills);
        }
            [Fact]
        public void BillsAreHiddenFromAUserWhoMaySeeNone()
        {
            var job = new MvcJob("TruckMng/ValreRelBs");
            string mblNo = "R1MBL" + new Random().Next(100000);
            SaveBill(job, mblNo);
            // The statement is filled by string.Format with the range value. It is set to 4, under
            // which the bill must not list, and reset to 0, the value the other tests run under.
            string range = "UPDATE user_authority_range SET VISIBLERANGE = {0} WHERE GID = 'R1000000-0000-0000-0199-000000000002'";
            try
            {
                WebSession.Scalar(string.Format(range, "4"));
                Assert.Contains("\"total\": 0", job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "MblNo='" + mblNo + "'"));
            }
            finally
            {
                // The reset sits in finally, so a failed assertion above cannot leave the narrowed
                // range in place for the tests that list bills after this one.
                WebSession.Scalar(string.Format(range, "0"));
            }
            // Listed again after the reset, the bill is back. So the empty list came from the
            // range, not from a failed save.
            Assert.Contains("\"total\": 1", job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "MblNo='" + mblNo + "'"));
        }
    }
}
