<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="InvoiceMakeOut.aspx.cs" Inherits="CalbeRo.Invoice.InvoiceMakeOut" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>InvoiceMakeOut</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="divexcel" runat="server"></div>
        <input type="hidden" id="h_customer" runat="server" />
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <label for="txt_billno">billno</label> <input type="text" id="txt_billno" runat="server" />
        <label for="txt_amount1">amount1</label> <input type="text" id="txt_amount1" runat="server" />
        <label for="txt_amount2">amount2</label> <input type="text" id="txt_amount2" runat="server" />
        <input type="button" value="Search" onclick="search()" />
        <input type="button" value="Export" onclick="exportExcel()" />
        <label for="txt_page">page</label> <input type="text" id="txt_page" value="1" size="3" onchange="search()" /> <span id="records"></span>
        <div id="mygrid_container_invoicelist" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th></th><th>INVOICETYPE</th><th>ISNEEDFEE</th><th>ISDELETE</th><th>BILLNO</th><th>INVOICENO</th><th>CUSTOMERNAME</th><th>INVOICECUSTNAME</th><th>AMOUNT</th><th>CURRENCY</th><th>APPLICANT</th><th>APPLYTIME</th><th>OPERATOR</th><th>OPERATETIME</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="hid_id" />
        <input type="hidden" id="hdSearch" runat="server" />
        <input type="hidden" id="hdNAMES" runat="server" />
        <input type="hidden" id="hdSQL" runat="server" />
        <asp:ImageButton ID="ibExcel" runat="server" OnClick="ibExcel_Click" AlternateText="Excel" />
    </form>
    <script type="text/javascript">
        function value(id) { return document.getElementById(id).value; }
        function searchJson() {
            return JSON.stringify({ cus: value("sel_customer"), no: value("txt_billno"), amount1: value("txt_amount1"), amount2: value("txt_amount2") });
        }
        function search() {
            document.getElementById("hdSearch").value = searchJson();
            Grid.load("grid", "InvoiceApplicationGridSource.aspx?handle=makeoutlist&cur_page=" + (parseInt(value("txt_page"), 10) || 1) + "&show_page=30&search=" + encodeURIComponent(searchJson()), "hid_id");
            var req = new XMLHttpRequest();
            req.open("GET", "InvoiceApplicationGridSource.aspx?handle=makeoutlistpage&search=" + encodeURIComponent(searchJson()), false);
            req.send(null);
            document.getElementById("records").textContent = req.responseText.split("<!DOCTYPE")[0].replace(/^\s+|\s+$/g, "") + " records";
        }
        // The export: the grid source builds the list's query and keeps it for this session, which the Excel file runs; its column names are posted back.
        function exportExcel() {
            var req = new XMLHttpRequest();
            req.open("GET", "InvoiceApplicationGridSource.aspx?handle=makeoutlistexcel&search=" + encodeURIComponent(searchJson()), false);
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
