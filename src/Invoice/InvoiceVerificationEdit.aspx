<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="InvoiceVerificationEdit.aspx.cs" Inherits="CalbeRo.Invoice.InvoiceVerificationEdit" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>InvoiceVerificationEdit</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="btn_settle" runat="server"><input type="button" value="Settle" onclick="settle()" /></div>
        <label for="ck_usd">usd</label> <input type="checkbox" id="ck_usd" runat="server" />
        <label for="ck_rmb">rmb</label> <input type="checkbox" id="ck_rmb" runat="server" />
        <label for="txt_rmbtotal">rmbtotal</label> <input type="text" id="txt_rmbtotal" runat="server" />
        <label for="txt_usdtotal">usdtotal</label> <input type="text" id="txt_usdtotal" runat="server" />
        <label for="sel_settlemode">settlemode</label> <select id="sel_settlemode" runat="server"><option value="1">现金</option><option value="2">发票</option><option value="3" selected="selected">电汇</option><option value="4">转账</option><option value="5">承兑汇票</option></select>
        <label for="sel_rmbbank">rmbbank</label> <select id="sel_rmbbank" runat="server" datasourceid="ds_rmbbank" datatextfield="BANK" datavaluefield="GID"></select>
        <label for="sel_usdbank">usdbank</label> <select id="sel_usdbank" runat="server" datasourceid="ds_usdbank" datatextfield="BANK" datavaluefield="GID"></select>
        <asp:SqlDataSource ID="ds_rmbbank" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" SelectCommand="SELECT GID, BANKNAME + ' ' + ACCOUNT AS BANK FROM sys_bank WHERE CURRENCY = 'RMB'" />
        <asp:SqlDataSource ID="ds_usdbank" runat="server" ConnectionString="<%$ ConnectionStrings:ConnectionString %>" SelectCommand="SELECT GID, BANKNAME + ' ' + ACCOUNT AS BANK FROM sys_bank WHERE CURRENCY = 'USD'" />
        <label for="txt_customer">customer</label> <input type="text" id="txt_customer" runat="server" />
        <label for="txt_rate">rate</label> <input type="text" id="txt_rate" runat="server" />
        <input type="button" value="Recalculate" onclick="recalculate()" />
        <label for="txt_settleTime">settleTime</label> <input type="text" id="txt_settleTime" runat="server" />
        <label for="txt_remark">remark</label> <textarea id="txt_remark" runat="server"></textarea>
        <div id="mygrid_container_feelist" runat="server"></div>
        <table id="fees" border="1"><thead><tr><th></th><th>CUSTNO</th><th>MBLNO</th><th>HBLNO</th><th>CUSTOMERNAME</th><th>FEENAME</th><th>FEETYPE</th><th>SETTLEMENT</th><th>UNSETTLE</th><th>INVOICE</th><th>UNIT</th><th>UNITPRICE</th><th>QUANTITY</th><th>AMOUNT</th><th>CURRENCY</th><th>EXCHANGERATE</th><th>ENTERDATE</th><th>BSNO</th><th>REMARK</th></tr></thead><tbody></tbody></table>
        <span id="records"></span>
        <label for="txt_doamount">amount verified of the chosen fee</label> <input type="text" id="txt_doamount" />
        <input type="button" value="Change amount" onclick="changeAmount()" />
        <input type="hidden" id="hid_fee" />
        <input type="hidden" id="h_invoiceid" runat="server" />
        <input type="hidden" id="h_feelist" runat="server" />
        <input type="hidden" id="h_post" runat="server" />
        <input type="hidden" id="h_bankcache" runat="server" />
        <input type="hidden" id="h_rmbtotal" runat="server" />
        <input type="hidden" id="h_usdtotal" runat="server" />
        <input type="hidden" id="h_cacheid" runat="server" />
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_remark" runat="server" />
        <input type="hidden" id="h_settlemode" runat="server" />
    </form>
    <script type="text/javascript">
        function value(id) { return document.getElementById(id).value; }
        var invoice = value("h_invoiceid"), chosen = {};
        if (value("h_cacheid") === "") document.getElementById("h_cacheid").value = "verify" + new Date().getTime();
        // A fee clicked is put into (or taken out of) the verification cache; the totals come back.
        Grid.load("fees", "InvoiceApplicationGridSource.aspx?handle=unverificationfee&invoiceid=" + invoice + "&cur_page=1&show_page=100", "hid_fee", function () {
            document.getElementById("fees").onclick = function () {
                var rows = this.getElementsByTagName("tr");
                for (var i = 0; i < rows.length; i++) {
                    var id = rows[i].getAttribute("data-id"), on = rows[i].className === "selected";
                    if (!id || !!chosen[id] === on) continue;
                    chosen[id] = on;
                    var req = new XMLHttpRequest();
                    req.open("GET", "InvoiceApplicationGridSource.aspx?handle=checkverifyfee&invoiceid=" + invoice + "&verifyfee=" + id + "&checktype=" + (on ? 1 : 2) + "&cachename=" + value("h_cacheid"), false);
                    req.send(null);
                }
                var rmb = 0, usd = 0, customer = "";
                for (var j = 0; j < rows.length; j++) {
                    if (rows[j].className !== "selected") continue;
                    customer = customer || rows[j].cells[4].textContent;   // the settlement's customer: the verified fees' CUSTOMERNAME
                    if (rows[j].cells[14].textContent === "USD") usd += parseFloat(rows[j].cells[7].textContent); else rmb += parseFloat(rows[j].cells[7].textContent);
                }
                document.getElementById("h_rmbtotal").value = document.getElementById("txt_rmbtotal").value = String(rmb);
                document.getElementById("h_usdtotal").value = document.getElementById("txt_usdtotal").value = String(usd);
                document.getElementById("h_customer").value = document.getElementById("txt_customer").value = customer;
            };
        });
        // The verification's totals as the source computes them ({verify:[{rmb,usd}]}), at the rate typed,
        // settled in USD (2) when ticked, else in RMB (1).
        function settleType() { return document.getElementById("ck_usd").checked ? 2 : 1; }
        function showTotals(url) {
            var req = new XMLHttpRequest();
            req.open("GET", url + "&cachename=" + value("h_cacheid") + "&rate=" + (parseFloat(value("txt_rate")) || 1) + "&settletype=" + settleType(), false);
            req.send(null);
            var total = (Grid.parse(req.responseText)[0] || {}).verify;
            if (!total) return;
            document.getElementById("h_rmbtotal").value = document.getElementById("txt_rmbtotal").value = String(total[0].rmb);
            document.getElementById("h_usdtotal").value = document.getElementById("txt_usdtotal").value = String(total[0].usd);
        }
        function recalculate() { showTotals("InvoiceApplicationGridSource.aspx?handle=verifyfeerate"); }
        // The chosen fee verified in part: the amount typed, the rest left unsettled.
        function changeAmount() {
            var id = value("hid_fee").split(",")[0], amount = parseFloat(value("txt_doamount"));
            if (id === "" || isNaN(amount)) return;
            var rows = document.getElementById("fees").tBodies[0].rows;
            for (var i = 0; i < rows.length; i++) {
                if (rows[i].getAttribute("data-id") !== id) continue;
                var unsettled = parseFloat(rows[i].cells[8].textContent) - amount;
                showTotals("InvoiceApplicationGridSource.aspx?handle=editverifyfee&invoiceid=" + invoice + "&verifyfee=" + id + "&doamount=" + amount + "&unamount=" + unsettled);
                rows[i].cells[7].textContent = String(amount);
            }
        }
        var count = new XMLHttpRequest();
        count.open("GET", "InvoiceApplicationGridSource.aspx?handle=unverificationfeepage&invoiceid=" + invoice, false);
        count.send(null);
        document.getElementById("records").textContent = count.responseText.split("<!DOCTYPE")[0].replace(/^\s+|\s+$/g, "") + " fees";
        function settle() {
            document.getElementById("h_settlemode").value = value("sel_settlemode");
            document.getElementById("h_remark").value = value("txt_remark");
            document.getElementById("h_customer").value = value("txt_customer") || value("h_customer");
            document.getElementById("h_post").value = "1";
            document.getElementById("form1").submit();
        }
    </script>
</body>
</html>
