/*
 * Drives the actions that add, list and delete rows held under a single bill, one screen per test,
 * and reads the database to prove each result. Each test builds an MvcJob for one MvcShipping
 * controller, calls an action through Call with alternating form names and values, and checks the
 * JSON text that comes back. Where the response alone proves nothing, WebSession.Scalar or Execute
 * reads or seeds the tables directly. The tests share no state beyond the database, and each finds
 * its own rows by a fresh BSNO, customer or GUID.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>The actions over a bill's own rows, as the screens where those rows are send them.</summary>
    public class BillOwnRowsTests
    {
        // MsOpAirn's BillEdit: an air waybill added under the bill (BillSave), listed by its BSNO, and deleted (BillDelete)
        [Fact]
        public void AnAirWaybillIsAddedUnderTheBillAndDeleted()
        {
            // Every Call below posts to this controller, so the save, the list and the delete all
            // act on the same screen's tables.
            var job = new MvcJob("MvcShipping/MsOpAirn");
            string bsno = WebSession.Unique("AB", 30), hblno = WebSession.Unique("H");
            // The "add" status makes BillSave insert a new row; the empty body array sends no
            // detail rows with it.
            string saved = job.Call("BillSave", "opstatus", "add", "data", "{\"BSNO\":\"" + bsno + "\",\"HBLNO\":\"" + hblno + "\",\"PKGS\":\"10\"}", "body", "[]");
            // The new row's AS_ID is only known from the save's response, and the delete below
            // needs it, so it is cut out of the JSON text here.
            string asid = System.Text.RegularExpressions.Regex.Match(saved, "\"AS_ID\": \"([^\"]+)\"").Groups[1].Value;
            // Listing by the bill's BSNO must show the saved HBLNO, which proves the row is filed
            // under the bill it was saved with.
            Assert.Contains("\"HBLNO\": \"" + hblno + "\"", job.Call("GetBillList", "start", "0", "limit", "100", "sort", "", "condition", "BSNO='" + bsno + "'"));
            Assert.Contains("\"Success\": true", job.Call("BillDelete", "data", "{\"AS_ID\":\"" + asid + "\",\"BSNO\":\"" + bsno + "\"}"));
            // A count of zero shows that BillDelete removed the row from the table rather than
            // only answering with success.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_aire_bill WHERE BSNO = @p0", bsno)));
        }

        // MsOpAirn's Edit: the freight plans' rates for the bill's customer and port of discharge (GetFreightList)
        [Fact]
        public void TheRatesOfTheBillsCustomerAndPortAreListed()
        {
            var job = new MvcJob("MvcShipping/MsOpAirn");
            // The plan's customer is a fresh name, so the condition below can only match this
            // test's plan.
            string cust = WebSession.Unique("客户"), plan = Guid.NewGuid().ToString(), rate = Guid.NewGuid().ToString(), other = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO OpAirn_FreightPLAN (GID, CUSTOMERNAME, STARTDATE) VALUES (@p0, @p1, '2024-01-01')", plan, cust);
            // Both detail rows hang under the same plan and differ only in port of discharge, so
            // the port filter alone decides which one is listed.
            WebSession.Execute("INSERT INTO OpAirn_Freight_Detail (GID, PLAN_GID, PORTDISCHARGEID, W_45) VALUES (@p0, @p1, 'FRA', '30'), (@p2, @p1, 'LAX', '31')", rate, plan, other);
            // The condition uses the aliases P for the plan and D for its details, which the
            // action's query must join under those names.
            string list = job.Call("GetFreightList", "start", "0", "limit", "100", "sort", "", "condition", "P.CUSTOMERNAME='" + cust + "' and D.PORTDISCHARGEID='FRA'");
            Assert.Contains(rate, list);
            // The LAX row shares the customer, so leaving it out proves that the port clause
            // filters the rates.
            Assert.DoesNotContain(other, list);
        }

        // MsOpAirn_RECEIPTWMS's Edit: MakeDetail stores two new receipt lines under the receipt's GID and deletes one
        [Fact]
        public void MakeDetailStoresTwoReceiptLinesAndDeletesOne()
        {
            var job = new MvcJob("MvcShipping/MsOpAirn_RECEIPTWMS");
            string gid = Guid.NewGuid().ToString(), first = Guid.NewGuid().ToString(), second = Guid.NewGuid().ToString();
            // Each row is sent with BSNO "*", yet the count below finds both under gid, so
            // MakeDetail files new lines under its BSNO argument.
            Func<string, string> row = g => "{\"GID\":\"" + g + "\",\"BSNO\":\"*\",\"RECEIPTNO\":\"" + WebSession.Unique("R") + "\",\"CUSTOMERNAME\":\"测试客户\"}";
            // The empty delete body makes this call insert only.
            Assert.Contains("\"Success\": true", job.Call("MakeDetail", "BSNO", gid, "DetailBody", "[" + row(first) + "," + row(second) + "]", "DetailDelBody", "[]"));
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_airn_RECEIPT WHERE BSNO = @p0", gid)));
            // The second call inserts nothing and deletes the first line by its GID together with
            // the receipt's GID.
            Assert.Contains("\"Success\": true", job.Call("MakeDetail", "BSNO", gid, "DetailBody", "[]", "DetailDelBody", "[{\"GID\":\"" + first + "\",\"BSNO\":\"" + gid + "\"}]"));
            // Scalar returns a single GID, and it must be the second line's, so exactly the first
            // line was removed.
            Assert.Equal(second, WebSession.Scalar("SELECT GID FROM op_airn_RECEIPT WHERE BSNO = @p0", gid));
        }

        // MsOpLetter's TruckView: the truck orders of every letter of the bill (GetTruckList by the letters' LE_IDs)
        [Fact]
        public void TheTruckOrdersOfTheLettersBillAreListed()
        {
            var job = new MvcJob("MvcShipping/MsOpLetter");
            string bsno = WebSession.Unique("LT", 30), a = WebSession.Unique("车"), b = WebSession.Unique("车");
            // Each save uses the "add" status with the same BSNO, so the bill ends up with two
            // separate truck orders.
            foreach (string truck in new[] { a, b })
                Assert.Contains("\"Success\": true", job.Call("SaveTruck", "opstatus", "add", "data", "{\"BSNO\":\"" + bsno + "\"}", "body", "{\"TRUCK\":\"" + truck + "\"}"));
            // The trucks are found through op_letter's LE_IDs for the bill, so each SaveTruck must
            // also have left a letter row under that BSNO.
            string list = job.Call("GetTruckList", "condition", "LE_ID in (select LE_ID from op_letter where BSNO='" + bsno + "')");
            Assert.Contains(a, list);
            Assert.Contains(b, list);
        }

        // MsOpApply's Index: PiliangServiceFee gives a chosen bill the fees of the chosen template for its ticked services only
        [Fact]
        public void PiliangServiceFeeAddsTheTemplatesFeesOfTheBillsServices()
        {
            var job = new MvcJob("MvcShipping/MsOpApply");
            string bsno = WebSession.Unique("PS", 30), template = Guid.NewGuid().ToString();
            // Only IsSERVICE1 is ticked on the new application. The save's response is not
            // checked, and the fee count below shows whether the bill exists.
            job.Call("Save", "opstatus", "add", "data", "{\"BsNo\":\"" + bsno + "\",\"CustNo\":\"\",\"Mblno\":\"M" + bsno + "\",\"AccDate\":\"2024-06\",\"CustomerName\":\"测试客户\",\"IsSERVICE1\":\"1\"}", "data2", "{}", "body", "[]");
            // The template holds two fees: one tied to SERVICE1 at 100 and one tied to SERVICE2 at
            // 50.
            WebSession.Execute("INSERT INTO code_service_fee_templatedetail (GID, TEMPLATEID, FEENAME, OPField, CustomerType, UNITPRICE, TAXRATE, EXCHANGERATE, CURRENCY) VALUES (@p0, @p1, '报关费', 'SERVICE1', '委托单位', 100, 0, 1, 'RMB'), (@p2, @p1, '商检费', 'SERVICE2', '委托单位', 50, 0, 1, 'RMB')",
                Guid.NewGuid().ToString(), template, Guid.NewGuid().ToString());
            // The bill and the template are each passed as a one-element JSON array, so a batch of
            // bills and templates goes through the same action.
            string fee = job.Call("PiliangServiceFee", "bill", "[{\"BSNO\":\"" + bsno + "\",\"CUSTOMERNAME\":\"测试客户\"}]", "fee", "[{\"TemplateID\":\"" + template + "\"}]");
            Assert.Contains("\"Success\": true", fee);
            Assert.Equal("报关费", WebSession.Scalar("SELECT FEENAME FROM ch_fee WHERE BSNO = @p0", bsno));
            // A single fee row, together with the name check above, shows that the SERVICE2 fee
            // was skipped because the bill does not tick that service.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee WHERE BSNO = @p0", bsno)));
        }
    }
}
