<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LaborTimeEdit.aspx.cs" Inherits="CalbeRo.Settlements.ReceiveAmountEdit" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>LaborTimeEdit</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="dvRecvAmountNoVal" runat="server"></div>
        <select id="sel_customer" runat="server"></select>
        <input type="text" id="txt_recvamount" runat="server" />
        <select id="sel_currency" runat="server"><option value="RMB" selected="selected">RMB</option><option value="USD">USD</option></select>
        <select id="sel_settletype" runat="server"></select>
        <input type="text" id="txt_voucher" runat="server" />
        <select id="sel_bank" runat="server"></select>
        <select id="sel_account" runat="server"></select>
        <div id="dvCreateUserVal" runat="server"></div>
        <input type="text" id="txt_recvtime" runat="server" />
        <input type="text" id="txt_name" runat="server" />
        <select id="sel_verifycurrency" runat="server"><option value="RMB" selected="selected">RMB</option><option value="USD">USD</option></select>
        <input type="text" id="txt_doamount" runat="server" />
        <input type="text" id="txt_undoamount" runat="server" />
        <textarea id="txt_remark" runat="server"></textarea>
        <input type="button" id="btn_save" runat="server" />
        <input type="button" id="btn_cancel" runat="server" />
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_showname" runat="server" />
        <input type="hidden" id="h_clientid" runat="server" />
        <input type="hidden" id="h_compid" runat="server" />
        <input type="hidden" id="h_bank" runat="server" />
        <input type="hidden" id="h_account" runat="server" />
        <input type="hidden" id="h_post" runat="server" />
        <input type="hidden" id="h_recvamountid" runat="server" />
        <input type="hidden" id="h_onlyread" runat="server" />
        <input type="hidden" id="h_companyid" runat="server" />
    </form>
</body>
</html>
