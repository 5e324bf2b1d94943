<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ZenmerioFeeService.aspx.cs" Inherits="CalbeRo.ZenmerioFee.ZenmerioFeeService" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ZenmerioFeeService</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
