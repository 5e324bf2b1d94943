<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="InfoShipperAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.InfoShipperAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>InfoShipperAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
