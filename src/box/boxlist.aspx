<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="boxlist.aspx.cs" Inherits="CalbeRo.box.boxlist" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>boxlist</title>
</head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
        <label for="file">file</label> <asp:FileUpload ID="file" runat="server" />
        <asp:Button ID="Button1" runat="server" OnClick="Button1_Click" Text="Button1" />
        <label for="txt_xh">xh</label> <asp:TextBox ID="txt_xh" runat="server" />
        <label for="txt_xz">xz</label> <asp:TextBox ID="txt_xz" runat="server" />
        <label for="txt_xx">xx</label> <asp:TextBox ID="txt_xx" runat="server" />
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <div id="mygrid_container_log" runat="server"></div>
        <input type="hidden" id="hid_setting" runat="server" />
        <input type="hidden" id="hid_header" runat="server" />
        <input type="hidden" id="hid_id" runat="server" />
        <asp:Button ID="btDel" runat="server" OnClick="btDel_Click" Text="Del" />
        <div id="dvSaveState" runat="server"></div>
    </form>
</body>
</html>
