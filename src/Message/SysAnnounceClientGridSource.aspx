<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SysAnnounceClientGridSource.aspx.cs" Inherits="CalbeRo.Message.SysAnnounceClientGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SysAnnounceClientGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
