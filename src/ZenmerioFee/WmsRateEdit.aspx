<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WmsRateEdit.aspx.cs" Inherits="CalbeRo.ZenmerioFee.WmsRateEdit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>WmsRateEdit</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="mygrid_container_rate" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th></th><th>FEEGRADE</th><th>FEESCALE</th><th>FEEPRICE</th><th>FEEUNIT</th><th>REMARK</th><th>CREATEUSER</th><th>MODIFIEDTIME</th><th>BSNO</th></tr></thead><tbody></tbody></table>
        <input type="button" value="Add" onclick="add()" />
        <input type="button" value="Save" onclick="save()" />
        <input type="button" value="Delete" onclick="del()" />
        <input type="hidden" id="h_post" runat="server" />
        <input type="hidden" id="RateContainer" runat="server" />
        <input type="hidden" id="h_bsno" runat="server" />
        <input type="hidden" id="h_cust" runat="server" />
    </form>
    <script type="text/javascript">
        var names = ["", "fgrade", "fscale", "fprice", "funit", "remark"];
        function source() {
            return "WmsRateGridSource.aspx?bsno=" + encodeURIComponent(document.getElementById("h_bsno").value) + "&cus=" + encodeURIComponent(document.getElementById("h_cust").value);
        }
        function load() {
            Grid.load("grid", source() + "&handle=getrate", null, function (rows) {
                var body = document.getElementById("grid").tBodies[0];
                for (var i = 0; i < body.rows.length; i++)
                    for (var j = 1; j < names.length; j++) body.rows[i].cells[j].innerHTML = "<input type=\"text\" title=\"" + names[j] + "\" value=\"" + body.rows[i].cells[j].textContent + "\" />";
            });
        }
        function add() {
            var id = "xxxxxxxx-xxxx-4xxx-yxxx-xxxxxxxxxxxx".replace(/[xy]/g, function (c) { var r = Math.random() * 16 | 0; return (c === "x" ? r : (r & 3 | 8)).toString(16); });
            Grid.addRow("grid", names).setAttribute("data-id", id);
        }
        function save() {
            var rows = Grid.json("grid", names), cus = document.getElementById("h_cust").value;
            for (var i = 0; i < rows.length; i++) { delete rows[i][""]; rows[i].cus = cus; }
            document.getElementById("RateContainer").value = JSON.stringify(rows);
            document.getElementById("h_post").value = "1";
            document.forms[0].submit();
        }
        function del() {
            var ids = Grid.selected("grid");
            for (var i = 0; i < ids.length; i++) {
                var req = new XMLHttpRequest();
                req.open("GET", "WmsRateGridSource.aspx?handle=deleterate&gid=" + encodeURIComponent(ids[i]), false);
                req.send(null);
            }
            load();
        }
        load();
    </script>
</body>
</html>
