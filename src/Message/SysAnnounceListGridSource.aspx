<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SysAnnounceListGridSource.aspx.cs" Inherits="CalbeRo.Message.SysAnnounceListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SysAnnounceListGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
