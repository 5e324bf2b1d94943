<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="TCodePackageAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.TCodePackageAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>TCodePackageAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
