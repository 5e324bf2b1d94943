<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ATUserSetGridSource.aspx.cs" Inherits="CalbeRo.ParameterSet.ATUserSetGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ATUserSetGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
