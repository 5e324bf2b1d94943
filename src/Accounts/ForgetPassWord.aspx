<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ForgetPassWord.aspx.cs" Inherits="CalbeRo.Accounts.ForgetPassWord" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ForgetPassWord</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="Label1" runat="server" />
        <label for="tbDESCRIPTION">DESCRIPTION</label> <asp:TextBox ID="tbDESCRIPTION" runat="server" />
        <asp:Button ID="Button1" runat="server" OnClick="Button1_Click" Text="Send my password" />
        <asp:Label ID="lbREMARK" runat="server" />
        <input type="hidden" id="hdSender" runat="server" />
        <input type="hidden" id="hdPassWord" runat="server" />
        <input type="hidden" id="hdTitle" runat="server" />
        <input type="hidden" id="hdMailServe" runat="server" />
    </form>
</body>
</html>
