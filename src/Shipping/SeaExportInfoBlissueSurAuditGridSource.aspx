<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoBlissueSurAuditGridSource.aspx.cs" Inherits="CalbeRo.Shipping.SeaExportInfoBlissueSurAuditGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoBlissueSurAuditGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
