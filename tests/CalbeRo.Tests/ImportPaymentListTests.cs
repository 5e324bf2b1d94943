/*
 * Saves one payment through Import/Payment's Save action under a per-run remark, then lists
 * payments filtered by that remark. Exactly one row must match, and its DHF, sent as the string
 * "12.5", must come back as the JSON number 12.5.
 */
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>Import's payments (Import/Payment): a saved payment is listed.</summary>
    public class ImportPaymentListTests
    {
        [Fact]
        public void ASavedPaymentIsListed()
        {
            var job = new MvcJob("Import/Payment");
            string remark = WebSession.Unique("PAY");
            string saved = job.Call("Save", "PaymentBody", "[{\"REMARK\":\"" + remark + "\",\"DHF\":\"12.5\"}]", "PaymentDelBody", "[]");
            Assert.Contains("\"Success\": true", saved);
            string listed = job.Call("GetDataList", "start", "0", "limit", "10", "sort", "", "condition", "remark='" + remark + "'");
            Assert.Contains("\"TotalCount\": 1", listed);
            Assert.Contains("\"DHF\": 12.5", listed);
        }
    }
}
