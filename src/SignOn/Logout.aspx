<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Logout.aspx.cs" Inherits="CalbeRo.SignOn.Logout" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>Logout</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
