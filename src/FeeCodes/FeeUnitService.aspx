<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="FeeUnitService.aspx.cs" Inherits="CalbeRo.FeeCodes.FeeUnitService" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>FeeUnitService</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
