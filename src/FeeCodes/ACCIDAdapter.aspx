<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ACCIDAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.ACCIDAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ACCIDAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
