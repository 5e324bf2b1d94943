<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoHSGridSource.aspx.cs" Inherits="CalbeRo.Shipping.SeaExportInfoHSGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoHSGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
