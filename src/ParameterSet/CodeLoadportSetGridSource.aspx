<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeLoadportSetGridSource.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeLoadportSetGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeLoadportSetGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
