<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeVesselSetGridSource.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeVesselSetGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeVesselSetGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
