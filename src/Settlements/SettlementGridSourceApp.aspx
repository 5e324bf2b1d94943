<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SettlementGridSourceApp.aspx.cs" Inherits="CalbeRo.Settlements.SettlementGridSourceApp" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SettlementGridSourceApp</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
