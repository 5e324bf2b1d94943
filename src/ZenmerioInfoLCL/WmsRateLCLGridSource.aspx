<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WmsRateLCLGridSource.aspx.cs" Inherits="CalbeRo.ZenmerioInfoLCL.WmsRateLCLGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>WmsRateLCLGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
