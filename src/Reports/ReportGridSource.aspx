<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ReportGridSource.aspx.cs" Inherits="CalbeRo.Reports.ReportGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ReportGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
