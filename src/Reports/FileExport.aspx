<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="FileExport.aspx.cs" Inherits="CalbeRo.Reports.FileExport" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>FileExport</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
