<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="NpsesaEDIExportAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.NpsesaEDIExportAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>NpsesaEDIExportAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
