using Xunit;

namespace CalbeRo.Tests
{
    public class ScreensBCTests
    {
        [Fact]
        public void TheFeeCodeFormsCurrencyBoxOffersTheSeededCurrencies()
        {
            string choices = WebSession.Admin().Data("FeeCodes/CURRENCYIDAdapter.aspx?mask=%25&pos=0");
            Assert.Contains("<option value=\"RMB\">RMB</option>", choices);
            Assert.Contains("<option value=\"USD\">USD</option>", choices);
        }
    }
}
