/*
 * Drives the MvcShipping screens over HTTP the way their scripts do and checks both the JSON
 * answers and the rows behind them. Most tests sign in through MvcJob, which opens the screen from
 * the menu. Others use WebSession.Admin, or Screen for pages that are not an Index, and then post
 * form fields built from JSON strings. Rows are checked or prepared directly with
 * WebSession.Scalar and Execute. Helpers are shared across tests: List, BillWithFee, Json and
 * ReceiptWithIssue. Order matters inside a test, because later calls need numbers and GIDs that
 * earlier saves generated.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>MvcShipping's bills, operations, fees and warehouse screens, opened from the menu.</summary>
    public class MvcShippingBillScreensTests
    {
        /// <summary>
        /// The marker the screens' JSON answers carry on success. It includes the space after the
        /// colon, so every Contains check on it depends on how the server formats its JSON.
        /// </summary>
        const string Ok = "\"Success\": true";

        /// <summary>Signs in, finds a screen that is not an Index on the menu and opens it.</summary>
        static WebSession Screen(string path)
        {
            var web = new WebSession();
            // LogIn returns the main page. The path must appear in that page, meaning the menu
            // links to the screen, before the screen itself is fetched and checked for a form.
            Assert.Contains("/" + path, web.LogIn("DEMO", "admin", "123456"));
            Assert.Contains("<form", web.Get(path));
            return web;
        }

        static string List(MvcJob job, string condition)
        {
            // Asks for the first page of 20 rows with no sort. The condition is a filter written
            // as a SQL where clause, such as B.MBLNO='…', and the caller quotes the values inside
            // it.
            return job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", condition, "load", "");
        }

        [Fact]
        public void AirImportBillIsSavedListedLoadedRefusedTwiceAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsOpAiri");
            string bsno = WebSession.Unique("AI", 30), mblno = WebSession.Unique("MB");
            // The bill is the JSON object the screen posts. It is reused below with only its BSNO
            // replaced, which gives a second bill with the same master bill number.
            string bill = "{\"BSNO\":\"" + bsno + "\",\"CUSTNO\":\"\",\"MBLNO\":\"" + mblno + "\",\"HBLNO\":\"\",\"ETA\":\"2024-06-03\",\"ACCDATE\":\"2024-06\",\"CUSTOMERNAME\":\"测试客户\"}";
            // data2 carries the second half of the form. The KGS of 120 saved here is what GetData
            // must give back two steps later.
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", bill, "data2", "{\"PKGS\":5,\"KGS\":120}"));
            Assert.Contains(bsno, List(job, "B.MBLNO='" + mblno + "'"));
            Assert.Contains("\"KGS\": 120", job.Call("GetData", "handle", "edit", "condition", "BSNO='" + bsno + "'"));
            // A bill with another BSNO but the same MBLNO must be refused with the duplicate
            // master bill number message.
            Assert.Contains("主提单号重复", job.Call("Save", "opstatus", "add", "data", bill.Replace(bsno, bsno + "B"), "data2", "{}"));
            Assert.Contains(Ok, job.Call("Delete", "data", "{\"BSNO\":\"" + bsno + "\"}"));
            // Besides answering success, Delete must remove the bill's row from op_airi.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_airi WHERE BSNO = @p0", bsno)));
        }

        [Fact]
        public void OtherBusinessBillIsSavedListedLoadedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsOpOther");
            string bsno = WebSession.Unique("OT", 30);
            // OPLBNAME and the dates are filled in as the form would fill them. The goods name in
            // data2 is the value GetData must return.
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"BSNO\":\"" + bsno + "\",\"CUSTNO\":\"\",\"MBLNO\":\"\",\"OPLBNAME\":\"综合业务\",\"ETD\":\"2024-06-03\",\"BSDATE\":\"2024-06-01\",\"ACCDATE\":\"2024-06\",\"CUSTOMERNAME\":\"测试客户\"}", "data2", "{\"GOODSNAME\":\"钢材\"}"));
            Assert.Contains(bsno, List(job, "BSNO='" + bsno + "'"));
            Assert.Contains("钢材", job.Call("GetData", "handle", "edit", "condition", "BSNO='" + bsno + "'"));
            Assert.Contains(Ok, job.Call("Delete", "data", "{\"BSNO\":\"" + bsno + "\"}"));
            // After Delete answers success, no op_other row is left for the bill number.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_other WHERE BSNO = @p0", bsno)));
        }

        [Fact]
        public void BulkBillIsSavedListedLoadedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsOpBulk");
            string bsno = WebSession.Unique("BK", 30);
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"BSNO\":\"" + bsno + "\",\"CUSTNO\":\"\",\"MBLNO\":\"\",\"ETD\":\"2024-06-03\",\"ACCDATE\":\"2024-06\",\"CUSTOMERNAME\":\"测试客户\"}", "data2", "{\"GOODSNAME\":\"煤炭\"}"));
            Assert.Contains(bsno, List(job, "BSNO='" + bsno + "'"));
            // GetData for editing returns the goods name saved in data2, so both halves of the
            // form are stored and read back together.
            Assert.Contains("煤炭", job.Call("GetData", "handle", "edit", "condition", "BSNO='" + bsno + "'"));
            Assert.Contains(Ok, job.Call("Delete", "data", "{\"BSNO\":\"" + bsno + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_bulk WHERE BSNO = @p0", bsno)));
        }

        [Fact]
        public void RailwayBillIsSavedListedWithItsLockStateLoadedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsOpRailway");
            string bsno = WebSession.Unique("RW", 30);
            // The railway save also takes a body list and a ctnbody list, both sent empty here.
            // The train number in the head is what GetData reads back.
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"BSNO\":\"" + bsno + "\",\"CUSTNO\":\"\",\"MBLNO\":\"\",\"ACCDATE\":\"2024-06\",\"CUSTOMERNAME\":\"测试客户\",\"TRAINNO\":\"X8001\"}", "data2", "{}", "body", "[]", "ctnbody", "[]"));
            string list = List(job, "BSNO='" + bsno + "'");
            Assert.Contains(bsno, list);
            // The list carries a derived lock-state text, and a newly saved bill shows the
            // not-locked text.
            Assert.Contains("\"BSSTATUSREF\": \"未锁定\"", list);
            Assert.Contains("X8001", job.Call("GetData", "handle", "edit", "condition", "BSNO='" + bsno + "'"));
            Assert.Contains(Ok, job.Call("Delete", "data", "{\"BSNO\":\"" + bsno + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_railway WHERE BSNO = @p0", bsno)));
        }

        [Fact]
        public void CustomsApplicationIsSavedListedLoadedRefusedTwiceAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsOpApply");
            string bsno = WebSession.Unique("AP", 30);
            // This screen's JSON uses mixed-case keys (BsNo, CustNo, AccDate) next to CUSTOMNO.
            // The bill number is reused as the customs number so that a later save can repeat it.
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"BsNo\":\"" + bsno + "\",\"CustNo\":\"\",\"Mblno\":\"\",\"AccDate\":\"2024-06\",\"CustomerName\":\"测试客户\",\"CUSTOMNO\":\"" + bsno + "\"}", "data2", "{}", "body", "[]"));
            Assert.Contains(bsno, List(job, "BsNo='" + bsno + "'"));
            Assert.Contains("\"CUSTOMNO\": \"" + bsno, job.Call("GetData", "handle", "edit", "condition", "BsNo='" + bsno + "'"));
            string head = "{\"BsNo\":\"" + bsno + "\",\"CustNo\":\"\",\"Mblno\":\"\",\"AccDate\":\"2024-06\",\"CustomerName\":\"测试客户\",\"CUSTOMNO\":\"" + bsno + "\"}";
            // Saving in edit mode with one body line adds a goods detail whose BsNo is "*".
            // GetBodyList by the bill number then finds it, so the save ties the line to this
            // bill.
            Assert.Contains(Ok, job.Call("Save", "opstatus", "edit", "data", head, "data2", "{}", "body", "[{\"BsNo\":\"*\",\"SerialNo\":1,\"GoodsCode\":\"7308\",\"GoodsName\":\"钢结构\",\"Pkgs\":3,\"Price\":10,\"Total\":30,\"Currency\":\"USD\"}]"));
            Assert.Contains("钢结构", job.Call("GetBodyList", "BsNo", bsno));
            // A second edit with an empty body must leave no op_apply_detail rows. The body is the
            // bill's full detail list, not an addition to it.
            Assert.Contains(Ok, job.Call("Save", "opstatus", "edit", "data", head, "data2", "{}", "body", "[]"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_apply_detail WHERE BSNO = @p0", bsno)));
            // A new bill, its number prefixed with X, that repeats the CUSTOMNO must be refused as
            // a duplicate customs number.
            Assert.Contains("报关单号重复", job.Call("Save", "opstatus", "add", "data", "{\"BsNo\":\"X" + bsno + "\",\"CustNo\":\"\",\"Mblno\":\"\",\"AccDate\":\"2024-06\",\"CustomerName\":\"测试客户\",\"CUSTOMNO\":\"" + bsno + "\"}", "data2", "{}", "body", "[]"));
            Assert.Contains(Ok, job.Call("Delete", "data", "{\"BsNo\":\"" + bsno + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_apply WHERE BSNO = @p0", bsno)));
        }
            [Fact]
        public void OperationStatusesOfABillAreSavedListedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsOpStatus");
            string bsno = WebSession.Unique("ST", 30);
            // An empty ST_ID and BSNO "*" mark a new status row. It belongs to the bill named in
            // the bsno field.
            Assert.Contains(Ok, job.Call("Save", "bsno", bsno, "body", "[{\"ST_ID\":\"\",\"BSNO\":\"*\",\"STATUS\":\"已订舱\",\"ISCOMP\":true,\"COMPTIME\":\"2024-06-01\",\"ORDNO\":1}]"));
            // The answer is only checked for success, so the generated ST_ID is read from
            // op_status. It is later used by GetData and Delete.
            string id = Convert.ToString(WebSession.Scalar("SELECT ST_ID FROM op_status WHERE BSNO = @p0", bsno));
            Assert.Contains("已订舱", job.Call("GetListData", "start", "0", "limit", "20", "sort", "", "condition", "BSNO='" + bsno + "'"));
            Assert.Contains("已订舱", job.Call("GetData", "condition", "ST_ID='" + id + "'"));
            string other = WebSession.Unique("ST", 30);
            // PiliangSave applies one body of statuses to every bill in the bill list, including a
            // bill number with no other rows. Each of the two must then have its 已装船 row.
            Assert.Contains(Ok, job.Call("PiliangSave", "bill", "[{\"BSNO\":\"" + bsno + "\"},{\"BSNO\":\"" + other + "\"}]", "body", "[{\"STATUS\":\"已装船\",\"ISCOMP\":true,\"COMPTIME\":\"2024-06-05\",\"ORDNO\":2}]"));
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_status WHERE BSNO IN (@p0, @p1) AND STATUS = N'已装船'", bsno, other)));
            // The batch rows are removed directly, so Delete below, given only the first row's id,
            // is expected to leave no op_status row for the bill.
            WebSession.Execute("DELETE FROM op_status WHERE BSNO = @p0 AND STATUS = N'已装船'", bsno);
            Assert.Contains(Ok, job.Call("Delete", "bsno", bsno, "data", "[{\"ST_ID\":\"" + id + "\",\"BSNO\":\"" + bsno + "\"}]"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_status WHERE BSNO = @p0", bsno)));
        }

        [Fact]
        public void AnOperationStatusKeepsTheCompleterChangedOnIt()
        {
            var job = new MvcJob("MvcShipping/MsOpStatus");
            string bsno = WebSession.Unique("ST", 30), row = "{\"BSNO\":\"*\",\"STATUS\":\"已订舱\",\"ISCOMP\":true,\"COMPTIME\":\"2024-06-01\",\"ORDNO\":1,";
            // The first save sends an empty ST_ID and a completer 甲 and creates the row.
            Assert.Contains(Ok, job.Call("Save", "bsno", bsno, "body", "[" + row + "\"ST_ID\":\"\",\"COMPOP\":\"甲\"}]"));
            string id = Convert.ToString(WebSession.Scalar("SELECT ST_ID FROM op_status WHERE BSNO = @p0", bsno));
            // The second save sends the stored ST_ID with BSNO filled in and a different COMPOP.
            // That same row must then hold 乙.
            Assert.Contains(Ok, job.Call("Save", "bsno", bsno, "body", "[" + row.Replace("\"*\"", "\"" + bsno + "\"") + "\"ST_ID\":\"" + id + "\",\"COMPOP\":\"乙\"}]"));
            Assert.Equal("乙", Convert.ToString(WebSession.Scalar("SELECT COMPOP FROM op_status WHERE ST_ID = @p0", id)));
            // Cleanup is done in SQL because this test never goes through the screen's Delete.
            WebSession.Execute("DELETE FROM op_status WHERE BSNO = @p0", bsno);
        }

        [Fact]
        public void CustomsServiceIsSavedWithItsStepsLoadedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsOpApplyService");
            string bsno = WebSession.Unique("SV", 30);
            // The service head (data) and its step lines (body) share OPFIELD SERVICE1. GetData
            // and GetServiceDetailList below are looked up by bill number and that field.
            Assert.Contains(Ok, job.Call("Save", "bsno", bsno, "data", "{\"BSNO\":\"*\",\"OPFIELD\":\"SERVICE1\",\"GID\":\"" + Guid.NewGuid() + "\",\"STATUS\":\"进行中\",\"SERVICE\":\"报检\"}",
                "body", "[{\"GID\":\"\",\"BSNO\":\"" + bsno + "\",\"OPFIELD\":\"SERVICE1\",\"STATUS\":\"完成\",\"WORK\":\"递单\"}]"));
            Assert.Contains("\"STATUS\": \"进行中\"", job.Call("GetData", "handle", "edit", "BsNo", bsno, "OPField", "SERVICE1"));
            Assert.Contains("递单", job.Call("GetServiceDetailList", "BsNo", bsno, "OPField", "SERVICE1", "sort", ""));
            Assert.Contains(bsno, List(job, "BSNO='" + bsno + "'"));
            // Delete is keyed by BSNO and OPFIELD together. The op_apply_service row must then be
            // gone.
            Assert.Contains(Ok, job.Call("Delete", "data", "{\"BSNO\":\"" + bsno + "\",\"OPFIELD\":\"SERVICE1\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_apply_service WHERE BSNO = @p0", bsno)));
        }

        [Fact]
        public void WarehousePricesAreEnteredInTheGridListedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/WMSPrice");
            string cust = WebSession.Unique("客户");
            // SaveList takes grid rows, where GID "*" marks a new row and the prices are sent as
            // strings. The stored GID is read back by customer name for the delete.
            Assert.Contains(Ok, job.Call("SaveList", "data", "[{\"GID\":\"*\",\"CUSTOMERNAME\":\"" + cust + "\",\"PRICEDATE\":\"2024-06-01T00:00:00\",\"PRICE_PAY\":\"1.5\",\"PRICE_RECV\":\"2.5\",\"remark\":\"\"}]"));
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM wmsPrice WHERE CUSTOMERNAME = @p0", cust));
            Assert.Contains("2.5", List(job, "CUSTOMERNAME='" + cust + "'"));
            Assert.Contains(Ok, job.Call("Delete", "data", "[{\"GID\":\"" + gid + "\"}]"));
            // After Delete the same customer filter must answer a count of 0.
            Assert.Contains("\"count\": 0", List(job, "CUSTOMERNAME='" + cust + "'"));
        }

        [Fact]
        public void ExchangeUnitIsAddedWithAContactListedLoadedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsExchangesUnit");
            string name = WebSession.Unique("往来");
            // The unit's form is split into seven JSON parts, data to data7, each holding a few of
            // its fields.
            string saved = job.Call("Save", "opstatus", "add", "data", "{\"SHORTNAME\":\"" + name + "\",\"CODENAME\":\"" + name + "\",\"DESCRIPTION\":\"" + name + "有限公司\"}", "data2", "{\"ADDR\":\"上海\"}", "data3", "{\"TEL\":\"021\"}", "data4", "{\"FAX\":\"022\"}", "data5", "{\"EMAIL\":\"a@b.c\"}", "data6", "{\"WEB\":\"w\"}", "data7", "{\"REMARK\":\"r\"}");
            Assert.Contains(Ok, saved);
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM info_client WHERE SHORTNAME = @p0", name));
            Assert.Contains(name + "有限公司", List(job, "SHORTNAME='" + name + "'"));
            // The seeded client 测试客户 is listed with its full name, so the list covers clients that
            // this screen did not save.
            Assert.Contains("测试客户有限公司", List(job, "SHORTNAME='测试客户'"));
            Assert.Contains(name, job.Call("GetData", "handle", "edit", "condition", "GID='" + gid + "'"));
            // A contact is saved with LINKID set to the unit's GID, and GID "*" marks a new
            // contact.
            Assert.Contains(Ok, job.Call("SaveContact", "LINKID", gid, "body", "[{\"GID\":\"*\",\"SHOWNAME\":\"王五\",\"MOBILE\":\"139\"}]"));
            string contact = Convert.ToString(WebSession.Scalar("SELECT GID FROM info_client_contact WHERE LINKID = @p0", gid));
            Assert.Contains("王五", job.Call("GetDataListContact", "start", "0", "limit", "20", "sort", "", "condition", "LINKID='" + gid + "'"));
            // The contact is deleted before the unit, and then the info_client row must be gone.
            Assert.Contains(Ok, job.Call("DeleteContact", "LINKID", gid, "data", "{\"GID\":\"" + contact + "\"}"));
            Assert.Contains(Ok, job.Call("Delete", "GID", gid, "SHORTNAME", name));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM info_client WHERE GID = @p0", gid)));
        }

        [Fact]
        public void ClientIsAddedWithAContactRefusedTwiceAndNotDeletedWhileABillUsesIt()
        {
            var job = new MvcJob("MvcShipping/MsInfoClient");
            string name = WebSession.Unique("客户"), gid = Guid.NewGuid().ToString();
            string client = "{\"GID\":\"" + gid + "\",\"SHORTNAME\":\"" + name + "\",\"CODENAME\":\"" + name + "\",\"DESCRIPTION\":\"" + name + "有限公司\"}";
            // The client's GID is chosen by the test. Its bank line is sent with an empty LINKID,
            // and GetBankList then finds it by LINKID equal to that GID.
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", client, "data2", "{}", "body", "[{\"GID\":\"\",\"LINKID\":\"\",\"BANKNAME\":\"中国银行\",\"ACCOUNT\":\"6222\",\"CURRENCY\":\"RMB\"}]"));
            Assert.Contains("中国银行", job.Call("GetBankList", "condition", "LINKID='" + gid + "'", "isedit", "", "sort", ""));
            string bank = Convert.ToString(WebSession.Scalar("SELECT GID FROM info_client_bank WHERE LINKID = @p0", gid));
            Assert.Contains(Ok, job.Call("DeleteBank", "data", "{\"GID\":\"" + bank + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM info_client_bank WHERE LINKID = @p0", gid)));
            Assert.Contains(name + "有限公司", job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "SHORTNAME='" + name + "'"));
            // An empty condition with limit 100 must still include the seeded client in the
            // answer.
            Assert.Contains("\"SHORTNAME\": \"测试客户\"", job.Call("GetDataList", "start", "0", "limit", "100", "sort", "", "condition", ""));
            Assert.Contains(name, job.Call("GetData", "handle", "edit", "condition", "GID='" + gid + "'"));
            // Another GID with the same SHORTNAME and a changed full name must be refused as a
            // duplicate short name.
            Assert.Contains("客户简称重复", job.Call("Save", "opstatus", "add", "data", client.Replace(gid, Guid.NewGuid().ToString()).Replace("有限公司", "集团"), "data2", "{}", "body", "[]"));

            string contact = Guid.NewGuid().ToString();
            Assert.Contains(Ok, job.Call("SaveContact", "opstatus", "add", "data", "{\"GID\":\"" + contact + "\",\"LINKID\":\"" + gid + "\",\"SHOWNAME\":\"李四\",\"TEL\":\"021-1\"}"));
            Assert.Contains("李四", job.Call("GetContactDataList", "condition", "LINKID='" + gid + "'", "sort", ""));
            Assert.Contains(Ok, job.Call("DeleteContact", "data", "{\"GID\":\"" + contact + "\"}"));

            // BillWithFee makes the client used by a bill and a fee. From here, ISUSE must refuse
            // a rename and Delete must refuse with the client-already-used message.
            string fee, bsno = BillWithFee(job.Web, name, 10, out fee);
            Assert.Contains("不允许修改此客户简称", job.Call("ISUSE", "cust", name));
            Assert.Contains("此客户已被使用", job.Call("Delete", "data", "{\"GID\":\"" + gid + "\",\"SHORTNAME\":\"" + name + "\"}"));
            // The fee is removed first and the bill second, since a bill with fees is not deleted.
            // Only then does the client's Delete succeed.
            job.Web.Post("MvcShipping/MsChFee/Delete", new Dictionary<string, string> { { "bsno", bsno }, { "data", fee } });
            Assert.Contains(Ok, job.Web.Post("MvcShipping/MsOpOther/Delete", new Dictionary<string, string> { { "data", "{\"BSNO\":\"" + bsno + "\"}" } }));
            Assert.Contains(Ok, job.Call("Delete", "data", "{\"GID\":\"" + gid + "\",\"SHORTNAME\":\"" + name + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM info_client WHERE GID = @p0", gid)));
        }

        [Fact]
        public void SeaBookingIsNumberedSavedWithItsContainersListedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsSeaeOrder");
            string bsno = WebSession.Unique("SO", 30);
            // No booking number is sent. ORDNO is assigned on save and read back from
            // crm_seaeorder, while the container lines carry ORDNO "*".
            string saved = job.Call("Save", "opstatus", "add", "data", "{\"BSNO\":\"" + bsno + "\",\"MBLNO\":\"\",\"CUSTOMERNAME\":\"测试客户\",\"ETD\":\"2024-06-10\"}", "data2", "{\"VESSEL\":\"COSCO\"}",
                "body", "[{\"CTN_ID\":\"\",\"ORDNO\":\"*\",\"CTNALL\":\"40HQ\",\"CTNNUM\":2}]");
            Assert.Contains(Ok, saved);
            string ordno = Convert.ToString(WebSession.Scalar("SELECT ORDNO FROM crm_seaeorder WHERE BSNO = @p0", bsno));
            Assert.False(string.IsNullOrEmpty(ordno));
            Assert.Contains("40HQ", job.Call("GetBodyList", "condition", "ORDNO='" + ordno + "'"));
            Assert.Contains(bsno, List(job, "B.BSNO='" + bsno + "'"));
            Assert.Contains("COSCO", job.Call("GetData", "handle", "edit", "condition", "B.BSNO='" + bsno + "'"));
            // Delete needs both BSNO and ORDNO, and the booking's container rows in
            // crm_seaeorderctn must go with it.
            Assert.Contains(Ok, job.Call("Delete", "data", "{\"BSNO\":\"" + bsno + "\",\"ORDNO\":\"" + ordno + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM crm_seaeorderctn WHERE ORDNO = @p0", ordno)));
        }
    
        [Fact]
        public void ManifestIsSavedWithItsContainersListedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsOpSeaeEdi");
            string mfno = WebSession.Unique("MF", 30), ctn = Guid.NewGuid().ToString(), bsno = WebSession.Unique("SE", 30);
            // A sea export bill is saved first through MsOpSeae so that the manifest's BSNO points
            // at a bill. It is deleted at the end.
            Assert.Contains(Ok, job.Web.Post("MvcShipping/MsOpSeae/Save", new Dictionary<string, string> { { "opstatus", "add" },
                { "data", "{\"BSNO\":\"" + bsno + "\",\"CUSTNO\":\"\",\"MBLNO\":\"\",\"CUSTOMERNAME\":\"测试客户\",\"ETD\":\"2024-06-10\",\"ACCDATE\":\"2024-06\"}" },
                { "data2", "{\"VESSEL\":\"EVER\"}" }, { "data3", "{\"PKGS\":1}" }, { "body", "[{\"CTN_ID\":\"" + bsno + "\",\"BSNO\":\"*\",\"CTNALL\":\"40HQ\",\"CTNNUM\":1}]" } }));
            // The manifest's containers come in body with MFNO "*" and its cargo in cargobody,
            // empty here.
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"MFNO\":\"" + mfno + "\",\"BSNO\":\"" + bsno + "\",\"MBLNO\":\"M" + mfno + "\",\"ETD\":\"2024-06-10\"}", "data2", "{\"VESSEL\":\"EVER\"}",
                "body", "[{\"CTN_ID\":\"" + ctn + "\",\"MFNO\":\"*\",\"CTNALL\":\"40HQ\",\"CTNNUM\":1,\"KGS\":100,\"CBM\":10,\"GOODVALUE\":0,\"MARKS\":\"N/M\",\"DESCRIPTION\":\"TOYS\"}]", "cargobody", "[]"));
            Assert.Contains("M" + mfno, List(job, "MFNO='" + mfno + "'"));
            Assert.Contains("TOYS", job.Call("GetBodyList", "condition", "MFNO='" + mfno + "'"));
            Assert.Contains(Ok, job.Call("Delete", "data", "{\"MFNO\":\"" + mfno + "\"}"));
            // Deleting the manifest must also remove its containers in op_seae_edi_ctn.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_seae_edi_ctn WHERE MFNO = @p0", mfno)));
            Assert.Contains(Ok, job.Web.Post("MvcShipping/MsOpSeae/Delete", new Dictionary<string, string> { { "data", "{\"BSNO\":\"" + bsno + "\"}" } }));
        }

        [Fact]
        public void AirFreightPlanIsSavedWithItsRatesListedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsOpAirn_Freight");
            string name = WebSession.Unique("运价");
            // The plan's GID is empty so that one is assigned. Its rate lines in CargoBody have an
            // empty PLAN_GID, and CargoDelBody lists lines to drop, none here.
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"\",\"DESCRIPTION\":\"" + name + "\",\"CUSTOMERNAME\":\"测试客户\",\"STARTDATE\":\"2024-06-01\",\"ENDDATE\":\"2024-12-31\"}",
                "CargoBody", "[{\"GID\":\"" + Guid.NewGuid() + "\",\"PLAN_GID\":\"\",\"CARGO_NAME\":\"普货\",\"MINFEE\":\"300\",\"W_100\":\"12.5\"}]", "CargoDelBody", "[]"));
            // The assigned GID is found by the plan's description. List and GetBodyList below use
            // that GID.
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM OpAirn_FreightPLAN WHERE DESCRIPTION = @p0", name));
            Assert.Contains(gid, List(job, "DESCRIPTION='" + name + "'"));
            Assert.Contains("12.5", job.Call("GetBodyList", "start", "0", "limit", "20", "sort", "", "condition", "PLAN_GID='" + gid + "'"));
            // Delete also takes a USERID field, sent empty. The plan's rate lines in
            // OpAirn_Freight_Detail must be gone afterwards.
            Assert.Contains(Ok, job.Call("Delete", "data", "{\"GID\":\"" + gid + "\"}", "USERID", ""));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM OpAirn_Freight_Detail WHERE PLAN_GID = @p0", gid)));
        }

        [Fact]
        public void AirReceiptBatchIsSavedListedLoadedAndItsReceiptsKeepTheirHistory()
        {
            var job = new MvcJob("MvcShipping/MsOpAirn_RECEIPTWMS");
            string code = WebSession.Unique("R", 6);
            // A batch of receipt numbers 1 to 10 under FIRSTCODE. On add the two detail fields are
            // sent as empty strings, not as empty lists.
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"\",\"CUSTOMERNAME\":\"测试客户\",\"FIRSTCODE\":\"" + code + "\",\"STARTNO\":\"1\",\"ENDNO\":\"10\",\"RCOUNT\":\"10\"}", "DetailBody", "", "DetailDelBody", ""));
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM op_airn_RECEIPTWMS WHERE FIRSTCODE = @p0", code));
            Assert.Contains(gid, List(job, "FIRSTCODE='" + code + "'"));
            Assert.Contains(code, job.Call("GetData", "handle", "edit", "condition", "GID='" + gid + "'"));

            string receipt = Guid.NewGuid().ToString();
            // The edit adds one receipt whose BSNO "*" links it to the batch. GetBodyList then
            // finds it by BSNO equal to the batch GID.
            Assert.Contains(Ok, job.Call("Save", "opstatus", "edit", "data", "{\"GID\":\"" + gid + "\",\"CUSTOMERNAME\":\"测试客户\",\"FIRSTCODE\":\"" + code + "\",\"STARTNO\":\"1\",\"ENDNO\":\"10\",\"RCOUNT\":\"10\"}",
                "DetailBody", "[{\"GID\":\"" + receipt + "\",\"BSNO\":\"*\",\"CUSTOMERNAME\":\"测试客户\",\"FIRSTCODE\":\"" + code + "\",\"RECEIPTNO\":\"" + code + "0001\",\"RTYPE\":\"1\"}]", "DetailDelBody", "[]"));
            Assert.Contains(code + "0001", job.Call("GetBodyList", "start", "0", "limit", "20", "sort", "", "condition", "BSNO='" + gid + "'"));
            // The saved receipt gets exactly one history row in op_airn_RECEIPTDO, keyed by the
            // receipt's GID as R_GID.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_airn_RECEIPTDO WHERE R_GID = @p0", receipt)));
        }

        [Theory]
        [InlineData("MvcShipping/MsOpAirn_Main")]
        [InlineData("MvcShipping/WMSMain")]
        [InlineData("MvcShipping/WMSOUTMain")]
        public void FrameScreenOpensFromTheMenuWithItsEditForm(string screen)
        {
            // MvcJob already opens the Index from the menu. Each frame screen's Edit view must
            // also serve a form.
            var job = new MvcJob(screen);
            Assert.Contains("<form", job.Web.Get(screen + "/Edit"));
        }
    
        /// <summary>An other-business bill of the customer with one receivable fee, entered through their screens.</summary>
        static string BillWithFee(WebSession web, string customer, decimal amount, out string feeGid, string more = "")
        {
            string bsno = WebSession.Unique("OT", 30);
            feeGid = Guid.NewGuid().ToString();
            // The bill is saved first. Its fee is then posted to MsChFee/Save with the bill number
            // as bsno, and the fee's BsNo "*" stands for that bill.
            Assert.Contains(Ok, web.Post("MvcShipping/MsOpOther/Save", new Dictionary<string, string> { { "opstatus", "add" },
                { "data", "{\"BSNO\":\"" + bsno + "\",\"CUSTNO\":\"\",\"MBLNO\":\"\",\"OPLBNAME\":\"综合业务\",\"ETD\":\"2024-06-03\",\"BSDATE\":\"2024-06-01\",\"ACCDATE\":\"2024-06\",\"CUSTOMERNAME\":\"" + customer + "\"}" }, { "data2", "{}" } }));
            // Quantity is 1, so Amount equals UnitPrice. The more text goes in just before the
            // closing brace, so it must start with a comma, as in ",\"TaxRate\":6".
            string fee = "[{\"GId\":\"" + feeGid + "\",\"BsNo\":\"*\",\"FeeType\":1,\"FeeName\":\"代理费\",\"CustomerName\":\"" + customer + "\",\"Unit\":\"票\",\"UnitPrice\":" + amount + ",\"Quantity\":1,\"Amount\":" + amount + ",\"Currency\":\"RMB\",\"ExChangerate\":1,\"FeeStatus\":1,\"IsOpen\":\"0\",\"IsAdvancedpay\":\"0\"" + more + "}]";
            Assert.Contains(Ok, web.Post("MvcShipping/MsChFee/Save", new Dictionary<string, string> { { "bsno", bsno }, { "chfeebody", fee } }));
            // Returns the bill number. The fee's GID comes out through feeGid, and callers use it
            // to find or delete the fee.
            return bsno;
        }

        [Fact]
        public void ReconciliationTakesABillsFeesTotalsThemLocksAndIsDeletedReleasingThem()
        {
            var job = new MvcJob("MvcShipping/MsChDui");
            string cust = WebSession.Unique("对账客户"), fee;
            string bsno = BillWithFee(job.Web, cust, 800, out fee);
            // DUINO is sent empty and is assigned by the save. It is read back by customer and
            // must start with DZ.
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"DUINO\":\"\",\"CUSTNAME\":\"" + cust + "\",\"DUINAME\":\"六月对账\",\"DC\":\"收\"}"));
            string duino = Convert.ToString(WebSession.Scalar("SELECT DUINO FROM ch_dui WHERE CUSTNAME = @p0", cust));
            Assert.StartsWith("DZ", duino);

            Assert.Contains(bsno, job.Call("GetAddBillList", "start", "0", "limit", "20", "sort", "", "condition", "b.BSNO='" + bsno + "'", "duicondition", "", "isdebit", "0"));
            // With an empty data list, AddBill takes the fees matched by feesql, a filter on
            // F.BSNO. The fee's DEBITNO then holds the reconciliation number.
            Assert.Contains(Ok, job.Call("AddBill", "duino", duino, "duicust", cust, "data", "[]", "feesql", " F.BSNO='" + bsno + "'"));
            Assert.Equal(duino, Convert.ToString(WebSession.Scalar("SELECT DEBITNO FROM ch_fee WHERE GId = @p0", fee)));
            // The reconciliation's list totals its fees, and the one fee of 800 gives RMBDR 800.
            Assert.Contains("\"RMBDR\": 800", List(job, "DUINO='" + duino + "'"));
            Assert.Contains(bsno, job.Call("GetBillList", "condition", "d.DUINO='" + duino + "'", "sort", ""));
            Assert.Contains("代理费", job.Call("GetDetailList", "condition", "f.DUINO='" + duino + "'"));

            // Lock sets BILLSTATUS to 1. UnLock is called before printing and deleting, which
            // follow on an unlocked reconciliation.
            Assert.Contains("\"Success\": true", job.Call("Lock", "bill", duino));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT BILLSTATUS FROM ch_dui WHERE DUINO = @p0", duino)));
            Assert.Contains("\"Success\": true", job.Call("UnLock", "bill", duino));

            // the print's data: the statement that the print runs, with the fees no format column takes
            string print = System.Text.RegularExpressions.Regex.Match(job.Call("GetPrintStr", "data", "{\"DUINO\":\"" + duino + "\",\"DM_ID\":\"\",\"ISNOSTL\":\"A\"}"), "\"Data\": \"((?:[^\"\\\\]|\\\\.)*)\"").Groups[1].Value;
            // OTHERDRFEESTR joins fee name, currency and the amount with two decimals, so the fee
            // of 800 becomes 代理费:RMB800.00.
            Assert.Equal("代理费:RMB800.00", Convert.ToString(WebSession.Scalar("SELECT OTHERDRFEESTR FROM (" + System.Text.RegularExpressions.Regex.Unescape(print) + ") P")));

            Assert.Contains(Ok, job.Call("Delete", "duino", duino, "feesql", "BSNO='" + bsno + "'", "data", "{\"DUINO\":\"" + duino + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_dui WHERE DUINO = @p0", duino)));
            // Delete is given the same bill filter as feesql. Afterwards the fee no longer has
            // ISDEBIT 1, so it is free for another reconciliation.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee WHERE GId = @p0 AND ISDEBIT = 1", fee)));
        }
    
        [Fact]
        public void ReconciliationsPrintWithoutTaxShowsTheFeesAmountsWithoutTax()
        {
            var job = new MvcJob("MvcShipping/MsChDui");
            string cust = WebSession.Unique("未税客户"), fee;
            // A fee of 848 at a tax rate of 6 with a no-tax amount of 800, since 800 × 1.06 = 848.
            string bsno = BillWithFee(job.Web, cust, 848, out fee, ",\"TaxRate\":6,\"NoTaxAmount\":800");
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"DUINO\":\"\",\"CUSTNAME\":\"" + cust + "\",\"DUINAME\":\"未税对账\",\"DC\":\"收\"}"));
            string duino = Convert.ToString(WebSession.Scalar("SELECT DUINO FROM ch_dui WHERE CUSTNAME = @p0", cust));
            Assert.Contains(Ok, job.Call("AddBill", "duino", duino, "duicust", cust, "data", "[]", "feesql", " F.BSNO='" + bsno + "'"));

            // print posts GetNoTaxPrintStr with the given ISNOSTL, takes the escaped Data string
            // and returns the unescaped SQL statement.
            Func<string, string> print = isnostl => System.Text.RegularExpressions.Regex.Unescape(System.Text.RegularExpressions.Regex.Match(
                job.Call("GetNoTaxPrintStr", "data", "{\"DUINO\":\"" + duino + "\",\"DM_ID\":\"\",\"ISNOSTL\":\"" + isnostl + "\"}"), "\"Data\": \"((?:[^\"\\\\]|\\\\.)*)\"").Groups[1].Value);
            // With ISNOSTL A the no-tax print shows the amount without tax. That is 800 in the fee
            // string and in RMBDR, and an empty payable fee string.
            Assert.Equal("代理费:RMB800.00", Convert.ToString(WebSession.Scalar("SELECT OTHERDRFEESTR FROM (" + print("A") + ") P")));
            Assert.Equal(800m, Convert.ToDecimal(WebSession.Scalar("SELECT RMBDR FROM (" + print("A") + ") P")));
            Assert.Equal("", Convert.ToString(WebSession.Scalar("SELECT OTHERCRFEESTR FROM (" + print("A") + ") P")));
            // ISNOSTL B takes the fee's full 848 instead of the no-tax 800.
            Assert.Equal("代理费:RMB848.00", Convert.ToString(WebSession.Scalar("SELECT OTHERDRFEESTR FROM (" + print("B") + ") P")));   // what is left to settle
        }

        [Fact]
        public void BranchBookingIsNumberedSavedWithItsContainersAndArrivalNoticeListedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsOpSubSeaOrder");
            string bsno = WebSession.Unique("SB", 30);
            // BILLTYPE 1 and ortype 0. The fee, feecarrier and body lists must all be present,
            // even when empty.
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"BSNO\":\"" + bsno + "\",\"MBLNO\":\"\",\"CUSTOMERNAME\":\"测试客户\",\"BILLTYPE\":1,\"ETD\":\"2024-06-10\"}", "data2", "{\"VESSEL\":\"MSC\"}",
                "body", "[{\"CTN_ID\":\"\",\"BSNO\":\"*\",\"CTNALL\":\"20GP\",\"CTNNUM\":3}]", "fee", "[]", "feecarrier", "[]", "ortype", "0"));
            string ordno = Convert.ToString(WebSession.Scalar("SELECT ORDNO FROM op_sub_seaorder WHERE BSNO = @p0", bsno));
            // ORDNO is assigned on save and starts with SB.
            Assert.StartsWith("SB", ordno);
            // GetDataList must be given the same billtype and ortype as the save to list the
            // booking.
            Assert.Contains(bsno, job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "BSNO='" + bsno + "'", "billtype", "1", "ortype", "0"));
            Assert.Contains("20GP", job.Call("GetBodyList", "condition", "BSNO='" + bsno + "'"));

            string arrival = "{\"GID\":\"*\",\"ORDNO\":\"" + ordno + "\",\"REFNO\":\"" + ordno + "\",\"MBLNO\":\"M" + ordno + "\",\"ETA\":\"2024-07-01\",\"MARKS\":\"N/M\"}";
            // The arrival's one fee is 2 × 1000 JPY = 2000. ORDNO "*" ties the fee to the arrival
            // being saved.
            Assert.Contains(Ok, job.Call("SaveArrival", "opstatus", "add", "data", arrival,
                "fee", "[{\"FEEID\":\"\",\"ORDNO\":\"*\",\"FeeName\":\"THC\",\"Unit\":\"票\",\"UnitPrice\":1000,\"Quantity\":2,\"AmountJpy\":2000,\"AmountUsd\":15,\"Currency\":\"JPY\",\"EXCHANGERATE\":1,\"SORT\":1}]"));
            // The arrival's AMOUNTJPY is 2000, the same as its one fee.
            Assert.Equal(2000m, Convert.ToDecimal(WebSession.Scalar("SELECT AMOUNTJPY FROM op_sub_seaorder_arrival WHERE ORDNO = @p0", ordno)));
            Assert.Contains("THC", job.Call("GetArrivalFeeList", "condition", "ORDNO='" + ordno + "'"));
            string arrivalGid = Convert.ToString(WebSession.Scalar("SELECT GID FROM op_sub_seaorder_arrival WHERE ORDNO = @p0", ordno));
            // The arrival is deleted before the booking. Its GID is read from
            // op_sub_seaorder_arrival by ORDNO.
            Assert.Contains(Ok, job.Call("DeleteArrival", "data", "{\"GID\":\"" + arrivalGid + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_sub_seaorder_arrival WHERE ORDNO = @p0", ordno)));
            Assert.Contains(Ok, job.Call("Delete", "data", "{\"BSNO\":\"" + bsno + "\",\"ORDNO\":\"" + ordno + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_sub_seaorder WHERE BSNO = @p0", bsno)));
        }
    
        [Fact]
        public void BulkTruckDetailsAndCorrectionsCountInTheStationStockOnceAuditedAndSetTheOverWeight()
        {
            var job = new MvcJob("MvcShipping/MsOpBulk");
            string bsno = WebSession.Unique("BK", 30), station = WebSession.Unique("站");
            // The bill is planned at KGS 50 and PKGS 2. The truck lines below are weighed against
            // that plan.
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"BSNO\":\"" + bsno + "\",\"CUSTNO\":\"\",\"MBLNO\":\"\",\"ETD\":\"2024-06-03\",\"ACCDATE\":\"2024-06\",\"CUSTOMERNAME\":\"测试客户\",\"KGS\":50,\"PKGS\":2}", "data2", "{}"));
            // One truck line of 60 kg is saved on the bill. OVERKGS then becomes 60 − 50 = 10.
            Assert.Contains(Ok, job.Call("SaveDetail", "bsno", bsno, "body", "[{\"BSNO\":\"*\",\"SerialNo\":1,\"ISTRAIN\":false,\"TRUCKNO\":\"沪A001\",\"EXPDATE\":\"\\\"2024-06-05T00:00:00\",\"STATIONNO\":\"" + station + "\",\"PKGS\":2,\"KGS\":60}]"));
            Assert.Equal(10m, Convert.ToDecimal(WebSession.Scalar("SELECT OVERKGS FROM op_bulk WHERE BSNO = @p0", bsno)));
            Assert.Contains("沪A001", job.Call("GetBodyList", "condition", "BSNO='" + bsno + "'"));
            // The line is not audited yet, so the station's stock must not list the new station.
            Assert.DoesNotContain(station, job.Call("GetStationKcList", "condition", "STATIONNO='" + station + "'"));

            // Auditing the bill's truck lines counts them into the station stock. The station
            // shows 60 kg and lists the bill in its detail.
            Assert.Contains(Ok, job.Call("AuditDetail", "bsno", bsno, "audit", "true"));
            Assert.Contains("\"KGS\": 60", job.Call("GetStationKc", "condition", "STATIONNO='" + station + "'"));
            Assert.Contains(bsno, job.Call("GetStationKcDetail", "condition", "STATIONNO='" + station + "'", "sort", ""));

            string fix = Guid.NewGuid().ToString();
            // A correction of −5 kg brings the station's stock to 55. Deleting it, with its GID
            // sent as BSNO, brings the stock back to 60.
            Assert.Contains(Ok, job.Call("SaveKcModify", "opstatus", "add", "data", "{\"GID\":\"" + fix + "\",\"STATIONNO\":\"" + station + "\",\"BSDATE\":\"2024-06-06\",\"PKGS\":0,\"KGS\":-5,\"REMARK\":\"盘亏\"}"));
            Assert.Contains("\"KGS\": 55", job.Call("GetStationKc", "condition", "STATIONNO='" + station + "'"));
            Assert.Contains(Ok, job.Call("DeleteKcModify", "data", "{\"BSNO\":\"" + fix + "\",\"STATIONNO\":\"" + station + "\"}"));
            Assert.Contains("\"KGS\": 60", job.Call("GetStationKc", "condition", "STATIONNO='" + station + "'"));
        }
    
        [Fact]
        public void DocumentsHandedOverOnABillAreListedInTheReportAndDeleted()
        {
            var web = WebSession.Admin();
            string fee, cust = WebSession.Unique("单证客户"), bsno = BillWithFee(web, cust, 100, out fee), no = WebSession.Unique("RC");
            // OpReceiptbody rows use BSNO "*" for the bill named in the BSNO field. RECEIPTNO is
            // the key the test looks the document up by.
            Assert.Contains(Ok, web.Post("MvcShipping/MsOpReceipt/Save", new Dictionary<string, string> { { "BSNO", bsno },
                { "OpReceiptbody", "[{\"GID\":\"\",\"BSNO\":\"*\",\"RECEIPTNO\":\"" + no + "\",\"RECEIPTTYPE\":\"提单\",\"SEND_MAN\":\"张三\",\"TRANCER\":\"顺丰\",\"TRANCNO\":\"SF1\",\"ISREPEAT\":false,\"ISRECEIVE\":false}]" } }));
            // The bill's documents are found by billno and optype op_other, the table
            // BillWithFee's bills are saved in.
            Assert.Contains(no, web.Post("MvcShipping/MsOpReceipt/GetDataList", new Dictionary<string, string> { { "billno", bsno }, { "optype", "op_other" } }));
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM op_receipt WHERE RECEIPTNO = @p0", no));

            // The report is opened from the menu in a second session through Screen. It filters on
            // the document number.
            var report = Screen("MvcShipping/RptOpReceipt/RptOpReceiptIndex");
            string rows = report.Post("MvcShipping/RptOpReceipt/GetDataList", new Dictionary<string, string> { { "start", "0" }, { "limit", "20" }, { "sort", "" }, { "condition", "RECEIPTNO='" + no + "'" } });
            Assert.Contains(cust, rows);
            // The report rows must carry the customer and a CREATEUSER_NAME column.
            Assert.Contains("\"CREATEUSER_NAME\"", rows);
            // Delete takes the document's GID as data, not as JSON.
            Assert.Contains(Ok, web.Post("MvcShipping/MsOpReceipt/Delete", new Dictionary<string, string> { { "BSNO", bsno }, { "data", gid } }));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_receipt WHERE RECEIPTNO = @p0", no)));
        }
    
        [Fact]
        public void BillProfitIsSummedFromItsFeesByCustomerAndInTotal()
        {
            var web = WebSession.Admin();
            string fee, cust = WebSession.Unique("利润客户"), bsno = BillWithFee(web, cust, 1200, out fee);
            // GetGainData groups the bill's fees by customer and adds a 合计 row. With one fee of
            // 1200 and no other, both rows give RMB profit 1200.
            string gain = web.Post("MvcShipping/MsChFee/GetGainData", new Dictionary<string, string> { { "bsno", bsno } });
            Assert.Contains("\"CUSTOMERNAME\": \"" + cust + "\"", gain);
            Assert.Contains("\"CUSTOMERNAME\": \"合计\"", gain);
            Assert.Contains("\"RMBPROFIT\": 1200", gain);
            Assert.Contains("1200", web.Post("MvcShipping/MsChFee/GetOPGainList", new Dictionary<string, string> { { "bsno", bsno } }));
        }
    
        [Fact]
        public void ShipperIsAddedOnTheClientScreenPickedOnASeaBillAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsInfoClient");
            string id = Guid.NewGuid().ToString(), code = WebSession.Unique("SH");
            // SHIPPERDETAIL carries an escaped newline between its two lines. SHIPPERTYPE is sent
            // as a number.
            Assert.Contains(Ok, job.Call("SaveShipper", "opstatus", "add", "data", "{\"SHIPPERID\":\"" + id + "\",\"CODENAME\":\"" + code + "\",\"SHORTNAME\":\"ACME\",\"SHIPPERDETAIL\":\"ACME LTD\\nSHANGHAI\",\"SHIPPERTYPE\":1}"));
            Assert.Contains("ACME LTD", job.Call("GetShipperDataList", "condition", "SHIPPERID='" + id + "'"));
            // The sea bill screen's shipper picker shows CodeAndName as the code and the short
            // name joined by a hyphen.
            Assert.Contains("\"CodeAndName\": \"" + code + "-ACME\"", job.Web.Post("MvcShipping/MsOpSeae/GetShipperList", new Dictionary<string, string> { { "condition", "CODENAME='" + code + "'" } }));
            Assert.Contains(Ok, job.Call("DeleteShipper", "data", "{\"SHIPPERID\":\"" + id + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM info_shipper WHERE SHIPPERID = @p0", id)));
        }
    
        [Fact]
        public void BaseInfoListsTheUsersModuleTreeCustomersAndUsers()
        {
            var job = new MvcJob("MvcShipping/MsBaseInfo");
            // The parent module id is passed as it stands. The tree under it must hold the air
            // import Index but not the sea export one.
            string tree = job.Call("GetProParentModuTreeList", "PARENTID", "G0000000-0000-0000-0036-000000000000");
            Assert.Contains("~/MvcShipping/MsOpAiri/Index", tree);
            Assert.DoesNotContain("~/MvcShipping/MsOpSeae/Index", tree);
            Assert.Contains("\"DESCRIPTION\": \"业务操作\"", job.Call("GetProModuTreeList", "condition", ""));
            Assert.Contains("测试客户", job.Call("GetCustomerRefList", "condition", ""));
            // This answer is matched with no space after the colon, unlike the other JSON checks
            // in this class.
            Assert.Contains("\"DEPTNAME\":\"操作部\"", job.Call("GetUserBaseList", "condition", ""));
        }
    
        [Fact]
        public void TruckLetterOfABillIsSavedListedLoadedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsOpLetter");
            string bsno = WebSession.Unique("LT", 30);
            // SaveTruck takes the letter head (data) and the truck particulars (body), both JSON
            // objects with an empty LE_ID.
            string saved = job.Call("SaveTruck", "opstatus", "add", "data", "{\"LE_ID\":\"\",\"BSNO\":\"" + bsno + "\"}",
                "body", "{\"LE_ID\":\"\",\"BSNO\":\"" + bsno + "\",\"TRUCK\":\"顺达车队\",\"TRUCKFEE\":\"\"}");
            Assert.Contains(Ok, saved);
            string id = Convert.ToString(WebSession.Scalar("SELECT LE_ID FROM op_letter WHERE BSNO = @p0", bsno));
            // The list shows the letter name 派车通知 although the save sent no name, so the truck
            // save sets it.
            Assert.Contains("派车通知", job.Call("GetListData", "start", "0", "limit", "20", "sort", "", "condition", "BSNO='" + bsno + "'"));
            Assert.Contains("顺达车队", job.Call("GetTruckData", "condition", "LE_ID='" + id + "'"));
            Assert.Contains(Ok, job.Call("Delete", "data", "{\"LE_ID\":\"" + id + "\",\"BSNO\":\"" + bsno + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_letter WHERE BSNO = @p0", bsno)));
        }
    
        [Fact]
        public void FeeScreensFindTheirBillsOfEveryKindWithTheirFees()
        {
            var web = WebSession.Admin();
            string fee, cust = WebSession.Unique("费用客户"), other = BillWithFee(web, cust, 300, out fee);
            // MsOpBill lists the bill with its kind, op_other, in OPLB.
            string bills = web.Post("MvcShipping/MsOpBill/GetBLListData", new Dictionary<string, string> { { "start", "0" }, { "limit", "20" }, { "sort", "" }, { "condition", "BSNO='" + other + "'" } });
            Assert.Contains("\"OPLB\": \"op_other\"", bills);
            Assert.Contains(cust, web.Post("MvcShipping/MsOpBill/GetBLData", new Dictionary<string, string> { { "condition", "BSNO='" + other + "'" } }));

            string sea = WebSession.Unique("SE", 30), import = WebSession.Unique("SI", 30);
            // A sea export bill and a sea import bill are saved for the same customer. Each fee
            // screen must then find the bill of its own kind by CUSTOMERNAME.
            Assert.Contains(Ok, web.Post("MvcShipping/MsOpSeae/Save", new Dictionary<string, string> { { "opstatus", "add" },
                { "data", "{\"BSNO\":\"" + sea + "\",\"CUSTNO\":\"\",\"MBLNO\":\"\",\"CUSTOMERNAME\":\"" + cust + "\",\"ETD\":\"2024-06-10\",\"ACCDATE\":\"2024-06\"}" }, { "data2", "{\"VESSEL\":\"COSCO\"}" }, { "data3", "{\"PKGS\":1}" }, { "body", "[]" } }));
            Assert.Contains(Ok, web.Post("MvcShipping/MsOpZenmerio/Save", new Dictionary<string, string> { { "opstatus", "add" },
                { "data", "{\"BSNO\":\"" + import + "\",\"CUSTNO\":\"\",\"MBLNO\":\"\",\"HBLNO\":\"\",\"ETD\":\"2024-06-20\",\"ETA\":\"2024-07-01\",\"BSDATE\":\"2024-06-18\",\"ACCDATE\":\"2024-07\",\"INPUTBY\":\"\",\"CUSTOMERNAME\":\"" + cust + "\"}" }, { "data2", "{\"VESSEL\":\"EVER\"}" }, { "data3", "{\"PKGS\":1}" }, { "body", "[]" } }));
            Assert.Contains(sea, web.Post("MvcShipping/MsSeaeFee/GetBLListData", new Dictionary<string, string> { { "start", "0" }, { "limit", "20" }, { "sort", "" }, { "condition", "CUSTOMERNAME='" + cust + "'" } }));
            Assert.Contains(import, web.Post("MvcShipping/MsZenmerioFee/GetBLListData", new Dictionary<string, string> { { "start", "0" }, { "limit", "20" }, { "sort", "" }, { "condition", "CUSTOMERNAME='" + cust + "'" } }));
            Assert.Contains(cust, web.Post("MvcShipping/MsZenmerioFee/GetBLData", new Dictionary<string, string> { { "condition", "BSNO='" + import + "'" } }));
        }
    
        [Fact]
        public void BillWithFeesIsNotDeletedUntilItsFeesAre()
        {
            var job = new MvcJob("MvcShipping/MsOpOther");
            string fee, bsno = BillWithFee(job.Web, "测试客户", 50, out fee);
            // While the fee exists, the bill's Delete is refused with the 存在费用 message.
            Assert.Contains("存在费用", job.Call("Delete", "data", "{\"BSNO\":\"" + bsno + "\"}"));
            // MsChFee/Delete answers 删除成功 rather than the Success flag.
            Assert.Contains("删除成功", job.Web.Post("MvcShipping/MsChFee/Delete", new Dictionary<string, string> { { "bsno", bsno }, { "data", fee } }));
            Assert.Contains(Ok, job.Call("Delete", "data", "{\"BSNO\":\"" + bsno + "\"}"));
        }
    
        [Fact]
        public void ImportWarehouseLedgerListsAReceiptEnteredOnTheWarehouseScreen()
        {
            var job = new MvcJob("MvcShipping/WMSImportDetail");
            string blno = WebSession.Unique("BLI");
            // The receipt is saved through the WMS screen with its four grid lists empty. Its BLNO
            // is what the ledger is searched by.
            Assert.Contains(Ok, job.Web.Post("MvcShipping/WMS/Save", new Dictionary<string, string> { { "opstatus", "add" },
                { "data", "{\"GID\":\"\",\"WMSDATE\":\"2024-06-01\",\"CUSTOMERNAME\":\"测试客户\",\"GOODSNAME\":\"电解铜\",\"GOODSRKSL\":10,\"GOODSSTOCK\":10,\"ASSOCIATEDNO\":\"\",\"BLNO\":\"" + blno + "\"}" },
                { "WMSINBody", "[]" }, { "WMSINBodyDel", "[]" }, { "WMSRATEBody", "[]" }, { "WMSRATEBodyDel", "[]" } }));
            // The ledger is filtered on its view alias v.BLNO. It must find one row, with the
            // quantity given to four decimals as a string.
            string rows = job.Call("GetDataList_Import", "start", "0", "limit", "20", "sort", "", "condition", "v.BLNO='" + blno + "'");
            Assert.Contains("\"total\": 1", rows);
            Assert.Contains("电解铜", rows);
            Assert.Contains("\"GOODSRKSL\": \"10.0000\"", rows);
        }
    
        [Fact]
        public void ReconciliationTakesSingleFeesListsTheirBillAndGivesThemBack()
        {
            var job = new MvcJob("MvcShipping/MsChDui");
            string cust = WebSession.Unique("明细客户"), fee;
            string bsno = BillWithFee(job.Web, cust, 450, out fee);
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"DUINO\":\"\",\"CUSTNAME\":\"" + cust + "\",\"DUINAME\":\"明细\",\"DC\":\"收\"}"));
            string duino = Convert.ToString(WebSession.Scalar("SELECT DUINO FROM ch_dui WHERE CUSTNAME = @p0", cust));

            // isdebit 否 lists fees not yet in a reconciliation, and the bill's fee must be among
            // them.
            Assert.Contains("代理费", job.Call("GetFeeDetailList", "condition", "f.BSNO='" + bsno + "'", "isdebit", "否"));
            // AddDetail takes fees one by one by CH_ID with their bill, and the bill gets one
            // ch_dui_bill row.
            Assert.Contains(Ok, job.Call("AddDetail", "duino", duino, "data", "[{\"BSNO\":\"" + bsno + "\",\"CH_ID\":\"" + fee + "\"}]", "isdebit", "否"));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_dui_bill WHERE DUINO = @p0 AND BSNO = @p1", duino, bsno)));
            Assert.Contains("\"RMBDR\": 450", job.Call("GetBillList", "condition", "d.DUINO='" + duino + "'", "sort", ""));

            // DelDetail gets a fee filter and a reconciliation filter. Afterwards v_dui_fee shows
            // nothing for the reconciliation.
            Assert.Contains(Ok, job.Call("DelDetail", "feesql", "GId='" + fee + "'", "duisql", "CH_ID='" + fee + "'"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM v_dui_fee WHERE DUINO = @p0", duino)));
        }
    
        [Fact]
        public void SeaBookingIsSubmittedAndAuditedIntoASeaExportBillWithItsContainers()
        {
            var job = new MvcJob("MvcShipping/MsSeaeOrder");
            string bsno = WebSession.Unique("SO", 30);
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"BSNO\":\"" + bsno + "\",\"MBLNO\":\"\",\"CUSTOMERNAME\":\"测试客户\",\"ETD\":\"2024-06-10\"}", "data2", "{\"VESSEL\":\"COSCO\"}",
                "body", "[{\"CTN_ID\":\"\",\"ORDNO\":\"*\",\"CTNALL\":\"40HQ\",\"CTNNUM\":2}]"));
            string ordno = Convert.ToString(WebSession.Scalar("SELECT ORDNO FROM crm_seaeorder WHERE BSNO = @p0", bsno));
            string booking = "{\"BSNO\":\"" + bsno + "\",\"ORDNO\":\"" + ordno + "\",\"CUSTOMERNAME\":\"测试客户\",\"VESSEL\":\"COSCO\",\"ETD\":\"2024-06-10\"}";

            // SubmitAudit sets ORSTATUS to 1 and puts the booking on the audit list.
            Assert.Contains(Ok, job.Call("SubmitAudit", "data", booking));
            Assert.Equal("1", Convert.ToString(WebSession.Scalar("SELECT ORSTATUS FROM crm_seaeorder WHERE BSNO = @p0", bsno)));
            Assert.Contains(bsno, job.Call("GetAuditDataList", "start", "0", "limit", "20", "sort", "", "condition", "B.BSNO='" + bsno + "'"));

            // AuditOrder takes the accounting month, the operator and the service names. It sets
            // ORSTATUS back to 0 and makes the sea export bill with the booking's vessel and
            // containers, 2 × 40HQ summed to 2.
            Assert.Contains(Ok, job.Call("AuditOrder", "data", booking, "accdate", "2024-06", "op", "管理员", "custservice", "管理员"));
            Assert.Equal("0", Convert.ToString(WebSession.Scalar("SELECT ORSTATUS FROM crm_seaeorder WHERE BSNO = @p0", bsno)));
            Assert.Equal("COSCO", Convert.ToString(WebSession.Scalar("SELECT VESSEL FROM op_seae WHERE BSNO = @p0", bsno)));
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT SUM(CTNNUM) FROM op_ctn WHERE BSNO = @p0", bsno)));
        }
    
        [Fact]
        public void RailwayStationIsAddedListedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsOpRailway");
            string gid = Guid.NewGuid().ToString(), code = WebSession.Unique("R", 8);
            Assert.Contains(Ok, job.Call("SavePort", "opstatus", "add", "data", "{\"GID\":\"" + gid + "\",\"PORTID\":\"" + code + "\",\"PORTENAME\":\"ALASHANKOU\",\"PORTCNAME\":\"阿拉山口\",\"ISBORDERPORT\":true}"));
            Assert.Contains("阿拉山口", job.Call("GetPortList", "condition", "PORTID='" + code + "'", "sort", "", "isall", "true"));
            // DeletePort takes the bare GID, not a JSON object.
            Assert.Contains(Ok, job.Call("DeletePort", "data", gid));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM code_railwayport WHERE GID = @p0", gid)));
        }
    
        [Fact]
        public void AirImportHouseBillsAreAddedUnderTheMasterRefusedTwiceAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsOpAiri");
            string master = WebSession.Unique("AI", 30), fen = WebSession.Unique("AF", 30), hbl = WebSession.Unique("HB");
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"BSNO\":\"" + master + "\",\"CUSTNO\":\"\",\"MBLNO\":\"\",\"HBLNO\":\"\",\"ETA\":\"2024-06-03\",\"ACCDATE\":\"2024-06\",\"CUSTOMERNAME\":\"测试客户\"}", "data2", "{\"PKGS\":5}"));
            // MASTERNO "*" ties the house bill to the master named in bsno. The house bill has its
            // own BSNO and HBLNO.
            string house = "[{\"BSNO\":\"" + fen + "\",\"MASTERNO\":\"*\",\"CUSTNO\":\"" + fen + "\",\"HBLNO\":\"" + hbl + "\",\"ETA\":\"2024-06-03\",\"ACCDATE\":\"2024-06\",\"CUSTOMERNAME\":\"测试客户\",\"BLTYPE\":\"空运分票\"}]";
            Assert.Contains(Ok, job.Call("SaveFen", "bsno", master, "fenbody", house));
            // The condition leaves out the master itself, whose BSNO equals its MASTERNO.
            Assert.Contains(hbl, job.Call("GetFenList", "start", "0", "limit", "20", "sort", "", "condition", "B.MASTERNO='" + master + "' AND B.BSNO<>B.MASTERNO"));
            // The same HBLNO under a new BSNO must be refused as a duplicate house bill number.
            Assert.Contains("分提单号重复", job.Call("SaveFen", "bsno", master, "fenbody", house.Replace(fen, fen + "X")));
            Assert.Contains(Ok, job.Call("DeleteFen", "fenbody", "[{\"BSNO\":\"" + fen + "\"}]"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_airi WHERE BSNO = @p0", fen)));
            Assert.Contains(Ok, job.Call("Delete", "data", "{\"BSNO\":\"" + master + "\"}"));
        }
    
        [Fact]
        public void BranchBookingIsSubmittedAndTurnedIntoASeaExportBill()
        {
            var job = new MvcJob("MvcShipping/MsOpSubSeaOrder");
            string bsno = WebSession.Unique("SB", 30);
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"BSNO\":\"" + bsno + "\",\"MBLNO\":\"\",\"CUSTOMERNAME\":\"测试客户\",\"BILLTYPE\":1,\"ETD\":\"2024-06-10\"}", "data2", "{\"VESSEL\":\"MSC\"}",
                "body", "[]", "fee", "[]", "feecarrier", "[]", "ortype", "0"));
            string ordno = Convert.ToString(WebSession.Scalar("SELECT ORDNO FROM op_sub_seaorder WHERE BSNO = @p0", bsno));
            string booking = "{\"BSNO\":\"" + bsno + "\",\"ORDNO\":\"" + ordno + "\",\"BILLTYPE\":1,\"CUSTOMERNAME\":\"测试客户\",\"VESSEL\":\"MSC\",\"ETD\":\"2024-06-10\"}";
            Assert.Contains(Ok, job.Call("SubmitAudit", "data", booking));
            Assert.Contains(bsno, job.Call("GetAuditDataList", "start", "0", "limit", "20", "sort", "", "condition", "BSNO='" + bsno + "'", "billtype", "1"));
            // AddSeae takes a list of bookings and the month chosen on the audit screen. It turns
            // each booking into a sea export bill and sets ORSTATUS back to 0.
            Assert.Contains(Ok, job.Call("AddSeae", "data", "[" + booking + "]", "accdate", "2024-06", "op", "管理员", "custservice", "管理员"));
            Assert.Equal("0", Convert.ToString(WebSession.Scalar("SELECT ORSTATUS FROM op_sub_seaorder WHERE BSNO = @p0", bsno)));
            Assert.Equal("MSC", Convert.ToString(WebSession.Scalar("SELECT VESSEL FROM op_seae WHERE BSNO = @p0", bsno)));
            Assert.Equal("2024-06", Convert.ToString(WebSession.Scalar("SELECT ACCDATE FROM op_seae WHERE BSNO = @p0", bsno)));   // the month chosen on the audit screen
        }
    
        [Theory]
        [InlineData("SaveYard", "GetYardData", "入货通知")]
        [InlineData("SaveSur", "GetSurData", "电放保函")]
        [InlineData("SaveChange", "GetChangeData", "更改通知")]
        public void LetterOfABillIsSavedWithItsParticularsAndLoaded(string save, string load, string letter)
        {
            var job = new MvcJob("MvcShipping/MsOpLetter");
            string bsno = WebSession.Unique("LT", 30), remark = WebSession.Unique("备注");
            // Each letter kind is saved with a REMARK. GetData must show the letter's name, which
            // the save action gives.
            Assert.Contains(Ok, job.Call(save, "opstatus", "add", "data", "{\"LE_ID\":\"\",\"BSNO\":\"" + bsno + "\"}", "body", "{\"LE_ID\":\"\",\"BSNO\":\"" + bsno + "\",\"REMARK\":\"" + remark + "\"}"));
            string id = Convert.ToString(WebSession.Scalar("SELECT LE_ID FROM op_letter WHERE BSNO = @p0", bsno));
            Assert.Contains(letter, job.Call("GetData", "condition", "LE_ID='" + id + "'"));
            Assert.Contains(remark, job.Call(load, "condition", "LE_ID='" + id + "'"));
        }
    
        [Fact]
        public void RailwayWaybillIsSavedWithItsTrainsListedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsOpRailway");
            string bsno = WebSession.Unique("RW", 30), train = WebSession.Unique("X", 8);
            // BillSave takes the waybill head with an empty AS_ID, its train lines with BSNO "*",
            // and road lines, none here.
            Assert.Contains(Ok, job.Call("BillSave", "opstatus", "add", "data", "{\"AS_ID\":\"\",\"BSNO\":\"" + bsno + "\"}",
                "body", "[{\"GID\":\"\",\"BSNO\":\"*\",\"SORTNO\":1,\"TRAINNO\":\"" + train + "\",\"KGS\":10,\"SHAFTNUM\":4,\"TRAINKGS\":20,\"AFTERKGS\":0,\"AFTERPKGS\":0}]", "bodyroad", "[]"));
            string id = Convert.ToString(WebSession.Scalar("SELECT AS_ID FROM op_railway_bill WHERE BSNO = @p0", bsno));
            Assert.Contains(id, job.Call("GetBillList", "start", "0", "limit", "20", "sort", "", "condition", "BSNO='" + bsno + "'"));
            // Train lines are keyed by the waybill's AS_ID in their BSNO field, not by the bill
            // number.
            Assert.Contains(train, job.Call("GetBodyTrainList", "condition", "BSNO='" + id + "'"));
            Assert.Contains(Ok, job.Call("BillDelete", "data", "{\"AS_ID\":\"" + id + "\",\"BSNO\":\"" + bsno + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_railway_bill WHERE AS_ID = @p0", id)));
        }
    
        [Fact]
        public void StorageSettlementChargesTheLotsStockAtItsRateForThePeriodAndIsDeleted()
        {
            var web = Screen("MvcShipping/RptWms/RptWmsSettlementListIndex");
            // Pairs name and value into a form the way MvcJob.Call does, and posts to a RptWms
            // action in the report's session.
            Func<string, string[], string> call = (action, fields) =>
            {
                var form = new Dictionary<string, string>();
                for (int i = 0; i + 1 < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
                return web.Post("MvcShipping/RptWms/" + action, form);
            };
            string lot = Guid.NewGuid().ToString(), wmsno = WebSession.Unique("RK"), bl = WebSession.Unique("BL"), customer = WebSession.Unique("G仓", 8);
            // a lot of 1000 kg taken in on May 1st, charged 0.5 a kg a day in tiers of 30 days
            WebSession.Execute("INSERT INTO wms (GID, WMSNO, WMSDATE, STARTBILLINGDATE, CUSTOMERNAME, BLNO, GOODSNAME, CHARGEUNIT, ISDELETE, GOODSRKSL, GOODSPACK, GOODSPACKACTUAL, GOODSRKSLACTUAL, CORPID) "
                + "VALUES (@p0, @p1, '2026-05-01', '2026-05-01', @p2, @p3, N'冻肉', 'KGS', 0, 1000, 5, 5, 1000, 'C0000000-0000-0000-0000-000000000001')", lot, wmsno, customer, bl);
            // ADDPRICE 0 and CAPPRICE 0 keep the price flat, so the period's charge is a plain
            // product. ENDBILLINGDATE falls after the settled period.
            WebSession.Execute("INSERT INTO wms_rate (GID, BSNO, FEETYPE, FEEGRADE, FEESCALE, FEEPRICE, ADDPRICE, CAPPRICE, FEEUNIT, ENDBILLINGDATE) VALUES (@p0, @p1, 1, 1, 30, 0.5, 0, 0, N'天', '2026-12-31')", Guid.NewGuid().ToString(), lot);

            // The lot must be listed for a one-month billing period. The other three conditions
            // are sent empty.
            string bls = call("GetBLListData", new[] { "start", "0", "limit", "20", "sort", "", "condition", "WMSNO='" + wmsno + "'", "condition2", "", "condition3", "", "condition4", "",
                "strSTARTBILLINGDATE", "2026-05-01", "strENDBILLINGDATE", "2026-05-31" });
            Assert.Contains("\"totalCount\": 1", bls);
            Assert.Contains("\"BLNO\": \"" + bl + "\"", bls);
            // The condition is written as a clause starting with " and ". The data gives the
            // remark and the period settled.
            string saved = call("Save", new[] { "opstatus", "add", "condition", " and BLNO='" + bl + "'", "data", "{\"REMARK\":\"五月仓储费\",\"STARTBILLINGDATE\":\"2026-05-01\",\"ENDBILLINGDATE\":\"2026-05-31\"}" });
            Assert.Contains(Ok, saved);
            string gid = (string)WebSession.Scalar("SELECT GID FROM wms_settlement_list WHERE CUSTOMERNAME = @p0", customer);
            // The settlement's GID starts with WMSD.
            Assert.StartsWith("WMSD", gid);
            // 1000 kg x 0.5 x 30 days
            Assert.Equal(15000m, Convert.ToDecimal(WebSession.Scalar("SELECT SUM(OUTFEE) FROM wms_settlement_detail WHERE DUIGID = @p0", gid)));
            // The settlement is listed once for the customer, with its remark.
            string list = call("GetDataList", new[] { "start", "0", "limit", "20", "sort", "", "condition", "CUSTOMERNAME='" + customer + "'" });
            Assert.Contains("\"totalCount\": 1", list);
            Assert.Contains("\"REMARK\": \"五月仓储费\"", list);

            // Locking books the settlement total as fees whose WMSOUTBSNO is the settlement's GID,
            // here 15000. Unlocking removes those fee rows.
            Assert.Contains(Ok, call("setislock", new[] { "gids", gid }));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT ISLOCK FROM wms_settlement_list WHERE GID = @p0", gid)));
            Assert.Equal(15000m, Convert.ToDecimal(WebSession.Scalar("SELECT SUM(AMOUNT) FROM ch_fee WHERE WMSOUTBSNO = @p0", gid)));
            Assert.Contains(Ok, call("setnotlock", new[] { "gids", gid }));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee WHERE WMSOUTBSNO = @p0", gid)));
            // Delete_Detail takes the settlement and bill filters as " and " clauses. Afterwards
            // none of the settlement's detail rows has ISDELETE 0.
            Assert.Contains(Ok, call("Delete_Detail", new[] { "DUIGID", " and DUIGID='" + gid + "'", "strBLNOs", " and BLNO='" + bl + "'", "data", "{}" }));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM wms_settlement_detail WHERE DUIGID = @p0 AND ISDELETE = 0", gid)));
            // Delete_Main removes the settlement by GID, and the customer's list is then empty.
            Assert.Contains(Ok, call("Delete_Main", new[] { "gids", gid }));
            Assert.Contains("\"totalCount\": 0", call("GetDataList", new[] { "start", "0", "limit", "20", "sort", "", "condition", "CUSTOMERNAME='" + customer + "'" }));
        }

        static string Json(string json, string name)
        {
            // Matches "name": with a space, then an optional quote, and takes characters up to a
            // quote, comma or brace. Only the first match counts, and null means the name was not
            // found.
            var m = System.Text.RegularExpressions.Regex.Match(json, "\"" + name + "\": \"?([^\",}]*)");
            return m.Success ? m.Groups[1].Value : null;
        }

        [Fact]
        public void WarehouseReceiptIsBookedTakenOutKeptBookedWhileOutAndReleased()
        {
            var job = new MvcJob("MvcShipping/WMS");
            string cust = WebSession.Unique("出库客户"), outno = WebSession.Unique("CK", 20);
            // The new receipt's GID is read from the save's answer with Json rather than from the
            // table.
            string gid = Json(job.Call("Save", "opstatus", "add", "WMSINBody", "[]", "WMSINBodyDel", "[]", "WMSRATEBody", "[]", "WMSRATEBodyDel", "[]",
                "data", "{\"GID\":\"\",\"WMSDATE\":\"2024-06-01\",\"CUSTOMERNAME\":\"" + cust + "\",\"GOODSNAME\":\"铝锭\",\"GOODSRKSL\":10,\"GOODSSTOCK\":10,\"GOODSPACKSTOCK\":0,\"ASSOCIATEDNO\":\"\"}"), "GID");
            // Lock with LOCK 1 answers 已经费用入账 and sets ISLOCK 1 on the receipt.
            Assert.Contains("已经费用入账", job.Call("Lock", "data", "[{\"GID\":\"" + gid + "\"}]", "LOCK", "1"));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT ISLOCK FROM wms WHERE GID = @p0", gid)));

            string head = "{\"GID\":\"\",\"BSNO\":\"" + outno + "\",\"ASSOCIATEDNO\":\"\",\"INGIDNEW\":\"\",\"ISCHANGE\":\"False\",\"DODATE\":\"2024-06-10\",\"CUSTOMERNAME\":\"" + cust + "\"}";
            string line = "[{\"GID\":\"" + Guid.NewGuid() + "\",\"INBSNO\":\"" + gid + "\",\"OUTBSNO\":\"*\",\"CUSTOMERNAME\":\"" + cust + "\",\"GOODSNAME\":\"铝锭\",\"GOODSPFSL\":4,\"GOODSPACKPFSL\":0,\"STARTBILLINGDATE\":\"2024-06-01\",\"ENDBILLINGDATE\":\"2024-06-10\",\"ENDBILLINGDATEAP\":\"2024-06-10\"}]";
            // An issue of 4 against the receipt, whose INBSNO is the receipt GID, lowers its stock
            // from 10 to 6.
            Assert.Contains(Ok, job.Call("SaveWMSOUT", "opstatus", "add", "data", head, "WMSOUTDetailBody", line, "WMSOUTDetailBodyDel", "[]"));
            Assert.Equal(6m, Convert.ToDecimal(WebSession.Scalar("SELECT GOODSSTOCK FROM wms WHERE GID = @p0", gid)));
            Assert.Contains(outno, job.Call("GetWMSOUTList", "start", "0", "limit", "20", "sort", "", "condition", "BSNO='" + outno + "'"));
            Assert.Contains(gid, job.Call("GetWMSOUTDetailList", "start", "0", "limit", "20", "sort", "", "WMSOUTBSNO", outno, "ASSOCIATEDNO", "", "condition", "", "ONLYINWMSOUT", "1"));
            // While an issue exists, unlocking the receipt is refused with 已有出库操作.
            Assert.Contains("已有出库操作", job.Call("LockWMSList", "WMSGIDList", gid, "LOCK", "0"));

            string outGid = Convert.ToString(WebSession.Scalar("SELECT GID FROM wms_out WHERE BSNO = @p0", outno));
            // DeleteOUT gets the head with the stored issue GID put in, plus a user id. Stock goes
            // back to 10 and the issue's lines go.
            Assert.Contains(Ok, job.Call("DeleteOUT", "data", head.Replace("\"GID\":\"\"", "\"GID\":\"" + outGid + "\""), "USERID", "U0000000-0000-0000-0000-000000000001"));
            Assert.Equal(10m, Convert.ToDecimal(WebSession.Scalar("SELECT GOODSSTOCK FROM wms WHERE GID = @p0", gid)));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM wms_out_detail WHERE OUTBSNO = @p0", outno)));
            // With the issue gone, unlocking succeeds and ISLOCK returns to 0.
            Assert.Contains("已经取消费用入账", job.Call("LockWMSList", "WMSGIDList", gid, "LOCK", "0"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT ISLOCK FROM wms WHERE GID = @p0", gid)));
        }

        [Fact]
        public void SeaBookingIsSentBackRejectedWithAReasonAndLosesAContainer()
        {
            var job = new MvcJob("MvcShipping/MsSeaeOrder");
            string bsno = WebSession.Unique("SO", 30);
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"BSNO\":\"" + bsno + "\",\"MBLNO\":\"\",\"CUSTOMERNAME\":\"测试客户\",\"ETD\":\"2024-06-10\"}", "data2", "{\"VESSEL\":\"COSCO\"}",
                "body", "[{\"CTN_ID\":\"\",\"ORDNO\":\"*\",\"CTNALL\":\"40HQ\",\"CTNNUM\":2},{\"CTN_ID\":\"\",\"ORDNO\":\"*\",\"CTNALL\":\"20GP\",\"CTNNUM\":1}]"));
            string ordno = Convert.ToString(WebSession.Scalar("SELECT ORDNO FROM crm_seaeorder WHERE BSNO = @p0", bsno));
            string booking = "{\"BSNO\":\"" + bsno + "\",\"ORDNO\":\"" + ordno + "\",\"CUSTOMERNAME\":\"测试客户\",\"VESSEL\":\"COSCO\",\"ETD\":\"2024-06-10\"}";
            Assert.Contains(Ok, job.Call("SubmitAudit", "data", booking));
            // SubmitAuditBack withdraws the submission, and ORSTATUS becomes 9.
            Assert.Contains(Ok, job.Call("SubmitAuditBack", "data", booking));
            Assert.Equal("9", Convert.ToString(WebSession.Scalar("SELECT ORSTATUS FROM crm_seaeorder WHERE BSNO = @p0", bsno)));
            Assert.Contains(Ok, job.Call("SubmitAudit", "data", booking));
            // AuditBackOrder rejects with a reason. ORSTATUS becomes 2, and the list shows the
            // reason.
            Assert.Contains(Ok, job.Call("AuditBackOrder", "data", booking, "orreason", "船期不符"));
            Assert.Equal("2", Convert.ToString(WebSession.Scalar("SELECT ORSTATUS FROM crm_seaeorder WHERE BSNO = @p0", bsno)));
            Assert.Contains("船期不符", job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "B.BSNO='" + bsno + "'"));

            // the edit form's buttons send the form's two halves and its containers
            Assert.Contains(Ok, job.Call("SubmitAuditForm", "data", booking, "data2", "{\"REMARK\":\"加急\"}", "body", "[{\"CTN_ID\":\"\",\"ORDNO\":\"*\",\"CTNALL\":\"45HQ\",\"CTNNUM\":1}]"));
            // SubmitAuditForm saves the form and submits it. ORSTATUS is 1, and the new 45HQ line
            // is among the containers.
            Assert.Equal("1", Convert.ToString(WebSession.Scalar("SELECT ORSTATUS FROM crm_seaeorder WHERE BSNO = @p0", bsno)));
            Assert.Contains("45HQ", job.Call("GetBodyList", "condition", "ORDNO='" + ordno + "'"));
            // SubmitAuditBackForm withdraws with an empty body and ORSTATUS 9. The 20GP line is
            // then found by its type and deleted on its own.
            Assert.Contains(Ok, job.Call("SubmitAuditBackForm", "data", booking, "data2", "{\"REMARK\":\"加急\"}", "body", "[]"));
            Assert.Equal("9", Convert.ToString(WebSession.Scalar("SELECT ORSTATUS FROM crm_seaeorder WHERE BSNO = @p0", bsno)));
            string ctn = Convert.ToString(WebSession.Scalar("SELECT CTN_ID FROM crm_seaeorderctn WHERE ORDNO = @p0 AND CTNALL = '20GP'", ordno));
            Assert.Contains(Ok, job.Call("DeleteDetail", "data", "{\"CTN_ID\":\"" + ctn + "\",\"ORDNO\":\"" + ordno + "\"}"));
            Assert.DoesNotContain("20GP", job.Call("GetBodyList", "condition", "ORDNO='" + ordno + "'"));
            Assert.Contains(Ok, job.Call("Delete", "data", booking));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM crm_seaeorder WHERE BSNO = @p0", bsno)));
        }

        [Fact]
        public void FeeAmendmentAddsItsFeeKeepsItsRecordAndIsDeleted()
        {
            var web = WebSession.Admin();
            string fee, cust = WebSession.Unique("修正客户"), bsno = BillWithFee(web, cust, 100, out fee), amend = Guid.NewGuid().ToString(), added = Guid.NewGuid().ToString();
            // Pairs name and value into a form and posts to a MsChFee action in the admin session.
            Func<string, string[], string> call = (action, f) => { var form = new Dictionary<string, string>(); for (int i = 0; i + 1 < f.Length; i += 2) form[f[i]] = f[i + 1]; return web.Post("MvcShipping/MsChFee/" + action, form); };
            Assert.Contains("<form", web.Get("MvcShipping/MsOpOther/FeeAmendEdit?handle=edit&bsno=" + bsno));
            string drfee = "[{\"GId\":\"" + added + "\",\"BsNo\":\"*\",\"FeeType\":1,\"FeeName\":\"改单费\",\"CustomerName\":\"" + cust + "\",\"Unit\":\"票\",\"UnitPrice\":30,\"Quantity\":1,\"Amount\":30,\"Currency\":\"RMB\",\"ExChangerate\":1,\"FeeStatus\":1,\"IsOpen\":\"0\",\"IsAdvancedpay\":\"0\"}]";
            // SaveAmend takes two fee lists, chdrfeebody with the added fee and chcrfeebody empty,
            // plus the amendment record. It answers 更新成功.
            Assert.Contains("更新成功", call("SaveAmend", new[] { "bsno", bsno, "chdrfeebody", drfee, "chcrfeebody", "[]",
                "data", "{\"GID\":\"" + amend + "\",\"BSNO\":\"" + bsno + "\",\"PARENTID\":\"" + bsno + "\",\"ACCDATE\":\"2024-06-30\",\"REASON\":\"补收改单费\",\"CREATETIME\":\"\"}" }));
            Assert.Equal(30m, Convert.ToDecimal(WebSession.Scalar("SELECT AMOUNT FROM ch_fee WHERE GID = @p0", added)));
            string list = call("GetAmendList", new[] { "billno", bsno });
            Assert.Contains("补收改单费", list);
            // ACCDATE, sent as a full date, is listed as year and month only.
            Assert.Contains("\"ACCDATE\": \"2024-06\"", list);
            Assert.Contains(Ok, call("DeleteAmend", new[] { "data", "{\"GID\":\"" + amend + "\",\"BSNO\":\"" + bsno + "\",\"PARENTID\":\"" + bsno + "\"}" }));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_amend WHERE GID = @p0", amend)));
        }

        [Fact]
        public void FeeAmendmentSavedAgainIsChanged()
        {
            var web = WebSession.Admin();
            string fee, bsno = BillWithFee(web, WebSession.Unique("修正客户"), 100, out fee), amend = Guid.NewGuid().ToString();
            // an amendment read back has its CREATETIME, so a second save of it changes it
            Func<string, string, string> save = (reason, created) => web.Post("MvcShipping/MsChFee/SaveAmend", new Dictionary<string, string> { { "bsno", bsno }, { "chdrfeebody", "[]" }, { "chcrfeebody", "[]" },
                { "data", "{\"GID\":\"" + amend + "\",\"BSNO\":\"" + bsno + "\",\"PARENTID\":\"" + bsno + "\",\"ACCDATE\":\"2024-06\",\"REASON\":\"" + reason + "\",\"CREATETIME\":\"" + created + "\"}" } });
            // The first save has an empty CREATETIME and adds the amendment under the test's GID.
            Assert.Contains("更新成功", save("初次", ""));
            Assert.Contains("更新成功", save("再次", "2024-06-30 10:00:00"));
            Assert.Equal("再次", Convert.ToString(WebSession.Scalar("SELECT REASON FROM op_amend WHERE GID = @p0", amend)));
        }

        [Fact]
        public void BookingFeesAreSavedListedAndDeleted()
        {
            var web = WebSession.Admin();
            string bsno = WebSession.Unique("OF", 30), gid = Guid.NewGuid().ToString();
            Func<string, string[], string> call = (action, f) => { var form = new Dictionary<string, string>(); for (int i = 0; i + 1 < f.Length; i += 2) form[f[i]] = f[i + 1]; return web.Post("MvcShipping/MsChFee/" + action, form); };
            // OrderSave with type 1 keeps booking fees in ch_fee_order, not ch_fee. The amount is
            // 80 × 2 = 160.
            Assert.Contains("更新成功", call("OrderSave", new[] { "bsno", bsno, "type", "1", "chfeebody",
                "[{\"GId\":\"" + gid + "\",\"BsNo\":\"*\",\"FeeType\":1,\"FeeName\":\"订舱费\",\"CustomerName\":\"测试客户\",\"Unit\":\"票\",\"UnitPrice\":80,\"Quantity\":2,\"Amount\":160,\"Currency\":\"RMB\",\"ExChangerate\":1,\"FeeStatus\":1,\"IsOpen\":\"0\",\"IsAdvancedpay\":\"0\"}]" }));
            // GetOrderDataList is given the same type and the kind op_seae, and finds the fee by
            // bill number.
            Assert.Contains("订舱费", call("GetOrderDataList", new[] { "billno", bsno, "type", "1", "optype", "op_seae" }));
            Assert.Equal(160m, Convert.ToDecimal(WebSession.Scalar("SELECT AMOUNT FROM ch_fee_order WHERE GID = @p0", gid)));
            Assert.Contains("删除成功", call("OrderDelete", new[] { "bsno", bsno, "data", gid }));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee_order WHERE GID = @p0", gid)));
        }

        [Fact]
        public void ClientContractIsAddedChangedListedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsInfoClient");
            string gid = Guid.NewGuid().ToString(), link = Guid.NewGuid().ToString(), no = WebSession.Unique("HT");
            // The edit form opens for a link id that no saved client has. The contract is then
            // kept by that LINKID alone.
            Assert.Contains("<form", job.Web.Get("MvcShipping/MsInfoClient/ContractEdit?handle=add&linkid=" + link));
            string contract = "{\"GID\":\"" + gid + "\",\"LINKID\":\"" + link + "\",\"CONTRACTNO\":\"" + no + "\",\"SIGNINGDATE\":\"2024-01-05\",\"STARTDATE\":\"\",\"CANCELDATE\":\"\",\"CHIEF\":\"张三\",\"REMARK\":\"年度\"}";
            // Adding answers with the contract number rather than only the Success flag.
            Assert.Contains(no, job.Call("SaveContract", "opstatus", "add", "data", contract));
            Assert.Contains(Ok, job.Call("SaveContract", "opstatus", "edit", "data", contract.Replace("张三", "李四")));
            Assert.Contains("李四", job.Call("GetContractDataList", "condition", "LINKID='" + link + "'", "sort", ""));
            Assert.Contains(no, job.Call("GetContractData", "handle", "edit", "condition", "GID='" + gid + "'"));
            // Delete takes the whole contract JSON, and the row must then be gone from
            // info_client_contract.
            Assert.Contains(Ok, job.Call("DeleteContract", "data", contract));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM info_client_contract WHERE GID = @p0", gid)));
        }

        [Fact]
        public void ReconciliationListsABillTakenWithItsFeesOnce()
        {
            var job = new MvcJob("MvcShipping/MsChDui");
            string cust = WebSession.Unique("整票客户"), fee, bsno = BillWithFee(job.Web, cust, 300, out fee);
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"DUINO\":\"\",\"CUSTNAME\":\"" + cust + "\",\"DUINAME\":\"整票\",\"DC\":\"收\"}"));
            string duino = Convert.ToString(WebSession.Scalar("SELECT DUINO FROM ch_dui WHERE CUSTNAME = @p0", cust));
            // The bill is named both in data and in feesql, and ch_dui_bill must still hold one
            // row for it.
            Assert.Contains(Ok, job.Call("AddBill", "duino", duino, "duicust", cust, "data", "[{\"DUINO\":\"" + duino + "\",\"BSNO\":\"" + bsno + "\"}]", "feesql", " F.BSNO='" + bsno + "'"));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_dui_bill WHERE DUINO = @p0 AND BSNO = @p1", duino, bsno)));
        }

        [Fact]
        public void AFeeSentWithItsInvoiceFlagAsTIsSavedNeedingAnInvoice()
        {
            var web = new MvcJob("MvcShipping/MsChDui").Web;
            string fee;
            // IsInvoice sent as the string t must be stored as ISINVOICE 1.
            BillWithFee(web, WebSession.Unique("开票客户"), 100, out fee, ",\"IsInvoice\":\"t\"");
            Assert.Equal("1", Convert.ToString(WebSession.Scalar("SELECT CAST(ISINVOICE AS int) FROM ch_fee WHERE GId = @p0", fee)));
        }

        [Fact]
        public void ReconciliationGivesABillBackAndIsLockedAndUnlockedFromTheList()
        {
            var job = new MvcJob("MvcShipping/MsChDui");
            string cust = WebSession.Unique("列表客户"), fee, bsno = BillWithFee(job.Web, cust, 200, out fee);
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"DUINO\":\"\",\"CUSTNAME\":\"" + cust + "\",\"DUINAME\":\"甲\",\"DC\":\"收\"}"));
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"DUINO\":\"\",\"CUSTNAME\":\"" + cust + "\",\"DUINAME\":\"乙\",\"DC\":\"收\"}"));
            string first = Convert.ToString(WebSession.Scalar("SELECT DUINO FROM ch_dui WHERE CUSTNAME = @p0 AND DUINAME = N'甲'", cust));
            string second = Convert.ToString(WebSession.Scalar("SELECT DUINO FROM ch_dui WHERE CUSTNAME = @p0 AND DUINAME = N'乙'", cust));
            Assert.Contains(Ok, job.Call("AddBill", "duino", first, "duicust", cust, "data", "[]", "feesql", " F.BSNO='" + bsno + "'"));
            // DelBill gives the bill back. Its ch_dui_bill rows go, and the fee's DEBITNO is
            // emptied.
            Assert.Contains(Ok, job.Call("DelBill", "duino", first, "feesql", "BSNO='" + bsno + "'"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_dui_bill WHERE DUINO = @p0", first)));
            Assert.Equal("", Convert.ToString(WebSession.Scalar("SELECT DEBITNO FROM ch_fee WHERE GId = @p0", fee)));

            // LockList and UnLockList take reconciliation numbers joined by commas, and both
            // reconciliations must change.
            Assert.Contains(Ok, job.Call("LockList", "bills", first + "," + second));
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_dui WHERE CUSTNAME = @p0 AND BILLSTATUS = 1", cust)));
            Assert.Contains(Ok, job.Call("UnLockList", "bills", first + "," + second));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_dui WHERE CUSTNAME = @p0 AND BILLSTATUS = 1", cust)));
        }

        [Fact]
        public void ArrivalYardIsAddedChangedListedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsOpSubSeaOrder");
            string code = WebSession.Unique("YD", 12);
            // GID "*" marks a new yard. Its stored GID is then read back by YARDCODE for the edit.
            string saved = job.Call("SaveArrivalYard", "opstatus", "add", "data", "{\"GID\":\"*\",\"YARDCODE\":\"" + code + "\",\"DESCRIP\":\"大井码头\"}");
            Assert.Contains(Ok, saved);
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM op_sub_seaorder_arrival_yard WHERE YARDCODE = @p0", code));
            Assert.Contains(Ok, job.Call("SaveArrivalYard", "opstatus", "edit", "data", "{\"GID\":\"" + gid + "\",\"YARDCODE\":\"" + code + "\",\"DESCRIP\":\"青海码头\"}"));
            Assert.Contains("青海码头", job.Call("GetArrivalYardList", "condition", "YARDCODE='" + code + "'"));
            Assert.Contains(code, job.Call("GetArrivalYardData", "handle", "edit", "condition", "GID='" + gid + "'"));
            Assert.Contains(Ok, job.Call("DeleteArrivalYard", "data", "{\"GID\":\"" + gid + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_sub_seaorder_arrival_yard WHERE GID = @p0", gid)));
        }

        [Fact]
        public void RailwayTrackingCodesAndForeignStationsAreKeptMarkedFrequentAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsOpRailway");
            string a = Guid.NewGuid().ToString(), b = Guid.NewGuid().ToString(), code = WebSession.Unique("T", 10);
            Assert.Contains(Ok, job.Call("SaveCodeTracking", "body", "[{\"GID\":\"" + a + "\",\"TRACKINGCODE\":\"" + code + "A\",\"REMARK\":\"已发车\"},{\"GID\":\"" + b + "\",\"TRACKINGCODE\":\"" + code + "B\",\"REMARK\":\"已到站\"}]"));
            Assert.Contains("已到站", job.Call("GetCodeTrackingList", "condition", "TRACKINGCODE LIKE '" + code + "%'"));
            // b becomes the GID stored for code B, which DeleteCodeTracking then gets.
            b = Convert.ToString(WebSession.Scalar("SELECT GID FROM code_railwaytracking WHERE TRACKINGCODE = @p0", code + "B"));
            Assert.Contains(Ok, job.Call("DeleteCodeTracking", "data", "[{\"GID\":\"" + b + "\"}]"));
            Assert.DoesNotContain("已到站", job.Call("GetCodeTrackingList", "condition", "TRACKINGCODE LIKE '" + code + "%'"));

            string port = Guid.NewGuid().ToString(), id = WebSession.Unique("F", 8);
            // SaveFrPort answers with the saved station, its English name included.
            Assert.Contains("MALASZEWICZE", job.Call("SaveFrPort", "opstatus", "add", "data", "{\"GID\":\"" + port + "\",\"PORTID\":\"" + id + "\",\"PORTENAME\":\"MALASZEWICZE\",\"PORTCNAME\":\"马拉舍维奇\",\"PORTTYPE\":\"F\",\"ISOFTEN\":false}"));
            Assert.DoesNotContain(id, job.Call("GetFrPortList", "condition", "PORTID='" + id + "'", "sort", ""));
            // The row is sent with its current ISOFTEN false, after which the usual-station list
            // shows it.
            Assert.Contains(Ok, job.Call("UpFrPortOffen", "data", "[{\"GID\":\"" + port + "\",\"ISOFTEN\":false}]"));
            Assert.Contains("马拉舍维奇", job.Call("GetFrPortList", "condition", "PORTID='" + id + "'", "sort", ""));
            Assert.Contains(Ok, job.Call("DeleteFrPort", "data", port));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM code_railway_frport WHERE GID = @p0", port)));
        }

        [Fact]
        public void AirExportBillDocumentIsAddedUnderItsNumberChangedListedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsOpAire");
            string bsno = WebSession.Unique("AE", 30), hbl = WebSession.Unique("HB");
            string doc = "{\"AS_ID\":\"\",\"BSNO\":\"" + bsno + "\",\"HBLNO\":\"" + hbl + "\",\"ETD\":\"2024-06-03\",\"ETA\":\"\",\"ISSUEDATE\":\"\",\"KGS\":\"12\",\"PKGS\":\"\",\"CBM\":\"\",\"FEEKGS\":\"\",\"PRICE\":\"\",\"TTLFREIGHT\":\"\",\"TOTALAMOUNT\":\"\","
                + "\"OTFEE1AMOUNT\":\"\",\"OTFEE2AMOUNT\":\"\",\"OTFEE3AMOUNT\":\"\",\"OTFEE4AMOUNT\":\"\",\"OTFEE5AMOUNT\":\"\",\"OTFEE6AMOUNT\":\"\",\"OTFEE7AMOUNT\":\"\",\"OTFEE8AMOUNT\":\"\"}";
            string saved = job.Call("BillSave", "opstatus", "add", "data", doc, "body", "[]");
            // The add answers with the saved document, including the HBLNO and the assigned AS_ID.
            Assert.Contains(hbl, saved);
            string id = Convert.ToString(WebSession.Scalar("SELECT AS_ID FROM op_aire_bill WHERE BSNO = @p0", bsno));
            Assert.Contains("\"AS_ID\": \"" + id + "\"", saved);
            // The edit puts the AS_ID in and replaces "12" with "15". Only KGS holds that value,
            // so KGS must then read 15.
            Assert.Contains(Ok, job.Call("BillSave", "opstatus", "edit", "data", doc.Replace("\"AS_ID\":\"\"", "\"AS_ID\":\"" + id + "\"").Replace("\"12\"", "\"15\""), "body", "[]"));
            Assert.Contains(hbl, job.Call("GetBillList", "start", "0", "limit", "20", "sort", "", "condition", "BSNO='" + bsno + "'"));
            Assert.Equal(15m, Convert.ToDecimal(WebSession.Scalar("SELECT KGS FROM op_aire_bill WHERE AS_ID = @p0", id)));
            Assert.Contains(Ok, job.Call("BillDelete", "data", "{\"AS_ID\":\"" + id + "\",\"BSNO\":\"" + bsno + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_aire_bill WHERE BSNO = @p0", bsno)));
        }

        [Fact]
        public void BulkTrainAndTruckDetailsAreAuditedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsOpBulk");
            string bsno = WebSession.Unique("BK", 30), train = WebSession.Unique("K", 8);
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"BSNO\":\"" + bsno + "\",\"CUSTNO\":\"\",\"MBLNO\":\"\",\"ETD\":\"2024-06-03\",\"ACCDATE\":\"2024-06\",\"CUSTOMERNAME\":\"测试客户\",\"KGS\":50,\"PKGS\":2}", "data2", "{}"));
            // One train line of 30 kg, sent with ACCSTATUS false.
            Assert.Contains(Ok, job.Call("SaveTrainDetail", "bsno", bsno, "body", "[{\"BSNO\":\"*\",\"SerialNo\":1,\"ACCSTATUS\":false,\"TRAINNO\":\"" + train + "\",\"EXPDATE\":\"\\\"2024-06-05T00:00:00\",\"PKGS\":1,\"KGS\":30,\"TRANSTOTAL\":0,\"TRANSOT\":0}]"));
            Assert.Contains(train, job.Call("GetBodyListTrain", "condition", "BSNO='" + bsno + "'", "sort", ""));
            // AuditTrainDetail sets ACCSTATUS to 1 on the bill's train line.
            Assert.Contains(Ok, job.Call("AuditTrainDetail", "bsno", bsno, "audit", "true"));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_Bulk_railway_detail WHERE BSNO = @p0 AND ACCSTATUS = 1", bsno)));
            Assert.Contains(Ok, job.Call("DeleteTrainDetail", "bsno", bsno, "body", "[{\"BSNO\":\"" + bsno + "\",\"SerialNo\":1}]"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_Bulk_railway_detail WHERE BSNO = @p0", bsno)));

            // A truck line of 70 kg against the plan of 50 gives OVERKGS 20.
            Assert.Contains(Ok, job.Call("SaveDetail", "bsno", bsno, "body", "[{\"BSNO\":\"*\",\"SerialNo\":1,\"ISTRAIN\":false,\"TRUCKNO\":\"沪B002\",\"EXPDATE\":\"\\\"2024-06-05T00:00:00\",\"PKGS\":2,\"KGS\":70}]"));
            Assert.Equal(20m, Convert.ToDecimal(WebSession.Scalar("SELECT OVERKGS FROM op_bulk WHERE BSNO = @p0", bsno)));
            Assert.Contains(Ok, job.Call("DeleteDetail", "bsno", bsno, "body", "[{\"BSNO\":\"" + bsno + "\",\"SerialNo\":1,\"ISTRAIN\":false}]"));
            // With the truck line deleted and the train line already gone, OVERKGS is 0 − 50 =
            // −50.
            Assert.Equal(-50m, Convert.ToDecimal(WebSession.Scalar("SELECT OVERKGS FROM op_bulk WHERE BSNO = @p0", bsno)));
        }

        [Fact]
        public void SeaExportContainerCargoManifestAndAmsAreSavedAndLoaded()
        {
            var job = new MvcJob("MvcShipping/MsOpSeae");
            string bsno = WebSession.Unique("SE", 30), cntr = WebSession.Unique("TGHU", 11);
            // CTN_ID "*" marks a new container line, with the container number cntr.
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"BSNO\":\"" + bsno + "\",\"CUSTNO\":\"\",\"MBLNO\":\"\",\"CUSTOMERNAME\":\"测试客户\",\"ETD\":\"2024-06-10\",\"ACCDATE\":\"2024-06\"}",
                "data2", "{\"VESSEL\":\"COSCO\"}", "data3", "{\"PKGS\":1}", "body", "[{\"CTN_ID\":\"*\",\"BSNO\":\"*\",\"CTNALL\":\"20GP\",\"CTNNUM\":1,\"CNTRNO\":\"" + cntr + "\"}]"));
            string ctn = Convert.ToString(WebSession.Scalar("SELECT CTN_ID FROM op_ctn WHERE BSNO = @p0", bsno));
            // Cargo details are saved under the container's stored CTN_ID.
            Assert.Contains(Ok, job.Call("SaveOpCtnDetail", "body", "[{\"GID\":\"*\",\"CTN_ID\":\"" + ctn + "\",\"PKGS\":10,\"KINDPKGS\":\"CTNS\",\"KGS\":100,\"CBM\":1,\"DESCRIPTION\":\"CHAIRS\"}]"));
            Assert.Contains("CHAIRS", job.Call("GetOpCtnDetailList", "condition", "CTN_ID='" + ctn + "'"));

            Assert.Contains(Ok, job.Call("SaveOpManifest", "bsno", bsno, "body", "[{\"GID\":\"" + Guid.NewGuid() + "\",\"BSNO\":\"*\",\"MBLNO\":\"M" + bsno + "\",\"CNTRNO\":\"" + cntr + "\",\"SEALNO\":\"S1\",\"PKGS\":10,\"KGS\":100,\"CBM\":1,\"DESCRIPTION\":\"CHAIRS\"}]"));
            Assert.Contains(cntr, job.Call("GetManifestList", "condition", "BSNO='" + bsno + "'"));

            // SaveAms with AMSNO "*" answers with the saved record, and GetAmsData reads it by
            // bill.
            Assert.Contains("ACME USA", job.Call("SaveAms", "bsno", bsno, "data", "{\"AMSNO\":\"*\",\"AMSSHIPPER\":\"ACME CN\",\"AMSCONSIGNEE\":\"ACME USA\",\"AMSNOTIFYPARTY\":\"SAME\"}"));
            Assert.Contains("ACME CN", job.Call("GetAmsData", "condition", "BSNO='" + bsno + "'"));
        }

        [Fact]
        public void ManifestCargoAndContainerAreDeletedOneByOneAndTheManifestInABatch()
        {
            var job = new MvcJob("MvcShipping/MsOpSeaeEdi");
            string mfno = WebSession.Unique("MF", 30), ctn = Guid.NewGuid().ToString(), cargoId = Guid.NewGuid().ToString(), bsno = WebSession.Unique("SE", 30), cntr = WebSession.Unique("EGHU", 11);
            Assert.Contains(Ok, job.Web.Post("MvcShipping/MsOpSeae/Save", new Dictionary<string, string> { { "opstatus", "add" },
                { "data", "{\"BSNO\":\"" + bsno + "\",\"CUSTNO\":\"\",\"MBLNO\":\"\",\"CUSTOMERNAME\":\"测试客户\",\"ETD\":\"2024-06-10\",\"ACCDATE\":\"2024-06\"}" },
                { "data2", "{\"VESSEL\":\"EVER\"}" }, { "data3", "{\"PKGS\":1}" }, { "body", "[]" } }));
            // The cargo line in cargobody points to the container line through ctn. GetCargoList
            // then shows the container number with it.
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"MFNO\":\"" + mfno + "\",\"BSNO\":\"" + bsno + "\",\"MBLNO\":\"M" + mfno + "\",\"ETD\":\"2024-06-10\"}", "data2", "{\"VESSEL\":\"EVER\"}",
                "body", "[{\"CTN_ID\":\"" + ctn + "\",\"MFNO\":\"*\",\"CTNALL\":\"20GP\",\"CTNNUM\":1,\"CNTRNO\":\"" + cntr + "\",\"KGS\":100,\"CBM\":10,\"GOODVALUE\":0,\"MARKS\":\"N/M\",\"DESCRIPTION\":\"TOYS\"}]",
                "cargobody", "[{\"GID\":\"" + cargoId + "\",\"MFNO\":\"*\",\"CTN_ID\":\"" + ctn + "\",\"PKGS\":5,\"KGS\":100,\"CBM\":10,\"KINDPKGS\":\"CTNS\",\"HTS\":\"950300\",\"GOODVALUE\":0}]"));
            string cargo = job.Call("GetCargoList", "condition", "MFNO='" + mfno + "'");
            Assert.Contains("950300", cargo);
            Assert.Contains(cntr, cargo);
            // Deletion goes cargo first, then container. Last, DeletePiLiang removes the manifest
            // named in bsnos.
            Assert.Contains(Ok, job.Call("DeleteDetailCargo", "data", "{\"GID\":\"" + cargoId + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_seae_edi_ctndetail WHERE MFNO = @p0", mfno)));
            Assert.Contains(Ok, job.Call("DeleteDetail", "data", "{\"CTN_ID\":\"" + ctn + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_seae_edi_ctn WHERE MFNO = @p0", mfno)));
            Assert.Contains(Ok, job.Call("DeletePiLiang", "bsnos", mfno));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_seae_edi WHERE MFNO = @p0", mfno)));
        }

        [Fact]
        public void SeaImportContainersAreListedSummedByTypeAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsOpZenmerio");
            string bsno = WebSession.Unique("SI", 30), ctn = Guid.NewGuid().ToString();
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"BSNO\":\"" + bsno + "\",\"CUSTNO\":\"\",\"MBLNO\":\"\",\"HBLNO\":\"\",\"ETD\":\"2024-06-20\",\"ETA\":\"2024-07-01\",\"BSDATE\":\"2024-06-18\",\"ACCDATE\":\"2024-07\",\"INPUTBY\":\"\",\"CUSTOMERNAME\":\"测试客户\"}",
                "data2", "{\"VESSEL\":\"EVER\"}", "data3", "{\"PKGS\":1}", "body", "[{\"CTN_ID\":\"" + ctn + "\",\"BSNO\":\"*\",\"CTNALL\":\"40HQ\",\"CTNNUM\":2}]"));
            Assert.Contains("40HQ", job.Call("GetBodyList", "condition", "BSNO='" + bsno + "'"));
            // GetCtnList sums the containers by type for the bills matched by B.BSNO.
            Assert.Contains("40HQ", job.Call("GetCtnList", "condition", "B.BSNO='" + bsno + "'"));
            Assert.Contains(Ok, job.Call("DeleteDetail", "data", "{\"CTN_ID\":\"" + ctn + "\",\"BSNO\":\"" + bsno + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_ctn WHERE BSNO = @p0", bsno)));
            // Delete also takes CUSTNO and ORDERTYPE, both sent empty.
            Assert.Contains(Ok, job.Call("Delete", "data", "{\"BSNO\":\"" + bsno + "\",\"CUSTNO\":\"\",\"ORDERTYPE\":\"\"}"));
        }

        [Fact]
        public void WarehouseRatesOfAReceiptAreSavedListedAndDeletedAndItsOutCountIsRead()
        {
            var job = new MvcJob("MvcShipping/WMS");
            string gid = Json(job.Call("Save", "opstatus", "add", "WMSINBody", "[]", "WMSINBodyDel", "[]", "WMSRATEBody", "[]", "WMSRATEBodyDel", "[]",
                "data", "{\"GID\":\"\",\"WMSDATE\":\"2024-06-01\",\"CUSTOMERNAME\":\"测试客户\",\"GOODSNAME\":\"棉纱\",\"GOODSRKSL\":5,\"GOODSSTOCK\":5,\"GOODSPACKSTOCK\":0,\"ASSOCIATEDNO\":\"\"}"), "GID");
            string rate = Guid.NewGuid().ToString();
            // SaveRate names the key column (BSNONAME BSNO) and its value, the receipt's GID. The
            // rate line's own BSNO is left empty.
            Assert.Contains(Ok, job.Call("SaveRate", "BSNONAME", "BSNO", "BSNO", gid, "WMSRATEBodyDel", "[]",
                "WMSRATEBody", "[{\"GID\":\"" + rate + "\",\"BSNO\":\"\",\"FEETYPE\":1,\"FEEGRADE\":1,\"FEESCALE\":30,\"FEEPRICE\":0.8,\"ADDPRICE\":0,\"CAPPRICE\":0,\"FEEUNIT\":\"天\"}]"));
            Assert.Contains("\"FEEPRICE\": \"0.8", job.Call("GetWMSRATE", "start", "0", "limit", "20", "sort", "", "condition", "BSNO='" + gid + "'"));
            // With no issue yet, GetCargoOut answers 0 for the receipt.
            Assert.Contains("\"data\": 0", job.Call("GetCargoOut", "WMSGID", gid));
            Assert.Contains(Ok, job.Call("DelRate", "BSNONAME", "BSNO", "BSNO", gid, "WMSRATEBodyDel", "[{\"GID\":\"" + rate + "\",\"BSNO\":\"" + gid + "\"}]"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM wms_rate WHERE BSNO = @p0", gid)));
        }

        [Fact]
        public void BranchBookingLosesAFeeAndAContainerAndIsSentBack()
        {
            var job = new MvcJob("MvcShipping/MsOpSubSeaOrder");
            string bsno = WebSession.Unique("SB", 30);
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"BSNO\":\"" + bsno + "\",\"MBLNO\":\"\",\"CUSTOMERNAME\":\"测试客户\",\"BILLTYPE\":1,\"ETD\":\"2024-06-10\"}", "data2", "{\"VESSEL\":\"MSC\"}",
                "body", "[{\"CTN_ID\":\"\",\"BSNO\":\"*\",\"CTNALL\":\"40GP\",\"CTNNUM\":1}]", "feecarrier", "[]", "ortype", "0",
                "fee", "[{\"FEEID\":\"\",\"BSNO\":\"*\",\"FeeName\":\"文件费\",\"UnitPrice\":50,\"Quantity\":1,\"Amount\":50,\"Currency\":\"RMB\",\"ExChangerate\":1,\"FeeFrt\":\"PP\",\"SORT\":1}]"));
            // The fee list is asked for with agentfee 1 and must show the saved fee.
            string fees = job.Call("GetFeeList", "condition", "BSNO='" + bsno + "'", "agentfee", "1");
            Assert.Contains("文件费", fees);
            WebSession.Execute("UPDATE op_sub_seaorder_fee SET UNIT = N'票' WHERE BSNO = @p0", bsno);   // a fee's unit is a name, as the list reads it
            Assert.Contains("\"Unit\": \"票\"", job.Call("GetFeeList", "condition", "BSNO='" + bsno + "'", "agentfee", "1"));
            string feeId = Convert.ToString(WebSession.Scalar("SELECT FEEID FROM op_sub_seaorder_fee WHERE BSNO = @p0", bsno));
            Assert.Contains(Ok, job.Call("DeleteFeeDetail", "data", "{\"FEEID\":\"" + feeId + "\",\"BSNO\":\"" + bsno + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_sub_seaorder_fee WHERE BSNO = @p0", bsno)));
            // A branch booking's container lines are stored in op_seaorder_ctn.
            string ctn = Convert.ToString(WebSession.Scalar("SELECT CTN_ID FROM op_seaorder_ctn WHERE BSNO = @p0", bsno));
            Assert.Contains(Ok, job.Call("DeleteDetail", "data", "{\"CTN_ID\":\"" + ctn + "\",\"BSNO\":\"" + bsno + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_seaorder_ctn WHERE BSNO = @p0", bsno)));

            string ordno = Convert.ToString(WebSession.Scalar("SELECT ORDNO FROM op_sub_seaorder WHERE BSNO = @p0", bsno));
            string booking = "{\"BSNO\":\"" + bsno + "\",\"ORDNO\":\"" + ordno + "\",\"BILLTYPE\":1,\"CUSTOMERNAME\":\"测试客户\",\"VESSEL\":\"MSC\",\"ETD\":\"2024-06-10\"}";
            Assert.Contains(Ok, job.Call("SubmitAudit", "data", booking));
            Assert.Contains(Ok, job.Call("SubmitAuditBack", "data", booking));
            // After withdrawing the submission, ORSTATUS is 9.
            Assert.Equal("9", Convert.ToString(WebSession.Scalar("SELECT ORSTATUS FROM op_sub_seaorder WHERE BSNO = @p0", bsno)));
        }

        [Fact]
        public void ClientContactsAreEnteredInTheGridListedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsInfoClient");
            string link = Guid.NewGuid().ToString(), name = WebSession.Unique("王");
            // SaveBillTypeDetail stores the contact in info_client_contact under the link id given
            // as gid. DeleteBillType removes it by GID.
            Assert.Contains(Ok, job.Call("SaveBillTypeDetail", "gid", link, "body", "[{\"GID\":\"*\",\"LINKID\":\"" + link + "\",\"SHOWNAME\":\"" + name + "\",\"TEL\":\"021-2\",\"EMAIL\":\"w@x.cn\"}]"));
            Assert.Contains(name, job.Call("GetContactDataList", "condition", "LINKID='" + link + "'", "sort", ""));
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM info_client_contact WHERE LINKID = @p0", link));
            Assert.Contains(Ok, job.Call("DeleteBillType", "data", "{\"GID\":\"" + gid + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM info_client_contact WHERE LINKID = @p0", link)));
        }

        [Fact]
        public void UsersQuerySettingOfAScreenIsSavedReplacedAndRead()
        {
            var job = new MvcJob("MvcShipping/MsBaseInfo");
            string form = WebSession.Unique("frm", 20);
            Assert.Contains(Ok, job.Call("SaveUserQuerySetting", "formname", form, "isvisible", "true", "issavevalue", "true", "querydetail", "ETD>=2024-01-01"));
            // A second save for the same form replaces the first. One row remains, holding the
            // later query detail.
            Assert.Contains(Ok, job.Call("SaveUserQuerySetting", "formname", form, "isvisible", "true", "issavevalue", "false", "querydetail", "ETD>=2024-06-01"));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM user_query_setting WHERE FORMNAME = @p0", form)));
            Assert.Contains("2024-06-01", job.Call("GetUserQuerySetting", "formname", form));
        }

        [Fact]
        public void CompanysBookingFeesAreReplacedAsAWholeAndListed()
        {
            var job = new MvcJob("MvcShipping/MsOpSubSeaOrder");
            string a = WebSession.Unique("费"), b = WebSession.Unique("费");
            Func<string, int, string> fee = (name, sort) => "{\"GID\":\"" + Guid.NewGuid() + "\",\"FEENAME\":\"" + name + "\",\"UNIT\":\"票\",\"CURRENCY\":\"USD\",\"UNITPRICE\":25,\"EXCHANGERATE\":7,\"SORT\":" + sort + ",\"AGENTFEE\":0}";
            // The save answers with the fees saved, b among them.
            Assert.Contains(b, job.Call("SaveCompanyFee", "fee", "[" + fee(a, 1) + "," + fee(b, 2) + "]"));
            Assert.Contains(a, job.Call("GetCompanyFeeList", "condition", "FEENAME='" + a + "'"));
            // Saving only b replaces the whole list. a is gone, and one row remains of the two
            // names.
            Assert.Contains(Ok, job.Call("SaveCompanyFee", "fee", "[" + fee(b, 1) + "]"));
            Assert.DoesNotContain(a, job.Call("GetCompanyFeeList", "condition", ""));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM company_orderfee WHERE FEENAME IN (@p0, @p1)", a, b)));
        }

        [Fact]
        public void ContainerStatusOfABookingIsRecordedOnceAndUpdatedAndListed()
        {
            var job = new MvcJob("MvcShipping/MsOpSubSeaOrder");
            // The part of a Unique value after its first two characters is parsed as hexadecimal.
            // % 10000000 with D7 gives exactly seven digits, so 12345 becomes 0012345.
            string bsno = WebSession.Unique("SB", 30), vessel = WebSession.Unique("V", 10), cntr = "MSCU" + (Convert.ToInt64(WebSession.Unique("", 12).Substring(2), 16) % 10000000).ToString("D7");
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"BSNO\":\"" + bsno + "\",\"MBLNO\":\"\",\"CUSTOMERNAME\":\"测试客户\",\"BILLTYPE\":1,\"ETD\":\"2024-06-10\"}", "data2", "{\"VESSEL\":\"" + vessel + "\"}",
                "body", "[{\"CTN_ID\":\"\",\"BSNO\":\"*\",\"CTNALL\":\"20GP\",\"CTNNUM\":1,\"CNTRNO\":\"" + cntr + "\"}]", "fee", "[]", "feecarrier", "[]", "ortype", "0"));
            Assert.Contains(cntr, job.Call("GetCtnStatusList", "condition", "c.BSNO='" + bsno + "'", "billtype", "1"));
            Func<string, string> status = mbl => "[{\"CNTRNO\":\"" + cntr + "\",\"VESSEL\":\"" + vessel + "\",\"VOYNO\":\"001E\",\"MBLNO\":\"" + mbl + "\",\"ETD\":\"2024-06-10\",\"ETA\":\"2024-06-20\",\"STATUS\":\"重\",\"PORTLOAD\":\"\",\"PORTDISCHARGE\":\"\"}]";
            Assert.Contains(Ok, job.Call("UpdateCtnStatus", "data", status("MB1"), "type", "1"));
            // Two updates for the same container and vessel leave one row in container_business,
            // holding the later master bill number.
            Assert.Contains(Ok, job.Call("UpdateCtnStatus", "data", status("MB2"), "type", "1"));
            Assert.Equal("MB2", Convert.ToString(WebSession.Scalar("SELECT blno FROM container_business WHERE box_no = @p0 AND vessel = @p1", cntr, vessel)));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM container_business WHERE box_no = @p0 AND vessel = @p1", cntr, vessel)));
        }

        [Fact]
        public void WarehouseReceiptIsSubmittedAuditedSentBackAndCancelledThroughItsLockAudit()
        {
            var job = new MvcJob("MvcShipping/WMS");
            string gid = Json(job.Call("Save", "opstatus", "add", "WMSINBody", "[]", "WMSINBodyDel", "[]", "WMSRATEBody", "[]", "WMSRATEBodyDel", "[]",
                "data", "{\"GID\":\"\",\"WMSDATE\":\"2024-06-01\",\"CUSTOMERNAME\":\"测试客户\",\"GOODSNAME\":\"锌锭\",\"GOODSRKSL\":8,\"GOODSSTOCK\":8,\"GOODSPACKSTOCK\":0,\"ASSOCIATEDNO\":\"\"}"), "GID");
            string list = "[{\"GID\":\"" + gid + "\"}]";
            // Reads one column of the receipt's workflow_using row.
            Func<string, object> state = column => WebSession.Scalar("SELECT " + column + " FROM workflow_using WHERE BSNO = @p0", gid);
            job.Call("Audit", "WMSList", list, "bill", "");   // not submitted: the flow has no step of it to pass, so the bill stays open
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT ISLOCK FROM wms WHERE GID = @p0", gid)));

            Assert.Contains(Ok, job.Call("SubmitAudit", "WMSList", list, "optype", ""));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT ISLOCK FROM wms WHERE GID = @p0", gid)));   // 2 (submitted) in a bit column
            Assert.Equal(2, Convert.ToInt32(state("STEPNO")));   // waiting on step 1
            Assert.Equal(0, Convert.ToInt32(state("FINISHED")));

            // Audit completes the flow. FINISHED becomes 1, LOCKUSER holds the auditor, and one
            // workflow_do row exists for step 1.
            Assert.Contains(Ok, job.Call("Audit", "WMSList", list, "bill", ""));
            Assert.Equal("U0000000-0000-0000-0000-000000000001", Convert.ToString(WebSession.Scalar("SELECT LOCKUSER FROM wms WHERE GID = @p0", gid)));
            Assert.Equal(1, Convert.ToInt32(state("FINISHED")));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM workflow_do WHERE BILLNO = @p0 AND STEPNO = 1", gid)));

            // AuditBack takes its reason in the field named reasean. It clears LOCKUSER, reopens
            // the flow and stores the reason followed by ';'.
            Assert.Contains(Ok, job.Call("AuditBack", "WMSList", list, "bill", "", "reasean", "件数不符"));
            Assert.Equal("", Convert.ToString(WebSession.Scalar("SELECT LOCKUSER FROM wms WHERE GID = @p0", gid)));
            Assert.Equal(0, Convert.ToInt32(state("FINISHED")));
            Assert.Equal("件数不符;", Convert.ToString(state("REASON")));

            // CancelAudit unlocks the receipt and removes its workflow_using row.
            Assert.Contains(Ok, job.Call("CancelAudit", "WMSList", list, "optype", ""));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT ISLOCK FROM wms WHERE GID = @p0", gid)));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM workflow_using WHERE BSNO = @p0", gid)));
        }

        [Fact]
        public void TruckLettersOfABillAreSavedWithTheirTruckAndTruckJobs()
        {
            var job = new MvcJob("MvcShipping/MsOpLetter");
            string bsno = WebSession.Unique("LT", 30);
            // HEAD_TO becomes the truck row's TRUCK, and the letter is named 派车通知.
            Assert.Contains(Ok, job.Call("SaveBLTruck", "opstatus", "add", "data", "{\"LE_ID\":\"\",\"BSNO\":\"" + bsno + "\",\"HEAD_TO\":\"顺达车队\"}", "body", "{\"LE_ID\":\"\",\"BSNO\":\"\",\"YARD\":\"一号堆场\"}"));
            Assert.Equal("顺达车队", Convert.ToString(WebSession.Scalar("SELECT TRUCK FROM op_letter_truck WHERE BSNO = @p0 AND YARD = N'一号堆场'", bsno)));
            Assert.Equal("派车通知", Convert.ToString(WebSession.Scalar("SELECT LETTERNAME FROM op_letter WHERE BSNO = @p0", bsno)));

            // a land transport job of its own, its destination the letter's place and factory (sea export)
            bsno = WebSession.Unique("LS", 30);
            Assert.Contains(Ok, job.Call("SaveLSTruck", "opstatus", "add", "oplb", "海运出口", "data", "{\"LE_ID\":\"\",\"BSNO\":\"" + bsno + "\",\"HEAD_TO\":\"顺达车队\"}", "body", "{\"CustName\":\"上海港\",\"FactoryAddr\":\"工厂路1号\"}"));
            string letter = Convert.ToString(WebSession.Scalar("SELECT LE_ID FROM op_letter WHERE BSNO = @p0", bsno));
            // The truck job is keyed by bill number and letter id. Its customer, area and
            // destination come from HEAD_TO, CustName and FactoryAddr.
            Assert.Equal("顺达车队|上海港|工厂路1号", Convert.ToString(WebSession.Scalar("SELECT F_CustomerName + '|' + DstArea + '|' + DetiNation FROM tValreRelPcHead WHERE RefBillNo = @p0 AND RefBillNoSe = @p1", bsno, letter)));

            // the dispatch from the booking: the letter, its truck and a truck job with the bill's voyage and containers
            bsno = WebSession.Unique("PC", 30);
            Assert.Contains(Ok, job.Call("SavePC", "opstatus", "add", "data", "{\"LE_ID\":\"\",\"BSNO\":\"" + bsno + "\",\"HEAD_TO\":\"顺达车队\"}", "body", "{\"LE_ID\":\"\",\"BSNO\":\"" + bsno + "\",\"CTNS\":\"40HQ*2\"}",
                "bs", "{\"BSNO\":\"" + bsno + "\",\"VESSEL\":\"COSCO\",\"VOYNO\":\"V1\",\"MBLNO\":\"M1\",\"CUSTOMERNAME\":\"测试客户\",\"ETD\":\"2024-06-01\"}"));
            letter = Convert.ToString(WebSession.Scalar("SELECT LE_ID FROM op_letter_truck WHERE BSNO = @p0 AND CTNS = '40HQ*2'", bsno));
            // VoyVeg joins vessel and voyage with a space. CTNS 40HQ*2 splits into type 40HQ and
            // quantity 2, and MblNoSe holds the kind 海运出口.
            Assert.Equal("COSCO V1|40HQ|2|海运出口", Convert.ToString(WebSession.Scalar("SELECT VoyVeg + '|' + ContainerType + '|' + CAST(CAST(ContainerQty AS int) AS nvarchar(10)) + '|' + MblNoSe FROM tValreRelPcHead WHERE RefBillNo = @p0 AND RefBillNoSe = @p1", bsno, letter)));
        }

        /// <summary>A receipt of 10 (entered 2024-06-01, charged from then at 0.8 a day), locked, and an issue of 4
        /// of it on 2024-06-10 with its release fees (120 to the customer, 50 to the truck), entered through the screen.</summary>
        static string ReceiptWithIssue(MvcJob job, string cust, string outno)
        {
            string gid = Json(job.Call("Save", "opstatus", "add", "WMSINBody", "[]", "WMSINBodyDel", "[]", "WMSRATEBody", "[]", "WMSRATEBodyDel", "[]",
                "data", "{\"GID\":\"\",\"WMSDATE\":\"2024-06-01\",\"STARTBILLINGDATE\":\"2024-06-01\",\"FREESTORAGEPERIOD\":0,\"CUSTOMERNAME\":\"" + cust + "\",\"GOODSNAME\":\"铝锭\",\"GOODSRKSL\":10,\"GOODSSTOCK\":10,\"GOODSPACKSTOCK\":0,\"ASSOCIATEDNO\":\"\"}"), "GID");
            // A single rate line of 0.8 a day in steps of 30 days, with no rise and no cap.
            Assert.Contains(Ok, job.Call("SaveRate", "BSNONAME", "BSNO", "BSNO", gid, "WMSRATEBodyDel", "[]",
                "WMSRATEBody", "[{\"GID\":\"" + Guid.NewGuid() + "\",\"BSNO\":\"\",\"FEETYPE\":1,\"FEEGRADE\":1,\"FEESCALE\":30,\"FEEPRICE\":0.8,\"ADDPRICE\":0,\"CAPPRICE\":0,\"FEEUNIT\":\"天\",\"ENDBILLINGDATE\":\"2024-12-31\"}]"));
            // The receipt is locked before the issue is saved against it.
            Assert.Contains("已经费用入账", job.Call("Lock", "data", "[{\"GID\":\"" + gid + "\"}]", "LOCK", "1"));
            string head = "{\"GID\":\"\",\"BSNO\":\"" + outno + "\",\"ASSOCIATEDNO\":\"\",\"INGIDNEW\":\"\",\"ISCHANGE\":\"False\",\"DODATE\":\"2024-06-10\",\"CUSTOMERNAME\":\"" + cust + "\",\"TRUCKNAME\":\"顺达车队\",\"ARFEE\":\"120\",\"APFEE\":\"50\"}";
            string line = "[{\"GID\":\"" + Guid.NewGuid() + "\",\"INBSNO\":\"" + gid + "\",\"OUTBSNO\":\"*\",\"CUSTOMERNAME\":\"" + cust + "\",\"GOODSNAME\":\"铝锭\",\"GOODSPFSL\":4,\"GOODSPACKPFSL\":0,\"STARTBILLINGDATE\":\"2024-06-01\",\"ENDBILLINGDATE\":\"2024-06-10\",\"ENDBILLINGDATEAP\":\"2024-06-10\"}]";
            // ARFEE and APFEE on the head, with TRUCKNAME, are the release fees that LockOut books
            // later.
            Assert.Contains(Ok, job.Call("SaveWMSOUT", "opstatus", "add", "data", head, "WMSOUTDetailBody", line, "WMSOUTDetailBodyDel", "[]"));
            return gid;
        }

        [Fact]
        public void WarehouseIssueIsBookedToItsReleaseFeesAndReleased()
        {
            var job = new MvcJob("MvcShipping/WMS");
            string cust = WebSession.Unique("出库客户"), outno = WebSession.Unique("CK", 20);
            ReceiptWithIssue(job, cust, outno);
            string issue = "[{\"GID\":\"" + Convert.ToString(WebSession.Scalar("SELECT GID FROM wms_out WHERE BSNO = @p0", outno)) + "\"}]";
            // LockOut books 120 of FEETYPE 1 to the customer and 50 of FEETYPE 2 to the truck
            // name.
            Assert.Contains("已经费用入账", job.Call("LockOut", "data", issue, "LOCK", "1"));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT ISLOCK FROM wms_out WHERE BSNO = @p0", outno)));
            Assert.Equal(120m, Convert.ToDecimal(WebSession.Scalar("SELECT AMOUNT FROM ch_fee WHERE WMSOUTBSNO = @p0 AND FEETYPE = 1 AND CUSTOMERNAME = @p1", outno, cust)));
            Assert.Equal(50m, Convert.ToDecimal(WebSession.Scalar("SELECT AMOUNT FROM ch_fee WHERE WMSOUTBSNO = @p0 AND FEETYPE = 2 AND CUSTOMERNAME = N'顺达车队'", outno)));
            // Unlocking removes every fee row keyed by the issue.
            Assert.Contains("已经取消费用入账", job.Call("LockOut", "data", issue, "LOCK", "0"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT ISLOCK FROM wms_out WHERE BSNO = @p0", outno)));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee WHERE WMSOUTBSNO = @p0", outno)));
        }

        [Fact]
        public void WarehouseFeeIsWorkedOutFromTheReceiptsRateAndAgainFromANewBillingStart()
        {
            var job = new MvcJob("MvcShipping/WMS");
            string cust = WebSession.Unique("出库客户"), outno = WebSession.Unique("CK", 20);
            string gid = ReceiptWithIssue(job, cust, outno);
            // 4 issued from 2024-06-01 to 2024-06-10: 9 days at 0.8
            string line = Guid.NewGuid().ToString();
            // strOLDCUSTFEEDATE is the end of the charge. strASSOCIATEDNO tags the fee lines
            // written, which are summed below.
            string fee = job.Call("SetWMSFee", "strSTARTBILLINGDATE", "2024-06-01", "strOLDCUSTFEEDATE", "2024-06-10", "strINBSNO", gid, "strCUSTOMERNAME", cust, "outnums", "4", "strASSOCIATEDNO", line, "strFEETYPE", "1",
                "strUserID", "U0000000-0000-0000-0000-000000000001", "strShowName", "管理员", "sBillno", outno, "ck_jsfee", "true", "isKuCun", "false");
            // 4 × 0.8 × 9 days = 28.8, with 9 the day count between billing start and issue.
            Assert.Contains("\"sumfee\": \"28.8", fee);
            Assert.Contains("\"feedays\": \"9\"", fee);
            Assert.Equal(28.8m, Convert.ToDecimal(WebSession.Scalar("SELECT SUM(OUTFEE) FROM wms_rate_detail WHERE ASSOCIATEDNO = @p0", line)));   // the fee lines it reported are kept
            // charged from 2024-06-03 instead: the issue's fee is 7 days at 0.8
            Assert.Contains(Ok, job.Call("SetNewWMSBillingDate", "WMSGID", gid, "WMSDATE", "2024-06-01", "STARTBILLINGDATE", "2024-06-03", "STARTBILLINGDATEAP", "2024-06-03"));
            // From the later start the issue's fee is 4 × 0.8 × 7 = 22.4.
            Assert.Equal(22.4m, Convert.ToDecimal(WebSession.Scalar("SELECT GOODSOUTFEE FROM wms_out_detail WHERE INBSNO = @p0", gid)));
            Assert.Equal(new DateTime(2024, 6, 3), Convert.ToDateTime(WebSession.Scalar("SELECT STARTBILLINGDATE FROM wms WHERE GID = @p0", gid)));
        }

        [Fact]
        public void WarehouseFeeWithARisingRateChargesEachStepUpToTheIssueDate()
        {
            var job = new MvcJob("MvcShipping/WMS");
            string cust = WebSession.Unique("出库客户"), outno = WebSession.Unique("CK", 20);
            string gid = ReceiptWithIssue(job, cust, outno);
            // the rate rises by 0.2 every 5 days: 4 issued for the 12 days to 2024-06-13 are 5 days at 0.8, 5 at 1.0 and 2 at 1.2
            WebSession.Execute("UPDATE wms_rate SET FEESCALE = 5, ADDPRICE = 0.2 WHERE BSNO = @p0", gid);
            // Day by day: 5 × 0.8 = 4, 5 × 1.0 = 5 and 2 × 1.2 = 2.4. That is 11.4 per unit, and ×
            // 4 gives 45.6.
            string fee = job.Call("SetWMSFee", "strSTARTBILLINGDATE", "2024-06-01", "strOLDCUSTFEEDATE", "2024-06-13", "strINBSNO", gid, "strCUSTOMERNAME", cust, "outnums", "4", "strASSOCIATEDNO", Guid.NewGuid().ToString(), "strFEETYPE", "1",
                "strUserID", "U0000000-0000-0000-0000-000000000001", "strShowName", "管理员", "sBillno", outno, "ck_jsfee", "true", "isKuCun", "false");
            Assert.Contains("\"sumfee\": \"45.6", fee);
            Assert.Contains("\"feedays\": \"12\"", fee);
        }

        [Fact]
        public void BranchBookingSearchForTwoBookingsListsNoOtherCompanysBooking()
        {
            var job = new MvcJob("MvcShipping/MsOpSubSeaOrder");
            string own = WebSession.Unique("SB", 30), other = WebSession.Unique("SB", 30);
            foreach (string bs in new[] { own, other })
                Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"BSNO\":\"" + bs + "\",\"MBLNO\":\"\",\"CUSTOMERNAME\":\"测试客户\",\"BILLTYPE\":0,\"ETD\":\"2024-06-10\"}", "data2", "{}",
                    "body", "[]", "fee", "[]", "feecarrier", "[]", "ortype", "0"));
            // The second booking is moved in SQL to another company id with no agent.
            WebSession.Execute("UPDATE op_sub_seaorder SET COMPANYID = 'C0000000-0000-0000-0308-000000000001', AGENTID = '' WHERE BSNO = @p0", other);
            // the bookings of the user's company (its own or as agent) only, whichever bookings a search names
            string list = job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "BSNO='" + other + "' or BSNO='" + own + "'", "billtype", "0", "ortype", "0");
            Assert.Contains(own, list);
            Assert.DoesNotContain(other, list);
        }

        [Fact]
        public void SeaImportContainerTypesOfASearchForTwoBillsKeepToTheUsersOwnBills()
        {
            string code = WebSession.Unique("si", 6);
            // The restricted session comes from BillFormsListsAndViewsTests.UserWithoutDepartment.
            // The bills are still saved by the admin MvcJob.
            var web = BillFormsListsAndViewsTests.UserWithoutDepartment(code, "modSeaImportList", 3, 3);
            var job = new MvcJob("MvcShipping/MsOpZenmerio");
            string own = WebSession.Unique("SI", 30), other = WebSession.Unique("SI", 30), ownCtn = WebSession.Unique("20Q", 10), otherCtn = WebSession.Unique("40Q", 10);
            // The own bill names the new user's code as SALE, and the other bill names the admin.
            // Each gets its own container type.
            foreach (string bs in new[] { own, other })
                Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"BSNO\":\"" + bs + "\",\"CUSTNO\":\"\",\"MBLNO\":\"\",\"HBLNO\":\"\",\"ETD\":\"2024-06-20\",\"ETA\":\"2024-07-01\",\"BSDATE\":\"2024-06-18\",\"ACCDATE\":\"2024-07\",\"INPUTBY\":\"\",\"CUSTOMERNAME\":\"测试客户\",\"SALE\":\"" + (bs == own ? code : "管理员") + "\"}",
                    "data2", "{\"VESSEL\":\"EVER\"}", "data3", "{\"PKGS\":1}", "body", "[{\"CTN_ID\":\"" + Guid.NewGuid() + "\",\"BSNO\":\"*\",\"CTNALL\":\"" + (bs == own ? ownCtn : otherCtn) + "\",\"CTNNUM\":1}]"));
            // a user who sees his own bills: the container types of a search for two bills are those of his one alone
            string types = web.Post("MvcShipping/MsOpZenmerio/GetCtnList", new Dictionary<string, string> { { "condition", "B.BSNO='" + other + "' or B.BSNO='" + own + "'" } });
            Assert.Contains(ownCtn, types);
            Assert.DoesNotContain(otherCtn, types);
        }

        [Fact]
        public void BulkBillSearchForTwoBillsKeepsToTheUsersOwnBills()
        {
            string code = WebSession.Unique("bk", 6);
            var web = BillFormsListsAndViewsTests.UserWithoutDepartment(code, "modOpBulkOpwt", 3, 3);
            var job = new MvcJob("MvcShipping/MsOpBulk");
            string own = WebSession.Unique("BK", 30), other = WebSession.Unique("BK", 30);
            // Only the own bill carries the new user's code as OP.
            foreach (string bs in new[] { own, other })
                Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"BSNO\":\"" + bs + "\",\"CUSTNO\":\"" + bs + "\",\"ACCDATE\":\"2024-06\",\"CUSTOMERNAME\":\"测试客户\"" + (bs == own ? ",\"OP\":\"" + code + "\"" : "") + "}", "data2", "{}"));
            // a user who sees his own bills: a search for two bills lists his one alone
            string list = web.Post("MvcShipping/MsOpBulk/GetDataList", new Dictionary<string, string> { { "start", "0" }, { "limit", "20" }, { "sort", "" }, { "condition", "BSNO='" + other + "' or BSNO='" + own + "'" } });
            Assert.Contains(own, list);
            Assert.DoesNotContain(other, list);
        }

        [Fact]
        public void RailwayUsualStationsSearchForTwoStationsListsNoOtherStation()
        {
            var job = new MvcJob("MvcShipping/MsOpRailway");
            string usual = Guid.NewGuid().ToString(), other = Guid.NewGuid().ToString(), code = WebSession.Unique("R", 8);
            // Two stations under the same code, with suffix A for the usual one and B for the
            // other.
            foreach (string gid in new[] { usual, other })
                Assert.Contains(Ok, job.Call("SavePort", "opstatus", "add", "data", "{\"GID\":\"" + gid + "\",\"PORTID\":\"" + code + (gid == usual ? "A" : "B") + "\",\"PORTENAME\":\"ERLIAN\",\"PORTCNAME\":\"二连\"}"));
            // The row is sent with ISOFTEN false, after which the station is on the usual list.
            Assert.Contains(Ok, job.Call("UpPortOffen", "data", "[{\"GID\":\"" + usual + "\",\"ISOFTEN\":false}]"));
            // the usual stations (isall false) only, whichever stations a search names
            string list = job.Call("GetPortList", "condition", "PORTID='" + code + "B' or PORTID='" + code + "A'", "sort", "", "isall", "false");
            Assert.Contains(usual, list);
            Assert.DoesNotContain(other, list);
            // Both stations are deleted by bare GID.
            foreach (string gid in new[] { usual, other })
                Assert.Contains(Ok, job.Call("DeletePort", "data", gid));
        }

        [Fact]
        public void CustomsServiceViewSearchForTwoServicesListsNoneOutsideTheCustomsBills()
        {
            var apply = new MvcJob("MvcShipping/MsOpApply");
            string bsno = WebSession.Unique("AP", 30), orphan = WebSession.Unique("SV", 30);
            Assert.Contains(Ok, apply.Call("Save", "opstatus", "add", "data", "{\"BsNo\":\"" + bsno + "\",\"CustNo\":\"\",\"Mblno\":\"\",\"AccDate\":\"2024-06\",\"CustomerName\":\"测试客户\",\"CUSTOMNO\":\"" + bsno + "\"}", "data2", "{}", "body", "[]"));
            var job = new MvcJob("MvcShipping/MsOpApplyService");
            string[] gids = { Guid.NewGuid().ToString(), Guid.NewGuid().ToString() };
            // One service is saved under the customs bill, and one under a bill number that no
            // screen saved.
            for (int i = 0; i < 2; i++)
                Assert.Contains(Ok, job.Call("Save", "bsno", i == 0 ? bsno : orphan, "data", "{\"BSNO\":\"*\",\"OPFIELD\":\"SERVICE1\",\"GID\":\"" + gids[i] + "\",\"STATUS\":\"进行中\",\"SERVICE\":\"报检\"}", "body", "[]"));
            // the services' view lists the services of customs bills (and those the user helps with), whichever services a search names
            string list = job.Call("GetDataViewList", "start", "0", "limit", "20", "sort", "", "condition", "s.GID='" + gids[0] + "' or s.GID='" + gids[1] + "'");
            // The view must list the service of the customs bill and not the other one.
            Assert.Contains(gids[0], list);
            Assert.DoesNotContain(gids[1], list);
        }
    }
}
