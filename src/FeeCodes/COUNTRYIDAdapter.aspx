<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="COUNTRYIDAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.COUNTRYIDAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>COUNTRYIDAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
