<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="FeeReportGridSource.aspx.cs" Inherits="CalbeRo.ZenmerioFee.FeeReportGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>FeeReportGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
