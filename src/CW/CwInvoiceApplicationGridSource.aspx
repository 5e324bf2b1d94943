<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CwInvoiceApplicationGridSource.aspx.cs" Inherits="CalbeRo.CW.CwInvoiceApplicationGridSource" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CwInvoiceApplicationGridSource</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
