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
        <input type="button" value="View" onclick="view()" />
        <input type="button" value="Post" onclick="post()" />
        <input type="button" value="Post by billno" onclick="postBillNo()" />
        <input type="button" value="Void" onclick="voidApp()" />
        <label for="txt_page">page</label> <input type="text" id="txt_page" value="1" size="3" onchange="search()" /> <span id="records"></span>
        <div id="mygrid_container_invoiceapp" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th></th><th>BILLNO</th><th>BILLSTATUS</th><th>INVOICENO</th><th>CUSTOMERNAME</th><th>INVOICECUSTNAME</th><th>APPLYAMOUNT</th><th>CURRENCY</th><th>APPLICANT</th><th>APPLYTIME</th><th>OPERATOR</th><th>OPERATETIME</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="hid_id" />
        <input type="hidden" id="h_customer" runat="server" />
    </form>
    <script type="text/javascript">
        Combo.customers("sel_customer");
        function value(id) { return document.getElementById(id).value; }
        function get(url) {
            var req = new XMLHttpRequest();
            req.open("GET", url, false);
            req.send(null);
            return req.responseText.split("<!DOCTYPE")[0].replace(/^\s+|\s+$/g, "");
        }
        // The list a page of 30 at a time; the count of the applications found beside the page number.
        function search() {
            var s = JSON.stringify({ cus: value("sel_customer"), no: value("txt_billno"), invoicenum: value("txt_invoicenum"), mblno: value("txt_mblno") });
            Grid.load("grid", "InvoiceApplicationGridSource.aspx?handle=invoiceapplist&cur_page=" + (parseInt(value("txt_page"), 10) || 1) + "&show_page=30&search=" + encodeURIComponent(s), "hid_id");
            document.getElementById("records").textContent = get("InvoiceApplicationGridSource.aspx?handle=invoiceapplistpage&search=" + encodeURIComponent(s)) + " records";
        }
        // Posting an application (status 1) sends it to be made out (status 2); by its id, or by the bill number typed.
        var postText = { "1": "过账成功", "0": "系统异常", "-1": "没有找到申请单号", "-2": "已经被过账", "-3": "系统异常", "-4": "没有权限" };
        function post() {
            if (value("hid_id") === "") return;
            var r = get("InvoiceApplicationGridSource.aspx?handle=postapply&appid=" + value("hid_id").split(",")[0]);
            alert(postText[r] || r);
            search();
        }
        function postBillNo() {
            if (value("txt_billno") === "") return;
            var r = get("InvoiceApplicationGridSource.aspx?handle=postapplybillno&billno=" + encodeURIComponent(value("txt_billno")));
            alert(postText[r] || r);
            search();
        }
        function voidApp() {
            if (value("hid_id") === "" || !confirm("作废所选申请？")) return;
            var r = get("InvoiceApplicationGridSource.aspx?handle=voidinvoiceapp&invoiceappid=" + value("hid_id").split(",")[0]);
            if (r !== "1") alert(r);
            search();
        }
        if (get("InvoiceApplicationGridSource.aspx?handle=validateinvoiceapp") === "-1") alert("没有发票申请的权限");
        // The chosen application with its bills and fees.
        function view() { if (value("hid_id") !== "") window.open("InvoiceApplicationEdit.aspx?id=" + value("hid_id").split(",")[0]); }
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
