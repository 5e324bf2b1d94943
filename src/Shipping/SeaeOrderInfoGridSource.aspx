<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaeOrderInfoGridSource.aspx.cs" Inherits="CalbeRo.Shipping.SeaeOrderInfoGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaeOrderInfoGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
