<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeGoodsTypeSetGridSource.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeGoodsTypeSetGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeGoodsTypeSetGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
