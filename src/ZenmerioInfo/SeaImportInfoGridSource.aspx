<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaImportInfoGridSource.aspx.cs" Inherits="CalbeRo.ZenmerioInfo.SeaImportInfoGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaImportInfoGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
