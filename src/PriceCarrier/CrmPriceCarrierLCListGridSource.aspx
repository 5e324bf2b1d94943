<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CrmPriceCarrierLCListGridSource.aspx.cs" Inherits="CalbeRo.PriceCarrier.CrmPriceCarrierLCListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CrmPriceCarrierLCListGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
