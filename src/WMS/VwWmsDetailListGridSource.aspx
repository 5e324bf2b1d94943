<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="VwWmsDetailListGridSource.aspx.cs" Inherits="CalbeRo.WMS.VwWmsDetailListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>VwWmsDetailListGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
