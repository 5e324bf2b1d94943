<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ZenmerioFeeLCLGridSource.aspx.cs" Inherits="CalbeRo.ZenmerioInfoLCL.ZenmerioFeeLCLGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ZenmerioFeeLCLGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
