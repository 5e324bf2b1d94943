<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="RecvApplicationSettlement.aspx.cs" Inherits="CalbeRo.Settlements.RecvApplicationSettlement" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>RecvApplicationSettlement</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
    <script type="text/javascript">
        // Called by the code-behind with the chosen applications, inside the form, so defined ahead of it.
        function redirectSettle(type, cache) {
            window.location.href = "DoRecvApplicationSettlement.aspx?type=" + type + "&mergecachename=" + cache;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <label for="sel_customer">customer</label> <select id="sel_customer" runat="server"></select>
        <label for="txt_billno">billno</label> <input type="text" id="txt_billno" runat="server" />
        <input type="button" id="Button1" runat="server" value="Search" onclick="search()" />
        <input type="button" id="Button2" runat="server" value="Settle" onclick="settle()" />
        <div id="mygrid_container_recvsettlement" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th></th><th>BILLNO</th><th>BILLSTATUS</th><th>CUSTOMERNAME</th><th>SETTLETYPE</th><th>AMOUNTUSD</th><th>AMOUNTRMB</th><th>APPLICANT</th><th>APPLYTIME</th><th>REMARK</th><th>OPLB</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="h_customer" runat="server" />
        <input type="hidden" id="h_mod" runat="server" />
        <input type="hidden" id="h_enter" runat="server" />
        <input type="hidden" id="h_merge" runat="server" />
        <input type="hidden" id="h_mergecachename" runat="server" />
        <input type="hidden" id="hdSearch" runat="server" />
    </form>
    <script type="text/javascript">
        function search() {
            var s = JSON.stringify({ cus: document.getElementById("sel_customer").value, no: document.getElementById("txt_billno").value });
            document.getElementById("hdSearch").value = s;
            Grid.load("grid", "RecvSettlementGridSource.aspx?handle=recvappsettlelist&search=" + encodeURIComponent(s), "h_merge");
        }
        // One application chosen: its settlement (DoRecvApplicationSettlement, billno); several: merged (the code-behind's redirectSettle).
        function settle() {
            var chosen = document.getElementById("h_merge").value;
            if (chosen === "") return;
            if (chosen.indexOf(",") < 0) {
                var rows = document.getElementById("grid").tBodies[0].rows;
                for (var i = 0; i < rows.length; i++) if (rows[i].getAttribute("data-id") === chosen) window.open("DoRecvApplicationSettlement.aspx?billno=" + encodeURIComponent(rows[i].cells[1].textContent));
                return;
            }
            document.getElementById("h_enter").value = "1";
            document.getElementById("form1").submit();
        }
        if (document.getElementById("h_enter").value === "") {
            var check = new XMLHttpRequest();
            check.open("GET", "RecvSettlementGridSource.aspx?handle=validaterecvsettlement", false);
            check.send(null);
            if (check.responseText.split("<!DOCTYPE")[0].replace(/^\s+|\s+$/g, "") === "-1") alert("没有收费结算的权限");
            search();
        }
    </script>
</body>
</html>
