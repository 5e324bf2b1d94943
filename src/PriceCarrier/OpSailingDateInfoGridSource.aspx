<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="OpSailingDateInfoGridSource.aspx.cs" Inherits="CalbeRo.PriceCarrier.OpSailingDateInfoGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>OpSailingDateInfoGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
