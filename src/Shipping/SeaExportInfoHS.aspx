<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SeaExportInfoHS.aspx.cs" Inherits="CalbeRo.Shipping.SeaExportInfoHS" %>
<!DOCTYPE html>
<html>
<head id="Head2" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>SeaExportInfoHS</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="divadd" runat="server"><input type="button" value="Add" onclick="addLine()" /></div>
        <div id="divsave" runat="server"><input type="button" value="Save" onclick="save()" /></div>
        <div id="divdel" runat="server"><input type="button" value="Delete" onclick="del()" /></div>
        <div id="divrollback" runat="server"><input type="button" value="Rollback" onclick="recover()" /></div>
        <div id="divrefresh" runat="server"><input type="button" value="Refresh" onclick="load()" /></div>
        <div id="mygrid_container_recv" runat="server"></div>
        <input type="hidden" id="dvOrderNumVal" runat="server" />
        <input type="hidden" id="payContainer" runat="server" />
        <input type="hidden" id="recvContainer" runat="server" />
        <input type="hidden" id="gainContainer" runat="server" />
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
        <table id="grid" border="1"><thead><tr><th>CNTRNO</th><th>CARGOCODE</th><th>CARGOID</th><th>PKGS1</th><th>KINDPKGS1</th><th>NOPKGS1</th><th>CARGOGROSSWT1</th><th>CARGOMEASUREMENT1</th><th>PKGS2</th><th>KINDPKGS2</th><th>NOPKGS2</th><th>CARGOGROSSWT2</th><th>CARGOMEASUREMENT2</th><th>KGS</th><th>CBM</th><th>CONSIGNMENTNO</th><th>COUNTRYCODE</th><th>REMARK</th></tr></thead><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        // the bill's HS lines as text boxes, saved as the JSON the code-behind reads (OpSeaeHS1 the line's GID, 2-19 the columns, 20 the bill)
        var bsno = document.getElementById("dvOrderNumVal").value, names = [], numbers = [5, 8, 9, 10, 13, 14, 15, 16];
        for (var n = 2; n <= 19; n++) names.push("OpSeaeHS" + n);
        function load() {
            // a cell that lists choices (options) holds its value as its first text
            var req = new XMLHttpRequest();
            req.open("GET", "SeaExportInfoHSGridSource.aspx?read=view&BSNO=" + encodeURIComponent(bsno) + "&_=" + new Date().getTime(), false);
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
        // Rollback: the selected line's saved values (read=recover answers them comma-separated, the id first) back into its cells
        function recover() {
            var tr = document.querySelector("#grid tr.selected"), req = new XMLHttpRequest(), handle = "recover";
            if (!tr) return;
            req.open("GET", "SeaExportInfoHSGridSource.aspx?read=" + handle + "&gid=" + encodeURIComponent(tr.getAttribute("data-id")), false);
            req.send(null);
            var parts = req.responseText.split("<")[0].split(",");
            if (parts.length > names.length) for (var j = 0; j < names.length; j++) tr.cells[j].firstChild.value = parts[j + 1];
        }
        function addLine() {
            var req = new XMLHttpRequest();
            req.open("GET", "GuidAdapter.aspx", false);
            req.send(null);
            Grid.addRow("grid", names).setAttribute("data-id", req.responseText.substring(0, 36));
        }
        function save() {
            var rows = Grid.json("grid", names), list = [];
            for (var i = 0; i < rows.length; i++) {
                var item = { "$type": "CalbeRo.Models.JsonOpSeaeHSEntity, CalbeRo", OpSeaeHS1: rows[i].id, OpSeaeHS20: bsno };
                for (var j = 0; j < names.length; j++) item[names[j]] = numbers.indexOf(j + 2) >= 0 ? Number(rows[i][names[j]] || 0) : rows[i][names[j]];
                list.push(item);
            }
            document.getElementById("recvContainer").value = JSON.stringify({ "$type": "CalbeRo.Models.JsonOpSeaeHSGroupEntity, CalbeRo", JsonOpSeaeHSEntities: list });
            document.getElementById("form1").submit();
        }
        function del() {
            var ids = Grid.selected("grid");
            if (ids.length == 0) return;
            var req = new XMLHttpRequest();
            req.open("GET", "SeaExportInfoHSGridSource.aspx?read=delete&gid=" + encodeURIComponent(ids[0]), false);
            req.send(null);
            load();
        }
        load();
    </script>
</body>
</html>
