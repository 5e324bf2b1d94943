<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ReSignIn.aspx.cs" Inherits="CalbeRo.SignOn.ReSignIn" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ReSignIn</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="sel_company">company</label> <select id="sel_company" runat="server"></select>
        <label for="sel_user">user</label> <select id="sel_user" runat="server"></select>
        <label for="txt_password">password</label> <input type="text" id="txt_password" runat="server" />
    </form>
</body>
</html>
