<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="GridEdit.aspx.cs" Inherits="CalbeRo.UserSettings.GridEdit" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>GridEdit</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="sel_gtype">gtype</label> <select id="sel_gtype" runat="server"></select>
        <label for="txt_title">title</label> <input type="text" id="txt_title" runat="server" />
        <label for="txt_name">name</label> <input type="text" id="txt_name" runat="server" />
        <input type="button" id="btn_new" runat="server" value="new" />
        <asp:Button ID="btn_save" runat="server" OnClick="btn_save_Click" Text="save" />
        <input type="hidden" id="h_userid" runat="server" />
        <input type="hidden" id="h_name" runat="server" />
        <input type="hidden" id="h_handle" runat="server" />
        <input type="hidden" id="h_origcache" runat="server" />
        <input type="hidden" id="h_gridcache" runat="server" />
        <input type="hidden" id="h_templatename" runat="server" />
    </form>
</body>
</html>
