<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="BoxBusinessGridSource.aspx.cs" Inherits="CalbeRo.box.BoxBusinessGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>BoxBusinessGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
