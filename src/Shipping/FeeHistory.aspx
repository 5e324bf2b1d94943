<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="FeeHistory.aspx.cs" Inherits="CalbeRo.Shipping.FeeHistory" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>FeeHistory</title>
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
    </form>
</body>
</html>
