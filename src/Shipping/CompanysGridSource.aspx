<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CompanysGridSource.aspx.cs" Inherits="CalbeRo.Shipping.CompanysGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CompanysGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
