<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="DoRecvApplication.aspx.cs" Inherits="CalbeRo.Settlements.DoRecvApplication" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>DoRecvApplication</title>
    <script type="text/javascript">
        // Called by the code-behind after a post, inside the form, so defined ahead of it.
        function refresh() { if (window.opener) window.opener.location.reload(); }
        function openAction(id) { refresh(); }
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
        <div id="dvChequeNo" runat="server"></div>
        <label for="txt_chequeNo">chequeNo</label> <input type="text" id="txt_chequeNo" runat="server" />
        <div id="dvPayableTime" runat="server"></div>
        <label for="txt_payableDate">payableDate</label> <input type="text" id="txt_payableDate" runat="server" />
        <div id="dvSettleUser" runat="server"></div>
        <label for="txt_applicant">applicant</label> <input type="text" id="txt_applicant" runat="server" />
        <div id="dvSettleTime" runat="server"></div>
        <label for="txt_applyTime">applyTime</label> <input type="text" id="txt_applyTime" runat="server" />
        <label for="chequenumermark">chequenumermark</label> <asp:TextBox ID="chequenumermark" runat="server" />
        <div id="mygrid_container_payappdo" runat="server"></div>
        <table id="total" border="1"><thead><tr><th>收 RMB</th><th>收 USD</th><th>付 RMB</th><th>付 USD</th><th>合计 RMB</th><th>合计 USD</th></tr></thead><tbody></tbody></table>
        <label for="txt_remark">remark</label> <textarea id="txt_remark" runat="server"></textarea>
        <input type="button" id="btn_enter" runat="server" value="Post" onclick="enter(2)" />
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
    </form>
    <script type="text/javascript">
        // Post (2) submits the application: the code-behind reads h_enter.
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
