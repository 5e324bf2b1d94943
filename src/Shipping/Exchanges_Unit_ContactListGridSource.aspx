<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Exchanges_Unit_ContactListGridSource.aspx.cs" Inherits="CalbeRo.Shipping.ExchangesUnitContactListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>Exchanges_Unit_ContactListGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
