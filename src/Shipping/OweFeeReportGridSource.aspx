<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="OweFeeReportGridSource.aspx.cs" Inherits="CalbeRo.Shipping.OweFeeReportGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>OweFeeReportGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
