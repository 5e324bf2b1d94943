<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PriteVikInfoGridSource.aspx.cs" Inherits="CalbeRo.PRITEVIK.PriteVikInfoGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>PriteVikInfoGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
