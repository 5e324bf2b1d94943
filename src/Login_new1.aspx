<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Login_new1.aspx.cs" Inherits="CalbeRo.Login_new1" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>Login_new1</title>
</head>
<body>
    <form id="Form1" runat="server">
        <input type="text" id="list_subcompany_new" runat="server" />
        <input type="hidden" id="lb_subcompany2" runat="server" />
        <input type="text" id="list_CODENAME_new" runat="server" />
        <input type="password" id="tbpassword_new" runat="server" />
        <input type="checkbox" id="chkRemember" runat="server" />
        <asp:LinkButton ID="lnkTo" runat="server" OnClick="lnkTo_Click" />
        <asp:LinkButton ID="btnLogin" runat="server" OnClick="btnLogin_Click" />
    </form>
</body>
</html>
