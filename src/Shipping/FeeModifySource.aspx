<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="FeeModifySource.aspx.cs" Inherits="CalbeRo.Shipping.FeeModifySource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>FeeModifySource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
