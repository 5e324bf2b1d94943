<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="InvoiceApplicationList.aspx.cs" Inherits="CalbeRo.Invoice.InvoiceApplicationList" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>InvoiceApplicationList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <label for="txt_billno">billno</label> <input type="text" id="txt_billno" runat="server" />
        <label for="txt_invoicenum">invoicenum</label> <input type="text" id="txt_invoicenum" runat="server" />
        <label for="txt_mblno">mblno</label> <input type="text" id="txt_mblno" runat="server" />
        <input type="button" id="btislock" runat="server" value="Delete" onclick="deleteApp()" />
        <input type="button" id="Button1" runat="server" value="Search" onclick="search()" />
        <input type="button" value="Make out" onclick="makeOut()" />
        <div id="mygrid_container_invoiceapp" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th></th><th>BILLNO</th><th>BILLSTATUS</th><th>INVOICENO</th><th>CUSTOMERNAME</th><th>INVOICECUSTNAME</th><th>APPLYAMOUNT</th><th>CURRENCY</th><th>APPLICANT</th><th>APPLYTIME</th><th>OPERATOR</th><th>OPERATETIME</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="hid_id" />
        <input type="hidden" id="h_customer" runat="server" />
    </form>
    <script type="text/javascript">
        function value(id) { return document.getElementById(id).value; }
        function search() {
            var s = JSON.stringify({ cus: value("sel_customer"), no: value("txt_billno"), invoicenum: value("txt_invoicenum"), mblno: value("txt_mblno") });
            Grid.load("grid", "InvoiceApplicationGridSource.aspx?handle=invoiceapplist&cur_page=1&show_page=30&search=" + encodeURIComponent(s), "hid_id");
        }
        // The chosen application made out as an invoice.
        function makeOut() { if (value("hid_id") !== "") window.open("InvoiceMakeOutModify.aspx?handle=makeout&id=" + value("hid_id").split(",")[0]); }
        function deleteApp() {
            var req = new XMLHttpRequest();
            req.open("GET", "InvoiceApplicationGridSource.aspx?handle=deleteapply&appid=" + value("hid_id"), false);
            req.send(null);
            search();
        }
        search();
    </script>
</body>
</html>
