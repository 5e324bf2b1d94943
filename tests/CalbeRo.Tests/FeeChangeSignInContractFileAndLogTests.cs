/*
 * Drives the web application end to end through WebSession and MvcJob, seeding rows straight into
 * the database and reading results back either from page answers or from the tables. Each test
 * stands alone: it makes its keys with WebSession.Unique or new GUIDs so runs do not see each
 * other's rows, posts forms or calls actions in the order a user would, and asserts on both the
 * answer and the rows left behind. The tests cover a fee change applied for and then audited, a
 * bill applied for and listed for signing, a contract saved with an uploaded file, the order of
 * the system log, and a new client saved as its own row.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>The fee change audit, bill of lading applications, the contract's file, the system log; a new client's form.</summary>
    public class FeeChangeSignInContractFileAndLogTests
    {
        /// <summary>
        /// Operator GID written on the seeded fee, expected as the auditor on the workflow row and
        /// sent as OPNAME in the bill adapter link; those assertions only hold while it is the user
        /// WebSession.Admin works as.
        /// </summary>
        private const string Admin = "U0000000-0000-0000-0000-000000000001";

        /// <summary>A fee change applied for on Shipping/FeeModify (handle=1) under the seeded flow, then passed by its auditor (handle=3).</summary>
        [Fact]
        public void AFeeChangeAppliedForIsPassedByTheSeededFlowsAuditor()
        {
            var web = WebSession.Admin();
            string bsno = WebSession.Unique("FMA"), fee = Guid.NewGuid().ToString();
            // Seeds the fee directly: unit price 100, quantity 1, amount 100, with every settled
            // and invoiced amount at zero. The h_old payload built below repeats these values, so
            // changing them here means changing json(100) too.
            WebSession.Execute("INSERT INTO ch_fee (GId, BsNo, FeeType, FeeStatus, FeeName, CustomerName, Unit, UnitPrice, Quantity, Amount, Currency, ExChangerate, EnteroPerator, Settlement, OrderAmount, OrderSettlement, Invoice, OrderInvoice, ORDERINVSETTLEMENT, IsInvoice, Commissionrate, LineNum) VALUES (@p0, @p1, 1, 0, N'海运费', N'测试客户', N'票', 100, 1, 100, 'RMB', 1, @p2, 0, 0, 0, 0, 0, 0, 0, 0, 0)", fee, bsno, Admin);
            // Builds the fee group JSON the page keeps in its hidden fields; the $type members
            // follow Json.NET's type-name convention and name the server types it binds to. Only
            // fee6 and fee9 take the price, so with quantity 1, json(130) is the same fee at a
            // unit price of 130 and an amount of 130.
            Func<int, string> json = price => "{\"$type\":\"CalbeRo.Models.JsonFeeGroupEntity, CalbeRo\",\"JsonFeeEntities\":[{\"$type\":\"CalbeRo.Models.JsonFeeEntity, CalbeRo\",\"fee1\":\"" + fee
                + "\",\"fee3\":\"海运费\",\"fee4\":\"测试客户\",\"fee5\":\"票\",\"fee6\":" + price + ",\"fee7\":1,\"fee8\":0,\"fee9\":" + price + ",\"fee10\":\"RMB\",\"fee11\":1,\"fee12\":\"\",\"fee13\":\"\",\"fee14\":false}]}";
            string apply = "Shipping/FeeModify.aspx?handle=1&type=1&oplb=op_Seae&id=" + fee + "&bsno=" + bsno;
            // Applying (handle=1, h_do=1) sends the old and new states with a reason; the next
            // assertion expects exactly one workflow_do row for this fee, with the seeded user as
            // auditor, under the seeded flow's WORKFLOWID.
            web.PostBack(apply, web.Get(apply), "", new Dictionary<string, string> { { "h_old", json(100) }, { "h_new", json(130) }, { "h_reason", "改价" }, { "h_do", "1" } });
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM workflow_do WHERE BILLNO = @p0 AND AUDITOR = @p1 AND WORKFLOWID = 'F0000000-0000-0000-0336-000000000001'", fee, Admin)));
            string audit = "Shipping/FeeModify.aspx?handle=3&type=1&oplb=op_Seae&id=" + fee + "&bsno=" + bsno;
            // Passing (handle=3, h_do=2) is what the price is checked after: the fee's UnitPrice
            // must read 130 once the auditor's step is posted, so the apply and audit calls must
            // run in this order.
            web.PostBack(audit, web.Get(audit), "", new Dictionary<string, string> { { "h_old", json(100) }, { "h_new", json(130) }, { "h_do", "2" } });
            Assert.Equal(130m, Convert.ToDecimal(WebSession.Scalar("SELECT UnitPrice FROM ch_fee WHERE GId = @p0", fee)));
        }

        /// <summary>A sea export bill applied for on 提单签发 (its Add calls SeaExportInfoBlissueAdapter) is listed on BlissueSign; a second application answers its number.</summary>
        [Fact]
        public void ABillAppliedForIsListedToSignIn()
        {
            var web = WebSession.Admin();
            // The sign-in list must carry the adapter link with the operator's GID and an empty
            // BSINKNO, the same URL shape the test calls below.
            Assert.Contains("../FeeCodes/SeaExportInfoBlissueAdapter.aspx?OPNAME=" + Admin + "&BSINKNO=", web.Get("Shipping/SeaExportInfoBlissuelist.aspx"));
            string mblno = WebSession.Unique("MBL"), page = web.Get("Shipping/SeaExportInfo.aspx?handle=add");
            // hdEnter=1 saves the new bill; the answer carries a script call
            // reloadParent('<bsno>','add'), and the regex takes the generated BSNO from its first
            // argument, or an empty string when the call is absent.
            string entered = web.PostBack("Shipping/SeaExportInfo.aspx?handle=add", page, "", new Dictionary<string, string> { { "hdEnter", "1" }, { "hd_comboCUSTOMERNAME", "测试客户" }, { "tbMBLNO", mblno }, { "tbETD", "2026-12-20" } });
            string bsno = System.Text.RegularExpressions.Regex.Match(entered, "reloadParent\\('([^']*)','add'\\)").Groups[1].Value;
            // The fee service's search by MBL number must list the new BSNO, which proves the bill
            // was saved before the adapter is called for it.
            Assert.Contains("\"" + bsno + "\"", web.Data("Shipping/FeeService.aspx?handle=getopseae&cur_page=1&show_page=100&oplb=op_Seae&search=" + Uri.EscapeDataString("{\"no\":\"" + mblno + "\"}")));
            string adapter = "FeeCodes/SeaExportInfoBlissueAdapter.aspx?OPNAME=" + Admin + "&BSINKNO=&BSNO=" + bsno;
            // The adapter is called twice with the same URL: the first call answers an empty
            // string and the second answers the bill's MBL number, so these two assertions depend
            // on their order.
            Assert.Equal("", web.Data(adapter));
            Assert.Equal(mblno, web.Data(adapter));
            // After the application the sign-in list (strSel=all) shows the bill by its MBL
            // number.
            Assert.Contains(mblno, web.Data("Shipping/SeaExportInfoBlissueSignAdd.aspx?handle=list&cur_page=1&show_page=100&strSel=all"));
        }

        /// <summary>A contract saved with a file on Shipping/ExchangesUnitContract keeps the file's record (its folder Shipping/FTPFiles is there).</summary>
        [Fact]
        public void AContractIsSavedWithItsFile()
        {
            var web = WebSession.Admin();
            // The contract number is unique and the uploaded file is named after it, so the stored
            // file URL can be predicted exactly.
            string path = "Shipping/ExchangesUnitContract.aspx?handle=add&LINKID=K0000000-0000-0000-0000-000000000001", no = WebSession.Unique("HT"), file = no + ".txt";
            // Upload posts the form as multipart with the file in FileUpload1, followed by name
            // and value pairs; hdEnter=0 is sent as the form's own field.
            web.Upload(path, web.Get(path), "FileUpload1", file, System.Text.Encoding.UTF8.GetBytes("contract " + no), "hdEnter", "0", "tbCONTRACTNO", no, "tbCHIEF", "chief");
            // Convert.ToString turns a missing row (null) into an empty string, so the NotEqual
            // below fails when no contract was saved.
            string contract = Convert.ToString(WebSession.Scalar("SELECT GID FROM info_client_contract WHERE CONTRACTNO = @p0", no));
            Assert.NotEqual("", contract);
            // The file's record is found by the contract's GID and the table name, and its URL is
            // relative: "../Shipping/FTPFiles/" followed by the file name.
            Assert.Equal("../Shipping/FTPFiles/" + file, WebSession.Scalar("SELECT AFFIXURL FROM op_sailingdateurl WHERE LINKGID = @p0 AND TABLENAME = 'info_client_contract'", contract));
        }

        /// <summary>The system log (LogManage/LogGrid) shows a logged deletion's time, the newer of two first.</summary>
        [Fact]
        public void TheLogListsTimesNewestFirst()
        {
            // MvcJob is bound to the controller path; Call posts to one of its actions with name
            // and value pairs.
            var units = new MvcJob("MvcShipping/MsExchangesUnit");
            string first = WebSession.Unique("LGA"), second = WebSession.Unique("LGB");
            foreach (string name in new[] { first, second })
            {
                string gid = Guid.NewGuid().ToString();
                // Each client gets its unique name as code, short name and description, so the log
                // line written by its deletion can be found by that name.
                WebSession.Execute("INSERT INTO info_client (GId, CODENAME, SHORTNAME, DESCRIPTION) VALUES (@p0, @p1, @p1, @p1)", gid, name);
                // Spaces are removed from the answer before matching, so both "Success":true and
                // "Success": true pass.
                Assert.Contains("\"Success\":true", units.Call("Delete", "GID", gid, "SHORTNAME", name).Replace(" ", ""));
                // More than a second between the two deletions gives them different logged times
                // even when the time is kept to whole seconds, so newest-first order is decided by
                // time and not by chance.
                System.Threading.Thread.Sleep(1100);
            }
            string list = units.Web.Data("LogManage/LogGrid.aspx?handle=list&cur_page=1&show_page=1000");
            // The log row must read as the deletion operation, then a date and time, then a field
            // holding the second client's name.
            Assert.Matches("\"删除操作\",\"\\d{4}-\\d+-\\d+ [^\"]+\",\"[^\"]*" + second + "[^\"]*\"", list);
            // The first check guards against IndexOf answering -1; the second requires the newer
            // deletion to come before the older one in the list.
            Assert.True(list.IndexOf(second) >= 0 && list.IndexOf(second) < list.IndexOf(first));
        }

        /// <summary>MsExchangesUnit/Edit opened by 新增 loads the empty record (GID=''), not the first client, so its save makes a new row and 测试客户 stays.</summary>
        [Fact]
        public void ANewClientIsANewRow()
        {
            var units = new MvcJob("MvcShipping/MsExchangesUnit");
            // The Edit page's script must take its condition from the query string or fall back to
            // GID='', which is what keeps a new form from loading the first record.
            Assert.Contains("condition: View.query(\"condition\") || View.key(\"GID\", \"\")", units.Web.Get("MvcShipping/MsExchangesUnit/Edit?handle=add"));
            // Loading with GID='' must not answer the seeded client KH001.
            Assert.DoesNotContain("KH001", units.Call("GetData", "handle", "add", "condition", "GID=''"));
            string code = WebSession.Unique("NC");
            // GID "*" marks the row as new; the fields are sent split over data to data7, as the
            // form sends them.
            units.Call("Save", "opstatus", "add", "data", "{\"GID\":\"*\"}", "data2", "{\"CODENAME\":\"" + code + "\"}", "data3", "{\"SHORTNAME\":\"" + code + "\"}", "data4", "{\"DESCRIPTION\":\"" + code + "\"}",
                "data5", "{\"NAME\":\"" + code + "\"}", "data6", "{\"STATUS\":0}", "data7", "{\"ISSTOP\":false}");
            // Exactly one row of the new code must exist apart from the seeded client's GID.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM info_client WHERE CODENAME = @p0 AND GID <> 'K0000000-0000-0000-0000-000000000001'", code)));
            // The seeded client's code and short name joined must still read "KH001测试客户"; a save
            // that overwrote the first client would change them.
            Assert.Equal("KH001测试客户", WebSession.Scalar("SELECT CODENAME + SHORTNAME FROM info_client WHERE GID = 'K0000000-0000-0000-0000-000000000001'"));
        }
    }
}
