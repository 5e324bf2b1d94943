<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CRReportGridSource.aspx.cs" Inherits="CalbeRo.Shipping.CRReportGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CRReportGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
