<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportReport.aspx.cs" Inherits="CalbeRo.Reports.SeaExportReport" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportReport</title>
</head>
<body>
    <form id="form1" runat="server">
        <input type="hidden" id="h_bsno" runat="server" />
        <input type="hidden" id="h_printurl" runat="server" />
    </form>
</body>
</html>
