<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="OwefeeModuleReportGridSource.aspx.cs" Inherits="CalbeRo.Shipping.OwefeeModuleReportGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>OwefeeModuleReportGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
