<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="RptExport.aspx.cs" Inherits="CalbeRo.Reports.RptExport" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>RptExport</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
