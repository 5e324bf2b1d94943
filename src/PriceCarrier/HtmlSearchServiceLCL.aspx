<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="HtmlSearchServiceLCL.aspx.cs" Inherits="CalbeRo.PriceCarrier.HtmlSearchServiceLCL" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>HtmlSearchServiceLCL</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
