<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CRMClient.aspx.cs" Inherits="CalbeRo.ParameterSet.CRMClient" %>
<!DOCTYPE html>
<html>
<head id="Head2" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CRMClient</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="tbCODENAME">CODENAME</label> <asp:TextBox ID="tbCODENAME" runat="server" />
        <div id="divsave" runat="server"></div>
        <div id="divrollback" runat="server"></div>
        <div id="divrefresh" runat="server"></div>
        <div id="mygrid_container_recv" runat="server"></div>
        <input type="hidden" id="payContainer" runat="server" />
        <input type="hidden" id="recvContainer" runat="server" />
        <input type="hidden" id="gainContainer" runat="server" />
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="ISFINANCESOFTCODE" runat="server" />
    </form>
</body>
</html>
