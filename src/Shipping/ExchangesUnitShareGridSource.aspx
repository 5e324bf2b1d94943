<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ExchangesUnitShareGridSource.aspx.cs" Inherits="CalbeRo.Shipping.ExchangesUnitShareGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ExchangesUnitShareGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
