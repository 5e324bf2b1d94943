<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeCountrySetGridSource.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeCountrySetGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeCountrySetGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
