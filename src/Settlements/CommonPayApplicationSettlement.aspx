<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CommonPayApplicationSettlement.aspx.cs" Inherits="CalbeRo.Settlements.CommonPayApplicationSettlement" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CommonPayApplicationSettlement</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="btn_settle" runat="server"><input type="button" value="Settle" onclick="settle()" /></div>
        <div id="dvBillNO" runat="server"></div>
        <label for="txt_billNO">billNO</label> <input type="text" id="txt_billNO" runat="server" />
        <div id="dvBillStatus" runat="server"></div>
        <label for="txt_billStatus">billStatus</label> <input type="text" id="txt_billStatus" runat="server" />
        <div id="dvSettleTime" runat="server"></div>
        <label for="txt_applyTime">applyTime</label> <input type="text" id="txt_applyTime" runat="server" />
        <div id="dvSettleUser" runat="server"></div>
        <label for="txt_applicant">applicant</label> <input type="text" id="txt_applicant" runat="server" />
        <div id="dvCustomerName" runat="server"></div>
        <label for="txt_customerName">customerName</label> <input type="text" id="txt_customerName" runat="server" />
        <div id="dvSettleType" runat="server"></div>
        <label for="sel_settlemode">settlemode</label> <select id="sel_settlemode" runat="server"><option value="1">现金</option><option value="2">发票</option><option value="3">电汇</option><option value="4">转账</option><option value="5">承兑汇票</option></select>
        <div id="dvPayableTime" runat="server"></div>
        <label for="txt_payableDate">payableDate</label> <input type="text" id="txt_payableDate" runat="server" />
        <div id="dvChequePayable" runat="server"></div>
        <label for="txt_chequePayable">chequePayable</label> <input type="text" id="txt_chequePayable" runat="server" />
        <div id="mygrid_container_total" runat="server"></div>
        <label for="txt_remark">remark</label> <textarea id="txt_remark" runat="server"></textarea>
        <div id="mygrid_container_order" runat="server"></div>
        <div id="mygrid_container_fee" runat="server"></div>
        <table id="total" border="1"><thead><tr><th>RMB</th><th>USD</th><th>RMB unsettled</th><th>USD unsettled</th></tr></thead><tbody></tbody></table>
        <table id="bills" border="1"><thead><tr><th></th><th>CUSTOMERNAME</th><th>CUSTNO</th><th>MBLNO</th><th>HBLNO</th></tr></thead><tbody></tbody></table>
        <table id="fees" border="1"><thead><tr><th></th><th>FEETYPE</th><th>CUSTOMERNAME</th><th>FEENAME</th><th>CURRENCY</th><th>AMOUNT</th><th>DOAMOUNT</th><th>DOAMOUNT</th><th>BSNO</th><th>REMARK</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="hid_bsno" />
        <input type="hidden" id="h_bsno" runat="server" />
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_vessel" runat="server" />
        <input type="hidden" id="h_voyno" runat="server" />
        <input type="hidden" id="h_feename" runat="server" />
        <input type="hidden" id="h_feecache" runat="server" />
        <input type="hidden" id="h_sessionid" runat="server" />
        <input type="hidden" id="h_exrmbtousd" runat="server" />
        <input type="hidden" id="h_exusdtormb" runat="server" />
        <input type="hidden" id="h_mod" runat="server" />
        <input type="hidden" id="h_total" runat="server" />
        <input type="hidden" id="h_id" runat="server" />
        <input type="hidden" id="h_billno" runat="server" />
        <input type="hidden" id="h_user" runat="server" />
        <input type="hidden" id="h_settle" runat="server" />
    </form>
    <script type="text/javascript">
        // The application's totals, its bills, and the fees of the bill clicked that the application holds.
        showApplication(true, document.getElementById("h_id").value, document.getElementById("h_billno").value);
        // Settles the application: the code-behind settles it when h_settle is 1.
        function settle() {
            document.getElementById("h_settle").value = "1";
            document.getElementById("form1").submit();
        }
    </script>
</body>
</html>
