<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CompanysAccountGridSource.aspx.cs" Inherits="CalbeRo.ComBase.CompanysAccountGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CompanysAccountGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
