<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CompanysEdit.aspx.cs" Inherits="CalbeRo.Shipping.CompanysEdit" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CompanysEdit</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
