using System;
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>The profit reports (MsRptOpProfitZou): a sea export bill's profit goes into the month of its business date.</summary>
    public class ProfitByBusinessDateTests
    {
        [Fact]
        public void ASeaExportBillsProfitGoesIntoTheMonthOfItsBusinessDate()
        {
            var job = new MvcJob("MvcShipping/MsRptOpProfitZou");
            string bsno = WebSession.Unique("SEZ", 20);
            // a new bill's business date is the day it is entered: it is changed as the form changes it
            foreach (string op in new[] { "add", "edit" })
                Assert.Contains("\"Success\": true", job.Web.Post("MvcShipping/MsOpSeae/Save", new Dictionary<string, string> { { "opstatus", op },
                    { "data", "{\"BSNO\":\"" + bsno + "\",\"MBLNO\":\"M" + bsno + "\",\"CUSTOMERNAME\":\"月度客户\",\"BSDATE\":\"2024-03-15\",\"ETD\":\"2024-04-02\",\"ACCDATE\":\"2024-03\",\"OP\":\"管理员\"}" },
                    { "data2", "{\"VESSEL\":\"MONTH\"}" }, { "data3", "{\"PKGS\":1}" }, { "body", "[]" } }));
            Assert.Contains("\"Success\": true", job.Web.Post("MvcShipping/MsChFee/Save", new Dictionary<string, string> { { "bsno", bsno }, { "chfeebody",
                "[{\"GId\":\"" + Guid.NewGuid() + "\",\"BsNo\":\"*\",\"FeeType\":1,\"FeeName\":\"海运费\",\"CustomerName\":\"月度客户\",\"UnitPrice\":500,\"Quantity\":1,\"Amount\":500,\"Currency\":\"RMB\",\"ExChangerate\":1,\"FeeStatus\":1,\"IsOpen\":\"0\",\"IsAdvancedpay\":\"0\"}]" } }));
            string months = job.Call("SumListData", "condition", "B.BSNO='" + bsno + "'", "sort", "", "printstr", "", "sumfieldtype", "利润", "startmonth", "2024-02-01", "endmonth", "2024-04-01");
            Assert.Matches("\"MONTHNAME\": \"2024年03月\",\\s*\"MONTHNO\": 1,\\s*\"MONTHNUM\": 500\\.", months);
            Assert.Matches("\"MONTHNAME\": \"2024年04月\",\\s*\"MONTHNO\": 2,\\s*\"MONTHNUM\": 0", months);
            // the month's gain and arrearage lists with only the customer given: the filters left out are no filter
            foreach (string list in new[] { "GetCompareGainInfo", "GetCompareArrearageInfo" })
                Assert.Contains("MBLNO:\"M" + bsno + "\"", job.Call(list, "strYear", "2024", "strMonth", "03", "strCUSTOMER", "月度客户"));
        }
    }
}
