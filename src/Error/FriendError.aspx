<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="FriendError.aspx.cs" Inherits="CalbeRo.Error.FriendError" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>FriendError</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
