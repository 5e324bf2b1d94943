<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeStlmodeSetGridSource.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeStlmodeSetGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeStlmodeSetGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
