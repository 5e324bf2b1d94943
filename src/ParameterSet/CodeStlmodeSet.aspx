<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CodeStlmodeSet.aspx.cs" Inherits="CalbeRo.ParameterSet.CodeStlmodeSet" %>
<!DOCTYPE html>
<html>
<head id="Head2" runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <title>CodeStlmodeSet</title>
    <script type="text/javascript" src="../Scripts/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="divadd" runat="server"></div>
        <div id="divsave" runat="server"></div>
        <div id="divdel" runat="server"></div>
        <div id="divrollback" runat="server"></div>
        <div id="divrefresh" runat="server"></div>
        <input type="button" value="Search" onclick="search()" />
        <input type="button" value="Add" onclick="add()" />
        <input type="button" value="Save" onclick="save()" />
        <input type="button" value="Rollback" onclick="Grid.recover('grid', 'CodeStlmodeSetGridSource.aspx', 'recover')" />
        <input type="button" value="Delete" onclick="del()" />
        <table id="grid" border="1"><thead><tr><th>STLCODE</th><th>STLNAME</th><th>FINANCESOFTCODE</th></tr></thead><tbody></tbody></table>
        <div id="mygrid_container_recv" runat="server"></div>
        <input type="hidden" id="payContainer" runat="server" />
        <input type="hidden" id="recvContainer" runat="server" />
        <input type="hidden" id="gainContainer" runat="server" />
        <input type="hidden" id="hdRangeV" runat="server" />
        <input type="hidden" id="hdRangeO" runat="server" />
    </form>
    <script type="text/javascript">
        // the grid's columns, as the code-behind's JsonCodeStlmodeSetEntity names them (CodeStlmodeSet1 is the row's id)
        var names = ["CodeStlmodeSet2", "CodeStlmodeSet3", "CodeStlmodeSet4"];
        function search() {
            Grid.load("grid", "CodeStlmodeSetGridSource.aspx?read=1", null, function () {
                var cells = document.getElementById("grid").tBodies[0].getElementsByTagName("td");
                for (var i = 0; i < cells.length; i++) cells[i].contentEditable = "true";
            });
        }
        // the edited rows as the JSON that the code-behind reads from recvContainer
        function save() {
            var rows = Grid.json("grid", names), list = [];
            for (var i = 0; i < rows.length; i++) {
                var item = { "$type": "CalbeRo.Models.JsonCodeStlmodeSetEntity, CalbeRo" };
                item["CodeStlmodeSet1"] = rows[i].id;
                for (var j = 0; j < names.length; j++) item[names[j]] = rows[i][names[j]];
                list.push(item);
            }
            var group = { "$type": "CalbeRo.Models.JsonCodeStlmodeSetGroupEntity, CalbeRo" };
            group["JsonCodeStlmodeSetEntities"] = list;
            document.getElementById("recvContainer").value = JSON.stringify(group);
            document.getElementById("form1").submit();
        }
        function add() {
            var id = "xxxxxxxx-xxxx-4xxx-yxxx-xxxxxxxxxxxx".replace(/[xy]/g, function (c) {
                var r = Math.random() * 16 | 0;
                return (c === "x" ? r : (r & 3 | 8)).toString(16);
            });
            Grid.addRow("grid", names).setAttribute("data-id", id);
        }
        function del() {
            var ids = Grid.selected("grid");
            if (!ids.length) return;
            var req = new XMLHttpRequest();
            req.open("GET", "CodeStlmodeSetGridSource.aspx?read=delete&gid=" + ids[0], false);
            req.send(null);
            search();
        }
        search();
    </script>
</body>
</html>
