<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="UserGridSource.aspx.cs" Inherits="CalbeRo.Users.UserGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>UserGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
