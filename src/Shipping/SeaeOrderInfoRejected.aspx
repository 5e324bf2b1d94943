<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaeOrderInfoRejected.aspx.cs" Inherits="CalbeRo.Shipping.SeaeOrderInfoRejected" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaeOrderInfoRejected</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="Label1" runat="server" />
        <label for="TextBox1">驳回原因</label> <asp:TextBox ID="TextBox1" runat="server" />
        <asp:Button ID="Button1" runat="server" OnClick="Button1_Click" Text="驳回" />
        <asp:Button ID="Button2" runat="server" OnClick="Button2_Click" Text="关闭" />
    </form>
</body>
</html>
