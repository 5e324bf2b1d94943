<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CompanyInfo.aspx.cs" Inherits="CalbeRo.FeeCodes.CompanyInfo" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CompanyInfo</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
