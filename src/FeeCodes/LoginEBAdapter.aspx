<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LoginEBAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.LoginEBAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>LoginEBAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
