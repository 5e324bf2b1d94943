<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CrmPriceCarrierSellListGridSource.aspx.cs" Inherits="CalbeRo.PriceCarrier.CrmPriceCarrierSellListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CrmPriceCarrierSellListGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
