<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Edit.aspx.cs" Inherits="CalbeRo.Shipping.Edit" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>Edit</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
