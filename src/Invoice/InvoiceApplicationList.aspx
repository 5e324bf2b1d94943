<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="InvoiceApplicationList.aspx.cs" Inherits="CalbeRo.Invoice.InvoiceApplicationList" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>InvoiceApplicationList</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <label for="txt_billno">billno</label> <input type="text" id="txt_billno" runat="server" />
        <label for="txt_invoicenum">invoicenum</label> <input type="text" id="txt_invoicenum" runat="server" />
        <label for="txt_mblno">mblno</label> <input type="text" id="txt_mblno" runat="server" />
        <input type="button" id="btislock" runat="server" value="islock" />
        <input type="button" id="Button1" runat="server" value="Button1" />
        <div id="mygrid_container_invoiceapp" runat="server"></div>
        <input type="hidden" id="h_customer" runat="server" />
    </form>
</body>
</html>
