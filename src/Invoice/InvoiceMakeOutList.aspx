<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="InvoiceMakeOutList.aspx.cs" Inherits="CalbeRo.Invoice.InvoiceMakeOutList" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>InvoiceMakeOutList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="txt_no">BILLNO/INVOICENO/MBLNO</label> <input type="text" id="txt_no" />
        <label for="txt_cus">CUSTOMERNAME</label> <input type="text" id="txt_cus" />
        <input type="button" value="Search" onclick="search()" />
        <input type="button" value="View" onclick="view()" />
        <input type="button" value="Direct invoice" onclick="window.open('InvoiceMakeOutModify.aspx?handle=directmake&amp;currency=1')" />
        <input type="button" value="Voucher" onclick="voucher()" />
        <input type="button" value="Void" onclick="run('voidinvoice')" />
        <input type="button" value="Delete" onclick="run('deleteinvoice')" />
        <label for="txt_page">page</label> <input type="text" id="txt_page" value="1" size="3" onchange="search()" /> <span id="records"></span>
        <div id="mygrid_container_invoice" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th></th><th>INVOICETYPE</th><th>ISNEEDFEE</th><th>ISDELETE</th><th>BILLNO</th><th>INVOICENO</th><th>CUSTOMERNAME</th><th>INVOICECUSTNAME</th><th>AMOUNT</th><th>CURRENCY</th><th>APPLICANT</th><th>APPLYTIME</th><th>OPERATOR</th><th>OPERATETIME</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="hid_id" />
        <input type="button" value="Make out the application" onclick="makeOut()" />
        <table id="apps" border="1"><thead><tr><th></th><th>BILLNO</th><th>BILLSTATUS</th><th>INVOICENO</th><th>CUSTOMERNAME</th><th>INVOICECUSTNAME</th><th>APPLYAMOUNT</th><th>CURRENCY</th><th>APPLICANT</th><th>APPLYTIME</th><th>OPERATOR</th><th>OPERATETIME</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="hid_app" />
    </form>
    <script type="text/javascript">
        function get(url) {
            var req = new XMLHttpRequest();
            req.open("GET", url, false);
            req.send(null);
            return req.responseText.split("<!DOCTYPE")[0].replace(/^\s+|\s+$/g, "");
        }
        // The invoices a page of 30 at a time, with their count; below, the posted applications waiting to be made out.
        // A reloaded list shows no row chosen, so it holds none (Void and Delete act on a chosen row only).
        function search() {
            document.getElementById("hid_id").value = document.getElementById("hid_app").value = "";
            var s = JSON.stringify({ no: document.getElementById("txt_no").value, cus: document.getElementById("txt_cus").value });
            Grid.load("grid", "InvoiceApplicationGridSource.aspx?handle=makeoutlist&cur_page=" + (parseInt(document.getElementById("txt_page").value, 10) || 1) + "&show_page=30&search=" + encodeURIComponent(s), "hid_id");
            document.getElementById("records").textContent = get("InvoiceApplicationGridSource.aspx?handle=makeoutlistpage&search=" + encodeURIComponent(s)) + " records";
            Grid.load("apps", "InvoiceApplicationGridSource.aspx?handle=makeoutapp", "hid_app");
        }
        function makeOut() { var id = document.getElementById("hid_app").value; if (id !== "") window.open("InvoiceMakeOutModify.aspx?handle=makeout&id=" + id.split(",")[0]); }
        if (get("InvoiceApplicationGridSource.aspx?handle=validatemakeout") === "-1") alert("没有开票的权限");
        // The chosen invoice with its bills and fee items.
        function view() { var id = document.getElementById("hid_id").value; if (id !== "") window.open("InvoiceMakeOutEdit.aspx?id=" + id.split(",")[0]); }
        // A voucher of the chosen invoices, once the voucher source has checked them.
        function voucher() {
            var ids = document.getElementById("hid_id").value, req = new XMLHttpRequest();
            if (ids === "") return;
            req.open("GET", "../CW/CwInvoiceApplicationGridSource.aspx?handle=isvouchers&gids=" + ids, false);
            req.send(null);
            var text = req.responseText.split("<!DOCTYPE")[0].replace(/^\s+|\s+$/g, "");
            if (text !== "") { alert(text); return; }
            window.open("../CW/CwVouchersAddingInvoice.aspx?handle=ch_fee_invoice&gids=" + ids);
        }
        // Void or Delete the chosen invoice; an answer other than 1 is shown as VoidInvoice and DeleteInvoice name it.
        function run(handle) {
            var id = document.getElementById("hid_id").value;
            if (id === "") return;
            var answer = get("InvoiceApplicationGridSource.aspx?handle=" + handle + "&invoiceid=" + id);
            var why = handle === "voidinvoice" ? { "-2": "发票已被作废不能重复作废", "-3": "没有权限作废" } : { "-1": "发票已打印不能删除", "-3": "没有权限删除" };
            if (answer !== "1") alert(why[answer] || "系统异常");
            search();
        }
        search();
    </script>
</body>
</html>
