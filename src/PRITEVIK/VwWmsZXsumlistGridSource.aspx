<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="VwWmsZXsumlistGridSource.aspx.cs" Inherits="CalbeRo.PRITEVIK.VwPritevikSumListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>VwWmsZXsumlistGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
