<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="FeeService.aspx.cs" Inherits="CalbeRo.Shipping.FeeService" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>FeeService</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
