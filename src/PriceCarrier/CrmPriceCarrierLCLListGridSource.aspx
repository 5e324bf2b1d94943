<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CrmPriceCarrierLCLListGridSource.aspx.cs" Inherits="CalbeRo.PriceCarrier.CrmPriceCarrierLCLListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CrmPriceCarrierLCLListGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
