<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="RecvSettleInvoiceVerification.aspx.cs" Inherits="CalbeRo.Invoice.RecvSettleInvoiceVerification" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>RecvSettleInvoiceVerification</title>
</head>
<body>
    <form id="form1" runat="server">
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <label for="txt_billno">billno</label> <input type="text" id="txt_billno" runat="server" />
        <div id="mygrid_container_invoicelist" runat="server"></div>
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_handle" runat="server" />
        <input type="hidden" id="h_verifycache" runat="server" />
        <input type="hidden" id="h_searchJson" runat="server" />
    </form>
</body>
</html>
