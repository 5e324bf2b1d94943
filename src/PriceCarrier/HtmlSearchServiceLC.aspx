<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="HtmlSearchServiceLC.aspx.cs" Inherits="CalbeRo.PriceCarrier.HtmlSearchServiceLC" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>HtmlSearchServiceLC</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
