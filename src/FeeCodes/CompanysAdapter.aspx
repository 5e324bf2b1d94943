<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CompanysAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.CompanysAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CompanysAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
