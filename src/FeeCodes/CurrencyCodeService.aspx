<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CurrencyCodeService.aspx.cs" Inherits="CalbeRo.FeeCodes.CurrencyCodeService" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CurrencyCodeService</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
