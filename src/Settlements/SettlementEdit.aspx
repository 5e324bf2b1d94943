<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SettlementEdit.aspx.cs" Inherits="CalbeRo.Settlements.SettlementEdit" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SettlementEdit</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="dvBillNO" runat="server"></div>
        <label for="txt_billno">billno</label> <input type="text" id="txt_billno" runat="server" />
        <div id="dvCustomer" runat="server"></div>
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <div id="dvSettleType" runat="server"></div>
        <label for="sel_settletype">settletype</label> <select id="sel_settletype" runat="server"></select>
        <div id="dvSettleMode" runat="server"></div>
        <label for="txt_billstatus">billstatus</label> <input type="text" id="txt_billstatus" runat="server" />
        <div id="dvRMB" runat="server"></div>
        <label for="txt_rmb">rmb</label> <input type="text" id="txt_rmb" runat="server" />
        <div id="dvRMBAccount" runat="server"></div>
        <label for="txt_rmbaccount">rmbaccount</label> <input type="text" id="txt_rmbaccount" runat="server" />
        <div id="dvSettleUser" runat="server"></div>
        <label for="txt_settleuser">settleuser</label> <input type="text" id="txt_settleuser" runat="server" />
        <div id="dvSettleTime" runat="server"></div>
        <label for="txt_settletime">settletime</label> <input type="text" id="txt_settletime" runat="server" />
        <div id="dvUSD" runat="server"></div>
        <label for="txt_usd">usd</label> <input type="text" id="txt_usd" runat="server" />
        <div id="dvUSDAccount" runat="server"></div>
        <label for="txt_usdaccount">usdaccount</label> <input type="text" id="txt_usdaccount" runat="server" />
        <div id="Div1" runat="server"></div>
        <label for="txt_invoicenum">invoicenum</label> <input type="text" id="txt_invoicenum" runat="server" />
        <div id="dvVoucherNO" runat="server"></div>
        <label for="txt_voucherno">voucherno</label> <input type="text" id="txt_voucherno" runat="server" />
        <div id="dvRemark" runat="server"></div>
        <asp:Label ID="txt_remark" runat="server" />
        <div id="YFDiv" runat="server"></div>
        <div id="Div11" runat="server"></div>
        <div id="Div14" runat="server"></div>
        <div id="Div12" runat="server"></div>
        <div id="Div13" runat="server"></div>
        <div id="Div15" runat="server"></div>
        <div id="Div24" runat="server"></div>
        <input type="button" id="Button1" runat="server" value="Save" onclick="save()" />
        <div id="Div26" runat="server"></div>
        <div id="Div27" runat="server"></div>
        <input type="button" id="btAccess" runat="server" value="Access" onclick="access()" />
        <table id="prepays" border="1"><thead><tr><th></th><th>CUSTOMERNAME</th><th>BILLNO</th><th>CREATETIME</th><th>CURRENCY</th><th>EXCHANGERATE</th><th>AMOUNT</th><th>BALANCE</th><th>DOAMOUNT</th></tr></thead><tbody></tbody></table>
        <div id="Div3" runat="server"></div>
        <label for="ddl_bb1">bb1</label> <select id="ddl_bb1" runat="server"></select>
        <div id="Div4" runat="server"></div>
        <label for="ddl_bb2">bb2</label> <select id="ddl_bb2" runat="server"></select>
        <div id="Div5" runat="server"></div>
        <label for="ddl_bb3">bb3</label> <select id="ddl_bb3" runat="server"></select>
        <div id="Div6" runat="server"></div>
        <label for="ddl_bb4">bb4</label> <select id="ddl_bb4" runat="server"></select>
        <div id="Div7" runat="server"></div>
        <label for="ddl_bb5">bb5</label> <select id="ddl_bb5" runat="server"></select>
        <div id="Div8" runat="server"></div>
        <label for="txt_hl1">hl1</label> <input type="text" id="txt_hl1" runat="server" />
        <div id="Div9" runat="server"></div>
        <label for="txt_hl2">hl2</label> <input type="text" id="txt_hl2" runat="server" />
        <div id="Div10" runat="server"></div>
        <label for="txt_hl3">hl3</label> <input type="text" id="txt_hl3" runat="server" />
        <div id="Div22" runat="server"></div>
        <label for="txt_hl4">hl4</label> <input type="text" id="txt_hl4" runat="server" />
        <div id="Div16" runat="server"></div>
        <label for="txt_hl5">hl5</label> <input type="text" id="txt_hl5" runat="server" />
        <div id="Div17" runat="server"></div>
        <label for="txt_je1">je1</label> <input type="text" id="txt_je1" runat="server" />
        <div id="Div18" runat="server"></div>
        <label for="txt_je2">je2</label> <input type="text" id="txt_je2" runat="server" />
        <div id="Div19" runat="server"></div>
        <label for="txt_je3">je3</label> <input type="text" id="txt_je3" runat="server" />
        <div id="Div20" runat="server"></div>
        <label for="txt_je4">je4</label> <input type="text" id="txt_je4" runat="server" />
        <div id="Div21" runat="server"></div>
        <label for="txt_je5">je5</label> <input type="text" id="txt_je5" runat="server" />
        <div id="mygrid_recv_2" runat="server"></div>
        <div id="divSHOW" runat="server"></div>
        <div id="Div28" runat="server"></div>
        <div id="mygrid_pay_2" runat="server"></div>
        <div id="dvOpseae" runat="server"></div>
        <div id="mygrid_container_fee" runat="server"></div>
        <table id="bills" border="1"><thead><tr><th>BSSTATUS</th><th>MBLNO</th><th>HBLNO</th><th>CUSTNO</th><th>INPUTBY</th><th>CREATETIME</th></tr></thead><tbody></tbody></table>
        <table id="fees" border="1"><thead><tr><th></th><th>FEETYPE</th><th>FEENAME</th><th>CUSTOMERNAME</th><th>UNIT</th><th>UNITPRICE</th><th>QUANTITY</th><th>AMOUNT</th><th>CURRENCY</th><th>EXCHANGERATE</th><th>SETTLEAMOUNT</th><th>UNSETTLED</th><th>REMARK</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="hid_bsno" />
        <input type="hidden" id="h_settlementid" runat="server" />
        <input type="hidden" id="h_bsno" runat="server" />
        <input type="hidden" id="h_opcache" runat="server" />
        <input type="hidden" id="txt_customerName" runat="server" />
        <input type="hidden" id="h_account" runat="server" />
        <input type="hidden" id="h_settletype" runat="server" />
        <input type="hidden" id="h_currency" runat="server" />
        <input type="hidden" id="h_billno" runat="server" />
        <input type="hidden" id="h_ISADVANCE" runat="server" />
        <input type="hidden" id="h_je1" runat="server" />
        <input type="hidden" id="h_je2" runat="server" />
        <input type="hidden" id="h_je3" runat="server" />
        <input type="hidden" id="h_je4" runat="server" />
        <input type="hidden" id="h_je5" runat="server" />
        <input type="hidden" id="h_bb5" runat="server" />
        <input type="hidden" id="h_isAccess" runat="server" />
        <input type="hidden" id="h_isSHOW" runat="server" />
        <input type="hidden" id="recvContainer_2" runat="server" />
        <input type="hidden" id="h_enter" runat="server" />
        <input type="hidden" id="h_feetype" runat="server" />
    </form>
    <script type="text/javascript">
        var info = Grid.parse(document.getElementById("h_opcache").value)[0] || { opinfo: [] }, rows = [];
        for (var i = 0; i < info.opinfo.length; i++) {
            var op = info.opinfo[i];
            rows.push({ id: op.bsno, data: [op.bsstatus, op.mblno, op.hblno, op.custno, op.inputby, op.ctime] });
        }
        Grid.fill("bills", rows, "hid_bsno");
        document.getElementById("bills").onclick = function () {
            Grid.load("fees", "SettlementGridSource.aspx?handle=settleeditfee&settlementid=" + document.getElementById("h_settlementid").value + "&bsno=" + document.getElementById("hid_bsno").value);
        };
        // Access: the prepayments this settlement used are given back and it uses those typed beside
        // them instead (recvContainer_2); Save (h_enter 1) keeps that and the prepaid amounts.
        function access() {
            document.getElementById("h_isAccess").value = "1";
            Prepay.load("prepays", "handle=edit&feetype=" + (document.getElementById("h_feetype").value || "1") + "&settlementid=" + document.getElementById("h_settlementid").value
                + "&customername=" + encodeURIComponent(document.getElementById("txt_customerName").value));
        }
        function save() {
            if (document.getElementById("h_isAccess").value === "1") document.getElementById("recvContainer_2").value = Prepay.json("prepays");
            document.getElementById("h_enter").value = "1";
            document.getElementById("form1").submit();
        }
    </script>
</body>
</html>
