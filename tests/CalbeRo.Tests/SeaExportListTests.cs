using System;
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>MvcShipping/MsOpSeae's list over the bills that the WebForms sea export form enters.</summary>
    public class SeaExportListTests
    {
        [Fact]
        public void ABillEnteredOnTheWebFormsFormIsListedWithTheDateItWasMade()
        {
            var job = new MvcJob("MvcShipping/MsOpSeae");
            string mblno = WebSession.Unique("MB"), page = job.Web.Get("Shipping/SeaExportInfo.aspx?handle=add");
            job.Web.PostBack("Shipping/SeaExportInfo.aspx?handle=add", page, "", new Dictionary<string, string> {
                { "hdEnter", "1" }, { "hd_comboOP", "李四" }, { "hd_comboCUSTOMERNAME", WebSession.Unique("客户") }, { "tbMBLNO", mblno } });
            // the form writes no BSDATE: the row gets the time it is made, which the list converts
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_seae WHERE MBLNO = @p0 AND BSDATE IS NOT NULL", mblno)));
            string list = job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "MBLNO='" + mblno + "'", "load", "");
            Assert.Contains("\"MBLNO\": \"" + mblno + "\"", list);
        }
    }
}
