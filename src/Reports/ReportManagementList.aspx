<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ReportManagementList.aspx.cs" Inherits="CalbeRo.Reports.ReportManagementList" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ReportManagementList</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
