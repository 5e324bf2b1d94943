<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="RecvSettlementGridSource.aspx.cs" Inherits="CalbeRo.Settlements.RecvSettlementGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>RecvSettlementGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
