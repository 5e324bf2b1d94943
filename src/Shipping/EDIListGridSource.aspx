<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="EDIListGridSource.aspx.cs" Inherits="CalbeRo.Shipping.EDIListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>EDIListGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
