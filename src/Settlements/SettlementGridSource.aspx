<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SettlementGridSource.aspx.cs" Inherits="CalbeRo.Settlements.SettlementGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SettlementGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
