<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WmsRateDetailGridSource.aspx.cs" Inherits="CalbeRo.ZenmerioFee.WmsRateDetailGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>WmsRateDetailGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
