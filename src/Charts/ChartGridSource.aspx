<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ChartGridSource.aspx.cs" Inherits="CalbeRo.Charts.ChartGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ChartGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
