<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="DoPayApplicationSettlement.aspx.cs" Inherits="CalbeRo.Settlements.DoPayApplicationSettlement" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>DoPayApplicationSettlement</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        // What the code-behind calls after a settlement: the opener's list reloads; the voucher of the
        // settlement is made on the voucher page (cw_design's ISSETTLEMENTSOPEN).
        function refresh() { if (window.opener) window.opener.location.reload(); }
        function cwvouchersadd(gids) { window.open("../CW/CwVouchersAddDo.aspx?gids=" + gids); }
    </script>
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
        <div id="dvChequeNo" runat="server"></div>
        <label for="txt_chequeno">chequeno</label> <input type="text" id="txt_chequeno" runat="server" />
        <div id="dvSettleUser" runat="server"></div>
        <label for="txt_settleUser">settleUser</label> <input type="text" id="txt_settleUser" runat="server" />
        <div id="dvSettleTime" runat="server"></div>
        <label for="txt_settleTime">settleTime</label> <input type="text" id="txt_settleTime" runat="server" />
        <div id="Div1" runat="server"></div>
        <label for="txt_chequenousd">chequenousd</label> <input type="text" id="txt_chequenousd" runat="server" />
        <div id="mygrid_container_paydo" runat="server"></div>
        <div id="YFDiv" runat="server"></div>
        <table id="prepays" border="1"><thead><tr><th></th><th>CUSTOMERNAME</th><th>BILLNO</th><th>CREATETIME</th><th>CURRENCY</th><th>EXCHANGERATE</th><th>AMOUNT</th><th>BALANCE</th><th>DOAMOUNT</th></tr></thead><tbody></tbody></table>
        <table id="prepayuse" border="1"><thead><tr><th>SETTLEBILLNO</th><th>CUSTOMERNAME</th><th>CURRENCY</th><th>DOAMOUNT</th><th>SETTLEUSER</th><th>SETTLETIME</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="hid_prepay" />
        <div id="Div11" runat="server"></div>
        <div id="Div14" runat="server"></div>
        <div id="Div12" runat="server"></div>
        <div id="Div13" runat="server"></div>
        <div id="Div15" runat="server"></div>
        <div id="Div22" runat="server"></div>
        <div id="Div23" runat="server"></div>
        <div id="Div24" runat="server"></div>
        <div id="Div25" runat="server"></div>
        <input type="button" id="btAccess" runat="server" value="Access" onclick="access()" />
        <div id="Div2" runat="server"></div>
        <label for="ddl_bb1">bb1</label> <select id="ddl_bb1" runat="server"></select>
        <div id="Div3" runat="server"></div>
        <label for="ddl_bb2">bb2</label> <select id="ddl_bb2" runat="server"></select>
        <div id="Div4" runat="server"></div>
        <label for="ddl_bb3">bb3</label> <select id="ddl_bb3" runat="server"></select>
        <div id="Div5" runat="server"></div>
        <label for="ddl_bb4">bb4</label> <select id="ddl_bb4" runat="server"></select>
        <div id="Div6" runat="server"></div>
        <label for="ddl_bb5">bb5</label> <select id="ddl_bb5" runat="server"></select>
        <div id="Div7" runat="server"></div>
        <label for="txt_hl1">hl1</label> <input type="text" id="txt_hl1" runat="server" />
        <div id="Div8" runat="server"></div>
        <label for="txt_hl2">hl2</label> <input type="text" id="txt_hl2" runat="server" />
        <div id="Div9" runat="server"></div>
        <label for="txt_hl3">hl3</label> <input type="text" id="txt_hl3" runat="server" />
        <div id="Div10" runat="server"></div>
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
        <label for="txt_remark">remark</label> <textarea id="txt_remark" runat="server"></textarea>
        <input type="button" id="btn_enter" runat="server" value="enter" onclick="enter()" />
        <input type="button" id="btn_print" runat="server" value="print" onclick="printSettle()" />
        <input type="button" id="btn_cancel" runat="server" value="cancel" onclick="window.close()" />
        <input type="hidden" id="h_billno" runat="server" />
        <input type="hidden" id="h_feecache" runat="server" />
        <input type="hidden" id="h_settlecurrency" runat="server" />
        <input type="hidden" id="h_settleinfo" runat="server" />
        <input type="hidden" id="h_enter" runat="server" />
        <input type="hidden" id="h_currency" runat="server" />
        <input type="hidden" id="h_rmbamount" runat="server" />
        <input type="hidden" id="h_usdamount" runat="server" />
        <input type="hidden" id="h_bankinfo" runat="server" />
        <input type="hidden" id="h_total" runat="server" />
        <input type="hidden" id="h_usdaccount" runat="server" />
        <input type="hidden" id="h_rmbaccount" runat="server" />
        <input type="hidden" id="h_ctl" runat="server" />
        <input type="hidden" id="h_cur" runat="server" />
        <input type="hidden" id="h_ISADVANCE" runat="server" />
        <input type="hidden" id="h_je1" runat="server" />
        <input type="hidden" id="h_je5" runat="server" />
        <input type="hidden" id="h_bb5" runat="server" />
        <input type="hidden" id="h_isAccess" runat="server" />
        <input type="hidden" id="recvContainer_2" runat="server" />
        <input type="hidden" id="h_feetype" runat="server" />
    </form>
    <script type="text/javascript">
        // The customer's prepayments that this settlement can use, and on a click what settlements used of one.
        var feetype = document.getElementById("h_feetype").value || "2";
        Grid.load("prepays", "DoPayApplicationSettlementGridSource.aspx?read=init&handle=add&feetype=" + feetype + "&customername=" + encodeURIComponent(document.getElementById("txt_customerName").value), "hid_prepay");
        // Access: this settlement uses prepayments, the amounts typed beside them (recvContainer_2).
        function access() {
            document.getElementById("h_isAccess").value = "1";
            Prepay.load("prepays", "handle=add&feetype=" + feetype + "&customername=" + encodeURIComponent(document.getElementById("txt_customerName").value));
        }
        function enter() {
            if (document.getElementById("h_isAccess").value === "1") document.getElementById("recvContainer_2").value = Prepay.json("prepays");
            document.getElementById("h_enter").value = "1";
            document.getElementById("form1").submit();
        }
        function printSettle() { window.open("../Reports/ReportService.aspx?handle=printpaysettle&billno=" + encodeURIComponent(document.getElementById("txt_billNO").value)); }
        document.getElementById("prepays").onclick = function () {
            var rows = this.getElementsByTagName("tr");
            for (var i = 0; i < rows.length; i++) if (rows[i].className === "selected")
                Grid.load("prepayuse", "DoPayApplicationSettlementGridSource.aspx?read=getshow&feetype=" + feetype + "&billno=" + encodeURIComponent(rows[i].cells[2].textContent));
        };
    </script>
</body>
</html>
