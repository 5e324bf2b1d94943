/*
 * Checks two Shipping pages against seeded and freshly inserted data. The first test opens the
 * company form in edit mode for the seeded company id and expects its stored values as input
 * values. The second inserts two sea-export bills with the same vessel and customer. It then
 * drives the bill list's JSON search with customer, vessel and voyage filters and checks which
 * bill ids come back.
 */
using System;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>The seeded company on its form (Shipping/CompanysInfo) and the bill list's filters (Shipping/OrderList).</summary>
    public class CompanyFormAndOrderListTests
    {
        private const string Corp = "C0000000-0000-0000-0000-000000000001";

        [Fact]
        public void TheSeededCompanyOpensInItsForm()
        {
            string form = WebSession.Admin().Get("Shipping/CompanysInfo.aspx?handle=edit&id=" + Corp);
            Assert.Contains("value=\"DEMO FREIGHT FORWARDING CO., LTD.\"", form);
            Assert.Contains("value=\"0532-80000000\"", form);
        }

        [Fact]
        public void TheBillListFiltersByTheChosenCustomerOperatorVesselAndVoyage()
        {
            var web = WebSession.Admin();
            string vessel = WebSession.Unique("VS"), customer = WebSession.Unique("客户"), first = WebSession.Unique("A"), second = WebSession.Unique("A");
            // Each array is bill number, vessel and voyage. The bill number fills both BSNO and
            // MBLNO through @p0, and both rows share the customer, the operator 管理员 and the seeded
            // company id.
            foreach (var bill in new[] { new[] { first, vessel, "001E" }, new[] { second, vessel, "002W" } })
                WebSession.Execute("INSERT INTO op_seae (BSNO, CUSTOMERNAME, MBLNO, VESSEL, VOYNO, ETD, OP, INPUTBY, CORPID, BSSTATUS, FEESTATUS) "
                    + "VALUES (@p0, @p1, @p0, @p2, @p3, '2026-12-01', N'管理员', N'管理员', @p4, 0, 0)", bill[0], customer, bill[1], bill[2], Corp);
            string page = web.Get("Shipping/OrderList.aspx?oplb=op_Seae");
            // The list page must wire its vessel picker to the vessel adapter before the search is
            // tried.
            Assert.Contains("fill(\"sel_vessel\", \"../FeeCodes/TCodeVesselAdapter.aspx\")", page);

            // The search JSON is URL-escaped into the query string, with an empty bill number and
            // date range, the operator 管理员 and the fixed vessel. Only the customer and the voyage
            // vary, and an empty voyage leaves that filter open, as the first call shows.
            Func<string, string, string> search = (cus, voyno) => web.Data("Shipping/FeeService.aspx?handle=getopseae&cur_page=1&show_page=30&oplb=op_Seae&search="
                + Uri.EscapeDataString("{\"no\":\"\",\"btime\":\"\",\"etime\":\"\",\"op\":\"管理员\",\"cus\":\"" + cus + "\",\"vessel\":\"" + vessel + "\",\"voyno\":\"" + voyno + "\",\"oplb\":\"op_Seae\"}"));
            string both = search(customer, "");
            Assert.Contains("id:\"" + first + "\"", both);
            Assert.Contains("id:\"" + second + "\"", both);
            string one = search(customer, "002W");
            // Filtering on voyage 002W must drop the first bill, whose voyage is 001E, and keep
            // the second.
            Assert.DoesNotContain(first, one);
            Assert.Contains("id:\"" + second + "\"", one);
            // A customer that no bill carries yields an empty rows array, exactly {rows:[]}.
            Assert.Equal("{rows:[]}", search(customer + "X", ""));
        }
    }
}
