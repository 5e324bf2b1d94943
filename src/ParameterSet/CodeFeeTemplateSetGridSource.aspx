<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeFeeTemplateSetGridSource.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeFeeTemplateSetGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeFeeTemplateSetGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
