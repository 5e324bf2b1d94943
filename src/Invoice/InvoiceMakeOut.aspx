<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="InvoiceMakeOut.aspx.cs" Inherits="CalbeRo.Invoice.InvoiceMakeOut" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>InvoiceMakeOut</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="divexcel" runat="server"></div>
        <input type="hidden" id="h_customer" runat="server" />
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <label for="txt_billno">billno</label> <input type="text" id="txt_billno" runat="server" />
        <label for="txt_amount1">amount1</label> <input type="text" id="txt_amount1" runat="server" />
        <label for="txt_amount2">amount2</label> <input type="text" id="txt_amount2" runat="server" />
        <div id="mygrid_container_invoicelist" runat="server"></div>
        <input type="hidden" id="hdSearch" runat="server" />
        <input type="hidden" id="hdNAMES" runat="server" />
        <input type="hidden" id="hdSQL" runat="server" />
        <asp:ImageButton ID="ibExcel" runat="server" OnClick="ibExcel_Click" AlternateText="Excel" />
    </form>
</body>
</html>
