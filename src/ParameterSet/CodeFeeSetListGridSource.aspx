<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeFeeSetListGridSource.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeFeeSetListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeFeeSetListGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
