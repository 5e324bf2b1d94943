<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="VwWmsOutTotalListGridSource.aspx.cs" Inherits="CalbeRo.WMS.VwWmsOutTotalListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>VwWmsOutTotalListGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
