<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AccountService.aspx.cs" Inherits="CalbeRo.Accounts.AccountService" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>AccountService</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
