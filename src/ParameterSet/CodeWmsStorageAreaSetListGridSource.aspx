<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeWmsStorageAreaSetListGridSource.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeWmsStorageAreaSetListGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeWmsStorageAreaSetListGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
