<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="TCodeLanesAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.TCodeLanesAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>TCodeLanesAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
