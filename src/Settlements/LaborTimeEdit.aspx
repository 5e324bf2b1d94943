<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LaborTimeEdit.aspx.cs" Inherits="CalbeRo.Settlements.ReceiveAmountEdit" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>LaborTimeEdit</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="dvRecvAmountNoVal" runat="server"></div>
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <label for="txt_recvamount">recvamount</label> <input type="text" id="txt_recvamount" runat="server" />
        <label for="sel_currency">currency</label> <select id="sel_currency" runat="server" onchange="showBanks()"><option value="RMB" selected="selected">RMB</option><option value="USD">USD</option></select>
        <label for="sel_settletype">settletype</label> <select id="sel_settletype" runat="server"><option value="1">现金</option><option value="2">发票</option><option value="3" selected="selected">电汇</option><option value="4">转账</option><option value="5">承兑汇票</option></select>
        <label for="txt_voucher">voucher</label> <input type="text" id="txt_voucher" runat="server" />
        <label for="sel_bank">bank</label> <select id="sel_bank" runat="server" onchange="showAccounts()"></select>
        <label for="sel_account">account</label> <select id="sel_account" runat="server"></select>
        <div id="dvCreateUserVal" runat="server"></div>
        <label for="txt_recvtime">recvtime</label> <input type="text" id="txt_recvtime" runat="server" />
        <label for="txt_name">name</label> <input type="text" id="txt_name" runat="server" />
        <label for="sel_verifycurrency">verifycurrency</label> <select id="sel_verifycurrency" runat="server"><option value="RMB" selected="selected">RMB</option><option value="USD">USD</option></select>
        <label for="txt_doamount">doamount</label> <input type="text" id="txt_doamount" runat="server" />
        <label for="txt_undoamount">undoamount</label> <input type="text" id="txt_undoamount" runat="server" />
        <label for="txt_remark">remark</label> <textarea id="txt_remark" runat="server"></textarea>
        <input type="button" id="btn_save" runat="server" value="Save" onclick="save()" />
        <input type="button" id="btn_cancel" runat="server" value="Close" onclick="window.close()" />
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_showname" runat="server" />
        <input type="hidden" id="h_clientid" runat="server" />
        <input type="hidden" id="h_compid" runat="server" />
        <input type="hidden" id="h_bank" runat="server" />
        <input type="hidden" id="h_account" runat="server" />
        <input type="hidden" id="h_post" runat="server" />
        <input type="hidden" id="h_recvamountid" runat="server" />
        <input type="hidden" id="h_onlyread" runat="server" />
        <input type="hidden" id="h_companyid" runat="server" />
    </form>
    <script type="text/javascript">
        // the customers (info_client: the row's id is its GID, the second cell its short name), the amount's own chosen
        var clients = Grid.parse(Grid.text("../ParameterSet/ATClientSetGridSource.aspx?read=view&showcount=0")), sel = document.getElementById("sel_customer");
        for (var c = 0; c < clients.length; c++) sel.options.add(new Option(clients[c].data[1], clients[c].id, false, clients[c].id === document.getElementById("h_clientid").value));
        // the company's banks in the amount's currency (bankinfo) and the chosen bank's accounts (getaccount), the amount's own chosen
        function value(id) { return document.getElementById(id).value; }
        function fill(id, url, field, chosen) {
            var list = (Grid.parse(Grid.text(url))[0] || {}).banks || [], s = document.getElementById(id);
            s.options.length = 0;
            s.options.add(new Option("", ""));
            for (var i = 0; i < list.length; i++) s.options.add(new Option(list[i][field], list[i][field], false, list[i][field] === chosen));
        }
        function showAccounts() { fill("sel_account", "../Invoice/InvoiceApplicationGridSource.aspx?handle=getaccount&currency=" + value("sel_currency") + "&bankname=" + encodeURIComponent(value("sel_bank")), "account", value("h_account")); }
        function showBanks() { fill("sel_bank", "../Invoice/InvoiceApplicationGridSource.aspx?handle=bankinfo&currency=" + value("sel_currency"), "bank", value("h_bank")); showAccounts(); }
        showBanks();
        function save() {
            if (isNaN(Number(value("txt_recvamount")))) { alert("recvamount: 请输入数字"); return; }   // the code-behind parses it as a decimal
            if (document.getElementById("sel_customer").value !== "") document.getElementById("h_clientid").value = document.getElementById("sel_customer").value;
            document.getElementById("h_bank").value = document.getElementById("sel_bank").value || document.getElementById("h_bank").value;
            document.getElementById("h_account").value = document.getElementById("sel_account").value || document.getElementById("h_account").value;
            document.getElementById("h_post").value = "1";
            document.getElementById("form1").submit();
        }
    </script>
</body>
</html>
