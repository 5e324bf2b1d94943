<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="OpZenmerioBaseInfoGridSource.aspx.cs" Inherits="CalbeRo.BaseInfo.OpZenmerioBaseInfoGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>OpZenmerioBaseInfoGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
