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
        <div id="btn_settle" runat="server"><input type="button" value="Choose all fees" onclick="chooseAll()" /> <input type="button" value="Verify" onclick="settle()" /></div>
        <label for="ck_usd">usd</label> <input type="checkbox" id="ck_usd" runat="server" />
        <label for="ck_rmb">rmb</label> <input type="checkbox" id="ck_rmb" runat="server" />
        <label for="txt_rmbtotal">rmbtotal</label> <input type="text" id="txt_rmbtotal" runat="server" />
        <label for="txt_usdtotal">usdtotal</label> <input type="text" id="txt_usdtotal" runat="server" />
        <label for="sel_settlemode">settlemode</label> <select id="sel_settlemode" runat="server"></select>
        <label for="sel_rmbbank">rmbbank</label> <select id="sel_rmbbank" runat="server"></select>
        <label for="sel_usdbank">usdbank</label> <select id="sel_usdbank" runat="server"></select>
        <label for="txt_customer">customer</label> <input type="text" id="txt_customer" runat="server" />
        <label for="txt_rate">rate</label> <input type="text" id="txt_rate" runat="server" />
        <label for="txt_settleTime">settleTime</label> <input type="text" id="txt_settleTime" runat="server" />
        <div id="mygrid_container_feelist" runat="server"></div>
        <table id="fees" border="1"><thead><tr><th></th><th>INVOICENO</th><th>MBLNO</th><th>HBLNO</th><th>CUSTOMERNAME</th><th>FEENAME</th><th>FEETYPE</th><th>AMOUNT</th><th></th><th></th><th></th><th></th><th></th><th>UNVERIFIED</th><th>CURRENCY</th></tr></thead><tbody></tbody></table>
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
        // The invoice's unverified fees, chosen into the verification cache h_cacheid (the code-behind
        // reads it), are settled against the received amounts of the cache h_verifycache: their totals
        // in h_rmbtotal / h_usdtotal, what each received amount gives in h_recvamount; h_post 1 saves.
        function value(id) { return document.getElementById(id).value; }
        function setValue(id, v) { document.getElementById(id).value = v; }
        setValue("h_cacheid", "recvverify" + new Date().getTime());
        var source = "InvoiceApplicationGridSource.aspx?invoiceid=" + value("h_invoiceid") + "&cachename=" + value("h_cacheid"), fees = [], received = [], totals = { RMB: 0, USD: 0 };
        Grid.load("fees", source + "&handle=unverificationfee&cur_page=1&show_page=100", null, function (rows) { fees = rows; });
        Grid.load("recv", "../Settlements/SettlementGridSource.aspx?handle=getverifycache&verifycachename=" + value("h_verifycache"), null, function (rows) {
            received = rows;
            if (rows.length > 0 && value("txt_customer") === "") setValue("txt_customer", rows[0].data[1]);
        });
        var banks = value("h_bankcache") ? new Function("return (" + value("h_bankcache") + ");")().banks : [];
        for (var b = 0; b < banks.length; b++)
            document.getElementById(banks[b].cur === "USD" ? "sel_usdbank" : "sel_rmbbank").options.add(new Option(banks[b].bank + " " + banks[b].acc, banks[b].acc));
        function chooseAll() {
            totals = { RMB: 0, USD: 0 };
            for (var i = 0; i < fees.length; i++) {
                var req = new XMLHttpRequest();
                req.open("GET", source + "&handle=checkverifyfee&checktype=1&verifyfee=" + fees[i].id, false);
                req.send(null);
                totals[fees[i].data[14] === "USD" ? "USD" : "RMB"] += parseFloat(fees[i].data[13]);
            }
            setValue("txt_rmbtotal", totals.RMB); setValue("txt_usdtotal", totals.USD);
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
