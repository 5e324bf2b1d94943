<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoBlissueSelect.aspx.cs" Inherits="CalbeRo.Shipping.SeaExportInfoBlissueSelect" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoBlissueSelect</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <div id="divrollback" runat="server"></div>
        <label for="ddlVESSEL">VESSEL</label> <select id="ddlVESSEL" runat="server"></select>
        <label for="ddlVOYNO">VOYNO</label> <select id="ddlVOYNO" runat="server"></select>
        <label for="tbETD">ETD</label> <asp:TextBox ID="tbETD" runat="server" />
        <label for="tbETD2">ETD2</label> <asp:TextBox ID="tbETD2" runat="server" />
        <label for="tbNO">NO</label> <asp:TextBox ID="tbNO" runat="server" />
        <label for="ddlISSUETYPE">ISSUETYPE</label> <asp:DropDownList ID="ddlISSUETYPE" runat="server" />
        <label for="ddlBLSTATUS">BLSTATUS</label> <asp:DropDownList ID="ddlBLSTATUS" runat="server" />
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_id" runat="server" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="hd_comboVESSEL" runat="server" />
        <input type="hidden" id="hd_comboVOYNO" runat="server" />
        <input type="hidden" id="hdsel" runat="server" />
    </form>
</body>
</html>
