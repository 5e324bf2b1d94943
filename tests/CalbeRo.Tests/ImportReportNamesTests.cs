/*
 * Saves a contract with one cargo line through the Import/GARTADOR save action and then reads it
 * from another screen. The stock report must show the contract's storage move as 入库. The trade
 * screen's DeleteWMS must take back a cargo's inbound record once and then report that none is
 * left. Each save uses a per-run HTH and a new cargo GUID, and the generated contract number is
 * scraped from the save response to filter the next call.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>The names that the import reports look up.</summary>
    public class ImportReportNamesTests
    {
        [Fact]
        public void TheStockReportNamesAContractsStorageMove()
        {
            string cargo = Guid.NewGuid().ToString();
            string saved = new MvcJob("Import/GARTADOR").Call("Save", "opstatus", "add", "data", "{\"HTH\":\"" + WebSession.Unique("K48B") + "\"}",
                "Receiptbody", "[]", "Receiptdelbody", "[]",
                "CargoBody", "[{\"id\":\"" + cargo + "\",\"GID\":\"" + cargo + "\",\"name\":\"冻牛肉\",\"weight\":\"1000\"}]", "CargoDelBody", "[]",
                "KCBody", "[{\"id\":\"0\",\"ContractNo\":\"*\",\"cargo_id\":\"" + cargo + "\",\"czstate\":\"1\",\"innum\":\"2\",\"czdate\":\"2026-04-01\",\"Quantity\":\"1000\"}]", "KCDelBody", "[]",
                "chfeebody", "[]", "chfeedelbody", "[]");
            Assert.Contains("\"Success\": true", saved);
            // The number is generated by the save, so it is read from the response; if the field
            // is absent the match gives an empty string and the report filter finds nothing.
            string no = Regex.Match(saved, "\"ContractNo\": \"([^\"]*)\"").Groups[1].Value;
            string moves = new MvcJob("Import/RptImportKc").Call("GetDataList", "start", "0", "limit", "10", "sort", "", "condition", "k.ContractNo='" + no + "'");
            Assert.Contains("\"CZRf\": \"入库\"", moves);
        }

        [Fact]
        public void ACargosInBillIsTakenBackOnAContractWithFees()
        {
            string cargo = Guid.NewGuid().ToString();
            string saved = new MvcJob("Import/GARTADOR").Call("Save", "opstatus", "add", "data", "{\"HTH\":\"" + WebSession.Unique("K48W") + "\"}",
                "Receiptbody", "[]", "Receiptdelbody", "[]",
                "CargoBody", "[{\"id\":\"" + cargo + "\",\"GID\":\"" + cargo + "\",\"name\":\"冻牛肉\",\"weight\":\"1000\"}]", "CargoDelBody", "[]", "KCBody", "[]", "KCDelBody", "[]",
                "chfeebody", "[{\"GId\":\"" + Guid.NewGuid() + "\",\"BsNo\":\"*\",\"FeeType\":1,\"FeeName\":\"海运费\",\"CustomerName\":\"测试客户\",\"Currency\":\"RMB\",\"ExChangerate\":1,\"Amount\":500}]", "chfeedelbody", "[]");
            string no = Regex.Match(saved, "\"ContractNo\": \"([^\"]*)\"").Groups[1].Value;
            var trade = new MvcJob("Import/ImportTrade");
            // LockCargo runs first so the cargo has an inbound record for DeleteWMS to remove; its
            // own response is not checked.
            trade.Call("LockCargo", "CUSTOMERNAME", "", "STORAGENAME", "测试客户", "WMSDATE", "2026-04-02",
                "CargoBody", "[{\"GID\":\"" + cargo + "\",\"ContractNo\":\"" + no + "\",\"name\":\"冻牛肉\",\"BOXCOUNT_ACT\":\"2\",\"WEIGHT_ACT\":\"1000\"}]");
            Assert.Contains("\"Success\": true", trade.Call("DeleteWMS", "CARGO_GID", cargo));
            // The second delete finds no inbound record left and returns the 无所属入库信息 message
            // instead of success.
            Assert.Contains("无所属入库信息", trade.Call("DeleteWMS", "CARGO_GID", cargo));
        }
    }
}
