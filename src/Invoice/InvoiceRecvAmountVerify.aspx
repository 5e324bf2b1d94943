<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="InvoiceRecvAmountVerify.aspx.cs" Inherits="CalbeRo.Invoice.InvoiceRecvAmountVerify" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>InvoiceRecvAmountVerify</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="btn_settle" runat="server"><input type="button" value="Verify" onclick="settle()" /></div>
        <label for="ck_usd">usd</label> <input type="checkbox" id="ck_usd" runat="server" />
        <label for="ck_rmb">rmb</label> <input type="checkbox" id="ck_rmb" runat="server" />
        <label for="txt_rmbtotal">rmbtotal</label> <input type="text" id="txt_rmbtotal" runat="server" />
        <label for="txt_usdtotal">usdtotal</label> <input type="text" id="txt_usdtotal" runat="server" />
        <label for="sel_settlemode">settlemode</label> <select id="sel_settlemode" runat="server"></select>
        <label for="sel_rmbbank">rmbbank</label> <select id="sel_rmbbank" runat="server" datasourceid="ds_rmbbank" datatextfield="BANK" datavaluefield="GID"></select>
        <label for="sel_usdbank">usdbank</label> <select id="sel_usdbank" runat="server" datasourceid="ds_usdbank" datatextfield="BANK" datavaluefield="GID"></select>
        <asp:SqlDataSource ID="ds_rmbbank" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" SelectCommand="SELECT GID, BANKNAME + ' ' + ACCOUNT AS BANK FROM sys_bank WHERE CURRENCY = 'RMB'" />
        <asp:SqlDataSource ID="ds_usdbank" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" SelectCommand="SELECT GID, BANKNAME + ' ' + ACCOUNT AS BANK FROM sys_bank WHERE CURRENCY = 'USD'" />
        <label for="txt_customer">customer</label> <input type="text" id="txt_customer" runat="server" />
        <label for="txt_rate">rate</label> <input type="text" id="txt_rate" runat="server" />
        <input type="button" value="Recalculate" onclick="showTotals('verifyfeerate')" />
        <label for="txt_settleTime">settleTime</label> <input type="text" id="txt_settleTime" runat="server" />
        <div id="mygrid_container_feelist" runat="server"></div>
        <table id="fees" border="1"><thead><tr><th></th><th>CUSTNO</th><th>MBLNO</th><th>HBLNO</th><th>CUSTOMERNAME</th><th>FEENAME</th><th>FEETYPE</th><th>SETTLEMENT</th><th>UNSETTLE</th><th>INVOICE</th><th>UNIT</th><th>UNITPRICE</th><th>QUANTITY</th><th>AMOUNT</th><th>CURRENCY</th><th>EXCHANGERATE</th><th>ENTERDATE</th><th>BSNO</th><th>REMARK</th></tr></thead><tbody></tbody></table>
        <label for="txt_doamount">amount verified of the chosen fee</label> <input type="text" id="txt_doamount" />
        <input type="button" value="Change amount" onclick="changeAmount()" />
        <input type="hidden" id="hid_fee" />
        <div id="mygrid_container_recv" runat="server"></div>
        <table id="recv" border="1"><thead><tr><th></th><th>CUSTOMER</th><th>CURRENCY</th><th>AMOUNT</th><th>UNSETTLED</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="h_invoiceid" runat="server" />
        <input type="hidden" id="h_feelist" runat="server" />
        <input type="hidden" id="h_post" runat="server" />
        <input type="hidden" id="h_bankcache" runat="server" />
        <input type="hidden" id="h_rmbtotal" runat="server" />
        <input type="hidden" id="h_usdtotal" runat="server" />
        <input type="hidden" id="h_cacheid" runat="server" />
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_verifycache" runat="server" />
        <input type="hidden" id="h_recvamount" runat="server" />
        <input type="hidden" id="h_docurrency" runat="server" />
    </form>
    <script type="text/javascript">
        // The invoice's unverified fees, each clicked into (or out of) the verification cache h_cacheid (the
        // code-behind reads it), a chosen one at the amount typed (editverifyfee), are settled against the received amounts of the cache h_verifycache: their totals
        // in h_rmbtotal / h_usdtotal, what each received amount gives in h_recvamount; h_post 1 saves.
        function value(id) { return document.getElementById(id).value; }
        function setValue(id, v) { document.getElementById(id).value = v; }
        setValue("h_cacheid", "recvverify" + new Date().getTime());
        var source = "InvoiceApplicationGridSource.aspx?invoiceid=" + value("h_invoiceid") + "&cachename=" + value("h_cacheid"), fees = [], received = [], totals = { RMB: 0, USD: 0 };
        Grid.load("fees", source + "&handle=unverificationfee&cur_page=1&show_page=100", "hid_fee", function (rows) {
            fees = rows;
            document.getElementById("fees").onclick = function () {
                var trs = this.getElementsByTagName("tr"), chosen = false;
                for (var i = 0; i < trs.length; i++) {
                    var id = trs[i].getAttribute("data-id"), on = trs[i].className === "selected";
                    if (!id || trs[i].getAttribute("data-in") === String(on)) continue;
                    trs[i].setAttribute("data-in", String(on));
                    showTotals("checkverifyfee&checktype=" + (on ? 1 : 2) + "&verifyfee=" + id);
                }
            };
        });
        Grid.load("recv", "../Settlements/SettlementGridSource.aspx?handle=getverifycache&verifycachename=" + value("h_verifycache"), null, function (rows) {
            received = rows;
            if (rows.length > 0 && value("txt_customer") === "") setValue("txt_customer", rows[0].data[1]);
        });
        // The chosen fees' totals as the source computes them ({verify:[{rmb,usd}]}) at the rate typed, in the
        // received amounts' currency: USD (2), RMB (1), or each in its own (3).
        function settleType() {
            var c = {};
            for (var j = 0; j < received.length; j++) c[received[j].data[2]] = true;
            return c.USD && c.RMB ? 3 : c.USD ? 2 : 1;
        }
        function showTotals(handle) {
            var total = (Grid.parse(Grid.text(source + "&handle=" + handle + "&rate=" + (parseFloat(value("txt_rate")) || 1) + "&settletype=" + settleType()))[0] || {}).verify;
            if (!total) return;
            totals = { RMB: total[0].rmb, USD: total[0].usd };
            setValue("txt_rmbtotal", totals.RMB); setValue("txt_usdtotal", totals.USD);
        }
        function changeAmount() {
            var id = value("hid_fee").split(",")[0], amount = parseFloat(value("txt_doamount"));
            for (var i = 0; i < fees.length && !isNaN(amount); i++) {
                if (fees[i].id !== id) continue;
                showTotals("editverifyfee&verifyfee=" + id + "&doamount=" + amount + "&unamount=" + (parseFloat(fees[i].data[8]) - amount));
                document.getElementById("fees").tBodies[0].rows[i].cells[7].textContent = String(amount);
            }
        }
        function settle() {
            var recv = [], left = { RMB: totals.RMB, USD: totals.USD };
            for (var j = 0; j < received.length; j++) {
                var cur = received[j].data[2], take = Math.min(left[cur] || 0, parseFloat(received[j].data[4]));
                if (take <= 0) continue;
                recv.push({ id: received[j].id, cur: cur, cstl: String(take), ustl: "0" });
                left[cur] -= take;
            }
            setValue("h_recvamount", JSON.stringify({ recv: recv }));
            setValue("h_rmbtotal", totals.RMB); setValue("h_usdtotal", totals.USD);
            document.getElementById("ck_rmb").checked = totals.RMB !== 0 && totals.USD === 0;
            document.getElementById("ck_usd").checked = totals.USD !== 0 && totals.RMB === 0;
            setValue("h_customer", value("txt_customer"));
            setValue("h_post", "1");
            document.getElementById("form1").submit();
        }
    </script>
</body>
</html>
