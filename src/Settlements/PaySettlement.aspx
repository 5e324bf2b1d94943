<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PaySettlement.aspx.cs" Inherits="CalbeRo.Settlements.PaySettlement" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>PaySettlement</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="divexcel" runat="server"></div>
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <label for="txt_billno">billno</label> <input type="text" id="txt_billno" runat="server" />
        <input type="button" id="input1" runat="server" value="Customer" onclick="fillCustomers('sel_customer')" />
        <label for="txt_amount1">amount1</label> <input type="text" id="txt_amount1" runat="server" />
        <label for="txt_amount2">amount2</label> <input type="text" id="txt_amount2" runat="server" />
        <label for="txt_mblno">mblno</label> <input type="text" id="txt_mblno" runat="server" />
        <label for="txt_other">other</label> <input type="text" id="txt_other" runat="server" />
        <input type="button" id="Button1" runat="server" value="Search" onclick="search()" />
        <input type="button" value="View" onclick="if (Grid.selected('grid').length) window.open('PaySettlementEdit.aspx?id=' + Grid.selected('grid')[0])" />
        <input type="button" value="Cancel settlement" onclick="cancelSettle()" />
        <label for="txt_page">page</label> <input type="text" id="txt_page" value="1" size="3" onchange="search()" /> <span id="records"></span>
        <input type="button" value="Export" onclick="exportExcel()" />
        <div id="mygrid_container_paysettlement" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th></th><th>BILLNO</th><th>BILLSTATUS</th><th>SETTLEMODE</th><th>CUSTOMERNAME</th><th>SETTLETYPE</th><th>CHEQUENUM</th><th>CHEQUENUMUSD</th><th>AMOUNTUSD</th><th>AMOUNTRMB</th><th>SETTLEUSER</th><th>SETTLETIME</th><th>REMARK</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="hid_id" />
        <input type="hidden" id="h_mod" runat="server" />
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="hdSearch" runat="server" />
        <input type="hidden" id="hdNAMES" runat="server" />
        <input type="hidden" id="hdSQL" runat="server" />
        <asp:ImageButton ID="ibExcel" runat="server" OnClick="ibExcel_Click" AlternateText="Excel" />
    </form>
    <script type="text/javascript">
        function value(id) { return document.getElementById(id).value; }
        function search() {
            var s = JSON.stringify({ cus: value("sel_customer"), no: value("txt_billno") || value("txt_mblno"), amount1: value("txt_amount1"), amount2: value("txt_amount2") });
            document.getElementById("hdSearch").value = s;
            Grid.load("grid", "RecvSettlementGridSource.aspx?handle=paysettlelist&cur_page=" + (parseInt(value("txt_page"), 10) || 1) + "&show_page=30&search=" + encodeURIComponent(s), "hid_id");
            var req = new XMLHttpRequest();
            req.open("GET", "RecvSettlementGridSource.aspx?handle=paysettlelistpage&search=" + encodeURIComponent(s), false);
            req.send(null);
            document.getElementById("records").textContent = req.responseText.split("<!DOCTYPE")[0].replace(/^\s+|\s+$/g, "") + " records";
        }
        function cancelSettle() {
            if (value("hid_id") === "") return;
            var req = new XMLHttpRequest();
            req.open("GET", "RecvSettlementGridSource.aspx?handle=cancelpaysettle&paysettleid=" + value("hid_id"), false);
            req.send(null);
            search();
        }
        // The export: the list's query from the grid source and its column names, posted back for the Excel file.
        function exportExcel() {
            var req = new XMLHttpRequest();
            req.open("GET", "RecvSettlementGridSource.aspx?handle=paysettlelistexcel&search=" + encodeURIComponent(document.getElementById("hdSearch").value), false);
            req.send(null);
            document.getElementById("hdSQL").value = req.responseText.split("<!DOCTYPE")[0].replace(/^\s+|\s+$/g, "");
            var names = [], cells = document.getElementById("grid").tHead.rows[0].cells;
            for (var i = 1; i < cells.length; i++) names.push(cells[i].textContent);
            document.getElementById("hdNAMES").value = names.join(",");
            document.getElementById("ibExcel").click();
        }
        search();
    </script>
</body>
</html>
