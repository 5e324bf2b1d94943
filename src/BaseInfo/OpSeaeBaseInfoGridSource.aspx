<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="OpSeaeBaseInfoGridSource.aspx.cs" Inherits="CalbeRo.BaseInfo.OpSeaeBaseInfoGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>OpSeaeBaseInfoGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
