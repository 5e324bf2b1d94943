<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CrmPriceCarrierLCListAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.CrmPriceCarrierLCListAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CrmPriceCarrierLCListAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
