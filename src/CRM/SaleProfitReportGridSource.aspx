<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SaleProfitReportGridSource.aspx.cs" Inherits="CalbeRo.CRM.SaleProfitReportGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SaleProfitReportGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
