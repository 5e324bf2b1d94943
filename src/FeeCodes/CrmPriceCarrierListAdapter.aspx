<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CrmPriceCarrierListAdapter.cs" Inherits="CalbeRo.FeeCodes.CrmPriceCarrierListAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CrmPriceCarrierListAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
