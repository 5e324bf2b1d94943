<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoBillOfLadingAdding.aspx.cs" Inherits="CalbeRo.Shipping.SeaExportInfoBillOfLadingAdding" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoBillOfLadingAdding</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="RadioButtonList1">RadioButtonList1</label> <asp:RadioButtonList ID="RadioButtonList1" runat="server"><asp:ListItem Value="0" Selected="True">主单</asp:ListItem><asp:ListItem Value="1">分单</asp:ListItem></asp:RadioButtonList>
        <asp:Label ID="Label1" runat="server" />
        <label for="ddlAdd">Add</label> <select id="ddlAdd" runat="server"></select>
        <input type="hidden" id="hd_comboAdd" runat="server" />
        <asp:Button ID="btnEnter" runat="server" Text="Enter" />
    </form>
</body>
</html>
