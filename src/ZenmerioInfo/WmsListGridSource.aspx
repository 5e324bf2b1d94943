<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WmsListGridSource.aspx.cs" Inherits="CalbeRo.ZenmerioInfo.WmsListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>WmsListGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
