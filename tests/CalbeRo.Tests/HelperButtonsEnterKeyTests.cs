using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>The helper buttons that a list's script clicks (btDel, btExcel1...) are no submit
    /// buttons, so Enter in a search box presses none of them; the post they send (__doPostBack) still acts.</summary>
    public class HelperButtonsEnterKeyTests
    {
        [Fact]
        public void EnterPressesNoHelperAndTheScriptsBtDelStillDeletes()
        {
            var web = WebSession.Admin();
            foreach (string list in new[] { "Shipping/SeaeOrderList.aspx", "PriceCarrier/CrmPriceCarrierList.aspx", "PriceCarrier/CrmPriceCarrierLCList.aspx", "PriceCarrier/CrmPriceCarrierLCLList.aspx" })
            {
                string html = web.Get(list);
                Assert.DoesNotContain("type=\"submit\"", html);
                Assert.Contains("<input type=\"button\" name=\"btDel\" value=\"Del\" onclick=\"__doPostBack(&#39;btDel&#39;", html);
            }
            string ordno = WebSession.Unique("I92B");
            WebSession.Execute("INSERT INTO crm_seaeorder (ORDNO, ORSTATUS, CUSTOMERNAME) VALUES (@p0, '9', N'测试客户')", ordno);
            string page = web.Get("Shipping/SeaeOrderList.aspx");
            web.PostBack("Shipping/SeaeOrderList.aspx", page, "btDel", new Dictionary<string, string> { { "hid_id", ordno } });
            Assert.Equal(0, (int)WebSession.Scalar("SELECT COUNT(*) FROM crm_seaeorder WHERE ORDNO = @p0", ordno));
        }
    }
}
