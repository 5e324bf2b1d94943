<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="InvoiceModifyGridSource.aspx.cs" Inherits="CalbeRo.Invoice.InvoiceModifyGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>InvoiceModifyGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
