<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ModuleGridSource.aspx.cs" Inherits="CalbeRo.Modules.ModuleGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ModuleGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
