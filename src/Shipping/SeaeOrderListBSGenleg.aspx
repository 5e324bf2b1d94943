<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaeOrderListBSGenleg.aspx.cs" Inherits="CalbeRo.Shipping.SeaeOrderListBSGenleg" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaeOrderListBSGenleg</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:TextBox ID="tbNO" runat="server" />
        <asp:TextBox ID="tbETD" runat="server" />
        <asp:TextBox ID="tbETD2" runat="server" />
        <select id="ddlOP" runat="server"></select>
        <select id="ddlCUSTOMERNAME" runat="server"></select>
        <select id="ddlVESSEL" runat="server"></select>
        <select id="ddlVOYNO" runat="server"></select>
        <div id="divfresh" runat="server"></div>
        <div id="mygrid_container_seae" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <div id="dvSaveState" runat="server"></div>
        <input type="hidden" id="hd_comboCUSTOMERNAME" runat="server" />
        <input type="hidden" id="hd_comboVESSEL" runat="server" />
        <input type="hidden" id="hd_comboVOYNO" runat="server" />
        <input type="hidden" id="hd_comboOP" runat="server" />
        <input type="hidden" id="hdUserID" runat="server" />
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="hdRange" runat="server" />
    </form>
</body>
</html>
