<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="vw_wms_stocktake_gridsource.aspx.cs" Inherits="CalbeRo.PRITEVIK.VwWmsStocktakeListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>vw_wms_stocktake_gridsource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
