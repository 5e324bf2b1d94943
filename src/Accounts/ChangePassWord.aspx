<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ChangePassWord.aspx.cs" Inherits="CalbeRo.Accounts.ChangePassWord" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ChangePassWord</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="txt_origpwd">origpwd</label> <input type="password" id="txt_origpwd" runat="server" />
        <div id="dvOrigNotice" runat="server"></div>
        <label for="txt_newpwd">newpwd</label> <input type="password" id="txt_newpwd" runat="server" />
        <div id="dvNewPwd" runat="server"></div>
        <label for="txt_comfirm">comfirm</label> <input type="password" id="txt_comfirm" runat="server" />
        <div id="dvConfirm" runat="server"></div>
        <input type="hidden" id="h_post" runat="server" />
    </form>
</body>
</html>
