<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="VwWmsStocktakeList2GridSource.aspx.cs" Inherits="CalbeRo.WMS.VwWmsStocktakeList2GridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>VwWmsStocktakeList2GridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
