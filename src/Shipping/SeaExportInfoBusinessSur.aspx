<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoBusinessSur.aspx.cs" Inherits="CalbeRo.Shipping.SeaExportInfoBusinessSur" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoBusinessSur</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ImageButton ID="ibEnter" runat="server" OnClick="btnEnter_Click" />
        <img id="imgPrint" runat="server" alt="" />
        <asp:TextBox ID="tbTO" runat="server" />
        <asp:TextBox ID="tbATTN" runat="server" />
        <asp:TextBox ID="tbFM" runat="server" />
        <asp:TextBox ID="tbVESSELVOYNO" runat="server" />
        <asp:TextBox ID="tbMBLNO" runat="server" />
        <asp:TextBox ID="tbPORTLOAD" runat="server" />
        <asp:TextBox ID="tbPORTDISCHARGE" runat="server" />
        <asp:Label ID="Label1" runat="server" />
        <asp:TextBox ID="tbCONSIGNEE" runat="server" />
        <asp:Label ID="Label2" runat="server" />
        <asp:TextBox ID="tbREMARK" runat="server" />
        <input type="hidden" id="hdGid" runat="server" />
    </form>
</body>
</html>
