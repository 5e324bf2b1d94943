<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="TcodeTradeType.aspx.cs" Inherits="CalbeRo.FeeCodes.TcodeTradeType" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>TcodeTradeType</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
