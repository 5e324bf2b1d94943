<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="OpZenmerioBaseInfo.aspx.cs" Inherits="CalbeRo.BaseInfo.OpZenmerioBaseInfo" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>OpZenmerioBaseInfo</title>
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
        <div id="mygrid_container_payfee" runat="server"></div>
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
</body>
</html>
