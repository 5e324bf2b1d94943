<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="TCodeLoadportAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.TCodeLoadportAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>TCodeLoadportAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
