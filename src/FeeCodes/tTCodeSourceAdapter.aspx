<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="tTCodeSourceAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.TCodeSourceAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>tTCodeSourceAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
