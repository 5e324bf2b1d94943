<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="FeeManagement.aspx.cs" Inherits="CalbeRo.Shipping.FeeManagement" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>FeeManagement</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:GridView ID="gv_receive" runat="server" AutoGenerateColumns="true" OnRowEditing="gv_receive_RowEditing" />
        <asp:GridView ID="gv_pay" runat="server" AutoGenerateColumns="true" OnRowEditing="gv_pay_RowEditing" />
        <div id="dvRMBText" runat="server"></div>
        <div id="dvRMBValue" runat="server"></div>
        <div id="dvRecvRMBText" runat="server"></div>
        <div id="dvRecvRMBVale" runat="server"></div>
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
    </form>
</body>
</html>
