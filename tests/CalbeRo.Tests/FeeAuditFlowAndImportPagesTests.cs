/*
 * Walks fees through the audit service and checks the pages that feed the import, warehouse and
 * bulk grids. Each test posts to the pages as the admin and reads ch_fee, ch_fee_modify,
 * workflow_do and other tables directly. The two flow tests insert a one-step workflow audited by
 * Admin for Company and remove it in finally, so later tests meet no flow. Import bills are made
 * by posting SeaImportInfo's add form and then found by MBLNO, and fees go in through
 * MsChFee/Save. Page answers are compared as the literal text the grids consume.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>AuditProcess/AuditService's steps through a company's fee audit flow, and the import, warehouse
    /// and bulk pages' remaining sources and copies.</summary>
    public class FeeAuditFlowAndImportPagesTests
    {
        /// <summary>
        /// Admin is the user named as auditor in the inserted steps and expected in print answers.
        /// Company is the company id the flows and bills are made for.
        /// </summary>
        const string Admin = "U0000000-0000-0000-0000-000000000001", Company = "C0000000-0000-0000-0000-000000000001";

        // A bulk cargo bill's fees go through the company's bulk fee audit flow (type 104, one step, the admin's), made
        // for the test and removed after it, so that other tests still find no flow.
        [Fact]
        public void ABulkFeeGoesThroughTheCompanysAuditFlowAndItsModifyAndDeleteApplications()
        {
            var web = WebSession.Admin();
            // fee and other are the GIds of the bill's two charges, so each can be sent, passed or
            // queried on its own.
            string bsno = WebSession.Unique("AF", 20), flow = Guid.NewGuid().ToString(), step = Guid.NewGuid().ToString();
            string fee = Guid.NewGuid().ToString(), other = Guid.NewGuid().ToString();
            // the bill and its two charges, saved on the bulk business screen and its fee grid
            Assert.Contains("\"Success\": true", web.Post("MvcShipping/MsOpBulk/Save", new Dictionary<string, string> { { "opstatus", "add" },
                { "data", "{\"BSNO\":\"" + bsno + "\",\"CUSTNO\":\"" + bsno + "\",\"CUSTOMERNAME\":\"审批客户\",\"OPDATE\":\"2026-05-10\",\"ACCDATE\":\"2026-05\",\"SALE\":\"管理员\",\"OP\":\"管理员\"}" }, { "data2", "{\"GOODSNAME\":\"煤\"}" } }));
            string fees = "";
            // Both charges are receivable (FeeType 1) at 300 RMB, rate 1, entered with FeeStatus
            // 1; BsNo is "*" while the bill goes in the bsno field.
            foreach (var f in new[] { new[] { fee, "订舱费" }, new[] { other, "文件费" } })
                fees += (fees == "" ? "" : ",") + "{\"GId\":\"" + f[0] + "\",\"BsNo\":\"*\",\"FeeType\":1,\"FeeName\":\"" + f[1] + "\",\"CustomerName\":\"审批客户\",\"Unit\":\"票\",\"UnitPrice\":300,\"Quantity\":1,\"Amount\":300,\"Currency\":\"RMB\",\"ExChangerate\":1,\"FeeStatus\":1,\"IsOpen\":\"0\",\"IsAdvancedpay\":\"0\"}";
            Assert.Contains("\"Success\": true", web.Post("MvcShipping/MsChFee/Save", new Dictionary<string, string> { { "bsno", bsno }, { "chfeebody", "[" + fees + "]" } }));
            // The flow is inserted before try, so finally runs only once it exists. The step is
            // inserted inside try, so a failure there still removes the flow.
            WebSession.Execute("INSERT INTO workflow (GID, NAME, DESCRIPTION, TYPE, ISDEFAULT, COMPANYID, ISDELETE) VALUES (@p0, N'散货费用审核', N'散货费用审核', 104, 0, @p1, 0)", flow, Company);
            try
            {
                WebSession.Execute("INSERT INTO workflow_step (GID, NAME, STEPNO, AUDITOR, WORKFLOWID, ISLAST) VALUES (@p0, N'财务审核', 1, @p1, @p2, 1)", step, Admin, flow);
                const string Audit = "AuditProcess/AuditService.aspx?oplb=op_Bulk&handle=";
                // Reads a fee's FeeStatus: 2 after it is sent, 0 once passed, 6 after a reject and
                // 7 after a change reject, per the asserts below.
                Func<string, int> status = id => Convert.ToInt32(WebSession.Scalar("SELECT FeeStatus FROM ch_fee WHERE GId = @p0", id));

                // sent to audit, the fee waits for the step's auditor; passed, it is audited, and not passed twice
                Assert.Equal("1", web.Data(Audit + "audit&id=" + fee));
                Assert.Equal(2, status(fee));
                // Sending opens one unfinished workflow_do row for the fee that names the step's
                // auditor.
                Assert.Equal(Admin, WebSession.Scalar("SELECT AUDITOR FROM workflow_do WHERE WORKFLOWID = @p0 AND BILLNO = @p1 AND ISFINISH = 0", flow, fee));
                // the audit screen's lists: the bill awaiting the admin, and its receivable fee awaiting the step
                const string Grid = "AuditProcess/FeeAuditGridSource.aspx?";
                // type=1 with init=1 lists bills; the row holds the business type, bsno, lock
                // state, two empty cells and the customer in that order.
                Assert.Contains("\"大宗散货\",\"" + bsno + "\",\"未锁定\",\"\",\"\",\"审批客户\"", web.Data(Grid + "type=1&init=1"));
                // Only fee was sent to audit, so other must not appear among the waiting fees.
                string waiting = web.Data(Grid + "type=2&handle=op_Bulk&init=0&bsno=" + bsno);
                Assert.Contains("{id:\"" + fee + "\"", waiting);
                Assert.DoesNotContain(other, waiting);
                // type=3 does not show this receivable fee.
                Assert.DoesNotContain(fee, web.Data(Grid + "type=3&handle=op_Bulk&init=0&bsno=" + bsno));
                // auditpass answers "0" when it passes the fee and "-1" when the fee is no longer
                // waiting.
                Assert.Equal("0", web.Data(Audit + "auditpass&id=" + fee));
                Assert.DoesNotContain(fee, web.Data(Grid + "type=2&handle=op_Bulk&init=0&bsno=" + bsno));
                // Once passed, the fee leaves the init=0 list and shows with init=2.
                Assert.Contains("{id:\"" + fee + "\"", web.Data(Grid + "type=2&handle=op_Bulk&init=2&bsno=" + bsno));
                Assert.Equal(0, status(fee));
                Assert.Equal("-1", web.Data(Audit + "auditpass&id=" + fee));

                // rejected, it goes back to the enterer (6), and is sent and passed again; the other fee too
                Assert.Equal("6", web.Data(Audit + "reject&id=" + fee));
                Assert.Equal(6, status(fee));
                // After a reject the fee can be sent again, and it answers "1" as the first time
                // did.
                Assert.Equal("1", web.Data(Audit + "audit&id=" + fee));
                Assert.Equal("0", web.Data(Audit + "auditpass&id=" + fee));
                Assert.Equal("1", web.Data(Audit + "audit&id=" + other));
                Assert.Equal("0", web.Data(Audit + "auditpass&id=" + other));
                Assert.Equal(0, status(fee));
                Assert.Equal(0, status(other));

                // its invoice lock
                Assert.Equal("1", web.Data(Audit + "LockFeeisinvoice&bsno=" + fee));
                Assert.True(Convert.ToBoolean(WebSession.Scalar("SELECT ISINVOICE FROM ch_fee WHERE GId = @p0", fee)));
                Assert.Equal("1", web.Data(Audit + "unlockfeeisinvoice&bsno=" + fee));
                Assert.False(Convert.ToBoolean(WebSession.Scalar("SELECT ISINVOICE FROM ch_fee WHERE GId = @p0", fee)));

                // an application to change the fee (its old and new lines): passed, the fee takes the new amount
                const string Modify = "INSERT INTO ch_fee_modify (GID, FEEID, BSNO, TYPE, APPLYTYPE, APPLYSTATUS, FEENAME, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY, AMOUNT, CURRENCY, EXCHANGERATE, APPLYUSER, APPLYTIME) "
                    + "VALUES (NEWID(), @p0, @p1, 1, @p2, 1, N'订舱费', N'审批客户', N'票', @p3, 1, @p3, 'RMB', 1, @p4, GETDATE())";
                // Both lines of one application carry APPLYSTATUS 1, and @p3 fills UNITPRICE and
                // AMOUNT alike, so the new line's 450 at quantity 1 is 450.
                WebSession.Execute(Modify, fee, bsno, 1, 300, Admin);
                WebSession.Execute(Modify, fee, bsno, 2, 450, Admin);
                // existmodify answers "1" while an open application exists for the fee.
                Assert.Equal("1", web.Data(Audit + "existmodify&id=" + fee));
                // modifypass with type=1 puts the new line's amount on the fee, so 300 becomes
                // 450.
                Assert.Equal("1", web.Data(Audit + "modifypass&type=1&id=" + fee));
                Assert.Equal(450m, Convert.ToDecimal(WebSession.Scalar("SELECT Amount FROM ch_fee WHERE GId = @p0", fee)));
                // After passing, every application row of the fee stands at APPLYSTATUS 2.
                Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee_modify WHERE FEEID = @p0 AND APPLYSTATUS <> 2", fee)));

                // a change and a delete rejected leave the fee (7); a delete passed removes it
                WebSession.Execute(Modify, other, bsno, 2, 500, Admin);
                // Only a new line at 500 is inserted for other. modifyreject answers "1", and the
                // fee keeps its 300.
                Assert.Equal("1", web.Data(Audit + "modifyreject&id=" + other));
                Assert.Equal(7, status(other));
                Assert.Equal(300m, Convert.ToDecimal(WebSession.Scalar("SELECT Amount FROM ch_fee WHERE GId = @p0", other)));
                // APPLYTYPE 3 is the delete application. After deletereject, both rejected rows of
                // other, the change and this delete, stand at APPLYSTATUS 3.
                WebSession.Execute(Modify, other, bsno, 3, 300, Admin);
                Assert.Equal("1", web.Data(Audit + "deletereject&id=" + other));
                Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee_modify WHERE FEEID = @p0 AND APPLYSTATUS = 3", other)));
                // A fresh delete application that is passed removes the fee row itself.
                WebSession.Execute(Modify, other, bsno, 3, 300, Admin);
                Assert.Equal("1", web.Data(Audit + "deletepass&id=" + other));
                Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee WHERE GId = @p0", other)));

                // a sea export bill copied for amendment: a new bill, both recorded as amendments of the old
                string seae = WebSession.Unique("AM");
                // The bill's own unique number serves as BSNO, CUSTNO and MBLNO, so the copy made
                // by amend can be counted by MBLNO.
                WebSession.Execute("INSERT INTO op_seae (BSNO, CUSTNO, MBLNO, CUSTOMERNAME, CORPID, OP) VALUES (@p0, @p0, @p0, N'审批客户', @p1, N'管理员')", seae, Company);
                // amend answers "1". op_amend then holds two rows under the old BSNO, and op_seae
                // holds two bills with its MBLNO, the old one and the new.
                Assert.Equal("1", web.Data("AuditProcess/AuditService.aspx?oplb=op_Seae&handle=amend&bsno=" + seae));
                Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_amend WHERE PARENTID = @p0", seae)));
                Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_seae WHERE MBLNO = @p0", seae)));
            }
            finally
            {
                // Rows are removed children first: workflow_do, then the steps, then the flow.
                // This runs whatever the test's outcome.
                WebSession.Execute("DELETE FROM workflow_do WHERE WORKFLOWID = @p0", flow);
                WebSession.Execute("DELETE FROM workflow_step WHERE WORKFLOWID = @p0", flow);
                WebSession.Execute("DELETE FROM workflow WHERE GID = @p0", flow);
            }
        }

        // A fee changed once before (its change passed): a new change passed gives the fee the new amount, a change
        // rejected after it leaves the fee so, and the changes passed before keep their status and their auditor
        [Fact]
        public void AFeeChangedBeforeTakesANewChangeAndKeepsItsPassedChanges()
        {
            var web = WebSession.Admin();
            // auditor is a fresh id that only the seeded passed change carries, so counting by
            // AUDITUSER finds just those rows.
            string bsno = WebSession.Unique("AF", 20), fee = Guid.NewGuid().ToString(), auditor = Guid.NewGuid().ToString();
            // The fee starts at 450 with FeeStatus 3 and no flow.
            WebSession.Execute("INSERT INTO ch_fee (GId, BsNo, FeeType, FeeName, CustomerName, Unit, UnitPrice, Quantity, Amount, Currency, ExChangerate, FeeStatus) "
                + "VALUES (@p0, @p1, 1, N'订舱费', N'审批客户', N'票', 450, 1, 450, 'RMB', 1, 3)", fee, bsno);
            // Unlike the first test's insert, APPLYSTATUS, APPLYTIME, AUDITUSER and AUDITTIME are
            // parameters. Passed changes can be seeded with an auditor, and open ones with nulls.
            const string Modify = "INSERT INTO ch_fee_modify (GID, FEEID, BSNO, TYPE, APPLYTYPE, APPLYSTATUS, FEENAME, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY, AMOUNT, CURRENCY, EXCHANGERATE, APPLYUSER, APPLYTIME, AUDITUSER, AUDITTIME) "
                + "VALUES (NEWID(), @p0, @p1, 1, @p2, @p3, N'订舱费', N'审批客户', N'票', @p4, 1, @p4, 'RMB', 1, @p5, @p6, @p7, @p8)";
            // apply opens one application: an old line (APPLYTYPE 1) at from and a new line
            // (APPLYTYPE 2) at to. Both stand at APPLYSTATUS 1, unaudited, applied at time.
            Action<int, int, DateTime> apply = (from, to, time) =>
            {
                WebSession.Execute(Modify, fee, bsno, 1, 1, from, Admin, time, null, null);
                WebSession.Execute(Modify, fee, bsno, 2, 1, to, Admin, time, null, null);
            };
            // The earlier change, 300 to 450, already passed (APPLYSTATUS 2) with its auditor;
            // these two rows must keep their status and auditor through what follows.
            WebSession.Execute(Modify, fee, bsno, 1, 2, 300, Admin, new DateTime(2026, 1, 5), auditor, new DateTime(2026, 1, 6));
            WebSession.Execute(Modify, fee, bsno, 2, 2, 450, Admin, new DateTime(2026, 1, 5), auditor, new DateTime(2026, 1, 6));
            // These calls send no oplb.
            const string Audit = "AuditProcess/AuditService.aspx?handle=";

            // An open change from 450 to 500; modifypass sets the fee to 500.
            apply(450, 500, new DateTime(2026, 2, 5));
            Assert.Equal("1", web.Data(Audit + "modifypass&type=1&id=" + fee));
            Assert.Equal(500m, Convert.ToDecimal(WebSession.Scalar("SELECT Amount FROM ch_fee WHERE GId = @p0", fee)));
            // An open change from 500 to 600; modifyreject leaves the fee at 500.
            apply(500, 600, new DateTime(2026, 3, 5));
            Assert.Equal("1", web.Data(Audit + "modifyreject&id=" + fee));
            Assert.Equal(500m, Convert.ToDecimal(WebSession.Scalar("SELECT Amount FROM ch_fee WHERE GId = @p0", fee)));
            // The status-2 rows are the two seeded plus the two of the passed 500 change, so 4.
            // Only the seeded two still name the seeded auditor.
            Assert.Equal(4, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee_modify WHERE FEEID = @p0 AND APPLYSTATUS = 2", fee)));
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee_modify WHERE FEEID = @p0 AND APPLYSTATUS = 2 AND AUDITUSER = @p1", fee, auditor)));
        }

        // An import bill's fees sent to audit from the import fee screen (Seaiaudit) through the company's import fee audit
        // flow (type 11, one step, the admin's), made for the test and removed after it, and passed together (batchpass)
        [Fact]
        public void AnImportBillsFeesGoThroughTheCompanysImportFeeAuditFlowAndArePassedTogether()
        {
            var web = WebSession.Admin();
            string mblno = WebSession.Unique("MBA"), fee = Guid.NewGuid().ToString(), other = Guid.NewGuid().ToString(), flow = Guid.NewGuid().ToString();
            // Posting the add form with hdEnter 0 and only tbMBLNO creates the import bill, and
            // its BSNO is then read by MBLNO.
            const string Add = "ZenmerioInfo/SeaImportInfo.aspx?handle=add";
            web.PostBack(Add, web.Get(Add), "", new Dictionary<string, string> { { "hdEnter", "0" }, { "tbMBLNO", mblno } });
            string bsno = (string)WebSession.Scalar("SELECT BSNO FROM op_zenmerio WHERE MBLNO = @p0", mblno);
            string fees = "";
            foreach (var f in new[] { new[] { fee, "换单费" }, new[] { other, "港杂费" } })
                fees += (fees == "" ? "" : ",") + "{\"GId\":\"" + f[0] + "\",\"BsNo\":\"*\",\"FeeType\":1,\"FeeName\":\"" + f[1] + "\",\"CustomerName\":\"进口客户\",\"Unit\":\"票\",\"UnitPrice\":300,\"Quantity\":1,\"Amount\":300,\"Currency\":\"RMB\",\"ExChangerate\":1,\"FeeStatus\":1,\"IsOpen\":\"0\",\"IsAdvancedpay\":\"0\"}";
            Assert.Contains("\"Success\": true", web.Post("MvcShipping/MsChFee/Save", new Dictionary<string, string> { { "bsno", bsno }, { "chfeebody", "[" + fees + "]" } }));
            // As in the bulk test, the flow goes in before try and its step inside it.
            WebSession.Execute("INSERT INTO workflow (GID, NAME, DESCRIPTION, TYPE, ISDEFAULT, COMPANYID, ISDELETE) VALUES (@p0, N'进口费用审核', N'进口费用审核', 11, 0, @p1, 0)", flow, Company);
            try
            {
                WebSession.Execute("INSERT INTO workflow_step (GID, NAME, STEPNO, AUDITOR, WORKFLOWID, ISLAST) VALUES (@p0, N'财务审核', 1, @p1, @p2, 1)", Guid.NewGuid().ToString(), Admin, flow);
                const string Audit = "AuditProcess/AuditService.aspx?oplb=op_Zenmerio&handle=";
                // Seaiexistmodify answers "0" because no change application exists for a fresh
                // fee.
                Assert.Equal("0", web.Data(Audit + "Seaiexistmodify&id=" + fee));
                Assert.Equal("1", web.Data(Audit + "Seaiaudit&id=" + fee));
                Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT FeeStatus FROM ch_fee WHERE GId = @p0", fee)));
                Assert.Equal(Admin, WebSession.Scalar("SELECT AUDITOR FROM workflow_do WHERE WORKFLOWID = @p0 AND BILLNO = @p1 AND ISFINISH = 0", flow, fee));
                // Sending the same fee a second time answers "-1".
                Assert.Equal("-1", web.Data(Audit + "Seaiaudit&id=" + fee));
                // the bill's fees awaiting the admin are passed at once
                Assert.Equal("1", web.Data(Audit + "Seaiaudit&id=" + other));
                // batchpass takes the bill, not a fee, and passes all its fees waiting for the
                // admin. Afterwards no fee on the bill has a FeeStatus other than 0, and both
                // workflow_do rows are finished.
                Assert.Equal("1", web.Data(Audit + "batchpass&bsno=" + bsno));
                Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee WHERE BsNo = @p0 AND FeeStatus <> 0", bsno)));
                Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM workflow_do WHERE WORKFLOWID = @p0 AND ISFINISH = 1", flow)));
            }
            finally
            {
                WebSession.Execute("DELETE FROM workflow_do WHERE WORKFLOWID = @p0", flow);
                WebSession.Execute("DELETE FROM workflow_step WHERE WORKFLOWID = @p0", flow);
                WebSession.Execute("DELETE FROM workflow WHERE GID = @p0", flow);
            }
        }

        // ZenmerioFee/ZenmerioFeeService.aspx: the import fee screen's bill list, its fee rights check, and a booking
        // order's fee shown to be taken over (recovercrmfee) and deleted (deletecrmfee)
        [Fact]
        public void TheImportFeeServiceListsBillsChecksAFeesRightAndTakesOverOrDeletesAnOrdersFee()
        {
            var web = WebSession.Admin();
            string mblno = WebSession.Unique("MBG");
            const string Add = "ZenmerioInfo/SeaImportInfo.aspx?handle=add";
            web.PostBack(Add, web.Get(Add), "", new Dictionary<string, string> { { "hdEnter", "0" }, { "tbMBLNO", mblno } });
            string bsno = (string)WebSession.Scalar("SELECT BSNO FROM op_zenmerio WHERE MBLNO = @p0", mblno);
            const string Service = "ZenmerioFee/ZenmerioFeeService.aspx?handle=";

            // search is a JSON object with the number under no, escaped into the query string. The
            // first row's id is the BSNO, and its data starts with "0" and then the MBLNO.
            string bills = web.Data(Service + "getopseae&search=" + Uri.EscapeDataString("{\"no\":\"" + mblno + "\"}"));
            Assert.StartsWith("{rows:[{id:\"" + bsno + "\",data:[\"0\",\"" + mblno + "\"", bills);
            // With paging parameters added, the bill is still found.
            Assert.Contains(bsno, web.Data(Service + "getopseae&cur_page=1&show_page=100000&search=" + Uri.EscapeDataString("{\"no\":\"" + mblno + "\"}")));

            string fee = Guid.NewGuid().ToString();
            // The fee is entered by 管理员 with FeeStatus 1, and validateop answers "1" for feetype 1
            // and 2 alike.
            WebSession.Execute("INSERT INTO ch_fee (GId, BsNo, FeeType, FeeName, CustomerName, Unit, UnitPrice, Quantity, Amount, Currency, ExChangerate, FeeStatus, EnterOperator) VALUES (@p0, @p1, 1, N'换单费', N'进口客户', N'票', 300, 1, 300, 'RMB', 1, 1, N'管理员')", fee, bsno);
            Assert.Equal("1", web.Data(Service + "validateop&feetype=1&gid=" + fee));
            Assert.Equal("1", web.Data(Service + "validateop&feetype=2&gid=" + fee));

            string crm = Guid.NewGuid().ToString();
            // A booking order fee is inserted under the import bill's BSNO, at 50 × 2 = 100 USD.
            WebSession.Execute("INSERT INTO crm_orderfee (GID, BSNO, FEETYPE, FEENAME, CUSTOMERNAME, UNIT, UNITPRICE, QUANTITY, AMOUNT, CURRENCY, EXCHANGERATE, FEESTATUS, ENTERDATE) "
                + "VALUES (@p0, @p1, 1, N'海运费', N'订舱客户', N'票', 50, 2, 100, 'USD', 6.5, 1, '2026-12-01')", crm, bsno);
            // recovercrmfee answers the order fee as comma-separated fields: its GID, an empty
            // field, then name, customer, unit and unit price.
            Assert.StartsWith(crm + ",,海运费,订舱客户,票,50", web.Data(Service + "recovercrmfee&crmfee=" + crm));
            Assert.Equal("1", web.Data(Service + "deletecrmfee&crmfee=" + crm));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM crm_orderfee WHERE GID = @p0", crm)));
            // Once the order fee is gone, both recovercrmfee and deletecrmfee answer "0".
            Assert.Equal("0", web.Data(Service + "recovercrmfee&crmfee=" + crm));
            Assert.Equal("0", web.Data(Service + "deletecrmfee&crmfee=" + crm));
        }

        // ZenmerioFee/WmsRateGridSource.aspx: the outbound and rate forms' goods picker, the import bill's bill numbers
        // picker, the rate list searched by contract and goods, and an import bill's attachments
        [Fact]
        public void TheWarehouseRateSourceListsGoodsBillNumbersRatesAndAttachments()
        {
            var web = WebSession.Admin();
            const string Grid = "ZenmerioFee/WmsRateGridSource.aspx?handle=";
            string code = WebSession.Unique("G"), name = WebSession.Unique("钢卷");
            const string Goods = "ParameterSet/CodeGoodsSetInfo.aspx?handle=add";
            // The goods are entered through the goods form with hdEnter 1; both pickers then list
            // them as an option reading code | name.
            web.PostBack(Goods, web.Get(Goods), "", new Dictionary<string, string> { { "hdEnter", "1" }, { "tbGOODCODE", code }, { "tbGOODNAME", name }, { "tbARRATE", "1" }, { "tbAPRATE", "1" }, { "tbAROUTRATE", "0" }, { "tbAPOUTRATE", "0" } });
            Assert.Contains("<option value=\"" + code + "\">" + code + " | " + name + "</option>", web.Data(Grid + "goodslist"));
            Assert.Contains("<option value=\"" + code + "\">" + code + " | " + name + "</option>", web.Data("ZenmerioFee/WmsOutEditCBMGridSource.aspx?handle=goodslist"));

            string mblno = WebSession.Unique("MBW");
            const string Add = "ZenmerioInfo/SeaImportInfo.aspx?handle=add";
            web.PostBack(Add, web.Get(Add), "", new Dictionary<string, string> { { "hdEnter", "0" }, { "tbMBLNO", mblno } });
            string bsno = (string)WebSession.Scalar("SELECT BSNO FROM op_zenmerio WHERE MBLNO = @p0", mblno);
            // mblnonew, given the import bill's BSNO, offers its MBLNO as an option.
            Assert.Contains("<option value=\"" + mblno + "\">" + mblno + "</option>", web.Data(Grid + "mblnonew&opseaibsno=" + bsno));

            // a contract's rate (as the rate form saves it), found by its contract number and goods
            string contract = WebSession.Unique("HT"), rate = Guid.NewGuid().ToString();
            // The rate is inserted as the rate form saves it, with GOODSNAME set to the goods name
            // so the search by goods matches.
            WebSession.Execute("INSERT INTO wms_rate (GID, CUSTOMERNAME, FEETYPE, FEEGRADE, FEESCALE, FEEPRICE, FEEUNIT, CREATEUSER, CONTRACTNO, GOODSNAME, REMARK) VALUES (@p0, N'仓储客户', 1, 1, 5, 2, N'天', N'管理员', @p1, @p2, N'合同费率')", rate, contract, name);
            string search = Uri.EscapeDataString("{\"no\":\"" + contract + "\",\"goods\":\"" + name + "\"}");
            // The row's data is "0", the goods name, FEETYPE 1, then FEESCALE starting with 5.
            Assert.StartsWith("{rows:[{id:\"" + rate + "\",data:[\"0\",\"" + name + "\",\"1\",\"5", web.Data(Grid + "getratebysearch&search=" + search));
            Assert.Contains(rate, web.Data(Grid + "getratebysearch&cur_page=1&show_page=30&search=" + search));
            // A number that extends the contract's by one character finds nothing.
            Assert.DoesNotContain(rate, web.Data(Grid + "getratebysearch&search=" + Uri.EscapeDataString("{\"no\":\"" + contract + "X\"}")));

            // the bill's attachment list
            string affix = Guid.NewGuid().ToString();
            // Attachments are tied to the bill by LINKGID and TABLENAME together.
            WebSession.Execute("INSERT INTO op_sailingdateurl (GID, AFFIXNAME, AFFIXURL, AFFIXSIZE, LINKGID, TABLENAME) VALUES (@p0, N'提单.pdf', '/upload/tidan.pdf', '12', @p1, 'op_zenmerio')", affix, bsno);
            // The whole answer is compared. The second cell joins name and URL with ^, followed by
            // the name, URL, LINKGID, size and table in their own cells.
            Assert.Equal("{rows:[{id:\"" + affix + "\",data:[\"0\",\"提单.pdf^/upload/tidan.pdf\",\"提单.pdf\",\"/upload/tidan.pdf\",\"" + bsno + "\",\"12\",\"op_zenmerio\"]}]}",
                web.Data(Grid + "opseaifujian&tb=op_zenmerio&linkgid=" + bsno));
        }

        // PRITEVIK/VwPritevikDetailListGridSource.aspx's page sums (getfpk2): the lot and its outbound line on the page asked
        [Fact]
        public void TheHandlingDetailListSumsTheLinesOfThePageShown()
        {
            var web = WebSession.Admin();
            string client = WebSession.Unique("分页客户");
            // The lot is made by ImportAndWarehouseScreensTests.Lot with 10, 4, 50, 20, and its
            // out line by OutLine with 4, 1, 20, 8.
            string lot = ImportAndWarehouseScreensTests.Lot(client, "", "铝锭", 10, 4, 50, 20, "2026-04-02");
            ImportAndWarehouseScreensTests.OutLine(lot, client, "铝锭", 4, 1, 20, 8, "2026-04-20");
            // sel carries an AND clause on this client's name, URL-escaped, so only the test's
            // lines are summed.
            string sel = "&sel=" + Uri.EscapeDataString(" AND CUSTOMERNAME = '" + client + "'");
            const string Grid = "PRITEVIK/VwPritevikDetailListGridSource.aspx?handle=getfpk2&show_page=30";
            // Page 1 gives the lot's figures as 4, 10, 50, 20 and the out line's as 1, 4, 20, 8,
            // each with four decimals.
            Assert.Equal("4.0000,10.0000,50.0000,20.0000,1.0000,4.0000,20.0000,8.0000", web.Data(Grid + "&cur_page=1" + sel));
            // Page 2 holds none of this client's lines, so every sum is a plain 0 without
            // decimals.
            Assert.Equal("0,0,0,0,0,0,0,0", web.Data(Grid + "&cur_page=2" + sel));
        }

        // The import, LCL import and bulk bill frames opened to copy a bill (handle=addfull) open its form so, and each form
        // shows the bill to copy and saves the copy as a new bill; the LCL form's copy and add buttons
        [Fact]
        public void ABillOpenedForCopyingShowsTheBillAndSavesANewOne()
        {
            var web = WebSession.Admin();

            // an import bill
            string mblno = WebSession.Unique("MBK"), copy = WebSession.Unique("MBK");
            const string Add = "ZenmerioInfo/SeaImportInfo.aspx?handle=add";
            // tbKGS 1300 is set so the copy can be shown to carry it.
            web.PostBack(Add, web.Get(Add), "", new Dictionary<string, string> { { "hdEnter", "0" }, { "tbMBLNO", mblno }, { "tbKGS", "1300" } });
            string bsno = (string)WebSession.Scalar("SELECT BSNO FROM op_zenmerio WHERE MBLNO = @p0", mblno);
            // The edit frame opened with addfull points its form at SeaImportInfo with the same
            // handle and id and with opstatus op_zenmerio.
            Assert.Contains("'ZenmerioInfo/SeaImportInfo.aspx?handle=addfull&id=" + bsno + "&opstatus=op_zenmerio'", web.Get("ZenmerioInfo/SeaImportEdit.aspx?handle=addfull&id=" + bsno));
            string form = "ZenmerioInfo/SeaImportInfo.aspx?handle=addfull&id=" + bsno + "&opstatus=op_zenmerio", page = web.Get(form);
            Assert.Contains("value=\"" + mblno + "\"", page);
            // Only MBLNO is changed. The copy must keep KGS 1300 and get a new BSNO, and the first
            // bill must still be the only one with its MBLNO.
            web.PostBack(form, page, "", new Dictionary<string, string> { { "hdEnter", "0" }, { "tbMBLNO", copy } });
            Assert.Equal(1300m, Convert.ToDecimal(WebSession.Scalar("SELECT KGS FROM op_zenmerio WHERE MBLNO = @p0", copy)));
            Assert.NotEqual(bsno, WebSession.Scalar("SELECT BSNO FROM op_zenmerio WHERE MBLNO = @p0", copy));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_zenmerio WHERE MBLNO = @p0", mblno)));

            // an LCL import bill
            string lclmbl = WebSession.Unique("MBL"), vessel = WebSession.Unique("VSL");
            const string LclAdd = "ZenmerioInfoLCL/SeaImportLCLInfo.aspx?handle=add";
            // The vessel goes in the hidden combo field; each copy later sends a different one.
            web.PostBack(LclAdd, web.Get(LclAdd), "", new Dictionary<string, string> { { "hdEnter", "0" }, { "tbMBLNO", lclmbl }, { "tbBSKGS", "800" }, { "hd_comboVESSEL", vessel } });
            string lcl = (string)WebSession.Scalar("SELECT BSNO FROM op_zenmerio WHERE MBLNO = @p0", lclmbl);
            Assert.Contains("'ZenmerioInfoLCL/SeaImportLCLInfo.aspx?handle=addfull&id=" + lcl + "'", web.Get("ZenmerioInfoLCL/SeaImportLCLEdit.aspx?handle=addfull&id=" + lcl));
            form = "ZenmerioInfoLCL/SeaImportLCLInfo.aspx?handle=addfull&id=" + lcl;
            page = web.Get(form);
            Assert.Contains("value=\"" + lclmbl + "\"", page);
            string lclcopy = WebSession.Unique("MBL"), saved = web.PostBack(form, page, "", new Dictionary<string, string> { { "hdEnter", "0" }, { "tbMBLNO", lclcopy }, { "hd_comboVESSEL", vessel + "B" } });
            string copied = (string)WebSession.Scalar("SELECT BSNO FROM op_zenmerio WHERE MBLNO = @p0", lclcopy);
            // A copied LCL bill's BSNO begins with topseailcl, and the answer page calls
            // reloadParent with it and addfull.
            Assert.StartsWith("topseailcl", copied);
            Assert.Contains("reloadParent('" + copied + "','addfull')", saved);
            Assert.Equal(800m, Convert.ToDecimal(WebSession.Scalar("SELECT BSKGS FROM op_zenmerio WHERE BSNO = @p0", copied)));
            // on the bill's form, the copy button keeps the fields for a new bill, the add button clears them
            string edit = "ZenmerioInfoLCL/SeaImportLCLInfo.aspx?handle=edit&id=" + lcl;
            // An image button is pressed by posting its .x and .y coordinates.
            page = web.PostBack(edit, web.Get(edit), "", new Dictionary<string, string> { { "ibFullAdd.x", "1" }, { "ibFullAdd.y", "1" } });
            // The page switches hdHandle to addfull and keeps the bill's MBLNO in its boxes.
            Assert.Contains("id=\"hdHandle\" type=\"hidden\" value=\"addfull\"", page);
            Assert.Contains("value=\"" + lclmbl + "\"", page);
            string third = WebSession.Unique("MBL");
            // Saving that page makes a third bill with the same BSKGS, while the original keeps
            // its MBLNO.
            web.PostBack(edit, page, "", new Dictionary<string, string> { { "hdEnter", "0" }, { "tbMBLNO", third }, { "hd_comboVESSEL", vessel + "C" } });
            Assert.Equal(800m, Convert.ToDecimal(WebSession.Scalar("SELECT BSKGS FROM op_zenmerio WHERE MBLNO = @p0", third)));
            Assert.Equal(lclmbl, WebSession.Scalar("SELECT MBLNO FROM op_zenmerio WHERE BSNO = @p0", lcl));
            // ibAdd sets hdHandle to add, and the page no longer carries the vessel.
            page = web.PostBack(edit, web.Get(edit), "", new Dictionary<string, string> { { "ibAdd.x", "1" }, { "ibAdd.y", "1" } });
            Assert.Contains("id=\"hdHandle\" type=\"hidden\" value=\"add\"", page);
            Assert.DoesNotContain("value=\"" + vessel + "\"", page);

            // a bulk business
            string bulkmbl = WebSession.Unique("BULK"), bulkcopy = WebSession.Unique("BULK");
            const string BulkAdd = "BrinolorInfo/Opsean.aspx?handle=add";
            // The radio button is posted with its own name as its value, and img_btnSaveNew's
            // coordinates press the save-new button.
            web.PostBack(BulkAdd, web.Get(BulkAdd), "", new Dictionary<string, string> { { "txt_mblNu", bulkmbl }, { "txt_voyNu", "V7" }, { "txt_etdTime", "2026-05-01" },
                { "txt_grossWeight", "12.5" }, { "dro_grossWeight", "KGS" }, { "txt_measurement", "3" }, { "dro_measruement", "CBM" }, { "radbtn_direct", "radbtn_direct" }, { "img_btnSaveNew.x", "1" }, { "img_btnSaveNew.y", "1" } });
            string bulk = (string)WebSession.Scalar("SELECT BSNO FROM op_brinolor WHERE MBLNO = @p0", bulkmbl);
            Assert.Contains("'BrinolorInfo/Opsean.aspx?handle=addfull&id=" + bulk + "'", web.Get("BrinolorInfo/BrinolorEdit.aspx?handle=addfull&id=" + bulk));
            form = "BrinolorInfo/Opsean.aspx?handle=addfull&id=" + bulk;
            page = web.Get(form);
            Assert.Contains("value=\"V7\"", page);
            // the browser sends the form's boxes as shown
            var boxes = new Dictionary<string, string> { { "txt_mblNu", bulkcopy }, { "img_btnSaveNew.x", "1" }, { "img_btnSaveNew.y", "1" } };
            // Each box's input tag is found by id and its value attribute taken, or an empty
            // string when the tag has none.
            foreach (string box in new[] { "txt_voyNu", "txt_etdTime", "txt_grossWeight", "txt_measurement" })
                boxes[box] = System.Text.RegularExpressions.Regex.Match(page, "<input[^>]*id=\"" + box + "\"[^>]*>").Value is string tag && tag.Contains("value=\"") ? System.Text.RegularExpressions.Regex.Match(tag, "value=\"([^\"]*)\"").Groups[1].Value : "";
            // The form shows the gross weight with four decimals, 12.5 as 12.5000, and that is the
            // value posted back.
            Assert.Equal("12.5000", boxes["txt_grossWeight"]);
            web.PostBack(form, page, "", boxes);
            Assert.Equal("V7", WebSession.Scalar("SELECT VOYNO FROM op_brinolor WHERE MBLNO = @p0", bulkcopy));
            Assert.NotEqual(bulk, WebSession.Scalar("SELECT BSNO FROM op_brinolor WHERE MBLNO = @p0", bulkcopy));
        }

        // BrinolorInfo/BrinolorAjax.aspx's container list print (PrintBrinolorAndCtnLists): the checked bulk businesses'
        // (printPart) or all the company's (printALL) queries kept for the report, which the database runs
        [Fact]
        public void TheBulkContainerListPrintKeepsTheQueriesOfTheCheckedOrAllBusinesses()
        {
            var web = WebSession.Admin();
            string mblno = WebSession.Unique("BULK");
            const string Add = "BrinolorInfo/Opsean.aspx?handle=add";
            web.PostBack(Add, web.Get(Add), "", new Dictionary<string, string> { { "txt_mblNu", mblno }, { "txt_voyNu", "V1" }, { "txt_etdTime", "2026-05-01" },
                { "txt_grossWeight", "12.5" }, { "dro_grossWeight", "KGS" }, { "txt_measurement", "3" }, { "dro_measruement", "CBM" }, { "radbtn_direct", "radbtn_direct" }, { "img_btnSaveNew.x", "1" }, { "img_btnSaveNew.y", "1" } });
            string bsno = (string)WebSession.Scalar("SELECT BSNO FROM op_brinolor WHERE MBLNO = @p0", mblno);

            const string Print = "BrinolorInfo/BrinolorAjax.aspx?type=PrintBrinolorAndCtnLists&handle=";
            // BSNOS is a comma-terminated list, so one business is sent as its BSNO followed by a
            // comma.
            string json = web.Data(Print + "printPart&BSNOS=" + bsno + ",");
            // The answer must be exactly one result naming Company, a source id and Admin, and the
            // source id is captured.
            string source = System.Text.RegularExpressions.Regex.Match(json, "^\\{\"result\":\\[\\{\"compid\":\"" + Company + "\",\"sourceid\":\"([^\"]+)\",\"userid\":\"" + Admin + "\"\\}\\]\\}$").Groups[1].Value;
            Assert.NotEqual("", source);
            // sql(n) reads SQLSTRINGn of that source for the PrintBrinolorAndCtnList type, and the
            // test runs it as a subquery.
            Func<int, string> sql = n => (string)WebSession.Scalar("SELECT SQLSTRING" + n + " FROM sys_report_dbsource WHERE GID = @p0 AND TYPE = 'PrintBrinolorAndCtnList'", source);
            Assert.Equal(mblno, WebSession.Scalar("SELECT MBLNO FROM (" + sql(1) + ") P"));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM (" + sql(1) + ") P")));
            // The second query returns no rows for this business.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM (" + sql(2) + ") P")));

            // printALL answers with the same source id, and its first query now covers the
            // company's businesses, this one among them.
            Assert.Contains("\"sourceid\":\"" + source + "\"", web.Data(Print + "printALL&BSNOS="));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM (" + sql(1) + ") P WHERE BSNO = @p0", bsno)));
            // The second query is only run to show it still executes; its count is not checked.
            WebSession.Scalar("SELECT COUNT(*) FROM (" + sql(2) + ") P");
            // With an empty BSNOS, printPart answers result no.
            Assert.Equal("{\"result\":\"no\"}", web.Data(Print + "printPart&BSNOS="));
        }

        // PRITEVIK/PriteVikInfo.aspx opened for a copy (handle=addfull) of a handling in-bill: a blank bill (no number, no GID)
        // dated today with the user as its operator, which saves as a new bill beside the first
        [Fact]
        public void AHandlingInBillOpenedForCopyingOffersABlankBillThatSavesAsANewOne()
        {
            var web = WebSession.Admin();
            string wmsno = WebSession.Unique("RKF"), other = WebSession.Unique("RKF"), client = WebSession.Unique("装卸复制");
            // recvContainer holds the lines as one JSON document with $type entries naming
            // CalbeRo.Models classes; WmsIn1 is a fresh GUID.
            string lines = "{\"$type\":\"CalbeRo.Models.JsonWmsInGroupEntity, CalbeRo\",\"JsonWmsInEntities\":[{\"$type\":\"CalbeRo.Models.JsonWmsInEntity, CalbeRo\",\"WmsIn1\":\"" + Guid.NewGuid()
                + "\",\"WmsIn2\":\"一号仓\",\"WmsIn3\":\"A区\",\"WmsIn4\":\"钢坯\",\"WmsIn5\":\"M1\",\"WmsIn6\":\"吨\",\"WmsIn7\":\"4\",\"WmsIn8\":\"10\",\"WmsIn9\":\"30\",\"WmsIn10\":\"12\",\"WmsIn11\":\"\"}]}";
            // save opens the page at path and posts it with the given bill number and fixed
            // fields, so it serves both the add page and the copy page.
            Func<string, string, string> save = (path, no) => web.PostBack(path, web.Get(path), "", new Dictionary<string, string> { { "tbWMSNO", no }, { "tbCLIENTBSNO", "KH1" }, { "tbWMSDATE", "2026-10-05" },
                { "hd_comboCUSTOMERNAME", client }, { "hd_comboTRUCK", "装卸队" }, { "hd_comboWMSOP", "操作员" }, { "hd_comboSTOREMAN", "库管" }, { "recvContainer", lines } });
            save("PRITEVIK/PriteVikInfo.aspx?handle=add", wmsno);
            // Convert.ToString gives an empty string when no row is found, which NotEqual catches.
            string bill = Convert.ToString(WebSession.Scalar("SELECT GID FROM WMS WHERE WMSNO = @p0", wmsno));
            Assert.NotEqual("", bill);

            string copy = "PRITEVIK/PriteVikInfo.aspx?handle=addfull&id=" + bill, page = web.Get(copy);
            // The whole hdGID input tag is taken; it must exist and must not hold the first bill's
            // GID.
            string gid = System.Text.RegularExpressions.Regex.Match(page, "<input[^>]*id=\"hdGID\"[^>]*>").Value;
            Assert.NotEqual("", gid);
            Assert.DoesNotContain(bill, gid);
            // The copy page carries no bill number and shows the admin as operator.
            Assert.DoesNotContain(wmsno, page);
            Assert.Contains("value=\"管理员\"", page);
            save(copy, other);
            // The copy is found by its new number and a GID other than the first bill's, and it
            // has the same customer; the first bill keeps its own number.
            Assert.Equal(client, WebSession.Scalar("SELECT CUSTOMERNAME FROM WMS WHERE WMSNO = @p0 AND GID <> @p1", other, bill));
            Assert.Equal(wmsno, WebSession.Scalar("SELECT WMSNO FROM WMS WHERE GID = @p0", bill));
        }
    }
}
