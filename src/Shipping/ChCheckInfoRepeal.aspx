<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ChCheckInfoRepeal.aspx.cs" Inherits="CalbeRo.Shipping.ChCheckInfoRepeal" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ChCheckInfoRepeal</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="tbDELETECAUSE">作废原因</label> <asp:TextBox ID="tbDELETECAUSE" runat="server" />
        <asp:Button ID="Button1" runat="server" OnClick="Button1_Click" Text="作废" />
        <asp:Button ID="Button2" runat="server" OnClick="Button2_Click" Text="关闭" />
    </form>
</body>
</html>
