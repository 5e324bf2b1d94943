<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="VwPritevikSettlementListGridSource.aspx.cs" Inherits="CalbeRo.PRITEVIK.VwPritevikSettlementListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>VwPritevikSettlementListGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
