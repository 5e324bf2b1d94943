<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="RecvSettleApplication.aspx.cs" Inherits="CalbeRo.Settlements.RecvSettleApplication" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>RecvSettleApplication</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="anylinkmenu1" runat="server"></div>
        <a id="btprint" runat="server" onclick="printList('printrecvfeeauditlist')">Print</a>
        <a id="btprint2" runat="server" onclick="printList('printrecvappsettle')">Print 2</a>
        <label for="ddlBILLSTATUS">BILLSTATUS</label> <asp:DropDownList ID="ddlBILLSTATUS" runat="server" />
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <input type="button" id="input1" runat="server" value="Customer" onclick="fillCustomers('sel_customer')" />
        <label for="txt_billno">billno</label> <input type="text" id="txt_billno" runat="server" />
        <label for="txt_blno">blno</label> <input type="text" id="txt_blno" runat="server" />
        <input type="button" id="input2" runat="server" value="Search" onclick="search()" />
        <input type="button" value="Bills" onclick="bills()" />
        <input type="button" value="Settle" onclick="settle()" />
        <div id="mygrid_container_application" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th></th><th>BILLNO</th><th>BILLSTATUS</th><th>CUSTOMERNAME</th><th>AMOUNTUSD</th><th>AMOUNTRMB</th><th>APPLICANT</th><th>APPLYTIME</th><th>SETTLEMENT</th><th>REMARK</th><th>OPLB</th></tr></thead><tbody></tbody></table>
        <table id="total" border="1"><thead><tr><th>RMB</th><th>USD</th><th>RMB unsettled</th><th>USD unsettled</th></tr></thead><tbody></tbody></table>
        <table id="bills" border="1"><thead><tr><th></th><th>CUSTOMERNAME</th><th>MBLNO</th><th>HBLNO</th></tr></thead><tbody></tbody></table>
        <table id="fees" border="1"><thead><tr><th></th><th>FEETYPE</th><th>CUSTOMERNAME</th><th>FEENAME</th><th>CURRENCY</th><th>AMOUNT</th><th>DOAMOUNT</th><th>BALANCE</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="hid_id" /><input type="hidden" id="hid_bsno" />
        <input type="hidden" id="h_mod" runat="server" />
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_searchJson" runat="server" />
    </form>
    <script type="text/javascript">
        function value(id) { return document.getElementById(id).value; }
        function billno() {
            var rows = document.getElementById("grid").getElementsByTagName("tr");
            for (var i = 0; i < rows.length; i++) if (rows[i].className === "selected") return rows[i].cells[1].textContent;
            return "";
        }
        function search() {
            var s = JSON.stringify({ cus: value("sel_customer"), no: value("txt_billno"), blno: value("txt_blno"), billstatus: value("ddlBILLSTATUS") });
            document.getElementById("h_searchJson").value = s;
            Grid.load("grid", "RecvSettlementGridSource.aspx?handle=recvapp&cur_page=1&show_page=30&search=" + encodeURIComponent(s), "hid_id");
        }
        // The chosen application's amounts and what is unsettled of them (RecvAppAuditGridSource recvapptotal), its bills and their fees.
        function bills() { showApplication(false, value("hid_id").split(",")[0], billno()); }
        // The chosen application on its settlement screen.
        function get(url) {
            var req = new XMLHttpRequest();
            req.open("GET", url, false);
            req.send(null);
            return req.responseText.split("<!DOCTYPE")[0].replace(/^\s+|\s+$/g, "");
        }
        function settle() {
            if (billno() === "") return;
            if (get("RecvSettlementGridSource.aspx?handle=issettled&billno=" + encodeURIComponent(billno())) === "1") { alert("此申请已被结算"); return; }
            window.open("CommonRecvApplicationSettlement.aspx?id=" + value("hid_id").split(",")[0] + "&billno=" + encodeURIComponent(billno()));
        }
        if (get("RecvSettlementGridSource.aspx?handle=validatepaysettleapp") === "-1") alert("没有收费申请的权限");
        search();
    </script>
</body>
</html>
