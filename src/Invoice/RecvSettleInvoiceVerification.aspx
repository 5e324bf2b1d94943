<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="RecvSettleInvoiceVerification.aspx.cs" Inherits="CalbeRo.Invoice.RecvSettleInvoiceVerification" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>RecvSettleInvoiceVerification</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <label for="txt_billno">billno</label> <input type="text" id="txt_billno" runat="server" />
        <input type="button" value="Search" onclick="search()" />
        <input type="button" value="Verify" onclick="verify()" />
        <label for="txt_page">page</label> <input type="text" id="txt_page" value="1" size="3" onchange="search()" /> <span id="records"></span>
        <div id="mygrid_container_invoicelist" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th></th><th>INVOICETYPE</th><th>ISNEEDFEE</th><th>ISDELETE</th><th>INVOICENO</th><th>MBLNO</th><th>CUSTOMERNAME</th><th>INVOICECUSTNAME</th><th>AMOUNT</th><th>CURRENCY</th><th>APPLICANT</th><th>APPLYTIME</th><th>OPERATOR</th><th>OPERATETIME</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="hid_id" />
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_handle" runat="server" />
        <input type="hidden" id="h_verifycache" runat="server" />
        <input type="hidden" id="h_searchJson" runat="server" />
    </form>
    <script type="text/javascript">
        Combo.customers("sel_customer");
        function search() {
            var s = JSON.stringify({ cus: document.getElementById("sel_customer").value, no: document.getElementById("txt_billno").value });
            document.getElementById("h_searchJson").value = s;
            Grid.load("grid", "InvoiceApplicationGridSource.aspx?handle=unverifyinvoice&cur_page=" + (parseInt(document.getElementById("txt_page").value, 10) || 1) + "&show_page=30&search=" + encodeURIComponent(s), "hid_id");
            var req = new XMLHttpRequest();
            req.open("GET", "InvoiceApplicationGridSource.aspx?handle=unverifyinvoicepage&search=" + encodeURIComponent(s), false);
            req.send(null);
            document.getElementById("records").textContent = req.responseText.split("<!DOCTYPE")[0].replace(/^\s+|\s+$/g, "") + " records";
        }
        function verify() {
            var id = document.getElementById("hid_id").value.split(",")[0];
            var cache = document.getElementById("h_verifycache").value;
            // opened with received amounts (h_verifycache), the invoice is verified against them
            if (id !== "") window.open(cache !== "" ? "InvoiceRecvAmountVerify.aspx?id=" + id + "&verifycachename=" + cache : "InvoiceVerificationEdit.aspx?id=" + id);
        }
        search();
    </script>
</body>
</html>
