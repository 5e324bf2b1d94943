<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeCountrySetAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.CodeCountrySetAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeCountrySetAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
