<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeDisportSetGridSource.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeDisportSetGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeDisportSetGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
