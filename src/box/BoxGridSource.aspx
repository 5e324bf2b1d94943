<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="BoxGridSource.aspx.cs" Inherits="CalbeRo.box.BoxGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>BoxGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
