<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeCurrencySetGridSource.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeCurrencySetGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeCurrencySetGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
