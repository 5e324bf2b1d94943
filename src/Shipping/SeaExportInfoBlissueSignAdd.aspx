<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoBlissueSignAdd.aspx.cs" Inherits="CalbeRo.Shipping.SeaExportInfoBlissueSignGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoBlissueSignAdd</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
