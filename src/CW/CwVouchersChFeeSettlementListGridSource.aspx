<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CwVouchersChFeeSettlementListGridSource.aspx.cs" Inherits="CalbeRo.CW.CwVouchersChFeeSettlementListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CwVouchersChFeeSettlementListGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
