<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoBillOfLadingAdding.aspx.cs" Inherits="CalbeRo.Shipping.SeaExportInfoBillOfLadingAdding" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoBillOfLadingAdding</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:RadioButtonList ID="RadioButtonList1" runat="server" />
        <asp:Label ID="Label1" runat="server" />
        <select id="ddlAdd" runat="server"></select>
        <input type="hidden" id="hd_comboAdd" runat="server" />
        <asp:Button ID="btnEnter" runat="server" />
    </form>
</body>
</html>
