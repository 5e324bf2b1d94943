<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="DoSettlement.aspx.cs" Inherits="CalbeRo.Settlements.DoSettlement" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>DoSettlement</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        // What the code-behind calls after a settlement: the opener's list opens again (by its address: the
        // opener is the page that 费用结算's post returned, which a reload would post again); the voucher of the
        // settlement is made on the voucher page (cw_design's ISSETTLEMENTSOPEN).
        function refresh() { if (window.opener) window.opener.location.href = window.opener.location.href; }
        function cwvouchersadd(gids) { window.open("../CW/CwVouchersAddDo.aspx?gids=" + gids); }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="dvBillNO" runat="server"></div>
        <label for="txt_billNO">billNO</label> <input type="text" id="txt_billNO" runat="server" />
        <div id="dvCustomerName" runat="server"></div>
        <label for="txt_customerName">customerName</label> <input type="text" id="txt_customerName" runat="server" />
        <div id="dvBillStatus" runat="server"></div>
        <label for="txt_billStatus">billStatus</label> <input type="text" id="txt_billStatus" runat="server" />
        <div id="dvSettleType" runat="server"></div>
        <label for="sel_settlemode">settlemode</label> <select id="sel_settlemode" runat="server"><option value="1">现金</option><option value="2">发票</option><option value="3" selected="selected">电汇</option><option value="4">转账</option><option value="5">承兑汇票</option></select>
        <div id="dvVoucherNO" runat="server"></div>
        <label for="txt_voucherNO">voucherNO</label> <input type="text" id="txt_voucherNO" runat="server" />
        <div id="dvSettleUser" runat="server"></div>
        <label for="txt_settleUser">settleUser</label> <input type="text" id="txt_settleUser" runat="server" />
        <div id="dvSettleTime" runat="server"></div>
        <label for="txt_settleTime">settleTime</label> <input type="text" id="txt_settleTime" runat="server" />
        <div id="mygrid_container_do" runat="server"></div>
        <table id="fees" border="1"><thead><tr><th>FEETYPE</th><th>CUSTOMERNAME</th><th>FEENAME</th><th>CURRENCY</th><th>SETTLE</th><th>BSNO</th></tr></thead><tbody></tbody></table>
        <label for="sel_rmbaccount">RMB account</label> <select id="sel_rmbaccount"><option value=""></option></select>
        <label for="sel_usdaccount">USD account</label> <select id="sel_usdaccount"><option value=""></option></select>
        <label for="txt_remark">remark</label> <textarea id="txt_remark" runat="server"></textarea>
        <input type="button" id="btn_enter" runat="server" value="Settle" onclick="enter()" />
        <input type="button" id="btn_cancel" runat="server" value="cancel" onclick="window.close()" />
        <input type="button" id="btn_print" runat="server" value="print" onclick="printSettle()" />
        <input type="hidden" id="h_billno" runat="server" />
        <input type="hidden" id="h_feecache" runat="server" />
        <input type="hidden" id="h_settlecurrency" runat="server" />
        <input type="hidden" id="h_settleinfo" runat="server" />
        <input type="hidden" id="h_enter" runat="server" />
        <input type="hidden" id="h_currency" runat="server" />
        <input type="hidden" id="h_amount" runat="server" />
        <input type="hidden" id="h_account" runat="server" />
        <input type="hidden" id="h_usdtormb" runat="server" />
        <input type="hidden" id="h_rmbtousd" runat="server" />
        <input type="hidden" id="h_bankinfo" runat="server" />
        <input type="hidden" id="h_post" runat="server" />
    </form>
    <script type="text/javascript">
        var cache = document.getElementById("h_feecache").value, fees = cache ? JSON.parse(cache).fees : [], rows = [];
        for (var i = 0; i < fees.length; i++)
            rows.push({ id: fees[i].id, data: [fees[i].type, fees[i].cus, fees[i].fname, fees[i].cur, fees[i].cstl, fees[i].bsno] });
        Grid.fill("fees", rows);
        // The company's bank accounts by currency (the source's bankinfo), the one chosen for each currency.
        var banks = (Grid.parse((function () {
            var req = new XMLHttpRequest();
            req.open("GET", "SettlementGridSource.aspx?handle=bankinfo", false);
            req.send(null);
            return req.responseText;
        })())[0] || {}).banks || [];
        for (var b = 0; b < banks.length; b++)
            document.getElementById(banks[b].cur === "USD" ? "sel_usdaccount" : "sel_rmbaccount").options.add(new Option(banks[b].bank + " " + banks[b].acc, b));
        function account(cur) {
            var chosen = document.getElementById(cur === "USD" ? "sel_usdaccount" : "sel_rmbaccount").value;
            return chosen === "" ? { acc: "", bank: "" } : banks[chosen];
        }
        // The settlement by currency that the code-behind reads from h_settleinfo: the chosen fees' sums.
        function enter() {
            var sums = {}, settles = [];
            for (var i = 0; i < fees.length; i++) sums[fees[i].cur] = (sums[fees[i].cur] || 0) + parseFloat(fees[i].cstl);
            for (var cur in sums) settles.push({ id: cur, cur: cur, amount: String(sums[cur]), account: account(cur).acc, bank: account(cur).bank });
            if (settles.length === 0) return;
            document.getElementById("h_settleinfo").value = JSON.stringify({ settles: settles });
            document.getElementById("h_enter").value = "1";
            document.getElementById("form1").submit();
        }
        function printSettle() { window.open("../Reports/ReportService.aspx?handle=printrecvsettle&billno=" + encodeURIComponent(document.getElementById("txt_billNO").value)); }
    </script>
</body>
</html>
