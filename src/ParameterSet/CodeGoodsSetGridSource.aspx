<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeGoodsSetGridSource.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeGoodsSetGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeGoodsSetGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
