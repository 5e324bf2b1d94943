<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PaySettleApplication.aspx.cs" Inherits="CalbeRo.Settlements.PaySettleApplication" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>PaySettleApplication</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="anylinkmenu1" runat="server"></div>
        <a id="btprint" runat="server" onclick="printList('printpaysettlelist')">Print</a>
        <a id="btprint2" runat="server" onclick="printList('printpaysettle')">Print 2</a>
        <label for="ddlBILLSTATUS">BILLSTATUS</label> <asp:DropDownList ID="ddlBILLSTATUS" runat="server" />
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <input type="button" id="input1" runat="server" value="New application" onclick="window.open('CommonPaySettleApplication.aspx?mod=' + document.getElementById('h_mod').value)" />
        <label for="txt_billno">billno</label> <input type="text" id="txt_billno" runat="server" />
        <label for="txt_blno">blno</label> <input type="text" id="txt_blno" runat="server" />
        <label for="txt_other">other</label> <input type="text" id="txt_other" runat="server" />
        <input type="button" id="input2" runat="server" value="Search" onclick="search()" />
        <input type="button" value="Settle" onclick="settle()" />
        <div id="mygrid_container_application" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th></th><th>BILLNO</th><th>BILLSTATUS</th><th>CUSTOMERNAME</th><th>AMOUNTUSD</th><th>AMOUNTRMB</th><th>APPLICANT</th><th>APPLYTIME</th><th>REMARK</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="hid_id" />
        <input type="hidden" id="h_mod" runat="server" />
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_searchJson" runat="server" />
    </form>
    <script type="text/javascript">
        // The list as its source gives it (RecvSettlementGridSource.aspx, paysettle: the pay applications).
        function value(id) { return document.getElementById(id).value; }
        function billno() {
            var rows = document.getElementById("grid").getElementsByTagName("tr");
            for (var i = 0; i < rows.length; i++) if (rows[i].className === "selected") return rows[i].cells[1].textContent;
            return "";
        }
        function search() {
            var s = JSON.stringify({ cus: value("sel_customer"), no: value("txt_billno"), blno: value("txt_blno"), other: value("txt_other") });
            document.getElementById("h_searchJson").value = s;
            Grid.load("grid", "RecvSettlementGridSource.aspx?handle=paysettle&search=" + encodeURIComponent(s), "hid_id");
        }
        // The chosen application on its settlement screen, unless it is settled (FeePayAuditService issettled).
        function settle() {
            if (billno() === "") return;
            var req = new XMLHttpRequest();
            req.open("GET", "FeePayAuditService.aspx?handle=issettled&billno=" + encodeURIComponent(billno()), false);
            req.send(null);
            if (req.responseText.split("<!DOCTYPE")[0].replace(/^\s+|\s+$/g, "") === "1") { alert("此申请已被结算"); return; }
            window.open("CommonPayApplicationSettlement.aspx?id=" + value("hid_id").split(",")[0] + "&billno=" + encodeURIComponent(billno()) + "&mod=" + value("h_mod"));
        }
        search();
    </script>
</body>
</html>
