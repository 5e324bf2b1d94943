<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaImportLCLInfoGridSource.aspx.cs" Inherits="CalbeRo.ZenmerioInfoLCL.SeaImportLCLInfoGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaImportLCLInfoGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
