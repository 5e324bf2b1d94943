<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="seaeOrderListGridSource.aspx.cs" Inherits="CalbeRo.Shipping.SeaeOrderListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>seaeOrderListGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
