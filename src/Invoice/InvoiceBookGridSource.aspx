<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="InvoiceBookGridSource.aspx.cs" Inherits="CalbeRo.Invoice.InvoiceBookGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>InvoiceBookGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
