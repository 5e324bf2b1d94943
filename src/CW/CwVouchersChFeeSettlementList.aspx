<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CwVouchersChFeeSettlementList.aspx.cs" Inherits="CalbeRo.CW.CwVouchersChFeeSettlementList" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CwVouchersChFeeSettlementList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <input type="button" id="Button1" runat="server" value="Customer" onclick="fillCustomers('sel_customer')" />
        <label for="txt_billno">billno</label> <input type="text" id="txt_billno" runat="server" />
        <label for="txt_vouno">vouno</label> <input type="text" id="txt_vouno" runat="server" />
        <asp:CheckBox ID="cbISVOUCHERNO" runat="server" Text="ISVOUCHERNO" />
        <input type="button" id="Button2" runat="server" value="Search" onclick="search()" />
        <input type="button" id="imgAdd" runat="server" value="Add voucher" onclick="addVoucher()" />
        <label for="txt_page">page</label> <input type="text" id="txt_page" value="1" size="3" onchange="search()" /> <span id="records"></span>
        <div id="mygrid_container_settlement" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th></th><th>VOUNO</th><th>BILLTYPE</th><th>BILLNO</th><th>BILLSTATUS</th><th>SETTLEMODE</th><th>CUSTOMERNAME</th><th>SETTLETYPE</th><th>AMOUNTUSD</th><th>AMOUNTRMB</th><th>SETTLEUSER</th><th>SETTLETIME</th><th>REMARK</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="hid_id" />
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_searchJson" runat="server" />
    </form>
    <script type="text/javascript">
        function value(id) { return document.getElementById(id).value; }
        function search() {
            var s = JSON.stringify({ cus: value("sel_customer"), no: value("txt_billno"), vouno: value("txt_vouno"), cbisv: document.getElementById("cbISVOUCHERNO").checked ? "true" : "false" });
            document.getElementById("h_searchJson").value = s;
            Grid.load("grid", "CwVouchersChFeeSettlementListGridSource.aspx?handle=settlelist&cur_page=" + (parseInt(value("txt_page"), 10) || 1) + "&show_page=30&search=" + encodeURIComponent(s), "hid_id");
            var req = new XMLHttpRequest();
            req.open("GET", "CwVouchersChFeeSettlementListGridSource.aspx?handle=settlelistpage&search=" + encodeURIComponent(s), false);
            req.send(null);
            document.getElementById("records").textContent = req.responseText.split("<!DOCTYPE")[0].replace(/^\s+|\s+$/g, "") + " records";
        }
        function addVoucher() {
            var req = new XMLHttpRequest();
            req.open("GET", "CwVouchersChFeeSettlementListGridSource.aspx?handle=isvouchers&gids=" + value("hid_id"), false);
            req.send(null);
            var text = req.responseText.split("<!DOCTYPE")[0].replace(/^\s+|\s+$/g, "");
            if (text !== "") { alert(text); return; }
            window.open("CwVouchersAddDo.aspx?gids=" + value("hid_id"));
        }
        search();
    </script>
</body>
</html>
