<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="EBPricequeryLogLCListGridSource.aspx.cs" Inherits="CalbeRo.PriceCarrier.EBPricequeryLogLCListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>EBPricequeryLogLCListGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
