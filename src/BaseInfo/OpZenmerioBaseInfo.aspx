<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="OpZenmerioBaseInfo.aspx.cs" Inherits="CalbeRo.BaseInfo.OpZenmerioBaseInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>OpZenmerioBaseInfo</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="dvCustnoVal" runat="server"></div>
        <div id="dvCustomerVal" runat="server"></div>
        <div id="dvCtntotalVal" runat="server"></div>
        <div id="dvChannelSaleVal" runat="server"></div>
        <div id="dvDischargePortVal" runat="server"></div>
        <div id="dvBssourceVal" runat="server"></div>
        <div id="dvVesselVal" runat="server"></div>
        <div id="dvVoynoVal" runat="server"></div>
        <div id="dvKGSVal" runat="server"></div>
        <div id="dvNETWEIGHTVal" runat="server"></div>
        <div id="dvBlissue" runat="server"></div>
        <div id="dvOpStatus" runat="server"></div>
        <div id="mygrid_container_recvfee" runat="server"></div>
        <table id="recvfee" border="1"><caption>recv fees <span id="recvtotal"></span></caption><thead><tr><th></th><th>FEESTATUS</th><th>FEENAME</th><th>CUSTOMERNAME</th><th>UNIT</th><th>UNITPRICE</th><th>QUANTITY</th><th>COMMISSIONRATE</th><th>AMOUNT</th><th>CURRENCY</th><th>EXCHANGERATE</th><th>FEEFRT</th><th>REMARK</th><th>ISADVANCEDPAY</th><th>SETTLEMENT</th><th>INVOICE</th><th>INVOICENUM</th><th>ENTEROPERATOR</th><th>ENTERDATE</th></tr></thead><tbody></tbody></table>
        <div id="mygrid_container_payfee" runat="server"></div>
        <table id="payfee" border="1"><caption>pay fees <span id="paytotal"></span></caption><thead><tr><th></th><th>FEESTATUS</th><th>FEENAME</th><th>CUSTOMERNAME</th><th>UNIT</th><th>UNITPRICE</th><th>QUANTITY</th><th>COMMISSIONRATE</th><th>AMOUNT</th><th>CURRENCY</th><th>EXCHANGERATE</th><th>FEEFRT</th><th>REMARK</th><th>ISADVANCEDPAY</th><th>SETTLEMENT</th><th>INVOICE</th><th>INVOICENUM</th><th>ENTEROPERATOR</th><th>ENTERDATE</th></tr></thead><tbody></tbody></table>
        <div id="dvRMBText" runat="server"></div>
        <div id="dvRMBValue" runat="server"></div>
        <div id="dvRecvRMBText" runat="server"></div>
        <div id="dvRecvRMBVal" runat="server"></div>
        <div id="dvPayRMBText" runat="server"></div>
        <div id="dvPayRMBVal" runat="server"></div>
        <div id="dvRMBProfitText" runat="server"></div>
        <div id="dvRMBProfitVal" runat="server"></div>
        <div id="dvUSText" runat="server"></div>
        <div id="dvUSVal" runat="server"></div>
        <div id="dvUSRecvText" runat="server"></div>
        <div id="dvUSRecvVal" runat="server"></div>
        <div id="dvUSPayText" runat="server"></div>
        <div id="dvUSPayVal" runat="server"></div>
        <div id="dvUSProfitText" runat="server"></div>
        <div id="dvUSProfitVal" runat="server"></div>
        <div id="dvOtherCurrencyText" runat="server"></div>
        <div id="dvOtherCurrencyVal" runat="server"></div>
        <div id="dvOtherCurrencyRecvText" runat="server"></div>
        <div id="dvOtherCurrencyRecvVal" runat="server"></div>
        <div id="dvOtherCurrencyPayText" runat="server"></div>
        <div id="dvOtherCurrencyPayVal" runat="server"></div>
        <div id="dvOtherCurrencyProfitText" runat="server"></div>
        <div id="dvOtherCurrencyProfitVal" runat="server"></div>
        <div id="dvRMBTotalText" runat="server"></div>
        <div id="dvRMBTotalVal" runat="server"></div>
        <div id="dvRecTotalvText" runat="server"></div>
        <div id="dvRecvTotalVal" runat="server"></div>
        <div id="dvPayTotalText" runat="server"></div>
        <div id="dvPaySumVal" runat="server"></div>
        <div id="dvProfitTotalText" runat="server"></div>
        <div id="dvProfitTotalVal" runat="server"></div>
        <div id="dvProfitRateText" runat="server"></div>
        <div id="dvProfitRateVal" runat="server"></div>
        <input type="hidden" id="h_bsno" runat="server" />
        <input type="hidden" id="h_recvauthority" runat="server" />
        <input type="hidden" id="h_payauthority" runat="server" />
    </form>
    <script type="text/javascript">
        // the bill's receivable (feetype 1) and payable (feetype 2) fees, where the user may see them
        var bsno = encodeURIComponent(document.getElementById("h_bsno").value);
        function fees(table, feetype, total) {
            Grid.load(table, "OpZenmerioBaseInfoGridSource.aspx?handle=getfee&feetype=" + feetype + "&cur_page=1&show_page=100&bsno=" + bsno);
            var req = new XMLHttpRequest(); // how many fees of the kind (the grid source's page count)
            req.open("GET", "OpZenmerioBaseInfoGridSource.aspx?handle=getfeepage&feetype=" + feetype + "&bsno=" + bsno, false);
            req.send(null);
            document.getElementById(total).textContent = "(" + req.responseText.split(/<!DOCTYPE/i)[0].replace(/^\s+|\s+$/g, "") + ")";
        }
        if (document.getElementById("h_recvauthority").value !== "0") fees("recvfee", 1, "recvtotal");
        if (document.getElementById("h_payauthority").value !== "0") fees("payfee", 2, "paytotal");
    </script>
</body>
</html>
