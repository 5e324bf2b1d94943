<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaImportInfoBusinessGridSource.aspx.cs" Inherits="CalbeRo.ZenmerioInfo.SeaImportInfoBusinessGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaImportInfoBusinessGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
