<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ExchangeRateListGridSource.aspx.cs" Inherits="CalbeRo.FeeCodes.ExchangeRateListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ExchangeRateListGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
