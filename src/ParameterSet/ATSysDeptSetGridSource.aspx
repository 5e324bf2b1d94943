<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ATSysDeptSetGridSource.aspx.cs" Inherits="CalbeRo.ParameterSet.ATSysDeptSetGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ATSysDeptSetGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
