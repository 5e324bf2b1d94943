<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SysBankAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.SysBankAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SysBankAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
