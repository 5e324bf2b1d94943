<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ExchangesUnitContractListGridSource.cs" Inherits="CalbeRo.Shipping.ExchangesUnitContractListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ExchangesUnitContractListGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
