<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="FeePayAuditService.aspx.cs" Inherits="CalbeRo.Settlements.FeePayAuditService" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>FeePayAuditService</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
