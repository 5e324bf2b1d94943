<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="EBPricequeryLogListGridSource.aspx.cs" Inherits="CalbeRo.PriceCarrier.EBPricequeryLogListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>EBPricequeryLogListGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
