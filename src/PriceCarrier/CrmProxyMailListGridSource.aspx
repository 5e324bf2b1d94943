<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CrmProxyMailListGridSource.aspx.cs" Inherits="CalbeRo.PriceCarrier.CrmProxyMailListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CrmProxyMailListGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
