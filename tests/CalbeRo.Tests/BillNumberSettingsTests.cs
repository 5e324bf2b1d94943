using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>The bill number settings (MsSysBillNoSet): the seeded bill types that they offer.</summary>
    public class BillNumberSettingsTests
    {
        [Fact]
        public void BillNumberSettingsListTheSeededBillTypesToChooseFrom()
        {
            var job = new MvcJob("MvcShipping/MsSysBillNoSet");
            string answer = job.Call("GetBillTypeDataList", "condition", "", "sort", "");
            Assert.Contains("\"BillName\": \"海运出口\"", answer);
            Assert.Contains("\"NoLength\": 12", answer);
        }
    }
}
