<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="home.aspx.cs" Inherits="CalbeRo.Main.Building" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>home</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
