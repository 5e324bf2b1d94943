<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="InvoiceRecvAmountVerify.aspx.cs" Inherits="CalbeRo.Invoice.InvoiceRecvAmountVerify" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>InvoiceRecvAmountVerify</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="btn_settle" runat="server"></div>
        <input type="checkbox" id="ck_usd" runat="server" />
        <input type="checkbox" id="ck_rmb" runat="server" />
        <input type="text" id="txt_rmbtotal" runat="server" />
        <input type="text" id="txt_usdtotal" runat="server" />
        <select id="sel_settlemode" runat="server"></select>
        <select id="sel_rmbbank" runat="server"></select>
        <select id="sel_usdbank" runat="server"></select>
        <input type="text" id="txt_customer" runat="server" />
        <input type="text" id="txt_rate" runat="server" />
        <input type="text" id="txt_settleTime" runat="server" />
        <div id="mygrid_container_feelist" runat="server"></div>
        <div id="mygrid_container_recv" runat="server"></div>
        <input type="hidden" id="h_invoiceid" runat="server" />
        <input type="hidden" id="h_feelist" runat="server" />
        <input type="hidden" id="h_post" runat="server" />
        <input type="hidden" id="h_bankcache" runat="server" />
        <input type="hidden" id="h_rmbtotal" runat="server" />
        <input type="hidden" id="h_usdtotal" runat="server" />
        <input type="hidden" id="h_cacheid" runat="server" />
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_verifycache" runat="server" />
        <input type="hidden" id="h_recvamount" runat="server" />
        <input type="hidden" id="h_docurrency" runat="server" />
    </form>
</body>
</html>
