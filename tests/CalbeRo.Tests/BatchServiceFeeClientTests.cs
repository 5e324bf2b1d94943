/*
 * Checks that the batch service-fee action charges a template's 委托单位 (client) fee to the bill's
 * own client. It saves an op_other bill with SERVICE1 set and adds a template detail tied to
 * SERVICE1. It then reads the client back from GetDataList, posts bill and template to
 * PiliangServiceFee, and looks up the stored ch_fee row's CUSTOMERNAME.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>The chosen bills' service fees, posted as PiLiangServiceFeeEdit posts them.</summary>
    public class BatchServiceFeeClientTests
    {
        // MsOpOther's PiLiangServiceFeeEdit: each bill listed by GetDataList is posted as {BSNO, CUSTOMERNAME}, and the template's 委托单位 fee is stored with that client
        [Fact]
        public void AServiceFeeOfTheClientIsStoredWithTheBillsClient()
        {
            var job = new MvcJob("MvcShipping/MsOpOther");
            // bsno is unique per run, so the fee lookup at the end can only find this bill's fee.
            string bsno = WebSession.Unique("SF", 30), cust = WebSession.Unique("客户"), template = Guid.NewGuid().ToString();
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add", "data", "{\"BSNO\":\"" + bsno + "\",\"CUSTNO\":\"\",\"MBLNO\":\"\",\"ACCDATE\":\"2024-06\",\"CUSTOMERNAME\":\"" + cust + "\",\"IsSERVICE1\":\"1\"}", "data2", "{}"));
            // The detail's OPField SERVICE1 matches the IsSERVICE1 flag saved on the bill, and
            // CustomerType 委托单位 asks for the fee to go to the bill's client.
            WebSession.Execute("INSERT INTO code_service_fee_templatedetail (GID, TEMPLATEID, FEENAME, OPField, CustomerType, UNITPRICE, TAXRATE, EXCHANGERATE, CURRENCY) VALUES (@p0, @p1, '报关费', 'SERVICE1', '委托单位', 100, 0, 1, 'RMB')", Guid.NewGuid().ToString(), template);
            string listed = job.Call("GetDataList", "start", "0", "limit", "1000", "sort", "", "condition", "op_other.BSNO='" + bsno + "'");
            // The client is taken from the list answer, as the batch screen posts it, rather than
            // from the value saved above.
            string client = Regex.Match(listed, "\"CUSTOMERNAME\": \"([^\"]*)\"").Groups[1].Value;
            Assert.Contains("\"Success\": true", job.Call("PiliangServiceFee", "bill", "[{\"BSNO\":\"" + bsno + "\",\"CUSTOMERNAME\":\"" + client + "\"}]", "fee", "[{\"TemplateID\":\"" + template + "\"}]"));
            // The fee row must carry the client saved on the bill.
            Assert.Equal(cust, WebSession.Scalar("SELECT CUSTOMERNAME FROM ch_fee WHERE BSNO = @p0 AND FEENAME = N'报关费'", bsno));
        }
    }
}
