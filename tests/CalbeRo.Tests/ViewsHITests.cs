using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>The H-I screens' faults that a browser try found in the data they rest on.</summary>
    public class ViewsHITests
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
