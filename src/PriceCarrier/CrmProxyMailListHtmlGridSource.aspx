<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CrmProxyMailListHtmlGridSource.aspx.cs" Inherits="CalbeRo.PriceCarrier.CrmProxyMailListHtmlGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CrmProxyMailListHtmlGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
