using System;
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>Group G: MvcShipping's bills, operations, fees and warehouse screens, opened from the menu.</summary>
    public class GroupGTests
    {
        const string Ok = "\"Success\": true";

        static string List(MvcJob job, string condition, string action = "GetDataList")
        {
            return job.Call(action, "start", "0", "limit", "20", "sort", "", "condition", condition, "load", "");
        }

        [Fact]
        public void AirImportBillIsSavedListedLoadedRefusedTwiceAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsOpAiri");
            string bsno = WebSession.Unique("AI", 30), mblno = WebSession.Unique("MB");
            string bill = "{\"BSNO\":\"" + bsno + "\",\"CUSTNO\":\"\",\"MBLNO\":\"" + mblno + "\",\"HBLNO\":\"\",\"ETA\":\"2024-06-03\",\"ACCDATE\":\"2024-06\",\"CUSTOMERNAME\":\"测试客户\"}";
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", bill, "data2", "{\"PKGS\":5,\"KGS\":120}"));
            Assert.Contains(bsno, List(job, "B.MBLNO='" + mblno + "'"));
            Assert.Contains("\"KGS\": 120", job.Call("GetData", "handle", "edit", "condition", "BSNO='" + bsno + "'"));
            Assert.Contains("主提单号重复", job.Call("Save", "opstatus", "add", "data", bill.Replace(bsno, bsno + "B"), "data2", "{}"));
            Assert.Contains(Ok, job.Call("Delete", "data", "{\"BSNO\":\"" + bsno + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_airi WHERE BSNO = @p0", bsno)));
        }

        [Fact]
        public void OtherBusinessBillIsSavedListedLoadedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsOpOther");
            string bsno = WebSession.Unique("OT", 30);
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"BSNO\":\"" + bsno + "\",\"CUSTNO\":\"\",\"MBLNO\":\"\",\"OPLBNAME\":\"综合业务\",\"ETD\":\"2024-06-03\",\"BSDATE\":\"2024-06-01\",\"ACCDATE\":\"2024-06\",\"CUSTOMERNAME\":\"测试客户\"}", "data2", "{\"GOODSNAME\":\"钢材\"}"));
            Assert.Contains(bsno, List(job, "BSNO='" + bsno + "'"));
            Assert.Contains("钢材", job.Call("GetData", "handle", "edit", "condition", "BSNO='" + bsno + "'"));
            Assert.Contains(Ok, job.Call("Delete", "data", "{\"BSNO\":\"" + bsno + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_other WHERE BSNO = @p0", bsno)));
        }

        [Fact]
        public void BulkBillIsSavedListedLoadedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsOpBulk");
            string bsno = WebSession.Unique("BK", 30);
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"BSNO\":\"" + bsno + "\",\"CUSTNO\":\"\",\"MBLNO\":\"\",\"ETD\":\"2024-06-03\",\"ACCDATE\":\"2024-06\",\"CUSTOMERNAME\":\"测试客户\"}", "data2", "{\"GOODSNAME\":\"煤炭\"}"));
            Assert.Contains(bsno, List(job, "BSNO='" + bsno + "'"));
            Assert.Contains("煤炭", job.Call("GetData", "handle", "edit", "condition", "BSNO='" + bsno + "'"));
            Assert.Contains(Ok, job.Call("Delete", "data", "{\"BSNO\":\"" + bsno + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_bulk WHERE BSNO = @p0", bsno)));
        }

        [Fact]
        public void RailwayBillIsSavedListedWithItsLockStateLoadedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsOpRailway");
            string bsno = WebSession.Unique("RW", 30);
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"BSNO\":\"" + bsno + "\",\"CUSTNO\":\"\",\"MBLNO\":\"\",\"ACCDATE\":\"2024-06\",\"CUSTOMERNAME\":\"测试客户\",\"TRAINNO\":\"X8001\"}", "data2", "{}", "body", "[]", "ctnbody", "[]"));
            string list = List(job, "BSNO='" + bsno + "'");
            Assert.Contains(bsno, list);
            Assert.Contains("\"BSSTATUSREF\": \"未锁定\"", list);
            Assert.Contains("X8001", job.Call("GetData", "handle", "edit", "condition", "BSNO='" + bsno + "'"));
            Assert.Contains(Ok, job.Call("Delete", "data", "{\"BSNO\":\"" + bsno + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_railway WHERE BSNO = @p0", bsno)));
        }

        [Fact]
        public void CustomsApplicationIsSavedListedLoadedAndDeleted()
        {
            var job = new MvcJob("MvcShipping/MsOpApply");
            string bsno = WebSession.Unique("AP", 30);
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"BsNo\":\"" + bsno + "\",\"CustNo\":\"\",\"Mblno\":\"\",\"AccDate\":\"2024-06\",\"CustomerName\":\"测试客户\",\"CUSTOMNO\":\"" + bsno + "\"}", "data2", "{}", "body", "[]"));
            Assert.Contains(bsno, List(job, "BsNo='" + bsno + "'"));
            Assert.Contains("\"CUSTOMNO\": \"" + bsno, job.Call("GetData", "handle", "edit", "condition", "BsNo='" + bsno + "'"));
            Assert.Contains(Ok, job.Call("Delete", "data", "{\"BsNo\":\"" + bsno + "\"}"));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_apply WHERE BSNO = @p0", bsno)));
        }
    }
}
