using System;
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>Group D (and A), round 3: the buttons of the WebForms pages that no other test presses.</summary>
    public class GroupD2Tests
    {
        // Settlements/DoPaySettlement.aspx: a customer's bills chosen for paying (Settlements/CommonSettlement.aspx's
        // source), posted at once, then its "Cancel settlement" button: the settlement is deleted, its fees open again
        [Fact]
        public void APostedPaySettlementIsCancelledFromItsScreen()
        {
            var web = WebSession.Admin();
            string customer = WebSession.Unique("付费客户"), bsno = WebSession.Unique("BS"), fee = Guid.NewGuid().ToString(), cache = WebSession.Unique("cancel");
            WebSession.Execute("INSERT INTO op_seae (BSNO, CUSTOMERNAME, MBLNO, HBLNO) VALUES (@p0, @p1, @p2, @p3)", bsno, customer, "M" + bsno, "H" + bsno);
            WebSession.Execute("INSERT INTO ch_fee (GID, BSNO, FEETYPE, FEENAME, CUSTOMERNAME, CURRENCY, AMOUNT, SETTLEMENT, ORDERAMOUNT, INVOICE, ORDERINVOICE, FEESTATUS) "
                + "VALUES (@p0, @p1, 2, N'海运费', @p2, 'RMB', 300, 0, 0, 0, 0, 0)", fee, bsno, customer);

            // what CommonSettlement.aspx's script does: the customer's bills found, chosen, posted to the next screen
            string source = "Settlements/SettlementGridSource.aspx?do=paysettle", search = "&search=" + Uri.EscapeDataString("{\"cus\":\"" + customer + "\"}");
            Assert.StartsWith("{rows:[{id:\"", web.Data(source + "&handle=ordersearch" + search));
            string cached = source + "&ordercachename=" + cache + "o&bsnocachename=" + cache + "b&totalcachename=" + cache + "t&postsession=" + cache + "p";
            Assert.Contains("\"state\":1", web.Data(cached + "&handle=cacheorder&op=check" + search));
            Assert.Equal("1", web.Data(cached + "&handle=postpaysettle"));

            string url = "Settlements/DoPaySettlement.aspx?obj=" + cache + "p&currency=1&uex=0.15&rex=6.8";
            string posted = web.PostBack(url, web.Get(url), "", new Dictionary<string, string> { { "h_enter", "2" }, { "sel_settlemode", "3" }, { "txt_remark", "付费结算" } });
            Assert.Contains("结算提交成功", posted);
            string settle = Convert.ToString(WebSession.Scalar("SELECT s.GID FROM ch_fee_settlement s INNER JOIN ch_fee_do d ON d.BILLNO = s.BILLNO WHERE d.FEEID = @p0 AND s.BILLTYPE = 2 AND s.AMOUNTRMB = 300 AND s.ISDELETE = 0", fee));
            Assert.NotEqual("", settle);
            Assert.Equal(300m, Convert.ToDecimal(WebSession.Scalar("SELECT SETTLEMENT FROM ch_fee WHERE GID = @p0 AND FEESTATUS = 9", fee)));

            Assert.Contains("撤销结算成功", web.PostBack(url, posted, "", new Dictionary<string, string> { { "btn_cancelsettle", "Cancel settlement" } }));
            Assert.Equal(true, WebSession.Scalar("SELECT ISDELETE FROM ch_fee_settlement WHERE GID = @p0", settle));
            Assert.Equal(0m, Convert.ToDecimal(WebSession.Scalar("SELECT SETTLEMENT FROM ch_fee WHERE GID = @p0 AND FEESTATUS = 0", fee)));
            Assert.Equal(true, WebSession.Scalar("SELECT ISDELETED FROM ch_fee_do WHERE FEEID = @p0", fee));
        }

        // Shipping/SeaeOrderInfo.aspx, as the order list opens it (Shipping/SeaeOrderEdit.aspx): a submitted
        // booking order entered through the form is audited with its Audit button and becomes a sea export bill
        [Fact]
        public void ASubmittedOrderIsAuditedFromItsForm()
        {
            var web = WebSession.Admin();
            string customer = WebSession.Unique("客户"), page = web.Get("Shipping/SeaeOrderInfo.aspx?handle=add");
            string ordno = System.Text.RegularExpressions.Regex.Match(page, "id=\"hdGid\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
            string ctn = "{\"$type\":\"CalbeRo.Models.JsonCrmSeaeorderctnGroupEntity, CalbeRo\",\"JsonCrmSeaeorderctnEntities\":[{\"$type\":\"CalbeRo.Models.JsonCrmSeaeorderctnEntity, CalbeRo\",\"CrmSeaeorderctn1\":\""
                + Guid.NewGuid() + "\",\"CrmSeaeorderctn2\":\"40HQ\",\"CrmSeaeorderctn3\":2,\"CrmSeaeorderctn4\":\"备注\",\"CrmSeaeorderctn5\":\"" + ordno + "\"}]}";
            web.PostBack("Shipping/SeaeOrderInfo.aspx?handle=add", page, "", new Dictionary<string, string> {
                { "hdEnter", "1" }, { "hd_comboOP", "李四" }, { "hd_comboDOC", "王五" }, { "hd_comboSALE", "张三" }, { "hd_comboCUSTOMERNAME", customer }, { "hd_comboCARRIER", "COSCO" },
                { "tbETD", "2026-12-20" }, { "tbPKGS", "10" }, { "tbKGS", "1000" }, { "tbCBM", "5" }, { "tbSHIPPER", "SHIPPER A" }, { "recvContainer", ctn } });
            Assert.Equal("9", WebSession.Scalar("SELECT ORSTATUS FROM crm_seaeorder WHERE ORDNO = @p0 AND CUSTOMERNAME = @p1", ordno, customer));
            // submitting needs fees (GroupATests.ABookingOrderIsEnteredWithItsContainers): the order is marked submitted here
            WebSession.Execute("UPDATE crm_seaeorder SET ORSTATUS = '1' WHERE ORDNO = @p0", ordno);

            // the frame writes 'shipping/...', which its CreateTab (loaderframework.js) opens under the frame's own folder
            string form = "Shipping/SeaeOrderInfo.aspx?handle=edit&isAudit=&id=" + ordno;
            Assert.Contains("s" + form.Substring(1), web.Get("Shipping/SeaeOrderEdit.aspx?handle=edit&id=" + ordno));
            page = web.Get(form);
            Assert.Contains("reloadParent('" + ordno + "'", web.PostBack(form, page, "", new Dictionary<string, string> { { "btAudit", "Audit" } }));
            Assert.Equal("0", WebSession.Scalar("SELECT ORSTATUS FROM crm_seaeorder WHERE ORDNO = @p0", ordno));
            Assert.Equal(customer, WebSession.Scalar("SELECT CUSTOMERNAME FROM op_seae WHERE BSNO = @p0 AND ORDERTYPE = N'销售订舱' AND OP = N'李四'", ordno));
        }
    }
}
