<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="BoxBusiness.aspx.cs" Inherits="CalbeRo.box.BoxBusiness" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>BoxBusiness</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="txt_tdh">tdh</label> <asp:TextBox ID="txt_tdh" runat="server" />
        <label for="txt_cm">cm</label> <asp:TextBox ID="txt_cm" runat="server" />
        <label for="txt_hc">hc</label> <asp:TextBox ID="txt_hc" runat="server" />
        <label for="txt_xh">xh</label> <asp:TextBox ID="txt_xh" runat="server" />
        <label for="dsdate">dsdate</label> <asp:TextBox ID="dsdate" runat="server" />
        <label for="dedate">dedate</label> <asp:TextBox ID="dedate" runat="server" />
        <label for="asdate">asdate</label> <asp:TextBox ID="asdate" runat="server" />
        <label for="aedate">aedate</label> <asp:TextBox ID="aedate" runat="server" />
        <label for="isdate">isdate</label> <asp:TextBox ID="isdate" runat="server" />
        <label for="iedate">iedate</label> <asp:TextBox ID="iedate" runat="server" />
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <input type="button" id="btExcel" runat="server" value="Excel" />
        <input type="button" id="Button1" runat="server" value="Button1" />
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_id" runat="server" />
        <asp:Button ID="btDel" runat="server" OnClick="btDel_Click" Text="Del" />
        <div id="dvSaveState" runat="server"></div>
    </form>
</body>
</html>
