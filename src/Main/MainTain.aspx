<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MainTain.cs" Inherits="CalbeRo.Main.MainTain" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>MainTain</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
