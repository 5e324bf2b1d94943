using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>The seeded currencies that the fee code form's currency box offers, and the seeded exchange rate type given to the company.</summary>
    public class SeededCurrenciesAndRateTypeTests
    {
        [Fact]
        public void TheFeeCodeFormsCurrencyBoxOffersTheSeededCurrencies()
        {
            string choices = WebSession.Admin().Data("FeeCodes/CURRENCYIDAdapter.aspx?mask=%25&pos=0");
            Assert.Contains("<option value=\"RMB\">RMB</option>", choices);
            Assert.Contains("<option value=\"USD\">USD</option>", choices);
        }

        [Fact]
        public void TheSeededExchangeRateTypeIsGivenToTheCompanyAsText()
        {
            const string attr = "B0000000-0000-0000-0210-000000000021";
            // the company form takes the attribute's type from its list (the list's fourth cell) and reads a text for "string", a check box for "bool"
            Assert.Contains("{id:\"" + attr + "\",data:[\"0\",\"refSubCompanyExchangeRate\",\"分公司费用汇率类型\",\"string\"", WebSession.Admin().Data("Attributes/AttributeGridSource.aspx?handle=attrlist"));
        }
    }
}
