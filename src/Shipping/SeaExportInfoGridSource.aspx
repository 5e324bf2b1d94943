<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoGridSource.aspx.cs" Inherits="CalbeRo.Shipping.SeaExportInfoGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
