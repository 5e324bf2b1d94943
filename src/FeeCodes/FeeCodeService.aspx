<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="FeeCodeService.aspx.cs" Inherits="CalbeRo.FeeCodes.FeeCodeService" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>FeeCodeService</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
