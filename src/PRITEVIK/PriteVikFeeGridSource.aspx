<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PriteVikFeeGridSource.aspx.cs" Inherits="CalbeRo.PRITEVIK.PriteVikFeeGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>PriteVikFeeGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
