<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CompanysSysDeptGridSource.cs" Inherits="CalbeRo.Shipping.CompanysSysDeptGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CompanysSysDeptGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
