<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoBlissueSur.aspx.cs" Inherits="CalbeRo.Shipping.SeaExportInfoBlissueSur" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoBlissueSur</title>
</head>
<body>
    <form id="form1" runat="server">
        <input type="button" id="imgPut" runat="server" value="Put" />
        <input type="button" id="imgApply" runat="server" value="Apply" />
        <input type="button" id="imgAdd" runat="server" value="Add" />
        <div id="divadd" runat="server"></div>
        <div id="divsave" runat="server"></div>
        <div id="divdel" runat="server"></div>
        <div id="mygrid_container_recv" runat="server"></div>
        <input type="hidden" id="dvOrderNumVal" runat="server" />
        <input type="hidden" id="payContainer" runat="server" />
        <input type="hidden" id="recvContainer" runat="server" />
        <input type="hidden" id="gainContainer" runat="server" />
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdFEESTATUS" runat="server" />
        <input type="hidden" id="hdDisabled" runat="server" />
        <input type="hidden" id="hid_BSNO" runat="server" />
        <input type="hidden" id="hdqx" runat="server" />
        <input type="hidden" id="hdEnabled" runat="server" />
        <asp:Button ID="btSQDF" runat="server" OnClick="btSQDF_Click" Text="SQDF" />
    </form>
</body>
</html>
