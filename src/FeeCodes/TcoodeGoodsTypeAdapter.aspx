<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="TcoodeGoodsTypeAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.TcoodeGoodsTypeAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>TcoodeGoodsTypeAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
