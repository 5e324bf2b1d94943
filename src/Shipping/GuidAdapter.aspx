<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="GuidAdapter.aspx.cs" Inherits="CalbeRo.Shipping.GuidAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>GuidAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
