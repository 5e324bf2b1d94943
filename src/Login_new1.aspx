<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Login_new1.aspx.cs" Inherits="CalbeRo.Login_new1" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>Login_new1</title>
</head>
<body>
    <form id="Form1" runat="server">
        <label for="list_subcompany_new">subcompany_new</label> <input type="text" id="list_subcompany_new" runat="server" />
        <input type="hidden" id="lb_subcompany2" runat="server" />
        <label for="list_CODENAME_new">CODENAME_new</label> <input type="text" id="list_CODENAME_new" runat="server" />
        <label for="tbpassword_new">password_new</label> <input type="password" id="tbpassword_new" runat="server" />
        <label for="chkRemember">Remember</label> <input type="checkbox" id="chkRemember" runat="server" />
        <asp:LinkButton ID="lnkTo" runat="server" OnClick="lnkTo_Click" Text="lnkTo" />
        <asp:LinkButton ID="btnLogin" runat="server" OnClick="btnLogin_Click" Text="Login" />
    </form>
</body>
</html>
