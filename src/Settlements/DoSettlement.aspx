<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="DoSettlement.aspx.cs" Inherits="CalbeRo.Settlements.DoSettlement" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>DoSettlement</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="dvBillNO" runat="server"></div>
        <label for="txt_billNO">billNO</label> <input type="text" id="txt_billNO" runat="server" />
        <div id="dvCustomerName" runat="server"></div>
        <label for="txt_customerName">customerName</label> <input type="text" id="txt_customerName" runat="server" />
        <div id="dvBillStatus" runat="server"></div>
        <label for="txt_billStatus">billStatus</label> <input type="text" id="txt_billStatus" runat="server" />
        <div id="dvSettleType" runat="server"></div>
        <label for="sel_settlemode">settlemode</label> <select id="sel_settlemode" runat="server"></select>
        <div id="dvVoucherNO" runat="server"></div>
        <label for="txt_voucherNO">voucherNO</label> <input type="text" id="txt_voucherNO" runat="server" />
        <div id="dvSettleUser" runat="server"></div>
        <label for="txt_settleUser">settleUser</label> <input type="text" id="txt_settleUser" runat="server" />
        <div id="dvSettleTime" runat="server"></div>
        <label for="txt_settleTime">settleTime</label> <input type="text" id="txt_settleTime" runat="server" />
        <div id="mygrid_container_do" runat="server"></div>
        <label for="txt_remark">remark</label> <textarea id="txt_remark" runat="server"></textarea>
        <input type="button" id="btn_enter" runat="server" value="enter" />
        <input type="button" id="btn_cancel" runat="server" value="cancel" />
        <input type="button" id="btn_print" runat="server" value="print" />
        <input type="hidden" id="h_billno" runat="server" />
        <input type="hidden" id="h_feecache" runat="server" />
        <input type="hidden" id="h_settlecurrency" runat="server" />
        <input type="hidden" id="h_settleinfo" runat="server" />
        <input type="hidden" id="h_enter" runat="server" />
        <input type="hidden" id="h_currency" runat="server" />
        <input type="hidden" id="h_amount" runat="server" />
        <input type="hidden" id="h_account" runat="server" />
        <input type="hidden" id="h_usdtormb" runat="server" />
        <input type="hidden" id="h_rmbtousd" runat="server" />
        <input type="hidden" id="h_bankinfo" runat="server" />
        <input type="hidden" id="h_post" runat="server" />
    </form>
</body>
</html>
