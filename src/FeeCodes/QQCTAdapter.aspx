<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="QQCTAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.QQCTAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>QQCTAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
