<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="VwPritevikDetailListGridSource.aspx.cs" Inherits="CalbeRo.PRITEVIK.VwPritevikDetailListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>VwPritevikDetailListGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
