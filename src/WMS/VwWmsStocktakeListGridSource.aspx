<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="VwWmsStocktakeListGridSource.aspx.cs" Inherits="CalbeRo.WMS.VwWmsStocktakeListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>VwWmsStocktakeListGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
