<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ExchangesUnitEdit.aspx.cs" Inherits="CalbeRo.Shipping.ExchangesUnitEdit" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ExchangesUnitEdit</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
