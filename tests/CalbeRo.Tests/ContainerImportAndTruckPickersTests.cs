/*
 * Drives the container, import, workflow and truck screens of the web application through
 * logged-in HTTP sessions, and checks both the JSON each action answers and the rows it leaves in
 * the database. Each fact opens a session through WebSession or MvcJob and seeds the rows no
 * screen can create with WebSession.Execute. It then calls the actions in the order a user would
 * and reads results back with Field, BillNoOf or WebSession.Scalar. Keys, codes and names are made
 * unique per run with Guid or WebSession.Unique, so the facts can share one database and be run
 * again without clashing.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>The remaining screens and data actions of the container screens
    /// (MvcContainer: MsCodeCtnTk, MsOpCtnApply, MsOpCtnBsCard, MsOpPrice), the import trade and
    /// finance screens (Import: Finance, GARTADOR, ImportTrade), the work flow and user info
    /// lookups (CommMng/WorkFlow, SysMng/USERINFO) and the truck screens' pickers and port fees
    /// (TruckMng).</summary>
    public class ContainerImportAndTruckPickersTests
    {
        /// <summary>
        /// Admin is the user id the facts expect in the input and audit columns after an action by
        /// the logged-in session, and as the USERID of the user info record.
        /// </summary>
        const string Admin = "U0000000-0000-0000-0000-000000000001", Demo = "C0000000-0000-0000-0000-000000000001";

        /// <summary>
        /// Returns the value of the first "name": value pair in the text, with an optional opening
        /// quote, cut at the next quote, comma or closing brace. For example, "AMOUNT": 800.0000,
        /// gives "800.0000". In a list of several rows only the first row is read. The result is
        /// empty when the name does not occur. The name goes into the pattern unescaped, so it must
        /// hold no regex metacharacters.
        /// </summary>
        static string Field(string json, string name)
        {
            return System.Text.RegularExpressions.Regex.Match(json, "\"" + name + "\":\\s*\"?([^\",}]*)").Groups[1].Value;
        }

        /// <summary>
        /// Binds a session and a controller path into a function that posts one action. The
        /// function takes the action name and a flat array of alternating field names and values.
        /// </summary>
        static Func<string, string[], string> Caller(WebSession web, string controller)
        {
            return (action, fields) =>
            {
                var form = new Dictionary<string, string>();
                // Pairs are read two at a time, and a trailing odd element is dropped: {
                // "condition", "x", "sort", "" } gives two fields, and { "a" } gives none. When a
                // name repeats, the later value wins.
                for (int i = 0; i + 1 < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
                return web.Post(controller + "/" + action, form);
            };
        }

        /// <summary>
        /// Each key is a controller path and each value lists its actions. Every page must carry an
        /// h2 heading naming controller and action, and must hold a form.
        /// </summary>
        [Fact]
        public void TheContainerImportAndFinanceFormsOpenWithTheirHeadings()
        {
            var web = WebSession.Admin();
            var screens = new Dictionary<string, string[]>
            {
                { "Import/Finance", new[] { "AppIndex" } },
                { "Import/ImportTrade", new[] { "WMSIN", "WMSINEdit", "WMSOUT", "WMSOUTEdit" } },
                { "MvcContainer/MsCodeCtnTk", new[] { "AddIndex", "CtnView" } },
                { "MvcContainer/MsOpCtnApply", new[] { "AddCtnEdit", "CostAudit", "CostAuditEdit", "CostEdit", "GoodsAudit", "GoodsAuditEdit", "SalesEdit" } },
                { "MvcContainer/MsOpCtnBsCard", new[] { "ClearingAudit", "RepairAudit" } },
                { "MvcContainer/MsOpPrice", new[] { "AddIndex", "AgentEdit", "HistryFeeAgentIndex", "HistryFeeIndex", "HistryFeeYardIndex", "PiLiangFeeEdit", "SeaeEdit", "YardEdit", "ZenmerioEdit" } },
            };
            foreach (var screen in screens)
                foreach (string action in screen.Value)
                {
                    string page = web.Get(screen.Key + "/" + action);
                    // Takes the part after the first slash, so "MvcContainer/MsOpPrice" gives
                    // "MsOpPrice". Every key has exactly one slash.
                    string controller = screen.Key.Substring(screen.Key.IndexOf('/') + 1);
                    // Two heading shapes are accepted, plain "MsOpPrice - AddIndex</h2>" or in
                    // parentheses. The message names the screen that failed.
                    Assert.True(page.Contains(controller + " - " + action + "</h2>") || page.Contains("(" + controller + " - " + action + ")</h2>"), screen.Key + "/" + action);
                    Assert.Contains("<form", page);
                }
        }

        /// <summary>
        /// Adds a business card whose GID is chosen by the caller, which lets the line tables below
        /// link to it without parsing the answer. The header fields are split over data, data2,
        /// data3 and data4, and the answer is returned unread.
        /// </summary>
        static string SaveCard(MvcJob job, string gid, string bsno, string tank)
        {
            return job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + gid + "\",\"BSNO\":\"" + bsno + "\",\"CTNNO\":\"" + tank + "\",\"OP\":\"管理员\",\"ETD\":\"\",\"ETA\":\"\"}",
                "data2", "{\"DESTPORT\":\"HAMBURG\",\"PORTLOAD_CNT_TIME\":\"2026-01-05\",\"DEST_RTCNT_TIME\":\"\"}", "data3", "{\"CURSTATOIN\":\"\"}", "data4", "{\"REMARKS\":\"\"}");
        }

        [Fact]
        public void AContainerCardsCleaningRepairAndDeliveryChecksAreSavedAuditedChangedAndDeleted()
        {
            // The job's session posts to actions of the card controller, called with the action
            // name and then name and value pairs.
            var job = new MvcJob("MvcContainer/MsOpCtnBsCard");
            // owner is a SQL condition passed as the list actions' condition, so each list reads
            // only the lines linked to this card.
            string card = Guid.NewGuid().ToString(), owner = "LINKGID='" + card + "'";
            Assert.Contains("\"Success\": true", SaveCard(job, card, WebSession.Unique("BC"), WebSession.Unique("TKC")));
            // Joins AUDITSTATUS and AUDITBY with '|'. ISNULL turns an unset auditor into an empty
            // tail, so a line that has been submitted but not yet judged reads "status|".
            string Status(string table) { return Convert.ToString(WebSession.Scalar("SELECT AUDITSTATUS + '|' + ISNULL(AUDITBY, '') FROM " + table + " WHERE LINKGID = @p0", card)); }

            // cleaning: entered, submitted, rejected, passed by the auditor (named), changed, deleted
            Assert.Contains("保存成功", job.Call("SaveOpCtnClearing", "PID", card, "body", "[{\"GID\":\"*\",\"INSTATOINTIME\":\"2026-03-01\",\"CLEARINGMODE\":\"化学清洗\",\"PREGOODSNAME\":\"乙醇\","
                + "\"ISCLEAR_CERT\":true,\"CHECKGOV\":\"CIQ\",\"ISCLEAR_PLAN\":false,\"CLEARTIME\":\"2026-03-02\",\"ISCOMPLETE\":true,\"FEENAME\":\"洗箱费\",\"CURRENCY\":\"RMB\",\"AMOUNT\":800,\"AUDITTIME\":\"\",\"REMARKS\":\"左罐\"}]"));
            // The line was saved with GID "*", so its real GID is known only from the list. It is
            // read here and reused for the audit, edit and delete calls.
            string list = job.Call("GetOpCtnClearingList", "condition", owner, "sort", "");
            Assert.Contains("\"totalcount\": 1", list);
            Assert.Equal("化学清洗", Field(list, "CLEARINGMODE"));
            Assert.Equal("2026-03-02", Field(list, "CLEARTIME"));
            Assert.Equal(800m, decimal.Parse(Field(list, "AMOUNT")));
            Assert.Equal("录入状态", Field(list, "AUDITSTATUS"));
            // Audit and delete take a JSON array of rows holding only the GID.
            string row = "[{\"GID\":\"" + Field(list, "GID") + "\"}]";
            // The type codes drive the audit steps. Type 1 submits and leaves the auditor empty,
            // type 4 rejects, and type 0 passes; the last two record the auditor. Repair below
            // also uses type 2.
            Assert.Contains("提交成功", job.Call("AuditOpCtnClearing", "data", row, "type", "1"));
            Assert.Equal("提交审核|", Status("op_ctnclearing"));
            job.Call("AuditOpCtnClearing", "data", row, "type", "4");
            Assert.Equal("驳回提交|管理员", Status("op_ctnclearing"));
            job.Call("AuditOpCtnClearing", "data", row, "type", "0");
            Assert.Equal("审核通过|管理员", Status("op_ctnclearing"));
            // Saving with the existing GID updates the line in place. The new mode and the amount
            // 800 → 900 read back from the same single row.
            Assert.Contains("保存成功", job.Call("SaveOpCtnClearing", "PID", card, "body", "[{\"GID\":\"" + Field(list, "GID") + "\",\"INSTATOINTIME\":\"2026-03-01\",\"CLEARINGMODE\":\"蒸汽清洗\",\"CLEARTIME\":\"\",\"AMOUNT\":900,\"CURRENCY\":\"RMB\",\"AUDITTIME\":\"\"}]"));
            list = job.Call("GetOpCtnClearingList", "condition", owner, "sort", "");
            Assert.Equal("蒸汽清洗", Field(list, "CLEARINGMODE"));
            Assert.Equal(900m, decimal.Parse(Field(list, "AMOUNT")));
            // Deleting removes the line even though it has passed audit.
            Assert.Contains("删除成功", job.Call("DeleteOpCtnClearing", "data", row));
            Assert.Contains("\"totalcount\": 0", job.Call("GetOpCtnClearingList", "condition", owner, "sort", ""));

            // repair
            Assert.Contains("保存成功", job.Call("SaveOpCtnRepair", "PID", card, "body", "[{\"GID\":\"\",\"REPAIRITEMS\":\"更换阀门\",\"REPAIRTIME\":\"2026-03-05\",\"FEENAME\":\"维修费\",\"CURRENCY\":\"USD\",\"AMOUNT\":120,\"REMARKS\":\"\"}]"));
            list = job.Call("GetOpCtnRepairList", "condition", owner, "sort", "");
            Assert.Contains("\"totalcount\": 1", list);
            Assert.Equal("更换阀门", Field(list, "REPAIRITEMS"));
            Assert.Equal("2026-03-05", Field(list, "REPAIRTIME"));
            Assert.Equal(120m, decimal.Parse(Field(list, "AMOUNT")));
            row = "[{\"GID\":\"" + Field(list, "GID") + "\"}]";
            // On the repair line, type 2 after a submission returns the line to the entry status
            // with no auditor. Type 0 then passes it straight from entry.
            job.Call("AuditOpCtnRepair", "data", row, "type", "1");
            Assert.Equal("提交审核|", Status("op_ctnrepair"));
            job.Call("AuditOpCtnRepair", "data", row, "type", "2");
            Assert.Equal("录入状态|", Status("op_ctnrepair"));
            job.Call("AuditOpCtnRepair", "data", row, "type", "0");
            Assert.Equal("审核通过|管理员", Status("op_ctnrepair"));
            Assert.Contains("删除成功", job.Call("DeleteOpCtnRepair", "data", row));
            Assert.Contains("\"totalcount\": 0", job.Call("GetOpCtnRepairList", "condition", owner, "sort", ""));

            // delivery checks
            Assert.Contains("保存成功", job.Call("SaveOpCtnDelivery", "PID", card, "body", "[{\"GID\":\"*\",\"CHECKITEMS\":\"铅封完好\",\"REMARKS\":\"交箱\"}]"));
            // INPUTBY is not in the saved body. It is filled from the session's user, which is why
            // it equals Admin.
            list = job.Call("GetOpCtnDeliveryList", "condition", owner, "sort", "");
            Assert.Contains("\"totalcount\": 1", list);
            Assert.Equal("铅封完好", Field(list, "CHECKITEMS"));
            Assert.Equal(Admin, Field(list, "INPUTBY"));
            // The list read before the edit still gives the right GID, because an edit keeps the
            // line's key.
            Assert.Contains("保存成功", job.Call("SaveOpCtnDelivery", "PID", card, "body", "[{\"GID\":\"" + Field(list, "GID") + "\",\"CHECKITEMS\":\"铅封破损\",\"REMARKS\":\"\"}]"));
            Assert.Equal("铅封破损", Field(job.Call("GetOpCtnDeliveryList", "condition", owner, "sort", ""), "CHECKITEMS"));
            Assert.Contains("删除成功", job.Call("DeleteOpCtnDelivery", "data", "[{\"GID\":\"" + Field(list, "GID") + "\"}]"));
            Assert.Contains("\"totalcount\": 0", job.Call("GetOpCtnDeliveryList", "condition", owner, "sort", ""));
        }
            [Fact]
        public void AReleaseApplicationsGoodsAreAuditedItsCostsSavedSummedAndAuditedAndItsGoodsLinesDeleted()
        {
            // This session starts without a login. The login answer must point at the goods audit
            // page before that page is opened.
            var web = new WebSession();
            Assert.Contains("/MvcContainer/MsOpCtnApply/GoodsAudit", web.LogIn("DEMO", "admin", "123456"));
            Assert.Contains("<form", web.Get("MvcContainer/MsOpCtnApply/GoodsAudit"));
            var call = Caller(web, "MvcContainer/MsOpCtnApply");
            // head is the application header reduced to its GID, the shape the audit and cost
            // actions take as data.
            string gid = Guid.NewGuid().ToString(), owner = "LINKGID='" + gid + "'", head = "{\"GID\":\"" + gid + "\"}";
            // Two goods lines with LINKGID "*" are saved with the new header and linked to it.
            Assert.Contains("\"Success\": true", call("Save", new[] { "opstatus", "add", "data", "{\"GID\":\"" + gid + "\",\"CUSTOMERNAME\":\"" + WebSession.Unique("CG") + "\",\"PLANCTNDATE\":\"\"}",
                "body", "[{\"GID\":\"\",\"LINKGID\":\"*\",\"ITEMSNO\":1,\"ITEMNAME\":\"乙醇\",\"REMARKS\":\"UN1170\"},{\"GID\":\"\",\"LINKGID\":\"*\",\"ITEMSNO\":2,\"ITEMNAME\":\"甲醇\",\"REMARKS\":\"\"}]" }));
            string sales = call("GetCtnApplySaleItemsList", new[] { "condition", owner, "sort", "" });
            // This controller answers totalCount, unlike the totalcount of the card lists. Field
            // reads the first row, so the line with item number 1 must come first.
            Assert.Contains("\"totalCount\": 2", sales);
            Assert.Equal("乙醇", Field(sales, "ITEMNAME"));
            Assert.Equal("UN1170", Field(sales, "REMARKS"));
            // Reads chosen header columns of this application as one '|'-joined string, so several
            // columns are checked in one assertion.
            string State(string columns) { return Convert.ToString(WebSession.Scalar("SELECT " + columns + " FROM op_ctnapply WHERE GID = @p0", gid)); }

            // the goods audit: passed with the product's name, rejected, and its submission withdrawn
            Assert.Contains("\"Success\": true", call("SaveAuditGoods", new[] { "data", head, "data2", "{\"ISGOODSNAMESAME\":true,\"PRODUCTGOODSNAME\":\"无水乙醇\",\"AUDITSTATUS\":\"审核通过\",\"BSSTATUS\":\"适货审核通过\",\"AUDITRESULT\":\"可装\"}" }));
            // Passing the goods audit stores the statuses, product name and result sent in data2,
            // and records the session's user id as AUDITBY.
            Assert.Equal("审核通过|适货审核通过|无水乙醇|可装|" + Admin, State("AUDITSTATUS + '|' + BSSTATUS + '|' + PRODUCTGOODSNAME + '|' + AUDITRESULT + '|' + AUDITBY"));
            // The rejection sends no status fields. The rejected AUDITSTATUS and BSSTATUS read
            // back after it are set by the action itself.
            Assert.Contains("\"Success\": true", call("AuditGoodsBack", new[] { "data", head, "data2", "{\"ISGOODSNAMESAME\":false,\"PRODUCTGOODSNAME\":\"无水乙醇\",\"AUDITRESULT\":\"品名不符\"}" }));
            Assert.Equal("驳回提交|适货审核驳回|品名不符", State("AUDITSTATUS + '|' + BSSTATUS + '|' + AUDITRESULT"));
            // Withdrawing takes the header GID as bill and resets the audit status to unsubmitted.
            Assert.Contains("\"Success\": true", call("SubmitGoodsAuditBack", new[] { "bill", gid }));
            Assert.Equal("未提交", State("AUDITSTATUS"));

            // the costs: the agent's terms with a cost line, one more line, their sums by currency, the finance audit
            Assert.Contains("\"Success\": true", call("SaveCost", new[] { "data", head, "data2", "{\"CTN_PRICE\":500,\"AGENTNAME\":\"箱代理\",\"CYCLEDAYS\":30,\"DEST_FREE_USECTNE_DAY\":21}",
                "data3", "{\"COSTAUDITSTATUS\":\"未提交\",\"BSSTATUS\":\"录入成本\"}",
                "body", "[{\"GID\":\"\",\"LINKGID\":\"*\",\"PRICETYPE\":\"4\",\"FEENAME\":\"箱使费\",\"UNITPRICE\":100,\"QUANTITY\":2,\"AMOUNT\":200,\"CURRENCY\":\"USD\",\"EXCHANGERATE\":7,\"CUSTOMERNAME\":\"箱代理\"}]" }));
            // CAST of the decimal columns gives four places, so 500 reads "500.0000" and 30 reads
            // "30.0000".
            Assert.Equal("500.0000|箱代理|30.0000|21.0000|录入成本", State("CAST(CTN_PRICE AS nvarchar(40)) + '|' + AGENTNAME + '|' + CAST(CYCLEDAYS AS nvarchar(40)) + '|' + CAST(DEST_FREE_USECTNE_DAY AS nvarchar(40)) + '|' + BSSTATUS"));
            Assert.Contains("\"Success\": true", call("SaveCtnApplyCostItems", new[] { "PID", gid,
                "body", "[{\"GID\":\"\",\"LINKGID\":\"*\",\"PRICETYPE\":\"4\",\"FEENAME\":\"码头费\",\"UNITPRICE\":50,\"QUANTITY\":1,\"AMOUNT\":50,\"CURRENCY\":\"USD\",\"EXCHANGERATE\":7,\"CUSTOMERNAME\":\"码头\"},"
                + "{\"GID\":\"\",\"LINKGID\":\"*\",\"PRICETYPE\":\"4\",\"FEENAME\":\"拖车费\",\"UNITPRICE\":300,\"QUANTITY\":1,\"AMOUNT\":300,\"CURRENCY\":\"RMB\",\"EXCHANGERATE\":1,\"CUSTOMERNAME\":\"车队\"}]" }));
            // Spaces and newlines are stripped so the patterns below match however the JSON is
            // laid out.
            string sums = call("GetCtnApplyCostSum", new[] { "condition", owner, "sort", "" }).Replace(" ", "").Replace("\n", "");
            // The sums group by currency. RMB is the one towing line, 300. USD is the agent's line
            // from SaveCost plus the port line, 200 + 50 = 250. The amount may come quoted or
            // bare, with or without decimals.
            Assert.Matches("\"CURRENCY\":\"RMB\",\"AMOUNT\":\"?300(\\.0+)?\"?", sums);
            Assert.Matches("\"CURRENCY\":\"USD\",\"AMOUNT\":\"?250(\\.0+)?\"?", sums);
            // The cost audit overwrites CTN_PRICE, 500 → 550, sets the statuses from data3, and
            // records the session's user as COSTAUDITBY.
            Assert.Contains("\"Success\": true", call("SaveAuditCost", new[] { "data", head, "data2", "{\"CTN_PRICE\":550,\"AGENTNAME\":\"箱代理\"}",
                "data3", "{\"COSTAUDITSTATUS\":\"审核通过\",\"BSSTATUS\":\"成本审核通过\",\"MNGAUDITSTATUS\":\"提交审核\",\"COSTAUDITRESULT\":\"同意\"}" }));
            Assert.Equal("550.0000|审核通过|成本审核通过|提交审核|同意|" + Admin, State("CAST(CTN_PRICE AS nvarchar(40)) + '|' + COSTAUDITSTATUS + '|' + BSSTATUS + '|' + MNGAUDITSTATUS + '|' + COSTAUDITRESULT + '|' + COSTAUDITBY"));

            // sales still holds the first read, so this deletes the line with item 1 by its GID.
            // Only the second goods line is left.
            Assert.Contains("\"Success\": true", call("DeleteOpCtnApplySaleItems", new[] { "data", "[{\"GID\":\"" + Field(sales, "GID") + "\"}]" }));
            sales = call("GetCtnApplySaleItemsList", new[] { "condition", owner, "sort", "" });
            Assert.Contains("\"totalCount\": 1", sales);
            Assert.Equal("甲醇", Field(sales, "ITEMNAME"));
        }
            [Fact]
        public void TheImportContractScreensListTheCountriesAndCountABillsSales()
        {
            // The ledger job's session is shared by both callers, so the GARTADOR and ImportTrade
            // actions run under one login.
            var ledger = new MvcJob("Import/GARTADOR");
            var gartador = Caller(ledger.Web, "Import/GARTADOR");
            var trade = Caller(ledger.Web, "Import/ImportTrade");
            string country = WebSession.Unique("K5C"), bsno = WebSession.Unique("K5S");
            // The country is inserted directly. Both controllers' GetCountry must list its id and
            // then its name, under lowercase keys, next to each other.
            WebSession.Execute("INSERT INTO code_country (GID, COUNTRYID, COUNTRY, COUNTRYENAME) VALUES (@p0, @p1, N'测试国K5', 'K5LAND')", Guid.NewGuid().ToString(), country);
            Assert.Matches("\"countryid\":\\s*\"" + country + "\",\\s*\"country\":\\s*\"测试国K5\"", gartador("GetCountry", new[] { "condition", "" }));
            Assert.Matches("\"countryid\":\\s*\"" + country + "\",\\s*\"country\":\\s*\"测试国K5\"", trade("GetCountry", new[] { "condition", "" }));

            // the contract's fee and sales counts: the sales' count is the one answered
            string sale = "INSERT INTO Import_Saledetail (GID, SALESNO, BSNO, WEIGHT, PRICE, AMOUNT) VALUES (@p0, @p1, @p2, 10, 5, 50)";
            // Two sales lines and one fee go under the same bill number, so a sales count (2) can
            // be told apart from a fee count (1) or a total (3).
            WebSession.Execute(sale, Guid.NewGuid().ToString(), bsno + "-1", bsno);
            WebSession.Execute(sale, Guid.NewGuid().ToString(), bsno + "-2", bsno);
            WebSession.Execute("INSERT INTO ch_fee (GId, BsNo, FeeType, FeeName, CustomerName, Amount, Currency, ExChangerate, FeeStatus) VALUES (@p0, @p1, 1, N'代理费', 'CUST', 300, 'RMB', 1, 1)", Guid.NewGuid().ToString(), bsno);
            // sql1 filters the fees and sql2 the sales. Count answers 2, the number of sales.
            Assert.Equal("2", Field(gartador("GetChfeeAndSaleDetail", new[] { "sql1", "BsNo='" + bsno + "'", "sql2", "BSNO='" + bsno + "'" }), "Count"));
            // Only the sales filter is changed here, to a bill with no sales, while the fee filter
            // still matches. Count drops to 0, so it follows sql2 alone.
            Assert.Equal("0", Field(gartador("GetChfeeAndSaleDetail", new[] { "sql1", "BsNo='" + bsno + "'", "sql2", "BSNO='" + bsno + "X'" }), "Count"));
            // Both controllers answer an empty body for this contract and date.
            Assert.Equal("", gartador("KCEnterDate", new[] { "contractno", bsno, "OutDate", "2026-01-01" }));
            Assert.Equal("", trade("KCEnterDate", new[] { "contractno", bsno, "OutDate", "2026-01-01" }));
        }

        [Fact]
        public void TheWorkFlowListsTheExpenseBillsAtAStepAndRefusesToChangeAUsersPathWhileABillWaitsOnIt()
        {
            var info = new MvcJob("SysMng/USERINFO");
            // The session's own user info record must carry the fixed GID and Admin as USERID.
            string mine = info.Call("GetUSERINFOData");
            Assert.Contains("\"Success\": true", mine);
            Assert.Equal("B0000000-0000-0000-0000-000000000001", Field(mine, "GID"));
            Assert.Equal(Admin, Field(mine, "USERID"));

            var flow = Caller(info.Web, "CommMng/WorkFlow");
            // A random type number keeps this workflow type apart from those of earlier runs in
            // the same database.
            int type = new Random().Next(1000, 1000000000);
            string name = WebSession.Unique("K5WF"), usual = Guid.NewGuid().ToString(), other = Guid.NewGuid().ToString(), user = Guid.NewGuid().ToString();
            string bill = Guid.NewGuid().ToString(), bsno = WebSession.Unique("BX");
            WebSession.Execute("INSERT INTO workflow_type (GID, NAME, DESCRIPTION, TYPENO) VALUES (@p0, @p1, N'报销审核', @p2)", Guid.NewGuid().ToString(), name, type);
            // Two flows share the type: usual is marked as the default and other is not.
            WebSession.Execute("INSERT INTO workflow (GID, NAME, DESCRIPTION, TYPE, ISDEFAULT) VALUES (@p0, N'报销', N'报销流程', @p1, 1)", usual, type);
            WebSession.Execute("INSERT INTO workflow (GID, NAME, DESCRIPTION, TYPE, ISDEFAULT) VALUES (@p0, N'报销2', N'报销流程2', @p1, 0)", other, type);

            // Before any bill is placed at a step, the lookup by type name and step answers
            // success false.
            Assert.Contains("\"success\":false", flow("GetWorkFlowBSNO", new[] { "WorkFlowName", name, "STEPNO", "1" }).Replace(" ", ""));
            WebSession.Execute("INSERT INTO OA_Baoxiao (BXGID, BSNO, AMOUNT) VALUES (@p0, @p1, 100)", bill, bsno);
            // workflow_do links the bill's BXGID to step 1 of usual. The answer below reports the
            // bill's BSNO, so the action looks the bill up from that link.
            WebSession.Execute("INSERT INTO workflow_do (GID, WORKFLOWID, BILLNO, STEPNO) VALUES (@p0, @p1, @p2, 1)", Guid.NewGuid().ToString(), usual, bill);
            string atStep = flow("GetWorkFlowBSNO", new[] { "WorkFlowName", name, "STEPNO", "1" }).Replace(" ", "");
            Assert.Contains("\"success\":true", atStep);
            Assert.Equal(bsno, Field(atStep, "BSNO"));
            Assert.Equal(usual, Field(atStep, "WORKFLOWID"));
            // Step 2 has no bill, so the same lookup fails again.
            Assert.Contains("\"success\":false", flow("GetWorkFlowBSNO", new[] { "WorkFlowName", name, "STEPNO", "2" }).Replace(" ", ""));

            // Asks whether this user's path for the workflow type may change to the given flow.
            string Change(string to) { return flow("GetCanChange_UserPath", new[] { "USERID", user, "TYPENO", type.ToString(), "NewWorkFlowID", to }); }
            // With no business waiting on the user, the change is allowed.
            Assert.Contains("\"Success\": true", Change(other));
            // An unfinished workflow_using row puts one business at step 1 of usual, waiting on
            // this user.
            WebSession.Execute("INSERT INTO workflow_using (BSNO, WORKFLOWID, STEPNO, FINISHED, op) VALUES (@p0, @p1, 1, 0, @p2)", bsno, usual, user);
            // While that row is open, moving to other is refused with a message that business is
            // still waiting at this step.
            string refused = Change(other);
            Assert.Contains("\"Success\": false", refused);
            Assert.Contains("还有业务等待此步骤审核", refused);
            // Choosing the flow the business already waits on is allowed.
            Assert.Contains("\"Success\": true", Change(usual));
            // Once the row is marked finished, the change to other is allowed again.
            WebSession.Execute("UPDATE workflow_using SET FINISHED = 1 WHERE BSNO = @p0", bsno);
            Assert.Contains("\"Success\": true", Change(other));
        }
            static string BillNoOf(string json)
        {
            // Returns the first quoted BillNo value, or empty when there is none. The value is cut
            // only at a quote, unlike Field.
            return System.Text.RegularExpressions.Regex.Match(json, "\"BillNo\":\\s*\"([^\"]*)\"").Groups[1].Value;
        }

        [Fact]
        public void TheTruckScreensPickersListTheOrgsUnitsOpenBillsAndABillsPartsAndFixedFees()
        {
            var stock = new MvcJob("TruckMng/MsLsKc");
            // The caller is bound to TruckMng, so each action names its screen as well, as in
            // "MsLsKc/GetCkCodeList".
            var call = Caller(stock.Web, "TruckMng");
            // Both the warehouse picker and the org picker of both stock screens must list the
            // DEMO org with its name.
            foreach (string picker in new[] { "MsLsKc/GetCkCodeList", "MsLsKc/GetOrgCodeList", "MsLsPluAcc/GetCkCodeList", "MsLsPluAcc/GetOrgCodeList" })
                Assert.Matches("\"OrgCode\":\\s*\"DEMO\",\\s*\"OrgName\":\\s*\"演示公司\"", call(picker, new string[0]));
            string unit = WebSession.Unique("U", 8);
            // The unit is inserted directly under the enum type the unit list reads.
            WebSession.Execute("INSERT INTO tSysEnumValue (EnumTypeID, EnumValueID, EnumValueName, LangId, DispIndex) VALUES (99003, @p0, N'箱K5', 0, 99)", unit);
            string units = call("MsTruckPlu/GetUnitList", new string[0]);
            // The match depends on the exact layout, with newlines and six spaces of indent.
            // CodeAndName joins id and name with '-'.
            Assert.Contains("\"EnumValueName\": \"箱K5\",\n      \"EnumValueID\": \"" + unit + "\",\n      \"CodeAndName\": \"" + unit + "-箱K5\"", units);

            // a repair's parts
            string repair = BillNoOf(call("MsKfWx/Save", new[] { "opstatus", "add", "data", "{\"BillNo\":\"*\",\"TruckNo\":\"" + WebSession.Unique("J沪") + "\"}",
                "body", "[]", "delbody", "[]", "bodyplu", "[{\"BillNo\":\"\",\"SerialNo\":1,\"PluCode\":\"JP1\",\"PluName\":\"机油\",\"Unit\":\"桶\",\"LyCount\":2}]", "delbodyplu", "[]" }));
            // The parts list is read by bill number, and TotalProperty counts the lines.
            string parts = call("MsKfWx/GetWxPluList", new[] { "billno", repair });
            Assert.Contains("\"TotalProperty\": 1", parts);
            Assert.Equal("机油", Field(parts, "PluName"));
            // A bill number that matches no repair lists no parts.
            Assert.Contains("\"TotalProperty\": 0", call("MsKfWx/GetWxPluList", new[] { "billno", repair + "X" }));
            // deleted again: the repair series is numbered per month and other tests number it again
            Assert.Contains("\"Success\": true", call("MsKfWx/Delete", new[] { "data", "{\"BillNo\":\"" + repair + "\"}" }));

            // a tyre return's form: a new one is a tyre bill of the user's company; a saved one loads
            string fresh = call("MsKfJh/GetDataTyreGd", new[] { "handle", "add", "condition", "" });
            // A new tyre form is given PluType 2, the session's org DEMO and warehouse "*" before
            // anything is saved.
            Assert.Equal("2", Field(fresh, "PluType"));
            Assert.Equal("DEMO", Field(fresh, "OrgCode"));
            Assert.Equal("*", Field(fresh, "CkCode"));
            string tyres = BillNoOf(call("MsKfJh/Save", new[] { "opstatus", "add", "data", "{\"BillNo\":\"*\",\"BillType\":\"0\",\"PluType\":\"2\",\"Remark\":\"轮胎退回K5\"}", "body", "[]", "delbody", "[]" }));
            // Loading with handle edit and a BillNo condition returns the saved bill, remark
            // included.
            string loaded = call("MsKfJh/GetDataTyreGd", new[] { "handle", "edit", "condition", "BillNo='" + tyres + "'" });
            Assert.Equal(tyres, BillNoOf(loaded));
            Assert.Equal("轮胎退回K5", Field(loaded, "Remark"));

            // the dispatch screens' pickers of the open bulk and short-haul bills
            string bulk = BillNoOf(call("ValreRelBulk/Save", new[] { "opstatus", "add", "data", "{\"BillNo\":\"*\",\"CustName\":\"" + WebSession.Unique("客户") + "\"}", "body", "[]", "delbody", "[]" }));
            string shortHaul = BillNoOf(call("ValreRelDj/Save", new[] { "opstatus", "add", "data", "{\"BillNo\":\"*\",\"CustName\":\"" + WebSession.Unique("客户") + "\"}", "body", "[]", "delbody", "[]" }));
            // The numbers carry different prefixes, SH for bulk bills and DJ for short-haul bills.
            Assert.StartsWith("SH", bulk);
            Assert.StartsWith("DJ", shortHaul);
            Assert.Contains("\"BillNo\": \"" + bulk + "\"", call("ValreRelBulkPc/GetBulkBillNoList", new[] { "condition", "" }));
            Assert.Contains("\"BillNo\": \"" + shortHaul + "\"", call("ValreRelDjPc/GetDjBillNoList", new[] { "condition", "" }));
            // Setting BillStatus to '9' directly is enough to take the bill out of the short-haul
            // picker.
            WebSession.Execute("UPDATE tValreRelDjHead SET BillStatus = '9' WHERE BillNo = @p0", shortHaul);
            Assert.DoesNotContain("\"BillNo\": \"" + shortHaul + "\"", call("ValreRelDjPc/GetDjBillNoList", new[] { "condition", "" }));

            // a business bill's fixed fees, on both business screens
            foreach (string screen in new[] { "ValreRelBs", "ValreRelBs_HT" })
            {
                // Both business screens take the same save, with one fixed fee whose FsTotal is
                // Price 50 × DistCount 2 = 100. The other grids are sent empty.
                string saved = call(screen + "/Save", new[] { "opstatus", "add", "data", "{\"CustCode\":\"KH001\",\"CustName\":\"测试客户\",\"MblNo\":\"" + WebSession.Unique("JMBL") + "\"}",
                    "ctnbody", "[]", "ctndelbody", "[]", "fixbody", "[{\"BillNo\":\"\",\"SerialNo\":1,\"CreditDebit\":\"1\",\"FeeTypeCode\":\"F01\",\"FeeTypeName\":\"过路费\",\"DistCount\":2,\"Price\":50,\"FsTotal\":100,\"JsTotal\":100,\"Remark\":\"K5\"}]",
                    "fixdelbody", "[]", "chfeebody", "[]", "chfeedelbody", "[]" });
                Assert.Contains("\"Success\": true", saved);
                // The fee list is read by the saved bill's number, with spaces stripped so the
                // keys and numbers compare without layout.
                string fixes = call(screen + "/GetFeeBodyList", new[] { "billno", BillNoOf(saved) }).Replace(" ", "");
                Assert.Contains("\"success\":true", fixes);
                Assert.Matches("\"total(Count)?\":1,", fixes);   // ValreRelBs answers total and list, ValreRelBs_HT totalCount and data
                Assert.Contains("\"FeeTypeName\":\"过路费\"", fixes);
                Assert.Contains("\"FsTotal\":100", fixes);
            }
        }
            [Fact]
        public void TruckTeamsChangedAndDeletedInOneSaveOfTheGridAreBothKept()
        {
            // The truck team grid is saved whole, with changed rows in ProjectBody and deleted
            // rows in ProjectDelBody.
            var job = new MvcJob("TruckMng/ValreRelTruckTeam");
            // The three GIDs are chosen here so each team can be counted later. The team names
            // share a unique prefix with A, B and C after it.
            string kept = Guid.NewGuid().ToString(), dropped = Guid.NewGuid().ToString(), last = Guid.NewGuid().ToString(), team = WebSession.Unique("队");
            Assert.Contains("\"Success\": true", job.Call("Save", "ProjectBody", "[{\"GID\":\"" + kept + "\",\"TEAMNAME\":\"" + team + "A\",\"ORGCODE\":\"DEMO\"},"
                + "{\"GID\":\"" + dropped + "\",\"TEAMNAME\":\"" + team + "B\",\"ORGCODE\":\"DEMO\"},{\"GID\":\"" + last + "\",\"TEAMNAME\":\"" + team + "C\",\"ORGCODE\":\"DEMO\"}]", "ProjectDelBody", "[]"));
            // Counts team rows with the given GID: 1 while the team exists, 0 once it is deleted.
            int Teams(string gid) { return Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM tValreRelTruckTeam WHERE GID = @p0", gid)); }
            Assert.Equal(1, Teams(dropped));

            // the grid sends its changed rows and its deleted rows together
            Assert.Contains("\"Success\": true", job.Call("Save", "ProjectBody", "[{\"GID\":\"" + kept + "\",\"TEAMNAME\":\"" + team + "A2\",\"ORGCODE\":\"DEMO\",\"INSERTED\":\"1\"}]",
                "ProjectDelBody", "[{\"GID\":\"" + dropped + "\",\"TEAMNAME\":\"" + team + "B\",\"ORGCODE\":\"DEMO\"}]"));
            // The changed row is updated in place even though it is flagged INSERTED "1", and the
            // deleted row sent in the same save is removed as well.
            Assert.Equal(team + "A2", WebSession.Scalar("SELECT TEAMNAME FROM tValreRelTruckTeam WHERE GID = @p0", kept));
            Assert.Equal(0, Teams(dropped));
            // and with no changed rows
            Assert.Contains("\"Success\": true", job.Call("Save", "ProjectBody", "[]", "ProjectDelBody", "[{\"GID\":\"" + last + "\",\"TEAMNAME\":\"" + team + "C\",\"ORGCODE\":\"DEMO\"}]"));
            // A save carrying only a deleted row removes that team and leaves the others, so kept
            // still counts 1.
            Assert.Equal(0, Teams(last));
            Assert.Equal(1, Teams(kept));
        }

        [Fact]
        public void APortContainerWorksTruckRowLoadsForEditAndIsDeletedFromTheGrid()
        {
            var job = new MvcJob("TruckMng/ValreRel_Port");
            string truckNo = WebSession.Unique("J沪"), row = Guid.NewGuid().ToString(), other = Guid.NewGuid().ToString();
            // The header goes with a blank GID and two container rows whose GIDs are set here.
            // Their LINKID is left empty and is tied to the header by the save.
            string saved = job.Call("SaveCtn", "opstatus", "add", "data", "{\"GID\":\"\",\"TRUCKNO\":\"" + truckNo + "\",\"EXPDATE\":\"2026-12-10\",\"ACCDATE\":\"2026-12\",\"BODYTYPE\":\"ctn\"}",
                "Ctn", "[{\"GID\":\"" + row + "\",\"LINKID\":\"\",\"TRUCKNO\":\"" + truckNo + "\",\"Ctn20\":\"2\",\"TEU\":2,\"Amount_1\":300},{\"GID\":\"" + other + "\",\"LINKID\":\"\",\"TRUCKNO\":\"" + truckNo + "\",\"Ctn40\":\"1\",\"TEU\":2,\"Amount_1\":400}]", "CtnDel", "[]");
            Assert.Contains("\"Success\": true", saved);
            // The header's GID is taken from the first "GID": "..." of the answer. The pattern
            // needs the space after the colon.
            string gid = System.Text.RegularExpressions.Regex.Match(saved, "\"GID\": \"([^\"]*)\"").Groups[1].Value;
            // Both rows are listed under the new header.
            Assert.Contains("\"total\": 2", job.Call("GetCtn", "start", "0", "limit", "20", "sort", "", "GID", gid));
            Assert.Contains("\"TRUCKNO\": \"" + truckNo + "\"", job.Call("GetCtnData", "handle", "edit", "condition", gid));
            // An edit save with no changed rows and one deleted row removes only that row.
            Assert.Contains("\"Success\": true", job.Call("SaveCtn", "opstatus", "edit", "data", "{\"GID\":\"" + gid + "\",\"TRUCKNO\":\"" + truckNo + "\",\"EXPDATE\":\"2026-12-10\",\"ACCDATE\":\"2026-12\",\"BODYTYPE\":\"ctn\"}",
                "Ctn", "[]", "CtnDel", "[{\"GID\":\"" + row + "\",\"LINKID\":\"" + gid + "\"}]"));
            string left = job.Call("GetCtn", "start", "0", "limit", "20", "sort", "", "GID", gid);
            Assert.Contains("\"total\": 1", left);
            // The row left is other, with amount 400. The open-ended match accepts a decimal tail.
            Assert.Contains("\"Amount_1\": \"400", left);
        }
            [Fact]
        public void AContractsInfoDocumentsCargoAndItsBuyersFeesAreCopiedToTheSharedTables()
        {
            var ledger = new MvcJob("Import/GARTADOR");
            string contract = WebSession.Unique("K5HT"), buyer = WebSession.Unique("买方");
            // The contract is inserted directly with its buyer. Its id, read back next, is what
            // the upload actions take in idList.
            WebSession.Execute("INSERT INTO Import_main (ContractNo, HTH, buyer, Mainstate, OP) VALUES (@p0, @p1, @p2, 0, 'admin')", contract, contract + "H", buyer);
            string id = Convert.ToString(WebSession.Scalar("SELECT id FROM Import_main WHERE ContractNo = @p0", contract));
            WebSession.Execute("INSERT INTO Receipt_Doc (GID, RECEIPTTYPE, BSNO, URL) VALUES (@p0, N'发票', @p1, '/doc/inv.pdf')", Guid.NewGuid().ToString(), contract);
            // The cargo row's id and GID are both set to the same new Guid.
            WebSession.Execute("INSERT INTO Import_Cargo (id, GID, ContractNo, name, weight) VALUES (@p0, @p0, @p1, N'冻牛肉', 20000)", Guid.NewGuid().ToString(), contract);
            string fee = "INSERT INTO ch_fee (GId, BsNo, FeeType, FeeName, CustomerName, UnitPrice, Amount, Currency, ExChangerate, FeeStatus) VALUES (@p0, @p1, 1, @p2, @p3, 300, 300, 'RMB', 1, 1)";
            // Two fees go on the contract, one charged to the buyer and one to another customer.
            WebSession.Execute(fee, Guid.NewGuid().ToString(), contract, "代理费", buyer);
            WebSession.Execute(fee, Guid.NewGuid().ToString(), contract, "港杂费", "OTHER");
            // Counts the rows a shared table holds for this contract in the given column.
            int Copies(string table, string column) { return Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM " + table + " WHERE " + column + " = @p0", contract)); }

            for (int round = 0; round < 2; round++)   // a second upload replaces the first
            {
                // UploadInfo copies the contract, its documents and its cargo to the shared tables
                // and must not answer "0". After the second round each table still holds one row,
                // so the copies are replaced rather than added.
                Assert.NotEqual("0", ledger.Web.Post("Import/GARTADOR/UploadInfo", new Dictionary<string, string> { { "idList", id } }));
                Assert.Equal(1, Copies("Import_main_public", "ContractNo"));
                Assert.Equal(1, Copies("Receipt_Doc_Public", "BSNO"));
                Assert.Equal(1, Copies("Import_cargo_public", "ContractNo"));
                // UploadFee copies only the fee charged to the contract's buyer. The count is 1,
                // and the copied row is that fee.
                Assert.NotEqual("0", ledger.Web.Post("Import/GARTADOR/UploadFee", new Dictionary<string, string> { { "idList", id } }));
                Assert.Equal(1, Copies("CH_FEE_Public", "BSNO"));
                Assert.Equal("代理费", WebSession.Scalar("SELECT FEENAME FROM CH_FEE_Public WHERE BSNO = @p0", contract));
            }
            // The contract's HTH value is copied along with it.
            Assert.Equal(contract + "H", WebSession.Scalar("SELECT HTH FROM Import_main_public WHERE ContractNo = @p0", contract));
        }

        [Fact]
        public void TheSeaBookingListWithoutAConditionReadsEveryBookingAnEditedOneToo()
        {
            // a booking entered, then edited, on the booking screen keeps its date, which the MVC list reads on every row
            var job = new MvcJob("MvcShipping/MsSeaeOrder");
            string add = "Shipping/SeaeOrderInfo.aspx?handle=add", page = job.Web.Get(add);
            // The add page's hidden hdGid field already carries the new booking's number, so it is
            // read before the booking is saved.
            string ordno = System.Text.RegularExpressions.Regex.Match(page, "id=\"hdGid\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
            var fields = new Dictionary<string, string> { { "hdEnter", "1" }, { "hd_comboOP", "李四" }, { "hd_comboDOC", "王五" }, { "hd_comboCUSTOMERNAME", WebSession.Unique("客户") }, { "tbKGS", "" }, { "tbCBM", "" } };
            // The booking is saved through a page postback with no event target. The same fields
            // are posted again on the edit page below.
            job.Web.PostBack(add, page, "", fields);
            string edit = "Shipping/SeaeOrderInfo.aspx?handle=edit&id=" + ordno;
            // The edit postback must answer a script that reloads the parent page for this booking
            // in edit mode.
            Assert.Contains("reloadParent('" + ordno + "','edit')", job.Web.PostBack(edit, job.Web.Get(edit), "", fields));

            // An empty condition with a limit of 100000 puts every booking on one page, so the
            // edited one must be in it.
            string list = job.Call("GetDataList", "start", "0", "limit", "100000", "sort", "", "condition", "");
            Assert.Contains("\"success\": true", list);
            Assert.Contains("\"ORDNO\": \"" + ordno + "\"", list);
        }
    }
}
