<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoBlissueCheckoutGridSource.cs" Inherits="CalbeRo.Shipping.SeaExportInfoBlissueCheckoutGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoBlissueCheckoutGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
