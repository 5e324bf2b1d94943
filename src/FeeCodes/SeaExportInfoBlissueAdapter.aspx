<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoBlissueAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.SeaExportInfoBlissueAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoBlissueAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
