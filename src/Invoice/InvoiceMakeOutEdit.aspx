<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="InvoiceMakeOutEdit.aspx.cs" Inherits="CalbeRo.Invoice.InvoiceMakeOutEdit" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>InvoiceMakeOutEdit</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="dvInvoiceNO" runat="server"></div>
        <label for="txt_invoiceno">invoiceno</label> <input type="text" id="txt_invoiceno" runat="server" />
        <div id="dvCurrency" runat="server"></div>
        <label for="sel_currency">currency</label> <select id="sel_currency" runat="server"></select>
        <div id="dvInvoiceType" runat="server"></div>
        <label for="txt_type">type</label> <input type="text" id="txt_type" runat="server" />
        <label for="ck_deleted">deleted</label> <input type="checkbox" id="ck_deleted" runat="server" />
        <label for="ck_isfee">isfee</label> <input type="checkbox" id="ck_isfee" runat="server" />
        <label for="ck_isprint">isprint</label> <input type="checkbox" id="ck_isprint" runat="server" />
        <div id="dvBank" runat="server"></div>
        <label for="sel_bank">bank</label> <select id="sel_bank" runat="server"></select>
        <div id="dvAccount" runat="server"></div>
        <label for="sel_account">account</label> <select id="sel_account" runat="server"></select>
        <div id="dvPayCustomer" runat="server"></div>
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <div id="dvMakeOutTime" runat="server"></div>
        <label for="txt_makeouttime">makeouttime</label> <input type="text" id="txt_makeouttime" runat="server" />
        <div id="dvCUSTNO" runat="server"></div>
        <label for="txt_custno">custno</label> <input type="text" id="txt_custno" runat="server" />
        <div id="dvVessel" runat="server"></div>
        <label for="txt_vesselvoyage">vesselvoyage</label> <input type="text" id="txt_vesselvoyage" runat="server" />
        <div id="dvMblno" runat="server"></div>
        <label for="txt_mblno">mblno</label> <input type="text" id="txt_mblno" runat="server" />
        <div id="dvEtd" runat="server"></div>
        <label for="txt_etd">etd</label> <input type="text" id="txt_etd" runat="server" />
        <div id="dvPol" runat="server"></div>
        <label for="txt_pol">pol</label> <input type="text" id="txt_pol" runat="server" />
        <div id="dvPod" runat="server"></div>
        <label for="txt_pod">pod</label> <input type="text" id="txt_pod" runat="server" />
        <div id="dvOpseae" runat="server"></div>
        <div id="mygrid_container_fee" runat="server"></div>
        <table id="bills" border="1"><thead><tr><th>BSSTATUS</th><th>MBLNO</th><th>HBLNO</th><th>CUSTNO</th><th>INPUTBY</th><th>CREATETIME</th></tr></thead><tbody></tbody></table>
        <table id="fees" border="1"><thead><tr><th></th><th>FEETYPE</th><th>FEENAME</th><th>CUSTOMERNAME</th><th>UNIT</th><th>UNITPRICE</th><th>QUANTITY</th><th>AMOUNT</th><th>CURRENCY</th><th>EXCHANGERATE</th><th>INVOICE</th><th>UNINVOICE</th><th>REMARK</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="hid_bsno" />
        <input type="hidden" id="h_invoiceid" runat="server" />
        <input type="hidden" id="h_bsno" runat="server" />
        <input type="hidden" id="h_opcache" runat="server" />
        <input type="hidden" id="h_invoicecus" runat="server" />
        <input type="hidden" id="h_account" runat="server" />
        <input type="hidden" id="h_bank" runat="server" />
        <input type="hidden" id="h_currency" runat="server" />
        <input type="hidden" id="h_billno" runat="server" />
        <input type="hidden" id="h_exrmbtousd" runat="server" />
        <input type="hidden" id="h_exusdtormb" runat="server" />
    </form>
    <script type="text/javascript">
        // The invoice's currency, bank, account and invoice customer (the hidden fields the code fills) shown in their selects.
        var shown = { sel_currency: "h_currency", sel_bank: "h_bank", sel_account: "h_account", sel_customer: "h_invoicecus" };
        for (var sel in shown) { var v = document.getElementById(shown[sel]).value; document.getElementById(sel).options.add(new Option(v, v)); }
        var info = Grid.parse(document.getElementById("h_opcache").value)[0] || { opinfo: [] }, rows = [];
        for (var i = 0; i < (info.opinfo || []).length; i++) {
            var op = info.opinfo[i];
            rows.push({ id: op.bsno, data: [op.bsstatus, op.mblno, op.hblno, op.custno, op.inputby, op.ctime] });
        }
        Grid.fill("bills", rows, "hid_bsno");
        document.getElementById("bills").onclick = function () {
            Grid.load("fees", "InvoiceApplicationGridSource.aspx?handle=invoiceeditfee&invoiceid=" + document.getElementById("h_invoiceid").value + "&bsno=" + document.getElementById("hid_bsno").value);
        };
    </script>
</body>
</html>
