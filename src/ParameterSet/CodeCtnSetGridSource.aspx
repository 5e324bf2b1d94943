<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeCtnSetGridSource.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeCtnSetGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeCtnSetGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
