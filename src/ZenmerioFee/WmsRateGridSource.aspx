<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WmsRateGridSource.aspx.cs" Inherits="CalbeRo.ZenmerioFee.WmsRateGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>WmsRateGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
