<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="OpSailingDateListGridSource.aspx.cs" Inherits="CalbeRo.PriceCarrier.OpSailingDateListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>OpSailingDateListGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
