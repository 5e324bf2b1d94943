<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ImportReceiptList.aspx.cs" Inherits="CalbeRo.ZenmerioInfo.ImportReceiptList" %>
<!DOCTYPE html>
<html>
<head id="Head2" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>ImportReceiptList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="divadd" runat="server"><input type="button" value="Add" onclick="add()" /></div>
        <div id="divsave" runat="server"><input type="button" value="Save" onclick="save()" /></div>
        <div id="divdel" runat="server"><input type="button" value="Delete" onclick="del()" /></div>
        <div id="divrollback" runat="server"><input type="button" value="Recover" onclick="recover()" /></div>
        <div id="divrefresh" runat="server"><input type="button" value="Refresh" onclick="load()" /></div>
        <div id="mygrid_container_recv" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th>RECEIPTTYPE</th><th>Receiptno</th><th>RECEIPTSTATE</th><th>Send_date</th><th>Receive_date</th><th>Trancer</th><th>TrancNo</th><th>remark</th><th>MODIFIEDUSER</th><th>MODIFIEDTIME</th></tr></thead><tbody></tbody></table>
        <input type="hidden" id="dvOrderNumVal" runat="server" />
        <input type="hidden" id="payContainer" runat="server" />
        <input type="hidden" id="recvContainer" runat="server" />
        <input type="hidden" id="gainContainer" runat="server" />
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
    </form>
    <script type="text/javascript">
        // The bill's (dvOrderNumVal) document receipts, edited in place; Save sends them as recvContainer (a new one has id 0).
        var names = ["ImportReceiptList2", "ImportReceiptList3", "ImportReceiptList4", "ImportReceiptList5", "ImportReceiptList6", "ImportReceiptList7", "ImportReceiptList8", "ImportReceiptList9"];
        function v(id) { return encodeURIComponent(document.getElementById(id).value); }
        function answer(url) {
            var req = new XMLHttpRequest();
            req.open("GET", url, false);
            req.send(null);
            return req.responseText.split("<!DOCTYPE")[0].replace(/^\s+|\s+$/g, "");
        }
        function load() {
            Grid.loadRows("grid", "ImportReceiptListGridSource.aspx?read=list&showcount=100&BSNO=" + v("dvOrderNumVal"), "", function () {
                var body = document.getElementById("grid").tBodies[0];
                for (var r = 0; r < body.rows.length; r++)
                    for (var c = 0; c < names.length; c++) {
                        var cell = body.rows[r].cells[c], input = document.createElement("input");
                        input.type = "text"; input.title = names[c]; input.value = cell.textContent;
                        cell.innerHTML = ""; cell.appendChild(input);
                    }
            });
        }
        function add() { Grid.addRow("grid", names); }
        function save() {
            var rows = Grid.json("grid", names), list = [];
            for (var i = 0; i < rows.length; i++) {
                var item = { "$type": "CalbeRo.Models.JsonImportReceiptListEntity, CalbeRo", ImportReceiptList1: parseInt(rows[i].id || "0", 10), ImportReceiptList10: "", ImportReceiptList11: "" };
                for (var j = 0; j < names.length; j++) item[names[j]] = rows[i][names[j]];
                list.push(item);
            }
            document.getElementById("recvContainer").value = JSON.stringify({ "$type": "CalbeRo.Models.JsonImportReceiptListGroupEntity, CalbeRo", JsonImportReceiptListEntities: list });
            document.forms[0].submit();
        }
        function del() {
            var ids = Grid.selected("grid");
            for (var i = 0; i < ids.length; i++) answer("ImportReceiptListGridSource.aspx?read=delete&gid=" + encodeURIComponent(ids[i]));
            load();
        }
        // A chosen saved receipt gets back its saved values (recover answers its id, then its cells, comma-separated).
        function recover() {
            var rows = document.getElementById("grid").tBodies[0].rows;
            for (var i = 0; i < rows.length; i++) {
                if (rows[i].className !== "selected") continue;
                var values = answer("ImportReceiptListGridSource.aspx?read=recover&gid=" + encodeURIComponent(rows[i].getAttribute("data-id"))).split(",");
                for (var j = 0; j < names.length && j + 1 < values.length; j++) rows[i].cells[j].firstChild.value = values[j + 1];
            }
        }
        load();
    </script>
</body>
</html>
