<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="DoReceiveAmountVerify.aspx.cs" Inherits="CalbeRo.Settlements.DoReceiveAmountVerify" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>DoReceiveAmountVerify</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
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
        <div id="mygrid_container_recv" runat="server"></div>
        <table id="recv" border="1"><thead><tr><th></th><th>CUSTOMER</th><th>CURRENCY</th><th>AMOUNT</th><th>UNSETTLED</th></tr></thead><tbody></tbody></table>
        <label for="txt_remark">remark</label> <textarea id="txt_remark" runat="server"></textarea>
        <input type="button" id="btn_enter" runat="server" value="Verify" onclick="enter()" />
        <input type="button" id="btn_cancel" runat="server" value="Close" onclick="window.close()" />
        <input type="button" id="btn_print" runat="server" value="Print" onclick="window.open('../Reports/ReportService.aspx?handle=printrecvsettle&amp;billno=' + encodeURIComponent(document.getElementById('txt_billNO').value))" />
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
        <input type="hidden" id="h_verifycache" runat="server" />
        <input type="hidden" id="h_recvamount" runat="server" />
    </form>
    <script type="text/javascript">
        // The fees posted by the fee-choosing screen (h_feecache) are settled against the received
        // amounts chosen in the verification cache (h_verifycache): per currency the fees' total
        // (h_settleinfo), and what each received amount gives of it (h_recvamount), for the code-behind.
        function value(id) { return document.getElementById(id).value; }
        var cache = value("h_feecache") ? JSON.parse(value("h_feecache")).caches : [], rows = [], totals = {};
        for (var i = 0; i < cache.length; i++) {
            var f = cache[i];
            rows.push({ id: f.id, data: [f.type == 1 ? "收" : "付", f.cus, f.fname, f.cur, f.cstl, f.bsno] });
            totals[f.cur] = (totals[f.cur] || 0) + (f.type == 1 ? 1 : -1) * f.cstl;
        }
        Grid.fill("fees", rows);
        var received = [];
        Grid.load("recv", "SettlementGridSource.aspx?handle=getverifycache&verifycachename=" + value("h_verifycache"), null, function (list) { received = list; });
        function enter() {
            var settles = [], recv = [];
            for (var cur in totals) {
                settles.push({ id: cur, cur: cur, amount: String(totals[cur]), account: "", bank: "" });
                var left = totals[cur];
                for (var j = 0; j < received.length && left > 0; j++) {
                    if (received[j].data[2] !== cur) continue;
                    var take = Math.min(left, parseFloat(received[j].data[4]));
                    recv.push({ id: received[j].id, cur: cur, cstl: String(take), ustl: "0" });
                    left -= take;
                }
            }
            document.getElementById("h_settleinfo").value = JSON.stringify({ settles: settles });
            document.getElementById("h_recvamount").value = JSON.stringify({ recv: recv });
            document.getElementById("h_enter").value = "1";
            document.getElementById("form1").submit();
        }
    </script>
</body>
</html>
