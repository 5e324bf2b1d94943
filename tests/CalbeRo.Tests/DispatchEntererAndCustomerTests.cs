using System;
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>A new dispatch keeps its enterer, and the pickers show its bill's customer.</summary>
    public class DispatchEntererAndCustomerTests
    {
        // A business bill of 客户 and a dispatch made for it, both saved as admin; returns the dispatch's BillNo.
        static string NewDispatch(MvcJob job, string customer)
        {
            string bill = job.Call("Save", "opstatus", "add", "data", "{\"CustCode\":\"KH001\",\"CustName\":\"" + customer + "\",\"BsType\":7}",
                "ctnbody", "[]", "ctndelbody", "[]", "fixbody", "[]", "fixdelbody", "[]", "chfeebody", "[]", "chfeedelbody", "[]");
            int at = bill.IndexOf("\"BillNo\": \"") + 11;
            string saved = job.Web.Post("TruckMng/ValreRelPc/Save", new Dictionary<string, string> {
                { "opstatus", "add" }, { "data", "{\"RefBillNo\":\"" + bill.Substring(at, bill.IndexOf('"', at) - at) + "\",\"BsType\":7,\"YardName\":\"堆场" + customer + "\"}" },
                { "ctnbody", "[]" }, { "ctndelbody", "[]" }, { "fixbody", "[]" }, { "fixdelbody", "[]" }, { "chfeebody", "[]" }, { "chfeedelbody", "[]" } });
            at = saved.IndexOf("\"BillNo\": \"PC") + 11;
            return saved.Substring(at, saved.IndexOf('"', at) - at);
        }

        // The add stores admin's UserCode, UserName, LrDate and YardName, so an own range (3) on the dispatch query finds it.
        [Fact]
        public void ANewDispatchKeepsItsEntererAndIsListedUnderAnOwnRange()
        {
            var job = new MvcJob("TruckMng/ValreRelBs");
            string pc = NewDispatch(job, WebSession.Unique("客户"));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM tValreRelPcHead WHERE BillNo = @p0 AND UserCode = 'admin' AND UserName = N'管理员' AND LrDate IS NOT NULL AND YardName LIKE N'堆场%'", pc)));
            string range = "UPDATE user_authority_range SET VISIBLERANGE = {0} WHERE GID = 'R1000000-0000-0000-0199-000000000002'";
            try
            {
                WebSession.Scalar(string.Format(range, "3"));
                Assert.Contains(pc, job.Web.Post("TruckMng/MsRptPcHeadQry/QryData", new Dictionary<string, string> { { "start", "0" }, { "limit", "20" }, { "sort", "" }, { "condition", "A.BillNo='" + pc + "'" } }));
            }
            finally
            {
                WebSession.Scalar(string.Format(range, "0"));
            }
        }

        // 收费申请选费 (admin's range there is own, 3) lists a dispatch with a fee under kind 9 with its bill's customer.
        [Fact]
        public void TheRecvPickerListsADispatchWithItsBillsCustomer()
        {
            var job = new MvcJob("TruckMng/ValreRelBs");
            string customer = WebSession.Unique("客户"), pc = NewDispatch(job, customer);
            string gid = Convert.ToString(WebSession.Scalar("SELECT gId FROM tValreRelPcHead WHERE BillNo = @p0", pc));
            WebSession.Execute("INSERT INTO ch_fee (GID, BSNO, FEETYPE, FEENAME, CUSTOMERNAME, CURRENCY, AMOUNT, SETTLEMENT, ORDERAMOUNT, FEESTATUS) VALUES (@p0, @p1, 1, N'运费', @p2, 'RMB', 100, 0, 0, 0)", Guid.NewGuid().ToString(), gid, customer);
            string search = Uri.EscapeDataString("{\"cus\":\"" + customer + "\",\"bno\":\"\",\"ves\":\"\",\"voy\":\"\",\"fnm\":\"\",\"bty\":\"9\",\"fty\":\"\",\"cur\":\"\",\"op\":\"\"}");
            Assert.Contains("{id:\"" + gid + "\",data:[\"0\",\"陆运派车\",\"" + customer + "\"",
                job.Web.Data("Settlements/SettlementGridSourceApp.aspx?handle=ordersearch&do=recvsettleapp&bstype=0&ordercachename=" + Guid.NewGuid() + "&search=" + search));
        }
    }
}
