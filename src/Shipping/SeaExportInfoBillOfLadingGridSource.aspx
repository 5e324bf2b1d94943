<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoBillOfLadingGridSource.aspx.cs" Inherits="CalbeRo.Shipping.SeaExportInfoBillOfLadingGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoBillOfLadingGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
