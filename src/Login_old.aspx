<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Login_old.aspx.cs" Inherits="CalbeRo.Login_old" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>Login_old</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="divqyjj" runat="server"></div>
        <label for="list_subcompany">subcompany</label> <asp:TextBox ID="list_subcompany" runat="server" />
        <label for="lb_subcompany">subcompany</label> <input type="text" id="lb_subcompany" runat="server" />
        <label for="list_CODENAME">CODENAME</label> <asp:TextBox ID="list_CODENAME" runat="server" />
        <label for="lb_CODENAME">CODENAME</label> <input type="text" id="lb_CODENAME" runat="server" />
        <label for="tbpassword">password</label> <asp:TextBox ID="tbpassword" runat="server" />
        <asp:CheckBox ID="CheckBox1" runat="server" Text="CheckBox1" />
        <asp:CheckBox ID="CheckBox2" runat="server" OnCheckedChanged="CheckBox2_CheckedChanged" AutoPostBack="true" Text="CheckBox2" />
        <asp:LinkButton ID="btLogin" runat="server" OnClick="btLogin_Click" Text="Login" />
        <asp:LinkButton ID="btAdd" runat="server" Text="Add" />
        <asp:LinkButton ID="lbLoginEB" runat="server" OnClick="lbLoginEB_Click" Text="LoginEB" />
        <asp:LinkButton ID="lnkTo" runat="server" OnClick="lnkTo_Click" Text="lnkTo" />
        <input type="hidden" id="hdISAbout" runat="server" />
    </form>
</body>
</html>
