<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ProfitReportGridSource.aspx.cs" Inherits="CalbeRo.Shipping.ProfitReportGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ProfitReportGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
