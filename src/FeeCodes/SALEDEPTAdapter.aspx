<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SALEDEPTAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.SALEDEPTAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SALEDEPTAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
