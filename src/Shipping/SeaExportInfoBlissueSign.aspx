<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoBlissueSign.aspx.cs" Inherits="CalbeRo.Shipping.SeaExportInfoBlissueSign" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoBlissueSign</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="RadioButtonList1">RadioButtonList1</label> <asp:RadioButtonList ID="RadioButtonList1" runat="server"><asp:ListItem Value="正本" Selected="True">正本</asp:ListItem><asp:ListItem Value="电放">电放</asp:ListItem><asp:ListItem Value="海运单">海运单</asp:ListItem></asp:RadioButtonList>
        <label for="ddlVESSEL">VESSEL</label> <select id="ddlVESSEL" runat="server"></select>
        <label for="ddlVOYNO">VOYNO</label> <select id="ddlVOYNO" runat="server"></select>
        <label for="tbETD">ETD</label> <asp:TextBox ID="tbETD" runat="server" />
        <label for="tbETD2">ETD2</label> <asp:TextBox ID="tbETD2" runat="server" />
        <label for="ddlISSUETYPE">ISSUETYPE</label> <asp:DropDownList ID="ddlISSUETYPE" runat="server" />
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_id" runat="server" />
        <input type="hidden" id="hid_sel" runat="server" />
        <input type="hidden" id="hid_userid" runat="server" />
        <input type="hidden" id="hd_comboVESSEL" runat="server" />
        <input type="hidden" id="hd_comboVOYNO" runat="server" />
        <asp:Button ID="btAdd" runat="server" OnClick="btAdd_Click" Text="Add" />
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <div id="dvSaveState" runat="server"></div>
    </form>
</body>
</html>
