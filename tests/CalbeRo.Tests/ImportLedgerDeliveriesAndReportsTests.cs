/*
 * Runs the import trade ledger and the screens around it from end to end. Each test saves a
 * contract through the Import/GARTADOR job with the Contract helper, which returns the contract
 * number the server assigns. The test then calls more job actions on MvcJob instances and checks
 * their JSON replies with the Field regex, and the tables with WebSession.Scalar. Sale lines built
 * by SaleLine feed delivery notices. LockCargo on Import/ImportTrade puts a contract's cargo into
 * the warehouse, and delivery issue, the warehouse report and DeleteWMS depend on that stock.
 * Unique numbers and fresh GUIDs keep each test's rows apart, so lists and reports are filtered by
 * the contract number or HTH that the test made.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>The import contract ledger, delivery notices, warehouse and reports.</summary>
    public class ImportLedgerDeliveriesAndReportsTests
    {
        /// <summary>
        /// Written as the entering operator of every fee that Fee builds, and passed as USERID to
        /// Delete and to the audit post. The fee detail report lists only fees whose operator is
        /// this id, so replacing it in a fee's JSON keeps that fee out of the report.
        /// </summary>
        const string Admin = "U0000000-0000-0000-0000-000000000001";

        /// <summary>
        /// Reads the first value of a key from the server's JSON text, which puts a space after
        /// each colon. The optional quote is skipped and the value runs up to the next quote, comma
        /// or closing brace, so '"total": 1,' gives "1". A value that holds a comma is cut there. A
        /// missing key gives an empty string, because a failed Match has an empty group. On a list
        /// it reads only the first row, so callers first cut the text down to one object with a
        /// regex when more rows are present.
        /// </summary>
        static string Field(string json, string name)
        {
            return Regex.Match(json, "\"" + name + "\": \"?([^\",}]*)").Groups[1].Value;
        }

        /// <summary>
        /// Builds one fee object for a chfeebody list. UnitPrice repeats Amount and Quantity is 1,
        /// so the line total equals the amount. The tests use FeeType 1 for receivables and 2 for
        /// payables: the receivable list keeps only type 1. Status defaults to 0, which the balance
        /// report lists as audited, and the customer defaults to KCUST.
        /// </summary>
        static string Fee(string gid, int type, string name, string currency, decimal rate, decimal amount, int status = 0, string customer = "KCUST")
        {
            // The decimals are concatenated with their default text form, so 7m becomes 7 and 500m
            // becomes 500 in the JSON.
            return "{\"GId\":\"" + gid + "\",\"FeeStatus\":" + status + ",\"FeeType\":" + type + ",\"FeeName\":\"" + name + "\",\"CustomerName\":\"" + customer + "\",\"Currency\":\"" + currency
                + "\",\"ExChangerate\":" + rate + ",\"Amount\":" + amount + ",\"UnitPrice\":" + amount + ",\"Quantity\":1,\"EnteroPerator\":\"" + Admin + "\"}";
        }

        /// <summary>
        /// Builds one stock movement for KCBody. State 1 puts the box count in innum and state 3
        /// puts it in outnum; any other state leaves both at 0. The weight goes to Quantity, so
        /// Stock(cargo, 3, 1, 500, …) is one outgoing box of 500 with innum 0.
        /// </summary>
        static string Stock(string cargo, int state, int boxes, decimal weight, string date)
        {
            return "{\"id\":0,\"cargo_id\":\"" + cargo + "\",\"czstate\":\"" + state + "\",\"innum\":\"" + (state == 1 ? boxes : 0) + "\",\"outnum\":\"" + (state == 3 ? boxes : 0)
                + "\",\"kfstate\":\"K2WH\",\"czdate\":\"" + date + "\",\"Quantity\":\"" + weight + "\",\"CORPID\":\"C0000000-0000-0000-0000-000000000001\"}";
        }

        /// <summary>A contract entered on the ledger (Import/GARTADOR) with one cargo of 2000 kg in 4 boxes; its contract number.</summary>
        static string Contract(MvcJob ledger, string hth, string cargo, string stock = "[]", string fees = "[]", string more = "")
        {
            // Every body list that Save reads is sent, empty ones included. The cargo line uses
            // the same GUID for id and GID, so later calls find it by the caller's cargo id. Its
            // FactoryNo is derived from hth, which the one-line ledger test checks. The more text
            // is spliced into the data object just before its closing brace, so it must start with
            // a comma.
            string saved = ledger.Call("Save", "opstatus", "add", "data", "{\"seller\":\"K2SELLER\",\"buyer\":\"K2BUYER\",\"HTH\":\"" + hth + "\"" + more + "}",
                "Receiptbody", "[]", "Receiptdelbody", "[]",
                "CargoBody", "[{\"id\":\"" + cargo + "\",\"GID\":\"" + cargo + "\",\"name\":\"冻牛肉\",\"weight\":\"2000\",\"boxcount\":\"4\",\"price\":\"3.5\",\"FactoryNo\":\"F-" + hth + "\"}]",
                "CargoDelBody", "[]", "KCBody", stock, "KCDelBody", "[]", "chfeebody", fees, "chfeedelbody", "[]");
            // A failed save has no contract number to return, so the helper fails the test here
            // instead of handing back an empty string.
            Assert.Contains("\"Success\": true", saved);
            // Callers filter every later list and report by this server-assigned number.
            return Field(saved, "ContractNo");
        }

        [Fact]
        public void AContractOnTheLedgerKeepsItsCargoStockAndFeesAndShowsItsGrossProfit()
        {
            var job = new MvcJob("Import/GARTADOR");
            // The cargo, the agency fee and the freight fee each get a fresh GUID, so the fee list
            // assertions below can tell the two fees apart.
            string hth = WebSession.Unique("K2L"), cargo = Guid.NewGuid().ToString(), agency = Guid.NewGuid().ToString(), freight = Guid.NewGuid().ToString();
            string agencyFee = WebSession.Unique("代理费"), agencyGroup = WebSession.Unique("代理组");
            // A fresh fee name with its own fee group, so that only this test's fee is affected by
            // the profit mapping added next.
            WebSession.Execute("INSERT INTO code_fee (NAME, FEEGROUP) VALUES (@p0, @p1)", agencyFee, agencyGroup);
            // Mapping the group under 代理 in code_PROFIT is what moves the agency fee into OTPROFIT
            // in GetML below.
            WebSession.Execute("INSERT INTO code_PROFIT (FEEGROUP, feename) VALUES (N'代理', @p0)", agencyGroup);
            // The stock has one incoming movement of 4 boxes and 2000. The fees are a 500 RMB
            // receivable at rate 1 and a 100 USD payable at rate 7.
            string no = Contract(job, hth, cargo, "[" + Stock(cargo, 1, 4, 2000, "2026-03-01") + "]",
                "[" + Fee(agency, 1, agencyFee, "RMB", 1, 500) + "," + Fee(freight, 2, "海运费", "USD", 7, 100) + "]");

            // The condition is a SQL filter on the contract alias M. total 1 shows that only the
            // new contract matches, and its row carries the cargo name.
            string list = job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "M.ContractNo='" + no + "'");
            Assert.Contains("\"total\": 1", list);
            Assert.Contains("\"HTH\": \"" + hth + "\"", list);
            Assert.Contains("冻牛肉", list);
            // The stock movement sent in KCBody is saved with its warehouse code K2WH.
            Assert.Contains("\"kfstate\": \"K2WH\"", job.Call("GetKC", "condition", "k.ContractNo='" + no + "'"));
            // With only the incoming movement saved, the latest one has state 1, and its date
            // comes back without leading zeros in month and day.
            string lastIn = job.Call("GetLastCZ", "handle", "", "condition", no, "id", "", "cargo_id", cargo);
            Assert.Equal("1", Field(lastIn, "CZstate"));
            Assert.StartsWith("2026-3-1", Field(lastIn, "CZDate"));
            // Feetype 1 lists the receivable agency fee but not the type 2 freight.
            string receivable = job.Call("GetFeeList", "billno", no, "Feetype", "1", "sort", "");
            Assert.Contains(agency, receivable);
            Assert.DoesNotContain(freight, receivable);

            // Receivable 500 RMB, payable 100 USD × 7 = 700 RMB. The USD margin is 0 − 100 = −100
            // and ML is 500 − 700 = −200. The 500 is counted as OTPROFIT and not as FHPROFIT,
            // because of its fee group's code_PROFIT row.
            string profit = job.Call("GetML", "contractno", no);
            Assert.Equal(500m, decimal.Parse(Field(profit, "RMBYS")));
            Assert.Equal(100m, decimal.Parse(Field(profit, "USDYF")));
            Assert.Equal(-100m, decimal.Parse(Field(profit, "USDML")));
            Assert.Equal(-200m, decimal.Parse(Field(profit, "ML")));
            Assert.Equal(500m, decimal.Parse(Field(profit, "OTPROFIT")));
            Assert.Equal(0m, decimal.Parse(Field(profit, "FHPROFIT")));

            // Delete needs the database id together with the contract number, so the id is read
            // straight from Import_main.
            string id = Convert.ToString(WebSession.Scalar("SELECT id FROM Import_main WHERE ContractNo = @p0", no));
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"id\":" + id + ",\"ContractNo\":\"" + no + "\"}", "USERID", Admin));
            // After the delete no Import_main row is left for the contract.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM Import_main WHERE ContractNo = @p0", no)));
        }

        [Fact]
        public void ACargoIsTakenIntoStockAndAContractGoesToFinanceOnlyFromTheFifthState()
        {
            var job = new MvcJob("Import/GARTADOR");
            // The contract is saved with no stock, so the movement that KCStart writes is the only
            // one.
            string cargo = Guid.NewGuid().ToString(), no = Contract(job, WebSession.Unique("K2F"), cargo);
            // The cargo id is passed already wrapped in single quotes. The call answers "1" and
            // writes an incoming Import_KC row whose InNum is the cargo's 4 boxes.
            Assert.Equal("1", job.Call("KCStart", "cargo_id", "'" + cargo + "'"));
            Assert.Equal(4m, Convert.ToDecimal(WebSession.Scalar("SELECT InNum FROM Import_KC WHERE cargo_id = @p0 AND CZState = 1 AND ContractNo = @p1", cargo, no)));

            // Below state 5 the finance hand-off changes nothing: Mainstate stays unset, which
            // ISNULL reads as 0.
            job.Call("CWStart", "ContractNo", no);
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT ISNULL(Mainstate, 0) FROM Import_main WHERE ContractNo = @p0", no)));

            // Once the state is set to 5, the same CWStart call moves the contract to 6.
            job.Call("SetStatus", "ContractNo", no, "NewMainstate", "5");
            job.Call("CWStart", "ContractNo", no);
            Assert.Equal(6, Convert.ToInt32(WebSession.Scalar("SELECT Mainstate FROM Import_main WHERE ContractNo = @p0", no)));
        }

        [Fact]
        public void AContractIsOfferedTheLicencesForItsCargoCountryAndPortStillValid()
        {
            // Unique cargo info and inspection ids keep other tests' licences out of GetApp. Three
            // licence numbers cover one valid match, one expired licence and one for another port.
            string info = WebSession.Unique("CI"), ciq = WebSession.Unique("CQ"), fit = WebSession.Unique("APF"), expired = WebSession.Unique("APE"), other = WebSession.Unique("APO");
            var licences = new MvcJob("Import/approval");
            // Saves a licence of 5000 for country AU with the shared cargo ids. Only the number,
            // the port and the validity differ between the three calls.
            Func<string, string, string, string> licence = (appno, port, valid) => licences.Call("Save", "opstatus", "add", "data",
                "{\"APPNO\":\"" + appno + "\",\"Weight\":5000,\"cargoinfo_id\":\"" + info + "\",\"cargociq_id\":\"" + ciq + "\",\"Countryid\":\"AU\",\"SLJG\":\"" + port + "\",\"ValidDate\":\"" + valid + "\",\"AppName\":\"牛肉证\"}");
            // Only the first save is checked; the other two exist only to be filtered out.
            Assert.Contains("\"Success\": true", licence(fit, "QD", "2099-12-31"));
            licence(expired, "QD", "2001-01-01");
            licence(other, "TJ", "2099-12-31");

            var job = new MvcJob("Import/GARTADOR");
            string cargo = Guid.NewGuid().ToString();
            // The contract names country AU and port QD. Its cargo carries the same info and
            // inspection ids, and the licences are matched on all of these.
            string saved = job.Call("Save", "opstatus", "add", "data", "{\"seller\":\"K2SELLER\",\"HTH\":\"" + WebSession.Unique("K2Y") + "\",\"countryid\":\"AU\",\"port\":\"QD\",\"creattime\":\"2026-03-01\"}",
                "Receiptbody", "[]", "Receiptdelbody", "[]",
                "CargoBody", "[{\"id\":\"" + cargo + "\",\"GID\":\"" + cargo + "\",\"name\":\"冻牛肉\",\"weight\":\"2000\",\"cargoinfo_id\":\"" + info + "\",\"cargociq_id\":\"" + ciq + "\"}]",
                "CargoDelBody", "[]", "KCBody", "[]", "KCDelBody", "[]", "chfeebody", "[]", "chfeedelbody", "[]");
            string offered = job.Call("GetApp", "condition", Field(saved, "ContractNo"));
            // total 1 shows that both the expired licence and the one for port TJ are left out.
            Assert.Contains("\"total\": 1", offered);
            Assert.Contains(fit, offered);
            Assert.DoesNotContain(expired, offered);
            Assert.DoesNotContain(other, offered);
        }

        [Fact]
        public void TheOneLineLedgerSumsAContractsCargoAndKeepsItsReceipts()
        {
            var ledger = new MvcJob("Import/GARTADOR");
            // The contract is saved through the main ledger and then read back through the
            // one-line job.
            string hth = WebSession.Unique("K2S"), no = Contract(ledger, hth, Guid.NewGuid().ToString());

            var job = new MvcJob("Import/GARTADOR_single");
            string list = job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "M.ContractNo='" + no + "'");
            // TotalCount 1, and the cargo's factory number, boxes and weight are carried into the
            // single row.
            Assert.Contains("\"TotalCount\": 1", list);
            Assert.Equal("F-" + hth, Field(list, "FactoryNo"));
            Assert.Equal(4m, decimal.Parse(Field(list, "boxcount")));
            Assert.Equal(2000m, decimal.Parse(Field(list, "weight")));
            // The price comes back with two decimals, so 3.5 reads as "3.50".
            Assert.Equal("3.50", Field(list, "price"));

            string id = Convert.ToString(WebSession.Scalar("SELECT id FROM Import_main WHERE ContractNo = @p0", no));
            string receiptNo = WebSession.Unique("TAX");
            // An edit carrying the database id and the contract number, with no CargoBody sent.
            // The receipt line with id 0 is inserted and tied to the contract.
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "edit", "data", "{\"id\":" + id + ",\"ContractNo\":\"" + no + "\",\"HTH\":\"" + hth + "\",\"seller\":\"K2SELLER\",\"buyer\":\"K2BUYER\"}",
                "Receiptbody", "[{\"id\":0,\"Receiptid\":\"1\",\"ReceiptNo\":\"" + receiptNo + "\",\"state\":\"1\"}]", "Receiptdelbody", "[]",
                "KCBody", "[]", "KCDelBody", "[]", "chfeebody", "[]", "chfeedelbody", "[]"));
            Assert.Equal(no, Convert.ToString(WebSession.Scalar("SELECT ContractNo FROM Import_Receipt WHERE ReceiptNo = @p0", receiptNo)));
            // The main ledger's receipt list shows the receipt saved through the one-line job.
            Assert.Contains(receiptNo, ledger.Call("GetReceiptList", "condition", no));

            // File called without an upload answers with the prompt asserted here.
            Assert.Contains("请选择上传的文件", job.Call("File"));
        }

        [Fact]
        public void TheContractListAddsATotalRowAndTakesItsEditsBack()
        {
            var job = new MvcJob("Import/GARTADOR");
            string hth = WebSession.Unique("K2A"), no = Contract(job, hth, Guid.NewGuid().ToString());
            // GetDataList_ALL adds a total row, so one contract gives total 2.
            string list = job.Call("GetDataList_ALL", "start", "0", "limit", "20", "sort", "", "condition", "M.ContractNo='" + no + "'");
            Assert.Contains("\"total\": 2", list);
            // The total row is found as the flat object with an empty ContractNo. It carries the
            // summed weight of 2000 and the 4 boxes.
            string total = Regex.Match(list, "\\{[^{}]*\"ContractNo\": \"\"[^{}]*\\}").Value;
            Assert.Equal(2000m, decimal.Parse(Field(total, "weight")));
            Assert.Equal(4m, decimal.Parse(Field(total, "boxcount")));

            string id = Convert.ToString(WebSession.Scalar("SELECT id FROM Import_main WHERE ContractNo = @p0", no));
            // SaveList takes an array of rows. The changed remark is written, and the HTH sent
            // back unchanged stays as it was.
            Assert.Contains("\"Success\": true", job.Call("SaveList", "data", "[{\"id\":" + id + ",\"ContractNo\":\"" + no + "\",\"HTH\":\"" + hth + "\",\"seller\":\"K2SELLER\",\"buyer\":\"K2BUYER\",\"remark\":\"已改\"}]"));
            Assert.Equal("已改", Convert.ToString(WebSession.Scalar("SELECT remark FROM Import_main WHERE ContractNo = @p0", no)));
            Assert.Equal(hth, Convert.ToString(WebSession.Scalar("SELECT HTH FROM Import_main WHERE ContractNo = @p0", no)));
        }

        [Fact]
        public void TheFeeDetailReportTotalsTheFeesTheUserEnteredInRmb()
        {
            string hth = WebSession.Unique("K2X"), mine = Guid.NewGuid().ToString(), other = Guid.NewGuid().ToString();
            // Three fees: a 300 RMB receivable and a 50 USD payable at rate 7 entered under Admin,
            // and an 80 RMB receivable whose operator is replaced with another id.
            string no = Contract(new MvcJob("Import/GARTADOR"), hth, Guid.NewGuid().ToString(), fees:
                "[" + Fee(mine, 1, "代理费", "RMB", 1, 300) + "," + Fee(Guid.NewGuid().ToString(), 2, "海运费", "USD", 7, 50) + "," + Fee(other, 1, "仓储费", "RMB", 1, 80).Replace(Admin, "U-OTHER") + "]");

            var job = new MvcJob("Import/RptImportFeedetail");
            string report = job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "f.BsNo='" + no + "'");
            // totalCount 3 counts the two Admin fees plus the total row, whose GId is empty. The
            // other user's fee is not listed.
            Assert.Contains("\"totalCount\": 3", report);
            Assert.Contains(mine, report);
            Assert.DoesNotContain(other, report);
            // The fee's own row is cut out by its GId. It is joined to the contract for HTH and to
            // the contract's cargo for the cargo name.
            string fee = Regex.Match(report, "\\{[^{}]*\"GId\": \"" + mine + "\"[^{}]*\\}").Value;
            Assert.Equal(hth, Field(fee, "HTH"));
            Assert.Equal("冻牛肉", Field(fee, "CARGONAME"));
            // The totals are in RMB: receivable 300, payable 50 × 7 = 350, and REMAIN 300 − 350 =
            // −50.
            string total = Regex.Match(report, "\\{[^{}]*\"GId\": \"\"[^{}]*\\}").Value;
            Assert.Equal(300m, decimal.Parse(Field(total, "Amount_RMBYS")));
            Assert.Equal(350m, decimal.Parse(Field(total, "Amount_RMBYF")));
            Assert.Equal(-50m, decimal.Parse(Field(total, "REMAIN")));
        }

        [Fact]
        public void TheFeeDetailReportKeepsOtherUsersFeesOutOfASearchForEitherOfTwoContracts()
        {
            string mine = Guid.NewGuid().ToString(), other = Guid.NewGuid().ToString();
            string no = Contract(new MvcJob("Import/GARTADOR"), WebSession.Unique("K2Y"), Guid.NewGuid().ToString(), fees:
                "[" + Fee(mine, 1, "代理费", "RMB", 1, 300) + "," + Fee(other, 1, "仓储费", "RMB", 1, 80).Replace(Admin, "U-OTHER") + "]");

            // Two BsNo tests joined by or, one of them for an unused GUID. The other user's fee
            // still stays out, so the user filter holds over the whole condition and not only its
            // last term.
            string report = new MvcJob("Import/RptImportFeedetail").Call("GetDataList", "start", "0", "limit", "20", "sort", "",
                "condition", "f.BsNo='" + no + "' or f.BsNo='" + Guid.NewGuid() + "'");
            Assert.Contains(mine, report);
            Assert.DoesNotContain(other, report);
        }

        /// <summary>A sale (Import/ImportSales) of 10 of the cargo's kilograms in 2 boxes; the sale line's GID.</summary>
        static string SaleLine(string contract, string cargo, string customer)
        {
            // SALESNO is sent as the contract number, and the server makes the sale number from
            // it: the sales test shows the first sale becomes the contract number with -01. The
            // line takes 10 of the cargo's 2000 and 2 of its 4 boxes at price 5, so the amount is
            // 10 × 5 = 50.
            var sales = new MvcJob("Import/ImportSales");
            Assert.Contains("\"Success\": true", sales.Call("Save", "opstatus", "add",
                "data", "{\"SALESNO\":\"" + contract + "\",\"CUSTOMERNAME\":\"" + customer + "\",\"CURRENCY\":\"RMB\",\"EXCHANGERATE\":\"1\"}",
                "SaleDetailList", "[{\"GID\":\"" + Guid.NewGuid() + "\",\"SALESNO\":\"\",\"CARGO_GID\":\"" + cargo + "\",\"WEIGHT\":\"10\",\"BOXCOUNT\":\"2\",\"PRICE\":\"5\",\"AMOUNT\":\"50\"}]",
                "chfeebody", "[]", "chfeedelbody", "[]"));
            // The line is found again by its cargo, so each caller uses a fresh cargo for each
            // sale line.
            return Convert.ToString(WebSession.Scalar("SELECT GID FROM Import_Saledetail WHERE CARGO_GID = @p0", cargo));
        }

        [Fact]
        public void ADeliveryNoticeTakesTheSoldGoodsLocksTheSaleAndIsDeleted()
        {
            string cargo = Guid.NewGuid().ToString(), customer = WebSession.Unique("K2C");
            string no = Contract(new MvcJob("Import/GARTADOR"), WebSession.Unique("K2D"), cargo);
            string line = SaleLine(no, cargo, customer);

            var job = new MvcJob("Import/ImportDelivery");
            // The delivery is saved with no lines first. The reply carries the new delivery number
            // and the row GID that Delete needs later.
            string saved = job.Call("Save", "opstatus", "add", "data", "{\"CUSTOMERNAME\":\"" + customer + "\",\"TRUCKNO\":\"鲁B12345\"}", "DeliveryDetailList", "[]", "chfeebody", "[]", "chfeedelbody", "[]");
            Assert.Contains("\"Success\": true", saved);
            string delivery = Field(saved, "DELIVERYNO"), gid = Field(saved, "GID");
            // Delivery numbers the server assigns begin with CY.
            Assert.StartsWith("CY", delivery);

            // The same sale line cannot be taken twice by a delivery; the second AddDetail answers
            // false.
            Assert.Contains("\"Success\": true", job.Call("AddDetail", "DELIVERYNO", delivery, "DetailList", line));
            Assert.Contains("\"Success\": false", job.Call("AddDetail", "DELIVERYNO", delivery, "DetailList", line));
            // The delivery line has its own GID, separate from the sale line's, and DeleteDetail
            // needs that one.
            string taken = Convert.ToString(WebSession.Scalar("SELECT GID FROM Import_Deliverydetail WHERE DELIVERYNO = @p0", delivery));
            Assert.Contains("\"Success\": true", job.Call("DeleteDetail", "DELIVERYNO", delivery, "GIDList", taken));
            // A second delete of the removed line answers false. The line is then added again for
            // the rest of the test.
            Assert.Contains("\"Success\": false", job.Call("DeleteDetail", "DELIVERYNO", delivery, "GIDList", taken));
            Assert.Contains("\"Success\": true", job.Call("AddDetail", "DELIVERYNO", delivery, "DetailList", line));
            string details = job.Call("GetDetailList", "start", "0", "limit", "20", "sort", "", "condition", "D.DELIVERYNO='" + delivery + "'");
            Assert.Contains("\"Total\": 1", details);
            // The delivery line carries the sale line's weight of 10 and the contract cargo's
            // name.
            Assert.Equal(10m, decimal.Parse(Field(details, "WEIGHT")));
            Assert.Equal("冻牛肉", Field(details, "CARGONAME"));
            Assert.Contains("\"Total\": 1", job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "DELIVERYNO='" + delivery + "'"));

            // Locking sets the delivery's BSSTATUS to 1, and sets SALESTATUS 1 on its sale, the
            // contract's first sale -01.
            Assert.Contains("\"Success\": true", job.Call("LockDelivery", "DELIVERYNO", delivery));
            Assert.Equal("1", Convert.ToString(WebSession.Scalar("SELECT BSSTATUS FROM Import_Delivery WHERE DELIVERYNO = @p0", delivery)));
            Assert.Equal("1", Convert.ToString(WebSession.Scalar("SELECT SALESTATUS FROM Import_Sales WHERE SALESNO = @p0", no + "-01")));
            // Unlocking returns the delivery to 0. The sale's status is not checked again.
            Assert.Contains("\"Success\": true", job.Call("UnLockDelivery", "DELIVERYNO", delivery));
            Assert.Equal("0", Convert.ToString(WebSession.Scalar("SELECT BSSTATUS FROM Import_Delivery WHERE DELIVERYNO = @p0", delivery)));

            // The cargo must be in stock before the delivery can be issued; locking it into
            // warehouse K2冷库 provides that stock.
            new MvcJob("Import/ImportTrade").Call("LockCargo", "CUSTOMERNAME", "", "STORAGENAME", "K2冷库", "WMSDATE", "2026-03-02",
                "CargoBody", "[{\"GID\":\"" + cargo + "\",\"ContractNo\":\"" + no + "\",\"name\":\"冻牛肉\",\"BOXCOUNT_ACT\":\"4\",\"WEIGHT_ACT\":\"2000\"}]");
            job.Call("SetWMSOUT", "DELIVERYNO", delivery, "DODATE", "2026-03-10");
            // Issuing writes a WMS_OUT row for the delivery's customer, warehouse and truck, with
            // the line's 10 as GOODSPFSL.
            Assert.Equal(10m, Convert.ToDecimal(WebSession.Scalar("SELECT GOODSPFSL FROM WMS_OUT WHERE CUSTOMERNAME = @p0 AND STORAGENAME = N'K2冷库' AND TRUCKNO = N'鲁B12345'", customer)));

            // SetSettlement writes one settlement keyed by the delivery number.
            Assert.Contains("设置完成", job.Call("SetSettlement", "DELIVERYNO", delivery));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM Ch_Fee_Settlement WHERE BILLNO = @p0", delivery)));

            // Deleting the delivery removes its settlement and its lines along with it.
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"GID\":\"" + gid + "\",\"DELIVERYNO\":\"" + delivery + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM Ch_Fee_Settlement WHERE BILLNO = @p0", delivery)));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM Import_Delivery WHERE DELIVERYNO = @p0", delivery)));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM Import_Deliverydetail WHERE DELIVERYNO = @p0", delivery)));
        }

        [Fact]
        public void ADeliveryIsIssuedFromTheWarehouseOnlyWhenAllItsGoodsAreInStock()
        {
            // Two sale lines for one customer on two contracts; only the first contract's cargo is
            // locked into stock.
            string stocked = Guid.NewGuid().ToString(), missing = Guid.NewGuid().ToString(), customer = WebSession.Unique("K2O");
            string no = Contract(new MvcJob("Import/GARTADOR"), WebSession.Unique("K2P"), stocked);
            string first = SaleLine(no, stocked, customer);
            string second = SaleLine(Contract(new MvcJob("Import/GARTADOR"), WebSession.Unique("K2Q"), missing), missing, customer);
            var job = new MvcJob("Import/ImportDelivery");
            string delivery = Field(job.Call("Save", "opstatus", "add", "data", "{\"CUSTOMERNAME\":\"" + customer + "\"}", "DeliveryDetailList", "[]", "chfeebody", "[]", "chfeedelbody", "[]"), "DELIVERYNO");
            job.Call("AddDetail", "DELIVERYNO", delivery, "DetailList", first);
            job.Call("AddDetail", "DELIVERYNO", delivery, "DetailList", second);
            new MvcJob("Import/ImportTrade").Call("LockCargo", "CUSTOMERNAME", "", "STORAGENAME", "K2冷库", "WMSDATE", "2026-03-02",
                "CargoBody", "[{\"GID\":\"" + stocked + "\",\"ContractNo\":\"" + no + "\",\"name\":\"冻牛肉\",\"BOXCOUNT_ACT\":\"4\",\"WEIGHT_ACT\":\"2000\"}]");

            // Issue is refused with the message asserted, even though one of the two lines is in
            // stock.
            Assert.Equal("还未锁定货物生成库存", job.Call("SetWMSOUT", "DELIVERYNO", delivery, "DODATE", "2026-03-10"));
            // Nothing is written to WMS_OUT for the customer.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM WMS_OUT WHERE CUSTOMERNAME = @p0", customer)));
        }

        [Fact]
        public void ADeliveryNoticeSavedWithItsLinesGivesThemItsNumber()
        {
            string line = Guid.NewGuid().ToString();
            string saved = new MvcJob("Import/ImportDelivery").Call("Save", "opstatus", "add", "data", "{\"CUSTOMERNAME\":\"" + WebSession.Unique("K2N") + "\"}",
                "DeliveryDetailList", "[{\"GID\":\"" + line + "\",\"SALEDETAIL_GID\":\"" + Guid.NewGuid() + "\",\"WEIGHT\":\"10\",\"BOXCOUNT\":\"2\",\"ModelUIStatus\":\"I\"}]", "chfeebody", "[]", "chfeedelbody", "[]");
            Assert.Contains("\"Success\": true", saved);
            Assert.Equal(Field(saved, "DELIVERYNO"), Convert.ToString(WebSession.Scalar("SELECT DELIVERYNO FROM Import_Deliverydetail WHERE GID = @p0", line)));
        }

        [Fact]
        public void LockingCargoIntoTheWarehouseAnswersWithItsResult()
        {
            string cargo = Guid.NewGuid().ToString();
            string no = Contract(new MvcJob("Import/GARTADOR"), WebSession.Unique("K2K"), cargo);
            // The reply to LockCargo itself carries Success true.
            Assert.Contains("\"Success\": true", new MvcJob("Import/ImportTrade").Call("LockCargo", "CUSTOMERNAME", "", "STORAGENAME", "K2冷库", "WMSDATE", "2026-03-02",
                "CargoBody", "[{\"GID\":\"" + cargo + "\",\"ContractNo\":\"" + no + "\",\"name\":\"冻牛肉\",\"BOXCOUNT_ACT\":\"4\",\"WEIGHT_ACT\":\"2000\"}]"));
        }

        [Fact]
        public void ADeliveryIsRefusedItsSettlementWithoutPrepaymentAndItsIssueWithoutStock()
        {
            string cargo = Guid.NewGuid().ToString(), customer = WebSession.Unique("K2E");
            string no = Contract(new MvcJob("Import/GARTADOR"), WebSession.Unique("K2G"), cargo);
            string line = SaleLine(no, cargo, customer);
            var job = new MvcJob("Import/ImportDelivery");
            string delivery = Field(job.Call("Save", "opstatus", "add", "data", "{\"CUSTOMERNAME\":\"" + customer + "\"}", "DeliveryDetailList", "[]", "chfeebody", "[]", "chfeedelbody", "[]"), "DELIVERYNO");
            job.Call("AddDetail", "DELIVERYNO", delivery, "DetailList", line);

            // LockCargo was never called, so nothing is in stock and issue is refused.
            Assert.Equal("还未锁定货物生成库存", job.Call("SetWMSOUT", "DELIVERYNO", delivery, "DODATE", "2026-03-10"));

            string fee = Guid.NewGuid().ToString();
            // A receivable of 50 for the delivery, with no prepayment use recorded against it.
            Assert.Contains("\"Success\": true", job.Call("SaveFee", "SALESNO", delivery, "chfeebody",
                "[{\"GId\":\"" + fee + "\",\"FeeStatus\":0,\"FeeType\":1,\"FeeName\":\"货款\",\"CustomerName\":\"" + customer + "\",\"Currency\":\"RMB\",\"ExChangerate\":1,\"Amount\":50,\"DELIVERYNO\":\"" + delivery + "\"}]",
                "chfeedelbody", "[]"));
            // Settlement is refused with the message asserted, because the fees don't match the
            // prepayment taken.
            Assert.Contains("核销的费用金额和预收取用的金额不一致", job.Call("SetSettlement", "DELIVERYNO", delivery));
            // No ch_fee_do row is written for the fee.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee_do WHERE FEEID = @p0", fee)));
        }

        [Fact]
        public void TheWarehouseReportShowsTheLockedCargosStockByLotAndByCustomer()
        {
            string cargo = Guid.NewGuid().ToString(), hth = WebSession.Unique("K2W"), bill = WebSession.Unique("MBL");
            // The bill number is added to the contract through more.
            string no = Contract(new MvcJob("Import/GARTADOR"), hth, cargo, more: ",\"BillNo\":\"" + bill + "\"");
            var trade = new MvcJob("Import/ImportTrade");
            // The 4 boxes go into warehouse K2冷库 against the contract, and the warehouse report
            // finds them by ASSOCIATEDNO.
            trade.Call("LockCargo", "CUSTOMERNAME", "", "STORAGENAME", "K2冷库", "WMSDATE", "2026-03-02",
                "CargoBody", "[{\"GID\":\"" + cargo + "\",\"ContractNo\":\"" + no + "\",\"name\":\"冻牛肉\",\"BOXCOUNT_ACT\":\"4\",\"WEIGHT_ACT\":\"2000\"}]");

            var job = new MvcJob("Import/ImportWMSRpt");
            string lots = job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "vws.ASSOCIATEDNO='" + no + "'");
            // One lot row for the contract. It shows the warehouse, the contract's HTH as CUSTNO,
            // and the stock figures 2 and 4 as asserted.
            Assert.Contains("\"totalCount\": 1", lots);
            Assert.Equal("K2冷库", Field(lots, "STORAGENAME"));
            Assert.Equal(hth, Field(lots, "CUSTNO"));
            Assert.Equal(2m, decimal.Parse(Field(lots, "hj_GOODSSTOCK")));
            Assert.Equal(4m, decimal.Parse(Field(lots, "hj_GOODSPACKSTOCK")));

            // Grouping by Customer gives one row with the cargo name and 2 in hj_GOODSRKSL.
            string byCustomer = job.Call("GetGroupList", "start", "0", "limit", "20", "sort", "", "condition", "vws.ASSOCIATEDNO='" + no + "'", "GROUPBY", "Customer");
            Assert.Contains("\"totalCount\": 1", byCustomer);
            Assert.Equal("冻牛肉", Field(byCustomer, "GOODSNAME"));
            Assert.Equal(2m, decimal.Parse(Field(byCustomer, "hj_GOODSRKSL")));
        }

        [Fact]
        public void TheStockReportListsEachMovementAndWhatRemainsByWarehouse()
        {
            string cargo = Guid.NewGuid().ToString(), hth = WebSession.Unique("K2K");
            // An incoming movement of 4 boxes and 2000, and a later outgoing one of 1 box and 500.
            string no = Contract(new MvcJob("Import/GARTADOR"), hth, cargo,
                "[" + Stock(cargo, 1, 4, 2000, "2026-03-01") + "," + Stock(cargo, 3, 1, 500, "2026-03-06") + "]");

            var job = new MvcJob("Import/RptImportKc");
            string moves = job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "k.ContractNo='" + no + "'");
            // One row for each movement, with weights shown to four decimals.
            Assert.Contains("\"totalCount\": 2", moves);
            Assert.Contains("\"Weight\": \"2000.0000\"", moves);
            Assert.Contains("\"Weight_Out\": \"500.0000\"", moves);

            string stock = job.Call("GetWMSList", "start", "0", "limit", "20", "sort", "", "condition", "k.ContractNo='" + no + "'");
            // One row for the warehouse. Its in and out dates come from the two movements.
            Assert.Contains("\"totalCount\": 1", stock);
            Assert.Equal("2026-03-01", Field(stock, "InDate"));
            Assert.Equal("2026-03-06", Field(stock, "OutDate"));
            // What remains is 4 − 1 = 3 boxes and 2000 − 500 = 1500.
            Assert.Equal(3m, decimal.Parse(Field(stock, "RemainNum")));
            Assert.Equal(1500m, decimal.Parse(Field(stock, "RemainWeight")));
        }

        [Fact]
        public void TheProfitReportSubtotalsAContractsFeesInRmb()
        {
            string hth = WebSession.Unique("K2P");
            // A 900 RMB receivable and a 100 USD payable at rate 7.
            string no = Contract(new MvcJob("Import/GARTADOR"), hth, Guid.NewGuid().ToString(), fees:
                "[" + Fee(Guid.NewGuid().ToString(), 1, "代理费", "RMB", 1, 900) + "," + Fee(Guid.NewGuid().ToString(), 2, "海运费", "USD", 7, 100) + "]");

            var job = new MvcJob("Import/RptProfit");
            string report = job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "c.bsno='" + no + "'");
            // The count of 4 covers the two fees plus the rows the report adds, among them the
            // subtotal.
            Assert.Contains("\"TotalCount\": 4", report);
            Assert.Contains("\"ys_ref\": \"900.00\"", report);
            // The payable is shown in RMB with two decimals: 100 × 7 = 700.00.
            Assert.Contains("\"yf_ref\": \"700.00\"", report);
            // The subtotal row is the flat object whose FeeName is 小计.
            string subtotal = Regex.Match(report, "\\{[^{}]*\"FeeName\": \"小计\"[^{}]*\\}").Value;
            Assert.Equal(hth, Field(subtotal, "HTH"));
            // The subtotal balance is 900 − 700 = 200.00, and FeeDate holds a text with the
            // receivable 900.00.
            Assert.Equal("200.00", Field(subtotal, "y_ref"));
            Assert.Equal("应收节余：900.00", Field(subtotal, "FeeDate"));
        }

        [Fact]
        public void TheBalanceReportListsOnlyAuditedFees()
        {
            string hth = WebSession.Unique("K2B"), audited = Guid.NewGuid().ToString(), pending = Guid.NewGuid().ToString();
            // The second fee is given status 1; the first keeps the default 0.
            Contract(new MvcJob("Import/GARTADOR"), hth, Guid.NewGuid().ToString(), fees:
                "[" + Fee(audited, 1, "代理费", "RMB", 1, 300) + "," + Fee(pending, 1, "仓储费", "RMB", 1, 80, 1) + "]");

            var job = new MvcJob("Import/RptFeeTotal");
            string report = job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "tt.hth='" + hth + "'");
            // Filtered by HTH, only the status 0 fee is listed, with its 300 in Y.
            Assert.Contains("\"totalCount\": 1", report);
            Assert.Equal(audited, Field(report, "gid"));
            Assert.Equal(300m, decimal.Parse(Field(report, "Y")));
            Assert.DoesNotContain(pending, report);
        }

        [Fact]
        public void TheSecondBalanceReportListsAContractsSettlementsBesideItsFees()
        {
            string hth = WebSession.Unique("K2T"), fee = Guid.NewGuid().ToString(), settled = Guid.NewGuid().ToString();
            string no = Contract(new MvcJob("Import/GARTADOR"), hth, Guid.NewGuid().ToString(), fees: "[" + Fee(fee, 1, "代理费", "RMB", 1, 300) + "]");
            // A settlement of 120 against the fee, written straight into ch_fee_do for the
            // contract.
            WebSession.Execute("INSERT INTO ch_fee_do (Gid, bsno, customername, feeid, feetype, AMOUNT, BILLNO, CATEGORY) VALUES (@p0, @p1, 'KCUST', @p2, 1, 120, 'STL-K2', 1)", settled, no, fee);

            var job = new MvcJob("Import/RptFeeTotal_2");
            string report = job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "tt.hth='" + hth + "'");
            // The fee and the settlement make two rows.
            Assert.Contains("\"totalCount\": 2", report);
            string settlement = Regex.Match(report, "\\{[^{}]*\"gid\": \"" + settled + "\"[^{}]*\\}").Value;
            // The settlement row has 120 in S, empty Y and bsno, and the contract's HTH.
            Assert.Equal(120m, decimal.Parse(Field(settlement, "S")));
            Assert.Equal("", Field(settlement, "Y"));
            Assert.Equal("", Field(settlement, "bsno"));
            Assert.Equal(hth, Field(settlement, "HTH"));
        }

        [Fact]
        public void TheReceiptStatusReportShowsEachReceiptHandedOverForABill()
        {
            string hth = WebSession.Unique("K2R"), courier = WebSession.Unique("SF");
            string no = Contract(new MvcJob("Import/GARTADOR"), hth, Guid.NewGuid().ToString());
            var handover = new MvcJob("Import/ReceiptIO");
            // One handover record with a courier number, and one line asking for a 正本提单 receipt of
            // need type 送单 for the contract.
            Assert.Contains("\"Success\": true", handover.Call("Save", "opstatus", "add", "data", "{\"TRANCNO\":\"" + courier + "\",\"OP\":\"管理员\",\"CREATETIME\":\"2026-03-03\"}",
                "Body", "[{\"GID\":\"\",\"IO_GID\":\"\",\"BSNO\":\"" + no + "\",\"ReceiptName\":\"正本提单\",\"NeedType\":\"送单\"}]", "DelBody", "[]"));

            var job = new MvcJob("Import/RptReceiptList");
            string report = job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "BSNO='" + no + "'");
            // The report shows the receipt line with the handover's courier number, the contract's
            // HTH as CUSTNO, and the need and business texts asserted.
            Assert.Contains("\"totalCount\": 1", report);
            Assert.Equal("正本提单", Field(report, "RECEIPTNAME"));
            Assert.Equal("送单", Field(report, "NEEDTYPE"));
            Assert.Equal("必需", Field(report, "NEEDREF"));
            Assert.Equal(courier, Field(report, "TRANCNO"));
            Assert.Equal(hth, Field(report, "CUSTNO"));
            Assert.Equal("进口贸易", Field(report, "OPLBNAME"));

            // GetBuzDataList lists the receipts handed over for the bill number.
            string receipts = job.Call("GetBuzDataList", "billno", no, "optype", "");
            Assert.Contains("\"RECEIPTTYPE\": \"正本提单\"", receipts);
            Assert.Contains("\"TRANCNO\": \"" + courier + "\"", receipts);
        }
        [Fact]
        public void ASalesLinesAreAddedFromTheContractsCargoOnceAndDeletedAndItsPrepaymentUseIsAuditedAndItsSettlementUndone()
        {
            string cargo = Guid.NewGuid().ToString(), customer = WebSession.Unique("K2S");
            string no = Contract(new MvcJob("Import/GARTADOR"), WebSession.Unique("K2A"), cargo);
            var job = new MvcJob("Import/ImportSales");
            // Before any sale exists, the suggested sale number is the contract number with -01.
            string salesno = Field(job.Call("GetSALESNO", "BSNO", no), "Data");
            Assert.Equal(no + "-01", salesno);
            // The save sends the contract number as SALESNO and takes -01, so the next suggestion
            // becomes -02.
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add", "data", "{\"SALESNO\":\"" + no + "\",\"CUSTOMERNAME\":\"" + customer + "\",\"CURRENCY\":\"RMB\",\"EXCHANGERATE\":\"1\"}",
                "SaleDetailList", "[]", "chfeebody", "[]", "chfeedelbody", "[]"));
            Assert.Equal(no + "-02", Field(job.Call("GetSALESNO", "BSNO", no), "Data"));
            // The cargo picker finds the contract's cargo by its GID.
            Assert.Contains("\"TotalCount\": 1", job.Call("GetCargoList", "start", "0", "limit", "20", "sort", "", "condition", "c.GID='" + cargo + "'"));

            // A cargo is added to a sale only once; the second AddSales answers false.
            Assert.Contains("\"Success\": true", job.Call("AddSales", "SALESNO", salesno, "CargoList", cargo));
            Assert.Contains("\"Success\": false", job.Call("AddSales", "SALESNO", salesno, "CargoList", cargo));
            string lines = job.Call("GetDetailList", "start", "0", "limit", "20", "sort", "", "condition", "s.SALESNO='" + salesno + "'");
            Assert.Contains("\"TotalCount\": 1", lines);
            // Deleting the line by its GID leaves the sale with no lines.
            Assert.Contains("\"Success\": true", job.Call("DeleteDetail", "SALESNO", salesno, "GIDList", Field(lines, "GID")));
            Assert.Contains("\"TotalCount\": 0", job.Call("GetDetailList", "start", "0", "limit", "20", "sort", "", "condition", "s.SALESNO='" + salesno + "'"));

            // the sale takes 100 from a prepayment; the use is passed on the audit screen
            Assert.Contains("<form", job.Web.Get("Import/ImportSales/Audit"));
            // The prepayment number is a unique stand-alone code here, sent in YSYFNO.
            string use = Guid.NewGuid().ToString(), prepayment = WebSession.Unique("YS");
            // The use is sent with an empty AD_BILLNO.
            Assert.Contains("\"Success\": true", job.Call("SaveSalesState", "YSYFNO", prepayment, "SalesStateBody", "[{\"GID\":\"" + use + "\",\"SALESNO\":\"" + salesno + "\",\"DOAMOUNT\":\"100\",\"AD_BILLNO\":\"\"}]", "SalesStateDelBody", "[]"));
            string state = job.Call("GetSalesStateDataList", "start", "0", "limit", "20", "sort", "", "condition", "st.SALESNO='" + salesno + "'");
            Assert.Contains("\"TotalCount\": 1", state);
            // The stored use carries the prepayment number and the sale's customer. It shows the
            // not-passed text until SetRKState passes it.
            Assert.Equal(prepayment, Field(state, "AD_BILLNO"));
            Assert.Equal("未审核", Field(state, "PASSED_REF"));
            Assert.Equal(customer, Field(state, "CUSTOMERNAME"));
            job.Call("SetRKState", "GID", use, "PASSED", "1");
            Assert.Equal("通过", Field(job.Call("GetSalesStateDataList", "start", "0", "limit", "20", "sort", "", "condition", "st.SALESNO='" + salesno + "'"), "PASSED_REF"));

            // a settlement with a voucher stays; without one it is undone and its fee's settled amount given back
            string fee = Guid.NewGuid().ToString(), bill = WebSession.Unique("JS");
            // A fee of 300 recorded as fully settled, its 300 write-off under the bill, and a
            // settlement for that bill that carries a voucher number.
            WebSession.Execute("INSERT INTO ch_fee (GId, BsNo, FeeType, FeeName, CustomerName, Amount, Settlement, Currency, ExChangerate) VALUES (@p0, @p1, 1, N'货款', @p2, 300, 300, 'RMB', 1)", fee, salesno, customer);
            WebSession.Execute("INSERT INTO ch_fee_do (Gid, BILLNO, feeid, Doamount) VALUES (@p0, @p1, @p2, 300)", Guid.NewGuid().ToString(), bill, fee);
            WebSession.Execute("INSERT INTO ch_fee_Settlement (GID, BILLNO, VOUNO) VALUES (@p0, @p1, 'V-1')", Guid.NewGuid().ToString(), bill);
            // Undoing is refused while the voucher number is set.
            Assert.Contains("该次结算已经生成凭证，不能撤销", job.Call("SetUnSettlement", "BILLNO", bill));
            WebSession.Execute("UPDATE ch_fee_Settlement SET VOUNO = NULL WHERE BILLNO = @p0", bill);
            // With the voucher cleared, the undo succeeds.
            Assert.Contains("设置成功", job.Call("SetUnSettlement", "BILLNO", bill));
            // The fee's settled amount drops 300 − 300 = 0.
            Assert.Equal(0m, Convert.ToDecimal(WebSession.Scalar("SELECT Settlement FROM ch_fee WHERE GId = @p0", fee)));
            // The write-off rows for the bill are removed.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee_do WHERE BILLNO = @p0", bill)));
        }
        [Fact]
        public void AContractsTaxDifferenceBooksTopUpsAndRefundsAndItsLockedCargosWarehouseEntryIsDeleted()
        {
            string cargo = Guid.NewGuid().ToString();
            // The customs agent is set through more.
            string no = Contract(new MvcJob("Import/GARTADOR"), WebSession.Unique("K2T"), cargo, more: ",\"Agent\":\"K2报关行\"");
            var job = new MvcJob("Import/ImportTrade");
            // On the first run no tax is booked yet, so the full 1000 and 500 are booked as 补税
            // fees, told apart by Remark.
            Assert.Contains("\"Success\": true", job.Call("MakeTax", "ContractNo", no, "tax", "1000", "tax_zz", "500"));
            string fee = "SELECT SUM(Amount) FROM ch_fee WHERE BsNo = @p0 AND FeeName = @p1 AND Remark = @p2";
            Assert.Equal(1000m, Convert.ToDecimal(WebSession.Scalar(fee, no, "补税", "关税")));
            Assert.Equal(500m, Convert.ToDecimal(WebSession.Scalar(fee, no, "补税", "增值税")));
            // The second run lowers 关税 to 800 and keeps 增值税 at 500.
            job.Call("MakeTax", "ContractNo", no, "tax", "800", "tax_zz", "500");
            // The difference 1000 − 800 = 200 is booked as a 退税 fee.
            Assert.Equal(200m, Convert.ToDecimal(WebSession.Scalar(fee, no, "退税", "关税")));
            // The unchanged 500 adds no second 增值税 fee, so that count stays 1.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee WHERE BsNo = @p0 AND Remark = N'增值税'", no)));

            job.Call("LockCargo", "CUSTOMERNAME", "", "STORAGENAME", "K2冷库", "WMSDATE", "2026-03-02",
                "CargoBody", "[{\"GID\":\"" + cargo + "\",\"ContractNo\":\"" + no + "\",\"name\":\"冻牛肉\",\"BOXCOUNT_ACT\":\"4\",\"WEIGHT_ACT\":\"2000\"}]");
            // LockCargo writes one wms row for the cargo.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM wms WHERE CARGO_GID = @p0", cargo)));
            // Nothing has left the warehouse for the cargo yet.
            Assert.Contains("\"Data\": 0", job.Call("GetCargoOut", "CARGO_GID", cargo));
            WebSession.Execute("UPDATE wms SET ISLOCK = 1 WHERE CARGO_GID = @p0", cargo); // locked on the warehouse screen
            // GetLocked reports the lock set just above.
            Assert.Contains("\"Data\": 1", job.Call("GetLocked", "CARGO_GID", cargo));
            // DeleteWMS removes the warehouse row and clears the cargo's ISLOCKED flag, so
            // GetLocked goes back to 0.
            Assert.Contains("\"Success\": true", job.Call("DeleteWMS", "CARGO_GID", cargo));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM wms WHERE CARGO_GID = @p0", cargo)));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT ISNULL(ISLOCKED, 0) FROM Import_cargo WHERE GID = @p0", cargo)));
            Assert.Contains("\"Data\": 0", job.Call("GetLocked", "CARGO_GID", cargo));
            // With no warehouse row left, the second delete answers with the message asserted.
            Assert.Contains("无所属入库信息", job.Call("DeleteWMS", "CARGO_GID", cargo));
        }
        [Fact]
        public void TheLedgersPickersListAContractsCargoFeesAndCountsAndTheOutsideListAnswersItsCallback()
        {
            string cargo = Guid.NewGuid().ToString(), hth = WebSession.Unique("K2P");
            var job = new MvcJob("Import/GARTADOR");
            // One receivable of 800, so that GetChfee finds one fee for the contract.
            string no = Contract(job, hth, cargo, fees: "[" + Fee(Guid.NewGuid().ToString(), 1, "货款", "RMB", 1, 800) + "]");
            foreach (string picker in new[] { "GetCargoList", "GetCargoList2", "GetCargoList_Audit" })
            {
                // Each cargo picker takes the bare contract number as its condition and finds the
                // one cargo.
                string cargoes = job.Call(picker, "condition", no);
                Assert.Contains("\"total\": 1", cargoes);
                Assert.Contains("冻牛肉", cargoes);
            }
            // No licence was saved for this contract, so GetAppstate lists nothing.
            Assert.Contains("\"total\": 0", job.Call("GetAppstate", "condition", no));
            string one = "M.ContractNo='" + no + "'";
            foreach (string list in new[] { "GetDataList_ALL_single", "GetEditList_ALL" })
                Assert.Contains(hth, job.Call(list, "start", "0", "limit", "20", "sort", "", "condition", one));
            // When a callback name is given, the reply is wrapped as cb(...).
            string outside = job.Call("GetDataList_ALL_OUT", "start", "0", "limit", "20", "sort", "", "condition", one, "callback", "cb");
            Assert.StartsWith("cb(", outside);
            Assert.Contains(hth, outside);
            // Count is 1 for the contract's HTH and 0 for an HTH that was never saved.
            Assert.Equal("1", Field(job.Call("GetDataList_HT", "start", "0", "limit", "20", "sort", "", "condition", "HTH='" + hth + "'"), "Count"));
            Assert.Equal("0", Field(job.Call("GetData_HT", "handle", "edit", "condition", "HTH='" + WebSession.Unique("K2X") + "'"), "Count"));
            Assert.Equal("1", Field(job.Call("GetChfee", "handle", "edit", "condition", "BsNo='" + no + "'"), "Count"));
            // GetField reads one column of import_main, named by table and field, and the reply
            // holds the contract's HTH.
            Assert.Contains(hth, job.Call("GetField", "tablename", "import_main", "fieldid", "ContractNo", "fieldvalue", "HTH"));
        }

        [Fact]
        public void ADeliverysFeeListShowsTheFeesSavedForItsLines()
        {
            string cargo = Guid.NewGuid().ToString(), customer = WebSession.Unique("K2F");
            string no = Contract(new MvcJob("Import/GARTADOR"), WebSession.Unique("K2H"), cargo);
            string line = SaleLine(no, cargo, customer);
            var job = new MvcJob("Import/ImportDelivery");
            string delivery = Field(job.Call("Save", "opstatus", "add", "data", "{\"CUSTOMERNAME\":\"" + customer + "\"}", "DeliveryDetailList", "[]", "chfeebody", "[]", "chfeedelbody", "[]"), "DELIVERYNO");
            Assert.Contains("\"Success\": true", job.Call("AddDetail", "DELIVERYNO", delivery, "DetailList", line));
            // The delivery line's GID; fees for that line carry it in DELIVERYNO.
            string taken = Convert.ToString(WebSession.Scalar("SELECT GID FROM Import_Deliverydetail WHERE DELIVERYNO = @p0", delivery));

            // a fee for the delivery's line, and one of the same sale for no line
            string fee = Guid.NewGuid().ToString(), loose = Guid.NewGuid().ToString();
            // SaveFee is given the delivery number as SALESNO. The first fee names the line, and
            // the second has an empty DELIVERYNO.
            Assert.Contains("\"Success\": true", job.Call("SaveFee", "SALESNO", delivery, "chfeedelbody", "[]", "chfeebody",
                "[{\"GId\":\"" + fee + "\",\"FeeStatus\":1,\"FeeType\":1,\"FeeName\":\"运费\",\"CustomerName\":\"" + customer + "\",\"Currency\":\"RMB\",\"ExChangerate\":1,\"Amount\":80,\"DELIVERYNO\":\"" + taken + "\"},"
                + "{\"GId\":\"" + loose + "\",\"FeeStatus\":1,\"FeeType\":1,\"FeeName\":\"杂费\",\"CustomerName\":\"" + customer + "\",\"Currency\":\"RMB\",\"ExChangerate\":1,\"Amount\":5,\"DELIVERYNO\":\"\"}]"));
            // GetFeeList for the delivery lists only the fee tied to its line, with its 80.
            string fees = job.Call("GetFeeList", "DELIVERYNO", delivery, "sort", "");
            Assert.Contains("\"Total\": 1", fees);
            Assert.Equal(fee, Field(fees, "GId"));
            Assert.Equal(80m, decimal.Parse(Field(fees, "Amount")));
            Assert.DoesNotContain(loose, fees);
        }

        [Fact]
        public void TheBalanceReportRunsEachCustomersAuditedFeesLessWhatWasSettled()
        {
            string hth = WebSession.Unique("K2Y"), customer = WebSession.Unique("K2余额"), first = Guid.NewGuid().ToString(), second = Guid.NewGuid().ToString();
            // Both fees start at status 1 for a customer unique to this test, so the balance
            // report lists neither of them before the audit.
            string no = Contract(new MvcJob("Import/GARTADOR"), hth, Guid.NewGuid().ToString(), fees:
                "[" + Fee(first, 1, "代理费", "RMB", 1, 300, 1, customer) + "," + Fee(second, 1, "仓储费", "RMB", 1, 200, 1, customer) + "]");
            var web = WebSession.Admin();
            // Audits a fee in two posts to Import/MsChFee/Audit: first from status 1 to 2, then
            // from 2 to 0. Each post sends the fee's current status and the new one.
            Action<string, decimal> audit = (gid, amount) =>
            {
                foreach (var step in new[] { new[] { "2", "1" }, new[] { "0", "2" } })
                    Assert.Contains("\"success\": true", web.Post("Import/MsChFee/Audit", new System.Collections.Generic.Dictionary<string, string> {
                        { "newStatus", step[0] }, { "USERID", Admin }, { "CanDo", "True" },
                        { "list", "[{\"GId\":\"" + gid + "\",\"BsNo\":\"" + no + "\",\"FeeStatus\":" + step[1] + ",\"FeeType\":1,\"FeeName\":\"代理费\",\"CustomerName\":\"" + customer + "\",\"Currency\":\"RMB\",\"ExChangerate\":1,\"Amount\":" + amount + "}]" } }));
            };
            var report = new MvcJob("Import/RptFeeTotal");
            Func<string> rows = () => report.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "tt.hth='" + hth + "'");
            // Nothing is audited yet, so the report is empty.
            Assert.Contains("\"totalCount\": 0", rows());

            // the first fee audited, then settled from a prepayment that the sale takes, then the second audited
            audit(first, 300);
            // The pauses keep the first audit, the settlement and the second audit in different
            // seconds, because each running balance takes in only what came before it.
            System.Threading.Thread.Sleep(1100);
            var prepay = new MvcJob("Import/ImportAdvancePayment");
            // A 300 receivable prepayment for the customer. Its BILLNO is the prepayment the sale
            // draws on.
            string billno = Field(prepay.Call("Save", "opstatus", "add", "data", "{\"FEETYPE\":\"1\",\"CUSTOMERNAME\":\"" + customer + "\",\"CURRENCY\":\"RMB\",\"AMOUNT\":\"300\",\"EXCHANGERATE\":\"1\",\"CREATEUSER\":\"" + Admin + "\",\"COMPANYID\":\"C0000000-0000-0000-0000-000000000001\"}"), "BILLNO");
            var sales = new MvcJob("Import/ImportSales");
            Assert.Contains("\"Success\": true", sales.Call("Save", "opstatus", "add", "data", "{\"SALESNO\":\"" + no + "\",\"CUSTOMERNAME\":\"" + customer + "\",\"CURRENCY\":\"RMB\",\"EXCHANGERATE\":\"1\"}",
                "SaleDetailList", "[]", "chfeebody", "[]", "chfeedelbody", "[]"));
            string salesno = no + "-01", use = Guid.NewGuid().ToString();
            // The sale takes all 300 from the prepayment, and the use is passed before the
            // settlement.
            Assert.Contains("\"Success\": true", sales.Call("SaveSalesState", "YSYFNO", billno, "SalesStateBody", "[{\"GID\":\"" + use + "\",\"SALESNO\":\"" + salesno + "\",\"DOAMOUNT\":\"300\",\"AD_BILLNO\":\"\"}]", "SalesStateDelBody", "[]"));
            sales.Call("SetRKState", "GID", use, "PASSED", "1");
            // The first fee is settled against the sale, which writes the ch_fee_do row read next.
            Assert.Contains("\"Success\": true", sales.Call("SetSettlement", "SALESNO", salesno, "chfeebody",
                "[{\"GId\":\"" + first + "\",\"BsNo\":\"" + no + "\",\"FeeType\":1,\"FeeName\":\"代理费\",\"CustomerName\":\"" + customer + "\",\"Currency\":\"RMB\",\"ExChangerate\":1,\"Amount\":300}]"));
            string settled = Convert.ToString(WebSession.Scalar("SELECT Gid FROM ch_fee_do WHERE feeid = @p0", first));
            System.Threading.Thread.Sleep(1100);
            audit(second, 200);

            string report2 = rows();
            // Three rows: the two audited fees and the settlement.
            Assert.Contains("\"totalCount\": 3", report2);
            Func<string, string> row = gid => Regex.Match(report2, "\\{[^{}]*\"gid\": \"" + gid + "\"[^{}]*\\}").Value;
            // each fee: all the customer's audited receivables by its audit, less what was received by then
            Assert.Equal("应收结余：", Field(row(first), "name"));
            // The first fee gives 300 audited − 0 received = 300.
            Assert.Equal(300m, decimal.Parse(Field(row(first), "jy")));
            // The second fee gives (300 + 200) audited − 300 received = 200.
            Assert.Equal(200m, decimal.Parse(Field(row(second), "jy")));
            // the settlement: the receivables audited before it less all received
            Assert.Equal("实际结算 实收", Field(row(settled), "dotyperef"));
            // The settlement row has 300 received, and its balance is 300 audited before it − 300
            // = 0.
            Assert.Equal(300m, decimal.Parse(Field(row(settled), "S")));
            Assert.Equal(0m, decimal.Parse(Field(row(settled), "jy")));
        }

        [Fact]
        public void ASalesPrepaymentUseIsDeletedWhileItsOtherUsesAreSaved()
        {
            string no = Contract(new MvcJob("Import/GARTADOR"), WebSession.Unique("K2U"), Guid.NewGuid().ToString()), customer = WebSession.Unique("K2V");
            var job = new MvcJob("Import/ImportSales");
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add", "data", "{\"SALESNO\":\"" + no + "\",\"CUSTOMERNAME\":\"" + customer + "\",\"CURRENCY\":\"RMB\",\"EXCHANGERATE\":\"1\"}",
                "SaleDetailList", "[]", "chfeebody", "[]", "chfeedelbody", "[]"));
            // The first sale on the contract gets -01.
            string salesno = no + "-01", prepayment = WebSession.Unique("YS"), kept = Guid.NewGuid().ToString(), dropped = Guid.NewGuid().ToString();
            // Each use draws 50 from the prepayment for the sale.
            Func<string, string> use = gid => "{\"GID\":\"" + gid + "\",\"SALESNO\":\"" + salesno + "\",\"DOAMOUNT\":\"50\",\"AD_BILLNO\":\"\"}";
            Func<string> state = () => job.Call("GetSalesStateDataList", "start", "0", "limit", "20", "sort", "", "condition", "st.SALESNO='" + salesno + "'");
            Assert.Contains("\"Success\": true", job.Call("SaveSalesState", "YSYFNO", prepayment, "SalesStateBody", "[" + use(kept) + "," + use(dropped) + "]", "SalesStateDelBody", "[]"));
            // Both uses are stored.
            Assert.Contains("\"TotalCount\": 2", state());

            // the grid sends the use it keeps (now 80) and the one deleted from it
            string changed = use(kept).Replace("\"AD_BILLNO\":\"\"", "\"AD_BILLNO\":\"" + prepayment + "\"").Replace("\"50\"", "\"80\"");
            // The kept use is sent again with its stored AD_BILLNO and the new amount 80; the
            // dropped one comes in the delete body.
            Assert.Contains("\"Success\": true", job.Call("SaveSalesState", "YSYFNO", prepayment, "SalesStateBody", "[" + changed + "]",
                "SalesStateDelBody", "[" + use(dropped).Replace("\"AD_BILLNO\":\"\"", "\"AD_BILLNO\":\"" + prepayment + "\"") + "]"));
            string left = state();
            // Only the kept use remains, now at 80.
            Assert.Contains("\"TotalCount\": 1", left);
            Assert.Contains(kept, left);
            Assert.DoesNotContain(dropped, left);
            Assert.Equal(80m, decimal.Parse(Field(left, "DOAMOUNT")));
        }
    }
}
