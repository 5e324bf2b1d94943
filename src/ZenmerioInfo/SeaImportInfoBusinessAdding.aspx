<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaImportInfoBusinessAdding.aspx.cs" Inherits="CalbeRo.ZenmerioInfo.SeaImportInfoBusinessAdding" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaImportInfoBusinessAdding</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="Label1" runat="server" />
        <label for="ddlAdd">Add</label> <select id="ddlAdd" runat="server"></select>
        <asp:Button ID="btnEnter" runat="server" OnClick="btnEnter_Click" Text="Enter" />
        <input type="hidden" id="hd_comboAdd" runat="server" />
    </form>
</body>
</html>
