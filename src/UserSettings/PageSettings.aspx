<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PageSettings.aspx.cs" Inherits="CalbeRo.UserSettings.PageSettings" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>PageSettings</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
