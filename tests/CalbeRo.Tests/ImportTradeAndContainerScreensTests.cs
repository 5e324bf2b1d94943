/*
 * Integration tests for the import trade, container, common-management and finance screens. Each
 * test drives controller actions over HTTP through MvcJob or a logged-in WebSession, then checks
 * the database with WebSession.Scalar, seeding rows with WebSession.Execute that no screen in the
 * test creates. Values from WebSession.Unique or new GUIDs keep every test's rows apart, so
 * searches by seller, customer or number find only that test's data. Replies are read with the
 * Field regex rather than a JSON parser. Voucher tests first post the accounting design, because
 * the vouchers book to the accounts it sets.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>MVC Import, MvcContainer, CommMng, SysMng: the trade contracts with their cargo, licences, payments,
    /// finance and financing, the container prices, tanks, cards and release applications, the shared pickers and grid settings.</summary>
    public class ImportTradeAndContainerScreensTests
    {
        /// <summary>
        /// The user id passed as operator, creator and USERID in the forms; later asserts compare
        /// MODIFIEDUSER, SETTLEUSER and INPUTBY with it, so it must match the account the admin
        /// session logs in as.
        /// </summary>
        const string Admin = "U0000000-0000-0000-0000-000000000001";

        /// <summary>
        /// Reads one value out of a JSON reply by pattern, not by parsing, so it sees only the
        /// first occurrence of the name anywhere in the text, including nested rows.
        /// </summary>
        static string Field(string json, string name)
        {
            // The pattern expects a quote, the name, a quote, a colon and one space, then an
            // optional opening quote, and captures everything up to the next quote, comma or
            // closing brace. So "id": 12 gives "12", "AMOUNT": "1000.00" gives "1000.00", and a
            // missing name gives an empty string because an unsuccessful match has empty groups.
            // Replies written without that space never match.
            return Regex.Match(json, "\"" + name + "\": \"?([^\",}]*)").Groups[1].Value;
        }

        /// <summary>
        /// Two adds for one seller in a row must not reuse the first contract's key or number, and
        /// an edit that sends both back must change that same row.
        /// </summary>
        [Fact]
        public void NewTradeContractsEachGetTheirOwnKeyAndAreChanged()
        {
            // The arguments to Call alternate field name and value, in the same way as the local
            // Call helpers further down pair their fields.
            var job = new MvcJob("Import/ImportTrade");
            string seller = WebSession.Unique("SELLER"), first = job.Call("Save", "opstatus", "add",
                "data", "{\"seller\":\"" + seller + "\",\"buyer\":\"B1\"}", "CargoBody", "[]", "CargoDelBody", "[]");
            string second = job.Call("Save", "opstatus", "add",
                "data", "{\"seller\":\"" + seller + "\",\"buyer\":\"B2\"}", "CargoBody", "[]", "CargoDelBody", "[]");
            Assert.Contains("\"Success\": true", first);
            Assert.Contains("\"Success\": true", second);
            // Both the numeric id and the generated ContractNo come from the save reply; equal
            // values would mean the second add overwrote or reused the first.
            Assert.NotEqual(Field(first, "id"), Field(second, "id"));
            Assert.NotEqual(Field(first, "ContractNo"), Field(second, "ContractNo"));
            // Counting by the unique seller confirms that two rows exist, not one row saved twice.
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM Import_main WHERE seller = @p0", seller)));

            // The edit must carry the id and ContractNo from the first reply; buyer moves to B3
            // and the read-back by ContractNo proves the update reached that row.
            string id = Field(first, "id"), no = Field(first, "ContractNo");
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "edit",
                "data", "{\"id\":" + id + ",\"ContractNo\":\"" + no + "\",\"seller\":\"" + seller + "\",\"buyer\":\"B3\"}", "CargoBody", "[]", "CargoDelBody", "[]"));
            Assert.Equal("B3", Convert.ToString(WebSession.Scalar("SELECT buyer FROM Import_main WHERE ContractNo = @p0", no)));
        }

        /// <summary>
        /// One container price is walked through add, list, edit and delete, checking the stored
        /// row after each step.
        /// </summary>
        [Fact]
        public void ContainerPricesAreListedFromTheMenuChangedAndDeleted()
        {
            var job = new MvcJob("MvcContainer/MsOpPrice");
            string gid = Guid.NewGuid().ToString(), carrier = WebSession.Unique("CAR");
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add",
                "data", "{\"GID\":\"" + gid + "\",\"PRICETYPE\":\"1\",\"CARRIER\":\"" + carrier + "\",\"PORTLOAD\":\"QINGDAO\",\"OP\":\"" + Admin + "\",\"PRICEDATE\":\"\",\"VALIDETD\":\"\"}", "body", "[]"));
            // The condition is a raw SQL fragment that the list action appends to its query;
            // pricetype 1 must match the PRICETYPE saved above or the row would not be listed.
            string list = job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "pricetype", "1", "condition", "CARRIER='" + carrier + "'");
            Assert.Contains("\"GID\": \"" + gid + "\"", list);
            Assert.Contains("QINGDAO", list);

            // The edit sends the same GID with PORTLOAD changed, and the read-back from op_price
            // shows the row was updated in place.
            job.Call("Save", "opstatus", "edit", "data", "{\"GID\":\"" + gid + "\",\"PRICETYPE\":\"1\",\"CARRIER\":\"" + carrier + "\",\"PORTLOAD\":\"DALIAN\",\"OP\":\"" + Admin + "\",\"PRICEDATE\":\"\",\"VALIDETD\":\"\"}", "body", "[]");
            Assert.Equal("DALIAN", Convert.ToString(WebSession.Scalar("SELECT PORTLOAD FROM op_price WHERE GID = @p0", gid)));
            // Delete takes a JSON array of rows, here one object holding only the GID.
            job.Call("Delete", "data", "[{\"GID\":\"" + gid + "\"}]");
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_price WHERE GID = @p0", gid)));
        }

        /// <summary>
        /// A tank saved with two inspection rows and one insurance row; the list joins them so each
        /// tank row carries its latest inspection and its insurance number.
        /// </summary>
        [Fact]
        public void TankListShowsTheLatestInspectionAndInsurance()
        {
            var job = new MvcJob("MvcContainer/MsCodeCtnTk");
            string gid = Guid.NewGuid().ToString(), tank = WebSession.Unique("TK");
            // The child rows go in with an empty LINKGID, so the save must link them to the new
            // tank itself for the list to find them.
            string saved = job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + gid + "\",\"CTNNO\":\"" + tank + "\",\"MADEDATE\":\"\"}", "body", "[]",
                "Inspectbody", "[{\"LINKGID\":\"\",\"INSPECTDATE\":\"2026-01-05\",\"DEPOTDATE\":\"\"},{\"LINKGID\":\"\",\"INSPECTDATE\":\"2026-06-05\",\"DEPOTDATE\":\"\"}]",
                "Insurancebody", "[{\"LINKGID\":\"\",\"BSNO\":\"INS-1\",\"BEGINDATE\":\"2026-01-01\",\"ENDDATE\":\"2026-12-31\"}]");
            Assert.Contains("\"Success\": true", saved);
            string list = job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "c.CTNNO='" + tank + "'");
            // totalCount 1 shows the join to two inspections does not duplicate the tank row.
            Assert.Contains("\"totalCount\": 1", list);
            // Only the later of the two inspection dates is asserted, which is what "latest" means
            // here.
            Assert.Contains("2026-06-05", list);
            Assert.Contains("\"INSURANCENO\": \"INS-1\"", list);
            // A second add with a fresh GID but the same CTNNO is refused with the message "罐号重复".
            Assert.Contains("罐号重复", job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + Guid.NewGuid() + "\",\"CTNNO\":\"" + tank + "\",\"MADEDATE\":\"\"}",
                "body", "[]", "Inspectbody", "[]", "Insurancebody", "[]"));
        }

        /// <summary>
        /// A cargo code saved with one inspection code row, whose key is generated by the save and
        /// then used to read the body rows and to delete the cargo.
        /// </summary>
        [Fact]
        public void CargoInfoIsSavedWithItsInspectionCodesUnderTheNewKey()
        {
            var job = new MvcJob("Import/cargoinfo");
            string code = WebSession.Unique("HS");
            string saved = job.Call("Save", "opstatus", "add", "data", "{\"Code\":\"" + code + "\",\"Name\":\"冻牛肉\",\"Tax_Zz\":13}",
                "CIQbody", "[{\"CiqCode\":\"101\",\"CiqName\":\"检疫\"}]", "CIQDELbody", "[]");
            Assert.Contains("\"Success\": true", saved);
            // The new ID is looked up by the unique Code in Import_cargoinfo, because the test
            // needs it for GetBodyList and Delete.
            string id = Convert.ToString(WebSession.Scalar("SELECT ID FROM Import_cargoinfo WHERE Code = @p0", code));
            Assert.Contains("冻牛肉", job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "Code='" + code + "'"));
            string body = job.Call("GetBodyList", "cargoid", id);
            Assert.Contains("\"CiqCode\": \"101\"", body);
            // TotalCount 1 shows exactly the single CIQ row sent in CIQbody was stored under the
            // new ID.
            Assert.Contains("\"TotalCount\": 1", body);

            // Unlike the price screen, this Delete takes a single object carrying both ID and
            // Code, and afterwards no row with that Code is left.
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"ID\":" + id + ",\"Code\":\"" + code + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM Import_cargoinfo WHERE Code = @p0", code)));
        }

        /// <summary>
        /// Two licences share one APPNO; each gets its own id and an SP-prefixed gid, and the list
        /// computes what is left to use from Weight and usedweight.
        /// </summary>
        [Fact]
        public void ImportLicencesAreNumberedKeyedByTimeAndShowWhatCanStillBeUsed()
        {
            var job = new MvcJob("Import/approval");
            string appno = WebSession.Unique("APP");
            string first = job.Call("Save", "opstatus", "add", "data", "{\"APPNO\":\"" + appno + "\",\"Weight\":5000,\"usedweight\":1000}");
            string second = job.Call("Save", "opstatus", "add", "data", "{\"APPNO\":\"" + appno + "\",\"Weight\":800}");
            Assert.Contains("\"Success\": true", first);
            Assert.Contains("\"Success\": true", second);
            // The gid in the save reply is generated with the "SP" prefix, separate from the
            // numeric id.
            Assert.StartsWith("SP", Field(first, "gid"));
            Assert.NotEqual(Field(first, "id"), Field(second, "id"));

            // Filtering on Weight=5000 as well as APPNO picks out the first licence only, since
            // both carry the same APPNO.
            string list = job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "a.APPNO='" + appno + "' and a.Weight=5000");
            Assert.Contains("\"totalCount\": 1", list);
            // canbeused for the first licence is Weight less usedweight: 5000 − 1000 = 4000; the
            // split drops any decimal part the reply carries.
            Assert.Equal("4000", Field(list, "canbeused").Split('.')[0]);
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"id\":\"" + Field(first, "id") + "\"}"));
            // Deleting the first licence by id leaves exactly the second one under the APPNO.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM Import_approval WHERE APPNO = @p0", appno)));
        }

        /// <summary>
        /// A factory with one cargo name row, listed by its returned GID, then deleted with its row
        /// gone from Import_FactoryNo.
        /// </summary>
        [Fact]
        public void FactoriesAreSavedWithTheirCargoNamesAndDeleted()
        {
            var job = new MvcJob("Import/FactoryCargoName");
            string factory = WebSession.Unique("FAC"), cargo = Guid.NewGuid().ToString();
            string saved = job.Call("Save", "opstatus", "add", "data", "{\"FACTORYNO\":\"" + factory + "\",\"REMARK\":\"一厂\"}",
                "CargoNamebody", "[{\"GID\":\"" + cargo + "\",\"ENNAME\":\"BEEF\",\"CNNAME\":\"牛肉\"}]", "CargoNameDelbody", "[]");
            Assert.Contains("\"Success\": true", saved);
            // The factory's GID is taken from the save reply, and both list actions are then
            // filtered by it, the cargo names through FACTORYNOGID.
            string gid = Field(saved, "GID");
            Assert.Contains(factory, job.Call("GetFactoryNoList", "start", "0", "limit", "20", "sort", "", "condition", "GID='" + gid + "'"));
            Assert.Contains("牛肉", job.Call("GetCargoNameList", "start", "0", "limit", "20", "sort", "", "condition", "FACTORYNOGID='" + gid + "'"));

            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"GID\":\"" + gid + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM Import_FactoryNo WHERE GID = @p0", gid)));
        }

        /// <summary>
        /// Posting print data twice for the same report type keeps one row, which the second post
        /// replaces.
        /// </summary>
        [Fact]
        public void PrintDataIsKeptOncePerUserAndReportType()
        {
            var web = WebSession.Admin();
            string type = WebSession.Unique("RPT"), bill = WebSession.Unique("BILL");
            // The first post stores a trivial query under a bill number of OLD, so the second
            // post's values can be told apart from it.
            string first = web.Post("CommMng/Print/GetPrintInfo", new System.Collections.Generic.Dictionary<string, string> {
                { "type", type }, { "sql1", "select 1" }, { "sql2", "" }, { "sql3", "" }, { "sql4", "" }, { "sql5", "" }, { "sql6", "" }, { "billno", "OLD" } });
            string second = web.Post("CommMng/Print/GetPrintInfo", new System.Collections.Generic.Dictionary<string, string> {
                { "type", type }, { "sql1", "select * from op_seae where BSNO='" + bill + "'" }, { "sql2", "" }, { "sql3", "" }, { "sql4", "" }, { "sql5", "" }, { "sql6", "" }, { "billno", bill } });
            Assert.Contains("\"success\": true", first);
            // Param4 is the same in both replies, matching the single row kept per user and type.
            Assert.Equal(Field(first, "Param4"), Field(second, "Param4"));
            // One row for the type after two posts, carrying the second bill's number in
            // DESCRIPTION and its query in SQLSTRING1.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM sys_report_dbsource WHERE TYPE = @p0", type)));
            Assert.Equal(bill, Convert.ToString(WebSession.Scalar("SELECT DESCRIPTION FROM sys_report_dbsource WHERE TYPE = @p0", type)));
            Assert.Contains(bill, Convert.ToString(WebSession.Scalar("SELECT SQLSTRING1 FROM sys_report_dbsource WHERE TYPE = @p0", type)));
        }

        /// <summary>
        /// A contract's prepayment with a settlement on it is listed on the payment screen, and
        /// saving a payment line stores its exchange difference.
        /// </summary>
        [Fact]
        public void PaymentsOfAContractListTheirSettlementAndTakeTheirExchangeDifference()
        {
            var trade = new MvcJob("Import/ImportTrade");
            string seller = WebSession.Unique("PAYSELLER"), fee = Guid.NewGuid().ToString(), settlement = WebSession.Unique("CR");
            string contract = trade.Call("Save", "opstatus", "add", "data", "{\"seller\":\"" + seller + "\",\"buyer\":\"BUYER\",\"HTH\":\"" + seller + "\"}", "CargoBody", "[]", "CargoDelBody", "[]");
            string no = Field(contract, "ContractNo");
            // Three rows are seeded by hand: the fee, the Import_payment line sharing its GID, and
            // a ch_fee_do row that ties the fee to a settlement bill under the contract.
            WebSession.Execute("INSERT INTO ch_fee (GId, BsNo, FeeType, FeeName, CustomerName, Currency, Amount, Settlement) VALUES (@p0, @p1, 2, N'预付款', @p2, 'USD', 1000, 1000)", fee, no, seller);
            WebSession.Execute("INSERT INTO Import_payment (GID, id, AMOUNT, currency, feename, buyer, seller) VALUES (@p0, @p1, 1000, 'USD', N'预付款', 'BUYER', @p2)", fee, "1", seller);
            WebSession.Execute("INSERT INTO ch_fee_do (feeid, BILLNO, CATEGORY, bsno) VALUES (@p0, @p1, 1, @p2)", fee, settlement, no);

            var job = new MvcJob("Import/Payment");
            // The payment list is searched by HTH, which the contract save set to the seller
            // value.
            string list = job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "HTH='" + seller + "'");
            Assert.Contains("\"TotalCount\": 1", list);
            // CR_DR on the listed payment carries the settlement bill number from ch_fee_do.
            Assert.Equal(settlement, Field(list, "CR_DR"));
            // Save takes the changed payment lines keyed by GID; DHF 12.5 sent here is read back
            // from Import_payment.
            Assert.Contains("\"Success\": true", job.Call("Save", "PaymentBody", "[{\"GID\":\"" + fee + "\",\"EXCHANGERATE\":6.9,\"DHF\":12.5,\"CZDATE\":\"2026-03-01\"}]", "PaymentDelBody", "[]"));
            Assert.Equal(12.5m, Convert.ToDecimal(WebSession.Scalar("SELECT DHF FROM Import_payment WHERE GID = @p0", fee)));
        }

        /// <summary>
        /// A document dispatch for a contract's original bill of lading stamps the contract's
        /// receipt row with the dispatch number and a send date.
        /// </summary>
        [Fact]
        public void DocumentsSentForAContractAreRecordedOnItsReceipts()
        {
            var trade = new MvcJob("Import/ImportTrade");
            string hth = WebSession.Unique("HTH"), trancno = WebSession.Unique("SF");
            // Only the ContractNo is kept from the save reply; HTH is unique so the receipt body
            // can be checked against it.
            string no = Field(trade.Call("Save", "opstatus", "add", "data", "{\"seller\":\"S\",\"HTH\":\"" + hth + "\"}", "CargoBody", "[]", "CargoDelBody", "[]"), "ContractNo");

            var job = new MvcJob("Import/ReceiptIO");
            string line = "{\"GID\":\"\",\"IO_GID\":\"\",\"BSNO\":\"" + no + "\",\"ReceiptName\":\"正本提单\",\"NeedType\":\"送单\"}";
            // The line goes in with empty GID and IO_GID, so the save must give it keys and link
            // it to the new dispatch.
            string saved = job.Call("Save", "opstatus", "add", "data", "{\"TRANCNO\":\"" + trancno + "\",\"OP\":\"管理员\",\"CREATETIME\":\"2026-03-01\"}", "Body", "[" + line + "]", "DelBody", "[]");
            Assert.Contains("\"Success\": true", saved);
            // The receipt row is found by contract, receipt type and a non-null SEND_DATE, so the
            // save must have both set the date and written TRANCNO.
            Assert.Equal(trancno, Convert.ToString(WebSession.Scalar("SELECT TRANCNO FROM op_receipt WHERE BSNO = @p0 AND RECEIPTTYPE = N'正本提单' AND SEND_DATE IS NOT NULL", no)));
            // The body list of the dispatch shows CUSTNO, which equals the contract's HTH.
            Assert.Contains("\"CUSTNO\": \"" + hth + "\"", job.Call("GetBodyList", "GID", Field(saved, "GID")));

            // The same line with an empty ReceiptName is refused with "没有指定单据类型".
            Assert.Contains("没有指定单据类型", job.Call("Save", "opstatus", "add", "data", "{\"TRANCNO\":\"X\"}", "Body", "[" + line.Replace("正本提单", "") + "]", "DelBody", "[]"));
            WebSession.Execute("UPDATE Import_main SET receiptremark = N'正本待寄' WHERE ContractNo = @p0", no);
            // GetRemark reads receiptremark from the contract row set just before.
            Assert.Contains("\"Remark\": \"正本待寄\"", job.Call("GetRemark", "BSNO", no));
        }

        /// <summary>
        /// The contract creation screen saves a contract with one cargo row, lists it, edits list
        /// rows in place, and accepts a second contract with the same HTH.
        /// </summary>
        [Fact]
        public void ContractsAreCreatedWithTheirCargoAndListed()
        {
            var job = new MvcJob("Import/create");
            string hth = WebSession.Unique("HTC"), cargo = Guid.NewGuid().ToString();
            // The cargo row reuses one GUID as both id and GID, which lets the test find it in
            // Import_cargo afterwards.
            string saved = job.Call("Save", "opstatus", "add", "data", "{\"seller\":\"S\",\"HTH\":\"" + hth + "\",\"Mainstate\":\"\"}",
                "CargoBody", "[{\"id\":\"" + cargo + "\",\"GID\":\"" + cargo + "\",\"name\":\"牛肉\",\"weight\":\"2000\"}]", "CargoDelBody", "[]");
            Assert.Contains("\"Success\": true", saved);
            string no = Field(saved, "ContractNo");
            // The save writes the new ContractNo onto the cargo row.
            Assert.Equal(no, Convert.ToString(WebSession.Scalar("SELECT ContractNo FROM Import_cargo WHERE id = @p0", cargo)));
            string list = job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "M.ContractNo='" + no + "'");
            Assert.Contains("\"Total\": 1", list);
            // Only the leading digit of weight is asserted, so any number formatting of 2000
            // passes.
            Assert.StartsWith("2", Field(list, "weight"));
            // the list's rows edited in place: the contract's seller and its cargo's name
            Assert.Contains("\"Success\": true", job.Call("SaveList", "data", "[{\"id\":\"" + WebSession.Scalar("SELECT id FROM Import_main WHERE ContractNo = @p0", no)
                + "\",\"ContractNo\":\"" + no + "\",\"seller\":\"S2\",\"HTH\":\"" + hth + "\",\"cgid\":\"" + cargo + "\",\"name\":\"羊肉\"}]"));
            // SaveList changed the contract's seller and, through cgid, its cargo row's name.
            Assert.Equal("S2", Convert.ToString(WebSession.Scalar("SELECT seller FROM Import_main WHERE ContractNo = @p0", no)));
            Assert.Equal("羊肉", Convert.ToString(WebSession.Scalar("SELECT name FROM Import_cargo WHERE id = @p0", cargo)));
            // A second add with the same HTH still succeeds.
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add", "data", "{\"seller\":\"S\",\"HTH\":\"" + hth + "\"}", "CargoBody", "[]", "CargoDelBody", "[]"));
        }

        /// <summary>
        /// A licence assigned to a contract's cargo for 1500 shows as selected on the licence,
        /// reduces what can still be used, and appears on the contract's state and the cargo's used
        /// total.
        /// </summary>
        [Fact]
        public void ALicenceGivenToAContractsCargoCountsAsSelected()
        {
            var licences = new MvcJob("Import/approval");
            string appno = WebSession.Unique("APU");
            // The licence's numeric id becomes app_id on the assignment row.
            string app = Field(licences.Call("Save", "opstatus", "add", "data", "{\"APPNO\":\"" + appno + "\",\"Weight\":5000}"), "id");

            var job = new MvcJob("Import/UseApproval");
            string cargo = Guid.NewGuid().ToString(), state = Guid.NewGuid().ToString();
            // One save carries the contract, its cargo row and the assignment row that links
            // licence app_id to cargo id with weight 1500.
            string saved = job.Call("Save", "opstatus", "add", "data", "{\"seller\":\"S\",\"HTH\":\"" + appno + "\"}",
                "Receiptbody", "[]", "Receiptdelbody", "[]",
                "AppstateBody", "[{\"id\":\"" + state + "\",\"app_id\":\"" + app + "\",\"cargo_id\":\"" + cargo + "\",\"weight\":1500}]", "AppstateDelBody", "[]",
                "CargoBody", "[{\"id\":\"" + cargo + "\",\"GID\":\"" + cargo + "\",\"name\":\"牛肉\",\"weight\":\"1500\"}]", "CargoDelBody", "[]");
            Assert.Contains("\"Success\": true", saved);
            // The assignment row gets the new contract's number.
            Assert.Equal(Field(saved, "ContractNo"), Convert.ToString(WebSession.Scalar("SELECT ContractNo FROM Import_Appstate WHERE id = @p0", state)));

            string list = licences.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "a.APPNO='" + appno + "'");
            // selected sums the assignments of the licence (1500), and canbeused is Weight less
            // that: 5000 − 1500 = 3500.
            Assert.Equal("1500", Field(list, "selected").Split('.')[0]);
            Assert.Equal("3500", Field(list, "canbeused").Split('.')[0]);
            // GetUsing lists the contracts that draw on a licence, filtered here by app_id.
            Assert.Contains(Field(saved, "ContractNo"), licences.Call("GetUsing", "start", "0", "limit", "20", "sort", "", "condition", "st.app_id='" + app + "'"));
            // GetHTState gives one row for the contract, naming the licence's APPNO and the 1500
            // used under it.
            string state2 = job.Call("GetHTState", "contractno", Field(saved, "ContractNo"));
            Assert.Contains("\"totalcount\": 1", state2);
            Assert.Equal(appno, Field(state2, "APPNO"));
            Assert.Equal("1500", Field(state2, "USEDWEIGHT").Split('.')[0]);
            // Getused sums assignments per cargo: 1500 for this cargo, 0 for a GUID with none.
            Assert.Equal("1500", Field(job.Call("Getused", "cargo_id", cargo), "Count").Split('.')[0]);
            Assert.Equal("0", Field(job.Call("Getused", "cargo_id", Guid.NewGuid().ToString()), "Count").Split('.')[0]);
            // Only the cargo gets cargoinfo_id 7 and cargociq_id 8 here, and Match is 0 while the
            // licence's pair differs.
            WebSession.Execute("UPDATE Import_cargo SET cargoinfo_id = 7, cargociq_id = 8 WHERE id = @p0", cargo);
            Assert.Equal("0", Field(job.Call("GetAppCargo", "app_id", app, "cargo_id", cargo), "Match"));
            // With the same pair on the licence, Match turns to 1.
            WebSession.Execute("UPDATE Import_approval SET cargoinfo_id = 7, cargociq_id = 8 WHERE id = @p0", app);
            Assert.Equal("1", Field(job.Call("GetAppCargo", "app_id", app, "cargo_id", cargo), "Match"));
        }

        /// <summary>
        /// Saving a container card for a tank in transit sets the tank to "可用", and the status
        /// report then lists the tank with its destination port and CANUSEYARDCTN of 1.
        /// </summary>
        [Fact]
        public void AContainerCardReturnedToTheYardFreesTheTankForTheStatusReport()
        {
            var tanks = new MvcJob("MvcContainer/MsCodeCtnTk");
            string tank = WebSession.Unique("TKC"), gid = Guid.NewGuid().ToString(), bsno = WebSession.Unique("BC");
            // The tank starts with CTNSTATUS "在途", so the later read of "可用" can only come from
            // the card save.
            tanks.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + Guid.NewGuid() + "\",\"CTNNO\":\"" + tank + "\",\"MADEDATE\":\"\",\"CTNSTATUS\":\"在途\"}",
                "body", "[]", "Inspectbody", "[]", "Insurancebody", "[]");

            var job = new MvcJob("MvcContainer/MsOpCtnBsCard");
            // Every call makes a new card GID for the same tank; only BSNO, ETD and ETA vary, with
            // the arrival and return times in data2.
            Func<string, string, string, string> save = (no, etd, eta) => job.Call("Save", "opstatus", "add",
                "data", "{\"GID\":\"" + Guid.NewGuid() + "\",\"BSNO\":\"" + no + "\",\"CTNNO\":\"" + tank + "\",\"OP\":\"管理员\",\"ETD\":\"" + etd + "\",\"ETA\":\"" + eta + "\"}",
                "data2", "{\"DESTPORT\":\"HAMBURG\",\"ARRIVALDATE\":\"2026-01-20\",\"DEST_CNT_TIME\":\"2026-01-22\",\"DEST_RTCNT_TIME\":\"2026-01-25\"}",
                "data3", "{\"CURSTATOIN\":\"\"}", "data4", "{\"REMARKS\":\"\"}");
            // The refused saves run first, so the one that succeeds is the only card and the
            // duplicate check after it has exactly one match.
            Assert.Contains("到港日期不能小于开船日期", save(bsno, "2026-01-21", "2026-01-20"));
            Assert.Contains("业务编号不能为空", save("", "2026-01-01", "2026-01-20"));
            Assert.Contains("\"Success\": true", save(bsno, "2026-01-01", "2026-01-20"));
            // Reusing the saved BSNO is refused with "业务编号重复".
            Assert.Contains("业务编号重复", save(bsno, "2026-01-01", "2026-01-20"));
            // the card keeps who entered it and for which company
            Assert.Equal("U0000000-0000-0000-0000-000000000001|C0000000-0000-0000-0000-000000000001",
                WebSession.Scalar("SELECT INPUTBY + '|' + COMPANYID FROM op_ctnbscard WHERE BSNO = @p0", bsno));

            // The card list is filtered on b.BSNO and also needs an empty pricetype field.
            Assert.Contains("\"totalcount\": 1", job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "b.BSNO='" + bsno + "'", "pricetype", ""));
            Assert.Equal("可用", Convert.ToString(WebSession.Scalar("SELECT CTNSTATUS FROM code_ctntk WHERE CTNNO = @p0", tank)));
            string report = job.Call("GetRptCtnStatusData", "start", "0", "limit", "20", "sort", "", "condition", "CTNNO='" + tank + "'");
            Assert.Contains("\"DESTPORT\": \"HAMBURG\"", report);
            Assert.Contains("\"CANUSEYARDCTN\": 1", report);
        }

        /// <summary>
        /// A release application saved from the sales screen gets an FX-prefixed number, is
        /// submitted for the goods audit, passes it, and shows that status in the list.
        /// </summary>
        [Fact]
        public void AContainerReleaseApplicationIsNumberedSubmittedAndPassesTheGoodsAudit()
        {
            var web = new WebSession();
            // A fresh session logs in by user name and password; the page it returns has to
            // contain the SalesIndex link before the screen is opened.
            Assert.Contains("/MvcContainer/MsOpCtnApply/SalesIndex", web.LogIn("DEMO", "admin", "123456"));
            Assert.Contains("<form", web.Get("MvcContainer/MsOpCtnApply/SalesIndex"));
            // Pairs fields into a form and posts to the application controller; a trailing
            // unpaired field is dropped, and a repeated name keeps its last value.
            string Call(string action, params string[] fields)
            {
                var form = new System.Collections.Generic.Dictionary<string, string>();
                for (int i = 0; i + 1 < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
                return web.Post("MvcContainer/MsOpCtnApply/" + action, form);
            }
            string gid = Guid.NewGuid().ToString(), customer = WebSession.Unique("CUST");
            // The number is not sent, so the save must generate it.
            string saved = Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + gid + "\",\"CUSTOMERNAME\":\"" + customer + "\",\"PLANCTNDATE\":\"\",\"OP\":\"管理员\"}", "body", "[]");
            Assert.Contains("\"Success\": true", saved);
            Assert.StartsWith("FX", Field(saved, "BSNO"));

            // Submitting by GID sets AUDITSTATUS to "提交审核" on the op_ctnapply row.
            Assert.Contains("\"Success\": true", Call("SubmitGoodsAudit", "bill", gid));
            Assert.Equal("提交审核", Convert.ToString(WebSession.Scalar("SELECT AUDITSTATUS FROM op_ctnapply WHERE GID = @p0", gid)));
            // The pass call takes the application in data and the goods details in data2.
            Assert.Contains("\"Success\": true", Call("AuditGoodsPass", "data", "{\"GID\":\"" + gid + "\"}", "data2", "{\"ISGOODSNAMESAME\":true,\"PRODUCTGOODSNAME\":\"PX\"}"));
            string list = Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "b.CUSTOMERNAME='" + customer + "'", "pricetype", "");
            Assert.Contains("\"totalCount\": 1", list);
            Assert.Contains("适货审核通过", list);
        }

        /// <summary>
        /// A user's grid columns are stored sorted by DATAORDER, and a new save replaces the whole
        /// set for that user and form.
        /// </summary>
        [Fact]
        public void AUsersGridColumnsAreSavedInOrderAndReplacedAsAWhole()
        {
            var job = new MvcJob("Import/GridPanelShow");
            string form = WebSession.Unique("FORM");
            // HTH comes first in the array but carries DATAORDER 2, so the order read back shows
            // whether the list sorts by DATAORDER.
            string columns = "[{\"DATAORDER\":2,\"dataIndex\":\"HTH\",\"header\":\"合同号\",\"width\":100,\"hidden\":false,\"sortable\":true},"
                + "{\"DATAORDER\":1,\"dataIndex\":\"seller\",\"header\":\"卖方\",\"width\":80,\"hidden\":true,\"sortable\":false}]";
            string saved = job.Call("Save", "GridPanelBody", columns, "USERID", Admin, "FORMNAME", form);
            Assert.Contains("\"Success\": true", saved);
            string list = job.Call("GetDataList", "USERID", Admin, "FORMNAME", form);
            Assert.Contains("\"TotalCount\": 2", list);
            // seller appears before HTH in the list because of its DATAORDER 1.
            Assert.True(list.IndexOf("seller") < list.IndexOf("HTH"));

            job.Call("Save", "GridPanelBody", "[{\"DATAORDER\":1,\"dataIndex\":\"buyer\",\"header\":\"买方\",\"width\":90,\"hidden\":false,\"sortable\":true}]", "USERID", Admin, "FORMNAME", form);
            // After saving one column, one row remains for this user and form: the earlier two
            // were removed, not added to.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM IMPORT_TableCustomize WHERE USERID = @p0 AND FORMNAME = @p1", Admin, form)));
        }

        /// <summary>
        /// Pricing a cargo at the port stores its amounts on the cargo row and books the prepayment
        /// as a fee under the contract.
        /// </summary>
        [Fact]
        public void PricingACargoAtThePortComputesItsAmountsAndBooksThePrepayment()
        {
            var trade = new MvcJob("Import/ImportTrade");
            string cargo = Guid.NewGuid().ToString(), seller = WebSession.Unique("PSELL");
            // The cargo row starts with weight 100 and price 4 and with zero discount and
            // prepayment.
            string no = Field(trade.Call("Save", "opstatus", "add", "data", "{\"seller\":\"" + seller + "\",\"buyer\":\"PBUY\"}",
                "CargoBody", "[{\"id\":\"" + cargo + "\",\"GID\":\"" + cargo + "\",\"name\":\"牛肉\",\"unit\":\"1\",\"baolv\":\"1\",\"weight\":\"100\",\"price\":\"4\",\"price_agio\":\"0\",\"prepayments\":\"0\"}]",
                "CargoDelBody", "[]"), "ContractNo");

            var job = new MvcJob("Import/PortOperate");
            // Port pricing gets price, discount, price limit, weight, box count, two exchange
            // rates and a prepay share of 30, with the cargo row keyed by cgid.
            Assert.Contains("\"Success\": true", job.Call("SetPrice", "_price", "4", "_price_agio", "0", "_price_limit", "5", "_weight", "100", "_BoxCount", "1",
                "_Exchangerate", "7", "_Exchangerate_Customs", "7", "_PreProportion", "30", "CargoBody", "[{\"cgid\":\"" + cargo + "\",\"weight\":\"100\"}]"));
            // The stored figures match weight × price (100 × 4 = 400), weight × price limit (100 ×
            // 5 = 500) and 30 percent of 400 (120) as a 预付款 cost fee for the seller.
            Assert.Equal(400m, Convert.ToDecimal(WebSession.Scalar("SELECT Amount FROM Import_cargo WHERE id = @p0", cargo)));
            Assert.Equal(500m, Convert.ToDecimal(WebSession.Scalar("SELECT tax_Amount FROM Import_cargo WHERE id = @p0", cargo)));
            Assert.Equal(120m, Convert.ToDecimal(WebSession.Scalar("SELECT Amount FROM ch_fee WHERE BsNo = @p0 AND FeeName = N'预付款' AND FeeType = 2 AND CustomerName = @p1", no, seller)));
        }

        /// <summary>
        /// A bill submitted to a one-step 借款 workflow shows that step and its state, and a reset
        /// removes its workflow_using rows.
        /// </summary>
        [Fact]
        public void ABillsWorkflowShowsItsStepsAndStateAndIsReset()
        {
            var web = WebSession.Admin();
            // A random TYPENO keeps the new workflow type apart from any other.
            int type = new Random().Next(1000, 1000000000);
            string flow = Guid.NewGuid().ToString(), bill = Guid.NewGuid().ToString();
            // Earlier JieKuanAudit types are deleted so the name finds only the type inserted
            // next.
            WebSession.Execute("DELETE FROM workflow_type WHERE NAME = 'JieKuanAudit'");
            WebSession.Execute("INSERT INTO workflow_type (GID, NAME, DESCRIPTION, TYPENO) VALUES (@p0, 'JieKuanAudit', N'借款审核', @p1)", Guid.NewGuid().ToString(), type);
            WebSession.Execute("INSERT INTO workflow (GID, NAME, DESCRIPTION, TYPE, ISDEFAULT) VALUES (@p0, N'借款', N'借款流程', @p1, 1)", flow, type);
            // One step k1 with Admin as auditor and ISLAST 1, so the flow ends after it.
            WebSession.Execute("INSERT INTO workflow_step (GID, NAME, STEPNO, GROUPID, AUDITOR, NEXTGROUP, ISLAST, WORKFLOWID, DESCRIPTION, TASKURL) VALUES (@p0, 'k1', 1, 1, @p1, '0', 1, @p2, N'部门', '/OA/Jiekuan2/Index')", Guid.NewGuid().ToString(), Admin, flow);
            // The submit sends a new bill GID, which the workflow calls below then use as BSNO.
            Assert.Contains("提交审核成功", web.Post("OA/Jiekuan2/SubmitAuditNew", new System.Collections.Generic.Dictionary<string, string> { { "JieKuan2List", "[{\"GID\":\"" + bill + "\",\"JKTYPE\":\"1\"}]" } }));

            string Call(string action, params string[] fields)
            {
                var form = new System.Collections.Generic.Dictionary<string, string>();
                for (int i = 0; i + 1 < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
                return web.Post("CommMng/WorkFlow/" + action, form);
            }
            string steps = Call("GetWorkFlowStep", "WorkFlowName", "JieKuanAudit");
            // Spaces are removed before matching, because this controller's JSON spacing need not
            // match the other screens'.
            Assert.Contains("\"success\":true", steps.Replace(" ", ""));
            Assert.Contains("\"NAME\":\"k1\"", steps.Replace(" ", ""));
            Assert.Contains("\"success\":true", Call("GetBSNOWorkFlowState", "WORKFLOWID", flow, "BSNO", bill).Replace(" ", ""));
            Assert.Contains("\"success\":true", Call("WrokFlowReset", "WorkFlowName", "JieKuanAudit", "BSNO", bill, "USERID", Admin).Replace(" ", ""));
            // After WrokFlowReset no workflow_using row is left for the bill.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM workflow_using WHERE BSNO = @p0", bill)));
        }

        /// <summary>
        /// The shared pickers list the values of an enum type, optionally filtered, and report per
        /// right name whether the user holds it.
        /// </summary>
        [Fact]
        public void TheSharedPickersListEnumValuesAndTheUsersOperateRights()
        {
            var web = WebSession.Admin();
            string Call(string action, params string[] fields)
            {
                var form = new System.Collections.Generic.Dictionary<string, string>();
                for (int i = 0; i + 1 < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
                // Spaces are stripped from each reply, so the asserts match compact JSON.
                return web.Post("CommMng/PubSys/" + action, form).Replace(" ", "");
            }
            string units = Call("GetEnumValueList", "enumTypeId", "11");
            Assert.Contains("\"success\":true", units);
            Assert.Contains("公斤", units);
            Assert.Contains("磅", units);
            // The condition keeps only enum value 2, so 公斤 drops out and 磅 stays.
            string pound = Call("GetEnumValueListByCondition", "enumTypeId", "11", "sCondition", "EnumValueID='2'");
            Assert.DoesNotContain("公斤", pound);
            Assert.Contains("磅", pound);
            // A condition matching no value makes the reply report success false.
            Assert.Contains("\"success\":false", Call("GetEnumValueListByCondition", "enumTypeId", "11", "sCondition", "EnumValueID='9'"));

            // The right names are joined by semicolons; a name that does not exist comes back with
            // HasRight false.
            string rights = Call("GetUserRightRange", "rangeValues", "modOpCtnApply;modNoSuchRight");
            Assert.Contains("\"RightName\":\"modOpCtnApply\",\"HasRight\":true", rights);
            Assert.Contains("\"RightName\":\"modNoSuchRight\",\"HasRight\":false", rights);
        }

        /// <summary>
        /// Fee audits move a fee only from the status the action requires, refuse a fee without
        /// amounts, and refuse to reject or withdraw a fee that has a ch_fee_do row of category 5.
        /// </summary>
        [Fact]
        public void ImportFeesAreSubmittedAndAuditedOnlyFromTheRightStatus()
        {
            var web = WebSession.Admin();
            string bsno = WebSession.Unique("XXHFEE"), fee = Guid.NewGuid().ToString(), blank = Guid.NewGuid().ToString();
            // Two fees under one bill: one with amount 300 and quantity 1, the other with zero
            // amount, price and quantity.
            WebSession.Execute("INSERT INTO ch_fee (GId, BsNo, FeeStatus, FeeType, FeeName, CustomerName, Currency, ExChangerate, Amount, UnitPrice, Quantity, Commissionrate, Settlement, OrderAmount, OrderInvoice, AuditStatus) VALUES (@p0, @p1, 1, 1, N'代理费', 'CUST', 'RMB', 1, 300, 300, 1, 0, 0, 0, 0, 0)", fee, bsno);
            WebSession.Execute("INSERT INTO ch_fee (GId, BsNo, FeeStatus, FeeType, FeeName, CustomerName, Currency, ExChangerate, Amount, UnitPrice, Quantity, Commissionrate, Settlement, OrderAmount, OrderInvoice, AuditStatus) VALUES (@p0, @p1, 1, 1, N'代理费', 'CUST', 'RMB', 1, 0, 0, 0, 0, 0, 0, 0, 0)", blank, bsno);
            // Posts one fee as it stands, with its claimed starting FeeStatus, to move it to
            // newStatus for Admin.
            string Audit(int status, string gid, int from, decimal amount) => web.Post("Import/MsChFee/Audit", new System.Collections.Generic.Dictionary<string, string> {
                { "newStatus", status.ToString() }, { "USERID", Admin }, { "CanDo", "True" },
                { "list", "[{\"GId\":\"" + gid + "\",\"BsNo\":\"" + bsno + "\",\"FeeStatus\":" + from + ",\"FeeType\":1,\"FeeName\":\"代理费\",\"CustomerName\":\"CUST\",\"Currency\":\"RMB\",\"ExChangerate\":1,\"Amount\":" + amount + "}]" } });

            // Moving to 0 from 1 is refused with the message that names "提交审核" as the required
            // state.
            Assert.Contains("只有在‘提交审核’状态下才能进行 审核通过 操作", Audit(0, fee, 1, 300));
            // The zero-amount fee cannot go to 2, refused with "都必须填写".
            Assert.Contains("都必须填写", Audit(2, blank, 1, 0));
            Assert.Contains("\"success\": true", Audit(2, fee, 1, 300));
            // From 2 the move to 0 succeeds, and the database row reads 0 afterwards.
            Assert.Contains("\"success\": true", Audit(0, fee, 2, 300));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT FeeStatus FROM ch_fee WHERE GId = @p0", fee)));
            // The audit list holds the audited fee but not the blank one, while the _ALL list
            // returns both rows.
            string audited = web.Post("Import/MsChFee/GetAuditDataList", new System.Collections.Generic.Dictionary<string, string> { { "billno", bsno }, { "sort", "" } });
            Assert.Contains(fee, audited);
            Assert.DoesNotContain(blank, audited);
            string all = web.Post("Import/MsChFee/GetAuditDataList_ALL", new System.Collections.Generic.Dictionary<string, string> { { "billno", bsno }, { "sort", "" } });
            Assert.Contains("\"totalCount\": 2", all);
            Assert.Contains(blank, all);

            // A category 5 ch_fee_do row on the fee makes the status 6 request fail with
            // "不允许驳回或撤回".
            WebSession.Execute("INSERT INTO ch_fee_do (feeid, BILLNO, CATEGORY, bsno) VALUES (@p0, 'AD1', 5, @p1)", fee, bsno);
            Assert.Contains("不允许驳回或撤回", Audit(6, fee, 0, 300));
        }
            /// <summary>
            /// The company id sent as COMPANYID on advance payments; the card test above reads the
            /// same value back from COMPANYID.
            /// </summary>
            const string Company = "C0000000-0000-0000-0000-000000000001";

        /// <summary>
        /// Pairs the fields into a form and posts to any path on the given session; a trailing
        /// unpaired field is dropped.
        /// </summary>
        static string Post(WebSession web, string path, params string[] fields)
        {
            var form = new System.Collections.Generic.Dictionary<string, string>();
            for (int i = 0; i + 1 < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
            return web.Post(path, form);
        }

        /// <summary>A trade contract entered on the import contract screen; its number.</summary>
        static string NewContract(WebSession web, string seller, string cargo = "[]")
        {
            // HTH is set to the seller as well, so screens searched by HTH find the contract
            // through the seller value.
            string saved = Post(web, "Import/ImportTrade/Save", "opstatus", "add", "data", "{\"seller\":\"" + seller + "\",\"buyer\":\"BUYER\",\"HTH\":\"" + seller + "\"}",
                "CargoBody", cargo, "CargoDelBody", "[]");
            Assert.Contains("\"Success\": true", saved);
            return Field(saved, "ContractNo");
        }

        static void Fee(string gid, string bsno, int type, string name, string customer, string currency, decimal amount, int status, decimal rate = 1)
        {
            WebSession.Execute("INSERT INTO ch_fee (GId, BsNo, FeeType, FeeName, CustomerName, Currency, ExChangerate, Amount, UnitPrice, Quantity, FeeStatus, Settlement) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p7, 1, @p8, 0)",
                gid, bsno, type, name, customer, currency, rate, amount, status);
        }

        /// <summary>The accounting design (ParameterSet/CwDesignSet, from the menu): the accounts that vouchers book to.</summary>
        static void AccountingDesign()
        {
            // A session of its own logs in; the page it returns has to contain CwDesignSet.aspx
            // before the design is posted.
            var web = new WebSession();
            Assert.Contains("ParameterSet/CwDesignSet.aspx", web.LogIn("DEMO", "admin", "123456"));
            string page = web.Get("ParameterSet/CwDesignSet.aspx");
            // The design sets the receivable, payable, debit, credit and income account codes; the
            // voucher tests later look for 1122, 2202 and 6601 on the voucher lines.
            var fields = new System.Collections.Generic.Dictionary<string, string> { { "rblFSOFTCODE", "2" }, { "tbTVW", "记" }, { "tbAFFIXNO", "1" }, { "rblAMCODE", "2" },
                { "tbAR", "1122" }, { "tbARFC", "112201" }, { "tbAP", "2202" }, { "tbAPFC", "220201" }, { "tbMBINCOME", "6601" },
                { "tbDR", "1122" }, { "tbDRFC", "112201" }, { "tbCR", "2202" }, { "tbCRFC", "220201" }, { "ibEnter.x", "1" }, { "ibEnter.y", "1" } };
            // PostBack sends the form with the page's state fields; ibEnter.x and ibEnter.y stand
            // for a click on the image button, and "操作成功" confirms the save.
            Assert.Contains("操作成功", web.PostBack("ParameterSet/CwDesignSet.aspx", page, "", fields));
        }

        /// <summary>
        /// An advance receipt gets a YF number and its full amount as remainder, lists the
        /// settlement drawn from it, and books a voucher only once the bank has an account.
        /// </summary>
        [Fact]
        public void AdvanceReceiptsAreNumberedListedAndBookedToAVoucherOnceTheBankHasAnAccount()
        {
            // Runs first so the voucher has its accounting design.
            AccountingDesign();
            var job = new MvcJob("Import/CWAdvancePayment");
            string customer = WebSession.Unique("ADV"), bank = WebSession.Unique("1002", 10);
            // The customer's client row gives FARCODE FAR1, which the voucher later puts on the
            // credit line.
            WebSession.Execute("INSERT INTO info_client (GID, SHORTNAME, FARCODE, FAPCODE) VALUES (@p0, @p1, 'FAR1', 'FAP1')", Guid.NewGuid().ToString(), customer);
            string saved = job.Call("Save", "opstatus", "add", "data", "{\"FEETYPE\":\"1\",\"CUSTOMERNAME\":\"" + customer + "\",\"CURRENCY\":\"RMB\",\"AMOUNT\":\"1000\",\"EXCHANGERATE\":\"1\",\"CREATEUSER\":\"" + Admin + "\",\"COMPANYID\":\"" + Company + "\",\"BANKACCID\":\"" + bank + "\"}");
            Assert.Contains("\"Success\": true", saved);
            string billno = Field(saved, "BILLNO");
            Assert.StartsWith("YF", billno);
            // Nothing has been settled yet, so REMAIN equals AMOUNT: "1000.00".
            Assert.Equal("1000.00", Field(saved, "REMAIN"));
            Assert.Contains("\"totalCount\": 1", job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "ap.CUSTOMERNAME='" + customer + "'"));
            Assert.Contains(customer, job.Call("GetData", "handle", "edit", "condition", "ap.BILLNO='" + billno + "'"));

            // a settlement that took part of it is listed under it
            WebSession.Execute("INSERT INTO ch_fee_advance_payment_detail (GID, LINKGID, BILLNO, SETTLEBILLNO, FEETYPE, CUSTOMERNAME, CURRENCY, DOAMOUNT, SETTLEUSER) VALUES (@p0, @p1, @p1, 'ST-K1', '1', @p2, 'RMB', 300, @p3)",
                Guid.NewGuid().ToString(), billno, customer, Admin);
            // GetBodyList takes the bill number as its condition and returns the seeded settlement
            // with its user id shown as the user's name.
            string body = job.Call("GetBodyList", "condition", billno);
            Assert.Contains("\"SETTLEBILLNO\": \"ST-K1\"", body);
            Assert.Contains("\"SETTLEUSERREF\": \"管理员\"", body);

            Func<string> voucher = () => job.Call("CreateVoucher", "VoucherDate", "2026-03-01", "UsdExrate", "7", "User", Admin, "useRate", "1",
                "data", "{\"BILLNO\":\"" + billno + "\",\"FEETYPE\":\"1\",\"CURRENCY\":\"RMB\",\"AMOUNT\":\"1000\",\"EXCHANGERATE\":\"1\",\"BANKACCID\":\"" + bank + "\",\"CUSTOMERNAME\":\"" + customer + "\"}");
            // Until cw_accitems holds the bank id the voucher is refused with "银行没有对应的财务科目", and
            // no voucher line is written for the bill.
            Assert.Contains("银行没有对应的财务科目", voucher());
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM cw_vouitems WHERE BLNO = @p0", billno)));
            WebSession.Execute("INSERT INTO cw_accitems (GID, ACCID, ACCNAME, DC, DETAILED, ISFCY, ISDEPTACC, ISEMPLACC, ISCORPACC, ISITEMACC) VALUES (@p0, @p1, N'银行存款', N'借', 1, 0, 0, 0, 0, 0)", Guid.NewGuid().ToString(), bank);
            Assert.Contains("\"Success\": true", voucher());
            // ISVOU 1 and a voucher number marked on the receipt show it was booked; the number
            // starts with the voucher date's year and month.
            string vouno = Convert.ToString(WebSession.Scalar("SELECT VOUCHERNO FROM ch_fee_advance_payment WHERE BILLNO = @p0 AND ISVOU = 1", billno));
            Assert.StartsWith("202603", vouno);
            // The bank account is debited 1000 and the credit of 1000 carries the customer's FAR1
            // code.
            Assert.Equal(1000m, Convert.ToDecimal(WebSession.Scalar("SELECT AMTDR FROM cw_vouitems WHERE BLNO = @p0 AND ACCID = @p1", billno, bank)));
            Assert.Equal("FAR1", Convert.ToString(WebSession.Scalar("SELECT CORPID FROM cw_vouitems WHERE BLNO = @p0 AND AMTCR = 1000", billno)));

            // Delete takes GID and BILLNO, both the bill number here, and afterwards the
            // customer's search finds nothing.
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"GID\":\"" + billno + "\",\"BILLNO\":\"" + billno + "\"}", "USERID", Admin));
            Assert.Contains("\"totalCount\": 0", job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "ap.CUSTOMERNAME='" + customer + "'"));
        }

        /// <summary>
        /// An import advance payment shows how much sales have taken of it; editing the amount
        /// changes the remainder, and deleting it removes its uses.
        /// </summary>
        [Fact]
        public void ImportAdvancePaymentsShowWhatSalesHaveNotTakenAndDropTheirUsesWhenDeleted()
        {
            var job = new MvcJob("Import/ImportAdvancePayment");
            string customer = WebSession.Unique("IADV");
            string saved = job.Call("Save", "opstatus", "add", "data", "{\"FEETYPE\":\"1\",\"CUSTOMERNAME\":\"" + customer + "\",\"CURRENCY\":\"USD\",\"AMOUNT\":\"500\",\"EXCHANGERATE\":\"7\",\"CREATEUSER\":\"" + Admin + "\",\"COMPANYID\":\"" + Company + "\"}");
            Assert.Contains("\"Success\": true", saved);
            string billno = Field(saved, "BILLNO");
            string condition = "ap.CUSTOMERNAME='" + customer + "'";
            // With no sale taking from it, UnRKAMOUNT is the full 500.
            Assert.Equal("500.00", Field(job.Call("GetDataList_Import", "start", "0", "limit", "20", "sort", "", "condition", condition), "UnRKAMOUNT"));

            // a sale takes 120 of it
            WebSession.Execute("INSERT INTO SalesAdvancePay_state (GID, AD_BILLNO, DoAmount) VALUES (@p0, @p1, 120)", Guid.NewGuid().ToString(), billno);
            // After a SalesAdvancePay_state row of 120: RKAMOUNT 120 and UnRKAMOUNT 500 − 120 =
            // 380.
            string list = job.Call("GetDataList_Import", "start", "0", "limit", "20", "sort", "", "condition", condition);
            Assert.Equal("120", Field(list, "RKAMOUNT").Split('.')[0]);
            Assert.Equal("380", Field(list, "UnRKAMOUNT").Split('.')[0]);
            // The edit raises AMOUNT to 600, so the remainder becomes 600 − 120 = 480.
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "edit", "data", "{\"GID\":\"" + billno + "\",\"LINKGID\":\"" + billno + "\",\"BILLNO\":\"" + billno + "\",\"FEETYPE\":\"1\",\"CUSTOMERNAME\":\"" + customer + "\",\"CURRENCY\":\"USD\",\"AMOUNT\":\"600\",\"EXCHANGERATE\":\"7\",\"REMARK\":\"加收\"}"));
            Assert.Equal("480", Field(job.Call("GetDataList_Import", "start", "0", "limit", "20", "sort", "", "condition", condition), "UnRKAMOUNT").Split('.')[0]);

            // Delete removes both the payment and its SalesAdvancePay_state rows.
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"GID\":\"" + billno + "\",\"BILLNO\":\"" + billno + "\"}", "USERID", Admin));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM SalesAdvancePay_state WHERE AD_BILLNO = @p0", billno)));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee_advance_payment WHERE BILLNO = @p0", billno)));
        }

        /// <summary>
        /// A search with an or of two customers must still leave out a bill marked deleted.
        /// </summary>
        [Fact]
        public void AnAdvancePaymentSearchForTwoCustomersListsNoDeletedBill()
        {
            var job = new MvcJob("Import/ImportAdvancePayment");
            string kept = WebSession.Unique("IADK"), deleted = WebSession.Unique("IADD");
            foreach (string customer in new[] { kept, deleted })
                Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add", "data", "{\"FEETYPE\":\"1\",\"CUSTOMERNAME\":\"" + customer + "\",\"CURRENCY\":\"RMB\",\"AMOUNT\":\"100\",\"EXCHANGERATE\":\"1\",\"CREATEUSER\":\"" + Admin + "\",\"COMPANYID\":\"" + Company + "\"}"));
            // The second bill is marked deleted directly in the table.
            WebSession.Execute("UPDATE ch_fee_advance_payment SET ISDELETE = 1 WHERE CUSTOMERNAME = @p0", deleted);

            // The or condition only passes if the deleted-row filter applies to both branches; the
            // assert of one row checks exactly that.
            string list = job.Call("GetDataList_Import", "start", "0", "limit", "20", "sort", "", "condition", "ap.CUSTOMERNAME='" + kept + "' or ap.CUSTOMERNAME='" + deleted + "'");
            Assert.Contains("\"totalCount\": 1", list);
            Assert.Contains(kept, list);
            Assert.DoesNotContain(deleted, list);
        }

        /// <summary>
        /// The finance review lists a contract with its cargo and its 付汇 profit, corrects a fee,
        /// and shows the settlements on its fees.
        /// </summary>
        [Fact]
        public void TheFinanceReviewListsAContractsCargoAndProfitByGroupAndCorrectsItsFees()
        {
            var job = new MvcJob("Import/CWAudit");
            string seller = WebSession.Unique("CWA"), cargo = Guid.NewGuid().ToString(), group = WebSession.Unique("FHG"), feeName = WebSession.Unique("汇费");
            string no = NewContract(job.Web, seller, "[{\"id\":\"" + cargo + "\",\"GID\":\"" + cargo + "\",\"name\":\"冻羊肉\",\"weight\":\"2500\"}]");
            // The fee name falls in a new group, and code_PROFIT puts that group under 付汇, so both
            // fees count toward FHPROFIT.
            WebSession.Execute("INSERT INTO code_fee (GID, NAME, FEEGROUP) VALUES (@p0, @p1, @p2)", Guid.NewGuid().ToString(), feeName, group);
            WebSession.Execute("INSERT INTO code_PROFIT (FEEGROUP, feename) VALUES (N'付汇', @p0)", group);
            string income = Guid.NewGuid().ToString(), cost = Guid.NewGuid().ToString();
            // Income 500 RMB; cost 10 USD at rate 7 = 70; a third cost of 900 at status 6 that the
            // figures below leave out.
            Fee(income, no, 1, feeName, seller, "RMB", 500, 0);
            Fee(cost, no, 2, feeName, seller, "USD", 10, 1, 7);
            Fee(Guid.NewGuid().ToString(), no, 2, feeName, seller, "RMB", 900, 6);

            string list = job.Call("GetAuditDataList", "start", "0", "limit", "20", "sort", "", "condition", "M.ContractNo='" + no + "'");
            Assert.Contains("\"total\": 1", list);
            Assert.Equal("冻羊肉", Field(list, "name"));
            Assert.Equal("2500", Field(list, "weight").Split('.')[0]);
            // FHPROFIT and Maoli are 500 − 70 = 430, so the 900 fee does not count.
            Assert.Equal("430", Field(list, "FHPROFIT").Split('.')[0]);
            Assert.Equal("430", Field(list, "Maoli").Split('.')[0]);

            // DbOperationType 2 sends the income row as an edit with Amount 600.
            Assert.Contains("\"Success\": true", job.Call("Save", "chfeebody", "[{\"GId\":\"" + income + "\",\"BsNo\":\"" + no + "\",\"FeeStatus\":0,\"FeeType\":1,\"FeeName\":\"" + feeName
                + "\",\"CustomerName\":\"" + seller + "\",\"Currency\":\"RMB\",\"ExChangerate\":1,\"Amount\":600,\"UnitPrice\":600,\"Quantity\":1,\"Remark\":\"复核\",\"DbOperationType\":2}]"));
            // The edited row keeps the user who changed it.
            Assert.Equal(Admin, Convert.ToString(WebSession.Scalar("SELECT MODIFIEDUSER FROM ch_fee WHERE GId = @p0 AND Amount = 600", income)));
            // After the edit the profit is 600 − 70 = 530.
            Assert.Equal("530", Field(job.Call("GetAuditDataList", "start", "0", "limit", "20", "sort", "", "condition", "M.ContractNo='" + no + "'"), "FHPROFIT").Split('.')[0]);

            // A 200 settlement row on the income is listed by GetChFeeDo under the contract.
            WebSession.Execute("INSERT INTO ch_fee_do (GID, feeid, BILLNO, CATEGORY, bsno, DOAMOUNT) VALUES (@p0, @p1, 'STK1', 1, @p2, 200)", Guid.NewGuid().ToString(), income, no);
            string done = job.Call("GetChFeeDo", "condition", "f.bsno='" + no + "'");
            Assert.Contains("\"total\": 1", done);
            Assert.Contains("\"Doamount\": \"200", done);
        }

        /// <summary>
        /// The finance lock moves a contract to 6 only from state 5, and setting 7 afterwards
        /// stamps ACCDATE.
        /// </summary>
        [Fact]
        public void AContractGoesToFinanceOnlyFromItsDocumentsStateAndIsThenLocked()
        {
            var job = new MvcJob("Import/CWLock");
            // The lock screen's page has to refer to the CWStart action.
            Assert.Contains("CWStart", job.Web.Get("Import/CWLock/Index"));
            string no = NewContract(job.Web, WebSession.Unique("LOCK"));
            Func<string> state = () => Convert.ToString(WebSession.Scalar("SELECT Mainstate FROM Import_main WHERE ContractNo = @p0", no));

            // CWStart on a fresh contract leaves Mainstate unchanged.
            Post(job.Web, "Import/GARTADOR/CWStart", "ContractNo", no);
            Assert.NotEqual("6", state());
            Post(job.Web, "Import/GARTADOR/SetStatus", "ContractNo", no, "NewMainstate", "5");
            // Once Mainstate is 5, CWStart moves it to 6, still with an empty ACCDATE.
            Post(job.Web, "Import/GARTADOR/CWStart", "ContractNo", no);
            Assert.Equal("6", state());
            Assert.Equal("", Convert.ToString(WebSession.Scalar("SELECT ACCDATE FROM Import_main WHERE ContractNo = @p0", no)));
            // Setting 7 fills in ACCDATE.
            Post(job.Web, "Import/GARTADOR/SetStatus", "ContractNo", no, "NewMainstate", "7");
            Assert.Equal("7", state());
            Assert.NotEqual("", Convert.ToString(WebSession.Scalar("SELECT ACCDATE FROM Import_main WHERE ContractNo = @p0", no)));
        }

        /// <summary>
        /// With an income and no cost, gross profit equals the income.
        /// </summary>
        [Fact]
        public void TheFinanceReviewShowsTheIncomeAsGrossProfitOfAContractWithoutCosts()
        {
            var job = new MvcJob("Import/CWAudit");
            string seller = WebSession.Unique("CWM");
            string no = NewContract(job.Web, seller);
            Fee(Guid.NewGuid().ToString(), no, 1, "代理费", seller, "RMB", 500, 0);
            // Maoli is the single 500 income.
            Assert.Equal("500", Field(job.Call("GetAuditDataList", "start", "0", "limit", "20", "sort", "", "condition", "M.ContractNo='" + no + "'"), "Maoli").Split('.')[0]);
        }

        /// <summary>
        /// Columns saved with an empty USERID are shared, and a read of one form returns that
        /// form's columns only.
        /// </summary>
        [Fact]
        public void TheSharedGridColumnsAreReadForTheirOwnFormOnly()
        {
            var job = new MvcJob("Import/GridPanelShow");
            string form = WebSession.Unique("FORM"), other = WebSession.Unique("FORM");
            job.Call("Save", "GridPanelBody", "[{\"DATAORDER\":1,\"dataIndex\":\"HTH\",\"header\":\"合同号\",\"width\":100,\"hidden\":false,\"sortable\":true}]", "USERID", "", "FORMNAME", form);
            job.Call("Save", "GridPanelBody", "[{\"DATAORDER\":1,\"dataIndex\":\"seller\",\"header\":\"卖方\",\"width\":80,\"hidden\":false,\"sortable\":true}]", "USERID", "", "FORMNAME", other);
            // One column for the form, and no trace of the other form's name.
            string list = job.Call("GetDataList", "USERID", "", "FORMNAME", form);
            Assert.Contains("\"TotalCount\": 1", list);
            Assert.DoesNotContain(other, list);
        }

        /// <summary>
        /// Fees get their accounting period by fee, by profit rule and by contract, and a period
        /// already set is not overwritten.
        /// </summary>
        [Fact]
        public void CostsAndRevenuesGetTheirAccountingPeriodByFeeByContractAndByProfitRule()
        {
            var job = new MvcJob("Import/CostRevenue");
            string seller = WebSession.Unique("CRV"), group = WebSession.Unique("FHG"), feeName = WebSession.Unique("汇费"), other = WebSession.Unique("杂费");
            string no = NewContract(job.Web, seller);
            // The contract is set to 7 before the fees, which the profit rule requires.
            Post(job.Web, "Import/GARTADOR/SetStatus", "ContractNo", no, "NewMainstate", "7");
            WebSession.Execute("INSERT INTO code_fee (GID, NAME, FEEGROUP) VALUES (@p0, @p1, @p2)", Guid.NewGuid().ToString(), feeName, group);
            WebSession.Execute("INSERT INTO code_PROFIT (FEEGROUP, feename) VALUES (N'付汇', @p0)", group);
            string income = Guid.NewGuid().ToString(), cost = Guid.NewGuid().ToString(), entered = Guid.NewGuid().ToString(), audited = Guid.NewGuid().ToString();
            // income and cost fall in the 付汇 group (profit 1000 − 200 = 800); entered and audited
            // carry another fee name at different statuses.
            Fee(income, no, 1, feeName, seller, "RMB", 1000, 0);
            Fee(cost, no, 2, feeName, seller, "RMB", 200, 0);
            Fee(entered, no, 1, other, seller, "RMB", 50, 1);
            Fee(audited, no, 1, other, seller, "RMB", 70, 8);
            // A settlement of the full 1000 on the income is listed as CR.
            WebSession.Execute("INSERT INTO ch_fee_do (GID, feeid, BILLNO, CATEGORY, bsno, DOAMOUNT) VALUES (@p0, @p1, 'STCR1', 1, @p2, 1000)", Guid.NewGuid().ToString(), income, no);

            string list = job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "cf.BsNo='" + no + "'");
            // All four fees are listed, with the contract's HTH and the settlement number.
            Assert.Contains("\"totalCount\": 4", list);
            Assert.Contains("\"HTH\": \"" + seller + "\"", list);
            Assert.Contains("\"CR\": \"STCR1\"", list);
            Func<string, string> period = gid => Convert.ToString(WebSession.Scalar("SELECT ACCDATE FROM ch_fee WHERE GId = @p0", gid));

            // SetACCDATE takes a parenthesized GID list and stores only the year and month of the
            // date given.
            Assert.Contains("\"Success\": true", job.Call("SetACCDATE", "ACCDATE", "2026-03-15", "feesql", "('" + entered + "')"));
            Assert.Equal("2026-03", period(entered));
            // by rule: the 付汇 fees of a locked contract whose 付汇 profit is 0 to 3000
            Assert.Contains("\"Success\": true", job.Call("SetAllACCDATE", "ACCDATE", "2026-05-20", "condition", "cf.BsNo='" + no + "'"));
            // The rule sets both 付汇 fees and leaves the audited fee of the other group empty.
            Assert.Equal("2026-05", period(income));
            Assert.Equal("2026-05", period(cost));
            Assert.Equal("", period(audited));
            // by contract: its audited fees that have no period yet
            Assert.Contains("\"Success\": true", job.Call("SetBusinessACCDATE", "ACCDATE", "2026-06-01", "feesql", "('" + no + "')"));
            // By contract, audited gets its period, while entered and income keep theirs.
            Assert.Equal("2026-06", period(audited));
            Assert.Equal("2026-03", period(entered));
            Assert.Equal("2026-05", period(income));
        }

        /// <summary>
        /// The rule applied to a search over two contracts sets the 付汇 income of both and leaves
        /// their other fees empty.
        /// </summary>
        [Fact]
        public void SettingThePeriodByTheSearchOfTwoContractsSetsOnlyTheFeesItsRulesTake()
        {
            var job = new MvcJob("Import/CostRevenue");
            string group = WebSession.Unique("FHG"), feeName = WebSession.Unique("汇费"), other = WebSession.Unique("杂费");
            WebSession.Execute("INSERT INTO code_fee (GID, NAME, FEEGROUP) VALUES (@p0, @p1, @p2)", Guid.NewGuid().ToString(), feeName, group);
            WebSession.Execute("INSERT INTO code_PROFIT (FEEGROUP, feename) VALUES (N'付汇', @p0)", group);
            string[] nos = new string[2], incomes = new string[2], entered = new string[2];
            for (int i = 0; i < 2; i++)
            {
                // Each contract is set to 7 and given a 付汇 income of 1000, a 付汇 cost of 200 and an
                // entered fee of another name.
                string seller = WebSession.Unique("CRO"), no = NewContract(job.Web, seller);
                Post(job.Web, "Import/GARTADOR/SetStatus", "ContractNo", no, "NewMainstate", "7");
                nos[i] = no;
                incomes[i] = Guid.NewGuid().ToString();
                entered[i] = Guid.NewGuid().ToString();
                Fee(incomes[i], no, 1, feeName, seller, "RMB", 1000, 0);
                Fee(Guid.NewGuid().ToString(), no, 2, feeName, seller, "RMB", 200, 0);
                Fee(entered[i], no, 1, other, seller, "RMB", 50, 1);
            }
            Func<string, string> period = gid => Convert.ToString(WebSession.Scalar("SELECT ACCDATE FROM ch_fee WHERE GId = @p0", gid));

            // Same or-search pattern as the advance payments: the rule must hold for each contract
            // in it.
            Assert.Contains("\"Success\": true", job.Call("SetAllACCDATE", "ACCDATE", "2026-05-20", "condition", "cf.BsNo='" + nos[0] + "' or cf.BsNo='" + nos[1] + "'"));
            Assert.Equal("2026-05", period(incomes[0]));
            Assert.Equal("2026-05", period(incomes[1]));
            // The fees outside the 付汇 group stay without a period.
            Assert.Equal("", period(entered[0]));
            Assert.Equal("", period(entered[1]));
        }

        /// <summary>
        /// Fees of a contract booked together land on one voucher: income debited to receivables,
        /// cost credited to payables, and the difference credited to income.
        /// </summary>
        [Fact]
        public void AContractsCostsAndRevenuesAreBookedToOneVoucherWithTheGrossProfitAsIncome()
        {
            // The design supplies accounts 1122, 2202 and 6601.
            AccountingDesign();
            var job = new MvcJob("Import/CostRevenue");
            string customer = WebSession.Unique("CRVC"), supplier = WebSession.Unique("CRVS");
            string no = NewContract(job.Web, customer);
            // The customer has only a receivable code and the supplier only a payable code.
            WebSession.Execute("INSERT INTO info_client (GID, SHORTNAME, FARCODE, FAPCODE) VALUES (@p0, @p1, 'FARC', '')", Guid.NewGuid().ToString(), customer);
            WebSession.Execute("INSERT INTO info_client (GID, SHORTNAME, FARCODE, FAPCODE) VALUES (@p0, @p1, '', 'FAPS')", Guid.NewGuid().ToString(), supplier);
            string income = Guid.NewGuid().ToString(), cost = Guid.NewGuid().ToString(), nocode = Guid.NewGuid().ToString();
            Fee(income, no, 1, "代理费", customer, "RMB", 1000, 0);
            Fee(cost, no, 2, "代理费", supplier, "RMB", 300, 0);
            // The income billed to the supplier has no receivable code, which the voucher refuses.
            Fee(nocode, no, 1, "代理费", supplier, "RMB", 50, 0);
            Func<string, string> voucher = fees => job.Call("CreateVoucher", "VoucherDate", "2026-04-10", "UsdExrate", "7", "User", Admin, "useRate", "1", "feesql", fees);

            // A fee with no code is refused with "没有设置对应的财务代码".
            Assert.Contains("没有设置对应的财务代码", voucher("('" + nocode + "')"));
            Assert.Contains("\"Success\": true", voucher("('" + income + "','" + cost + "')"));
            // Both fees carry the same voucher number, starting with the voucher date's year and
            // month.
            string vouno = Convert.ToString(WebSession.Scalar("SELECT VOUCHERNO FROM ch_fee WHERE GId = @p0 AND ISVOU = 1", income));
            Assert.StartsWith("202604", vouno);
            Assert.Equal(vouno, Convert.ToString(WebSession.Scalar("SELECT VOUCHERNO FROM ch_fee WHERE GId = @p0", cost)));
            // Lines are found through the voucher's ORDNO: 1000 debited to 1122 with FARC, 300
            // credited to 2202 with FAPS, and 1000 − 300 = 700 credited to 6601.
            string ordno = Convert.ToString(WebSession.Scalar("SELECT ORDNO FROM cw_vouchers WHERE VOUALLNO = @p0", vouno));
            Assert.Equal(1000m, Convert.ToDecimal(WebSession.Scalar("SELECT AMTDR FROM cw_vouitems WHERE ORDNO = @p0 AND ACCID = '1122' AND CORPID = 'FARC'", ordno)));
            Assert.Equal(300m, Convert.ToDecimal(WebSession.Scalar("SELECT AMTCR FROM cw_vouitems WHERE ORDNO = @p0 AND ACCID = '2202' AND CORPID = 'FAPS'", ordno)));
            Assert.Equal(700m, Convert.ToDecimal(WebSession.Scalar("SELECT AMTCR FROM cw_vouitems WHERE ORDNO = @p0 AND ACCID = '6601'", ordno)));
            Assert.Equal("C", Convert.ToString(WebSession.Scalar("SELECT DC FROM cw_vouitems WHERE ORDNO = @p0 AND ACCID = '2202'", ordno)));
        }

        /// <summary>
        /// A financing order takes its contract's receivable fees, is submitted and withdrawn, is
        /// repaid, and can be deleted only once its fees and links are gone.
        /// </summary>
        [Fact]
        public void AFinancingOrderTakesItsContractsFeesIsSubmittedAndRepaid()
        {
            var job = new MvcJob("Import/Finance");
            string seller = WebSession.Unique("FIN"), fee = Guid.NewGuid().ToString(), bank = Guid.NewGuid().ToString();
            string no = NewContract(job.Web, seller);
            // 3000 USD at rate 7 with FeeStatus 10, the state AddBill moves from and DelBill
            // restores.
            Fee(fee, no, 1, "货款", seller, "USD", 3000, 10, 7);

            // Saved with F_AMOUNT 0 and one bank row of 20000.
            string saved = job.Call("Save", "opstatus", "add", "data", "{\"MAINNO\":\"" + no + "\",\"F_CURRENCY\":\"USD\",\"F_AMOUNT\":0,\"CUSTOMER\":\"" + seller + "\",\"OP\":\"" + Admin + "\",\"STARTDATE\":\"2026-03-01\",\"ENDDATE\":\"2026-04-01\",\"BANKENDDATE\":\"\",\"DAYS\":31}",
                "FinanceFee", "[]", "FinanceBank", "[{\"GID\":\"" + bank + "\",\"F_NO\":\"\",\"BANK\":\"中国银行\",\"AMOUNT\":20000,\"DOAMOUNT\":0}]");
            Assert.Contains("\"Success\": true", saved);
            // The reply gives an RZ number, status 新建融资 and the bank name.
            string fno = Field(saved, "F_NO");
            Assert.StartsWith("RZ", fno);
            Assert.Equal("新建融资", Field(saved, "F_STATUS"));
            Assert.Equal("中国银行", Field(saved, "BANKNAME"));
            Assert.Contains("\"BANK\": \"中国银行\"", job.Call("GetBankList", "condition", "F_NO='" + fno + "'"));

            // the contract's receivable fees waiting for financing go into it
            string add = job.Call("GetBodyAddList", "condition", "M.contractno='" + no + "'");
            // GetBodyAddList offers the contract with W_AMOUNT 3000.
            Assert.Equal("3000", Field(add, "W_AMOUNT").Split('.')[0]);
            Assert.Contains("\"Success\": true", job.Call("AddBill", "billno", fno, "addbody", "[{\"CONTRACTNO\":\"" + no + "\",\"CUSTOMER\":\"" + seller + "\",\"R_AMOUNT\":3000,\"W_AMOUNT\":3000}]"));
            // AddBill moves the fee to 11 and stamps it with the order number.
            Assert.Equal(11, Convert.ToInt32(WebSession.Scalar("SELECT FeeStatus FROM ch_fee WHERE GId = @p0 AND F_NO = @p1", fee, fno)));
            string contracts = job.Call("GetBodyList", "condition", "c.F_NO='" + fno + "'");
            Assert.Contains("\"CONTRACTNO\": \"" + no + "\"", contracts);
            string condition = "f.F_NO='" + fno + "'";
            // The order's F_AMOUNT rises from 0 to the 3000 taken.
            Assert.Equal("3000", Field(job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", condition), "F_AMOUNT").Split('.')[0]);

            // Submit gives 提交融资; withdrawing returns 新建融资.
            Assert.Contains("\"Success\": true", job.Call("SubmitAudit", "bill", fno));
            Assert.Equal("提交融资", Field(job.Call("GetData", "handle", "edit", "condition", condition), "F_STATUS"));
            Assert.Contains("\"Success\": true", job.Call("SubmitAuditBack", "bill", fno));
            Assert.Equal("新建融资", Convert.ToString(WebSession.Scalar("SELECT F_STATUS FROM Import_Finance WHERE F_NO = @p0", fno)));

            // the customer repays 1000: partly repaid, and once its fees are made the order can't be deleted
            string line = Guid.NewGuid().ToString(), body = "[{\"GID\":\"" + line + "\",\"F_NO\":\"\",\"F_AMOUNT\":1000,\"F_CURRENCY\":\"USD\",\"CUSTOMER\":\"" + seller
                + "\",\"ISFEE\":\"0\",\"F_TYPE\":\"1\",\"ENDDATE\":\"2026-04-01\",\"DAYS\":30,\"EXCHANGERATE\":7,\"INTEREST_RATE\":0.01,\"INTEREST\":70,\"RMBVALUE\":7000,\"BSNO\":\"" + no + "\"}]";
            // A customer repayment of 1000 with interest 70 and RMB value 7000 (1000 × 7).
            Assert.Contains("\"Success\": true", job.Call("SaveBody", "F_NO", fno, "body", body));
            string list = job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", condition);
            // CUSTSTLAMOUNT 1000 of 3000 shows 部分归还.
            Assert.Equal("1000", Field(list, "CUSTSTLAMOUNT").Split('.')[0]);
            Assert.Equal("部分归还", Field(list, "CUSTSTLSTATUS"));
            Assert.Contains("\"total\": 1", job.Call("GetFinanceBody", "start", "0", "limit", "20", "condition", "F_NO='" + fno + "'"));
            // CreateBodyFee makes a 融资本金 fee of 1000 and a 融资利息 fee of 70 in RMB.
            Assert.Contains("\"Success\": true", job.Call("CreateBodyFee", "F_NO", fno, "body", body.Replace("\"F_NO\":\"\"", "\"F_NO\":\"" + fno + "\"")));
            Assert.Equal(1000m, Convert.ToDecimal(WebSession.Scalar("SELECT Amount FROM ch_fee WHERE BsNo = @p0 AND FeeName = N'融资本金' AND FeeType = 1", fno)));
            Assert.Equal(70m, Convert.ToDecimal(WebSession.Scalar("SELECT Amount FROM ch_fee WHERE BsNo = @p0 AND FeeName = N'融资利息' AND Currency = 'RMB'", fno)));
            // With fees made, Delete is refused with "此票业务存在费用".
            Assert.Contains("此票业务存在费用", job.Call("Delete", "data", "{\"F_NO\":\"" + fno + "\"}"));

            // Removing the repayment line sets the status back to 未还款.
            Assert.Contains("\"Success\": true", job.Call("DeleteBody", "F_NO", fno, "data", "'" + line + "'"));
            Assert.Equal("未还款", Field(job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", condition), "CUSTSTLSTATUS"));
            // the contract taken off again gives its fees back; the bank share is dropped; then the order goes
            Assert.Contains("\"Success\": true", job.Call("DelBill", "billno", fno, "data", "[{\"GID\":\"" + Field(contracts, "GID") + "\",\"CONTRACTNO\":\"" + no + "\",\"W_AMOUNT\":3000}]"));
            // DelBill returns the fee to 10 and F_AMOUNT to 0.
            Assert.Equal(10, Convert.ToInt32(WebSession.Scalar("SELECT FeeStatus FROM ch_fee WHERE GId = @p0", fee)));
            Assert.Equal(0m, Convert.ToDecimal(WebSession.Scalar("SELECT F_AMOUNT FROM Import_Finance WHERE F_NO = @p0", fno)));
            Assert.Contains("\"Success\": true", job.Call("DeleteBank", "F_NO", fno, "data", "'" + bank + "'"));
            Assert.Contains("\"total\": 0", job.Call("GetBankList", "condition", "F_NO='" + fno + "'"));
            // The fees made by CreateBodyFee are deleted directly so Delete can succeed.
            WebSession.Execute("DELETE FROM ch_fee WHERE BsNo = @p0", fno);
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"F_NO\":\"" + fno + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM Import_Finance WHERE F_NO = @p0", fno)));
        }

        /// <summary>
        /// A bank settlement takes a bank's share of a financing order, can be taken off and added
        /// back, is submitted with the bank interest, withdrawn, and deleted.
        /// </summary>
        [Fact]
        public void ABankSettlementTakesTheBanksShareOfAFinancingAndIsUndone()
        {
            var job = new MvcJob("Import/Finance");
            // The index and edit pages must refer to the actions the test calls.
            Assert.Contains("GetFinanceBody", job.Web.Get("Import/Finance/BankStlIndex"));
            string edit = job.Web.Get("Import/Finance/BankStlEdit");
            Assert.Contains("GetBankStlDetailList", edit);
            Assert.Contains("AddBankStlBill", edit);
            string bank = Guid.NewGuid().ToString();
            string fno = Field(job.Call("Save", "opstatus", "add", "data", "{\"MAINNO\":\"\",\"F_CURRENCY\":\"USD\",\"F_AMOUNT\":0,\"CUSTOMER\":\"C\",\"OP\":\"" + Admin + "\",\"STARTDATE\":\"\",\"ENDDATE\":\"\",\"BANKENDDATE\":\"\"}",
                "FinanceFee", "[]", "FinanceBank", "[{\"GID\":\"" + bank + "\",\"F_NO\":\"\",\"BANK\":\"BOC\",\"AMOUNT\":10000,\"DOAMOUNT\":0}]"), "F_NO");

            // A new head comes with a GID and F_TYPE 3.
            string head = job.Call("GetBankStlData", "handle", "add", "condition", "");
            string gid = Field(head, "GID");
            Assert.Equal("3", Field(head, "F_TYPE"));
            // Saving it gives an RZ number.
            string stl = Field(job.Call("SaveBankStl", "opstatus", "add", "data", "{\"GID\":\"" + gid + "\",\"F_AMOUNT\":0,\"F_CURRENCY\":\"USD\",\"CUSTOMER\":\"BOC\",\"F_TYPE\":\"3\",\"ENDDATE\":\"2026-04-01\",\"DAYS\":30,\"EXCHANGERATE\":7,\"INTERESTUSD\":50,\"OP\":\"" + Admin + "\"}"), "F_NO");
            Assert.StartsWith("RZ", stl);
            // The open share lists the bank GID as MAINNO with its 10000.
            string open = job.Call("GetAddBankFinalList", "start", "0", "limit", "20", "sort", "", "condition", "f.F_NO='" + fno + "'");
            Assert.Equal(bank, Field(open, "MAINNO"));
            Assert.Equal("10000", Field(open, "CUST_INTEREST").Split('.')[0]);

            // Adding the share sets BANKSTLAMOUNT on the order and F_AMOUNT on the settlement to
            // 10000, and the share leaves the open list.
            Assert.Contains("\"Success\": true", job.Call("AddBankStlBill", "billno", stl, "addbody", "[{\"F_NO\":\"" + fno + "\",\"MAINNO\":\"" + bank + "\",\"CUST_INTEREST\":\"10000\"}]"));
            Assert.Equal(10000m, Convert.ToDecimal(WebSession.Scalar("SELECT BANKSTLAMOUNT FROM Import_Finance WHERE F_NO = @p0", fno)));
            Assert.Equal(10000m, Convert.ToDecimal(WebSession.Scalar("SELECT F_AMOUNT FROM Import_Finance_Body WHERE GID = @p0", gid)));
            Assert.Contains("\"total\": 0", job.Call("GetAddBankFinalList", "start", "0", "limit", "20", "sort", "", "condition", "f.F_NO='" + fno + "'"));
            string lines = job.Call("GetBankStlDetailList", "start", "0", "limit", "20", "sort", "", "condition", "d.F_NO='" + stl + "'");
            Assert.Contains("\"total\": 1", lines);
            // The detail line shows the 10000 as CUST_INTEREST_RATE.
            Assert.Equal("10000", Field(lines, "CUST_INTEREST_RATE").Split('.')[0]);
            // taken off the settlement and put back
            string line = "[{\"F_NO\":\"" + fno + "\",\"MAINNO\":\"" + bank + "\",\"CUST_INTEREST_RATE\":\"10000\"}]";
            // Taking the line off empties the detail and sets both amounts back to 0.
            Assert.Contains("\"Success\": true", job.Call("DelBankStlBill", "billno", stl, "data", line));
            Assert.Contains("\"total\": 0", job.Call("GetBankStlDetailList", "start", "0", "limit", "20", "sort", "", "condition", "d.F_NO='" + stl + "'"));
            Assert.Equal(0m, Convert.ToDecimal(WebSession.Scalar("SELECT F_AMOUNT FROM Import_Finance_Body WHERE GID = @p0", gid)));
            Assert.Equal(0m, Convert.ToDecimal(WebSession.Scalar("SELECT DOAMOUNT FROM IMPORT_FINANCE_BANK WHERE GID = @p0", bank)));
            // Added again so the submit has a line.
            job.Call("AddBankStlBill", "billno", stl, "addbody", "[{\"F_NO\":\"" + fno + "\",\"MAINNO\":\"" + bank + "\",\"CUST_INTEREST\":\"10000\"}]");
            Assert.Equal(10000m, Convert.ToDecimal(WebSession.Scalar("SELECT F_AMOUNT FROM Import_Finance_Body WHERE GID = @p0", gid)));

            string bill = "{\"GID\":\"" + gid + "\",\"F_NO\":\"" + stl + "\",\"F_AMOUNT\":10000,\"INTERESTUSD\":50,\"EXCHANGERATE\":7}";
            // Submit stores INTERESTUSD 50 as BANKINTEREST and sets ISFEE; withdrawing clears it.
            Assert.Contains("\"Success\": true", job.Call("SubmitBankStl", "bill", bill, "body", "[{\"F_NO\":\"" + fno + "\",\"MAINNO\":\"" + bank + "\",\"CUST_INTEREST_RATE\":\"10000\"}]"));
            Assert.Equal("50", Convert.ToString(WebSession.Scalar("SELECT BANKINTEREST FROM IMPORT_FINANCE_BANK WHERE GID = @p0", bank)).Split('.')[0]);
            Assert.True(Convert.ToBoolean(WebSession.Scalar("SELECT ISFEE FROM Import_Finance_Body WHERE GID = @p0", gid)));
            Assert.Contains("\"Success\": true", job.Call("SubmitBackBankStl", "bill", bill));
            Assert.False(Convert.ToBoolean(WebSession.Scalar("SELECT ISFEE FROM Import_Finance_Body WHERE GID = @p0", gid)));

            // DeleteBankStl sets the amounts back and removes its Import_Finance_Bankdo rows.
            Assert.Contains("\"Success\": true", job.Call("DeleteBankStl", "data", "{\"GID\":\"" + gid + "\",\"F_NO\":\"" + stl + "\"}"));
            Assert.Equal(0m, Convert.ToDecimal(WebSession.Scalar("SELECT BANKSTLAMOUNT FROM Import_Finance WHERE F_NO = @p0", fno)));
            Assert.Equal(0m, Convert.ToDecimal(WebSession.Scalar("SELECT DOAMOUNT FROM IMPORT_FINANCE_BANK WHERE GID = @p0", bank)));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM Import_Finance_Bankdo WHERE F_NO = @p0", stl)));
        }

        /// <summary>
        /// A submitted financing order is lent out, and its contract is marked with FinanceStatus
        /// 2.
        /// </summary>
        [Fact]
        public void SubmittedFinancingIsLentOutAndMarksItsContracts()
        {
            var job = new MvcJob("Import/FinanceOut");
            string seller = WebSession.Unique("FOUT"), fee = Guid.NewGuid().ToString();
            string no = NewContract(job.Web, seller);
            // The fee starts at 10, which AddBill requires.
            Fee(fee, no, 1, "货款", seller, "USD", 2000, 10, 7);
            string fno = Field(Post(job.Web, "Import/Finance/Save", "opstatus", "add", "data", "{\"MAINNO\":\"" + no + "\",\"F_CURRENCY\":\"USD\",\"F_AMOUNT\":0,\"CUSTOMER\":\"" + seller + "\",\"STARTDATE\":\"\",\"ENDDATE\":\"\",\"BANKENDDATE\":\"\"}",
                "FinanceFee", "[]", "FinanceBank", "[]"), "F_NO");
            Post(job.Web, "Import/Finance/AddBill", "billno", fno, "addbody", "[{\"CONTRACTNO\":\"" + no + "\",\"CUSTOMER\":\"" + seller + "\",\"R_AMOUNT\":2000,\"W_AMOUNT\":2000}]");
            // The list forms submit and withdraw, with "撤销提交成功" and the status back to 新建融资.
            Assert.Contains("\"Success\": true", Post(job.Web, "Import/Finance/SubmitAuditList", "bills", fno));
            Assert.Contains("撤销提交成功", Post(job.Web, "Import/Finance/SubmitAuditBackList", "bills", fno));
            Assert.Equal("新建融资", WebSession.Scalar("SELECT F_STATUS FROM IMPORT_FINANCE WHERE F_NO = @p0", fno));
            Post(job.Web, "Import/Finance/SubmitAuditList", "bills", fno);

            // Before lending, the order is listed under 提交融资.
            string list = Post(job.Web, "Import/Finance/GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "F_STATUS='提交融资' and f.F_NO='" + fno + "'");
            Assert.Contains("\"total\": 1", list);
            // AuditSave with dates lends the order out: status 已融出, the bank end date kept, the
            // contract marked, and the order gone from the 提交融资 list.
            string lent = Post(job.Web, "Import/Finance/AuditSave", "opstatus", "edit", "data", "{\"F_NO\":\"" + fno + "\",\"MAINNO\":\"" + no + "\",\"F_CURRENCY\":\"USD\",\"F_AMOUNT\":2000,\"CUSTOMER\":\"" + seller
                + "\",\"STARTDATE\":\"2026-03-01\",\"ENDDATE\":\"2026-06-01\",\"BANKENDDATE\":\"2026-06-05\",\"DAYS\":92}", "FinanceFee", "[]", "FinanceBank", "[]");
            Assert.Contains("\"Success\": true", lent);
            Assert.Equal("已融出", Field(lent, "F_STATUS"));
            Assert.Equal("2026-06-05", Field(lent, "BANKENDDATE"));
            Assert.Equal("2", Convert.ToString(WebSession.Scalar("SELECT FinanceStatus FROM Import_main WHERE ContractNo = @p0", no)));
            Assert.Contains("\"total\": 0", Post(job.Web, "Import/Finance/GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "F_STATUS='提交融资' and f.F_NO='" + fno + "'"));
        }

        /// <summary>
        /// The pre-audit screen saves a contract with its status rows, keyed to the contract and
        /// stamped with the user's name.
        /// </summary>
        [Fact]
        public void APreAuditedContractKeepsItsStatusTrail()
        {
            var job = new MvcJob("Import/audit");
            string seller = WebSession.Unique("PRE"), link = Guid.NewGuid().ToString();
            // The status rows go in with empty BSNO and user fields of "1", so the save must fill
            // them in.
            string saved = job.Call("Save", "opstatus", "add", "data", "{\"seller\":\"" + seller + "\",\"HTH\":\"" + seller + "\"}", "CargoBody", "[]", "CargoDelBody", "[]",
                "Receiptbody", "[]", "Receiptdelbody", "[]", "AppstateBody", "[]", "AppstateDelBody", "[]",
                "AuditStatus", "[{\"GID\":\"\",\"BSNO\":\"\",\"RECEIPTNAME\":\"合同\",\"AUDITSTATUS\":\"预审\",\"CZSTATUS\":\"通过\",\"MODIFIEDTIME\":\"1\",\"MODIFIEDUSER\":\"1\"}]", "AuditStatusDel", "[]",
                "AuditStatusBody", "[{\"GID\":\"\",\"BSNO\":\"\",\"LINKID\":\"" + link + "\",\"AUDITSTATUS\":\"预审\",\"CZSTATUS\":\"退回\",\"MODIFIEDTIME\":\"\",\"MODIFIEDUSER\":\"\"}]", "AuditStatusDelBody", "[]");
            Assert.Contains("\"Success\": true", saved);
            string no = Field(saved, "ContractNo");
            Assert.Equal(seller, Convert.ToString(WebSession.Scalar("SELECT seller FROM Import_main WHERE ContractNo = @p0", no)));
            // A second add with empty child lists gets an id of its own.
            string second = job.Call("Save", "opstatus", "add", "data", "{\"seller\":\"" + seller + "\"}", "CargoBody", "[]", "CargoDelBody", "[]", "Receiptbody", "[]", "Receiptdelbody", "[]",
                "AppstateBody", "[]", "AppstateDelBody", "[]", "AuditStatus", "[]", "AuditStatusDel", "[]", "AuditStatusBody", "[]", "AuditStatusDelBody", "[]");
            Assert.Contains("\"Success\": true", second);
            Assert.NotEqual(Field(saved, "id"), Field(second, "id"));

            // One status row under the contract, with MODIFIEDUSER as 管理员 rather than the "1"
            // sent.
            string trail = job.Call("GetAuditStatusList", "condition", "BSNO='" + no + "'");
            Assert.Contains("\"Total\": 1", trail);
            Assert.Contains("\"RECEIPTNAME\": \"合同\"", trail);
            Assert.Contains("\"MODIFIEDUSER\": \"管理员\"", trail);
            // The body row keeps its LINKID and CZSTATUS.
            string lines = job.Call("GetAuditStatusBodyList", "condition", "BSNO='" + no + "'");
            Assert.Contains("\"LINKID\": \"" + link + "\"", lines);
            Assert.Contains("\"CZSTATUS\": \"退回\"", lines);
        }

        /// <summary>
        /// A contract's document files are saved and listed, the public files are read, and the
        /// documents are removed.
        /// </summary>
        [Fact]
        public void AContractsDocumentFilesAreSavedListedAndRemoved()
        {
            var job = new MvcJob("Import/ReceiptDoc");
            string no = NewContract(job.Web, WebSession.Unique("DOC")), doc = Guid.NewGuid().ToString(), url = "/files/" + WebSession.Unique("BL") + ".pdf";
            // The document row goes in with empty BSNO, which SaveDoc takes from its own field.
            Assert.Contains("\"Success\": true", job.Call("SaveDoc", "BSNO", no, "DocBody", "[{\"GID\":\"" + doc + "\",\"RECEIPTTYPE\":\"正本提单\",\"R_GID\":\"\",\"BSNO\":\"\",\"URL\":\"" + url + "\",\"Driect_URL\":\"\"}]", "DocBodyDel", "[]"));
            string docs = job.Call("GetDocList", "condition", "BSNO='" + no + "'");
            Assert.Contains("\"totalCount\": 1", docs);
            Assert.Contains("\"URL\": \"" + url + "\"", docs);

            // the files the public library keeps for it
            WebSession.Execute("INSERT INTO Receipt_Doc_public (GID, RECEIPTTYPE, BSNO, URL) VALUES (@p0, N'发票', @p1, '/pub/inv.pdf')", Guid.NewGuid().ToString(), no);
            // GetDocPubList reads Receipt_Doc_public by BSNO.
            Assert.Contains("/pub/inv.pdf", job.Call("GetDocPubList", "condition", "BSNO='" + no + "'"));

            // An empty DocBody with the row in DocBodyDel removes it.
            Assert.Contains("\"Success\": true", job.Call("SaveDoc", "BSNO", no, "DocBody", "", "DocBodyDel", "[{\"GID\":\"" + doc + "\",\"BSNO\":\"" + no + "\"}]"));
            Assert.Contains("\"totalCount\": 0", job.Call("GetDocList", "condition", "BSNO='" + no + "'"));
        }
        /// <summary>
        /// An amendment at the port gets an RZ number, its ACCDATE kept as year and month, and its
        /// fee moved under that number, and an edit changes it.
        /// </summary>
        [Fact]
        public void AnAmendmentAtThePortIsNumberedWithItsFeesAndChanged()
        {
            var job = new MvcJob("Import/PortOperate");
            string parent = WebSession.Unique("AMP"), fee = Guid.NewGuid().ToString(), reason = WebSession.Unique("改单");
            // The fee goes in with an empty BsNo, which the save sets to the new number.
            string feeJson = "[{\"GId\":\"" + fee + "\",\"BsNo\":\"\",\"FeeStatus\":1,\"FeeType\":2,\"FeeName\":\"改单费\",\"CustomerName\":\"船代\",\"Currency\":\"RMB\",\"ExChangerate\":1,\"Amount\":150,\"UnitPrice\":150,\"Quantity\":1}]";
            Assert.Contains("\"Success\": true", job.Call("SaveAmend", "ContractNo", parent, "data", "{\"BSNO\":\"\",\"PARENTID\":\"" + parent + "\",\"ACCDATE\":\"2026-03-15\",\"REASON\":\"" + reason + "\"}",
                "chfeeBody", feeJson, "chfeeBodyDel", "[]"));
            // The unique REASON finds the row and its number.
            string bsno = Convert.ToString(WebSession.Scalar("SELECT BSNO FROM op_amend WHERE REASON = @p0", reason));
            Assert.StartsWith("RZ", bsno);
            Assert.Equal("2026-03", Convert.ToString(WebSession.Scalar("SELECT ACCDATE FROM op_amend WHERE BSNO = @p0", bsno)));
            Assert.Equal(150m, Convert.ToDecimal(WebSession.Scalar("SELECT Amount FROM ch_fee WHERE GId = @p0 AND BsNo = @p1", fee, bsno)));

            // The edit sends the GID, the number and a new reason, and deletes the fee through
            // chfeeBodyDel.
            Assert.Contains("\"Success\": true", job.Call("SaveAmend", "ContractNo", parent, "data", "{\"GID\":\"" + WebSession.Scalar("SELECT GID FROM op_amend WHERE BSNO = @p0", bsno) + "\",\"BSNO\":\"" + bsno + "\",\"PARENTID\":\"" + parent + "\",\"ACCDATE\":\"2026-04-01\",\"REASON\":\"" + reason + "2\"}",
                "chfeeBody", "[]", "chfeeBodyDel", feeJson.Replace("\"BsNo\":\"\"", "\"BsNo\":\"" + bsno + "\"")));
            // The reason is changed and the fee is gone.
            Assert.Equal(reason + "2", Convert.ToString(WebSession.Scalar("SELECT REASON FROM op_amend WHERE BSNO = @p0", bsno)));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee WHERE GId = @p0", fee)));
        }
    }
}
