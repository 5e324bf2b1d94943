<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ATSysBankSetGridSource.aspx.cs" Inherits="CalbeRo.ParameterSet.ATSysBankSetGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ATSysBankSetGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
