<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CurrencyAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.CurrencyAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CurrencyAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
