<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="HtmlSearchService.aspx.cs" Inherits="CalbeRo.PriceCarrier.HtmlSearchService" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>HtmlSearchService</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
