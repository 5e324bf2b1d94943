<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="DoPayApplicationSettlementGridSource.aspx.cs" Inherits="CalbeRo.Settlements.DoPayApplicationSettlementGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>DoPayApplicationSettlementGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
