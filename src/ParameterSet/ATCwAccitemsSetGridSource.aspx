<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ATCwAccitemsSetGridSource.aspx.cs" Inherits="CalbeRo.ParameterSet.ATCwAccitemsSetGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ATCwAccitemsSetGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
