<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Settlement.aspx.cs" Inherits="CalbeRo.Settlements.Settlement" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>Settlement</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <label for="txt_billno">billno</label> <input type="text" id="txt_billno" runat="server" />
        <input type="button" id="input1" runat="server" value="Customer" onclick="fillCustomers('sel_customer')" />
        <label for="txt_amount1">amount1</label> <input type="text" id="txt_amount1" runat="server" />
        <label for="txt_amount2">amount2</label> <input type="text" id="txt_amount2" runat="server" />
        <label for="txt_mblno">mblno</label> <input type="text" id="txt_mblno" runat="server" />
        <label for="txt_other">other</label> <input type="text" id="txt_other" runat="server" />
        <input type="button" id="Button1" runat="server" value="Search" onclick="search()" />
        <input type="button" value="View" onclick="if (Grid.selected('grid').length) window.open('SettlementEdit.aspx?id=' + Grid.selected('grid')[0])" />
        <input type="button" value="Cancel settlement" onclick="cancelSettle()" />
        <label for="txt_page">page</label> <input type="text" id="txt_page" value="1" size="3" onchange="search()" /> <span id="records"></span>
        <div id="mygrid_container_settlement" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th></th><th>BILLNO</th><th>BILLSTATUS</th><th>SETTLEMODE</th><th>CUSTOMERNAME</th><th>SETTLETYPE</th><th>INVOICENUM</th><th>AMOUNTUSD</th><th>AMOUNTRMB</th><th>AHSR_MONEY</th><th>SETTLEUSER</th><th>SETTLETIME</th><th>SQDH</th><th>REMARK</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="hid_id" />
        <input type="hidden" id="h_customer" runat="server" />
    </form>
    <script type="text/javascript">
        function value(id) { return document.getElementById(id).value; }
        function get(url) {
            var req = new XMLHttpRequest();
            req.open("GET", url, false);
            req.send(null);
            return req.responseText.split("<!DOCTYPE")[0].replace(/^\s+|\s+$/g, "");
        }
        // The receivable (DR) settlements a page of 30 at a time with their count.
        function search() {
            var s = JSON.stringify({ cus: value("sel_customer"), no: value("txt_billno"), amount1: value("txt_amount1"), amount2: value("txt_amount2"), mblno: value("txt_mblno"), other: value("txt_other") });
            Grid.load("grid", "SettlementGridSourceApp.aspx?handle=settlelist&cur_page=" + (parseInt(value("txt_page"), 10) || 1) + "&show_page=30&search=" + encodeURIComponent(s), "hid_id");
            document.getElementById("records").textContent = get("SettlementGridSourceApp.aspx?handle=settlelistpage&search=" + encodeURIComponent(s)) + " records";
        }
        function cancelSettle() {
            var rows = document.getElementById("grid").getElementsByTagName("tr");
            for (var i = 0; i < rows.length; i++) {
                if (rows[i].className !== "selected") continue;
                var req = new XMLHttpRequest();
                req.open("GET", "SettlementGridSourceApp.aspx?handle=cancelrecvsettle&billno=" + encodeURIComponent(rows[i].cells[1].textContent), false);
                req.send(null);
            }
            search();
        }
        search();
    </script>
</body>
</html>
