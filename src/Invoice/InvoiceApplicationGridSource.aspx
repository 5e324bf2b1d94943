<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="InvoiceApplicationGridSource.aspx.cs" Inherits="CalbeRo.Invoice.InvoiceApplicationGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>InvoiceApplicationGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
