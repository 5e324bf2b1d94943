<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="EBPricequeryLogLCLListGridSource.aspx.cs" Inherits="CalbeRo.PriceCarrier.EBPricequeryLogLCLListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>EBPricequeryLogLCLListGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
