<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoBlissueCheckoutAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.SeaExportInfoBlissueCheckoutAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoBlissueCheckoutAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
