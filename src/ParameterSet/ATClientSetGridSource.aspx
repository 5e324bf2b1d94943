<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ATClientSetGridSource.aspx.cs" Inherits="CalbeRo.ParameterSet.ATClientSetGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ATClientSetGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
