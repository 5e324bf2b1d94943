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
        <asp:TextBox ID="list_subcompany" runat="server" />
        <input type="text" id="lb_subcompany" runat="server" />
        <asp:TextBox ID="list_CODENAME" runat="server" />
        <input type="text" id="lb_CODENAME" runat="server" />
        <asp:TextBox ID="tbpassword" runat="server" />
        <asp:CheckBox ID="CheckBox1" runat="server" />
        <asp:CheckBox ID="CheckBox2" runat="server" OnCheckedChanged="CheckBox2_CheckedChanged" AutoPostBack="true" />
        <asp:LinkButton ID="btLogin" runat="server" OnClick="btLogin_Click" />
        <asp:LinkButton ID="btAdd" runat="server" />
        <asp:LinkButton ID="lbLoginEB" runat="server" OnClick="lbLoginEB_Click" />
        <asp:LinkButton ID="lnkTo" runat="server" OnClick="lnkTo_Click" />
        <input type="hidden" id="hdISAbout" runat="server" />
    </form>
</body>
</html>
