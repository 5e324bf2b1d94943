<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeServiceSetGridSource.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeServiceSetGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeServiceSetGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
