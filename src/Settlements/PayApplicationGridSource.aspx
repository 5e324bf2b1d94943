<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PayApplicationGridSource.aspx.cs" Inherits="CalbeRo.Settlements.PayApplicationGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>PayApplicationGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
