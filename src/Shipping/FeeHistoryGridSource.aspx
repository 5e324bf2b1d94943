<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="FeeHistoryGridSource.aspx.cs" Inherits="CalbeRo.Shipping.FeeHistoryGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>FeeHistoryGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
