<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AttributeGridSource.aspx.cs" Inherits="CalbeRo.Attributes.AttributeGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>AttributeGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
