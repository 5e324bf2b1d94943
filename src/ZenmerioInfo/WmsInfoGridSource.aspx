<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WmsInfoGridSource.aspx.cs" Inherits="CalbeRo.ZenmerioInfo.WmsInfoGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>WmsInfoGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
