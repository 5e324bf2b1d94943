<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CompanysAccount.aspx.cs" Inherits="CalbeRo.Shipping.CompanysAccount" %>
<!DOCTYPE html>
<html>
<head id="Head2" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CompanysAccount</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="mygrid_container_recv" runat="server"></div>
        <input type="hidden" id="dvOrderNumVal" runat="server" />
        <input type="hidden" id="payContainer" runat="server" />
        <input type="hidden" id="recvContainer" runat="server" />
        <input type="hidden" id="gainContainer" runat="server" />
    </form>
</body>
</html>
