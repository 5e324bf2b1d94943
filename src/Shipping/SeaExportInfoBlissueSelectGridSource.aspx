<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoBlissueSelectGridSource.aspx.cs" Inherits="CalbeRo.Shipping.SeaExportInfoBlissueSelectGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoBlissueSelectGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
