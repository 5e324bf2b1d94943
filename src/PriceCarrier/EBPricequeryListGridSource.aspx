<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="EBPricequeryListGridSource.aspx.cs" Inherits="CalbeRo.PriceCarrier.EBPricequeryListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>EBPricequeryListGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
