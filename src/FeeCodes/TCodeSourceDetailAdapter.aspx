<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="TCodeSourceDetailAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.TCodeSourceDetailAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>TCodeSourceDetailAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
