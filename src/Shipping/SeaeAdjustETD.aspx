<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaeAdjustETD.aspx.cs" Inherits="CalbeRo.Shipping.SeaeAdjustETD" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaeAdjustETD</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="tbAdjustETD">AdjustETD</label> <asp:TextBox ID="tbAdjustETD" runat="server" />
        <label for="tbNO">NO</label> <asp:TextBox ID="tbNO" runat="server" />
        <label for="ddlVESSEL">VESSEL</label> <select id="ddlVESSEL" runat="server"></select>
        <label for="ddlVOYNO">VOYNO</label> <select id="ddlVOYNO" runat="server"></select>
        <div id="mygrid_container_seae" runat="server"></div>
        <input type="hidden" id="hd_comboVESSEL" runat="server" />
        <input type="hidden" id="hd_comboVOYNO" runat="server" />
        <input type="hidden" id="hdAdjust" runat="server" />
        <input type="hidden" id="hdSelect" runat="server" />
        <input type="hidden" id="hdGIDS" runat="server" />
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <div id="dvSaveState" runat="server"></div>
    </form>
</body>
</html>
