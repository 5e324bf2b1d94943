<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="OpStatusListGridSource.aspx.cs" Inherits="CalbeRo.Shipping.OpStatusListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>OpStatusListGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
