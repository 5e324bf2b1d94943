<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AuditService.aspx.cs" Inherits="CalbeRo.AuditProcess.AuditService" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>AuditService</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
