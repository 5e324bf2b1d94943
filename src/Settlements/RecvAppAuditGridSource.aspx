<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="RecvAppAuditGridSource.aspx.cs" Inherits="CalbeRo.Settlements.RecvAppAuditGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>RecvAppAuditGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
