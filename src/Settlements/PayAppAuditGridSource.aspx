<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PayAppAuditGridSource.aspx.cs" Inherits="CalbeRo.Settlements.PayAppAuditGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>PayAppAuditGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
