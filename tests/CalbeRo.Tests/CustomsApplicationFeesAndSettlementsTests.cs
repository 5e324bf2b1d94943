using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>A customs application's fees in the fee lists and the WebForms settlement picker, WebForms settlements in the MVC settlement list,
    /// a new warehouse issue's creation time.</summary>
    public class CustomsApplicationFeesAndSettlementsTests
    {
        // An action of a screen that another screen opens (MsChFee's from a bill's FeeEdit, Chfee_settlement's
        // from its pay and receipt lists), posted as the signed-in user's browser posts it.
        static string Call(string action, params string[] fields)
        {
            var web = new WebSession();
            web.LogIn("DEMO", "admin", "123456");
            var form = new Dictionary<string, string>();
            for (int i = 0; i + 1 < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
            return web.Post(action, form);
        }

        // A fee made on a customs application (op_apply, MsChFee's Save as TemplateAddIndex sends it) is offered by
        // 付费申请's and the invoice application's fee lists (v_op_bill holds the bill), searched by the fee's customer.
        [Fact]
        public void ACustomsApplicationsFeeIsInTheApplicationsFeeLists()
        {
            string bsno = Guid.NewGuid().ToString(), mblno = WebSession.Unique("AP"), customer = WebSession.Unique("报关客户");
            WebSession.Execute("INSERT INTO op_apply (BSNO, MBLNO, CUSTOMERNAME, CORPID, ACCDATE, BSDATE) VALUES (@p0, @p1, @p2, 'C0000000-0000-0000-0000-000000000001', '2026-12', '2026-12-01')", bsno, mblno, customer);
            foreach (int type in new[] { 1, 2 })
                Call("MvcShipping/MsChFee/Save", "bsno", bsno, "chfeebody", "[{\"GId\":\"" + Guid.NewGuid() + "\",\"BsNo\":\"*\",\"FeeType\":\"" + type + "\",\"FeeStatus\":\"1\",\"FeeName\":\"报关费\",\"CustomerName\":\"" + customer + "\",\"UnitPrice\":\"80\",\"Quantity\":\"1\",\"Amount\":\"80\",\"Currency\":\"RMB\",\"ExChangerate\":\"1\"}]");
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee WHERE BsNo = @p0", bsno)));
            string pay = new MvcJob("Account/Chfee_payapplication").Call("GetFeeDataList", "start", "0", "limit", "1000", "sort", "", "condition", "f.CUSTOMERNAME='" + customer + "'");
            Assert.Contains("\"MBLNO\": \"" + mblno + "\"", pay);
            Assert.Contains(mblno, new MvcJob("Account/Chfee_invoiceapplication").Call("GetFeeDataList", "start", "0", "limit", "1000", "sort", "", "condition", "f.CUSTOMERNAME='" + customer + "'"));
        }

        // A settlement made on the WebForms screens (CommonPaySettlement, DoSettlement: FeeDoDA's lines) opens on the
        // MVC settlement list (Chfee_settlement's GetBillList), its lines at the rate 1 of ch_fee_do's default.
        [Fact]
        public void AWebFormsSettlementsLinesAreListedByTheMvcSettlementList()
        {
            var web = WebSession.Admin();
            string bsno = WebSession.Unique("BS"), fee = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO op_seae (BSNO, CUSTOMERNAME, MBLNO, HBLNO) VALUES (@p0, N'青岛船代', @p1, @p1)", bsno, "M" + bsno);
            WebSession.Execute("INSERT INTO ch_fee (GID, BSNO, FEETYPE, FEENAME, CUSTOMERNAME, CURRENCY, AMOUNT, SETTLEMENT, FEESTATUS, ORDERAMOUNT, EXCHANGERATE) VALUES (@p0, @p1, 2, N'海运费', N'青岛船代', 'RMB', 300, 0, 0, 0, 1)", fee, bsno);
            string page = web.Get("Settlements/CommonPaySettlement.aspx");
            string cache = "{\"fees\":[{\"id\":\"" + fee + "\",\"type\":\"2\",\"cur\":\"RMB\",\"stl\":\"300\",\"cstl\":\"300\",\"ustl\":\"300\",\"cus\":\"QDCD\",\"fname\":\"OF\",\"bsno\":\"" + bsno + "\",\"ocstl\":\"300\"}]}";
            web.PostBack("Settlements/CommonPaySettlement.aspx", page, "", new Dictionary<string, string> { { "h_feecache", cache } });
            string url = "Settlements/DoSettlement.aspx?obj=paysettlesession&currency=RMB&uex=0.15&rex=6.8";
            string done = web.PostBack(url, web.Get(url), "", new Dictionary<string, string> {
                { "h_enter", "1" }, { "sel_settlemode", "3" }, { "h_settleinfo", "{\"settles\":[{\"id\":\"RMB\",\"cur\":\"RMB\",\"amount\":\"300\",\"account\":\"\",\"bank\":\"\"}]}" } });
            string billno = Regex.Match(done, "id=\"txt_billNO\" type=\"text\" value=\"([^\"]+)\"").Groups[1].Value;
            string lines = Call("Account/Chfee_settlement/GetBillList", "condition", "BILLNO='" + billno + "'", "sort", "");
            Assert.Contains("\"BSNO\": \"" + bsno + "\"", lines);
            Assert.Contains("\"EXCHANGERATE\": 1", lines);
        }

        // A customs application's audited fee is offered by the WebForms settlement picker (CommonPaySettlement's bill
        // search, SettlementGridSource ordersearch): VW_Settlement holds op_apply as 报关业务, the picker's kind 11.
        [Fact]
        public void ACustomsApplicationsAuditedFeeIsOfferedForSettlement()
        {
            string bsno = Guid.NewGuid().ToString(), mblno = WebSession.Unique("AP"), customer = WebSession.Unique("报关客户");
            WebSession.Execute("INSERT INTO op_apply (BSNO, MBLNO, CUSTOMERNAME, CORPID, ACCDATE, BSDATE) VALUES (@p0, @p1, @p2, 'C0000000-0000-0000-0000-000000000001', '2026-12', '2026-12-01')", bsno, mblno, customer);
            WebSession.Execute("INSERT INTO ch_fee (GID, BSNO, FEETYPE, FEENAME, CUSTOMERNAME, CURRENCY, AMOUNT, SETTLEMENT, FEESTATUS, ORDERAMOUNT, EXCHANGERATE) VALUES (@p0, @p1, 2, N'报关费', @p2, 'RMB', 60, 0, 0, 0, 1)", Guid.NewGuid().ToString(), bsno, customer);
            string list = WebSession.Admin().Get("Settlements/SettlementGridSource.aspx?handle=ordersearch&do=paysettle&search=" + Uri.EscapeDataString("{\"cus\":\"\",\"bno\":\"" + mblno + "\",\"bty\":\"11\"}"));
            Assert.Contains(bsno, list);
            Assert.Contains("报关业务", list);
        }

        // WMSOUTMain's Edit: a new issue (SaveWMSOUT, add) is stored with the time it is made, not 1900-01-01.
        [Fact]
        public void ANewWarehouseIssueKeepsItsCreationTime()
        {
            string customer = WebSession.Unique("出库客户");
            new MvcJob("MvcShipping/WMS").Call("SaveWMSOUT", "opstatus", "add", "data", "{\"BSNO\":\"*\",\"CUSTOMERNAME\":\"" + customer + "\",\"DODATE\":\"2026-12-10\"}",
                "WMSOUTDetailBody", "[]", "WMSOUTDetailBodyDel", "[]");
            Assert.True(Convert.ToDateTime(WebSession.Scalar("SELECT CREATETIME FROM WMS_OUT WHERE CUSTOMERNAME = @p0", customer)).Year > 2000);
        }
    }
}
