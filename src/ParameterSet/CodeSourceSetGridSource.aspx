<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeSourceSetGridSource.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeSourceSetGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeSourceSetGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
