<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="DownLoad.aspx.cs" Inherits="CalbeRo.tools.DownLoad" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>DownLoad</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
