<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CrmPriceCarrierSellLCLListGridSource.aspx.cs" Inherits="CalbeRo.PriceCarrier.CrmPriceCarrierSellLCLListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CrmPriceCarrierSellLCLListGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
