<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WmsFeeCodeEdit.aspx.cs" Inherits="CalbeRo.ZenmerioFee.WmsFeeCodeEdit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>WmsFeeCodeEdit</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="mygrid_container_fee" runat="server"></div>
        <table id="grid" border="1"><thead><tr><th></th><th>UNITPRICE</th><th>REMARK</th><th>CREATEUSER</th><th>CREATETIME</th></tr></thead><tbody></tbody></table>
        <input type="button" value="Add" onclick="add()" />
        <input type="button" value="Save" onclick="save()" />
        <input type="button" value="Delete" onclick="del()" />
        <input type="hidden" id="h_templateid" runat="server" />
        <input type="hidden" id="h_feecache" runat="server" />
        <input type="hidden" id="h_post" runat="server" />
        <input type="hidden" id="h_feenamecache" runat="server" />
        <input type="hidden" id="h_custcache" runat="server" />
        <input type="hidden" id="h_cusname" runat="server" />
        <input type="hidden" id="h_custid" runat="server" />
        <input type="hidden" id="h_bsno" runat="server" />
    </form>
    <script type="text/javascript">
        var names = ["", "price", "remark"];
        function load() {
            Grid.load("grid", "WmsRateGridSource.aspx?handle=wmsfeecodelist&bsno=" + encodeURIComponent(document.getElementById("h_bsno").value), null, function (rows) {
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
            var rows = Grid.json("grid", names), bsno = document.getElementById("h_bsno").value;
            for (var i = 0; i < rows.length; i++) { delete rows[i][""]; rows[i].bsno = bsno; }
            document.getElementById("h_feecache").value = JSON.stringify(rows);
            document.getElementById("h_post").value = "1";
            document.forms[0].submit();
        }
        function del() {
            var ids = Grid.selected("grid");
            for (var i = 0; i < ids.length; i++) {
                var req = new XMLHttpRequest();
                req.open("GET", "WmsRateGridSource.aspx?handle=deleteWmsFeeCode&gid=" + encodeURIComponent(ids[i]), false);
                req.send(null);
            }
            load();
        }
        load();
    </script>
</body>
</html>
