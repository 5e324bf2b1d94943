<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="TcodeServiceAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.TcodeServiceAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>TcodeServiceAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
