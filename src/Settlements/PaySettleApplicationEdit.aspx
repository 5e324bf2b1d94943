<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PaySettleApplicationEdit.aspx.cs" Inherits="CalbeRo.Settlements.PaySettleApplicationEdit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>PaySettleApplicationEdit</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="dvBillNO" runat="server"></div>
        <label for="txt_billno">billno</label> <input type="text" id="txt_billno" runat="server" />
        <div id="dvCustomer" runat="server"></div>
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <div id="dvSettleMode" runat="server"></div>
        <label for="txt_settlemode">settlemode</label> <input type="text" id="txt_settlemode" runat="server" />
        <div id="dvSettleType" runat="server"></div>
        <label for="sel_settletype">settletype</label> <select id="sel_settletype" runat="server"></select>
        <div id="dvAccount" runat="server"></div>
        <label for="txt_chequepayable">chequepayable</label> <input type="text" id="txt_chequepayable" runat="server" />
        <div id="dvApplyUser" runat="server"></div>
        <label for="txt_applyuser">applyuser</label> <input type="text" id="txt_applyuser" runat="server" />
        <div id="dvApplyTime" runat="server"></div>
        <label for="txt_applytime">applytime</label> <input type="text" id="txt_applytime" runat="server" />
        <div id="dvPayableTime" runat="server"></div>
        <label for="txt_payabletime">payabletime</label> <input type="text" id="txt_payabletime" runat="server" />
        <div id="dvRMB" runat="server"></div>
        <label for="txt_rmb">rmb</label> <input type="text" id="txt_rmb" runat="server" />
        <div id="dvUSD" runat="server"></div>
        <label for="txt_usd">usd</label> <input type="text" id="txt_usd" runat="server" />
        <div id="divCHEQUENUMREMARK" runat="server"></div>
        <label for="txtCHEQUENUMREMARK">CHEQUENUMREMARK</label> <asp:TextBox ID="txtCHEQUENUMREMARK" runat="server" />
        <div id="dvRemark" runat="server"></div>
        <label for="txt_remark">remark</label> <textarea id="txt_remark" runat="server"></textarea>
        <div id="mygrid_container_order" runat="server"></div>
        <div id="mygrid_container_fee" runat="server"></div>
        <table id="bills" border="1"><thead><tr><th></th><th>CUSTOMERNAME</th><th>CUSTNO</th><th>MBLNO</th><th>HBLNO</th><th>CUSTOMNO</th><th>CUSTOMNO2</th></tr></thead><tbody></tbody></table>
        <table id="fees" border="1"><thead><tr><th></th><th>FEETYPE</th><th>FEENAME</th><th>CUSTOMERNAME</th><th>UNIT</th><th>UNITPRICE</th><th>QUANTITY</th><th>AMOUNT</th><th>CURRENCY</th><th>EXCHANGERATE</th><th>APPLIED</th><th>UNAPPLIED</th><th>REMARK</th></tr></thead><tbody></tbody></table>
        <input type="button" value="Post again" onclick="repost()" />
        <input type="hidden" id="hid_bsno" />
        <input type="hidden" id="h_paysettleappid" runat="server" />
        <input type="hidden" id="h_bsno" runat="server" />
        <input type="hidden" id="h_opcache" runat="server" />
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_account" runat="server" />
        <input type="hidden" id="h_settletype" runat="server" />
        <input type="hidden" id="h_currency" runat="server" />
        <input type="hidden" id="h_billno" runat="server" />
        <input type="hidden" id="h_runsettleid" runat="server" />
        <input type="hidden" id="h_checktype" runat="server" />
    </form>
    <script type="text/javascript">
        var app = document.getElementById("h_paysettleappid").value;
        Grid.load("bills", "PayApplicationGridSource.aspx?handle=payappopseaelist&paysettleappid=" + app, "hid_bsno");
        document.getElementById("bills").onclick = function () {
            Grid.load("fees", "PayApplicationGridSource.aspx?handle=payappfeelist&paysettleappid=" + app + "&bsno=" + document.getElementById("hid_bsno").value);
        };
        // A rejected application (status 6) sent to audit again.
        function repost() {
            var req = new XMLHttpRequest();
            req.open("GET", "RecvSettlementGridSource.aspx?handle=repostpayapp&id=" + app, false);
            req.send(null);
            alert(req.responseText.split("<!DOCTYPE")[0].replace(/^\s+|\s+$/g, "") === "1" ? "提交成功" : "只有被驳回的申请可以再提交");
            if (window.opener) window.opener.location.reload();
        }
    </script>
</body>
</html>
