<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ReportService.aspx.cs" Inherits="CalbeRo.Reports.ReportService" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ReportService</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
