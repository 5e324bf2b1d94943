<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CrmPriceCarrierListGridSource.aspx.cs" Inherits="CalbeRo.PriceCarrier.CrmPriceCarrierListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CrmPriceCarrierListGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
