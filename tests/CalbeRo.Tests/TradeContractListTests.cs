/*
 * Writes a contract, its two cargo rows and one prepayment fee straight into the tables, then
 * reads the contract list through GetDataList_ALL with a condition on that contract number alone.
 * The checks cover a row per cargo, the first cargo's production date, the paying company, and how
 * the fee's 800 is split over the cargo.
 */
using System;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>Import's trade contracts: their list with the fee shares of each cargo.</summary>
    public class TradeContractListTests
    {
        [Fact]
        public void ContractListShowsCargoDatesFeeSharesAndPayingCompany()
        {
            // The random eight-character tail makes the list condition below match only this
            // test's contract. The agent name is built from the contract number so that it is
            // unique as well.
            string no = "R3HT" + Guid.NewGuid().ToString("N").Substring(0, 8), agent = "R3AGENT" + no;
            string cargo1 = Guid.NewGuid().ToString(), cargo2 = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO Import_main (ContractNo, HTH, Mainstate, Agent, OP) VALUES (@p0, @p1, 0, @p2, 'admin')",
                no, "HTH-" + no, agent);
            WebSession.Execute("INSERT INTO Import_Cargo (id, GID, ContractNo, name, SEQUENCE, tax_Amount, pay_Amount, weight, Exchangerate, prepayments, Productiondate_min, Productiondate_max) VALUES (@p0, @p0, @p1, N'牛肉', 1, 300, 300, 10, 1, 50, '2026-01-05', '2026-01-09')", cargo1, no);
            WebSession.Execute("INSERT INTO Import_Cargo (id, GID, ContractNo, name, SEQUENCE, tax_Amount, pay_Amount, weight, Exchangerate, prepayments) VALUES (@p0, @p0, @p1, N'羊肉', 2, 100, 100, 5, 1, 20)", cargo2, no);
            WebSession.Execute("INSERT INTO ch_fee (GId, BsNo, FeeType, FeeName, CustomerName, Currency, Amount, Settlement) VALUES (@p0, @p1, 2, N'预付款', @p2, 'RMB', 800, 800)",
                Guid.NewGuid().ToString(), no, agent);

            var job = new MvcJob("Import/ImportTrade");
            string list = job.Call("GetDataList_ALL", "start", "0", "limit", "20", "sort", "", "condition", "M.ContractNo='" + no + "'");
            // Two rows for one contract: the list gives a row per cargo, each joined to its
            // contract.
            Assert.Contains("\"totalCount\": 2", list);
            Assert.Contains("\"productiondate_min\": \"2026-01-05\"", list);
            // PAYCOMPANY comes back as the agent. That is the name both the contract's Agent
            // column and the fee's CustomerName hold.
            Assert.Contains("\"PAYCOMPANY\": \"" + agent + "\"", list);
            // the prepayment of 800 shared by the cargo's tax amounts, 300 and 100
            Assert.Contains("\"prepayments_RMB\": \"600", list);
            // The second cargo's share is 800 x 100 / 400 = 200, as the first's is 800 x 300 / 400
            // = 600. Only the leading digits are matched, so any decimals the list writes still
            // pass.
            Assert.Contains("\"prepayments_RMB\": \"200", list);
        }
    }
}
