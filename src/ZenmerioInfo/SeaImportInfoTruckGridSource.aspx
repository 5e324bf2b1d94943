<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaImportInfoTruckGridSource.aspx.cs" Inherits="CalbeRo.ZenmerioInfo.SeaImportInfoTruckGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaImportInfoTruckGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
