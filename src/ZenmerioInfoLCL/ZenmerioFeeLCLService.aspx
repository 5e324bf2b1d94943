<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ZenmerioFeeLCLService.aspx.cs" Inherits="CalbeRo.ZenmerioInfoLCL.ZenmerioFeeLCLService" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ZenmerioFeeLCLService</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
