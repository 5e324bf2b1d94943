<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WmsInfoCBMGridSource.aspx.cs" Inherits="CalbeRo.ZenmerioInfo.WmsInfoCBMGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>WmsInfoCBMGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
