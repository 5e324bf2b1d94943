<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MultipleBusinessPieChart.aspx.cs" Inherits="CalbeRo.Charts.MultipleBusinessPieChart" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>MultipleBusinessPieChart</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
