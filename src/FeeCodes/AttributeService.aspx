<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AttributeService.aspx.cs" Inherits="CalbeRo.FeeCodes.AttributeService" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>AttributeService</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
