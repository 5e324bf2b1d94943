/*
 * Saves a trade contract with one cargo row through the ImportTrade Save action. It then lists
 * that contract's cargo by the contract number Save returned, and checks that the row's GID and
 * its first stock date come back unchanged.
 */
using System;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>A trade contract's cargo (Import/ImportTrade) as its views read it: its stock dates once saved.</summary>
    public class TradeContractCargoTests
    {
        static string Field(string json, string name)
        {
            // Takes the first value of the field, quoted or not, up to the next quote, comma or
            // brace. For example, "ContractNo": "HT1", gives HT1, and a field that is not there
            // gives an empty string.
            return System.Text.RegularExpressions.Regex.Match(json, "\"" + name + "\":\\s*\"?([^\",}]*)").Groups[1].Value;
        }

        [Fact]
        public void ATradeContractsCargoIsListedWithItsStockDatesOnceSaved()
        {
            var job = new MvcJob("Import/ImportTrade");
            string hth = WebSession.Unique("HT"), cargo = Guid.NewGuid().ToString();
            string saved = job.Call("Save", "opstatus", "add", "data", "{\"HTH\":\"" + hth + "\",\"seller\":\"S48\"}",
                "CargoBody", "[{\"GID\":\"" + cargo + "\",\"name\":\"牛肉\",\"weight\":\"1000\",\"STOCKDATE_1\":\"2026-05-01\"}]", "CargoDelBody", "[]");
            Assert.Contains("\"Success\": true", saved);
            string contract = Field(saved, "ContractNo");
            string listed = job.Call("GetCargoList2", "condition", contract);
            Assert.Contains("\"success\": true", listed);
            Assert.Equal(cargo, Field(listed, "GID"));
            // The value is parsed with the invariant culture and cut to its date, so a time part
            // added by the list does not fail the check.
            Assert.Equal(new DateTime(2026, 5, 1), DateTime.Parse(Field(listed, "STOCKDATE_1"), System.Globalization.CultureInfo.InvariantCulture).Date);
        }
    }
}
