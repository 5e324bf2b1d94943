<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="OpStatusList.aspx.cs" Inherits="CalbeRo.Shipping.OpStatusList" %>
<!DOCTYPE html>
<html>
<head id="Head2" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>OpStatusList</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="divadd" runat="server"><input type="button" value="Add" onclick="addStatus()" /></div>
        <div id="divsave" runat="server"><input type="button" value="Save" onclick="save()" /></div>
        <div id="divdel" runat="server"><input type="button" value="Delete" onclick="del()" /></div>
        <div id="divrollback" runat="server"><input type="button" value="Rollback" onclick="recover()" /></div>
        <div id="divrefresh" runat="server"><input type="button" value="Refresh" onclick="load()" /></div>
        <div id="mygrid_container_recv" runat="server"></div>
        <input type="hidden" id="payContainer" runat="server" />
        <input type="hidden" id="recvContainer" runat="server" />
        <input type="hidden" id="gainContainer" runat="server" />
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <input type="hidden" id="opstatus" runat="server" />
        <input type="hidden" id="hid_associatedno" runat="server" />
        <table id="grid" border="1"><thead><tr><th>STATUS</th><th>COMPTIME</th><th>COMPOP</th><th>REMARK</th></tr></thead><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        // the bill's statuses as text boxes (a status cell also lists the statuses to choose: its first text is the value)
        var bsno = document.getElementById("hid_associatedno").value, names = ["OpStatusList2", "OpStatusList3", "OpStatusList4", "OpStatusList5"];
        function load() {
            var req = new XMLHttpRequest();
            req.open("GET", "OpStatusListGridSource.aspx?read=view&BSNO=" + encodeURIComponent(bsno) + "&_=" + new Date().getTime(), false);
            req.send(null);
            var text = req.responseText, xml = new DOMParser().parseFromString(text.substring(0, text.search(/<!DOCTYPE/i)), "text/xml"), rows = xml.getElementsByTagName("row");
            var body = document.getElementById("grid").tBodies[0];
            while (body.rows.length) body.deleteRow(0);
            for (var i = 0; i < rows.length; i++) {
                var tr = Grid.addRow("grid", names), cells = rows[i].getElementsByTagName("cell");
                tr.setAttribute("data-id", rows[i].getAttribute("id"));
                tr.onclick = function () { for (var k = 0; k < body.rows.length; k++) body.rows[k].className = ""; this.className = "selected"; };
                for (var j = 0; j < cells.length && j < names.length; j++) tr.cells[j].firstChild.value = cells[j].firstChild ? cells[j].firstChild.nodeValue : "";
            }
        }
        // Rollback: the selected status's saved values (read=recover answers the id, the bill, then the columns, comma-separated) back into its cells
        function recover() {
            var tr = document.querySelector("#grid tr.selected"), req = new XMLHttpRequest(), handle = "recover";
            if (!tr) return;
            req.open("GET", "OpStatusListGridSource.aspx?read=" + handle + "&gid=" + encodeURIComponent(tr.getAttribute("data-id")), false);
            req.send(null);
            var parts = req.responseText.split("<")[0].split(",");
            if (parts.length >= names.length + 2) for (var j = 0; j < names.length; j++) tr.cells[j].firstChild.value = parts[j + 2];
        }
        function addStatus() {
            var req = new XMLHttpRequest();
            req.open("GET", "GuidAdapter.aspx", false);
            req.send(null);
            var tr = Grid.addRow("grid", names);
            tr.setAttribute("data-id", req.responseText.substring(0, 36));
            // a new status's time and handler, as the grid source gives them (addrq, addname): the time can't be empty
            for (var j = 1, read = ["addrq", "addname"]; j <= 2; j++) { req.open("GET", "OpStatusListGridSource.aspx?read=" + read[j - 1] + "&_=" + new Date().getTime(), false); req.send(null); tr.cells[j].firstChild.value = req.responseText.split("<")[0].replace(/^\s+|\s+$/g, ""); }
        }
        function save() {
            var rows = Grid.json("grid", names), list = [];
            for (var i = 0; i < rows.length; i++) {
                var item = { "$type": "CalbeRo.Models.JsonOpStatusListEntity, CalbeRo", OpStatusList1: rows[i].id, OpStatusList6: bsno };
                for (var j = 0; j < names.length; j++) item[names[j]] = rows[i][names[j]] === "" ? "null" : rows[i][names[j]];
                list.push(item);
            }
            document.getElementById("recvContainer").value = JSON.stringify({ "$type": "CalbeRo.Models.JsonOpStatusListGroupEntity, CalbeRo", JsonOpStatusListEntities: list });
            document.getElementById("form1").submit();
        }
        function del() {
            var ids = Grid.selected("grid");
            if (ids.length == 0) return;
            var req = new XMLHttpRequest();
            req.open("GET", "OpStatusListGridSource.aspx?read=delete&gid=" + encodeURIComponent(ids[0]), false);
            req.send(null);
            load();
        }
        load();
    </script>
</body>
</html>
