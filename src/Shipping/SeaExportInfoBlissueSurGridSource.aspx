<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoBlissueSurGridSource.aspx.cs" Inherits="CalbeRo.Shipping.SeaExportInfoBlissueSurGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoBlissueSurGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
