<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="GridSortSetting.aspx.cs" Inherits="CalbeRo.UserSettings.GridSortSetting" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>GridSortSetting</title>
</head>
<body>
    <form id="formTSysTemplateSet" runat="server">
        <label for="ListBox2">ListBox2</label> <asp:ListBox ID="ListBox2" runat="server" />
        <input type="hidden" id="hd_listbox3" runat="server" />
        <input type="hidden" id="hd_listbox3Text" runat="server" />
        <asp:Button ID="btnSaveSort" runat="server" OnClick="btnSaveSort_Click" Text="SaveSort" />
        <label for="ListBox3">ListBox3</label> <asp:ListBox ID="ListBox3" runat="server" />
    </form>
</body>
</html>
