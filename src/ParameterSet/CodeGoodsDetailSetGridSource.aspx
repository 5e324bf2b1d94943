<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeGoodsDetailSetGridSource.cs" Inherits="CalbeRo.ParameterSet.CodeGoodsDetailSetGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeGoodsDetailSetGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
