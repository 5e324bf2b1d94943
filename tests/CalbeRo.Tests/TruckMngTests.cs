/*
 * Drives the truck screen's MVC actions on TruckMng/ValreRelTruck through MvcJob. Save posts a
 * head as JSON together with its fuel rows in "body", and sends every other sub-list as an empty
 * array. List reads one truck back by its number. The tests check saving, listing, loading, fuel
 * rows and deletion, and they check refused saves. They also check how the user's visible range
 * narrows the list. Each test makes its own truck number, so runs and tests do not see each
 * other's trucks.
 */
using System;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>TruckMng's truck file (a head with its fuel rows), and the data ranges its list keeps to.</summary>
    public class TruckMngTests
    {
        /// <summary>
        /// opstatus decides between adding and editing. The card and month lists always go as empty
        /// arrays, so only the head and the fuel rows change from test to test.
        /// </summary>
        static string Save(MvcJob job, string opstatus, string truckNo, string fuel)
        {
            return job.Call("Save", "opstatus", opstatus,
                "data", "{\"TruckNo\":\"" + truckNo + "\",\"TruckType\":\"1\",\"TruckSpec\":\"20T\",\"LoadCount\":20}",
                "body", fuel, "delbody", "[]", "Cardbody", "[]", "Carddelbody", "[]", "TruckMonthbody", "[]", "TruckMonthdelbody", "[]");
        }

        static string List(MvcJob job, string truckNo)
        {
            // The condition matches the number exactly, so totalCount counts only this test's
            // truck.
            return job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "TruckNo='" + truckNo + "'");
        }

        [Fact]
        public void TruckIsSavedWithItsFuelRowsListedLoadedAndDeleted()
        {
            var job = new MvcJob("TruckMng/ValreRelTruck");
            // A random number below 100000 after the prefix keeps repeated runs apart in practice.
            string truckNo = "沪A" + new Random().Next(100000);
            // Both fuel rows carry an empty TruckNo. The fuel check below expects them under the
            // new truck number, so the save fills it in from the head.
            string saved = Save(job, "add", truckNo, "[{\"TruckNo\":\"\",\"SerialNo\":1,\"LoadType\":\"1\",\"FuelTotal\":30.5,\"FuelPrice\":7.2},{\"TruckNo\":\"\",\"SerialNo\":2,\"LoadType\":\"2\",\"FuelTotal\":18}]");
            Assert.Contains("\"Success\": true", saved);
            // The head's data gives no OrgCode, yet the answer carries DEMO, so the save sets it.
            Assert.Contains("\"OrgCode\": \"DEMO\"", saved);

            string list = List(job, truckNo);
            Assert.Contains("\"totalCount\": 1", list);
            // TruckType "1" is expected back with its reference name in TruckType_Ref.
            Assert.Contains("\"TruckType_Ref\": \"牵引车\"", list);
            Assert.Contains("20T", job.Call("GetData", "handle", "edit", "condition", "TruckNo='" + truckNo + "'"));

            // GetBodyList takes the truck number as its billno.
            string fuel = job.Call("GetBodyList", "billno", truckNo);
            Assert.Contains("\"totalCount\": 2", fuel);
            Assert.Contains("\"TruckNo\": \"" + truckNo + "\"", fuel);
            // The first row's LoadType "1" comes back with its reference name in LoadType_Ref.
            Assert.Contains("\"LoadType_Ref\": \"空载\"", fuel);

            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"TruckNo\":\"" + truckNo + "\"}"));
            // After Delete, the same exact-number condition finds nothing.
            Assert.Contains("\"totalCount\": 0", List(job, truckNo));
        }

        [Fact]
        public void ABillWithoutItsNumberIsRefused()
        {
            var job = new MvcJob("TruckMng/ValreRelTruck");
            // The truck number is the bill's number here. With it empty, the save must fail with
            // the server's message.
            string saved = Save(job, "add", "", "[]");
            Assert.Contains("\"Success\": false", saved);
            Assert.Contains("单据没有相应的单据号，不允许保存", saved);
        }

        [Fact]
        public void ASaveWithoutAddOrEditIsRefusedAndTheTruckKept()
        {
            var job = new MvcJob("TruckMng/ValreRelTruck");
            // Six hex characters of a fresh GUID give a new number on each run.
            string truckNo = "苏C" + Guid.NewGuid().ToString("N").Substring(0, 6);
            Assert.Contains("\"Success\": true", Save(job, "add", truckNo, "[]"));
            // An opstatus that is neither add nor edit is refused. The list below still finds
            // exactly one truck, so the refused save neither dropped the truck nor doubled it.
            Assert.Contains("\"Success\": false", Save(job, "", truckNo, "[]"));
            Assert.Contains("\"totalCount\": 1", List(job, truckNo));
        }

        [Fact]
        public void TheTruckListKeepsToTheUsersVisibleRange()
        {
            var job = new MvcJob("TruckMng/ValreRelTruck");
            // other is own plus "X", so the LIKE on own followed by % matches both trucks and
            // nothing else.
            string own = "浙B" + new Random().Next(100000), other = own + "X";
            Save(job, "add", own, "[]");
            Save(job, "add", other, "[]");
            // Moves the second truck to another OrgCode straight in the table, so only the visible
            // range separates the two trucks.
            WebSession.Scalar("UPDATE tValreRelTruck SET OrgCode = 'OTHER' WHERE TruckNo = '" + other + "'");
            // {0} takes the range value. The update touches one user's setting for the modTruckCar
            // authority only.
            string range = "UPDATE user_authority_range SET VISIBLERANGE = {0} WHERE USERID = 'U0000000-0000-0000-0000-000000000001'"
                + " AND AUTHORITYID = (SELECT GID FROM user_authority_info WHERE NAME = 'modTruckCar')";
            string both = "TruckNo LIKE '" + own + "%'";
            try
            {
                // With the range as it stands, both trucks are listed.
                Assert.Contains("\"totalCount\": 2", job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", both));

                WebSession.Scalar(string.Format(range, "1"));
                string company = job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", both);
                // With range 1, only the truck still under the saving user's OrgCode is expected.
                Assert.Contains("\"totalCount\": 1", company);
                // The closing quote makes this match own alone, because other would be followed by
                // X.
                Assert.Contains(own + "\"", company);

                WebSession.Scalar(string.Format(range, "4"));
                // With range 4, neither truck is listed.
                Assert.Contains("\"totalCount\": 0", job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", both));
            }
            finally
            {
                // Sets the range back to 0 even when an assertion failed, so later tests see the
                // list unnarrowed.
                WebSession.Scalar(string.Format(range, "0"));
            }
        }
    }
}
