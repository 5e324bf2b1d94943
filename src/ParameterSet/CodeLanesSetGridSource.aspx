<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeLanesSetGridSource.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeLanesSetGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeLanesSetGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
