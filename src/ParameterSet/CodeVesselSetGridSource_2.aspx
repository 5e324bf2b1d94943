<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeVesselSetGridSource_2.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeVesselSetGridSource_2" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeVesselSetGridSource_2</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
