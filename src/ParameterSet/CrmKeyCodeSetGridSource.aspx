<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CrmKeyCodeSetGridSource.aspx.cs" Inherits="CalbeRo.ParameterSet.CrmKeyCodeSetGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CrmKeyCodeSetGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
