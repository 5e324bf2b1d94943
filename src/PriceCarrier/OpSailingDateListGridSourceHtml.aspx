<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="OpSailingDateListGridSourceHtml.aspx.cs" Inherits="CalbeRo.PriceCarrier.OpSailingDateListGridSourceHtml" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>OpSailingDateListGridSourceHtml</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
