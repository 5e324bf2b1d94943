<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LogGrid.aspx.cs" Inherits="CalbeRo.LogManage.LogGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>LogGrid</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
