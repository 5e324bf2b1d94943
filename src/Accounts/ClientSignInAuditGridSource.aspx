<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ClientSignInAuditGridSource.aspx.cs" Inherits="CalbeRo.Accounts.ClientSignInAuditGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ClientSignInAuditGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
