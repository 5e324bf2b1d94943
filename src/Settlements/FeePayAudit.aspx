<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="FeePayAudit.aspx.cs" Inherits="CalbeRo.Settlements.FeePayAudit" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>FeePayAudit</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="anylinkmenu1" runat="server"></div>
        <a id="btprint" runat="server" onclick="printList('printpayfeeauditlist')">Print</a>
        <a id="btprint2" runat="server" onclick="printList('printpayfeeauditreport')">Print 2</a>
        <label for="ddlBILLSTATUS">BILLSTATUS</label> <asp:DropDownList ID="ddlBILLSTATUS" runat="server" />
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <label for="txt_billno">billno</label> <input type="text" id="txt_billno" runat="server" />
        <input type="button" value="Search" onclick="search()" />
        <input type="button" value="Audit" onclick="audit()" />
        <input type="button" value="Reject" onclick="reject()" />
        <div id="mygrid_container_payaudit" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th></th><th>BILLNO</th><th>BILLSTATUS</th><th>CUSTOMERNAME</th><th>AMOUNTUSD</th><th>AMOUNTRMB</th><th>APPLICANT</th><th>APPLYTIME</th><th>REMARK</th><th>OPLB</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="hid_id" />
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_userid" runat="server" />
        <input type="hidden" id="h_mod" runat="server" />
        <input type="hidden" id="h_searchJson" runat="server" />
    </form>
    <script type="text/javascript">
        function value(id) { return document.getElementById(id).value; }
        // The applications waiting for this user's audit step.
        function search() {
            var s = JSON.stringify({ cus: value("sel_customer"), no: value("txt_billno"), billstatus: value("ddlBILLSTATUS") });
            document.getElementById("h_searchJson").value = s;
            Grid.load("grid", "RecvSettlementGridSource.aspx?handle=payappauditlist&cur_page=1&show_page=30&search=" + encodeURIComponent(s), "hid_id");
        }
        // The chosen application on its audit screen, with its business kind (the last column).
        function audit() {
            var rows = document.getElementById("grid").getElementsByTagName("tr");
            for (var i = 0; i < rows.length; i++)
                if (rows[i].className === "selected")
                    window.open("CommonPayApplicationAudit.aspx?id=" + rows[i].getAttribute("data-id") + "&billno=" + encodeURIComponent(rows[i].cells[1].textContent)
                        + "&oplb=" + rows[i].cells[rows[i].cells.length - 1].textContent + "&mod=" + value("h_mod"));
        }
        function reject() {
            var rows = document.getElementById("grid").getElementsByTagName("tr");
            for (var i = 0; i < rows.length; i++) {
                if (rows[i].className !== "selected") continue;
                var req = new XMLHttpRequest();
                req.open("GET", "RecvSettlementGridSource.aspx?handle=auditreject&billno=" + encodeURIComponent(rows[i].cells[1].textContent), false);
                req.send(null);
            }
            search();
        }
        search();
    </script>
</body>
</html>
