<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="TCodeDisportAdapter2.aspx.cs" Inherits="CalbeRo.FeeCodes.TCodeDisportAdapter2" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>TCodeDisportAdapter2</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
