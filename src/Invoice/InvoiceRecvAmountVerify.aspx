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
        <label for="ck_usd">usd</label> <input type="checkbox" id="ck_usd" runat="server" />
        <label for="ck_rmb">rmb</label> <input type="checkbox" id="ck_rmb" runat="server" />
        <label for="txt_rmbtotal">rmbtotal</label> <input type="text" id="txt_rmbtotal" runat="server" />
        <label for="txt_usdtotal">usdtotal</label> <input type="text" id="txt_usdtotal" runat="server" />
        <label for="sel_settlemode">settlemode</label> <select id="sel_settlemode" runat="server"></select>
        <label for="sel_rmbbank">rmbbank</label> <select id="sel_rmbbank" runat="server"></select>
        <label for="sel_usdbank">usdbank</label> <select id="sel_usdbank" runat="server"></select>
        <label for="txt_customer">customer</label> <input type="text" id="txt_customer" runat="server" />
        <label for="txt_rate">rate</label> <input type="text" id="txt_rate" runat="server" />
        <label for="txt_settleTime">settleTime</label> <input type="text" id="txt_settleTime" runat="server" />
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
