<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="OpSailingDateListHtmlGridSource.aspx.cs" Inherits="CalbeRo.PriceCarrier.OpSailingDateListHtmlGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>OpSailingDateListHtmlGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
