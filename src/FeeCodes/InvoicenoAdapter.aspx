<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="InvoicenoAdapter.aspx.cs" Inherits="CalbeRo.FeeCodes.InvoicenoAdapter" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>InvoicenoAdapter</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
