<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="BoxBusiness.aspx.cs" Inherits="CalbeRo.box.BoxBusiness" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>BoxBusiness</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:TextBox ID="txt_tdh" runat="server" />
        <asp:TextBox ID="txt_cm" runat="server" />
        <asp:TextBox ID="txt_hc" runat="server" />
        <asp:TextBox ID="txt_xh" runat="server" />
        <asp:TextBox ID="dsdate" runat="server" />
        <asp:TextBox ID="dedate" runat="server" />
        <asp:TextBox ID="asdate" runat="server" />
        <asp:TextBox ID="aedate" runat="server" />
        <asp:TextBox ID="isdate" runat="server" />
        <asp:TextBox ID="iedate" runat="server" />
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <input type="button" id="btExcel" runat="server" />
        <input type="button" id="Button1" runat="server" />
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_id" runat="server" />
        <asp:Button ID="btDel" runat="server" OnClick="btDel_Click" />
        <div id="dvSaveState" runat="server"></div>
    </form>
</body>
</html>
