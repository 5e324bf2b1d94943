<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CompanysSysDept.aspx.cs" Inherits="CalbeRo.Shipping.CompanysSysDept" %>
<!DOCTYPE html>
<html>
<head id="Head2" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CompanysSysDept</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="divadd" runat="server"><input type="button" value="Add" onclick="addDept()" /></div>
        <div id="divsave" runat="server"><input type="button" value="Save" onclick="save()" /></div>
        <div id="divdel" runat="server"><input type="button" value="Delete" onclick="del()" /></div>
        <div id="divrollback" runat="server"></div>
        <div id="divrefresh" runat="server"><input type="button" value="Refresh" onclick="load()" /></div>
        <div id="mygrid_container_recv" runat="server"></div>
        <input type="hidden" id="dvOrderNumVal" runat="server" />
        <input type="hidden" id="payContainer" runat="server" />
        <input type="hidden" id="recvContainer" runat="server" />
        <input type="hidden" id="gainContainer" runat="server" />
        <table id="grid" border="1"><thead><tr><th>DEPTNO</th><th>DEPTNAME</th><th>MANAGE1</th><th>MANAGE2</th><th>FINANCESOFTCODE</th><th>REMARK</th></tr></thead><tbody></tbody></table>
    </form>
    <script type="text/javascript">
        // the company's departments as text boxes, saved as the JSON the code-behind reads (SysDept1 the GID, 2-7 the columns, 8 the company)
        var company = document.getElementById("dvOrderNumVal").value, names = ["SysDept2", "SysDept3", "SysDept4", "SysDept5", "SysDept6", "SysDept7"];
        function load() {
            Grid.load("grid", "CompanysSysDeptGridSource.aspx?read=view&LINKID=" + encodeURIComponent(company), null, function (rows) {
                var body = document.getElementById("grid").tBodies[0];
                while (body.rows.length) body.deleteRow(0);
                for (var i = 0; i < rows.length; i++) {
                    var tr = Grid.addRow("grid", names);
                    tr.setAttribute("data-id", rows[i].id);
                    tr.onclick = function () { for (var k = 0; k < body.rows.length; k++) body.rows[k].className = ""; this.className = "selected"; };
                    for (var j = 0; j < names.length; j++) tr.cells[j].firstChild.value = rows[i].data[j] || "";
                }
            });
        }
        function addDept() {
            var req = new XMLHttpRequest();
            req.open("GET", "GuidAdapter.aspx", false);
            req.send(null);
            Grid.addRow("grid", names).setAttribute("data-id", req.responseText.substring(0, 36));
        }
        function save() {
            var rows = Grid.json("grid", names), list = [];
            for (var i = 0; i < rows.length; i++) {
                var item = { "$type": "CalbeRo.Models.JsonSysDeptEntity, CalbeRo", SysDept1: rows[i].id, SysDept8: company };
                for (var j = 0; j < names.length; j++) item[names[j]] = rows[i][names[j]];
                list.push(item);
            }
            document.getElementById("recvContainer").value = JSON.stringify({ "$type": "CalbeRo.Models.JsonSysDeptGroupEntity, CalbeRo", JsonSysDeptEntities: list });
            document.getElementById("form1").submit();
        }
        function del() {
            var ids = Grid.selected("grid");
            if (ids.length == 0) return;
            var req = new XMLHttpRequest();
            req.open("GET", "CompanysSysDeptGridSource.aspx?read=delete&gid=" + encodeURIComponent(ids[0]), false);
            req.send(null);
            load();
        }
        load();
    </script>
</body>
</html>
