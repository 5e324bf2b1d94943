/*
 * Integration tests that drive the finance and office screens over HTTP and check their results in
 * the database. Each test seeds rows with the Fee and OneStepFlow helpers or direct SQL, then
 * calls screen actions through MvcJob or the local Screen class. The steps run in order: a sum or
 * picker first, then Save to create a head, a lookup of the new BILLNO by a unique customer or
 * invoice name, then AddBill or another attach action. Tests that change shared settings read the
 * old value first and put it back in a finally block.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>The Account applications' and settlements' sums and bill pickers,
    /// OA's pickers, and the finance screens' remaining data actions.</summary>
    public class AccountSumsAndPickersTests
    {
        /// <summary>
        /// Passed as the auditor of the one-step workflow and as the loan's operator.
        /// </summary>
        const string Admin = "U0000000-0000-0000-0000-000000000001";
        /// <summary>
        /// Stamped as CORPID or COMPANYID on every bill, application, rate and loan the tests
        /// create, so the screens' company filters see them.
        /// </summary>
        const string Company = "C0000000-0000-0000-0000-000000000001";

        /// <summary>A screen opened from its menu entry, its data actions posted as its view's script does.</summary>
        class Screen
        {
            /// <summary>
            /// Each Screen has its own session. A login and any server-side state stay with that
            /// one screen object.
            /// </summary>
            public readonly WebSession Web = new WebSession();
            readonly string controller;

            /// <summary>
            /// Logging in comes first: the login response must already link to this screen's entry,
            /// and only then is the entry page fetched and checked for a form. If the account can't
            /// reach the screen, construction fails before any data action runs.
            /// </summary>
            public Screen(string controllerPath, string entry)
            {
                controller = controllerPath;
                Assert.Contains("/" + controllerPath + "/" + entry, Web.LogIn("DEMO", "admin", "123456"));
                Assert.Contains("<form", Web.Get(controllerPath + "/" + entry));
            }

            /// <summary>
            /// Takes fields as alternating name and value pairs. A trailing name with no value is
            /// dropped by the loop, and a repeated name keeps its last value.
            /// </summary>
            public string Call(string action, params string[] fields)
            {
                var form = new System.Collections.Generic.Dictionary<string, string>();
                for (int i = 0; i + 1 < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
                // On failure, the error is thrown again with the action name and up to 600
                // characters of the error page's heading and details block. The original exception
                // stays attached as the inner exception.
                try { return Web.Post(controller + "/" + action, form); }
                catch (Exception e) { throw new Exception(action + ": " + Regex.Match(e.Message, "<h2[^>]*>(.*?)</h2>.*?<div class=\"details\">(.{0,600})", RegexOptions.Singleline).Value, e); }
            }
        }

        /// <summary>A sea export bill that the admin operates, with one fee of the kind given (1 receivable, 2 payable) for the customer.</summary>
        static string Fee(string bs, string customer, int feeType, decimal amount, string currency = "RMB")
        {
            // The new fee's GId is returned so tests can read that exact row's ORDERAMOUNT,
            // SETTLEMENT or FeeStatus later.
            string fee = Guid.NewGuid().ToString();
            // The NOT EXISTS guard makes the bill insert happen once per bs. A second Fee call
            // with the same bs, as in the audit test, adds only another fee. BSNO, CUSTNO and
            // MBLNO all take bs, which is why audit lists can be checked for MBLNO equal to the
            // bill number.
            WebSession.Execute("INSERT INTO op_seae (BSNO, CUSTNO, MBLNO, CUSTOMERNAME, CORPID, BSSTATUS, FEESTATUS, OP, SALE, CUSTSERVICE, DOC) SELECT @p0, @p0, @p0, @p1, @p2, 0, 0, N'管理员', N'管理员', N'管理员', N'管理员' WHERE NOT EXISTS (SELECT 1 FROM op_seae WHERE BSNO = @p0)", bs, customer, Company);
            // The fee starts with exchange rate 1, status 0 and every settled, ordered and
            // invoiced amount at 0, so all of Amount is still open to the pickers.
            WebSession.Execute("INSERT INTO ch_fee (GId, BsNo, FeeType, FeeName, CustomerName, Amount, Currency, ExChangerate, FeeStatus, Settlement, OrderAmount, OrderSettlement, Invoice, OrderInvoice, ORDERINVSETTLEMENT, IsInvoice) VALUES (@p0, @p1, @p2, N'运费', @p3, @p4, @p5, 1, 0, 0, 0, 0, 0, 0, 0, 0)", fee, bs, feeType, customer, amount, currency);
            return fee;
        }

        /// <summary>
        /// Makes sure a workflow type with this name exists, along with a default workflow and a
        /// single last step audited by Admin. Calls after the first return early, so the row count
        /// stays at one.
        /// </summary>
        static void OneStepFlow(string name)
        {
            if (Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM workflow_type WHERE NAME = @p0", name)) > 0) return;
            // The new type number is one past the highest in use, or 901 when the table is empty,
            // because ISNULL falls back to 900.
            string type = Convert.ToString(WebSession.Scalar("SELECT ISNULL(MAX(TYPENO), 900) + 1 FROM workflow_type")), flow = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO workflow_type (GID, NAME, DESCRIPTION, TYPENO) VALUES (@p0, @p1, @p1, @p2)", Guid.NewGuid().ToString(), name, type);
            WebSession.Execute("INSERT INTO workflow (GID, NAME, DESCRIPTION, TYPE, ISDEFAULT) VALUES (@p0, @p1, @p1, @p2, 1)", flow, name, type);
            WebSession.Execute("INSERT INTO workflow_step (GID, NAME, STEPNO, GROUPID, AUDITOR, NEXTGROUP, ISLAST, WORKFLOWID, DESCRIPTION) VALUES (@p0, 's1', 1, 1, @p1, '0', 1, @p2, N'财务')", Guid.NewGuid().ToString(), Admin, flow);
        }

        [Fact]
        public void ReceiptAndInvoiceApplicationsAndInvoicesSumTheFeesOfferedAndTaken()
        {
            // Receipt application: the unattached receivable of 500 is offered, attached to a new
            // application, summed there as a receipt, and then no longer offered.
            var recv = new MvcJob("Account/Chfee_recvapplication");
            string bs = WebSession.Unique("topseae"), customer = WebSession.Unique("客户");
            string fee = Fee(bs, customer, 1, 500);
            Assert.Contains("\"AMOUNT\": 500", recv.Call("GetAddSum", "condition", "f.BSNO='" + bs + "'"));
            string bills = recv.Call("GetBillDataList", "start", "0", "limit", "20", "sort", "", "condition", "f.BSNO='" + bs + "'");
            Assert.Contains("\"BSNO\": \"" + bs + "\"", bills);
            Assert.Contains("\"RMBDrAmount\": 500", bills);
            recv.Call("Save", "opstatus", "add", "data", "{\"CUSTOMERNAME\":\"" + customer + "\",\"CURR\":\"RMB\",\"SETTLETYPE\":1,\"RECVTIME\":\"2026-06-01\",\"REMARK\":\"L2\"}");
            // The customer name is unique to this run, so it picks out the application Save just
            // created.
            string bill = Convert.ToString(WebSession.Scalar("SELECT BILLNO FROM ch_fee_recvapplication WHERE CUSTOMERNAME = @p0", customer));
            // An empty billcurr is sent here, while the other screens send RMB.
            Assert.Contains("\"Success\": true", recv.Call("AddBill", "billno", bill, "billcust", customer, "billcurr", "", "feesql", "f.BSNO='" + bs + "'", "storeCurrExrate", "[]"));
            string sum = recv.Call("GetBillSum", "condition", "BILLNO='" + bill + "'");
            Assert.Contains("\"FEETYPEREF\": \"收\"", sum);
            Assert.Contains("\"AMOUNT\": 500", sum);
            // Once the fee is taken into the application, the add-sum for the same bill no longer
            // shows 500.
            Assert.DoesNotContain("\"AMOUNT\": 500", recv.Call("GetAddSum", "condition", "f.BSNO='" + bs + "'"));

            var app = new MvcJob("Account/Chfee_invoiceapplication");
            string bs2 = WebSession.Unique("topseae"), customer2 = WebSession.Unique("客户");
            Fee(bs2, customer2, 1, 800);
            Assert.Contains("\"AMOUNT\": 800", app.Call("GetAddSum", "condition", "f.BSNO='" + bs2 + "'"));
            Assert.Contains("\"BSNO\": \"" + bs2 + "\"", app.Call("GetBillDataList", "start", "0", "limit", "20", "sort", "", "condition", "f.BSNO='" + bs2 + "'"));
            app.Call("Save", "opstatus", "add", "data", "{\"CUSTOMERNAME\":\"" + customer2 + "\",\"CURRENCY\":\"RMB\",\"INVOICECUSTNAME\":\"" + customer2 + "\",\"APPLYTIME\":\"2026-06-01\",\"REMARK\":\"L2\"}", "body", "[]");
            // The invoice application's AddBill also needs the head's GID, so the GID is read
            // first and BILLNO is looked up through it.
            string gid2 = Convert.ToString(WebSession.Scalar("SELECT GID FROM ch_fee_invoiceapplication WHERE CUSTOMERNAME = @p0", customer2));
            string bill2 = Convert.ToString(WebSession.Scalar("SELECT BILLNO FROM ch_fee_invoiceapplication WHERE GID = @p0", gid2));
            Assert.Contains("\"Success\": true", app.Call("AddBill", "billno", bill2, "billcust", customer2, "billcurr", "RMB", "feesql", "f.BSNO='" + bs2 + "'", "storeCurrExrate", "[]", "islist", "false", "GID", gid2));
            Assert.Contains("\"AMOUNT\": 800", app.Call("GetBillSum", "condition", "BILLNO='" + bill2 + "'"));

            var inv = new MvcJob("Account/Chfee_invoice");
            // The invoice number is unique for the run, and the invoice head is found by it.
            string bs3 = WebSession.Unique("topseae"), customer3 = WebSession.Unique("客户"), no = WebSession.Unique("INV", 10);
            Fee(bs3, customer3, 1, 300);
            Assert.Contains("\"AMOUNT\": 300", inv.Call("GetAddSum", "condition", "f.BSNO='" + bs3 + "'"));
            Assert.Contains("\"BSNO\": \"" + bs3 + "\"", inv.Call("GetBillDataList", "start", "0", "limit", "20", "sort", "", "condition", "f.BSNO='" + bs3 + "'"));
            // One head JSON is reused for Save, AddBill and ExpInv. The later calls insert GID and
            // BILLNO at its single opening brace.
            string head = "{\"CUSTOMERNAME\":\"" + customer3 + "\",\"INVOICECUSTNAME\":\"" + customer3 + "\",\"CURRENCY\":\"RMB\",\"INVOICENO\":\"" + no + "\",\"INVOICEMAKETIME\":\"2026-06-02\",\"ETD\":\"\",\"EXCHANGERATE\":0}";
            inv.Call("Save", "opstatus", "add", "data", head, "body", "[]");
            string gid3 = Convert.ToString(WebSession.Scalar("SELECT GID FROM ch_fee_invoice WHERE INVOICENO = @p0", no));
            string bill3 = Convert.ToString(WebSession.Scalar("SELECT BILLNO FROM ch_fee_invoice WHERE GID = @p0", gid3));
            // The invoice screen takes the whole head as "bill" instead of separate billno and
            // billcust fields.
            Assert.Contains("\"Success\": true", inv.Call("AddBill", "bill", head.Replace("{", "{\"GID\":\"" + gid3 + "\",\"BILLNO\":\"" + bill3 + "\","), "feesql", "f.BSNO='" + bs3 + "'", "storeCurrExrate", "[]", "islist", "false", "GID", gid3));
            Assert.Contains("\"AMOUNT\": 300", inv.Call("GetBillSum", "condition", "BILLNO='" + bill3 + "'"));
            // the invoices chosen in the list, exported for the tax software
            string export = inv.Call("ExpInv", "bills", "[" + head.Replace("{", "{\"GID\":\"" + gid3 + "\",\"BILLNO\":\"" + bill3 + "\",") + "]");
            // The export reply names a file under the export folder, starting with the invoice
            // number and a dash.
            Assert.Contains("\"Data\": \"../../EDIFiles/ExportInv/" + no + "-", export);
            // The leading ../../ is cut off so the file can be fetched relative to the site. The
            // XML must carry the bill number and the buyer name.
            string xml = inv.Web.Get(Regex.Match(export, "\"Data\": \"../../([^\"]+)\"").Groups[1].Value);
            Assert.Contains("<Djh>" + bill3 + "</Djh>", xml);
            Assert.Contains("<Gfmc>" + customer3 + "</Gfmc>", xml);
        }
            [Fact]
        public void PayApplicationsSumTheirFeesListThemForAuditAndTakeAWriteOffsBalance()
        {
            // Pay application: a payable fee of 700 goes through the same offer, attach and sum
            // steps as receipts. It must then show in the audit list by fee id.
            var pay = new MvcJob("Account/Chfee_payapplication");
            string bs = WebSession.Unique("topseae"), carrier = WebSession.Unique("船东");
            string fee = Fee(bs, carrier, 2, 700);
            Assert.Contains("\"AMOUNT\": 700", pay.Call("GetAddSum", "condition", "f.BSNO='" + bs + "'"));
            string bills = pay.Call("GetBillDataList", "start", "0", "limit", "20", "sort", "", "condition", "f.BSNO='" + bs + "'");
            Assert.Contains("\"BSNO\": \"" + bs + "\"", bills);
            // Payables are reported in the credit column, while the receipt test checks the debit
            // column.
            Assert.Contains("\"RMBCrAmount\": 700", bills);
            pay.Call("Save", "opstatus", "add", "data", "{\"CUSTOMERNAME\":\"" + carrier + "\",\"BILLSTATUS\":1,\"CURR\":\"RMB\",\"SETTLETYPE\":1,\"PAYTYPE\":1,\"INVDATE\":\"\",\"COMPANYID\":\"" + Company + "\"}");
            string app = Convert.ToString(WebSession.Scalar("SELECT BILLNO FROM ch_fee_payapplication WHERE CUSTOMERNAME = @p0", carrier));
            Assert.Contains("\"Success\": true", pay.Call("AddBill", "billno", app, "billcust", carrier, "billcurr", "RMB", "feesql", "f.BSNO='" + bs + "'", "storeCurrExrate", "[]"));
            string sum = pay.Call("GetBillSum", "condition", "BILLNO='" + app + "'");
            Assert.Contains("\"FEETYPEREF\": \"付\"", sum);
            Assert.Contains("\"AMOUNT\": 700", sum);
            string audit = pay.Call("GetBillAuditList", "condition", "c.BILLNO='" + app + "'", "sort", "");
            Assert.Contains("\"FEEID\": \"" + fee + "\"", audit);
            Assert.Contains("\"MBLNO\": \"" + bs + "\"", audit);

            // The foreign pay screen is opened through its menu. Its Save writes to the same
            // pay-application table, which is why the BILLNO is looked up there.
            var foreign = new Screen("Account/Chfee_ForeignPay", "Index");
            string bs2 = WebSession.Unique("topseae"), carrier2 = WebSession.Unique("船东");
            string fee2 = Fee(bs2, carrier2, 2, 900);
            Assert.Contains("\"AMOUNT\": 900", foreign.Call("GetAddSum", "condition", "f.BSNO='" + bs2 + "'"));
            Assert.Contains("\"BSNO\": \"" + bs2 + "\"", foreign.Call("GetBillDataList", "start", "0", "limit", "20", "sort", "", "condition", "f.BSNO='" + bs2 + "'"));
            foreign.Call("Save", "opstatus", "add", "data", "{\"CUSTOMERNAME\":\"" + carrier2 + "\",\"BILLSTATUS\":1,\"CURR\":\"RMB\",\"SETTLETYPE\":1,\"PAYTYPE\":1,\"INVDATE\":\"\",\"COMPANYID\":\"" + Company + "\"}");
            string app2 = Convert.ToString(WebSession.Scalar("SELECT BILLNO FROM ch_fee_payapplication WHERE CUSTOMERNAME = @p0", carrier2));
            Assert.Contains("\"Success\": true", foreign.Call("AddBill", "billno", app2, "billcust", carrier2, "billcurr", "RMB", "feesql", "f.BSNO='" + bs2 + "'", "storeCurrExrate", "[]"));
            Assert.Contains("\"AMOUNT\": 900", foreign.Call("GetBillSum", "condition", "BILLNO='" + app2 + "'"));
            Assert.Contains("\"FEEID\": \"" + fee2 + "\"", foreign.Call("GetBillAuditList", "condition", "c.BILLNO='" + app2 + "'", "sort", ""));

            // a write-off's balance application, taken into a pay application
            var hx = new Screen("Account/Chfee_Invoicehexiao", "Index");
            string bs3 = WebSession.Unique("topseae"), carrier3 = WebSession.Unique("船东"), inv = WebSession.Unique("IN", 10);
            string fee3 = Fee(bs3, carrier3, 2, 520);
            // A blank BILLNO lets the server number the write-off. The run-unique invoice number
            // is then used to find it.
            hx.Call("Save", "opstatus", "add", "data", "{\"BILLNO\":\"\",\"BILLSTATUS\":\"1\",\"CURR\":\"RMB\",\"CUSTOMERNAME\":\"" + carrier3 + "\",\"INVNO\":\"" + inv + "\",\"INVDATE\":\"2026-06-09\",\"TAXRATE\":0}");
            string writeOff = Convert.ToString(WebSession.Scalar("SELECT BILLNO FROM ch_fee_invoicehexiao WHERE INVNO = @p0", inv));
            Assert.Contains("\"Success\": true", hx.Call("AddBill", "billno", writeOff, "billcust", carrier3, "billcurr", "RMB", "feesql", "f.BSNO='" + bs3 + "'", "storeCurrExrate", "[]"));
            Assert.Contains("\"AMOUNT\": 520", hx.Call("GetBillSum", "condition", "BILLNO='" + writeOff + "'"));
            // CreateBal writes a balance bill number into the write-off's BALBILLNO. That number
            // is then checked in the balance pay list.
            Assert.Contains("\"Success\": true", hx.Call("CreateBal", "data", "[{\"BILLNO\":\"" + writeOff + "\",\"CUSTOMERNAME\":\"" + carrier3 + "\"}]"));
            string bal = Convert.ToString(WebSession.Scalar("SELECT BALBILLNO FROM ch_fee_invoicehexiao WHERE BILLNO = @p0", writeOff));
            Assert.Contains("\"BILLNO\": \"" + bal + "\"", hx.Call("GetBalPayList", "start", "0", "limit", "20", "sort", "", "condition", "BILLNO='" + bal + "'"));
            // The pay screen already offers the write-off's fee details before any pay application
            // takes the balance.
            Assert.Contains("\"FEEID\": \"" + fee3 + "\"", pay.Call("GetBalFeeDetailList", "sort", "", "condition", "d.BILLNO='" + writeOff + "'"));

            pay.Call("Save", "opstatus", "add", "data", "{\"CUSTOMERNAME\":\"" + carrier3 + "\",\"BILLSTATUS\":1,\"CURR\":\"RMB\",\"SETTLETYPE\":1,\"PAYTYPE\":1,\"INVDATE\":\"\",\"COMPANYID\":\"" + Company + "\"}");
            string app3 = Convert.ToString(WebSession.Scalar("SELECT BILLNO FROM ch_fee_payapplication WHERE CUSTOMERNAME = @p0", carrier3));
            // Taking the 520 balance into a new pay application puts 520 into the fee's
            // ORDERAMOUNT and creates exactly one ch_fee_do row linking the application and the
            // fee.
            Assert.Contains("\"Success\": true", pay.Call("AddBalDetail", "billno", app3, "data", "[{\"BILLNO\":\"" + bal + "\",\"STLAMOUNTRMB\":520,\"STLAMOUNTUSD\":0}]"));
            Assert.Equal(520m, Convert.ToDecimal(WebSession.Scalar("SELECT ISNULL(ORDERAMOUNT, 0) FROM ch_fee WHERE GId = @p0", fee3)));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee_do WHERE BILLNO = @p0 AND FEEID = @p1", app3, fee3)));
            Assert.Contains("\"BILLNO\": \"" + bal + "\"", pay.Call("GetBalList", "billno", app3));
        }
            /// <summary>
            /// Builds the field list that a settlement Save needs: bill type 2, no prepay change,
            /// the head data, and a sub-form for each account kind, each set to RMB. Any extra name
            /// and value pairs are appended after these.
            /// </summary>
            static string[] SettlementHead(string opstatus, string data, params string[] more)
        {
            var f = new System.Collections.Generic.List<string> { "opstatus", opstatus, "billtype", "2", "prepaychange", "false", "data", data,
                "accountsdata", "{\"ACCOUNTS_CURRENCY\":\"RMB\"}", "prepaydata", "{\"PREPAY_CURRENCY\":\"RMB\"}", "ahsrdata", "{\"AHSR_CURRENCY\":\"RMB\"}",
                "financialdata", "{\"FINANCIAL_CURRENCY\":\"RMB\"}", "advancedata", "{\"ADVANCE_CURRENCY\":\"RMB\"}" };
            f.AddRange(more);
            return f.ToArray();
        }

        [Fact]
        public void PaySettlementsSumTheirFeesAndSettleAuditedPayApplicationsAndWriteOffs()
        {
            // Runs the same steps against the domestic and the foreign settlement screens. The
            // foreign one needs its remittance and sub-bill fields on every Save.
            foreach (string screen in new[] { "Account/Chfee_settlement", "Account/Chfee_Foreignsettlement" })
            {
                var job = new Screen(screen, "PayIndex");
                bool foreign = screen.EndsWith("Foreignsettlement");
                // For the foreign screen, the remittance amount and both fees start at 0 and there
                // are no sub-bills. The domestic screen sends no extra fields.
                string[] extra = foreign ? new[] { "PAYRMB", "{\"Amount\":\"0\",\"SXF\":\"0\",\"DHF\":\"0\"}", "Childdata", "[]", "ChildDeldata", "[]" } : new string[0];
                string bs = WebSession.Unique("topseae"), carrier = WebSession.Unique("船东");
                string fee = Fee(bs, carrier, 2, 450);
                // Settlement actions take billtype 2 as an extra field, next to the condition.
                Assert.Contains("\"AMOUNT\": 450", job.Call("GetAddSum", "condition", "f.BSNO='" + bs + "'", "billtype", "2"));
                string bills = job.Call("GetBillDataList", "start", "0", "limit", "20", "sort", "", "condition", "f.BSNO='" + bs + "'", "billtype", "2");
                Assert.Contains("\"BSNO\": \"" + bs + "\"", bills);
                Assert.Contains("\"RMBCrAmount\": 450", bills);
                // Settle mode 0 attaches single fees. Modes 1 and 2 below settle a whole pay
                // application or a whole write-off.
                job.Call("Save", SettlementHead("add", "{\"BILLNO\":\"\",\"CUSTOMERNAME\":\"" + carrier + "\",\"CURR\":\"RMB\",\"SETTLEMODE\":0,\"SETTLETYPE\":1,\"BILLTYPE\":2,\"BILLSTATUS\":1,\"SETTLETIME\":\"2026-06-01\"}", extra));
                string bill = Convert.ToString(WebSession.Scalar("SELECT BILLNO FROM ch_fee_settlement WHERE CUSTOMERNAME = @p0", carrier));
                Assert.Contains("\"Success\": true", job.Call("AddBill", "billno", bill, "billcust", carrier, "billcurr", "RMB", "feesql", "f.BSNO='" + bs + "'", "storeCurrExrate", "[]", "billtype", "2"));
                string sum = job.Call("GetBillSum", "condition", "BILLNO='" + bill + "'");
                Assert.Contains("\"FEETYPEREF\": \"付\"", sum);
                Assert.Contains("\"AMOUNT\": 450", sum);
                if (!foreign)
                {
                    // the finance software's voucher: only locked settlements without one are taken; its currency is the day's common rate
                    string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM ch_fee_settlement WHERE BILLNO = @p0", bill));
                    // Right after Save and AddBill the settlement passes the voucher check. After
                    // UnLockList the same check returns the refusal message.
                    Assert.Contains("\"Success\": true", job.Call("GetIsVoucherJK", "strGids", gid));
                    job.Call("UnLockList", "bills", bill);
                    Assert.Contains("请选择已锁定，且未生成凭证的单据", job.Call("GetIsVoucherJK", "strGids", gid));
                    string curr = WebSession.Unique("C", 6), currGid = Guid.NewGuid().ToString();
                    // The currency's default rate is 3. The dated common rate is 3.25, so a reply
                    // of 3.2500 shows the day's rate is used instead of the default.
                    WebSession.Execute("INSERT INTO code_currency (GID, CODENAME, NAME, DEFAULTRATE) VALUES (@p0, @p1, @p1, 3)", currGid, curr);
                    string day = new DateTime(1901, 1, 1).AddDays(new Random().Next(30000)).ToString("yyyy-MM-dd"); // a day no other rate covers
                    WebSession.Execute("INSERT INTO currency_exchange (GID, CURRENCYID, [VALUE], [TYPE], STARTTIME, ENDTIME, COMPANYID, ISDELETE) VALUES (@p0, @p1, 3.25, 'common', @p2, @p2, @p3, 0)",
                        Guid.NewGuid().ToString(), currGid, day, Company);
                    string rate = job.Call("GetCodeCurrencyListJK", "sVOUDATE", day);
                    Assert.Contains("\"CURR\": \"" + curr + "\"", rate);
                    Assert.Contains("\"FCYEXRATE\": \"3.2500\"", rate);
                }
                else
                {
                    // the foreign settlement's sub-bills and its remittance fee, kept with the head
                    string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM ch_fee_settlement WHERE BILLNO = @p0", bill)), child = WebSession.Unique("CH", 12);
                    // An edit Save carries the remittance fees 5 and 2 and one new sub-bill. The
                    // sub-bill is then listed under the settlement's BILLNO, and the fees are read
                    // back.
                    Assert.Contains("\"Success\": true", job.Call("Save", SettlementHead("edit", "{\"GID\":\"" + gid + "\",\"BILLNO\":\"" + bill + "\",\"CUSTOMERNAME\":\"" + carrier + "\",\"CURR\":\"RMB\",\"SETTLEMODE\":0,\"SETTLETYPE\":1,\"BILLTYPE\":2,\"BILLSTATUS\":1,\"SETTLETIME\":\"2026-06-01\"}",
                        "PAYRMB", "{\"Amount\":\"0\",\"SXF\":\"5\",\"DHF\":\"2\"}", "Childdata", "[{\"GID\":\"" + Guid.NewGuid() + "\",\"CHILDNAME\":\"分单\",\"CHILDNO\":\"" + child + "\"}]", "ChildDeldata", "[]")));
                    Assert.Contains("\"CHILDNO\": \"" + child + "\"", job.Call("GetChildDataList", "condition", "BSNO='" + bill + "'"));
                    string payrmb = job.Call("GetPAYRMBData", "handle", "edit", "condition", "BILLNO='" + bill + "'");
                    // Field returns the raw text, so 5 is parsed as a decimal. This way "5" and
                    // "5.00" both pass.
                    Assert.Equal(5m, decimal.Parse(Field(payrmb, "SXF")));
                    Assert.Equal(2m, decimal.Parse(Field(payrmb, "DHF")));
                }

                // an audited pay application, settled by its amount (settle mode 1)
                var pay = new MvcJob("Account/Chfee_payapplication");
                string bs2 = WebSession.Unique("topseae"), carrier2 = WebSession.Unique("船东");
                string fee2 = Fee(bs2, carrier2, 2, 700);
                pay.Call("Save", "opstatus", "add", "data", "{\"CUSTOMERNAME\":\"" + carrier2 + "\",\"BILLSTATUS\":1,\"CURR\":\"RMB\",\"SETTLETYPE\":1,\"PAYTYPE\":1,\"INVDATE\":\"\",\"COMPANYID\":\"" + Company + "\"}");
                string app = Convert.ToString(WebSession.Scalar("SELECT BILLNO FROM ch_fee_payapplication WHERE CUSTOMERNAME = @p0", carrier2));
                pay.Call("AddBill", "billno", app, "billcust", carrier2, "billcurr", "RMB", "feesql", "f.BSNO='" + bs2 + "'", "storeCurrExrate", "[]");
                // BILLSTATUS is changed in the table directly instead of through an audit screen.
                WebSession.Execute("UPDATE ch_fee_payapplication SET BILLSTATUS = 0 WHERE BILLNO = @p0", app); // audited
                job.Call("Save", SettlementHead("add", "{\"BILLNO\":\"\",\"CUSTOMERNAME\":\"" + carrier2 + "\",\"CURR\":\"RMB\",\"SETTLEMODE\":1,\"SETTLETYPE\":1,\"BILLTYPE\":2,\"BILLSTATUS\":1,\"SETTLETIME\":\"2026-06-01\"}", extra));
                string bill2 = Convert.ToString(WebSession.Scalar("SELECT BILLNO FROM ch_fee_settlement WHERE CUSTOMERNAME = @p0", carrier2));
                // The audited application is now offered to the settlement screen.
                string offered = job.Call("GetPayDCList", "start", "0", "limit", "20", "sort", "", "condition", "cm.BILLNO='" + app + "'");
                Assert.Contains("\"BILLNO\": \"" + app + "\"", offered);
                // The full 700 is settled, with 700 left as balance before settling and nothing in
                // USD. The fee's SETTLEMENT becomes 700, and the fee shows in the settlement's
                // application body.
                Assert.Contains("\"Success\": true", job.Call("AddAppDCDetail", "bill", bill2, "data", "[{\"BILLNO\":\"" + app + "\",\"STLAMOUNT\":700,\"BALAMOUNT\":700,\"USDSTLAMOUNT\":0,\"USDBALAMOUNT\":0}]",
                    "curr", "RMB", "storeCurrExrate", "[]", "billtype", "2", "addcurr", "RMB"));
                Assert.Equal(700m, Convert.ToDecimal(WebSession.Scalar("SELECT ISNULL(SETTLEMENT, 0) FROM ch_fee WHERE GId = @p0", fee2)));
                string body = job.Call("GetAppBodyList", "condition", "f.BILLNO='" + bill2 + "'");
                Assert.Contains("\"FEEID\": \"" + fee2 + "\"", body);

                // an audited invoice write-off, settled whole
                var hx = new Screen("Account/Chfee_Invoicehexiao", "Index");
                string bs3 = WebSession.Unique("topseae"), carrier3 = WebSession.Unique("船东"), inv = WebSession.Unique("IN", 10);
                string fee3 = Fee(bs3, carrier3, 2, 260);
                hx.Call("Save", "opstatus", "add", "data", "{\"BILLNO\":\"\",\"BILLSTATUS\":\"1\",\"CURR\":\"RMB\",\"CUSTOMERNAME\":\"" + carrier3 + "\",\"INVNO\":\"" + inv + "\",\"INVDATE\":\"2026-06-06\",\"TAXRATE\":0}");
                string writeOff = Convert.ToString(WebSession.Scalar("SELECT BILLNO FROM ch_fee_invoicehexiao WHERE INVNO = @p0", inv));
                hx.Call("AddBill", "billno", writeOff, "billcust", carrier3, "billcurr", "RMB", "feesql", "f.BSNO='" + bs3 + "'", "storeCurrExrate", "[]");
                // This write-off marks its audited status with a text value, while the pay
                // application above uses the number 0.
                WebSession.Execute("UPDATE ch_fee_invoicehexiao SET BILLSTATUS = N'审核通过' WHERE BILLNO = @p0", writeOff); // audited
                job.Call("Save", SettlementHead("add", "{\"BILLNO\":\"\",\"CUSTOMERNAME\":\"" + carrier3 + "\",\"CURR\":\"RMB\",\"SETTLEMODE\":2,\"SETTLETYPE\":1,\"BILLTYPE\":2,\"BILLSTATUS\":1,\"SETTLETIME\":\"2026-06-01\"}", extra));
                string bill3 = Convert.ToString(WebSession.Scalar("SELECT BILLNO FROM ch_fee_settlement WHERE CUSTOMERNAME = @p0", carrier3));
                Assert.Contains("\"INVNO\": \"" + inv + "\"", job.Call("GetPayInvList", "start", "0", "limit", "20", "sort", "", "condition", "cm.BILLNO='" + writeOff + "'"));
                string apps = "[{\"BILLNO\":\"" + writeOff + "\"}]";
                // Settling the write-off whole sets its fee's SETTLEMENT to 260. Deleting it from
                // the settlement puts SETTLEMENT back to 0 and drops the invoice from the detail
                // list.
                Assert.Contains("\"Success\": true", job.Call("AddPayInvAppDetail", "bill", bill3, "data", apps, "curr", "RMB", "billtype", "2"));
                Assert.Equal(260m, Convert.ToDecimal(WebSession.Scalar("SELECT ISNULL(SETTLEMENT, 0) FROM ch_fee WHERE GId = @p0", fee3)));
                Assert.Contains("\"INVNO\": \"" + inv + "\"", job.Call("GetPayInvdetailList", "billno", bill3));
                Assert.Contains("\"Success\": true", job.Call("DelPayInvAppBill", "data", apps, "billno", bill3, "billtype", "2"));
                Assert.Equal(0m, Convert.ToDecimal(WebSession.Scalar("SELECT ISNULL(SETTLEMENT, 0) FROM ch_fee WHERE GId = @p0", fee3)));
                Assert.DoesNotContain(inv, job.Call("GetPayInvdetailList", "billno", bill3));
            }
        }
            [Fact]
        public void FeesOfBillsAreCheckedAndSubmittedInBulkAndABillIsLockedOnSubmitWhenSetSo()
        {
            // Fee audit screen: the bulk-submit page must render with its own title before any
            // action is called.
            var job = new MvcJob("Account/Chfee_Audit");
            Assert.Contains("(Chfee_Audit - PiLiangSubmit)</h2>", job.Web.Get("Account/Chfee_Audit/PiLiangSubmit"));
            // Fee submission needs a workflow named FeeRecvPayAudit to exist.
            OneStepFlow("FeeRecvPayAudit");
            string bs = WebSession.Unique("topseae"), customer = WebSession.Unique("客户");
            // Two fees on one bill: a receivable of 100 that stays complete, and a payable of 40
            // whose customer name is blanked to make the bill incomplete.
            string done = Fee(bs, customer, 1, 100), blank = Fee(bs, customer, 2, 40);
            // Both fees are set to status 1 so that a submit can visibly move them away from it.
            WebSession.Execute("UPDATE ch_fee SET FeeStatus = 1 WHERE BsNo = @p0", bs);
            WebSession.Execute("UPDATE ch_fee SET CustomerName = '' WHERE GId = @p0", blank);
            // With a blank customer name, the check reports the bill as incomplete for feetype 0
            // and for feetype 2. After the name is restored it returns the success message.
            string check = job.Call("GetErrorFeeMbl", "bsnos", " and BSNO IN ('" + bs + "')", "optype", "op_seae", "feetype", "0");
            Assert.Contains("提单号:" + bs + ", 费用录入不完整", check);
            Assert.Contains("提单号:" + bs + ", 费用录入不完整", job.Call("GetErrorFeeMbl", "bsnos", " and BSNO IN ('" + bs + "')", "optype", "op_seae", "feetype", "2"));
            WebSession.Execute("UPDATE ch_fee SET CustomerName = @p1 WHERE GId = @p0", blank, customer);
            Assert.Contains("提交审核成功", job.Call("GetErrorFeeMbl", "bsnos", " and BSNO IN ('" + bs + "')", "optype", "op_seae", "feetype", "0"));

            WebSession.Execute("UPDATE ch_fee SET CustomerName = '' WHERE GId = @p0", blank);
            // The list form takes up to five bill lists, and only the first is used here. It
            // reports success even while the payable is still blank.
            Assert.Contains("提交审核成功", job.Call("PiliangSubmitAuditlist", "bsnos1", "'" + bs + "'", "bsnos2", "", "bsnos3", "", "bsnos4", "", "bsnos5", "", "optype", "op_seae", "feetype", "0"));
            // The complete receivable leaves status 1. The blank payable stays at 1, and one
            // fee-submitted status row is logged for the bill.
            Assert.NotEqual(1, Convert.ToInt32(WebSession.Scalar("SELECT FeeStatus FROM ch_fee WHERE GId = @p0", done)));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT FeeStatus FROM ch_fee WHERE GId = @p0", blank)));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_status WHERE BSNO = @p0 AND STATUS = N'费用提交'", bs)));
            WebSession.Execute("UPDATE ch_fee SET CustomerName = @p1 WHERE GId = @p0", blank, customer);
            // After the name is restored, submitting by condition with feetype 2 moves the payable
            // off status 1 too.
            Assert.Contains("提交审核成功", job.Call("PiliangSubmitAudit", "bsnos", "BSNO IN ('" + bs + "')", "optype", "op_seae", "feetype", "2"));
            Assert.NotEqual(1, Convert.ToInt32(WebSession.Scalar("SELECT FeeStatus FROM ch_fee WHERE GId = @p0", blank)));

            // locking on submit: off unless the system parameter AuditAutoLock is 1
            string before = Convert.ToString(WebSession.Scalar("SELECT PARAMVALUE FROM sys_param_set WHERE PARAMNAME = 'AuditAutoLock'"));
            string bs2 = WebSession.Unique("topseae");
            Fee(bs2, customer, 1, 100);
            try
            {
                WebSession.Execute("DELETE FROM sys_param_set WHERE PARAMNAME = 'AuditAutoLock'");
                // With the parameter deleted, UpLock reports success but the bill's FEESTATUS
                // stays 0.
                Assert.Contains("\"Success\": true", job.Call("UpLock", "bsno", bs2, "optype", "op_seae"));
                Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT FEESTATUS FROM op_seae WHERE BSNO = @p0", bs2)));
                WebSession.Execute("INSERT INTO sys_param_set (GID, PARAMNAME, PARAMVALUE) VALUES (NEWID(), 'AuditAutoLock', '1')");
                // With the parameter set to 1, UpLock replies with a different message and sets
                // the bill's FEESTATUS to 1.
                Assert.Contains("提交成功", job.Call("UpLock", "bsno", bs2, "optype", "op_seae"));
                Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT FEESTATUS FROM op_seae WHERE BSNO = @p0", bs2)));
            }
            finally
            {
                WebSession.Execute("DELETE FROM sys_param_set WHERE PARAMNAME = 'AuditAutoLock'");
                if (before != "") WebSession.Execute("INSERT INTO sys_param_set (GID, PARAMNAME, PARAMVALUE) VALUES (NEWID(), 'AuditAutoLock', @p0)", before);
            }
        }
            /// <summary>
            /// Returns the first value of the named JSON field, whether quoted or not. The value
            /// stops at a quote, comma or closing brace, so "AMOUNT": 150, gives 150 and "SXF": "5"
            /// gives 5. If the field is missing, the result is an empty string.
            /// </summary>
            static string Field(string json, string name)
        {
            return Regex.Match(json, "\"" + name + "\": \"?([^\",}]*)").Groups[1].Value;
        }

        [Fact]
        public void ClaimsOfferTheBillsToChargeLoansListTheirChequesAndTheStockReportSumsItsLots()
        {
            string bs = WebSession.Unique("topseae"), mbl = WebSession.Unique("MBL");
            // One sea export bill, with a run-unique MBL used as both master and house number, for
            // the claim pickers to find.
            WebSession.Execute("INSERT INTO op_seae (BSNO, CUSTNO, MBLNO, HBLNO, CUSTOMERNAME, CORPID) VALUES (@p0, @p0, @p1, @p1, N'报销客户', @p2)", bs, mbl, Company);
            // Both claim screens must find the bill by its MBL, list the MBL for the company, and
            // return the bill with its operation table name.
            foreach (string claim in new[] { "OA/Baoxiao", "OA/Baoxiao2" })
            {
                var job = new MvcJob(claim);
                Assert.Contains("\"BSNO\": \"" + bs + "\"", job.Call("GetAllBSNO", "condition", " and mblno='" + mbl + "'"));
                Assert.Contains("\"MBLNO\": \"" + mbl + "\"", job.Call("GetTruckMBLNO", "COMPANYID", Company));
                string bills = job.Call("GetTruckBSNO", "MBLNO", mbl);
                Assert.Contains("\"BSNO\": \"" + bs + "\"", bills);
                Assert.Contains("\"OPLB\": \"op_seae\"", bills);
            }

            var bx = new MvcJob("OA/Baoxiao2");
            string remark = WebSession.Unique("BX");
            // A claim saved with one fee row of 150 and a run-unique remark. The remark is how the
            // claim's BXGID is found afterwards.
            Assert.Contains("\"Success\": true", bx.Call("Save", "opstatus", "add", "data", "{\"BXGID\":\"\",\"COMPANY\":\"演示公司\",\"DEPTNAME\":\"操作部\",\"BXSTATUS\":\"1\"}",
                "data2", "{\"REMARK\":\"" + remark + "\",\"CREATEDATE\":\"2026-06-05\"}", "FeeBody", "[{\"GID\":\"" + Guid.NewGuid() + "\",\"FEETYPE\":\"2\",\"FEENAME\":\"差旅费\",\"CURRENCY\":\"RMB\",\"AMOUNT\":\"150\",\"REMARK\":\"" + remark + "\"}]",
                "FeeDelBody", "[]", "Paybody", "[]", "PayDelbody", "[]"));
            string bxgid = Convert.ToString(WebSession.Scalar("SELECT BXGID FROM OA_Baoxiao WHERE REMARK = @p0", remark));
            string body = bx.Call("GetBaoXiao2Body", "condition", "c.BXGID='" + bxgid + "'");
            // The claim body must hold exactly the one fee row, with amount 150.
            Assert.Contains("\"totalCount\": 1", body);
            Assert.Contains("\"FEENAME\": \"差旅费\"", body);
            Assert.Equal(150m, decimal.Parse(Field(body, "AMOUNT")));

            var loan = new MvcJob("OA/Jiekuan");
            string cheque = WebSession.Unique("ZP", 12);
            // A loan of 800 with one cheque. The cheque number is unique for the run and is used
            // to find the loan's BILLNO.
            string saved = loan.Call("Save", "opstatus", "add",
                "data", "{\"GID\":\"\",\"ENTEROPERATOR\":\"" + Admin + "\",\"ENTERDATE\":\"2026-12-13\",\"COMPANYID\":\"" + Company + "\",\"AMOUNT\":\"800\",\"BSNO\":\"" + bs + "\",\"JKSTATUS\":\"0\",\"REMARK\":\"L2\"}",
                "CHEQUEBody", "[{\"GID\":\"" + Guid.NewGuid() + "\",\"CHEQUENO\":\"" + cheque + "\",\"CHEQUEAMOUNT\":\"800\",\"CHEQUECUSTNAME\":\"收款人\",\"PURPOSE\":\"借款\",\"CHEQUEMAKETIME\":\"2026-12-13\"}]", "CHEQUEDelBody", "[]");
            Assert.Contains("\"Success\": true", saved);
            string jk = Convert.ToString(WebSession.Scalar("SELECT BILLNO FROM ch_fee_cheque WHERE CHEQUENO = @p0", cheque));
            Assert.False(string.IsNullOrEmpty(jk));
            string cheques = loan.Call("GetCHEQUE", "condition", "cfc.BILLNO='" + jk + "'");
            Assert.Contains("\"CHEQUENO\": \"" + cheque + "\"", cheques);
            // The cheque's make date comes back as a plain date with no time part.
            Assert.Contains("\"CHEQUEMAKETIME\": \"2026-12-13\"", cheques);

            // the stock report's sum row: a lot of 10 of which 4 went out
            string bl = WebSession.Unique("L2W"), outno = WebSession.Unique("L2O", 20);
            var wms = new MvcJob("MvcShipping/WMS");
            // The stock-in Save returns the new lot's GID. The stock-out below draws 4 of its 10
            // by naming that GID as INBSNO.
            string lot = Field(wms.Call("Save", "opstatus", "add", "WMSINBody", "[]", "WMSINBodyDel", "[]", "WMSRATEBody", "[]", "WMSRATEBodyDel", "[]",
                "data", "{\"GID\":\"\",\"WMSDATE\":\"2026-04-01\",\"CUSTOMERNAME\":\"L2库存客户\",\"STORAGENAME\":\"L2仓\",\"GOODSNAME\":\"冻虾\",\"CHARGEUNIT\":\"吨\",\"GOODSRKSL\":10,\"GOODSSTOCK\":10,\"GOODSPACKSTOCK\":0,\"ASSOCIATEDNO\":\"\",\"BLNO\":\"" + bl + "\",\"CORPID\":\"" + Company + "\"}"), "GID");
            Assert.Contains("\"Success\": true", wms.Call("SaveWMSOUT", "opstatus", "add", "WMSOUTDetailBodyDel", "[]",
                "data", "{\"GID\":\"\",\"BSNO\":\"" + outno + "\",\"ASSOCIATEDNO\":\"\",\"INGIDNEW\":\"\",\"ISCHANGE\":\"False\",\"DODATE\":\"2026-04-10\",\"CUSTOMERNAME\":\"L2库存客户\"}",
                "WMSOUTDetailBody", "[{\"GID\":\"" + Guid.NewGuid() + "\",\"INBSNO\":\"" + lot + "\",\"OUTBSNO\":\"*\",\"CUSTOMERNAME\":\"L2库存客户\",\"GOODSNAME\":\"冻虾\",\"GOODSPFSL\":4,\"GOODSPACKPFSL\":0,\"TRUCKNO\":\"鲁L2\",\"STARTBILLINGDATE\":\"2026-04-01\",\"ENDBILLINGDATE\":\"2026-04-10\",\"ENDBILLINGDATEAP\":\"2026-04-10\"}]"));
            var web = WebSession.Admin();
            Assert.Contains("<form", web.Get("OA/RptWms/RptVwWmsStocktakeIndex"));
            // Only condition3 filters the report, by the run-unique BL number, so the sum row
            // covers this lot alone: 10 in, 4 out, 6 in stock.
            string sum = web.Post("OA/RptWms/GetDataListSum", new System.Collections.Generic.Dictionary<string, string> {
                { "start", "0" }, { "limit", "20" }, { "sort", "" }, { "condition", "" }, { "condition2", "" }, { "condition3", "BLNO='" + bl + "'" }, { "condition4", "" } });
            Assert.Contains("\"totalCount\": 1", sum);
            Assert.Equal(10m, decimal.Parse(Field(sum, "hj_GOODSRKSL")));
            Assert.Equal(4m, decimal.Parse(Field(sum, "hj_GOODSPFSL_OUT")));
            Assert.Equal(6m, decimal.Parse(Field(sum, "hj_GOODSSTOCK")));
        }
            [Fact]
        public void ChartScreensTellWhetherTheYearIsPostedAndWhichSubsidiaryLedgersAnAccountKeeps()
        {
            var chart = new MvcJob("MvcShipping/MsCwGenlegAccitems");
            // When no active account set exists, one is saved first so that the period query below
            // has a start month to fall back on.
            if (WebSession.Scalar("SELECT TOP 1 GID FROM cw_design_startusing WHERE ISDELETE = 0") == null)
                chart.Web.Post("MvcShipping/MsCwDesignStartusing/Save", new System.Collections.Generic.Dictionary<string, string> { { "body", "[{\"GID\":\"*\",\"STARTNAME\":\"L2账套\",\"STARTMONTH\":\"2024-01-01\",\"ISENABLE\":false}]" } });
            // The current period is the month after the latest carry-over. If there has been no
            // carry-over, it is the latest start month. Its first four characters give the year
            // used for the account row.
            string accdate = Convert.ToString(WebSession.Scalar("SELECT isnull((SELECT top 1 SUBSTRING(convert(varchar,dateadd(month,1,(ACCDATE+'-01')),23),1,7) from cw_carry_over ORDER by ACCDATE DESC),"
                + "(select top 1 STARTMONTH from cw_design_startusing where (ISDELETE=0 or ISDELETE is null) order by STARTMONTH desc))"));
            string start = Convert.ToString(WebSession.Scalar("select top 1 GID from cw_design_startusing where (ISDELETE=0 or ISDELETE is null) order by STARTMONTH desc"));
            Assert.True(accdate.Length >= 4, "the seeded start month gives the current period");
            // an account of the current year not yet posted: the chart can still be changed
            string row = Guid.NewGuid().ToString();
            // An account of the current year with ISENABLE 0 stands for a chart that is not yet
            // posted. Enabling then returns the completion message, and the row is removed
            // afterwards.
            WebSession.Execute("INSERT INTO cw_genleg_accitems (GID, ACCNAME, [YEAR], STARTGID, ISENABLE) VALUES (@p0, @p1, @p2, @p3, 0)", row, WebSession.Unique("L2"), accdate.Substring(0, 4), start);
            try { Assert.Contains("操作完成", chart.Call("GetISENABLE", "ISENABLE", "1")); }
            finally { WebSession.Execute("DELETE FROM cw_genleg_accitems WHERE GID = @p0", row); }

            var ledger = new MvcJob("MvcShipping/RptCwGLDetailColumn");
            string accid = WebSession.Unique("8", 10);
            // A detailed debit account for 2024 with ISCORPACC and ISDEPTACC set and ISEMPLACC
            // clear.
            WebSession.Execute("INSERT INTO cw_accitems_gl (GID, ACCID, ACCNAME, DETAILED, DC, [YEAR], [MONTH], ISENABLE, ISDELETE, ISCORPACC, ISDEPTACC, ISEMPLACC, ISITEMACC) VALUES (@p0, @p1, @p1, 1, N'借', '2024', '01', 1, 0, 1, 1, 0, 0)", Guid.NewGuid().ToString(), accid);
            // For a 2024 period the reply lists the two kinds whose flags are set and not the
            // third kind. For a 2025 period the account's kinds are not listed, because the row
            // belongs to 2024.
            string kinds = ledger.Call("GetSubjectAccount", "condition", "ACCID='" + accid + "'", "ACCDATEbgn", "2024-04");
            Assert.Contains("\"NAME\":\"客户\"", kinds);
            Assert.Contains("\"NAME\":\"部门\"", kinds);
            Assert.DoesNotContain("人员", kinds);
            Assert.DoesNotContain("\"NAME\":\"客户\"", ledger.Call("GetSubjectAccount", "condition", "ACCID='" + accid + "'", "ACCDATEbgn", "2025-04"));
        }
        [Fact]
        public void AuditedPayApplicationsAreOfferedSortedByWhatIsLeftOfThem()
        {
            var job = new Screen("Account/Chfee_settlement", "PayIndex");
            string app = WebSession.Unique("PA", 12);
            // An audited pay application of 300 RMB is inserted directly. It must still be offered
            // when the list is sorted descending by a settled or balance column.
            WebSession.Execute("INSERT INTO ch_fee_payapplication (GID, BILLNO, BILLSTATUS, CUSTOMERNAME, AMOUNTRMB, AMOUNTUSD, APPLICANT, APPLYTIME, COMPANYID) VALUES (@p0, @p1, 0, N'船东', 300, 0, @p2, '2026-06-01', @p3)",
                Guid.NewGuid().ToString(), app, Admin, Company);
            foreach (string column in new[] { "STLAMOUNT", "USDBALAMOUNT" })
                Assert.Contains("\"BILLNO\": \"" + app + "\"", job.Call("GetPayDCList", "start", "0", "limit", "20", "sort", "[{\"property\":\"" + column + "\",\"direction\":\"DESC\"}]", "condition", "cm.BILLNO='" + app + "'"));
        }

            [Fact]
        public void SettlementsAskTheFinanceSettingsWhetherSettledAmountsGoIntoVouchers()
        {
            var job = new Screen("Account/Chfee_settlement", "PayIndex");
            // Each entry pairs an action with the settings table it reads, separated by a bar.
            foreach (string check in new[] { "onIsSettlementsopen|cw_design_gl", "onIsSettlementsopenJK|cw_design" })
            {
                string[] c = check.Split('|');
                // Read the current flag and the first row's GID before the change, so the finally
                // block can restore the flag.
                bool open = Convert.ToBoolean(WebSession.Scalar("SELECT TOP 1 ISSETTLEMENTSOPEN FROM " + c[1]));
                string gid = Convert.ToString(WebSession.Scalar("SELECT TOP 1 GID FROM " + c[1]));
                // The action's Success follows the flag. Flipping the flag must flip the reply.
                Assert.Contains("\"Success\": " + (open ? "true" : "false"), job.Call(c[0]));
                try
                {
                    WebSession.Execute("UPDATE " + c[1] + " SET ISSETTLEMENTSOPEN = @p1 WHERE GID = @p0", gid, !open);
                    Assert.Contains("\"Success\": " + (open ? "false" : "true"), job.Call(c[0]));
                }
                finally { WebSession.Execute("UPDATE " + c[1] + " SET ISSETTLEMENTSOPEN = @p1 WHERE GID = @p0", gid, open); }
            }
        }

        [Fact]
        public void ALockedPaySettlementBecomesOneVoucherForTheFinanceSoftware()
        {
            var job = new Screen("Account/Chfee_settlement", "PayIndex");
            string bs = WebSession.Unique("topseae"), carrier = WebSession.Unique("船东");
            Fee(bs, carrier, 2, 450);
            // A plain domestic pay settlement of 450 is built without the foreign extras. It is
            // locked and has no voucher yet, so it can be vouchered.
            job.Call("Save", SettlementHead("add", "{\"BILLNO\":\"\",\"CUSTOMERNAME\":\"" + carrier + "\",\"CURR\":\"RMB\",\"SETTLEMODE\":0,\"SETTLETYPE\":1,\"BILLTYPE\":2,\"BILLSTATUS\":1,\"SETTLETIME\":\"2026-06-01\"}"));
            string bill = Convert.ToString(WebSession.Scalar("SELECT BILLNO FROM ch_fee_settlement WHERE CUSTOMERNAME = @p0", carrier));
            job.Call("AddBill", "billno", bill, "billcust", carrier, "billcurr", "RMB", "feesql", "f.BSNO='" + bs + "'", "storeCurrExrate", "[]", "billtype", "2");
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM ch_fee_settlement WHERE BILLNO = @p0", bill));
            // The voucher head: its kind, voucher date, preparer, a rate of 7, and the rate and
            // settlement switches both off.
            string head = "{\"VKNO\":\"记\",\"VOUDATE\":\"2026-06-01\",\"PREPARED\":\"admin\",\"RATE\":\"7\",\"ISRATE\":false,\"ButtSettlement\":false}";
            string made = job.Call("onAddCwVouchersJK", "strGids", gid, "dataDiv", head, "jsonBody", "[]");
            Assert.Contains("操作完成", made);
            // The voucher number is written back to the settlement. It starts with the digits of
            // the voucher date's year and month, and the reply's Data carries the same number.
            string vouno = Convert.ToString(WebSession.Scalar("SELECT VOUNO FROM ch_fee_settlement WHERE GID = @p0", gid));
            Assert.StartsWith("202606", vouno);
            Assert.Contains("\"Data\": \"" + vouno + "\"", made);
            string ordno = Convert.ToString(WebSession.Scalar("SELECT ORDNO FROM cw_vouchers WHERE VOUALLNO = @p0", vouno));
            // The voucher's debit total is the settled 450. It has two lines whose explanation is
            // the fixed prefix and a space followed by the settlement's bill number.
            Assert.Equal(450m, Convert.ToDecimal(WebSession.Scalar("SELECT AMTDR FROM cw_vouchers WHERE ORDNO = @p0", ordno)));
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM cw_vouitems WHERE ORDNO = @p0 AND EXPLAN = @p1", ordno, "付款 " + bill)));
            // once only
            Assert.Contains("请选择已锁定，且未生成凭证的单据", job.Call("onAddCwVouchersJK", "strGids", gid, "dataDiv", head, "jsonBody", "[]"));
        }
    }
}
