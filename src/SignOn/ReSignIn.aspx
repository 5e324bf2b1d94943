<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ReSignIn.aspx.cs" Inherits="CalbeRo.SignOn.ReSignIn" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ReSignIn</title>
</head>
<body>
    <form id="form1" runat="server">
        <select id="sel_company" runat="server"></select>
        <select id="sel_user" runat="server"></select>
        <input type="text" id="txt_password" runat="server" />
    </form>
</body>
</html>
