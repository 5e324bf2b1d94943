<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodePackageSetGridSource.aspx.cs" Inherits="CalbeRo.ParameterSet.CodePackageSetGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodePackageSetGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
