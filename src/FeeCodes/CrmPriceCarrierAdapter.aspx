<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CrmPriceCarrierAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.CrmPriceCarrierAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CrmPriceCarrierAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
