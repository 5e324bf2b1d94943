<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MainPortal.aspx.cs" Inherits="CalbeRo.MainPortal" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>MainPortal</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
