<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="UserAttributes.aspx.cs" Inherits="CalbeRo.Users.UserAttributes" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>UserAttributes</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
