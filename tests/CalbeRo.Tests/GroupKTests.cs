using System;
using System.Text.RegularExpressions;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>Group K: MVC Import, MvcContainer, CommMng, SysMng.</summary>
    public class GroupKTests
    {
        const string Admin = "U0000000-0000-0000-0000-000000000001";

        static string Field(string json, string name)
        {
            return Regex.Match(json, "\"" + name + "\": \"?([^\",}]*)").Groups[1].Value;
        }

        [Fact]
        public void NewTradeContractsEachGetTheirOwnKeyAndAreChanged()
        {
            var job = new MvcJob("Import/ImportTrade");
            string seller = WebSession.Unique("SELLER"), first = job.Call("Save", "opstatus", "add",
                "data", "{\"seller\":\"" + seller + "\",\"buyer\":\"B1\"}", "CargoBody", "[]", "CargoDelBody", "[]");
            string second = job.Call("Save", "opstatus", "add",
                "data", "{\"seller\":\"" + seller + "\",\"buyer\":\"B2\"}", "CargoBody", "[]", "CargoDelBody", "[]");
            Assert.Contains("\"Success\": true", first);
            Assert.Contains("\"Success\": true", second);
            Assert.NotEqual(Field(first, "id"), Field(second, "id"));
            Assert.NotEqual(Field(first, "ContractNo"), Field(second, "ContractNo"));
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM Import_main WHERE seller = @p0", seller)));

            string id = Field(first, "id"), no = Field(first, "ContractNo");
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "edit",
                "data", "{\"id\":" + id + ",\"ContractNo\":\"" + no + "\",\"seller\":\"" + seller + "\",\"buyer\":\"B3\"}", "CargoBody", "[]", "CargoDelBody", "[]"));
            Assert.Equal("B3", Convert.ToString(WebSession.Scalar("SELECT buyer FROM Import_main WHERE ContractNo = @p0", no)));
        }

        [Fact]
        public void ContainerPricesAreListedFromTheMenuChangedAndDeleted()
        {
            var job = new MvcJob("MvcContainer/MsOpPrice");
            string gid = Guid.NewGuid().ToString(), carrier = WebSession.Unique("CAR");
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add",
                "data", "{\"GID\":\"" + gid + "\",\"PRICETYPE\":\"1\",\"CARRIER\":\"" + carrier + "\",\"PORTLOAD\":\"QINGDAO\",\"OP\":\"" + Admin + "\",\"PRICEDATE\":\"\",\"VALIDETD\":\"\"}", "body", "[]"));
            string list = job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "pricetype", "1", "condition", "CARRIER='" + carrier + "'");
            Assert.Contains("\"GID\": \"" + gid + "\"", list);
            Assert.Contains("QINGDAO", list);

            job.Call("Save", "opstatus", "edit", "data", "{\"GID\":\"" + gid + "\",\"PRICETYPE\":\"1\",\"CARRIER\":\"" + carrier + "\",\"PORTLOAD\":\"DALIAN\",\"OP\":\"" + Admin + "\",\"PRICEDATE\":\"\",\"VALIDETD\":\"\"}", "body", "[]");
            Assert.Equal("DALIAN", Convert.ToString(WebSession.Scalar("SELECT PORTLOAD FROM op_price WHERE GID = @p0", gid)));
            job.Call("Delete", "data", "[{\"GID\":\"" + gid + "\"}]");
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_price WHERE GID = @p0", gid)));
        }

        [Fact]
        public void TankListShowsTheLatestInspectionAndInsurance()
        {
            var job = new MvcJob("MvcContainer/MsCodeCtnTk");
            string gid = Guid.NewGuid().ToString(), tank = WebSession.Unique("TK");
            string saved = job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + gid + "\",\"CTNNO\":\"" + tank + "\",\"MADEDATE\":\"\"}", "body", "[]",
                "Inspectbody", "[{\"LINKGID\":\"\",\"INSPECTDATE\":\"2026-01-05\",\"DEPOTDATE\":\"\"},{\"LINKGID\":\"\",\"INSPECTDATE\":\"2026-06-05\",\"DEPOTDATE\":\"\"}]",
                "Insurancebody", "[{\"LINKGID\":\"\",\"BSNO\":\"INS-1\",\"BEGINDATE\":\"2026-01-01\",\"ENDDATE\":\"2026-12-31\"}]");
            Assert.Contains("\"Success\": true", saved);
            string list = job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "c.CTNNO='" + tank + "'");
            Assert.Contains("\"totalCount\": 1", list);
            Assert.Contains("2026-06-05", list);
            Assert.Contains("\"INSURANCENO\": \"INS-1\"", list);
            Assert.Contains("罐号重复", job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + Guid.NewGuid() + "\",\"CTNNO\":\"" + tank + "\",\"MADEDATE\":\"\"}",
                "body", "[]", "Inspectbody", "[]", "Insurancebody", "[]"));
        }

        [Fact]
        public void CargoInfoIsSavedWithItsInspectionCodesUnderTheNewKey()
        {
            var job = new MvcJob("Import/cargoinfo");
            string code = WebSession.Unique("HS");
            string saved = job.Call("Save", "opstatus", "add", "data", "{\"Code\":\"" + code + "\",\"Name\":\"冻牛肉\",\"Tax_Zz\":13}",
                "CIQbody", "[{\"CiqCode\":\"101\",\"CiqName\":\"检疫\"}]", "CIQDELbody", "[]");
            Assert.Contains("\"Success\": true", saved);
            string id = Convert.ToString(WebSession.Scalar("SELECT ID FROM Import_cargoinfo WHERE Code = @p0", code));
            Assert.Contains("冻牛肉", job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "Code='" + code + "'"));
            string body = job.Call("GetBodyList", "cargoid", id);
            Assert.Contains("\"CiqCode\": \"101\"", body);
            Assert.Contains("\"TotalCount\": 1", body);

            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"ID\":" + id + ",\"Code\":\"" + code + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM Import_cargoinfo WHERE Code = @p0", code)));
        }

        [Fact]
        public void ImportLicencesAreNumberedKeyedByTimeAndShowWhatCanStillBeUsed()
        {
            var job = new MvcJob("Import/approval");
            string appno = WebSession.Unique("APP");
            string first = job.Call("Save", "opstatus", "add", "data", "{\"APPNO\":\"" + appno + "\",\"Weight\":5000,\"usedweight\":1000}");
            string second = job.Call("Save", "opstatus", "add", "data", "{\"APPNO\":\"" + appno + "\",\"Weight\":800}");
            Assert.Contains("\"Success\": true", first);
            Assert.Contains("\"Success\": true", second);
            Assert.StartsWith("SP", Field(first, "gid"));
            Assert.NotEqual(Field(first, "id"), Field(second, "id"));

            string list = job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "a.APPNO='" + appno + "' and a.Weight=5000");
            Assert.Contains("\"totalCount\": 1", list);
            Assert.Equal("4000", Field(list, "canbeused").Split('.')[0]);
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"id\":\"" + Field(first, "id") + "\"}"));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM Import_approval WHERE APPNO = @p0", appno)));
        }

        [Fact]
        public void FactoriesAreSavedWithTheirCargoNamesAndDeleted()
        {
            var job = new MvcJob("Import/FactoryCargoName");
            string factory = WebSession.Unique("FAC"), cargo = Guid.NewGuid().ToString();
            string saved = job.Call("Save", "opstatus", "add", "data", "{\"FACTORYNO\":\"" + factory + "\",\"REMARK\":\"一厂\"}",
                "CargoNamebody", "[{\"GID\":\"" + cargo + "\",\"ENNAME\":\"BEEF\",\"CNNAME\":\"牛肉\"}]", "CargoNameDelbody", "[]");
            Assert.Contains("\"Success\": true", saved);
            string gid = Field(saved, "GID");
            Assert.Contains(factory, job.Call("GetFactoryNoList", "start", "0", "limit", "20", "sort", "", "condition", "GID='" + gid + "'"));
            Assert.Contains("牛肉", job.Call("GetCargoNameList", "start", "0", "limit", "20", "sort", "", "condition", "FACTORYNOGID='" + gid + "'"));

            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"GID\":\"" + gid + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM Import_FactoryNo WHERE GID = @p0", gid)));
        }

        [Fact]
        public void PrintDataIsKeptOncePerUserAndReportType()
        {
            var web = WebSession.Admin();
            string type = WebSession.Unique("RPT"), bill = WebSession.Unique("BILL");
            string first = web.Post("CommMng/Print/GetPrintInfo", new System.Collections.Generic.Dictionary<string, string> {
                { "type", type }, { "sql1", "select 1" }, { "sql2", "" }, { "sql3", "" }, { "sql4", "" }, { "sql5", "" }, { "sql6", "" }, { "billno", "OLD" } });
            string second = web.Post("CommMng/Print/GetPrintInfo", new System.Collections.Generic.Dictionary<string, string> {
                { "type", type }, { "sql1", "select * from op_seae where BSNO='" + bill + "'" }, { "sql2", "" }, { "sql3", "" }, { "sql4", "" }, { "sql5", "" }, { "sql6", "" }, { "billno", bill } });
            Assert.Contains("\"success\": true", first);
            Assert.Equal(Field(first, "Param4"), Field(second, "Param4"));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM sys_report_dbsource WHERE TYPE = @p0", type)));
            Assert.Equal(bill, Convert.ToString(WebSession.Scalar("SELECT DESCRIPTION FROM sys_report_dbsource WHERE TYPE = @p0", type)));
            Assert.Contains(bill, Convert.ToString(WebSession.Scalar("SELECT SQLSTRING1 FROM sys_report_dbsource WHERE TYPE = @p0", type)));
        }

        [Fact]
        public void PaymentsOfAContractListTheirSettlementAndTakeTheirExchangeDifference()
        {
            var trade = new MvcJob("Import/ImportTrade");
            string seller = WebSession.Unique("PAYSELLER"), fee = Guid.NewGuid().ToString(), settlement = WebSession.Unique("CR");
            string contract = trade.Call("Save", "opstatus", "add", "data", "{\"seller\":\"" + seller + "\",\"buyer\":\"BUYER\",\"HTH\":\"" + seller + "\"}", "CargoBody", "[]", "CargoDelBody", "[]");
            string no = Field(contract, "ContractNo");
            WebSession.Execute("INSERT INTO ch_fee (GId, BsNo, FeeType, FeeName, CustomerName, Currency, Amount, Settlement) VALUES (@p0, @p1, 2, N'预付款', @p2, 'USD', 1000, 1000)", fee, no, seller);
            WebSession.Execute("INSERT INTO Import_payment (GID, id, AMOUNT, currency, feename, buyer, seller) VALUES (@p0, @p1, 1000, 'USD', N'预付款', 'BUYER', @p2)", fee, "1", seller);
            WebSession.Execute("INSERT INTO ch_fee_do (feeid, BILLNO, CATEGORY, bsno) VALUES (@p0, @p1, 1, @p2)", fee, settlement, no);

            var job = new MvcJob("Import/Payment");
            string list = job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "HTH='" + seller + "'");
            Assert.Contains("\"TotalCount\": 1", list);
            Assert.Equal(settlement, Field(list, "CR_DR"));
            Assert.Contains("\"Success\": true", job.Call("Save", "PaymentBody", "[{\"GID\":\"" + fee + "\",\"EXCHANGERATE\":6.9,\"DHF\":12.5,\"CZDATE\":\"2026-03-01\"}]", "PaymentDelBody", "[]"));
            Assert.Equal(12.5m, Convert.ToDecimal(WebSession.Scalar("SELECT DHF FROM Import_payment WHERE GID = @p0", fee)));
        }

        [Fact]
        public void DocumentsSentForAContractAreRecordedOnItsReceipts()
        {
            var trade = new MvcJob("Import/ImportTrade");
            string hth = WebSession.Unique("HTH"), trancno = WebSession.Unique("SF");
            string no = Field(trade.Call("Save", "opstatus", "add", "data", "{\"seller\":\"S\",\"HTH\":\"" + hth + "\"}", "CargoBody", "[]", "CargoDelBody", "[]"), "ContractNo");

            var job = new MvcJob("Import/ReceiptIO");
            string line = "{\"GID\":\"\",\"IO_GID\":\"\",\"BSNO\":\"" + no + "\",\"ReceiptName\":\"正本提单\",\"NeedType\":\"送单\"}";
            string saved = job.Call("Save", "opstatus", "add", "data", "{\"TRANCNO\":\"" + trancno + "\",\"OP\":\"管理员\",\"CREATETIME\":\"2026-03-01\"}", "Body", "[" + line + "]", "DelBody", "[]");
            Assert.Contains("\"Success\": true", saved);
            Assert.Equal(trancno, Convert.ToString(WebSession.Scalar("SELECT TRANCNO FROM op_receipt WHERE BSNO = @p0 AND RECEIPTTYPE = N'正本提单' AND SEND_DATE IS NOT NULL", no)));
            Assert.Contains("\"CUSTNO\": \"" + hth + "\"", job.Call("GetBodyList", "GID", Field(saved, "GID")));

            Assert.Contains("没有指定单据类型", job.Call("Save", "opstatus", "add", "data", "{\"TRANCNO\":\"X\"}", "Body", "[" + line.Replace("正本提单", "") + "]", "DelBody", "[]"));
        }

        [Fact]
        public void ContractsAreCreatedWithTheirCargoAndListed()
        {
            var job = new MvcJob("Import/create");
            string hth = WebSession.Unique("HTC"), cargo = Guid.NewGuid().ToString();
            string saved = job.Call("Save", "opstatus", "add", "data", "{\"seller\":\"S\",\"HTH\":\"" + hth + "\",\"Mainstate\":\"\"}",
                "CargoBody", "[{\"id\":\"" + cargo + "\",\"GID\":\"" + cargo + "\",\"name\":\"牛肉\",\"weight\":\"2000\"}]", "CargoDelBody", "[]");
            Assert.Contains("\"Success\": true", saved);
            string no = Field(saved, "ContractNo");
            Assert.Equal(no, Convert.ToString(WebSession.Scalar("SELECT ContractNo FROM Import_cargo WHERE id = @p0", cargo)));
            string list = job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "M.ContractNo='" + no + "'");
            Assert.Contains("\"Total\": 1", list);
            Assert.StartsWith("2", Field(list, "weight"));
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add", "data", "{\"seller\":\"S\",\"HTH\":\"" + hth + "\"}", "CargoBody", "[]", "CargoDelBody", "[]"));
        }

        [Fact]
        public void ALicenceGivenToAContractsCargoCountsAsSelected()
        {
            var licences = new MvcJob("Import/approval");
            string appno = WebSession.Unique("APU");
            string app = Field(licences.Call("Save", "opstatus", "add", "data", "{\"APPNO\":\"" + appno + "\",\"Weight\":5000}"), "id");

            var job = new MvcJob("Import/UseApproval");
            string cargo = Guid.NewGuid().ToString(), state = Guid.NewGuid().ToString();
            string saved = job.Call("Save", "opstatus", "add", "data", "{\"seller\":\"S\",\"HTH\":\"" + appno + "\"}",
                "Receiptbody", "[]", "Receiptdelbody", "[]",
                "AppstateBody", "[{\"id\":\"" + state + "\",\"app_id\":\"" + app + "\",\"cargo_id\":\"" + cargo + "\",\"weight\":1500}]", "AppstateDelBody", "[]",
                "CargoBody", "[{\"id\":\"" + cargo + "\",\"GID\":\"" + cargo + "\",\"name\":\"牛肉\",\"weight\":\"1500\"}]", "CargoDelBody", "[]");
            Assert.Contains("\"Success\": true", saved);
            Assert.Equal(Field(saved, "ContractNo"), Convert.ToString(WebSession.Scalar("SELECT ContractNo FROM Import_Appstate WHERE id = @p0", state)));

            string list = licences.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "a.APPNO='" + appno + "'");
            Assert.Equal("1500", Field(list, "selected").Split('.')[0]);
            Assert.Equal("3500", Field(list, "canbeused").Split('.')[0]);
            Assert.Contains(Field(saved, "ContractNo"), licences.Call("GetUsing", "start", "0", "limit", "20", "sort", "", "condition", "st.app_id='" + app + "'"));
        }

        [Fact]
        public void AContainerCardReturnedToTheYardFreesTheTankForTheStatusReport()
        {
            var tanks = new MvcJob("MvcContainer/MsCodeCtnTk");
            string tank = WebSession.Unique("TKC"), gid = Guid.NewGuid().ToString(), bsno = WebSession.Unique("BC");
            tanks.Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + Guid.NewGuid() + "\",\"CTNNO\":\"" + tank + "\",\"MADEDATE\":\"\",\"CTNSTATUS\":\"在途\"}",
                "body", "[]", "Inspectbody", "[]", "Insurancebody", "[]");

            var job = new MvcJob("MvcContainer/MsOpCtnBsCard");
            Func<string, string, string, string> save = (no, etd, eta) => job.Call("Save", "opstatus", "add",
                "data", "{\"GID\":\"" + Guid.NewGuid() + "\",\"BSNO\":\"" + no + "\",\"CTNNO\":\"" + tank + "\",\"OP\":\"管理员\",\"ETD\":\"" + etd + "\",\"ETA\":\"" + eta + "\"}",
                "data2", "{\"DESTPORT\":\"HAMBURG\",\"ARRIVALDATE\":\"2026-01-20\",\"DEST_CNT_TIME\":\"2026-01-22\",\"DEST_RTCNT_TIME\":\"2026-01-25\"}",
                "data3", "{\"CURSTATOIN\":\"\"}", "data4", "{\"REMARKS\":\"\"}");
            Assert.Contains("到港日期不能小于开船日期", save(bsno, "2026-01-21", "2026-01-20"));
            Assert.Contains("业务编号不能为空", save("", "2026-01-01", "2026-01-20"));
            Assert.Contains("\"Success\": true", save(bsno, "2026-01-01", "2026-01-20"));
            Assert.Contains("业务编号重复", save(bsno, "2026-01-01", "2026-01-20"));

            Assert.Contains("\"totalcount\": 1", job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "b.BSNO='" + bsno + "'", "pricetype", ""));
            Assert.Equal("可用", Convert.ToString(WebSession.Scalar("SELECT CTNSTATUS FROM code_ctntk WHERE CTNNO = @p0", tank)));
            string report = job.Call("GetRptCtnStatusData", "start", "0", "limit", "20", "sort", "", "condition", "CTNNO='" + tank + "'");
            Assert.Contains("\"DESTPORT\": \"HAMBURG\"", report);
            Assert.Contains("\"CANUSEYARDCTN\": 1", report);
        }

        [Fact]
        public void AContainerReleaseApplicationIsNumberedSubmittedAndPassesTheGoodsAudit()
        {
            var web = new WebSession();
            Assert.Contains("/MvcContainer/MsOpCtnApply/SalesIndex", web.LogIn("DEMO", "admin", "123456"));
            Assert.Contains("<form", web.Get("MvcContainer/MsOpCtnApply/SalesIndex"));
            string Call(string action, params string[] fields)
            {
                var form = new System.Collections.Generic.Dictionary<string, string>();
                for (int i = 0; i + 1 < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
                return web.Post("MvcContainer/MsOpCtnApply/" + action, form);
            }
            string gid = Guid.NewGuid().ToString(), customer = WebSession.Unique("CUST");
            string saved = Call("Save", "opstatus", "add", "data", "{\"GID\":\"" + gid + "\",\"CUSTOMERNAME\":\"" + customer + "\",\"PLANCTNDATE\":\"\",\"OP\":\"管理员\"}", "body", "[]");
            Assert.Contains("\"Success\": true", saved);
            Assert.StartsWith("FX", Field(saved, "BSNO"));

            Assert.Contains("\"Success\": true", Call("SubmitGoodsAudit", "bill", gid));
            Assert.Equal("提交审核", Convert.ToString(WebSession.Scalar("SELECT AUDITSTATUS FROM op_ctnapply WHERE GID = @p0", gid)));
            Assert.Contains("\"Success\": true", Call("AuditGoodsPass", "data", "{\"GID\":\"" + gid + "\"}", "data2", "{\"ISGOODSNAMESAME\":true,\"PRODUCTGOODSNAME\":\"PX\"}"));
            string list = Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "b.CUSTOMERNAME='" + customer + "'", "pricetype", "");
            Assert.Contains("\"totalCount\": 1", list);
            Assert.Contains("适货审核通过", list);
        }

        [Fact]
        public void AUsersGridColumnsAreSavedInOrderAndReplacedAsAWhole()
        {
            var job = new MvcJob("Import/GridPanelShow");
            string form = WebSession.Unique("FORM");
            string columns = "[{\"DATAORDER\":2,\"dataIndex\":\"HTH\",\"header\":\"合同号\",\"width\":100,\"hidden\":false,\"sortable\":true},"
                + "{\"DATAORDER\":1,\"dataIndex\":\"seller\",\"header\":\"卖方\",\"width\":80,\"hidden\":true,\"sortable\":false}]";
            string saved = job.Call("Save", "GridPanelBody", columns, "USERID", Admin, "FORMNAME", form);
            Assert.Contains("\"Success\": true", saved);
            string list = job.Call("GetDataList", "USERID", Admin, "FORMNAME", form);
            Assert.Contains("\"TotalCount\": 2", list);
            Assert.True(list.IndexOf("seller") < list.IndexOf("HTH"));

            job.Call("Save", "GridPanelBody", "[{\"DATAORDER\":1,\"dataIndex\":\"buyer\",\"header\":\"买方\",\"width\":90,\"hidden\":false,\"sortable\":true}]", "USERID", Admin, "FORMNAME", form);
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM IMPORT_TableCustomize WHERE USERID = @p0 AND FORMNAME = @p1", Admin, form)));
        }

        [Fact]
        public void PricingACargoAtThePortComputesItsAmountsAndBooksThePrepayment()
        {
            var trade = new MvcJob("Import/ImportTrade");
            string cargo = Guid.NewGuid().ToString(), seller = WebSession.Unique("PSELL");
            string no = Field(trade.Call("Save", "opstatus", "add", "data", "{\"seller\":\"" + seller + "\",\"buyer\":\"PBUY\"}",
                "CargoBody", "[{\"id\":\"" + cargo + "\",\"GID\":\"" + cargo + "\",\"name\":\"牛肉\",\"unit\":\"1\",\"baolv\":\"1\",\"weight\":\"100\",\"price\":\"4\",\"price_agio\":\"0\",\"prepayments\":\"0\"}]",
                "CargoDelBody", "[]"), "ContractNo");

            var job = new MvcJob("Import/PortOperate");
            Assert.Contains("\"Success\": true", job.Call("SetPrice", "_price", "4", "_price_agio", "0", "_price_limit", "5", "_weight", "100", "_BoxCount", "1",
                "_Exchangerate", "7", "_Exchangerate_Customs", "7", "_PreProportion", "30", "CargoBody", "[{\"cgid\":\"" + cargo + "\",\"weight\":\"100\"}]"));
            Assert.Equal(400m, Convert.ToDecimal(WebSession.Scalar("SELECT Amount FROM Import_cargo WHERE id = @p0", cargo)));
            Assert.Equal(500m, Convert.ToDecimal(WebSession.Scalar("SELECT tax_Amount FROM Import_cargo WHERE id = @p0", cargo)));
            Assert.Equal(120m, Convert.ToDecimal(WebSession.Scalar("SELECT Amount FROM ch_fee WHERE BsNo = @p0 AND FeeName = N'预付款' AND FeeType = 2 AND CustomerName = @p1", no, seller)));
        }

        [Fact]
        public void ABillsWorkflowShowsItsStepsAndStateAndIsReset()
        {
            var web = WebSession.Admin();
            int type = new Random().Next(1000, 1000000000);
            string flow = Guid.NewGuid().ToString(), bill = Guid.NewGuid().ToString();
            WebSession.Execute("DELETE FROM workflow_type WHERE NAME = 'JieKuanAudit'");
            WebSession.Execute("INSERT INTO workflow_type (GID, NAME, DESCRIPTION, TYPENO) VALUES (@p0, 'JieKuanAudit', N'借款审核', @p1)", Guid.NewGuid().ToString(), type);
            WebSession.Execute("INSERT INTO workflow (GID, NAME, DESCRIPTION, TYPE, ISDEFAULT) VALUES (@p0, N'借款', N'借款流程', @p1, 1)", flow, type);
            WebSession.Execute("INSERT INTO workflow_step (GID, NAME, STEPNO, GROUPID, AUDITOR, NEXTGROUP, ISLAST, WORKFLOWID, DESCRIPTION, TASKURL) VALUES (@p0, 'k1', 1, 1, @p1, '0', 1, @p2, N'部门', '/OA/Jiekuan2/Index')", Guid.NewGuid().ToString(), Admin, flow);
            Assert.Contains("提交审核成功", web.Post("OA/Jiekuan2/SubmitAuditNew", new System.Collections.Generic.Dictionary<string, string> { { "JieKuan2List", "[{\"GID\":\"" + bill + "\",\"JKTYPE\":\"1\"}]" } }));

            string Call(string action, params string[] fields)
            {
                var form = new System.Collections.Generic.Dictionary<string, string>();
                for (int i = 0; i + 1 < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
                return web.Post("CommMng/WorkFlow/" + action, form);
            }
            string steps = Call("GetWorkFlowStep", "WorkFlowName", "JieKuanAudit");
            Assert.Contains("\"success\":true", steps.Replace(" ", ""));
            Assert.Contains("\"NAME\":\"k1\"", steps.Replace(" ", ""));
            Assert.Contains("\"success\":true", Call("GetBSNOWorkFlowState", "WORKFLOWID", flow, "BSNO", bill).Replace(" ", ""));
            Assert.Contains("\"success\":true", Call("WrokFlowReset", "WorkFlowName", "JieKuanAudit", "BSNO", bill, "USERID", Admin).Replace(" ", ""));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM workflow_using WHERE BSNO = @p0", bill)));
        }

        [Fact]
        public void TheSharedPickersListEnumValuesAndTheUsersOperateRights()
        {
            var web = WebSession.Admin();
            string Call(string action, params string[] fields)
            {
                var form = new System.Collections.Generic.Dictionary<string, string>();
                for (int i = 0; i + 1 < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
                return web.Post("CommMng/PubSys/" + action, form).Replace(" ", "");
            }
            string units = Call("GetEnumValueList", "enumTypeId", "11");
            Assert.Contains("\"success\":true", units);
            Assert.Contains("公斤", units);
            Assert.Contains("磅", units);
            string pound = Call("GetEnumValueListByCondition", "enumTypeId", "11", "sCondition", "EnumValueID='2'");
            Assert.DoesNotContain("公斤", pound);
            Assert.Contains("磅", pound);
            Assert.Contains("\"success\":false", Call("GetEnumValueListByCondition", "enumTypeId", "11", "sCondition", "EnumValueID='9'"));

            string rights = Call("GetUserRightRange", "rangeValues", "modOpCtnApply;modNoSuchRight");
            Assert.Contains("\"RightName\":\"modOpCtnApply\",\"HasRight\":true", rights);
            Assert.Contains("\"RightName\":\"modNoSuchRight\",\"HasRight\":false", rights);
        }

        [Fact]
        public void ImportFeesAreSubmittedAndAuditedOnlyFromTheRightStatus()
        {
            var web = WebSession.Admin();
            string bsno = WebSession.Unique("XXHFEE"), fee = Guid.NewGuid().ToString(), blank = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO ch_fee (GId, BsNo, FeeStatus, FeeType, FeeName, CustomerName, Currency, ExChangerate, Amount, UnitPrice, Quantity, Commissionrate, Settlement, OrderAmount, OrderInvoice, AuditStatus) VALUES (@p0, @p1, 1, 1, N'代理费', 'CUST', 'RMB', 1, 300, 300, 1, 0, 0, 0, 0, 0)", fee, bsno);
            WebSession.Execute("INSERT INTO ch_fee (GId, BsNo, FeeStatus, FeeType, FeeName, CustomerName, Currency, ExChangerate, Amount, UnitPrice, Quantity, Commissionrate, Settlement, OrderAmount, OrderInvoice, AuditStatus) VALUES (@p0, @p1, 1, 1, N'代理费', 'CUST', 'RMB', 1, 0, 0, 0, 0, 0, 0, 0, 0)", blank, bsno);
            string Audit(int status, string gid, int from, decimal amount) => web.Post("Import/MsChFee/Audit", new System.Collections.Generic.Dictionary<string, string> {
                { "newStatus", status.ToString() }, { "USERID", Admin }, { "CanDo", "True" },
                { "list", "[{\"GId\":\"" + gid + "\",\"BsNo\":\"" + bsno + "\",\"FeeStatus\":" + from + ",\"FeeType\":1,\"FeeName\":\"代理费\",\"CustomerName\":\"CUST\",\"Currency\":\"RMB\",\"ExChangerate\":1,\"Amount\":" + amount + "}]" } });

            Assert.Contains("只有在‘提交审核’状态下才能进行 审核通过 操作", Audit(0, fee, 1, 300));
            Assert.Contains("都必须填写", Audit(2, blank, 1, 0));
            Assert.Contains("\"success\": true", Audit(2, fee, 1, 300));
            Assert.Contains("\"success\": true", Audit(0, fee, 2, 300));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT FeeStatus FROM ch_fee WHERE GId = @p0", fee)));
            string audited = web.Post("Import/MsChFee/GetAuditDataList", new System.Collections.Generic.Dictionary<string, string> { { "billno", bsno }, { "sort", "" } });
            Assert.Contains(fee, audited);
            Assert.DoesNotContain(blank, audited);

            WebSession.Execute("INSERT INTO ch_fee_do (feeid, BILLNO, CATEGORY, bsno) VALUES (@p0, 'AD1', 5, @p1)", fee, bsno);
            Assert.Contains("不允许驳回或撤回", Audit(6, fee, 0, 300));
        }
    }
}
