<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WmsOutDetail.aspx.cs" Inherits="CalbeRo.ZenmerioFee.WmsOutDetail" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>WmsOutDetail</title>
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
        <div id="dvPayCustomer" runat="server"></div>
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <div id="dvApplyTime" runat="server"></div>
        <label for="txt_applytime">applytime</label> <input type="text" id="txt_applytime" runat="server" />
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
        <div id="dvRMB" runat="server"></div>
        <label for="txt_rmb">rmb</label> <input type="text" id="txt_rmb" runat="server" />
        <div id="dvUSD" runat="server"></div>
        <label for="txt_usd">usd</label> <input type="text" id="txt_usd" runat="server" />
        <div id="dvOpseae" runat="server"></div>
        <div id="mygrid_container_fee" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th></th><th>BLNO</th><th>WMSNO</th><th>OUTBSNO</th><th>CLIENTNAMEOLD</th><th>ARCLIENT</th><th>TRUCKNAME</th><th>STORAGENAME</th><th>GOODSNAME</th><th>GOODSMODEL</th><th>INDATE</th><th>OUTDATE</th><th>DAYS</th><th>STARTBILLINGDATE</th><th>ENDBILLINGDATE</th><th>FEEDAYS</th><th>GOODSRKSL</th><th>GOODSSTOCK</th><th>GOODSPACKSTOCK</th><th>GOODSPACKPFSL</th><th>GOODSPFSL</th><th>ARFEE</th><th>APFEE</th><th>GOODSOUTFEE</th><th>GOODSOUTFEEAP</th><th>TRUCKNO</th><th>CREATEUSER</th><th>CREATETIME</th><th>REMARK</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="h_invoiceappid" runat="server" />
        <input type="hidden" id="h_bsno" runat="server" />
        <input type="hidden" id="h_opcache" runat="server" />
        <input type="hidden" id="h_invoicecus" runat="server" />
        <input type="hidden" id="h_account" runat="server" />
        <input type="hidden" id="h_bank" runat="server" />
        <input type="hidden" id="h_currency" runat="server" />
        <input type="hidden" id="h_customer" runat="server" />
    </form>
    <script type="text/javascript">
        // The lines of the outbound bill (wmsoutbsno) of the business (opseaibsno) that opened this page.
        function param(name) { var m = new RegExp("[?&]" + name + "=([^&]*)").exec(location.search); return m ? m[1] : ""; }
        document.getElementById("h_bsno").value = decodeURIComponent(param("opseaibsno"));
        Grid.load("grid", "WmsRateGridSource.aspx?handle=wmsoutdetaillist&opseaibsno=" + param("opseaibsno") + "&wmsoutbsno=" + param("wmsoutbsno"), null);
    </script>
</body>
</html>
