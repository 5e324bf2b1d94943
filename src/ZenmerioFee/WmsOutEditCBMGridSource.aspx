<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WmsOutEditCBMGridSource.aspx.cs" Inherits="CalbeRo.ZenmerioFee.WmsOutEditCBMGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>WmsOutEditCBMGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
