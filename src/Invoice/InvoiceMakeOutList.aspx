<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="InvoiceMakeOutList.aspx.cs" Inherits="CalbeRo.Invoice.InvoiceMakeOutList" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>InvoiceMakeOutList</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="mygrid_container_invoice" runat="server"></div>
    </form>
</body>
</html>
