<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ReceiveAmountVerifyList.aspx.cs" Inherits="CalbeRo.Settlements.ReceiveAmountVerifyList" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ReceiveAmountVerifyList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <label for="txt_billno">billno</label> <input type="text" id="txt_billno" runat="server" />
        <input type="button" value="Search" onclick="search('getrecvamount')" />
        <input type="button" value="Unverified" onclick="search('getunverfiyrecvamount')" />
        <label for="txt_page">page</label> <input type="text" id="txt_page" value="1" size="3" onchange="search()" /> <span id="records"></span>
        <input type="button" value="New" onclick="window.open('LaborTimeEdit.aspx?handle=add')" />
        <input type="button" value="Edit" onclick="edit()" />
        <input type="button" value="Delete" onclick="deleteAmount()" />
        <input type="button" value="Verify fees" onclick="verify('CommonSettlement.aspx')" />
        <input type="button" value="Verify invoices" onclick="verify('../Invoice/RecvSettleInvoiceVerification.aspx')" />
        <div id="mygrid_container_recvamountverify" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th></th><th>DESCRIPTION</th><th>NO</th><th>RECVAMOUNT</th><th>CUSTOMERNAME</th><th>CREATEUSER</th><th>CREATETIME</th><th>CURRENCY</th><th>DOAMOUNT</th><th>UNSETTLEAMOUNT</th><th>SETTLETIME</th><th>SETTLEUSER</th><th>REMARK</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="hid_id" />
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_cachename" runat="server" />
    </form>
    <script type="text/javascript">
        Combo.customers("sel_customer");
        // The received amounts (or those not yet verified), a page of 30 at a time with their count.
        var list = "getrecvamount";
        function search(handle) {
            list = handle || list;
            var s = JSON.stringify({ cus: document.getElementById("sel_customer").value, no: document.getElementById("txt_billno").value });
            Grid.load("grid", (list === "getrecvamount" ? "SettlementGridSource.aspx?handle=getrecvamount" : "SettlementGridSource.aspx?handle=getunverfiyrecvamount") + "&cur_page=" + (parseInt(document.getElementById("txt_page").value, 10) || 1) + "&show_page=30&search=" + encodeURIComponent(s), "hid_id");
            var req = new XMLHttpRequest();
            req.open("GET", "SettlementGridSource.aspx?handle=" + (list === "getrecvamount" ? "getrecvamountpage" : "getunverfiyrecvamountpage") + "&search=" + encodeURIComponent(s), false);
            req.send(null);
            document.getElementById("records").textContent = req.responseText.split("<!DOCTYPE")[0].replace(/^\s+|\s+$/g, "") + " records";
        }
        // The chosen received amount opened on its form.
        function edit() { var id = document.getElementById("hid_id").value.split(",")[0]; if (id !== "") window.open("LaborTimeEdit.aspx?id=" + id); }
        function deleteAmount() {
            var req = new XMLHttpRequest();
            req.open("GET", "SettlementGridSource.aspx?handle=deleterecvamount&recvamountid=" + document.getElementById("hid_id").value, false);
            req.send(null);
            search();
        }
        // The chosen received amounts into a verification cache, then the fees (or the invoices) to verify them against.
        function verify(target) {
            var rows = document.getElementById("grid").getElementsByTagName("tr"), cache = "verify" + new Date().getTime(), row = null;
            for (var i = 0; i < rows.length; i++) {
                if (rows[i].className !== "selected") continue;
                var req = new XMLHttpRequest();
                req.open("GET", "SettlementGridSource.aspx?handle=cacheverify&verifycachename=" + cache + "&recvamountid=" + rows[i].getAttribute("data-id"), false);
                req.send(null);
                row = row || rows[i];
            }
            var k = list === "getrecvamount" ? 0 : -1; // the unverified list's rows have no NO column
            if (row) window.open(target + "?handle=verify&verifycache=" + cache + "&cur=" + row.cells[7 + k].textContent + "&cus=" + encodeURIComponent(row.cells[4 + k].textContent));
        }
        search();
    </script>
</body>
</html>
