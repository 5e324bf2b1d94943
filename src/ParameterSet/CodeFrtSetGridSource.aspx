<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeFrtSetGridSource.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeFrtSetGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeFrtSetGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
