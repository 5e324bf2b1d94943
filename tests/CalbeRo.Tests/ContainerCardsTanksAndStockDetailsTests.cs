/*
 * Integration tests that drive the container, truck-warehouse, stock-report and MSDS screens of
 * the running web application and check both the JSON those actions return and the database rows
 * behind them. Each test follows the same pattern. It seeds rows through screen actions
 * (MvcJob.Call or a WebSession post with alternating field names and values) or inserts them
 * directly with WebSession.Execute. It then calls list or report actions with a raw SQL condition
 * that picks out its own fresh GUIDs and Unique numbers, and reads results with Field or
 * WebSession.Scalar. Tests share only the database, but the steps inside a test depend on their
 * order.
 */
using System;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>The container business card's profit list and bill picker, the truck
    /// warehouse's booking of its bills (CommMng/PubSys Account), the stock reports' details, the
    /// release applications' tanks and the container price list.</summary>
    public class ContainerCardsTanksAndStockDetailsTests
    {
        const string Admin = "U0000000-0000-0000-0000-000000000001";

        /// <summary>
        /// Pulls the first value of a JSON key out of a response without parsing it. It returns an
        /// empty string when the key is absent, and callers such as Stock rely on that.
        /// </summary>
        static string Field(string json, string name)
        {
            // The pattern requires a quote right before the name, so asking for GID does not match
            // LINKGID. It allows spaces after the colon and an optional opening quote, then
            // captures up to the next quote, comma or closing brace. For "\"Amount\": 300," it
            // yields 300, and for "\"BillNo\": \"JH01\"" it yields JH01. Only the first match
            // counts, so with several rows the first row wins. The name is not regex-escaped,
            // which suits the plain key names used here.
            return System.Text.RegularExpressions.Regex.Match(json, "\"" + name + "\":\\s*\"?([^\",}]*)").Groups[1].Value;
        }

        [Fact]
        public void TheContainerCardsProfitListSumsTheCardsFeesByKind()
        {
            // The card saved below refers to this tank number. The tank is saved first, with empty
            // inspection, insurance and lane bodies.
            var tanks = new MvcJob("MvcContainer/MsCodeCtnTk");
            string tank = WebSession.Unique("TKP"), gid = Guid.NewGuid().ToString(), bsno = WebSession.Unique("BP");
            tanks.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + Guid.NewGuid() + "\",\"CTNNO\":\"" + tank + "\",\"MADEDATE\":\"\",\"CTNSTATUS\":\"在途\"}",
                "body", "[]", "Inspectbody", "[]", "Insurancebody", "[]");

            var job = new MvcJob("MvcContainer/MsOpCtnBsCard");
            // The profit screen's page refers to GetDataFeeList, the list action this test calls
            // further down.
            Assert.Contains("GetDataFeeList", job.Web.Get("MvcContainer/MsOpCtnBsCard/ProfitIndex"));
            // saved with its fee: the container usage at the port of discharge, charged to the agent
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add", "iscreatefee", "true", "feetype", "2",
                "data", "{\"GID\":\"" + gid + "\",\"BSNO\":\"" + bsno + "\",\"CTNNO\":\"" + tank + "\",\"OP\":\"管理员\",\"AGENTNAME\":\"箱代理\",\"ETD\":\"2026-02-01\",\"ETA\":\"2026-02-20\",\"DESTPORT_OVER_DAYS_AMT\":300}",
                "data2", "{\"DESTPORT\":\"HAMBURG\"}", "data3", "{\"CURSTATOIN\":\"\"}", "data4", "{\"REMARKS\":\"\"}"));
            // The generated fee row is linked through ch_fee.BsNo to the card's GID, not to its
            // BSNO. Every later fee query in this test uses gid for that reason.
            Assert.Equal(300m, Convert.ToDecimal(WebSession.Scalar("SELECT Amount FROM ch_fee WHERE BsNo = @p0 AND FeeName = N'箱使费' AND Currency = 'USD'", gid)));
            // Template for fees added directly under the card: agent customer, RMB at rate 1,
            // FeeStatus 1. Only the GID, FeeType, name and amount vary between the two inserts.
            string fee = "INSERT INTO ch_fee (GId, BsNo, FeeType, FeeName, CustomerName, Amount, Currency, ExChangerate, FeeStatus) VALUES (@p0, @p1, @p2, @p3, N'箱代理', @p4, 'RMB', 1, 1)";
            WebSession.Execute(fee, Guid.NewGuid().ToString(), gid, 1, "换单费", 200m);
            WebSession.Execute(fee, Guid.NewGuid().ToString(), gid, 2, "堆存费", 700m);

            // The condition is a raw SQL fragment on the list's alias b, so only this run's card
            // matches. This endpoint spells its count key totalcount in lower case.
            string list = job.Call("GetDataFeeList", "start", "0", "limit", "20", "sort", "", "condition", "b.BSNO='" + bsno + "'", "datetype", "");
            Assert.Contains("\"totalcount\": 1", list);
            // Traced through the three fees. The 300 USD usage fee fills XSFUSDDR and the USD
            // debit total. The FeeType 1 row of 200 RMB fills both OTRMBDR and HDFDR. The FeeType
            // 2 row of 700 RMB is the only RMB credit. No USD credit exists, so USDCR is 0.
            Assert.Equal(300m, decimal.Parse(Field(list, "XSFUSDDR")));
            Assert.Equal(300m, decimal.Parse(Field(list, "USDDR")));
            Assert.Equal(200m, decimal.Parse(Field(list, "OTRMBDR")));
            Assert.Equal(200m, decimal.Parse(Field(list, "HDFDR")));
            Assert.Equal(700m, decimal.Parse(Field(list, "RMBCR")));
            Assert.Equal(0m, decimal.Parse(Field(list, "USDCR")));
        }

        [Fact]
        public void TheContainerCardsAgentFeeIsItsRateOfTheUsageFeeInEveryAmount()
        {
            var job = new MvcJob("MvcContainer/MsOpCtnBsCard");
            string gid = Guid.NewGuid().ToString(), bsno = WebSession.Unique("BA"), apply = WebSession.Unique("AP");
            // Application row inserted directly with a rate of 10. The card saved below names it
            // through APPLYNO, which holds the application's BSNO (apply), not its GID.
            WebSession.Execute("INSERT INTO op_ctnapply (GID, BSNO, DEST_OVER_USECTNE_RATE) VALUES (@p0, @p1, 10)", Guid.NewGuid().ToString(), apply);
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add", "iscreatefee", "true", "feetype", "3",
                "data", "{\"GID\":\"" + gid + "\",\"BSNO\":\"" + bsno + "\",\"APPLYNO\":\"" + apply + "\",\"CTNNO\":\"" + WebSession.Unique("TKA") + "\",\"OP\":\"管理员\",\"AGENTNAME\":\"箱代理\",\"ETD\":\"2026-02-01\",\"ETA\":\"2026-02-20\",\"DESTPORT_OVER_DAYS_AMT\":300}",
                "data2", "{\"DESTPORT\":\"HAMBURG\"}", "data3", "{\"CURSTATOIN\":\"\"}", "data4", "{\"REMARKS\":\"\"}"));
            // 10% of the usage fee, paid back: the amount, its untaxed amount and its pre-amount alike
            Assert.Equal("-30.00/-30.00/-30.00", WebSession.Scalar("SELECT CAST(CAST(Amount AS decimal(10,2)) AS varchar(20)) + '/' + CAST(CAST(NoTaxAmount AS decimal(10,2)) AS varchar(20)) + '/' + CAST(CAST(PreAmount AS decimal(10,2)) AS varchar(20)) FROM ch_fee WHERE BsNo = @p0 AND FeeName = N'箱使代理费'", gid));
        }

        [Fact]
        public void TheContainerCardsBillPickerFindsTheBillByItsInsuranceNumber()
        {
            var job = new MvcJob("MvcContainer/MsOpCtnBsCard");
            string bsno = WebSession.Unique("PK"), insurance = WebSession.Unique("BX", 16), custno = WebSession.Unique("PKNO");
            // A sea bill is inserted directly, carrying a 16-character-argument Unique insurance
            // number. The picker below is searched by that number instead of any bill number.
            WebSession.Execute("INSERT INTO op_seae (BSNO, CUSTNO, CUSTOMERNAME, MBLNO, AGENT, PORTLOAD, PORTDISCHARGE, ETD, ETA, INSURANCENO, CORPID) "
                + "VALUES (@p0, @p1, N'罐箱客户', 'MBPK01', N'汉堡代理', 'QINGDAO', 'HAMBURG', '2026-03-01', '2026-04-01', @p2, 'C0000000-0000-0000-0000-000000000001')", bsno, custno, insurance);

            // The insurance number goes in the bsno field, so this field matches INSURANCENO among
            // other things.
            string found = job.Call("GetBsList", "bsno", insurance);
            Assert.Contains("\"totalcount\": 1", found);
            // The picker renames columns. Its GID is the bill's BSNO and its BSNO is the bill's
            // CUSTNO; AGENT shows as AGENTNAME and PORTDISCHARGE as DESTPORT.
            Assert.Equal(bsno, Field(found, "GID"));
            Assert.Equal(custno, Field(found, "BSNO"));
            Assert.Equal("汉堡代理", Field(found, "AGENTNAME"));
            Assert.Equal("HAMBURG", Field(found, "DESTPORT"));
            Assert.Equal("2026-04-01", Field(found, "ETA"));
            // A fresh number that no bill carries must yield an empty result, not the newest bill.
            Assert.Contains("\"totalcount\": 0", job.Call("GetBsList", "bsno", WebSession.Unique("BX", 16)));
        }

        /// <summary>
        /// Books or unbooks a truck-warehouse bill through the shared account action, posted on the
        /// session of the job that saved the bill. The tests use ywtype 0 to book a receipt, 1 to
        /// book an issue and 3 to take an issue's booking back.
        /// </summary>
        static string Account(WebSession web, string billNo, string kind)
        {
            return web.Post("CommMng/PubSys/Account", new System.Collections.Generic.Dictionary<string, string> { { "billno", billNo }, { "ywtype", kind } });
        }

        /// <summary>
        /// BillNo "*" in the head makes the server number the bill. The number is read back from
        /// the save response. The Success check allows any whitespace after the colon, unlike the
        /// exact "\"Success\": true" checks elsewhere.
        /// </summary>
        static string SaveBill(MvcJob job, string head, string body)
        {
            string saved = job.Call("Save", "opstatus", "add", "data", head, "body", body, "delbody", "[]");
            Assert.Matches("\"Success\":\\s*true", saved);
            return Field(saved, "BillNo");
        }

        /// <summary>
        /// Reads the stock the issue screen offers for a part. A part with no booked stock returns
        /// no JxCount, and Field then yields "", which is read as 0.
        /// </summary>
        static decimal Stock(MvcJob issues, string part)
        {
            string offered = issues.Call("GetPriceJxCountList", "PluCode", part);
            string count = Field(offered, "JxCount");
            return count == "" ? 0 : decimal.Parse(count);
        }

        [Fact]
        public void BookingAPartsReceiptAndIssuePutsThemInTheLedgerAndTheStockTheIssueScreenOffers()
        {
            var receipts = new MvcJob("TruckMng/MsKfJh");
            var issues = new MvcJob("TruckMng/MsKfLy");
            string part = WebSession.Unique("JZ");
            // Receipt of 4 units at 12.5, so the line total is 4 * 12.5 = 50.
            string receipt = SaveBill(receipts, "{\"BillNo\":\"*\",\"BillType\":\"0\",\"CkCode\":\"CK1\"}",
                "[{\"BillNo\":\"\",\"SerialNo\":1,\"PluCode\":\"" + part + "\",\"PluName\":\"机油\",\"Unit\":\"桶\",\"Price\":12.5,\"JhCount\":4,\"JhTotal\":50}]");
            // Saving the receipt alone does not move stock; only booking does.
            Assert.Equal(0m, Stock(issues, part));

            // Booking returns the bill number and a non-empty booking date along with the success
            // message.
            string booked = Account(receipts.Web, receipt, "0");
            Assert.Contains("记账成功", booked);
            Assert.Equal(receipt, Field(booked, "BillNo"));
            Assert.NotEqual("", Field(booked, "JzDate"));
            Assert.Equal(4m, Stock(issues, part));
            // The ledger row for the receipt carries the running balance after it: 0 + 4 = 4.
            Assert.Equal(4m, Convert.ToDecimal(WebSession.Scalar("SELECT JxJcCount FROM tMsLsPluAcc WHERE BillNo = @p0 AND PluCode = @p1", receipt, part)));
            // Booking the same bill again is refused with a message, so stock cannot be counted
            // twice.
            Assert.Contains("单据已经记账", Account(receipts.Web, receipt, "0"));

            // The issue needs a truck number. It takes 3 units at 12.5, so its total is 37.5.
            string issue = SaveBill(issues, "{\"BillNo\":\"*\",\"BillType\":\"0\",\"CkCode\":\"CK1\",\"TruckNo\":\"" + WebSession.Unique("J沪") + "\"}",
                "[{\"BillNo\":\"\",\"SerialNo\":1,\"PluCode\":\"" + part + "\",\"PluName\":\"机油\",\"Unit\":\"桶\",\"Price\":12.5,\"LyCount\":3,\"LyTotal\":37.5}]");
            Assert.Contains("记账成功", Account(issues.Web, issue, "1"));
            // Stock after the issue is 4 - 3 = 1. The ledger row stores the movement as -3 and the
            // balance as 1.
            Assert.Equal(1m, Stock(issues, part));
            Assert.Equal(-3m, Convert.ToDecimal(WebSession.Scalar("SELECT JxFsCount FROM tMsLsPluAcc WHERE BillNo = @p0", issue)));
            Assert.Equal(1m, Convert.ToDecimal(WebSession.Scalar("SELECT JxJcCount FROM tMsLsPluAcc WHERE BillNo = @p0", issue)));

            // taking the issue's booking back gives its parts back to the stock, once
            Assert.Contains("记账成功", Account(issues.Web, issue, "3"));
            Assert.Equal(4m, Stock(issues, part));
            // Taking the booking back deletes the issue's ledger row instead of writing a
            // reversing row.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM tMsLsPluAcc WHERE BillNo = @p0", issue)));
            // A second take-back is refused because the bill is no longer booked. Booking a number
            // that no bill has is also refused.
            Assert.Contains("单据尚未记账", Account(issues.Web, issue, "3"));
            Assert.Contains("单据不存在", Account(issues.Web, WebSession.Unique("JH"), "0"));
        }
        /// <summary>
        /// Wraps one GID in the one-row JSON array that the audit, delete, lock and put actions
        /// take as data.
        /// </summary>
        static string Cards(string gid) { return "[{\"GID\":\"" + gid + "\"}]"; }

        [Fact]
        public void AContainerCardsClearingRepairAndPickUpRowsAreSavedAuditedAndDeletedAndTheCardLockedAndReleased()
        {
            var job = new MvcJob("MvcContainer/MsOpCtnBsCard");
            string gid = Guid.NewGuid().ToString(), bsno = WebSession.Unique("BC");
            // A card saved with only its numbers and a tank gives the clearing, repair and pick-up
            // rows an owner.
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + gid + "\",\"BSNO\":\"" + bsno + "\",\"CTNNO\":\"" + WebSession.Unique("TK") + "\"}",
                "data2", "{\"DESTPORT\":\"HAMBURG\"}", "data3", "{\"CURSTATOIN\":\"\"}", "data4", "{\"REMARKS\":\"\"}"));
            string card = "LINKGID='" + gid + "'";
            foreach (var kind in new[] { new[] { "Clearing", "{\"GID\":\"*\",\"INSTATOINTIME\":\"2026-03-01\",\"CLEARTIME\":\"\",\"AUDITTIME\":\"\",\"FEENAME\":\"清关费\",\"CURRENCY\":\"RMB\",\"AMOUNT\":150}" },
                new[] { "Repair", "{\"GID\":\"*\",\"REPAIRITEMS\":\"阀门\",\"REPAIRTIME\":\"2026-03-02\",\"FEENAME\":\"修箱费\",\"CURRENCY\":\"RMB\",\"AMOUNT\":80}" },
                new[] { "Delivery", "{\"GID\":\"*\",\"CHECKITEMS\":\"外观\",\"REMARKS\":\"提箱\"}" } })
            {
                Assert.Contains("保存成功", job.Call("SaveOpCtn" + kind[0], "body", "[" + kind[1] + "]", "PID", gid));
                string list = job.Call("GetOpCtn" + kind[0] + "List", "condition", card, "sort", "");
                Assert.Contains("\"totalcount\": 1", list);
                string row = Field(list, "GID");
                // Pick-up (Delivery) rows have no audit, so they go straight from listing to
                // deletion.
                if (kind[0] != "Delivery")
                {
                    Assert.Equal("录入状态", Field(list, "AUDITSTATUS"));
                    // Audit type 1 submits the row and type 0 passes it. A passed row carries the
                    // auditing user's display name in AUDITBY.
                    Assert.Contains("\"Success\": true", job.Call("AuditOpCtn" + kind[0], "data", Cards(row), "type", "1"));
                    Assert.Equal("提交审核", WebSession.Scalar("SELECT AUDITSTATUS FROM op_ctn" + kind[0] + " WHERE GID = @p0", row));
                    Assert.Contains("\"Success\": true", job.Call("AuditOpCtn" + kind[0], "data", Cards(row), "type", "0"));
                    list = job.Call("GetOpCtn" + kind[0] + "List", "condition", card, "sort", "");
                    Assert.Equal("审核通过", Field(list, "AUDITSTATUS"));
                    Assert.Equal("管理员", Field(list, "AUDITBY"));
                }
                // After the delete the list for the card must be empty before the next kind
                // starts.
                Assert.Contains("删除成功", job.Call("DeleteOpCtn" + kind[0], "data", Cards(row)));
                Assert.Contains("\"totalcount\": 0", job.Call("GetOpCtn" + kind[0] + "List", "condition", card, "sort", ""));
            }

            // the card's repair audit is submitted and passed; the card is locked and its container put out, then both taken back
            Assert.Contains("提交审核成功", job.Call("SubmitAudit", "bill", gid, "type", "1"));
            Assert.Equal("提交审核", WebSession.Scalar("SELECT REPAIRSTATUS FROM op_ctnbscard WHERE GID = @p0", gid));
            // The response of this type 4 audit is not checked. Only the card's clearing status
            // that follows it is checked.
            job.Call("Audit", "bill", gid, "type", "4");
            Assert.Equal("驳回提交", WebSession.Scalar("SELECT CLEARINGSTATUS FROM op_ctnbscard WHERE GID = @p0", gid));
            Assert.Contains("保存成功", job.Call("LockBs", "data", Cards(gid)));
            Assert.Contains("保存成功", job.Call("PutCtn", "data", Cards(gid), "PutDate", "2026-03-05"));
            // Packs the lock flag and the put-out flag into one number, so one query checks both.
            // Worked: ISCLOSE 1 and IS_PUTCTN 1 give 1 * 10 + 1 = 11; both cleared give 0.
            Assert.Equal(11, Convert.ToInt32(WebSession.Scalar("SELECT ISCLOSE * 10 + IS_PUTCTN FROM op_ctnbscard WHERE GID = @p0", gid)));
            Assert.Equal(new DateTime(2026, 3, 5), Convert.ToDateTime(WebSession.Scalar("SELECT PUTCTNDATE FROM op_ctnbscard WHERE GID = @p0", gid)));
            // The cancel responses are ignored. The combined flag check after them shows that both
            // were taken back.
            job.Call("CancelLockBs", "data", Cards(gid));
            job.Call("CancelPutCtn", "data", Cards(gid));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT ISCLOSE * 10 + IS_PUTCTN FROM op_ctnbscard WHERE GID = @p0", gid)));
        }
        [Fact]
        public void AReleaseApplicationsCostsAreSubmittedRejectedPassedByTheManagerAndItsContainersMatched()
        {
            var web = new WebSession();
            // The login response must already link the cost screen, and the screen must then load
            // as a form before its actions are posted.
            Assert.Contains("/MvcContainer/MsOpCtnApply/CostIndex", web.LogIn("DEMO", "admin", "123456"));
            Assert.Contains("<form", web.Get("MvcContainer/MsOpCtnApply/CostIndex"));
            // Pairs the arguments into form fields. A trailing odd argument is dropped by the i +
            // 1 < f.Length bound, and a repeated name keeps its last value.
            string Call(string action, params string[] f)
            {
                var form = new System.Collections.Generic.Dictionary<string, string>();
                for (int i = 0; i + 1 < f.Length; i += 2) form[f[i]] = f[i + 1];
                return web.Post("MvcContainer/MsOpCtnApply/" + action, form);
            }
            string gid = Guid.NewGuid().ToString(), head = "{\"GID\":\"" + gid + "\"}";
            // Joins the cost audit, manager audit and business statuses with "|". ISNULL turns a
            // missing manager status into an empty middle part.
            string State() { return Convert.ToString(WebSession.Scalar("SELECT COSTAUDITSTATUS + '|' + ISNULL(MNGAUDITSTATUS, '') + '|' + BSSTATUS FROM op_ctnapply WHERE GID = @p0", gid)); }
            Assert.Contains("\"Success\": true", Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + gid + "\",\"CUSTOMERNAME\":\"" + WebSession.Unique("CA") + "\",\"PLANCTNDATE\":\"\"}", "body", "[]"));
            // Submitting with Audit true saves the head and cost lines and submits them in one
            // call. Worked: a line of 2 * 100 = 200 USD at rate 7, and CTN_PRICE 500 written onto
            // the application.
            Assert.Contains("\"Success\": true", Call("SubmitCostAudit", "data", head, "data2", "{\"CTN_PRICE\":500}", "data3", "{\"AGENTNAME\":\"箱代理\"}", "Audit", "true",
                "body", "[{\"GID\":\"\",\"LINKGID\":\"*\",\"PRICETYPE\":\"4\",\"FEENAME\":\"箱使费\",\"UNITPRICE\":100,\"QUANTITY\":2,\"AMOUNT\":200,\"CURRENCY\":\"USD\",\"EXCHANGERATE\":7,\"CUSTOMERNAME\":\"箱代理\"}]"));
            // Right after submission the manager status is still empty, which is why the middle
            // part is blank.
            Assert.Equal("提交审核||提交成本审核", State());
            string costs = Call("GetCtnApplyCostItemsList", "condition", "LINKGID='" + gid + "'", "sort", "");
            // This endpoint spells its count key totalCount.
            Assert.Contains("\"totalCount\": 1", costs);
            Assert.Equal(200m, decimal.Parse(Field(costs, "AMOUNT")));
            Assert.Equal(500m, Convert.ToDecimal(WebSession.Scalar("SELECT CTN_PRICE FROM op_ctnapply WHERE GID = @p0", gid)));

            // A cost rejection also resets the manager status to its not-submitted value. The
            // checks that follow use StartsWith or EndsWith so that only the parts each step
            // changes are compared.
            Call("AuditCostBack", "data", head, "data2", "{\"CTN_PRICE\":500}", "data3", "{\"COSTAUDITRESULT\":\"价低\"}");
            Assert.StartsWith("驳回提交|未提交|成本审核驳回", State());
            // The pass sends CTN_PRICE 600, but the test does not check the stored price
            // afterwards.
            Call("AuditCostPass", "data", head, "data2", "{\"CTN_PRICE\":600}", "data3", "{\"AGENTNAME\":\"箱代理\"}");
            Assert.StartsWith("审核通过|提交审核|成本审核通过", State());
            Call("MNGAuditBack", "data", head, "data2", "{\"AGENTNAME\":\"箱代理\"}", "data3", "{\"MNGAUDITRESULT\":\"重报\"}");
            Assert.StartsWith("驳回提交|驳回提交|总经理审核驳回", State());
            Call("MNGAuditPass", "data", head, "data2", "{\"AGENTNAME\":\"箱代理\"}", "data3", "{\"MNGAUDITRESULT\":\"\"}");
            Assert.EndsWith("|审核通过|总经理审核通过", State());
            // Container matching toggles only the business status, between its matched value and
            // back to manager-passed.
            Call("SubmitAddCtn", "bill", gid);
            Assert.EndsWith("|配箱完成", State());
            Call("SubmitBackAddCtn", "bill", gid);
            Assert.EndsWith("|总经理审核通过", State());
            // Withdrawing the cost audit resets the cost status to not submitted.
            Assert.Contains("撤销审核成功", Call("SubmitCostAuditBack", "bill", gid));
            Assert.StartsWith("未提交|", State());
            // The cost line's GID was read from the list taken before the audits, which still
            // names the same row.
            Call("DeleteOpCtnApplyCostItems", "data", "[{\"GID\":\"" + Field(costs, "GID") + "\"}]");
            Assert.Contains("\"totalCount\": 0", Call("GetCtnApplyCostItemsList", "condition", "LINKGID='" + gid + "'", "sort", ""));
        }
        [Fact]
        public void AContainerPricesFeesAreAddedSubmittedAuditedRepricedInBulkAndDeleted()
        {
            var job = new MvcJob("MvcContainer/MsOpPrice");
            // Each price screen must render a form.
            foreach (string screen in new[] { "AgentIndex", "YardIndex", "ZenmerioIndex", "AuditYardIndex" })
                Assert.Contains("<form", job.Web.Get("MvcContainer/MsOpPrice/" + screen));
            string gid = Guid.NewGuid().ToString(), owner = "LINKGID='" + gid + "'";
            // A PRICETYPE 2 price whose items are saved separately through SavePriceItems.
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + gid + "\",\"PRICETYPE\":\"2\",\"OP\":\"" + Admin + "\",\"CARRIER\":\"" + WebSession.Unique("PC") + "\",\"PRICEDATE\":\"\",\"VALIDETD\":\"\"}", "body", "[]"));
            Assert.Contains("\"Success\": true", job.Call("SavePriceItems", "PID", gid,
                "body", "[{\"LINKGID\":\"*\",\"ITEMSNO\":1,\"FEENAME\":\"海运费\",\"UNIT\":\"20GP\",\"UNITPRICE\":800,\"CURRENCY\":\"USD\",\"CHANGERATE\":7,\"FEESTATUS\":1,\"VALIDETD\":\"\"}]"));
            string items = job.Call("GetPriceItemsList", "condition", owner, "sort", "");
            Assert.Contains("\"RecTotal\": 1", items);
            string fee = "[{\"GID\":\"" + Field(items, "GID") + "\"}]";
            // Reads FEESTATUS of the price's only item. Worked through the calls below: saved as
            // 1, submitted to 2, passed to 0, sent back to 6.
            short Status() { return Convert.ToInt16(WebSession.Scalar("SELECT FEESTATUS FROM op_price_items WHERE LINKGID = @p0", gid)); }
            job.Call("SubmitAudit", "feebody", fee);
            Assert.Equal(2, Status());
            job.Call("AuditFee", "data", fee);
            Assert.Equal(0, Status());
            // The passing user's id is stored as the auditor, matching Admin.
            Assert.Equal(Admin, WebSession.Scalar("SELECT AUDITOPERATOR FROM op_price_items WHERE LINKGID = @p0", gid));
            job.Call("AuditBackFee", "data", fee);
            Assert.Equal(6, Status());
            // Turns "LINKGID='…'" into "b.GID='…'" because the unit picker filters on the price
            // head, not on its items.
            Assert.Contains("20GP", job.Call("GetUNITLIST", "condition", "b." + owner.Replace("LINKGID", "GID")));

            // Bulk repricing matches the selected prices' items by fee name and unit, and sets the
            // 20GP freight from 800 to 950.
            Assert.Contains("\"Success\": true", job.Call("PiliangFee", "bill", "[{\"GID\":\"" + gid + "\"}]", "fee", "[{\"FEENAME\":\"海运费\",\"UNIT\":\"20GP\",\"UNITPRICE\":950}]"));
            // This list filters items on alias f and reports its row count as sum.
            string fees = job.Call("GetFeeListData", "start", "0", "limit", "20", "pricetype", "2", "condition", "f." + owner, "sort", "");
            Assert.Contains("\"sum\": 1", fees);
            Assert.Equal(950m, decimal.Parse(Field(fees, "UNITPRICE")));
            job.Call("DeletePriceItems", "data", fee);
            Assert.Contains("\"RecTotal\": 0", job.Call("GetPriceItemsList", "condition", owner, "sort", ""));
        }
        [Fact]
        public void ATanksInspectionInsuranceAndBarredLaneRowsAreSavedListedAndDeletedAndAnOverdueInspectionIsReported()
        {
            var job = new MvcJob("MvcContainer/MsCodeCtnTk");
            // The due-date report screen must render a form before its list is used.
            Assert.Contains("<form", job.Web.Get("MvcContainer/MsCodeCtnTk/RptDateIndex"));
            string gid = Guid.NewGuid().ToString(), tank = WebSession.Unique("TKD"), owner = "LINKGID='" + gid + "'";
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + gid + "\",\"CTNNO\":\"" + tank + "\",\"MADEDATE\":\"\"}",
                "body", "[]", "Inspectbody", "[]", "Insurancebody", "[]"));
            // The due-date report filters tanks on alias c by tank number.
            string overdue = "c.CTNNO='" + tank + "'";
            // A tank with no inspection or insurance rows is not reported.
            Assert.Contains("\"totalCount\": 0", job.Call("GetDatadDateList", "start", "0", "limit", "20", "sort", "", "condition", overdue));
            // Each pair holds an action infix and a row. The inspection row is dated long before
            // today so that it counts as overdue.
            foreach (var kind in new[] { new[] { "Inspect", "{\"LINKGID\":\"*\",\"INSPECTDATE\":\"2020-01-05\",\"DEPOTDATE\":\"\",\"INSPECTCORP\":\"BV\"}" },
                new[] { "Insurance", "{\"LINKGID\":\"*\",\"BSNO\":\"INS-9\",\"BEGINDATE\":\"2026-01-01\",\"ENDDATE\":\"2026-12-31\"}" },
                new[] { "NoLane", "{\"LINKGID\":\"*\",\"LANEGID\":\"L-ASIA\"}" } })
            {
                Assert.Contains("\"Success\": true", job.Call("SaveCodeCtnTk" + kind[0] + "Items", "body", "[" + kind[1] + "]", "PID", gid));
                string list = job.Call("GetCodeCtnTk" + kind[0] + "ItemsList", "condition", owner, "sort", "");
                Assert.Contains("\"totalCount\": 1", list);
                // Only the inspection row makes the report list the tank, and it shows that
                // inspection's date.
                if (kind[0] == "Inspect")
                {
                    string report = job.Call("GetDatadDateList", "start", "0", "limit", "20", "sort", "", "condition", overdue);
                    Assert.Contains("\"totalCount\": 1", report);
                    Assert.Contains("2020-01-05", report);
                }
                // Each row is deleted by the GID from its list, and the list must then be empty
                // before the next kind.
                Assert.Contains("\"Success\": true", job.Call("DeleteCodeCtnTk" + kind[0] + "Items", "data", "[{\"GID\":\"" + Field(list, "GID") + "\"}]"));
                Assert.Contains("\"totalCount\": 0", job.Call("GetCodeCtnTk" + kind[0] + "ItemsList", "condition", owner, "sort", ""));
            }
        }
        [Fact]
        public void TheDueListShowsATankWhoseInsuranceEndsSoonAndNotOneInspectedLately()
        {
            var job = new MvcJob("MvcContainer/MsCodeCtnTk");
            string insured = WebSession.Unique("TKI"), inspected = WebSession.Unique("TKN");
            // Both dates are relative to today, so the test gives the same result on any day.
            // Insurance ends 5 days ahead; the inspection lies 10 days back.
            string soon = DateTime.Today.AddDays(5).ToString("yyyy-MM-dd"), lately = DateTime.Today.AddDays(-10).ToString("yyyy-MM-dd");
            // Here the insurance and inspection rows are saved with the tank in one Save call,
            // instead of through the item actions.
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + Guid.NewGuid() + "\",\"CTNNO\":\"" + insured + "\",\"MADEDATE\":\"\"}",
                "body", "[]", "Inspectbody", "[]", "Insurancebody", "[{\"LINKGID\":\"*\",\"BSNO\":\"" + insured + "\",\"BEGINDATE\":\"" + lately + "\",\"ENDDATE\":\"" + soon + "\"}]"));
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + Guid.NewGuid() + "\",\"CTNNO\":\"" + inspected + "\",\"MADEDATE\":\"\"}",
                "body", "[]", "Inspectbody", "[{\"LINKGID\":\"*\",\"INSPECTDATE\":\"" + lately + "\",\"DEPOTDATE\":\"\",\"INSPECTCORP\":\"BV\"}]", "Insurancebody", "[]"));
            // Lists the due report for one tank number.
            Func<string, string> due = tank => job.Call("GetDatadDateList", "start", "0", "limit", "20", "sort", "", "condition", "c.CTNNO='" + tank + "'");
            // Insurance ending within days puts the tank on the list.
            Assert.Contains("\"totalCount\": 1", due(insured));
            Assert.Contains("\"totalCount\": 0", due(inspected));   // its next inspection is a year off
        }
        [Fact]
        public void AnMsdsFactoriesAreAddedChangedAndDeletedAndItsRejectedGoodsListedByName()
        {
            var job = new MvcJob("MvcContainer/MsCodeMsds");
            Assert.Contains("<form", job.Web.Get("MvcContainer/MsCodeMsds/MsdsView"));
            string msds = Guid.NewGuid().ToString(), other = Guid.NewGuid().ToString(), factory = WebSession.Unique("FAC");
            // Two MSDS records are saved; the second is used below as a goods rejected with the
            // first.
            job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + msds + "\",\"GOODNAME\":\"ETHANOL\",\"CHEMICALCGOODSNAME\":\"乙醇\",\"UNNO\":\"1170\"}");
            job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + other + "\",\"GOODNAME\":\"CHLORINE\",\"CHEMICALCGOODSNAME\":\"氯\",\"UNNO\":\"1017\"}");
            Assert.Contains("\"Success\": true", job.Call("SaveFactry", "opstatus", "add", "MSDSID", msds, "data", "{\"FACTORYNAME\":\"" + factory + "\",\"CONSIGNEE\":\"收货人\"}"));
            string owner = "MSDSID='" + msds + "'";
            string list = job.Call("GetFactryList", "condition", owner, "sort", "");
            Assert.Contains("\"totalCount\": 1", list);
            // The factory list shows the saving user's display name.
            Assert.Contains("管理员", list);
            string fgid = Field(list, "GID");
            // Editing names the factory's GID and MSDSID in the data; the form's opstatus edit
            // makes it an update.
            Assert.Contains("\"Success\": true", job.Call("SaveFactry", "opstatus", "edit", "MSDSID", msds, "data", "{\"GID\":\"" + fgid + "\",\"MSDSID\":\"" + msds + "\",\"FACTORYNAME\":\"" + factory + "\",\"CONSIGNEE\":\"新收货人\"}"));
            Assert.Contains("新收货人", job.Call("GetFactryData", "handle", "edit", "condition", "GID='" + fgid + "'"));
            Assert.Contains("\"Success\": true", job.Call("Deletefactry", "data", "[{\"GID\":\"" + fgid + "\"}]"));
            Assert.Contains("\"totalCount\": 0", job.Call("GetFactryList", "condition", owner, "sort", ""));

            // GID "*" adds a new rejection row that points at the other MSDS through REJECTID.
            Assert.Contains("\"Success\": true", job.Call("SaveDetail", "MSDSID", msds, "body", "[{\"GID\":\"*\",\"REJECTID\":\"" + other + "\"}]"));
            string rejected = job.Call("GetRejectionList", "condition", owner, "sort", "");
            // The rejection list names the rejected goods as its Chinese name, a hyphen, then
            // GOODNAME.
            Assert.Contains("氯-CHLORINE", rejected);
            Assert.Contains("\"Success\": true", job.Call("DeleteRejection", "data", "[{\"GID\":\"" + Field(rejected, "GID") + "\"}]"));
            Assert.Contains("\"totalCount\": 0", job.Call("GetRejectionList", "condition", owner, "sort", ""));
        }
        [Fact]
        public void AnMsdsRejectedGoodsRowSavedAgainTakesTheOtherGoods()
        {
            var job = new MvcJob("MvcContainer/MsCodeMsds");
            string msds = Guid.NewGuid().ToString(), first = Guid.NewGuid().ToString(), second = Guid.NewGuid().ToString();
            job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + msds + "\",\"GOODNAME\":\"ETHANOL\",\"CHEMICALCGOODSNAME\":\"乙醇\",\"UNNO\":\"1170\"}");
            job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + first + "\",\"GOODNAME\":\"CHLORINE\",\"CHEMICALCGOODSNAME\":\"氯\",\"UNNO\":\"1017\"}");
            job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + second + "\",\"GOODNAME\":\"ACETONE\",\"CHEMICALCGOODSNAME\":\"丙酮\",\"UNNO\":\"1090\"}");
            // The first save creates the row. Its GID is then read from the table so that the
            // second save can name it.
            Assert.Contains("\"Success\": true", job.Call("SaveDetail", "MSDSID", msds, "body", "[{\"GID\":\"*\",\"REJECTID\":\"" + first + "\"}]"));
            string row = Convert.ToString(WebSession.Scalar("SELECT GID FROM code_msds_rejection WHERE MSDSID = @p0", msds));
            // Saving with an existing GID changes that row in place, so the same row now points at
            // the second goods.
            Assert.Contains("\"Success\": true", job.Call("SaveDetail", "MSDSID", msds, "body", "[{\"GID\":\"" + row + "\",\"REJECTID\":\"" + second + "\"}]"));
            Assert.Equal(second, WebSession.Scalar("SELECT REJECTID FROM code_msds_rejection WHERE GID = @p0", row));
        }

        /// <summary>A lot of 10 taken in on the warehouse screen (MvcShipping/WMS) under the bill of lading,
        /// and an issue of 4 from it on the same screen's out bill; the issue line's GID.</summary>
        static string LotWithIssue(string bl, string outno)
        {
            // Builds a lot of 10 and one issue of 4 from it on the warehouse screen, returning the
            // issue line's GID.
            var wms = new MvcJob("MvcShipping/WMS");
            // GID "" lets the server assign the lot's GID, which is taken from the save response
            // and becomes the issue line's INBSNO.
            string lot = Field(wms.Call("Save", "opstatus", "add", "WMSINBody", "[]", "WMSINBodyDel", "[]", "WMSRATEBody", "[]", "WMSRATEBodyDel", "[]",
                "data", "{\"GID\":\"\",\"WMSDATE\":\"2026-04-01\",\"CUSTOMERNAME\":\"K3库存客户\",\"STORAGENAME\":\"K3仓\",\"GOODSNAME\":\"冻虾\",\"GOODSRKSL\":10,\"GOODSSTOCK\":10,\"GOODSPACKSTOCK\":0,\"ASSOCIATEDNO\":\"\",\"BLNO\":\"" + bl + "\",\"CORPID\":\"C0000000-0000-0000-0000-000000000001\"}"), "GID");
            // The test picks the issue line's GID itself so that AssertIssueRow can match it
            // against the detail's NID.
            string line = Guid.NewGuid().ToString();
            // OUTBSNO "*" gives the line its out bill's number. The line takes 4 of the lot's 10.
            Assert.Contains("\"Success\": true", wms.Call("SaveWMSOUT", "opstatus", "add", "WMSOUTDetailBodyDel", "[]",
                "data", "{\"GID\":\"\",\"BSNO\":\"" + outno + "\",\"ASSOCIATEDNO\":\"\",\"INGIDNEW\":\"\",\"ISCHANGE\":\"False\",\"DODATE\":\"2026-04-10\",\"CUSTOMERNAME\":\"K3库存客户\"}",
                "WMSOUTDetailBody", "[{\"GID\":\"" + line + "\",\"INBSNO\":\"" + lot + "\",\"OUTBSNO\":\"*\",\"CUSTOMERNAME\":\"K3库存客户\",\"GOODSNAME\":\"冻虾\",\"GOODSPFSL\":4,\"GOODSPACKPFSL\":0,\"TRUCKNO\":\"鲁K3\",\"STARTBILLINGDATE\":\"2026-04-01\",\"ENDBILLINGDATE\":\"2026-04-10\",\"ENDBILLINGDATEAP\":\"2026-04-10\"}]"));
            return line;
        }

        /// <summary>The detail shows the lot once with its issue beside it: what went out, on which
        /// bill and truck, and the stock left.</summary>
        static void AssertIssueRow(string detail, string line, string bl, string outno)
        {
            // The detail row's NID is the issue line's GID. The _OUT columns carry the issue's
            // bill, truck and quantity.
            Assert.Equal(line, Field(detail, "NID"));
            Assert.Equal(bl, Field(detail, "BLNO"));
            Assert.Equal("K3仓", Field(detail, "STORAGENAME"));
            Assert.Equal(outno, Field(detail, "OUTBSNO_OUT"));
            Assert.Equal("鲁K3", Field(detail, "TRUCKNO_OUT"));
            Assert.Equal(10m, decimal.Parse(Field(detail, "GOODSRKSL")));
            Assert.Equal(4m, decimal.Parse(Field(detail, "GOODSPFSL_OUT")));
            // The stock left is 10 taken in minus 4 issued, which is 6.
            Assert.Equal(6m, decimal.Parse(Field(detail, "GOODSSTOCK")));
        }

        [Fact]
        public void TheImportStockReportsDetailShowsALotsIssuesEnteredOnTheWarehouseScreen()
        {
            // Each report test builds its own lot under fresh numbers, so one report's row cannot
            // satisfy another test.
            string bl = WebSession.Unique("K3D"), outno = WebSession.Unique("K3O", 20), line = LotWithIssue(bl, outno);
            var job = new MvcJob("Import/ImportWMSRpt");
            // The edit page must refer to the detail action called next.
            Assert.Contains("GetWMSDetailList", job.Web.Get("Import/ImportWMSRpt/Edit"));
            string detail = job.Call("GetWMSDetailList", "sort", "", "condition", "BLNO='" + bl + "'");
            Assert.Contains("\"totalCount\": 1", detail);
            AssertIssueRow(detail, line, bl, outno);
        }

        [Fact]
        public void TheOaStockReportsDetailShowsALotsIssuesEnteredOnTheWarehouseScreen()
        {
            string bl = WebSession.Unique("K3R"), outno = WebSession.Unique("K3P", 20), line = LotWithIssue(bl, outno);
            var web = WebSession.Admin();
            // The home page must link the stocktake report before the report is opened and its
            // detail posted.
            Assert.Contains("/OA/RptWms/RptVwWmsStocktakeIndex", web.Get("Default.aspx"));
            Assert.Contains("<form", web.Get("OA/RptWms/RptVwWmsStocktakeIndex"));
            string detail = web.Post("OA/RptWms/GetVwWmsDetailDataList", new System.Collections.Generic.Dictionary<string, string> { { "sort", "" }, { "condition", "BLNO='" + bl + "'" } });
            Assert.Contains("\"totalCount\": 1", detail);
            AssertIssueRow(detail, line, bl, outno);
        }

        [Fact]
        public void TheStockTakesDetailShowsALotsIssuesEnteredOnTheWarehouseScreen()
        {
            string bl = WebSession.Unique("K3S"), outno = WebSession.Unique("K3Q", 20), line = LotWithIssue(bl, outno);
            var job = new MvcJob("OA/Wms_StockTake");
            string detail = job.Call("GetWMSDetailList", "sort", "", "condition", "BLNO='" + bl + "'");
            // This endpoint spells its count key TotalCount.
            Assert.Contains("\"TotalCount\": 1", detail);
            AssertIssueRow(detail, line, bl, outno);
        }

        [Fact]
        public void AReleaseApplicationIsMatchedWithATankWhichIsThenTakenAndGetsItsBusinessCard()
        {
            var tanks = new MvcJob("MvcContainer/MsCodeCtnTk");
            string tank = WebSession.Unique("TKM");
            // A tank marked available, with a property code that the matched item must repeat.
            tanks.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + Guid.NewGuid() + "\",\"CTNNO\":\"" + tank + "\",\"CTNPROP\":\"T11\",\"MADEDATE\":\"\",\"CTNSTATUS\":\"可用\"}",
                "body", "[]", "Inspectbody", "[]", "Insurancebody", "[]");
            var web = new WebSession();
            // The login response must link the matching screen, which must then render a form.
            Assert.Contains("/MvcContainer/MsOpCtnApply/AddCtn", web.LogIn("DEMO", "admin", "123456"));
            Assert.Contains("<form", web.Get("MvcContainer/MsOpCtnApply/AddCtn"));
            string Call(string action, params string[] f)
            {
                var form = new System.Collections.Generic.Dictionary<string, string>();
                for (int i = 0; i + 1 < f.Length; i += 2) form[f[i]] = f[i + 1];
                return web.Post("MvcContainer/MsOpCtnApply/" + action, form);
            }
            string gid = Guid.NewGuid().ToString(), owner = "LINKGID='" + gid + "'";
            // The application's number comes from the save response and is the base of the card
            // number checked below.
            string bsno = Field(Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + gid + "\",\"CUSTOMERNAME\":\"" + WebSession.Unique("CM") + "\",\"PLANCTNDATE\":\"\",\"OP\":\"管理员\",\"CTNNUM\":1,\"PORTLOAD\":\"QINGDAO\"}", "body", "[]"), "BSNO");

            // Matching a tank to the application as an item row.
            Assert.Contains("\"Success\": true", Call("SaveCtnApplyCtnItems", "PID", gid,
                "body", "[{\"GID\":\"*\",\"ITEMSNO\":1,\"CTNNO\":\"" + tank + "\",\"CURPORT\":\"QINGDAO\",\"INSPECTION_EXPIRE_DATE\":\"\",\"INSURANCE_EXPIRE_DATE\":\"\"}]"));
            string matched = Call("GetCtnApplyCtnItemsList", "condition", owner, "sort", "");
            Assert.Contains("\"totalCount\": 1", matched);
            Assert.Equal(tank, Field(matched, "CTNNO"));
            // The matched row takes CTNPROP from the tank record, since the saved item did not
            // send it.
            Assert.Equal("T11", Field(matched, "CTNPROP"));
            // Matching marks the tank as unavailable in the tank table.
            Assert.Equal("不可用", Convert.ToString(WebSession.Scalar("SELECT CTNSTATUS FROM code_ctntk WHERE CTNNO = @p0", tank)));

            // Creating the bill from the matched row makes a business card for the tank.
            Assert.Contains("生成成功", Call("CtnCreateBill", "PID", gid, "data", "[{\"GID\":\"" + Field(matched, "GID") + "\",\"CTNNO\":\"" + tank + "\",\"CTNPROP\":\"T11\"}]"));
            // the tank's card, numbered after the application and its container count, from the application's port
            Assert.Equal(bsno + "-1-01|QINGDAO", Convert.ToString(WebSession.Scalar("SELECT BSNO + '|' + PORTLOAD FROM op_ctnbscard WHERE CTNNO = @p0", tank)));
            // The matched row's status shows that a card was made.
            Assert.Equal("生成业务卡", Field(Call("GetCtnApplyCtnItemsList", "condition", owner, "sort", ""), "AUDITSTATUS"));

            Assert.Contains("删除成功", Call("DeleteOpCtnApplyCtnItems", "data", "[{\"GID\":\"" + Field(matched, "GID") + "\"}]"));
            Assert.Contains("\"totalCount\": 0", Call("GetCtnApplyCtnItemsList", "condition", owner, "sort", ""));
        }

        [Fact]
        public void TheContainerPriceListSumsEachPricesFeesByCurrencyAndTheRepairFeesAreNamed()
        {
            var job = new MvcJob("MvcContainer/MsOpPrice");
            // Both fee names start with 0. The storage name is unique, so it can be looked for in
            // a list shared with other runs.
            string gid = Guid.NewGuid().ToString(), carrier = WebSession.Unique("PL"), repair = "0维修工时", storageFee = WebSession.Unique("0堆存");
            // A repair-type price; its items follow through SavePriceItems.
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + gid + "\",\"PRICETYPE\":\"2\",\"FEETYPE\":\"维修\",\"OP\":\"" + Admin + "\",\"CARRIER\":\"" + carrier + "\",\"PORTLOAD\":\"QINGDAO\",\"PRICEDATE\":\"\",\"VALIDETD\":\"\"}", "body", "[]"));
            Assert.Contains("\"Success\": true", job.Call("SavePriceItems", "PID", gid, "body", "["
                + "{\"LINKGID\":\"*\",\"ITEMSNO\":1,\"FEENAME\":\"海运费\",\"UNIT\":\"20GP\",\"UNITPRICE\":800,\"CURRENCY\":\"USD\",\"CHANGERATE\":7,\"FEESTATUS\":1,\"VALIDETD\":\"\"},"
                + "{\"LINKGID\":\"*\",\"ITEMSNO\":2,\"FEENAME\":\"" + repair + "\",\"UNIT\":\"20GP\",\"UNITPRICE\":150,\"CURRENCY\":\"RMB\",\"CHANGERATE\":1,\"FEESTATUS\":1,\"VALIDETD\":\"\"},"
                + "{\"LINKGID\":\"*\",\"ITEMSNO\":3,\"FEENAME\":\"洗箱费\",\"UNIT\":\"20GP\",\"UNITPRICE\":50,\"CURRENCY\":\"USD\",\"CHANGERATE\":7,\"FEESTATUS\":1,\"VALIDETD\":\"\"}]"));

            // Filtering by this run's unique carrier leaves one price, counted as sum.
            string list = job.Call("GetListData", "start", "0", "limit", "20", "pricetype", "2", "condition", "b.CARRIER='" + carrier + "'", "sort", "");
            Assert.Contains("\"sum\": 1", list);
            Assert.Equal(gid, Field(list, "GID"));
            Assert.Equal("QINGDAO", Field(list, "PORTLOAD"));
            // Freight gets a column per unit and currency (HYF, then unit, then currency). Other
            // fees are summed per currency, so 150 RMB and 50 USD appear as OTRMB and OTUSD.
            Assert.Equal(800m, decimal.Parse(Field(list, "HYF20GPUSD")));
            Assert.Equal(150m, decimal.Parse(Field(list, "OTRMB")));
            Assert.Equal(50m, decimal.Parse(Field(list, "OTUSD")));
            // The USD total adds the freight and the other USD fee: 800 + 50 = 850. The RMB fee is
            // not in it.
            Assert.Equal(850m, decimal.Parse(Field(list, "TOTALUSD")));
            // OPREF shows the display name for the OP id.
            Assert.Equal("管理员", Field(list, "OPREF"));

            // the repair fee picker names the fees of repair prices (the first hundred by name)
            string storage = Guid.NewGuid().ToString();
            // A storage-type price under the same carrier, with its item sent in the Save body.
            job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + storage + "\",\"PRICETYPE\":\"2\",\"FEETYPE\":\"堆存\",\"OP\":\"" + Admin + "\",\"CARRIER\":\"" + carrier + "\",\"PRICEDATE\":\"\",\"VALIDETD\":\"\"}",
                "body", "[{\"LINKGID\":\"*\",\"ITEMSNO\":1,\"FEENAME\":\"" + storageFee + "\",\"UNIT\":\"20GP\",\"UNITPRICE\":10,\"CURRENCY\":\"RMB\",\"CHANGERATE\":1,\"FEESTATUS\":1,\"VALIDETD\":\"\"}]");
            // An empty condition still limits the picker to fees of repair-type prices.
            string repairs = job.Call("GetWXFEELIST", "condition", "");
            Assert.Contains("\"FEENAME\": \"" + repair + "\"", repairs);
            Assert.DoesNotContain(storageFee, repairs);
        }

        [Fact]
        public void AReleaseApplicationSearchForTwoApplicationsKeepsToTheUsersOwnApplications()
        {
            var web = new WebSession();
            Assert.Contains("/MvcContainer/MsOpCtnApply/SalesIndex", web.LogIn("DEMO", "admin", "123456"));
            Assert.Contains("<form", web.Get("MvcContainer/MsOpCtnApply/SalesIndex"));
            string own = WebSession.Unique("AO"), other = WebSession.Unique("AX");
            // One insert template for both applications; OP and SALE both take @p3.
            string apply = "INSERT INTO op_ctnapply (GID, BSNO, BSDATE, INPUTBY, OP, SALE) VALUES (@p0, @p1, '2026-01-02', @p2, @p3, @p3)";
            // Entered by Admin and served by the admin's display name.
            WebSession.Execute(apply, Guid.NewGuid().ToString(), own, Admin, "管理员");
            WebSession.Execute(apply, Guid.NewGuid().ToString(), other, "U0000000-0000-0000-0316-000000000001", "销售一");
            // the admin sees the applications he entered or serves (his visible range), whichever applications a search names
            string list = web.Post("MvcContainer/MsOpCtnApply/GetDataList", new System.Collections.Generic.Dictionary<string, string> {
                { "start", "0" }, { "limit", "20" }, { "sort", "" }, { "condition", "BSNO='" + other + "' or BSNO='" + own + "'" }, { "pricetype", "" } });
            // The search names both applications, yet only the user's own one comes back.
            Assert.Contains("\"totalCount\": 1", list);
            Assert.Contains(own, list);
            Assert.DoesNotContain(other, list);
        }

        [Fact]
        public void AContainerCardSearchForTwoCardsKeepsToTheUsersOwnCards()
        {
            // A fresh user code for a user without a department, given rights to the card screen
            // by the other test class.
            string code = WebSession.Unique("cb", 6), own = WebSession.Unique("CO"), other = WebSession.Unique("CX");
            var web = BillFormsListsAndViewsTests.UserWithoutDepartment(code, "modOpCtnBsCard", 3, 3);
            string card = "INSERT INTO op_ctnbscard (GID, BSNO, OP) VALUES (@p0, @p1, @p2)";
            // Only this card has the new user as OP; the other card's OP is the admin's name.
            WebSession.Execute(card, Guid.NewGuid().ToString(), own, code);
            WebSession.Execute(card, Guid.NewGuid().ToString(), other, "管理员");
            // a user who sees his own cards (the ones he operates) sees no other card, whichever cards a search names
            string list = web.Post("MvcContainer/MsOpCtnBsCard/GetDataList", new System.Collections.Generic.Dictionary<string, string> {
                { "start", "0" }, { "limit", "20" }, { "sort", "" }, { "condition", "BSNO='" + other + "' or BSNO='" + own + "'" }, { "pricetype", "" } });
            // The card list spells its count key totalcount.
            Assert.Contains("\"totalcount\": 1", list);
            Assert.Contains(own, list);
            Assert.DoesNotContain(other, list);
        }

        [Fact]
        public void AContainerPriceSearchForTwoPricesKeepsToTheUsersPricesAndTheFreightUnits()
        {
            var job = new MvcJob("MvcContainer/MsOpPrice");
            // The fee history screen must render a form.
            Assert.Contains("<form", job.Web.Get("MvcContainer/MsOpPrice/HistryFeeIndex"));
            string own = Guid.NewGuid().ToString(), other = Guid.NewGuid().ToString(), freight = "20GP", repair = WebSession.Unique("R");
            // One price is operated by Admin and one by another user id. The own price gets a
            // freight item and a repair item with a unique unit.
            string price = "INSERT INTO op_price (GID, PRICETYPE, OP) VALUES (@p0, '2', @p1)", item = "INSERT INTO op_price_items (GID, LINKGID, FEENAME, UNIT, UNITPRICE, CURRENCY) VALUES (@p0, @p1, @p2, @p3, 100, 'USD')";
            WebSession.Execute(price, own, Admin);
            WebSession.Execute(price, other, "U0000000-0000-0000-0316-000000000001");
            WebSession.Execute(item, Guid.NewGuid().ToString(), own, "海运费", freight);
            WebSession.Execute(item, Guid.NewGuid().ToString(), own, "修箱费", repair);
            WebSession.Execute(item, Guid.NewGuid().ToString(), other, "海运费", freight);
            // The search names both prices by head GID on alias b.
            string two = "b.GID='" + other + "' or b.GID='" + own + "'";
            // the fee list keeps to the prices the user operates (his visible range), whichever prices a search names
            string fees = job.Call("GetFeeListData", "start", "0", "limit", "20", "pricetype", "2", "condition", two, "sort", "");
            // Both items of the user's own price come back and none of the other price's. The
            // trailing comma keeps a count such as 20 from passing as 2.
            Assert.Contains("\"sum\": 2,", fees);
            Assert.DoesNotContain(other, fees);
            // the unit picker offers the freight's units alone
            string units = job.Call("GetUNITLIST", "condition", two);
            Assert.Contains(freight, units);
            Assert.DoesNotContain(repair, units);
        }

        [Fact]
        public void TheContainerPriceListHasAColumnForEachOfManyFreightUnitsAndCurrencies()
        {
            var job = new MvcJob("MvcContainer/MsOpPrice");
            // Every item is freight; only the unit, price and currency vary.
            string gid = Guid.NewGuid().ToString(), item = "INSERT INTO op_price_items (GID, LINKGID, FEENAME, UNIT, UNITPRICE, CURRENCY) VALUES (@p0, @p1, N'海运费', @p2, @p3, @p4)";
            WebSession.Execute("INSERT INTO op_price (GID, PRICETYPE, OP) VALUES (@p0, '2', @p1)", gid, Admin);
            // Six fresh units, so these column names appear in no other price.
            string[] units = { WebSession.Unique("U"), WebSession.Unique("U"), WebSession.Unique("U"), WebSession.Unique("U"), WebSession.Unique("U"), WebSession.Unique("U") };
            // The items are removed even when an assertion fails; the price head stays.
            try
            {
                // freight in six units and four currencies: a column for each of the 24 pairs
                for (int i = 0; i < 24; i++)
                    WebSession.Execute(item, Guid.NewGuid().ToString(), gid, units[i / 4], 100 + i, new[] { "USD", "RMB", "EUR", "JPY" }[i % 4]);
                string list = job.Call("GetListData", "start", "0", "limit", "20", "pricetype", "2", "condition", "b.GID='" + gid + "'", "sort", "");
                Assert.Contains("\"sum\": 1", list);
                // The first and last of the 24 columns carry their own prices, so none of them is
                // dropped or merged.
                Assert.Equal(100m, decimal.Parse(Field(list, "HYF" + units[0] + "USD")));
                Assert.Equal(123m, decimal.Parse(Field(list, "HYF" + units[5] + "JPY")));
            }
            finally
            {
                WebSession.Execute("DELETE FROM op_price_items WHERE LINKGID = @p0", gid);
            }
        }
    }
}
