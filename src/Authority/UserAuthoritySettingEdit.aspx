<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="UserAuthoritySettingEdit.aspx.cs" Inherits="CalbeRo.Authority.UserAuthoritySettingEdit" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>UserAuthoritySettingEdit</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
