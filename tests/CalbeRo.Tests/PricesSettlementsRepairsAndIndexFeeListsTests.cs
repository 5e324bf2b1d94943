/*
 * Drives several accounting, truck and import screens through their controllers, then checks both
 * the controllers' replies and the stored rows. Each test builds a Job, which logs a new
 * WebSession in and posts name/value pairs to one controller. Bill seeds a sea bill straight into
 * the database with two RMB fees whose GIDs are the bill number plus -F1 and -F2; the fee-list
 * tests then look for those GIDs in the replies. Names, bill numbers and remarks come from
 * WebSession.Unique, so each test finds its own rows by them.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>Container prices listed, foreign-currency settlements found, repair bills with parts saved again,
    /// a second AddBill, the applications' Index fee lists, new records saved twice.</summary>
    public class PricesSettlementsRepairsAndIndexFeeListsTests
    {
        /// <summary>
        /// Sent wherever a form carries a user's GID (OP, SETTLEUSER, APPLICANT). Where a name is
        /// sent too, it is paired with 管理员.
        /// </summary>
        const string Admin = "U0000000-0000-0000-0000-000000000001";

        /// <summary>
        /// One logged-in session tied to one controller path. View gets a page under it, and Call
        /// posts a form to one of its actions.
        /// </summary>
        class Job
        {
            /// <summary>
            /// Public so a test can reach pages outside the controller through the same logged-in
            /// session, as the views.js check does.
            /// </summary>
            public readonly WebSession Web = new WebSession();
            readonly string controller;

            public Job(string controllerPath, string entry = "Index")
            {
                controller = controllerPath;
                // Fails the test at once unless the login reply contains /controller/entry. Entry
                // defaults to Index; a controller that opens on another action passes it, as the
                // foreign settlement test passes PayIndex.
                Assert.Contains("/" + controllerPath + "/" + entry, Web.LogIn("DEMO", "admin", "123456"));
            }

            public string View(string action) { return Web.Get(controller + "/" + action); }

            /// <summary>
            /// Fields are alternating names and values: Call("Save", "opstatus", "add", "data",
            /// "{...}") posts opstatus=add and data={...} to controller/Save.
            /// </summary>
            public string Call(string action, params string[] fields)
            {
                var form = new Dictionary<string, string>();
                // The i + 1 < Length bound drops a trailing name that has no value. A repeated
                // name keeps its last value, because the indexer overwrites.
                for (int i = 0; i + 1 < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
                return Web.Post(controller + "/" + action, form);
            }
        }

        static object Scalar(string sql, params object[] values) { return WebSession.Scalar(sql, values); }

        /// <summary>A sea bill of the admin's (OP, as the fee lists' range reads it) with two RMB fees of the customer.</summary>
        static string Bill(string customer, int feeType)
        {
            string bs = WebSession.Unique("topseae");
            // BSNO, CUSTNO and MBLNO all take the same unique number. This lets a fee search match
            // the bill by b.BSNO and b.MBLNO at once.
            WebSession.Execute("INSERT INTO op_seae (BSNO, CUSTNO, MBLNO, CUSTOMERNAME, OP, CORPID, BSSTATUS, FEESTATUS) VALUES (@p0, @p0, @p0, @p1, N'管理员', 'C0000000-0000-0000-0000-000000000001', 0, 0)", bs, customer);
            // Fee n gets GID bs-Fn and amount n*100, so -F1 is 100 and -F2 is 200. Settlement,
            // OrderAmount and the invoice columns start at 0, so neither fee is settled, ordered
            // or invoiced yet.
            for (int n = 1; n <= 2; n++)
                WebSession.Execute("INSERT INTO ch_fee (GId, BsNo, FeeType, FeeName, CustomerName, Amount, Currency, ExChangerate, FeeStatus, Settlement, OrderAmount, OrderSettlement, Invoice, OrderInvoice, ORDERINVSETTLEMENT, IsInvoice) VALUES (@p0, @p1, @p2, N'运费', @p3, @p4, 'RMB', 1, 0, 0, 0, 0, 0, 0, 0, 0)",
                    bs + "-F" + n, bs, feeType, customer, n * 100);
            return bs;
        }

        [Fact]
        public void APriceWhoseOpIsPickedIsListedAndPiliangFeeSetsItsItemsPrices()
        {
            var job = new Job("MvcContainer/MsOpPrice");
            // Each of the five edit views, opened in add mode, must carry the picker mapping that
            // writes the user's GID into OP.
            foreach (string view in new[] { "AgentEdit", "SeaeEdit", "YardEdit", "ZenmerioEdit", "PiLiangFeeEdit" })
                Assert.Contains("{ OP: \"GID\", OPREF: \"UserName\" }", job.View(view + "?handle=add"));   // the picker writes the user's GID
            string gid = Guid.NewGuid().ToString(), line = WebSession.Unique("L57");
            // The body row's LINKGID is *, and the item is later found by LINKGID = gid, so Save
            // gives the item its price's GID.
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + gid + "\",\"PRICETYPE\":\"1\",\"LINE\":\"" + line + "\",\"OP\":\"" + Admin + "\",\"OPREF\":\"管理员\",\"PRICEDATE\":\"\",\"VALIDETD\":\"\"}",
                "body", "[{\"LINKGID\":\"*\",\"ITEMSNO\":1,\"FEENAME\":\"海运费\",\"UNIT\":\"20GP\",\"UNITPRICE\":100,\"CURRENCY\":\"USD\",\"CHANGERATE\":1,\"VALIDETD\":\"\"}]"));
            // The unique LINE keeps the list to this test's price.
            Assert.Contains(gid, job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "LINE='" + line + "'", "pricetype", ""));

            Assert.Contains("JSON.stringify([{ GID: View.col(loaded, \"GID\") }])", job.View("PiLiangFeeEdit?handle=add"));
            // PiliangFee gets the chosen price GIDs and a fee row matched by FEENAME and UNIT. The
            // item's UNITPRICE goes from 100 to 150.
            Assert.Contains("更新成功", job.Call("PiliangFee", "bill", "[{\"GID\":\"" + gid + "\"}]", "fee", "[{\"FEENAME\":\"海运费\",\"UNIT\":\"20GP\",\"UNITPRICE\":150}]"));
            Assert.Equal(150m, Convert.ToDecimal(Scalar("SELECT UNITPRICE FROM op_price_items WHERE LINKGID = @p0", gid)));
        }

        [Fact]
        public void AForeignPaySettlementIsListedAndTakesTheFeesOfItsSearch()
        {
            var job = new Job("Account/Chfee_Foreignsettlement", "PayIndex");
            // Each index must send its own bill type: 2 for the pay side, 1 for the receivable
            // side.
            Assert.Contains("\"BILLTYPE=2\", billtype: 2", job.View("PayIndex"));
            Assert.Contains("\"BILLTYPE=1\", billtype: 1", job.View("RecvIndex"));
            Assert.Contains("getElementById(\"f_BILLTYPE\").value = \"2\"", job.View("PayEdit?handle=add"));
            Assert.Contains("<input name=\"b.MBLNO\" />", job.View("PayAppEdit?handle=add"));

            // Fee type 2 makes both seeded fees payable, which suits a pay settlement for the
            // carrier.
            string carrier = WebSession.Unique("船东"), bs = Bill(carrier, 2);
            // BILLNO is sent empty, so the server numbers the settlement. The test then finds that
            // number by the unique carrier name.
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add", "billtype", "2", "prepaychange", "", "PAYRMB", "{}", "Childdata", "[]", "ChildDeldata", "[]",
                "data", "{\"BILLNO\":\"\",\"CUSTOMERNAME\":\"" + carrier + "\",\"CURR\":\"USD\",\"SETTLEMODE\":0,\"SETTLETYPE\":1,\"BILLTYPE\":\"2\",\"BILLSTATUS\":1,\"SETTLEUSER\":\"" + Admin + "\"}",
                "accountsdata", "{\"ACCOUNTS_CURRENCY\":\"USD\"}", "prepaydata", "{\"PREPAY_CURRENCY\":\"USD\"}", "ahsrdata", "{\"AHSR_CURRENCY\":\"USD\"}", "financialdata", "{\"FINANCIAL_CURRENCY\":\"USD\"}", "advancedata", "{\"ADVANCE_CURRENCY\":\"USD\"}"));
            string bill = Convert.ToString(Scalar("SELECT BILLNO FROM ch_fee_settlement WHERE CUSTOMERNAME = @p0", carrier));
            Assert.Contains(bill, job.Call("GetDataList", "start", "0", "limit", "100", "sort", "", "condition", "CUSTOMERNAME='" + carrier + "' and BILLTYPE=2", "billtype", "2"));

            // The condition names the bill by both BSNO and MBLNO; Bill set both to bs.
            string fees = job.Call("GetFeeDataList", "start", "0", "limit", "100", "sort", "", "condition", "b.BSNO='" + bs + "' and b.MBLNO='" + bs + "'", "billtype", "2");
            Assert.Contains(bs + "-F2", fees);
            // DoAmount 200 is the whole of fee -F2, whose BalAmount is 200 and StlAmount is 0. The
            // stored ch_fee_do row must carry the same 200.
            Assert.Contains("\"Success\": true", job.Call("AddDetail", "bill", bill, "curr", "", "billtype", "2",
                "data", "[{\"BSNO\":\"" + bs + "\",\"CH_ID\":\"" + bs + "-F2\",\"FeeType\":2,\"FeeName\":\"运费\",\"FeeObjName\":\"" + carrier + "\",\"Amount\":200,\"BalAmount\":200,\"StlAmount\":0,\"DoAmount\":200,\"Currency\":\"RMB\",\"ExChangerate\":1}]"));
            Assert.Equal(200m, Convert.ToDecimal(Scalar("SELECT AMOUNT FROM ch_fee_do WHERE BILLNO = @p0 AND FEEID = @p1", bill, bs + "-F2")));
        }

        [Fact]
        public void ARepairBillWithTwoPartsIsSavedAgain()
        {
            var job = new Job("TruckMng/MsKfWx");
            // {0} stands for the bill number and {1} for the count. The values go in with Replace,
            // because string.Format would read the JSON's braces as format items and throw.
            string plu = "[{\"BillNo\":\"{0}\",\"SerialNo\":1,\"PluCode\":\"P1\",\"PluName\":\"机油\",\"Price\":10,\"LyCount\":{1}},{\"BillNo\":\"{0}\",\"SerialNo\":2,\"PluCode\":\"P2\",\"PluName\":\"滤芯\",\"Price\":20,\"LyCount\":{1}}]";
            // On the first save BillNo is empty and each part's LyCount is 1.
            string saved = job.Call("Save", "opstatus", "add", "data", "{\"BillNo\":\"\",\"Remark\":\"I57\"}", "body", "[]", "delbody", "[]", "bodyplu", plu.Replace("{0}", "").Replace("{1}", "1"), "delbodyplu", "[]");
            // The repair bill's number is known only from the save reply, so it is read from its
            // "BillNo" field.
            string bill = System.Text.RegularExpressions.Regex.Match(saved, "\"BillNo\":\\s*\"([^\"]*)\"").Groups[1].Value;
            // Saved again in edit mode with the same two SerialNo rows, now with count 3. If the
            // rows were inserted again, the stored rows would be 4 and their sum 1+1+3+3 = 8.
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "edit", "data", "{\"BillNo\":\"" + bill + "\",\"Remark\":\"I57\"}", "body", "[]", "delbody", "[]", "bodyplu", plu.Replace("{0}", bill).Replace("{1}", "3"), "delbodyplu", "[]"));
            // The expected 2,6 means two rows of 3 each: the existing parts were updated in place.
            Assert.Equal("2,6", Convert.ToString(Scalar("SELECT CAST(COUNT(*) AS varchar(9)) + ',' + CAST(CAST(SUM(LyCount) AS int) AS varchar(9)) FROM tMsKfWxPlu WHERE BillNo = @p0", bill)));
            Assert.Contains("View.addSerialRow('sub_GetWxPluList'", job.View("Edit?handle=add"));
            // deleted again: the repair series is numbered per month and other tests number it again
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"BillNo\":\"" + bill + "\"}"));
        }

        [Fact]
        public void ASecondAddBillOnOnePageAddsItsFee()
        {
            var job = new Job("Account/Chfee_recvapplication");
            Assert.Contains("View.col((res.rowsData || [])[0], \"CH_ID\") === \"\"", job.Web.Get("Scripts/views.js"));   // fee rows are not taken for rates
            string customer = WebSession.Unique("客户"), bs = Bill(customer, 1);
            // The reply is not checked; the application is looked up by its unique customer.
            job.Call("Save", "opstatus", "add", "data", "{\"CUSTOMERNAME\":\"" + customer + "\",\"CURR\":\"RMB\",\"SETTLETYPE\":1,\"RECVTIME\":\"2026-06-01\"}");
            string app = Convert.ToString(Scalar("SELECT BILLNO FROM ch_fee_recvapplication WHERE CUSTOMERNAME = @p0", customer));
            // Two separate AddBill calls on the same application, each with one fee (-F1, then
            // -F2).
            for (int n = 1; n <= 2; n++)
                Assert.Contains("\"Success\": true", job.Call("AddBill", "billno", app, "billcust", customer, "billcurr", "RMB", "custgroup", "false", "feesql", "f.GID in ('" + bs + "-F" + n + "')", "storeCurrExrate", "[]"));
            // Both fees must have their order amounts: 100 + 200 = 300. If the second AddBill took
            // nothing, the sum would be 100.
            Assert.Equal(300m, Convert.ToDecimal(Scalar("SELECT SUM(ORDERAMOUNT) FROM ch_fee WHERE BSNO = @p0", bs)));
        }

        [Fact]
        public void TheApplicationsIndexFeeListsTakeTheChosenApplication()
        {
            // Each side is a controller, its application table and its fee type: 1 for receivable,
            // 2 for pay.
            foreach (var side in new[] { new[] { "Account/Chfee_recvapplication", "ch_fee_recvapplication", "1" }, new[] { "Account/Chfee_payapplication", "ch_fee_payapplication", "2" } })
            {
                var job = new Job(side[0]);
                Assert.Contains("View.chosenKey(\"grid\", \"c.BILLNO\", \"BILLNO\")", job.View("Index"));
                string customer = WebSession.Unique("客户"), bs = Bill(customer, Convert.ToInt32(side[2]));
                job.Call("Save", "opstatus", "add", "data", "{\"CUSTOMERNAME\":\"" + customer + "\",\"CURR\":\"RMB\",\"SETTLETYPE\":1}");
                string app = Convert.ToString(Scalar("SELECT BILLNO FROM " + side[1] + " WHERE CUSTOMERNAME = @p0", customer));
                // Only -F1 is added, so -F2 stays open for the customer.
                job.Call("AddBill", "billno", app, "billcust", customer, "billcurr", "RMB", "custgroup", "false", "feesql", "f.GID in ('" + bs + "-F1')", "storeCurrExrate", "[]");
                Assert.Contains(bs + "-F1", job.Call("GetBillList", "condition", "c.BILLNO='" + app + "'", "sort", ""));
                // 100 must be followed by a dot, comma or newline, so an amount such as 1000 does
                // not match.
                Assert.Matches("\"AMOUNT\": 100[.,\n]", job.Call("GetBillSum", "condition", "c.BILLNO='" + app + "'"));
                // The open fee list shows -F2 but not -F1, which the application now holds.
                string open = job.Call("GetFeeDetailList", "sort", "", "condition", "f.CUSTOMERNAME='" + customer + "'");
                Assert.Contains(bs + "-F2", open);
                Assert.DoesNotContain(bs + "-F1", open);
            }
        }

        [Fact]
        public void TheOtherIndexesSendTheirFeeQueriesTheChosenRow()
        {
            // no Index sends its own search box to a fee or bill query (the box's columns are not the query's: HTTP 500)
            foreach (var v in new[] { "Chfee_Foreignsettlement/PayIndex", "Chfee_ForeignPay/Index", "Chfee_invoiceapplication/Index", "Chfee_Invoicehexiao/Index", "Chfee_settlement/PayIndex", "Chfee_Audit/Index", "Chfee_payapplication/Index" })
            {
                // The view name is both the Job's entry and the page that is read, for example
                // PayIndex under Chfee_Foreignsettlement.
                string page = new Job("Account/" + v.Split('/')[0], v.Split('/')[1]).View(v.Split('/')[1]);
                // Matches an action path such as '/GetFeeDataList' followed by an options object
                // that contains View.condition("search") before the object's closing brace.
                Assert.DoesNotMatch("/(GetBill\\w*|GetFee\\w*|GetAddSum|GetAppBodyList|GetAPBodyList|GetAdvancePayment|GetChildDataList|GetBLListData|GetBLData|GetPayListData|AllAudit|GetBal\\w*)', \\{[^}]*View.condition\\(\"search\"\\)", page);
            }
            // 付费申请's balance buttons: the chosen application's customer's balance applications, and the fees of the one chosen there
            var job = new Job("Account/Chfee_payapplication");
            // Chained seed: a balance application bal, a write-off whose BILLNO and BALBILLNO are
            // both bal, and an invoice detail under bill bal holding fee -F1.
            string customer = WebSession.Unique("客户"), bs = Bill(customer, 2), bal = WebSession.Unique("BAL");
            WebSession.Execute("INSERT INTO ch_fee_balapplication (GID, BILLNO, BILLSTATUS, CUSTOMERNAME, CURR, APPLYTIME, ISDELETE, APPLICANT) VALUES (@p0, @p0, 0, @p1, 'RMB', GETDATE(), 0, @p2)", bal, customer, Admin);
            WebSession.Execute("INSERT INTO ch_fee_invoicehexiao (BILLNO, BALBILLNO, BILLSTATUS, CUSTOMERNAME, CURR) VALUES (@p0, @p0, 0, @p1, 'RMB')", bal, customer);
            WebSession.Execute("INSERT INTO ch_fee_do_invoice (GID, BILLNO, BSNO, FEEID, CUSTOMERNAME, CURRENCY, AMOUNT, ORIGAMOUNT, FEETYPE) VALUES (@p0, @p0, @p1, @p2, @p3, 'RMB', 100, 100, 2)", bal, bs, bs + "-F1", customer);
            // The balance applications are listed by the customer alone.
            Assert.Contains(bal, job.Call("GetBalAddList", "start", "0", "limit", "100", "sort", "", "condition", "cm.CUSTOMERNAME='" + customer + "'"));
            // The subquery turns the balance application into its write-off's BILLNO, which is bal
            // again. That in turn finds the detail row holding -F1.
            Assert.Contains(bs + "-F1", job.Call("GetBalFeeDetailList", "sort", "", "condition", "d.BILLNO in (select BILLNO FROM ch_fee_invoicehexiao WHERE BALBILLNO='" + bal + "')"));
        }

        [Fact]
        public void ANewPaymentAndLineSavedTwiceAreOneRecordEach()
        {
            var payment = new Job("Import/Payment");
            // The edit page must load its list sorted by id, newest first.
            Assert.Contains("load(\"\", '[{\"property\":\"id\",\"direction\":\"DESC\"}]')", payment.View("Edit?handle=add"));
            string remark = WebSession.Unique("PAY");
            // An empty GID makes this a new payment.
            Assert.Contains("\"Success\": true", payment.Call("Save", "PaymentBody", "[{\"GID\":\"\",\"REMARK\":\"" + remark + "\",\"DHF\":5}]", "PaymentDelBody", "[]"));
            string stored = payment.Call("GetDataList", "start", "0", "limit", "1", "sort", "", "condition", "remark='" + remark + "'");   // ImportTradeAndContainerScreensTests puts a payment of its own id in
            // The server-given GID is read from the listed row, so the second save can name the
            // same record.
            string gid = System.Text.RegularExpressions.Regex.Match(stored, "\"GID\":\\s*\"([^\"]*)\"").Groups[1].Value;
            Assert.Contains(remark, stored);
            // The same GID with DHF 6. A second insert here would leave 2,6 instead of 1,6.
            Assert.Contains("\"Success\": true", payment.Call("Save", "PaymentBody", "[{\"GID\":\"" + gid + "\",\"REMARK\":\"" + remark + "\",\"DHF\":6}]", "PaymentDelBody", "[]"));
            Assert.Equal("1,6", Convert.ToString(Scalar("SELECT CAST(COUNT(*) AS varchar(9)) + ',' + CAST(CAST(MAX(DHF) AS int) AS varchar(9)) FROM import_payment WHERE REMARK = @p0", remark)));

            var lines = new Job("TruckMng/ValreRel_LK_Line");
            // The page gives a row a GID on the client when it has none, so the GID it sends is
            // known before saving.
            Assert.Contains("d.GID = d.GID || View.guid()", lines.View("Edit?handle=add"));
            string line = Guid.NewGuid().ToString(), name = WebSession.Unique("LINE");
            // INSERTED empty marks the row as new; INSERTED 1 on the second save marks it as
            // already stored.
            Assert.Contains("\"Success\": true", lines.Call("SaveLine", "Body", "[{\"GID\":\"" + line + "\",\"NAME\":\"" + name + "\",\"INSERTED\":\"\"}]", "DelBody", "[]"));
            Assert.Contains(name, lines.Call("GetDataList", "start", "0", "limit", "1", "sort", "", "condition", "GID='" + line + "'"));
            Assert.Contains("\"Success\": true", lines.Call("SaveLine", "Body", "[{\"GID\":\"" + line + "\",\"NAME\":\"" + name + "\",\"Remark\":\"again\",\"INSERTED\":\"1\"}]", "DelBody", "[]"));
            // 1,again: one row, and it carries the second save's Remark.
            Assert.Equal("1,again", Convert.ToString(Scalar("SELECT CAST(COUNT(*) AS varchar(9)) + ',' + MAX(Remark) FROM tValreRel_LK_Line WHERE NAME = @p0", name)));
        }

        [Fact]
        public void PayEditListsTheWriteOffsCustomersPayApplicationsAndBankCheckingOffersNoNew()
        {
            var pay = new Job("Account/Chfee_ForeignPay");
            // IN is given a length of 10, which keeps the invoice number short for INVNO.
            string carrier = WebSession.Unique("船东"), inv = WebSession.Unique("IN", 10), bs = WebSession.Unique("topseae");
            // This bill has no OP, unlike the ones Bill makes.
            WebSession.Execute("INSERT INTO op_seae (BSNO, CUSTNO, MBLNO, CUSTOMERNAME, CORPID, BSSTATUS, FEESTATUS) VALUES (@p0, @p0, @p0, @p1, 'C0000000-0000-0000-0000-000000000001', 0, 0)", bs, carrier);
            // One payable fee of 700 for the carrier.
            WebSession.Execute("INSERT INTO ch_fee (GId, BsNo, FeeType, FeeName, CustomerName, Amount, Currency, ExChangerate, FeeStatus, Settlement, OrderAmount, OrderSettlement, Invoice, OrderInvoice, ORDERINVSETTLEMENT, IsInvoice) VALUES (@p0, @p1, 2, N'运费', @p2, 700, 'RMB', 1, 0, 0, 0, 0, 0, 0, 0, 0)", Guid.NewGuid().ToString(), bs, carrier);
            pay.Call("Save", "opstatus", "add", "data", "{\"CUSTOMERNAME\":\"" + carrier + "\",\"BILLSTATUS\":1,\"CURR\":\"RMB\",\"SETTLETYPE\":1,\"PAYTYPE\":1,\"INVDATE\":\"\",\"COMPANYID\":\"C0000000-0000-0000-0000-000000000001\"}");
            string app = Convert.ToString(Scalar("SELECT BILLNO FROM ch_fee_payapplication WHERE CUSTOMERNAME = @p0", carrier));
            // The fee is chosen by the bill's BSNO alone, and it goes into the carrier's new pay
            // application.
            pay.Call("AddBill", "billno", app, "billcust", carrier, "billcurr", "RMB", "feesql", "f.BSNO='" + bs + "'", "storeCurrExrate", "[]");

            var job = new Job("Account/Chfee_Invoicehexiao");
            // The write-off's edit page must look up pay applications by the loaded record's
            // customer. It must also send the bill currency and rates to AddPayBill.
            string view = job.View("PayEdit?handle=edit");
            Assert.Contains("condition: View.key(\"cm.CUSTOMERNAME\", View.col(loaded, \"CUSTOMERNAME\"))", view);
            Assert.Contains("billcurr: View.val(\"a_AddPayBill_billcurr\", loaded, \"CURR\"), storeCurrExrate: JSON.stringify(rates || [])", view);
            // The write-off's reply is not checked; the pay list is asked by customer next.
            job.Call("Save", "opstatus", "add", "data", "{\"BILLNO\":\"\",\"BILLSTATUS\":\"1\",\"CURR\":\"RMB\",\"CUSTOMERNAME\":\"" + carrier + "\",\"INVNO\":\"" + inv + "\",\"INVDATE\":\"2026-06-08\",\"TAXRATE\":0}");
            // The carrier's pay application must show up in the write-off's pay list.
            Assert.Contains("\"BILLNO\": \"" + app + "\"", job.Call("GetPayListData", "condition", "cm.CUSTOMERNAME='" + carrier + "'", "sort", ""));

            Assert.DoesNotContain("handle=add", new Job("MvcShipping/MsCtBankChecking").View("Index"));   // Edit has no save: nothing to add
        }
    }
}
