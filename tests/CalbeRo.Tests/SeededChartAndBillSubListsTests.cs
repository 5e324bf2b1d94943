using System;
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>The ledger's seeded chart of accounts, MsOpApplyService, the bills' sub-lists and new records.</summary>
    public class SeededChartAndBillSubListsTests
    {
        // The seeded chart (db/346): the voucher's account picker lists its detailed accounts of the books' year,
        // and a voucher of two lines on them is saved
        [Fact]
        public void ALedgerVoucherOfTwoLinesIsSavedOnTheSeededChart()
        {
            var job = new MvcJob("MvcShipping/MsCwVouchersGl");
            FinanceScreensTests.FinanceSet(job);
            Assert.Contains("\"ACCIDNAME\":\"1002-银行存款\"", job.Web.Post("CommMng/BasicDataRef/GetCwAccitemsGl", new Dictionary<string, string> { { "condition", "ACCID='1002'" } }));
            string vkno = WebSession.Unique("记", 5);
            string saved = job.Call("SaveEdit", "opstatus", "add", "data", "{\"ORDNO\":\"*\",\"VOUNO\":\"1\",\"VKNO\":\"" + vkno + "\",\"VOUDATE\":\"2024-04-15\",\"ATTACHS\":1}",
                "body", "[{\"GID\":\"*\",\"EXPLAN\":\"收运费\",\"ACCID\":\"1002\",\"ACCALL\":\"银行存款\",\"AMTDR\":600,\"AMTCR\":0,\"DC\":\"借\",\"FCYNO\":\"RMB\"},"
                + "{\"GID\":\"*\",\"EXPLAN\":\"收运费\",\"ACCID\":\"6001\",\"ACCALL\":\"主营业务收入\",\"AMTDR\":0,\"AMTCR\":600,\"DC\":\"贷\",\"FCYNO\":\"RMB\"}]", "DelBody", "[]");
            Assert.Contains("\"Success\": true", saved);
            string ordno = System.Text.RegularExpressions.Regex.Match(saved, "\"ORDNO\": \"(VOU\\w+)\"").Groups[1].Value;
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM cw_vouitems_gl WHERE ORDNO = @p0 AND ACCID IN ('1002', '6001')", ordno)));
        }

        // MsOpApplyService: a service opened from the list by its row (the Index sends the row's BSNO and OPFIELD), its
        // list of the bill's values by its GID, and a STATUS change stored
        [Fact]
        public void AServiceRowIsOpenedAndItsStatusChangeIsStored()
        {
            var job = new MvcJob("MvcShipping/MsOpApplyService");
            string bsno = WebSession.Unique("SV", 30), gid = Guid.NewGuid().ToString();
            job.Web.Post("MvcShipping/MsOpApply/Save", new Dictionary<string, string> { { "opstatus", "add" },
                { "data", "{\"BsNo\":\"" + bsno + "\",\"CustNo\":\"\",\"Mblno\":\"M" + bsno + "\",\"AccDate\":\"2024-06\",\"CustomerName\":\"测试客户\",\"CUSTOMNO\":\"" + bsno + "\"}" }, { "data2", "{}" }, { "body", "[]" } });
            Assert.Contains("保存成功", job.Call("Save", "bsno", bsno, "data", "{\"BSNO\":\"*\",\"OPFIELD\":\"SV1\",\"GID\":\"" + gid + "\",\"STATUS\":\"进行中\",\"SERVICE\":\"报检\"}", "body", "[]"));
            Assert.Contains("\"STATUS\": \"进行中\"", job.Call("GetData", "handle", "edit", "BsNo", bsno, "OPField", "SV1"));
            Assert.Contains("保存成功", job.Call("Save", "bsno", bsno, "data", "{\"BSNO\":\"" + bsno + "\",\"OPFIELD\":\"SV1\",\"GID\":\"" + gid + "\",\"STATUS\":\"完成\",\"SERVICE\":\"报检\"}", "body", "[]"));
            Assert.Equal("完成", WebSession.Scalar("SELECT STATUS FROM op_apply_service WHERE BSNO = @p0", bsno));
            Assert.Contains("\"MBLNO\": \"M" + bsno + "\"", job.Call("GetDataViewList", "start", "0", "limit", "20", "sort", "", "condition", "s.GID='" + gid + "'"));
        }

        // MsOpAirn's cargo as its Edit sends it: new rows keyed "*" (the save gives them the bill's BSNO) are stored,
        // and a row put in the delete list is deleted
        [Fact]
        public void TwoCargoRowsOfAnAirBillAreStoredAndOneDeleted()
        {
            var job = new MvcJob("MvcShipping/MsOpAirn");
            string mblno = WebSession.Unique("MB"), first = Guid.NewGuid().ToString(), second = Guid.NewGuid().ToString();
            string bill = job.Call("Save", "opstatus", "add", "data", "{\"MBLNO\":\"" + mblno + "\",", "data2", "{\"CUSTOMERNAME\":\"测试客户\",", "data3", "\"REMARK\":\"\"}", "CargoBody", "[]", "CargoDelBody", "[]");
            string bsno = System.Text.RegularExpressions.Regex.Match(bill, "\"BSNO\": \"([^\"]+)\"").Groups[1].Value;
            Func<string, string, string> row = (gid, name) => "{\"GID\":\"" + gid + "\",\"BSNO\":\"*\",\"CARGONAME\":\"" + name + "\",\"BOXCOUNT\":\"10\"}";
            string head = "{\"BSNO\":\"" + bsno + "\",\"MBLNO\":\"" + mblno + "\",";
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "edit", "data", head, "data2", "\"CUSTOMERNAME\":\"测试客户\",", "data3", "\"REMARK\":\"\"}", "CargoBody", "[" + row(first, "纸箱") + "," + row(second, "木箱") + "]", "CargoDelBody", "[]"));
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM OP_AIRN_CARGO WHERE BSNO = @p0", bsno)));
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "edit", "data", head, "data2", "\"CUSTOMERNAME\":\"测试客户\",", "data3", "\"REMARK\":\"\"}", "CargoBody", "[]", "CargoDelBody", "[{\"GID\":\"" + first + "\",\"BSNO\":\"" + bsno + "\"}]"));
            Assert.Equal(second, WebSession.Scalar("SELECT GID FROM OP_AIRN_CARGO WHERE BSNO = @p0", bsno));
        }

        // MsOpAirn_Freight: a new plan is saved under the GID that its Save gives it (the Edit sends none and keeps the
        // record the Save answers), so saving it again changes that record
        [Fact]
        public void ANewFreightPlanSavedTwiceIsOneRecord()
        {
            var job = new MvcJob("MvcShipping/MsOpAirn_Freight");
            string plan = WebSession.Unique("计划");
            string saved = job.Call("Save", "opstatus", "add", "data", "{\"GID\":\"\",\"DESCRIPTION\":\"" + plan + "\",\"CUSTOMERNAME\":\"测试客户\"}", "CargoBody", "[]", "CargoDelBody", "[]");
            string gid = System.Text.RegularExpressions.Regex.Match(saved, "\"GID\": \"([^\"]+)\"").Groups[1].Value;
            Assert.Equal(gid, WebSession.Scalar("SELECT GID FROM OpAirn_FreightPLAN WHERE DESCRIPTION = @p0", plan));
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "edit", "data", "{\"GID\":\"" + gid + "\",\"DESCRIPTION\":\"" + plan + "\",\"CUSTOMERNAME\":\"测试客户\",\"AREA\":\"华东\"}", "CargoBody", "[]", "CargoDelBody", "[]"));
            Assert.Equal("华东", WebSession.Scalar("SELECT AREA FROM OpAirn_FreightPLAN WHERE DESCRIPTION = @p0", plan));
        }

        // MsOpAiri's FenList: a house bill keyed MASTERNO * (a BSNO of its own) is made under the master, and its
        // house bill number given again is refused
        [Fact]
        public void AHouseBillIsMadeUnderAMasterAndItsNumberNotRepeated()
        {
            var job = new MvcJob("MvcShipping/MsOpAiri");
            string master = WebSession.Unique("AI", 30), house = Guid.NewGuid().ToString(), hblno = WebSession.Unique("H");
            WebSession.Execute("INSERT INTO op_airi (BSNO, MASTERNO, MBLNO, CUSTNO, CUSTOMERNAME, CORPID, ACCDATE, ETA, BSDATE, CREATETIME, BSSTATUS, FEESTATUS) VALUES (@p0, @p0, @p0, @p0, N'测试客户', 'C0000000-0000-0000-0000-000000000001', '2024-06', '2024-06-01', '2024-06-01', '2024-06-01', 0, 0)", master);
            Func<string, string> fen = gid => "[{\"BSNO\":\"" + gid + "\",\"MASTERNO\":\"*\",\"CUSTNO\":\"\",\"HBLNO\":\"" + hblno + "\",\"CUSTOMERNAME\":\"测试客户\",\"ACCDATE\":\"2024-06\",\"ETA\":\"2024-06-01\"}]";
            Assert.Contains("\"Success\": true", job.Call("SaveFen", "bsno", master, "fenbody", fen(house)));
            Assert.Contains(hblno, job.Call("GetFenList", "start", "0", "limit", "20", "sort", "", "condition", "MASTERNO='" + master + "'"));
            Assert.Equal(master, WebSession.Scalar("SELECT MASTERNO FROM op_airi WHERE BSNO = @p0", house));
            Assert.Contains("分提单号重复", job.Call("SaveFen", "bsno", master, "fenbody", fen(Guid.NewGuid().ToString())));
        }

        // MsOpRailway's Edit: the bill's Save stores the containers it sends (op_ctn, replaced by the list: new rows with a
        // CTN_ID of their own) and its new tracking row keyed BSNO * under the bill; a container left out is gone
        [Fact]
        public void TwoContainersOfARailwayBillAreStoredAndOneLeftOut()
        {
            var job = new MvcJob("MvcShipping/MsOpRailway");
            string bsno = WebSession.Unique("RW", 30), first = Guid.NewGuid().ToString(), second = Guid.NewGuid().ToString();
            Func<string, string, string> ctn = (id, no) => "{\"CTN_ID\":\"" + id + "\",\"BSNO\":\"*\",\"CTNALL\":\"20GP\",\"CTNNUM\":1,\"CNTRNO\":\"" + no + "\",\"KGS\":1000}";
            string bill = "{\"BSNO\":\"" + bsno + "\",\"CUSTNO\":\"\",\"MBLNO\":\"\",\"ACCDATE\":\"2024-06\",\"CUSTOMERNAME\":\"测试客户\"}";
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add", "data", bill, "data2", "{}",
                "body", "[{\"BSNO\":\"*\",\"SORTNO\":\"1\",\"ACTIVITY\":\"发车\",\"TRACKDATE\":\"2024-06-01\"}]", "ctnbody", "[" + ctn(first, "TGHU0000001") + "," + ctn(second, "TGHU0000002") + "]"));
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_ctn WHERE BSNO = @p0", bsno)));
            Assert.Equal("发车", WebSession.Scalar("SELECT ACTIVITY FROM op_railway_tracking WHERE BSNO = @p0", bsno));
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "edit", "data", bill, "data2", "{}", "body", "[]", "ctnbody", "[" + ctn(second, "TGHU0000002") + "]"));
            Assert.Equal(second, WebSession.Scalar("SELECT CTN_ID FROM op_ctn WHERE BSNO = @p0", bsno));
        }
    }
}
