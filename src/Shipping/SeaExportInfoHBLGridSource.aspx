<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoHBLGridSource.aspx.cs" Inherits="CalbeRo.Shipping.SeaExportInfoHBLGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoHBLGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
