<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoBusinessGridSource.aspx.cs" Inherits="CalbeRo.Shipping.SeaExportInfoBusinessGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoBusinessGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
