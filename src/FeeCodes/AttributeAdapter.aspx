<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AttributeAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.AttributeAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>AttributeAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
