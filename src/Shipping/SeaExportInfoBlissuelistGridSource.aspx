<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoBlissuelistGridSource.aspx.cs" Inherits="CalbeRo.Shipping.SeaExportInfoBlissuelistGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoBlissuelistGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
