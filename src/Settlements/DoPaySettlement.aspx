<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="DoPaySettlement.aspx.cs" Inherits="CalbeRo.Settlements.DoPaySettlement" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>DoPaySettlement</title>
    <script type="text/javascript">
        // What the code-behind calls after a save or post: the opener's list reloads; the voucher of the
        // settlement is made on the voucher page (cw_design's ISSETTLEMENTSOPEN); a cancelled
        // settlement's window closes.
        function refresh() { if (window.opener) window.opener.location.reload(); }
        function cwvouchersadd(gids) { window.open("../CW/CwVouchersAddDo.aspx?gids=" + gids); }
        function closeAction() { refresh(); window.close(); }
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
        <div id="dvChequeNo" runat="server"></div>
        <label for="txt_chequeno">chequeno</label> <input type="text" id="txt_chequeno" runat="server" />
        <div id="dvSettleUser" runat="server"></div>
        <label for="txt_settleUser">settleUser</label> <input type="text" id="txt_settleUser" runat="server" />
        <div id="dvSettleTime" runat="server"></div>
        <label for="txt_settleTime">settleTime</label> <input type="text" id="txt_settleTime" runat="server" />
        <div id="Div1" runat="server"></div>
        <label for="txt_chequenousd">chequenousd</label> <input type="text" id="txt_chequenousd" runat="server" />
        <div id="mygrid_container_paydo" runat="server"></div>
        <table id="total" border="1"><thead><tr><th>收 RMB</th><th>收 USD</th><th>付 RMB</th><th>付 USD</th><th>合计 RMB</th><th>合计 USD</th></tr></thead><tbody></tbody></table>
        <label for="txt_remark">remark</label> <textarea id="txt_remark" runat="server"></textarea>
        <input type="button" id="btn_enter" runat="server" value="Save" onclick="enter(1)" />
        <input type="button" id="btn_post" runat="server" value="Post" onclick="enter(2)" />
        <asp:Button ID="btn_cancelsettle" runat="server" OnClick="btn_cancelsettle_Click" Text="Cancel settlement" />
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
        <input type="hidden" id="h_total" runat="server" />
        <input type="hidden" id="h_usdaccount" runat="server" />
        <input type="hidden" id="h_rmbaccount" runat="server" />
    </form>
    <script type="text/javascript">
        // Save (1) keeps the chosen fees as an unsaved pay settlement, Post (2) posts it: the code-behind reads h_enter.
        function enter(step) {
            document.getElementById("h_enter").value = step;
            document.getElementById("form1").submit();
        }
        // What Post will store: the chosen fees' totals, which the code-behind puts into h_total.
        var t = JSON.parse(document.getElementById("h_total").value).totals[0], tr = document.getElementById("total").tBodies[0].insertRow(-1);
        [t.recvrmb, t.recvusd, t.payrmb, t.payusd, t.totalrmb, t.totalusd].forEach(function (v) { tr.insertCell(-1).textContent = v; });
    </script>
</body>
</html>
