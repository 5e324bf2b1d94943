<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WmsWmsrateTestListGridSource.aspx.cs" Inherits="CalbeRo.WMS.WmsWmsrateTestListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>WmsWmsrateTestListGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
