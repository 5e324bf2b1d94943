<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="FeeHistory.aspx.cs" Inherits="CalbeRo.Shipping.FeeHistory" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>FeeHistory</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="mygrid_container_fee" runat="server"></div>
        <div id="mygrid_container_settlement" runat="server"></div>
        <div id="mygrid_container_invoicemake" runat="server"></div>
        <div id="mygrid_container_invoiceapp" runat="server"></div>
        <div id="mygrid_container_invoiceverify" runat="server"></div>
        <div id="mygrid_container_feemodify" runat="server"></div>
        <input type="hidden" id="h_bsno" runat="server" />
        <input type="hidden" id="h_feetype" runat="server" />
        <input type="hidden" id="h_oplb" runat="server" />
        <table id="grid" border="1"><thead><tr><th>FEETYPE</th><th>FEESTATUS</th><th>FEENAME</th><th>CUSTOMERNAME</th><th>UNIT</th><th>UNITPRICE</th><th>QUANTITY</th><th>AMOUNT</th><th>CURRENCY</th><th>EXCHANGERATE</th></tr></thead><tbody></tbody></table>
        <table id="settlement" border="1"><thead><tr><th>FEENAME</th><th>CUSTOMERNAME</th><th>CURRENCY</th><th>DOAMOUNT</th><th>AMOUNT</th><th>BILLNO</th><th>SETTLETIME</th><th>SETTLETYPE</th><th>SETTLEUSER</th></tr></thead><tbody></tbody></table>
        <table id="invoicemake" border="1"><thead><tr><th>FEENAME</th><th>CUSTOMERNAME</th><th>CURRENCY</th><th>DOAMOUNT</th><th>AMOUNT</th><th>BILLNO</th><th>INVOICENO</th><th>INVOICEMAKETIME</th><th>OPERATOR</th></tr></thead><tbody></tbody></table>
        <table id="invoiceapp" border="1"><thead><tr><th>FEENAME</th><th>CUSTOMERNAME</th><th>CURRENCY</th><th>DOAMOUNT</th><th>AMOUNT</th><th>BILLNO</th><th>INVOICENO</th><th>APPLYTIME</th><th>APPLICANT</th></tr></thead><tbody></tbody></table>
        <table id="feemodify" border="1"><thead><tr><th>APPLYTYPE</th><th>FEENAME</th><th>CUSTOMERNAME</th><th>UNIT</th><th>UNITPRICE</th><th>QUANTITY</th><th>AMOUNT</th><th>CURRENCY</th><th>EXCHANGERATE</th><th>REASON</th><th>APPLYUSER</th><th>APPLYTIME</th><th>AUDITUSER</th><th>AUDITTIME</th></tr></thead><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        // the bill's fees; a fee chosen shows what was settled, invoiced and modified on it
        Grid.load("grid", "FeeHistoryGridSource.aspx?handle=feelist&bsno=" + encodeURIComponent(document.getElementById("h_bsno").value) + "&feetype=" + document.getElementById("h_feetype").value, null, function () {
            document.getElementById("grid").onclick = function () {
                var fee = Grid.selected("grid")[0], lists = { settlement: "settlelist", invoicemake: "invoicemake", invoiceapp: "invoicapp", feemodify: "modifylist" };
                if (fee) for (var id in lists) Grid.load(id, "FeeHistoryGridSource.aspx?handle=" + lists[id] + "&feeid=" + encodeURIComponent(fee));
            };
        });
    </script>
</body>
</html>
