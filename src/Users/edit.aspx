<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="edit.aspx.cs" Inherits="CalbeRo.Users.edit" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>edit</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
