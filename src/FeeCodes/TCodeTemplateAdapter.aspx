<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="TCodeTemplateAdapter.cs" Inherits="CalbeRo.FeeCodes.TCodeTemplateAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>TCodeTemplateAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
