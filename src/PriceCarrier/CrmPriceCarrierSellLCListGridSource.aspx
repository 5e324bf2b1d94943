<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CrmPriceCarrierSellLCListGridSource.aspx.cs" Inherits="CalbeRo.PriceCarrier.CrmPriceCarrierSellLCListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CrmPriceCarrierSellLCListGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
