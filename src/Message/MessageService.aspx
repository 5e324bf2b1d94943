<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MessageService.aspx.cs" Inherits="CalbeRo.Message.MessageService" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>MessageService</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
