<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="TCodeVoynoAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.TCodeVoynoAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>TCodeVoynoAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
