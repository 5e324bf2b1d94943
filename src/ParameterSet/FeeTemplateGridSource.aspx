<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="FeeTemplateGridSource.cs" Inherits="CalbeRo.ParameterSet.FeeTemplateGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>FeeTemplateGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
