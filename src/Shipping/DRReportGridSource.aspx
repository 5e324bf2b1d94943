<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="DRReportGridSource.aspx.cs" Inherits="CalbeRo.Shipping.DRReportGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>DRReportGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
