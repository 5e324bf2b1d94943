<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="RecvSettleApplicationGridSource.aspx.cs" Inherits="CalbeRo.Settlements.RecvSettleApplicationGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>RecvSettleApplicationGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
