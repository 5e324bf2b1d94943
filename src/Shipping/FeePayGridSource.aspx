<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="FeePayGridSource.aspx.cs" Inherits="CalbeRo.Shipping.FeePayGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>FeePayGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
