<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WmsLCLListGridData.aspx.cs" Inherits="CalbeRo.ZenmerioInfoLCL.WmsLCLListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>WmsLCLListGridData</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
