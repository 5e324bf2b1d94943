<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="FeeAuditGridSource.aspx.cs" Inherits="CalbeRo.AuditProcess.FeeAuditGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>FeeAuditGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
